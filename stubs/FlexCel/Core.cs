// Stand-in for the core types of the FlexCel spreadsheet library (FlexCel.Core), which no registry
// serves: cell ranges and addresses, cell formats, colors, file formats and the workbook base class.
// The workbook itself (FlexCel.XlsAdapter.XlsFile) hands on to ClosedXML.
using System;
using System.Text.RegularExpressions;

namespace FlexCel.Core
{
    public enum TExcelFileFormat
    {
        v2003,
        v2007,
        v2010,
        v2013
    }

    public enum TFileFormats
    {
        Xls,
        Xlsx
    }

    /// <summary>
    /// How the cells around a deleted range move; NoneDown leaves them in place.
    /// </summary>
    public enum TFlxInsertMode
    {
        NoneDown
    }

    public enum TFlxPatternStyle
    {
        None,
        Solid
    }

    /// <summary>
    /// Printer paper size; no size is mapped to the printer settings of the saved file.
    /// </summary>
    public enum TPaperSize
    {
        Undefined
    }

    public class FlexCelException : Exception
    {
        public FlexCelException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// An RGB color as the user interface gives it.
    /// </summary>
    public struct TUIColor
    {
        public byte R, G, B;

        public static TUIColor FromArgb(int r, int g, int b)
        {
            return new TUIColor { R = (byte)r, G = (byte)g, B = (byte)b };
        }
    }

    /// <summary>
    /// A color in a cell format: Automatic, or an RGB color.
    /// </summary>
    public struct TExcelColor
    {
        public bool IsAutomatic;
        public TUIColor Color;

        public static TExcelColor Automatic
        {
            get { return new TExcelColor { IsAutomatic = true }; }
        }

        public static implicit operator TExcelColor(TUIColor color)
        {
            return new TExcelColor { Color = color };
        }
    }

    public class TFlxFillPattern
    {
        public TFlxPatternStyle Pattern = TFlxPatternStyle.None;
        public TExcelColor FgColor = TExcelColor.Automatic;
        public TExcelColor BgColor = TExcelColor.Automatic;
    }

    /// <summary>
    /// A cell format: number format text and fill.
    /// </summary>
    public class TFlxFormat
    {
        public string Format = "General";
        public TFlxFillPattern FillPattern = new TFlxFillPattern();

        public static TFlxFormat CreateStandard2007()
        {
            return new TFlxFormat();
        }

        public TFlxFormat Clone()
        {
            return new TFlxFormat
            {
                Format = Format,
                FillPattern = new TFlxFillPattern { Pattern = FillPattern.Pattern, FgColor = FillPattern.FgColor, BgColor = FillPattern.BgColor }
            };
        }
    }

    public static class TCellAddress
    {
        /// <summary>
        /// Column number (1-based) to letters: 1 is A, 27 is AA.
        /// </summary>
        public static string EncodeColumn(int col)
        {
            string name = "";
            while (col > 0)
            {
                int rest = (col - 1) % 26;
                name = (char)('A' + rest) + name;
                col = (col - 1) / 26;
            }
            return name;
        }

        public static int DecodeColumn(string letters)
        {
            int col = 0;
            foreach (char c in letters.ToUpperInvariant())
                col = col * 26 + (c - 'A' + 1);
            return col;
        }
    }

    /// <summary>
    /// A range of cells, 1-based; built from "A1" or "A1:C5" (a sheet name and $ signs are allowed).
    /// </summary>
    public class TXlsCellRange
    {
        static readonly Regex CellRef = new Regex(@"^\$?([A-Za-z]{1,3})\$?(\d+)$");

        public int Top, Left, Bottom, Right;

        public TXlsCellRange(string range)
        {
            string text = range.Trim().TrimStart('=');
            int sheetSep = text.LastIndexOf('!');
            if (sheetSep >= 0)
                text = text.Substring(sheetSep + 1);

            string[] parts = text.Split(':');
            ParseCell(parts[0], out Top, out Left);
            if (parts.Length > 1)
                ParseCell(parts[1], out Bottom, out Right);
            else
            {
                Bottom = Top;
                Right = Left;
            }
        }

        static void ParseCell(string cell, out int row, out int col)
        {
            Match m = CellRef.Match(cell.Trim());
            if (!m.Success)
                throw new FlexCelException("Invalid cell reference: " + cell);
            col = TCellAddress.DecodeColumn(m.Groups[1].Value);
            row = int.Parse(m.Groups[2].Value);
        }
    }

    /// <summary>
    /// A defined name; sheet index 0 makes it global to the workbook.
    /// </summary>
    public class TXlsNamedRange
    {
        public string Name;
        public int NameSheetIndex;
        public int OptionFlags;
        public string RangeFormula;

        public TXlsNamedRange(string name, int nameSheetIndex, int optionFlags, string rangeFormula)
        {
            Name = name;
            NameSheetIndex = nameSheetIndex;
            OptionFlags = optionFlags;
            RangeFormula = rangeFormula;
        }
    }

    /// <summary>
    /// Passwords of a workbook: the open password encrypts the file, the modify password asks for a
    /// password before editing (or recommends read-only).
    /// </summary>
    public class TProtection
    {
        public string OpenPassword;
        internal string ModifyPassword;
        internal bool RecommendReadOnly;
        internal string ReservingUser;

        public void SetModifyPassword(string password, bool recommendReadOnly, string reservingUser)
        {
            ModifyPassword = password;
            RecommendReadOnly = recommendReadOnly;
            ReservingUser = reservingUser;
        }
    }

    /// <summary>
    /// A workbook; XlsFile is the one kind there is.
    /// </summary>
    public abstract class ExcelFile
    {
        readonly TProtection _protection = new TProtection();

        public TProtection Protection
        {
            get { return _protection; }
        }
    }
}
