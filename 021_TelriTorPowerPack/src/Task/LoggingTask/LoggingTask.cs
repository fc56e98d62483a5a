/*
 * Defines an SSIS task that fills the {{...}} placeholders in one message and then writes it to
 * the execution log, a message box, a file or an SSIS variable, as LogMode picks. The settings are
 * plain auto-properties, seeded by SetDefaults from the constructor. Validate checks the message
 * placeholders and, in Variable mode, the target variable. Execute runs the licence check and
 * PreExecute, then LogMessage, and calls Release at the end. MessageType decides the "I:", "W:" or
 * "E:" prefix written to files and variables, and which SSIS event is raised.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.Common.Ssis;
using TelriTor.Office.Excel;

namespace TelriTor.PowerPack.Task.LoggingTask
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsTask(TaskContact = "Logging Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
    DisplayName = "ZS Logging Task",
    UITypeName = "TelriTor.PowerPack.Task.LoggingTask.LoggingTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
    TaskType = "DTS150",
    IconResource = "TelriTor.PowerPack.Resources.Task.LoggingTask.ico")]
    [Guid("80C62BCC-3162-429D-B356-30F2ACBF8D21")]
    public class LoggingTask : DtsBaseTask
    {
        private bool supressCustomMessages = true;
        /// <summary>
        /// Also used as the name of the custom log entry added in InitializeTask.
        /// </summary>
        const string DisplayName = Consts.DISPLAY_NAME_BASE;

        /// <summary>
        /// SetDefaults runs only here, after the base constructor.
        /// </summary>
        public LoggingTask() : base(DisplayName, Constants.ProductTitle) { SetDefaults(); }

        #region Settings

        [Category("Settings")]
        [Description("Message you want to log. You may use variable placeholders anywhere in the message (e.g. {{System::PackageName}} )")]
        [TaskPropertyAttribute]
        public string Message { get; set; }

        [Category("Settings")]
        [Description("Variable name where you want to save message")]
        [TaskPropertyAttribute]
        public string LogVariableName { get; set; }


        [Description("Type of message. Informational, Warning or Error. Default is Informational. If you select MessageType=Error then package will return Failure status to parent.")]
        [Category("Settings")]
        [TaskPropertyAttribute]
        public LogMessageType MessageType { get; set; }

        /// <summary>
        /// LogMessage also handles LogMode.Variable, which writes into the variable named by
        /// LogVariableName.
        /// </summary>
        [Category("Settings")]
        [Description("Determines how you want to log message. Can be ExecutionLog, MessageBox or File")]
        [TaskPropertyAttribute]
        public LogMode LogMode { get; set; }

        [Category("Settings")]
        [Description("If you select LogMode=File then specify file path here")]
        [TaskPropertyAttribute]
        public string LogFilePath { get; set; }

        /// <summary>
        /// LogMessage also reads this flag in Variable mode, to choose between appending to the
        /// variable and replacing its value. In File mode it also decides whether a newline ends
        /// each entry.
        /// </summary>
        [Category("Settings")]
        [Description("Append to log file")]
        [TaskPropertyAttribute]
        public bool LogFileAppend { get; set; }

        [Category("Settings")]
        [Description("Prefix date/time to log message in specified format (see DateTimeFormat property)")]
        [TaskPropertyAttribute]
        public bool LogDateTime { get; set; }

        /// <summary>
        /// Applied through ToStringInvariant to DateTime.Now, so the timestamp is local time with
        /// invariant-culture formatting.
        /// </summary>
        [Category("Settings")]
        [Description("format for datetime (e.g. yyyyMMdd HH:mm:ss.fff tt)")]
        [TaskPropertyAttribute]
        public string DateTimeFormat { get; set; }

        #endregion

        protected sealed override void SetDefaults()
        {
            // The base defaults come first and the task's own values are set after them.
            // LogVariableName and LogFilePath are left unset.
            base.SetDefaults();
            MessageType = LogMessageType.Information;
            Message = "Hello World";
            LogMode = LogMode.ExecutionLog;
            LogFileAppend = true;
            LogDateTime = true;
            DateTimeFormat = "yyyyMMdd HH:mm:ss.fff";
        }

        #region Overrides
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            //Custom Log Entry
            logEntryInfos.Add(DisplayName, "Logging Task Execution" /*Description*/, DTSLogEntryFrequency.PreExecution);
        }

        /// <summary>
        /// Validate task before Execute
        /// </summary>
        /// <param name="connections">Project Connections</param>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);

            supressCustomMessages = true;
            bool valid = true;

            // Only the Message placeholders are always checked; LogFilePath is not validated here.
            // Any exception during these checks gives Failure without an error event being raised.
            try
            {
                if (!ValidatePlaceHolders(Message, "", false)) { valid = false; }
                if (LogMode == LogMode.Variable)
                {
                    if (!ValidateVariable(LogVariableName, "")) valid = false;
                }

                result = valid ? DTSExecResult.Success : DTSExecResult.Failure;
            }
            catch (Exception) { result = DTSExecResult.Failure; }

            return result;
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            DTSExecResult result = base.Execute(connections, varDispenser, events, log, transaction);
            // Like the licence check in the other tasks, it sits outside the try, so only
            // PreExecute and LogMessage are covered by the catch and by Release.
            CheckLicenseDts();
            supressCustomMessages = true;
            try
            {
                PreExecute(connections, varDispenser, events, log);

                LogMessage();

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
        /// What Execute runs after the licence check and PreExecute: writes the message where LogMode
        /// sends it.
        /// </summary>
        void LogMessage()
        {
                // The prefix stays empty for any MessageType other than the three cases below.
                // Only the File and Variable modes write it.
                string type = "";

                switch (MessageType)
                {
                    case LogMessageType.Information:
                        type = "I:";
                        break;
                    case LogMessageType.Warning:
                        type = "W:";
                        break;
                    case LogMessageType.Error:
                        type = "E:";
                        break;
                }


                // msg has its placeholders filled, and logMsg is msg with a bracketed timestamp in
                // front. With the defaults, "Hello World" becomes "[" plus the yyyyMMdd date, the
                // time with milliseconds, "] Hello World".
                string msg = ReplacePlaceHolders(Message);
                string logMsg = msg;

                if (LogDateTime)
                {
                    logMsg = "[" + DateTime.Now.ToStringInvariant(DateTimeFormat) + "] " + msg;
                }

                // ExecutionLog mode logs msg, without the timestamp or the type prefix.
                // FireLogMessage turns it into an error, warning or information event.
                if (LogMode == LogMode.ExecutionLog) FireLogMessage(msg);

                if (LogMode == LogMode.MessageBox)
                {
                    // In an interactive session the box is shown by calling
                    // System.Windows.MessageBox.Show through reflection on the
                    // PresentationFramework assembly, with the MessageType name as caption. No
                    // event is fired on this branch, even for Error.
                    if (Convert.ToBoolean(ReadVariable("System::InteractiveMode")) == true)
                    {
                        ReflectionHelper.CallMethod((object)"PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", "System.Windows.MessageBox", "Show",
                                                    new object[] { msg, MessageType.ToString() }, true, null, false, false);
                    }
                    else
                    {
                        // Outside interactive mode the timestamped text goes to the log events
                        // instead.
                        FireLogMessage(logMsg);
                    }
                }

                // The file path has its placeholders filled too. In append mode each entry ends
                // with a newline, for example "I:[timestamp] Hello World" plus
                // Environment.NewLine. In overwrite mode the file holds one entry with no trailing
                // newline.
                if (LogMode == LogMode.File) FileHelper.WriteToFile(ReplacePlaceHolders(LogFilePath, false), type + logMsg + (LogFileAppend ? Environment.NewLine : ""),
                                             append: LogFileAppend);

                if (LogMode == LogMode.Variable)
                {
                    if (LogFileAppend)
                    {
                        // A null variable value is read as "", and the new entry is joined to it
                        // with no separator. With LogDateTime off, an existing "I:a" plus the
                        // message "b" gives "I:aI:b".
                        WriteVariable(LogVariableName, CommonUtil.GetSafeString(ReadVariable(LogVariableName), "") /*Existing Content*/ + type + logMsg);
                    }
                    else WriteVariable(LogVariableName, type + logMsg);
                }

                // An Error written to a file or variable is raised as an error event too, so the
                // task fails as MessageType says.
                if (MessageType == LogMessageType.Error && (LogMode == LogMode.File || LogMode == LogMode.Variable)) FireError(msg);
        }
        #endregion

        /// <summary>
        /// Maps MessageType onto an SSIS event: Error fires an error, Warning fires a warning, and
        /// any other value fires information. ExecutionLog and non-interactive MessageBox output
        /// pass through here, which is why the check after the mode branches covers only File and
        /// Variable.
        /// </summary>
        private void FireLogMessage(string message)
        {
            if (MessageType == LogMessageType.Error)
            {
                FireError(message);
                return;
            }
            if (MessageType == LogMessageType.Warning)
            {
                FireWarning(message);
                return;
            }
            FireInformation(message);
        }
    }
}
