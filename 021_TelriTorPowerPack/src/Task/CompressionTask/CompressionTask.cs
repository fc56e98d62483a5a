/*
 * Runs an SSIS control-flow task that compresses files into archives or extracts them, driven by
 * properties set at design time. Archive settings are stored directly in one shared
 * CompressionOptions object. Each path setting instead keeps an access mode plus a literal value,
 * a variable name or a connection. At run time Execute calls PreExecute, then RunAction resolves
 * and trims both paths and picks a compress or extract routine from Action. That routine builds
 * source and target FileSpecs through GetFileSpecs and hands them, with the options, to
 * CompressionHelper. Validate checks both path selections and the format/action pairing before
 * execution.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.IO;
using TelriTor.IO.Compression;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.CompressionTask
{
    /// <summary>
    /// Registers the class with the SSIS runtime as a task, naming its designer UI type and icon
    /// resource, while the Guid attribute gives it a fixed COM identity.
    /// </summary>
    [DtsTask(
    TaskContact = "Compression Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
    DisplayName = "ZS Compression Task",
    UITypeName = "TelriTor.PowerPack.Task.CompressionTask.CompressionTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
    TaskType = "DTS150",
    IconResource = "TelriTor.PowerPack.Resources.Task.CompressionTask.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("1AEBDB2E-FB28-4F4D-B370-5A18DECA78EF")]
    public class CompressionTask : SourceWithFilterBase
    {
        bool AutoAdjustBufferSize = true;

        /// <summary>
        /// Passes base an ID and a name, both derived from this type's assembly-qualified name,
        /// then applies defaults.
        /// </summary>
        public CompressionTask()
            : base(SsisHelper.GetTaskIDFromUITypeName(typeof(CompressionTask).AssemblyQualifiedName), SsisHelper.GetTaskNameFromUITypeName(typeof(CompressionTask).AssemblyQualifiedName))
		{
            SetDefaults();
        }

		#region Public Properties 

		/// <summary>
		/// RunAction dispatches on this value, and Validate checks it against the Tar archive
		/// format.
		/// </summary>
		CompressionAction _action;

        [Description("Specifies what action you want to perform")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public CompressionAction Action { get { return _action; } set { _action = value; } }

        /// <summary>
        /// Selects which of SourcePathValue, SourcePathVariable or SourcePathConnection supplies
        /// the source path at run time; the target uses the same three-way pattern.
        /// </summary>
        ValueAccessMode _sourcePathAccessMode;
        [Description("Path access mode for file/folder")]
        [CategoryAttribute("Source")]
        [TaskPropertyAttribute()]
        public ValueAccessMode SourcePathAccessMode { get { return _sourcePathAccessMode; } set { _sourcePathAccessMode = value; } }

        String _sourcePathValue;
        [Description("Source path or pattern")]
        [CategoryAttribute("Source")]
        [TaskPropertyAttribute()]
        public String SourcePathValue { get { return _sourcePathValue; } set { _sourcePathValue = value; } }

        String _sourcePathConnection;
        [Description("Connection name which holds source path")]
        [CategoryAttribute("Source")]
        [TaskPropertyAttribute()]
        public String SourcePathConnection
        {
            // Stores a connection ID but exposes its name: the getter maps the stored ID back
            // through Connections, and the setter turns the given name into an ID.
            get { return base.GetConnectionName(Connections, _sourcePathConnection); }
            set { _sourcePathConnection = base.GetConnectionID(Connections, value); }
        }


        String _sourcePathVariable;
        [Description("Variable name which holds source path/pattern")]
        [CategoryAttribute("Source")]
        [TaskPropertyAttribute()]
        public String SourcePathVariable { get { return _sourcePathVariable; } set { _sourcePathVariable = value; } }


        /// <summary>
        /// Feeds the recursive flag of the source FileSpecs; CompressIndividualWithFolders scans
        /// recursively even when this is false.
        /// </summary>
        bool _recursive;
        [Description("Specifies how to handle scanning of items")]
        [CategoryAttribute("Source")]
        [TaskPropertyAttribute()]
        public bool Recursive { get { return _recursive; } set { _recursive = value; } }


        ValueAccessMode _targetPathAccessMode;

        [Description("Path access mode for file/folder")]
        [CategoryAttribute("Target")]
        [TaskPropertyAttribute()]
        public ValueAccessMode TargetPathAccessMode { get { return _targetPathAccessMode; } set { _targetPathAccessMode = value; } }

        String _targetPathValue;
        [Description("Specifies target path")]
        [CategoryAttribute("Target")]
        [TaskPropertyAttribute()]
        public String TargetPathValue { get { return _targetPathValue; } set { _targetPathValue = value; } }

        String _targetPathConnection;
        [Description("Specifies target path")]
        [CategoryAttribute("Target")]
        [TaskPropertyAttribute()]
        public String TargetPathConnection { get { return base.GetConnectionName(Connections, _targetPathConnection); } set { _targetPathConnection = base.GetConnectionID(Connections, value); } }

        String _targetPathVariable;
        [Description("Specifies target path")]
        [CategoryAttribute("Target")]
        [TaskPropertyAttribute()]
        public String TargetPathVariable { get { return _targetPathVariable; } set { _targetPathVariable = value; } }



        /// <summary>
        /// One options instance lives for the task's lifetime: the public properties below read and
        /// write it directly, and Compr and UnCompr set ProcessIndividual and
        /// CreateDirectoryEntries on it just before each call into CompressionHelper.
        /// </summary>
        CompressionOptions _options = new CompressionOptions();

        [Description("Specifies how to handle overwrite action")]
        [CategoryAttribute("Target")]
        [TaskPropertyAttribute()]
        public FileOverwriteAction OverwriteAction { get { return _options.OverwriteAction; } set { _options.OverwriteAction = value; } }

        [Description("Compression file format")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public CompressionFormat ArchiveFormat{ get { return _options.ArchiveFormat; } set { _options.ArchiveFormat = value; } }


        [Description("Specify this option if you want to create target folder automatically if its missing")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public bool CreateMissingTargetFolder { get { return _options.CreateMissingTargetFolder; } set { _options.CreateMissingTargetFolder = value; } }

        [Description("Specifies the encryption algorithm used to encrypt data.")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public CompressionEncryptionAlgorithm EncryptionAlgorithm { get { return _options.EncryptionAlgorithm; } set { _options.EncryptionAlgorithm = value; } }

        [Description("Gets or sets the compression level to be used by Add(String) and AddFile(String) methods. Pick right option to balance speed vs size. For example FastCompression can reduce time to compress but wont give you good compression ration. On the other end BestCompression will give you high compression ration but will take longer to compress. Choose right setting based on your need.")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public CompressionLevel CompressionLevel { get { return _options.CompressionLevel; } set { _options.CompressionLevel = value; } }

        [Description("Gets or sets the compression header verification mode. Change this to None (Do not verify) if you have malformed Zip file and you like to continue operation without failing.")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public CompressionHeaderVerificationMode LocalHeaderVerificationMode { get { return _options.LocalHeaderVerificationMode; } set { _options.LocalHeaderVerificationMode = value; } }

        [Description("Compression method to be used")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public CompressionMethod CompressionMethod { get { return _options.CompressionMethod; } set { _options.CompressionMethod = value; } }

        [Description("Comment for the whole ZIP archive")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public String Comment { get { return _options.Comment; } set { _options.Comment = value; } }

        /// <summary>
        /// PasswordPropertyText masks the value in property grids, while GetPassword below returns
        /// the same stored value unmasked.
        /// </summary>
        [Description("Specifies the encryption algorithm used to encrypt data.")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        [PasswordPropertyText(true)]
        public string Password { get { return _options.Password; } set { _options.Password = value; } }
        public string GetPassword() { return _options.Password; }

        /// <summary>
        /// Maps to CompressorCount on the options and is also copied into every FileSpecs as
        /// MaxThreads, so one setting drives both.
        /// </summary>
        [Description("Sets the number of parallel compressors to use when compressing data. Multiple compressors take advantage of modern multi-core CPUs and substantially enhance compression speed.")]
        [CategoryAttribute("Settings")]
        [TaskPropertyAttribute()]
        public int ParallelThreads { get { return _options.CompressorCount; } set { _options.CompressorCount = value; } }

        /// <summary>
        /// Because this override is sealed, the virtual call from the constructor always lands
        /// here; base defaults apply first, then Compress and automatic target-folder creation
        /// replace them.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            Action = CompressionAction.Compress;
            CreateMissingTargetFolder = true;
        }

		#endregion


		/// <summary>
		/// After base initialization, adds this task's log entry, keyed by the ID taken from its
		/// assembly-qualified name.
		/// </summary>
		public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
		{
			base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);

            logEntryInfos.Add(SsisHelper.GetTaskIDFromUITypeName(typeof(CompressionTask).AssemblyQualifiedName), "ZS Compression Task", DTSLogEntryFrequency.Occasional);
		}

		public override DTSExecResult Validate(
			Connections connections,
			VariableDispenser varDispenser,
			IDTSComponentEvents events,
			IDTSLogging log)
		{
			// A failed base result sets the error flag; the error flag decides the normal
			// return.
			var result = base.Validate(connections, varDispenser, events, log);
			AutoAdjustBufferSize = true;

            
            bool error = false;
            if (result == DTSExecResult.Failure)
                error = true;

			try
			{
                int step = 1;

                bool chk_source = true;
                bool chk_target = true;

                // Actions whose numeric value exceeds 1000 count as having a result mode; the flag
                // only flows into ValidateCommonThings.
                bool hasResultMode = HasActionResultMode((int)this.Action);


                // ValidateCommonThings returns Success for any input, so this check never sets
                // error on its own.
                if (this.ValidateCommonThings(connections, varDispenser, events, log, hasResultMode) == DTSExecResult.Failure)
                    { error = true; }


                #region Check1 : Validate GUI Selections

                if (step >= 1)//Step1
                {
                    // Both paths are required (no empty value); a folder path is not separately
                    // enforced here.
                    if (this.ValidatePathSelection(connections, varDispenser, events, log, "Source", SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection, allowEmptyValue: false) == DTSExecResult.Failure)
                        { error = true; }
                    
                }

                // Both flags are true here, so the target path is checked with the same no-empty
                // rule as the source.
                if (chk_source && chk_target)
                {
                    if (this.ValidatePathSelection(connections, varDispenser, events, log, "Target", TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, allowEmptyValue: false) == DTSExecResult.Failure)
                        { error = true; }


                }

                // The Tar format combined with the Compress action fails validation with an error.
                if (ArchiveFormat == CompressionFormat.Tar)
                {
                    if (this.Action == CompressionAction.Compress)
                    {
                        FireError("Extract All is currently not supported for action " + CompressionAction.CompressIndividual.ToString());
                        error = true;
                    }
                }

                #endregion

                // Every check runs before this point, so all problems are reported in one pass
                // instead of stopping at the first.
                if (error)
                    return DTSExecResult.Failure;
                else
                    return DTSExecResult.Success;
            }
			catch (Exception ex)
			{
                // Any exception thrown during the checks is reported and becomes Failure,
                // replacing the base result.
                FireError(ex);
                result = DTSExecResult.Failure;
			}
			

            return result;
		}


        /// <summary>
        /// Ignores all its arguments and returns Success.
        /// </summary>
        public DTSExecResult ValidateCommonThings(Connections connections,
            VariableDispenser varDispenser,
            IDTSComponentEvents events,
            IDTSLogging log, bool hasResultMode)
        {
            return DTSExecResult.Success;
        }

        /// <summary>
        /// Example: ordinal 1001 gives true, 1000 gives false.
        /// </summary>
        bool HasActionResultMode(int actionOrdinal)
        {
          return actionOrdinal > 1000;
        }


        /// <summary>
        /// Base execution and the license check run before the try, outside its error handling;
        /// inside it PreExecute prepares state before RunAction does the work.
        /// </summary>
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, Object transaction)
		{
			base.Execute(connections, varDispenser, events, log, transaction);
            CheckLicenseDts(true);

			AutoAdjustBufferSize = true;

			try
			{
                PreExecute(connections, varDispenser, events, log);

                RunAction();

                return DTSExecResult.Success;
			}
			catch (Exception ex)
			{
                // Only the exception message is reported, together with a fixed numeric error
                // code.
                FireErrorWithArgs(-1073548540, ex.Message);

                return DTSExecResult.Failure;
			}
            finally
            {
                // Runs after both success and failure inside the try.
                Release();
            }
        }

        /// <summary>
        /// Resolves both paths from their access modes, expands placeholders and trims them, then
        /// maps Action to a routine; an unrecognized action throws, and Execute reports that as
        /// Failure.
        /// </summary>
        void RunAction()
        {
            string _sourcePath = (string)SsisHelper.GetValueForSelectedAccessMode(SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection, null, Connections, VariableDispenser, false);
            string _targetPath = (string)SsisHelper.GetValueForSelectedAccessMode(TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, null, Connections, VariableDispenser, false);


            _sourcePath = ReplacePlaceHolders(_sourcePath);
            _targetPath = ReplacePlaceHolders(_targetPath);

            // A null path stays null; only non-null paths are trimmed, e.g. " C:\in " becomes
            // "C:\in".
            if (_sourcePath != null) _sourcePath = _sourcePath.Trim();
            if (_targetPath != null) _targetPath = _targetPath.Trim();


            // The helper logs through this task, cast to ILogger.
            CompressionHelper h = new CompressionHelper((ILogger)this);


            // Compress passes singleArchive true; the two individual modes pass false, and only
            // CompressIndividualWithFolders asks for directory entries.
            if (Action == CompressionAction.Compress)
            {
                this.Compr(h, _sourcePath, _targetPath, true, false);
            }
            else if (Action == CompressionAction.CompressIndividual)
            {
                Compr(h, _sourcePath, _targetPath, false, false);
            }
            else if (Action == CompressionAction.CompressIndividualWithFolders)
            {
                Compr(h, _sourcePath, _targetPath, false, true);
            }
            else if (Action == CompressionAction.UnCompress)
            {
                UnCompr(h, _sourcePath, _targetPath);
            }
            else
                throw new Exception("Action " + Action.ToString() + " not yet implemented");

        }


        /// <summary>
        /// Builds source and target specs with the same overwrite mode, then sets the two per-run
        /// option flags before compressing. Directory entries force recursive source scanning:
        /// Recursive false with createDirectoryEntries true still gives a recursive source spec.
        /// </summary>
        void Compr(CompressionHelper h, string sourcePath, string targetPath, bool singleArchive, bool createDirectoryEntries)
        {
            OverwriteAction overwrite = OverwriteAction.ToOverwriteAction();

            FileSpecs source = GetFileSpecs(sourcePath, Recursive || createDirectoryEntries, overwrite, true);
            
            // The target is never recursive and is not converted to a pattern, so its path is used
            // as resolved.
            FileSpecs target = GetFileSpecs(targetPath, false, overwrite, false);

            _options.ProcessIndividual = !singleArchive;

            _options.CreateDirectoryEntries = createDirectoryEntries;

            h.Compress(source, target, _options)  ;
        }

        /// <summary>
        /// Always sets ProcessIndividual true before extracting; the source spec follows Recursive
        /// and is pattern-converted as in Compr.
        /// </summary>
        private void UnCompr(CompressionHelper h, string sourcePath, string targetPath)
        {
            OverwriteAction overwrite = OverwriteAction.ToOverwriteAction();

            _options.ProcessIndividual = true;

            FileSpecs source = GetFileSpecs(sourcePath, Recursive, overwrite, true);
            FileSpecs target = GetFileSpecs(targetPath, false, overwrite, false);
            h.UnCompress(source, target, _options);
        }


        /// <summary>
        /// Builds a FileSpecs from the path plus the filter, sort and paging settings of the base
        /// task; source and target get identical settings. Only callers building a source set
        /// convFolderToPattern, so only source paths pass through
        /// FileHelper.ConvertFolderToPattern.
        /// </summary>
        private FileSpecs GetFileSpecs(string path, bool recursive, TelriTor.Common.OverwriteAction op = TelriTor.Common.OverwriteAction.Overwrite, bool convFolderToPattern = false)
        {
            path = ReplacePlaceHolders(path);

            if (convFolderToPattern)
            {
                path = FileHelper.ConvertFolderToPattern(path);

            }

            FileSpecs fileSpecs = new FileSpecs(false, path, "", (string)null, false) { Recursive = recursive };

            fileSpecs.ExcludeRegXPattern = ExcludeRegXPattern;
            fileSpecs.IncludeRegXPattern = IncludeRegXPattern;
            fileSpecs.TreatRegXForFullPath = TreatRegXForFullPath;

            fileSpecs.OverwriteAction = op;
            fileSpecs.CreateTargetFolder = CreateMissingTargetFolder;


            //Browse options
            fileSpecs.EnableSort = EnableSort;
            fileSpecs.SortBy = SortBy;
            fileSpecs.SortDirection = SortDirection;
            fileSpecs.MaxItems = MaxItems;
            fileSpecs.SkipItems = SkipItems;
            // The where clause gets its own placeholder expansion before it is stored.
            fileSpecs.WhereClause = ReplacePlaceHolders(WhereClause);

            fileSpecs.CreateTargetFolder = this.CreateMissingTargetFolder;

            // Messages from file enumeration go through this task.
            fileSpecs.Logger = this;

            fileSpecs.MaxThreads = ParallelThreads;

            return fileSpecs;

        }
        /// <summary>
        /// True only when the path contains at least one character of FileHelper.ANY_WILDCARD; null
        /// or empty gives false.
        /// </summary>
        public bool HasPattern(string path)
        { 
            if(string.IsNullOrEmpty(path))
                return false;

            if(path.IndexOfAny(FileHelper.ANY_WILDCARD.ToCharArray()) >= 0)
                return true;

            return false;

        }
    }
}
