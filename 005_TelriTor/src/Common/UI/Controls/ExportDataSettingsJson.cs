/*
 * Holds the JSON export options on top of the settings shared with XML, and forwards each property
 * to the base class's `_gen` or `Gen` object. The constructor applies defaults through the
 * SetDefaults override, which keeps the base defaults and then sets the file format to JSON. The
 * row header and footer options repeat those of the CSV settings and write to the same-named
 * members of that object.
 */
using System;
using System.ComponentModel;
using TelriTor.Common.Data;

namespace TelriTor.Common.UI.Controls
{
    [Serializable]
    public class ExportDataSettingsJson : ExportDataSettingsMapBase
    {
        public ExportDataSettingsJson()
        {
            // Runs the JSON override, so a new instance starts with the JSON format.
            SetDefaults();
        }

        #region JSON Common

        /// <summary>
        /// Unlike its neighbours, it has no Description attribute, so no help text is attached to
        /// it.
        /// </summary>
        public bool DoNotOutputEmptyArrayProperty
        {
            get => this._gen.DoNotOutputEmptyArrayProperty;
            set => this._gen.DoNotOutputEmptyArrayProperty = value;
        }

        [Description("Enable custom header/footer string before and after each row")]
        public bool UseRowLevelHeaderFooter { get => _gen.UseRowLevelHeaderFooter; set => _gen.UseRowLevelHeaderFooter = value; }

        [Description(
            "Custom row header string you like to insert before each row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        public string RowHeader { get => _gen.RowHeader; set => _gen.RowHeader = value; }

        [Description(
            "Custom row footer string you like to insert after each row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        public string RowFooter { get => _gen.RowFooter; set => _gen.RowFooter = value; }

        [Description("Output records in Multi content JSON where each JSON record is appended to file without comma and opening closing array brackets (e.g. {..} {..} {..} )")]
        public bool JsonSupportMultiContent { get => _gen.JsonSupportMultiContent; set => _gen.JsonSupportMultiContent = value; }


        [Description("Output records in Multi content JSON where each JSON record is appended to file without comma and opening closing array brackets (e.g. {..} {..} {..} )")]
        public JsonOutputFormat OutputFormat { get => _gen.JsonOutputFormat; set => _gen.JsonOutputFormat = value; }
        #endregion

        protected override void SetDefaults()
        {
            base.SetDefaults();
            // Comes after base.SetDefaults, so JSON is the last format value written while
            // defaulting.
            this.Gen.Format = FileFormat.Json;
        }
    }
}
