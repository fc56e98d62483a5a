// The settings of one Redshift bulk load and what the load reports back, written from its callers
// (RedshiftTransferManager and the Redshift data transfer task).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using TelriTor.AWS.Storage;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;

namespace TelriTor.AWS.Redshift
{
    public enum RedshiftDataTransferAction
    {
        ImportLocalFilesToRedshift,
        TransferFromSourceToTarget,
        // The data transfer task's names for the same two loads.
        LoadDataFromStage = ImportLocalFilesToRedshift,
        LoadDataFromSourceQuery = TransferFromSourceToTarget
    }

    public enum RedshiftDataTransferEndPointType
    {
        SqlQuery,
        LocalFileSystem,
        Redshift
    }

    public class RedshiftDataTransferException : Exception
    {
        public RedshiftDataTransferException(string message) : base(message) { }
    }

    /// <summary>
    /// One row of the load-commit statistics for a file that COPY read.
    /// </summary>
    public class LoadStats
    {
        public string FileName;
        public long LinesScanned;
        public int Errors;
        public string Status;
    }

    /// <summary>
    /// Timings and totals of one transfer, filled by RedshiftTransferManager.
    /// </summary>
    public class TransferCounters
    {
        public int _totalFilesTransferred;
        public long _totalBytesToTransfer;
        public double _totalUploaddataTimeSec;
        public double _fileGenTimeSec;
        public double _compressTimeSec;
        public double _uploadTimeSec;
        public double _srcArchiveTimeSec;
        public double _tgtArchiveTimeSec;
        public double _truncateTimeSec;
        public double _copyTimeSec;
    }

    public class RedshiftStorageEncryptionSettings
    {
        public bool ServerSideEncrypt;
        public bool ClientSideEncrypt;
        public string ClientSideEncryptionKey;
        public AmazonStorageClass StorageClass;
        public AmazonStoragePermission Permission;
    }

    /// <summary>
    /// Log levels of the transfer manager, on the scale of LogDetailLevel.
    /// </summary>
    public static class ZappyLogLevel
    {
        public const LogDetailLevel LOG_DEBUG = LogDetailLevel.Debug;
        public const LogDetailLevel LOG_TRACE = LogDetailLevel.All;
    }

    public class RedshiftTransferArgs
    {
        public RedshiftTransferArgs()
        {
            GenerateNewId();
        }

        /// <summary>
        /// Gives the next load its own id (a task run again in a loop).
        /// </summary>
        public void GenerateNewId()
        {
            Id = DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Unique id of this load. Every staged file name carries it, so the load statistics and
        /// errors of this load can be found by file name.
        /// </summary>
        public string Id { get; private set; }

        public string FilePrefixAndId => "rs_" + Id + "_";

        public RedshiftDataTransferAction Action { get; set; } = RedshiftDataTransferAction.TransferFromSourceToTarget;

        public RedshiftDataTransferEndPointType SourceType =>
            Action == RedshiftDataTransferAction.ImportLocalFilesToRedshift ? RedshiftDataTransferEndPointType.LocalFileSystem : RedshiftDataTransferEndPointType.SqlQuery;

        public RedshiftDataTransferEndPointType TargetType => RedshiftDataTransferEndPointType.Redshift;

        public bool IsSourceFile => SourceType == RedshiftDataTransferEndPointType.LocalFileSystem;

        public bool IsTargetRedshift => TargetType == RedshiftDataTransferEndPointType.Redshift;

        public bool IsTargetFile => TargetType == RedshiftDataTransferEndPointType.LocalFileSystem;

        public bool IsSourceRedshift => SourceType == RedshiftDataTransferEndPointType.Redshift;

        #region Connections
        public string SourceConnectionId { get; set; }
        public string TargetConnectionId { get; set; }
        public string SourceStageConnectionId { get; set; }
        public string TargetStageConnectionId { get; set; }
        public ICloudStorageConnection SourceStageConnection { get; set; }
        public DriverType SourceDriverType { get; set; }
        public IDbConnection SourceDbConnection { get; set; }
        public IDbConnection TargetDbConnection { get; set; }
        public ICloudStorageConnection TargetStageConnection { get; set; }
        public bool PopulateDbConnectionFromConnStr { get; set; }
        public bool CloseConnectionWhenDone { get; set; } = true;
        public bool RetainSourceConnection { get; set; }
        public bool RetainTargetConnection { get; set; }
        #endregion

        #region Source and staging
        public string SourceQuery { get; set; }

        /// <summary>
        /// The source query as entered, placeholders kept; SourceQuery is what runs.
        /// </summary>
        public string SourceQueryOriginal { get; set; }
        public string SourcePath { get; set; }
        public bool IncludeFilesFromSubFolders { get; set; }
        public bool IsSourceFilesCompressed { get; set; }
        public bool AlwaysCompressFilesBeforeTransfer { get; set; }
        public string SourceStagePath { get; set; }
        public string TargetStagePath { get; set; }
        public string TargetPath { get; set; }
        public bool SplitFiles { get; set; }
        public long MaxRowsPerFile { get; set; }
        public long MaxRowsAllFiles { get; set; }
        public string Culture { get; set; }
        public ArchiveSetting SourceArchiveSettings { get; set; } = new ArchiveSetting();
        public ArchiveSetting SourceStageArchiveSettings { get; set; } = new ArchiveSetting();
        public ArchiveSetting TargetStageArchiveSettings { get; set; } = new ArchiveSetting();
        public RedshiftStorageEncryptionSettings StorageEncryptionSettings { get; set; } = new RedshiftStorageEncryptionSettings();
        public string S3Region { get; set; }
        public int MaxParallelThreads { get; set; }
        public bool ThrowErrorIfSourceDataMissing { get; set; }
        public bool ValidateBeforeTransfer { get; set; } = true;

        /// <summary>
        /// Export settings of the source query; FixMissingValues fills them from these args.
        /// </summary>
        public CsvGenArgs FileSettings { get; set; } = new CsvGenArgs();

        public bool ShouldCompress => AlwaysCompressFilesBeforeTransfer && !IsSourceFilesCompressed;
        #endregion

        #region Target and COPY options
        public string TargetTable { get; set; }
        public string TargetColumns { get; set; }
        public bool CreateMissingTable { get; set; }
        public bool TruncateTargetBeforeLoad { get; set; }
        public bool DoNotUseTransactionForTruncate { get; set; }
        public bool DoNotDeleteStageFilesOnCopyFailure { get; set; }
        public bool EscapeSystemChars { get; set; }
        public bool UseManifest { get; set; }
        public bool UseCustomCreds { get; set; }
        public string CustomCredentials { get; set; }
        public string DelimiterForColumn { get; set; }
        public string DateFormat { get; set; }
        public int NumberOfInitialRowsToSkip { get; set; }
        public bool FirstRowHasColumnNames { get; set; } = true;
        public bool TreatEmptyStringAsNull { get; set; }
        public bool TreatBlankStringAsNull { get; set; }
        public bool QuotesAroundValue { get; set; }
        public bool UpdateStatisticsAfterLoad { get; set; }
        public bool TestLoad { get; set; }
        public bool AllowMissingTrailingColumns { get; set; }
        public bool AllowInvalidCharacters { get; set; }
        public string ReplaceInvalidCharacterWith { get; set; }
        public bool IgnoreBlankLines { get; set; }
        public bool TruncateStringToFitTarget { get; set; }
        public bool IgnoreInvalidDateFormat { get; set; }
        public string NullStringAs { get; set; }
        public int MaxAllowedErrorsBeforeFail { get; set; }
        public bool TrimTrailingBlank { get; set; }
        public bool RoundDecimalRatherThanTruncate { get; set; }
        public bool EnableIdentityColumnInsert { get; set; }
        public string LoadOptions { get; set; }

        public string TargetTableQuoted => QuoteNames(TargetTable, ".");

        public string TargetColumnsQuoted => QuoteNames(TargetColumns, ",");

        /// <summary>
        /// DateFormat turned from .NET notation into Redshift's, e.g. "yyyy-MM-dd HH:mm:ss" gives
        /// "YYYY-MM-DD HH24:MI:SS".
        /// </summary>
        public string DateFormatForRedshiftCopy
        {
            get
            {
                if (string.IsNullOrEmpty(DateFormat)) return DateFormat;
                return DateFormat.Replace("yyyy", "YYYY").Replace("dd", "DD").Replace("HH", "HH24")
                    .Replace("mm", "MI").Replace("ss", "SS");
            }
        }
        #endregion

        #region Logging, results and audit
        public string LogFile { get; set; }
        public bool EnableLogToConsole { get; set; }
        public string LogMaskedCopyCommand { get; set; }
        public string LastCopyError { get; set; }
        public long LastCopyCount { get; set; }
        public int LastQueryId { get; set; }
        public List<LoadStats> FileLoadStats { get; } = new List<LoadStats>();

        public string AuditVariableCopyId { get; set; }
        public string AuditVariableErrorMessage { get; set; }
        public string AuditVariableRawSummary { get; set; }
        public string AuditVariableTotalErrors { get; set; }
        public string AuditVariableTotalFilesLoaded { get; set; }
        public string AuditVariableTotalRowsLoaded { get; set; }

        /// <summary>
        /// Writes a value to a package variable by name; set by the task that runs the load.
        /// </summary>
        public Action<string, object> WriteVariableFunction;

        /// <summary>
        /// Reads a package variable by name; set by the task that runs the load.
        /// </summary>
        public Func<string, object> ReadVariableFunction;

        /// <summary>
        /// Writes the results of the last load to the audit variables that are set.
        /// </summary>
        public void UpdateAuditInfo(TransferCounters counters)
        {
            if (WriteVariableFunction == null) return;

            WriteAudit(AuditVariableCopyId, LastQueryId);
            WriteAudit(AuditVariableErrorMessage, LastCopyError ?? "");
            WriteAudit(AuditVariableTotalRowsLoaded, LastCopyCount);
            WriteAudit(AuditVariableTotalFilesLoaded, FileLoadStats.Count);
            WriteAudit(AuditVariableTotalErrors, FileLoadStats.Sum(s => s.Errors));
            WriteAudit(AuditVariableRawSummary, string.Format(
                "TotalSec={0:N2};FileGenSec={1:N2};CompressSec={2:N2};UploadSec={3:N2};TruncateSec={4:N2};CopySec={5:N2};ArchiveSec={6:N2};FilesUploaded={7};BytesUploaded={8}",
                counters._totalUploaddataTimeSec, counters._fileGenTimeSec, counters._compressTimeSec, counters._uploadTimeSec,
                counters._truncateTimeSec, counters._copyTimeSec, counters._tgtArchiveTimeSec, counters._totalFilesTransferred, counters._totalBytesToTransfer));
        }

        private void WriteAudit(string variable, object value)
        {
            if (!string.IsNullOrEmpty(variable))
                WriteVariableFunction(variable, value);
        }
        #endregion

        /// <summary>
        /// Staged S3 path of this load's files, up to and including the file prefix, e.g.
        /// "bucket/folder/rs_{Id}_". withDataSource (or withProtocol) adds "s3://", the form COPY
        /// takes as its data source.
        /// </summary>
        public string GetS3FilePathWithPrefix(bool withProtocol, bool withDataSource = false)
        {
            string path = FileSpecs.EnsureEndsWithSlash(FileSpecs.TrimStartSlash((TargetStagePath ?? "").Replace('\\', '/')), "/") + FilePrefixAndId;
            return (withProtocol || withDataSource ? "s3://" : "") + path;
        }

        /// <summary>
        /// Points the export of the source query at the source stage folder, under a name that
        /// starts with this load's prefix and id.
        /// </summary>
        public void UpdatePathForCsv()
        {
            if (IsSourceFile)
            {
                if (!string.IsNullOrEmpty(SourceStagePath) && !string.IsNullOrEmpty(SourcePath))
                    FileSettings.DestinationFile = Path.Combine(SourceStagePath, Path.GetFileName(SourcePath));
                return;
            }

            if (!string.IsNullOrEmpty(SourceStagePath))
                FileSettings.DestinationFile = Path.Combine(SourceStagePath, FilePrefixAndId + "data.part");
        }

        /// <summary>
        /// Fills what the load needs and was not set: the export settings from these args, and a
        /// column delimiter that the export and COPY share.
        /// </summary>
        public void FixMissingValues()
        {
            if (string.IsNullOrEmpty(DelimiterForColumn))
                DelimiterForColumn = ",";

            UpdatePathForCsv();

            if (IsSourceFile) return;

            FileSettings.Connection = SourceDbConnection;
            FileSettings.SQLQuery = SourceQuery;
            FileSettings.Columndelimiter = DelimiterForColumn;
            FileSettings.FirstRowHasColumnNames = FirstRowHasColumnNames;
            FileSettings.QuotesAroundValue = QuotesAroundValue;
            FileSettings.SplitFiles = SplitFiles;
            if (MaxRowsPerFile > 0)
                FileSettings.MaxRowsPerFile = MaxRowsPerFile;
            FileSettings.MaxRowsToExport = MaxRowsAllFiles;
            if (!string.IsNullOrEmpty(Culture))
                FileSettings.Culture = Culture;
            if (!string.IsNullOrEmpty(NullStringAs))
                FileSettings.Nullstring = NullStringAs;
        }

        /// <summary>
        /// Limits of the source query's export.
        /// </summary>
        public void SetLimits(Limit limit)
        {
            FileSettings.SetLimits(limit);
        }

        /// <summary>
        /// Checks the settings a load needs, without touching any connection.
        /// </summary>
        public bool Validate(out string message)
        {
            message = "";
            if (IsSourceFile && string.IsNullOrEmpty(SourcePath))
                message = "Please specify a valid source file(s) path";
            else if (!IsSourceFile && string.IsNullOrEmpty(SourceQuery))
                message = "Please specify a valid sql query to extract data";
            else if (string.IsNullOrEmpty(TargetStagePath))
                message = "Please specify a valid target stage folder path";
            else if (string.IsNullOrEmpty(TargetTable))
                message = "Please specify a valid target table";

            return message == "";
        }

        /// <summary>
        /// Double-quotes each part of a name list, e.g. "public.cust" gives "\"public\".\"cust\"";
        /// parts already quoted are kept.
        /// </summary>
        private static string QuoteNames(string names, string separator)
        {
            if (string.IsNullOrWhiteSpace(names)) return names;
            return string.Join(separator, names.Split(separator[0]).Select(n => n.Trim())
                .Select(n => n.StartsWith("\"") ? n : "\"" + n + "\""));
        }
    }
}
