/*
 * Enums and constants for the HTML email task: where the body text comes from, its format and
 * priority, the task name, and the identity and property help texts. DescriptionAttribute on the
 * enum members gives each value a readable label. GlobalConstants.TaskName is bound to
 * DISPLAY_NAME_BASE, so editing that one constant changes both.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace TelriTor.PowerPack.Task.HtmlEmailTask
{
    /// <summary>
    /// These members have no explicit values, so Direct, Variable and File are 0, 1 and 2 by
    /// position. Reordering the members changes what a stored number means.
    /// </summary>
    public enum EmailMessageSource
    {
        [Description("Direct value")]
        Direct,
        [Description("Read from SSIS variable")]
        Variable,
        [Description("Read from file")]
        File
    }

    /// <summary>
    /// Text is 0 and Html is 1. The Description labels are separate from the member names and can
    /// change without affecting stored values.
    /// </summary>
    public enum EmailFormatType
    {
        [Description("Plain text")]
        Text, [Description("Html")]
        Html
    }

    /// <summary>
    /// Normal comes first, so it is 0 and also default(EmailPriority). Low is 1 and High is 2, so
    /// comparing the numbers does not rank urgency.
    /// </summary>
    public enum EmailPriority{
        Normal,
        Low,
        High
    }

    /// <summary>
    /// The name the task gives its events and log entries (in no part; the task's display name).
    /// </summary>
    public static class GlobalConstants
    {
        public const string TaskName = Consts.DISPLAY_NAME_BASE;
    }

    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=HtmlEmailTask";
        public const string CLASSNAME = "HtmlEmailTask";
        public const string DISPLAY_NAME_BASE = "HTML Email Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS HTML Email Task";
        public const string CONTACT_INFO = "HTML Email Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.HtmlEmailTask.ico";

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.HtmlEmailTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "HTML Email Task supports everything from Native Send Email Task plus much more such as sending email in HTML format, supporting Advanced SMTP connection with user id, password, Using templates for email Body with SSIS Variable place holders.";
        public const string PROP_SMTP_CONN_DESC = "Specifies SMTP connection manager for sending email";
        public const string PROP_MESSAGE_SOURCE_DESC = "Specifies how to read email body text. It can be from variable, from file or direct input";
        public const string PROP_MESSAGE_DIRECT_VALUE_DESC = "Specifies email body text. Only applicable when MessageSource is DirectValue.";
        public const string PROP_MESSAGE_FILE_DESC = "Specifies connection which points to the email template file path. Only applicable when MessageSource is Connection.";
        public const string PROP_MESSAGE_VARIABLE_DESC = "Specifies SSIS variable name which holds email body text. Only applicable when MessageSource is Variable.";
        public const string PROP_DEFAULT_STYLE_DESC = "Default CSS Style for tables generated from recordset. Set this according to your need.";
        /// <summary>
        /// Per the text, inline mode writes styles on each table row and cell rather than shared
        /// class names. PROP_DEFAULT_STYLE_DESC covers the class-based style for recordset tables.
        /// </summary>
        public const string PROP_USEINLINE_STYLE_DESC = "Enable this option if some email clients (like Outlook) remove <style> elements or ignore CSS classes causing HTML formatting issue. When enabled, inline styles are applied directly to each table row and cell instead of using reusable class names.";
        public const string PROP_IS_HTML_DESC = "Specifies whether email is in Plain Text or HTML format";
        public const string PROP_SUBJECT_DESC = "Specifies subject line of email";
        public const string PROP_FROM_DESC = "Specifies FROM address for email.";
        /// <summary>
        /// Per the texts, TO, CC and BCC take comma-separated lists, while attachments use a
        /// vertical bar.
        /// </summary>
        public const string PROP_TO_DESC = "Specifies TO address for email. Can be comma separated if you have multiple email addresses.";
        public const string PROP_CC_DESC = "Specifies CC address for email. Can be comma separated if you have multiple email addresses.";
        public const string PROP_REPLYTO_DESC = "Specifies Reply-To address for email. If this email is blank then From email address used by default.";
        public const string PROP_BCC_DESC = "Specifies BCC address for email. Can be comma separated if you have multiple email addresses.";
        public const string PROP_ATTACHMENTS_DESC = "Specifies file(s) you want to attach with your email. Use vertical bar if you want to attach multiple files";
        public const string PROP_PRIORITY_DESC = "Specifies email priority";
    }
}
