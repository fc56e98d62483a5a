/*
 * Presents the settings of a data transfer as SSIS task properties, and each settings property
 * reads or writes one shared transfer-arguments object instead of keeping its own state.
 * SetDefaults seeds that object with a row limit, a culture and this task's variable read and
 * write callbacks. Connection properties convert between connection names and the IDs stored in
 * the args. Archive properties flatten nested archive-settings objects into top-level properties.
 * Validate runs the base checks first, then checks only the audit variables that have been named,
 * and stops at the first failure.
 */
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using TelriTor.AWS.Redshift;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task
{
    /// <summary>
    /// Holds no configuration of its own apart from _task, so anything that reads Args sees exactly
    /// the values edited through these properties.
    /// </summary>
    public class DataTransferTaskBase : DtsBaseTask
    {
        /// <summary>
        /// Created once with the task and never replaced because the field is readonly, so the
        /// reference handed out by Args and the callbacks wired in SetDefaults stay attached to one
        /// object for the task's whole life.
        /// </summary>
        private readonly RedshiftTransferArgs _task = new RedshiftTransferArgs();
        /// <summary>
        /// Passes both names straight to DtsBaseTask; the empty body leaves all default values to
        /// the SetDefaults override.
        /// </summary>
        public DataTransferTaskBase(string task, string className) : base(task, className)
        {

        }

        /// <summary>
        /// Returns the live args object rather than a copy, so a change made through Args shows up
        /// in the matching task property and the other way round.
        /// </summary>
        public RedshiftTransferArgs Args => _task;
        protected override void SetDefaults()
        {
            // The base defaults are applied first, so any of the same settings that the base
            // assigns are overwritten by the values below.
            base.SetDefaults();
            // Goes through the property setter, so the 1,000,000 row limit is stored in
            // _task.MaxRowsPerFile; MaxRowsAllFiles gets no default here.
            MaxRowsPerFile = 1000000;
            // Gives the args object this task's ReadVariable and WriteVariable methods as
            // delegates, so code that holds only the args can still reach variables through this
            // task instance.
            _task.ReadVariableFunction = ReadVariable;
            _task.WriteVariableFunction = WriteVariable;
            // Written to the args field directly; the Culture property reads that same field, so
            // it reports en until a user changes it.
            _task.Culture = "en";
        }
        
        /// <summary>
        /// Each audit property stores a variable name, not a value, in the matching args field;
        /// Validate skips the empty ones and checks only the names that are filled in.
        /// </summary>
        [TaskProperty]
        [Description("Variable which holds Unique ID assigned to files generated for data load. All files tagged with this ID belongs to same data load.")]
        [Category("Auditing")]
        public string AuditVariableCopyId
        {
            get { return _task.AuditVariableCopyId; }
            set { _task.AuditVariableCopyId = value; }
        }

        [Category("Auditing")]
        [TaskProperty]
        [Description("Variable which holds error message if data load failed. If no error occurred then its blank.")]
        public string AuditVariableErrorMessage
        {
            get { return _task.AuditVariableErrorMessage; }
            set { _task.AuditVariableErrorMessage = value; }
        }

        [Category("Auditing")]
        [TaskProperty]
        [Description("Variable which holds raw summary for data load. Many information not saved in separate Audit variables can be extracted from here.")]
        public string AuditVariableRawSummary
        {
            get { return _task.AuditVariableRawSummary; }
            set { _task.AuditVariableRawSummary = value; }
        }

        [Category("Auditing")]
        [TaskProperty]
        [Description("Variable which holds total errors for data load.")]
        public string AuditVariableTotalErrors
        {
            get { return _task.AuditVariableTotalErrors; }
            set { _task.AuditVariableTotalErrors = value; }
        }

        

        [Category("Auditing")]
        [TaskProperty]
        [Description("Variable which holds total files loaded for data load.")]
        public string AuditVariableTotalFilesLoaded
        {
            get { return _task.AuditVariableTotalFilesLoaded; }
            set { _task.AuditVariableTotalFilesLoaded = value; }
        }

        

        [Category("Auditing")]
        [TaskProperty]
        [Description("Variable which holds total rows loaded for data load.")]
        public string AuditVariableTotalRowsLoaded
        {
            get { return _task.AuditVariableTotalRowsLoaded; }
            set { _task.AuditVariableTotalRowsLoaded = value; }
        }

       


        [Category("Settings")]
        [TaskProperty]
        [Description("When this setting is true then Source data must have one or more records otherwise task will fail with error.")]
        public bool ThrowErrorIfSourceDataMissing
        {
            get { return _task.ThrowErrorIfSourceDataMissing; }
            set { _task.ThrowErrorIfSourceDataMissing = value; }
        }

        /// <summary>
        /// Like most properties below, a plain pass-through to the same-named field of _task with
        /// no checks or conversion.
        /// </summary>
        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public RedshiftDataTransferAction Action
        {
            get { return _task.Action; }
            set { _task.Action = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public string LoadOptions
        {
            get { return _task.LoadOptions; }
            set { _task.LoadOptions = value; }
        }

        /// <summary>
        /// The thread count is stored as given; nothing here rejects zero, negative or very large
        /// values.
        /// </summary>
        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public int MaxParallelThreads
        {
            get { return _task.MaxParallelThreads; }
            set { _task.MaxParallelThreads = value; }
        }

        /// <summary>
        /// Stored separately from AlwaysCompressFilesBeforeTransfer; this class only keeps both
        /// flags and does not combine them.
        /// </summary>
        [Category("Source")]
        [TaskProperty]
        [Description("When this option is checked then system will not compress files before upload even though you checked AlwaysCompressFiles option")]
        public bool IsSourceFilesCompressed
        {
            get { return _task.IsSourceFilesCompressed; }
            set { _task.IsSourceFilesCompressed = value; }
        }

        [Category("Source")]
        [TaskProperty]
        [Description("")]
        public string SourceConnection
        {
            // The args keep only a connection ID; the getter turns it back into a name through
            // Connections and GetConnectionName on every read.
            get { return GetConnectionName(Connections, _task.SourceConnectionId); }
            // The setter stores the ID that GetConnectionID returns for the given name, so the
            // name text itself is not kept anywhere in this class.
            set { _task.SourceConnectionId = GetConnectionID(Connections, value); }
        }

        [Category("Source")]
        [TaskProperty]
        [Description("")]
        public string SourceStageConnection
        {
            // Same ID-to-name conversion as SourceConnection, but backed by the separate
            // SourceStageConnectionId field.
            get { return GetConnectionName(Connections, _task.SourceStageConnectionId); }
            set { _task.SourceStageConnectionId = GetConnectionID(Connections, value); }
        }

        /// <summary>
        /// Path strings are stored as given with no existence or format check.
        /// </summary>
        [Category("Source")]
        [TaskProperty]
        [Description("")]
        public string SourcePath
        {
            get { return _task.SourcePath; }
            set { _task.SourcePath = value; }
        }
        [Category("Source")]
        [TaskProperty]
        [Description("")]
        public bool IncludeFilesFromSubFolders
        {
            get { return _task.IncludeFilesFromSubFolders; }
            set { _task.IncludeFilesFromSubFolders = value; }
        }
        [Category("Source")]
        [TaskProperty]
        [Description("")]
        public string SourceStagePath
        {
            get { return _task.SourceStagePath; }
            set { _task.SourceStagePath = value; }
        }

        [Category("Source")]
        [TaskProperty]
        [Description("")]
        public string SourceQuery
        {
            get
            {
                // Prefers SourceQueryOriginal, so code that later rewrites SourceQuery alone does
                // not change what the property shows; for example, after setting A and then
                // replacing SourceQuery with B, this getter still returns A.
                if (string.IsNullOrEmpty(_task.SourceQueryOriginal))
                    return _task.SourceQuery;
                return _task.SourceQueryOriginal;
            }
            set
            {
                // Both fields receive the same text; keeping a separate original copy is what lets
                // the getter keep returning the user's text after SourceQuery changes.
                _task.SourceQueryOriginal = value;
                _task.SourceQuery = value;
            }
        }

        [Category("Source")]
        [TaskProperty]
        [Description("")]
        public ArchiveMethod SourceArchiveMethod
        {
            // Reads and writes the Method of the nested SourceArchiveSettings object, which
            // therefore must exist before this property is touched.
            get { return _task.SourceArchiveSettings.Method; }
            set { _task.SourceArchiveSettings.Method = value; }
        }

        [Category("Source")]
        [TaskProperty]
        [Description("")]
        public ArchiveMethod SourceStageArchiveMethod
        {
            // The stage archive settings are a separate object from the source archive settings,
            // so method and folder are configured independently for each.
            get { return _task.SourceStageArchiveSettings.Method; }
            set { _task.SourceStageArchiveSettings.Method = value; }
        }

        [Category("Source")]
        [TaskProperty]
        [Description("")]
        public string SourceArchiveFolder
        {
            // Shares the nested SourceArchiveSettings object with SourceArchiveMethod, so the two
            // properties together describe one archive setting.
            get { return _task.SourceArchiveSettings.FolderPath; }
            set { _task.SourceArchiveSettings.FolderPath = value; }
        }

        [Category("Source")]
        [TaskProperty]
        [Description("")]
        public string SourceStageArchiveFolder
        {
            get { return _task.SourceStageArchiveSettings.FolderPath; }
            set { _task.SourceStageArchiveSettings.FolderPath = value; }
        }
        [Category("Source")]
        [TaskProperty]
        [Description("")]
        public bool EscapeSystemChars
        {
            get { return _task.EscapeSystemChars; }
            set { _task.EscapeSystemChars = value; }
        }



        [Category("Target")]
        [TaskProperty]
        [Description("")]
        public ArchiveMethod TargetStageArchiveMethod
        {
            // Flattens the nested TargetStageArchiveSettings in the same way the source properties
            // flatten theirs.
            get { return _task.TargetStageArchiveSettings.Method; }
            set { _task.TargetStageArchiveSettings.Method = value; }
        }

        [Category("Target")]
        [TaskProperty]
        [Description("")]
        public string TargetStageArchiveFolder
        {
            get { return _task.TargetStageArchiveSettings.FolderPath; }
            set { _task.TargetStageArchiveSettings.FolderPath = value; }
        }

        [Category("Target")]
        [TaskProperty]
        [Description("")]
        public string TargetConnection
        {
            // Target connections use the same name-to-ID conversion as the source ones, each with
            // its own ID field in the args.
            get { return GetConnectionName(Connections, _task.TargetConnectionId); }
            set { _task.TargetConnectionId = GetConnectionID(Connections, value); }
        }


        [Category("Target")]
        [TaskProperty]
        [Description("")]
        public string TargetStageConnection
        {
            get { return GetConnectionName(Connections, _task.TargetStageConnectionId); }
            set { _task.TargetStageConnectionId = GetConnectionID(Connections, value); }
        }


        [Category("Target")]
        [TaskProperty]
        [Description("")]
        public bool CreateMissingTable
        {
            get { return _task.CreateMissingTable; }
            set { _task.CreateMissingTable = value; }
        }

        [Category("Target")]
        [TaskProperty]
        [Description("")]
        public string TargetPath
        {
            // Target path and table name are kept as plain text; no quoting or existence check
            // happens here.
            get { return _task.TargetPath; }
            set { _task.TargetPath = value; }
        }

        [Category("Target")]
        [TaskProperty]
        [Description("")]
        public string TargetStagePath
        {
            get { return _task.TargetStagePath; }
            set { _task.TargetStagePath = value; }
        }

        [Category("Target")]
        [TaskProperty]
        [Description("")]
        public string TargetTable
        {
            get { return _task.TargetTable; }
            set { _task.TargetTable = value; }
        }


        /// <summary>
        /// A long, so limits above int range are allowed; SetDefaults gives it 1,000,000.
        /// </summary>
        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public long MaxRowsPerFile
        {
            get { return _task.MaxRowsPerFile; }
            set { _task.MaxRowsPerFile = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public long MaxRowsAllFiles
        {
            get { return _task.MaxRowsAllFiles; }
            set { _task.MaxRowsAllFiles = value; }
        }
        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool FirstRowHasColumnNames
        {
            get { return _task.FirstRowHasColumnNames; }
            set { _task.FirstRowHasColumnNames = value; }
        }
        [Category("Target")]
        [TaskProperty]
        [Description("")]
        public bool TruncateTargetBeforeLoad
        {
            // Kept separate from DoNotUseTransactionForTruncate; this class stores both flags and
            // does not combine them.
            get { return _task.TruncateTargetBeforeLoad; }
            set { _task.TruncateTargetBeforeLoad = value; }
        }
        [Category("Target")]
        [TaskProperty]
        [Description("")]
        public bool DoNotUseTransactionForTruncate
        {
            get { return _task.DoNotUseTransactionForTruncate; }
            set { _task.DoNotUseTransactionForTruncate = value; }
        }




        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool SplitFiles
        {
            get { return _task.SplitFiles; }
            set { _task.SplitFiles = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public string NullStringAs
        {
            get { return _task.NullStringAs; }
            set { _task.NullStringAs = value; }
        }
        /// <summary>
        /// TreatEmptyStringAsNull and TreatBlankStringAsNull are two independent args fields;
        /// setting one never changes the other.
        /// </summary>
        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool TreatEmptyStringAsNull
        {
            get { return _task.TreatEmptyStringAsNull; }
            set { _task.TreatEmptyStringAsNull = value; }
        }



        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public string TargetColumns
        {
            // This class stores the column list as a single string and does not split it.
            get { return _task.TargetColumns; }
            set { _task.TargetColumns = value; }
        }

        
        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool DoNotDeleteStageFilesOnCopyFailure
        {
            get { return _task.DoNotDeleteStageFilesOnCopyFailure; }
            set { _task.DoNotDeleteStageFilesOnCopyFailure = value; }
        }
        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool TreatBlankStringAsNull
        {
            get { return _task.TreatBlankStringAsNull; }
            set { _task.TreatBlankStringAsNull = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool UseCustomCredentials
        {
            // Backed by the args field UseCustomCreds, whose name differs from the property's, so
            // renaming either side must change this mapping too.
            get { return _task.UseCustomCreds; }
            set { _task.UseCustomCreds = value; }
        }


        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public string CustomCredentials
        {
            get { return _task.CustomCredentials; }
            set { _task.CustomCredentials = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public string DelimiterForColumn
        {
            // A string, not a char, stored without a length check.
            get { return _task.DelimiterForColumn; }
            set { _task.DelimiterForColumn = value; }
        }
        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool QuotesAroundValue
        {
            get { return _task.QuotesAroundValue; }
            set { _task.QuotesAroundValue = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public string DateFormat
        {
            // Stored as text; this class does not check it against Culture.
            get { return _task.DateFormat; }
            set { _task.DateFormat = value; }
        }
        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public string Culture
        {
            get { return _task.Culture; }
            set { _task.Culture = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool AllowInvalidCharacters
        {
            get { return _task.AllowInvalidCharacters; }
            set { _task.AllowInvalidCharacters = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public string ReplaceInvalidCharacterWith
        {
            get { return _task.ReplaceInvalidCharacterWith; }
            set { _task.ReplaceInvalidCharacterWith = value; }
        }



       

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public int MaxAllowedErrorsBeforeFail
        {
            // Stored as given; zero or negative counts are not rejected here.
            get { return _task.MaxAllowedErrorsBeforeFail; }
            set { _task.MaxAllowedErrorsBeforeFail = value; }
        }
        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool TestLoad
        {
            get { return _task.TestLoad; }
            set { _task.TestLoad = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public int NumberOfInitialRowsToSkip
        {
            // Independent of FirstRowHasColumnNames; both values are saved as set, and this class
            // does not adjust one for the other.
            get { return _task.NumberOfInitialRowsToSkip; }
            set { _task.NumberOfInitialRowsToSkip = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool IgnoreInvalidDateFormat
        {
            get { return _task.IgnoreInvalidDateFormat; }
            set { _task.IgnoreInvalidDateFormat = value; }
        }
        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool TruncateStringToFitTarget
        {
            get { return _task.TruncateStringToFitTarget; }
            set { _task.TruncateStringToFitTarget = value; }
        }
        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool RoundDecimalRatherThanTruncate
        {
            get { return _task.RoundDecimalRatherThanTruncate; }
            set { _task.RoundDecimalRatherThanTruncate = value; }
        }


        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool EnableIdentityColumnInsert
        {
            get { return _task.EnableIdentityColumnInsert; }
            set { _task.EnableIdentityColumnInsert = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool IgnoreBlankLines
        {
            get { return _task.IgnoreBlankLines; }
            set { _task.IgnoreBlankLines = value; }
        }
        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool TrimTrailingBlank
        {
            get { return _task.TrimTrailingBlank; }
            set { _task.TrimTrailingBlank = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool AlwaysCompressFilesBeforeTransfer
        {
            // Pairs with IsSourceFilesCompressed, whose description says it overrides this flag;
            // that override is not applied in this class, which only stores the value.
            get { return _task.AlwaysCompressFilesBeforeTransfer; }
            set { _task.AlwaysCompressFilesBeforeTransfer = value; }
        }


        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool UpdateStatisticsAfterLoad
        {
            get { return _task.UpdateStatisticsAfterLoad; }
            set { _task.UpdateStatisticsAfterLoad = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("")]
        public bool AllowMissingTrailingColumns
        {
            get { return _task.AllowMissingTrailingColumns; }
            set { _task.AllowMissingTrailingColumns = value; }
        }

        

        /// <summary>
        /// Overrides the SSIS validation hook; returns the base's non-success result, Failure from
        /// the first invalid audit variable, or Success.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            // Base validation runs first; any result other than Success is returned unchanged, so
            // audit variables are never checked for an already failing task.
            DTSExecResult validationResult = base.Validate(connections, varDispenser, events, log);

            if (validationResult != DTSExecResult.Success)
                return validationResult;

            // A null or empty name means that audit output is unused and is skipped; a filled-in
            // name is passed to ValidateVariable with a label naming the setting, and false fails
            // validation.
            if (!string.IsNullOrEmpty(AuditVariableCopyId))
                if (!ValidateVariable(AuditVariableCopyId, "AuditVariableCopyID"))
                    return DTSExecResult.Failure;

            // The checks run in this fixed order and return at the first failure, so with both a
            // bad error-message name and a bad rows-loaded name, only the error-message check
            // fails and the rows-loaded one is never reached.
            if (!string.IsNullOrEmpty(AuditVariableErrorMessage))
                if (!ValidateVariable(AuditVariableErrorMessage, "AuditVariableErrorMessage"))
                    return DTSExecResult.Failure;

            if (!string.IsNullOrEmpty(AuditVariableRawSummary))
                if (!ValidateVariable(AuditVariableRawSummary, "AuditVariableRawSummary"))
                    return DTSExecResult.Failure;

            if (!string.IsNullOrEmpty(AuditVariableTotalErrors))
                if (!ValidateVariable(AuditVariableTotalErrors, "AuditVariableTotalErrors"))
                    return DTSExecResult.Failure;

            if (!string.IsNullOrEmpty(AuditVariableTotalFilesLoaded))
                if (!ValidateVariable(AuditVariableTotalFilesLoaded, "AuditVariableTotalFilesLoaded"))
                    return DTSExecResult.Failure;

            if (!string.IsNullOrEmpty(AuditVariableTotalRowsLoaded))
                if (!ValidateVariable(AuditVariableTotalRowsLoaded, "AuditVariableTotalRowsLoaded"))
                    return DTSExecResult.Failure;

            // Reached only when base validation succeeded and every named audit variable passed
            // ValidateVariable.
            return DTSExecResult.Success;
        }

    }
}
