/*
 * Holds the CSV-specific export options and exposes them as described properties. Each property
 * reads and writes straight through to a settings object that the base class reaches as `_gen` or
 * `Gen`, so this class keeps no values of its own. The constructor runs SetDefaults, which applies
 * the base defaults first and then sets the file format to CSV.
 */
using System;
using System.ComponentModel;
using TelriTor.Common.Data;

namespace TelriTor.Common.UI.Controls
{
    [Serializable]
    public class ExportDataSettingsCsv : ExportDataSettingsBase
    {
        public ExportDataSettingsCsv()
        {
            // Runs the override below, so a new instance already has the CSV format set.
            SetDefaults();
        }

        #region CSV

        [Description("Enable custom header/footer string before and after each row")]
        public bool UseRowLevelHeaderFooter { get => _gen.UseRowLevelHeaderFooter; set => _gen.UseRowLevelHeaderFooter = value; }

        [Description(
            "Custom row header string you like to insert before each row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        public string RowHeader { get => _gen.RowHeader; set => _gen.RowHeader = value; }

        [Description(
            "Custom row footer string you like to insert after each row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        public string RowFooter { get => _gen.RowFooter; set => _gen.RowFooter = value; }

        /// <summary>
        /// Only forwards the text: the escape sequences named in the description are stored as
        /// typed and are not turned into control characters by this property.
        /// </summary>
        [Description(
            "Row separator for data files (If this is not specified then New line is used). (NOTE: use \\t for tab, \\r\\n for new line (This is default), \\r for carriage return, \\n for new line) ")]
        public string RowDelimiter
        {
            get => _gen.Rowdelimiter;
            set => _gen.Rowdelimiter = value;
        }

        /// <summary>
        /// Stored inverted: setting NoHeaderRow to true writes FirstRowHasColumnNames = false, and
        /// reading it back negates that value again to give true.
        /// </summary>
        [Description(
            "No header row with column names in the first row. By default first row is header row if this option is not specified. This option is only valid when output file format is excel or csv.")]
        public bool NoHeaderRow { get => !_gen.FirstRowHasColumnNames; set => _gen.FirstRowHasColumnNames = !value; }

        [Description(
            "Field separator character for data files. (NOTE: use \\t for tab) ")]
        public string DelimiterForColumn
        {
            get => this.Gen.Columndelimiter;
            set => this.Gen.Columndelimiter = value;
        }

        [Description("Wrap quotes around value in data files")]
        public bool QuotesAroundValue { get => Gen.QuotesAroundValue; set => Gen.QuotesAroundValue = value; }

        #endregion

        protected override void SetDefaults()
        {
            // Base defaults run first, so the format assignment below is the last write made while
            // defaulting.
            base.SetDefaults();
            this.Gen.Format = FileFormat.Csv;
        }
    }
}
