/*
 * Exposes an SSIS task that exports data to a CSV file, with its CSV settings held on a generator
 * object from the base export class. Most properties simply forward to that generator, reached
 * both as _gen and Gen, so setting one changes what the export uses; NoHeaderRow is the one
 * inverted mapping. Execute runs the base step, a license check, PreExecute and then
 * PerformAction, reporting any exception as Failure, with Release in a finally block. Validate
 * adds no CSV checks of its own and passes the base result through.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Microsoft.SqlServer.Dts.Runtime;

using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.CsvExportTask
{
    /// <summary>
    /// Registers the class with SSIS as a task, naming its designer UI type and icon, while the
    /// Guid attribute gives it a fixed COM identity.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsTask(
    TaskContact = "Export CSV Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
    DisplayName = "ZS Export CSV Task",
    UITypeName = "TelriTor.PowerPack.Task.CsvExportTask.CsvExportTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
    TaskType = "DTS150",
    IconResource = "TelriTor.PowerPack.Resources.Task.CsvExportTask.ico")]
    [Guid("B0F47EA0-AAF1-4BE1-8D8E-26E7F1718A9C")] 
    public class CsvExportTask : ExportTaskFileBase, IExportFileTask, ISupportHeaderFooter
    {
        bool AutoAdjustBufferSize = true;
        /// <summary>
        /// Passes base an ID and name derived from this type's assembly-qualified name, then
        /// applies defaults.
        /// </summary>
        public CsvExportTask()
            : base(SsisHelper.GetTaskIDFromUITypeName(typeof(CsvExportTask).AssemblyQualifiedName), SsisHelper.GetTaskNameFromUITypeName(typeof(CsvExportTask).AssemblyQualifiedName))
        {
            SetDefaults();
        }

		/// <summary>
		/// Stored on the generator alongside RowHeader and RowFooter; this class keeps no copy of
		/// its own.
		/// </summary>
		[Category("Settings")]
		[TaskPropertyAttribute()]
		[Description("Enable custom header/footer string before and after each row")]
        public bool UseRowLevelHeaderFooter
        {
            get { return _gen.UseRowLevelHeaderFooter; }
            set { _gen.UseRowLevelHeaderFooter = value; }
        }
        

        [Description("Custom row header string you like to insert before each row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]

        public String RowHeader
        {
            get { return _gen.RowHeader; }
            set { _gen.RowHeader = value; }
        }

        [Description("Custom row footer string you like to insert after each row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public String RowFooter
        {
            get { return _gen.RowFooter; }
            set { _gen.RowFooter = value; }
        }


        [Category("Settings")]
        [TaskPropertyAttribute()]
        [Description("Enable custom header/footer string before and after document content")]
        public bool UseDocLevelHeaderFooter
        {
            get { return _gen.UseDocLevelHeaderFooter; }
            set { _gen.UseDocLevelHeaderFooter = value; }
        }

        /// <summary>
        /// The document-level header and footer are stored on the generator next to
        /// UseDocLevelHeaderFooter, separately from the per-row pair.
        /// </summary>
        [Description("Custom header string you like to insert before first row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public String DocumentHeader
        {
            get { return _gen.DocumentHeader; }
            set { _gen.DocumentHeader = value; }
        }

        [Description("Custom footer string you like to insert after last row. You can use SSIS variable placeholders (e.g. {{User::MyVar}} ), database column placeholders (e.g. <%MyColumn%>) or special characters (e.g. \r\n for NEW LINE, \t for TAB, \n for UNiX style new line) any where in the text. Variable names and column names are case-sensitive.")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public String DocumentFooter
        {
            get { return _gen.DocumentFooter; }
            set { _gen.DocumentFooter = value; }
        }


        [Description("Row separator for data files (If this is not specified then New line is used). (NOTE: use \\t for tab, \\r\\n for new line (This is default), \\r for carriage return, \\n for new line) ")]
        
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public String RowDelimiter
        {
            get { return _gen.Rowdelimiter; }
            set { _gen.Rowdelimiter = value; }
        }


        [Description("No header row with column names in the first row. By default first row is header row if this option is not specified. This option is only valid when output file format is excel or csv.")]
        
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public bool NoHeaderRow
        {
            // Inverted mapping: setting NoHeaderRow true stores FirstRowHasColumnNames false, and
            // reading it back gives true again.
            get { return !_gen.FirstRowHasColumnNames; }
            set { _gen.FirstRowHasColumnNames = !value; }
        }

        /// <summary>
        /// Stored on the generator; this class never reads it, so the append behavior rests
        /// entirely with the generator.
        /// </summary>
        [Description("By default when Append option and file is not empty then header row is not appended but in some cases if you like to append header row in non-empty file then.")]
        
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public bool AllowHeaderRowAppendForNonEmptyFile
        {
            get { return _gen.AllowHeaderRowAppendForNonEmptyFile; }
            set { _gen.AllowHeaderRowAppendForNonEmptyFile = value; }
        }

        /// <summary>
        /// Runs from the constructor and is sealed, so the call always lands here; base defaults
        /// come first, then the generator's format is forced to Csv.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            this.Gen.Format = FileFormat.Csv;
        }

        [Description("Field separator character for data files. (NOTE: use \\t for tab) ")]
        
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public String DelimiterForColumn
        {
            // Read and written on the generator's Columndelimiter member, stored exactly as given.
            get { return this.Gen.Columndelimiter; }
            set { this.Gen.Columndelimiter = value; }
        }


        [Description("Wrap quotes around value in data files")]
        
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public bool QuotesAroundValue
        {
            get { return this.Gen.QuotesAroundValue; }
            set { this.Gen.QuotesAroundValue = value; }
        }


        /// <summary>
        /// After base initialization, registers this task's log entry under the ID taken from its
        /// assembly-qualified name.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);

            logEntryInfos.Add(SsisHelper.GetTaskIDFromUITypeName(typeof(CsvExportTask).AssemblyQualifiedName), "ZS Export CSV Task", DTSLogEntryFrequency.Occasional);
        }

        public override DTSExecResult Validate(
            Connections connections,
            VariableDispenser varDispenser,
            IDTSComponentEvents events,
            IDTSLogging log)
        {
            // All real checks happen in the base class; its result is what this method returns
            // unless an exception occurs.
            var result = base.Validate(connections, varDispenser, events, log);
            AutoAdjustBufferSize = true;


            bool error = false;

            try
            {
                // No CSV-specific checks set the error flag yet, so this returns the base
                // validation result.
                if (error)
                    return DTSExecResult.Failure;
                else
                    return result;
			}
            catch (Exception ex)
            {
                // An exception in the try is reported and forces Failure.
                FireError(ex);
                result = DTSExecResult.Failure;
            }

            return result;
        }

        /// <summary>
        /// Base execution and the license check run before the try, outside its error handling;
        /// inside it PreExecute prepares state and PerformAction from the base class runs the
        /// export.
        /// </summary>
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, Object transaction)
        {
            base.Execute(connections, varDispenser, events, log, transaction);

            // Checks the license against the database-suite and pro license types and features
            // listed here.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.DatabaseSuite, LicenseType.DatabaseSuitePro, LicenseType.PowerPackPro, LicenseFeatures.DatabaseSuite));

            AutoAdjustBufferSize = true;

            try
            {
                PreExecute(connections, varDispenser, events, log);

                PerformAction();

                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
               
                // At Basic log level or higher the full exception text, including its stack trace,
                // is reported; below that only the message goes out with a fixed error code.
                if (LogLevel >= LogDetailLevel.Basic)
                {
                    FireError(ex.ToString());
                }
                else
                {

                    FireErrorWithArgs(-1073548540, ex.Message);
                }

                return DTSExecResult.Failure;
            }
            finally
            {
                // Runs whether the try succeeded or failed.
                Release();
            }
        }
        
        /// <summary>
        /// Constant answers for the export interfaces: this is a task, and it has no mapping
        /// support.
        /// </summary>
        public bool IsTask
        {
            get
            {
                return true;
            }
        }

        public bool HasMapSupport
        {
            get
            {
                return false;
            }
        }

        #region IExportFileTask Members



        /// <summary>
        /// Always Csv, regardless of the value held in Gen.Format.
        /// </summary>
        public FileFormat FileFormat
        {
            get { return FileFormat.Csv; }
        }

        #endregion
    }
}
