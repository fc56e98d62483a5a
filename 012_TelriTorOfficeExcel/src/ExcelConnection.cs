using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FlexCel.Core;
using FlexCel.XlsAdapter;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;

namespace TelriTor.Office.Excel
{
    /// <summary>
    /// Connection to one Excel workbook (connection type ZS-EXCEL). A sheet is a table: its first
    /// row holds the column names unless the request is headerless. Rows are read through
    /// ExcelReader and written through ExcelDataWriter. Passwords are left out of ConnectionString
    /// and written only in ConnectionStringFull.
    /// </summary>
    public class ExcelConnection : ConnectionPropBag, ISqlDataConnection, ISupportRetainConnection
    {
        public const string PROP_PATH = "Path";
        public const string PROP_CREATE_FILE_IF_MISSING = "CreateFileIfMissing";
        public const string PROP_OPEN_PASSWORD = "OpenPassword";
        public const string PROP_EDIT_PASSWORD = "EditPassword";
        public const string PROP_EXCEL_VERSION = "ExcelVersion";
        public const string PROP_OUTPUT_BAD_DATE_AS_NULL = "OutputBadDateAsNull";

        /// <summary>
        /// Table name suffix that turns the name into a pattern over sheet names.
        /// </summary>
        public const string REGEX_SUFFIX = "--regex";

        /// <summary>
        /// Data rows read to work out the column types.
        /// </summary>
        public const int META_SCAN_ROWS = 300;

        /// <summary>
        /// Example: "[$3$]" gives the name "3", and "[$last_sheet$]" gives last_sheet.
        /// </summary>
        static readonly Regex SheetIndicator = new Regex(@"^\[\$(?<name>[^\]]+)\$\]$");
        /// <summary>
        /// The lazy match stops at the first FROM and a trailing ";" is dropped. Example: "select a
        /// from [Sheet2$];" gives "[Sheet2$]".
        /// </summary>
        static readonly Regex SelectFrom = new Regex(@"^\s*select\s.+?\sfrom\s+(?<table>.+?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private string _path = "";
        private bool _createFileIfMissing;
        private string _openPassword = "";
        private string _editPassword = "";
        private ExcelVersion _excelVersion = ExcelVersion.Default;
        private bool _outputBadDateAsNull;

        public ExcelConnection() : base(null, null)
        {
            // The trailing ';' is trimmed from the built string.
            FuncPropsToConnString = hidesensetive => CreateConnectionStringFromProperties(hidesensetive, "").TrimEnd(';');
            FuncConnStringToProps = connStr => LoadPropertiesFromConnectionString(connStr, GetConnectionStringLookup(connStr));
        }

        public string Path { get { return _path; } set { _path = value; } }
        public bool CreateFileIfMissing { get { return _createFileIfMissing; } set { _createFileIfMissing = value; } }
        public string OpenPassword { get { return _openPassword; } set { _openPassword = value; } }
        public string EditPassword { get { return _editPassword; } set { _editPassword = value; } }
        public ExcelVersion ExcelVersion { get { return _excelVersion; } set { _excelVersion = value; } }
        public bool OutputBadDateAsNull { get { return _outputBadDateAsNull; } set { _outputBadDateAsNull = value; } }

        #region Connection string

        protected override string CreateConnectionStringFromProperties(bool hidesensetive, string str)
        {
            AddPair(ref str, PROP_PATH, Path);
            AddPair(ref str, PROP_CREATE_FILE_IF_MISSING, CreateFileIfMissing);
            AddPair(ref str, PROP_EXCEL_VERSION, ExcelVersion);
            AddPair(ref str, PROP_OUTPUT_BAD_DATE_AS_NULL, OutputBadDateAsNull);

            // Passwords go only into the full string.
            if (!hidesensetive)
            {
                AddPair(ref str, PROP_OPEN_PASSWORD, OpenPassword);
                AddPair(ref str, PROP_EDIT_PASSWORD, EditPassword);
            }

            return base.CreateConnectionStringFromProperties(hidesensetive, str);
        }

        /// <summary>
        /// Keys missing from the string keep their current values, so loading the masked string
        /// leaves the passwords as they are.
        /// </summary>
        protected override void LoadPropertiesFromConnectionString(string connStr, Dictionary<string, string> lookup)
        {
            // ESC_SEMI_COLON is turned back into ';' in the path and both passwords.
            Path = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_PATH, Path), "").Replace(ESC_SEMI_COLON, ";");
            CreateFileIfMissing = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, PROP_CREATE_FILE_IF_MISSING, CreateFileIfMissing), false);
            // An unreadable version keeps the current one, whereas an unreadable bool becomes
            // false.
            ExcelVersion = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, PROP_EXCEL_VERSION, ExcelVersion), ExcelVersion);
            OutputBadDateAsNull = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, PROP_OUTPUT_BAD_DATE_AS_NULL, OutputBadDateAsNull), false);
            OpenPassword = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_OPEN_PASSWORD, OpenPassword), "").Replace(ESC_SEMI_COLON, ";");
            EditPassword = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_EDIT_PASSWORD, EditPassword), "").Replace(ESC_SEMI_COLON, ";");

            base.LoadPropertiesFromConnectionString(connStr, lookup);
        }

        #endregion

        #region Connect

        /// <summary>
        /// Opens the workbook and returns its ExcelReader. A missing file is created empty when
        /// CreateFileIfMissing is set; otherwise it is an error.
        /// </summary>
        public object Connect()
        {
            if (string.IsNullOrEmpty(Path))
                throw new Exception("Excel file path is not set.");

            if (!File.Exists(Path))
            {
                if (!CreateFileIfMissing)
                    throw new FileNotFoundException("Excel file not found: " + Path, Path);

                // Overwrite makes a new empty workbook. CloseWriter is what saves it.
                CreateWriter(new CsvGenArgs { Overwrite = true }).CloseWriter();
            }

            return new ExcelReader(Path);
        }

        /// <summary>
        /// Nothing is held between calls: each Connect opens its own reader.
        /// </summary>
        public void Disconnect()
        {
        }

        public TestConnectionResult TestConnection(TestConnectionArgs args)
        {
            // The test passes when the file opens or is created. Any failure throws out of
            // Connect.
            Connect();
            return new TestConnectionResult(true);
        }

        #endregion

        #region Metadata

        public List<string> GetTables()
        {
            XlsFile xls = (XlsFile)((ExcelReader)Connect()).InnerObject;
            var names = new List<string>();
            // Sheets are numbered from 1.
            for (int i = 1; i <= xls.SheetCount; i++)
                names.Add(GetSheetName(xls, i));
            return names;
        }

        public List<string> GetViews()
        {
            return new List<string>();
        }

        public List<string> GetTablesAndViews()
        {
            return GetTables();
        }

        public List<string> GetTableFields(string requestTableName)
        {
            // Columns come from every selected sheet. Rows are dropped, but types are still
            // scanned.
            return ReadTable(new ExcelDataRequest { TableName = requestTableName }, false).Columns;
        }

        /// <summary>
        /// Sheets have no keys.
        /// </summary>
        public List<string> GetKeyFields(string requestTableName)
        {
            return new List<string>();
        }

        public IColumnInfo GetColumnInfo(string name, string dbType, int len, int prec, int scale)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// For a write, the columns already on the target sheet (none when the file or sheet does
        /// not exist yet); for a read, the columns of the selected sheets with the type their first
        /// data rows hold.
        /// </summary>
        public List<IColumnInfo> GetMetaData(SqlDataRequest request)
        {
            ExcelTable table;
            // ExcelReader is opened directly instead of through Connect, so a missing file gives
            // no columns and is not created.
            if (request.IsWrite)
            {
                if (!File.Exists(Path))
                    return new List<IColumnInfo>();

                var req = AsExcelRequest(request);
                var reader = new ExcelReader(Path);
                var xls = (XlsFile)reader.InnerObject;
                // No name means the first sheet. An unknown sheet gives an index below 1.
                int sheet = string.IsNullOrEmpty(req.TableName) ? 1 : xls.GetSheetIndex(req.TableName, false);
                if (sheet < 1)
                    return new List<IColumnInfo>();

                table = new ExcelTable();
                ReadSheet(reader, xls, sheet, req, table);
            }
            else
                table = ReadTable(request, true);

            if (table.Columns.Count == 0 && request.ThrowErrorIfNoMeta)
                throw new Exception("No columns found in Excel file " + Path + " for table " + GetTableExpression(request));

            // Types and Lengths are index-aligned with Columns.
            return table.Columns.Select((name, i) => (IColumnInfo)CreateColumn(name, table.Types[i], table.Lengths[i])).ToList();
        }

        static ColumnInfoBaseGeneric CreateColumn(string name, SsisDataType type, int length)
        {
            return new ColumnInfoBaseGeneric(name, type, length, 0, 0, 0, null, true);
        }

        public string GetDefaultQuery(string table)
        {
            throw new NotImplementedException();
        }

        public SqlDataRequest GetServerSideRequstIfPossible(SqlDataRequest request, string whereClause, string orderByClause)
        {
            return null; //Server side execute NOT supported
        }

        public void ExecuteNonQuery(string sql)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Read

        /// <summary>
        /// Rows of the selected sheets keyed by column name. Up to MaxRows; with
        /// OutputBadDateAsNull, a value that is no date in a date column comes out as null.
        /// </summary>
        public IEnumerable<SqlDataRow> GetRows(SqlDataRequest request)
        {
            return GetRows(request, ReadTable(request, true));
        }

        IEnumerable<SqlDataRow> GetRows(SqlDataRequest request, ExcelTable table)
        {
            // GetRows is an iterator, so this reset runs on the first enumeration, not at the
            // call.
            request.ProcessedRowCount = 0;

            foreach (SqlDataRow row in table.Rows)
            {
                if (request.IsMaxRowReached())
                    yield break;

                // Scanning a non-date turns its column to text. This check therefore only catches
                // values after the first META_SCAN_ROWS scanned rows.
                if (OutputBadDateAsNull)
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        string col = table.Columns[i];
                        // With several sheets, a row holds only its own sheet's columns.
                        if (table.Types[i] == SsisDataType.DT_DBTIMESTAMP && row.ContainsKey(col) && row[col] != null && !(row[col] is DateTime))
                            row[col] = null;
                    }
                }

                request.IncrementProcessedRows();
                yield return row;
            }
        }

        public DataTable GetDataTable(SqlDataRequest request)
        {
            ExcelTable table = ReadTable(request, true);
            var dt = new DataTable(GetTableExpression(request));
            foreach (string col in table.Columns)
                dt.Columns.Add(col, typeof(object));

            foreach (SqlDataRow row in GetRows(request, table))
            {
                DataRow dr = dt.NewRow();
                foreach (var pair in row.KeyValuePairs)
                    dr[pair.Key] = pair.Value ?? DBNull.Value;
                dt.Rows.Add(dr);
            }
            return dt;
        }

        static ExcelDataRequest AsExcelRequest(SqlDataRequest request)
        {
            // A plain request copies only the name and query. The range, header and skip settings
            // keep ExcelDataRequest's defaults.
            return request as ExcelDataRequest ?? new ExcelDataRequest { TableName = request.TableName, Query = request.Query, IsQuery = request.IsQuery };
        }

        /// <summary>
        /// The sheet expression: the table name, or in query mode what follows FROM in
        /// "SELECT ... FROM x" (or the whole query when it has no FROM).
        /// </summary>
        static string GetTableExpression(SqlDataRequest request)
        {
            if (!request.IsQuery || string.IsNullOrEmpty(request.Query))
                return request.TableName;

            Match m = SelectFrom.Match(request.Query);
            // Example: "select * from [Sheet2$]" gives "[Sheet2$]", which GetSheetNumbers resolves
            // in the [Name$] form.
            return m.Success ? m.Groups["table"].Value : request.Query.Trim();
        }

        /// <summary>
        /// Columns, Types and Lengths stay index-aligned.
        /// </summary>
        class ExcelTable
        {
            public readonly List<string> Columns = new List<string>();
            public readonly List<SsisDataType> Types = new List<SsisDataType>();
            public readonly List<int> Lengths = new List<int>();
            public readonly List<SqlDataRow> Rows = new List<SqlDataRow>();
            /// <summary>
            /// This counts data rows type-scanned across all sheets of one read and is capped by
            /// META_SCAN_ROWS.
            /// </summary>
            internal int Scanned;
        }

        ExcelTable ReadTable(SqlDataRequest request, bool readRows)
        {
            var req = AsExcelRequest(request);
            var reader = (ExcelReader)Connect();
            var xls = (XlsFile)reader.InnerObject;

            var table = new ExcelTable();
            foreach (int sheet in GetSheetNumbers(reader, xls, GetTableExpression(request), req.SearchStringForTabSelect))
            {
                ReadSheet(reader, xls, sheet, req, table);
                if (!readRows)
                    table.Rows.Clear();
            }
            return table;
        }

        static string GetSheetName(XlsFile xls, int sheet)
        {
            // This changes ActiveSheet, so code that reads cells sets the sheet again itself.
            xls.ActiveSheet = sheet;
            return xls.SheetName;
        }

        /// <summary>
        /// Sheets named by the table expression, 1-based: empty means the first sheet; [$first_sheet$],
        /// [$last_sheet$] and [$N$] pick by position; a name ending in --regex is a pattern over sheet
        /// names, kept to the sheets that hold searchString (itself a pattern when it ends in
        /// --regex); anything else is a sheet name, also accepted in the [Name$] form.
        /// </summary>
        static List<int> GetSheetNumbers(ExcelReader reader, XlsFile xls, string table, string searchString)
        {
            if (string.IsNullOrEmpty(table))
                return new List<int> { 1 };

            Match m = SheetIndicator.Match(table.Trim());
            if (m.Success)
            {
                string name = m.Groups["name"].Value;
                int n;
                if (name.Equals("first_sheet", StringComparison.OrdinalIgnoreCase))
                    n = 1;
                else if (name.Equals("last_sheet", StringComparison.OrdinalIgnoreCase))
                    n = xls.SheetCount;
                else if (!int.TryParse(name, out n))
                    n = 0;

                // An unparsable name becomes 0 and fails here, as does a number past the sheet
                // count.
                if (n < 1 || n > xls.SheetCount)
                    throw new Exception("Sheet " + table + " not found. The workbook has " + xls.SheetCount + " sheet(s).");
                return new List<int> { n };
            }

            if (table.EndsWith(REGEX_SUFFIX, StringComparison.OrdinalIgnoreCase))
            {
                // The pattern is the part before the suffix. It ignores case and is not anchored,
                // so "Sales--regex" matches "Old Sales" too.
                var pattern = new Regex(table.Substring(0, table.Length - REGEX_SUFFIX.Length), RegexOptions.IgnoreCase);
                var list = new List<int>();
                for (int i = 1; i <= xls.SheetCount; i++)
                {
                    // The cell search runs only for sheets whose names match.
                    if (pattern.IsMatch(GetSheetName(xls, i)) && SheetContains(reader, xls, i, searchString))
                        list.Add(i);
                }
                if (list.Count == 0)
                    throw new Exception("No sheet found for " + table + (string.IsNullOrEmpty(searchString) ? "" : " holding " + searchString));
                return list;
            }

            int idx = xls.GetSheetIndex(table, false);
            if (idx < 1)
                idx = xls.GetSheetIndex(table.Trim().TrimStart('[').TrimEnd(']').TrimEnd('$'), false);
            if (idx < 1)
                throw new Exception("Sheet " + table + " not found.");
            return new List<int> { idx };
        }

        static bool SheetContains(ExcelReader reader, XlsFile xls, int sheet, string searchString)
        {
            if (string.IsNullOrEmpty(searchString))
                return true;

            Regex pattern = searchString.EndsWith(REGEX_SUFFIX, StringComparison.OrdinalIgnoreCase)
                ? new Regex(searchString.Substring(0, searchString.Length - REGEX_SUFFIX.Length), RegexOptions.IgnoreCase)
                : new Regex(Regex.Escape(searchString), RegexOptions.IgnoreCase);

            xls.ActiveSheet = sheet;
            // The whole used area is searched, not the request's cell range.
            int rows = xls.RowCount, cols = xls.ColCount;
            for (int r = 1; r <= rows; r++)
                for (int c = 1; c <= cols; c++)
                {
                    object val = reader.GetCellValue(r, c, sheet);
                    // Cell text is compared in the invariant culture; for example, 1.5 reads "1.5"
                    // on any machine.
                    if (val != null && pattern.IsMatch(Convert.ToString(val, CultureInfo.InvariantCulture)))
                        return true;
                }
            return false;
        }

        /// <summary>
        /// Reads the sheet's block, from RangeStartCell (or A1) to RangeEndCell (or the last used
        /// cell), into the table: the header row (Column1, Column2... when headerless or blank),
        /// then the data rows after SkipRows, leaving out blank rows. Columns of several sheets are
        /// joined by name.
        /// </summary>
        static void ReadSheet(ExcelReader reader, XlsFile xls, int sheet, ExcelDataRequest req, ExcelTable table)
        {
            xls.ActiveSheet = sheet;
            // The default block is the whole used area.
            int top = 1, left = 1, bottom = xls.RowCount, right = xls.ColCount;
            // Only the top-left of RangeStartCell and the bottom-right of RangeEndCell are used.
            if (!string.IsNullOrEmpty(req.RangeStartCell))
            {
                var start = new TXlsCellRange(req.RangeStartCell);
                top = start.Top;
                left = start.Left;
            }
            if (!string.IsNullOrEmpty(req.RangeEndCell))
            {
                var end = new TXlsCellRange(req.RangeEndCell);
                bottom = end.Bottom;
                right = end.Right;
            }

            var names = new List<string>();
            for (int c = left; c <= right; c++)
            {
                string name = req.HeaderLess ? null : Convert.ToString(reader.GetCellValue(top, c, sheet), CultureInfo.InvariantCulture);
                if (string.IsNullOrEmpty(name))
                    name = "Column" + (c - left + 1);
                string unique = name;
                // Repeated names on one sheet get 2, 3 and so on; "Amount", "Amount" gives
                // "Amount", "Amount2".
                for (int n = 2; names.Contains(unique); n++)
                    unique = name + n;
                names.Add(unique);

                // A name already seen on an earlier sheet shares its column instead of adding one.
                if (!table.Columns.Contains(unique))
                {
                    table.Columns.Add(unique);
                    table.Types.Add(SsisDataType.DT_EMPTY);
                    table.Lengths.Add(0);
                }
            }

            // A negative SkipRows counts as 0. Example: a header in row 1 with SkipRows 2 makes
            // data start at row 4.
            int first = (req.HeaderLess ? top : top + 1) + Math.Max(0, req.SkipRows);
            for (int r = first; r <= bottom; r++)
            {
                var row = new SqlDataRow { MaintainInsertionOrder = true };
                bool blank = true;
                for (int c = left; c <= right; c++)
                {
                    object val = reader.GetCellValue(r, c, sheet);
                    // Empty text counts as blank.
                    if (val is string && ((string)val).Length == 0)
                        val = null;
                    blank &= val == null;
                    row.Add(names[c - left], val);
                }
                // Blank rows are skipped wherever they occur; reading continues to the bottom.
                if (blank)
                    continue;

                // The post-increment scans the first 300 non-blank data rows of the whole read.
                if (table.Scanned++ < META_SCAN_ROWS)
                    ScanTypes(row, table);
                table.Rows.Add(row);
            }

            // Columns with no value yet become text of at least 255. This covers earlier sheets'
            // columns too.
            for (int i = 0; i < table.Types.Count; i++)
            {
                if (table.Types[i] == SsisDataType.DT_EMPTY)
                {
                    table.Types[i] = SsisDataType.DT_WSTR;
                    table.Lengths[i] = Math.Max(table.Lengths[i], 255);
                }
            }
        }

        /// <summary>
        /// Widens each column's type by the row's value: whole numbers give DT_I4 (DT_I8 past the
        /// Int32 range), other numbers DT_R8, dates DT_DBTIMESTAMP, booleans DT_BOOL; values of
        /// different kinds in one column make it text, at least as long as the longest value.
        /// </summary>
        static void ScanTypes(SqlDataRow row, ExcelTable table)
        {
            foreach (var pair in row.KeyValuePairs)
            {
                if (pair.Value == null)
                    continue;

                int i = table.Columns.IndexOf(pair.Key);
                SsisDataType type;
                if (pair.Value is double)
                {
                    double d = (double)pair.Value;
                    // Examples: 3 gives DT_I4, 3e9 gives DT_I8, 2.5 gives DT_R8, and 1e20, being
                    // past the long range, also gives DT_R8.
                    if (d != Math.Floor(d) || Math.Abs(d) > long.MaxValue)
                        type = SsisDataType.DT_R8;
                    else
                        type = d >= int.MinValue && d <= int.MaxValue ? SsisDataType.DT_I4 : SsisDataType.DT_I8;
                }
                else if (pair.Value is DateTime)
                    type = SsisDataType.DT_DBTIMESTAMP;
                else if (pair.Value is bool)
                    type = SsisDataType.DT_BOOL;
                else
                    type = SsisDataType.DT_WSTR;

                SsisDataType old = table.Types[i];
                // Examples: DT_I4 then DT_R8 gives DT_R8, DT_I4 then DT_I8 gives DT_I8, and DT_I4
                // then a date gives text. DT_NTEXT, once reached, is kept.
                if (old == SsisDataType.DT_EMPTY || old == type)
                    table.Types[i] = type;
                else if (IsNumber(old) && IsNumber(type))
                    table.Types[i] = old == SsisDataType.DT_R8 || type == SsisDataType.DT_R8 ? SsisDataType.DT_R8 : SsisDataType.DT_I8;
                else if (old != SsisDataType.DT_NTEXT)
                    table.Types[i] = SsisDataType.DT_WSTR;

                if (table.Types[i] == SsisDataType.DT_WSTR)
                {
                    int length = table.Lengths[i];
                    table.Types[i] = NoSQLColumnBase.GetSsisDataTypeForString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture), ref length);
                    // The length kept is the longest measured so far.
                    table.Lengths[i] = Math.Max(table.Lengths[i], length);
                }
            }
        }

        static bool IsNumber(SsisDataType type)
        {
            return type == SsisDataType.DT_I4 || type == SsisDataType.DT_I8 || type == SsisDataType.DT_R8;
        }

        #endregion

        #region Write

        /// <summary>
        /// Rows of one run go through one writer, made with the first batch and saved by
        /// TransactionEnd.
        /// </summary>
        class ExcelWriteSession
        {
            public ExcelDataWriter Writer;
            public string[] Columns;
        }

        public object TransactionStart(SqlDataRequest request)
        {
            return new ExcelWriteSession();
        }

        /// <summary>
        /// Writes the records to the request's sheet (the first sheet when no name is given), the
        /// header first unless the request is headerless or the sheet already has one. Outside a
        /// transaction the file is saved at once.
        /// </summary>
        public IEnumerable<ISaveResult> SaveRecords(RecordsDataRequest requestGen, bool firstRequest)
        {
            var request = (SqlDataRequest)requestGen;
            var session = request.Transaction as ExcelWriteSession;
            // Without a session the write is one-off: the writer is made and closed within this
            // call.
            bool ownSession = session == null;
            if (ownSession)
                session = new ExcelWriteSession();

            if (session.Writer == null)
            {
                session.Writer = CreateWriter(request);
                // Names come from ExternalColumnName when set and from Name otherwise. The first
                // batch fixes them for the session.
                session.Columns = request.Columns.Select(c => string.IsNullOrEmpty(c.ExternalColumnName) ? c.Name : c.ExternalColumnName).ToArray();
                session.Writer.WriteHeader(session.Columns);
            }

            foreach (Record record in request.Records)
                session.Writer.WriteRow(session.Columns, null, record.Values.ToArray());

            if (ownSession)
                session.Writer.CloseWriter();

            // No per-row results are reported.
            return new List<ISaveResult>();
        }

        public void TransactionEnd(object request)
        {
            var session = request as ExcelWriteSession;
            // A session that never got a batch saves nothing.
            if (session != null && session.Writer != null)
                session.Writer.CloseWriter();
        }

        ExcelDataWriter CreateWriter(SqlDataRequest request)
        {
            if (!File.Exists(Path) && !CreateFileIfMissing)
                throw new FileNotFoundException("Excel file not found: " + Path + ". Set " + PROP_CREATE_FILE_IF_MISSING + " to create it.", Path);

            var req = AsExcelRequest(request);
            var arg = new CsvGenArgs
            {
                ExcelSheetName = req.TableName,
                ExcelStartLocation = req.RangeStartCell,
                FirstRowHasColumnNames = !req.HeaderLess,
                Append = req.Append,
                Overwrite = req.Overwrite,
                ExcelRangeToClearBeforeWrite = req.RangeToClearBeforeWrite,
                ExcelClearTargetSheetBeforeWrite = req.ClearTargetSheetBeforeWrite,
                ExcelPreserveTargetFormat = req.PreserveTargetFormat
            };
            // A null format keeps CsvGenArgs' own value.
            if (req.DateFormat != null)
                arg.DateFormat = req.DateFormat;
            if (req.DateTimeFormat != null)
                arg.DatetimeFormat = req.DateTimeFormat;

            return ExcelDataWriter.GetWriter(Path, ApplyFileSettings(arg), req, SaveFormat.Excel);
        }

        ExcelDataWriter CreateWriter(CsvGenArgs arg)
        {
            // Only Connect uses this constructor, to create the empty file.
            return new ExcelDataWriter(Path, ApplyFileSettings(arg));
        }

        /// <summary>
        /// The file version and the passwords the connection sets on every file it writes.
        /// </summary>
        CsvGenArgs ApplyFileSettings(CsvGenArgs arg)
        {
            ExcelDataWriter.SetExcelVersion(ExcelVersion, arg);
            // An empty password leaves arg's own value.
            if (!string.IsNullOrEmpty(OpenPassword))
                arg.ExcelOpenPassword = OpenPassword;
            if (!string.IsNullOrEmpty(EditPassword))
                arg.ExcelModifyPassword = EditPassword;
            return arg;
        }

        #endregion
    }
}
