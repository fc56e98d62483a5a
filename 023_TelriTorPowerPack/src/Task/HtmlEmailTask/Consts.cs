/*
 * Compile-time constants for the HTML email task: identity strings built from DISPLAY_NAME_BASE
 * and CLASSNAME, then descriptions for the SMTP connection, body source, table styling, format,
 * addresses, attachments and priority. Address lists are described as comma separated, while
 * attachments use a vertical bar.
 */
namespace TelriTor.PowerPack.Task.HtmlEmailTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=HtmlEmailTask";
        public const string CLASSNAME = "HtmlEmailTask";

        public const string DISPLAY_NAME_BASE = "HTML Email Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "HTML Email Task supports everything from Native Send Email Task plus much more such as sending email in HTML format, supporting Advanced SMTP connection with user id, password, Using templates for email Body with SSIS Variable place holders.";


        //Descriptions
        public const string PROP_SMTP_CONN_DESC = "Specifies SMTP connection manager for sending email";
        /// <summary>
        /// The body comes from one of three places, and each of the next three texts states which
        /// source it applies to.
        /// </summary>
        public const string PROP_MESSAGE_SOURCE_DESC = "Specifies how to read email body text. It can be from variable, from file or direct input";
        public const string PROP_MESSAGE_DIRECT_VALUE_DESC = "Specifies email body text. Only applicable when MessageSource is DirectValue.";
        public const string PROP_MESSAGE_FILE_DESC = "Specifies connection which points to the email template file path. Only applicable when MessageSource is Connection.";
        public const string PROP_MESSAGE_VARIABLE_DESC = "Specifies SSIS variable name which holds email body text. Only applicable when MessageSource is Variable.";

        public const string PROP_DEFAULT_STYLE_DESC = "Default CSS Style for tables generated from recordset. Set this according to your need.";
        /// <summary>
        /// Inline styles repeat the CSS on every row and cell, so the generated HTML grows. In
        /// exchange, the formatting survives clients that strip &lt;style&gt; elements or class
        /// rules.
        /// </summary>
        public const string PROP_USEINLINE_STYLE_DESC = "Enable this option if some email clients (like Outlook) remove <style> elements or ignore CSS classes causing HTML formatting issue. When enabled, inline styles are applied directly to each table row and cell instead of using reusable class names.";

        public const string PROP_IS_HTML_DESC = "Specifies whether email is in Plain Text or HTML format";
        public const string PROP_SUBJECT_DESC = "Specifies subject line of email";
        public const string PROP_FROM_DESC = "Specifies FROM address for email.";
        /// <summary>
        /// According to the text, two comma-separated entries here, or in CC or BCC, mean two
        /// recipients.
        /// </summary>
        public const string PROP_TO_DESC = "Specifies TO address for email. Can be comma separated if you have multiple email addresses.";
        public const string PROP_CC_DESC = "Specifies CC address for email. Can be comma separated if you have multiple email addresses.";
        /// <summary>
        /// According to the text, a blank Reply-To falls back to the From address.
        /// </summary>
        public const string PROP_REPLYTO_DESC = "Specifies Reply-To address for email. If this email is blank then From email address used by default.";
        public const string PROP_BCC_DESC = "Specifies BCC address for email. Can be comma separated if you have multiple email addresses.";
        /// <summary>
        /// According to the text, "report.pdf|data.csv" attaches two files, split on the vertical
        /// bar.
        /// </summary>
        public const string PROP_ATTACHMENTS_DESC = "Specifies file(s) you want to attach with your email. Use vertical bar if you want to attach multiple files";
        public const string PROP_PRIORITY_DESC = "Specifies email priority";
    }
}
