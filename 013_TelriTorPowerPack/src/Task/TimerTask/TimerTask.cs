/*
 * Pauses an SSIS package for a configured delay and then reports success. In relative mode the
 * delay is built from the day, hour, minute and second settings. In absolute mode it is the gap
 * between now and a target date/time, taken from the TimerDateTime property or from a package
 * variable, and optionally narrowed to today's date plus the target's time of day. Validate checks
 * only the variable settings, while Execute computes the span, logs it, blocks the executing
 * thread with Thread.Sleep, and calls Release in its finally block whether the wait succeeded or
 * failed.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.TimerTask
{

    [DtsTask(
        DisplayName = "ZS Timer Task",
        UITypeName = "TelriTor.PowerPack.Task.TimerTask.TimerTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskContact = "Timer Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
        IconResource = "TelriTor.PowerPack.Resources.Task.TimerTask.ico",
        TaskType = "DTS110")]
    [Guid("22508511-8E4B-4503-8A82-2CA714075421")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TimerTask : DtsBaseTask
    {
        private bool m_EnableLog = true;
        private TimerMode m_TimerMode;
        private int m_TimerSeconds;
        private int m_TimerMinutes;
        private int m_TimerHours;
        private int m_TimerDays;
        /// <summary>
        /// Holds DateTime.MinValue until set; when IgnoreDatePart is true only its hour, minute and
        /// second are used.
        /// </summary>
        private DateTime m_TimerDateTime;
        private bool m_IgnoreDatePart;
        private bool m_ReadDateTimeFromVariable;
        private string m_TimerDateTimeVariable;

        /// <summary>
        /// Applying SetDefaults here means a newly created task waits five relative seconds until
        /// its properties are changed.
        /// </summary>
        public TimerTask() : base("Integration Task", "Misc") { SetDefaults(); }

        [Category("Settings"), Description("Specifies weather timer delay is absolute or relative")]
        [TaskProperty]
        public TimerMode Mode
        {
            get { return m_TimerMode; }
            set { m_TimerMode = value; }
        }

        [Category("Settings"), Description("Enter total number of seconds you want of to wait")]
        [TaskProperty]
        public int TimerSeconds
        {
            get { return m_TimerSeconds; }
            set { m_TimerSeconds = value; }
        }


        [Category("Settings"), Description("Enter total number of minutes you want of to wait")]
        [TaskProperty]
        public int TimerMinutes
        {
            get { return m_TimerMinutes; }
            set { m_TimerMinutes = value; }
        }

        [Category("Settings"), Description("Enter total number of hours you want of to wait")]
        [TaskProperty]
        public int TimerHours
        {
            get { return m_TimerHours; }
            set { m_TimerHours = value; }
        }



        [Category("Settings"), Description("Enter total number of days you want of to wait")]
        [TaskProperty]
        public int TimerDays
        {
            get { return m_TimerDays; }
            set { m_TimerDays = value; }
        }

        [Category("Settings"), Description("Specify until what date/time you want to wait. If you want to just use time part and ignore date then change IgnoreDatePart setting to True.")]
        [TaskProperty]
        public DateTime TimerDateTime
        {
            get { return m_TimerDateTime; }
            set { m_TimerDateTime = value; }
        }

        [Category("Settings"), Description("If timer mode is set to absolute. If you set this property to True then date/time value for timer will be read from variable rather than direct input.")]
        [TaskProperty]
        public bool ReadDateTimeFromVariable
        {
            get { return m_ReadDateTimeFromVariable; }
            set { m_ReadDateTimeFromVariable = value; }
        }

        [Category("Settings"), Description("Enter name of datetime variable from which date/time will be retrieved at runtime.")]
        [TaskProperty]
        public string TimerDateTimeVariable
        {
            get { return m_TimerDateTimeVariable; }
            set { m_TimerDateTimeVariable = value; }
        }

        [Category("Settings"), Description("Specify if you want to only use time part or use whole combination of date and time for timer.")]
        [TaskProperty]
        public bool IgnoreDatePart
        {
            get { return m_IgnoreDatePart; }
            set { m_IgnoreDatePart = value; }
        }

        /// <summary>
        /// With these defaults, days, hours and minutes stay 0, so the relative span is exactly 5
        /// seconds, and any absolute target uses only its time of day.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            Mode = TimerMode.Relative;
            TimerSeconds = 5;
            IgnoreDatePart = true;
        }

        /// <summary>
        /// The base initialization runs first, then a log entry kind named exceptionEvenName is
        /// registered so that verbose entries under that name can be written at run time.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add(exceptionEvenName,
                   "Verbose state information",
                   DTSLogEntryFrequency.Regular);
        }

        /// <summary>
        /// The outcome of these checks replaces the base result, and any exception during the
        /// checks turns the result into Failure.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult isValid = base.Validate(connections, varDispenser, events, log);
            m_EnableLog = true;

            bool dtsValidationStatus = true;

            try
            {
                // Mode is not consulted here, so these errors are raised whenever
                // ReadDateTimeFromVariable is true, even for a relative timer.
                if (ReadDateTimeFromVariable)
                {
                    if (string.IsNullOrEmpty(TimerDateTimeVariable))
                    {
                        bool cancel = events.FireError(0, exceptionEvenName, "Variable for Datetime can not be null!", "", 0);
                        dtsValidationStatus = false;
                    }
                    else if (!varDispenser.Contains(TimerDateTimeVariable))
                    {
                        events.FireError(0, exceptionEvenName, string.Format("Variable {0} not found!", TimerDateTimeVariable), "", 0);
                        dtsValidationStatus = false;
                    }
                }

                isValid = (dtsValidationStatus ? DTSExecResult.Success : DTSExecResult.Failure);
            }
            catch (Exception)
            {
                isValid = DTSExecResult.Failure;
            }

            return isValid;
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            DTSExecResult taskResult = base.Execute(connections, varDispenser, events, log, transaction);
            CheckLicenseDts(true);
            m_EnableLog = true;

            try
            {
                PreExecute(connections, varDispenser, events, log);

                TimeSpan timerTimeSpan;
                if (Mode == TimerMode.Absolute)
                {
                    DateTime datepart;

                    if (ReadDateTimeFromVariable)
                    {
                        // The variable's value is cast straight to DateTime; a variable holding
                        // another type throws InvalidCastException, which the catch below reports
                        // as a task failure.
                        datepart = (DateTime)SsisHelper.ReadVariable(varDispenser, TimerDateTimeVariable);
                        timerTimeSpan = datepart.Subtract(DateTime.Now);
                    }
                    else
                    {
                        datepart = TimerDateTime;
                        timerTimeSpan = datepart.Subtract(DateTime.Now);
                    }

                    // Example: target 14:30:00 read from any date, now 10:00:00 gives today
                    // 14:30:00 minus now, a 4h30m wait; if now is 15:00:00 the span is negative
                    // and no wait happens.
                    if (IgnoreDatePart)
                    {
                        DateTime today = DateTime.Today;
                        TimeSpan ts = new TimeSpan(0, datepart.Hour, datepart.Minute, datepart.Second, 0);
                        today = today.Add(ts);
                        timerTimeSpan = today.Subtract(DateTime.Now);
                    }
                }
                else //Relative
                {
                    // TimeSpan normalizes the parts, so 0 days, 0 hours, 0 minutes and 90 seconds
                    // becomes 1 minute 30 seconds; parts whose total exceeds TimeSpan's range
                    // throw ArgumentOutOfRangeException.
                    timerTimeSpan = new TimeSpan(TimerDays, TimerHours, TimerMinutes, TimerSeconds, 0);
                }

                // A zero or negative span skips the sleep entirely and only logs a message, which
                // still ends in Success.
                if (timerTimeSpan.Ticks > 0)
                {
                    FireInformation(string.Format("Total Delay ({0} Days {1} Hours {2} Mins {3} Sec)", timerTimeSpan.Days, timerTimeSpan.Hours, timerTimeSpan.Minutes, timerTimeSpan.Seconds));
                    // This blocks the task's thread for the whole span; a span over Int32.MaxValue
                    // milliseconds (about 24.8 days) makes Thread.Sleep throw, which the catch
                    // reports as Failure.
                    Thread.Sleep(timerTimeSpan);
                }
                else
                {
                    FireInformation(string.Format("Provided time is same or previous than current time. There wont be any delay!"));
                }

                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                FireError(ex);

                return DTSExecResult.Failure;
            }
            finally
            {
                // Runs after both the success and the failure return.
                Release();
            }
        }
    }
}
