/*
 * Configures and runs an SSIS control-flow task that compresses files into archives or extracts
 * them. It uses the file filter, sort and paging settings inherited from SourceWithFilterBase.
 * Most compression settings are pass-through properties over one shared CompressionOptions object,
 * which PerformAction's branches hand to CompressionHelper. Validate checks the source and target
 * path selections and rejects GZip combined with the Compress action. Execute resolves both paths
 * from a literal, a variable or a connection, replaces placeholders, builds source and target
 * FileSpecs in PrepareSource and dispatches on Action; Release runs after every Execute, whether
 * it succeeds or fails.
 */
using System;
using System.IO;
using System.Data.Common;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using RuntimeWrapper = Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.IO.Compression;
using TelriTor.IO;
using TelriTor.PowerPack.Common;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;

namespace TelriTor.PowerPack.Task.CompressionTask
{
    /// <summary>
    /// Registers the class with the SSIS designer as a DTS110 task; UITypeName names the editor
    /// class in a separate UI assembly that the designer loads for this task.
    /// </summary>
    [DtsTask(TaskContact = "Compression Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support", DisplayName = "ZS Compression Task", UITypeName = "TelriTor.PowerPack.Task.CompressionTask.CompressionTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", TaskType = "DTS110", IconResource = "TelriTor.PowerPack.Resources.Task.CompressionTask.ico")]
    [Guid("1AEBDB2E-FB28-4F4D-B370-5A18DECA78EF")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CompressionTask : SourceWithFilterBase
    {

        /// <summary>
        /// Reset to true at the start of both Validate and Execute.
        /// </summary>
        bool ValidateMode = true;

        /// <summary>
        /// Passes two resource strings to the base constructor, then applies SetDefaults.
        /// _CompressionOptions already exists at this point because field initializers run before
        /// any constructor code, so the option-backed properties that SetDefaults writes reach a
        /// live object.
        /// </summary>
        public CompressionTask()
            : base(resB.P(83724), resB.P(84012))
        {
            SetDefaults();
        }

        /// <summary>
        /// These fields hold whatever GetConnectionID returns for the name given to the property
        /// setter. The getters turn that value back into a name with GetConnectionName, both
        /// against the current Connections collection.
        /// </summary>
        private string _SourcePathConnection;
        private string _TargetPathConnection;

        [Description("Specifies what action you want to perform")]
        [TaskPropertyAttribute]
        [Category("Settings")]
        public CompressionAction Action { get; set; }

        /// <summary>
        /// Picks which of SourcePathValue, SourcePathVariable or SourcePathConnection supplies the
        /// source path; PerformAction passes all three with this mode to
        /// SsisHelper.GetValueForSelectedAccessMode.
        /// </summary>
        [Category("Source"), Description("Path access mode for file/folder")]
        [TaskPropertyAttribute]
        public TelriTor.Common.ValueAccessMode SourcePathAccessMode { get; set; }


        [TaskPropertyAttribute]
        [Category("Source"), Description("Source path or pattern")]
        public string SourcePathValue { get; set; }

        [TaskPropertyAttribute]
        [Category("Source"), Description("Connection name which holds source path")]
        public string SourcePathConnection
        {
            get { return GetConnectionName(Connections, _SourcePathConnection); }
            set { _SourcePathConnection = GetConnectionID(Connections, value); }
        }

        [Category("Source"), Description("Variable name which holds source path/pattern")]
        [TaskPropertyAttribute]
        public string SourcePathVariable { get; set; }

        /// <summary>
        /// Affects the source scan only. CompressFolder turns recursion on whatever this says, and
        /// the target FileSpecs is always built with recursion off.
        /// </summary>
        [Category("Source"), Description("Specifies how to handle scanning of items")]
        [TaskPropertyAttribute]
        public bool Recursive { get; set; }



        /// <summary>
        /// Works like SourcePathAccessMode, but chooses among the three Target properties below.
        /// </summary>
        [Category("Target"), Description("Path access mode for file/folder")]
        [TaskPropertyAttribute]
        public TelriTor.Common.ValueAccessMode TargetPathAccessMode { get; set; }

        [Category("Target"), Description("Specifies target path")]
        [TaskPropertyAttribute]
        public string TargetPathValue { get; set; }

        [Category("Target"), Description("Specifies target path")]
        [TaskPropertyAttribute]
        public string TargetPathConnection
        {
            get { return GetConnectionName(Connections, _TargetPathConnection); }
            set { _TargetPathConnection = GetConnectionID(Connections, value); }
        }

        [Category("Target"), Description("Specifies target path")]
        [TaskPropertyAttribute]
        public string TargetPathVariable { get; set; }

        /// <summary>
        /// Kept in _CompressionOptions, and also converted with ToOverwriteAction and copied into
        /// both FileSpecs that PrepareSource builds.
        /// </summary>
        [TaskPropertyAttribute]
        [Category("Target")]
        [Description("Specifies how to handle overwrite action")]
        public TelriTor.IO.FileOverwriteAction OverwriteAction
        {
            get { return _CompressionOptions.OverwriteAction; }
            set { _CompressionOptions.OverwriteAction = value; }
        }


        #region CompressionOptions


        /// <summary>
        /// Like every property in this region, this has no field of its own and reads and writes
        /// _CompressionOptions, so one object carries all these settings into CompressionHelper.
        /// Validate rejects GZip when Action is Compress.
        /// </summary>
        [Category("Settings")]
        [Description("Compression file format")]
        [TaskPropertyAttribute]
        public TelriTor.IO.Compression.CompressionFormat ArchiveFormat { get { return _CompressionOptions.ArchiveFormat; } set { _CompressionOptions.ArchiveFormat = value; } }

        [Category("Settings")]
        [Description("Specify this option if you want to create target folder automatically if its missing")]
        [TaskPropertyAttribute]
        public bool CreateMissingTargetFolder { get { return _CompressionOptions.CreateMissingTargetFolder; } set { _CompressionOptions.CreateMissingTargetFolder = value; } }

        [Description("Specifies the encryption algorithm used to encrypt data.")]
        [Category("Settings")]
        [TaskPropertyAttribute]
        public TelriTor.IO.Compression.CompressionEncryptionAlgorithm EncryptionAlgorithm
        {
            get { return _CompressionOptions.EncryptionAlgorithm; }
            set { _CompressionOptions.EncryptionAlgorithm = value; }
        }

        [TaskPropertyAttribute]
        [Category("Settings"), Description("Gets or sets the compression level to be used by Add(String) and AddFile(String) methods. Pick right option to balance speed vs size. For example FastCompression can reduce time to compress but wont give you good compression ration. On the other end BestCompression will give you high compression ration but will take longer to compress. Choose right setting based on your need.")]
        public TelriTor.IO.Compression.CompressionLevel CompressionLevel
        {
            get { return _CompressionOptions.CompressionLevel; }
            set { _CompressionOptions.CompressionLevel = value; }
        }


        [Category("Settings")]
        [Description("Gets or sets the compression header verification mode. Change this to None (Do not verify) if you have malformed Zip file and you like to continue operation without failing.")]
        [TaskPropertyAttribute]
        public TelriTor.IO.Compression.CompressionHeaderVerificationMode LocalHeaderVerificationMode
        {
            get { return _CompressionOptions.LocalHeaderVerificationMode; }
            set { _CompressionOptions.LocalHeaderVerificationMode = value; }
        }


        [Description("Compression method to be used")]
        [TaskPropertyAttribute]
        [Category("Settings")]
        public TelriTor.IO.Compression.CompressionMethod CompressionMethod
        {
            get { return _CompressionOptions.CompressionMethod; }
            set { _CompressionOptions.CompressionMethod = value; }
        }


        [TaskPropertyAttribute]
        [Category("Settings")]
        [Description("Comment for the whole ZIP archive")]
        public string Comment { get { return _CompressionOptions.Comment; } set { _CompressionOptions.Comment = value; } }

        [TaskPropertyAttribute]
        [PasswordPropertyText(true)]
        [Category("Settings"), Description("Specifies the encryption algorithm used to encrypt data.")]
        public string Password { get { return _CompressionOptions.Password; } set { _CompressionOptions.Password = value; } }

        /// <summary>
        /// Reads the same _CompressionOptions value as the Password property.
        /// </summary>
        public string GetPassword()
        {
            return _CompressionOptions.Password;
        }

        #endregion

        /// <summary>
        /// The same number becomes CompressorCount on the options and MaxThreads on each FileSpecs
        /// that PrepareSource creates.
        /// </summary>
        [Category("Settings")]
        [Description("Sets the number of parallel compressors to use when compressing data. Multiple compressors take advantage of modern multi-core CPUs and substantially enhance compression speed.")]
        [TaskPropertyAttribute]
        public int ParallelThreads { get { return _CompressionOptions.CompressorCount; } set { _CompressionOptions.CompressorCount = value; } }



        /// <summary>
        /// One options object shared by the properties above and by every run of Execute.
        /// PerformCompressOrEncrypt sets ProcessIndividual and CreateDirectoryEntries on it, and
        /// PerformUnCompressOrDecrypt sets ProcessIndividual, each just before calling the helper.
        /// </summary>
        private CompressionOptions _CompressionOptions = new CompressionOptions();



        /// <summary>
        /// Base defaults run first, then this class sets Compress as the action and turns on
        /// target-folder creation. The method is sealed, so derived classes cannot replace these
        /// defaults.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            Action = CompressionAction.Compress;
            CreateMissingTargetFolder = true;
        }

        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {

            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            // Adds one custom log entry type with a resource name and description, logged at
            // Occasional frequency.
            logEntryInfos.Add(resB.P(83724), resB.P(83757), DTSLogEntryFrequency.Occasional);
        }

        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);
            ValidateMode = true;
            // The checks start from the base result, so a base failure cannot be cleared below;
            // each later check can only set hasErr, never reset it.
            bool hasErr = result == DTSExecResult.Failure;

            try
            {
                bool useDestination = true;
                // True only for action codes above 1000. The value goes to ValidateCommonThings,
                // which returns Success whatever it receives, so that step never sets hasErr.
                bool resultMode = IsResultMode((int)Action);

                if (ValidateCommonThings(connections, varDispenser, events, log, resultMode) == DTSExecResult.Failure) { hasErr = true; }
                if (useDestination)
                {
                    TelriTor.Common.ValueAccessMode FolderPathMode = SourcePathAccessMode;
                    // Validates the source selection for its access mode with a resource label.
                    // The target check below makes the same call with the Target properties and
                    // its own label.
                    if (ValidatePathSelection(connections, varDispenser, events, log, resB.P(33615), FolderPathMode, SourcePathValue, SourcePathVariable, SourcePathConnection, true, false) == DTSExecResult.Failure) { hasErr = true; }
                }
                if (useDestination)
                {
                    if (ValidatePathSelection(connections, varDispenser, events, log, resB.P(33638), TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, true, false) == DTSExecResult.Failure) { hasErr = true; }
                }

                // GZip together with Compress fails validation. The error text is a resource
                // string followed by the name CompressEachFile.
                if (ArchiveFormat == CompressionFormat.GZip)
                {
                    if (Action == TelriTor.IO.Compression.CompressionAction.Compress)
                    {
                        FireError(resB.P(83887) + TelriTor.IO.Compression.CompressionAction.CompressEachFile.ToString());
                        hasErr = true;
                    }
                }

                if (hasErr) return DTSExecResult.Failure; else return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // An exception thrown during the checks is reported and gives Failure instead of
                // reaching the runtime.
                FireError(ex);
                result = DTSExecResult.Failure;
            }
            // Reached only after the catch, so the value here is Failure.
            return result;
        }

        public DTSExecResult ValidateCommonThings(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, bool hasResultMode)
        {
            return DTSExecResult.Success;
        }

        bool IsResultMode(int action)
        {
            return action > 1000;
        }


        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            // The base result is ignored. The license check runs outside the try block, so the
            // catch below does not handle an exception it throws.
            base.Execute(connections, varDispenser, events, log, transaction);
            CheckLicenseDts(true, null);
            ValidateMode = true;
            try
            {
                // PreExecute receives the runtime connections and variables before PerformAction
                // reads the Connections and VariableDispenser properties to resolve paths.
                PreExecute(connections, varDispenser, events, log);
                PerformAction();
		        return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Any failure is reported under a fixed SSIS error code with only the exception
                // message, and Failure is returned instead of rethrowing.
                FireErrorWithArgs(-1073548540, ex.Message);
                return DTSExecResult.Failure;
            }
            finally
            {
                // Runs whether the action succeeded or threw.
                Release();
            }
        }

        void PerformAction()
        {
            // Each path comes from the literal value, the variable or the connection, as its
            // access mode selects.
            string srcPath = (string)SsisHelper.GetValueForSelectedAccessMode(SourcePathAccessMode, SourcePathValue, SourcePathVariable, SourcePathConnection, null, Connections, VariableDispenser, false);
            string tgtPath = (string)SsisHelper.GetValueForSelectedAccessMode(TargetPathAccessMode, TargetPathValue, TargetPathVariable, TargetPathConnection, null, Connections, VariableDispenser, false);


            // Placeholders are replaced before the trim, so whitespace that a placeholder adds at
            // either end is removed as well; a null path skips the trim.
            srcPath = ReplacePlaceHolders(srcPath, false, null);
            tgtPath = ReplacePlaceHolders(tgtPath, false, null);
            if (srcPath != null) srcPath = srcPath.Trim();
            if (tgtPath != null) tgtPath = tgtPath.Trim();


            CompressionHelper helper = new CompressionHelper(this);


            // Compress turns ProcessIndividual off. CompressEachFile turns it on. CompressFolder
            // turns it on and also forces recursion and directory entries. UnCompress extracts.
            // Any other action throws, and Execute reports that as Failure.
            if (Action == TelriTor.IO.Compression.CompressionAction.Compress)
            {
                PerformCompressOrEncrypt(helper, srcPath, tgtPath, true, false);
            }
            else if (Action == TelriTor.IO.Compression.CompressionAction.CompressEachFile)
            {
                PerformCompressOrEncrypt(helper, srcPath, tgtPath, false, false);
            }
            else if (Action == TelriTor.IO.Compression.CompressionAction.CompressFolder)
            {
                PerformCompressOrEncrypt(helper, srcPath, tgtPath, false, true);
            }
            else if (Action == TelriTor.IO.Compression.CompressionAction.UnCompress)
            {
                PerformUnCompressOrDecrypt(helper, srcPath, tgtPath);
            }
            else { throw new Exception("Compression Action " + Action.ToString() + " Not Implemented"); }
        }


        void PerformCompressOrEncrypt(CompressionHelper helper, string srcPath, string tgtPath, bool prepareData, bool fireInformation)
        {
            var overwriteAction = OverwriteAction.ToOverwriteAction();
            // Bitwise OR on bools, so recursion is on when either value is true. Trace for
            // CompressFolder (false, true): recursion true even if Recursive is false,
            // ProcessIndividual true, CreateDirectoryEntries true. Trace for Compress (true,
            // false): recursion follows Recursive, ProcessIndividual false, and there are no
            // directory entries.
            FileSpecs source = PrepareSource(srcPath, Recursive | fireInformation, overwriteAction, true);
            // The target spec keeps the path as given, with no conversion to a pattern, and
            // recursion off. It still gets the same filter, sort, paging and overwrite settings as
            // the source.
            FileSpecs archivesSpecs = PrepareSource(tgtPath, false, overwriteAction, false);


            // These writes change the shared options object, so they must come before
            // helper.Compress, which receives it.
            _CompressionOptions.ProcessIndividual = !prepareData;
            _CompressionOptions.CreateDirectoryEntries = fireInformation;


            helper.Compress(source, archivesSpecs, _CompressionOptions);
        }

        void PerformUnCompressOrDecrypt(CompressionHelper helper, string srcPath, string tgtPath)
        {
            var overwriteAction = OverwriteAction.ToOverwriteAction();
            // Unlike compression, recursion here follows Recursive alone.
            FileSpecs source = PrepareSource(srcPath, Recursive, overwriteAction, true);
            FileSpecs destination = PrepareSource(tgtPath, false, overwriteAction, false);

            _CompressionOptions.ProcessIndividual = true; //If you want to Decompress files from pattern or Folder specified

            helper.UnCompress(source, destination, _CompressionOptions);
        }

        /// <summary>
        /// Builds a FileSpecs from a path plus this task's filter, sort, paging, overwrite and
        /// thread settings. Placeholders are replaced again here, after PerformAction has already
        /// replaced them. When convertFolderToPattern is true, which is only the case for sources,
        /// FileHelper.ConvertFolderToPattern rewrites the path first.
        /// </summary>
        FileSpecs PrepareSource(string rootFolder, bool recursive, TelriTor.Common.OverwriteAction overwriteAction = TelriTor.Common.OverwriteAction.AlwaysOverwrite, bool convertFolderToPattern = false)
        {
            rootFolder = ReplacePlaceHolders(rootFolder, false, null);
            if (convertFolderToPattern)
                rootFolder = FileHelper.ConvertFolderToPattern(rootFolder);
            FileSpecs f = new FileSpecs(false, rootFolder, "", null, false)
            {
                Recursive = recursive
            };

            f.ExcludeRegXPattern = ExcludeRegXPattern;
            f.IncludeRegXPattern = IncludeRegXPattern;
            f.TreatRegXForFullPath = TreatRegXForFullPath;
            f.OverwriteAction = overwriteAction;
            f.CreateTargetFolder = CreateMissingTargetFolder;


            f.EnableSort = EnableSort;
            f.SortBy = SortBy;
            f.SortDirection = SortDirection;

            f.MaxItems = MaxItems;
            f.SkipItems = SkipItems;

            // WhereClause goes through the same placeholder replacement as the paths before it
            // reaches the spec.
            f.WhereClause = ReplacePlaceHolders(WhereClause, false, null);

            f.CreateTargetFolder = CreateMissingTargetFolder;

            // The task itself is passed as the spec's logger.
            f.Logger = this;

            f.MaxThreads = ParallelThreads;

            return f;
        }

        /// <summary>
        /// True when the path contains any character of a resource-defined set; null or empty input
        /// gives false.
        /// </summary>
        public bool HasPattern(string path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            if (path.IndexOfAny(resB.P(22516).ToCharArray()) >= 0)
                return true;
            return false;
        }



    }//end class CompressionTask
}
