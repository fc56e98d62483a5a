/*
 * Holds the logging task's identity strings, descriptions for its settings, and two enums: LogMode
 * for where a message goes and LogMessageType for its severity.
 */
namespace TelriTor.PowerPack.Task.LoggingTask
{
    public static class Consts
    {        
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=LoggingTask";
        public const string CLASSNAME = "LoggingTask";
        public const string DISPLAY_NAME_BASE = "Logging Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Logging Task";
        public const string CONTACT_INFO = "Logging Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.LoggingTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.LoggingTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "This task is very handy for logging and debugging purpose. Using this task you can log message anywhere within your control flow. You can use variable place holders in your message and display MessageBox during design time.";

        /// <summary>
        /// The doubled braces are literal characters in this plain string, so the user sees
        /// {{System::PackageName}} as the placeholder syntax.
        /// </summary>
        public const string PROP_MESSAGE_DESC = "Message you want to log. You may use variable placeholders anywhere in the message (e.g. {{System::PackageName}} )";
        /// <summary>
        /// Choosing Error makes the package report Failure to its parent; Information is the
        /// default.
        /// </summary>
        public const string PROP_MESSAGETYPE_DESC = "Type of message. Informational, Warning or Error. Default is Informational. If you select MessageType=Error then package will return Failure status to parent.";
        public const string PROP_LOGMODE_DESC = "Determines how you want to log message. Can be ExecutionLog, MessageBox or File";
        public const string PROP_LOGFILE_PATH_DESC = "If you select LogMode=File then specify file path here";
        public const string PROP_LOGFILE_APPEND_DESC = "Append to log file";
        public const string PROP_LOG_DATETIME_DESC = "Prefix date/time to log message in specified format (see DateTimeFormat property)";
        public const string PROP_DATETIME_FORMAT_DESC = "format for datetime (e.g. yyyyMMdd HH:mm:ss.fff tt)";
        public const string PROP_LOG_VARIABLE_DESC = "Variable name where you want to save message";

    }

    /// <summary>
    /// The values are ExecutionLog=0, MessageBox=1, File=2 and Variable=3 by position. Per the
    /// descriptions above, the log file path and append settings apply when File is chosen.
    /// </summary>
    public enum LogMode
    {
        ExecutionLog,
        MessageBox,
        File,
        Variable
    }

    /// <summary>
    /// Information=0, Warning=1 and Error=2, while None is pinned to 10. A numeric check such as
    /// value &lt;= Error therefore covers the three severities and leaves None out.
    /// </summary>
    public enum LogMessageType
    {
        Information,
        Warning,
        Error,
        None = 10
    }

}
