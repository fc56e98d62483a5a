/*
 * Base class for SSIS tasks. It keeps the connections, variable dispenser, component events and
 * logging object that the runtime passes to InitializeTask, Validate, Execute and PreExecute. On
 * top of those it offers helpers to read and write variables, look up connection managers,
 * validate settings, and fire error, warning and information messages. Debugger suspension uses
 * two manual-reset events: _continueEvent is reset while the task runs and set while it sits at a
 * wait point or has been released, and _suspendEvent is reset on a suspend request so
 * WaitWhileSuspended blocks until ResumeExecution sets it. Package XML persistence goes through
 * PersistHelper.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;
using System.Collections.Generic;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.IO;
using TelriTor.Common.Ssis;

namespace TelriTor.PowerPack.Common
{
	/// <summary>
	/// Subclasses inherit the captured runtime objects and the Fire*, variable, placeholder and
	/// validation helpers; most helpers need Validate, Execute or PreExecute to have run first so
	/// the events and dispenser are present.
	/// </summary>
	public class DtsBaseTask : Microsoft.SqlServer.Dts.Runtime.Task , IDisposable , IDTSComponentPersist , IDTSSuspend , IDTSBreakpointSite , ILogger
	{
        #region Fields
        /// <summary>
        /// Source name passed with every fired event and console line; starts as the constructor
        /// value and is replaced by System::TaskName whenever EvaluateCommon can read it.
        /// </summary>
        private string _task;
        /// <summary>
        /// Starts signaled. PreExecute resets it and it is set again while waiting for resume,
        /// during a breakpoint callback and on Release; SuspendExecution returns once it is set.
        /// </summary>
        private ManualResetEvent _continueEvent;
        /// <summary>
        /// Starts signaled; SuspendExecution resets it only when a suspend is requested, and
        /// WaitWhileSuspended blocks for as long as it stays reset.
        /// </summary>
        private ManualResetEvent _suspendEvent;
        private BreakpointManager _breakpointManager;
        /// <summary>
        /// Held as int rather than bool so Interlocked.Exchange can write it; any nonzero value
        /// reads as true.
        /// </summary>
        private int _debugMode;
        /// <summary>
        /// Same int encoding as _debugMode; written under lock(this) together with the event reset
        /// in SuspendExecution.
        /// </summary>
        private int _suspendRequired;
        private Connections _connections;
        private VariableDispenser _variableDispenser;
        /// <summary>
        /// When non-null, ReplacePlaceHolders resolves placeholders from this collection instead of
        /// the variable dispenser; this class never assigns it.
        /// </summary>
        protected Variables Variables;
        private IDTSComponentEvents _componentEvents;
        private IDTSLogging _log;
        /// <summary>
        /// Created only in PreExecute, and only when events are supplied; FireError(int) and
        /// FireErrorWithArgs send coded errors through it.
        /// </summary>
        private Microsoft.SqlServer.Dts.ManagedMsg.ErrorSupport _errorSupport;
        private string _className;
        /// <summary>
        /// Backs LogLevel and LoggingMode; FireInfo(msg, true) and the timestamp prefix both read
        /// it.
        /// </summary>
        private LogDetailLevel _logLevel;
        private bool _prefixTimestamp;
        #endregion

        #region Constructors
        /// <summary>
        /// Both events start signaled, so a suspend wait before PreExecute returns at once; a
        /// failure from the assembly resolver setup is swallowed so construction never fails on it.
        /// </summary>
        public DtsBaseTask(string task, string className)
        {
            _task = task;
            _className = className;
            _continueEvent = new ManualResetEvent(true);
            _suspendEvent = new ManualResetEvent(true);
            try
            {
                SsisHelper.InitAssemblyResolver(false);
            }
            catch (Exception)
            {
                //Just ignore error..
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Creates a DbConnection based on Connection Manager name
        /// </summary>
        /// <param name="connMgr">SSIS Connection manager (e.g. OLEDB)</param>
        /// <returns>Returns database connection</returns>
        protected IDbConnection GetDBConnectionFromSsisConnectionMgr(ConnectionManager connMgr)
        {
            // Overload for callers that have no use for the inner connection object.
            ISupportConnect stubConn;
            return GetDBConnectionFromSsisConnectionMgr(connMgr,out stubConn);
        }

        protected IDbConnection GetDBConnectionFromSsisConnectionMgr(ConnectionManager connMgr,out ISupportConnect innerConnection)
        {
            // Captured before the call so the connection error helper gets the time the attempt
            // began.
            DateTime start = DateTime.Now;
            try
            {
                return SsisHelper.GetDBConnectionFromSsisConnectionMgr((ConnectionManager)connMgr,out innerConnection );
            }
            catch (COMException cex)
            {

                // Hands the COM error, start time, connection name and string to SsisHelper with
                // FireError as the reporting callback; if that returns without throwing, the bare
                // throw rethrows the original COMException with its stack unchanged.
                SsisHelper.ThrowCOMConnectionError(cex, start, connMgr.Name, connMgr.ConnectionString, FireError);
                throw;
            }
        }

        /// <summary>
        /// Gets connection string based on Connection name/id
        /// </summary>
        /// <param name="connNameOrID">Name or ID of the connection</param>
        /// <returns>Returns connection string. If connection not found retuens null</returns>
        protected string GetConnectionString(string connNameOrID)
        {
            // A missing name or ID yields null rather than an exception, so callers must check the
            // result.
            if (Connections.Contains(connNameOrID))
                return Connections[connNameOrID].ConnectionString;
            else
                return null;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Has no storage of its own: both directions convert through SsisHelper to and from
        /// LogLevel.
        /// </summary>
        public LoggingMode LoggingMode
        {
            get
            {
                return SsisHelper.ToLoggingMode(LogLevel);
            }
            set
            {
                LogLevel = SsisHelper.ToLogDetailLevel(value);
            }
        }

        /// <summary>
        /// FireInfo with forDetailed set drops messages unless this is at least Detailed, and the
        /// timestamp prefix receives it as well.
        /// </summary>
        [TaskProperty]
        [Category("General")]
        [Description("LogLevel determines how much information is logged during Package Execution. Set Logging mode to Debugging for maximum log.")]
        public LogDetailLevel LogLevel
        {
            get { return _logLevel; }
            set { _logLevel = value; }
        }

        /// <summary>
        /// When true, FireError, FireWarning and FireInformation pass the message through
        /// LoggerBase.GetMsgWithTimestamp before sending it.
        /// </summary>
        [TaskProperty]
        [Category("General")]
        [Description("When you enable this property it will prefix timestamp before Log messages.")]
        public bool PrefixTimestamp
        {
            get { return _prefixTimestamp; }
            set { _prefixTimestamp = value; }
        }


        public Connections Connections
        {
            get
            {
                return _connections;
            }
        }
        public VariableDispenser VariableDispenser
        {
            get
            {
                return _variableDispenser;
            }
        }
        public IDTSComponentEvents Events
        {
            get
            {
                return _componentEvents;
            }
        }
        public IDTSLogging Log
        {
            get
            {
                return _log;
            }
        }
        public Microsoft.SqlServer.Dts.ManagedMsg.ErrorSupport ErrorSupport
        {
            get
            {
                return _errorSupport;
            }
        }
        public BreakpointManager BreakpointManager
        {
            get
            {
                return _breakpointManager;
            }
            set
            {
                _breakpointManager = value;
            }
        }

        /// <summary>
        /// The breakpoint host hands over its manager here; CheckForBreakpointHit consults it only
        /// while DebugMode is on.
        /// </summary>
        public void AcceptBreakpointManager(BreakpointManager manager)
        {
            this.BreakpointManager = manager;
        }

        /// <summary>
        /// Written atomically; CheckForBreakpointHit reads it to decide whether breakpoint targets
        /// are checked at all.
        /// </summary>
        public bool DebugMode
        {
            get
            {
                return (this._debugMode != 0);
            }
            set
            {
                Interlocked.Exchange(ref this._debugMode, value ? 1 : 0);
            }
        }

        /// <summary>
        /// Setting true only records the request; the pause itself starts in SuspendExecution.
        /// Setting false also calls ResumeExecution, releasing any thread blocked in
        /// WaitWhileSuspended. The lock keeps this write from interleaving with SuspendExecution's
        /// check-and-reset.
        /// </summary>
        public bool SuspendRequired
        {
            get
            {
                return (this._suspendRequired != 0);
            }
            set
            {
                lock (this)
                {
                    Interlocked.Exchange(ref this._suspendRequired, value ? 1 : 0);
                    if (value)
                    {
                        return;
                    }
                    this.ResumeExecution();
                }
            }
        }

        /// <summary>
        /// Signals _suspendEvent so WaitWhileSuspended's loop can exit.
        /// </summary>
        public void ResumeExecution()
        {
            SetEvent(this._suspendEvent, true);
        }

        /// <summary>
        /// Runs on the caller's thread. If a suspend is requested it resets _suspendEvent, then
        /// blocks until the task thread reaches a wait point (continue set) or the suspend is
        /// lifted (suspend set). If the task is not running, for example before PreExecute or after
        /// Release, _continueEvent is already set and it returns at once.
        /// </summary>
        public void SuspendExecution()
        {
            lock (this)
            {
                if (this._suspendRequired != 0)
                {
                    SetEvent(this._suspendEvent, false);
                }
            }
            // WaitAny returns as soon as either handle is signaled; either condition means the
            // caller no longer has to wait.
            WaitHandle[] objArray = new WaitHandle[] { this._continueEvent, this._suspendEvent };
            WaitHandle.WaitAny(objArray);
        }
        #endregion

        /// <summary>
        /// Reads a value from SSIS variable
        /// </summary>
        /// <param name="varName">Name of the variable</param>
        /// <returns>Value of variable</returns>
        protected object ReadVariable(string varName)
        {
            // Uses the dispenser captured by the most recent Validate, Execute, PreExecute or
            // InitializeTask call.
            return SsisHelper.ReadVariable(this.VariableDispenser, varName);
        }

        /// <summary>
        /// Gets type code of the current value of SSIS variable
        /// </summary>
        /// <param name="varName">Name of the variable</param>
        /// <returns>Type code of the value (Object when value is null)</returns>
        protected TypeCode GetVariableType(string varName)
        {
            // A null value reports TypeCode.Object; otherwise the runtime type decides, e.g. a
            // boxed Int32 gives TypeCode.Int32 and a string gives TypeCode.String.
            object value = SsisHelper.ReadVariable(this.VariableDispenser, varName);
            if (value == null)
                return TypeCode.Object;
            return Type.GetTypeCode(value.GetType());
        }

        /// <summary>
        /// Sets a value to SSIS variable
        /// </summary>
        /// <param name="varName">Name of the variable</param>
        /// <param name="varValue">Value you want to assign</param>
        protected void WriteVariable(string varName, object varValue)
        {
            SsisHelper.SetVariable(this.VariableDispenser, varName, varValue);
        }
        /// <summary>
        /// The info events passed here are not kept, because only Validate, Execute and PreExecute
        /// supply component events; the captured objects are set before the base implementation
        /// runs.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            _connections = connections;
            _variableDispenser = varDispenser;
            _log = log;
            // Call the base class's implementation
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
        }

        /// <summary>
        /// Captures this call's objects and refreshes the task name before base validation, so
        /// helpers and Fire* calls made during validation report through these events.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            EvaluateCommon(connections, varDispenser, events, log);
            return base.Validate(connections,varDispenser, events, log);
        }

        #region "Validation Helpers"

        /// <summary>
        /// An empty label becomes "Connection", and an empty message becomes "Please set property
        /// &lt;label&gt;"; with the defaults the message is "Please select a valid connection". It
        /// reports through Events, so component events must already be captured.
        /// </summary>
        protected bool ValidateConnection(string connIdOrName,string connLabel="connection",string connMsg= "Please select a valid connection")
        {
            string msg = connMsg;
            if (String.IsNullOrEmpty(connLabel))
                connLabel = "Connection";

            if (String.IsNullOrEmpty(msg))
                msg = "Please set property " + connLabel + "";

            // Empty ID fails with the plain message; an unknown ID below fails with the message
            // plus the unmatched ID and a hint about project parameters.
            if (String.IsNullOrEmpty(connIdOrName))
            {
                bool fire = Events.FireError(0, "", msg, "", 0);
                return false;
            }

            if (!Connections.Contains(connIdOrName))
            {
                Events.FireError(0, "", msg + ". Note that there is no connection for ID: " + connIdOrName + @". If problem is because no access to Connection Manager then you may consider using Project.params file to store Sensitive info and use Connection string expression like this "+"@[$Package::MyParam]", "", 0);
                return false;
            }

            return true;
        }

        /// <summary>
        /// An empty expression fires an error and returns false. A non-empty one is evaluated
        /// against the dispenser and the method returns true whenever that evaluation returns, so
        /// in practice an evaluation failure surfaces as an exception from SsisHelper.
        /// </summary>
        protected bool ValidateForSsisExpression(string expression, string propLabel,string msg="")
        {
            if (String.IsNullOrEmpty(expression))
            {
                msg = "Please set property " + propLabel + " with SSIS expression or hard value";
                Events.FireError(0, "", msg, "", 0);
                return false;
            }
            object obj = SsisHelper.EvaluateExpression(expression, this.VariableDispenser);
            return true;
        }

        /// <summary>
        /// The default message names the property, e.g. label "Url" gives "Please set property
        /// Url".
        /// </summary>
        protected bool ValidateForIsNullOrEmpty(string value, string propLabel,string msg = "")
        {
            if (String.IsNullOrEmpty(msg))
                msg = "Please set property " + propLabel + "";

            if (String.IsNullOrEmpty(value))
            {
                bool fire = Events.FireError(0, "", msg, "", 0);
                return false;
            }
            return true;
        }

        /// <summary>
        /// In DirectInput mode with placeholder support, a placeholder check failure returns
        /// Failure at once, before the emptiness check. Otherwise only the check for the chosen
        /// mode runs. For example, label "Source" in ConnectionString mode with an empty ID reports
        /// "Source Connection not set". Errors go through FireError, so they are silent when no
        /// events are captured.
        /// </summary>
        protected DTSExecResult ValidatePathSelection(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log,string label, ValueAccessMode accessMode, string directValue, string variableName, string connNameOrID, bool supportPlaceholder = true, bool allowEmptyValue = false)
        {
            bool hasError = false;
            if (supportPlaceholder)
            {
                if (accessMode == ValueAccessMode.DirectInput)
                {
                    if (!ValidatePlaceHolders(directValue))
                        return DTSExecResult.Failure;
                }
            }

            if (accessMode == ValueAccessMode.DirectInput)
            {
                if (String.IsNullOrEmpty(directValue) && !allowEmptyValue)
                {
                    FireError("Please set property " + label + " not set");
                    hasError = true;
                }
            }
            if (accessMode == ValueAccessMode.ConnectionString)
            {
                if (ValidateConnection(connections, varDispenser, events, log, connNameOrID, label + " Connection") == DTSExecResult.Failure)
                    hasError = true;
            }
            if (accessMode == ValueAccessMode.Variable)
            {
                if (ValidateVariable(connections, varDispenser, events, log, variableName, label + " Variable") == DTSExecResult.Failure)
                    hasError = true;
            }
            return hasError ? DTSExecResult.Failure : DTSExecResult.Success;
        }

        /// <summary>
        /// Checks the name for emptiness first and looks it up in the passed dispenser only when it
        /// is present, so an empty name reports a single error.
        /// </summary>
        private DTSExecResult ValidateVariable(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, string variableName, string label)
        {
            bool hasError = false;
            if (String.IsNullOrEmpty(variableName))
            {
                FireError(label + " not set");
                hasError = true;
            }

            if (!hasError)
            {
                if (!varDispenser.Contains(variableName))
                {
                    FireError(label + " variable not found: " + variableName + "(Please add variable into ReadWriteVariables or ReadOnleVariables property)");
                    hasError = true;
                }
            }
            return hasError ? DTSExecResult.Failure : DTSExecResult.Success;
        }

        /// <summary>
        /// Looks the connection up in the passed collection rather than the captured one; an empty
        /// ID is reported once and skips the lookup.
        /// </summary>
        protected DTSExecResult ValidateConnection(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, string connNameOrID , string connLabel)
        {
            bool hasError = false;
            if (String.IsNullOrEmpty(connNameOrID))
            {
                FireError(connLabel + " not set");
                hasError = true;
            }

            if (!hasError)
            {
                if (!connections.Contains(connNameOrID))
                {
                    FireError(connLabel + @" not found. If problem is because no access to Connection Manager then you may consider using Project.params file to store Sensitive info and use Connection string expression like this @[$Package::MyParam]");
                    hasError = true;
                }
            }
            return hasError ? DTSExecResult.Failure : DTSExecResult.Success;
        }
        /// <summary>
        /// Uses the captured dispenser and Events; an empty label becomes "Pass through variable",
        /// giving "Please set property Pass through variable or delete Pass through variable".
        /// </summary>
        protected bool ValidateVariable(string varName, string varLabel = "")
        {
            if (String.IsNullOrEmpty(varLabel))
                varLabel = "Pass through variable";

            string msg = "Please set property " + varLabel + " or delete " + varLabel;

            if (String.IsNullOrEmpty(varName))
            {
                bool fire = Events.FireError(0, "", msg, "", 0);
                return false;
            }

            if (!VariableDispenser.Contains(varName))
            {
                bool fire = Events.FireError(0, "", msg + ". Note that there is no variable found with name " + varName + @". Please add variable to ReadWriteVariables or ReadOnlyVariables property.", "", 0);
                return false;
            }
            return true;

        }
        #endregion

        #region Base methods


        /// <summary>
        /// Refreshes the captured objects and task name from this call before the base execution
        /// runs.
        /// </summary>
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            EvaluateCommon(connections, varDispenser, events, log);
            return base.Execute(connections, varDispenser, events, log, transaction);
        }

        /// <summary>
        /// Overwrites every captured reference with the current call's arguments. The task name
        /// comes from System::TaskName; any failure, such as a missing variable or a non-string
        /// value, is swallowed and the previous name kept.
        /// </summary>
        private void EvaluateCommon(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            _connections = connections;
            _variableDispenser = varDispenser;
            _log = log;
            _componentEvents = events;

            try
            {
                if (_variableDispenser != null)
                {
                    this._task = (string)SsisHelper.ReadVariable(_variableDispenser, "System::TaskName");
                }
            }
            catch { }
        }

        /// <summary>
        /// Captures the runtime objects and builds ErrorSupport with the current task name. It then
        /// resets _continueEvent to mark the task as running and pauses at once if a suspend was
        /// already requested.
        /// </summary>
        public void PreExecute(Connections connections, VariableDispenser variableDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            this._connections = connections;
            this._variableDispenser = variableDispenser;
            _componentEvents = events;
            this._log = log;

            if (events != null)
            {
                _errorSupport = new Microsoft.SqlServer.Dts.ManagedMsg.ErrorSupport(
                    DtsConvert.GetExtendedInterface(events), _task, string.Empty, 0
                    );
            }
            SetEvent(this._continueEvent, false);

            this.WaitWhileSuspended();
        }

        /// <summary>
        /// Once references are cleared, Fire* calls and WriteLog return silently. Setting
        /// _continueEvent lets any pending SuspendExecution return.
        /// </summary>
        public void Release()
        {
            _log = null;
            _componentEvents = null;
            _variableDispenser = null;
            _connections = null;

            SetEvent(this._continueEvent, true);
        }

        /// <summary>
        /// Converts a false result from Set or Reset into an exception rather than continuing with
        /// an event in an unknown state.
        /// </summary>
        private static void SetEvent(ManualResetEvent evt, bool setState)
        {
            if (!(setState ? evt.Set() : evt.Reset()))
            {
                throw new Exception("Error when setting event.");
            }
        }


        /// <summary>
        /// While DebugMode is on and the target for this flag is enabled, _continueEvent is set for
        /// the length of the breakpoint callback so a debugger-side SuspendExecution can return,
        /// then reset. It always ends in WaitWhileSuspended, so a pending suspend pauses here even
        /// with no breakpoint.
        /// </summary>
        private void CheckForBreakpointHit(int flag)
        {
            if (this._debugMode != 0)
            {
                if (this._breakpointManager.IsBreakpointTargetEnabled(flag))
                {
                    SetEvent(this._continueEvent, true);
                    _componentEvents.FireBreakpointHit(this._breakpointManager.GetBreakpointTarget(flag));
                    SetEvent(this._continueEvent, false);
                }
            }
            this.WaitWhileSuspended();

        }

        /// <summary>
        /// WaitOne(0) polls without blocking. The loop checks again after each wake, so a suspend
        /// re-requested right after a resume pauses again. While blocked, _continueEvent is set so
        /// suspenders see the task as parked.
        /// </summary>
        private void WaitWhileSuspended()
        {
            while (!this._suspendEvent.WaitOne(0, false))
            {
                SetEvent(this._continueEvent, true);
                bool resumed = this._suspendEvent.WaitOne();
                SetEvent(this._continueEvent, false);
            }
        }


        /// <summary>
        /// Same effect as Release: captured references cleared and _continueEvent signaled.
        /// </summary>
        public void Dispose()
        {
            this.Release();
        }

        /// <summary>
        /// Writes under the log entry name "logmsg" with the same timestamp for start and end, code
        /// 0 and no data bytes; it does nothing when no log object is captured.
        /// </summary>
        public void WriteLog(string message)
        {
            if (Log == null)
                return;

            byte[] dataCode = null;
            Log.Log("logmsg", null, null, null, null, null, message, DateTime.Now, DateTime.Now, 0, ref dataCode);
        }

        /// <summary>
        /// The exception is flattened to text by CommonUtil.GetError and then sent through the
        /// string overload, so prefixing and console output apply too.
        /// </summary>
        protected void FireError(Exception ex)
        {
            FireError(CommonUtil.GetError(ex, true, false, false));
        }


        /// <summary>
        /// The check relies on the numeric order of LogDetailLevel: detailed messages pass only at
        /// Detailed or any later level, while forDetailed false always passes.
        /// </summary>
        public void FireInfo(string msg, bool forDetailed)
        {
            if (forDetailed)
            {
                if (LogLevel < LogDetailLevel.Detailed)
                {
                    return;
                }
            }

            FireInformation(msg);
        }

        public void FireInfo(string msg)
        {
            FireInformation(msg);
        }

        /// <summary>
        /// With no captured events the message is dropped entirely, console included. The timestamp
        /// prefix is applied before both the event and the red console line "ERROR [task] -
        /// message".
        /// </summary>
        public void FireError(string message)
        {
            if (_componentEvents == null) return;

            if (PrefixTimestamp)
            {
                message = LoggerBase.GetMsgWithTimestamp(message, LogLevel);
            }

            _componentEvents.FireError(0, _task, message, string.Empty, 0);

            //Normal Console for Development override
            CommonUtil.WriteToConsole(string.Format("ERROR [{0}] - {1}", _task, message), ConsoleColor.Red);
        }

        /// <summary>
        /// Only _componentEvents is checked, while the message goes through _errorSupport, which
        /// PreExecute creates; the cancel flag it returns is ignored.
        /// </summary>
        public void FireError( int hResult )
        {
            if ( _componentEvents == null ) return;

            bool isCancel;
            this._errorSupport.FireError( hResult, out isCancel );

            return;
        }

        /// <summary>
        /// Same path as FireError(int), with the arguments passed to ErrorSupport for the coded
        /// message.
        /// </summary>
        protected void FireErrorWithArgs(int hResult, object[] args)
        {
            if (_componentEvents == null) return;

            bool isCancel;
            this._errorSupport.FireErrorWithArgs(hResult, out isCancel,args);

            return;
        }

        /// <summary>
        /// fireAgain is passed by reference as the API requires, but its returned value is not
        /// used; the console line uses the default colour.
        /// </summary>
        protected void FireInformation(string message)
        {
            if (_componentEvents == null) return;

            bool fireAgain = false;

            if (PrefixTimestamp)
            {
                message = LoggerBase.GetMsgWithTimestamp(message, LogLevel);
            }

            _componentEvents.FireInformation(0, _task, message, string.Empty, 0, ref fireAgain);
            CommonUtil.WriteToConsole(string.Format("INFO  [{0}] - {1}", _task, message));
        }

        /// <summary>
        /// Also the warning callback that ReplacePlaceHolders passes to SsisHelper; console output
        /// is dark yellow.
        /// </summary>
        public void FireWarning(string message)
        {
            if (_componentEvents == null) return;

            if (PrefixTimestamp)
            {
                message = LoggerBase.GetMsgWithTimestamp(message, LogLevel);
            }

            _componentEvents.FireWarning(0, _task, message, string.Empty, 0);
            CommonUtil.WriteToConsole(string.Format("WARN  [{0}] - {1}", _task, message), ConsoleColor.DarkYellow);
        }

        /// <summary>
        /// Property loading is entirely delegated to PersistHelper with this task as the target.
        /// </summary>
        public void LoadFromXML(XmlElement node, IDTSInfoEvents infoEvents)
        {
            PersistHelper.LoadFromXML(this, node, infoEvents);
        }

        public void SaveToXML(XmlDocument doc, IDTSInfoEvents infoEvents)
        {
            // The info events are not forwarded; PersistHelper receives only the task and the
            // document.
            PersistHelper.SaveToXML(this, doc);
        }



        protected List<LicenseType> GetLicenseTypes(LicenseType lc1 = LicenseType.None, LicenseType lc2 = LicenseType.None, LicenseType lc3 = LicenseType.None, List<LicenseType> licTypes = null)
        {
            // Thin pass-through; any number of the three optional types left as None, and the
            // optional list, are interpreted by CommonUtil.
            return CommonUtil.GetLicenseTypes(lc1, lc2, lc3, licTypes);
        }


        protected internal void CheckLicenseDts(bool freeTaskOrComp = false, List<LicenseType> supportedLic = null, LicenseType singleLicTypeToChk = LicenseType.None, bool forceValidate = false)
        {
            // ReadVariable is passed as a callback, so the cluster ID lookup uses the currently
            // captured dispenser; it must run before the license check below.
            SsisHelper.SetClusterId(ReadVariable);

            CommonUtil.CheckLicense(this, supportedLic, singleLicTypeToChk, freeTaskOrComp, true, forceValidate);
        }
        /// <summary>
        /// Hook for subclasses to set property defaults; the base version does nothing.
        /// </summary>
        protected virtual void SetDefaults()
        {
            return;
        }

        /// <summary>
        /// Same as ReplacePlaceHolders but always without recordset replacement or table style.
        /// </summary>
        protected string ReplacePlaceHoldersSimple(string bodyText)
        {
            return ReplacePlaceHolders(bodyText, false);
        }

        protected string ReplacePlaceHolders(string bodyText, bool replaceRecordSet = false, TableStyle style = null)
        {
            // Prefers the Variables collection when a subclass has set it, otherwise resolves
            // through the dispenser; problems are reported as warnings through FireWarning.
            if (this.Variables != null)
            {
                return SsisHelper.ReplacePlaceHolders(bodyText, this.Variables, FireWarning, replaceRecordSet, style, null, true);
            }
            else
                return SsisHelper.ReplacePlaceHolders(bodyText, this.VariableDispenser, FireWarning, replaceRecordSet, style, null, true, null);
        }

        /// <summary>
        /// True only when SsisHelper returns an empty list of problems; each problem is reported
        /// through FireError.
        /// </summary>
        protected bool ValidatePlaceHolders(string txt, string propName = "" , bool failOnError=false)
        {
            //bool failOnError -> Do you want to return fatal error instead of just informational message.
            return SsisHelper.ValidatePlaceHolders(txt, this.VariableDispenser, failOnError: failOnError, propName: propName, errCallback: FireError).Count == 0;
        }

        protected ConnectionManager GetConnectionManager(string connNameOrId)
        {
            // Unlike GetConnectionString there is no Contains check, so a missing name is handled
            // however the Connections indexer handles it.
            return this.Connections[connNameOrId];
        }
        #endregion
	}
}
