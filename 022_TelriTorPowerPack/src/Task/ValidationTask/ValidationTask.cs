/*
 * Implements an SSIS task that runs one check chosen by Action: a Boolean SSIS expression, a
 * regular-expression match, a file or folder existence test, or a file or folder property
 * comparison. For every action except the SSIS expression, Execute first resolves a source path
 * through the selected access mode and substitutes placeholders in it. A factory method per action
 * builds an IValidationAction, and the shared reporting settings are copied onto it through
 * ValidationActionBase before its Validate call runs the comparison. ValidateSsisExpressionAction
 * is the expression-based action, evaluating the expression against package variables and handing
 * the result to the base comparison.
 */
using System;
using System.Linq;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;

namespace TelriTor.PowerPack.Task.ValidationTask
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsTaskAttribute(
        TaskContact = "Validation Task; Contoso Tools; SSIS PowerPack; http://www.contoso.example/support",
        DisplayName = "ZS Validation Task",
        UITypeName = "TelriTor.PowerPack.Task.ValidationTask.ValidationTaskUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
         TaskType = "DTS160",
        IconResource = "TelriTor.PowerPack.Resources.Task.ValidationTask.ico"
        )]
    [System.Runtime.InteropServices.Guid("0636B2AB-D247-4EF6-8077-FF9039DACE7C")]
    public class ValidationTask : DtsBaseTask
    {
        #region Variables
        private bool ShowComplimentMessageIfNeeded = true;
        #endregion

        #region Constructor
        public ValidationTask() : base("Validation Task", "ZS Validation Task") {
            SetDefaults();
        }
        #endregion

        #region Properties
        // Task Editor Properties Set By User
        [Category("Settings"), Description("Validation you want to perform"), TaskProperty]
        public ValidationAction Action { get; set; }
        [Category("Source"), Description("AccessMode for Source Path/Pattern you want to validate"), TaskProperty]
        public ValueAccessMode SourcePathAccessMode { get; set; }
        [Category("Source"), Description("Path/Search Pattern which you want to validate"), TaskProperty]
        public string SourcePath { get; set; }
        [Category("Source"), Description("Variable name which holds Path/Pattern you want to validate"), TaskProperty]
        public string SourcePathVariable { get; set; }
        [Category("Source"), Description("Connection name which holds path you want to validate"), TaskProperty]
        public string SourcePathConnection { get; set; }
        [Category("Source"), Description("Wildcard patter for folder search (e.g. MyFile*.*)"), TaskProperty]
        public string SearchPattern { get; set; }
        private bool IsRegXSearchPattern { get; set; }

        [Category("Source"), Description("Scan recursive when pattern match specified"), TaskProperty]
        public bool RecursiveScan { get; set; }


        [Category("Settings"), Description(""), TaskProperty]
        public MatchOperator Operator { get; set; }
        /// <summary>
        /// Passed unchanged to the SSIS-expression and property actions, but the regex and exists
        /// actions turn its text into a bool with bool.Parse. There it must be non-null and must
        /// read True or False in any letter case, or be empty, which counts as true.
        /// </summary>
        [Category("Settings"), Description("expected value from expression"), TaskProperty]
        public object ExpectedResult { get; set; }

        [Category("Settings"), Description("Custom error message on validation failure"), TaskProperty]
        public string CustomMessage { get; set; }

        [Category("Settings"), Description("Throw error on validation failure"), TaskProperty]
        public bool ThrowErrorOnValidationFailure { get; set; }

        [Category("Settings"), Description("Enable saving validation status into variable"), TaskProperty]
        public bool EnableSaveStatus { get; set; }

        [Category("Settings"), Description("Variable name which will hold validation status"), TaskProperty]
        public string StatusVariable { get; set; }

        [Category("Settings"), Description("Enable saving validation message into variable"), TaskProperty]
        public bool EnableSaveMessage { get; set; }

        [Category("Settings"), Description("Variable name which will hold validation message"), TaskProperty]
        public string MessageVariable { get; set; }

        [Category("Validate for Expression"), Description("SSIS Expression which you want to evaluate. Expression must be Boolean type"), TaskProperty]
        public string Expression { get; set; }

        [Category("Validation for File"), Description("File property you want to read"), TaskProperty]
        public FileProperty FileProperty { get; set; }

        [Category("Validation for Folder"), Description("Folder property you want to read"), TaskProperty]
        public FolderProperty FolderProperty { get; set; }
        #endregion

        #region Protected Methods
        /// <summary>
        /// A new task is an SSIS expression check expecting true, with
        /// ThrowErrorOnValidationFailure on and Size as the file property to read.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();

            ThrowErrorOnValidationFailure = true;
            Action = ValidationAction.CheckSsisExpression;
            FileProperty = FileProperty.Size;
            ExpectedResult = true;
        }
        #endregion

        #region Public Methods
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add("Validation Task", "Completed Validation Task Successfully", DTSLogEntryFrequency.Occasional);
        }

        #endregion


        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult results = base.Validate(connections, varDispenser, events, log);
            ShowComplimentMessageIfNeeded = true;

            bool status = true;
            try
            {
                // Path checks run for every action except CheckSsisExpression; a non-success
                // result returns at once and skips the expression checks below.
                if (IsPathSelectionRequired)
                {
                    // Uses the task's own Connections, VariableDispenser, Events and Log members
                    // rather than this method's parameters.
                    DTSExecResult valResult = ValidatePathSelection(Connections, VariableDispenser, Events, Log, "Source", SourcePathAccessMode, SourcePath, SourcePathVariable, SourcePathConnection, true);
                    if (valResult != DTSExecResult.Success) return valResult;
                }

                // The regex action also keeps its pattern in Expression, so its placeholders are
                // checked here; only the SSIS action gets the expression syntax check.
                if (Action == ValidationAction.CheckSsisExpression || Action == ValidationAction.CheckRegularExpression)
                    if (!ValidatePlaceHolders(Expression, "Expression")) status = false;

                if (Action == ValidationAction.CheckSsisExpression)
                    if (!ValidateForSsisExpression(Expression, "Expression", "")) status = false;



                // Success needs both the base class result and every check above to pass.
                results = (status && results == DTSExecResult.Success) ? DTSExecResult.Success : DTSExecResult.Failure;
            }
            catch (Exception ex)
            {
                FireError(ex.Message);
                results = DTSExecResult.Failure;
            }
            return results;
        }

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            base.Execute(connections, varDispenser, events, log, transaction);
            // Unlike checks that accept any license, this task accepts only the Pro, Pro_Special
            // and Trial_Pro types.
            CheckLicenseDts(validNonTrialTypes: LicenseType.Pro | LicenseType.Pro_Special | LicenseType.Trial_Pro);

            ShowComplimentMessageIfNeeded = true;


            try
            {
                PreExecute(connections, varDispenser, events, log);

                // A failed check signals failure by throwing (when ThrowErrorOnValidationFailure
                // is on) or by any other exception; the catch turns it into FireError and Failure.
                ExecuteInternal();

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



        private void ExecuteInternal() {

            IValidationAction action;

            string path = string.Empty;
            // For CheckSsisExpression the path stays an empty string and is never read.
            if (IsPathSelectionRequired)
            {
                // The cast requires the selected source (direct value, variable or connection) to
                // yield a string.
                path = (string)SsisHelper.GetValueForSelectedAccessMode(SourcePathAccessMode, SourcePath, SourcePathVariable, SourcePathConnection, null, Connections, VariableDispenser);
                path = ReplacePlaceHolders(path);
            }


            switch (Action)
            {
                case ValidationAction.CheckSsisExpression:
                    string expression = ReplacePlaceHolders(Expression);
                    action = CreateSsisExpressionAction(expression);
                    break;
                case ValidationAction.CheckRegularExpression:
                    string pattern = ReplacePlaceHolders(Expression);

                    // With FileOrUrl the regex is matched against the file's text, not its path.
                    // With another access mode, for example a variable holding "ABC-123", the
                    // pattern runs against that resolved value itself.
                    if (SourcePathAccessMode == ValueAccessMode.FileOrUrl)
                    {
                        FireInfo("Reading file content from Path => " + path);
                        path = TelriTor.Common.FileHelper.ReadAllText(path);
                    }

                    action = CreateRegularExpressionAction(path, pattern);
                    break;

                case ValidationAction.CheckFileExists:                                   
                    action = CreateFileExistsActionAction(path);
                    break;

                case ValidationAction.CheckFolderExists:                
                    action = CreateFolderExistsActionAction(path);
                    break;

                case ValidationAction.CheckFileProperty:
                    action = CreateFilePropertyAction(path);
                    break;
                case ValidationAction.CheckFolderProperty:
                    action = CreateFolderPropertyAction(path);
                    break;
                // An Action value without a case throws with its name as the parameter name;
                // Execute catches it and returns Failure.
                default: throw new ArgumentOutOfRangeException(Action.ToString());
            }

            // Every action built above must derive from ValidationActionBase or this cast throws.
            // The shared settings are copied before Validate because they decide how its result is
            // logged, stored in variables and raised.
            ValidationActionBase actionBase = (ValidationActionBase)action;
            // Routes the action's log messages through this task to the SSIS log.
            actionBase.Logger = this; //Log to SSIS log
            // Passes this task's variable-writing method as a delegate, so the action can store
            // status and message without its own variable access.
            actionBase.WriteVariable = WriteVariable;
            actionBase.CustomMessage = CustomMessage;
            actionBase.EnableSaveStatus = EnableSaveStatus;
            actionBase.EnableSaveMessage = EnableSaveMessage;
            actionBase.StatusVariable = StatusVariable;
            actionBase.MessageVariable = MessageVariable;
            actionBase.ThrowExceptionOnFailure = ThrowErrorOnValidationFailure;
            
            action.Validate();
        }

       

        private IValidationAction CreateSsisExpressionAction(string expression)
        {
            FireInfo(string.Format("SSIS Expression Evaluation: Value={0}. Expected Value={1}", expression, ExpectedResult));
            return new ValidateSsisExpressionAction(expression, VariableDispenser, Operator, ExpectedResult);
        }

        private IValidationAction CreateRegularExpressionAction(string path, string pattern)
        {
            FireInfo(string.Format("SSIS Expression Evaluation: Value={0}. Expected Value={1}", pattern, ExpectedResult));

            // Example: an empty ExpectedResult keeps true, "false" or "FALSE" gives false, and
            // "yes" throws FormatException, which fails the task.
            bool expectvalue = true;
            if (!string.IsNullOrEmpty(ExpectedResult.ToString()))
                expectvalue = bool.Parse(ExpectedResult.ToString());

            return new ValidateRegularExpressionAction(path, pattern, expectvalue);
        }

        private IValidationAction CreateFileExistsActionAction(string path)
        {
            FireInfo("File exists validation. Expected Result " + ExpectedResult + " Path :" + path);


            bool expectvalue = true;
            if (!string.IsNullOrEmpty(ExpectedResult.ToString()))
                expectvalue = bool.Parse(ExpectedResult.ToString());

            return new ValidateFileExistsAction(path, RecursiveScan, expectvalue);
        }

        private IValidationAction CreateFolderExistsActionAction(string path)
        {
            FireInfo("Folder exists validation. Expected Result " + ExpectedResult + " Path :" + path);

            bool expectvalue = true;
            if (!string.IsNullOrEmpty(ExpectedResult.ToString()))
                expectvalue = bool.Parse(ExpectedResult.ToString());

            return new ValidateFolderExistsAction(path, RecursiveScan, expectvalue);
        }

        private IValidationAction CreateFilePropertyAction(string path)
        {
            FireInfo(string.Format("File Property Validation. Property={0}, Path={3}, Operator={1}, ExpectedValue={2}, ", FileProperty, Operator, ExpectedResult, path));
            return new ValidateFilePropertyAction(path, FileProperty, RecursiveScan, Operator, ExpectedResult);
        }

        private IValidationAction CreateFolderPropertyAction(string path)
        {
            FireInfo(string.Format("Folder Property Validation. Property={0}, Path={3}, Operator={1}, ExpectedValue={2}, ", FolderProperty, Operator, ExpectedResult, path));

            // SearchPattern and the pattern flag reach only this action; other actions receive the
            // path and the recursion flag but not the pattern.
            return new ValidateFolderPropertyAction(path, FolderProperty, SearchPattern, IsRegXSearchPattern, RecursiveScan, Operator, ExpectedResult);
        }


        /// <summary>
        /// Both Validate and ExecuteInternal use this test, so the path validated at design time is
        /// the one resolved at run time.
        /// </summary>
        private bool IsPathSelectionRequired {
            get {
                return Action != ValidationAction.CheckSsisExpression;
            }
        }

    }

    /// <summary>
    /// Validation action that evaluates an SSIS expression against the package's variables when
    /// Validate is called, then leaves the comparison with the operator and expected value to
    /// ValidationActionBase.
    /// </summary>
    public class ValidateSsisExpressionAction : ValidationActionBase, IValidationAction
    {

        private string expression;
        private VariableDispenser vars;


        /// <summary>
        /// The operator and expected value go to the base class, which performs the comparison;
        /// only the expression text and variable access are kept here.
        /// </summary>
        public ValidateSsisExpressionAction(string expression, VariableDispenser vars, MatchOperator op, object expectedValue) : base(op, expectedValue)
        {
            this.expression = expression;
            this.vars = vars;
        }

        /// <summary>
        /// The expression is evaluated at call time, so it sees variable values as of execution;
        /// the result is passed to the base comparison as returned, without conversion, with "SSIS
        /// Expression" as its label.
        /// </summary>
        public void Validate()
        {
            ExpressionEvaluator eval = new ExpressionEvaluator()
            {
                Expression = expression
            };
            object ret = eval.Evaluate(vars);

            object value = ret;


            base.Validate(value, "SSIS Expression");
        }
    }
}
