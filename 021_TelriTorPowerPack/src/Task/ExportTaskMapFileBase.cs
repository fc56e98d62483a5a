/*
 * Shared base for export tasks that write mapped files. The constructor applies the inherited
 * defaults and fixes the output format. Most settings properties read and write straight through
 * to the generator object held by the base class, so the designer and the generator never keep
 * separate copies. Validation runs the inherited checks first and returns at the first result that
 * is not Success.
 */
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task
{
    public class ExportTaskMapFileBase : ExportTaskFileBase
    {
        /// <summary>
        /// Protected, so only derived tasks such as the XML export task create it.
        /// base.SetDefaults() is a non-virtual call to the parent's version, so a derived sealed
        /// SetDefaults override is not run here; the derived constructor calls its own afterwards.
        /// </summary>
        protected ExportTaskMapFileBase(string task, string className, FileFormat format)
            : base(task, className)
        {
            base.SetDefaults();
            this.Gen.Format = format;
        }
        
        [Category("Settings")]
        [Description("Do not output property if value is NULL. By default NULL value also output in file (e.g. {\"Email\": null} --OR-- <email xsi:nil=\"true\"></email>) ")]
        [TaskPropertyAttribute]
        public bool DoNotOutputNullProperty
        {
            get { return this._gen.DoNotOutputNullProperty; }
            set { this._gen.DoNotOutputNullProperty = value; }
        }

        [TaskPropertyAttribute]
        [Description("Set this option to True if you dont want to output empty nodes of sub document (e.g nested property). This option is only applicable if you enabled DoNotOutputNullProperty. If all child peoprties are NULL for parent node then by default output contains empty nodes (e.g. CountryInfo: { CityInfo: { } } for Json --OR-- <CountryInfo><CityInfo /></CountryInfo> for Xml). You can enable this option to avoid such empty nodes from the output.")]
        [Category("Settings")]
        public bool DoNotOutputEmptyNestedProperty
        {
            get { return this._gen.DoNotOutputEmptyNestedProperty; }
            set { this._gen.DoNotOutputEmptyNestedProperty = value; }
        }

        /// <summary>
        /// Unlike the neighbouring settings, this value lives in a base-class field rather than on
        /// the generator.
        /// </summary>
        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Produce document with array from main dataset without need for additional dataset join")]
        public bool SingleDatasetArray
        {
            get { return _singleDatasetArray; }
            set { _singleDatasetArray = value; }
        }

        [Category("Settings")]
        [Description("Indent JSON output")]
        [TaskPropertyAttribute]
        public bool IndentOutput
        {
            get { return this._gen.IndentOutput; }
            set { this._gen.IndentOutput = value; }
        }

        public override Microsoft.SqlServer.Dts.Runtime.DTSExecResult Validate(Microsoft.SqlServer.Dts.Runtime.Connections connections, Microsoft.SqlServer.Dts.Runtime.VariableDispenser varDispenser, Microsoft.SqlServer.Dts.Runtime.IDTSComponentEvents events, Microsoft.SqlServer.Dts.Runtime.IDTSLogging log)
        {
            // Any non-Success base result, such as Completion or Canceled, is returned unchanged
            // before the local settings check runs.
            Microsoft.SqlServer.Dts.Runtime.DTSExecResult dtsExecResult = base.Validate(connections, varDispenser, events, log);
            if (dtsExecResult != Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Success)
            {
                return dtsExecResult;
            }
            if (!ValidateSettings())
            {
                return Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Failure;
            }
            return Microsoft.SqlServer.Dts.Runtime.DTSExecResult.Success;
        }

        private bool ValidateSettings()
        {
            return true;
        }
    }
}
