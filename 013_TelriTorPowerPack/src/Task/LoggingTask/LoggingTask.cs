/*
 * Defines an SSIS task that writes a user message, after placeholder substitution, to the
 * destination chosen by LogMode: the execution log, a message box, a text file or a variable. Its
 * settings live in private fields exposed as task properties and are seeded by SetDefaults at
 * construction. Validate checks the message placeholders and, in Variable mode, the target
 * variable. Execute resolves the message, builds a timestamped variant and routes it, while
 * FireMessage maps MessageType onto information, warning or error events. An Error message type
 * makes the task return Failure in File and Variable modes.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime;
using System.ComponentModel;
using TelriTor.Common.Ssis;
using System.Runtime.InteropServices;
using TelriTor.Common;
using TelriTor.PowerPack.Common;


namespace TelriTor.PowerPack.Task.LoggingTask
{
    [Microsoft.SqlServer.Dts.Runtime.DtsTask(
        TaskContact = "Logging Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
        DisplayName = "ZS Logging Task",
        UITypeName = "TelriTor.PowerPack.Task.LoggingTask.LoggingTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS110",
        IconResource = "TelriTor.PowerPack.Resources.Task.LoggingTask.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("80C62BCC-3162-429D-B356-30F2ACBF8D21")]
    public class LoggingTask : DtsBaseTask
    {

        string _message;
        string _logVariableName;
        LogMessageType _messageType;
        LogMode _logMode;
        string _logFilePath;
        bool _logFileAppend;
        bool _logDateTime;
        string _dateTimeFormat;
        bool Validated = true;

        public LoggingTask()
            :base(MiscHelper.Base64Decode("TG9nZ2luZyBUYXNr"),MiscHelper.Base64Decode("T3V0cHV0IHRhYmxlIGNvbnRlbnQgaW4gTG9nIG9yIE1lc3NhZ2VCb3ggb3IgaW4gYSBUZXh0IEZpbGUuIFRoaXMgaXMgbW9yZSBhIGRpYWdub3N0aWMgdG9vbCBmb3IgdmFyaWFibGUgdmFsdWVzLg=="))
        {
            SetDefaults();
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("Message you want to log. You may use variable placeholders anywhere in the message (e.g. {{System::PackageName}} )")]
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        [Category("Settings")]
        [Description("Variable name where you want to save message")]
        [TaskProperty]
        public string LogVariableName
        {
            get { return _logVariableName; }
            set { _logVariableName = value;}
        }

        /// <summary>
        /// Controls two things: the text label prefixed in File and Variable output, and the event
        /// kind raised through FireMessage.
        /// </summary>
        [TaskProperty]
        [Category("Settings")]
        [Description("Type of message. Informational, Warning or Error. Default is Informational. If you select MessageType=Error then package will return Failure status to parent.")]
        public LogMessageType MessageType
        {
            get { return _messageType; }
            set { _messageType = value; }
        }

        [Category("Settings")]
        [Description("Determines how you want to log message. Can be ExecutionLog, MessageBox or File")]
        [TaskProperty]
        public LogMode LogMode
        {
            get { return _logMode; }
            set { _logMode = value; }
        }

        [TaskProperty]
        [Category("Settings")]
        [Description("If you select LogMode=File then specify file path here")]
        public string LogFilePath
        {
            get { return _logFilePath; }
            set { _logFilePath = value; }
        }

        /// <summary>
        /// Also used in Variable mode, where true appends to the variable's existing value. In File
        /// mode, true also adds a trailing newline to each entry.
        /// </summary>
        [TaskProperty]
        [Category("Settings")]
        [Description("Append to log file")]
        public bool LogFileAppend
        {
            get { return _logFileAppend; }
            set { _logFileAppend = value; }
        }

        /// <summary>
        /// The timestamp prefix goes into File, Variable and non-prompt MessageBox output. The
        /// ExecutionLog path sends the message without it.
        /// </summary>
        [Category("Settings")]
        [Description("Prefix date/time to log message in specified format (see DateTimeFormat property)")]
        [TaskProperty]
        public bool LogDateTime
        {
            get { return _logDateTime; }
            set { _logDateTime = value; }
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("format for datetime (e.g. yyyyMMdd HH:mm:ss.fff tt)")]
        public string DateTimeFormat { get { return _dateTimeFormat; } set { _dateTimeFormat = value; } }
        
        /// <summary>
        /// Calls the base defaults first, so the values set here take precedence over any the base
        /// assigns.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();

            MessageType = LogMessageType.Information;
            Message = "EnterMessageHere";
            LogMode = LogMode.ExecutionLog;
            LogFileAppend = true;
            LogDateTime = true;
            // The default pattern combines a 24-hour hour (HH) with an AM/PM designator (tt).
            DateTimeFormat = "yyyyMMdd HH:mm:ss.fff tt";
        }

        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add(MiscHelper.Base64Decode("TG9nZ2luZyBUYXNr"), "Logging Task", DTSLogEntryFrequency.Occasional);
        }

        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);

            Validated = true;

            bool _dataIsOk = true;

            try
            {
                // A failed check only clears the flag, so the variable check below still runs
                // instead of the method returning early.
                if (!ValidatePlaceHolders(Message, "", false))  _dataIsOk = false;

                // The target variable is checked only when output goes to a variable.
                if (LogMode == LogMode.Variable)
                {
                    if (!ValidateVariable(LogVariableName, "")) _dataIsOk = false;
                }
             

                result = _dataIsOk ? DTSExecResult.Success : DTSExecResult.Failure;
            }
            catch (Exception)
            {
                // An exception during validation becomes Failure without firing an error event.
                result = DTSExecResult.Failure;
            }

          

            return result;
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            DTSExecResult result = base.Execute(connections, varDispenser, events, log, transaction);
            CheckLicenseDts(); //No License Needed
            Validated = true;

            try
            {
                PreExecute(connections, varDispenser, events, log);

                // The label stays empty if MessageType matches none of the three known values.
                string messageType = "";
                if (MessageType == LogMessageType.Information)
                {
                    messageType = "INFORMATION: ";
                }
                else if (MessageType == LogMessageType.Warning)
                {
                    messageType = "WARNING: ";
                }
                else if (MessageType == LogMessageType.Error)
                {
                    messageType = "ERROR: ";
                }
              

                // This resolved message, without label or timestamp, is what the event and prompt
                // paths use.
                string message = ReplacePlaceHolders(Message, true, null);

                string newmessage = message;
                if (LogDateTime)
                {
                    // For example, with LogDateTime on, message "Done" becomes "[<formatted now>]
                    // Done", using the invariant culture and DateTimeFormat.
                    newmessage = "[" + System.DateTime.Now.ToStringInvariant(DateTimeFormat) + "] " + message;
                }

                // Execution-log output relies on FireMessage to choose the event level from
                // MessageType.
                if (LogMode == LogMode.ExecutionLog)
                {
                    FireMessage(message);
                }

                if (LogMode == LogMode.MessageBox)
                {
                    // The PromptMode variable decides between showing an interactive prompt and
                    // raising a normal event.
                    bool isPromptMode = Convert.ToBoolean(ReadVariable("PromptMode"));

                    // Calls Prompt by assembly-qualified type name through reflection, passing the
                    // message and the message type's name as a string.
                    if (isPromptMode)
                        ReflectionHelper.CallMethod("TelriTor.Common.IndependentMsgBox, TelriTor.PowerPack.Utils", "Prompt", message, MessageType.ToString());
                    else
                        FireMessage(newmessage);
                }

                if (LogMode == LogMode.File)
                {
                    // Placeholders in the path are resolved first. For example, a Warning with
                    // append on writes "WARNING: [time] text" followed by a newline to the end of
                    // the file.
                    FileHelper.WriteToFile(ReplacePlaceHolders(LogFilePath, false, null), messageType + newmessage + (LogFileAppend ? Environment.NewLine : ""), LogFileAppend,  overwriteAction:default(OverwriteAction));
                }

                if (LogMode == LogMode.Variable)
                {
                    // Appending concatenates directly onto the existing value with no separator.
                    // GetSafeString is applied to the value read from the variable.
                    if (LogFileAppend)
                        WriteVariable(LogVariableName, CommonUtil.GetSafeString(ReadVariable(LogVariableName))
                            + messageType + newmessage);
                    else
                        WriteVariable(LogVariableName, messageType + newmessage);
                }


         
               
                // File and Variable modes raise no event while writing, so an Error type is
                // reported here and returns Failure. ExecutionLog and non-prompt MessageBox modes
                // have already raised their error through FireMessage.
                if (MessageType == LogMessageType.Error && (LogMode == LogMode.File || LogMode == LogMode.Variable))
                {
                    FireError(message);
                    return DTSExecResult.Failure;
                }

                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                // Any exception during execution is reported as an error event, and the task
                // returns Failure.
                FireError(ex);
                return DTSExecResult.Failure;
            }
            finally
            {
                // Runs on both the success and failure paths, including the early Failure return
                // above.
                Release();
            }
        }

        /// <summary>
        /// Maps MessageType onto the event kind: Error and Warning raise their own events, and any
        /// other value falls through to an information event.
        /// </summary>
        private void FireMessage(string message)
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
