using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Microsoft.SqlServer.Dts.ManagedMsg;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using System.Threading;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System.Xml;
using System.Runtime.InteropServices;

namespace TelriTor.PowerPack.Common
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    /// <summary>
    /// This is the base class for custom SSIS tasks. <br/>
    /// Note: Inherit this class not Task Directly
    /// </summary>
    public class DtsBaseTask : Microsoft.SqlServer.Dts.Runtime.Task, IDisposable, IDTSComponentPersist, IDTSSuspend, IDTSBreakpointSite, ILogger
    {
        private string _taskName;

        private ManualResetEvent _executeEventObject;
        private ManualResetEvent _resumeEventObject;
        private BreakpointManager _breakpointManager;
        private int _debugMode;
        private int _suspendRequired;
        private Connections _connections;
        private VariableDispenser _variableDispenser;
        /// <summary>
        /// Represents SSIS Package Variables
        /// </summary>
        protected Variables Variables;

        private IDTSComponentEvents _componentEvents;
        private IDTSLogging _log;
        private ErrorSupport _errorSupport;
        private string _className;

        private LogDetailLevel _logLevel;
        private bool _prefixTimestamp;

        /// <summary>
        /// Initializes a new instance of the <see cref="DtsBaseTask" /> class.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="className">Name of the class.</param>
        public DtsBaseTask(string task, string className)
        {
            _taskName = task;
            _className = className;

            // Both events start signalled, so a debugger wait does not block before PreExecute
            // resets the execute event.
            this._executeEventObject = new ManualResetEvent(true);
            this._resumeEventObject = new ManualResetEvent(true);
            try
            {
                // Failures here are swallowed so the task can still be constructed when the
                // resolver cannot be set up.
                SsisHelper.InitAssemblyResolver(false);
            }
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// Gets database connection based on selected connection manager
        /// </summary>
        /// <param name="connMgr">The connection manager</param>
        /// <returns></returns>
        protected IDbConnection GetDBConnectionFromSsisConnectionMgr(ConnectionManager connMgr)
        {
            ISupportConnect conn;
            return GetDBConnectionFromSsisConnectionMgr(connMgr, out conn);
        }

        /// <summary>
        /// Gets database connection based on selected connection manager
        /// </summary>
        /// <param name="connMgr">The connection manager</param>
        /// <param name="innerConnection">The inner connection object</param>
        /// <returns></returns>
        protected IDbConnection GetDBConnectionFromSsisConnectionMgr(ConnectionManager connMgr,
            out ISupportConnect innerConnection)
        {
            DateTime opStartTime = DateTime.Now;
            try
            {
                return SsisHelper.GetDBConnectionFromSsisConnectionMgr(connMgr, out innerConnection);

            }
            catch (COMException cex)
            {
                // Reports the COM failure through FireError with the start time and connection
                // details, then rethrows the original exception.
                SsisHelper.ThrowCOMConnectionError(cex, opStartTime, connMgr.Name, connMgr.ConnectionString, this.FireError);
                throw;
            }

        }


        /// <summary>
        /// Resolve the connection string by name or id
        /// </summary>
        /// <param name="connNameOrID">The conn name OR ID.</param>
        /// <returns></returns>
        protected String GetConnectionString(String connNameOrID)
        {
            //If no value passed means user might have selected LOCAL or No Connection , so return null in that case
            if (Connections.Contains(connNameOrID))
            {
                // Contains and the indexer both accept a connection name or an ID; empty or
                // unknown values return null.
                return Connections[connNameOrID].ConnectionString;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Name of the connection manager with this ID (or name); the value itself while the task
        /// has no connections yet (when its settings load) or none matches.
        /// </summary>
        protected string GetConnectionName(Connections connections, string connNameOrID)
        {
            if (connections == null || string.IsNullOrEmpty(connNameOrID) || !connections.Contains(connNameOrID))
                return connNameOrID;
            return connections[connNameOrID].Name;
        }

        /// <summary>
        /// ID of the connection manager with this name (or ID); the value itself while the task
        /// has no connections yet or none matches.
        /// </summary>
        protected string GetConnectionID(Connections connections, string connNameOrID)
        {
            if (connections == null || string.IsNullOrEmpty(connNameOrID) || !connections.Contains(connNameOrID))
                return connNameOrID;
            return connections[connNameOrID].ID;
        }

        /// <summary>
        /// Logging mode mapped to and from LogLevel
        /// </summary>
        public LoggingMode LoggingMode
        {
            // Has no storage of its own and is converted to and from LogLevel each time.
            get { return SsisHelper.ToLoggingMode(LogLevel); }
            set { LogLevel = SsisHelper.ToLogDetailLevel(value); }
        }


        /// <summary>
        /// Source LogLevel
        /// </summary>
        /// <value></value>
        [Category("General")]
        [TaskProperty()]
        [Description("LogLevel determines how much information is logged during Package Execution. Set Logging mode to Debugging for maximum log.")]
        public LogDetailLevel LogLevel
        {
            get
            {
                return _logLevel;
            }
            set
            {
                _logLevel = value;
            }
        }


        [TaskProperty()]
        [Category("General")]
        [Description("When you enable this property it will prefix timestamp before Log messages.")]
        public bool PrefixTimestamp { get { return _prefixTimestamp; } set { _prefixTimestamp = value; } }

        /// <summary>
        /// Represents list of connection managers associated with this task (Only accessible in OnPreValidate and OnPreExecute)
        /// </summary>
        /// <value></value>
        public new Connections Connections
        {
            get { return this._connections; }
        }

        /// <summary>
        /// This accessor is used to allow the derived task to write in the variable dispenser.
        /// The variable dispenser is only valid during the pre execute phase of the task
        /// </summary>
        /// <value></value>
        public new VariableDispenser VariableDispenser
        {
            get { return this._variableDispenser; }
        }

        /// <summary>
        /// Primary accessor for firing events from within the task
        /// </summary>
        /// <value></value>
        public new IDTSComponentEvents Events
        {
            get { return this._componentEvents; }
        }

        /// <summary>
        /// Primary accessor for logging from within the component
        /// </summary>
        /// <value></value>
        public new IDTSLogging Log
        {
            get { return this._log; }
        }

        /// <summary>
        /// Primary accessor for error reporting with additions from managed COM dlls
        /// </summary>
        /// <value></value>
        public new ErrorSupport ErrorSupport
        {
            get { return this._errorSupport; }
        }

        /// <summary>
        /// Primary accessor for the breakpoint manager.
        /// </summary>
        /// <value></value>
        public new BreakpointManager BreakpointManager
        {
            get { return this._breakpointManager; }

            set { this._breakpointManager = value; }
        }

        /// <summary>
        /// AcceptBreakpointManager
        /// </summary>
        /// <param name="manager"></param>
        public void AcceptBreakpointManager(BreakpointManager manager)
        {
            this.BreakpointManager = manager;
        }

        /// <summary>
        /// DebugMode
        /// </summary>
        /// <value></value>
        public new bool DebugMode
        {
            // Read without a lock; writes use Interlocked so flag changes from the debugger thread
            // are atomic.
            get { return this._debugMode != 0; }
            set { Interlocked.Exchange(ref this._debugMode, value ? 1 : 0); }
        }

        /// <summary>
        /// SuspendRequired
        /// </summary>
        public new bool SuspendRequired
        {
            get { return this._suspendRequired != 0; }
            set
            {
                // Locks this instance so setting the flag and resuming cannot interleave with
                // SuspendExecution's check and reset.
                lock (this)
                {
                    Interlocked.Exchange(ref this._suspendRequired, value ? 1 : 0);

                    // Only clearing the flag resumes execution; setting it leaves the resume event
                    // alone until SuspendExecution runs.
                    if (value) return;
                    ResumeExecution();
                }
            }
        }

        /// <summary>
        /// ResumeExecution
        /// </summary>
        public void ResumeExecution()
        {
            // Signalling the resume event releases any thread blocked in BreakForDebug.
            SetEvent(this._resumeEventObject, true);
        }

        /// <summary>
        /// SuspendExecution
        /// </summary>
        public void SuspendExecution()
        {
            lock (this)
            {
                // Resets the resume event only while suspension is still requested, so a clear
                // that raced ahead is not undone.
                if (this._suspendRequired != 0)
                {

                    SetEvent(this._resumeEventObject, false);
                }
            }
            // Returns as soon as either event is signalled; the execute event is set whenever the
            // task is not running task code.
            WaitHandle.WaitAny(new WaitHandle[] { this._executeEventObject, this._resumeEventObject });
        }

        /// <summary>
        /// ReadVariable
        /// </summary>
        /// <param name="varName"></param>
        /// <returns></returns>
        protected object ReadVariable(string varName)
        {
            // Valid only after Validate, Execute or PreExecute has stored a dispenser; before that
            // it passes null.
            return SsisHelper.ReadVariable(VariableDispenser, varName);
        }

        /// <summary>
        /// GetVariableType
        /// </summary>
        /// <param name="varName"></param>
        /// <returns></returns>
        protected TypeCode GetVariableType(string varName)
        {
            var val = SsisHelper.ReadVariable(VariableDispenser, varName);
            // A null value reports as TypeCode.Object, not Empty or DBNull.
            if (val == null) return TypeCode.Object;

            return Type.GetTypeCode(val.GetType());
        }

        /// <summary>
        /// WriteVariable
        /// </summary>
        /// <param name="varName"></param>
        /// <param name="varValue"></param>
        protected void WriteVariable(string varName, object varValue)
        {
            SsisHelper.SetVariable(VariableDispenser, varName, varValue);
        }

        /// <summary>
        /// InitializeTask
        /// </summary>
        /// <param name="connections"></param>
        /// <param name="varDispenser"></param>
        /// <param name="events"></param>
        /// <param name="log"></param>
        /// <param name="eventInfos"></param>
        /// <param name="logEntryInfos"></param>
        /// <param name="refTracker"></param>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events,
            IDTSLogging log,
            EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            // Events and ErrorSupport are not set here, so Fire* calls do nothing until Validate,
            // Execute or PreExecute sets the events.
            this._connections = connections;
            this._variableDispenser = varDispenser;
            this._log = log;
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
        }

        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="connections"></param>
        /// <param name="varDispenser"></param>
        /// <param name="events"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            // Stores this call's connections, dispenser, events and log before base validation, so
            // helpers called from it can use them.
            this.SetupLog(connections, varDispenser, events, log);

            return base.Validate(connections, varDispenser, events, log);
        }


        /// <summary>
        /// Validates the connection.
        /// </summary>
        /// <param name="connIdOrName">Name of the conn identifier or.</param>
        /// <param name="connLabel">The conn label.</param>
        /// <param name="connMsg">The conn MSG.</param>
        /// <returns></returns>
        protected bool ValidateConnection(string connIdOrName, string connLabel = "connection", string connMsg = "Please select a valid connection")
        {
            if (string.IsNullOrEmpty(connLabel))
                connLabel = "connection";

            if (string.IsNullOrEmpty(connMsg))
                connMsg = "Please select a valid " + connLabel;

            if (string.IsNullOrEmpty(connIdOrName))
            {
                // The FireError return value is ignored; validation fails either way.
                bool retry = Events.FireError(0, string.Empty, connMsg, string.Empty, 0);
                return false;
            }

            if (!Connections.Contains(connIdOrName))
            {
                Events.FireError(0, string.Empty, connMsg + " - This is not valid connection ID=" + connIdOrName, string.Empty, 0);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates for SSIS Expression.
        /// </summary>
        /// <param name="expression">SSIS Expression like "#{Variable1}+#{Variable2} </param>
        /// <param name="propLabel">The property label.</param>
        /// <param name="msg">The custom error message.</param>
        /// <returns></returns>
        protected bool ValidateForSsisExpression(string expression, string propLabel, string msg = "")
        {
            if (string.IsNullOrEmpty(expression))
            {
                if (string.IsNullOrEmpty(msg))
                    msg = "Please enter valid " + propLabel + " Value";
                bool retry = Events.FireError(0, string.Empty, msg, string.Empty, 0);
                return false;
            }

            // The result is discarded; the call serves only to let an invalid expression throw
            // from the evaluator.
            SsisHelper.EvaluateExpression(expression, VariableDispenser);

            return true;
        }


        /// <summary>
        /// Validates for is null or empty.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="propLabel">The property label.</param>
        /// <param name="msg">The custom error message.</param>
        /// <returns></returns>
        protected bool ValidateForIsNullOrEmpty(string value, string propLabel, string msg = "")
        {
            // The default message is built before the check, so an empty label gives "Please enter
            // valid  Value".
            if (string.IsNullOrEmpty(msg))
                msg = "Please enter valid " + propLabel + " Value";

            if (string.IsNullOrEmpty(value))
            {
                bool retry = Events.FireError(0, string.Empty, msg, string.Empty, 0);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validate path selection
        /// </summary>
        /// <param name="connections">The connections.</param>
        /// <param name="varDispenser">The var dispenser.</param>
        /// <param name="events">The events.</param>
        /// <param name="log">The log.</param>
        /// <param name="label">The label.</param>
        /// <param name="accessMode">The access mode.</param>
        /// <param name="directValue">The direct value.</param>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="connNameOrID">The conn name or identifier.</param>
        /// <param name="supportPlaceholder">if set to <c>true</c> support SSIS Placeholder like #Varname#</param>
        /// <param name="allowEmptyValue">if set to <c>true</c> [allow empty value].</param>
        /// <returns></returns>
        protected DTSExecResult ValidatePathSelection(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events,
            IDTSLogging log, string label, ValueAccessMode accessMode, string directValue, string variableName, string connNameOrID, bool supportPlaceholder = true,
            bool allowEmptyValue = false)
        {
            bool hasErrors = false;

            // Placeholders are checked only for direct values, and a bad placeholder ends
            // validation at once without the other checks.
            if (supportPlaceholder && accessMode == ValueAccessMode.DirectValue)
            {
                //Check for SSIS Expressions (i.e #Path1 + "Test123")
                if (!ValidatePlaceHolders(directValue))
                    return DTSExecResult.Failure;


            }

            // Each access mode fires its own errors, and any of them sets hasErrors so every
            // problem is reported before Failure is returned.
            if (accessMode == ValueAccessMode.DirectValue && string.IsNullOrEmpty(directValue) && !allowEmptyValue)
            {
                FireError("Please enter valid " + label + " Value");
                hasErrors = true;
            }

            if (accessMode == ValueAccessMode.Connection)
            {
                if (ValidateConnection(connections, varDispenser, events, log, connNameOrID, label + " Connection") == DTSExecResult.Failure)
                    hasErrors = true;

            }

            if (accessMode == ValueAccessMode.Variable)
            {
                if (ValidateVariable(connections, varDispenser, events, log, variableName, label + " Variable") == DTSExecResult.Failure)
                    hasErrors = true;
            }

            if (hasErrors) return DTSExecResult.Failure;

            return DTSExecResult.Success;

        }

        /// <summary>
        /// Checks the passed dispenser, not the stored one, so it works before any field has been
        /// set.
        /// </summary>
        private DTSExecResult ValidateVariable(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events,
            IDTSLogging log, string varName, string varLabel)
        {
            bool hasErrors = false;
            // An empty name skips the Contains lookup, so only the "is required" error is fired.
            if (string.IsNullOrEmpty(varName))
            {
                FireError(varLabel + " is required");
                hasErrors = true;
            }

            if (!hasErrors)
            {
                if (!varDispenser.Contains(varName))
                {
                    FireError(varLabel + " value has invalid variable " + varName + " specified");
                    hasErrors = true;
                }
            }

            if (hasErrors) return DTSExecResult.Failure;

            return DTSExecResult.Success;

        }

        /// <summary>
        /// Validate the selected connection ID/Name
        /// </summary>
        /// <param name="connections"></param>
        /// <param name="varDispenser"></param>
        /// <param name="events"></param>
        /// <param name="log"></param>
        /// <param name="connNameOrID"></param>
        /// <param name="connLabel"></param>
        /// <returns></returns>
        protected DTSExecResult ValidateConnection(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events,
            IDTSLogging log, string connNameOrID, string connLabel)
        {
            bool hasErrors = false;
            // As with variables, an empty value fires only the "is required" error.
            if (string.IsNullOrEmpty(connNameOrID))
            {
                FireError(connLabel + " is required");
                hasErrors = true;
            }
            if (!hasErrors)
            {
                if (!connections.Contains(connNameOrID))
                {
                    FireError(connLabel + "value has invalid connection id specified");
                    hasErrors = true;
                }
            }
            if (hasErrors) return DTSExecResult.Failure;

            return DTSExecResult.Success;
        }

        /// <summary>
        /// Validates the variable.
        /// </summary>
        /// <param name="varName">Name of the variable.</param>
        /// <param name="varLabel">The variable label.</param>
        /// <returns></returns>
        protected bool ValidateVariable(string varName, string varLabel = "")
        {
            if (string.IsNullOrEmpty(varLabel))
                varLabel = "Variable";

            // Example: with the default label this gives "Please select valid Variable Variable".
            string errMsg = "Please select valid" + " " + varLabel + " " + varLabel;

            if (string.IsNullOrEmpty(varName))
            {
                bool retry = Events.FireError(0, string.Empty, errMsg, string.Empty, 0);
                return false;
            }

            // Uses the stored dispenser, so this overload needs Validate, Execute or PreExecute to
            // have run first.
            if (!VariableDispenser.Contains(varName))
            {
                Events.FireError(0, string.Empty, errMsg + " - This is not valid Variable Name=" + varName, string.Empty, 0);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Execute
        /// </summary>
        /// <param name="connections"></param>
        /// <param name="varDispenser"></param>
        /// <param name="events"></param>
        /// <param name="log"></param>
        /// <param name="transaction"></param>
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events,
            IDTSLogging log,
            object transaction)
        {
            // Refreshes the stored context on every run, because the engine may hand over
            // different objects than it did at validation.
            this.SetupLog(connections, varDispenser, events, log);
            return base.Execute(connections, varDispenser, events, log, transaction);
        }

        private void SetupLog(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events,
            IDTSLogging log)
        {
            this._connections = connections;
            this._variableDispenser = varDispenser;
            this._log = log;
            this._componentEvents = events;

            try
            {
                if (this._variableDispenser != null)
                {
                    // Replaces the constructor's task name with the package's System::TaskName, so
                    // messages carry the name shown in the package.
                    _taskName = (string)SsisHelper.ReadVariable(this._variableDispenser, "System::TaskName");
                }
            }
            catch
            {
                // Ignore this error is possible when this routine is called from AnalysisServices project
                // System::TaskName is only available is package.
            }
        }


        /// <summary>
        /// PreExecute
        /// </summary>
        /// <param name="connections"></param>
        /// <param name="variableDispenser"></param>
        /// <param name="events"></param>
        /// <param name="log"></param>
        public new void PreExecute(Connections connections, VariableDispenser variableDispenser, IDTSComponentEvents events,
            IDTSLogging log)
        {
            this._connections = connections;
            this._variableDispenser = variableDispenser;
            this._componentEvents = events;
            this._log = log;

            if (events != null)
            {
                // ErrorSupport exists only after PreExecute with non-null events; FireError(int)
                // and FireErrorWithArgs need it.
                this._errorSupport = new ErrorSupport(DtsConvert.GetExtendedInterface(events),
                    _taskName, string.Empty, 0);
            }
            // Execute event off means task code is running; SuspendExecution then waits on the
            // resume event alone.
            SetEvent(this._executeEventObject, false);


            // Blocks here if a suspend was already requested before execution began.
            this.BreakForDebug();
        }

        /// <summary>
        /// Release
        /// </summary>
        public void Release()
        {
            // Clears the stored context so Fire* and WriteLog do nothing afterwards, and sets the
            // execute event to release any waiter.
            this._log = null;
            this._componentEvents = null;
            this._variableDispenser = null;
            this._connections = null;
            SetEvent(this._executeEventObject, true);

        }

        /// <summary>
        /// SetEvent
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="state"></param>
        private static void SetEvent(ManualResetEvent evt, bool state)
        {
            // Calls Set or Reset according to state, and throws when the call reports failure.
            if ((!state ? !evt.Reset() : !evt.Set()))
                throw new Exception("SetEvent failed");
        }

        private void BreakForDebug(int breakpointID)
        {
            // Signals execute as set while the breakpoint event is raised so the debugger's
            // suspend does not wait on this thread, then marks execution again.
            if (this._debugMode != 0 && this._breakpointManager.IsBreakpointTargetEnabled(breakpointID))
            {
                SetEvent(this._executeEventObject, true);
                this._componentEvents.FireBreakpointHit(this._breakpointManager.GetBreakpointTarget(breakpointID));
                SetEvent(this._executeEventObject, false);
            }

            // After a breakpoint, it also honours any pending suspend through the resume loop.
            this.BreakForDebug();
        }

        private void BreakForDebug()
        {
            // Polls without blocking; the loop checks again after each wake in case the task was
            // suspended again straight away.
            while (!this._resumeEventObject.WaitOne(0 /*return immediately*/, false))
            {
                SetEvent(this._executeEventObject, true);
                this._resumeEventObject.WaitOne();
                SetEvent(this._executeEventObject, false);
            }
        }

        /// <summary>
        /// Disposes the object. Released the resources.
        /// </summary>
        public void Dispose()
        {
            this.Release();
        }

        /// <summary>
        /// WriteLog
        /// </summary>
        /// <param name="message"></param>
        public void WriteLog(string message)
        {
            if (this.Log == null) return;
            // The log API takes the data bytes by ref; null is passed because there is no binary
            // payload.
            byte[] emptyArray = null;
            this.Log.Log("WRITELOG", null, null, null, null, null,
                message, DateTime.Now /*StartTime*/, DateTime.Now /*EndTime*/, 0, ref emptyArray);
        }



        protected void FireError(Exception ex)
        {
            FireError(CommonUtil.GetError(ex));
        }
        /// <summary>
        /// FireInfo
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="forDetailed"></param>
        public void FireInfo(string msg, bool forDetailed)
        {
            // Detailed messages are dropped unless LogLevel is at least Detailed; the enum order
            // sets the threshold.
            if (forDetailed && this.LogLevel < LogDetailLevel.Detailed) return;
            FireInformation(msg);
        }

        public void FireInfo(string msg)
        {
            FireInformation(msg);
        }
        /// <summary>
        /// FireError
        /// </summary>
        /// <param name="message"></param>
        public void FireError(string message)
        {
            if (this.Events == null) return;
            if (PrefixTimestamp)
                message = LoggerBase.GetMsgWithTimestamp(message, LogLevel);
            // The return value from the engine is ignored, and the message is also echoed through
            // A.d.aba after the event fires.
            this.Events.FireError(0, this._taskName, message, string.Empty, 0);
            A.d.aba(string.Format("Task={0},  Error={1}", _taskName, (message)), ConsoleColor.Red);
        }

        /// <summary>
        /// FireError
        /// </summary>
        /// <param name="hResult"></param>
        public void FireError(int hResult)
        {
            if (this.Events == null) return;
            bool cancel;
            this._errorSupport.FireError(hResult, out cancel);
        }

        /// <summary>
        /// FireErrorWithArgs
        /// </summary>
        /// <param name="hResult"></param>
        /// <param name="args"></param>
        protected void FireErrorWithArgs(int hResult, params object[] args)
        {
            if (this.Events == null) return;
            bool cancel;
            this._errorSupport.FireErrorWithArgs(hResult, out cancel, args);
        }

        /// <summary>
        /// FireInformation
        /// </summary>
        /// <param name="message"></param>
        protected void FireInformation(string message)
        {
            if (this.Events == null) return;
            // fireAgain is passed by ref and its result is not used.
            bool fireAgain = false;
            if (PrefixTimestamp)
                message = LoggerBase.GetMsgWithTimestamp(message, LogLevel);
            this.Events.FireInformation(0, this._taskName, message, string.Empty, 0, ref fireAgain);
            A.d.aba(string.Format("Task={0},  Information={1}", _taskName, (message)));
        }

        /// <summary>
        /// FireWarning
        /// </summary>
        /// <param name="message"></param>
        public void FireWarning(string message)
        {
            if (this.Events == null) return;
            if (PrefixTimestamp)
                message = LoggerBase.GetMsgWithTimestamp(message, LogLevel);
            this.Events.FireWarning(0, this._taskName, message, string.Empty, 0);
            A.d.aba(string.Format("Task={0},  Warning={1}", _taskName, (message)), ConsoleColor.DarkYellow);
        }


        /// <summary>
        /// LoadFromXML
        /// </summary>
        /// <param name="node"></param>
        /// <param name="infoEvents"></param>
        public void LoadFromXML(XmlElement node, IDTSInfoEvents infoEvents)
        {
            PersistHelper.LoadFromXML(this, node, infoEvents);
        }

        /// <summary>
        /// SaveToXML
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="infoEvents"></param>
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents infoEvents)
        {
            // PersistHelper builds the node from this task and appends it to doc.
            PersistHelper.SaveToXML(this, doc);

        }


        /// <summary>
        /// This function takes available SSIS license types and returns list of supported license types.
        /// When this task or component support multiple license types then you can use this function.
        /// </summary>
        /// <param name="lc1">First License to check</param>
        /// <param name="lc2">Second License to check</param>
        /// <param name="lc3">Third License to check</param>
        /// <param name="licTypes">List of preferred license</param>
        /// <returns></returns>
        protected List<LicenseType> GetLicenseTypes(LicenseType lc1 = LicenseType.None, LicenseType lc2 = LicenseType.None, LicenseType lc3 = LicenseType.None, List<LicenseType> licTypes = null)
        {
            return A.d.aba(lc1, lc2, lc3, licTypes);
        }

        /// <summary>
        /// licTypes: further licence type names (or edition SKUs) separated by '~' ("~" adds none); text
        /// that names no licence type (such as an assembly name) adds none.
        /// </summary>
        protected List<LicenseType> GetLicenseTypes(LicenseType lc1, LicenseType lc2, LicenseType lc3, params string[] licTypes)
        {
            var more = new List<LicenseType>();
            LicenseType parsed;
            foreach (var name in string.Join("~", licTypes ?? new string[0]).Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries))
                if (Enum.TryParse(name.Trim(), true, out parsed))
                    more.Add(parsed);
            return GetLicenseTypes(lc1, lc2, lc3, more);
        }

        /// <summary>
        /// A fourth licence type in place of the list.
        /// </summary>
        protected List<LicenseType> GetLicenseTypes(LicenseType lc1, LicenseType lc2, LicenseType lc3, LicenseType lc4)
        {
            return GetLicenseTypes(lc1, lc2, lc3, new List<LicenseType> { lc4 });
        }

        /// <summary>
        /// Checks License for current Task or Component
        /// </summary>
        /// <param name="freeTaskOrComp">if set to <c>true</c> [free task or comp].</param>
        /// <param name="licenseTypesOrSkus">List of supported license to check.</param>
        /// <param name="singleLicTypeToChk">The single lic type to CHK.</param>
        /// <param name="forceValidate">if set to <c>true</c> [force validate].</param>
        protected internal void CheckLicenseDts(bool freeTaskOrComp = false, List<LicenseType> licenseTypesOrSkus = null, LicenseType singleLicTypeToChk = LicenseType.None, bool forceValidate = false)
        {
            // SetClusterId is given ReadVariable, so it reads through the stored dispenser and
            // must run after the context is set.
            SsisHelper.SetClusterId(ReadVariable);
            A.d.aba(this, licenseTypesOrSkus, singleLicTypeToChk, freeTaskOrComp, true, forceValidate);
        }

        /// <summary>
        /// The licence check for the paid features a task's settings use (ISupportFeeminum): with
        /// none, the task's own check; else a licence of minEdition. False when the check refuses.
        /// </summary>
        protected internal bool CheckLicenseDts(bool freeTaskOrComp, string[] usedPaidFeatures, LicenseType minEdition)
        {
            try
            {
                if (usedPaidFeatures == null || usedPaidFeatures.Length == 0)
                    CheckLicenseDts(freeTaskOrComp);
                else
                    CheckLicenseDts(false, GetLicenseTypes(minEdition));
                return true;
            }
            catch (TelriTor.Common.LicenseException)
            {
                return false;
            }
        }

        /// <summary>
        /// Setup default values for SSIS task in case not specified.
        /// </summary>
        protected virtual void SetDefaults()
        {

        }

        /// <summary>
        /// Replaces "#{User::var}" or "#{Package::var}" or "#{System::var}" 
        /// </summary>
        /// <param name="bodyText">The body text.</param>
        /// <returns></returns>
        protected string ReplacePlaceHoldersSimple(string bodyText)
        {
            return ReplacePlaceHolders(bodyText);
        }

        /// <summary>
        /// Replaces "#{User::var}" or "#{Package::var}" or "#{System::var}" or "#{RecordSetOut3}" 
        /// </summary>
        /// <param name="bodyText">The body text.</param>
        /// <param name="replaceRecordSet">if set to <c>true</c> [replace record set].</param>
        /// <param name="style">The style.</param>
        /// <returns></returns>
        protected string ReplacePlaceHolders(string bodyText, bool replaceRecordSet = false,
                    TableStyle style = null)
        {
            // The Variables collection wins when set; otherwise it falls back to the dispenser,
            // which may be null before setup.
            if (Variables != null)
                return SsisHelper.ReplacePlaceHolders(bodyText, Variables, FireWarning, replaceRecordSet, style);

            return SsisHelper.ReplacePlaceHolders(bodyText, VariableDispenser, logWarning: FireWarning, replaceRecordSet: replaceRecordSet, style: style);
        }

        /// <summary>
        /// Replaces "#{User::var}" or "#{Package::var}" or "#{System::var}" 
        /// </summary>
        /// <param name="txt">The body text.</param>
        /// <param name="propName">Name of the prop.</param>
        /// <param name="failOnError">if set to <c>true</c> [fail on error].</param>
        /// <returns></returns>
        protected bool ValidatePlaceHolders(string txt, string propName = "", bool failOnError = false)
        {
            var result = SsisHelper.ValidatePlaceHolders(txt, VariableDispenser, null, null, FireError, failOnError, propName);
            // Valid only when no placeholder problems come back; errors are reported through
            // FireError as they are found.
            return result.Count == 0;
        }

        /// <summary>
        /// Gets the connection manager instance by ID or Name reference
        /// </summary>
        /// <param name="connNameOrId">Name or ID of connection</param>
        /// <returns></returns>
        protected ConnectionManager GetConnectionManager(string connNameOrId)
        {
            // Unlike GetConnectionString, an unknown name or ID is not checked first here, so the
            // indexer's own failure reaches the caller.
            return Connections[connNameOrId];
        }
    }
}
