/*
 * Constants and enums for the logging task. The constants cover identity, help, icon and designer
 * type strings, plus property descriptions for message, type, log mode, file, variable and
 * date/time settings. The enums cover message severity and log destination.
 */
using System;

namespace TelriTor.PowerPack.Task.LoggingTask
{
    public static class Consts
    {
        public const string PROP_LOG_VARIABLE_DESC = "Variable name where you want to save message";
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=LoggingTask";
        public const string CLASSNAME = "LoggingTask";
     
        public const string DISPLAY_NAME_BASE = "Logging Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        /// <summary>
        /// This is the assembly-qualified name of the LoggingTaskUI designer type, built from
        /// CLASSNAME. The UI class and the assembly identity must match it exactly for the type to
        /// load.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string DESCRIPTION = "This task is very handy for logging and debugging purpose. " +
                                          "Using this task you can log message anywhere within your control flow. " +
                                          "You can use variable place holders in your message and display MessageBox during design time.";

        /// <summary>
        /// The doubled braces in {{System::PackageName}} show the placeholder form users type, and
        /// in a regular C# string braces need no escaping.
        /// </summary>
        public const string PROP_MESSAGE_DESC = "Message you want to log. You may use variable placeholders anywhere in the message (e.g. {{System::PackageName}} )";
        public const string PROP_MESSAGETYPE_DESC = "Type of message. Informational, Warning or Error. Default is Informational. If you select MessageType=Error then package " +
                                                    "will return Failure status to parent.";
        public const string PROP_LOGMODE_DESC = "Determines how you want to log message. Can be ExecutionLog, MessageBox or File";
        public const string PROP_LOGFILE_PATH_DESC = "If you select LogMode=File then specify file path here";
        public const string PROP_LOGFILE_APPEND_DESC = "Append to log file";
        public const string PROP_LOG_DATETIME_DESC = "Prefix date/time to log message in specified format (see DateTimeFormat property)";
        public const string PROP_DATETIME_FORMAT_DESC = "format for datetime (e.g. yyyyMMdd HH:mm:ss.fff tt)";
        
    }

    /// <summary>
    /// Error=2 is followed by None=10, which leaves 3 to 9 unnamed, so a numeric test such as &gt;=
    /// Warning also matches None.
    /// </summary>
    public enum LogMessageType
    {
        Information=0,
        Warning=1, 
        Error=2,

        None=10
    }

    /// <summary>
    /// The explicit values 0 to 3 fix each destination's number, and PROP_LOG_VARIABLE_DESC
    /// describes the variable name used with Variable.
    /// </summary>
    public enum LogMode
    {
        ExecutionLog=0,
        MessageBox =1,
        File=2,
        Variable=3
    }


}
