using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using TelriTor.AWS.Storage;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.IO;
using TelriTor.Common.Web;
using TelriTor.PostgreSql;
using Npgsql;

namespace TelriTor.AWS.Redshift
{
    public class RedshiftTransferManager : LoggerBase, IDisposable, ILimitSupport
    {
        IDbConnection _connRedShift;
        readonly AmazonStorageConnection _connS3;
        Func<IDbConnection> _funAquireConnection;
        RedshiftTransferArgs _arg;
        Stopwatch _timer;

        const string MANIFEST_EXT = ".manifest";

        private AmazonStorageHelper helper = new AmazonStorageHelper();
        private TransferCounters _counters = new TransferCounters();

        #region COPIED FROM UPDATE UTIL (Keep in sync)

        Limit Limit;

        #region Constructor

        public RedshiftTransferManager(IDbConnection connRedshift, AmazonStorageConnection connS3) : this(connRedshift, connS3, null) { }

        public RedshiftTransferManager(IDbConnection connRedshift, AmazonStorageConnection connS3, Func<IDbConnection> funAquireConnection)
        {
            _connRedShift = connRedshift;
            _connS3 = connS3;
            _funAquireConnection = funAquireConnection;
            helper.NotifyStorageAction += helper_NotifyStorageAction;
        }

        public IDbConnection ConnectionRedshift => _connRedShift;

        public AmazonStorageConnection ConnectionS3 => _connS3;

        /// <summary>
        /// Returns true only when the connection object was disposed and was replaced through
        /// _funAquireConnection. Callers holding their own copy of the connection must store the
        /// returned ref value, or they keep using the disposed one. The replacement is also written
        /// to _connRedShift and to the current args. An already open connection is left as is.
        /// </summary>
        private bool ConnectRedshift(ref IDbConnection connRedShift, ILogger logger)
        {
            try
            {
                if (logger != null && logger.LogLevel >= ZappyLogLevel.LOG_TRACE)
                {
                    logger.FireInfo($">>>> Calling {nameof(ConnectRedshift)}-Start.");
                }
                if (connRedShift.State != ConnectionState.Open)
                    connRedShift.Open();
                if (logger != null && logger.LogLevel >= ZappyLogLevel.LOG_TRACE)
                {
                    logger.FireInfo($">>>> Calling {nameof(ConnectRedshift)}-End.");
                }
            }
            catch (ObjectDisposedException)
            {
                if (logger != null && logger.LogLevel >= ZappyLogLevel.LOG_TRACE)
                {
                    if (_funAquireConnection == null)
                    {
                        logger.FireInfo(">>>> Connection was disposed. Cannot recreate connection because funAquireConnection is null .");
                    }
                }
                // With no factory there is no way to rebuild a disposed connection, so the
                // original ObjectDisposedException propagates.
                if (this._funAquireConnection == null) throw;
                if (logger != null && logger.LogLevel >= ZappyLogLevel.LOG_TRACE)
                {
                    logger.FireInfo($">>>> Connection was disposed. Recreating connection.");
                }
                connRedShift = this._funAquireConnection();
                this._connRedShift = connRedShift;
                if (this._arg != null)
                    this._arg.TargetDbConnection = connRedShift;
                return true;
            }
            return false;
        }

        private void helper_NotifyStorageAction(object sender, ActionEventArg e)
        {
            FireMessage(e);
        }

        public DataTable QueryAsDataTable(string sql, int timeout = 0, ILogger logger = null)
        {
            ConnectRedshift(ref _connRedShift, logger);

            Npgsql.NpgsqlConnection conn = (Npgsql.NpgsqlConnection)this._connRedShift;
            Npgsql.NpgsqlCommand cmd = null;
            try
            {
                if (logger != null && logger.LogLevel >= ZappyLogLevel.LOG_TRACE)
                {
                    logger.FireInfo($">>>> Calling {nameof(QueryAsDataTable)} -> CreateCommand.");
                }
                cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                if (timeout > 0)
                    cmd.CommandTimeout = timeout;

                Npgsql.NpgsqlDataAdapter da = new Npgsql.NpgsqlDataAdapter(cmd);
                DataTable ds = new DataTable();
                if (logger != null && logger.LogLevel >= ZappyLogLevel.LOG_TRACE)
                {
                    logger.FireInfo($">>>> Calling {nameof(QueryAsDataTable)} -> Fill.");
                }
                da.Fill(ds);

                return ds;
            }
            catch (Exception ex)
            {
                if (logger != null && logger.LogLevel >= ZappyLogLevel.LOG_TRACE)
                {
                    logger.FireInfo($">>>> Calling {nameof(QueryAsDataTable)} Error -> {ex}");
                }
                return RetryQueryAsDataTableIfBroken(ex, conn, cmd, logger);
            }
        }

        private static DataTable RetryQueryAsDataTableIfBroken(Exception ex, IDbConnection conn, IDbCommand cmd, ILogger logger)
        {
            return RetryIfBroken(() =>
            {
                RedshiftExtensions.EnsureConnectionIsOpen(conn, false,logger);
                Npgsql.NpgsqlDataAdapter da = new Npgsql.NpgsqlDataAdapter((Npgsql.NpgsqlCommand)cmd);
                DataTable ds = new DataTable();
                da.Fill(ds);
                return ds;
            }, conn, ex, logger);
        }

        /// <summary>
        /// Wrapper over the args' target connection. If ConnectRedshift replaced a disposed
        /// connection, the new one is written back to the args so later steps use it.
        /// </summary>
        private object ExecuteScalar(RedshiftTransferArgs connRedShift, string sql, int timeout = 0, ILogger logger = null)
        {
            IDbConnection conn = connRedShift.TargetDbConnection;
            if (ConnectRedshift(ref conn, logger))
                connRedShift.TargetDbConnection = conn;
            return ExecuteScalar(ref conn, sql, timeout, logger);
        }

        private int ExecuteQuery(RedshiftTransferArgs connRedShift, string sql, int timeout = 0,
            ILogger logger = null)
        {
            IDbConnection conn = connRedShift.TargetDbConnection;
            if (ConnectRedshift(ref conn, logger))
                connRedShift.TargetDbConnection = conn;
            return ExecuteQuery(ref conn, sql, timeout, logger);
        }

        private int ExecuteQuery(ref IDbConnection conn, string sql, int timeout = 0, ILogger logger = null)
        {
            // The unboxing cast assumes ExecuteNonQuery returned an int. The retry path returns
            // the same type.
            return (int)ExecuteQueryInternal(ref conn, sql, timeout, logger);
        }

        private object ExecuteScalar(ref IDbConnection conn, string sql, int timeout = 0, ILogger logger = null)
        {
            // type 1 selects ExecuteScalar. Any other value runs ExecuteNonQuery.
            var result = ExecuteQueryInternal(ref conn, sql, timeout, logger, 1);
            return result ?? null;
        }

        private static string MaskCredentials(string sql)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;
            // Replaces the quoted text after "credentials" with '***' so COPY statements can be
            // logged. Only a single-quoted value right after the keyword is masked; other forms of
            // secret in the SQL text pass through unchanged.
            return Regex.Replace(sql, @"credentials\s+'[^']*'", "credentials '***'", RegexOptions.IgnoreCase);
        }

        private object ExecuteQueryInternal(ref IDbConnection conn, string sql, int timeout = 0, ILogger logger = null, int type = 0)
        {
            ConnectRedshift(ref conn, logger);
            conn.EnsureConnectionIsOpen(false, logger);
            IDbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            // Falls back to this manager as the logger, so the debug log below always has a
            // target.
            logger = logger ?? this;
            // Logs at most 3000 characters of the masked SQL text. The "(truncated)" marker
            // depends on the length of the unmasked text.
            if (logger.LogLevel >= ZappyLogLevel.LOG_DEBUG)
                logger.FireInfo("ExecuteQuery: "+TelriTor.Common.CommonUtil.Left(MaskCredentials(cmd.CommandText),3000) + (cmd.CommandText.Length > 3000 ? "... (truncated)":""));

            if (timeout > 0)
                cmd.CommandTimeout = timeout;
            try
            {
                if(type==1)
                    return cmd.ExecuteScalar();

                return cmd.ExecuteNonQuery();
            }
            catch (Exception ex){
                if(type==1)
                    return RetryExecuteScalerIfBroken(ex, conn, cmd, logger);

                return RetryExecuteNonQueryIfBroken(ex, conn, cmd, logger);
            }
        }

        private static IDataReader RetryExecuteReaderIfBroken(Exception ex, IDbConnection conn, IDbCommand cmd, ILogger logger)
        {
            return RetryIfBroken(()=> {
                conn.EnsureConnectionIsOpen(false, logger);
                return cmd.ExecuteReader();
            },conn,ex, logger);
        }
        private static object RetryExecuteScalerIfBroken(Exception ex, IDbConnection conn, IDbCommand cmd, ILogger logger)
        {
            return RetryIfBroken(() => {
                conn.EnsureConnectionIsOpen(false, logger);
                return cmd.ExecuteScalar();
            }, conn, ex, logger);
        }

        /// <summary>
        /// Turns the UNLISTEN-not-supported error into a message that tells the user to switch off
        /// pooling. Any other exception passes without effect and the caller rethrows it.
        /// </summary>
        public static void ThrowUnlistenError(Exception ex)
        {
            if (IsUnlistenCommandError(ex))
            {
                throw new Exception(
                    "ERROR: 0A000: SQL command UNLISTEN not supported. Try to set Pooling=false in Redshift connection manager (Check connection property grid if you don't see on UI).");
            }
        }

        /// <summary>
        /// The match is a case-insensitive substring test on the message text, so it depends on the
        /// server's exact wording.
        /// </summary>
        public static bool IsUnlistenCommandError(Exception ex)
        {
            return ex.Message.ToLowerInvariant()
                .Contains("error: 0a000: sql command \"unlisten *\" not supported");
        }

        private static T RetryExecuteForMars<T>(Func<T> fun,ILogger logger)
        {
            string exThrowText = "There is already an open DataReader associated with this Command which must be closed first";
            string logText = "Looks like other thread is executing parallel query on the same connection...";
            return CommonUtil.RunWithRetry<T, Exception>(fun, 6, 5, exThrowText, "PerformAction", null, logText);
        }
        /// <summary>
        /// Detects the ADO.NET error raised when a second command runs while a reader is still open
        /// on the same connection. The check is case-insensitive.
        /// </summary>
        public static bool IsMarsError(Exception ex)
        {
            string txt = "There is already an open DataReader associated with this Command which must be closed first";
            if (ex.Message.ToLowerInvariant()
                .Contains(txt.ToLowerInvariant()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Central recovery path for a failed command. A "already an open DataReader" error is
        /// retried through RunWithRetry with the parameters 6 and 5. A "connection is broken" error
        /// forces a reopen and retries once, wrapping any second failure with the first exception
        /// as the inner one. Any other error is rethrown, after being turned into the pooling hint
        /// when it is the UNLISTEN error.
        /// </summary>
        private static T RetryIfBroken<T>(Func<T> fun, IDbConnection conn, Exception ex,ILogger logger)
        {
            if (IsMarsError(ex))
            {
                return RetryExecuteForMars(fun,logger);
            }
            if (ex.Message.ToLowerInvariant().Contains("connection is broken"))
            {
                try
                {
                    conn.EnsureConnectionIsOpen(true);
                    //Retry
                    return fun();
                }
                catch (Exception exRetry)
                {
                    throw new Exception("Retry failed=>" + exRetry.Message, ex);
                }
            }

            ThrowUnlistenError(ex);
            // "throw ex" resets the stack trace of the original exception, so callers see this
            // line as the origin.
            throw ex;
        }
        private static int RetryExecuteNonQueryIfBroken(Exception ex,IDbConnection conn, IDbCommand cmd, ILogger logger)
        {
            return RetryIfBroken(()=> {
                conn.EnsureConnectionIsOpen(false, logger);
                return cmd.ExecuteNonQuery();
            },conn,ex, logger);
        }


        /// <summary>
        /// Public entry points work on _connRedShift by reference, so a reconnect inside them
        /// replaces the shared connection.
        /// </summary>
        public int ExecuteQuery(string sql, int timeout = 0, ILogger logger = null)
        {
            return ExecuteQuery(ref _connRedShift, sql, timeout, logger);
        }
        public object ExecuteScalar(string sql, int timeout = 0, ILogger logger = null)
        {
            ConnectRedshift(ref _connRedShift, logger);

            IDbConnection conn = _connRedShift;
            conn.EnsureConnectionIsOpen(false, logger);
            IDbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            if (timeout > 0)
                cmd.CommandTimeout = timeout;

            try
            {
                return cmd.ExecuteScalar();
            }
            catch (Exception ex)
            {
                return RetryExecuteScalerIfBroken(ex, conn, cmd, logger);
            }
        }

        /// <summary>
        /// On success the reader is returned still open. The caller must close it before issuing
        /// another command on this connection, or later calls hit the open-DataReader error.
        /// </summary>
        public IDataReader ExecuteReader(string sql, int timeout = 0, ILogger logger = null)
        {
            ConnectRedshift(ref _connRedShift, logger);

            IDbConnection conn = _connRedShift;
            conn.EnsureConnectionIsOpen(false, logger);
            IDbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            if (timeout > 0)
                cmd.CommandTimeout = timeout;

            try
            {
                return cmd.ExecuteReader();
            }
            catch (Exception ex)
            {
                return RetryExecuteReaderIfBroken(ex, conn, cmd, logger);
            }
        }
        #endregion

        /// <summary>
        /// These properties are views over _counters. Their values are what UpdateAuditInfo
        /// receives at the end of a load.
        /// </summary>
        private int _totalFilesTransferred { get { return _counters._totalFilesTransferred; } set { _counters._totalFilesTransferred = value; } }
        private long _totalBytesToTransfer { get { return _counters._totalBytesToTransfer; } set { _counters._totalBytesToTransfer = value; } }

        #region Timing Info

        private double _totalUploaddataTimeSec { get { return _counters._totalUploaddataTimeSec; } set { _counters._totalUploaddataTimeSec = value; } }

        private double _fileGenTimeSec { get { return _counters._fileGenTimeSec; } set { _counters._fileGenTimeSec = value; } }

        private double _compressTimeSec { get { return _counters._compressTimeSec; } set { _counters._compressTimeSec = value; } }

        private double _uploadTimeSec { get { return _counters._uploadTimeSec; } set { _counters._uploadTimeSec = value; } }

        private double _srcArchiveTimeSec { get { return _counters._srcArchiveTimeSec; } set { _counters._srcArchiveTimeSec = value; } }

        private double _tgtArchiveTimeSec { get { return _counters._tgtArchiveTimeSec; } set { _counters._tgtArchiveTimeSec = value; } }

        private double _truncateTimeSec { get { return _counters._truncateTimeSec; } set { _counters._truncateTimeSec = value; } }

        private double _copyTimeSec { get { return _counters._copyTimeSec; } set { _counters._copyTimeSec = value; } }

        /// <summary>
        /// Only one stopwatch is shared. StartTimer replaces it, so timed phases must not overlap
        /// or nest.
        /// </summary>
        private Stopwatch StartTimer()
        {
            _timer = Stopwatch.StartNew();
            return _timer;
        }

        private double StopTimer(ref double variable)
        {
            variable = StopTimer();
            return variable;
        }
        /// <summary>
        /// Returns 0 when no timer was ever started.
        /// </summary>
        private double StopTimer()
        {

            if (_timer == null)
                return 0;

            _timer.Stop();
            return _timer.Elapsed.TotalSeconds;
        }
        

        #endregion

        #endregion


        #region DataCopy Routines

        /// <summary>
        /// Top-level entry. Connections opened here from connection strings are closed in the
        /// finally block, subject to CloseConnectionWhenDone and the Retain flags. The logger is
        /// always closed, even when the call fails.
        /// </summary>
        public void TransferData(RedshiftTransferArgs args)
        {
            this._arg = args;
            bool openConns = false;
            SetLogging(args);
            SetS3Options(args);
            try
            {
                if (args.PopulateDbConnectionFromConnStr)
                {
                    openConns = true;
                    PopulateDBConnections(args); //If Connection String property set
                }
                else
                {
                    // With supplied connections, a Redshift target falls back to the connection
                    // given to the constructor.
                    if (args.TargetDbConnection == null && args.IsTargetRedshift)
                        args.TargetDbConnection = _connRedShift;
                }

                args.FixMissingValues();

                string exMsg;
                // The out message is discarded. Whether a validation failure stops the transfer
                // depends on Validate itself.
                if (args.ValidateBeforeTransfer)
                    args.Validate(out exMsg);

                if (args.Action == RedshiftDataTransferAction.ImportLocalFilesToRedshift
                    || args.Action == RedshiftDataTransferAction.TransferFromSourceToTarget)
                {
                    ImportToRedshift(args);
                    return;
                }

                // Any action other than the two import variants is rejected.
                throw new NotImplementedException(string.Format("Transfer option {0} not implemented", args.Action));
            }
            finally
            {
                if (openConns)
                {
                    if (this.LogLevel >= ZappyLogLevel.LOG_TRACE)
                    {
                        this.FireInfo($"Calling {nameof(CloseOpenConnections)}");
                    }
                    CloseOpenConnections(args);
                }
                this.CloseLogger();
            }

        }
        /// <summary>
        /// Encryption and storage defaults are applied to the shared helper before any upload.
        /// Client-side encryption is handled separately in the COPY text and the manifest upload.
        /// </summary>
        private void SetS3Options(RedshiftTransferArgs args)
        {
            if (args.StorageEncryptionSettings != null)
            {
                var encset = args.StorageEncryptionSettings;
                var encryptMode = AmazonStorageEncryptionMode.Default;
                if (encset.ServerSideEncrypt)
                {
                    encryptMode = AmazonStorageEncryptionMode.EncryptServerSide;
                }
                helper.SetDefaults(encset.Permission, encset.StorageClass.ToString(),
                    encryptMode, null);
            }
        }
        /// <summary>
        /// Accepts either an IDbConnection or a PgsqlConnectionBase. A retained connection is left
        /// open.
        /// </summary>
        private void CloseConnection(object conn, bool retainConnection)
        {
            if (conn != null && retainConnection == false)
            {
                IDbConnection dConn = conn as IDbConnection;
                if (dConn != null)
                {
                    dConn.Close();
                    return;
                }

                PgsqlConnectionBase cBase = conn as PgsqlConnectionBase;
                if (cBase != null)
                    cBase.Disconnect();
            }
        }

        private void CloseOpenConnections(RedshiftTransferArgs args)
        {
            if (!args.CloseConnectionWhenDone)
                return;

            CloseConnection(args.SourceDbConnection, args.RetainSourceConnection);
            CloseConnection(args.TargetDbConnection, args.RetainTargetConnection);
        }


        private void SetLogging(RedshiftTransferArgs args)
        {
            this.EnableFileLogging = false;
            if (!string.IsNullOrEmpty(args.LogFile))
                this.EnableFileLogging = true;
            this.EnableConsoleLogging = args.EnableLogToConsole;
            this.LogFile = args.LogFile;
        }

        private void PopulateDBConnections(RedshiftTransferArgs args)
        {
            PopulateSourceDBConnections(args);
            PopulateTargetDBConnections(args);
        }

        private static void PopulateSourceDBConnections(RedshiftTransferArgs args)
        {
            string conStrOrName = args.SourceConnectionId;
            if (args.SourceDbConnection == null && !args.IsSourceFile)
                args.SourceDbConnection = DataHelper.GetDBConnection(args.SourceDriverType, conStrOrName);
        }

        /// <summary>
        /// If a Redshift connection already exists it is reused. Otherwise one is built from the
        /// connection string, and the factory is kept so a disposed connection can be rebuilt
        /// later. The connection is then opened whether or not the target is Redshift.
        /// </summary>
        private void PopulateTargetDBConnections(RedshiftTransferArgs args)
        {

            string conStrOrName = args.TargetConnectionId;
            if (args.IsTargetRedshift)
            {
                if (this._connRedShift != null)
                {
                    args.TargetDbConnection = _connRedShift;
                }
                else
                {
                    RedshiftConnection connRedShiftConn = new RedshiftConnection();
                    connRedShiftConn.ConnectionString = conStrOrName;
                    this._funAquireConnection = () => (IDbConnection)connRedShiftConn.Connect();
                    this._connRedShift = (IDbConnection)connRedShiftConn.Connect();
                    args.TargetDbConnection = _connRedShift;
                }

                if (this._connS3 != null)
                    args.TargetStageConnection = _connS3;
            }

            ConnectRedshift(ref _connRedShift, this);
        }

        /// <summary>
        /// Always overwrites both msg and flag, and throws only when throwing is enabled and the
        /// message is non-empty.
        /// </summary>
        private void SetMsgFlagOrThrow(bool throwFlag, ref string msg, ref bool flag, bool flagToSet = false, string msgToSet = "")
        {
            msg = msgToSet;
            flag = flagToSet;
            if (throwFlag && !string.IsNullOrEmpty(msg))
                throw new Exception(msg);
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, because every later check is guarded
        /// by success. With throwErr the first failure throws. Otherwise false is returned and the
        /// message is dropped.
        /// </summary>
        public bool Validate(RedshiftTransferArgs args, bool throwErr = true)
        {
            string exMessage = "";
            bool success = true;

            if (args.Action == RedshiftDataTransferAction.ImportLocalFilesToRedshift
                || args.Action == RedshiftDataTransferAction.TransferFromSourceToTarget)
            {
                if (args.SourceType == RedshiftDataTransferEndPointType.SqlQuery)
                {
                    // Run before the checks because it can change the staging paths checked below.
                    args.UpdatePathForCsv();

                    if (args.SourceDbConnection == null)
                        SetMsgFlagOrThrow(throwErr, ref exMessage, ref success, false,
                            "Please specify a valid source database connection");

                    if (success && string.IsNullOrEmpty(args.SourceQuery))
                        SetMsgFlagOrThrow(throwErr, ref exMessage, ref success, false,
                            "Please specify a valid sql query to extract data");

                    if (success && string.IsNullOrEmpty(args.SourceStagePath))
                        SetMsgFlagOrThrow(throwErr, ref exMessage, ref success, false,
                            "Please specify a valid stage folder path");
                }

                if (args.SourceType == RedshiftDataTransferEndPointType.LocalFileSystem)
                {
                    if (success && string.IsNullOrEmpty(args.SourcePath))
                        SetMsgFlagOrThrow(throwErr, ref exMessage, ref success, false,
                            "Please specify a valid source file(s) path (e.g. c:\\data\\cust*.* --or-- c:\\data\\customer001.csv)");
                }

                if (success && args.TargetDbConnection == null)
                    SetMsgFlagOrThrow(throwErr, ref exMessage, ref success, false,
                        "Please specify a valid target database connection");

                if (success && args.TargetStageConnection == null)
                    SetMsgFlagOrThrow(throwErr, ref exMessage, ref success, false,
                        "Please specify a valid target connection for staging area");

                if (success && string.IsNullOrEmpty(args.SourceStagePath))
                    SetMsgFlagOrThrow(throwErr, ref exMessage, ref success, false,
                        "Please specify a valid source stage folder path");

                if (success && string.IsNullOrEmpty(args.TargetStagePath))
                    SetMsgFlagOrThrow(throwErr, ref exMessage, ref success, false,
                        "Please specify a valid target stage folder path");

                if (success && string.IsNullOrEmpty(args.TargetTable))
                    SetMsgFlagOrThrow(throwErr, ref exMessage, ref success, false,
                        "Please specify a valid target table");

                if (success && args.SourceArchiveSettings.Method == ArchiveMethod.SeparateFolder
                    && string.IsNullOrEmpty(args.SourceArchiveSettings.FolderPath))
                    SetMsgFlagOrThrow(throwErr, ref exMessage, ref success, false,
                        "Please specify a valid archive folder for source files");

                if (success && args.SourceStageArchiveSettings.Method == ArchiveMethod.SeparateFolder
                    && string.IsNullOrEmpty(args.SourceStageArchiveSettings.FolderPath))
                    SetMsgFlagOrThrow(throwErr, ref exMessage, ref success, false,
                        "Please specify a valid archive folder for source stage files.");

                if (success && args.TargetStageArchiveSettings.Method == ArchiveMethod.SeparateFolder
                    && string.IsNullOrEmpty(args.TargetStageArchiveSettings.FolderPath))
                    SetMsgFlagOrThrow(throwErr, ref exMessage, ref success, false,
                        "Please specify a valid archive folder for target stage files.");
            }
            return success;
        }

        /// <summary>
        /// Step order: export, compress, upload, optionally create the table, truncate, COPY. The
        /// truncate happens after the upload so a failed export or upload leaves the table
        /// untouched. When noRows is set, upload, truncate and COPY are skipped, but table creation
        /// still runs.
        /// </summary>
        private void ImportToRedshift(RedshiftTransferArgs args)
        {
            DateTime dtStart = DateTime.Now;
            bool useTransaction = false;
            bool noRows = false;
            try
            {
                if (args.SourceType == RedshiftDataTransferEndPointType.SqlQuery)
                {
                    StartTimer();
                    // Zero rows exported marks the run as empty, which skips the later load steps.
                    if (CreateFilesFromSqlQuery(args) <= 0)
                        noRows = true;
                    StopTimer(ref _counters._fileGenTimeSec);
                }

                if (args.ShouldCompress)
                {
                    StartTimer();
                    // Compression returns a file count. Zero files also counts as empty.
                    if (CompressAndArchiveSourceFiles(args, noRows) <= 0)
                        noRows = true;
                    StopTimer(ref _counters._compressTimeSec);
                }

                if (!noRows)
                {
                    StartTimer();
                    UploadFiles(args);
                    StopTimer(ref _counters._uploadTimeSec);
                }

                if (args.CreateMissingTable)
                    CreateMissingTable(args);

                if (!noRows && args.TruncateTargetBeforeLoad)
                {
                    StartTimer();
                    // In the transactional mode the DELETE runs inside an opened transaction,
                    // which either the rollback below or the "end transaction" in finally closes.
                    // TRUNCATE is used only in the non-transactional mode and cannot be undone.
                    if (args.DoNotUseTransactionForTruncate == false)
                    {
                        FireOnInformation(string.Format("Truncating target table {0} because TruncateTargetBeforeLoad option is turned on",
                            args.TargetTable));
                        var tgtConn = args.TargetDbConnection;
                        // The ref overload is used so a connection rebuilt during the DELETE is
                        // written back to args before COPY runs on it.
                        ExecuteQuery(ref tgtConn, "begin transaction;\r\nDELETE FROM " + args.TargetTableQuoted, 0, this);
                        args.TargetDbConnection = tgtConn;
                        useTransaction = true;
                    }
                    else
                    {
                        FireOnInformation(string.Format("Truncating target table {0} without rollback support because DoNotUseTransactionForTruncate is turned on along with TruncateTargetBeforeLoad option",
                            args.TargetTable));
                        ExecuteQuery(args, "TRUNCATE " + args.TargetTableQuoted, 0, this);
                        useTransaction = false;
                    }
                    StopTimer(ref _counters._truncateTimeSec);
                }
                if (!noRows)
                {
                    StartTimer();
                    try
                    {
                        if (this.LogLevel >= ZappyLogLevel.LOG_TRACE)
                        {
                            this.FireInfo("Calling RedShiftCopy");
                        }
                        RedShiftCopy(args);
                        if (this.LogLevel >= ZappyLogLevel.LOG_TRACE)
                        {
                            this.FireInfo("Finished RedShiftCopy");
                        }
                    }
                    catch (Exception cex)
                    {

                        if (this.LogLevel >= ZappyLogLevel.LOG_TRACE)
                        {
                            this.FireInfo("RedShiftCopy Failed=>"+cex.ToString());
                        }
                        if (useTransaction)
                        {
                            FireOnInformation(
                                string.Format($"Error occurred during bulk load. Starting transaction rollback process..."));
                            var tgtConn = args.TargetDbConnection;
                            ExecuteQuery(ref tgtConn, "rollback", 0, this);
                            args.TargetDbConnection = tgtConn;
                        }
                        // Cleared after the rollback so the finally block does not also issue "end
                        // transaction".
                        useTransaction = false;

                        // These system table names in the message mean Redshift logged row-level
                        // details. The details are then queried to build a more useful error.
                        if (cex.Message.ToLowerInvariant().Contains("stl_load_errors")
                            || cex.Message.ToLowerInvariant().Contains("sys_load_error_detail"))
                        {
                            ShowLoadSummary(args);
                            string id = args.Id;
                            bool justLookForlast = false;
                            if (args.IsSourceFile)
                            {
                                // For a single named file the uploaded name is matched, and only
                                // the newest error row is taken, because the id may not appear in
                                // that file name.
                                if (!FileHelper.HasPattern(args.SourcePath))  //Not using uniq option since file name can be same as uploaded file
                                {
                                    id = Path.GetFileName(args.SourcePath);
                                    justLookForlast = true;
                                }
                            }
                            if (this.LogLevel >= ZappyLogLevel.LOG_TRACE)
                            {
                                this.FireInfo("Calling GetActualRedshiftError for additional errors");
                            }
                            args.LastCopyError = GetActualRedshiftError(id, cex, justLookForlast, args);
                            // An empty detail message rethrows the original COPY error.
                            if (string.IsNullOrEmpty(args.LastCopyError))
                                throw;


                            throw new Exception(args.LastCopyError);
                        }
                        else
                        {
                            ShowLoadSummary(args);
                            throw;
                        }
                    }
                    StopTimer(ref _counters._copyTimeSec);
                    // RedShiftCopy archives the stage files inside its own timed span. The archive
                    // time is subtracted so the copy figure covers only the load. The shared
                    // stopwatch was replaced during the archive step, so this subtraction uses the
                    // archive duration recorded separately.
                    this._copyTimeSec-=this._tgtArchiveTimeSec;
                }

                DateTime dtEnd = DateTime.Now;
                _totalUploaddataTimeSec = (dtEnd - dtStart).TotalSeconds;
                if (!noRows)
                {
                    FireOnInformation(string.Format("Redshift Table loaded: UploadData data took total {0} sec", _totalUploaddataTimeSec));
                }
                else
                {
                    FireOnWarning(
                        string.Format($"Redshift data load skipped. Possible reason no records/files found in the source location."));
                }

            }
            catch (Exception ex)
            {
                // This manifest error usually comes from a staging path with no folder part, so a
                // hint is added.
                if (ex.Message.ToLowerInvariant().Contains("mandatory url is not present in manifest file"))
                {
                    throw new RedshiftDataTransferException(ex.Message + " => Make sure your target staging path contains folder name. e.g. mybucket/myfolder/ ");
                }

                throw;
            }
            finally
            {
                DateTime dtEnd = DateTime.Now;
                _totalUploaddataTimeSec = (dtEnd - dtStart).TotalSeconds;

                // Commits the DELETE and the COPY together when both succeeded.
                if (useTransaction)
                {
                    FireOnInformation(
                                   string.Format($"Calling end transaction"));

                    ExecuteQuery(args, "end transaction", 0, this);
                }

                // Audit info is written on both success and failure.
                args.UpdateAuditInfo(_counters);
            }


            if (!noRows)
            {
                ShowLoadSummary(args);
            }
        }

        private void ShowLoadSummary(RedshiftTransferArgs args)
        {
            FireOnInformation("==========================================================");
            FireOnInformation(string.Format("Summary: Data Transfer took total .....{0:N2} sec.", _totalUploaddataTimeSec));
            FireOnInformation(
                string.Format("         Source file creation .........{0:N2} sec. {1:N1}% of total time", this._fileGenTimeSec,
                   this. Pct(_fileGenTimeSec, _totalUploaddataTimeSec)));
            FireOnInformation(
                string.Format("         compress file ................{0:N2} sec. {1:N1}% of total time", this._compressTimeSec,
                    Pct(_compressTimeSec, _totalUploaddataTimeSec)));
            FireOnInformation(
                string.Format("         Upload file ..................{0:N2} sec. {1:N1}% of total time", this._uploadTimeSec,
                    Pct(_uploadTimeSec, _totalUploaddataTimeSec)));
            FireOnInformation(
                string.Format("         truncate target table ........{0:N2} sec. {1:N1}% of total time", this._truncateTimeSec,
                    Pct(_truncateTimeSec, _totalUploaddataTimeSec)));
            FireOnInformation(
                string.Format("         Load data to target table ....{0:N2} sec. {1:N1}% of total time", this._copyTimeSec,
                    Pct(_copyTimeSec, _totalUploaddataTimeSec)));
            FireOnInformation(
               string.Format("         Archive target stage files ...{0:N2} sec. {1:N1}% of total time", this._tgtArchiveTimeSec,
                   Pct(_tgtArchiveTimeSec, _totalUploaddataTimeSec)));
            FireOnInformation("==========================================================");
            FireOnInformation(
                string.Format("         Total files uploaded .........{0} ({1:N2} MB)", this._totalFilesTransferred,
                    this._totalBytesToTransfer / 1024.0 / 1024.0));

            // Files and records are listed only when the last COPY reported loaded rows.
            if(args.LastCopyCount>0)
                FireOnInformation(
                string.Format($"         Actual files loaded ..........{args.FileLoadStats.Count}"));
            if (args.LastCopyCount > 0)
                FireOnInformation(
                string.Format($"         Total records loaded .........{args.LastCopyCount}"));

            if (!string.IsNullOrEmpty(args.LastCopyError))
                FireOnError(string.Format($">>>> {args.LastCopyError}"));

            if (args.FileLoadStats != null)
            {
                foreach (LoadStats stat in args.FileLoadStats)
                {
                    if (stat.Errors > 0)
                    {
                        FireOnError(
                            string.Format($"         >>>> File {stat.FileName} had total {stat.Errors} errors, total lines scanned {stat.LinesScanned}"));
                    }
                }
            }
        }

        /// <summary>
        /// Percentage of v1 in v2. A zero total gives 0 instead of a division error. For example, 3
        /// s out of 12 s gives 25.
        /// </summary>
        private double Pct(double v1, double v2)
        {
            if (v2 == 0)
                return 0;

            return (v1 * 100) / v2;

        }

        /// <summary>
        /// Reads the first row of the load-error tables that matches the id. The column names
        /// differ between sys_load_error_detail and stl_load_errors, so each field is read with
        /// both names. No matching row, or any failure here, ends in a generic exception that
        /// points to stl_load_errors.
        /// </summary>
        private string GetActualRedshiftError(string id, Exception ex, bool justLookForlast, RedshiftTransferArgs args)
        {
            try
            {

                bool isServerless = ex.Message.ToLowerInvariant().Contains("sys_load_error_detail");
                string orderByText = " order by starttime desc LIMIT 1";

                // Single quotes are doubled because the id is inserted into a LIKE literal.
                string safeId = (id ?? "").Replace("'", "''");

                string selsql = "select * from stl_load_errors where filename like '%" + safeId + "%'";
                string orderByTextNames = orderByText;

                if (isServerless)
                {
                    selsql = "select * from sys_load_error_detail where file_name like '%" + safeId + "%'";
                    orderByTextNames = " order by start_time desc LIMIT 1";
                }

                if (justLookForlast)
                {
                    selsql += orderByTextNames;
                }

                DataTable dt = QueryAsDataTable(selsql, 0, this);

                if (dt.Rows.Count <= 0)
                    throw ex;

                string errCode = GetSafeString(dt, "err_code", "error_code");
                string errReason = GetSafeString(dt, "err_reason", "error_message").TrimEnd();
                string fileName = GetSafeString(dt, "filename", "file_name").TrimEnd();

                if (args.IsSourceFile)
                {
                    // An empty error code, or the invalid-digit error at position 0, gets a hint
                    // about byte-order marks at the start of the file.
                    if (errCode == "" || errReason.Contains("Invalid digit, Value '.', Pos 0,"))
                    {
                        errReason = errReason +
                                      ". If source files are UTF8, UTF16 or UTF32 encoding then sometime this error can occur due to BOM (Byte Order Marking : 3-4 Extra bytes in the beginning of file). Make sure files are not saved with BOM. Use Utf8WithoutBOM encoding if possible. Contact support@vendor.example for more information.";
                      
                    }
                  
                }


                string msg = string.Format(
                       "Following error occurred while executing query.\r\n Error : {0}\r\n " +
                       "Error Code: {1}\r\n Column Name: {2}\r\n " +
                       "Column DataType: {3}\r\n Column Length: {4}\r\n " +
                       "Line Number: {5}\r\n Raw Data: {6}\r\n Raw Field Value: {7}\r\n " +
                       "Error Position: {8}\r\n File name: {9}", errReason, errCode,
                        GetSafeString(dt, "colname", "column_name").TrimEnd(), GetSafeString(dt, "type", "column_type"),
                        GetSafeString(dt, "col_length", "column_length"), GetSafeString(dt, "line_number"),
                         GetSafeString(dt, "raw_line").TrimEnd(), GetSafeString(dt, "raw_field_value").TrimEnd(),
                         GetSafeString(dt, "position"), fileName);
                return msg;
            }
            catch (Exception)
            {
                throw new Exception("Error occurred during query execution. " +
                                    "Failed to get additional information about this error. Please check stl_load_errors table for more information");
            }

        }

        /// <summary>
        /// Reads row 0 from the first of the two column names that exists. Returns "" when neither
        /// exists. The caller must have made sure the table has at least one row.
        /// </summary>
        private static string GetSafeString(DataTable dt, string col, string col2 = null)
        {
            if (dt.Columns.Contains(col))
                return DataHelper.GetSafeString(dt.Rows[0][col]);
            if (col2 != null && dt.Columns.Contains(col2))
                return DataHelper.GetSafeString(dt.Rows[0][col2]);
            return "";
        }

        private static string GetManifest(string tgtFolderPath, IEnumerable<string> files, string filePrefix)
        {
            string jsonStructure = "{\"entries\": [{0}] }";

            string entrySructure = "{\"url\":\"{0}\", \"mandatory\":true}";
            StringBuilder sb = new StringBuilder();

            int counter = 0;
            foreach (string filePath in files)
            {
                string name = string.Format("s3://{0}/{1}{2}", FileSpecs.TrimEndSlash(tgtFolderPath), filePrefix, Path.GetFileName(filePath));
                if (counter > 0)
                    sb.AppendLine(",");
                sb.Append(entrySructure.Replace("{0}", name));
                counter++;
            }

            return jsonStructure.Replace("{0}", sb.ToString());
        }

        private long CreateFilesFromSqlQuery(RedshiftTransferArgs args)
        {

            Stopwatch timer = Stopwatch.StartNew();
            FireOnInformation(string.Format("Exporting data from sql query to ...[{0}]", args.SourceStagePath));

            // Column validation during export is turned on only when target columns are given
            // explicitly.
            if (!string.IsNullOrWhiteSpace(args.TargetColumns))
            {
                args.FileSettings.ValidateColumns = true;
            }
            else
            {
                args.FileSettings.ValidateColumns = false;
            }

            // UTF-8 output is written without a BOM, because a BOM at the file start can break
            // COPY parsing (see the hint in GetActualRedshiftError).
            args.FileSettings.NoBOMForUTF8 = true;
            args.FileSettings.FireInfoHandler = FireOnInformation;

            DataExportHelper.DumpSqlQueryToFile(args.FileSettings);


            timer.Stop();
            if (args.FileSettings.LogTotalRows > 0)
            {
                FireOnInformation(string.Format("Export data completed. Took {0:N3} seconds for {1} records, {2} files",
                    timer.Elapsed.TotalSeconds, args.FileSettings.LogTotalRows, args.FileSettings.LogTotalFiles));
            }
            else
            {
                string info = string.Format($"No files generated because source query/table returned 0 record. " +
                                 $"Go to [Error Handling Tab] or [Target Tab] on UI and change option labeled as [Throw Error When Source Dataset is empty] {((args.ThrowErrorIfSourceDataMissing)?"to bypass this error" : "to throw error rather than informational message")}" );
                if (args.ThrowErrorIfSourceDataMissing)
                {
                    throw new RedshiftDataTransferException(info);
                }               
                else
                {
                    FireOnWarning(info);
                }
            }

            // The row count decides whether the remaining load steps run.
            return args.FileSettings.LogTotalRows;
        }

        private void RedShiftCopy(RedshiftTransferArgs args)
        {
            Stopwatch timer = Stopwatch.StartNew();
            FireOnInformation("Starting redshift bulk insert...");

            string columns = args.TargetColumnsQuoted;

            // With escaping on and no explicit target columns, the quoted export column names
            // become the COPY column list.
            if (args.EscapeSystemChars && args.FileSettings.ColumnNames != null && string.IsNullOrEmpty(columns))
                columns = string.Join(",", args.FileSettings.ColumnNamesQuoted);


            // Empty names appear as ",,", ", ," or "\"\"". They are rejected before COPY, with a
            // message that depends on whether the list came from the user or from the source
            // query.
            if (columns != null && (columns.Contains(",,") || columns.Contains(", ,") || columns.Contains("\"\"")))
            {
                string colUiText = columns.Replace("\"\"", ">>> need column name here <<<").Replace(",", "\r\n").Replace("\r\n\r\n", ">>> need column name here <<<");

                if (!string.IsNullOrEmpty(args.TargetColumnsQuoted))
                    throw new Exception("Blank column name(s) found for Target Table. Check Target Settings > Target Columns (Make sure no empty names found). => \r\n " +
                                        " ===== Detected Column List ====\r\n" + colUiText + "\r\n\r\n" +
                                        " ===== You entered ====\r\n\r\n" + columns);
                else
                    throw new Exception("Blank column name (no alias) found for one or more column(s) in the Source SQL Query. Check alias for all columns in the Source Query. All columns must have name. => \r\n " +
                                        " ===== Detected Column List ====\r\n" + colUiText + "\r\n\r\n" +
                                        " ===== Source SQL ====\r\n\r\n" + args.SourceQuery);

            }

            string encryptCmd = args.StorageEncryptionSettings.ClientSideEncrypt ? " ENCRYPTED" : string.Empty;
            string tgtTable = string.IsNullOrEmpty(columns) ? args.TargetTableQuoted : string.Format("{0} ({1})", args.TargetTableQuoted, columns);
            // GZIP is declared whenever the stage files are gz, whether this run compressed them
            // or the sources already were.
            string gzCmd = (args.AlwaysCompressFilesBeforeTransfer || args.IsSourceFilesCompressed) ? " GZIP" : string.Empty;
            string sepCmd = string.IsNullOrEmpty(args.DelimiterForColumn) ? string.Empty : string.Format(" DELIMITER '{0}'", args.DelimiterForColumn);
            string datefmt = string.IsNullOrEmpty(args.DateFormat) ? string.Empty : string.Format(" DATEFORMAT '{0}'", args.DateFormatForRedshiftCopy);
            string timefmt = string.IsNullOrEmpty(args.DateFormat) ? string.Empty : string.Format(" TIMEFORMAT '{0}'", args.DateFormatForRedshiftCopy);

            int skipRows = args.NumberOfInitialRowsToSkip;
            // A header row counts as one skipped line, unless an explicit skip count is already
            // set.
            if (skipRows <= 0 && args.FirstRowHasColumnNames)
                skipRows = 1;
            string headerRow = skipRows > 0 ? string.Format(" IGNOREHEADER {0}", skipRows) : string.Empty;
            string treatEmpty = args.TreatEmptyStringAsNull ? " EMPTYASNULL" : string.Empty;
            string treatBlankS = args.TreatBlankStringAsNull ? " BLANKSASNULL" : string.Empty;
            string manifest = args.UseManifest ? " MANIFEST" : string.Empty;
            string quotesAround = args.QuotesAroundValue ? " REMOVEQUOTES" : string.Empty;
            string useEscaping = args.QuotesAroundValue || args.EscapeSystemChars ? " ESCAPE" : string.Empty; //Use escaping is help to handle special chars and used along with quotes
            string statUpdate = args.UpdateStatisticsAfterLoad ? " STATUPDATE ON" : string.Empty;
            string noLoad = args.TestLoad ? " NOLOAD" : string.Empty;
            string fillRecord = args.AllowMissingTrailingColumns ? " FILLRECORD" : string.Empty;
            string acceptInvalidChars = "";
            // The two checks together mean that allowing invalid characters uses the configured
            // replacement, or "?" when none is set.
            if (args.AllowInvalidCharacters && !string.IsNullOrEmpty(args.ReplaceInvalidCharacterWith))
                acceptInvalidChars = args.AllowInvalidCharacters ? string.Format(" ACCEPTINVCHARS '{0}'", args.ReplaceInvalidCharacterWith) : string.Empty;

            if (args.AllowInvalidCharacters && string.IsNullOrEmpty(args.ReplaceInvalidCharacterWith))
                acceptInvalidChars = args.AllowInvalidCharacters ? string.Format(" ACCEPTINVCHARS '?'") : string.Empty;

            string ignoreBlankLines = args.IgnoreBlankLines ? " IGNOREBLANKLINES" : string.Empty;
            string trunccol = args.TruncateStringToFitTarget ? " TRUNCATECOLUMNS" : string.Empty;
            string acceptanyDate = args.IgnoreInvalidDateFormat ? " ACCEPTANYDATE" : string.Empty;
            string nullAs = string.IsNullOrEmpty(args.NullStringAs) ? string.Empty : string.Format(" NULL '{0}'", args.NullStringAs);
            string maxError = args.MaxAllowedErrorsBeforeFail > 0 ? string.Format(" MAXERROR {0}", args.MaxAllowedErrorsBeforeFail) : string.Empty;
            string regionForS3 = string.IsNullOrEmpty(args.S3Region) ? string.Empty : string.Format(" REGION '{0}'", args.S3Region);
            string trimTrailing = args.TrimTrailingBlank ? " TRIMBLANKS" : string.Empty;
            string roundDecimal = args.RoundDecimalRatherThanTruncate ? " ROUNDEC " : string.Empty;
            string enableIDInsert = args.EnableIdentityColumnInsert ? " EXPLICIT_IDS" : string.Empty;
            string loadOptions = !string.IsNullOrEmpty(args.LoadOptions) ? (" " + args.LoadOptions) : string.Empty;

            var connS3 = (AmazonStorageConnection)args.TargetStageConnection;
            string s3File = args.GetS3FilePathWithPrefix(withProtocol: false, withDataSource: true);
            string sourceFilePath = s3File;

            if (args.UseManifest)
                sourceFilePath = s3File + MANIFEST_EXT;

            //Remove s3://
            string s3FilePathNoProto = s3File.Remove(0, 5);

            string security = "";

            string masterKey = "";
            string authType = "";

            // Custom credentials replace the whole access-key string. The key and token are added
            // only in the default branch.
            if (args.UseCustomCreds)
                security = args.CustomCredentials;
            else
            {


                if (!string.IsNullOrEmpty(encryptCmd))
                {
                    security = String.Format("aws_access_key_id={0};aws_secret_access_key={1}", connS3.AccessKey, connS3.SecretKey);
                    masterKey = args.StorageEncryptionSettings.ClientSideEncryptionKey;
                    authType = string.Format(";master_symmetric_key={0}", masterKey);
                }
                else
                {
                    authType = "";
                    security = String.Format("aws_access_key_id={0};aws_secret_access_key={1}", connS3.AccessKey, connS3.SecretKey);
                }
                if (connS3.CredentialType == AmazonCredentialType.TemporaryToken)
                {
                    security = string.Format("{0};token={1}", security, connS3.SessionToken);
                }

            }

            // Placeholder order must match the argument list. The credentials come first, then the
            // options in the order given, with ENCRYPTED last.
            string sql = string.Format(@"COPY {0} FROM '{1}' credentials '{2}{3}'" +
                                      "{4}" +
                                      "{5}" +
                                      "{6}" +
                                      "{7}" +
                                      "{8}" +
                                   "{9}" +
                                   "{10}" +
                                   "{11}" +
                                   "{12}" +
                                             "{13}" +
                                             "{14}" +
                                   "{15}" +
                                   "{16}" +
                                   "{17}" +
                                   "{18}" +
                                   "{19}" +
                                   "{20}" +
                                   "{21}" +
                                   "{22}" +
                                   "{23}" +
                                   "{24}" +
                                   "{25}" +
                                   "{26}" +
                                   "{27}" +
                                   "{28}",
                       tgtTable, sourceFilePath, security, authType,
                       gzCmd,
                       sepCmd,
                       datefmt,
                       timefmt,
                       headerRow,
                       treatEmpty,
                       treatBlankS,
                       quotesAround, enableIDInsert, loadOptions,
                                           manifest,
                       statUpdate,
                       noLoad,
                       fillRecord,
                       acceptInvalidChars,
                       ignoreBlankLines,
                       trunccol,
                       useEscaping,
                       acceptanyDate,
                       nullAs,
                       maxError,
                       trimTrailing,
                       roundDecimal,
                       regionForS3,
                       encryptCmd

                       );

            // The masked copy exists only when a secret key is set. Otherwise the null checks
            // below keep the later replacements from running on a null value.
            if (!string.IsNullOrEmpty(connS3.SecretKey))
                args.LogMaskedCopyCommand = sql.Replace(connS3.AccessKey, "xxxxxxx").Replace(connS3.SecretKey, "yyyyyyy");

            if (!string.IsNullOrEmpty(connS3.SessionToken)) {
                args.LogMaskedCopyCommand = args.LogMaskedCopyCommand.Replace(connS3.SessionToken, "zzzzzz");
            }
            if (!string.IsNullOrEmpty(masterKey))
                args.LogMaskedCopyCommand = args.LogMaskedCopyCommand.Replace(masterKey, "zzzzzzz");

            if (args.UseCustomCreds && !string.IsNullOrEmpty(security) && args.LogMaskedCopyCommand != null)
                args.LogMaskedCopyCommand = args.LogMaskedCopyCommand.Replace(security, "xxxxxxx");

            FireOnInformation("Executing following command: \r\n" + args.LogMaskedCopyCommand);

            bool isError = false;
            string errorMessage = string.Empty;
            try
            {
                // Serialises COPY calls that share the same args object.
                lock (args)
                {
                    ExecuteQuery(args, sql, 0, this);
                }
            }
            catch (Exception ex)
            {
                isError = true;
                errorMessage = ex.Message;

                throw;
            }
            finally
            {

                timer.Stop();
                if (isError)
                    FireOnInformation(string.Format("Completed redshift bulk insert with error(s). Took {0:N3} seconds. Error message=>"+ errorMessage, timer.Elapsed.TotalSeconds));
                else
                    FireOnInformation(string.Format("Completed redshift bulk insert. Took {0:N3} seconds", timer.Elapsed.TotalSeconds));

                // Stats are read only after a successful COPY, because they rely on
                // pg_last_copy_id. Archiving always runs, and is skipped on failure only when
                // DoNotDeleteStageFilesOnCopyFailure is set.
                if (!isError)
                {
                    GetImportStats(args);
                }
                ArchiveTargetFiles(args, isError, s3FilePathNoProto);

            }
        }

        private void ArchiveTargetFiles(RedshiftTransferArgs args, bool errorFlag, string s3PathWithPrefixNoProtocol)
        {

            if (args.TargetStageArchiveSettings != null)
            {
                if (errorFlag && args.DoNotDeleteStageFilesOnCopyFailure)
                {
                    FireOnInformation("Stage files not archived because DoNotDeleteStageFilesOnCopyFailure option is on.");
                    return;
                }

                FireOnInformation("Archiving cloud storage stage files...");

                Stopwatch timer = Stopwatch.StartNew();

                // Archives every stage object that starts with the prefixed path, including the
                // manifest.
                string filter = s3PathWithPrefixNoProtocol + "*";

                helper.ArchiveCloudFile(_connS3, new FileSpecs(false, filter), args.TargetStageArchiveSettings);

                timer.Stop();
                this._tgtArchiveTimeSec = timer.Elapsed.TotalSeconds;
                FireOnInformation(string.Format("Cloud storage stage files archived. Took {0:N3} seconds", this._tgtArchiveTimeSec));
            }
        }

        private void CreateMissingTable(RedshiftTransferArgs args)
        {

            if (args.Action == RedshiftDataTransferAction.ImportLocalFilesToRedshift)
                throw new Exception("CreateMissingTable option is only supported when Source is Relational Source. Choose other than ImportLocalFilesToRedshift option");

            // A row count of -1 means the probe query failed, which is taken to mean the table is
            // missing. Any failure, not only a missing table, leads to a create attempt.
            int rowsFound = 1;
            try
            {
                object knownError = ExecuteScalar(args, $"select 1 col from {args.TargetTableQuoted} LIMIT 1");
                if (knownError != null)
                    rowsFound = Convert.ToInt32(knownError);
            }
            catch (Exception)
            {
                rowsFound = -1;
            }

            if (rowsFound == -1) //Table not found (Table creation allowed)
            {
                string sql = BuildCreateTableScript(args,args.TargetTableQuoted);
                ExecuteQuery(args, sql, 0, this);

            }
        }

        public static string BuildCreateTableScript(RedshiftTransferArgs args,string tblName = null)
        {
            IDbConnection connSrc = args.SourceDbConnection;
            if (connSrc == null)
            {
                PopulateSourceDBConnections(args);
                connSrc = args.SourceDbConnection;
            }

            string query = args.SourceQuery;

            if (string.IsNullOrEmpty(tblName))
                tblName = args.TargetTableQuoted;


            return DataHelper.BuildCreateTableScriptRedshift(tblName, connSrc, query, null);
        }

        /// <summary>
        /// First checks the host name, then looks for the serverless system catalog table. Any
        /// query error is treated as provisioned.
        /// </summary>
        public bool IsRedshiftServerless()
        {
            // Check 1: Hostname contains "redshift-serverless"
            var npgsqlConn = _connRedShift as NpgsqlConnection;
            if (npgsqlConn != null)
            {
                string host = npgsqlConn.Host?.ToLower() ?? "";
                if (host.IndexOf("redshift-serverless", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }

            // Check 2: Query for sys_serverless_usage table
            try
            {
                var result = QueryAsDataTable(@"
            SELECT EXISTS (
                SELECT 1 
                FROM pg_catalog.pg_class c
                JOIN pg_catalog.pg_namespace n ON n.oid = c.relnamespace
                WHERE c.relname = 'sys_serverless_usage'
                AND n.nspname = 'catalog'
            )", 0, null);

                if (result != null && result.Rows.Count > 0)
                {
                    var existsValue = result.Rows[0][0];
                    return existsValue is bool && (bool)existsValue;
                }
            }
            catch
            {
                // If query fails, conclude it's not Serverless
            }

            return false;
        }

       


        private void GetImportStats(RedshiftTransferArgs args)
        {
            DataTable lastDt = null;

            bool isServerless = IsRedshiftServerless();
            // Serverless uses SYS_LOAD_DETAIL with columns aliased to the stl_load_commits names.
            // Errors and status are returned as constants there.
            string sql = string.Format($"select *,pg_last_copy_count() LastCopyCnt from stl_load_commits where filename like '%{args.Id}%' and query=pg_last_copy_id()");
            base.FireInfo($"Instance Info => {(isServerless ? "You are on [Redshift Serverless]" : "You are on [Redshift Provisioned]")}");
            if (isServerless)
            {
                sql = @"select distinct query_id as query,lines_scanned,file_name as filename,0 as errors,'' as status,pg_last_copy_count() LastCopyCnt from SYS_LOAD_DETAIL " +
                       string.Format($"where file_name like '%{args.Id}%' and query_id=pg_last_copy_id() and lines_scanned > 0");
            }
            // pg_last_copy_id and pg_last_copy_count belong to the session that ran the COPY, so
            // the stats are read on the target connection, not on the constructor's.
            lastDt = new DataTable();
            new NpgsqlDataAdapter(sql, (NpgsqlConnection)args.TargetDbConnection).Fill(lastDt);

            long totalLinesScanned = 0;
            int counter = 0;
            int startQueryId = 0;
            foreach (DataRow dr in lastDt.Rows)
            {
                // Copy count and query id come from the first row. startQueryId is never changed,
                // so LastQueryId is taken from every row and ends as the last row's value.
                if (counter == 0)
                    args.LastCopyCount = Convert.ToInt64(dr["LastCopyCnt"]);

                if (startQueryId == 0)
                    args.LastQueryId = DataHelper.GetSafeInt(dr["query"]);


                LoadStats load = new LoadStats();
                load.LinesScanned = DataHelper.GetSafeInt64(dr["lines_scanned"]);
                load.FileName = DataHelper.GetSafeString(dr["filename"]).Trim();
                load.Errors = DataHelper.GetSafeInt(dr["errors"]);
                load.Status = DataHelper.GetSafeString(dr["status"]);
                if (load.Errors > 0)
                {
                    FireOnError(string.Format($"File {load.FileName} had total {load.Errors} error(s). See log for more information about error."));
                }
                counter++;

                args.FileLoadStats.Add(load);

                totalLinesScanned += load.LinesScanned;

            }

            if (lastDt.Rows.Count > 0)
            {
                FireOnInformation(string.Format($"Loaded total {args.LastCopyCount} rows, {lastDt.Rows.Count} files, total {totalLinesScanned} lines scanned"));
            }
           
        }

        private void UploadFiles(RedshiftTransferArgs args)
        {
            Stopwatch timer = Stopwatch.StartNew();
            this.FireOnInformation

               (string.Format("Uploading data files to S3 using total [" + helper.DefaultMaxThreads + "] threads..."));

            FileSpecs sourceFileSpecs;
            // Picks the local files to upload. Compressed local files are read from the stage
            // folder as .gz files. Query exports are the .gz files or the raw .part files under
            // the destination file prefix.
            if (args.SourceType == RedshiftDataTransferEndPointType.LocalFileSystem)
            {
                if (!args.ShouldCompress)
                    sourceFileSpecs = new FileSpecs(args.SourcePath);
                else
                {
                    FileSpecs sourceFileOrig = new FileSpecs(args.SourcePath);
                    if (sourceFileOrig.CheckForPattern)
                    {
                        sourceFileSpecs = new FileSpecs(Path.Combine(args.SourceStagePath, sourceFileOrig.PatternText + "*.gz"));
                    }
                    else
                    {
                        sourceFileSpecs = new FileSpecs(args.FileSettings.DestinationFile + ".gz");
                    }

                }
            }
            else if (args.AlwaysCompressFilesBeforeTransfer)
                sourceFileSpecs = new FileSpecs(args.FileSettings.DestinationFile + "*.gz");
            else
                sourceFileSpecs = new FileSpecs(args.FileSettings.DestinationFile + "*.part");

            sourceFileSpecs.Recursive = args.IncludeFilesFromSubFolders;

            FileSpecs targetSpecs = new FileSpecs(true, args.TargetStagePath, "", null, false);
            // Only local files get the prefix and id in their names. This is the same prefix the
            // manifest and error lookups search for.
            if (args.SourceType == RedshiftDataTransferEndPointType.LocalFileSystem)
                targetSpecs.PrefixString = args.FilePrefixAndId;
            else
                targetSpecs.PrefixString = "";

            if (args.UseManifest)
            {
                UploadManifestFile(args, sourceFileSpecs, targetSpecs);
            }

            ArchiveSetting arcObj = GetArchiveSettingForUpload(args);


            // File and byte totals are counted before the upload, for the summary.
            FileHelper.GetFileInfoList(sourceFileSpecs, out _counters._totalFilesTransferred, out _counters._totalBytesToTransfer, false);

            helper.UploadLocalToCloudStorage(sourceFileSpecs, args.TargetStageConnection,
                targetSpecs,
                arcObj);


            timer.Stop();

            FireOnInformation(string.Format("Upload data files completed. Took {0:N3} seconds", timer.Elapsed.TotalSeconds));
        }

        private void UploadManifestFile(RedshiftTransferArgs args, FileSpecs srcSpecs, FileSpecs tgtSpecs)
        {
            FireOnInformation(string.Format("Creating manifest file..."));

            try
            {
                var files = FileHelper.GetFileList(srcSpecs, false, null);
                string prefix = "";
                if (args.IsSourceFile)
                    prefix = args.FilePrefixAndId;

                string strManifest = GetManifest(tgtSpecs.FullPath(false), files, prefix);
                FileSpecs manifestTarget = new FileSpecs(false, args.GetS3FilePathWithPrefix(withProtocol: false) + MANIFEST_EXT, "", null,
                    false);

                AmazonStorageConnection cc = (AmazonStorageConnection)args.TargetStageConnection; //Amazon
                // The shared helper is locked while the connection is switched to unencrypted
                // mode, so no other upload runs in that state. The finally block always reconnects
                // in encrypted mode.
                lock (helper)
                {
                    try
                    {
                        if (args.StorageEncryptionSettings.ClientSideEncrypt)
                        {
                            FireOnInformation(
                                string.Format($"Switching to unencrypted mode to upload Manifest file as per Redshift requirements (Manifest file has to be unencrypted otherwise redshift load will fail)."));
                            cc.Disconnect();
                            cc.ConnectNoEncryption();

                        }
                        helper.CreateNewFile(cc, manifestTarget, strManifest);
                    }
                    finally
                    {
                        if (args.StorageEncryptionSettings.ClientSideEncrypt)
                        {
                            cc.Connect();
                            FireOnInformation(
                                string.Format($"Switching back to encrypted mode"));
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static ArchiveSetting GetArchiveSettingForCompress(RedshiftTransferArgs args)
        {
            return args.SourceArchiveSettings;
        }

        /// <summary>
        /// Compressed runs archive the stage copies after upload, because the originals were
        /// archived during compression. Uncompressed runs archive the originals.
        /// </summary>
        private static ArchiveSetting GetArchiveSettingForUpload(RedshiftTransferArgs args)
        {
            if (!args.IsSourceFile) // Source is SQLQuery
            {
                if (args.ShouldCompress)
                    return args.SourceStageArchiveSettings;
                else
                    return args.SourceArchiveSettings;
            }

            if (args.IsSourceFile)
            {
                if (args.ShouldCompress)
                    return args.SourceStageArchiveSettings;
                else
                    return args.SourceArchiveSettings;
            }

            return null;

        }

        #region File Compress
        /// <summary>
        /// Returns the number of files handled. With noRows nothing is compressed and the stage
        /// files are archived instead. No files found throws or only warns, depending on
        /// ThrowErrorIfSourceDataMissing.
        /// </summary>
        private long CompressAndArchiveSourceFiles(RedshiftTransferArgs args,bool noRows = false)
        {
            Stopwatch timer = Stopwatch.StartNew();

            if (!noRows)
            {
                FireOnInformation(string.Format($"Compressing data files...[Stage path: {args.SourceStagePath}]"));
            }
            FileSpecs sourceFileSpecs;
            if (args.Action == RedshiftDataTransferAction.TransferFromSourceToTarget &&
                args.SourceType == RedshiftDataTransferEndPointType.SqlQuery)
                sourceFileSpecs = new FileSpecs(args.FileSettings.DestinationFile + "*");
            else
                sourceFileSpecs = new FileSpecs(args.SourcePath);

            ArchiveSetting arcObj = GetArchiveSettingForCompress(args);
            if (args.IsSourceFile)
                sourceFileSpecs.Recursive = args.IncludeFilesFromSubFolders;


            FileHelper.CreateFolder(args.SourceStagePath, true);

            IEnumerable<string> filesToCompress = null;

            string OrigPath = sourceFileSpecs.OriginalPath;
            // Only patterns or folders are listed. A plain path is treated as the single file to
            // compress.
            if (sourceFileSpecs.CheckForPattern || sourceFileSpecs.IsFolder)
                filesToCompress = FileHelper.GetFileList(sourceFileSpecs, false);

            if (filesToCompress == null || filesToCompress.Count() == 1)
            {
                string srcFile = "";
             
                if (filesToCompress != null)
                    srcFile = filesToCompress.First();
                else
                    srcFile = args.SourcePath;

                OrigPath = srcFile;

                if (filesToCompress == null)
                    filesToCompress = new[] { args.SourcePath };

                if (!noRows)
                {
                    ZipHelper.CompressFile(srcFile, args.SourceStagePath, arcObj, this);
                }
            }
            else if (!noRows)
            {
                if (filesToCompress.Any())
                {
                    ZipHelper.CompressFilesMultiThreaded(filesToCompress, args.SourceStagePath, args.MaxParallelThreads, arcObj,
                        ZipHelper.CompressFile, this);
                }
            }

            timer.Stop();
            if (noRows)
            {
                FireOnInformation(string.Format($"Archiving empty file(s) : Empty File Count [{filesToCompress.Count()}]"));
                foreach (string fname in filesToCompress)
                {
                    FileHelper.ArchiveFile(fname, args.SourceStageArchiveSettings);
                }
            }
            else if (filesToCompress.Any())
            {
                FireOnInformation(
                    string.Format("Compress data files completed. Took {0:N3} seconds for {1} file(s)",
                    timer.Elapsed.TotalSeconds, filesToCompress.Count()));
            }
            else
            {
                string warn = "Compress file action skipped. No files found at specified location : " + OrigPath;
                if (args.ThrowErrorIfSourceDataMissing)
                {
                    throw new RedshiftDataTransferException(warn);
                }
                else
                {
                    FireOnWarning("Compress file action skipped. No files found at specified location : " + OrigPath);
                }
            }

            return filesToCompress.Count();
        }

        private static void ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
        {
        }

        #endregion

        #endregion

        public void Dispose()
        {
            CloseLogger();
        }



        #region COPIED FROM UPDATE UTIL (Keep in sync)

        public void SetLimits(Limit limit)
        {

            SetLimitsBase(limit);
        }
        void SetLimitsBase(Limit limit)
        {
            this.Limit = limit;

        }
        #endregion

    }
}
