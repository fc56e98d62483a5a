using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using TelriTor.PowerPack.Common;

// ReSharper disable once CheckNamespace
namespace TelriTor.PowerPack.Task.TimerTask
{
    /// <summary>
    /// Actual SSIS Task which shows up in BIDS under Toolbox
    /// Core logic for SSIS Task (not design-time UI but runtime) goes here
    /// 
    /// Object instance for this Task only deserialized during runtime from SSIS-XML (*.dtsx file)
    /// Object is only created during design-time using *.TaskEditorUI.cs. During development 
    /// environment you don't have access to this object instance. Only very basic info is avaiable 
    /// from Task Object (e.g. SetValue method)
    /// 
    /// Restrictions
    /// 1) Do not perform same code in construtor as it executes multiple times even in designtime
    /// 2) You CAN have design-time / runtime conditions in properties but avoid such things. Its better 
    ///     to optimize code so the moment constructor is called it is deserialized instantly
    /// 3) Do not use method level properties with attribute [TaskPropertyAttribute] in dtsx. Method level properties
    ///     will be called multiple times during develop/design/runtime and your data wont be synchronized anymore. 
    ///     * Exception is OK if method uses only those properties which are in dtsx.
    /// 4) Avoid mutually exclusive attributes for same properties (e.g. [Browsable()] together with [TaskPropertyAttribute]
    /// 5) Avoid string values for non-string properties if you defined string conversion handlers in uitaskeditor
    ///  (e.g. Using attribute -Browsable must be false cannot use string for iteget)
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)] //Hide exposed method/properties by default in SSIS Property Grid
    [Microsoft.SqlServer.Dts.Runtime.DtsTask(
        TaskContact = "Timer Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
        DisplayName = "ZS Timer Task", UITypeName = "TelriTor.PowerPack.Task.TimerTask.TimerTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS150", IconResource = "TelriTor.PowerPack.Resources.Task.TimerTask.ico")
    ]
    [Guid("22508511-8E4B-4503-8A82-2CA714075421")] //Change every time
    public class TimerTask : DtsBaseTask
    {
        bool m_firstTimeLicCheck = true; //Always perform License check 
        #region Attributes

        //Use your own enum type which will be used in UI (avoid using SSIS ExecResult Type)
        //Never name your property 'Result' or 'ExecValue' -> Probably causes conflicts
        private TimerMode m_mode; //Default value set in constructor
        private int m_timerSeconds;
        private int m_timerMinutes;
        private int m_timerHours;
        private int m_timerDays;
        private DateTime m_timerDateTime;
        private bool m_readDateTimeFromVariable;
        private string m_timerDateTimeVariable;
        private bool m_ignoreDatePart;


        #endregion End Attributes

        public TimerTask()
            : base(nameof(TimerTask), "ResourceId_TODO")
        {
            //Set Default values for your properties
            SetDefaults();
        }

        [TaskPropertyAttribute()]
        [Description("Specifies weather timer delay is absolute or relative")]
        [Category("Settings")]
        public TimerMode Mode
        {
            get { return m_mode; }
            set { m_mode = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Enter total number of seconds you want of to wait")]
        [Category("Settings")]
        public int TimerSeconds
        {
            get { return m_timerSeconds; }
            set { m_timerSeconds = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Enter total number of minutes you want of to wait")]
        [Category("Settings")]
        public int TimerMinutes
        {
            get { return m_timerMinutes; }
            set { m_timerMinutes = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Enter total number of hours you want of to wait")]
        [Category("Settings")]
        public int TimerHours
        {
            get { return m_timerHours; }
            set { m_timerHours = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Enter total number of days you want of to wait")]
        [Category("Settings")]
        public int TimerDays
        {
            get { return m_timerDays; }
            set { m_timerDays = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Specify until what date/time you want to wait. If you want to just use time part and ignore date then change IgnoreDatePart setting to True.")]
        [Category("Settings")]
        public DateTime TimerDateTime
        {
            get { return m_timerDateTime; }
            set { m_timerDateTime = value; }
        }

        [TaskPropertyAttribute()]
        [Description("If timer mode is set to absolute. If you set this property to True then date/time value for timer will be read from variable rather than direct input.")]
        [Category("Settings")]
        public bool ReadDateTimeFromVariable
        {
            get { return m_readDateTimeFromVariable; }
            set { m_readDateTimeFromVariable = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Enter name of datetime variable from which date/time will be retrieved at runtime.")]
        [Category("Settings")]
        public string TimerDateTimeVariable
        {
            get { return m_timerDateTimeVariable; }
            set { m_timerDateTimeVariable = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Specify if you want to only use time part or use whole combination of date and time for timer.")]
        [Category("Settings")]
        public bool IgnoreDatePart
        {
            get { return m_ignoreDatePart; }
            set { m_ignoreDatePart = value; }
        }
        
        protected override sealed void SetDefaults()
        {
            base.SetDefaults();
            //More logic after setting default values
            this.Mode = TimerMode.Relative;
            this.TimerSeconds = 5;
            this.IgnoreDatePart = true;
        }

        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add(nameof(TimerTask), "Timer Task Logs", DTSLogEntryFrequency.Occasional); //Make sure you add this for custom log
        }

        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser,
            IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);

            m_firstTimeLicCheck = true; //First Time License Check (Check only 1 time)
            var status = true;
            try
            {
                //Check property values. Avoid doing this check at property set method time. since
                //User might change properties on the fly. so set property value first then check 
                //in validate by comparing 2 properties e.g. DestinationConnection must not be blank
                if (ReadDateTimeFromVariable)
                {
                    // This error text is reported when the variable name is empty, although the
                    // name, not the type, is what is missing.
                    if (string.IsNullOrEmpty(TimerDateTimeVariable))
                    {
                        bool cancel = events.FireError(0, nameof(TimerTask), "Variable must match type: 'System.DateTime'", "", 0);
                        status = false;
                    }
                        
                    else if (!varDispenser.Contains(TimerDateTimeVariable))
                    {
                        events.FireError(0, nameof(TimerTask),
                            string.Format("Variable '{0}' not found in the collection.", TimerDateTimeVariable),
                            "", 0);
                        status = false;
                    }
                }

                result = status ? DTSExecResult.Success : DTSExecResult.Failure;

            }
            catch (Exception)
            {
                result = DTSExecResult.Failure;
            }
            return result;
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser,
            IDTSComponentEvents events, IDTSLogging log, object transaction)
        {

            // Both modes end up as one TimeSpan, and any value that is zero or negative is skipped
            // without waiting, so a time already passed is not an error.
            base.Execute(connections, varDispenser, events, log, transaction);

            // The license check sits outside the try block, so a failure here is not caught by the
            // handler below.
            CheckLicenseDts(true, null, LicenseType.Standard, false);
            
            m_firstTimeLicCheck = true; //First Time License Check (Check only 1 time)

            try
            {
                PreExecute(connections, varDispenser, events, log);

                Wait(varDispenser);

                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                FireError(ex);
                return DTSExecResult.Failure;
            }
            finally
            {
                Release();
            }
        }

        /// <summary>
        /// What Execute runs after the licence check and PreExecute: works out the wait and sleeps.
        /// </summary>
        void Wait(VariableDispenser varDispenser)
        {
                TimeSpan ts;

                if (Mode == TimerMode.Absolute)
                {
                    DateTime dt;

                    if (ReadDateTimeFromVariable)
                    {
                        // The variable value is cast straight to DateTime, so a variable of any
                        // other type throws InvalidCastException and the task returns Failure.
                        dt = (DateTime)SsisHelper.ReadVariable(varDispenser, TimerDateTimeVariable);
                        ts = dt.Subtract(DateTime.Now);
                    }
                    else
                    {
                        dt = TimerDateTime;
                        ts = dt.Subtract(DateTime.Now);
                    }

                    // IgnoreDatePart replaces the full date difference and keeps only today's date
                    // with the hour, minute and second of dt. Example: dt at 06:00 on any day and
                    // a current time of 07:00 gives -1 hour, so there is no wait and no rollover
                    // to tomorrow.
                    if (IgnoreDatePart)
                    {
                        DateTime temp = DateTime.Today;
                        // Milliseconds are dropped, so the target is rounded down to the whole
                        // second.
                        TimeSpan timeV = new TimeSpan(0, dt.Hour, dt.Minute, dt.Second, 0);
                        temp = temp.Add(timeV);
                        ts = temp.Subtract(DateTime.Now);
                    }
                }
                else
                {
                    // Relative mode adds all four fields together. Example: 1 day, 2 hours, 0
                    // minutes and 5 seconds gives 26:00:05, and a negative field shortens the
                    // total.
                    ts = new TimeSpan(TimerDays, TimerHours, TimerMinutes, TimerSeconds, 0);
                }

                if (ts.Ticks > 0)
                {
                    FireInformation(
                        $"Will wait for {ts.Days} days {ts.Hours} hours {ts.Minutes} mins {ts.Seconds} seconds");
                    // Thread.Sleep blocks the task thread for the whole interval, and it throws
                    // ArgumentOutOfRangeException when the span is over about 24.8 days
                    // (Int32.MaxValue milliseconds); that error then reaches the catch as Failure.
                    Thread.Sleep(ts);
                }
                else
                {
                    FireInformation("Not waiting since time is already passed...");
                }
        }

    }
}
