/*
 * Defines an SSIS control-flow task that exports data to a CSV file on top of ExportTaskFileBase.
 * Its properties add header, footer, delimiter and quoting settings that read and write straight
 * through to the base class's generator objects _gen and Gen, and SetDefaults sets the generator
 * format to CSV. Validate adds nothing to the base validation except exception handling. Execute
 * runs a license check, PreExecute and PerformAction in that order and releases connections
 * afterwards. The IExportFileTask members return constant answers.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using RuntimeWrapper = Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;

namespace TelriTor.PowerPack.Task.CsvExportTask
{
/// <summary>
/// Registers the class with the SSIS designer as a DTS110 task and names its editor class in a
/// separate UI assembly.
/// </summary>
[DtsTask(TaskContact = "Export CSV Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support", DisplayName = "ZS Export CSV Task",
 UITypeName = "TelriTor.PowerPack.Task.CsvExportTask.CsvExportTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", TaskType = "DTS110", IconResource = "TelriTor.PowerPack.Resources.Task.CsvExportTask.ico")]
    [Guid("B0F47EA0-AAF1-4BE1-8D8E-26E7F1718A9C")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CsvExportTask :
 ExportTaskFileBase, IExportFileTask, ISupportHeaderFooter
 {

        /// <summary>
        /// Reset to true by both Validate and Execute.
        /// </summary>
        bool ValidateMode = true;

        /// <summary>
        /// Passes two resource strings to the base constructor, then applies SetDefaults, so a new
        /// instance starts with CSV as the generator format.
        /// </summary>
        public CsvExportTask()
            : base(resB.P(83324), resB.P(83697))
        {
            SetDefaults();
        }

        /// <summary>
        /// Like the header, footer and delimiter settings below, this has no field of its own and
        /// reads and writes the generator directly, so the generator holds the state.
        /// </summary>
        [Description("Enable custom header/footer string before and after each row")]
        [TaskPropertyAttribute]
        [Category("Settings")]
        public bool UseRowLevelHeaderFooter { get { return _gen.UseRowLevelHeaderFooter; } set { _gen.UseRowLevelHeaderFooter = value; } }

        [Description("Custom row header string you like to insert before each row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        [TaskPropertyAttribute]
        [Category("Settings")]
        public string RowHeader { get { return _gen.RowHeader; } set { _gen.RowHeader = value; } }

        [Description("Custom row footer string you like to insert after each row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        [TaskPropertyAttribute]
        [Category("Settings")]
        public string RowFooter { get { return _gen.RowFooter; } set { _gen.RowFooter = value; } }


        /// <summary>
        /// Document-level counterpart of the row settings above, stored on the same generator.
        /// </summary>
        [Description("Enable custom header/footer string before and after document content")]
        [TaskPropertyAttribute]
        [Category("Settings")]
        public bool UseDocLevelHeaderFooter { get { return _gen.UseDocLevelHeaderFooter; } set { _gen.UseDocLevelHeaderFooter = value; } }

        [Description("Custom header string you like to insert before first row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        [TaskPropertyAttribute]
        [Category("Settings")]
        public string DocumentHeader { get { return _gen.DocumentHeader; } set { _gen.DocumentHeader = value; } }

        [Description("Custom footer string you like to insert after last row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        [TaskPropertyAttribute]
        [Category("Settings")]
        public string DocumentFooter { get { return _gen.DocumentFooter; } set { _gen.DocumentFooter = value; } }


        /// <summary>
        /// Stored as Rowdelimiter on the generator; this class applies no escape conversion, so the
        /// text is kept as typed.
        /// </summary>
        [Description("Row separator for data files (If this is not specified then New line is used). (NOTE: use \\t for tab, \\r\\n for new line (This is default), \\r for carriage return, \\n for new line) ")]
        [TaskPropertyAttribute]
        [Category("Settings")]
        public string RowDelimiter { get { return _gen.Rowdelimiter; } set { _gen.Rowdelimiter = value; } }

        /// <summary>
        /// Inverted view of FirstRowHasColumnNames: setting NoHeaderRow to true stores false, and a
        /// generator value of true reads back here as false.
        /// </summary>
        [Description("No header row with column names in the first row. By default first row is header row if this option is not specified. This option is only valid when output file format is excel or csv.")]
        [TaskPropertyAttribute]
        [Category("Settings")]
        public bool NoHeaderRow { get { return !_gen.FirstRowHasColumnNames; } set { _gen.FirstRowHasColumnNames = !value; } }

        [Description("By default when Append option and file is not empty then header row is not appended but in some cases if you like to append header row in non-empty file then.")]
        [TaskPropertyAttribute]
        [Category("Settings")]
        public bool AllowHeaderRowAppendForNonEmptyFile { get { return _gen.AllowHeaderRowAppendForNonEmptyFile; } set { _gen.AllowHeaderRowAppendForNonEmptyFile = value; } }

        /// <summary>
        /// Unlike the properties above, this one and QuotesAroundValue go through Gen, not _gen.
        /// </summary>
        [TaskPropertyAttribute]
        [Description("Field separator character for data files. (NOTE: use \\t for tab) ")]
        [Category("Settings")]
        public string DelimiterForColumn { get { return Gen.Columndelimiter; } set { Gen.Columndelimiter = value; } }

        [Category("Settings")]
        [Description("Wrap quotes around value in data files")]
        [TaskPropertyAttribute]
        public bool QuotesAroundValue { get { return Gen.QuotesAroundValue; } set { Gen.QuotesAroundValue = value; } }


        /// <summary>
        /// Base defaults run first, so the CSV format set afterwards is the one that stays.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            Gen.Format = TelriTor.Common.Data.FileFormat.Csv;
        }

        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {

            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            // Adds one custom log entry type with a resource name and description, logged at
            // Occasional frequency.
            logEntryInfos.Add(resB.P(83324), resB.P(83355), DTSLogEntryFrequency.Occasional);

        }

        public override DTSExecResult Validate(Connections connections,
                                               VariableDispenser varDispenser,
                                               IDTSComponentEvents events,
                                               IDTSLogging log)
        {
            // The try block returns the base result, because hasErr is never set to true. An
            // exception turns the result into Failure.
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);
            ValidateMode = true;
            bool hasErr = false;
            try
            {
                // hasErr stays false at this point, so the base result is returned from here.
                if (hasErr) return DTSExecResult.Failure; else return result;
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
            // The base result is stored but not used again. The license check gets false and a
            // list of license types; it runs outside the try block, so the catch below does not
            // handle an exception it throws.
            DTSExecResult result = base.Execute(connections, varDispenser, events, log, transaction);
            CheckLicenseDts(false, GetLicenseTypes(TelriTor.Common.LicenseType.SqlDeveloper2005, TelriTor.Common.LicenseType.SqlDeveloper2008, TelriTor.Common.LicenseType.SqlDeveloper2012, TelriTor.Common.LicenseType.SqlStandard2005));
            ValidateMode = true;
            try
            {
                // PreExecute receives the runtime connections and variables before PerformAction
                // runs the export.
                PreExecute(connections, varDispenser, events, log);
                PerformAction();

                return DTSExecResult.Success;
              
            }
            catch (Exception ex)
            {
                // At LOG_ON or higher, the full exception text with its stack trace is reported.
                // Otherwise only the message is reported, under a fixed SSIS error code. Either
                // way Failure is returned instead of rethrowing.
                if (LogLevel >= LogLevel.LOG_ON) FireError(ex.ToString());
                else FireErrorWithArgs(-1073548540, ex.Message);
                return DTSExecResult.Failure;
            }
            finally { Release(); } //allow connections to be released
        }


#region IExportFileTask Members

        /// <summary>
        /// Constant answers: this is a task, and it reports no column-map support.
        /// </summary>
        public bool IsTask { get { return true; } }

        public bool HasMapSupport { get { return false; } }

        /// <summary>
        /// Always Csv, whatever Gen.Format holds; SetDefaults sets that to Csv as well.
        /// </summary>
        public TelriTor.Common.Data.FileFormat FileFormat
        {
            get { return TelriTor.Common.Data.FileFormat.Csv; }
        }
#endregion
    }
}
