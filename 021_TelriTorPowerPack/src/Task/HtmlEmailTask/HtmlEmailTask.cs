/*
 * Sends one email through an SSIS SMTP connection manager, with a body that may be HTML and may
 * contain placeholders that are expanded at run time. Designer-set properties hold the addresses,
 * subject, attachments and priority, and they also choose where the body comes from: inline text,
 * a file named by a connection, or a package variable. Validate checks the required settings and
 * the placeholder syntax in the subject and body without sending anything. Execute checks the
 * license, calls PreExecute and then SendEmail, which reads the body through
 * GetEmailBodyMessageText, expands placeholders, reworks HTML table styling when needed and passes
 * the result to the SMTP connection. Release runs in the finally block after every execution
 * attempt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Net.Mail;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.PowerPack.ConnectionManager.SMTPConnectionManager;
using TelriTor.PowerPack.Common;
using Ssis = TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common.Dialogs;

namespace TelriTor.PowerPack.Task.HtmlEmailTask
{

    /// <summary>
    /// Registers the class with the SSIS designer. UITypeName is an assembly-qualified type name,
    /// so it must match the deployed editor assembly's name, version and token, or the designer
    /// cannot locate the task editor.
    /// </summary>
    [DtsTask(DisplayName = "ZS HTML Email Task",
       UITypeName = "TelriTor.PowerPack.Task.HtmlEmailTask.HtmlEmailTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
       IconResource = "TelriTor.PowerPack.Resources.Task.HtmlEmailTask.ico", TaskContact = "HTML Email Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
       TaskType = "DTS150")]
    [System.Runtime.InteropServices.Guid("1960151B-BD45-48E0-89C2-8A0918CFD716")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]

    public class HtmlEmailTask : DtsBaseTask, TelriTor.Common.ISupportFeeminum
    {

        #region Variables
        /// <summary>
        /// Holds the value GetConnectionID returns for the name assigned through SmtpConnection.
        /// Reads convert it back with GetConnectionName, so callers always see a name.
        /// </summary>
        string _smtpConnection;
        private bool _useInlineStyle;
        private bool _isHtmlEmail;
        private string _defaultStyle;
        private string _subject;
        private string _from;
        private string _to;

        private string _cc;
        private string _replyTo;
        private string _bcc;
        private string _attachments;

        private EmailPriority _emailPriority;

        // email body
        private ValueAccessMode _messageSource;
        private string _messageDirectValue;
        private string _messageFileConnection;
        private string _messageVariable;

        private bool _resetOnRun = true;

        #endregion



        #region Properties

        /// <summary>
        /// Validate and SendEmail both use this name-facing getter, not the stored field, when they
        /// look up the connection in a Connections collection.
        /// </summary>
        [Ssis.TaskProperty]
        [Category("Settings")]
        [Description("Specifies SMTP connection manager for sending email")]
        public string SmtpConnection
        {
            get
            {
                return GetConnectionName(Connections, _smtpConnection);
            }
            set
            {
                _smtpConnection = GetConnectionID(Connections, value);
            }
        }

        /// <summary>
        /// Copied into every TblStyle instance, so it affects both placeholder table rendering and
        /// the HTML style fix in SendEmail.
        /// </summary>
        [Category("Settings")]
        [Description("Enable this option if some email clients (like Outlook) remove <style> elements or ignore CSS classes causing HTML formatting issue. When enabled, inline styles are applied directly to each table row and cell instead of using reusable class names.")]
        [Ssis.TaskProperty]
        public bool UseInlineStyle
        {
            get
            {
                return _useInlineStyle;
            }
            set
            {
                _useInlineStyle = value;
            }
        }



        /// <summary>
        /// When true, the body is passed through HtmlTableStyleHelper.FixBadHtmlAndAddStyle, and
        /// the flag is also forwarded to the SMTP client as the body format.
        /// </summary>
        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Specifies whether email is in Plain Text or HTML format")]
        public bool IsHtmlEmail
        {
            get
            {
                return _isHtmlEmail;
            }
            set
            {
                _isHtmlEmail = value;
            }
        }

        /// <summary>
        /// CSS text carried by TblStyle into ReplacePlaceHolders and FixBadHtmlAndAddStyle.
        /// SetDefaults fills it from HtmlTableStyleHelper.DefaultStyle.
        /// </summary>
        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Default CSS Style for tables generated from recordset. Set this according to your need.")]
        public string DefaultStyle
        {
            get
            {
                return _defaultStyle;
            }
            set
            {
                _defaultStyle = value;
            }
        }


        /// <summary>
        /// Validated for placeholders in Validate. SendEmail expands it only after the body has
        /// been expanded and styled.
        /// </summary>
        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Specifies subject line of email")]
        public string Subject
        {
            get
            {
                return _subject;
            }
            set
            {
                _subject = value;
            }
        }

        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Specifies FROM address for email.")]
        public string From
        {
            get
            {
                return _from;
            }
            set
            {
                _from = value;
            }
        }

        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Specifies TO address for email. Can be comma separated if you have multiple email addresses.")]
        public string To
        {
            get
            {
                return _to;
            }
            set
            {
                _to = value;
            }
        }

        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Specifies CC address for email. Can be comma separated if you have multiple email addresses.")]
        public string Cc
        {
            get
            {
                return _cc;
            }
            set
            {
                _cc = value;
            }
        }

        /// <summary>
        /// A non-empty value makes GetUsedPaidFeatures report "ReplyTo", which feeds the license
        /// check in Execute.
        /// </summary>
        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Specifies Reply-To address for email. If this email is blank then From email address used by default.")]
        public string ReplyTo
        {
            get
            {
                return _replyTo;
            }
            set
            {
                _replyTo = value;
            }
        }

        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Specifies BCC address for email. Can be comma separated if you have multiple email addresses.")]
        public string Bcc
        {
            get
            {
                return _bcc;
            }
            set
            {
                _bcc = value;
            }
        }

        /// <summary>
        /// Expanded with ReplacePlaceHolders and passed to the SMTP client as a single string,
        /// without being split here.
        /// </summary>
        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Specifies file(s) you want to attach with your email. Use vertical bar if you want to attach multiple files")]
        public string Attachments
        {
            get
            {
                return _attachments;
            }
            set
            {
                _attachments = value;
            }
        }

        /// <summary>
        /// Sent to the SMTP client as the enum member's name, for example "Normal".
        /// </summary>
        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Specifies email priority")]
        public EmailPriority EmailPriority
        {
            get
            {
                return _emailPriority;
            }
            set
            {
                _emailPriority = value;
            }
        }

        /// <summary>
        /// Selects the branch in GetEmailBodyMessageText. Any value other than DirectValue,
        /// FileConnection or Variable makes it throw NotImplementedException.
        /// </summary>
        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Specifies how to read email body text. It can be from variable, from file or direct input")]
        public ValueAccessMode MessageSourceType
        {
            get
            {
                return _messageSource;
            }
            set
            {
                _messageSource = value;
            }
        }

        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Specifies email body text. Only applicable when MessageSource is DirectValue.")]
        public string MessageDirectValue
        {
            get
            {
                return _messageDirectValue;
            }
            set
            {
                _messageDirectValue = value;
            }
        }

        /// <summary>
        /// Name of a connection whose ConnectionString is read as a file path, and the entire file
        /// becomes the body.
        /// </summary>
        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Specifies connection which points to the email template file path. Only applicable when MessageSource is Connection.")]
        public string MessageFileConnection
        {
            get
            {
                return _messageFileConnection;
            }
            set
            {
                _messageFileConnection = value;
            }
        }

        /// <summary>
        /// Checked against the variable dispenser in Validate, then read with ReadVariable when the
        /// body is built.
        /// </summary>
        [Category("Settings")]
        [Ssis.TaskProperty]
        [Description("Specifies SSIS variable name which holds email body text. Only applicable when MessageSource is Variable.")]
        public string MessageVariable
        {
            get
            {
                return _messageVariable;
            }
            set
            {
                _messageVariable = value;
            }
        }




        #endregion

        /// <summary>
        /// Defaults are applied at construction, so a new task already has a sample HTML body and
        /// sender.
        /// </summary>
        public HtmlEmailTask()
            : base(GlobalConstants.TaskName, "Send HTML Email")
        {
            SetDefaults();
        }

        /// <summary>
        /// Sealed because the constructor calls it, which keeps a further override from running
        /// against a partly built subclass.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            IsHtmlEmail = true;
            UseInlineStyle = false;
            EmailPriority = EmailPriority.Normal;
            From = "MyName@myemail.com";
            Subject = "Test Email";
            MessageSourceType = ValueAccessMode.DirectValue;

            // Starts from a placeholder name, which is replaced by the qualified name of the first
            // Object-typed package variable if one exists, so the sample template points at a real
            // variable.
            string ssisObj = SsisHelper.FakeObjectVariableName;

            // The variable collection is checked for null before iteration, and when it is null
            // the fallback name stays in the template.
            if (Variables != null)
            {
                foreach (Variable varItem in Variables)
                {
                    if (varItem.DataType == TypeCode.Object)
                    {
                        ssisObj = varItem.QualifiedName;
                        break;
                    }
                }
            }

            MessageDirectValue = GetDefaultSsisScriptCode(ssisObj);

            DefaultStyle = HtmlTableStyleHelper.DefaultStyle;
        }

        /// <summary>
        /// Builds the sample body: an HTML list and a task table whose expressions all use ssisObj
        /// as a prefix, plus a loop over ssisObj.Tasks written in "&lt;% ... #&gt;" blocks on lines
        /// prefixed with "&lt;!--SSIS --&gt;".
        /// </summary>
        private string GetDefaultSsisScriptCode(string ssisObj)
        {

            // Worked example: with ssisObj "User::Stats" the first list item reads "Package Name :
            // User::Stats.PackageName". In the loop, cnt is 1 for the first task, so it takes the
            // else branch with #f9f9f9; the second task gives cnt%2==0 and #f5f5f5, which
            // alternates row shading.
            return

                @"<p>Hi,<br />
Find package execution statistics.</p>

<ul>
	<li>Package Name : " + ssisObj + @".PackageName</li>
	<li>Machine Name : " + ssisObj + @".MachineName</li>
	<li>Execution Time : " + ssisObj + @".StartTime - " + ssisObj + @".EndTime</li>
	<li>Variable Value : " + ssisObj + @".Variables[""TestVariable""].Value</li>
</ul>

<h3 ><strong>Execution Message :</strong></h3>
<div style = ""background-color:#eee;border:1px solid #ccc"" >
<strong > Execution completed successfully</strong></div>
<p>&nbsp;</p>

<h4><em>Execution Tasks</em></h4>

<table class=""zs-table-01"">
	<tbody>
		<tr>
			<td style=""background-color:#d28b1d;text-align:center;width:200px;font-weight:bold;font-color:#fff;border-color:#956013"">Task Name</td>
			<td style=""background-color:#d28b1d;text-align:center;width:100px;font-weight:bold;font-color:#fff;border-color:#956013"">Task Type</td>
			<td style=""background-color:#d28b1d;text-align:center;width:150px;font-weight:bold;font-color:#fff;border-color:#956013"">Duration</td>
			<td style=""background-color:#d28b1d;text-align:center;width:200px;font-weight:bold;font-color:#fff;border-color:#956013"">Status</td>
		</tr>

		" +                                          ///~~~~~~~~~HEADER~~~~~~~~~~///
                "<!--SSIS --><% var cnt = 0; foreach (var item in " + ssisObj + @".Tasks) { cnt++; if (cnt%2==0) { #>" + Environment.NewLine +
            @"<!--SSIS -->		<tr style=""background-color:#f5f5f5;border-color:#d28b1d"">" + Environment.NewLine +
            @"<!--SSIS -->                <% } else {#>" + Environment.NewLine +
            @"<!--SSIS -->		<tr style=""background-color:#f9f9f9;border-color:#d28b1d"">" + Environment.NewLine +
            @"<!--SSIS -->                <% } #>" + Environment.NewLine +
            @"<!--SSIS -->			<td style=""width:200px;"">" + Environment.NewLine +
            @"<!--SSIS -->                <%=item.Name%></td>" + Environment.NewLine +
            @"<!--SSIS -->			<td style=""width:200px;"">" + Environment.NewLine +
            @"<!--SSIS -->                <%=item.CreationName%></td>" + Environment.NewLine +
            @"<!--SSIS -->			<td style=""width:200px;"">" + Environment.NewLine +
            @"<!--SSIS -->                <%=(item.EndTime-item.StartTime).TotalSeconds.ToString(""n"")+ "" Sec"" %></td>" + Environment.NewLine +
            @"<!--SSIS -->			<td style=""width: 200px;"">" + Environment.NewLine +
            @"<!--SSIS -->                <%=item.ExecutionResult%></td>" + Environment.NewLine +
            @"<!--SSIS -->		</tr>" + Environment.NewLine +
            @"<!--SSIS --><%}#>" + Environment.NewLine +
                                          ///~~~~~~~~~FOOTER~~~~~~~~~~///
            @"	</tbody>
</table>
<br/>

<br/>
<font size=""1"" color=""#AAAAAA""><i><span>Summary ZS HTML Email Task | TelriTor LLC (c) All Rights Reserved</span></i></font>";
        }

        /// <summary>
        /// The base initialization runs first, then a log entry named after the task is registered
        /// so log providers can select it as a consistent-frequency event.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);

            // The description is an empty string and the frequency is Consistent.
            logEntryInfos.Add(GlobalConstants.TaskName, "", DTSLogEntryFrequency.Consistent);
        }

        /// <summary>
        /// Collects every problem before returning, so one validation pass reports all missing
        /// settings. An empty subject only raises a warning.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            // The base result is returned unchanged unless one of the checks below fails or
            // throws.
            DTSExecResult rs = base.Validate(connections, varDispenser, events, log);

            _resetOnRun = true;

            bool result = true;
            try
            {
                //SmtpConnection
                if (string.IsNullOrEmpty(SmtpConnection))
                {
                    events.FireError(0, GlobalConstants.TaskName, "SmtpConnection cannot be empty", "", 0);
                    result = false;
                }

                // This check also runs when the name is empty, so an empty setting reaches both
                // checks.
                if (!connections.Contains(SmtpConnection))
                {
                    events.FireError(0, GlobalConstants.TaskName, "SmtpConnection is invalid. Make sure connection manager really exists", "", 0);
                    result = false;
                }

                //To, From
                if (string.IsNullOrEmpty(From))
                {
                    events.FireError(0, GlobalConstants.TaskName, "'From' address cannot be empty", "", 0);
                    result = false;
                }

                if (string.IsNullOrEmpty(To))
                {
                    events.FireError(0, GlobalConstants.TaskName, "'To' address cannot be empty", "", 0);
                    result = false;
                }


                if (string.IsNullOrEmpty(Subject))
                {
                    events.FireWarning(0, GlobalConstants.TaskName, "Subject is empty ", "", 0);
                }
                else
                {
                    // Only a non-empty subject is checked for placeholder syntax; the false
                    // argument matches the one SendEmail uses when it expands the subject.
                    if (!ValidatePlaceHolders(Subject, "Email Subject", false))
                        result = false;
                }



                // The Variable and FileConnection checks apply only to their own source type.
                // DirectValue needs no extra check here.
                if (MessageSourceType == ValueAccessMode.Variable)
                {
                    if (string.IsNullOrEmpty(MessageVariable))
                    {
                        events.FireError(0, GlobalConstants.TaskName, "MessageVariable cannot be empty when MessageSource is Variable", "", 0);
                        result = false;
                    }
                    else if (!varDispenser.Contains(MessageVariable))
                    {
                        events.FireError(0, GlobalConstants.TaskName, string.Format("MessageVariable=> {0} is not valid. Make sure variable really exists", MessageVariable), "", 0);
                        result = false;
                    }
                }

                if (MessageSourceType == ValueAccessMode.FileConnection)
                {
                    if (string.IsNullOrEmpty(MessageFileConnection))
                    {
                        events.FireError(0, GlobalConstants.TaskName, "MessageFileConnection cannot be empty when MessageSource is File", "", 0);
                        result = false;
                    }
                    else if (!connections.Contains(MessageFileConnection))
                    {
                        events.FireError(0, GlobalConstants.TaskName, "MessageFileConnection is invalid. Make sure connection really exists", "", 0);
                        result = false;
                    }
                }


                // The body is read only after every earlier check has passed, because reading it
                // may need a valid variable or file connection.
                if (result)
                {
                    // Reads the body with the same method SendEmail uses, so for FileConnection
                    // the template file is opened at validation time.
                    string MessageText = GetEmailBodyMessageText();

                    if (!ValidatePlaceHolders(MessageText, "Email message body", false))
                        result = false;
                }



                if (!result) rs = DTSExecResult.Failure;


            }
            catch (Exception)
            {
                rs = DTSExecResult.Failure;
            }

            return rs;
        }


        /// <summary>
        /// Runs in this order: base setup, license checks, PreExecute, SendEmail and an information
        /// message. Release always runs last.
        /// </summary>
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            base.Execute(connections, varDispenser, events, log, transaction);

            // Checks the license against the paid features in use, with Standard as the minimum
            // edition. If that fails, CheckLicenseDts(true) is called without a feature list.
            var hasValidLicense = CheckLicenseForPaidFeatures();

            if (!hasValidLicense)
            {
                CheckLicenseDts(true);
            }

            _resetOnRun = true;

            //Task code
            try
            {
                // SendEmail reads connections and variables through the Connections property and
                // ReadVariable rather than these arguments, so this call comes before it.
                PreExecute(connections, varDispenser, events, log);

                SendEmail();


                // Reports the raw To property, so any placeholders in it appear unexpanded in the
                // message.
                FireInformation($"Email send successfully to {this.To}");

                return DTSExecResult.Success;


            }
            catch (Exception ex)
            {
                // Any exception from reading the body, expanding placeholders or sending is
                // reported through FireError and turns into Failure.
                FireError(ex);
                return DTSExecResult.Failure;

            }
            finally
            {
                Release();
            }
        }


        /// <summary>
        /// Each access creates a new TableStyle from the current DefaultStyle and UseInlineStyle
        /// values, so both uses in SendEmail see the same settings.
        /// </summary>
        private TableStyle TblStyle => new TableStyle() { Style = this.DefaultStyle, UseInlineStyle = this.UseInlineStyle };

        /// <summary>
        /// Builds every message field from the task properties and sends through the SMTP
        /// connection. The body is expanded and styled before the subject is expanded.
        /// </summary>
        private void SendEmail()
        {
            var body = GetEmailBodyMessageText();

            string Subject = this.Subject; //Dont replace '@[' System variables yet

            // Address fields and attachments are expanded with the flag false and without a table
            // style, so they stay plain text.
            string From = ReplacePlaceHolders(this.From, false);
            string ReplyTo = ReplacePlaceHolders(this.ReplyTo, false);
            string To = ReplacePlaceHolders(this.To, false);
            string Cc = ReplacePlaceHolders(this.Cc, false);
            string Bcc = ReplacePlaceHolders(this.Bcc, false);
            string AttachFile = ReplacePlaceHolders(this.Attachments, false);


            // The body is expanded with the flag true and the table style, which lets placeholders
            // in the body render as styled HTML tables.
            body = ReplacePlaceHolders(body, true, TblStyle);
            // Runs only for HTML email, after expansion, so generated tables also receive the CSS
            // or inline styles.
            if (IsHtmlEmail) body = HtmlTableStyleHelper.FixBadHtmlAndAddStyle(body, TblStyle);

            // The subject is expanded last, with the same false flag used for the address fields.
            Subject = ReplacePlaceHolders(Subject, false);

            // Looks the connection up by the name the SmtpConnection getter returns and takes its
            // inner object as the SMTP connection manager.
            var conn = (Connections[this.SmtpConnection].InnerObject as SMTPConnectionManager);
            // No transaction is passed when the client is acquired.
            var client = (SMTPConnection)conn.AcquireConnection(null);

            // Arguments go in this order: from, to, subject, body, cc, bcc, HTML flag, priority
            // name, attachment string and reply-to.
            client.SendEmail(From, To, Subject, body, Cc, Bcc, IsHtmlEmail, this.EmailPriority.ToString(), AttachFile, ReplyTo);
        }

        /// <summary>
        /// Returns the raw, unexpanded body for the chosen source. Validate and SendEmail both
        /// depend on it.
        /// </summary>
        private string GetEmailBodyMessageText()
        {
            if (MessageSourceType == ValueAccessMode.DirectValue)
                return MessageDirectValue;

            if (MessageSourceType == ValueAccessMode.FileConnection)
                return File.ReadAllText(Connections[MessageFileConnection].ConnectionString);

            if (MessageSourceType == ValueAccessMode.Variable)
                return DataHelper.GetSafeString(ReadVariable(MessageVariable));

            throw new NotImplementedException(MessageSourceType.ToString());
        }

        /// <summary>
        /// Lists the paid features this task's current settings use. Only a non-empty ReplyTo
        /// counts, so otherwise the list is empty.
        /// </summary>
        public List<String> GetUsedPaidFeatures()
        {
            List<String> usedPaidFeatures = new List<string>();


            if (!string.IsNullOrEmpty(ReplyTo))
            {
                usedPaidFeatures.Add("ReplyTo");
            }

            return usedPaidFeatures;
        }

        /// <summary>
        /// Passes the feature list and Standard as the minimum edition to CheckLicenseDts. Execute
        /// calls it before any email work begins.
        /// </summary>
        public bool CheckLicenseForPaidFeatures()
        {
            return CheckLicenseDts(true, this.GetUsedPaidFeatures().ToArray(), minEdition: LicenseType.Standard);
        }
    }
}
