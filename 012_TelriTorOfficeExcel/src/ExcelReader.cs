/*
 * Wraps a FlexCel workbook for reading: the constructor opens the file and picks the sheet that
 * later reads default to, by name or else the first sheet. GetCellValue then returns raw values by
 * 1-based row and column, falling back to that sheet when no positive sheet number is given. The
 * constructor also keeps the offset cells, their parsed ranges and the headerless flag as
 * read-only state.
 */
using System.Data.OleDb;
using FlexCel.Core;
using FlexCel.Render;
using FlexCel.Pdf;
using FlexCel.XlsAdapter;

namespace TelriTor.Office.Excel
{
    public class ExcelReader
    {
        private string filePath;
        private XlsFile xls;

        private readonly TXlsCellRange startRange;
        private readonly TXlsCellRange endRange;
        private readonly string startCell;
        private readonly string endCell;
        private readonly string sheetName;
        private readonly int sheetNameMatchIdx = 1;
        private readonly bool isHeaderLess = false;
        public ExcelReader(string path, string sheetName = "", string offsetStart = "",string offsetEnd="", bool headerless=false)
        {
            isHeaderLess = headerless;
            this.sheetName = sheetName;
            startCell = offsetStart;
            endCell = offsetEnd;
            // Offsets are parsed as cell references only when non-empty, so an empty offset leaves
            // its range unset.
            if (!string.IsNullOrEmpty(offsetStart))
                startRange = new TXlsCellRange(offsetStart);
            if (!string.IsNullOrEmpty(offsetEnd))
                endRange = new TXlsCellRange(offsetEnd);

            filePath = path;
            xls = new XlsFile();
            // The file is opened here, so a missing or unreadable file makes the constructor
            // throw; the workbook then stays loaded for the reader's lifetime.
            xls.Open(filePath);
            if (string.IsNullOrEmpty(sheetName))
                sheetNameMatchIdx = 1;
            else
                sheetNameMatchIdx = GetSheetNumber(sheetName);
        }

        /// <summary>
        /// Exposes the underlying XlsFile as object so callers can reach FlexCel features not
        /// wrapped here.
        /// </summary>
        public object InnerObject
        {
            get { return xls; }
        }

        public int StyleCount
        {
            get { return xls.StyleCount; }
        }

        /// <summary>
        /// FlexCel indexes are 1-based. Any sheet number of zero or less, including the default of
        /// -1, reads the sheet chosen at construction. The cell's format index is fetched but discarded.
        /// </summary>
        public object GetCellValue(int rowNumber, int colNumber, int sheetNumber=-1)
        {
            if (sheetNumber <= 0)
                sheetNumber = sheetNameMatchIdx;
            int style = 0;
            return xls.GetCellValue(sheetNumber, rowNumber, colNumber, ref style);
        }

        public int GetSheetNumber(string sheetName)
        {
            return xls.GetSheetIndex(sheetName, false);
        }
    }
}
