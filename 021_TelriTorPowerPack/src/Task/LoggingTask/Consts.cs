/*
 * Constants and enums for the logging task: property help texts, the identity block, the message
 * severity and the destination choice.
 */
using System;
using System.Threading.Tasks;

namespace TelriTor.PowerPack.Task.LoggingTask
{
    public static class Consts
    {
        public const string PROP_LOG_VARIABLE_DESC = "Variable name where you want to save message";

        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=LoggingTask";
        public const string CLASSNAME = "LoggingTask";
        public const string DISPLAY_NAME_BASE = "Logging Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Logging Task";
        public const string CONTACT_INFO = "Logging Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.LoggingTask.ico";

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.LoggingTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "This task is very handy for logging and debugging purpose. Using this task you can log message anywhere within your control flow. You can use variable place holders in your message and display MessageBox during design time.";
        /// <summary>
        /// This is not an interpolated string, so the doubled braces reach users as written: the
        /// placeholder shown is {{System::PackageName}} with two braces on each side.
        /// </summary>
        public const string PROP_MESSAGE_DESC = "Message you want to log. You may use variable placeholders anywhere in the message (e.g. {{System::PackageName}} )";
        public const string PROP_MESSAGETYPE_DESC = "Type of message. Informational, Warning or Error. Default is Informational. If you select MessageType=Error then package will return Failure status to parent.";
        public const string PROP_LOGMODE_DESC = "Determines how you want to log message. Can be ExecutionLog, MessageBox or File";
        public const string PROP_LOGFILE_PATH_DESC = "If you select LogMode=File then specify file path here";
        public const string PROP_LOGFILE_APPEND_DESC = "Append to log file";
        public const string PROP_LOG_DATETIME_DESC = "Prefix date/time to log message in specified format (see DateTimeFormat property)";
        /// <summary>
        /// A .NET custom date/time format: yyyy is the year, MM the month, dd the day, HH the
        /// 24-hour hour, mm minutes, ss seconds, fff milliseconds and tt the AM/PM designator.
        /// </summary>
        public const string PROP_DATETIME_FORMAT_DESC = "format for datetime (e.g. yyyyMMdd HH:mm:ss.fff tt)";
    }

    /// <summary>
    /// Information, Warning and Error take 0, 1 and 2 by position, and None is pinned at 10, apart
    /// from them. A zeroed value therefore means Information.
    /// </summary>
    public enum LogMessageType
    {
        Information, Warning, Error, None = 10
    }

    /// <summary>
    /// Values run 0 to 3 by position, so new modes belong at the end to keep stored numbers meaning
    /// the same.
    /// </summary>
    public enum LogMode
    {
        ExecutionLog,
        MessageBox,
        File,
        Variable
    }
}
