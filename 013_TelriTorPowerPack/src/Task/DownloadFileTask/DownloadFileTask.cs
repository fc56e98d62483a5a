/*
 * Downloads one file over HTTP as a SQL Server Integration Services control-flow task. The source
 * URL and the target path each come from an access mode such as a direct value, a variable or a
 * connection, resolved at run time and then passed through placeholder replacement. Validate
 * checks both selections. Execute runs PreExecute, then PerformFileDownload, and calls Release
 * whether or not the download fails. When the URL comes from an HTTP connection manager the
 * download goes through that connection, with a plain web download as fallback for some
 * SSL-related errors; otherwise the resolved URL is fetched directly.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.DownloadFileTask
{
    /// <summary>
    /// Registers the class with the SSIS runtime as a task; UITypeName is the assembly-qualified
    /// editor type the designer loads, so moving or renaming that editor requires changing this
    /// string.
    /// </summary>
    [DtsTask(
DisplayName = "ZS Download File Task",
TaskContact = "Download File Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support",
IconResource = "TelriTor.PowerPack.Resources.Task.DownloadFileTask.ico",
TaskType = "DTS110",
UITypeName = "TelriTor.PowerPack.Task.DownloadFileTask.DownloadFileTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("D5A67661-6045-4822-8D64-DD7B3D8402D5")]
    public class DownloadFileTask : DtsBaseTask
    {
        /// <summary>
        /// Holds the value that GetConnectionID returned for the Connection property, not
        /// necessarily the text the designer shows; read it through Connection.
        /// </summary>
        private System.String m_Connection;
        /// <summary>
        /// Selects which of Url, UrlVariable or Connection supplies the source URL; SetDefaults
        /// sets it to Direct.
        /// </summary>
        private TelriTor.Common.ValueAccessMode m_UrlAccessMode;
        private System.String m_Url;
        private System.String m_UrlVariable;

        /// <summary>
        /// Selects which of TargetFilePath, TargetFileVariable or TargetFileConnection supplies the
        /// save location; this class's SetDefaults leaves it untouched.
        /// </summary>
        private TelriTor.Common.ValueAccessMode m_TargetFileAccessMode;
        private System.String m_TargetFilePath;
        private System.String m_TargetFileVariable;
        private System.String m_TargetFileConnection;
        /// <summary>
        /// Honoured on both download paths: it is passed to the connection's DownloadFile, and it
        /// is checked by hand before the direct download.
        /// </summary>
        private System.Boolean m_OverwriteTarget;
        private bool m_IsValidationRun = true;

        public DownloadFileTask()
            : base(TaskConstants.DownloadTaskName, TaskConstants.DownloadTaskIdn)
        {
            // A new task gets its defaults here, so UrlAccessMode starts as Direct.
            SetDefaults();
        }



        #region Ssis Design Time Properties

        [TelriTor.Common.Ssis.TaskProperty]
        [System.ComponentModel.Description("Specifies URL connection from where you want to download. You can also specify proxy settings on this connection manager.")]
        [System.ComponentModel.Category("Source")]
        public System.String Connection
        {
            // The setter stores what GetConnectionID returns and the getter maps it back through
            // GetConnectionName, so the field and the shown value are two forms of the same
            // connection reference.
            get { return base.GetConnectionName(Connections, m_Connection); }
            set { m_Connection = base.GetConnectionID(Connections, value); }
        }

        [TelriTor.Common.Ssis.TaskProperty]
        [System.ComponentModel.Description("AccessMode for URL")]
        [System.ComponentModel.Category("Source")]
        public TelriTor.Common.ValueAccessMode UrlAccessMode
        {
            get { return m_UrlAccessMode; }
            set { m_UrlAccessMode = value; }
        }

        [TelriTor.Common.Ssis.TaskProperty]
        [System.ComponentModel.Description("URL from which you want to download file.")]
        [System.ComponentModel.Category("Source")]
        public System.String Url
        {
            get { return m_Url; }
            set { m_Url = value; }
        }

        [TelriTor.Common.Ssis.TaskProperty]
        [System.ComponentModel.Description("Variable which holds file URL")]
        [System.ComponentModel.Category("Source")]
        public System.String UrlVariable
        {
            get { return m_UrlVariable; }
            set { m_UrlVariable = value; }
        }

        [TelriTor.Common.Ssis.TaskProperty]
        [System.ComponentModel.Description("AccessMode for target file")]
        [System.ComponentModel.Category("Target")]
        public TelriTor.Common.ValueAccessMode TargetFileAccessMode
        {
            get { return m_TargetFileAccessMode; }
            set { m_TargetFileAccessMode = value; }
        }

        [TelriTor.Common.Ssis.TaskProperty]
        [System.ComponentModel.Description("Specifies target file path where you want to save downloaded file.")]
        [System.ComponentModel.Category("Target")]
        public System.String TargetFilePath
        {
            get { return m_TargetFilePath; }
            set { m_TargetFilePath = value; }
        }

        [TelriTor.Common.Ssis.TaskProperty]
        [System.ComponentModel.Description("Target file path variable")]
        [System.ComponentModel.Category("Target")]
        public System.String TargetFileVariable
        {
            get { return m_TargetFileVariable; }
            set { m_TargetFileVariable = value; }
        }

        [TelriTor.Common.Ssis.TaskProperty]
        [System.ComponentModel.Description("Target file connection")]
        [System.ComponentModel.Category("Target")]
        public System.String TargetFileConnection
        {
            get { return base.GetConnectionName(Connections, m_TargetFileConnection); }
            set { m_TargetFileConnection = base.GetConnectionID(Connections, value); }
        }

        [TelriTor.Common.Ssis.TaskProperty]
        [System.ComponentModel.Description("Specifies whether you want to overwrite target file if already exists.")]
        [System.ComponentModel.Category("Target")]
        public System.Boolean OverwriteTarget
        {
            get { return m_OverwriteTarget; }
            set { m_OverwriteTarget = value; }
        }

        #endregion

        #region DtsTask Interface implementation

        /// <summary>
        /// Sealed because the constructor calls it. Base defaults run first, so the Direct URL mode
        /// set here replaces any base value.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            UrlAccessMode = ValueAccessMode.Direct;
        }

        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            // Adds this task's own log entry to the package's list of log entries.
            logEntryInfos.Add(TaskConstants.DownloadTaskName, TaskConstants.DownloadTaskDescription, DTSLogEntryFrequency.Occasional);
        }

        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            // cancel stays true only while every check passes. Any failure sets it false, and the
            // later checks still run, so every problem is reported before Failure is returned.
            bool cancel = true;

            if (base.Validate(connections, varDispenser, events, log) == DTSExecResult.Failure)
                cancel = false;

            this.m_IsValidationRun = true;
            try
            {
                // Source and target are validated independently, so an invalid source selection
                // does not hide errors in the target selection.
                if (ValidatePathSelection(connections, varDispenser, events, log, "SourceFile", UrlAccessMode, Url, UrlVariable, Connection, true, false) == DTSExecResult.Failure) cancel = false;
                if (ValidatePathSelection(connections, varDispenser, events, log, "TargetFile", TargetFileAccessMode, TargetFilePath, TargetFileVariable, TargetFileConnection, true, false) == DTSExecResult.Failure) cancel = false;

            }
            catch (System.Exception ex)
            {
                // An exception thrown during validation becomes an error event and a Failure
                // result instead of propagating to the runtime.
                FireError(ex.Message);
                cancel = false;
            }

            if (!cancel)
                return DTSExecResult.Failure;
            else
                return DTSExecResult.Success;
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            DTSExecResult baseResult = base.Execute(connections, varDispenser, events, log, transaction);
            // base.Execute and CheckLicenseDts run before the try block, so the catch below does
            // not turn an exception from them into a Failure result.
            CheckLicenseDts(true, null, LicenseType.None, false);
            this.m_IsValidationRun = true;

            try
            {
                // PerformFileDownload reads the Connections and VariableDispenser properties
                // rather than these parameters, and it runs only after PreExecute.
                PreExecute(connections, varDispenser, events, log);
                PerformFileDownload();
                return DTSExecResult.Success;
            }
            catch (System.Exception ex)
            {
                // Every failure, including an existing target when OverwriteTarget is false, ends
                // as an error event and a Failure result.
                FireError(ex);
                return DTSExecResult.Failure;
            }
            finally
            {
                Release();
            }
        }

        #endregion

        #region Helper Methods

        private void PerformFileDownload()
        {
            // Each value is resolved through its own access mode, and placeholders are then
            // replaced in both before they are used.
            string url = (string)SsisHelper.GetValueForSelectedAccessMode(UrlAccessMode, Url, UrlVariable, Connection, null, Connections, VariableDispenser, false);
            string targetPath = (string)SsisHelper.GetValueForSelectedAccessMode(TargetFileAccessMode, TargetFilePath, TargetFileVariable, TargetFileConnection, null, Connections, VariableDispenser, false);


            url = this.ReplacePlaceHolders(url, false, null);
            targetPath = this.ReplacePlaceHolders(targetPath, false, null);

            if (targetPath.EndsWith("\\") || targetPath.EndsWith("/") || System.IO.Directory.Exists(targetPath))
            {
                targetPath = System.IO.Path.Combine(targetPath, System.IO.Path.GetFileName(url));
            }

            // In connection mode the download goes through the connection manager, and the logged
            // source is the connection's ServerURL rather than the resolved url string.
            if (UrlAccessMode == ValueAccessMode.Connection)
            {
                // The indexer receives the display name from the Connection property, not the
                // stored ID.
                ConnectionManager cm = Connections[Connection];
                // Only a connection whose creation name is "HTTP" is handled. Any other connection
                // type raises an error.
                if (cm.CreationName == "HTTP")
                {
                    // AcquireConnection(null) returns the native object outside any transaction,
                    // and HttpClientConnection wraps it to perform the download.
                    object nativeObject = cm.AcquireConnection(null);
                    HttpClientConnection http = new HttpClientConnection(nativeObject);

                    FireInfo("Downloading file FROM > " + http.ServerURL);

                    try
                    {
                        http.DownloadFile(targetPath, OverwriteTarget);
                    }
                    catch (DtsRuntimeException ex)
                    {
                        
                        // Because && binds tighter than ||, the fallback runs when one of the two
                        // listed error codes occurs and ServerURL starts with "https", or when the
                        // exception has an inner exception and its message contains "SSL
                        // connection".
                        if ((ex.ErrorCode == -1073651704 || ex.ErrorCode == -1073651708 )
                            && http.ServerURL.ToLowerInvariant().StartsWith("https") || (ex.InnerException != null && ex.Message.Contains("SSL connection")))
                        {
                            FireWarning("SSIS Version is too old and it can not work with latest SSL versions. Probably it's before 2012 and\r\nit's using Framework 3.5. Falling back to Web utility which uses WebRequest (.NET Framework DLL) for this.\r\nSSIS error code " + ex.ErrorCode.ToString() + " => Message : ");
                            // The fallback fetches the same ServerURL into the same target path
                            // through the web helper.
                            TelriTor.Common.WebUtil.DownloadFile(http.ServerURL, targetPath);
                        }
                        else throw;
                    }
                    FireInfo("File saved successfully > " + targetPath);
                }
                else
                    throw new Exception("Connection " + Connection + " is not an HTTP connection.");
            }
            else
            {
                FireInfo("Downloading file FROM > " + url);
                // The check is made here because WebUtil.DownloadFile takes no overwrite flag;
                // when OverwriteTarget is false, an existing file stops the task before anything
                // is downloaded.
                if (!OverwriteTarget && System.IO.File.Exists(targetPath))
                    throw new System.IO.IOException("Target file already exists > " + targetPath);
                TelriTor.Common.WebUtil.DownloadFile(url, targetPath);
                FireInfo("File saved successfully > " + targetPath);
            }
        }
        

        #endregion
    }
}
