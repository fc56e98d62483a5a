using System;
using System.Collections.Generic;
using System.Data;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Web;
using TelriTor.Ssrs.ReportExecution2005;

namespace TelriTor.Ssrs
{
    /// <summary>
    /// Settings for one report run: where the report lives, how to authenticate, how parameters are
    /// parsed, and whether the output goes to a file, an email or a data driven export.
    /// </summary>
    public class ReportGenArgs
    {
        public char ParaValueSap = SsrsHelper.DEFAULT_PARA_VAL_SAP;     //The parameter Value Separator (if a param has multiple values) used for CSV
        public char ParaLineSap = SsrsHelper.DEFAULT_PARA_LINE_SAP;     //The parameter line separator. It is used in PARAM list CSV. e.g. param1,val123;param2,val123;param3,abc,def  - in this param3 has 2 values abd and def
        public char ParaAttrSap = SsrsHelper.DEFAULT_PARA_ATTR_SAP;     //THe parameter attribute separator in a parameter list CSV. e.g. param1,val123;param2,val123;param3,abc,def  - comma is seperating attribute in a param line
        public bool UseDirectValueForPara = true;
        public int TimeoutSeconds { get; set; }             //Timeout in Seconds
        /// <summary>
        /// Zero seconds maps to -1, so a zero timeout means no timeout. The default 100 seconds
        /// gives 100000.
        /// </summary>
        public int TimeoutMiliSeconds
        {
            get
            {
                //Timeout in milliseconds
                if (TimeoutSeconds == 0) return -1;
                return TimeoutSeconds * 1000;
            }
        }
        public string ExportFilePath;                       //Full file path to export file
        private bool DataDriven_;
        public bool DataDriven
        {
            get { return DataDriven_; }
            set { DataDriven_ = value; }
        }

        private ReportingServicesAction Action_;
        public ReportingServicesAction Action
        {
            get { return Action_; }
            set { Action_ = value; }
        }

        /// <summary>
        /// When AppendSuffix is true the path is passed through FileHelper.GetFilePathWithSuffix
        /// with SuffixFormat; otherwise ExportFilePath is returned unchanged.
        /// </summary>
        public string ExportFilePathWithSuffix
        {
            get
            {
                if (!AppendSuffix) return ExportFilePath;
                return FileHelper.GetFilePathWithSuffix(ExportFilePath, SuffixFormat);
            }
        }

        public int Id;
        public bool ContinueOnError = false;
        public bool Snapshot;                               //Do we want to run report from snapshot instead of live?

        public string ReportPath;                           //Not the physical path. This is full ReportPath on SSRS. If ReportServer URL=http://localhost/ReportServer  
                                                            //then if you want to run a report located at http://localhost/ReportServer/MyReports/SalesByProduct
                                                            // then this should be /MyReports/SalesByProduct
        public string ReportParameters;                     //Parameters as a CSV, Must be in format like "param1,val123;param2,val123;param3,abc,def"
        public string RecordsetVariable;
        public bool BindFromRecordSetVariable;
        public string DatasetNames;                         //CSV list for Dataset to Override 
        public string DatasetQueries;                       //CSV list for Queries to Override
        public string DatasetConnectionStrings;             //CSV list Connection string to override


        public bool WindowsAuthorization;                   //Use Windows Authentication which uses current running user's credentials (Turn it OFF and use Username/Password to use explicit credentials)
        public string Username;                             //Username to autheticate SSRS
        public string Password;                             //Password for SSRS
        public Func<string, string, string> CompressFunction;  //Compression function, if you don't populate then it is not used.
        public Action<string, string> PasswordFunction;
        public bool CompressFile;                           //Set TRUE if you want to Compress Export File
        public bool PasswordProtectFile;                    //Set TRUE if you want to Create Password Protected Compressed Export File
        public string FilePassword;                         //File Password
        public bool AppendSuffix;                           //Set TRUE if you would like to Append Suffix to Export File
        public string SuffixFormat;                         //The Suffix Format. e.g. _{0:yyyyMMdd_HHmmss} or _{0:yyyyMMdd}
        public IDbConnection ConfigLiveConnection;
        public string ConfigConnectionName;
        public string SmtpConnectionName;                      //SMTP Name Object to look for Email info
        public SMTPConnection SmtpConnection;                   //Explicit Info for SMTP
        public bool ExportAsFile = false;                          //Do we want to export report and save it to a file
        public bool ExportAsEmail = false;                          //Do we want to Email report and Attach it to an email.
        public string EmailFrom;                                //If you dont use Config Connection use this attribute to set From email. Otherwise this is omitted because we pull from the table.
        public string EmailTo;                                  //If you dont use Config Connection use this attribute to set To email list. Otherwise this is omitted because we pull from the table.
        public string EmailCc;                                  //If you dont use Config Connection use this attribute to set CC email list. Otherwise this is omitted because we pull from the table.
        public string EmailBcc;                                 //If you dont use Config Connection use this attribute to set BCC email list. Otherwise this is omitted because we pull from the table.        
        public string EmailSubject;                             //If you dont use Config Connection use this attribute to set Subject. Otherwise this is omitted because we pull from the table.
        public string EmailBody;                                //If you dont use Config Connection use this attribute to set Email Body content (Text from the Email). Otherwise this is omitted because we pull from the table.  
        public string EmailAttachmentFile;
        public bool EmailAsHtml;
        public string ReportServiceUrl                      //Report Service URL (Trailing slash is optional)
        {
            get { return ReportServiceUrl_.SafeString().TrimEnd("/".ToCharArray()); }
            set { ReportServiceUrl_ = value; }
        }

        private string ReportServiceUrl_;

        /// <summary>
        /// Returns the input unchanged when no ReplaceVariablePlaceholderFunction is set.
        /// </summary>
        public string ReplaceVariablePlaceholders(string val)
        {
            if (ReplaceVariablePlaceholderFunction != null)
                return ReplaceVariablePlaceholderFunction(val);

            return val;
        }

        public string ConfigTableName;
        public string ConfigFilter;

        public Func<string, string> ReplaceVariablePlaceholderFunction;
        public Func<string, object> ReadVariable;
        public Action<string> FireInformation;
        public Action<string> FireWarning;

        private SsrsExecutionResult ExecutionResult_;
        public SsrsExecutionResult ExecutionResult
        {
            get { return ExecutionResult_; }
            private set { ExecutionResult_ = value; }
        }

        public ReportGenArgs()
        {
            //Default Values
            TimeoutSeconds = 100;
        }

        /// <summary>
        /// An empty Username falls back to default credentials even when WindowsAuthorization is
        /// off.
        /// </summary>
        public bool ShouldUseDefaultCredentials
        {
            get
            {
                if (string.IsNullOrEmpty(Username) || WindowsAuthorization)
                    return true;
                else
                    return false;
            }
        }


        /// <summary>
        /// Copies the server's execution info into a SsrsExecutionResult and replaces any earlier
        /// result. ReportPageSettings, PaperSize and Margins are dereferenced without null checks,
        /// so all three must be present. ParametersRequired is not copied and keeps its default of
        /// false.
        /// </summary>
        public void SetExecutionResult(ReportExecution2005.ExecutionInfo result)
        {
            var executionResult = new SsrsExecutionResult()
            {
                ReportPath = result.ReportPath,
                AllowQueryExecution = result.AllowQueryExecution,
                AutoRefreshInterval = result.AutoRefreshInterval,
                CredentialsRequired = result.CredentialsRequired,
                ExecutionDateTime = result.ExecutionDateTime,
                ExecutionID = result.ExecutionID,
                ExpirationDateTime = result.ExpirationDateTime,
                HasDocumentMap = result.HasDocumentMap,
                HasSnapshot = result.HasSnapshot,
                HistoryID = result.HistoryID,
                NeedsProcessing = result.NeedsProcessing,
                NumPages = result.NumPages,
                PageHeight = result.ReportPageSettings.PaperSize.Height,
                PageWidth = result.ReportPageSettings.PaperSize.Width,
                PageMarginTop = result.ReportPageSettings.Margins.Top,
                PageMarginBottom = result.ReportPageSettings.Margins.Bottom,
                PageMarginLeft = result.ReportPageSettings.Margins.Left,
                PageMarginRight = result.ReportPageSettings.Margins.Right,
            };

            executionResult.Parameters = new List<KeyValuePair<string, object>>();
            // Each parameter is stored with its default values joined by commas, e.g. defaults "a"
            // and "b" give "a,b". A parameter with no defaults gets an empty string.
            foreach (var p in result.Parameters)
            {
                string defVal = "";
                int index = 0;
                if (p.DefaultValues != null)
                    foreach (string v in p.DefaultValues)
                    {
                        if (index > 0) defVal += "," + v; else defVal = v;
                        index++;
                    }
                executionResult.Parameters.Add(new KeyValuePair<string, object>(p.Name, defVal));
            }

            ExecutionResult = executionResult;
        }

        /// <summary>
        /// Checks are run in order. Once one fails, the later ones are skipped unless getAllErrors
        /// is true. SelectedIndex holds the index set by the last failure that was found, and stays
        /// 0 when all checks pass. Returns true only when errors is empty.
        /// </summary>
        public bool Validate(bool getAllErrors, out List<string> errors, out int SelectedIndex)
        {
            bool rv = true;
            string msg = string.Empty;

            errors = new List<string>();

            SelectedIndex = 0;

            // The URL check only runs for the ServerInfo action. Other actions are not checked for
            // a blank URL.
            if (Action == ReportingServicesAction.ServerInfo)
            {
                if (string.IsNullOrEmpty(ReportServiceUrl))
                {
                    msg = "Report Service URL cant be blank."; SelectedIndex = 0; rv = false; errors.Add(msg);
                }
            }

            // The report path check is also limited to ServerInfo.
            if ((rv|| getAllErrors) )
            {
                if (Action == ReportingServicesAction.ServerInfo)
                {
                    if (string.IsNullOrEmpty(ReportPath))
                    {
                        msg = "Report Path cant be blank."; SelectedIndex = 0; rv = false; errors.Add(msg);
                    }
                }
            }

            if ((rv || getAllErrors) )
            {
                if (Action != ReportingServicesAction.DataDrivenExport)
                {
                    if ((!ExportAsFile) && (!ExportAsEmail))
                    { msg = "Either export as a file or email must be enable."; SelectedIndex = 0; rv = false; errors.Add(msg); }
                }
            }

            // Data driven export needs both ConfigTableName and ConfigConnectionName set.
            if ((rv || getAllErrors))
            {
                if (Action == ReportingServicesAction.DataDrivenExport)
                {
                    if (string.IsNullOrEmpty(ConfigTableName))
                    {
                        msg = "Set Config Table Name Since you are using Data Driven Export.";
                        SelectedIndex = 0; rv = false; errors.Add(msg);
                    }
                }

            }

            if ((rv || getAllErrors))
            {
                if (Action == ReportingServicesAction.DataDrivenExport)
                {
                    if (string.IsNullOrEmpty(ConfigConnectionName))
                    {
                        msg = "Set Config Connection Name Since you are using Data Driven Export.";
                        SelectedIndex = 0; rv = false; errors.Add(msg);
                    }
                }
            }

            // This repeats the earlier file-or-email rule, so with getAllErrors both messages are
            // added for the same setting.
            if ((rv || getAllErrors))
            {
                if ((!ExportAsEmail) && (!ExportAsFile))
                {
                    if (Action != ReportingServicesAction.DataDrivenExport)
                    {
                        msg = "Either export as a file or email must be enable. Since your Data Driven Key might return blank.";
                        SelectedIndex = 0; rv = false; errors.Add(msg);
                    }
                }
            }


            // Email needs an export file to attach, except for data driven export, where these
            // email settings are not required.
            if ((rv || getAllErrors))
            {
                if (ExportAsEmail)
                {
                    if (string.IsNullOrEmpty(ExportFilePath) && (Action != ReportingServicesAction.DataDrivenExport))
                        { msg = "Report Export File is needed to email a report."; SelectedIndex = 4; rv = false; errors.Add(msg); }
                }
            }

            if ((rv || getAllErrors))
            {
                if (ExportAsEmail)
                {
                    if ((string.IsNullOrEmpty(EmailFrom)) && (Action != ReportingServicesAction.DataDrivenExport))
                    { msg = "Email Sender address cant be blank Or pointed in a CSV file (Valid only if EmailFrom=InCSV)."; SelectedIndex = 3; rv = false; errors.Add(msg); }
                }
            }

            if ((rv || getAllErrors))
            {
                if (ExportAsEmail)
                {
                    if ((string.IsNullOrEmpty(EmailTo)))
                    if (Action != ReportingServicesAction.DataDrivenExport)
                    {
                        msg = "Email Receiver address cant be blank Or pointed in a CSV file (Valid only if EmailFrom=InCSV)."; SelectedIndex = 3; rv = false; errors.Add(msg);
                    }
                }
            }

            if ((rv || getAllErrors) && ExportAsEmail && string.IsNullOrEmpty(SmtpConnectionName))
            {
                if (Action != ReportingServicesAction.DataDrivenExport)
                {
                    msg = "SMTP Config Tag Name Cant be Blank."; SelectedIndex = 3; rv = false; errors.Add(msg);
                }
            }

            // This repeats the ConfigConnectionName check above with a different message and
            // SelectedIndex 3.
            if ((rv || getAllErrors))
            {
                if (Action == ReportingServicesAction.DataDrivenExport)
                {
                    if (string.IsNullOrEmpty(ConfigConnectionName))
                    {
                        msg = "Config Live Connection cant be NULL or  Explicit smtp Connection Object (ExportAsFile/EmailAsAttachment=true) has Empty Server Attribute.";
                        SelectedIndex = 3; rv = false; errors.Add(msg);
                    }
                }
            }

            if ((rv || getAllErrors) && ExportAsFile)
            {
                if (string.IsNullOrEmpty(ExportFilePath))
                {
                    if (Action != ReportingServicesAction.DataDrivenExport)
                    { msg = "Export file path cant be blank"; SelectedIndex = 4; rv = false; errors.Add(msg); }
                }
            }


            return rv;
        }

        public System.Net.ICredentials GetCredentials()
        {
            return CommonUtil.GetCredentials(WindowsAuthorization, Username, Password);
        }
        public ProxyInfo Proxy { get; set; }
    }
}
