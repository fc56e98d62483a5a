/*
 * Downloads one file from a URL and saves it to a local path as an SSIS control-flow task. The
 * source URL and the target path are each set by an access mode plus a direct value, a variable
 * name and a connection. Validate checks each of these sets through ValidatePathSelection, and
 * DownloadFile resolves them at run time. Execute calls PreExecute before DownloadFile and calls
 * Release in a finally block, so Release runs whether the download succeeds or throws. When the
 * URL comes from an HTTP connection manager, the download goes through that connection, with a
 * direct download as a fallback for some errors; otherwise the URL is fetched directly.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;
using System.IO;
using TelriTor.Common;
using TelriTor.Common.Ssis;

namespace TelriTor.PowerPack.Task.DownloadFileTask
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;

    [Guid("D5A67661-6045-4822-8D64-DD7B3D8402D5")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Microsoft.SqlServer.Dts.Runtime.DtsTask(
    DisplayName = "ZS Download File Task",
    IconResource = "TelriTor.PowerPack.Resources.Task.DownloadFileTask.ico",
    TaskContact = "Download File Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support",
    TaskType = "DTS150",
    UITypeName = "TelriTor.PowerPack.Task.DownloadFileTask.DownloadFileTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
)]
    public class DownloadFileTask : DtsBaseTask
    {
        private bool _continueRun = true;

        /// <summary>
        /// Constructor for DownloadFileTask. It calls SetDefaults() and defines ResourcesNamespace & DocResourcesNamespace properties. 
        /// So default properties are set when dragged on designer surface.
        /// </summary>
        public DownloadFileTask()
            : base("PowerPack.Task.DownloadFileTask", "PowerPack.Task.DownloadFileTask.Doc")
        {
            SetDefaults();
        }
        /// <summary>
        /// The field keeps what GetConnectionID returns for the assigned value, and the getter
        /// converts it back with GetConnectionName, so callers set and read the same form even
        /// though the stored form may differ.
        /// </summary>
        string _connection;
        [Category("Source"), TaskProperty]
        [Description("Specifies URL connection from where you want to download. You can also specify proxy settings on this connection manager.")]
        public string Connection
        {
            get
            {
                return base.GetConnectionName(Connections, _connection);
            }
            set
            {
                _connection = base.GetConnectionID(Connections, value);
            }
        }

        /// <summary>
        /// Chooses which of Url, UrlVariable or Connection supplies the source. SetDefaults sets it
        /// to DirectValue, and DirectValueFromConnection switches DownloadFile to the
        /// connection-manager branch.
        /// </summary>
        ValueAccessMode _urlAccessMode;
        [Category("Source"), TaskProperty, Description("AccessMode for URL")]
        public ValueAccessMode UrlAccessMode
        {
            get { return _urlAccessMode; }
            set { _urlAccessMode = value; }
        }


        string _url;
        [Category("Source"), TaskProperty, Description("URL from which you want to download file.")]
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }
        string _urlVariable;
        [Category("Source"), TaskProperty, Description("Variable which holds file URL")]
        public string UrlVariable
        {
            get { return _urlVariable; }
            set { _urlVariable = value; }
        }

        /// <summary>
        /// Chooses which of TargetFilePath, TargetFileVariable or TargetFileConnection supplies the
        /// target path; unlike UrlAccessMode, it is not given a value in this class's SetDefaults.
        /// </summary>
        ValueAccessMode _targetFileAccessMode;
        [Category("Target"), TaskProperty, Description("AccessMode for target file")]
        public ValueAccessMode TargetFileAccessMode
        {
            get { return _targetFileAccessMode; }
            set { _targetFileAccessMode = value; }
        }


        string _targetFilePath;
        [Category("Target"), TaskProperty, Description("Specifies target file path where you want to save downloaded file.")]
        public string TargetFilePath
        {
            get { return _targetFilePath; }
            set { _targetFilePath = value; }
        }
        string _targetFileVariable;
        [Category("Target"), TaskProperty, Description("Target file path variable")]
        public string TargetFileVariable
        {
            get { return _targetFileVariable; }
            set { _targetFileVariable = value; }
        }
        string _targetFileConnection;
        [Category("Target"), TaskProperty, Description("Target file connection")]
        public string TargetFileConnection
        {
            get
            {
                return base.GetConnectionName(Connections, _targetFileConnection);
            }
            set
            {
                _targetFileConnection = base.GetConnectionID(Connections, value);
            }
        }
        /// <summary>
        /// When false, the direct branch of DownloadFile refuses to replace an existing file; in
        /// connection mode the flag is passed on to the HTTP connection's DownloadFile instead.
        /// </summary>
        bool _overwriteTarget;
        [Category("Target"), TaskProperty, Description("Specifies whether you want to overwrite target file if already exists.")]
        public bool OverwriteTarget
        {
            get { return _overwriteTarget; }
            set { _overwriteTarget = value; }
        }


        /// <summary>
        /// Set default properties.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            // Base defaults are applied first; the only setting added here is the URL access mode,
            // which becomes DirectValue.
            base.SetDefaults();
            UrlAccessMode = ValueAccessMode.DirectValue;
        }



        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            // The custom log entry is registered only after the base initialization has run.
            logEntryInfos.Add("PowerPack.Task.DownloadFileTask", "Task for downloading file from web-url & save to file.", DTSLogEntryFrequency.Occasional);
        }


        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            // Despite its name, cancel holds the success flag: it starts true and any failed check
            // sets it false, but every later check still runs, so one validation pass reports all
            // problems.
            bool cancel = true;

            if (base.Validate(connections, varDispenser, events, log) == DTSExecResult.Failure) cancel = false;

            _continueRun = true;

            try
            {
                // Source and Target are validated the same way, each with its own mode, value,
                // variable and connection; if either fails, the whole result is Failure.
                if (ValidatePathSelection(connections, varDispenser, events, log, "Source", UrlAccessMode, Url, UrlVariable, Connection, true, false) == DTSExecResult.Failure)
                    cancel = false;

                if (ValidatePathSelection(connections, varDispenser, events, log, "Target", TargetFileAccessMode, TargetFilePath, TargetFileVariable, TargetFileConnection, true, false) == DTSExecResult.Failure)
                    cancel = false;

            }
            catch (Exception ex)
            {
                // An exception from the checks is turned into an error event and a Failure result
                // instead of escaping Validate.
                FireError(ex.Message);
                cancel = false;
            }


            return cancel ? DTSExecResult.Success : DTSExecResult.Failure;
        }


        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            base.Execute(connections, varDispenser, events, log, transaction);
            // This license check sits before the try, so anything it throws is not converted to
            // Failure by the catch below.
            CheckLicenseDts(true, null, LicenseType.None, false);



            _continueRun = true;

            try
            {
                // DownloadFile resolves its values through the Connections and VariableDispenser
                // properties rather than through this method's parameters, so the base Execute and
                // PreExecute run first.
                PreExecute(connections, varDispenser, events, log);
                DownloadFile();

                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Any exception from setup or from the download is reported with the whole
                // exception object and returned as Failure; Release still runs afterwards.
                FireError(ex);
                return DTSExecResult.Failure;
            }
            finally
            {
                Release();
            }

        }

        void DownloadFile()
        {
            string urlValue = (string)SsisHelper.GetValueForSelectedAccessMode(UrlAccessMode, Url, UrlVariable, Connection, null, Connections, VariableDispenser);
            string targetFileValue = (string)SsisHelper.GetValueForSelectedAccessMode(TargetFileAccessMode, TargetFilePath, TargetFileVariable, TargetFileConnection, null, Connections, VariableDispenser);

            //Replace placeholders
            urlValue = ReplacePlaceHolders(urlValue);
            targetFileValue = ReplacePlaceHolders(targetFileValue);

            if (targetFileValue.EndsWith("\\") || targetFileValue.EndsWith("/") || Directory.Exists(targetFileValue))
            {
                //Directory given. Use file name from URL
                targetFileValue = Path.Combine(targetFileValue, Path.GetFileName(urlValue));
            }

            // Only an HTTP connection manager is used in connection mode; for any other connection
            // type an error is raised.
            if (this.UrlAccessMode == ValueAccessMode.DirectValueFromConnection)
            {
                // The Connection getter returns the connection manager's name, which serves here
                // as the key into Connections.
                ConnectionManager cmgr = Connections[Connection];

                if (cmgr.CreationName == "HTTP")
                {
                    // The server URL used from here on comes from the connection manager; in this
                    // branch urlValue only supplies the file name when the target is a folder.
                    HttpClientConnection httpConn = (new HttpClientConnection(cmgr.AcquireConnection(null)));
                    FireInfo("Downloading url using http connection -/ (Server:" + httpConn.ServerURL);

                    try
                    {
                        // OverwriteTarget is passed here; the direct download further below
                        // checks it before writing.
                        httpConn.DownloadFile(targetFileValue, OverwriteTarget);

                    }
                    catch (DtsRuntimeException ex)
                    {
                        // Because && binds tighter than ||, the fallback runs in two cases: one of
                        // the two listed error codes on a server URL starting with "https"
                        // (compared in lower case), or an error that has an inner exception and a
                        // message containing "(400) Bad Request", whatever the scheme. Anything
                        // else is rethrown unchanged.
                        if ((ex.ErrorCode == -1073651704 || ex.ErrorCode == -1073651708) && httpConn.ServerURL.ToLowerInvariant().StartsWith("https") || (ex.InnerException != null && ex.Message.Contains("(400) Bad Request")))
                        {
                            // The fallback downloads the connection's ServerURL with the same
                            // WebUtil call as the direct branch, writing to the same target path.
                            FireWarning("Object reference error. Error code (" + ex.ErrorCode + ")  Trying to use Plan-B to download file");
                            //Try regular download file method...
                            WebUtil.DownloadFile(httpConn.ServerURL, targetFileValue);
                        }
                        else
                            throw;


                    }


                    FireInfo("Finished downloading " + targetFileValue);


                }
                else
                    throw new Exception("Connection " + Connection + " is not an HTTP connection.");

            }
            else
            {
                FireInfo("Downloading url using http connection -/ (Server:" + urlValue);
                // The existence check runs before any download, so with OverwriteTarget false an
                // existing file is left untouched and the task fails with this IOException.
                if (!OverwriteTarget && File.Exists(targetFileValue))
                    throw new IOException("Target file already exists: " + targetFileValue);
                WebUtil.DownloadFile(urlValue, targetFileValue);
                FireInfo("Finished downloading " + targetFileValue);


            }
        }

    }
}
