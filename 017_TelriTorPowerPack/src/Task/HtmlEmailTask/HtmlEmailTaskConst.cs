/*
 * Defines the HTML email task's constants and the enums for its message source, format and
 * priority. The constants give the task its names, help link, icon, designer type and description,
 * then help text for each email setting. The message source texts tie the direct value, variable
 * and file settings to the source choice. The enums' Description attributes come from
 * System.ComponentModel, imported here, and carry readable labels alongside the member names.
 */
using System.ComponentModel;

namespace TelriTor.PowerPack.Task.HtmlEmailTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=" + CLASSNAME;
        public const string CLASSNAME = "HtmlEmailTask";
        public const string DISPLAY_NAME_BASE = "HTML Email Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS HTML Email Task";
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.HtmlEmailTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.HtmlEmailTaskUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "HTML Email Task supports everything from Native Send Email Task plus much more such as sending email in HTML format, supporting Advanced SMTP connection with user id, password, Using templates for email Body with SSIS Variable place holders.";

        public const string PROP_SMTP_CONN_DESC = "Specifies SMTP connection manager for sending email";
        public const string PROP_MESSAGE_SOURCE_DESC = "Specifies how to read email body text. It can be from variable, from file or direct input";
        public const string PROP_MESSAGE_DIRECT_VALUE_DESC = "Specifies email body text. Only applicable when MessageSource is DirectValue.";
        public const string PROP_MESSAGE_FILE_DESC = "Specifies connection which points to the email template file path. Only applicable when MessageSource is Connection.";
        public const string PROP_MESSAGE_VARIABLE_DESC = "Specifies SSIS variable name which holds email body text. Only applicable when MessageSource is Variable.";
        public const string PROP_DEFAULT_STYLE_DESC = "Default CSS Style for tables generated from recordset. Set this according to your need.";
        /// <summary>
        /// The &lt;style&gt; inside this text is ordinary characters; the string is not
        /// HTML-escaped here.
        /// </summary>
        public const string PROP_USEINLINE_STYLE_DESC = "Enable this option if some email clients (like Outlook) remove <style> elements or ignore CSS classes causing HTML formatting issue. When enabled, inline styles are applied directly to each table row and cell instead of using reusable class names.";
        public const string PROP_IS_HTML_DESC = "Specifies whether email is in Plain Text or HTML format";
        public const string PROP_SUBJECT_DESC = "Specifies subject line of email";
        public const string PROP_FROM_DESC = "Specifies FROM address for email.";
        public const string PROP_TO_DESC = "Specifies TO address for email. Can be comma separated if you have multiple email addresses.";
        public const string PROP_CC_DESC = "Specifies CC address for email. Can be comma separated if you have multiple email addresses.";
        public const string PROP_REPLYTO_DESC = "Specifies Reply-To address for email. If this email is blank then From email address used by default.";
        public const string PROP_BCC_DESC = "Specifies BCC address for email. Can be comma separated if you have multiple email addresses.";
        /// <summary>
        /// Attachments are separated by a vertical bar, while the To, CC and BCC texts describe
        /// comma-separated addresses, so the lists use different separators.
        /// </summary>
        public const string PROP_ATTACHMENTS_DESC = "Specifies file(s) you want to attach with your email. Use vertical bar if you want to attach multiple files";
        public const string PROP_PRIORITY_DESC = "Specifies email priority";
    }

    /// <summary>
    /// Direct, Variable and File are 0, 1 and 2. The Description text can be read through
    /// reflection via DescriptionAttribute, while ToString still returns the member name.
    /// </summary>
    public enum EmailMessageSource { [Description("Direct value")] Direct, [Description("Read from SSIS variable")] Variable, [Description("Read from file")] File }
    /// <summary>
    /// Text is 0, so a default EmailFormatType is plain text.
    /// </summary>
    public enum EmailFormatType { [Description("Plain text")] Text, [Description("Html")] Html }
    /// <summary>
    /// Normal is 0, which makes it the default of an uninitialized EmailPriority. Low and High
    /// follow as 1 and 2.
    /// </summary>
    public enum EmailPriority { Normal, Low, High }
}
