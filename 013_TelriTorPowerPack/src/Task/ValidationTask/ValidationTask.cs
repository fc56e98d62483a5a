/*
 * Runs one configured check inside an SSIS package, chosen from an SSIS expression, a regular
 * expression, file or folder existence, and a file or folder property, and delegates the pass/fail
 * handling to a validator object. Validate checks the path selection and the expression's
 * placeholders and syntax. Execute resolves the source path through its access mode, replaces
 * placeholders, picks a factory method by Action to build an IValidationAction, copies the shared
 * status, message and error settings onto it through ValidationActionBase, and calls its Validate.
 * ValidateSsisExpressionAction evaluates an expression against package variables and passes the
 * value to the base class's comparison.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.ValidationTask
{
    [DtsTask(
         DisplayName = "ZS Validation Task",
         UITypeName = "TelriTor.PowerPack.Task.ValidationTask.ValidationTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
         TaskContact = "Validation Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
         IconResource = "TelriTor.PowerPack.Resources.Task.ValidationTask.ico",
         TaskType = "DTS110")]
    [Guid("0636B2AB-D247-4EF6-8077-FF9039DACE7C")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ValidationTask : DtsBaseTask
    {
        private bool m_EnableLog = true;
        private ValidationAction m_ValidationAction;

        //Source Path
        private ValueAccessMode m_SourcePathAccessMode;
        private string m_SourcePath;
        private string m_SourcePathVariable;
        private string m_SourcePathConnection;
        //Search pattern
        private string m_SearchPattern; //*.txt or MyFile.txt
        private bool m_IsRegXSearchPattern; //Specify searchpattern is RegX Pattern or not
        //Scan subfolder
        private bool m_Recursive; //Scan subfolder same as SSIS => [Recursive] 


        //Operator and expected value to match
        private MatchOperator m_Operator;
        /// <summary>
        /// Typed as object so that one setting can serve every action: existence and regex checks
        /// parse its text as a bool, while expression and property checks pass it unchanged to the
        /// comparison with Operator.
        /// </summary>
        private object m_ExpectedResult;


        //Validation Status and Message
        private string m_CustomMessage;
        private bool m_ThrowErrorOnValidationFailure;
        private bool m_EnableSaveStatus;
        private string m_StatusVariable;
        private bool m_EnableSaveMessage;
        private string m_MessageVariable;

        private string m_Expression;

        private FileProperty m_FileProperty;

        private FolderProperty m_FolderProperty;


        /// <summary>
        /// Applying SetDefaults here means a new task evaluates an SSIS expression and expects
        /// true.
        /// </summary>
        public ValidationTask()
            : base(exceptionEvenName, resourceArea)
        {
            SetDefaults();
        }



        /// <summary>
        /// Validation you want to perform
        /// </summary>
        [Category("Settings"), Description("Validation you want to perform")]
        [TaskProperty]
        public ValidationAction Action
        {
            get { return m_ValidationAction; }
            set { m_ValidationAction = value; }
        }


        /// <summary>
        /// AccessMode for Source Path/Pattern you want to validate
        /// </summary>
        [Category("Source"), Description("AccessMode for Source Path/Pattern you want to validate")]
        [TaskProperty]
        public ValueAccessMode SourcePathAccessMode
        {
            get { return m_SourcePathAccessMode; }
            set { m_SourcePathAccessMode = value; }
        }

        /// <summary>
        /// Path/Search Pattern which you want to validate
        /// </summary>
        [Category("Source"), Description("Path/Search Pattern which you want to validate")]
        [TaskProperty]
        public string SourcePath
        {
            get { return m_SourcePath; }
            set { m_SourcePath = value; }
        }


        /// <summary>
        /// Variable name which holds Path/Pattern you want to validate
        /// </summary>
        [Category("Source"), Description("Variable name which holds Path/Pattern you want to validate")]
        [TaskProperty]
        public string SourcePathVariable
        {
            get { return m_SourcePathVariable; }
            set { m_SourcePathVariable = value; }
        }

        /// <summary>
        /// Connection name which holds path you want to validate
        /// </summary>
        [Category("Source"), Description("Connection name which holds path you want to validate")]
        [TaskProperty]
        public string SourcePathConnection
        {
            get { return m_SourcePathConnection; }
            set { m_SourcePathConnection = value; }
        }

        /// <summary>
        /// Wildcard patter for folder search (e.g. MyFile*.*)
        /// </summary>
        [Category("Source"), Description("Wildcard patter for folder search (e.g. MyFile*.*)")]
        [TaskProperty]
        public string SearchPattern
        {
            get { return m_SearchPattern; }
            set { m_SearchPattern = value; }
        }

        /// <summary>
        /// Private and without TaskProperty, so it does not appear among the task's settings; its
        /// value reaches only the folder-property validator.
        /// </summary>
        private bool IsRegXSearchPattern
        {
            get { return m_IsRegXSearchPattern; }
            set { m_IsRegXSearchPattern = value; }
        }

        [Category("Source"), Description("Scan recursive when pattern match specified")]
        [TaskProperty]
        public bool RecursiveScan
        {
            get { return m_Recursive; }
            set { m_Recursive = value; }
        }

        /// <summary>
        /// Comparison operator to be used
        /// </summary>
        [Category("Settings"), Description("")]
        [TaskProperty]
        public MatchOperator Operator
        {
            get { return m_Operator; }
            set { m_Operator = value; }
        }

        /// <summary>
        /// expected value from expression
        /// </summary>
        [Category("Settings"), Description("expected value from expression")]
        [TaskProperty]
        public object ExpectedResult
        {
            get { return m_ExpectedResult; }
            set { m_ExpectedResult = value; }
        }


        [Category("Settings"), Description("Custom error message on validation failure")]
        [TaskProperty]
        public string CustomMessage
        {
            get { return m_CustomMessage; }
            set { m_CustomMessage = value; }
        }

        [Category("Settings"), Description("Throw error on validation failure")]
        [TaskProperty]
        public bool ThrowErrorOnValidationFailure
        {
            get { return m_ThrowErrorOnValidationFailure; }
            set { m_ThrowErrorOnValidationFailure = value; }
        }

        [Category("Settings"), Description("Enable saving validation status into variable")]
        [TaskProperty]
        public bool EnableSaveStatus
        {
            get { return m_EnableSaveStatus; }
            set { m_EnableSaveStatus = value; }
        }

        [Category("Settings"), Description("Variable name which will hold validation status")]
        [TaskProperty]
        public string StatusVariable
        {
            get { return m_StatusVariable; }
            set { m_StatusVariable = value; }
        }

        [Category("Settings"), Description("Enable saving validation message into variable")]
        [TaskProperty]
        public bool EnableSaveMessage
        {
            get { return m_EnableSaveMessage; }
            set { m_EnableSaveMessage = value; }
        }

        [Category("Settings"), Description("Variable name which will hold validation message")]
        [TaskProperty]
        public string MessageVariable
        {
            get { return m_MessageVariable; }
            set { m_MessageVariable = value; }
        }

        /// <summary>
        /// SSIS Expression which you want to evaluate. Expression must be Boolean type
        /// </summary>
        [Category("Validate for Expression"), Description("SSIS Expression which you want to evaluate. Expression must be Boolean type")]
        [TaskProperty]
        public string Expression
        {
            get { return m_Expression; }
            set { m_Expression = value; }
        }


        /// <summary>
        /// File property you want to read
        /// </summary>
        [Category("Validation for File"), Description("File property you want to read")]
        [TaskProperty]
        public FileProperty FileProperty
        {
            get { return m_FileProperty; }
            set { m_FileProperty = value; }
        }

        /// <summary>
        /// Folder property you want to read
        /// </summary>
        [Category("Validation for Folder"), Description("Folder property you want to read")]
        [TaskProperty]
        public FolderProperty FolderProperty
        {
            get { return m_FolderProperty; }
            set { m_FolderProperty = value; }
        }

        /// <summary>
        /// Defaults: evaluate an SSIS expression, expect true, and throw when validation fails;
        /// FileProperty starts as FileSize.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();
            ThrowErrorOnValidationFailure = true;
            Action = ValidationAction.CheckSsisExpression;
            FileProperty = FileProperty.FileSize;
            ExpectedResult = true;
        }

        /// <summary>
        /// The base initialization runs first; the added entry lets verbose information be logged
        /// under exceptionEvenName.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add(exceptionEvenName,
                   "Verbose state information",
                   DTSLogEntryFrequency.Regular);
        }


        /// <summary>
        /// Path selection is checked first and, when it fails, its result is returned at once, so
        /// the expression checks below do not run.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult isValid = base.Validate(connections, varDispenser, events, log);
            m_EnableLog = true;

            bool dtsValidationStatus = true;

            try
            {
                if (IsPathRequired)
                {
                    DTSExecResult noPathSelected = ValidatePathSelection(Connections, VariableDispenser, Events, Log, resourceArea, SourcePathAccessMode, SourcePath, SourcePathVariable, SourcePathConnection);
                    if (noPathSelected != DTSExecResult.Success) return noPathSelected;
                }

                //For SSIS Expression
                if ((Action == ValidationAction.CheckSsisExpression || Action == ValidationAction.CheckRegularExpression)
                    && !ValidatePlaceHolders(Expression, resourceArea))
                {
                    dtsValidationStatus = false;
                }

                if (Action == ValidationAction.CheckSsisExpression && !ValidateForSsisExpression(Expression, resourceArea))
                {
                    dtsValidationStatus = false;
                }

                // When every check passes, the base result is returned unchanged.
                if (!dtsValidationStatus) isValid = DTSExecResult.Failure;
            }
            catch (Exception ex)
            {
                FireError(ex.Message);
                isValid = DTSExecResult.Failure;
            }

            return isValid;
        }


        /// <summary>
        /// Any exception from path resolution, file reading, validator creation or validation
        /// itself is caught below, reported through FireError, and ends as Failure.
        /// </summary>
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            base.Execute(connections, varDispenser, events, log, transaction);
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SSIS, LicenseType.SSIS_PRO, LicenseType.FREE, AssemblyRef.PowerPackLicenseType), LicenseType.FREE);

            m_EnableLog = true;


            try
            {
                PreExecute(connections, varDispenser, events, log);


                ValidateData();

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
        /// Resolves the base path, builds the validator for the chosen Action, copies the shared
        /// settings onto it and runs it; it returns nothing, so validation outcomes are handled
        /// inside the validator.
        /// </summary>
        private void ValidateData()
        {
            string basePath = string.Empty;
            if (IsPathRequired)
            {
                // The value comes from the direct text, a variable or a connection, depending on
                // SourcePathAccessMode, and is cast to string.
                basePath = ((string)SsisHelper.GetValueForSelectedAccessMode(SourcePathAccessMode, SourcePath, SourcePathVariable, SourcePathConnection, null, Connections, VariableDispenser, false));
                // Placeholders are replaced after resolution, so a variable or connection value
                // may itself contain them.
                basePath = ReplacePlaceHolders(basePath, false);
            }

            IValidationAction validator;

            switch (Action)
            {
                case ValidationAction.CheckSsisExpression:
                    string ssisVal = ReplacePlaceHolders(Expression, false);
                    validator = CreateSsisExpressionValidator(ssisVal);
                    break;
                case ValidationAction.CheckRegularExpression:
                    string regExp = ReplacePlaceHolders(Expression, false);
                    // With a file connection the path names a file, so its whole text becomes the
                    // regex input; with any other access mode the regex runs against the resolved
                    // value itself, e.g. a direct SourcePath of ABC-123 is matched as that literal
                    // text.
                    if (SourcePathAccessMode == ValueAccessMode.FileConnection)
                    {
                        FireInfo("Reading Content from file" + basePath);
                        basePath = FileHelper.ReadAllText(basePath);
                    }
                    validator = CreateSsisExpressionValidator(basePath, regExp);
                    break;
                case ValidationAction.CheckFileExists:
                    validator = CreateFileExistsValidator(basePath);
                    break;
                case ValidationAction.CheckFolderExists:
                    validator = CreateFolderExistsValidator(basePath);
                    break;
                case ValidationAction.CheckFileProperty:
                    validator = CreateFilePropertyValidator(basePath);
                    break;
                case ValidationAction.CheckFolderProperty:
                    validator = CreateFolderPropertyValidator(basePath);
                    break;
                default:
                    // An Action with no case here throws, and Execute reports it as a failure.
                    throw new ArgumentOutOfRangeException(Action.ToString());
            }

            //Setting Common Validation Settings
            ValidationActionBase actionBase = (ValidationActionBase)validator;
            // These shared settings must be assigned before Validate is called, since they control
            // logging, status and message variables, and whether a failed check throws.
            actionBase.Logger = this;
            actionBase.WriteVariable = WriteVariable;
            actionBase.CustomMessage = CustomMessage;
            actionBase.EnableSaveStatus = EnableSaveStatus;
            actionBase.EnableSaveMessage = EnableSaveMessage;
            actionBase.StatusVariable = StatusVariable;
            actionBase.MessageVariable = MessageVariable;
            actionBase.ThrowExceptionOnFailure = ThrowErrorOnValidationFailure;

            validator.Validate();
        }



        /// <summary>
        /// The expression is already placeholder-free; its evaluated value is compared with
        /// ExpectedResult using Operator.
        /// </summary>
        private IValidationAction CreateSsisExpressionValidator(string expression)
        {
            FireInfo(string.Format("Evaluating Expression {0} | Expecting {1}", expression, ExpectedResult));
            return new ValidateSsisExpressionAction(expression, VariableDispenser, Operator, ExpectedResult);
        } 
        
        /// <summary>
        /// Despite the shared name, this overload builds a regex validator; an empty ExpectedResult
        /// text means a match is expected, otherwise the text must parse as a bool ("True" or
        /// "false", any case) or bool.Parse throws FormatException.
        /// </summary>
        private IValidationAction CreateSsisExpressionValidator(string text, string regexExpression)
        {
            FireInfo(string.Format("Evaluating Expression {0} | Expecting {1}", regexExpression, ExpectedResult));


            bool isExpectedMatch = true;
            if (!string.IsNullOrEmpty(ExpectedResult.ToString()))
                isExpectedMatch = bool.Parse(ExpectedResult.ToString());

            return new ValidateRegularExpressionAction(text, regexExpression, isExpectedMatch);
        }

        /// <summary>
        /// ExpectedResult is read as a bool the same way as for the regex check; false makes the
        /// check pass when the file is absent. RecursiveScan is passed along to the validator.
        /// </summary>
        private IValidationAction CreateFileExistsValidator(string path)
        {
            FireInfo("Validate if file exists " +"=" + ExpectedResult + " " + path);

            bool expectedValue = true;
            if (!string.IsNullOrEmpty(ExpectedResult.ToString()))
                expectedValue = bool.Parse(ExpectedResult.ToString());

            return new ValidateFileExistsAction(path, RecursiveScan, expectedValue);
        }

        /// <summary>
        /// Uses the same bool reading of ExpectedResult as the file check, with RecursiveScan
        /// passed to the validator.
        /// </summary>
        private IValidationAction CreateFolderExistsValidator(string path)
        {
            FireInfo("Validate if folder exists " + ExpectedResult + " " + path);

            bool expectedValue = true;
            if (!string.IsNullOrEmpty(ExpectedResult.ToString()))
                expectedValue = bool.Parse(ExpectedResult.ToString());

            return new ValidateFolderExistsAction(path, RecursiveScan, expectedValue);
        }
        
        /// <summary>
        /// Property checks keep ExpectedResult as an object and compare it with the chosen
        /// FileProperty through Operator.
        /// </summary>
        private IValidationAction CreateFilePropertyValidator(string path)
        {
            FireInfo(string.Format("Validating file ({0}) {1} {2} for file {3} ", FileProperty, Operator, ExpectedResult, path));
            return new ValidateFilePropertyAction(path, FileProperty, RecursiveScan, Operator, ExpectedResult);
        }

        private IValidationAction CreateFolderPropertyValidator(string path)
        {
            FireInfo(string.Format("Validating folder ({0}) {1} {2} for folder {3} ", FolderProperty, Operator, ExpectedResult, path));
            // Unlike the file check, the folder check also receives SearchPattern and the regex
            // flag to choose which entries the property is read from.
            return new ValidateFolderPropertyAction(path, FolderProperty, SearchPattern, IsRegXSearchPattern, RecursiveScan, Operator, ExpectedResult);
        }

        /// <summary>
        /// Every action except CheckSsisExpression needs a source path, including the regex check,
        /// whose input text comes from that path.
        /// </summary>
        bool IsPathRequired { get { return Action != ValidationAction.CheckSsisExpression; } }

        
    }

    /// <summary>
    /// Wraps an SSIS expression so it can run as one IValidationAction; the operator, expected
    /// value and result handling live in ValidationActionBase.
    /// </summary>
    public class ValidateSsisExpressionAction : ValidationActionBase, IValidationAction
    {
        private string m_Expression;
        private VariableDispenser m_Vars;

        /// <summary>
        /// The operator and expected value go to the base class; the expression and variable
        /// dispenser are kept for evaluation when Validate runs.
        /// </summary>
        public ValidateSsisExpressionAction(string expression, VariableDispenser vars, MatchOperator op, object expectedValue)
            : base(op, expectedValue)
        {
            m_Expression = expression;
            m_Vars = vars;
        }

        /// <summary>
        /// Evaluation happens here rather than in the constructor, so the variables' current values
        /// at run time are used.
        /// </summary>
        public void Validate()
        {
            ExpressionEvaluator ee = new ExpressionEvaluator { Expression = m_Expression };
            object actual = ee.Evaluate(m_Vars);

            // The base overload compares the evaluated value with the expected one and handles a
            // mismatch with this message.
            Validate(actual, "Expression Condition failed.");
        }
    }


}
