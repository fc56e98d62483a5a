/*
 * Implements an SSIS control-flow task that produces Reporting Services reports and delivers them
 * as files, as email, or both. Reports can be server reports, local reports bound to queried or
 * variable-held datasets, or data-driven runs configured through a table. The design-time
 * properties hold the raw settings. GenerateGenArgs copies them into a ReportGenArgs, substituting
 * variable placeholders in most text values and attaching callbacks for zipping, Excel passwords,
 * variable reads and event output. Validate builds those args to check them and their
 * placeholders, and Execute builds them again and hands them to ReportGen. Any database connection
 * opened for data-driven export is kept in sqlConn and closed before a new one is opened and again
 * when Execute ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using TelriTor.IO;
using TelriTor.IO.Compression;
using TelriTor.Office.Excel;
using TelriTor.PowerPack.Common;
using TelriTor.Ssrs;
using A = TelriTor.PowerPack.Annotations;

namespace TelriTor.PowerPack.Task.ReportingServicesTask
{
    /// <summary>
    /// Registers the class with SSIS as a task, naming its designer UI type and its icon resource;
    /// the Guid gives the type a fixed COM identity.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)] // to avoid dulicate icon register error in vs2010
    [DtsTask(TaskContact = "Reporting Services Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
        DisplayName = "ZS Reporting Services Task",
        UITypeName = "TelriTor.PowerPack.Task.ReportingServicesTask.ReportingServicesTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS110",
        IconResource = "TelriTor.PowerPack.Resources.Task.ReportingServicesTask.ico")]//Add Icon under Resource folder
    [Guid("5DE0454E-F2C5-46FB-BF0A-816C2BA94522")]
    public class ReportingServicesTask : TelriTor.PowerPack.Common.DtsBaseTask
    {
        /// <summary>
        /// Hands the base task two identifiers from the annotation table, then applies the defaults
        /// so a freshly created task already has usable settings.
        /// </summary>
        public ReportingServicesTask()
            : base(A.a.tml/*ReportingServicesTask*/, A.a.pci)
        {
            this.SetDefaults();
        }
        /// <summary>
        /// Sealed so derived types cannot change the defaults the constructor applies. The base
        /// defaults are applied first and the values below are set on top of them.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            Action = ReportingServicesAction.ExportServerReport;
            ReportServiceUrl = Consts.DEFAULT_REPORTSERVICEURL;
            ExportAsEmail = Consts.DEFAULT_EXPORTASEMAIL;
            ExportAsFile = Consts.DEFAULT_EXPORTASFILE;
            EmailSubject = Consts.DEFAULT_EMAILSUBJECT;
            EmailBody = Consts.DEFAULT_EMAILBODY;
            GenerateSnapshot = false;
            WindowsAuthentication = true;
            // Timeout for report generation, in seconds; 300 gives five minutes.
            TimeoutSeconds = 300;
            UseDirectValueForParameter = true;
        }

        #region Task Properties

        /// <summary>
        /// Both fields hold connection IDs, not display names; see the ConfigDataConnection and
        /// EmailSMTPConnection properties.
        /// </summary>
        string configDataConnection;
        string emailSMTPConnection;

        #region Action Settings Properties

        ReportingServicesAction action;

        [TaskProperty]
        [Category("Settings")]
        public ReportingServicesAction Action
        {
            get { return action; }
            set { action = value; }
        }

        /// <summary>
        /// Copied straight into ReportGenArgs.TimeoutSeconds with no range check in this class.
        /// </summary>
        int timeoutSeconds;
        [Category("Settings")]
        [TaskProperty]
        public int TimeoutSeconds
        {
            get { return timeoutSeconds; }
            set { timeoutSeconds = value; }
        }

        string reportPath;
        [Category("Settings")]
        [TaskProperty]
        public string ReportPath
        {
            get { return reportPath; }
            set { reportPath = value; }
        }

        #region Sever Report Properties
        /// <summary>
        /// Text with placeholders; GenerateGenArgs substitutes them and passes the result on
        /// together with the three separator characters from SsrsHelper.
        /// </summary>
        string reportParameters;

        [TaskProperty]
        [Category("Server Report Settings")]
        public string ReportParameters
        {
            get { return reportParameters; }
            set { reportParameters = value; }
        }
        /// <summary>
        /// Hidden from the editor, and not among the values GenerateGenArgs copies into
        /// ReportGenArgs.
        /// </summary>
        string reportParametersDetail;
        [TaskProperty]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Category("Server Report Settings")]
        public string ReportParametersDetail
        {
            get { return reportParametersDetail; }
            set { reportParametersDetail = value; }
        }

        /// <summary>
        /// Defaults to true in SetDefaults and is passed on as UseDirectValueForPara.
        /// </summary>
        bool useDirectParam;
        [Category("Server Report Settings")]
        [TaskProperty]
        public bool UseDirectValueForParameter
        {
            get { return useDirectParam; }
            set { useDirectParam = value; }
        }
        #endregion

        #region Local Report Properties
        /// <summary>
        /// Names, queries and connection strings are matched by position, so the first name pairs
        /// with the first query and the first connection string.
        /// </summary>
        string datasetNames;
        [TaskProperty]
        [Description("Dataset name(s) for local report dataset binding. Use vertical bar if you have multiple datasets (e.g. Dataset1|Dataset2...). This option is valid only if you set Action=ExportLocalReport")]
        [Category("Local Report Settings")]
        public string DatasetNames
        {
            get { return datasetNames; }
            set { datasetNames = value; }
        }

        string datasetQueries;
        [TaskProperty]
        [Category("Local Report Settings")]
        [Description("Dataset queries for local report dataset binding. Queries must be separated by vertical bar or has to be in this format <xml><query>***query for dataset1***</query><query>***query for dataset2***</query> ... </xml>. This option is valid only if you set Action=ExportLocalReport")]
        public string DatasetQueries
        {
            get { return datasetQueries; }
            set { datasetQueries = value; }
        }
        string datasetConnectionStrings;
        [Category("Local Report Settings")]
        [Description("Dataset connections for local report dataset binding. Connection strings must be vertical bar separated and must be in the order in which datasets are defined. You may use any valid connection string for OLEDB/ODBC driver or ADO.net connection string for Sql Server")]
        [TaskProperty]
        public string DatasetConnectionStrings
        {
            get { return datasetConnectionStrings; }
            set { datasetConnectionStrings = value; }
        }

        /// <summary>
        /// Unlike most text settings, the variable name is passed on without placeholder
        /// substitution; ReportGen reads the variable through the ReadVariable callback.
        /// </summary>
        string recordsetVariable;
        [Description("Variable name which will hold ADO.net DataSet (with multiple DataTables), ADO.net DataTable or ADODB recordset to bind with local report datasets defined by DatasetName property. If you have dataset with multiple datatables inside it then make sure they all appear in the same order as listed in DatasetName (e.g. Dataset1|Dataset2...). This option is only applicable if you have selected action = ExportLocalReport.")]
        [Category("Local Report Settings")]
        [TaskProperty]
        public string RecordsetVariable
        {
            get { return recordsetVariable; }
            set { recordsetVariable = value; }
        }

        bool bindDatasetFromVariable;
        [Category("Local Report Settings")]
        [Description("Bind dataset object from SSIS variable. Dataset object type can be ADO.net Dataset, ADO.net DataTable or ADODB RecordSet (usually returned from ExecuteSQL task Resultset)")]
        [TaskProperty]
        public bool BindDatasetFromVariable
        {
            get { return bindDatasetFromVariable; }
            set { bindDatasetFromVariable = value; }
        }
        #endregion

        #region Connectivity Properties
        /// <summary>
        /// Placeholders are substituted before use, and Validate checks this value on every run
        /// regardless of Action.
        /// </summary>
        string reportServiceUrl;
        [Category("Server Report Settings")]
        [TaskProperty]
        public string ReportServiceUrl
        {
            get { return reportServiceUrl; }
            set { reportServiceUrl = value; }
        }

        string userName;
        [Category("Server Report Settings")]
        [TaskProperty]
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        /// <summary>
        /// Passed on as-is, without placeholder substitution, for the report server proxy when
        /// WindowsAuthentication is off.
        /// </summary>
        string password;

        [TaskProperty]
        [Category("Server Report Settings")]
        [PasswordPropertyText]
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Plain accessors that return the stored password values unchanged.
        /// </summary>
        public string GetPassword()
        {
            return Password;
        }

        public string GetFilePassword()
        {
            return FilePassword;
        }
        
        /// <summary>
        /// The field stores whatever GetConnectionID maps the assigned value to, and the getter
        /// maps it back through GetConnectionName. Both lookups use the task's current Connections
        /// collection, so the property shows a name while the task keeps an ID.
        /// </summary>
        [Category("DataDriven Export")]
        [TaskProperty]
        public string ConfigDataConnection
        {
            get { return GetConnectionName(Connections, configDataConnection); }
            set { configDataConnection = GetConnectionID(Connections, value); }
        }

        string configTableName;
        [TaskProperty]
        [Category("DataDriven Export")]
        public string ConfigTableName
        {
            get { return configTableName; }
            set { configTableName = value; }
        }

        string configFilter;
        [TaskProperty]
        [Category("DataDriven Export")]
        public string ConfigFilter
        {
            get { return configFilter; }
            set { configFilter = value; }
        }
        
        /// <summary>
        /// Defaults to true and is passed on as WindowsAuthorization; UserName and Password go
        /// along with it either way.
        /// </summary>
        bool windowsAuthentication;
        [TaskProperty]
        [Category("Settings")]
        public bool WindowsAuthentication
        {
            get { return windowsAuthentication; }
            set { windowsAuthentication = value; }
        }

        #endregion

        #region Export to File Properties

        /// <summary>
        /// Placeholders are substituted, but Validate checks them only when ExportAsFile is set.
        /// </summary>
        string exportFilePath;
        [TaskProperty]
        [Category("Export Settings")]
        public string ExportFilePath
        {
            get { return exportFilePath; }
            set { exportFilePath = value; }
        }

        bool generateSnapshot;
        [Category("Export Settings")]
        [TaskProperty]
        public bool GenerateSnapshot
        {
            get { return generateSnapshot; }
            set { generateSnapshot = value; }
        }

        /// <summary>
        /// AppendSuffix and SuffixFormat are passed through untouched; SuffixFormat gets no
        /// placeholder substitution.
        /// </summary>
        bool appendSuffix;
        [TaskProperty]
        [Category("Export Settings")]
        public bool AppendSuffix
        {
            get { return appendSuffix; }
            set { appendSuffix = value; }
        }

        bool compressFile; //zip file
        [Category("Export Settings")]
        [TaskProperty]
        public bool CompressFile
        {
            get { return compressFile; }
            set { compressFile = value; }
        }

        /// <summary>
        /// These flags travel with FilePassword to ReportGen, which also receives the
        /// CompressByPassword and SetPasswordGen callbacks that apply the password.
        /// </summary>
        bool passwordProtectFile; //zip file
        [TaskProperty]
        [Category("Export Settings")]
        public bool PasswordProtectFile
        {
            get { return passwordProtectFile; }
            set { passwordProtectFile = value; }
        }

        /// <summary>
        /// Passed on as-is; an empty value makes CompressByPassword zip without encryption and
        /// SetPasswordGen do nothing.
        /// </summary>
        string filePassword;
        [PasswordPropertyText]
        [TaskProperty]
        [Category("Export Settings")]
        public string FilePassword
        {
            get { return filePassword; }
            set { filePassword = value; }
        }

        string suffixFormat;
        [Category("Export Settings")]

        [TaskProperty]
        public string SuffixFormat
        {
            get { return suffixFormat; }
            set { suffixFormat = value; }
        }

        bool exportAsFile;
        [Category("Export Settings")]
        [TaskProperty]
        public bool ExportAsFile
        {
            get { return exportAsFile; }
            set { exportAsFile = value; }
        }
        #endregion

        #region Email Properties

        bool exportAsEmail;
        [Category("Export Settings")]
        [TaskProperty]
        public bool ExportAsEmail
        {
            get { return exportAsEmail; }
            set { exportAsEmail = value; }
        }

        [Category("Email Settings")]
        [TaskProperty]
        public string EmailSMTPConnection
        {
            get { return GetConnectionName(Connections, emailSMTPConnection); }
            set { emailSMTPConnection = GetConnectionID(Connections, value); }

        }

        string emailFrom;
        [TaskProperty]
        [Category("Email Settings")]
        public string EmailFrom
        {
            get { return emailFrom; }
            set { emailFrom = value; }
        }

        string emailTo;
        [Category("Email Settings")]
        [TaskProperty]
        public string EmailTo
        {
            get { return emailTo; }
            set { emailTo = value; }
        }

        string emailCc;
        [TaskProperty]
        [Category("Email Settings")]
        public string EmailCc
        {
            get { return emailCc; }
            set { emailCc = value; }
        }

        string emailBcc;
        [Category("Email Settings")]
        [TaskProperty]
        public string EmailBcc
        {
            get { return emailBcc; }
            set { emailBcc = value; }
        }

        string emailSubject;
        [TaskProperty]
        [Category("Email Settings")]
        public string EmailSubject
        {
            get { return emailSubject; }
            set { emailSubject = value; }
        }

        string emailBody;
        [Category("Email Settings")]
        [TaskProperty]
        public string EmailBody
        {
            get { return emailBody; }
            set { emailBody = value; }
        }

        bool emailAsHtml;
        [TaskProperty]
        [Category("Email Settings")]
        public bool EmailAsHtml
        {
            get { return emailAsHtml; }
            set { emailAsHtml = value; }
        }
        #endregion
        #endregion

        #endregion

        #region Task Overrides
        /// <summary>
        /// Besides the base setup, registers one log entry type with Occasional frequency so SSIS
        /// logging can offer it for this task.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);

            logEntryInfos.Add(A.a.tml, A.a.pc9, DTSLogEntryFrequency.Occasional);
        }
        

        /// <summary>
        /// Prefixes A.a.id0 to a value that is exactly one character long. Longer values and empty
        /// strings come back unchanged.
        /// </summary>
        string CheckAddStartZero(string value)
        {
            if (value.Length == 1)
            {
                value = A.a.id0 + value;
            }
            return value;
        }

        /// <summary>
        /// Builds a fresh ReportGenArgs from the current property values. Most text settings go
        /// through ReplacePlaceHolders, and EmailBody does so with the extra true flag. Passwords,
        /// user name, suffix format, config table and filter, and the recordset variable name are
        /// copied unchanged. The lambdas let ReportGen read variables, resolve placeholders and
        /// raise task events without referencing the task itself. Both Validate and Execute call
        /// this, so connection work done here happens in each of them.
        /// </summary>
        ReportGenArgs GenerateGenArgs()
        {
            ReportGenArgs args = new ReportGenArgs()
            {
                Action=this.Action,
                ExportFilePath  = ReplacePlaceHolders(this.ExportFilePath) ,                 
                SuffixFormat  = this.SuffixFormat,                 
                AppendSuffix  = this.AppendSuffix,                 

                ReportServiceUrl  = ReplacePlaceHolders(this.ReportServiceUrl),                 
                ReportPath  = ReplacePlaceHolders(this.ReportPath),                 
                ReportParameters  = ReplacePlaceHolders(this.ReportParameters) ,                 
                UseDirectValueForPara = this.UseDirectValueForParameter,
                Snapshot  = this.GenerateSnapshot,                 
                TimeoutSeconds  = this.TimeoutSeconds,                 

                DatasetNames  = ReplacePlaceHolders(this.DatasetNames) ,                 
                DatasetQueries  = ReplacePlaceHolders(this.DatasetQueries) ,                 
                DatasetConnectionStrings  = ReplacePlaceHolders(this.DatasetConnectionStrings) ,                 
                BindFromRecordSetVariable  = this.BindDatasetFromVariable,                 
                RecordsetVariable  = this.RecordsetVariable,                 

                ExportAsEmail  = this.ExportAsEmail,                 
                ExportAsFile  = this.ExportAsFile,                 

                EmailFrom  = ReplacePlaceHolders(this.EmailFrom) ,                 
                EmailTo  = ReplacePlaceHolders(this.EmailTo) ,                 
                EmailCc  = ReplacePlaceHolders(this.EmailCc) ,                 
                EmailBcc  = ReplacePlaceHolders(this.EmailBcc) ,                 
                EmailSubject  = ReplacePlaceHolders(this.EmailSubject) ,                 
                EmailBody = ReplacePlaceHolders(this.EmailBody,true) ,                 
                EmailAsHtml  = this.EmailAsHtml,                 

                PasswordProtectFile  = this.PasswordProtectFile,                 
                FilePassword  = this.FilePassword,                 
                CompressFile = this.CompressFile,                 
                CompressFunction = CompressByPassword,                 
                PasswordFunction = SetPasswordGen,                 
                WindowsAuthorization = this.WindowsAuthentication, //Ssrs Proxy Auth
                Username = this.UserName,                 
                Password = this.Password, //Ssrs Proxy Auth

                ConfigTableName = this.ConfigTableName,                 
                ConfigFilter = this.ConfigFilter,                 

                ParaAttrSap = GetDefaultParaAttrSap(),
                ParaLineSap = GetDefaultParaLineSap(),
                ParaValueSap = GetDefaultParaValSap(),

                ReadVariable = (o) => ReadVariable(o),
                ReplaceVariablePlaceholderFunction = (o) => ReplacePlaceHoldersSimple(o),

                FireInformation = (o) => FireInformation(o),
                FireWarning = (o) => FireWarning(o),
                ConfigConnectionName = ConfigDataConnection,
                SmtpConnectionName = EmailSMTPConnection,
                Proxy = GetProxy()
            };

            // Opening the config connection here means any earlier sqlConn is closed first by
            // GetConfigSqlConnection.
            if (this.Action == ReportingServicesAction.DataDrivenExport)//Datadriven needs live connection
            {
                args.ConfigLiveConnection = GetConfigSqlConnection();
            }

            //Email Settings
            args.SmtpConnectionName = EmailSMTPConnection;
            // SMTP is needed when emailing is requested or when the run is data-driven, either by
            // Action or by the args' own DataDriven flag.
            if (ExportAsEmail || Action == ReportingServicesAction.DataDrivenExport || args.DataDriven)//Needs SMTP
            {
                // For data-driven runs a missing SMTP connection fails with a specific message.
                // For plain email export the same gap is caught by GetSmtpConnection's own check
                // instead.
                if (Action == ReportingServicesAction.DataDrivenExport || args.DataDriven)//if BDD then SMTP is mandatory
                {
                    if (string.IsNullOrEmpty(this.EmailSMTPConnection))
                        throw new Exception(A.a.ere3/*You must provide SMTP connection*/);
                }

                //Acquire SMTP Connection
                args.SmtpConnection = GetSmtpConnection();
            }

            // Any exception raised above propagates to the caller, so Validate and Execute see it
            // before their own checks or report generation run.
            return args;
        }

        /// <summary>
        /// Applies an Excel password only when a password is given, the file path is not null, and
        /// the path ends, case-insensitively, with one of the two extensions A.a.ed9 or A.a.eea.
        /// Any other file is left alone.
        /// </summary>
        void SetPasswordGen(string file, string password)
        {
            // The && binds tighter than ||, so the two extension tests combine first: the method
            // leaves early unless the file has one of the two endings.
            if (string.IsNullOrEmpty(password) || file == null || !file.ToLowerInvariant().EndsWith(A.a.ed9 /*.xlsx*/) && !file.ToLowerInvariant().EndsWith(A.a.eea /*.xlsm*/)) return;
            ExcelHelper.SetPassword(file, password);
        }

        /// <summary>
        /// Zips a single file next to itself and returns the path of the zip. The original file is
        /// not removed here.
        /// </summary>
        string CompressByPassword(string file, string password)
        {
            CompressionHelper helper = new CompressionHelper();

            FileSpecs inputFileSpecs = new FileSpecs(file);
            // The output name is the full input name with A.a.eaf appended, so the original
            // extension stays inside the zip's file name.
            FileSpecs outputFileSpecs = new FileSpecs(file + A.a.eaf /*.zip*/);

            CompressionOptions op = new CompressionOptions();
            op.OverwriteAction = FileOverwriteAction.Overwrite;
            // Encryption with WinZip AES is switched on only for a non-empty password; otherwise
            // the zip is plain but still uses Ultra compression and overwrites any existing zip.
            if (!string.IsNullOrEmpty(password))
            {
                op.Password = password;
                op.EncryptionAlgorithm = CompressionEncryptionAlgorithm.WinZipAes;
            }
            op.CompressionLevel = CompressionLevel.Ultra;
            helper.Compress(inputFileSpecs, outputFileSpecs, op);
            // Returns the output spec's OriginalPath, which is the name built above.
            return outputFileSpecs.OriginalPath;
        }
        
        /// <summary>
        /// Always returns null, so ReportGenArgs.Proxy is null for every run.
        /// </summary>
        static ProxyInfo GetProxy()
        {
            return null;
        }
        /// <summary>
        /// Resolves the stored connection ID back to a name and acquires the connection manager's
        /// object, cast to SMTPConnection; a null or empty name throws before the lookup.
        /// </summary>
        SMTPConnection GetSmtpConnection()
        {
            if(string.IsNullOrEmpty(EmailSMTPConnection))
                throw new Exception(A.a.nsm/*SMTP connection manager is not set*/);
            return (SMTPConnection)Connections[EmailSMTPConnection].AcquireConnection(null);
        }

        
        /// <summary>
        /// The three separators ReportGen uses for parameter attributes, lines and values all come
        /// from SsrsHelper constants; they cannot be set from task properties.
        /// </summary>
        char GetDefaultParaAttrSap()
        {
            return SsrsHelper.DEFAULT_PARA_ATTR_SAP;
        }
        char GetDefaultParaLineSap()
        {
            return SsrsHelper.DEFAULT_PARA_LINE_SAP;
        }
        char GetDefaultParaValSap()
        {
            return SsrsHelper.DEFAULT_PARA_VAL_SAP;
        }

       
        /// <summary>
        /// Closes any connection held from an earlier call before opening a new one from the config
        /// connection manager. The new connection is stored in sqlConn so Execute's finally block
        /// can close it.
        /// </summary>
        IDbConnection GetConfigSqlConnection()
        {
            CloseAllConnections();
            sqlConn = SsisHelper.GetDBConnectionFromSsisConnectionMgr(Connections[ConfigDataConnection]);
            return sqlConn;
        }

        /// <summary>
        /// Closes but keeps the reference, so a later call closes the same object again.
        /// </summary>
        private void CloseAllConnections()
        {
            if (sqlConn != null)
                sqlConn.Close();
        }

        /// <summary>
        /// Converts a string to the CLR type named by the TypeCode. The Parse calls use the current
        /// culture and throw FormatException on malformed text or OverflowException when the value
        /// is out of range. For example, "42" with Int32 gives a boxed 42, while "300" with Byte
        /// throws. Char.Parse needs exactly one character.
        /// </summary>
        object GetParameterValue(string value, TypeCode code)
        {
            switch (code)
            {
                case TypeCode.Boolean:
                    return Boolean.Parse(value);
                case TypeCode.Byte:
                    return Byte.Parse(value);
                case TypeCode.Char:
                    return Char.Parse(value);
                // DBNull and Empty both yield null whatever the input text is.
                case TypeCode.DBNull:
                    return null;
                case TypeCode.DateTime:
                    return DateTime.Parse(value);
                case TypeCode.Decimal:
                    return Decimal.Parse(value);
                case TypeCode.Double:
                    return Double.Parse(value);
                case TypeCode.Empty:
                    return null;
                case TypeCode.Int16:
                    return Int16.Parse(value);
                case TypeCode.Int32:
                    return Int32.Parse(value);
                case TypeCode.Int64:
                    return Int64.Parse(value);
                // Object and String, like any unlisted code, return the original string
                // unconverted.
                case TypeCode.Object:
                    return value;
                case TypeCode.SByte:
                    return SByte.Parse(value);
                case TypeCode.Single:
                    return Single.Parse(value);
                case TypeCode.String:
                    return value;
                case TypeCode.UInt16:
                    return UInt16.Parse(value);
                case TypeCode.UInt32:
                    return UInt32.Parse(value);
                case TypeCode.UInt64:
                    return UInt64.Parse(value);     
            }
            return value;
        }

        #region BaseClass Functions
        /// <summary>
        /// Shared by GetConfigSqlConnection, CloseAllConnections and Execute's cleanup; it holds at
        /// most one open connection at a time.
        /// </summary>
        IDbConnection sqlConn = null;
        /// <summary>
        /// Replaced on every Execute with a ReportGen built from fresh args.
        /// </summary>
        IReportGen reportGen;

        /// <summary>
        /// Runs every check instead of stopping at the first failure, so the designer shows all
        /// problems at once, then maps the combined result to Success or Failure.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser variableDispenser, IDTSComponentEvents componentEvents, IDTSLogging log)
        {
            bool isValid = true;

            if (base.Validate(connections, variableDispenser, componentEvents, log) != DTSExecResult.Success)
            {
                var ignore = componentEvents.FireError(0, A.a.pci, A.a.bsc, "", 0);
                isValid = false;
            }

            // Building the args here opens the config connection for data-driven tasks and
            // acquires SMTP when needed, and a thrown exception escapes Validate instead of
            // becoming a Failure result.
            ReportGenArgs args = GenerateGenArgs();

            int errorCode;
            List<string> messages;
            // Only the first message returned by args.Validate is reported, even if several are
            // produced.
            if (!args.Validate(false, out messages, out errorCode))
            {
                isValid = false;
                var ignore = componentEvents.FireError(0, A.a.pci, messages[0], "", 0);//Validation Error
            }



            // Checks the already-substituted values, grouped by feature; file, local report and
            // email groups are checked only when their feature is in use.
            if (!ValidatePlaceHolders(args.ReportParameters, A.a.pfb /*ReportParameters*/))
                isValid = false;

            //Report Path
            if (!ValidatePlaceHolders(args.ReportPath, A.a.pre /*ReportPath*/))
                isValid = false;

            if (!ValidatePlaceHolders(args.ReportServiceUrl, A.a.psu /*ReportServiceUrl*/))
                isValid = false;


            //Export Settings
            if (this.ExportAsFile)
            {
                // Export path placeholders matter only when the report is written to a file.
                if (!ValidatePlaceHolders(args.ExportFilePath, A.a.pfe /*ExportFilePath*/))
                    isValid = false;
            }



            //Local Report Settings
            if (args.Action == ReportingServicesAction.ExportLocalReport)
            {
                // Dataset settings apply only to local reports, so they are checked only for
                // ExportLocalReport.
                if (!ValidatePlaceHolders(args.DatasetConnectionStrings, A.a.pds /*DatasetConnectionStrings*/))
                    isValid = false;

                if (!ValidatePlaceHolders(args.DatasetQueries, A.a.pdq /*DatasetQueries*/))
                    isValid = false;

                if (!ValidatePlaceHolders(args.DatasetNames, A.a.pdn /*DatasetNames*/))
                    isValid = false;
            }



            //Email Settings
            if (args.ExportAsEmail)
            {
                // All six email fields are checked only when ExportAsEmail is set; data-driven
                // runs that send mail without that flag skip these checks.
                if (!ValidatePlaceHolders(args.EmailFrom, A.a.pef /*EmailFrom*/))
                    isValid = false;
                if (!ValidatePlaceHolders(args.EmailTo, A.a.pet /*EmailTo*/))
                    isValid = false;
                if (!ValidatePlaceHolders(args.EmailCc, A.a.pec /*EmailCc*/))
                    isValid = false;
                if (!ValidatePlaceHolders(args.EmailBcc, A.a.peb /*EmailBcc*/))
                    isValid = false;
                if (!ValidatePlaceHolders(args.EmailBody, A.a.peby /*EmailBody*/))
                    isValid = false;
                if (!ValidatePlaceHolders(args.EmailSubject, A.a.pes /*EmailSubject*/))
                    isValid = false;
            }

            // Any single failed check above turns the whole result into Failure.
            if (isValid) return DTSExecResult.Success;
            else return DTSExecResult.Failure;
        }


        /// <summary>
        /// Runs in a fixed order: base execution, license check, SSL setup, PreExecute, building
        /// the args, and report generation. Any exception is raised as an SSIS error event and
        /// turned into Failure. The finally block always closes the config connection and calls
        /// Release, whether the run succeeds or fails.
        /// </summary>
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            DTSExecResult ret = base.Execute(connections, varDispenser, events, log, transaction);

            // Runs before the try block, so a failure here is not turned into a Failure result by
            // the catch below.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SUITE, LicenseType.DTS_TASK_REPORTING_SERV, LicenseType.None, A.d.aau), LicenseType.None, false);
            // Called before any report service request is made.
            WebUtil.EnableSslAll();
            
            try
            {
                // Must run before GenerateGenArgs, which reads variables and connections through
                // the base task.
                PreExecute(connections, varDispenser, events, log);

                ReportGenArgs args = GenerateGenArgs();
                reportGen = new ReportGen(args);

                // Does the actual report work; the result is Success only if it returns without
                // throwing.
                reportGen.GenerateReports(false);
                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Exceptions from PreExecute, argument building or report generation all end here.
                FireError(ex);
                return DTSExecResult.Failure;
            }
            finally
            {
                // Closes the connection opened for data-driven export before Release.
                CloseAllConnections();
                Release();

            }

        }       
        #endregion

        
        #endregion
    }
}
