/*
 * Collects the options shared by the JSON and XML settings, which derive from this class, on top
 * of the general export settings. Most properties forward to `_gen`, but SingleDatasetArray keeps
 * its value in the `_singleDatasetArray` field.
 */
using System;
using System.ComponentModel;
using System.Linq;
using TelriTor.Common.Data;

namespace TelriTor.Common.UI.Controls
{
    [Serializable]
    public class ExportDataSettingsMapBase : ExportDataSettingsBase
    {
        /// <summary>
        /// Applies no defaults itself; the JSON and XML subclasses call SetDefaults from their own
        /// constructors.
        /// </summary>
        public ExportDataSettingsMapBase()
        {
        }

        #region JSON/XML Common


        [Description("Do not output property if value is NULL. By default NULL value also output in file (e.g. {\"Email\": null} ) ")]
        public bool DoNotOutputNullProperty
        {
            get => this._gen.DoNotOutputNullProperty;
            set => this._gen.DoNotOutputNullProperty = value;
        }

        public bool DoNotOutputEmptyNestedProperty
        {
            get => this._gen.DoNotOutputEmptyNestedProperty;
            set => this._gen.DoNotOutputEmptyNestedProperty = value;
        }

        [Description("Produce document with array from main dataset without need for additional dataset join")]
        public bool SingleDatasetArray
        {
            get => this._singleDatasetArray;
            set => this._singleDatasetArray = value;
        }

        [Description("Indent output")]
        public bool IndentOutput { get => _gen.IndentOutput; set => _gen.IndentOutput = value; }

        #endregion
    }
}
