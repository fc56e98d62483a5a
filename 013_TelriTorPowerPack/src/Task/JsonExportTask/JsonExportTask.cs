/*
 * Defines an SSIS task that exports data as JSON through the export machinery it inherits. Nearly
 * every configurable property forwards to the shared generator object _gen, so the task keeps no
 * copy of these settings, and that generator decides how headers, footers, empty arrays and
 * multi-content output are rendered. The constructor installs a JSON formatter as the generator's
 * indenter, and InitializeTask registers a log entry. Execute runs the base step and a license
 * check, then PreExecute followed by PerformAction, releasing resources in a finally block.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Json;

namespace TelriTor.PowerPack.Task.JsonExportTask
{
    /// <summary>
    /// The fixed Guid is the identity the task class is registered under. The DtsTask attribute
    /// tells the SSIS designer which UI type, icon and display name to pair with it.
    /// </summary>
    [Guid("AEC72B4F-07C7-4388-85D8-66F33313583A")]
    [DtsTask(
       TaskContact = "Export JSON Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
       DisplayName = "ZS Export JSON Task",
      UITypeName = "TelriTor.PowerPack.Task.JsonExportTask.JsonExportTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
       TaskType = "DTS110",
       IconResource = "TelriTor.PowerPack.Resources.Task.JsonExportTask.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class JsonExportTask : ExportTaskMapFileBase, IExportFileTask, ISupportHeaderFooter
    {
        /// <summary>
        /// Passes two Base64-encoded strings, decoded at construction time, plus FileFormat.Json to
        /// the export base constructor.
        /// </summary>
        public JsonExportTask() : base(MiscHelper.Base64Decode("RXhwb3J0IEpTT04gVGFzaw=="), MiscHelper.Base64Decode("RXhwb3J0IGFzIEpTT04gY29udGVudCB0byBGaWxlLCBWYXJpYWJsZSwgU0ZUUCBvciBFbWFpbC4gU3VwcG9ydHMgUmV0cnkgYW5kIENodW5raW5nLg=="), FileFormat.Json)
        {
            // Installs the JSON indenter on the generator once the base part of the object has
            // been constructed.
            SetDefaults();
        }

        /// <summary>
        /// This property has no backing field of its own. Reads and writes go straight to _gen, so
        /// the value always mirrors the generator's current state.
        /// </summary>
        [Category("Settings")]
        [TaskProperty]
        [Description("Set this option to True if you dont want to output empty array nodes when no record found for that array (e.g. \"Orders\": [ ] for JSON --OR-- <Orders></Orders> for Xml). You can enable this option to avoid such empty nodes from the output.")]
        public bool DoNotOutputEmptyArrayProperty { get { return _gen.DoNotOutputEmptyArrayProperty; } set { _gen.DoNotOutputEmptyArrayProperty = value; } }
        
        /// <summary>
        /// Only switches row-level output on or off; the text comes from RowHeader and RowFooter.
        /// </summary>
        [Category("Settings")]
        [TaskProperty]
        [Description("Enable custom header/footer string before and after each row")]
        public bool UseRowLevelHeaderFooter { get { return _gen.UseRowLevelHeaderFooter; } set { _gen.UseRowLevelHeaderFooter = value; } }

        /// <summary>
        /// The string is stored exactly as entered, and this class performs no placeholder
        /// substitution on it.
        /// </summary>
        [Category("Settings")]
        [TaskProperty]
       [Description("Custom row header string you like to insert before each row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        public string RowHeader { get { return _gen.RowHeader; } set { _gen.RowHeader = value; } }
        
        [Category("Settings")]
        [TaskProperty]
        [Description("Custom row footer string you like to insert after each row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        public string RowFooter { get { return _gen.RowFooter; } set { _gen.RowFooter = value; } }

        /// <summary>
        /// Only switches document-level output on or off; the text comes from DocumentHeader and
        /// DocumentFooter.
        /// </summary>
        [Category("Settings")]
        [TaskProperty]
        [Description("Enable custom header/footer string before and after document content")]
        public bool UseDocLevelHeaderFooter { get { return _gen.UseDocLevelHeaderFooter; } set { _gen.UseDocLevelHeaderFooter= value; } }

        [Category("Settings")]
        [TaskProperty]
        [Description("Custom header string you like to insert before first row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        public string DocumentHeader { get { return _gen.DocumentHeader; } set { _gen.DocumentHeader = value; } }

        [Category("Settings")]
        [TaskProperty]
        [Description("Custom footer string you like to insert after last row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        public string DocumentFooter { get { return _gen.DocumentFooter; } set { _gen.DocumentFooter = value; } }
      
        //JSON SETTINGS / PROPERTIES
        [Category("Settings")]
        [TaskProperty]
        [Description("Output records in Multi content JSON where each JSON record is appended to file without comma and opening closing array brackets (e.g. {..} {..} {..} )")]
        public bool JsonSupportMultiContent { get { return _gen.JsonSupportMultiContent; } set { _gen.JsonSupportMultiContent = value; } }

        /// <summary>
        /// The public name differs from the generator member it maps to, which is JsonOutputFormat.
        /// </summary>
        [Category("Settings")]
        [TaskProperty]
        [Description("Output format for JSON")]
        public JsonOutputFormat OutputFormat { get { return _gen.JsonOutputFormat; } set { _gen.JsonOutputFormat = value; } }
        

        /// <summary>
        /// Sealed, so subclasses cannot replace the indenter default set here.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            // Assigns the method group JsonHelper.FormatJson as a delegate, which the generator
            // calls whenever it needs indenting.
            Gen.CustomIndenter = JsonHelper.FormatJson;
        }

        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            // Runs after the base registration and adds this task's own log entry, under a decoded
            // name, at Occasional frequency.
            logEntryInfos.Add(MiscHelper.Base64Decode("RXhwb3J0IEpTT04gVGFzaw=="), "JSON Export Task", DTSLogEntryFrequency.Occasional);
        }

        /// <summary>
        /// Beyond the base validation, this check adds no conditions of its own and returns
        /// the base result.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);


            bool _dataIsOk = false;

            try
            {
                if (_dataIsOk)
                    return DTSExecResult.Failure;
                else
                    return result;
            }
            catch (Exception ex)
            {
                FireError(ex);
                result = DTSExecResult.Failure;
            }

          
            return result;
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            DTSExecResult dres = base.Execute(connections, varDispenser, events, log, transaction);
            // The license check sits outside the try block, so an exception thrown here reaches
            // the caller instead of being turned into Failure.
            CheckLicenseDts(false, GetLicenseTypes(LicProdType.ExportFrx, LicProdType.ExportFtp, LicProdType.ExportCsv, LicProdType.Export), default(LicenseType), false);
 

            try
            {
                // PreExecute receives the runtime connections, variables and event sinks, and it
                // must run before PerformAction does the export.
                PreExecute(connections, varDispenser, events, log);
                PerformAction();
                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Any exception from setup or export is reported through a fixed error code with
                // only its message text, and the task returns Failure.
                FireErrorWithArgs(-1073548540, ex.Message);
                return DTSExecResult.Failure;
            }
            finally
            {
                // Runs on both success and failure, so resources are released even when
                // PerformAction throws.
                Release();
            }
        }

        /// <summary>
        /// These three interface members are constants for this task type. They declare it as a
        /// task with mapping support that produces JSON.
        /// </summary>
        public bool IsTask { get { return true; } }
        public bool HasMapSupport { get { return true; } }
        public FileFormat FileFormat { get { return FileFormat.Json;} }
        
    }
}
