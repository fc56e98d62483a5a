/*
 * Runs as an SSIS control-flow task that produces Reporting Services reports (server, local or
 * data-driven) and delivers them as files, email or both. The designer stores settings in the task
 * properties, and SetDefaults fills them for a new task. Validate and Execute both call
 * BuildArgsFromProperties, which resolves variable placeholders and packs everything into a
 * ReportGenArgs, including delegates for zipping, Excel password setting, variable reads and event
 * firing. Execute passes those arguments to a new ReportGen and calls GenerateReports. The
 * data-driven config connection is kept in _ddTaskConnection and closed in Execute's finally
 * block.
 */
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.IO;
using TelriTor.IO.Compression;
using TelriTor.Office.Excel;
using TelriTor.PowerPack.Common;
using TelriTor.Ssrs;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;

namespace TelriTor.PowerPack.Task.ReportingServicesTask
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    /// <summary>
    /// The Guid fixes the COM identity of the task class, and DtsTask tells the SSIS designer which
    /// display name, editor UI type and icon resource to use.
    /// </summary>
    [Guid("5DE0454E-F2C5-46FB-BF0A-816C2BA94522")]
    [DtsTask(TaskContact = "Reporting Services Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
    DisplayName = "ZS Reporting Services Task",
         UITypeName = "TelriTor.PowerPack.Task.ReportingServicesTask.ReportingServicesTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
    TaskType = "DTS150",
         IconResource = "TelriTor.PowerPack.Resources.Task.ReportingServicesTask.ico")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ReportingServicesTask : DtsBaseTask
    {
        /// <summary>
        /// Holds the connection ID produced by GetConnectionID, not the display name; the
        /// ConfigDataConnection getter maps it back to a name through Connections.
        /// </summary>
        string _configDataConnection;
        string _emailSMTPConnection;
        /// <summary>
        /// Assigned in Execute with a new generator for each run.
        /// </summary>
        IReportGen _ssrsReportGen;

        public ReportingServicesTask()
            : base("SSRS Task", ErrMsgConsts.DEFAULT_ISV_NAME)
        {
            // Calling a virtual method from the constructor is workable here because SetDefaults
            // is sealed, so no further subclass can override it.
            SetDefaults();
        }

        protected override sealed void SetDefaults()
        {
            // The base defaults run first, so the task-specific values below take precedence over
            // any values the base sets.
            base.SetDefaults();
            Action = ReportingServicesAction.ExportReportServer;
            // The angle-bracket text is a literal template value that has to be edited to a real
            // server before a server report can run.
            ReportServiceUrl = "http://<servername>/ReportServer";
            ExportAsEmail = Consts.DEFAULT_EXPORTASEMAIL;
            ExportAsFile = Consts.DEFAULT_EXPORTASFILE;
            EmailSubject = Consts.DEFAULT_EMAILSUBJECT;
            EmailBody = Consts.DEFAULT_EMAILBODY;
            GenerateSnapshot = false;
            WindowsAuthentication = true;
            // 300 seconds is five minutes; it goes to ReportGenArgs.TimeoutSeconds unchanged.
            TimeoutSeconds = 300;
            UseDirectValueForParameter = true;
        }
        #region Task Properties


        /// <summary>
        /// Several branches depend on this value: ExportDataDriven opens the config database
        /// connection and requires an SMTP connection in BuildArgsFromProperties, and
        /// ExportLocalReport adds the dataset placeholder checks in Validate.
        /// </summary>
        [Category("Settings")]
        [TaskProperty]
        public ReportingServicesAction Action { get; set; }

        [TaskProperty]
        [Category("Settings")]
        public int TimeoutSeconds { get; set; }
        
        [Category("Settings")]
        [TaskProperty]
        public string ReportPath { get; set; }
        #region Report Parameter Rel.
        /// <summary>
        /// Placeholders in this string are resolved before it reaches ReportGenArgs, and the
        /// separator characters supplied by GetParaAttrSap, GetParaLineSap and GetParaValueSap
        /// travel with it.
        /// </summary>
        [Category("Server Report Settings")]
        [TaskProperty]
        public string ReportParameters { get; set; }
        [TaskProperty]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Category("Server Report Settings")]
        public string ReportParametersDetail { get; set; }
        [Category("Server Report Settings")]
        [TaskProperty]
        public bool UseDirectValueForParameter { get; set; }
        #endregion

        [Description("Dataset name(s) for local report dataset binding. Use vertical bar if you have multiple datasets (e.g. Dataset1|Dataset2...). This option is valid only if you set Action=ExportLocalReport")]
        [TaskProperty]
        [Category("Local Report Settings")]
        public string DatasetNames { get; set; }
        
        [Description("Dataset queries for local report dataset binding. Queries must be separated by vertical bar or has to be in this format <xml><query>***query for dataset1***</query><query>***query for dataset2***</query> ... </xml>. This option is valid only if you set Action=ExportLocalReport")]
        [TaskProperty]
        [Category("Local Report Settings")]
        public string DatasetQueries { get; set; }

        [Category("Local Report Settings")]
        [Description("Dataset connections for local report dataset binding. Connection strings must be vertical bar separated and must be in the order in which datasets are defined. You may use any valid connection string for OLEDB/ODBC driver or ADO.net connection string for Sql Server")]
        [TaskProperty]
        public string DatasetConnectionStrings { get; set; }

        /// <summary>
        /// Unlike the dataset names, queries and connection strings, this variable name is copied
        /// as-is, without placeholder replacement.
        /// </summary>
        [TaskProperty]
        [Description("Variable name which will hold ADO.net DataSet (with multiple DataTables), ADO.net DataTable or ADODB recordset to bind with local report datasets defined by DatasetName property. If you have dataset with multiple datatables inside it then make sure they all appear in the same order as listed in DatasetName (e.g. Dataset1|Dataset2...). This option is only applicable if you have selected action = ExportLocalReport.")]
         [Category("Local Report Settings")]
        public string RecordsetVariable { get; set; }

        [TaskProperty]
        [Description("Bind dataset object from SSIS variable. Dataset object type can be ADO.net Dataset, ADO.net DataTable or ADODB RecordSet (usually returned from ExecuteSQL task Resultset)")]
        [Category("Local Report Settings")]
        public bool BindDatasetFromVariable { get; set; }


        [Category("Server Report Settings")]
        [TaskProperty]
        public string ReportServiceUrl { get; set; }
        [Category("Server Report Settings")]
        [TaskProperty]
        public string UserName { get; set; }
        /// <summary>
        /// Passed to ReportGenArgs exactly as stored, with no placeholder replacement.
        /// </summary>
        [Category("Server Report Settings")]
        [PasswordPropertyText]
        [TaskProperty]
        public string Password { get; set; }

        public string GetPassword()
        {
            return Password;
        }

        public string GetFilePassword()
        {
            return FilePassword;
        }

        /// <summary>
        /// Like the SMTP connection, this is stored as an ID and shown as a name, so the
        /// Connections collection must be available whenever it is read or written.
        /// </summary>
        [Category("DataDriven Export")]
        [TaskProperty]
        public string ConfigDataConnection
        {
            get { return GetConnectionName(Connections, _configDataConnection); }
            set { _configDataConnection = GetConnectionID(Connections, value); }
        }
        [TaskProperty]
        [Category("DataDriven Export")]
        public string ConfigTableName { get; set; }
        [Category("DataDriven Export")]
        [TaskProperty]
        public string ConfigFilter { get; set; }

        [Category("Settings")]
        [TaskProperty]
        public bool WindowsAuthentication { get; set; }

        [Category("Export Settings")]
        [TaskProperty]
        public string ExportFilePath { get; set; }
        [Category("Export Settings")]
        [TaskProperty]
        public bool GenerateSnapshot { get; set; }
        [Category("Export Settings")]
        [TaskProperty]
        public bool AppendSuffix { get; set; }
        [TaskProperty]
        [Category("Export Settings")]
        public bool CompressFile { get; set; }
        [Category("Export Settings")]
        [TaskProperty]
        public bool PasswordProtectFile { get; set; }
        /// <summary>
        /// Passed unchanged to ReportGenArgs together with both delegates that accept a password,
        /// CompressFunc and ConvertToXlsxFunc.
        /// </summary>
        [Category("Export Settings")]
        [PasswordPropertyText]
        [TaskProperty]
        public string FilePassword { get; set; }
        [Category("Export Settings")]
        [TaskProperty]
        public string SuffixFormat { get; set; }
        [TaskProperty]
        [Category("Export Settings")]
        public bool ExportAsFile { get; set; }
        [TaskProperty]
        [Category("Export Settings")]
        public bool ExportAsEmail { get; set; }

        /// <summary>
        /// Same ID-to-name mapping as ConfigDataConnection; the resolved name is later used as the
        /// key into Connections in GetSmtpConnection.
        /// </summary>
        [TaskProperty]
        [Category("Email Settings")]
        public string EmailSMTPConnection
        {
            get { return base.GetConnectionName(Connections, _emailSMTPConnection); }
            set { _emailSMTPConnection = GetConnectionID(Connections, value); }
        }

        [TaskProperty]
        [Category("Email Settings")] 
        public string EmailFrom { get; set; }

        [Category("Email Settings")] 
        [TaskProperty]
        public string EmailTo { get; set; }
        [Category("Email Settings")] 
        [TaskProperty]
        public string EmailCc { get; set; }
        [Category("Email Settings")] 
        [TaskProperty]
        public string EmailBcc { get; set; }
        [Category("Email Settings")] 
        [TaskProperty]
        public string EmailSubject { get; set; }
        /// <summary>
        /// This is the only property that BuildArgsFromProperties resolves with the second
        /// ReplacePlaceHolders argument set to true.
        /// </summary>
        [Category("Email Settings")] 
        [TaskProperty]
        public string EmailBody { get; set; }
        [Category("Email Settings")] 
        [TaskProperty]
        public bool EmailAsHtml { get; set; }
        #endregion


        /// <summary>
        /// After base initialisation, registers a custom log entry under the ISV name with
        /// Consistent frequency, so this task's information messages can be selected in SSIS
        /// logging.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);

            logEntryInfos.Add(ErrMsgConsts.DEFAULT_ISV_NAME, "Logging Reporting Services Task Information", DTSLogEntryFrequency.Consistent);
            

        }
         /// <summary>
         /// Adds 0 if passed string has length of 1
         /// </summary>
         /// <param name="str">String to test length</param>
         /// <returns> string as two characters</returns>
        string ConvertToTwoSymbol(string str) {

            // Pads a single character to two, so "7" becomes "07", while "12" and the empty string
            // come back unchanged; a null argument throws NullReferenceException at the Length
            // check.
            if (str.Length == 1) {
                str = "0"+str;
            }
            return str;
        }


        /// <summary>
        /// Most text settings are resolved through ReplacePlaceHolders at call time, and flags and
        /// numbers are copied directly. Because Validate also calls this method, validation sees
        /// resolved values. The same calls can open the config database connection and acquire the
        /// SMTP connection during validation too.
        /// </summary>
        private ReportGenArgs BuildArgsFromProperties()
        {
            ReportGenArgs rep = new ReportGenArgs
            {
                Action = Action,
                ExportFilePath = ReplacePlaceHolders(ExportFilePath, false),
                SuffixFormat = SuffixFormat,
                AppendSuffix = AppendSuffix,

                ReportServiceUrl = ReplacePlaceHolders(ReportServiceUrl, false),
                ReportPath = ReplacePlaceHolders(ReportPath, false),
                ReportParameters = ReplacePlaceHolders(ReportParameters, false),
                UseDirectValueForPara = UseDirectValueForParameter,
                Snapshot = GenerateSnapshot,
                TimeoutSeconds = TimeoutSeconds,

                DatasetNames = ReplacePlaceHolders(DatasetNames,false),
                DatasetQueries = ReplacePlaceHolders(DatasetQueries,false),
                DatasetConnectionStrings = ReplacePlaceHolders(DatasetConnectionStrings, false),
                BindFromRecordSetVariable = BindDatasetFromVariable,
                RecordsetVariable = RecordsetVariable,

                ExportAsEmail = ExportAsEmail,
                ExportAsFile = ExportAsFile,

                EmailFrom = ReplacePlaceHolders(EmailFrom,false),
                EmailTo = ReplacePlaceHolders(EmailTo,false),
                EmailCc = ReplacePlaceHolders(EmailCc,false),
                EmailBcc = ReplacePlaceHolders(EmailBcc,false),
                EmailSubject = ReplacePlaceHolders(EmailSubject,false),
                EmailBody = ReplacePlaceHolders(EmailBody,true),
                EmailAsHtml = EmailAsHtml,

                PasswordProtectFile = PasswordProtectFile,
                FilePassword = FilePassword,
                CompressFile = CompressFile,
                CompressFunction = CompressFunc,
                PasswordFunction = ConvertToXlsxFunc,

                WindowsAuthorization = WindowsAuthentication,
                Username = UserName,
                Password = Password,
                
                ConfigTableName = ConfigTableName,
                ConfigFilter = ConfigFilter,

                ParaAttrSap = GetParaAttrSap(),
                ParaLineSap = GetParaLineSap(),
                ParaValueSap = GetParaValueSap(),
                ReadVariable = ReadVariable,
                ReplaceVariablePlaceholderFunction = ReplacePlaceHoldersSimple,
                FireInformation = FireInformation,
                FireWarning = FireWarning,

                ConfigConnectionName= ConfigDataConnection,

                SmtpConnectionName = EmailSMTPConnection,

                Proxy = GetProxyInfo()

            };

          


            // Only the data-driven action opens the config database; the connection is kept in
            // _ddTaskConnection so Execute's finally block can close it.
            if (Action == ReportingServicesAction.ExportDataDriven)
            {
                rep.ConfigLiveConnection = GetDataConnectionForConfig();
            }

            rep.SmtpConnectionName = EmailSMTPConnection;

            // The SMTP connection is acquired for email export, the data-driven action, or when
            // args report DataDriven. For example, with Action=ExportDataDriven and no SMTP
            // connection named, the data-driven message below is thrown. With only ExportAsEmail
            // set, GetSmtpConnection throws its own message instead.
            if (ExportAsEmail || Action == ReportingServicesAction.ExportDataDriven || rep.DataDriven)
            {
                if (Action == ReportingServicesAction.ExportDataDriven|| rep.DataDriven)
                {
                    if (string.IsNullOrEmpty(EmailSMTPConnection))
                    {
                        throw new Exception(string.Format("Missing SmtpConnection from 'EmailSMTPConnection' Property. Specify SmtpConnection when if you are using Datadriven export or when ExportAsEmail option is checked."));
                    }
                }

                rep.SmtpConnection = GetSmtpConnection();
            }
            return rep;
        }

        /// <summary>
        /// Sets a password only on Excel files, matched case-insensitively. "Sales.XLSX" with
        /// password "p" reaches ExcelHelper.SetPassword. "Sales.pdf", a null path or an empty
        /// password returns without touching the file.
        /// </summary>
        private void ConvertToXlsxFunc(string filePath, string password)
        {
            bool isExcelFile = filePath!=null && (filePath.ToLowerInvariant().EndsWith(".xls") || filePath.ToLowerInvariant().EndsWith(".xlsx"));

            if (string.IsNullOrEmpty(password) || filePath == null || !isExcelFile )  return;

           
            ExcelHelper.SetPassword(filePath, password);
        }

        /// <summary>
        /// Writes a zip beside the source by appending ".zip", so "C:\out\r.pdf" becomes
        /// "C:\out\r.pdf.zip". Any existing zip is overwritten, AES-256 encryption is applied only
        /// when a password is given, and maximum compression is used. The method returns the zip's
        /// path to the caller.
        /// </summary>
        string CompressFunc(string filePath, string password)
        {
            CompressionHelper ch = new CompressionHelper();            
            FileSpecs fs = new FileSpecs(filePath);
            FileSpecs zipFs = new FileSpecs(filePath + ".zip");//Do not modify SSRS logic will change after Compress
            CompressionOptions op = new CompressionOptions();
            op.OverwriteAction = FileOverwriteAction.OverWrite;

            if (!string.IsNullOrEmpty(password))
            {
                op.Password = password;
                op.EncryptionAlgorithm = CompressionEncryptionAlgorithm.WinZipAES256;
            }

            op.CompressionLevel = CompressionLevel.Maximum;
            ch.Compress(fs, zipFs, op);
            return zipFs.OriginalPath;
        }
        /// <summary>
        /// Returns null, so ReportGenArgs.Proxy is always null from this task.
        /// </summary>
        private ProxyInfo GetProxyInfo()
        {
            return null;
        }
        /// <summary>
        /// Looks up the connection manager by the resolved name and casts the acquired object to
        /// SMTPConnection; a connection manager of another type makes the cast throw
        /// InvalidCastException. AcquireConnection gets null, so no transaction is passed.
        /// </summary>
        private SMTPConnection GetSmtpConnection()
        {
            if (string.IsNullOrEmpty(EmailSMTPConnection)) throw new Exception(string.Format("Missing SmtpConnection from 'EmailSMTPConnection' Property.Specify SmtpConnection when ExportAsEmail option is checked."));
            
            ConnectionManager cmSmtp = Connections[EmailSMTPConnection];
            return (SMTPConnection)cmSmtp.AcquireConnection(null);
        }
        /// <summary>
        /// The three separators come straight from SsrsHelper defaults and are handed to
        /// ReportGenArgs as ParaAttrSap, ParaLineSap and ParaValueSap.
        /// </summary>
        private char GetParaAttrSap() {
            return SsrsHelper.DEFAULT_PARA_ATTR_SAP;
        }
        private char GetParaLineSap() {
            return SsrsHelper.DEFAULT_PARA_LINE_SAP;
        }
        private char GetParaValueSap() {
            return SsrsHelper.DEFAULT_PARA_VAL_SAP;
        }

        /// <summary>
        /// Config database connection for data-driven export, shared between
        /// GetDataConnectionForConfig and CloseDataConnection.
        /// </summary>
        IDbConnection _ddTaskConnection;

        private IDbConnection GetDataConnectionForConfig()
        {
            // Closes any connection left from an earlier call before opening a new one, since both
            // Validate and Execute build arguments.
            CloseDataConnection();
            _ddTaskConnection = SsisHelper.GetDBConnectionFromSsisConnectionMgr(Connections[(string)ConfigDataConnection]);
            return _ddTaskConnection;
        }
         /// <summary>
         /// Collects every failure instead of stopping at the first, so the designer can show
         /// several errors at once. Each check fires its own error, and the groups of placeholder
         /// checks apply only when their feature is switched on.
         /// </summary>
         public override DTSExecResult Validate(Connections connections, VariableDispenser variableDispenser, IDTSComponentEvents componentEvents, IDTSLogging log) { 
             bool validationPassed = true;

             var baseResult = base.Validate(connections, variableDispenser, componentEvents, log);

             if (baseResult != DTSExecResult.Success)
             {
                 componentEvents.FireError(0, ErrMsgConsts.DEFAULT_TASK_NAME, ErrMsgConsts.VALIDATION_FAILED, "", 0);
                 validationPassed = false;
             }

             var args = BuildArgsFromProperties();

             int errorCode;
             List<string> errMsgs;
             // args.Validate may report several messages, but only the first is fired as an error.
             if (!args.Validate(false, out errMsgs, out errorCode))
             {
                 validationPassed = false;
                 componentEvents.FireError(0, ErrMsgConsts.DEFAULT_TASK_NAME, errMsgs[0], "", 0);
             }



             if (!ValidatePlaceHolders(args.ReportParameters, ErrMsgConsts.REPORTS_PARAMETERS, false)) validationPassed = false;

             if (!ValidatePlaceHolders(args.ReportPath, ErrMsgConsts.REPORTING_PATH, false)) validationPassed = false;

             if (!ValidatePlaceHolders(args.ReportServiceUrl, ErrMsgConsts.REPORT_SERVICE_URL, false)) validationPassed = false;

             // The export path is checked only when file output is enabled, so an unresolved path
             // does not fail an email-only task.
             if (ExportAsFile)
             {
                 if (!ValidatePlaceHolders(args.ExportFilePath, ErrMsgConsts.EXPORT_FILE_PATH, false)) validationPassed = false;
             }


             // Dataset settings matter only for local reports, so other actions skip these checks.
             if (args.Action == ReportingServicesAction.ExportLocalReport)
             {
                 if (!ValidatePlaceHolders(args.DatasetConnectionStrings, ErrMsgConsts.CONNECTION_STRINGS, false)) validationPassed = false;
                 if (!ValidatePlaceHolders(args.DatasetQueries, ErrMsgConsts.DATASET_QUERIES, false)) validationPassed = false;
                 if (!ValidatePlaceHolders(args.DatasetNames, ErrMsgConsts.DATASET_NAMES, false)) validationPassed = false;
             }        

             if (args.ExportAsEmail)
             {
                 if (!ValidatePlaceHolders(args.EmailFrom, ErrMsgConsts.EMAIL_FROM, false)) validationPassed = false;
                 if (!ValidatePlaceHolders(args.EmailTo, ErrMsgConsts.EMAIL_TO, false)) validationPassed = false;
                 if (!ValidatePlaceHolders(args.EmailCc, ErrMsgConsts.EMAIL_CC, false)) validationPassed = false;
                 if (!ValidatePlaceHolders(args.EmailBcc, ErrMsgConsts.EMAIL_BCC, false)) validationPassed = false;
                 if (!ValidatePlaceHolders(args.EmailBody, ErrMsgConsts.EMAIL_BODY, false)) validationPassed = false;
                 if (!ValidatePlaceHolders(args.EmailSubject, ErrMsgConsts.EMAIL_SUBJECT, false)) validationPassed = false;
             }

             // Success requires every check above to pass; any single false turns the result into
             // Failure.
             if (validationPassed)
                 return DTSExecResult.Success;
             else
                 return DTSExecResult.Failure;


        }
         /// <summary>
         /// The base call, license check and SSL setup run before the try block, so an exception
         /// from them propagates instead of being reported through FireError. Building the
         /// arguments and generating the reports run inside the try.
         /// </summary>
         public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
         {
             base.Execute(connections, varDispenser, events, log, transaction);
                          
             CheckLicenseDts(false,licenseTypesOrSkus: GetLicenseTypes(LicenseType.SSIS_DATAFLOW_SSRS_TASK, LicenseType.SSIS_CONTROLFLOW_SSRS_TASK, LicenseType.SSIS_CONTROLFLOW, EditionSku.ALL_2016_AND_2017, EditionSku.ALL_2016));           
             
             // Enables SSL globally before any web request to the report server.
             TelriTor.Common.WebUtil.EnableSslAll();

             try
             {
                 // PreExecute runs before the arguments are built, so the variables and
                 // connections passed here are set up first.
                 PreExecute(connections, varDispenser, events, log);

                 var args = BuildArgsFromProperties();
                 
                 _ssrsReportGen = new ReportGen(args);

                 // Runs the whole generation and delivery in one call; the arguments already carry
                 // the delegates it calls back into this task with.
                 _ssrsReportGen.GenerateReports(false);
                 
                 return DTSExecResult.Success;

             }
             catch (Exception ex)
             {
                 // Any failure during generation is reported through FireError and turned into a
                 // Failure result rather than rethrown.
                 FireError(ex);
                 return DTSExecResult.Failure;
             }
             finally {
                 // Runs on both success and failure, so the config connection is closed and
                 // Release is called after every run.
                 CloseDataConnection();
                 Release();
             }

         }

         /// <summary>
         /// A null check guards the case where no data-driven connection was opened.
         /// </summary>
         private void CloseDataConnection()
         {
             if (_ddTaskConnection != null)
                 _ddTaskConnection.Close();
         }


         /// <summary>
         /// Parses with the current culture, because the Parse overloads are called without a
         /// format provider; a bad value throws, for example FormatException. For example, "42"
         /// with Int32 returns a boxed 42. DBNull and Empty return null, Object and String return
         /// the input, and any unlisted code also falls back to the input string.
         /// </summary>
         private object ConvertStringToType(string stringValue, TypeCode typeCode)
         {
             switch (typeCode)
             {
                 
                 case TypeCode.Boolean:
                     return Boolean.Parse(stringValue);
                 case TypeCode.Byte:
                     return Byte.Parse(stringValue);
                 case TypeCode.Char:
                     return Char.Parse(stringValue);
                 case TypeCode.DBNull:
                     return null;
                 case TypeCode.DateTime:
                     return DateTime.Parse(stringValue);
                 case TypeCode.Decimal:
                     return Decimal.Parse(stringValue);
                 case TypeCode.Double:
                     return Double.Parse(stringValue);
                 case TypeCode.Empty:
                     return null;
                 case TypeCode.Int16:
                     return Int16.Parse(stringValue);
                 case TypeCode.Int32:
                     return Int32.Parse(stringValue);
                 case TypeCode.Int64:
                     return Int64.Parse(stringValue);
                 case TypeCode.Object:
                     return stringValue;
                 case TypeCode.SByte:
                     return SByte.Parse(stringValue);
                 case TypeCode.Single:
                     return Single.Parse(stringValue);
                 case TypeCode.String:
                     return stringValue;
                 case TypeCode.UInt16:
                     return UInt16.Parse(stringValue);
                 case TypeCode.UInt32:
                     return UInt32.Parse(stringValue);
                 case TypeCode.UInt64:
                     return UInt64.Parse(stringValue);
             }
             return stringValue;
         }
    }
}
