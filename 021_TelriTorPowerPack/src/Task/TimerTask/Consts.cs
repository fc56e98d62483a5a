/*
 * Settings vocabulary for a task that delays execution. TimerMode chooses between waiting for a
 * span of time (Relative) and waiting until a point in time (Absolute). The constants give the
 * task's names, resource identifiers and property help texts. By those texts, the day, hour,
 * minute and second amounts describe a span, while the date/time, ignore-date-part and variable
 * settings describe a point in time.
 */
using System.ComponentModel;

namespace TelriTor.PowerPack.Task.TimerTask
{
    /// <summary>
    /// Absolute is 0 and Relative is 1 by implicit numbering, so a field of this type left at its
    /// default is Absolute.
    /// </summary>
    public enum TimerMode { Absolute, Relative }
    public static class Consts
    {
        #region General Consts
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=TimerTask";
        public const string CLASSNAME = "TimerTask";
        public const string DISPLAY_NAME_BASE = "Timer Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Timer Task";
        public const string CONTACT_INFO = "Timer Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.TimerTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.TimerTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Timer task waits for specified amount of time before moving execution to next task. Use this task to introduce delay during execution.";
        #endregion

        #region Component Properties Descriptions
        public const string PROP_TIMERMODE_DESC = @"Specifies weather timer delay is absolute or relative";
        /// <summary>
        /// Each of these four texts asks for a total in its own unit.
        /// </summary>
        public const string PROP_TIMER_DAY_DESC = @"Enter total number of days you want of to wait";
        public const string PROP_TIMER_HOUR_DESC = @"Enter total number of hours you want of to wait";
        public const string PROP_TIMER_MINUTE_DESC = @"Enter total number of minutes you want of to wait";
        public const string PROP_TIMER_SECOND_DESC = @"Enter total number of seconds you want of to wait";
        /// <summary>
        /// With IgnoreDatePart true, only the time part of the value counts: for a value of some
        /// date at 23:00, only 23:00 is used.
        /// </summary>
        public const string PROP_TIMER_DATETIME_DESC = @"Specify until what date/time you want to wait. If you want to just use time part and ignore date then change IgnoreDatePart setting to True.";
        public const string PROP_IGNORE_DATEPART_DESC = @"Specify if you want to only use time part or use whole combination of date and time for timer.";
        public const string PROP_TIMER_DATETIME_VARIABLE_DESC = @"Enter name of datetime variable from which date/time will be retrieved at runtime.";
        /// <summary>
        /// Only meaningful in absolute mode. When true, the date/time comes from the variable named
        /// by the date/time variable property instead of the direct input.
        /// </summary>
        public const string PROP_TIMER_USEVARIABLE_DESC = @"If timer mode is set to absolute. If you set this property to True then date/time value for timer will be read from variable rather than direct input.";
        #endregion
    }
}
