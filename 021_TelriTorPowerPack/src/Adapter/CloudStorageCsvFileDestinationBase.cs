/*
 * Writes SSIS pipeline rows as delimited text to a file opened through the component's stream
 * connection. It can add a header, quote values, apply a regex replacement rule, compress, append,
 * and split the output by row count or by size. ProvideComponentProperties and CreateProperties
 * define the settings, and LoadPropertySafe reads them into csvArgs. PreExecute opens the first
 * part, and ProcessInput writes each buffer, calling StartPart whenever a split is due. When the
 * subclass implements ICloudStorageMultiPartUploadSupport and compression is off, each part is
 * buffered in memory and uploaded in chunks; otherwise the writer writes straight to the file and
 * is closed at the end.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System.IO;
using System.Collections.Generic;

using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Cloud;
using TelriTor.Common.Util;
using TelriTor.Common.Data;

using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Base for CSV destinations. Subclasses opt in to features by interface: ISupportAppend adds
    /// the Append property, and ICloudStorageMultiPartUploadSupport turns on the chunked upload
    /// path. Both are tested with `this is` / `as` at run time.
    /// </summary>
    public class CloudStorageCsvFileDestinationBase : StreamWriteBase
    {
        /// <summary>
        /// Keeps the display texts for ProvideComponentProperties; every other argument goes
        /// unchanged to StreamWriteBase.
        /// </summary>
        protected CloudStorageCsvFileDestinationBase(string className, ComponentType componentType, bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata, bool isAsyncTransform, string desc, string contact, string displayNameBase)
            : base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata, isAsyncTransform, false)
        {
            m_Desc = desc;
            m_Contact = contact;
            m_DisplayNameBase = displayNameBase;
        }

        public override void ProvideComponentProperties()
        {
            try
            {
                // Passes the stored display texts together with the callbacks that build inputs,
                // outputs, properties and the runtime connection.
                base.ProvideComponentPropertiesInternal(m_DisplayNameBase, m_Desc, m_Contact, new Action(this.CreateInputs), new Action(this.CreateOutputs), new Action(this.CreateProperties), new Action(this.CreateConnection));
            }
            catch (Exception ex)
            {
                // The message carries the full ex.ToString(), stack trace included, because the
                // original exception is not kept as InnerException.
                throw new Exception("CloudStorageCsvFileDestinationBase.ProvideComponentProperties() - Error: " + ex.ToString());
            }
        }

        /// <summary>
        /// Checked only at end of rowset, when no row was written and Append is off; the empty file
        /// is then deleted, or the multipart upload is aborted.
        /// </summary>
        bool DoNotCreateFileIfNoRows { get; set; }
        /// <summary>
        /// Read only when the component implements the multipart interface; otherwise it stays
        /// false.
        /// </summary>
        bool DisableMultiPart { get; set; }

        #region CsvFieldProxyProperties

        /// <summary>
        /// Each encoding setter reads the other value back from csvArgs, so setting one never
        /// clears the other.
        /// </summary>
        string CharSet
        {
            get { return csvArgs.CharSet; }
            set { csvArgs.SetEncoding(Encoding, value); }
        }
        TelriTor.Common.EncodingType Encoding
        {
            get { return csvArgs.EncodingType; }
            set { csvArgs.SetEncoding(value, CharSet); }
        }

        #endregion


        #region CvsFieldWithSplitProperties
        bool  SplitFiles {
            get { return csvArgs.SplitFiles; }
            set { csvArgs.SplitFiles = value; }
        }
        SplitMode SplitMode {
            get { return csvArgs.SplitMode; }
            set { csvArgs.SplitMode = value; }
        }
        long MaxRowsPerFile {
            get { return csvArgs.MaxRowsPerFile; }
            set { csvArgs.MaxRowsPerFile = value; }
        }
        /// <summary>
        /// Cached byte limit, recomputed only in the MaxSizePerFile setter, so the per-row split
        /// check does not parse the size text again.
        /// </summary>
        long FileSizeInBytes { get { return fileSizeInBytes; } }
        string MaxSizePerFile {
            get { return csvArgs.MaxSizePerFile; }
            set { 
                csvArgs.MaxSizePerFile = value;
                fileSizeInBytes = FileHelper.ParseSize(value);
            }
        }
        #endregion

        #region Shared Common Properties

        string Rowdelimiter
        {
            get { return csvArgs.Rowdelimiter; }
            set { csvArgs.Rowdelimiter = value; }
        }
        string Columndelimiter
        {
            get { return csvArgs.Columndelimiter; }
            set { csvArgs.Columndelimiter = value; }
        }
        protected bool Append
        {
            get { return csvArgs.Append; }
            set { csvArgs.Append = value; }
        }
        protected bool AddFileHeader
        {
            get { return csvArgs.FirstRowHasColumnNames; }
            set { csvArgs.FirstRowHasColumnNames = value; }
        }
        protected string FilePath
        {
            get { return csvArgs.DestinationFile; }
            set { csvArgs.DestinationFile = value; }
        }
        protected bool QuoteDataIfNeeded
        {
            get { return csvArgs.QuotesAroundValue; }
            set { csvArgs.QuotesAroundValue = value; }
        }
        protected string QuoteChar
        {
            get { return csvArgs.CsvQuoteChar; }
            set { csvArgs.CsvQuoteChar = value; }
        }
        protected bool OverwriteIfExists
        {
            get { return csvArgs.Overwrite; }
            set { csvArgs.Overwrite = value; }
        }
        protected string DateTimeFormat
        {
            get { return csvArgs.DatetimeFormat; }
            set { csvArgs.DatetimeFormat = value; }
        }
        protected bool EnableCustomEscapeSequence
        {
            get { return csvArgs.EnableCustomEscapeSequence; }
            set { csvArgs.EnableCustomEscapeSequence = value; }
        }
        protected string CustomEscapeSequenceRule
        {
            get { return csvArgs.CustomEscapeSequenceRule; }
            set { csvArgs.CustomEscapeSequenceRule = value; }
        }
        /// <summary>
        /// True only when three things hold: the subclass supports multipart upload,
        /// CompressionType is None and DisableMultiPart is off. In that case file specs are marked
        /// InMemory and data reaches storage as uploaded parts, not through the writer's own close.
        /// </summary>
        private bool SupportsMultiPartUploadWhenUncompressed
        {
            get { return (this as ICloudStorageMultiPartUploadSupport) != null && this.CompressionType == FileCompressionType.None && !DisableMultiPart; }
        }
        /// <summary>
        /// Null when the interface is not implemented; callers reach it only after checking
        /// SupportsMultiPartUploadWhenUncompressed or testing for null.
        /// </summary>
        private ICloudStorageMultiPartUploadSupport MultiPartHelper
        {
            get { return this as ICloudStorageMultiPartUploadSupport; }
        }
        #endregion
        
        /// <summary>
        /// Runs once per pipeline buffer. The writer opened in PreExecute stays open across calls
        /// until EndOfRowset finishes it.
        /// </summary>
        public override void ProcessInput(int inputID, PipelineBuffer buffer)
        {
            this.FireInfo(() => $"CSV Buffer for {FilePath}", true);

            // Builds isTextField from the first buffer's column types; later buffers reuse it.
            this.CacheFirstDataRecordIfNeeded(buffer);

            try
            {
                while (buffer.NextRow())
                {
                    // The split check runs before the row is written, so the row that would pass
                    // the limit starts the new file. Example with MaxRowsPerFile 3: rows 1–3 go to
                    // part 1. Before row 4 the count is 3, so StartPart resets it to 0, the header
                    // is written, and row 4 lands in part 2.
                    this.ApplySplitIfNeeded();
                    // Must follow ApplySplitIfNeeded and precede the counter increment, because
                    // the header is written only while recordCountBeforeSplit is 0.
                    this.WriteHeaderIfNeeded(buffer);

                    // _rowIdx counts rows across all parts and buffers, and recordCountBeforeSplit
                    // counts rows in the current part. WriteRow reads _rowIdx for its flush
                    // interval.
                    _rowIdx++;
                    recordCountBeforeSplit++;
                   
                    this.WriteRow(buffer);
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // Closes the writer and aborts any open multipart request before rethrowing, so no
                // partial object is completed.
                CleanupRes();
                this.CancelPart();
                // A COM failure is replaced by the component's description of its error code.
                string err = base.ComponentMetaData.GetErrorDescription(ex.ErrorCode);
                throw new Exception(err);
            }
            catch (Exception ex)
            {
                CleanupRes();
                this.CancelPart();
                throw ex;
            }

            if (buffer.EndOfRowset)
            {
                //Add header if no rows
                if (_rowIdx <= 0)
                    this.WriteHeaderIfNeeded(buffer);

                if (SupportsMultiPartUploadWhenUncompressed)
                {
                    // With no rows, no append and DoNotCreateFileIfNoRows set, the request is
                    // aborted so no object is created. Otherwise the last chunk is uploaded and
                    // the request is completed.
                    if (!Append && DoNotCreateFileIfNoRows && _rowIdx <= 0)
                        CancelPart();
                    else
                        EndCurrentPart();

                    CleanupRes();

                    return;
                }

                // Closes the writer before any delete, so the file is finished first.
                CleanupRes();

                
                if (!Append && DoNotCreateFileIfNoRows && _rowIdx <= 0)
                {
                    // Deletes the file CreateFile already made in PreExecute; csvAdvancedFileSpec
                    // holds the spec of the most recently opened file.
                    helper.DeleteFiles(cloudConn, csvAdvancedFileSpec, true);
                    FireInfo("DoNotCreateFileIfNoRows - Deleting File:" + csvAdvancedFileSpec.OriginalPath);
                }
                
                return;
                
            }

            // Between buffers on the multipart path, the buffered data is measured. Once it passes
            // 5,242,880 bytes (5 MiB) it is uploaded as a chunk and a fresh stream is opened under
            // the same name. BeginRequest and EndRequest are not called here, so the current
            // request keeps receiving parts. Because the check runs only at buffer boundaries, a
            // chunk can exceed the threshold by up to one buffer's worth of data.
            if (SupportsMultiPartUploadWhenUncompressed && csvWriter != null)
            {
                
                csvWriter.Flush();
                var fileLen = StreamHelper.GetStreamLength(csvWriter.BaseStream);
                if (fileLen > 5242880L)
                {
                    this.FireInfo(()=>$"End-Of-Part4-After-Row → Size:{fileLen.ToString()}", true);

                    // Passes false because the writer was flushed just above.
                    this.EndPartFlush(false);
                    this.CreateFile(this.GetActualFileName(false));
                }
            }
            
        }

        /// <summary>
        /// Returns early if the writer was already closed. Otherwise it uploads whatever is still
        /// buffered as the last chunk, then completes the request.
        /// </summary>
        private void EndCurrentPart()
        {
            if (csvWriter == null) return;

            this.FireInfo(() => "EndHit", true);

            this.EndPartFlush();

            this.MultiPartHelper.EndRequest();
        }

        /// <summary>
        /// Uploads the writer's BaseStream but leaves the writer open; the caller decides whether
        /// to close it or replace it through CreateFile. The logged count covers the current split
        /// file, not just this chunk.
        /// </summary>
        private void EndPartFlush(bool flush = true)
        {
            if (flush) this.csvWriter.Flush();

            this.MultiPartHelper.UploadPartAsStream(this.csvWriter.BaseStream);

            this.FireInfo(string.Format("{0} records written to {1}", this.recordCountBeforeSplit, this.actualOutputFileName));
        }

        /// <summary>
        /// In size mode, the sum is the length of chunks already uploaded for this file plus the
        /// current stream length, or the character estimate kept in bytesWrittenToCurrentPart when
        /// stream lengths are not used.
        /// </summary>
        private bool ApplySplitIfNeeded()
        {
            if (!SplitFiles) return false;

            if (SplitMode == SplitMode.NumberOfRows && recordCountBeforeSplit >= MaxRowsPerFile)
            {
                this.StartPart();
                return true;
            }

            if (SplitMode == SplitMode.FileSize && bytesWrittenToCurrentPart + bytesWrittenToMemoryStream >= FileSizeInBytes)
            {
                this.StartPart();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Write header with file spec check
        /// </summary>
        /// <param name="buffer">Data buffer</param>
        private void WriteHeaderIfNeeded(PipelineBuffer buffer)
        {
            // A header is written only at the start of a part. With Append on, it is written only
            // if the target reports a BinarySize of zero or less, so appended rows never get a
            // second header.
            if (recordCountBeforeSplit == 0)
                if (AddFileHeader)
                {
                    if (Append)
                    {
                        var fileCheck = new FileSpecs(actualOutputFileName);

                        if (Convert.ToInt64(helper.GetCloudFileProperty(cloudConn, fileCheck, "BinarySize", true)) <= 0)
                        {
                            this.WriteHeader(buffer);
                        }
                    }
                    else
                        this.WriteHeader(buffer);
                }
        }

        /// <summary>
        /// An older stored version triggers CreateProperties again, so properties added since then
        /// get created. The version is stamped in every case.
        /// </summary>
        public override void PerformUpgrade(int pipelineVersion)
        {
            int iCurVer = base.GetCurrentVersion();
            if (this.ComponentMetaData.Version < iCurVer)
            {
                this.CreateProperties();
            }
            this.ComponentMetaData.Version = iCurVer;
        }

        public override void Cleanup()
        {
            base.Cleanup();
        }

        public override DTSValidationStatus Validate()
        {
            // Reloads all settings on every validation, so the checks below see current property
            // values.
            this.LoadPropertySafe();

            bool isValid = false;

            if (AccessMode == CloudFileAccessMode.Variable) {
                isValid = ValidateVariableIfNotEmpty(FilePathVariable, "FilePathVariable", true);
                if (!isValid) return DTSValidationStatus.VS_ISCORRUPT;
            }

            if (this.AccessMode == CloudFileAccessMode.Direct)
            {
                // LoadPropertySafe falls back to the connection string when the FilePath property
                // is empty, so an empty property can still pass when a file connection supplies
                // the path.
                isValid = ValidateIfValueIsEmpty(FilePath, "FilePath", "FilePath to save file can not be empty");
                if (!isValid) return DTSValidationStatus.VS_ISCORRUPT;

                isValid = ValidatePlaceHolders(FilePath, "FilePath", false);
                if (!isValid) return DTSValidationStatus.VS_ISCORRUPT;
            }

            // BZip2 is rejected here even though GetActualFileName has a ".bz2" branch.
            if (CompressionType == FileCompressionType.Bzip2)
            {
                this.FireError($"\"BZip2\" is not currently supported compression format while writing data in this component. Please use \"GZip\" instead");
                return DTSValidationStatus.VS_ISCORRUPT;
            }

            return base.ValidateCommonThings(false);
        }


        /// <summary>
        /// The keys created here are the ones LoadPropertySafe reads, and several differ from the
        /// C# property names. For example "RowDelimeter" maps to Rowdelimiter, "AddColumnHeader" to
        /// AddFileHeader, "FileSplitOption" to SplitFiles, "RecordLimit" to MaxRowsPerFile,
        /// "FileSize" to MaxSizePerFile, and "FileContentCodePage" to Encoding. A rename must
        /// change both places.
        /// </summary>
        private void CreateProperties()
        {
            base.CreateDefaultProperties();

            var pAccessMode = CreatePropertySafe("AccessMode", "Accept file path from UI or from SSIS package variable (Usefull to configure dynamic file name over iteration)", CloudFileAccessMode.Direct);
            var pFilePathVariable = CreatePropertySafe("FilePathVariable", "SSIS package variable with full file path and name (including file extention/format)", "");
            SsisHelper.SetPropEditor_VariablePicker(pFilePathVariable);
            var pCompressionType = CreatePropertySafe("CompressionType", "Compress File (Only used when Append is false)", FileCompressionType.None);

            var pFilePath = CreatePropertySafe("FilePath", "File Path and Name to save (including file extention/format)", "");

            // Only ISupportAppend subclasses get this property; for the others LoadPropertySafe
            // falls back to its default of false.
            if (this is ISupportAppend)
                CreatePropertySafe("Append", "If enabled data will be added to end of the file, and column header will not be added.(Column header will ignored even if AddColumnHeader=true)", false);

            var pRowDelimiter = CreatePropertySafe("RowDelimeter", "Rows are separated by delimeters (Usually Line break). Choose preferred character", "\r\n");
            var pOverwriteIfExists = CreatePropertySafe("OverwriteIfExists", "Indicate whether data should be overwritten if the destination file already exists. If not overwritten, rows will be appended to the existing file. The column header will be written only for a new file, not for appended rows to the existing file", false);
            var pColumnDelimiter = CreatePropertySafe("ColumnDelimeter", "Column Delimiter. Use either comma , or semi colon ; or any other preferred symbol", ",");
            var pAddFileHeader = CreatePropertySafe("AddColumnHeader", "If enabled first column header will be added as first row in CSV output file.", true);
            var pQuoteDataIfNeeded = CreatePropertySafe("QuoteDataIfNeeded", "Select whether the data values should be surrounded by quotes if need be; that is if the data values contain the column/row separator", true);
            var pQuoteChar = CreatePropertySafe("QuoteChar", "Characters to use ar around data value if too any string contains delimiter causing misreading while importing data", "\"");
            var pDateTimeFormat = CreatePropertySafe("DatetimeFormat", "Enter format of DateTime values (Overrides system wide settings);", "dd-MMM-yypp hh:mm:ss");

            var pSplitFiles = CreatePropertySafe("FileSplitOption", "Splits large file as small files using various options.", false);
            var pSplitMode = CreatePropertySafe("SplitMode", "Split large files by number of rows or file size.", SplitMode.NumberOfRows);
            var pRecordLimit = CreatePropertySafe("RecordLimit", "Maximum number of rows per file.", 100000);
            var pFileSize = CreatePropertySafe("FileSize", "Maximum size of file.", "10 MB");

            var pEncoding = CreatePropertySafe("FileContentCodePage", "File encoding to use when writing the file.", EncodingType.UTF8);
            var pCharSet = CreatePropertySafe("CharSet", "Character Set to use when reading source file (Useful for International characters).", "", SsisHelper.GetCharSetEditor(), true);

            var pDoNotCreateFileIfNoRows = CreatePropertySafe("DoNotCreateFileIfNoRows", "If enabled then Only create file when data being transfered. If no data then do not create file and win that case if file exists then it is removed.", false);

            // Created only for multipart-capable components, which matches LoadPropertySafe
            // reading it only when MultiPartHelper is non-null.
            if (this is ICloudStorageMultiPartUploadSupport)
            {
                var pDisableMultiPart = CreatePropertySafe("DisableMultiPart", "If enabled then Only create file when data being transfered. If no data then do not create file and win that case if file exists then it is removed.", false);
            }

            var pEnableCustomEscapeSequence = CreatePropertySafe("EnableCustomEscapeSequence", "If enabled, it will perform custom text replacement with help of below Regular Expression", true);
            var pCustomEscapeSequenceRule = CreatePropertySafe("CustomEscapeSequenceRule", "Regular Expression to remove non printiable charaters",@"[^\u000A\u000D\u0009\u0020-\u007E\u0085\u00A0-\uD7FF\uE000-\uFFFD]");
        }

        private void CreateConnection()
        {
            if (SupportConnection)
                base.CreateRuntimeConnections(SupportConnection, "FILE", "https://help.example/cloud-storage");
        }

        public override void OnInputPathAttached(int inputID)
        {

        }

        /// <summary>
        /// Order matters here. Properties are loaded after base.PreExecute, so the path fallback
        /// can read m_connection. The helper must exist before StartPart, because AssertFileValid
        /// calls helper.Exists. m_connection must implement ICloudStorageConnection, or the cast
        /// throws InvalidCastException. The first file is opened even if no row ever arrives.
        /// </summary>
        public override void PreExecute()
        {
            base.PreExecute();
            ResetData();

            LoadPropertySafe();

            this.LoadInputCols(null, false);

            ICloudStorageConnection conn = (ICloudStorageConnection)this.m_connection;
            helper = conn.CreateHelper();
            
            StartPart();
           
        }

        /// <summary>
        /// Opens the next output part. On the first call (fileSplitNumber 0) there is nothing to
        /// close. Later calls complete the previous multipart request and close the old writer
        /// before the new file is created.
        /// </summary>
        private void StartPart()
        {
            
            // The log shows the counters of the part that is ending, because they are read before
            // the increment and reset below.
            this.FireInfo(FormatNewFileUploadText, true);

            if (fileSplitNumber > 0)
            {
                if (SupportsMultiPartUploadWhenUncompressed)
                    this.EndCurrentPart();

                CloseWriter();
            }

            // Incremented before the name is built, so the first file gets suffix _S_001.
            fileSplitNumber++;
            recordCountBeforeSplit = 0;

            cloudConn = (ICloudStorageConnection)this.m_connection;
            FileSpecs fileSpecs = GetActualFileName(false);

            if (SupportsMultiPartUploadWhenUncompressed)
                MultiPartHelper.Reset();

            CreateFile(fileSpecs);

            //Reset bytes written to current file
            bytesWrittenToCurrentPart = 0;

            if (SupportsMultiPartUploadWhenUncompressed && MultiPartHelper != null)
                MultiPartHelper.BeginRequest(cloudConn, fileSpecs);
            
        }

        /// <summary>
        /// Builds the file spec for the current output file (including split suffix)
        /// </summary>
        /// <param name="startNextMultipartUpload">True turns off in-memory mode for the file spec</param>
        /// <returns>File spec object</returns>
        private FileSpecs GetActualFileName(bool startNextMultipartUpload = false)
        {
            string fName = this.FilePath;

            if (SplitFiles)
            {
                string ext = Path.GetExtension(fName);

                if (string.IsNullOrEmpty(ext))
                {
                    if (CompressionType == FileCompressionType.GZip)
                        ext = ".gz";
                    else if (CompressionType == FileCompressionType.Bzip2)
                        ext = ".bz2";
                    else ext = ".csv";
                }

                // The extension is kept in the base name and ".csv" plus the extension is
                // appended. Example: "out" with GZip and part 1 gives "out_S_001.csv.gz", and
                // "out.csv" uncompressed with part 12 gives "out.csv_S_012.csv.csv". PadLeft only
                // pads, so part 1234 stays "1234".
                fName = fName + "_S_" + fileSplitNumber.ToString().PadLeft(3, '0') + ".csv" + ext;
            }

            actualOutputFileName = fName;
            
            this.FireInfo("ActualOutputFileName:" + fName);

            FileSpecs fileSpecs = new FileSpecs(actualOutputFileName)
            {
                CompressionType = this.CompressionType,
                Append = this.Append
            };

            fileSpecs.SetEncoding(Encoding, CharSet);
            if (SupportsMultiPartUploadWhenUncompressed)
                fileSpecs.InMemory = true;

            if (startNextMultipartUpload)
                fileSpecs.InMemory = false;

            //VALIDATION
            AssertFileValid(fileSpecs);

            return fileSpecs;
        }


        /// <summary>
        /// Adds the outgoing stream's length to bytesWrittenToCurrentPart, so on the multipart path
        /// the size check keeps counting chunks already uploaded for the same split file. StartPart
        /// then zeroes the counter for a real new part.
        /// </summary>
        private void CreateFile(FileSpecs fileSpecs)
        {
            
            bytesWrittenToCurrentPart += bytesWrittenToMemoryStream;

            this.FireInfo(() => $"Writing data to: {fileSpecs.OriginalPath}", true);
            
            iConn = (IStreamConnection)this.m_connection;
            csvAdvancedFileSpec = fileSpecs;
            // The connection's writer must be a StreamWriter, or this cast throws
            // InvalidCastException.
            csvWriter = (StreamWriter)iConn.GetStreamWriter(fileSpecs);
   
            if(SupportsMultiPartUploadWhenUncompressed&&MultiPartHelper!=null)
                MultiPartHelper.Reset();
        }

        private void AssertFileValid(FileSpecs fileSpecs)
        {
            // Example: with OverwriteIfExists false, Append false and an existing target, the run
            // stops before any row is written.
            if (OverwriteIfExists == false && Append == false && helper.Exists(cloudConn, fileSpecs))
                throw new Exception("File already exists :" + actualOutputFileName);
        }

        public override void AcquireConnections(object transaction)
        {
            // Runs only when a runtime connection is configured; otherwise m_connection is left
            // unchanged.
            if (this.ComponentMetaData.RuntimeConnectionCollection.Count > 0)
            {
                bool interceptedDts_FileCon = false;
                Microsoft.SqlServer.Dts.Runtime.ConnectionManager connMgr = SsisHelper.GetConnectionManagerFromRuntimeConnection(0, this.ComponentMetaData);
                try
                {
                    // Reading ID is a probe: if it throws, for instance because connMgr is null,
                    // the flag stays false and the generic acquisition below is used.
                    string connid = connMgr.ID;
                    interceptedDts_FileCon = true;
                }
                catch
                {
                }
                
                if (interceptedDts_FileCon)
                {
                    // A plain file connection is wrapped in FileStorageConnection, and a null
                    // connection string becomes "".
                    if (connMgr.CreationName == "FILE" || connMgr.CreationName == "FILEGz")
                    {
                        object o = connMgr.AcquireConnection(null);
                        m_connection = new TelriTor.Common.IO.FileStorageConnection { ConnectionString = o == null ? "" : o.ToString() };
                        return;
                    }
                }
                
                this.AcquireConnectionsInternal<ConnectionPropBag>(transaction);

            }
        }
        public override void ReleaseConnections()
        {
            if (m_connection == null) return;

            this.ReleaseConnectionsInternal();
            
        }

        /// <summary>
        /// Creates a new CsvGenArgs on every call, so every csvArgs-backed property restarts from
        /// its defaults before being read again. Until the first call, csvArgs is null and those
        /// properties throw NullReferenceException.
        /// </summary>
        private void LoadPropertySafe()
        {

            csvArgs = new CsvGenArgs();
            this.LoadCommonProperties();

            AccessMode = this.GetProperty<CloudFileAccessMode>("AccessMode", CloudFileAccessMode.Direct);
            if (AccessMode == CloudFileAccessMode.Variable) {
                FilePathVariable = this.GetProperty<string>("FilePathVariable", "");

                // The variable must hold a string or null; any other type makes this cast throw.
                FilePath = (string)ReadVariable(FilePathVariable);

            }
            else FilePath = this.GetProperty<string>("FilePath", "");

            FilePath = ReplaceVariablePlaceholders(FilePath, null, true);

            // With no path from the property or the variable, the path comes from the acquired
            // file connection: a FileStorageConnection's ConnectionString, or m_connection itself
            // when it is a string.
            if (string.IsNullOrEmpty(FilePath))//Use fileconnect
            {
                TelriTor.Common.IO.FileStorageConnection connStr = m_connection as TelriTor.Common.IO.FileStorageConnection;
                string oldConnStr = m_connection as string;
                if (connStr != null)
                    FilePath = connStr.ConnectionString;
                else if (oldConnStr != null)
                    FilePath = oldConnStr;
            }
            
            CompressionType = this.GetProperty<FileCompressionType>("CompressionType", FileCompressionType.None);
            Append = GetProperty("Append", false);
            AddFileHeader = GetProperty("AddColumnHeader", true);

            this.Columndelimiter = this.GetProperty<string>("ColumnDelimeter",",");
            
            OverwriteIfExists = GetProperty("OverwriteIfExists", false);
            QuoteDataIfNeeded = GetProperty("QuoteDataIfNeeded", true);
            QuoteChar = this.GetProperty<string>("QuoteChar","\"");

            Rowdelimiter = this.GetProperty<string>("RowDelimeter","\r\n");
            DateTimeFormat = this.GetProperty<string>("DatetimeFormat","dd-MMM-yypp hh:mm:ss");
            
            // Raw delimiter text is converted by CsvGenArgs.ParseDelimeter only after both values
            // are read.
            Rowdelimiter = CsvGenArgs.ParseDelimeter(Rowdelimiter);
            Columndelimiter = CsvGenArgs.ParseDelimeter(Columndelimiter);

            SplitFiles = GetProperty("FileSplitOption", false);
            SplitMode = this.GetProperty<SplitMode>("SplitMode", SplitMode.NumberOfRows);
            MaxRowsPerFile = (long)GetProperty("RecordLimit", 100000);
            // Goes through the setter, which also refreshes fileSizeInBytes.
            MaxSizePerFile = this.GetProperty<string>("FileSize", "10 MB");

            // Encoding is set before CharSet; each setter passes the other's current value to
            // SetEncoding.
            Encoding = this.GetProperty<EncodingType>("FileContentCodePage", EncodingType.UTF8);
            CharSet = this.GetProperty<string>("CharSet", "");

            DoNotCreateFileIfNoRows = GetProperty("DoNotCreateFileIfNoRows", false);

            EnableCustomEscapeSequence = GetProperty("EnableCustomEscapeSequence", true);
            CustomEscapeSequenceRule = this.GetProperty<string>("CustomEscapeSequenceRule", @"[^\u000A\u000D\u0009\u0020-\u007E\u0085\u00A0-\uD7FF\uE000-\uFFFD]");

            if (MultiPartHelper != null)
            {
                DisableMultiPart = GetProperty("DisableMultiPart", false);
            }
        }

        private string FilePathVariable { get; set; }
        private FileCompressionType CompressionType { get; set; }

        private CloudFileAccessMode AccessMode { get; set; }

        #region InternalMethodsAndFields

        string m_Desc;
        string m_Contact;
        string m_DisplayNameBase;

        /// <summary>
        /// Holds every CSV setting behind the proxy properties above.
        /// </summary>
        CsvGenArgs csvArgs;
        StreamWriter csvWriter;
        string actualOutputFileName;

        /// <summary>
        /// Indexed by buffer column index. True marks string, text and date columns, which are
        /// quoted when QuoteDataIfNeeded is on.
        /// </summary>
        bool[] isTextField;
        int columnCount;
        /// <summary>
        /// 0 before the first StartPart, then the 1-based number of the current split file.
        /// </summary>
        int fileSplitNumber;
        int recordCountBeforeSplit;
        /// <summary>
        /// On the multipart path, the total length of chunks already uploaded for this split file.
        /// When compression is on or stream lengths are unavailable, a running count of characters
        /// written, not encoded bytes.
        /// </summary>
        long bytesWrittenToCurrentPart;
        /// <summary>
        /// Characters written while recordCountBeforeSplit is at most 1, i.e. the header and first
        /// row of a part. It becomes the size estimate if reading the stream length fails.
        /// </summary>
        long headerAndFirstRowBytes;
        /// <summary>
        /// Last BaseStream.Length read after a flush.
        /// </summary>
        long bytesWrittenToMemoryStream;
        /// <summary>
        /// Set once reading the stream length throws; this class never clears it.
        /// </summary>
        bool disableStreamLengthOptimization;

        FileSpecs csvAdvancedFileSpec;
        ICloudStorageConnection cloudConn;
        IStreamConnection iConn;
        ICloudStorageHelper helper;

        long fileSizeInBytes;



        public override void ReinitializeMetaData()
        {
            // Properties are loaded before the base rebuilds metadata.
            AlwaysUseAllVirtualInputColumns = true;
            LoadPropertySafe();
            base.ReinitializeMetaData();
        }


        public override void PostExecute()
        {
            base.PostExecute();
            // Closes any writer still open; after a normal end of rowset it is already null.
            CleanupRes();
        }


        private void CacheFirstDataRecordIfNeeded(PipelineBuffer buffer)
        {
            // Updated for every buffer, while the type map is built only once from the first
            // buffer.
            columnCount = buffer.ColumnCount;
            if (isTextField == null)
            {
                isTextField = new bool[columnCount];

                for (int i = 0; i < columnCount; i++)
                {
                    switch (buffer.GetColumnInfo(i).DataType)
                    {
                        case DataType.DT_DATE:
                        case DataType.DT_DBDATE:
                        case DataType.DT_DBTIMESTAMP:
                        case DataType.DT_DBTIMESTAMP2:
                        case DataType.DT_WSTR:
                        case DataType.DT_STR:
                        case DataType.DT_TEXT:
                        case DataType.DT_NTEXT:
                            isTextField[i] = true;
                            break;
                        default:
                            isTextField[i] = false;
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Method to cleanup any resources including file stream
        /// </summary>
        public void CleanupRes()
        {
            try
            {
                CloseWriter();
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Does nothing unless the multipart path is active. Errors from the abort are ignored so
        /// they cannot hide the failure being handled.
        /// </summary>
        private void CancelPart()
        {
            if (!SupportsMultiPartUploadWhenUncompressed) return;
            
            try
            {
                this.MultiPartHelper.AbortRequest();
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Safe to call twice, because the field is set to null after closing. On the multipart
        /// path the record count is logged by EndPartFlush instead.
        /// </summary>
        private void CloseWriter()
        {
            if (csvWriter == null)//No rows?
                return;
            
            if (LogLevel >= LogDetailLevel.Debug)
                FireInfo("CloseWriterStarted"); 

            csvWriter.Close();
            csvWriter.Dispose();
            csvWriter = null;

            if (LogLevel >= LogDetailLevel.Debug)
                FireInfo("CloseWriterCompleted"); 

            if (!SupportsMultiPartUploadWhenUncompressed)
                this.FireInfo(string.Format("{0} records written to {1}", this.recordCountBeforeSplit, this.actualOutputFileName));
            
        }


        /// <summary>
        /// Column names are written unquoted, with the escape rule applied when enabled. A
        /// delimiter goes between names but not after the last one. Example: columns A, B, C with
        /// "," and "\r\n" give "A,B,C\r\n".
        /// </summary>
        private void WriteHeader(PipelineBuffer buffer)
        {
            int colIdx = 0;
            int columnCount = this.FirstInputColInfos.Count;
            bool doEscape = this.EnableCustomEscapeSequence;


            using (List<IColumnInfo>.Enumerator i = this.FirstInputColInfos.GetEnumerator())
            {
                while (i.MoveNext())
                {
                    var column = i.Current;

                    WriteAsDetectedDataType(csvWriter, column.Name, doEscape);

                    if (colIdx < columnCount - 1)
                    {
                        WriteAsDetectedDataType(csvWriter, Columndelimiter, false);
                    }

                    colIdx++;
                }
            }

            WriteAsDetectedDataType(csvWriter, this.Rowdelimiter, false);
        }

        private void WriteRow(PipelineBuffer buffer)
        {
            // Holds the index of the last column, so the delimiter is skipped after it.
            int columnCount = this.FirstInputColInfos.Count - 1;
            int colWriteIdx = 0;

            bool doEscape = this.EnableCustomEscapeSequence;

            foreach(var column in this.FirstInputColInfos)
            {
                TelriTor.PowerPack.Common.ColumnInfoBase cInf = (TelriTor.PowerPack.Common.ColumnInfoBase)column;
                object value = TelriTor.PowerPack.Common.SsisHelper.GetBufferValue(cInf.DataType, column.BufferColumnIndex, buffer, false);

                if (QuoteDataIfNeeded)
                {
                    // The quote character is written around every text and date column, whether or
                    // not the value contains a delimiter. Quote characters inside a text value are
                    // doubled here.
                    if (isTextField[column.BufferColumnIndex])
                    {
                        if (value is string && !string.IsNullOrEmpty(this.QuoteChar))
                            value = ((string)value).Replace(this.QuoteChar, this.QuoteChar + this.QuoteChar);
                        WriteAsDetectedDataType(this.csvWriter, this.QuoteChar, false);
                        this.WriteAsDetectedDataType(this.csvWriter, value, (TelriTor.PowerPack.Common.ColumnInfoBase)column, doEscape);
                        WriteAsDetectedDataType(this.csvWriter, this.QuoteChar, false);
                    }
                    else
                    {
                        this.WriteAsDetectedDataType(this.csvWriter, value, (TelriTor.PowerPack.Common.ColumnInfoBase)column, false);
                    }
                }
                else
                {
                    // Without quoting, no column gets the escape rule.
                    this.WriteAsDetectedDataType(this.csvWriter, value, (TelriTor.PowerPack.Common.ColumnInfoBase)column, false);
                }

                if (colWriteIdx < columnCount)
                {
                    WriteAsDetectedDataType(csvWriter, Columndelimiter, false);
                }

                colWriteIdx++;
            }

            WriteAsDetectedDataType(this.csvWriter, this.Rowdelimiter, false);

            // _rowIdx is incremented before WriteRow, so the first flush comes at row 10000 and
            // then every 10000 rows.
            if (this._rowIdx % 10000L == 0L)
            {
                this.csvWriter.Flush();

                if (LogLevel >= LogDetailLevel.Debug)
                    FireInfo("RecordCount:" + this._rowIdx.ToString() + " CSVWriteFlush");
            }

            if (SplitFiles)
            {
                if (SplitMode == SplitMode.FileSize)
                {
                    // In uncompressed size mode, each row is flushed so BaseStream.Length gives
                    // the real size. If reading it fails once, character counting takes over,
                    // starting from the header and first row estimate.
                    if (this.CompressionType == FileCompressionType.None && !disableStreamLengthOptimization)
                    {
                        this.csvWriter.Flush();

                        try
                        {
                            //This block throws NotSupportedException sometimes for unknown reason
                            this.bytesWrittenToMemoryStream = this.csvWriter.BaseStream.Length;
                        }
                        catch (Exception)
                        {
                            disableStreamLengthOptimization = true;
                            this.bytesWrittenToCurrentPart = headerAndFirstRowBytes;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passed to FireInfo as a delegate, so the string is formatted only when that call
        /// evaluates it.
        /// </summary>
        private string FormatNewFileUploadText()
        {
            return string.Format("Starting new file. Part:{0} Records:{1} Bytes:{2}", fileSplitNumber, recordCountBeforeSplit, bytesWrittenToCurrentPart);
        }

        #endregion

        #region Defers From DataWriter/CsvWriter

        /// <summary>
        /// Only DT_DBTIMESTAMP, DT_DBDATE, DT_DBTIMESTAMP2 and DT_DBTIMESTAMPOFFSET go through
        /// DateTimeFormat, using invariant culture. Other date types, and values that are neither
        /// DateTime nor DateTimeOffset, are written as they are. Byte arrays become Base64 text.
        /// </summary>
        private void WriteAsDetectedDataType(StreamWriter content, object value, ColumnInfoBase column, bool doCSVEscape)
        {

            if (column.DataType == DataType.DT_DBTIMESTAMP || column.DataType == DataType.DT_DBDATE || column.DataType == DataType.DT_DBTIMESTAMP2 || column.DataType == DataType.DT_DBTIMESTAMPOFFSET)
            {
                if (!string.IsNullOrEmpty(DateTimeFormat))
                {
                    if (value is DateTime)
                    {
                        WriteAsDetectedDataType(content, ((DateTime)value).ToStringInvariant(DateTimeFormat), doCSVEscape);
                        return;
                    }
                    if (value is DateTimeOffset)
                    {
                        WriteAsDetectedDataType(content, ((DateTimeOffset)value).ToStringInvariant(DateTimeFormat), doCSVEscape);
                        return;

                    }

                    WriteAsDetectedDataType(content, value, doCSVEscape);
                    return;
                }
            }

            if (value is byte[])
            {
                // binary data is written as base64 encoded text
                WriteAsDetectedDataType(content, (byte[])value);
                return;
            }

            WriteAsDetectedDataType(content, value, doCSVEscape);

        }


        /// <summary>
        /// Single sink for all output. The replacement rule runs only for strings when doCSVEscape
        /// is set and CustomEscapeSequenceRuleLookup is non-null. The finally block updates the
        /// size counters even if the write throws.
        /// </summary>
        private void WriteAsDetectedDataType(StreamWriter sw, object data, bool doCSVEscape)
        {
            string str = data as string;
            try
            {
                if (doCSVEscape && str != null)
                {
                    //Conditional block for better performance
                    if (csvArgs.CustomEscapeSequenceRuleLookup != null)
                    {
                        if (csvArgs.CustomEscapeForNullEnabled && DataHelper.IsNull(data))
                        {
                            str = csvArgs.CustomEscapeForNullValue;
                        }
                        else
                        {
                            str = DataExportHelper.ApplyCustomReplaceRules(csvArgs, str);
                        }
                    }
                    sw.Write(str);
                    return;
                }

                sw.Write(data);
            }
            finally
            {
                if (SplitFiles && SplitMode == SplitMode.FileSize)
                {
                    // Here sizes are counted as string lengths in characters, not encoded bytes,
                    // so multi-byte encodings make the estimate lower than the real file size.
                    if (disableStreamLengthOptimization || CompressionType != FileCompressionType.None)
                    {
                        if (str == null)
                            str = CommonUtil.GetSafeString(data, "");

                        this.bytesWrittenToCurrentPart += str.Length;
                    }
                    else if (recordCountBeforeSplit <= 1)
                    {
                        if (str == null)
                            str = CommonUtil.GetSafeString(data, "");

                        this.headerAndFirstRowBytes += str.Length;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the Base64 text without the escape rule.
        /// </summary>
        private void WriteAsDetectedDataType(StreamWriter sw, byte[] bytes)
        {
            WriteAsDetectedDataType(sw, CryptUtil.Base64Encode(bytes), false);
        }

        #endregion
    }
}
