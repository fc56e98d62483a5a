/*
 * Builds an email from configurable settings and sends it through an SMTP connection manager, as
 * an SSIS control-flow task. Design-time properties hold the addresses, subject, attachments and
 * priority, plus where the body template comes from: a direct value, a file whose path is a
 * connection's connection string, or a package variable. Validate checks the required settings and
 * that the referenced connections and variable exist, then checks placeholders in the subject and
 * body. Execute runs a license check and calls PreExecute, then SendEmail builds and sends the
 * message; Release runs in a finally block on both success and failure. Placeholders in the
 * address fields, attachments, subject and body are replaced before sending, but only the body
 * gets a table style.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.ConnectionManager.SMTPConnectionManager;

namespace TelriTor.PowerPack.Task.HtmlEmailTask
{
    /// <summary>
    /// The designer finds the editor class through UITypeName, a string holding a fully qualified
    /// type name, so renaming the UI assembly or changing its version or key token needs this
    /// string updated to match.
    /// </summary>
    [Guid("1960151B-BD45-48E0-89C2-8A0918CFD716")]
    [DtsTask(
       TaskContact = "HTML Email Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
       DisplayName = "ZS HTML Email Task",
       UITypeName = "TelriTor.PowerPack.Task.HtmlEmailTask.HtmlEmailTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
       TaskType = "DTS110",
       IconResource = "TelriTor.PowerPack.Resources.Task.HtmlEmailTask.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HtmlEmailTask : DtsBaseTask, ISupportFeeminum
    {

        /// <summary>
        /// Holds the connection ID rather than the display name; the SmtpConnection property
        /// converts between the two.
        /// </summary>
        string _smtpConnection;
        /// <summary>
        /// These initial values match what SetDefaults assigns, and the constructor runs
        /// SetDefaults anyway.
        /// </summary>
        bool _isHtmlEmail = true;
        bool _useInlineStyle = false;
        string _defaultStyle;
        string _subject;
        string _from;
        string _to;
        string _cc;
        string _replyTo;
        string _bcc;
        string _attachments;
        EmailPriority _emailPriority;
        ValueAccessMode _messageSourceType;
        string _messageDirectValue;
        string _messageFileConnection;
        string _messageVariable;
        private bool _licensed = true;

        /// <summary>
        /// Passes the log prefix and a starting message to the base constructor, then applies
        /// SetDefaults so a newly added task already has a sample subject, sender and HTML body.
        /// </summary>
        public HtmlEmailTask()
            : base(StaticHelper.LogPrefix, StaticHelper.LogPrefix + " Starting Execution ...")
        {
            SetDefaults();
        }

        [TaskProperty]
        [Description("Specifies SMTP connection manager for sending email")]
        [Category("Settings")]
        public string SmtpConnection
        {
            // The setter stores the ID of the named connection and the getter turns it back into a
            // name, both through base helpers over the task's Connections collection. Validate and
            // SendEmail index connections by the name this getter returns.
            get { return base.GetConnectionName(Connections, _smtpConnection); }
            set { _smtpConnection = base.GetConnectionID(Connections, value); }
        }

        [TaskProperty]
        [Description("Enable this option if some email clients (like Outlook) remove <style> elements or ignore CSS classes causing HTML formatting issue. When enabled, inline styles are applied directly to each table row and cell instead of using reusable class names.")]
        [Category("Settings")]
        public bool UseInlineStyle
        {
            // Copied into the TableStyle built by GetStyle, so it affects both body placeholder
            // replacement and the HTML fix-up in SendEmail.
            get { return _useInlineStyle; }
            set { _useInlineStyle = value; }
        }


        [Description("Specifies whether email is in Plain Text or HTML format")]
        [TaskProperty]
        [Category("Settings")]
        public bool IsHtmlEmail
        {
            // Decides two things in SendEmail: whether the body goes through
            // FixBadHtmlAndAddStyle, and the HTML flag passed to the SMTP connection.
            get { return _isHtmlEmail; }
            set { _isHtmlEmail = value; }
        }

        [TaskProperty]
        [Description("Default CSS Style for tables generated from recordset. Set this according to your need.")]
        [Category("Settings")]
        public string DefaultStyle
        {
            get { return _defaultStyle; }
            set { _defaultStyle = value; }
        }

        [TaskProperty]
        [Description("Specifies subject line of email")]
        [Category("Settings")]
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        [TaskProperty]
        [Description("Specifies FROM address for email.")]
        [Category("Settings")]
        public string From
        {
            get { return _from; }
            set { _from = value; }
        }

        [TaskProperty]
        [Description("Specifies TO address for email. Can be comma separated if you have multiple email addresses.")]
        [Category("Settings")]
        public string To
        {
            get { return _to; }
            set { _to = value; }
        }

        [TaskProperty]
        [Description("Specifies CC address for email. Can be comma separated if you have multiple email addresses.")]
        [Category("Settings")]
        public string Cc
        {
            get { return _cc; }
            set { _cc = value; }
        }

        [TaskProperty]
        [Description("Specifies Reply-To address for email. If this email is blank then From email address used by default.")]
        [Category("Settings")]
        public string ReplyTo
        {
            get { return _replyTo; }
            set { _replyTo = value; }
        }

        [TaskProperty]
        [Description("Specifies BCC address for email. Can be comma separated if you have multiple email addresses.")]
        [Category("Settings")]
        public string Bcc
        {
            get { return _bcc; }
            set { _bcc = value; }
        }

        [TaskProperty]
        [Description("Specifies file(s) you want to attach with your email. Use vertical bar if you want to attach multiple files")]
        [Category("Settings")]
        public string Attachments
        {
            // Placeholders are replaced and the result goes to the SMTP connection as a single
            // string; this class does not split it on the vertical bar.
            get { return _attachments; }
            set { _attachments = value; }
        }

        [TaskProperty]
        [Description("Specifies email priority")]
        [Category("Settings")]
        public EmailPriority EmailPriority
        {
            get { return _emailPriority; }
            set { _emailPriority = value; }
        }

        [TaskProperty]
        [Description("Specifies how to read email body text. It can be from variable, from file or direct input")]
        [Category("Settings")]
        public ValueAccessMode MessageSourceType
        {
            // Selects which one of MessageDirectValue, MessageFileConnection or MessageVariable
            // GetMessageTemplateValue reads; the other two are ignored.
            get { return _messageSourceType; }
            set { _messageSourceType = value; }
        }

        [TaskProperty]
        [Description("Specifies email body text. Only applicable when MessageSource is DirectValue.")]
        [Category("Settings")]
        public string MessageDirectValue
        {
            get { return _messageDirectValue; }
            set { _messageDirectValue = value; }
        }

        [TaskProperty]
        [Description("Specifies connection which points to the email template file path. Only applicable when MessageSource is Connection.")]
        [Category("Settings")]
        public string MessageFileConnection
        {
            get { return _messageFileConnection; }
            set { _messageFileConnection = value; }
        }

        [TaskProperty]
        [Description("Specifies SSIS variable name which holds email body text. Only applicable when MessageSource is Variable.")]
        [Category("Settings")]
        public string MessageVariable
        {
            get { return _messageVariable; }
            set { _messageVariable = value; }
        }

        protected sealed override void SetDefaults()
        {

            // The base defaults are applied first so the values below override any that overlap.
            base.SetDefaults();
            IsHtmlEmail = true;
            UseInlineStyle = false;
            EmailPriority = EmailPriority.Normal;
            From = "sales@company.com";
            Subject = "Sales Report";
            MessageSourceType = ValueAccessMode.DirectValue;

            //Safely assume first object variable as default variable
            string sourceVarName = SsisHelper.FakeObjectVariableName;
            // Variables is checked for null because this method also runs from the constructor.
            // When no Object-typed variable is found, the placeholder name from SsisHelper stays
            // in place so the template still names something.
            if (Variables != null)
            {
                foreach (Variable v in Variables)
                {
                    // Only the first Object-typed variable in collection order is used; break ends
                    // the scan there.
                    if (v.DataType == TypeCode.Object)
                    {
                        sourceVarName = v.QualifiedName;
                        break;
                    }
                }
            }


            // If the first Object variable is User::Rows, the body contains tokens such as
            // {User::Rows.Placeholder(Style)} and {User::Rows.Placeholder(BodyTrTags)}.
            MessageDirectValue = BuildHtmlWithPlaceHolder(sourceVarName);

            DefaultStyle = HtmlTableStyleHelper.DefaultStyle;
        }

        /// <summary>
        /// Concatenates verbatim string pieces with varName to form a sample body with two tables.
        /// The first table uses the TheadTr placeholder and the second uses ThTags, both followed
        /// by BodyTrTags. The FullTableHtml mention in the paragraph has no braces, so it is plain
        /// text rather than the braced form the other placeholders use.
        /// </summary>
        string BuildHtmlWithPlaceHolder(string varName)
        {
            string htmlValue =
                @"<style media='screen' type='text/css'>
        " + "{" + varName + ".Placeholder(Style)}" + @"
    </style>
    <h1>Email Simple Message Test</h1>
    <p>The following table is generated by " + varName + ".Placeholder(FullTableHtml) and is suitable for embedding directly into a web page. " + @"There are
    various style options that can be passed into this command.</p>
    <table border='5' align='center' width=80% " + "{" + varName + @".Placeholder(HtmlMetaAttributes)}
                                                            >
        " + "{" + varName + ".Placeholder(TheadTr)}" + @"
        " + "{" + varName + ".Placeholder(BodyTrTags)}" + @"
    </table>
    <p>You can also generate just the &lt;table&gt; tag and embedd it into your own style sheets.</p>
    <table border='5' align='center' width=80% " + "{" + varName + @".Placeholder(HtmlMetaAttributes)}
                                                            >
        " + "{" + varName + ".Placeholder(ThTags)}" + @"
        " + "{" + varName + ".Placeholder(BodyTrTags)}" + @"
    </table>";

            return htmlValue;
        }


        public override void InitializeTask(Connections connections, VariableDispenser varDispenser,
           IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos,
           ObjectReferenceTracker refTracker)
        {
            // The base call comes first; the extra log entry, named after the log prefix, lets
            // package logging select this task's information messages.
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add(StaticHelper.LogPrefix, StaticHelper.LogPrefix + " Information Messages", DTSLogEntryFrequency.Consistent);
        }

        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            // Starts from the base result, and only downgrades it to Failure.
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);
            _licensed = true;

            // Errors are collected through this flag instead of returning early, so one validation
            // run reports every missing setting at once.
            bool pass = true;

            try
            {
                if (string.IsNullOrEmpty(SmtpConnection))
                {
                    events.FireError(0, StaticHelper.LogPrefix, StaticHelper.LogPrefix + " is required.", String.Empty, 0);
                    pass = false;
                }

                // This runs even when the previous check already failed, so an empty connection
                // setting can raise two errors.
                if (!connections.Contains(SmtpConnection))
                {
                    bool cancel = events.FireError(0, StaticHelper.LogPrefix, StaticHelper.LogPrefix + " does not exist in collection.\r\n" +
                                        String.Empty, String.Empty, 0);
                    pass = false;
                }
                if (string.IsNullOrEmpty(From))
                {
                    events.FireError(0, StaticHelper.LogPrefix, StaticHelper.LogPrefix + "(From) is required. Specified @From variable is invalid", String.Empty, 0);
                    pass = false;
                }
                if (string.IsNullOrEmpty(To))
                {
                    bool cancel = events.FireError(0, StaticHelper.LogPrefix, StaticHelper.LogPrefix + "(To) is required\r\n"
                                        , String.Empty, 0);
                    pass = false;
                }
                // An empty subject only raises a warning and does not fail validation.
                if (string.IsNullOrEmpty(Subject))
                {
                    events.FireWarning(0, StaticHelper.LogPrefix, StaticHelper.LogPrefix + "(Subject) is required. If specifying email from variable, make sure that variable contains valid email address for From"
                                        , String.Empty, 0);
                }
                else
                {
                    // Uses the same false flag that SendEmail passes when replacing placeholders
                    // in the subject.
                    if (!ValidatePlaceHolders(Subject, "Subject", false))
                        pass = false;
                }

                // Existence is checked through the VariableDispenser passed in, not the task's
                // Variables collection.
                if (MessageSourceType == ValueAccessMode.FromVariable)
                {
                    if (string.IsNullOrEmpty(MessageVariable))
                    {
                        events.FireError(0, StaticHelper.LogPrefix, StaticHelper.LogPrefix + " Message(Variable) is not set.",
                            String.Empty, 0);
                        pass = false;
                    }
                    else if (!varDispenser.Contains(MessageVariable))
                    {
                        bool cancel = events.FireError(0, StaticHelper.LogPrefix, StaticHelper.LogPrefix + " Message(Variable) [" + MessageVariable + "] does not exist in the collection.\r\n" +
                                            String.Empty, String.Empty, 0);
                        pass = false;
                    }
                }

                // Only the connection's presence is checked here; the file behind it is read later
                // in this method.
                if (MessageSourceType == ValueAccessMode.FromFileConnection)
                {
                    if (string.IsNullOrEmpty(MessageFileConnection))
                    {
                        bool cancel = events.FireError(0, StaticHelper.LogPrefix, "No message connection specified for " + StaticHelper.LogPrefix + ".\r\n" +
                                            String.Empty, String.Empty, 0);

                        pass = false;
                    }
                    else if (!connections.Contains(MessageFileConnection))
                    {
                        bool cancel = events.FireError(0, StaticHelper.LogPrefix, StaticHelper.LogPrefix + " MessageFileConnection" + " does not exist in collection.\r\n" +
                                            String.Empty, String.Empty, 0);

                        pass = false;
                    }
                }

                // The template is loaded only once every earlier check passed, so a missing source
                // connection or variable reports its own error first. For FromFileConnection this
                // reads the file during validation: an unreadable path throws, and the catch below
                // turns that into Failure.
                if (pass)
                {
                    string bodyTemplate = GetMessageTemplateValue();
                    if (!ValidatePlaceHolders(bodyTemplate, "Message", false))
                    {
                        pass = false;
                    }
                }



                if (!pass) result = DTSExecResult.Failure;

            }
            catch (Exception)
            {
                result = DTSExecResult.Failure;
            }

            return result;
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            // The base Execute runs before the license check and before any email work.
            base.Execute(connections, varDispenser, events, log, transaction);

            // When CheckLicenseForPaidFeatures returns false, CheckLicenseDts runs with the
            // upgrade message enabled; its outcome is not examined here.
            if (!CheckLicenseForPaidFeatures())
                CheckLicenseDts(showUpgradeMsg: true);

            _licensed = true;

            try
            {
                // Must run before SendEmail, which reads through the task's Connections and
                // ReadVariable rather than through the parameters of this method.
                PreExecute(connections, varDispenser, events, log);

                SendEmail();

                // This message names only the To recipients as configured. Cc
                // and Bcc are not listed.
                FireInformation("Email Sent successfully to " + To);
                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Any failure from PreExecute, template loading, placeholder replacement, the
                // connection cast or sending ends up here and returns Failure.
                FireError(ex);
                return DTSExecResult.Failure;
            }

            finally
            {
                // Runs on both the success and failure paths.
                Release();
            }

        }

        /// <summary>
        /// Builds a new TableStyle on each call; SendEmail calls it twice, so the replacement and
        /// the HTML fix-up each get their own object with the same values.
        /// </summary>
        private TableStyle GetStyle()
        {
            return new TableStyle()
            {
                Style = DefaultStyle,
                UseInlineStyle = UseInlineStyle
            };
        }

        void SendEmail()
        {
            // For FromFileConnection or FromVariable the template is read again here, so changes
            // since validation are picked up.
            string messageBody = GetMessageTemplateValue();
            string emailSubject = Subject;

            // Address and attachment fields use the false flag and no style; only the body below
            // gets true and a TableStyle.
            string emailFrom = ReplacePlaceHolders(From, false, null);
            string replyTo = ReplacePlaceHolders(ReplyTo, false, null);
            string emailTo = ReplacePlaceHolders(To, false, null);
            string emailCc = ReplacePlaceHolders(Cc, false, null);
            string emailBcc = ReplacePlaceHolders(Bcc, false, null);
            string emailAttachment = ReplacePlaceHolders(Attachments, false, null);

            // Placeholders are replaced before the HTML fix-up, so the fix-up sees the generated
            // table markup too.
            messageBody = ReplacePlaceHolders(messageBody, true, GetStyle());

            if (IsHtmlEmail)
                messageBody = HtmlTableStyleHelper.FixBadHtmlAndAddStyle(messageBody, GetStyle());

            // The subject was copied before the body work but its placeholders are replaced only
            // now, after the body.
            emailSubject = ReplacePlaceHolders(emailSubject, false, null);

            // The casts require the connection to be the SMTP connection manager type; any other
            // type throws, and Execute reports it. AcquireConnection gets null, so no transaction
            // is passed.
            SMTPConnection conn = (SMTPConnection)((SMTPConnectionManager)Connections[SmtpConnection].InnerObject).AcquireConnection(null);
            // Priority is passed as the enum member name, for example "Normal" with the default.
            conn.SendEmail(emailFrom, emailTo, emailSubject, messageBody, emailCc, emailBcc, IsHtmlEmail, EmailPriority.ToString(), emailAttachment, replyTo);
        }

        /// <summary>
        /// Returns the raw template with no placeholder replacement; SendEmail and Validate each
        /// process it afterwards.
        /// </summary>
        string GetMessageTemplateValue()
        {
            string messageBody = "";

            if (MessageSourceType == ValueAccessMode.DirectValue)
            {
                messageBody = MessageDirectValue;
            }
            else if (MessageSourceType == ValueAccessMode.FromFileConnection)
            {
                // The connection string is treated as a file path, and the whole file is read with
                // File.ReadAllText.
                messageBody = File.ReadAllText(Connections[MessageFileConnection].ConnectionString);
            }
            else if (MessageSourceType == ValueAccessMode.FromVariable)
            {
                var sourceValue = ReadVariable(MessageVariable);
                // DataHelper.GetSafeString converts the variable's value into the string used as
                // the template.
                messageBody = DataHelper.GetSafeString(sourceValue);
            }
            else
            {
                // Any MessageSourceType other than the three handled modes throws, with the mode
                // name as the message.
                throw new NotImplementedException(MessageSourceType.ToString());
            }
            return messageBody;
        }

        /// <summary>
        /// Lists the paid features this configuration uses; only a non-empty ReplyTo counts, so the
        /// result has either no entries or the single entry "ReplyTo".
        /// </summary>
        public List<string> GetUsedPaidFeatures()
        {
            var paidFeaturesUsed = new List<string>();

            if (!string.IsNullOrEmpty(ReplyTo))
                paidFeaturesUsed.Add("ReplyTo");

            return paidFeaturesUsed;
        }

        public bool CheckLicenseForPaidFeatures()
        {
            // Passes this task and the accepted license types to LicenseHelper with the default
            // product code; the meaning of the final true argument is defined inside
            // LicenseHelper.
            return LicenseHelper.CheckPaidFeatureLicense(this, this, LicenseType.PowerPackProfessional, LicenseType.PowerPackEnterprise, LicenseType.None, LicenseHelper.DefaultProductCode, true);
        }
    }
}
