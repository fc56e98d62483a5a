/*
 * Identity constants and setting help texts for the Timer task. The help texts cover a relative
 * wait built from days, hours, minutes and seconds, and an absolute wait until a date/time given
 * directly or through a variable.
 */
namespace TelriTor.PowerPack.Task.TimerTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=TimerTask";
        public const string CLASSNAME = "TimerTask";
        public const string DISPLAY_NAME_BASE = "Timer Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Timer Task";
        public const string CONTACT_INFO = "Timer Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.TimerTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.TimerTaskUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Timer task waits for specified amount of time before moving execution to next task. Use this task to introduce delay during execution.";

        /// <summary>
        /// Describes the absolute-or-relative choice that TimerMode holds.
        /// </summary>
        public const string PROP_TIMERMODE_DESC = "Specifies weather timer delay is absolute or relative";
        public const string PROP_TIMER_DAY_DESC = "Enter total number of days you want of to wait";
        public const string PROP_TIMER_HOUR_DESC = "Enter total number of hours you want of to wait";
        public const string PROP_TIMER_MINUTE_DESC = "Enter total number of minutes you want of to wait";
        public const string PROP_TIMER_SECOND_DESC = "Enter total number of seconds you want of to wait";
        /// <summary>
        /// Per these texts, with IgnoreDatePart set only the time of day of this value counts.
        /// </summary>
        public const string PROP_TIMER_DATETIME_DESC = "Specify until what date/time you want to wait. If you want to just use time part and ignore date then change IgnoreDatePart setting to True.";
        public const string PROP_IGNORE_DATEPART_DESC = "Specify if you want to only use time part or use whole combination of date and time for timer.";
        public const string PROP_TIMER_DATETIME_VARIABLE_DESC = "Enter name of datetime variable from which date/time will be retrieved at runtime.";
        /// <summary>
        /// Per this text, in absolute mode this flag makes the date/time come from the variable
        /// named by the datetime-variable setting instead of the direct input.
        /// </summary>
        public const string PROP_TIMER_USEVARIABLE_DESC = "If timer mode is set to absolute. If you set this property to True then date/time value for timer will be read from variable rather than direct input.";
    }
}
