/*
 * Exports the results of SQL statements, tables, views or stored procedures to files in the format
 * chosen by CsvGenArgs.Format, or to a string. ExportFile turns a source list, or a map file's
 * main dataset, into SQL statements. It can split each statement by the distinct values of a
 * group-by column, then picks a destination file and sheet name for each statement before calling
 * DumpSqlQueryToFile. DumpSqlQueryToFile opens a reader, streams its rows through IDataWriter
 * instances created by CsvGenArgs, and starts a new part file when a per-file byte or row cap is
 * hit. GetCsvString and its date, culture and escape helpers turn each value into text, following
 * settings on CsvGenArgs. CsvGenArgs also carries state between the calls, such as SQLQuery,
 * DestinationFile, ExcelSheetName, LogTotalRows and LogTotalFiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TelriTor.Common.Data.MapFile;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.Text;
using TelriTor.Common.Xml;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// Every member used here is static; the class derives from LoggerBase, but the export methods
    /// log through the ILogger or the FireInfoHandler delegate they are given.
    /// </summary>
    public class DataExportHelper : LoggerBase
    {
        #region "Pattern Support"

        /// <summary>
        /// Matches template placeholders written as &lt;%name%&gt;, where group 1 captures the
        /// name, made of letters, digits, whitespace and the symbols + * ? . @ # % $ _ -.
        /// SetPlaceHolders replaces each match with that column's value from the reader's current
        /// row.
        /// </summary>
        public const string REGEX_PATTERN_COL = @"<%([+*?\s\w\d.@#%$_-]+)%>";
        #endregion

        public DataExportHelper()
        {
        }

        /// <summary>
        /// Entry point for a whole export. source is one SQL statement, table name or stored
        /// procedure, or several of them joined by gen.SourceSplitChar. When a map file is given,
        /// or gen already holds MapInfo, the map's main dataset replaces source. target is a file
        /// path or a folder; a folder is marked by a trailing backslash. ValidateArgs runs after
        /// target is normalised and before any map file is loaded.
        /// </summary>
        public static void ExportFile(CsvGenArgs gen, IDbConnection conn, string source, string target, string mapFile = "", Action ValidateArgs = null, ILogger logger = null)
        {

            if (logger == null)
            {
                logger = new ConsoleLogger();//Use Console Logger as Default
            }


            Action<string> FireMessage = logger.FireInfo; //Alias to avoid lots of code change. We can give default Logger to CSV Generator and use it to Fire Events instead of using simple Delegates

            Action<string> FireWarning = logger.FireWarning; //Alias to avoid lots of code change. We can give default Logger to CSV Generator and use it to Fire Events instead of using simple Delegates

            // An existing folder gets a trailing backslash so that GetNameForFile and
            // DumpSqlQueryToFile recognise it as a folder and build the file name themselves.
            if (target != null && !target.EndsWith("\\") && Directory.Exists(target))
                target += "\\";
            if (target != null && !target.EndsWith("\\") && File.Exists(target))
            {
                
            }

            if (ValidateArgs != null)
                ValidateArgs();

            List<string> sqlList = null;
            string query = source;
            if (!string.IsNullOrEmpty(mapFile))
                gen.LoadMapFile(mapFile);
            if (gen.MapInfo != null)
            {
                // A map must define at least one dataset. Its main dataset's TableOrSqlCommand
                // becomes the only statement, and its Limit becomes the overall row cap in
                // MaxRowsToExport.
                if (gen.MapInfo.Datasets.Count <= 0)
                    throw new Exception("Atleast one Dataset required in Mapping file");
                query = gen.MapInfo.MainDataset.TableOrSqlCommand;
                // With input support, DumpSqlQueryToFile does not open gen.Connection. When it has
                // no command, ExactReader takes rows from MapInfo.RequestDataReaderFunction
                // instead.
                if (gen.MapInfo.EnableInputSupport)
                {
                    query = "SELECT 1"; //Doesn't matter just to enter below foreach loop
                }

                gen.MaxRowsToExport = gen.MapInfo.MainDataset.Limit;
                sqlList = new List<string>() { query };

            }
            else
            {
                // Without a map file, the source may list several SQL statements or table names.
                // They are separated by SourceSplitChar, which defaults to a vertical bar.
                sqlList = ParseQueryArray(query, gen.SourceSplitChar);
            }
            if (sqlList == null)
                throw new ArgumentNullException("Atleast one SQL or Table required");

            // The caller's sheet name is captured once because gen.ExcelSheetName is overwritten
            // for each statement below. An empty value here lets each statement choose its own
            // sheet name.
            string sheetName = gen.ExcelSheetName;
            // Limits are read once for the run. The file-count check below is applied to each
            // source item, using the number of statements that item expands to.
            Limit limits = gen.GetLimits();
            int ctr = 0;
            // Counts how often each parsed table name has been used as a sheet name, so repeats
            // get a suffix: the first Orders stays Orders, the second becomes Orders_2 and the
            // third Orders_3.
            Dictionary<string, int> sheetUsageCounter = new Dictionary<string, int>();
            foreach (string sourceItem in sqlList)
            {
                // By default an item stands for itself. Only a name containing a dot that is
                // neither a query nor a stored procedure is expanded through DataHelper.GetTables,
                // using the schema pattern and the table and view exclusions.
                List<string> sqlsOrTables = new List<string>() { sourceItem };
                QuerySpecs queryItem = new QuerySpecs(sourceItem);
                if (!queryItem.IsQuery)//Single SQL or table!
                {
                    //Fetch Table as SQL!
                    if (sourceItem.Contains(".") && queryItem.IsStoredProc == false)
                        sqlsOrTables = DataHelper.GetTables(sourceItem, gen.SchemaPattern, conn, gen.ExcludeTables, gen.ExcludeViews);//Get Server side list of Tables, Views and Func
                }

                //Fetch only TABLE or VIEW or FUNC names

                List<KeyValuePair<string, string>> sqlListGrpBy = GetSqlListGroupBy(sqlsOrTables, gen, conn);

                // Each pair holds one SQL statement and a group suffix, which is null when no
                // group-by column is set. The count is therefore the number of files this item may
                // produce.
                if (limits != null)
                    limits.CheckMaxFileCountLimit(sqlListGrpBy.Count);
                foreach (KeyValuePair<string, string> key in sqlListGrpBy)
                {
                    string sqlOrTable = key.Key;
                    string groupCond = key.Value;
                    string reportTemplate=string.Empty;
                    if (gen.ExcelUseReportTemplate)
                    {
                        // In report-template mode, an item written as Name!SQL gives the template
                        // name before the first bang and the SQL after it; "Sales!select * from s"
                        // gives template Sales and SQL "select * from s". With no bang, or a bang
                        // at position 0, the whole trimmed item is the template name and the
                        // untrimmed item stays the SQL.
                        int bangIdx = sqlOrTable.IndexOf("!");
                        if (bangIdx > 0)
                        {
                            reportTemplate = sqlOrTable.Substring(0, bangIdx).Trim();
                            sqlOrTable = sqlOrTable.Substring(bangIdx + 1);
                        }
                        else
                        {
                            reportTemplate = sqlOrTable.Trim();
                        }

                       
                    }

                    // ctr counts statements across all source items. It serves as the default
                    // group suffix and marks the first template dataset, which resets the template
                    // row total.
                    ctr++;

                    // Queries and stored procedures run as written; anything else is taken as a
                    // table or view name and wrapped in select *.
                    QuerySpecs spec = new QuerySpecs(sqlOrTable);
                    if (spec.IsQuery)
                        gen.SQLQuery = sqlOrTable;
                    else if (spec.IsStoredProc)
                        gen.SQLQuery = sqlOrTable;
                    else
                        gen.SQLQuery = "select * from " + sqlOrTable;

                    // Without a group value, the running counter becomes the suffix, so ungrouped
                    // statements from a list get 1, 2, 3 in their file names.
                    if (string.IsNullOrEmpty(groupCond))
                        groupCond = ctr.ToString();


                    // Report templates never use a suffix, because all their datasets end up in
                    // one file.
                    if (gen.ExcelUseReportTemplate)
                        groupCond = "";

                    bool multiTables = !string.IsNullOrEmpty(gen.GroupByColumn);

                    // With SplitOnTab, each group goes to its own sheet named after the suffix
                    // without its leading underscores (_North becomes North). The suffix is then
                    // cleared so it is not also added to a file name.
                    if (gen.SplitOnTab)
                    {
                        gen.ExcelSheetName = groupCond.TrimStart("_".ToCharArray());
                        groupCond = "";
                    }
                    else if (string.IsNullOrEmpty(sheetName))
                    {
                        // Tables and views use their own name as the sheet name. Queries and
                        // procedures use Query1, except in Excel with tab splitting or tab saving,
                        // where the table parsed from the SQL is used, numbered on repeats.
                        if (!spec.IsQuery && !spec.IsStoredProc)
                            gen.ExcelSheetName = sqlOrTable;
                        else
                        {
                            // Any failure while parsing the SQL for a table name leaves the sheet
                            // name as Query1.
                            try
                            {
                                string sheetToUse = "Query1";
                                if (gen.Format == FileFormat.Excel)
                                {
                                    if (gen.SplitOnTab ||
                                        gen.ExcelAlwaysSaveOnTabs)
                                    {
                                        spec.ParseQuery(ParserType.SQL);
                                        sheetToUse = spec.TableName;

                                        if (sheetUsageCounter.ContainsKey(sheetToUse))
                                        {
                                            int counter = sheetUsageCounter[sheetToUse] + 1;
                                            sheetUsageCounter[sheetToUse] = counter;
                                            sheetToUse += "_" + counter.ToString();
                                        }
                                        else
                                            sheetUsageCounter.Add(sheetToUse, 1);
                                    }
                                }

                                gen.ExcelSheetName = sheetToUse;
                            }
                            catch (Exception)
                            {
                                gen.ExcelSheetName = "Query1";
                            }
                        }
                    }

                    if (!gen.ExcelUseReportTemplate)
                    {
                        // Several statements in the source, several tables from one item, or
                        // grouping each need their own file name, unless Excel tab saving puts
                        // them all into one workbook as separate sheets.
                        if ((sqlList.Count > 1 || sqlsOrTables.Count > 1) |
                            multiTables)
                        {
                            //Multiple tables found! then append session name after file name
                            if (gen.Format == FileFormat.Excel &&
                                gen.ExcelAlwaysSaveOnTabs)
                            {
                                // All statements share target; each lands on the sheet chosen
                                // above.
                                gen.DestinationFile = target;
                            }
                            else
                            {
                                // Example: target C:\out\data.csv with the group suffix _North
                                // gives C:\out\data_North.csv.
                                gen.DestinationFile = GetNameForFile(spec, target, groupCond, gen);
                            }
                        }
                        else
                        {
                            // A lone statement writes to target as is. If target is a folder,
                            // DumpSqlQueryToFile derives the file name from the SQL.
                            gen.DestinationFile = target;
                        }
                    }
                    else
                    {
                        gen.DestinationFile = target;
                    }


                    DriverType dbtype = DriverType.NotSet;
                    if (conn != null)
                        dbtype = DataHelper.GuessDriverTypeFromConnStr(conn.ConnectionString);

                    // Routes the per-file messages from DumpSqlQueryToFile through the same logger
                    // as this method.
                    gen.FireInfoHandler = FireMessage;

                    // Limits are read again for each statement and passed to DumpSqlQueryToFile,
                    // which runs its row, size and file-count checks against them.
                    Limit localLimits = gen.GetLimits();
                    Stopwatch sw = Stopwatch.StartNew();
                    if (gen.ExcelUseReportTemplate)
                    {
                        FireMessage($"Exporting SQL {gen.SQLQuery} to {reportTemplate}");
                    }
                    else
                    {
                        FireMessage($"Exporting SQL {gen.SQLQuery} to file {gen.DestinationFile}");
                    }
                    
                    if (gen.MapInfo != null && !gen.MapInfo.EnableInputSupport)
                    {
                        // For map exports with server-side lookups, GetConnection is pointed at
                        // the map's LiveConnection. The finally block below closes that connection
                        // after each statement, even when the export throws.
                        if (gen.ServerSideLookup || gen.MapInfo.ServerSideDatasetUsed)
                        {
                            gen.GetConnection = () => gen.MapInfo.LiveConnection;
                        }
                    }

                

                    try
                    {

                        if (gen.Format == FileFormat.Excel)
                        {
                            if (gen.ExcelUseReportTemplate)
                            {
                                // ctr is 1 only for the first statement, so the row total is reset
                                // once and then summed over every template dataset.
                                if (ctr==1)
                                {
                                    gen.LogTotalRows = 0;
                                }
                                // Template mode loads each statement fully into memory as a
                                // DataTable, stored in gen.Datasets under the template name. A
                                // repeated name replaces the earlier table. Nothing is written to
                                // disk until after the loop.
                                DataTable dt= DataHelper.GetDataTable(conn, gen.SQLQuery,gen.Timeout);
                                dt.TableName = reportTemplate;


                                if (gen.Datasets.ContainsKey(reportTemplate))
                                    gen.Datasets[reportTemplate] = dt;
                                else
                                    gen.Datasets.Add(reportTemplate, dt);

                                gen.LogTotalRows += dt.Rows.Count;
                            }
                        }

                        // Every other mode streams rows straight to files. DumpSqlQueryToFile sets
                        // gen.LogTotalRows and gen.LogTotalFiles for this statement, and both are
                        // read just below.
                        gen.Connection = conn;

                        if (!gen.ExcelUseReportTemplate)
                        DumpSqlQueryToFile(gen, localLimits);
                    }
                    finally
                    {
                        if (gen.MapInfo != null && gen.MapInfo.LiveConnection != null)
                        {
                            gen.MapInfo.LiveConnection.Close();
                        }
                    }

                    sw.Stop();

                    // LogTotalRows is either this statement's count from DumpSqlQueryToFile or the
                    // running total of template rows.
                    if (gen.LogTotalRows > 0)
                    {
                        string ss = "";
                        if (gen.ExcelUseReportTemplate)
                            ss = "Template";
                        
                        if (gen.ExcelUseReportTemplate)
                            FireMessage(string.Format(ss+" Created in {0:n2} secs with {1} rows", sw.Elapsed.TotalSeconds,
                                gen.LogTotalRows));
                        else
                        FireMessage(string.Format(ss + " Create in {0:n2} secs with {1} rows and {2} Files", sw.Elapsed.TotalSeconds,
                            gen.LogTotalRows, gen.ExcelUseReportTemplate?1:gen.LogTotalFiles));
                    }
                    else
                    {
                        // With ThrowErrorIfSourceDataMissing, an empty result aborts the whole
                        // export, including any statements not yet run. Otherwise it only raises a
                        // warning and the loop goes on.
                        string msg = string.Format("No rows found !", new object[0]);
                        if (gen.ThrowErrorIfSourceDataMissing)
                            throw new Exception(msg);
                        
                        FireWarning(msg);
                       
                    }
                }
            }

            // Template mode writes once, at the end. A writer is created from gen for target, and
            // Write is passed null, while the gathered DataTables stay in gen.Datasets.
            if (gen.ExcelUseReportTemplate)
            {
                IDataWriter writer = gen.CreateWriter(target);
                FireMessage($"Saving final Excel to {gen.DestinationFile} from Template {gen.ExcelReportTemplatePath}");
                writer.Write(null);
            }
        }

        /// <summary>
        /// Splits a source string into items. splitchar is used as a string separator, so it may be
        /// longer than one character. A null or empty splitchar falls back to a vertical bar. Items
        /// are not trimmed: "a | b" yields "a " and " b".
        /// </summary>
        public static List<string> ParseQueryArray(string source, string splitchar)
        {
            // A null source is rejected before splitting.
            if (source == null)
                throw new ArgumentNullException("source");
            if (string.IsNullOrEmpty(splitchar))
                splitchar = "|";

            // Empty entries are dropped, so "a||b" yields two items. An empty source yields an
            // empty list, not null.
            return source.Split(new string[] { splitchar }, StringSplitOptions.RemoveEmptyEntries).ToList();

        }

        /// <summary>
        /// Expands each statement into one statement per distinct value of arg.GroupByColumn and
        /// pairs each with a suffix for file or sheet names. Without a group-by column, every item
        /// passes through with a null suffix. Finding the values costs one GROUP BY query on conn
        /// per item, and each value later runs as its own filtered query.
        /// </summary>
        private static List<KeyValuePair<string, string>> GetSqlListGroupBy(List<string> lst, CsvGenArgs arg, IDbConnection conn)
        {
            var sqlGrpBy = new List<KeyValuePair<string, string>>();
            foreach (string item in lst)
            {
                if (!string.IsNullOrEmpty(arg.GroupByColumn))
                {
                    //Get list of distinct value for the specified col
                    QuerySpecs spec = new QuerySpecs(item);
                    string q = "";
                    // Queries are wrapped as a derived table named tmp, and a newline follows the
                    // query text so that a trailing line comment cannot swallow the closing
                    // bracket. Table names are used directly. The column is bracket-quoted: column
                    // Region on table Sales gives Select [Region] From Sales tmp Group By
                    // [Region].
                    if (spec.IsQuery)
                        q = $"Select [{arg.GroupByColumn}] From (" + item + Environment.NewLine +
                                $") tmp Group By [{arg.GroupByColumn}]";
                    else
                        q = $"Select [{arg.GroupByColumn}] From {item} tmp Group By [{arg.GroupByColumn}]";

                    DataTable dt = DataHelper.GetDataTable(conn, q, arg.Timeout, 0, arg.DbFactory);
                    foreach (DataRow row in dt.Rows)
                    {
                        object val = row[0];
                        string sqlComb;
                        // Each distinct value becomes a WHERE filter, with the value turned into
                        // literal text by getSqlSafeString. Example: Region North on query Q gives
                        // SELECT * FROM (newline Q) A WHERE [Region]='North'.
                        if (spec.IsQuery)
                            sqlComb = string.Format("SELECT * FROM ({3}{0}) A WHERE [{1}]={2}",
                            item,
                            arg.GroupByColumn,
                            getSqlSafeString(val), Environment.NewLine);
                        else
                            sqlComb = $"SELECT * FROM {item} WHERE [{arg.GroupByColumn}]={getSqlSafeString(val)}";

                        // The suffix starts with an underscore, and & and spaces become
                        // underscores: the value "A & B" gives "_A___B".
                        string groupCond = "_" + val.ToString().Replace("&", "_").Replace(" ", "_");

                        sqlGrpBy.Add(new KeyValuePair<string, string>(sqlComb, groupCond));
                    }
                }
                else
                    sqlGrpBy.Add(new KeyValuePair<string, string>(item, null));
            }

            return sqlGrpBy;
        }

        /// <summary>
        /// Turns a value into literal SQL text. Strings are single-quoted with embedded quotes
        /// doubled, so O'Brien becomes 'O''Brien'. DateTime values are quoted in invariant
        /// yyyy-MM-dd HH:mm:ss.fff form. Any other value is returned unchanged for string.Format to
        /// render.
        /// </summary>
        private static object getSqlSafeString(object val)
        {
            if (val is string)
                return string.Format("'{0}'", val.ToString().Replace("'", "''"));
            if (val is DateTime)
                return string.Format("'{0}'", ((DateTime)val).ToStringInvariant(@"yyyy\-MM\-dd HH\:mm\:ss\.fff"));
            return val;
        }

        /// <summary>
        /// Builds the path for one statement from target. For a folder target (ending in a slash),
        /// the name is the group suffix for queries or the item's OriginalSQL for tables, with an
        /// extension from GetFileExtension. Example: C:\out\ with suffix _North in Csv format gives
        /// C:\out\_North.Csv. For a file target, the suffix or OriginalSQL is appended to the base
        /// name, and the file's own extension is kept.
        /// </summary>
        private static string GetNameForFile(QuerySpecs isTableOrSql, string fileName, string condName, CsvGenArgs gen)
        {

            string fpath1 = Path.GetDirectoryName(fileName);
            string fextn1 = Path.GetExtension(fileName);

            string fname1 = string.Empty;
            if (fileName.EndsWith(@"\") || fileName.EndsWith("/"))
            {
                fextn1 = @"." + GetFileExtension(gen.Format, gen.ExcelVersion);

                if (isTableOrSql.IsQuery)
                    fname1 = condName;
                else
                    fname1 = isTableOrSql.OriginalSQL;
            }
            else
            {
                if (isTableOrSql.IsQuery)
                    fname1 = string.Format("{0}{1}", Path.GetFileNameWithoutExtension(fileName), condName);
                else
                    fname1 = string.Format("{0}{1}", Path.GetFileNameWithoutExtension(fileName), isTableOrSql.OriginalSQL);
            }

            return Path.Combine(fpath1, string.Format("{0}{1}", fname1, fextn1));
        }

        /// <summary>
        /// Excel versions above 2003 get xlsx, and 2003 or below get xls. Any other format uses its
        /// enum name as the extension, for example Csv.
        /// </summary>
        private static string GetFileExtension(FileFormat format, int excelVersion = 2003)
        {
            if (format == FileFormat.Excel)
            {
                if (excelVersion > 2003)
                    return "xlsx";
                return "xls";
            }

            return format.ToString();
        }

        /// <summary>
        /// Exports a map-driven query, passing straight through to DumpSqlQueryToFile.
        /// </summary>
        public static void GetFileFromMap(CsvGenArgs arg, Limit limit = null)
        {
            DumpSqlQueryToFile(arg, limit);
        }

        /// <summary>
        /// Runs arg.SQLQuery, or takes a reader from map input or arg.CustomDataReader, and writes
        /// every row through writers from arg.CreateWriter. The outer while loop runs once per
        /// output file and the inner do loop once per row; the row read by the outer loop is
        /// written first. On exit, totals are stored on arg, and the connection is closed only if
        /// this method opened it.
        /// </summary>
        public static void DumpSqlQueryToFile(CsvGenArgs arg, Limit limit = null)
        {
            // Without a limit from the caller, arg supplies its own.
            if (limit == null)
                limit = arg.GetLimits();

            arg.UpdateFields();

            bool isJsonMapEnableInput = (arg.MapInfo != null && arg.MapInfo.EnableInputSupport);

            long maxSizePerFileBytes = 0;
            arg.BytesWritten = 0;
            // A per-file size cap applies only when SplitFiles is on. FileHelper.ParseSize
            // converts the setting to bytes. At 0 there is no size cap, and MaxRowsPerFile decides
            // where files split.
            if (!string.IsNullOrEmpty(arg.MaxSizePerFile))
            {
                if (arg.SplitFiles)
                    maxSizePerFileBytes = FileHelper.ParseSize(arg.MaxSizePerFile);
            }


            arg.StartTime = DateTime.Now;
            bool isRecordQuotes = arg.QuotesAroundValue;
            // isRecordsWithoutColumnNames carries FirstRowHasColumnNames. Below, it decides
            // whether an empty result still gets a file with only a header.
            bool isRecordsWithoutColumnNames = arg.FirstRowHasColumnNames;
            int filepartnumber = 1;
            // filepath keeps the original destination as the base for part file names, while
            // filepath2 changes for each file.
            string filepath = arg.DestinationFile;
            string fileNameExtension = Path.GetExtension(filepath);




            if (arg.Format == FileFormat.Json) //Disable putting quote for JSON. We add it in GetCsvString()
            {
                isRecordQuotes = false;
            }

            // Column types are filled by SetupRecordString on the first row, then reused for every
            // later row and part file.
            Type[] dtypes = null;

            // A missing date format defaults here, before any value is converted.
            if (string.IsNullOrEmpty(arg.DatetimeFormat))
                arg.DatetimeFormat = "yyyy-MM-dd HH:mm:ss";


            DbConnection cnn = null;
            bool connOpenByMe = false;

            // The connection is opened only when it is closed, and connOpenByMe records that so
            // the finally block closes only a connection opened here. A connection that was
            // already open stays open. Map input mode skips this step.
            if (arg.MapInfo == null || !arg.MapInfo.EnableInputSupport)
            {
                cnn = (DbConnection)arg.Connection; //Nest till we find actual connection

                if (cnn != null)
                {
                    if (cnn.State == ConnectionState.Closed)
                    {
                        //Open only if connection credentials are filled in
                        cnn.Open();
                        connOpenByMe = true;
                    }
                }
            }

            // For map server-side datasets, an existing LiveConnection is kept. Otherwise, outside
            // input mode, one is taken from arg.GetConnection.
            if (arg.MapInfo != null && arg.MapInfo.ServerSideDatasetUsed)
            {
                if (arg.MapInfo.LiveConnection != null) { } //Already there!
                else
                {
                    if (!arg.MapInfo.EnableInputSupport)
                        arg.MapInfo.LiveConnection = arg.GetConnection();
                }
            }


            int filesCreated = 0;
            long logTotalRows = 0;

            string[] allColumns = null;
            // Map datasets load once, guarded by DatasetLoaded. LoadDatasets may return a
            // different connection, which then replaces cnn for the main query. Both branches make
            // the same call.
            if (arg.MapInfo != null)
            {
                if (arg.ServerSideLookup)
                {
                    if (!arg.MapInfo.DatasetLoaded)
                        cnn = arg.MapInfo.LoadDatasets(arg, cnn);
                }
                else
                {
                    if (!arg.MapInfo.DatasetLoaded)
                        cnn = arg.MapInfo.LoadDatasets(arg, cnn); //Load Client Side Datasets
                }
            }
            else
            {
                // Without a map, the SQL text is required because the command below takes its text
                // from arg.SQLQuery.
                if (string.IsNullOrEmpty(arg.SQLQuery))
                    throw new Exception("Missing SQL Query to extract data");
            }

            try
            {

                // ExactCommand returns null when there is no connection. In that case no command
                // text is set, and ExactReader falls back to a map input reader or
                // arg.CustomDataReader.
                using (DbCommand dbCommand = ExactCommand(cnn, arg))
                {
                    if (dbCommand != null)
                    {
                        dbCommand.CommandText = arg.SQLQuery;
                        dbCommand.CommandTimeout = arg.Timeout;
                    }

                    using (var dr = (DbDataReader)ExactReader(dbCommand, arg))
                    {
                        if (dr == null) throw new Exception("DataReader instance is null");


                        bool forceQuitIfLimitReached = false;
                        string docHeaderTemplate = arg.DocumentHeader;
                        string docFooterTemplate = arg.DocumentFooter;

                        if (!dr.HasRows && (!arg.FirstRowHasColumnNames)) //If no row and ColNames not enabled then simply quit!
                        {
                            dr.Read(); //We called Read function to get opportunity to check if any rows found.  Later on Read function is called again in while loop. 
                            // Returning here still runs the finally block, so LogTotalFiles and
                            // LogTotalRows are recorded as 0.
                            return;
                        }

                        string filepath2 = arg.DestinationFile;

                        if (!isJsonMapEnableInput)
                        {
                            // A folder destination gets a name from GetExportFileName; C:\out\
                            // with a query on Orders in Csv format becomes C:\out\Orders.csv.
                            if (filepath2.EndsWith("\\"))
                            {
                                string fileName = GetExportFileName(arg);
                                filepath2 = Path.Combine(filepath2, fileName);
                            }
                            // For file output, meaning no stream connection is set, the path goes
                            // through FileHelper.ExpandPath and its folder is created before any
                            // writer opens it.
                            if (!string.IsNullOrEmpty(filepath2) && arg.StreamConnection == null)
                            {
                                filepath2 = FileHelper.ExpandPath(filepath2);
                                var err = FileHelper.CreateFolder(Path.GetDirectoryName(filepath2), true);
                            }
                        }

                        // One pass per output file. It ends when the reader runs out, when the
                        // overall row cap is reached, or after a single-dataset map row.
                        while (!forceQuitIfLimitReached)
                        {
                            // Checked before reading, so a row cap already reached in the previous
                            // file stops the export before an extra empty part is opened. The
                            // command is cancelled so the server stops sending rows, and a failing
                            // Cancel is ignored.
                            if (arg.MaxRowsToExport > 0 && logTotalRows >= arg.MaxRowsToExport)
                            {
                                if (dbCommand != null)
                                    try
                                    {
                                        dbCommand.Cancel();
                                    }
                                    catch
                                    {
                                    }

                                break;
                            }


                            // Rows written to the current file only, used for the per-file row cap
                            // and the closing log line.
                            long recordWrittenInCurrFile = 0;

                            // With SplitFiles, each pass gets the next PART_n name. Otherwise the
                            // same filepath2 is kept.
                            filepath2 = SetupFileName(arg, isJsonMapEnableInput, filepath2, filepath, filepartnumber, fileNameExtension);

                            // This read tests for data and also positions the reader on the file's
                            // first row, which the do loop writes before reading again.
                            bool hasDataInSource = dr.Read();


                            if (!hasDataInSource)
                            {
                                // With no row left, a header-only file is created only for the
                                // first part, and only when a header is wanted and
                                // DoNotCreateFileIfNoRecords is off. Later parts that find the
                                // reader exhausted create nothing.
                                if (isRecordsWithoutColumnNames && !arg.DoNotCreateFileIfNoRecords)
                                {
                                    CreateEmptyFileForNoData(arg, filepartnumber, recordWrittenInCurrFile, filepath2, allColumns, dr);
                                }
                                break;
                            }

                            // Column names come from the reader's schema once per export. For XML
                            // without a map, each name must be a valid XML name.
                            if (allColumns == null)
                            {
                                allColumns = GetAllColumns(dr).ToArray();
                                FixBadColumnNamesForXml(allColumns, arg);

                            }


                            arg.ColumnNames = allColumns;

                            // The map's column index is built once, from the first result's
                            // columns.
                            if (arg.MapInfo != null && !arg.MapInfo.Initialized)
                            {
                                arg.MapInfo.InitMapIndex(arg.MapInfo, allColumns, null); //We load this partially while query executing
                            }

                            if (arg.FireInfoHandler != null && !isJsonMapEnableInput)
                            {
                                // With no path and an OutputSetter, the writer produces a string
                                // instead of a file, and the message says so.
                                if (string.IsNullOrEmpty(filepath2) && arg.OutputSetter != null)
                                    arg.FireInfoHandler("Exporting result as string..");
                                else
                                    arg.FireInfoHandler("Exporting to FileName: " + filepath2);
                            }

                            IDataWriter writer = null;
                            try
                            {
                                writer = arg.CreateWriter(filepath2);


                                try
                                {

                                    // filesCreated counts the writers opened, including this one,
                                    // and is checked against the file-count limit before anything
                                    // is written.
                                    filesCreated++;

                                    if (limit != null)
                                        limit.CheckMaxFileCountLimit(filesCreated);

                                    int colCount = allColumns.Length;

                                    // With ValidateColumns, a reader returning, say, 5 columns
                                    // against an ExpectedColumnCount of 6 stops the export before
                                    // the header is written.
                                    if (arg.ValidateColumns && allColumns.Length != arg.ExpectedColumnCount)
                                        throw new Exception(string.Format(
                                            "No of columns by SQL({1}) does not match expected column count({0})",
                                            arg.ExpectedColumnCount,
                                            colCount));

                                    // Document header and footer are filled from each file's first
                                    // row, so each part shows values from its own data. The
                                    // untouched templates are kept in docHeaderTemplate and
                                    // docFooterTemplate because these arg fields are overwritten.
                                    if (arg.UseDocLevelHeaderFooter)
                                    {

                                        arg.DocumentHeader = SetPlaceHolders(docHeaderTemplate, dr, arg);
                                        arg.DocumentFooter = SetPlaceHolders(docFooterTemplate, dr, arg);
                                    }


                                    //Write File Header 
                                    writer.WriteHeader(allColumns);


                                    // Both buffers are reused for every row of this file, so each
                                    // call to WriteRow must finish with their contents before the
                                    // next row fills them.
                                    string[] recordStrings2 = new string[colCount];
                                    object[] recordObjs = new object[colCount];
                                    do
                                    {
                                        // Row header and footer are rebuilt from each row before
                                        // that row is written.
                                        if (arg.UseRowLevelHeaderFooter)
                                        {
                                            arg.RowHeaderCurrent = SetPlaceHolders(arg.RowHeader, dr, arg);
                                            arg.RowFooterCurrent = SetPlaceHolders(arg.RowFooter, dr, arg);
                                        }

                                        hasDataInSource = true;//Already read one row, so set to true meaning to not skip row
                                        // isMy is passed as false, but SetupRecordString switches
                                        // it on when dtypes is still null. Types are therefore
                                        // read from the reader only on the first row of the whole
                                        // export.
                                        SetupRecordString(arg, ref dtypes, false, colCount, dr, recordObjs, isRecordQuotes, recordStrings2);

                                        // Single-dataset maps written as XML use the XML writer's
                                        // row overload with isSingleTableOrViewMode set; every
                                        // other case uses the plain WriteRow.
                                        if (arg.MapInfo != null && arg.MapInfo.IsSingleDataset)
                                        {

                                            if (arg.Format == FileFormat.Xml)
                                            {
                                                XmlFileWriter xmlWriter = (XmlFileWriter)writer;
                                                xmlWriter.WriteRow(allColumns, recordStrings2, recordObjs,
                                                    isSingleTableOrViewMode: true);
                                            }
                                            else
                                                writer.WriteRow(allColumns, recordStrings2, recordObjs);
                                        }
                                        else
                                            writer.WriteRow(allColumns, recordStrings2, recordObjs);
                                            
                                        
                                        logTotalRows++;
                                        recordWrittenInCurrFile++;



                                        // With ProgressIntervalRows at 10000, a message fires at
                                        // rows 10000, 20000 and so on, counted across all files.
                                        if (arg.ProgressIntervalRows > 0 && logTotalRows % arg.ProgressIntervalRows == 0)
                                        {
                                            if (arg.FireInfoHandler != null)
                                                arg.FireInfoHandler($"Extracted {logTotalRows} rows so far from {filesCreated} files");
                                        }

                                        // A size cap, when set, takes over from the row cap per
                                        // file. After the row that brings writer.BytesWritten to
                                        // or past the cap, the part number rises and the loop ends
                                        // without reading further. The outer loop's Read then
                                        // fetches the next row for the new file, so a file can
                                        // exceed the cap by one row.
                                        if (maxSizePerFileBytes > 0)
                                        {
                                            if (writer.BytesWritten < maxSizePerFileBytes)
                                            {
                                                //Means limit not reached yet!, Continue reading further
                                            }
                                            else
                                            {
                                                filepartnumber++;
                                                break;
                                            }
                                        }
                                        else if (arg.SplitFiles && recordWrittenInCurrFile >= arg.MaxRowsPerFile)
                                        {
                                            filepartnumber++;
                                            break;
                                        }

                                        // Reaching the overall row cap ends the whole export, not
                                        // just this file, and cancels the command so no more rows
                                        // are fetched.
                                        if (arg.MaxRowsToExport > 0 && logTotalRows >= arg.MaxRowsToExport)
                                        {
                                            if (arg.FireInfoHandler != null)
                                                arg.FireInfoHandler("Max Row limit of " +
                                                                    arg.MaxRowsToExport.ToString());
                                            forceQuitIfLimitReached = true;


                                            if (dbCommand != null)
                                                try
                                                {
                                                    dbCommand.Cancel();
                                                }
                                                catch
                                                {
                                                }

                                            break;
                                        }

                                        // Fetches the row for the next pass of the do loop. A
                                        // false result ends both loops once the footer is written.
                                        hasDataInSource = dr.Read();

                                        // Limit checks run only when the running total is a
                                        // multiple of 1000. A breach is therefore noticed at the
                                        // next multiple, not on the exact row.
                                        if (limit != null && logTotalRows % 1000 == 0)
                                        {
                                            limit.CheckMaxRowCountLimit(logTotalRows);
                                            limit.CheckMaxDataSizeLimit(writer.BytesWritten);
                                        }

                                        // For a single-dataset map, the loop writes one row and
                                        // ends the export. ExactReader has already passed the full
                                        // result to MapInfo.SetCurrentDatasetTable.
                                        if (arg.MapInfo != null && arg.MapInfo.IsSingleDataset)
                                        {
                                            forceQuitIfLimitReached = true;
                                            break;
                                        }
                                    } while (hasDataInSource);

                                    // An exhausted reader also stops the outer loop, so no further
                                    // part file is opened.
                                    if (hasDataInSource == false)
                                        forceQuitIfLimitReached = true;

                                    // Every file gets a footer, including the files cut by size or
                                    // row count.
                                    writer.WriteFooter();

                                    // This break also skips the per-file log line and the
                                    // file-count check below for the last file.
                                    if (arg.MaxRowsToExport > 0 && logTotalRows >= arg.MaxRowsToExport)
                                    {
                                        if (dbCommand != null)
                                            try
                                            {
                                                dbCommand.Cancel();
                                            }
                                            catch
                                            {
                                            }

                                        break; //break while loop reading from source data
                                    }
                                }
                                finally
                                {
                                    if ((arg.MapInfo != null && arg.MapInfo.EnableInputSupport) || arg.OutputSetter != null)//Special Cases to show results in string instead of file
                                    {
                                        // The result string is the writer's ToString. For CSV, one
                                        // trailing row delimiter is cut off unless the compiled
                                        // delimiter is empty, NONE or NULL. With the delimiter
                                        // \r\n, "a,b\r\nc,d\r\n" becomes "a,b\r\nc,d".
                                        arg.Output = writer.ToString();
                                        if (arg.Format == FileFormat.Csv)
                                        {
                                            if (!(string.IsNullOrEmpty(arg.RowdelimiterCompiled) ||
                                                arg.RowdelimiterCompiled == "NONE" ||
                                                arg.RowdelimiterCompiled == "NULL"))
                                            {
                                                if (!string.IsNullOrEmpty(arg.RowdelimiterCompiled) && arg.Output != null && arg.Output.Length >= arg.RowdelimiterCompiled.Length)
                                                    arg.Output = arg.Output.Remove(arg.Output.Length - arg.RowdelimiterCompiled.Length);
                                            }
                                        }
                                    }
                                }

                            }
                            finally //Close Writer
                            {
                                // When arg.CachedWriter is set, the writer is not disposed here.
                                if (arg.CachedWriter == null && writer != null)
                                    writer.Dispose();
                            }

                            // Checked with the part number, which has already been advanced when
                            // the file was cut by size or row count.
                            if (limit != null)
                                limit.CheckMaxFileCountLimit(filepartnumber);


                            if (arg.FireInfoHandler != null)
                            {
                                if (arg.MapInfo == null || (arg.MapInfo != null && !arg.MapInfo.EnableInputSupport))
                                    arg.FireInfoHandler("Wrote " + recordWrittenInCurrFile.ToString() + " rows to " + filepath2);
                            }

                            
                        } //finish while (hasDataInSource)
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors whose message mentions access to a disposed object end the export
                // quietly, and every other error is rethrown. In both cases the finally block
                // still records the totals.
                if (!ex.Message.Contains("Cannot access a disposed"))
                    throw;
            }
            finally //Close dr and dbCommand
            {

                // Totals are stored on arg even after an error, and ExportFile reads them to
                // report rows and files.
                arg.LogTotalFiles = filesCreated;
                arg.LogTotalRows = logTotalRows;

                // Only a connection opened by this method is closed, so a caller's open connection
                // survives the export.
                if (connOpenByMe && arg.Connection != null)
                    cnn.Close();

                arg.EndTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Applies only with SplitFiles and outside map input mode. Each part is named PART_n.txt
        /// under the original destination, and with SuffixFormatOnPart the destination's extension
        /// is appended after .txt. Example: destination C:\out, part 2, gives C:\out\PART_2.txt.
        /// Otherwise filepath2 is returned unchanged.
        /// </summary>
        private static string SetupFileName(CsvGenArgs a, bool isJsonMapEnableInput, string filepath2, string filepath, int filepartnumber, string fileNameExtension)
        {
            if (a.SplitFiles)
            {
                if (!isJsonMapEnableInput)
                {
                    if (!a.SuffixFormatOnPart)
                        filepath2 = filepath + "\\" + string.Format("PART_{0}", filepartnumber) + ".txt";
                    else
                        filepath2 = filepath + "\\" + string.Format("PART_{0}", filepartnumber) + ".txt" +
                                    fileNameExtension;
                }
            }

            return filepath2;
        }

        /// <summary>
        /// Writes a header and footer with no rows, but only for the first part and only while
        /// nothing has been written to it. If no row ever set allColumns, the names come from the
        /// reader's schema.
        /// </summary>
        private static void CreateEmptyFileForNoData(CsvGenArgs a, int filepartnumber, long recordWrittenInCurrFile, string filepath2, string[] allColumns, DbDataReader dr)
        {
            //First file must be written even there is no data in it (This case written to handle empty file)
            if (filepartnumber == 1 && recordWrittenInCurrFile == 0)
            {
                using (IDataWriter writer = a.CreateWriter(filepath2))
                {
                    if (allColumns == null)
                    {
                        allColumns = GetAllColumns(dr).ToArray();
                    }

                    writer.WriteHeader(allColumns);
                    writer.WriteFooter();
                }
            }
        }

        /// <summary>
        /// Fills a header or footer template from the current row in three steps: escape codes are
        /// converted, each &lt;%Column%&gt; is replaced by that column's value as text, then the
        /// result goes through StringHelper.ReplacePlaceHoldersDirectOnly. Example:
        /// "Id=&lt;%OrderId%&gt;\N" with OrderId 42 gives "Id=42" followed by a line feed. A null
        /// or empty template gives an empty string.
        /// </summary>
        public static string SetPlaceHolders(string s, DbDataReader reader, CsvGenArgs arg)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;

            s = ReplaceCommonEscapeSeq(s);

            foreach (Match m in RegxHelper.GetRegxMatchAll(s, REGEX_PATTERN_COL, true))
            {
                string colName = m.Groups[1].Value;
                try
                {
                    string dbVal = string.Empty;
                    // With RowHeaderFooterContinueOnError, a column the reader lacks yields an
                    // empty value. Otherwise the indexer's error is rethrown in an exception that
                    // names the column.
                    if (arg != null && arg.RowHeaderFooterContinueOnError)
                    {
                        if (HasColumn(reader, colName))
                            dbVal = DataHelper.GetSafeString(reader[colName]);
                    }
                    else
                    {
                        dbVal = DataHelper.GetSafeString(reader[colName]);
                    }

                    // Replace swaps every occurrence of this placeholder at once, so a column used
                    // twice is filled on the first match.
                    s = s.Replace(m.Value, DataHelper.GetSafeString(dbVal));
                }
                catch (Exception ex)
                {
                    throw new Exception("Cannot set placeholder for column: " + colName + " Error:" + ex.Message, ex);
                }
            }

            s = StringHelper.ReplacePlaceHoldersDirectOnly(s);

            return s;
        }

        /// <summary>
        /// Compares names with an exact, case-sensitive match, checking each field of the reader in
        /// turn.
        /// </summary>
        public static bool HasColumn(DbDataReader dr, string columnName)
        {
            for (int i = 0; i < dr.FieldCount; i++)
            {
                if (dr.GetName(i).Equals(columnName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Turns the two-character codes \Q, \N and \T, upper case only, into a double quote, a
        /// line feed and a tab. The backslash test skips all three replacements for strings without
        /// one.
        /// </summary>
        public static string ReplaceCommonEscapeSeq(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;

            if (s.IndexOf(@"\", StringComparison.Ordinal) >= 0)
            {
                if (s.IndexOf(@"\Q", StringComparison.Ordinal) >= 0)
                    s = s.Replace(@"\Q", "\"");
                if (s.IndexOf(@"\N", StringComparison.Ordinal) >= 0)
                    s = s.Replace(@"\N", "\n");
                if (s.IndexOf(@"\T", StringComparison.Ordinal) >= 0)
                    s = s.Replace(@"\T", "\t");
            }

            return s;
        }

        /// <summary>
        /// Column names are checked as XML names only for XML output without a map.
        /// </summary>
        private static void FixBadColumnNamesForXml(string[] columns, CsvGenArgs arg)
        {
            if (arg.Format == FileFormat.Xml && arg.MapInfo == null)
            {
                foreach (string col in columns)
                {
                    XmlHelper.ValidateXmlName(col);
                }
            }
        }

        /// <summary>
        /// Chooses where rows come from. A command is executed; for a single-dataset map, its
        /// result is first loaded into a DataTable, stored on MapInfo and read back from that
        /// table. Without a command, a map with input support asks RequestDataReaderFunction for
        /// the main dataset's InputId, or else arg.CustomDataReader is used. If neither applies,
        /// null is returned and the caller throws.
        /// </summary>
        private static IDataReader ExactReader(DbCommand cmd, CsvGenArgs arg)
        {
            if (cmd != null)
            {
                if (arg.MapInfo != null && arg.MapInfo.IsSingleDataset)
                {
                    DataTable dtMain = DataHelper.ConvertDataReaderToDataTable(cmd.ExecuteReader());
                    arg.MapInfo.SetCurrentDatasetTable(dtMain);
                    return DataHelper.ConvertDataTableToDataReader(dtMain);
                }

                if (arg.FireInfoHandler != null)
                    arg.FireInfoHandler("Executing Query " + arg.SQLQuery);
                return cmd.ExecuteReader();
            }
            else if (arg != null)
            {
                if (arg.MapInfo != null)
                {
                    if (arg.MapInfo.EnableInputSupport)
                    {
                        return arg.MapInfo.RequestDataReaderFunction(arg.MapInfo.MainDataset.InputId);
                    }
                }
                if (arg.CustomDataReader != null)
                    return arg.CustomDataReader;
            }
            return null;
        }

        /// <summary>
        /// A command exists only when there is a connection. A null here makes ExactReader use a
        /// non-SQL source.
        /// </summary>
        private static DbCommand ExactCommand(DbConnection cn, CsvGenArgs arg)
        {
            if (cn != null)
                return cn.CreateCommand();

            return null;
        }

        /// <summary>
        /// Names the file after the table in arg.SQLQuery, shortened by CommonUtil.Left to 30, with
        /// a lower-case extension from the format. For Excel, xlsx is used when ExcelVersion's text
        /// ends in 2007, and xls otherwise. A missing table name or any parse error gives export
        /// plus the extension.
        /// </summary>
        private static string GetExportFileName(CsvGenArgs arg)
        {
            string ext = arg.Format.ToString().ToLowerInvariant();
            if (ext == "excel")
            {

                if (arg.ExcelVersion.ToString().EndsWith("2007"))
                    ext = "xlsx";
                else
                    ext = "xls";
            }

            try
            {
                QuerySpecs qryItem = new QuerySpecs(arg.SQLQuery);
                if (qryItem.IsQuery)
                    qryItem.ParseQuery(ParserType.SQL);

                string fName = qryItem.TableName;
                if (string.IsNullOrEmpty(fName))
                    fName = "export";
                else
                    fName = CommonUtil.Left(fName, 30);

                return fName + "." + ext.ToString().ToLowerInvariant();

            }
            catch (Exception)
            {
                return "export." + ext.ToString().ToLowerInvariant();
            }


        }

        /// <summary>
        /// Reads every column of the current row into recordObjs and its text form into
        /// recordStrings2. For formats other than Excel, the text comes from GetCsvString, wrapped
        /// in double quotes when quoting is on and IsQuotedForExcelReq requires it; XML is never
        /// quoted. Excel gets the raw ToString text, or GetCsvString when custom escapes are on.
        /// Types are read into dtypes only while it is null.
        /// </summary>
        private static void SetupRecordString(CsvGenArgs arg, ref Type[] dtypes, bool isMy, int colCount, IDataReader pgReader, object[] recordObjs, bool isRecordQuotes, string[] recordStrings2)
        {
            bool isExcel = (arg.Format == FileFormat.Excel);
            if (arg.Format == FileFormat.Xml) isRecordQuotes = false;

            if (dtypes == null)
            {
                isMy = true;
                dtypes = new Type[colCount];
            }

            for (int j = 0; j < colCount; j++)
            {
                if (isMy)
                    dtypes[j] = pgReader.GetFieldType(j);

                Type dt = dtypes[j];
                object val = pgReader.GetValue(j);
                recordObjs[j] = val;

                if (!isExcel)
                {
                    if (isRecordQuotes)
                    {
                        if (IsQuotedForExcelReq(dt, arg, val))
                            recordStrings2[j] = "\"" + GetCsvString(dt, arg, val) + "\"";
                        else
                            recordStrings2[j] = GetCsvString(dt, arg, val);
                    }
                    else
                    {
                        recordStrings2[j] = GetCsvString(dt, arg, val);
                    }

                    continue;
                }

                //Excel receives value without formatting so that dates can be parsed by Excel and shown in
                //   appropriate format(not Text)
                if (arg.EnableCustomEscapeSequence)
                    recordStrings2[j] = GetCsvString(dt, arg, val);
                else if (val != null)
                    recordStrings2[j] = val.ToString();
                else
                    recordStrings2[j] = null;
            }
        }

        /// <summary>
        /// Byte arrays take a separate path and are quoted only for JSON. Every other value goes to
        /// the main overload without a column map.
        /// </summary>
        private static string GetCsvString(Type t, CsvGenArgs arg, object val)
        {
            byte[] bytes = val as byte[];
            if (bytes != null)
                return ByteArrayJson(arg, bytes, arg.Format == FileFormat.Json);

            return GetCsvString(t, arg, val, null);
        }

        /// <summary>
        /// Text form of a byte array from CommonUtil.GetBytesToString, wrapped in double quotes
        /// when dq is true.
        /// </summary>
        public static string ByteArrayJson(CsvGenArgs arg, byte[] val, bool dq = true)
        {

            if (dq)
                return "\"" + CommonUtil.GetBytesToString(val) + "\"";

            return CommonUtil.GetBytesToString(val);
        }

        /// <summary>
        /// Converts a value for a mapped column. Passing a null type makes GetCsvString use the
        /// value's runtime type.
        /// </summary>
        public static string GetEscapedValue(CsvGenArgs arg, object val, ColumnMapInfo colMap)
        {
            return GetCsvString(null, arg, val, colMap);
        }

        /// <summary>
        /// Escapes backslash, double quote, line feed, carriage return and tab for the inside of a
        /// JSON string, without adding the surrounding quotes. Backslashes are replaced first, so
        /// the backslashes added for the other characters are not doubled. Example: a"b becomes
        /// a\"b.
        /// </summary>
        public static string GetJsonEscapedString(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                if (s.IndexOfAny(jsonSpecialChars) >= 0)
                    s = s.Replace(@"\", @"\\").Replace(@"""", @"\""").Replace("\n", @"\n").Replace("\r", @"\r").Replace("\t", @"\t");
            }
            return s;
        }

        static readonly char[] jsonSpecialChars = new[] { '\\', '\"', '\t', '\r', '\n' };

        /// <summary>
        /// Converts one value to text for every format except raw Excel, in a fixed order: nulls,
        /// type resolution, strings with Guids and TimeSpans, dates, JSON and XML special cases,
        /// then culture-aware ToString. A column map, when given, can reformat date text and
        /// applies its function to the text.
        /// </summary>
        private static string GetCsvString(Type t, CsvGenArgs a, object val, ColumnMapInfo colMap)
        {
            // DBNull and null become the JSON literal null, the custom null text when enabled, or
            // otherwise arg.Nullstring.
            if (val == DBNull.Value || val == null)
            {
                if (a.Format == FileFormat.Json)
                    return "null";
                if (a.CustomEscapeForNullEnabled)
                    return a.CustomEscapeForNullValue;

                return a.Nullstring;
            }

            // Callers without a column type, such as GetEscapedValue, pass null, and the value's
            // runtime type is used.
            if (t == null)
                t = val.GetType();

            bool isResolveGenericType = (t == typeof(object));
            if (a.Connection is OleDbConnection && isResolveGenericType && val != null)
            {
                //Basic detection of datetimeoffset. We open excel file using 'OleDb Driver'. I am thinking this driver always
                //  returns 'Type' object so I am doing basic check here.
                string strVal = val.ToString();
                // Values of up to 40 characters containing a space are tried as DateTimeOffset and
                // switch type when they parse. Longer or space-free values become plain strings. A
                // short value with a space that does not parse keeps its own type.
                if (strVal.Length <= 40 && strVal.Contains(" "))
                {
                    DateTimeOffset result;
                    if (DateTimeOffset.TryParse(strVal, out result))
                    {
                        t = typeof(DateTimeOffset);
                        val = result;
                    }
                }
                else
                {
                    //string represents anthing else in .NET!
                    t = typeof(string);
                    val = strVal;
                }
            }

            // For object-typed columns, the value's runtime type picks the branch below.
            if (isResolveGenericType)
                t = val.GetType();

            if (t == typeof(string) || t == typeof(Guid) || t == typeof(TimeSpan))
            {
                // A mapped Datetime column holding text is parsed with DateTime.Parse and
                // rewritten in the column's format. Text that does not parse throws.
                if (colMap != null && colMap.DataType == MappingDatatype.Datetime)
                {
                    if (!string.IsNullOrEmpty(colMap.Format))
                        val = System.DateTime.Parse(val.ToString()).ToStringInvariant(colMap.Format);
                }

                // Escaping happens only when escapes, quoting or custom escapes are on. Otherwise
                // the text is returned as is, after any column function.
                if (a.EnableEscapeSequence || a.QuotesAroundValue || a.EnableCustomEscapeSequence)
                {
                    string s = val.ToString();
                    // JSON strings go through the column function, then custom rules, then
                    // EscapeFun or EscapeString. Both of the last two produce the final quoted
                    // form.
                    if (a.Format == FileFormat.Json)
                    {
                        if (colMap != null && colMap.HasFunction)
                            s = colMap.GetFunctionValue(s);
                        if (a.EnableCustomEscapeSequence)
                            s = ApplyCustomReplaceRules(a, s);

                        if (a.EscapeFun != null)
                            s = a.EscapeFun(s);
                        else
                            s = EscapeString(a, s);

                        return s;
                    }

                    if (colMap != null && colMap.HasFunction)
                        s = colMap.GetFunctionValue(s);
                    if (a.EnableCustomEscapeSequence)
                        s = ApplyCustomReplaceRules(a, s);
                    else if (a.EnableEscapeSequence && s.IndexOfAny(a.EscapeChrs) >= 0)
                        s = s.Replace(@"\", a.SlashEscapeSeq)
                             .Replace("\"", a.QuotecharEscapeSeq)
                             .Replace("\n", a.LfEscapeSeq)
                             .Replace("\r", a.CrEscapeSeq)
                             .Replace(a.ColumndelimiterCompiled, a.ColumndelimiterEscapeSeq);

                    return s;
                }

                string sv = val.ToString();
                if (colMap != null && colMap.HasFunction)
                    return colMap.GetFunctionValue(sv);

                return sv;
            }
            if (t == typeof(DateTime))
            {
                return FormatDateTime(a, val, colMap);
            }
            if (t == typeof(DateTimeOffset))
            {
                return FormatDateTimeOffset(a, val, colMap);
            }
            // In JSON, booleans become true or false without quotes. Other types use invariant
            // culture, so decimals always use a dot. A column function's result is escaped and
            // quoted as a string unless the column is a Fragment.
            if (a.Format == FileFormat.Json)
            {
                if (t == typeof(Boolean))
                {
                    string s = val.ToString().ToLowerInvariant();
                    if (colMap != null && colMap.HasFunction)
                    {
                        s = colMap.GetFunctionValue(s);
                        if (!colMap.Fragment)
                            return EscapeString(a, s);
                    }
                    return s;
                }
                else
                {
                    string s = GetCultureInvariantCsvString(val, t);
                    if (colMap != null)
                    {
                        if (colMap.HasFunction)
                        {
                            s = colMap.GetFunctionValue(s);
                            if (!colMap.Fragment)
                                return EscapeString(a, s);
                        }
                    }
                    return s;
                }
            }
            // XML booleans are lower case so they read as true and false.
            if (a.Format == FileFormat.Xml && t == typeof(Boolean))
            {
                string s = val.ToString().ToLowerInvariant();
                if (colMap != null && colMap.HasFunction)
                    s = colMap.GetFunctionValue(s);

                return s;
            }

            {
                // Everything else, such as numbers in CSV, uses the configured culture through
                // GetCultureAwareCsvString.
                string s = GetCultureAwareCsvString(val, t, a);
                if (colMap != null && colMap.HasFunction)
                    return colMap.GetFunctionValue(s);
                return s;
            }
        }

        /// <summary>
        /// Escapes with arg's sequences only when arg.EscapeChrs occur, and always wraps the result
        /// in double quotes. Unlike the CSV path, it leaves the column delimiter untouched.
        /// </summary>
        private static string EscapeString(CsvGenArgs a, string s)
        {
            if (s.IndexOfAny(a.EscapeChrs) >= 0)
                s = s.Replace(@"\", a.SlashEscapeSeq)
                     .Replace("\"", a.QuotecharEscapeSeq)
                     .Replace("\n", a.LfEscapeSeq)
                     .Replace("\r", a.CrEscapeSeq);
            s = "\"" + s + "\"";
            return s;
        }

        /// <summary>
        /// Applies every rule in CustomEscapeSequenceRuleLookup in its enumeration order, each as a
        /// replace-all, but only when the value contains one of CustomEscapeSequenceRuleChars.
        /// Later rules see the output of earlier ones.
        /// </summary>
        public static string ApplyCustomReplaceRules(CsvGenArgs arg, string newval)
        {
            if (arg.CustomEscapeSequenceRuleLookup != null && newval.IndexOfAny(arg.CustomEscapeSequenceRuleChars) >= 0)
            {
                foreach (KeyValuePair<string, string> pair in arg.CustomEscapeSequenceRuleLookup)
                    newval = newval.Replace(pair.Key, pair.Value);
            }

            return newval;
        }

        /// <summary>
        /// The format is the column map's when it has one, otherwise arg.DatetimeFormat. In JSON
        /// with EscapeFun, FormatDateTimeFun wins unless the column has a format, and its result
        /// skips EscapeFun; otherwise the formatted text goes through EscapeFun. JSON without
        /// EscapeFun wraps the text in double quotes. Other formats return it unquoted. Column
        /// functions run on the formatted text in every branch.
        /// </summary>
        private static string FormatDateTime(CsvGenArgs a, object val, ColumnMapInfo colMap)
        {
            string dateFormat = a.DatetimeFormat;

            bool isFmtAlreadyApplied = colMap != null && !string.IsNullOrEmpty(colMap.Format);
            if (isFmtAlreadyApplied)
                dateFormat = colMap.Format;


            if (a.Format == FileFormat.Json)
            {
                if (a.EscapeFun != null)
                {
                    if (!isFmtAlreadyApplied && a.FormatDateTimeFun != null)
                    {
                        string r = a.FormatDateTimeFun((DateTime)val);
                        if (colMap != null && colMap.HasFunction)
                        {
                            r = colMap.GetFunctionValue(r);
                        }

                        return r;
                    }
                    else
                    {
                        string r = ((DateTime)val).ToStringInvariant(dateFormat);
                        if (colMap != null && colMap.HasFunction)
                        {
                            r = colMap.GetFunctionValue(r);
                        }
                        return a.EscapeFun(r);
                    }
                }


                // With no format at all, the current culture's default DateTime text is used and
                // quoted.
                if (string.IsNullOrEmpty(dateFormat))
                {
                    string r = ((DateTime)val).ToString();
                    if (colMap != null && colMap.HasFunction)
                    {
                        r = colMap.GetFunctionValue(r);
                    }
                    return $"\"{r}\"";
                }

                {
                    string r = ((DateTime)val).ToStringInvariant(dateFormat);
                    if (colMap != null && colMap.HasFunction)
                        r = colMap.GetFunctionValue(r);

                    return "\"" + r + "\"";
                }
            }
            if (string.IsNullOrEmpty(dateFormat))
            {
                string r = val.ToString();
                if (colMap != null)
                {
                    if (colMap.HasFunction)
                    {
                        r = colMap.GetFunctionValue(r);
                    }
                }


                return r;
            }

            {
                string r = ((DateTime)val).ToStringInvariant(dateFormat);
                if (colMap != null && colMap.HasFunction)
                    r = colMap.GetFunctionValue(r);

                return r;
            }
        }

        /// <summary>
        /// Picks the format like FormatDateTime, but from DatetimeOffsetFormat. In JSON without
        /// EscapeFun, the format is ignored and the default ToString text is quoted. With
        /// EscapeFun, the default text is used when there is neither a column format nor
        /// FormatDateTimeOffsetFun. No column function is applied in this method.
        /// </summary>
        private static string FormatDateTimeOffset(CsvGenArgs a, object val, ColumnMapInfo colMap)
        {
            string dateFormat = a.DatetimeOffsetFormat;


            bool isFmtAlreadyApplied = colMap != null && !string.IsNullOrEmpty(colMap.Format);
            if (isFmtAlreadyApplied)
                dateFormat = colMap.Format;

            if (a.Format == FileFormat.Json)
            {
                if (a.EscapeFun != null)
                {
                    if (!isFmtAlreadyApplied && a.FormatDateTimeOffsetFun != null)
                    {
                        return a.FormatDateTimeOffsetFun((DateTimeOffset)val);
                    }
                    else if (isFmtAlreadyApplied)
                    {
                        return a.EscapeFun(((DateTimeOffset)val).ToStringInvariant(dateFormat));
                    }

                    return a.EscapeFun(((DateTimeOffset)val).ToString());
                }

                return @"""" + ((DateTimeOffset)val).ToString() + @"""";
            }
            if (string.IsNullOrEmpty(dateFormat))
                return val.ToString();

            try
            {
                return ((DateTimeOffset)val).ToStringInvariant(dateFormat);
            }
            catch (Exception) //If fomat does not work as DTOffset (Then fallback to DateTime for non-parsable formats)  
            {
                return ((DateTime)val).ToString(dateFormat);
            }
        }

        /// <summary>
        /// With no culture on arg, the value's own ToString decides, which follows the thread's
        /// current culture for numbers.
        /// </summary>
        private static string GetCultureAwareCsvString(object val, Type t, CsvGenArgs arg)
        {
            return arg.CurrentCulture != null ? GetCultureAwareCsvString(val, t, arg.CurrentCulture) : val.ToString();
        }
        /// <summary>
        /// Only double, decimal and float are formatted with the culture, so 1.5 under de-DE gives
        /// 1,5. Every other type uses plain ToString.
        /// </summary>
        private static string GetCultureAwareCsvString(object val, Type t, CultureInfo culture)
        {
            if (t == typeof(double))
                return ((double)val).ToString(culture);
            if (t == typeof(decimal))
            {
                var d = (decimal)val;
                string s;
                try
                {
                    s = d.ToString(culture);
                }
                catch (Exception)
                {
                    s = d.ToString(culture);
                }

                return s;
            }
            if (t == typeof(float))
                return ((float)val).ToString(culture);

            var sv = val.ToString();

            return sv;
        }

        /// <summary>
        /// Returns null for null. Numbers use invariant culture, so 1.5 always gives 1.5 whatever
        /// the machine's settings.
        /// </summary>
        public static string GetCultureInvariantString(object val)
        {
            if (val == null) return null;

            return GetCultureInvariantCsvString(val, val.GetType());
        }
        private static string GetCultureInvariantCsvString(object val, Type t)
        {
            return GetCultureAwareCsvString(val, t, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// For CSV, object-typed values are judged by their runtime type, so a string stored in an
        /// object column is still quoted.
        /// </summary>
        private static bool IsQuotedForExcelReq(Type t, CsvGenArgs arg, object val)
        {
            if (arg.Format == FileFormat.Csv && val != null && t == typeof(object))
            {
                t = val.GetType();

                return IsQuotedForExcelReq(t, arg);
            }

            return IsQuotedForExcelReq(t, arg);
        }
        /// <summary>
        /// Strings are always quoted, and so is everything when AlwaysQuoteRegardlessDataType is
        /// set. Dates are quoted when their format contains the column delimiter. Numbers are
        /// quoted when the decimal separator of the chosen culture, or of the current culture if
        /// none is set, equals the delimiter; under de-DE with a comma delimiter, 1,5 stays one
        /// field.
        /// </summary>
        private static bool IsQuotedForExcelReq(Type t, CsvGenArgs arg)
        {
            if (t == typeof(string))
                return true;

            if (arg.AlwaysQuoteRegardlessDataType)
                return true;

            if (t == typeof(DateTime))
            {
                if (!string.IsNullOrEmpty(arg.DatetimeFormat) && arg.DatetimeFormat.Contains(arg.Columndelimiter))
                    return true;
            }
            if (t == typeof(DateTimeOffset))
            {
                if (!string.IsNullOrEmpty(arg.DatetimeOffsetFormat) && arg.DatetimeOffsetFormat.Contains(arg.Columndelimiter))
                    return true;
            }

            if (t == typeof(double) || t == typeof(decimal) || t == typeof(float))
            {
                if ((arg.CurrentCulture != null && arg.CurrentCulture.NumberFormat.NumberDecimalSeparator ==
                     arg.Columndelimiter)
                    ||
                    (arg.CurrentCulture == null &&
                     CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == arg.Columndelimiter))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Yields column names lazily, in the schema table's row order, which is the order
        /// GetValue(j) uses in SetupRecordString.
        /// </summary>
        private static IEnumerable<string> GetAllColumns(IDataReader dr)
        {
            DataTable columns = dr.GetSchemaTable();

            foreach (DataRow row in columns.Rows)
            {
                string columnname =
                    Convert.ToString(
                        row[
                            "ColumnName"]);
                yield return columnname;
            }
        }

        #region Piping Support
        /// <summary>
        /// Runs sqlQuery on a connection that must be a SqlConnection, because the cast throws
        /// otherwise. It reads through the rows without writing any of them, stopping once the
        /// count reaches maxRowsToExport when that is above 0.
        /// </summary>
        public static void EmptyLoopQuery(IDbConnection connection,
            string sqlQuery,
            string destinationFile,
            string columndelimiter = ",",
            string rowdelimiter = "\r\n",
            bool firstRowHasColumnNames = true,
            long maxRowsToExport = 0,
            bool splitFiles = false,
            int maxRowsPerFile = 100000)
        {
            bool isRecordWithQuote2 = (rowdelimiter != "NULL");//append row delimiter




            using (SqlCommand cmd = new SqlCommand(sqlQuery, (SqlConnection)connection))
            {

                using (SqlDataReader dr = cmd.ExecuteReader())
                {

                    bool forceQuit = false;

                    // Rows are read only when the reader has any; an empty result goes straight to
                    // the cancel below.
                    if ((dr.HasRows || firstRowHasColumnNames) && !forceQuit)
                    {
                        #region
                        long recordCnt1 = 0;//Current file


                        if (dr.HasRows)
                            while (!forceQuit && dr.Read())
                            {
                                recordCnt1++;
                                // With maxRowsToExport at 100, reading stops right after the 100th
                                // row.
                                if (maxRowsToExport > 0 && recordCnt1 >= maxRowsToExport)
                                {
                                    forceQuit = true;
                                    break;
                                }

                            }//while enclose

                        #endregion
                    }

                    // Cancelling before the reader is disposed tells the server to stop sending
                    // any rows left unread.
                    cmd.Cancel();
                } //end datareader 
            }
        }

        #endregion
    }
}
