/*
 * Defines an SSIS task that exports data to a JSON file, built on a map-file export base class
 * that is constructed with the Json file format. Every setting property reads and writes straight
 * through to the inherited _gen generator object, so this class keeps none of those values itself.
 * The constructor runs SetDefaults, which plugs JsonHelper.FormatJson in as the generator's
 * indenter. At run time Execute checks the licence, then calls the base class's PreExecute and
 * PerformAction in that order, and calls Release whether or not they succeed.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using System.ComponentModel;
using System.Runtime.InteropServices;
using TelriTor.Json;
using TelriTor.Common.Xml;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.JsonExportTask
{
    /// <summary>
    /// The DtsTask attribute is what SSIS reads to list the task and to find its editor UI type and
    /// icon resource. The Guid gives the COM-visible class a fixed identity.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsTask(TaskContact = "Export JSON Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
    DisplayName = "ZS Export JSON Task",
    UITypeName = "TelriTor.PowerPack.Task.JsonExportTask.JsonExportTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
    TaskType = "DTS150",
    IconResource = "TelriTor.PowerPack.Resources.Task.JsonExportTask.ico")]
    [Guid("AEC72B4F-07C7-4388-85D8-66F33313583A")]
    public class JsonExportTask : ExportTaskMapFileBase, IExportFileTask, ISupportHeaderFooter
    {
        /// <summary>
        /// Also used as the name of the custom log entry that InitializeTask registers.
        /// </summary>
        const string DisplayName = Consts.DISPLAY_NAME_BASE;

        /// <summary>
        /// The base class receives FileFormat.Json, the same value the FileFormat property reports.
        /// SetDefaults runs only here, in the body, after the base constructor has finished.
        /// </summary>
        public JsonExportTask() : base(DisplayName, Constants.ProductTitle, FileFormat.Json) { SetDefaults(); }

        #region Common Settings
        [Category("Settings")]
        [Description("Set this option to True if you dont want to output empty array nodes when no record found for that array (e.g. \"Orders\": [ ] for JSON --OR-- <Orders></Orders> for Xml). You can enable this option to avoid such empty nodes from the output.")]
        [TaskPropertyAttribute]
        public bool DoNotOutputEmptyArrayProperty
        {
            // Like every setting in this region, the value lives on _gen, so reading it back
            // returns whatever the generator currently holds, even if the generator changed it.
            get { return _gen.DoNotOutputEmptyArrayProperty; }
            set { _gen.DoNotOutputEmptyArrayProperty = value; }
        }

        [Category("Settings")]
        [Description("Enable custom header/footer string before and after each row")]
        [TaskPropertyAttribute]
        public bool UseRowLevelHeaderFooter
        {
            get { return _gen.UseRowLevelHeaderFooter; }
            set { _gen.UseRowLevelHeaderFooter = value; }
        }


        [Category("Settings")]
        [Description(
            "Custom row header string you like to insert before each row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        [TaskPropertyAttribute]
        public string RowHeader
        {
            get { return _gen.RowHeader; }
            set { _gen.RowHeader = value; }
        }

        [Category("Settings")]
        [Description(
            "Custom row footer string you like to insert after each row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        [TaskPropertyAttribute]
        public string RowFooter
        {
            get { return _gen.RowFooter; }
            set { _gen.RowFooter = value; }
        }

        [Category("Settings")]
        [Description("Enable custom header/footer string before and after document content")]
        [TaskPropertyAttribute]
        public bool UseDocLevelHeaderFooter
        {
            get { return _gen.UseDocLevelHeaderFooter; }
            set { _gen.UseDocLevelHeaderFooter = value; }
        }

        [Category("Settings")]
        [Description(
            "Custom header string you like to insert before first row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        [TaskPropertyAttribute]
        public string DocumentHeader
        {
            get { return _gen.DocumentHeader; }
            set { _gen.DocumentHeader = value; }
        }


        [Category("Settings")]
        [Description(
            "Custom footer string you like to insert after last row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        [TaskPropertyAttribute]
        public string DocumentFooter
        {
            get { return _gen.DocumentFooter; }
            set { _gen.DocumentFooter = value; }
        }

        [Category("Settings")]
        [Description("Output records in Multi content JSON where each JSON record is appended to file without comma and opening closing array brackets (e.g. {..} {..} {..} )")]
        [TaskPropertyAttribute]
        public bool JsonSupportMultiContent
        {
            // This class only stores the value on _gen and never reads it itself.
            get { return _gen.JsonSupportMultiContent; }
            set { _gen.JsonSupportMultiContent = value; }
        }

        [Category("Settings")]
        [Description("Output format for JSON")]
        [TaskPropertyAttribute]
        public JsonOutputFormat OutputFormat
        {
            // The property name OutputFormat maps onto the generator's JsonOutputFormat member, so
            // the two names differ.
            get { return _gen.JsonOutputFormat; }
            set { _gen.JsonOutputFormat = value; }
        }

        protected sealed override void SetDefaults()
        {
            // The method group is handed over as a delegate. Indenting therefore happens inside
            // JsonHelper.FormatJson whenever the generator invokes CustomIndenter.
            Gen.CustomIndenter = JsonHelper.FormatJson; //Format JSON
        }
        #endregion

        #region Overrides

        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            // The base setup runs first, then a task-specific log entry is added under DisplayName
            // at PreExecution frequency.
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            //Custom Log Entry
            logEntryInfos.Add(DisplayName, "Export JSON Task Execution" /*Description*/, DTSLogEntryFrequency.PreExecution);
        }

        /// <summary>
        /// Validate task before Execute
        /// </summary>
        /// <param name="connections">Project Connections</param>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            // The base class's result is returned as is. Only an exception inside the try turns it
            // into Failure, after FireError has reported it.
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);


            bool bError = false;


            try
            {

                if (bError) { return DTSExecResult.Failure; }

                return result;
            }
            catch (Exception ex) { FireError(ex); result = DTSExecResult.Failure; }

            return result;
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            DTSExecResult result = base.Execute(connections, varDispenser, events, log, transaction);
            // The licence check is accepted for any of the four listed licence types. It sits
            // outside the try, so the catch and the finally with Release cover only PreExecute and
            // PerformAction.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.PowerPack, LicenseType.PowerExport,
                                                   LicenseType.ExportJson, LicenseType.Json));
            try
            {
                // PreExecute is given this run's connections, variables and events before
                // PerformAction runs.
                PreExecute(connections, varDispenser, events, log);
                PerformAction(); //Execute
                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Any exception is reported as an error event that carries a fixed code and only
                // the exception's message, and the task then returns Failure.
                FireErrorWithArgs(-1073548540, ex.Message);
                return DTSExecResult.Failure;
            }
            finally
            {
                // Runs on both the success and the failure path.
                Release();
            }
        }

        #endregion

        /// <summary>
        /// These are fixed answers for the implemented interfaces; FileFormat matches the Json
        /// value passed to the base constructor.
        /// </summary>
        public bool IsTask => true;

        public bool HasMapSupport => true;

        public FileFormat FileFormat => FileFormat.Json;
    }
}
