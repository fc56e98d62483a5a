// Stand-in for FlexCel.XlsAdapter.XlsFile, the workbook of the FlexCel library, which no registry
// serves. Hands on to ClosedXML, which reads and writes .xlsx; the binary .xls format and
// encryption with an open password are not written (Save says so). A modify password is written as
// the workbook's file-sharing reservation password, through the Open XML SDK. The bool of the
// constructors is accepted and Save always writes the file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ClosedXML.Excel;
using DocumentFormat.OpenXml.Packaging;
using FileSharing = DocumentFormat.OpenXml.Spreadsheet.FileSharing;
using Workbook = DocumentFormat.OpenXml.Spreadsheet.Workbook;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
    public class XlsFile : ExcelFile
    {
        XLWorkbook _wb;
        int _activeSheet = 1;
        readonly List<TFlxFormat> _formats = new List<TFlxFormat> { TFlxFormat.CreateStandard2007() };
        readonly Dictionary<Tuple<IXLWorksheet, int, int>, int> _cellFormats = new Dictionary<Tuple<IXLWorksheet, int, int>, int>();

        public XlsFile()
        {
        }

        /// <summary>
        /// The flag is ignored and Save always overwrites, unlike FlexCel, which throws on an
        /// existing file when overwriting is not allowed.
        /// </summary>
        public XlsFile(bool allowOverwritingFiles)
        {
        }

        public XlsFile(string fileName, bool allowOverwritingFiles)
        {
            Open(fileName);
        }

        /// <summary>
        /// Only stored here; FlexCel writes the paper size to the sheet's page setup.
        /// </summary>
        public TPaperSize PrintPaperSize { get; set; }

        public bool PrintLandscape
        {
            get { return Sheet.PageSetup.PageOrientation == XLPageOrientation.Landscape; }
            set { Sheet.PageSetup.PageOrientation = value ? XLPageOrientation.Landscape : XLPageOrientation.Portrait; }
        }

        IXLWorksheet Sheet
        {
            get { return SheetAt(_activeSheet); }
        }

        IXLWorksheet SheetAt(int sheet)
        {
            if (_wb == null)
                throw new FlexCelException("No file is open. Call NewFile or Open first.");
            return _wb.Worksheet(sheet);
        }

        public void Open(string fileName)
        {
            _wb = new XLWorkbook(fileName);
            _activeSheet = 1;
            _cellFormats.Clear();
        }

        public void NewFile(int sheetCount, TExcelFileFormat fileFormat)
        {
            _wb = new XLWorkbook();
            for (int i = 1; i <= sheetCount; i++)
                _wb.Worksheets.Add("Sheet" + i);
            _activeSheet = 1;
            _cellFormats.Clear();
        }

        public int ActiveSheet
        {
            get { return _activeSheet; }
            set
            {
                SheetAt(value);
                _activeSheet = value;
            }
        }

        public string SheetName
        {
            get { return Sheet.Name; }
            set { Sheet.Name = value; }
        }

        public int SheetCount
        {
            get { return _wb == null ? 0 : _wb.Worksheets.Count; }
        }

        /// <summary>
        /// 1-based index of the sheet with that name (case-insensitive), or -1.
        /// </summary>
        public int GetSheetIndex(string sheetName, bool throwIfNotFound)
        {
            IXLWorksheet ws;
            if (_wb.Worksheets.TryGetWorksheet(sheetName, out ws))
                return ws.Position;
            if (throwIfNotFound)
                throw new FlexCelException("Sheet not found: " + sheetName);
            return -1;
        }

        public void AddSheet()
        {
            int n = _wb.Worksheets.Count + 1;
            while (_wb.Worksheets.Contains("Sheet" + n))
                n++;
            _wb.Worksheets.Add("Sheet" + n);
        }

        /// <summary>
        /// Copies aCount sheets starting at sourceSheet so that the copies stand before
        /// insertBeforeSheet.
        /// </summary>
        public void InsertAndCopySheets(int sourceSheet, int insertBeforeSheet, int aCount)
        {
            for (int i = 0; i < aCount; i++)
            {
                IXLWorksheet src = SheetAt(sourceSheet + i);
                string name = src.Name;
                int n = 2;
                while (_wb.Worksheets.Contains(name + " (" + n + ")"))
                    n++;
                src.CopyTo(name + " (" + n + ")", insertBeforeSheet + i);
            }
        }

        public void ClearSheet()
        {
            Sheet.Clear();
        }

        /// <summary>
        /// Last used column of the active sheet, 0 when it is empty.
        /// </summary>
        public int ColCount
        {
            get
            {
                IXLColumn col = Sheet.LastColumnUsed();
                return col == null ? 0 : col.ColumnNumber();
            }
        }

        /// <summary>
        /// Last used row of the active sheet, 0 when it is empty.
        /// </summary>
        public int RowCount
        {
            get
            {
                IXLRow row = Sheet.LastRowUsed();
                return row == null ? 0 : row.RowNumber();
            }
        }

        public int StyleCount
        {
            get { return _formats.Count; }
        }

        public void DeleteRange(TXlsCellRange range, TFlxInsertMode insertMode)
        {
            // Only clears the cells and ignores insertMode, unlike FlexCel, which shifts the
            // surrounding cells into the deleted range.
            Sheet.Range(range.Top, range.Left, range.Bottom, range.Right).Clear(XLClearOptions.All);
        }

        public void SetCellValue(int row, int col, object value)
        {
            SetCellValue(row, col, value, -1);
        }

        /// <summary>
        /// Null and DBNull empty the cell. A format index of -1 keeps the cell's format.
        /// </summary>
        public void SetCellValue(int row, int col, object value, int xf)
        {
            IXLCell cell = Sheet.Cell(row, col);
            cell.Value = ToCellValue(value);
            SetCellFormat(row, col, xf);
        }

        /// <summary>
        /// Text starting with "=" becomes a formula, text that reads as a number a number.
        /// </summary>
        public void SetCellFromString(int row, int col, string text, int xf)
        {
            IXLCell cell = Sheet.Cell(row, col);
            double number;
            if (text != null && text.StartsWith("="))
                cell.FormulaA1 = text.Substring(1);
            else if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                cell.Value = number;
            else
                cell.Value = text ?? "";
            SetCellFormat(row, col, xf);
        }

        public object GetCellValue(int row, int col)
        {
            int xf = 0;
            return GetCellValue(_activeSheet, row, col, ref xf);
        }

        /// <summary>
        /// Numbers come back as double, empty cells as null; a formula gives its result.
        /// </summary>
        public object GetCellValue(int sheet, int row, int col, ref int xf)
        {
            IXLCell cell = SheetAt(sheet).Cell(row, col);
            int idx;
            xf = _cellFormats.TryGetValue(Tuple.Create(cell.Worksheet, row, col), out idx) ? idx : 0;

            // A formula cell gives its computed result, a date a DateTime and an error its name as
            // text. FlexCel instead gives a TFormula, a double serial date and a
            // TFlxFormulaErrorValue.
            XLCellValue value = cell.Value;
            switch (value.Type)
            {
                case XLDataType.Blank:
                    return null;
                case XLDataType.Boolean:
                    return value.GetBoolean();
                case XLDataType.Number:
                    return value.GetNumber();
                case XLDataType.DateTime:
                    return value.GetDateTime();
                case XLDataType.TimeSpan:
                    return value.GetTimeSpan();
                case XLDataType.Error:
                    return value.GetError().ToString();
                default:
                    return value.GetText();
            }
        }

        public int AddFormat(TFlxFormat format)
        {
            _formats.Add(format.Clone());
            return _formats.Count - 1;
        }

        public TFlxFormat GetCellVisibleFormatDef(int row, int col)
        {
            IXLCell cell = Sheet.Cell(row, col);
            int idx;
            if (_cellFormats.TryGetValue(Tuple.Create(Sheet, row, col), out idx))
                return _formats[idx].Clone();

            TFlxFormat format = TFlxFormat.CreateStandard2007();
            if (!string.IsNullOrEmpty(cell.Style.NumberFormat.Format))
                format.Format = cell.Style.NumberFormat.Format;
            return format;
        }

        public void SetCellFormat(int row, int col, int xf)
        {
            if (xf < 0 || xf >= _formats.Count)
                return;

            IXLCell cell = Sheet.Cell(row, col);
            TFlxFormat format = _formats[xf];
            // Only the number format and a solid fill colour reach the cell; FlexCel applies the
            // whole format (font, borders, alignment).
            cell.Style.NumberFormat.Format = format.Format;
            if (format.FillPattern.Pattern == TFlxPatternStyle.Solid && !format.FillPattern.FgColor.IsAutomatic)
            {
                TUIColor c = format.FillPattern.FgColor.Color;
                cell.Style.Fill.PatternType = XLFillPatternValues.Solid;
                cell.Style.Fill.BackgroundColor = XLColor.FromArgb(c.R, c.G, c.B);
            }
            _cellFormats[Tuple.Create(Sheet, row, col)] = xf;
        }

        public void SetNamedRange(TXlsNamedRange range)
        {
            string formula = range.RangeFormula.TrimStart('=');
            if (range.NameSheetIndex > 0)
                SheetAt(range.NameSheetIndex).DefinedNames.Add(range.Name, formula);
            else
                _wb.DefinedNames.Add(range.Name, formula);
        }

        /// <summary>
        /// The format follows the file extension: .xls is the binary format, anything else xlsx.
        /// </summary>
        public void Save(string fileName)
        {
            TFileFormats format = Path.GetExtension(fileName).Equals(".xls", StringComparison.OrdinalIgnoreCase) ? TFileFormats.Xls : TFileFormats.Xlsx;
            using (var ms = new MemoryStream())
            {
                Save(ms, format);
                File.WriteAllBytes(fileName, ms.ToArray());
            }
        }

        public void Save(Stream stream, TFileFormats fileFormat)
        {
            if (fileFormat == TFileFormats.Xls)
                throw new NotSupportedException("Saving the binary .xls format (Excel 2003) is not supported; use .xlsx.");
            if (!string.IsNullOrEmpty(Protection.OpenPassword))
                throw new NotSupportedException("Encrypting a workbook with an open password is not supported.");

            using (var ms = new MemoryStream())
            {
                _wb.SaveAs(ms);
                if (!string.IsNullOrEmpty(Protection.ModifyPassword))
                    WriteModifyPassword(ms);
                ms.Position = 0;
                ms.CopyTo(stream);
            }
        }

        void WriteModifyPassword(MemoryStream package)
        {
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open(package, true))
            {
                Workbook workbook = doc.WorkbookPart.Workbook;
                workbook.FileSharing = new FileSharing
                {
                    ReservationPassword = LegacyPasswordHash(Protection.ModifyPassword).ToString("X4"),
                    ReadOnlyRecommended = Protection.RecommendReadOnly,
                    UserName = Protection.ReservingUser
                };
                workbook.Save();
            }
        }

        /// <summary>
        /// The 16-bit password verifier of the Excel file formats.
        /// </summary>
        static ushort LegacyPasswordHash(string password)
        {
            int hash = 0;
            for (int i = password.Length - 1; i >= 0; i--)
            {
                hash = ((hash >> 14) & 0x01) | ((hash << 1) & 0x7fff);
                hash ^= password[i];
            }
            hash = ((hash >> 14) & 0x01) | ((hash << 1) & 0x7fff);
            hash ^= password.Length;
            hash ^= 0xCE4B;
            return (ushort)hash;
        }

        static XLCellValue ToCellValue(object value)
        {
            if (value == null || value is DBNull)
                return Blank.Value;
            if (value is string)
                return (string)value;
            if (value is bool)
                return (bool)value;
            if (value is DateTime)
                return (DateTime)value;
            if (value is TimeSpan)
                return (TimeSpan)value;
            if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal IXLWorksheet ActiveWorksheet
        {
            get { return Sheet; }
        }

        internal XLWorkbook Workbook
        {
            get { return _wb; }
        }
    }
}
