/*
 * Implements an SSIS control-flow task that pauses package execution for a configured time and
 * then reports success. In relative mode the wait is the days, hours, minutes and seconds
 * properties added together. In absolute mode it is the gap between now and a target date/time
 * taken from a property or from a package variable, optionally reduced to a time of day today.
 * Validate only checks that a chosen variable exists, while Execute computes the TimeSpan, blocks
 * the executing thread while it is positive, and turns any exception into FireError plus a Failure
 * result.
 */
using System;
using System.Linq;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;
using TelriTor.Common;
using TelriTor.Common.Ssis;

namespace TelriTor.PowerPack.Task.TimerTask
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsTaskAttribute(
        TaskContact = "Timer Task; Contoso Tools; SSIS PowerPack; http://www.contoso.example/support",
        DisplayName = "ZS Timer Task",
        UITypeName = "TelriTor.PowerPack.Task.TimerTask.TimerTaskUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
         TaskType = "DTS160",
        IconResource = "TelriTor.PowerPack.Resources.Task.TimerTask.ico"
        )]
    [System.Runtime.InteropServices.Guid("22508511-8E4B-4503-8A82-2CA714075421")]
    public class TimerTask : DtsBaseTask
    {

        public TimerTask() : base("Timer Task", "ZS Timer Task") {
            SetDefaults();
        }


        #region Properties
        // Task Editor Properties Set By User
        [Category("Settings"), Description("Specifies weather timer delay is absolute or relative"), TaskProperty]
        public TimerMode Mode { get; set; }
        /// <summary>
        /// In relative mode the four Timer* parts are combined by the TimeSpan constructor, so
        /// values beyond their unit carry over: 0 days, 1 hour, 90 minutes, 0 seconds waits 2 hours
        /// 30 minutes.
        /// </summary>
        [Category("Settings"), Description("Enter total number of seconds you want of to wait"), TaskProperty]
        public int TimerSeconds { get; set; }
        [Category("Settings"), Description("Enter total number of minutes you want of to wait"), TaskProperty]
        public int TimerMinutes { get; set; }
        [Category("Settings"), Description("Enter total number of hours you want of to wait"), TaskProperty]
        public int TimerHours { get; set; }
        [Category("Settings"), Description("Enter total number of days you want of to wait"), TaskProperty]
        public int TimerDays { get; set; }
        /// <summary>
        /// Read only in absolute mode and only while ReadDateTimeFromVariable is false; otherwise
        /// the variable's value replaces it.
        /// </summary>
        [Category("Settings"), Description("Specify until what date/time you want to wait. If you want to just use time part and ignore date then change IgnoreDatePart setting to True."), TaskProperty]
        public DateTime TimerDateTime { get; set; }
        [Category("Settings"), Description("If timer mode is set to absolute. If you set this property to True then date/time value for timer will be read from variable rather than direct input."), TaskProperty]
        public bool ReadDateTimeFromVariable { get; set; }
        [Category("Settings"), Description("Enter name of datetime variable from which date/time will be retrieved at runtime."), TaskProperty]
        public string TimerDateTimeVariable { get; set; }
        /// <summary>
        /// Applies only in absolute mode, to the target from either source; just its hour, minute
        /// and second are kept and placed on today's date.
        /// </summary>
        [Category("Settings"), Description("Specify if you want to only use time part or use whole combination of date and time for timer."), TaskProperty]
        public bool IgnoreDatePart { get; set; }



        #endregion


        /// <summary>
        /// A new task waits 5 seconds in relative mode, and in absolute mode it uses only the time
        /// of day; every other setting keeps its type default.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            Mode = TimerMode.Relative;
            TimerSeconds = 5;
            IgnoreDatePart=true;
        }
        #region Variables
        private bool ShowComplimentMessageIfNeeded = true;
        #endregion

        #region Public Methods
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            // Registers the custom log entry name with SSIS when the task is initialized.
            logEntryInfos.Add("Timer Task", "Completed Timer Task Successfully", DTSLogEntryFrequency.Occasional);
        }

        #endregion



        #region Public Methods
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult results = base.Validate(connections, varDispenser, events, log);
            ShowComplimentMessageIfNeeded = true;

            bool status = true;
            try
            {
                // Only the variable source is checked, and only when enabled; Mode is not
                // consulted, so this runs in relative mode too.
                if (ReadDateTimeFromVariable)
                {
                    if (string.IsNullOrEmpty(TimerDateTimeVariable))
                    {

                        events.FireError(0, "Timer Task", "No Variable is selected for reading Datetime", "", 0);
                        status = false;
                    }
                    else if (!varDispenser.Contains(TimerDateTimeVariable))
                    {
                        bool cancel = events.FireError(0, "Timer Task", "Variable [" + TimerDateTimeVariable + "] which you have selected does not exists. Check if variable is created and then try again", "", 0);
                        status = false;
                    }
                }


                // The outcome here comes from the variable checks alone and replaces the value
                // returned by base.Validate.
                results = status ? DTSExecResult.Success : DTSExecResult.Failure;
            }
            catch (Exception ex)
            {
                results = DTSExecResult.Failure;
            }
            return results;
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            base.Execute(connections, varDispenser, events, log, transaction);
            CheckLicenseDts(validTrailTypes: AnyLicense);

            ShowComplimentMessageIfNeeded = true;


            try
            {

                PreExecute(connections, varDispenser, events, log);

                TimeSpan ts;

                if (Mode == TimerMode.Absolute) {

                    DateTime dtWait;
                    if (ReadDateTimeFromVariable)
                    {
                        // The unboxing cast throws if the variable does not hold a DateTime; the
                        // catch below reports it and returns Failure.
                        dtWait = (DateTime)SsisHelper.ReadVariable(varDispenser, TimerDateTimeVariable);
                        ts = dtWait.Subtract(DateTime.Now);
                    }
                    else {
                      dtWait=  TimerDateTime;
                      ts = dtWait.Subtract(DateTime.Now);
                    }

                    // Example: at 14:00 a target of 16:15 on any date gives today 16:15, a wait of
                    // 2h15m; a target of 09:30 gives -4h30m, so no wait happens.
                    if (IgnoreDatePart) {
                        DateTime todaysDate = DateTime.Today;
                        // Milliseconds of the target are dropped, so the wait can end up to just
                        // under a second early.
                        TimeSpan currentTime = new TimeSpan(0, dtWait.Hour, dtWait.Minute, dtWait.Second);

                        todaysDate = todaysDate.Add(currentTime);
                        
                        ts = todaysDate.Subtract(DateTime.Now);
                    }
                  
                }
                else
                {
                  ts=  new TimeSpan(TimerDays, TimerHours, TimerMinutes, TimerSeconds,0);
                }

                // A zero or negative span, such as an absolute time already past or relative parts
                // that add up to zero or less, skips sleeping and still returns Success.
                if (ts.Ticks > 0)
                {
                    FireInformation(string.Format("Waiting for {0} Day(s),{1} Hour(s),{2} Minute(s) and {3} Second(s)..", ts.Days, ts.Hours, ts.Minutes, ts.Seconds));
                    // Thread.Sleep throws ArgumentOutOfRangeException for spans above
                    // Int32.MaxValue milliseconds (about 24.8 days); that lands in the catch and
                    // yields Failure.
                    System.Threading.Thread.Sleep(ts); //Wait
                }
                else {
                    FireInformation(string.Format("not waiting since timer seconds is <= 0 ..."));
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
                // Release runs after success, failure or exception alike.
                Release();
            }
        }



        #endregion

    }
}
