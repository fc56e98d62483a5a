/*
 * Holds the Excel-specific options of a data request on top of the inherited SQL request. These
 * cover which tab to select by search string, a named range or start and end cells, rows to skip,
 * header and formatting flags, write behaviour (append, overwrite, clear a range or the whole
 * sheet, keep target format, treat values as formulas) and date formats. Every property only
 * stores and returns its field, with no checks or links between options, so consumers must resolve
 * combinations such as Append with Overwrite. The one helper turns the comma-separated
 * FormattedColumns text into a set.
 */
using System;
using System.Collections.Generic;
using TelriTor.Common.Data;

namespace TelriTor.Office.Excel
{
    public class ExcelDataRequest : SqlDataRequest
    {
        private string _searchStringForTabSelect,_namedRange, _rangeStartCell, _rangeEndCell, _formatColumns, _rangeToClear;
        private bool _ignoreFormulaText, _formatValues, _formatHeaderless,_overwrite,_append, _treatValueAsFormula, _clearTargetSheet, _preserveFormat;

        private int _skipRows;

        private string _dateFormat, _dateTimeFormat;
        public ExcelDataRequest() { }
        

        public string SearchStringForTabSelect
        {
            get { return _searchStringForTabSelect; }
            set { _searchStringForTabSelect = value; }
        }

        public bool IgnoreFormulaText
        {
            get { return _ignoreFormulaText; }
            set { _ignoreFormulaText = value; }
        }

        public int SkipRows
        {
            get { return _skipRows; }
            set { _skipRows = value; }
        }

        public bool FormatValues
        {
            get { return _formatValues; }
            set { _formatValues = value; }
        }

        /// <summary>
        /// HeaderLess is backed by _formatHeaderless; the field name differs from the property, so
        /// search for both.
        /// </summary>
        public bool HeaderLess
        {
            get { return _formatHeaderless; }
            set { _formatHeaderless = value; }
        }

        public string NamedRange
        {
            get { return _namedRange; }
            set { _namedRange = value; }
        }

        public string RangeStartCell
        {
            get { return _rangeStartCell; }
            set { _rangeStartCell = value; }
        }

        public string RangeEndCell
        {
            get { return _rangeEndCell; }
            set { _rangeEndCell = value; }
        }

        public string FormattedColumns
        {
            get { return _formatColumns; }
            set { _formatColumns = value; }
        }

        public bool Append
        {
            get { return _append; }
            set { _append = value; }
        }

        public bool TreatValueAsFormula
        {
            get { return _treatValueAsFormula; }
            set { _treatValueAsFormula = value; }
        }

        public bool Overwrite
        {
            get { return _overwrite; }
            set { _overwrite = value; }
        }

        public string RangeToClearBeforeWrite
        {
            get { return _rangeToClear; }
            set { _rangeToClear = value; }
        }

        public bool ClearTargetSheetBeforeWrite
        {
            get { return _clearTargetSheet; }
            set { _clearTargetSheet = value; }
        }

        public bool PreserveTargetFormat
        {
            get { return _preserveFormat; }
            set { _preserveFormat = value; }
        }


        public string DateFormat
        {
            get { return _dateFormat; }
            set { _dateFormat = value; }
        }

        public string DateTimeFormat
        {
            get { return _dateTimeFormat; }
            set { _dateTimeFormat = value; }
        }

        /// <summary>
        /// Splits FormattedColumns on commas, drops empty pieces and adds the rest to a set, which
        /// collapses duplicates with the default case-sensitive comparison. Pieces are not trimmed:
        /// "Id,,Name,Id" gives {Id, Name}, but "Id, Name" gives {Id, " Name"}.
        /// </summary>
        public HashSet<string> GetFormattedColumnsAsHashSet()
        {
            // Null or empty text yields null, not an empty set, so callers must null-check the
            // result.
            if (string.IsNullOrEmpty(FormattedColumns))
                return null;

            List<string> formatColumns = new List<string>(FormattedColumns.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
            HashSet<string> hstFormat = new HashSet<string>();
            foreach (var item in formatColumns)
                hstFormat.Add(item);

            return hstFormat;
        }
    }
}
