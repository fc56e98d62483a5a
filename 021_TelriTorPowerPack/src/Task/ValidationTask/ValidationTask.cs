/*
 * Runs one configurable check while the SSIS package executes. For every action except
 * CheckSsisExpression, it first resolves a source path from a direct value, a variable or a
 * connection, according to the access mode, and substitutes placeholders in it. It then builds one
 * validation action object for the selected Action and runs it. The action can be an SSIS
 * expression, a regular expression, file or folder existence, or a file or folder property. Before
 * running, it copies the shared reporting settings onto that object: custom message, status and
 * message variables, and whether to throw on failure. Validate checks the source path selection
 * and the Expression text at design or validation time. Execute runs the licence check, PreExecute
 * and DoProcess, and calls Release in a finally block.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using TelriTor.PowerPack.Common;

// ReSharper disable once CheckNamespace
namespace TelriTor.PowerPack.Task.ValidationTask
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
        TaskContact = "Validation Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
        DisplayName = "ZS Validation Task", UITypeName = "TelriTor.PowerPack.Task.ValidationTask.ValidationTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS150", IconResource = "TelriTor.PowerPack.Resources.Task.ValidationTask.ico")
    ]
    [Guid("0636B2AB-D247-4EF6-8077-FF9039DACE7C")] //Change every time
    public class ValidationTask : DtsBaseTask
    {
        bool m_firstTimeLicCheck = true; //Always perform License check 
        #region Attributes

        //Use your own enum type which will be used in UI (avoid using SSIS ExecResult Type)
        //Never name your property 'Result' or 'ExecValue' -> Probably causes conflicts
        private ValidationAction m_actionType; //Default value will be set in constructor

        /// <summary>
        /// Chooses which of SourcePath, SourcePathVariable or SourcePathConnection supplies the
        /// path. In regex mode, UseFile also makes DoProcess read the file's text as the input.
        /// </summary>
        private ValueAccessMode m_sourcePathAccessMode;
        private string m_sourcePath;
        private string m_sourcePathVariable;
        private string m_sourcePathConnection;
        private string m_searchPattern;
        private bool m_isRegXSearchPattern;
        private bool m_scanFolderRecursive;

        /// <summary>
        /// Comparison operator passed to the SSIS expression action and to the file and folder
        /// property actions. The existence and regex actions ignore it.
        /// </summary>
        private MatchOperator m_op;
        /// <summary>
        /// Kept as object because its type depends on the action. The existence and regex actions
        /// convert it to bool, while the others receive it unchanged.
        /// </summary>
        private object m_expectedResult;

        /// <summary>
        /// These six reporting settings are not used by the task itself. DoProcess copies them onto
        /// whichever validation action it creates.
        /// </summary>
        private string m_customMessage;
        private bool m_throwErrorOnFailure;
        private bool m_enableSaveStatus;
        private string m_varStatus;
        private bool m_enableSaveMessage;
        private string m_varMessage;


        /// <summary>
        /// Holds either an SSIS expression or a regex pattern, depending on Action.
        /// </summary>
        private string m_expression;


        private FileProperty m_fileProperty;
        private FolderProperty m_folderProperty;



        #endregion End Attributes

        /// <summary>
        /// SetDefaults is a sealed override, so the defaults applied here cannot be changed by a
        /// subclass.
        /// </summary>
        public ValidationTask()
            : base(nameof(ValidationTask), "ResourceId_TODO")
        {
            //Set Default values for your properties
            SetDefaults();
        }
         
        /// <summary>
        /// Decides which validator DoProcess builds. Through IsRequiredSourcePath, it also decides
        /// whether a source path is resolved and validated.
        /// </summary>
        [TaskPropertyAttribute()]
        [Description("Validation you want to perform")]
        [Category("Settings")]
        public ValidationAction Action
        {
            get { return m_actionType; }
            set { m_actionType = value; }
        }



        [TaskPropertyAttribute()]
        [Description("AccessMode for Source Path/Pattern you want to validate")]
        [Category("Source")]
        public ValueAccessMode SourcePathAccessMode
        {
            get { return m_sourcePathAccessMode; }
            set { m_sourcePathAccessMode = value; }
        }

        [TaskPropertyAttribute]
        [Description("Path/Search Pattern which you want to validate")]
        [Category("Source")]
        public string SourcePath
        {
            get { return m_sourcePath; }
            set { m_sourcePath = value; }
        }

        [TaskPropertyAttribute]
        [Description("Variable name which holds Path/Pattern you want to validate")]
        [Category("Source")]
        public string SourcePathVariable
        {
            get { return m_sourcePathVariable; }
            set { m_sourcePathVariable = value; }
        }

        [TaskPropertyAttribute]
        [Description("Connection name which holds path you want to validate")]
        [Category("Source")]
        public string SourcePathConnection
        {
            get { return m_sourcePathConnection; }
            set { m_sourcePathConnection = value; }
        }


        /// <summary>
        /// Used only by the folder property action.
        /// </summary>
        [TaskPropertyAttribute]
        [Description("Wildcard patter for folder search (e.g. MyFile*.*)")]
        [Category("Source")]
        public string SearchPattern
        {
            get { return m_searchPattern; }
            set { m_searchPattern = value; }
        }

        /// <summary>
        /// Passed to the folder property action with SearchPattern. Unlike the settings around it,
        /// it is private and carries no TaskPropertyAttribute.
        /// </summary>
        private bool IsRegXSearchPattern
        {
            get { return m_isRegXSearchPattern; }
            set { m_isRegXSearchPattern = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Scan recursive when pattern match specified")]
        [Category("Source")]
        public bool RecursiveScan
        {
            get { return m_scanFolderRecursive; }
            set { m_scanFolderRecursive = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Select valdiation type (Equal/NotEqual etc.)")]
        [Category("Settings")]
        public MatchOperator Operator
        {
            get { return m_op; }
            set { m_op = value; }
        }

        /// <summary>
        /// For the existence and regex actions, this value goes through ToString and then
        /// bool.Parse. For example, "False" becomes false and an empty string leaves the default of
        /// true, but "no" makes bool.Parse throw. Execute catches that exception and reports
        /// Failure.
        /// </summary>
        [TaskPropertyAttribute()]
        [Description("expected value from expression")]
        [Category("Settings")]
        public object ExpectedResult
        {
            get { return m_expectedResult; }
            set { m_expectedResult = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Custom error message on validation failure")]
        [Category("Settings")]
        public string CustomMessage
        {
            get { return m_customMessage; }
            set { m_customMessage = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Throw error on validation failure")]
        [Category("Settings")]
        public bool ThrowErrorOnValidationFailure
        {
            get { return m_throwErrorOnFailure; }
            set { m_throwErrorOnFailure = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Enable saving validation status into variable")]
        [Category("Settings")]
        public bool EnableSaveStatus
        {
            get { return m_enableSaveStatus; }
            set { m_enableSaveStatus = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Variable name which will hold validation status")]
        [Category("Settings")]
        public string StatusVariable
        {
            get { return m_varStatus; }
            set { m_varStatus = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Enable saving validation message into variable")]
        [Category("Settings")]
        public bool EnableSaveMessage
        {
            get { return m_enableSaveMessage; }
            set { m_enableSaveMessage = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Variable name which will hold validation message")]
        [Category("Settings")]
        public string MessageVariable
        {
            get { return m_varMessage; }
            set { m_varMessage = value; }
        }
        
        /// <summary>
        /// In CheckRegularExpression mode this text is the regex pattern, so the Boolean
        /// requirement in the description applies only to SSIS expression mode.
        /// </summary>
        [TaskPropertyAttribute()]
        [Description("SSIS Expression which you want to evaluate. Expression must be Boolean type")]
        [Category("Validate for Expression")]
        public string Expression
        {
            get { return m_expression; }
            set { m_expression = value; }
        }


        [TaskPropertyAttribute()]
        [Description("File property you want to read")]
        [Category("Validation for File")]
        public FileProperty FileProperty
        {
            get { return m_fileProperty; }
            set { m_fileProperty = value; }
        }

        [TaskPropertyAttribute()]
        [Description("Folder property you want to read")]
        [Category("Validation for Folder")]
        public FolderProperty FolderProperty
        {
            get { return m_folderProperty; }
            set { m_folderProperty = value; }
        }

        /// <summary>
        /// By default the task evaluates an SSIS expression, which needs no source path, expects
        /// true and throws when the check fails.
        /// </summary>
        protected override sealed void SetDefaults()
        {
            base.SetDefaults();
            //More logic after setting default values
            this.ThrowErrorOnValidationFailure = true;
            this.Action = ValidationAction.CheckSsisExpression;
            this.FileProperty = FileProperty.Unknown;
            this.ExpectedResult = true;
        }

        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            // Registers a log entry under the task's name so that package logging can select the
            // entries this task writes.
            logEntryInfos.Add(nameof(ValidationTask), "Validation Task Logs", DTSLogEntryFrequency.Occasional); //Make sure you add this for custom log
        }

        /// <summary>
        /// Starts from the base result. A failing source path check returns its result at once. The
        /// placeholder and expression checks only clear status, so both can report errors before
        /// Failure is returned.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser,
            IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);

            m_firstTimeLicCheck = true; //First Time License Check (Check only 1 time)
            var status = true;
            try
            {
                // Every action except CheckSsisExpression works on a source path, so only those
                // actions check the path selection.
                if (IsRequiredSourcePath)
                {
                    var checkPath = ValidatePathSelection(Connections, VariableDispenser, Events, Log, "Source Path", SourcePathAccessMode, SourcePath, SourcePathVariable, SourcePathConnection, true, false);
                   // Returning here skips the Expression checks, so a bad path hides any
                   // Expression errors until the path is fixed.
                   if(checkPath != DTSExecResult.Success) return checkPath;
                }

                // Both expression-based actions store their text in Expression, so placeholders
                // are checked for both.
                if (Action == ValidationAction.CheckSsisExpression || Action == ValidationAction.CheckRegularExpression)
                {
                    if (!ValidatePlaceHolders(Expression, nameof(Expression), false))
                        status = false;
                }

                // Only SSIS expression mode parses Expression as an SSIS expression; a regex
                // pattern gets no syntax check here.
                if (Action == ValidationAction.CheckSsisExpression)
                {
                    if (!ValidateForSsisExpression(Expression, nameof(Expression), ""))
                        status = false;
                }

                // When every check passes, result keeps the base-class value, so a failure from
                // base.Validate is never turned into Success.
                if (!status) result = DTSExecResult.Failure;

            }
            catch (Exception ex)
            {
                FireError(ex.Message);
                result = DTSExecResult.Failure;
            }
            return result;
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser,
            IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            base.Execute(connections, varDispenser, events, log, transaction);
            
            // This call is made before the try block, so the catch below does not handle anything
            // it throws.
            CheckLicenseDts(false,
                GetLicenseTypes(LicenseType.Enterprise, LicenseType.Premium, LicenseType.Standard, Globals.rdReg), LicenseType.Standard, false);
            
            m_firstTimeLicCheck = true; //First Time License Check (Check only 1 time)

            try
            {
                // PreExecute must run before DoProcess. Release in the finally block runs whether
                // DoProcess completes or throws.
                PreExecute(connections, varDispenser, events, log);

                // Any exception from DoProcess is reported through FireError and becomes Failure.
                // This includes an unknown Action, a bad ExpectedResult and anything thrown by the
                // validator.
                DoProcess();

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
        /// Resolves the input, builds the validator for Action, copies the reporting settings onto
        /// it, then runs it. The settings must be copied before Validate is called.
        /// </summary>
        private void DoProcess()
        {
            IValidationAction validator;

            string sourcePath = string.Empty;
            if (IsRequiredSourcePath)
            {
                // The access mode picks the source, and the result is cast to string; for a
                // connection, this is the value that SsisHelper returns for it.
                sourcePath = (string)SsisHelper.GetValueForSelectedAccessMode(SourcePathAccessMode, SourcePath,
                    SourcePathVariable,
                    SourcePathConnection, null, Connections, VariableDispenser, false);

                // Placeholder substitution runs on the resolved path, whichever access mode
                // supplied it.
                sourcePath = ReplacePlaceHolders(sourcePath, false, null);
            }

            switch (Action)
            {
                case ValidationAction.CheckSsisExpression:
                    string expression = ReplacePlaceHolders(Expression, false, null);
                    validator = DoCreateValidateSsisExpressionAction(expression);
                    break;

                case ValidationAction.CheckRegularExpression:
                    string pattern = ReplacePlaceHolders(Expression, false, null);
                    // With UseFile, the file's text becomes the regex input. For example, a path
                    // of C:\in\a.txt makes the pattern match against the contents of a.txt.
                    // Otherwise the resolved source value itself is matched.
                    if (SourcePathAccessMode == ValueAccessMode.UseFile)
                    {
                        FireInfo("Validation for file - " + sourcePath);
                        sourcePath = FileHelper.ReadAllText(sourcePath, false);
                    }
                    validator = DoCreateValidateRegularExpressionAction(sourcePath,pattern);
                    break;

                case ValidationAction.CheckFileExists:
                    validator = DoCreateValidateFileExistsAction(sourcePath);
                    break;

                case ValidationAction.CheckFolderExists:
                    validator = DoCreateValidateFolderExistsAction(sourcePath);
                    break;

                case ValidationAction.CheckFileProperty:
                    validator = DoCreateValidateFilePropertyActionAction(sourcePath);
                    break;

                case ValidationAction.CheckFolderProperty:
                    validator = CreateValidateFolderPropertyActionAction(sourcePath);
                    break;

                default:
                    // An Action value outside the handled cases throws here, and Execute turns
                    // that into Failure.
                    throw new ArgumentOutOfRangeException(Action.ToString());

            }

            // The cast relies on the validator deriving from ValidationActionBase, as
            // ValidateSsisExpressionAction does. The shared settings are assigned here once, not
            // in each factory method.
            ValidationActionBase validationAction = (ValidationActionBase)validator;
            validationAction.Logger = this;
            // Passing the WriteVariable method lets the action write the status and message
            // variables through this task.
            validationAction.WriteVariable = WriteVariable;
            validationAction.CustomMessage = CustomMessage;
            validationAction.EnableSaveStatus = EnableSaveStatus;
            validationAction.EnableSaveMessage = EnableSaveMessage;
            validationAction.StatusVariable = StatusVariable;
            validationAction.MessageVariable = MessageVariable;
            validationAction.ThrowExceptionOnFailure = ThrowErrorOnValidationFailure;

            validator.Validate();
        }

        private IValidationAction DoCreateValidateSsisExpressionAction(string expression)
        {
            FireInfo($"Validate Expression : {expression} (ExpectedResult:{ExpectedResult})");
            // The expression has already had its placeholders replaced. It is paired with the
            // task's dispenser so that its variables are read when the validator runs.
            return new ValidateSsisExpressionAction(expression, VariableDispenser, Operator, ExpectedResult);
        }

        private IValidationAction DoCreateValidateRegularExpressionAction(string input,string pattern)
        {
            FireInfo($"Validate Expression : {pattern} (ExpectedResult:{ExpectedResult})");

            // The fallback is true, so an empty ExpectedResult means the pattern is expected to
            // match.
            bool expectedResult = true;
            if (!string.IsNullOrEmpty(ExpectedResult.ToString()))
            {
                expectedResult = bool.Parse(ExpectedResult.ToString());
            }

            return new ValidateRegularExpressionAction(input, pattern, expectedResult);
        }


        private IValidationAction DoCreateValidateFileExistsAction(string path)
        {
            FireInfo("Validation for File - ExpectedResult: " + ExpectedResult?.ToString() + " For " + path);
            bool expectedResult = true;
            // For example, an ExpectedResult of false expects the file not to exist. RecursiveScan
            // controls whether subfolders are searched.
            if (!string.IsNullOrEmpty(ExpectedResult.ToString()))
            {
                expectedResult = bool.Parse(ExpectedResult.ToString());
            }

            return new ValidateFileExistsAction(path, RecursiveScan,expectedResult);
        }

        private IValidationAction DoCreateValidateFolderExistsAction(string path)
        {
            FireInfo("Validation for Folder - ExpectedResult: " + ExpectedResult?.ToString() + " For " + path);
            bool expectedResult = true;
            if (!string.IsNullOrEmpty(ExpectedResult.ToString()))
            {
                expectedResult = bool.Parse(ExpectedResult.ToString());
            }

            return new ValidateFolderExistsAction(path, RecursiveScan,expectedResult);
        }

        private IValidationAction DoCreateValidateFilePropertyActionAction(string path)
        {
            FireInfo($"Validate For File Property : {FileProperty} (ExpectedResult:{ExpectedResult} Operator:{Operator}) For " + path);

            // Operator and the unconverted ExpectedResult are passed through, and the action
            // compares the selected FileProperty with them.
            return new ValidateFilePropertyAction(path, FileProperty, RecursiveScan, Operator, ExpectedResult);
        }

        private IValidationAction CreateValidateFolderPropertyActionAction(string path)
        {
            FireInfo($"Validate For Folder Property : {FolderProperty} (ExpectedResult:{ExpectedResult} Operator:{Operator}) For " + path);

            // Unlike the file property action, this one also receives SearchPattern and its regex
            // flag along with the folder path.
            return new ValidateFolderPropertyAction(path, FolderProperty, SearchPattern, IsRegXSearchPattern, RecursiveScan
                , Operator, ExpectedResult);
        }

        /// <summary>
        /// True for every action except CheckSsisExpression. Validate and DoProcess both use it to
        /// decide whether a source path is needed.
        /// </summary>
        private bool IsRequiredSourcePath {
            get { return Action != ValidationAction.CheckSsisExpression;}
        }
    }

}
