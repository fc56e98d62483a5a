/*
 * Writes tabular data into a FlexCel workbook and saves it as Excel, PDF or HTML, or streams it to
 * a cloud connection. The constructor opens or creates the workbook, picks or creates the target
 * sheet and clears it as the arguments say, then fixes the start cell and the row and column
 * offsets. Every writer method passes zero-based row and column positions to SetCellValue, which
 * adds those offsets. _currentWriteDataRow is shared state: header writers move it past row 0 and
 * each row writer advances it, so the header must be written before the rows. CloseWriter saves
 * once and closes the base, and Dispose calls it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FlexCel.Core;
using FlexCel.Report;
using FlexCel.XlsAdapter;
using TelriTor.Common;
using TelriTor.Common.Data;
using System.IO;
using FlexCel.Render;
using System.Linq;
using TelriTor.Common.Connectivity;

#pragma warning disable 1591

namespace TelriTor.Office.Excel
{
    public class ExcelDataWriter : DataWriterBase, IDataWriter, IDisposable
    {
        /// <summary>
        /// Default file format, replaced in CreateNewExcel by the one mapped from
        /// _arg.ExcelVersion.
        /// </summary>
        private TExcelFileFormat _saveFormat = TExcelFileFormat.v2007;
        /// <summary>
        /// Chooses the export branch in CloseWriter; only GetWriter's Pdf and Html cases change it,
        /// so plain writers keep Excel.
        /// </summary>
        protected SaveFormat SaveAsFormat = SaveFormat.Excel;
        protected XlsFile _xls;
        TXlsCellRange _excelStartLocation;
        /// <summary>
        /// Zero-based offsets of the start cell, added in SetCellValue. For a start of "C3", both
        /// offsets are 2, so cell (0,0) lands on row 3, column 3.
        /// </summary>
        int _rowOffset;
        int _colOffset;
        /// <summary>
        /// True when the file existed at _path when the workbook was opened; it decides whether a
        /// missing named sheet renames sheet 1 or is added as a new sheet.
        /// </summary>
        bool _fileAlreadyExistAndNeedAppend = false;
        bool _sheetAlreadyExist;
        /// <summary>
        /// Zero-based row of the next write, counted from _rowOffset; a header occupies row 0.
        /// </summary>
        private int _currentWriteDataRow;
        public bool TreatValueAsFormula = false;
        /// <summary>
        /// Number-format index for each column position from GenerateCellFormatForCurrentRow; -1
        /// means no explicit format.
        /// </summary>
        private List<int> _originalCellFormat = null;
        /// <summary>
        /// Set once any scanned row holds a null. It makes WriteRow rescan formats on every later
        /// row, and nothing in this class resets it.
        /// </summary>
        private bool _containsNull = false;

        /// <summary>
        /// The order matters: CreateNewExcel sets _xls and _fileAlreadyExistAndNeedAppend, which
        /// ApplyCacheSheetSettings reads, and that method sets _sheetAlreadyExist, which
        /// SetWriteRange reads for appending.
        /// </summary>
        public ExcelDataWriter(string path, CsvGenArgs arg)
            : base(path, arg)
        {
            CreateNewExcel();

            ApplyCacheSheetSettings();

            SetWriteRange(arg);
        }

        private void ApplyCacheSheetSettings()
        {
            bool newSheet = true;

            bool fileAlreadyExists = _fileAlreadyExistAndNeedAppend;

            //check if Sheet exist
            if (!string.IsNullOrEmpty((_arg.ExcelSheetName)))
            {
                // Sheets are 1-based, so a result of 0 or less is treated as not found.
                int foundSheet = _xls.GetSheetIndex(_arg.ExcelSheetName, false);
                if (foundSheet > 0)
                {
                    //Sheet already found!
                    if (_xls.ActiveSheet != foundSheet)
                        _xls.ActiveSheet = foundSheet;

                    newSheet = false;
                }
                else //Create New Sheet
                {
                    // A workbook from NewFile(1, ...) has exactly one sheet, so that sheet is
                    // renamed rather than a second one being added.
                    if (!fileAlreadyExists)
                    {
                        _xls.ActiveSheet = 1;
                        _xls.SheetName =
                            _arg.ExcelSheetName; //Not exist! so we create new sheet and name it that sheet
                    }
                    else
                    {
                        // In an existing file the new sheet is appended at the end and made
                        // active, so the other sheets are left alone.
                        _xls.AddSheet();
                        _xls.ActiveSheet = _xls.SheetCount;
                        _xls.SheetName = _arg.ExcelSheetName;
                    }
                }
            }

            // Clearing is done only for a sheet that already existed; a new sheet has nothing to
            // clear.
            if (!newSheet)
            {
                //First cache clear
                if (!string.IsNullOrEmpty(_arg.ExcelRangeToClearBeforeWrite))
                {
                    // An explicit clear range wins over the Append and clear-sheet flags; with
                    // preserve-format on, only the values are removed.
                    ClearRange(_arg.ExcelRangeToClearBeforeWrite, _arg.ExcelPreserveTargetFormat);
                }
                else
                {
                    if (!_arg.Append)
                    {
                        if (_arg.ExcelClearTargetSheetBeforeWrite)
                        {
                            if (_arg.ExcelPreserveTargetFormat)
                            {
                                // The range runs from A1 to the used extent so that values can be
                                // blanked cell by cell while formats stay; ClearSheet would not
                                // keep them.
                                string entireUsedExcelRange = GetEntireUsedExcelRange(_xls);
                                ClearRange(entireUsedExcelRange, _arg.ExcelPreserveTargetFormat);
                            }
                            else
                                _xls.ClearSheet();
                        }
                    }
                }
            }

            // SetWriteRange reads this to decide whether Append moves writing below the existing
            // rows.
            _sheetAlreadyExist = !newSheet;
        }

        /// <summary>
        /// Builds "A1:" plus the last used column letters and row number; ColCount 3 and RowCount
        /// 10 give "A1:C10", and an empty sheet gives "A1:A1".
        /// </summary>
        private static string GetEntireUsedExcelRange(XlsFile xls)
        {
            int maxColLastRow = xls.ColCount;
            int maxRowLastCol = xls.RowCount;

            if (maxColLastRow == 0 && maxRowLastCol == 0)
            {
                maxColLastRow = 1;
                maxRowLastCol = 1;
            }

            return "A1:" + GetColumnAddress(maxColLastRow) + maxRowLastCol;
        }

        /// <summary>
        /// Converts a 1-based column number to letters, so 1 becomes "A" and 27 becomes "AA".
        /// </summary>
        public static string GetColumnAddress(int colNum)
        {
            return TCellAddress.EncodeColumn(colNum);
        }

        public static ExcelVersion GetExcelVersion(CsvGenArgs _gen)
        {
            // The year is prefixed with "Excel", so 2010 parses to ExcelVersion.Excel2010;
            // Enum.Parse throws ArgumentException when no such member exists.
            return (ExcelVersion) Enum.Parse(typeof(ExcelVersion), "Excel" + _gen.ExcelVersion);
        }

        public static ExcelDataWriter GetWriter(string path, CsvGenArgs arg, ExcelDataRequest requestXls, SaveFormat format)
        {
            // Pdf and Html get subclasses whose SaveAsFormat selects the export branch in
            // CloseWriter; any other format gets a plain Excel writer.
            if (format == SaveFormat.Pdf)
                return new PdfDataWriter(path, arg) {TreatValueAsFormula = requestXls.TreatValueAsFormula, SaveAsFormat = SaveFormat.Pdf};
            if (format == SaveFormat.Html)
                return new HtmlDataWriter(path, arg){TreatValueAsFormula = requestXls.TreatValueAsFormula , SaveAsFormat = SaveFormat.Html}; 

            return new ExcelDataWriter(path, arg) { TreatValueAsFormula = requestXls.TreatValueAsFormula };
        }


        /// <summary>
        /// Reverses GetExcelVersion. TrimStart with a char array strips every leading character
        /// from the set E, x, c, e, l, so "Excel2013" becomes "2013" and then 2013; Default maps to
        /// 2007.
        /// </summary>
        public static void SetExcelVersion(ExcelVersion value, CsvGenArgs _gen)
        {
            if (value == ExcelVersion.Default)
                _gen.ExcelVersion = 2007;
            else
                _gen.ExcelVersion = Convert.ToInt32(value.ToString().TrimStart("Excel".ToCharArray()));
        }


        public static string CreateExcel(string path, List<List<object>> data = null, string offset = "", int maxRows = 10, bool headerLess = false, string namedRange = "", string namedRangeExp = "", string shee2Name = "", string openPass = "", string editPass = "", ExcelVersion excelVer = ExcelVersion.Default, bool duplicateCols = false, SaveFormat saveAsFormat = SaveFormat.Excel, string dateFormat = null, string dateTimeFormat = null)
        {
            // A maxRows of zero or below falls back to 10.
            if (maxRows <= 0)
                maxRows = 10;

            // The file is deleted first, so with Overwrite true CreateNewExcel always takes the
            // NewFile path.
            FileHelper.DeleteFileIfExists(path, false);

            CsvGenArgs arg = new CsvGenArgs { Overwrite = true, Append = false };

            if (dateFormat != null)
                arg.DateFormat = dateFormat;

            if (dateTimeFormat != null)
                arg.DatetimeFormat = dateTimeFormat;


            if (excelVer != ExcelVersion.Default)
            {
                SetExcelVersion(excelVer, arg);
            }


            if (!string.IsNullOrEmpty(openPass))
                arg.ExcelOpenPassword = openPass;


            if (!string.IsNullOrEmpty(editPass))
                arg.ExcelModifyPassword = editPass;


            if (!string.IsNullOrEmpty(offset))
                arg.ExcelStartLocation = offset;

            // Formula mode is on, so any string cell beginning with "=" is written as a formula.
            ExcelDataRequest reqestXls = new ExcelDataRequest {TreatValueAsFormula = true};
            if (dateFormat != null)
                reqestXls.DateFormat = dateFormat;

            if (dateTimeFormat != null)
                reqestXls.DateTimeFormat = dateTimeFormat;

            ExcelDataWriter xw = GetWriter(path, arg, reqestXls, saveAsFormat);

            if (data == null)
                data = GetTestDataRows(maxRows, headerLess);

            string[] rowHeader = null;
            int applyOffset = 0;
            if (!headerLess)
            {
                if (data != null && data.Count > 0)
                {
                    // The first row supplies the header names. Cast<string> throws
                    // InvalidCastException if any of its items is a non-string.
                    List<string> headerList = data[0].Cast<string>().ToList();
                    if (duplicateCols)
                    {
                        // With duplicateCols, the first header name is repeated as an extra
                        // column, and applyOffset 1 makes every data row get one null cell for it
                        // below.
                        applyOffset = 1;
                        headerList.Add(headerList[0]);
                    }
                    rowHeader = headerList.ToArray();
                    xw.WriteHeader(rowHeader);
                }
            }
            else
            {
                if (data != null)
                {
                    // WriteRow counts cells by the header length, so a headerless run still needs
                    // an array sized to the row width; applyOffset is always 0 on this branch.
                    if (data.Count > 0)
                        rowHeader = new string[data[0].Count + applyOffset];
                }
            }

            if (duplicateCols)
            {
                // This mutates the caller's lists, which keeps each row's length equal to the
                // header length. data[0] also gets padded, but it is skipped when it holds the
                // header.
                foreach (var lst in data)
                {
                    for (int i = 0; i < applyOffset; i++)
                    {
                        lst.Add(null);
                    }
                }
            }

            int start = 1;
            // Index 0 holds the header unless headerLess, so data rows start at 1.
            if (headerLess)
                start = 0;
            for (int i = start; i < data.Count; i++)
            {
                xw.WriteRow(rowHeader, null, data[i].ToArray());
            }

            // The named range and the extra sheet are added after the rows and before CloseWriter
            // saves.
            if (!string.IsNullOrEmpty(namedRange))
                xw.CreateNamedRange(namedRange, namedRangeExp);

            if (!string.IsNullOrEmpty(shee2Name))
                xw.CreateSheet(shee2Name);

            xw.CloseWriter();


            return path;
        }

        /// <summary>
        /// Builds sample rows of 13 values under an optional header. Row 6 is all nulls, and in the
        /// other rows i divisible by 3 puts null in the fifth value; with rowCnt 10, rows 3 and 9
        /// do so. The dates are a fixed base plus i days, and two strings are padded to 350 and
        /// 9000 characters.
        /// </summary>
        public static List<List<object>> GetTestDataRows(int rowCnt = 10, bool headerLess = false)
        {
            List<List<object>> data = new List<List<object>>();
            if (!headerLess)
                data.Add(new List<object>
                         { "IntField", "StrField", "DateField", "Decimal_Field", "NullField", "EmptyStr", "B_ool", "EmptyField2", "EmptyField3", "Empty_Field4", "Empty_Field5", "Empty_Field6", "Empty_Field7" });
            for (int i = 1; i <= rowCnt; i++)
            {
                // This check runs before the i % 3 test, so row 6 always becomes the all-null row.
                if (i == 6)
                {

                    data.Add(new List<object> { null, null, null, null, null, null, null, null, null, null, null, null, null });
                }
                else
                {
                    string nullValue = "BBB";
                    if (i % 3 == 0)
                        nullValue = null;

                    data.Add(new List<object>
                    {       i
                          , "x" + i
                          , Convert.ToDateTime("6/10/2015 11:55:44 AM", System.Globalization.CultureInfo.InvariantCulture).AddDays(i)
                          , Convert.ToDouble("12345.12", System.Globalization.CultureInfo.InvariantCulture)
                          , nullValue
                          , true
                          , "" +i
                          , "AAA".PadRight(350, 'x')
                          , "AAA".PadRight(9000, 'x')
                          , "2015-02-13"
                          , "02/13/2015"
                          , "13-02-2015"
                          , Convert.ToDateTime("2015-10-14", System.Globalization.CultureInfo.InvariantCulture)
                    });
                }
            }
            return data;
        }

        void ClearRange(string cellRange, bool formatOnly = false)
        {
            // Only a parsable A1-style range is accepted; the TXlsCellRange constructor parses it.
            TXlsCellRange a1_to_delete = new TXlsCellRange(cellRange);

            // Without formatOnly, the range is removed with DeleteRange, which drops formats as
            // well as values.
            if (!formatOnly)
            {
                _xls.DeleteRange(a1_to_delete, TFlxInsertMode.NoneDown);
            }
            else //keep format
            {
                try
                {
                    int top = a1_to_delete.Top;
                    int bottom = a1_to_delete.Bottom;
                    int left = a1_to_delete.Left;
                    int right = a1_to_delete.Right;

                    // These are corner differences, one less than the cell counts. If the area
                    // exceeds 50000, bottom is cut to the used RowCount and then, if it is still
                    // too large, right is cut to ColCount. "A1:Z100000" gives 99999 × 25, so
                    // bottom becomes RowCount; with 200 rows, 199 × 25 = 4975 and the columns
                    // stay.
                    long rowsCount = bottom - top;
                    long colsCount = right - left;

                    if (rowsCount * colsCount > 50000)
                    {
                        bottom = _xls.RowCount;
                        rowsCount = bottom - top;
                    }

                    if (rowsCount * colsCount > 50000)
                    {
                        right = _xls.ColCount;
                    }

                    for (int r = top; r <= bottom; r++)
                    {
                        for (int c = left; c <= right; c++)
                        {
                            _xls.SetCellValue(r, c, null);
                        }
                    }
                }
                catch
                {

                    // Any failure while blanking cells falls back to deleting the range, which
                    // loses the formats.
                    _xls.DeleteRange(a1_to_delete, TFlxInsertMode.NoneDown);
                }

            }
        }

        void CreateNewExcel()
        {
            CsvGenArgs args = _arg;

            bool useMemoryStream = args.Overwrite || !string.IsNullOrEmpty(args.ExcelSheetName);

            // The flag passed to XlsFile allows Save to replace an existing file; it is true when
            // Overwrite or a sheet name is set.
            _xls = new XlsFile(useMemoryStream);

            ApplyExcelProtection(_xls, _arg);


            // The version is mapped through its "Excel"-prefixed name, so 2010 gives v2010; a
            // version not listed in ToSaveFormat throws.
            _saveFormat = ToSaveFormat("Excel" + _arg.ExcelVersion);

            bool fileAlreadyExist = File.Exists(_path);

            // With Overwrite, a sheet name or Append, an existing file is opened for editing.
            // Otherwise an existing file is an error, so it is never silently replaced.
            if (args.Overwrite || !string.IsNullOrEmpty(args.ExcelSheetName) || args.Append)
            {

                if (fileAlreadyExist)
                {
                    _xls.Open(_path);
                }
                else
                {
                    _xls.NewFile(1, _saveFormat);
                }
            }
            else
            {
                if (fileAlreadyExist)
                    throw new Exception("File already exist: " + _path);

                _xls.NewFile(1, _saveFormat);
            }


            // This is recorded even when the file was opened because of Overwrite, so a missing
            // sheet in it is added rather than sheet 1 being renamed.
            _fileAlreadyExistAndNeedAppend = fileAlreadyExist;


            ApplyPrinterSettins();
        }

        /// <summary>
        /// The paper size is mapped by enum member name, and Enum.Parse throws if TPaperSize has no
        /// member of that name. Unknown keeps the workbook's size, while landscape is always set.
        /// </summary>
        void ApplyPrinterSettins()
        {

            if (_arg.PrintPaperSize != PaperSize.Unknown)
            {
                _xls.PrintPaperSize = (TPaperSize) Enum.Parse(typeof(TPaperSize), _arg.PrintPaperSize.ToString());
            }

            _xls.PrintLandscape = _arg.PrintLandscape;
        }


        /// <summary>
        /// Does nothing when either argument is null. Each password is set only when non-empty, and
        /// an error from setting the modify password is swallowed so that writing continues.
        /// </summary>
        static void ApplyExcelProtection(ExcelFile xls, CsvGenArgs args)
        {
            if (xls == null || args == null)
                return;

            if (!string.IsNullOrEmpty(args.ExcelOpenPassword))
                xls.Protection.OpenPassword = args.ExcelOpenPassword;

            if (!string.IsNullOrEmpty(args.ExcelModifyPassword))
            {
                try
                {
                   xls.Protection.SetModifyPassword(args.ExcelModifyPassword, true, "");
                }
                catch (Exception) //Already Password Set is bug in 5.1 so ignore it!
                {
                }
            }
        }

        /// <summary>
        /// Only the top-left cell of the start range is used. If that cell already holds a value,
        /// the header is skipped and rows shift down by one. With a start of "B2" that is occupied,
        /// _rowOffset goes from 1 to 2 and data starts on row 3.
        /// </summary>
        void SetWriteRange(CsvGenArgs args)
        {
            if (string.IsNullOrEmpty(args.ExcelStartLocation))
                _excelStartLocation = new TXlsCellRange("A1"); //by default start at A1 cell
            else
                _excelStartLocation = new TXlsCellRange(args.ExcelStartLocation); //It can be A1:B2, A2, C3 etc..

            _rowOffset = _excelStartLocation.Top - 1;
            _colOffset = _excelStartLocation.Left - 1;

            if (_xls.GetCellValue(_rowOffset + 1, _colOffset + 1) != null)//If existing cell then don't duplicate header!
            {
                SkipHeaderForAppend = true;
                _rowOffset++;//move down by 1 so that header replaced properly
            }

            // When appending to an existing sheet, writing moves below the last used row: RowCount
            // 50 gives _lastRow 51, so _rowOffset becomes 50 and the first row written lands on
            // row 51.
            if (_arg.Append && _sheetAlreadyExist)
            {
                int _lastRow = _xls.RowCount + 1;

                if (_lastRow > _rowOffset)
                    _rowOffset = _lastRow - 1;
            }
        }

        /// <summary>
        /// Maps the "Excel" name strings to FlexCel formats; empty input gives v2007 and any other
        /// string throws.
        /// </summary>
        TExcelFileFormat ToSaveFormat(string value)
        {
            if (string.IsNullOrEmpty(value))
                return TExcelFileFormat.v2007;

            if (value == "Excel2003")
                return TExcelFileFormat.v2003;

            if (value == "Excel2007")
                return TExcelFileFormat.v2007;

            if (value == "Excel2010")
                return TExcelFileFormat.v2010;

            if (value == "Excel2013")
                return TExcelFileFormat.v2013;

            throw new Exception("Unspported Excel File Format: " + value);
        }

        public void WriteHeader(string[] columns)
        {
            // The header is skipped when the arguments say there is no header row or when
            // SkipHeaderForAppend was set because the start cell had data.
            if (!_arg.FirstRowHasColumnNames || SkipHeaderForAppend)
                return;

            int i = 0;
            foreach (string col in columns)
            {
                SetCellValue(0, i, col);
                i++;
            }
            // This sets the row to 1 rather than incrementing it, so data always starts right
            // below the header.
            _currentWriteDataRow = 1;
        }

        /// <summary>
        /// Left empty; Excel output needs no trailer.
        /// </summary>
        public void WriteFooter()
        {
        }

        public void WriteHeader(DataColumnCollection columns)
        {
            WriteHeader(columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray());
        }

        /// <summary>
        /// Moves the next write back to row 0 without clearing any cells, so the next write
        /// overwrites from the top.
        /// </summary>
        public void Reset()
        {
            _currentWriteDataRow = 0;
        }

        /// <summary>
        /// Columns are written by position, using any formats that WriteRow stored for the same
        /// positions.
        /// </summary>
        public void WriteDataTableRow(DataRow row)
        {
            int colCount = row.Table.Columns.Count;

            for (int i = 0; i < colCount; i++)
            {
                SetCellValue(_currentWriteDataRow, i, row[i]);
            }
            _currentWriteDataRow++;
        }


        /// <summary>
        /// The data string is not written. Only report-template mode is handled, and it renders the
        /// template into DestinationFile rather than into _xls; any other mode throws
        /// NotImplementedException.
        /// </summary>
        public void Write(string data)
        {
            if (_arg.ExcelUseReportTemplate)
            {
                if (_arg.Datasets.Count <= 0)
                    throw new Exception(
                        "No Datasets found to write Excel Report! Please specify at least one Dataset using Datasets property of CsvGenArgs object");


                // The true argument lets the report overwrite an existing destination file.
                using (FlexCelReport fr = new FlexCelReport(true))
                {
                    foreach (KeyValuePair<string, DataTable> dt in _arg.Datasets)
                    {
                        fr.AddTable(dt.Key, dt.Value);
                    }

                    ConfigRelationshipsForReport(fr);

                    try
                    {
                        // The protection handler is attached only when an open password exists, so
                        // a modify password alone is not applied to report output.
                        if (!string.IsNullOrEmpty(_arg.ExcelOpenPassword))
                            fr.BeforeGenerateWorkbook += FileGenerate_ApplyExcelProtection;

                        fr.Run(_arg.ExcelReportTemplatePath, _arg.DestinationFile);
                    }
                    catch (FlexCelException ex)
                    {
                        //BUG in v4.6.2 if release MEM=true with BeforeGenerateWorkbook 
                        //  will throw object disposed exception so revert back to last working SetPasswords (slow) 
                        if (ex.Message.Contains("Object is not valid because it has been released from memory")) //it will give error if PE=Parallel and MEM=TRUE
                        {
                            // The report runs a second time with the protection moved to
                            // BeforeReadTemplate; every other FlexCelException is rethrown.
                            fr.BeforeReadTemplate += FileGenerate_ApplyExcelProtection;
                            fr.Run(_arg.ExcelReportTemplatePath, _arg.DestinationFile);
                        }
                        else
                            throw;
                    }

                }
            }
            else
                throw new NotImplementedException();
        }

        /// <summary>
        /// Applies the same password settings to the workbook that the report is building.
        /// </summary>
        void FileGenerate_ApplyExcelProtection(object sender, GenerateEventArgs e)
        {
            ApplyExcelProtection(e.File, _arg);
        }

        void ConfigRelationshipsForReport(FlexCelReport fr)
        {
            // Relations are split with ";" and "=" and each side with "." before being grouped.
            // Pairs from the same master and detail table share one entry, so tables joined on
            // several columns get one multi-column relationship.
            Dictionary<string, List<KeyValuePair<string, string>>> relationsMap = new Dictionary<string, List<KeyValuePair<string, string>>>();

            if (!string.IsNullOrEmpty(_arg.ExcelReportTemplateRelations))
            {
                foreach (var relation in CommonUtil.GetKeyValueLookupAsList(_arg.ExcelReportTemplateRelations, ";", "=", true, true, false, null, true, false))
                {
                    var dictDS1 = CommonUtil.GetKeyValueLookup(relation.Key, ";", ".", true, false, false, null, true, false);
                    // Only the first parsed entry on each side is used.
                    string ds1Name = dictDS1.First().Key;
                    string ds1ColName = dictDS1.First().Value;

                    var dictDS2 = CommonUtil.GetKeyValueLookup(relation.Value, ";", ".", true, false, false, null, true, false);
                    string ds2Name = dictDS2.First().Key;
                    string ds2ColName = dictDS2.First().Value;

                    // The "master=detail" key groups the column pairs and is split again on "="
                    // below to recover the table names.
                    string fullDSName = ds1Name + "=" + ds2Name;

                    List<KeyValuePair<string, string>> relList;

                    if (relationsMap.ContainsKey(fullDSName))
                        relList = relationsMap[fullDSName];
                    else
                    {
                        relList = new List<KeyValuePair<string, string>>();
                        relationsMap.Add(fullDSName, relList);
                    }
                    relList.Add(new KeyValuePair<string, string>(ds1ColName, ds2ColName));

                }

                foreach (var relKeyValue in relationsMap)
                {
                    var dictDS = CommonUtil.GetKeyValueLookup(relKeyValue.Key, ";", "=", true, false, false, null, true, false);
                    string masterTable = dictDS.First().Key;
                    string detailTable = dictDS.First().Value;

                    var relist = relKeyValue.Value;

                    // The arrays are parallel: master field i joins detail field i, following the
                    // order in which the pairs were listed.
                    string[] masterKeyFields = new string[relist.Count];
                    string[] detailKeyFields = new string[relist.Count];

                    int i = 0;
                    foreach (var strs in relist)
                    {
                        masterKeyFields[i] = strs.Key;
                        detailKeyFields[i] = strs.Value;

                        i++;
                    }

                    fr.AddRelationship(masterTable, detailTable, masterKeyFields, detailKeyFields);
                }
            }
        }

        public void WriteRow(string[] columns, string[] values, object[] rawvalues)
        {
            // The cell count comes from the header length, not from rawvalues, so rawvalues must
            // be at least that long.
            int cols = columns.Length;

            // Formats are rebuilt for the first row, when none exist, or once a null was seen;
            // otherwise the previous row's formats are reused, so each column's type is expected
            // to stay the same. A DateTime in column 2 of row 0 keeps the date format for later
            // rows.
            if (_containsNull || _currentWriteDataRow == 0 || _originalCellFormat == null)
                GenerateCellFormatForCurrentRow(rawvalues);

            for (int i = 0; i < cols; i++)
            {
                SetCellValue(_currentWriteDataRow, i, rawvalues[i]);
            }

            _currentWriteDataRow++;
        }

        /// <summary>
        /// Needed because value may be Long or Date and we want to keep value as number or Date data type as it is
        /// </summary>
        private void GenerateCellFormatForCurrentRow(object[] rawvalues)
        {
            // Each call replaces the whole list, and the list index equals the column position.
            _originalCellFormat = new List<int>();
            foreach (object cellVal in rawvalues)
            {
                int cellFormatIdx = -1;

                // A long gets an explicit General format so that it stays a number.
                if (cellVal is long)
                {
                    var longFmt = TFlxFormat.CreateStandard2007();
                    longFmt.Format = "General";

                    cellFormatIdx = _xls.AddFormat(longFmt);
                }



                if (cellVal is DateTime)
                {
                    DateTime dateVal = (DateTime) cellVal;

                    // A date-only value has every time part zero; 2015-06-11 00:00:00 counts as
                    // date-only, while 11:55:44 on the same day takes the date-time branch.
                    bool isOnlyDate = (dateVal.Hour == 0 && dateVal.Minute == 0 && dateVal.Second == 0 &&
                                       dateVal.Millisecond == 0);

                    var dfmt = TFlxFormat.CreateStandard2007();

                    if (isOnlyDate)
                    {
                        // A format of "." means no format is added, so the index stays -1; an
                        // empty format falls back to "yyyy-mm-dd".
                        if (_arg.DateFormat != ".")
                        {
                            if (string.IsNullOrEmpty(_arg.DateFormat))
                                dfmt.Format = "yyyy-mm-dd";
                            else
                                dfmt.Format = _arg.DateFormat;

                            cellFormatIdx = _xls.AddFormat(dfmt);
                        }
                    }
                    else if (_arg.DatetimeFormat != ".")
                    {
                        if (string.IsNullOrEmpty(_arg.DatetimeFormat))
                            dfmt.Format = "yyyy-mm-dd hh:mm:ss";
                        else
                            dfmt.Format = _arg.DatetimeFormat;

                        cellFormatIdx = _xls.AddFormat(dfmt);
                    }
                }

                // A null leaves the index at -1 and forces a rescan on the next row, because this
                // row gave no type for that column.
                if (DataHelper.IsNull(cellVal))
                    _containsNull = true;

                _originalCellFormat.Add(cellFormatIdx);
            }
        }

        public virtual void CloseWriter()
        {
            // The _closed check makes repeat calls, such as Dispose after an explicit close, save
            // only once.
            if (_closed)
                return;

            CloudConnectionBase cloudCon = _arg.StreamConnection as CloudConnectionBase;
            Stream stream = null;
            // A cloud connection supplies the output stream, gzip-compressed when CompressFile is
            // set.
            if (cloudCon != null)
            {
                var streamForWrite = cloudCon.GetStreamForWrite(new FileSpecs(_path)
                {
                    CompressionType = _arg.CompressFile ? FileCompressionType.Gzip : FileCompressionType.None
                });
                stream = streamForWrite;
            }

            // PDF and HTML export to _path whether or not a cloud stream was obtained.
            if (SaveAsFormat == SaveFormat.Pdf)
            {

                using (var report = new FlexCelPdfExport(_xls))
                {
                    report.Compress = true;
                    report.AllowOverwritingFiles = _arg.Overwrite;
                    report.Export(_path, false);
                }
            }
            else if (SaveAsFormat == SaveFormat.Html)
            {
                using (var report = new FlexCelHtmlExport(_xls))
                {
                    report.AllowOverwritingFiles = _arg.Overwrite;
                    report.Export(_path, false, null);
                }
            }
            else if (stream != null)
            {

                // The format comes from the extension: ".xls" in any case gives Xls, and anything
                // else gives Xlsx.
                TFileFormats fileFormat = TFileFormats.Xlsx;
                if (Path.GetExtension(_path).Equals(".xls", StringComparison.OrdinalIgnoreCase))
                    fileFormat = TFileFormats.Xls;

                if (fileFormat == TFileFormats.Xlsx)
                {
                    // Xlsx is saved into memory first, and its bytes are written to the cloud
                    // stream, which is then closed.
                    using (var ms = new MemoryStream())
                    {
                        _xls.Save(ms, fileFormat);

                        byte[] arrBytes = ms.ToArray();

                        using (var wr = new BinaryWriter(stream))
                        {
                            wr.Write(arrBytes);
                            stream.Close();
                        }
                    }
                }
                else
                    _xls.Save(stream, fileFormat);
            }
            else
            {
                _xls.Save(_path);
            }
            base.Close();
        }

        /// <summary>
        /// This writes to sheet 1 and renames it after the table, overriding the sheet chosen in
        /// the constructor. It closes the writer, so nothing can be added afterwards.
        /// </summary>
        public void WriteTable(DataTable dt)
        {
            _xls.ActiveSheet = 1;
            _xls.SheetName = dt.TableName;
            WriteHeader(dt);
            foreach (DataRow row in dt.Rows)
                WriteDataTableRow(row);

            CloseWriter();
        }

        public void WriteReaderRow(IDataReader reader)
        {
            int colsCount = reader.FieldCount;

            for (int i = 0; i < colsCount; i++)
            {
                // Fields are read by ordinal, so cell positions follow the reader's column order.
                SetCellValue(_currentWriteDataRow, i, reader[i]);
            }
            _currentWriteDataRow++;
        }

        public void WriteReader(IDataReader reader)
        {
            // The reader is read to the end and the writer is closed.
            WriteHeader(reader);
            while (reader.Read())
                WriteReaderRow(reader);

            CloseWriter();
        }

        /// <summary>
        /// Unlike the public WriteHeader, this checks only _includeHeader and increments the row
        /// instead of setting it to 1.
        /// </summary>
        private void WriteHeader(DataTable dt)
        {
            if (_includeHeader)
            {
                DataColumnCollection cols = dt.Columns;
                int i = 0;
                foreach (DataColumn col in cols)
                {
                    SetCellValue(0, i, col.ColumnName);
                    i++;
                }

                _currentWriteDataRow++;
            }
        }

        private void WriteHeader(IDataReader reader)
        {
            if (_includeHeader)
            {
                // The schema table has one row per result column, and its "ColumnName" field holds
                // the name.
                DataTable cols = reader.GetSchemaTable();
                int i = 0;
                foreach (DataRow col in cols.Rows)
                {
                    SetCellValue(0, i, col["ColumnName"]);
                    i++;
                }

                _currentWriteDataRow++;
            }
        }

        /// <summary>
        /// Set to true here, and nothing in this class changes it.
        /// </summary>
        private bool _includeHeader = true;

        /// <summary>
        /// Converts zero-based positions relative to the start cell into 1-based sheet coordinates.
        /// With _rowOffset 2 and _colOffset 2, position (1, 0) goes to row 4, column 3.
        /// </summary>
        void SetCellValue(int rowOffst, int colOffst, object val)
        {
            int formatIdx = -1;

            // Columns past the end of the stored list get -1, so no explicit format is applied to
            // them.
            if (_originalCellFormat != null)
                if (colOffst <= _originalCellFormat.Count - 1)
                {
                    formatIdx = _originalCellFormat[colOffst];
                }

            if (TreatValueAsFormula && val != null && val != DBNull.Value)
            {
                // In formula mode a string such as "=A1+1" is parsed by SetCellFromString and
                // stored as a formula instead of as text.
                if (val.ToString().StartsWith("="))
                {
                    _xls.SetCellFromString(_rowOffset + rowOffst + 1, _colOffset + colOffst + 1, DataHelper.GetSafeString(val), formatIdx);
                    return;
                }
            }


            _xls.SetCellValue(_rowOffset + rowOffst + 1, _colOffset + colOffst + 1, val, formatIdx);
        }


        public void Dispose()
        {
            // Calls CloseWriter whenever a workbook exists, which saves the file; the _closed
            // check in CloseWriter keeps it from saving twice.
            if (_xls != null)
                CloseWriter();
        }


        public void SetFormat(string range = "A1:A1", string foreColor = "", string bgColor = "", string fillType = "Solid")
        {
            // The visible format of the range's first cell is copied with a solid yellow fill and
            // applied to every cell, which replaces each cell's own format.
            var rng = new TXlsCellRange(range);

            // Get the visible format of the first cell in the range
            TFlxFormat fmt = _xls.GetCellVisibleFormatDef(rng.Top, rng.Left);

            // Change the properties of the format
            fmt.FillPattern.Pattern = TFlxPatternStyle.Solid;
            fmt.FillPattern.FgColor = TUIColor.FromArgb(255, 255, 0);
            fmt.FillPattern.BgColor = TExcelColor.Automatic;

            // Apply the format to the range
            _xls.SetCellFormat(rng.Top, rng.Left, _xls.AddFormat( fmt));

            // The counter skips the first cell, which was already formatted above.
            int i = 0;
            for (int row = rng.Top; row <= rng.Bottom; row++)
            {
                for (int col = rng.Left; col <= rng.Right; col++)
                {
                    i++;
                    if (i != 1)
                        _xls.SetCellFormat(row, col, _xls.AddFormat(fmt));
                }
            }
        }


        public void CreateNamedRange(string name, string expr)
        {
            // Sheet index 0 makes the name workbook-wide, and expr is its formula text.
            _xls.SetNamedRange(new TXlsNamedRange(name, 0, 0, expr));
        }

        public void CreateSheet(string sheeName)
        {
            // Sheet 1 is copied and inserted before sheet 2. The last sheet is then renamed and
            // the previous active sheet is restored.
            _xls.InsertAndCopySheets(1, 2, 1);
            int oldActivesheet = _xls.ActiveSheet;
            _xls.ActiveSheet = _xls.SheetCount;
            _xls.SheetName = sheeName;

            _xls.ActiveSheet = oldActivesheet;
        }
    }
}
