/*
 * Exposes every transfer setting of a data-transfer task as a property that reads and writes one
 * shared RedshiftTransferArgs instance, so the task object and that args object hold the same
 * state. SetDefaults seeds a few values in the args and hands it this task's ReadVariable and
 * WriteVariable methods as callbacks. Connection properties store connection identifiers in the
 * args and turn them back into names on each read. Validate runs the base checks first, then
 * checks the type of each named audit variable.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;

using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;

using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;

using TelriTor.AWS.Redshift;
using System.ComponentModel.Design;

namespace TelriTor.PowerPack.Task
{
    /// <summary>
    /// Holds no settings of its own beyond _args; each setting property below is a pass-through to
    /// a field or nested settings object of that args instance.
    /// </summary>
    public class DataTransferTaskBase : DtsBaseTask
    {
        /// <summary>
        /// Single backing store for all settings. It is created with the task and never reassigned
        /// in this class, so Args and every property always refer to the same object.
        /// </summary>
        RedshiftTransferArgs _args = new RedshiftTransferArgs();

        /// <summary>
        /// Only forwards the task and class name to the base; settings start from whatever
        /// RedshiftTransferArgs initialises until SetDefaults runs.
        /// </summary>
        public DataTransferTaskBase(string task, string className) : base(task, className)
        {
         
        }

        /// <summary>
        /// Returns the live args instance, not a copy, so changes made through Args show up in the
        /// matching properties and the reverse.
        /// </summary>
        public RedshiftTransferArgs Args
        {
            get { return _args; }
        }

        /// <summary>
        /// Runs base.SetDefaults first, so the values assigned here are written after anything the
        /// base sets and win for the same fields.
        /// </summary>
        protected override void SetDefaults()
        {
            base.SetDefaults();
            // Goes through the MaxRowsPerFile property, which stores 1000000 in
            // _args.MaxRowsPerFile.
            this.MaxRowsPerFile = 1000000;           

            // Method-group assignments make delegates bound to this task instance, so code holding
            // the args can read and write package variables through the task.
            _args.ReadVariableFunction = ReadVariable;
            _args.WriteVariableFunction = WriteVariable;
            _args.Culture = "en-us";
        }

        #region Audit Properties

        /// <summary>
        /// The audit properties hold variable names, not values. When a name is non-empty, Validate
        /// requires it to pass ValidateVariable with a type label: String for the first three,
        /// Int32 for total errors and total files, Int64 for total rows.
        /// </summary>
        [Category("Auditing"), Description("Variable which holds Unique ID assigned to files generated for data load. All files tagged with this ID belongs to same data load."), TaskProperty]
        public string AuditVariableCopyId
        {
            get { return _args.AuditVariableCopyId; }
            set { _args.AuditVariableCopyId = value; }
        }
        [Category("Auditing"), Description("Variable which holds error message if data load failed. If no error occurred then its blank.")]
        [TaskProperty]
        public string AuditVariableErrorMessage
        {
            get { return _args.AuditVariableErrorMessage; }
            set { _args.AuditVariableErrorMessage = value; }
        }
        [Category("Auditing"), Description("Variable which holds raw summary for data load. Many information not saved in separate Audit variables can be extracted from here."), TaskProperty]
        public string AuditVariableRawSummary
        {
            get { return _args.AuditVariableRawSummary; }
            set { _args.AuditVariableRawSummary = value; }
        }
        [Category("Auditing"), Description("Variable which holds total errors for data load."), TaskProperty]
        public string AuditVariableTotalErrors
        {
            get { return _args.AuditVariableTotalErrors; }
            set { _args.AuditVariableTotalErrors = value; }
        }

        [Category("Auditing"), Description("Variable which holds total files loaded for data load."), TaskProperty]
        public string AuditVariableTotalFilesLoaded
        {
            get { return _args.AuditVariableTotalFilesLoaded; }
            set { _args.AuditVariableTotalFilesLoaded = value; }
        }

        [Category("Auditing"), Description("Variable which holds total rows loaded for data load."), TaskProperty]
        public string AuditVariableTotalRowsLoaded
        {
            get { return _args.AuditVariableTotalRowsLoaded; }
            set { _args.AuditVariableTotalRowsLoaded = value; }
        }
        #endregion


        #region Settings

        [Category("Settings"), Description("When this setting is true then Source data must have one or more records otherwise task will fail with error."), TaskProperty]
        public bool ThrowErrorIfSourceDataMissing
        {
            get { return _args.ThrowErrorIfSourceDataMissing; }
            set { _args.ThrowErrorIfSourceDataMissing = value; }
        }

        [Category("Settings"), Description(""), TaskProperty ]
        public RedshiftDataTransferAction Action
        {
            get { return _args.Action; }
            set { _args.Action = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public string LoadOptions
        {
            get { return _args.LoadOptions; }
            set { _args.LoadOptions = value; }
        } 

        [Category("Settings"), Description(""), TaskProperty]
        public int MaxParallelThreads
        {
            get { return _args.MaxParallelThreads; }
            set { _args.MaxParallelThreads = value; }
        }

        /// <summary>
        /// Only stores the flag in the args; how it interacts with
        /// AlwaysCompressFilesBeforeTransfer is decided wherever the args are consumed.
        /// </summary>
        [Category("Source"), Description("When this option is checked then system will not compress files before upload even though you checked AlwaysCompressFiles option"), TaskProperty]
        public bool IsSourceFilesCompressed
        {
            get { return _args.IsSourceFilesCompressed; }
            set { _args.IsSourceFilesCompressed = value; }
        }


        /// <summary>
        /// The args keep a connection identifier, not the name. The getter resolves the stored id
        /// to a name in Connections on each read, and the setter converts a name to an id with
        /// GetConnectionID. The same pattern applies to the other three connection properties.
        /// </summary>
        [Category("Source"), Description(""), TaskProperty]
        public string SourceConnection
        {
            get { return GetConnectionName(Connections, _args.SourceConnectionId); }
            set { _args.SourceConnectionId = GetConnectionID(Connections, value); }
        }
        [Category("Source"), Description(""), TaskProperty]
        public string SourceStageConnection
        {
            get { return GetConnectionName(Connections, _args.SourceStageConnectionId); }
            set { _args.SourceStageConnectionId = GetConnectionID(Connections, value); }
        }

        [Category("Source"), Description(""), TaskProperty]
        public string SourcePath
        {
            get { return _args.SourcePath; }
            set { _args.SourcePath = value; }
        }

        [Category("Source"), Description(""), TaskProperty]
        public bool IncludeFilesFromSubFolders
        {
            get { return _args.IncludeFilesFromSubFolders; }
            set { _args.IncludeFilesFromSubFolders = value; }
        }

        [Category("Source"), Description(""), TaskProperty]
        public string SourceStagePath
        {
            get { return _args.SourceStagePath; }
            set { _args.SourceStagePath = value; }
        }
        /// <summary>
        /// Keeps two copies of the query: SourceQueryOriginal as entered and SourceQuery as the
        /// working value.
        /// </summary>
        [Category("Source"), Description(""), TaskProperty]
        public string SourceQuery
        {
            get
            {
                // Prefers the original text whenever it is non-empty. If other code changes only
                // _args.SourceQuery after a set, the getter still returns the text that was set.
                // It falls back to SourceQuery only when the original is null or empty.
                if (!string.IsNullOrEmpty(_args.SourceQueryOriginal))
                    return _args.SourceQueryOriginal;
                return _args.SourceQuery;
            }
            // Writes both fields so they start out equal. For example, setting "select * from t"
            // makes both fields "select * from t".
            set { _args.SourceQueryOriginal = value; _args.SourceQuery = value; }
        }

        /// <summary>
        /// The archive method and folder properties go through nested settings objects in the args.
        /// The source, source stage and target stage pairs each read and write one shared settings
        /// object.
        /// </summary>
        [Category("Source"), Description(""), TaskProperty]
        public ArchiveMethod SourceArchiveMethod
        {
            get { return _args.SourceArchiveSettings.Method; }
            set { _args.SourceArchiveSettings.Method = value; }
        }
        [Category("Source"), Description(""), TaskProperty]
        public ArchiveMethod SourceStageArchiveMethod
        {
            get { return _args.SourceStageArchiveSettings.Method; }
            set { _args.SourceStageArchiveSettings.Method = value; }
        }
        [Category("Source"), Description(""), TaskProperty]
        public string SourceArchiveFolder
        {
            get { return _args.SourceArchiveSettings.FolderPath; }
            set { _args.SourceArchiveSettings.FolderPath = value; }
        }
        [Category("Source"), Description(""), TaskProperty]
        public string SourceStageArchiveFolder
        {
            get { return _args.SourceStageArchiveSettings.FolderPath; }
            set { _args.SourceStageArchiveSettings.FolderPath = value; }
        }


        [Category("Source"), Description(""), TaskProperty]
        public bool EscapeSystemChars
        {
            get { return _args.EscapeSystemChars; }
            set { _args.EscapeSystemChars = value; }
        }

        [Category("Target"), Description(""), TaskProperty]
        public ArchiveMethod TargetStageArchiveMethod
        {
            get { return _args.TargetStageArchiveSettings.Method; }
            set { _args.TargetStageArchiveSettings.Method = value; }
        }
        [Category("Target"), Description(""), TaskProperty]
        public string TargetStageArchiveFolder
        {
            get { return _args.TargetStageArchiveSettings.FolderPath; }
            set { _args.TargetStageArchiveSettings.FolderPath = value; }
        }

        /// <summary>
        /// Same id-to-name round trip as SourceConnection, using the target connection identifier.
        /// </summary>
        [Category("Target"), Description(""), TaskProperty]
        public string TargetConnection
        {
            get { return GetConnectionName(Connections, _args.TargetConnectionId); }
            set { _args.TargetConnectionId = GetConnectionID(Connections, value); }
        }
        [Category("Target"), Description(""), TaskProperty]
        public string TargetStageConnection
        {
            get { return GetConnectionName(Connections, _args.TargetStageConnectionId); }
            set { _args.TargetStageConnectionId = GetConnectionID(Connections, value); }
        }
        [Category("Target"), Description(""), TaskProperty]
        public bool CreateMissingTable
        {
            get { return _args.CreateMissingTable; }
             set { _args.CreateMissingTable = value; }
        }

        [Category("Target"), Description(""), TaskProperty]
        public string TargetPath
        {
            get { return _args.TargetPath; }
            set { _args.TargetPath = value; }
        }
        [Category("Target"), Description(""), TaskProperty]
        public string TargetStagePath
        {
            get { return _args.TargetStagePath; }
            set { _args.TargetStagePath = value; }
        }
        [Category("Target"), Description(""), TaskProperty]
        public string TargetTable
        {
            get { return _args.TargetTable; }
            set { _args.TargetTable = value; }
        }

        /// <summary>
        /// Defaults to 1000000 through SetDefaults; stored as a long in the args.
        /// </summary>
        [Category("Settings"), Description(""), TaskProperty]
        public long MaxRowsPerFile
        {
            get { return _args.MaxRowsPerFile; }
            set { _args.MaxRowsPerFile = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public long MaxRowsAllFiles
        {
            get { return _args.MaxRowsAllFiles; }
            set { _args.MaxRowsAllFiles = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public bool FirstRowHasColumnNames
        {
            get { return _args.FirstRowHasColumnNames; }
            set { _args.FirstRowHasColumnNames = value; }
        }
        [Category("Target"), Description(""), TaskProperty]
        public bool TruncateTargetBeforeLoad
        {
            get { return _args.TruncateTargetBeforeLoad; }
            set { _args.TruncateTargetBeforeLoad = value; }
        }
        [Category("Target"), Description(""), TaskProperty]
        public bool DoNotUseTransactionForTruncate
        {
            get { return _args.DoNotUseTransactionForTruncate; }
            set { _args.DoNotUseTransactionForTruncate = value; }
        }
        [Category("Settings"), Description(""), TaskProperty]
        public bool SplitFiles
        {
            get { return _args.SplitFiles; }
            set { _args.SplitFiles = value; }
        }
        [Category("Settings"), Description(""), TaskProperty]
        public string NullStringAs
        {
            get { return _args.NullStringAs; }
            set { _args.NullStringAs = value; }
        }
        [Category("Settings"), Description(""), TaskProperty]
        public bool TreatEmptyStringAsNull
        {
            get { return _args.TreatEmptyStringAsNull; }
            set { _args.TreatEmptyStringAsNull = value; }
        }
        [Category("Settings"), Description(""), TaskProperty]
        public string TargetColumns
        {
            get { return _args.TargetColumns; }
            set { _args.TargetColumns = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public bool DoNotDeleteStageFilesOnCopyFailure
        {
            get { return _args.DoNotDeleteStageFilesOnCopyFailure; }
            set { _args.DoNotDeleteStageFilesOnCopyFailure = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public bool TreatBlankStringAsNull
        {
            get { return _args.TreatBlankStringAsNull; }
            set { _args.TreatBlankStringAsNull = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public bool UseCustomCredentials
        {
            get { return _args.UseCustomCreds; }
            set { _args.UseCustomCreds = value; }
        }
        [Category("Settings"), Description(""), TaskProperty]
        public string CustomCredentials
        {
            get { return _args.CustomCredentials; }
            set { _args.CustomCredentials = value; }
        }
        [Category("Settings"), Description(""), TaskProperty]
        public string DelimiterForColumn
        {
            get { return _args.DelimiterForColumn; }
            set { _args.DelimiterForColumn = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public bool QuotesAroundValue
        {
            get { return _args.QuotesAroundValue; }
            set { _args.QuotesAroundValue = value; }
        }


        [Category("Settings"), Description(""), TaskProperty]
        public string DateFormat
        {
            get { return _args.DateFormat; }
            set { _args.DateFormat = value; }
        }
        /// <summary>
        /// Defaults to "en-us" through SetDefaults; any value set later replaces it.
        /// </summary>
        [Category("Settings"), Description(""), TaskProperty]
        public string Culture
        {
            get { return _args.Culture; }
            set { _args.Culture = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public bool AllowInvalidCharacters
        {
            get { return _args.AllowInvalidCharacters; }
            set { _args.AllowInvalidCharacters = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public string ReplaceInvalidCharacterWith
        {
            get { return _args.ReplaceInvalidCharacterWith; }
            set { _args.ReplaceInvalidCharacterWith = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public int MaxAllowedErrorsBeforeFail
        {
            get { return _args.MaxAllowedErrorsBeforeFail; }
            set { _args.MaxAllowedErrorsBeforeFail = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public bool TestLoad
        {
            get { return _args.TestLoad; }
            set { _args.TestLoad = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public int NumberOfInitialRowsToSkip
        {
            get { return _args.NumberOfInitialRowsToSkip; }
            set { _args.NumberOfInitialRowsToSkip = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public bool IgnoreInvalidDateFormat
        {
            get { return _args.IgnoreInvalidDateFormat; }
            set { _args.IgnoreInvalidDateFormat = value; }
        }
        [Category("Settings"), Description(""), TaskProperty]
        public bool TruncateStringToFitTarget
        {
            get { return _args.TruncateStringToFitTarget; }
            set{ _args.TruncateStringToFitTarget = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public bool RoundDecimalRatherThanTruncate
        {
            get { return _args.RoundDecimalRatherThanTruncate; }
            set { _args.RoundDecimalRatherThanTruncate = value; }
        }
        [Category("Settings"), Description(""), TaskProperty]
        public bool EnableIdentityColumnInsert
        {
            get { return _args.EnableIdentityColumnInsert; }
            set { _args.EnableIdentityColumnInsert = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public bool IgnoreBlankLines
        {
            get { return _args.IgnoreBlankLines; }
            set { _args.IgnoreBlankLines = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public bool TrimTrailingBlank
        {
            get { return _args.TrimTrailingBlank; }
            set { _args.TrimTrailingBlank = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public bool AlwaysCompressFilesBeforeTransfer
        {
            get { return _args.AlwaysCompressFilesBeforeTransfer; }
            set { _args.AlwaysCompressFilesBeforeTransfer = value; }
        }
        [Category("Settings"), Description(""), TaskProperty]
        public bool UpdateStatisticsAfterLoad
        {
            get { return _args.UpdateStatisticsAfterLoad; }
            set { _args.UpdateStatisticsAfterLoad = value; }
        }

        [Category("Settings"), Description(""), TaskProperty]
        public bool AllowMissingTrailingColumns
        {
            get { return _args.AllowMissingTrailingColumns; }
            set { _args.AllowMissingTrailingColumns = value; }
        }
        #endregion

        /// <summary>
        /// Validation stops at the first failure. A non-success result from the base is returned as
        /// it is. Then each non-empty audit variable name is checked in turn, and the first one
        /// that fails ValidateVariable returns Failure without checking the rest. For example, if
        /// only AuditVariableTotalErrors is set and its check fails, the result is Failure.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult var = base.Validate(connections, varDispenser, events, log);

            // Returns the base result itself, so a base result other than Success or Failure
            // reaches the caller unchanged.
            if (var != DTSExecResult.Success)
                return var;


            // An empty or null name means that audit value is not captured, so it is not
            // validated.
            if (!string.IsNullOrEmpty(AuditVariableCopyId))
            {
                if (!ValidateVariable(AuditVariableCopyId, "General.String")) return DTSExecResult.Failure;
            }

            if (!string.IsNullOrEmpty(AuditVariableErrorMessage))
            {
                if (!ValidateVariable(AuditVariableErrorMessage, "General.String")) return DTSExecResult.Failure;
            }


            if (!string.IsNullOrEmpty(AuditVariableRawSummary))
            {
                if (!ValidateVariable(AuditVariableRawSummary, "General.String")) return DTSExecResult.Failure;
            }

            // The error and file counters are checked against the Int32 label, while total rows
            // below uses the Int64 label.
            if (!string.IsNullOrEmpty(AuditVariableTotalErrors))
            {
                if (!ValidateVariable(AuditVariableTotalErrors, "General.Int32")) return DTSExecResult.Failure;
            }

            if (!string.IsNullOrEmpty(AuditVariableTotalFilesLoaded))
            {
                if (!ValidateVariable(AuditVariableTotalFilesLoaded, "General.Int32")) return DTSExecResult.Failure;
            }

            if (!string.IsNullOrEmpty(AuditVariableTotalRowsLoaded))
            {
                if (!ValidateVariable(AuditVariableTotalRowsLoaded, "General.Int64")) return DTSExecResult.Failure;
            }


            // Reached only when the base validation succeeded and every non-empty audit variable
            // name passed its type check.
            return DTSExecResult.Success;
        }
    }
}
