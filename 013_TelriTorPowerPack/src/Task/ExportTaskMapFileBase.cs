/*
 * Fixes an export task to a format chosen by its subclass and adds options for null output, empty
 * nested nodes, single-dataset arrays and indentation, plus one extra validation step after the
 * base checks.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;

namespace TelriTor.PowerPack.Task
{
    public class ExportTaskMapFileBase : ExportTaskFileBase
    {

        /// <summary>
        /// base.SetDefaults() rebuilds _gen, so the format has to be assigned after it. Because the
        /// format is explicit, PrepareFormatSettings does not detect it from Target.
        /// </summary>
        protected ExportTaskMapFileBase(string task, string className,FileFormat format) : base(task, className)
        {
            base.SetDefaults();

            _gen.Format = format;
        }


        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Do not output property if value is NULL. By default NULL value also output in file (e.g. {\"Email\": null} --OR-- <email xsi:nil=\"true\"></email>) ")]
        public bool DoNotOutputNullProperty { get { return _gen.DoNotOutputNullProperty; } set { _gen.DoNotOutputNullProperty = value; } }


        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description(@"Set this option to True if you dont want to output empty nodes of sub document (e.g nested property). This option is only applicable if you enabled DoNotOutputNullProperty. If all child peoprties are NULL for parent node then by default output contains empty nodes (e.g. CountryInfo: { CityInfo: { } } for Json --OR-- <CountryInfo><CityInfo /></CountryInfo> for Xml). You can enable this option to avoid such empty nodes from the output.")]
        public bool DoNotOutputEmptyNestedProperty { get { return _gen.DoNotOutputEmptyNestedProperty; } set { _gen.DoNotOutputEmptyNestedProperty = value; } }

        /// <summary>
        /// Stored only here; ExportTaskBase copies it onto each loaded map in OnBeforeMapLoad.
        /// </summary>
        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Produce document with array from main dataset without need for additional dataset join")]
        public bool SingleDatasetArray { get { return _singleDatasetArray; } set { _singleDatasetArray = value; } }

        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Indent JSON output")]
        public bool IndentOutput { get { return _gen.IndentOutput; } set { _gen.IndentOutput = value; } }

        /// <summary>
        /// Returns the base result unchanged unless it is Success; ValidateReportTemplate returns
        /// true, so a Success result passes straight through.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            var vr= base.Validate(connections, varDispenser, events, log);
            if (vr != DTSExecResult.Success) return vr;

            if (!ValidateReportTemplate()) return DTSExecResult.Failure;

            return DTSExecResult.Success;
        }

        bool ValidateReportTemplate()
        {
            return true;
        }
    }
}
