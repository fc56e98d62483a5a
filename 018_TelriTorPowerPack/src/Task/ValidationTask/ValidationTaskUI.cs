/*
 * Provides the editor page for a validation task and the dialog host that shows it.
 * ValidationTaskPage fills its controls from the task in LoadUI and copies them back in SaveUI.
 * Changing the action, the operator or a file or folder property calls RefreshUI, which shows or
 * hides panels for the chosen action, relabels the path selector and locks the operator to Eq for
 * true/false comparisons. Changing the action or a property also first resets the comparison value
 * to a default of the new type. The IsInitializeUI flag stops these handlers from running while
 * controls are filled in code. ValidationTaskUI builds the dialog with this page as its only page.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.Web;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
#endregion

namespace TelriTor.PowerPack.Task.ValidationTask
{
    #region ValidationTaskPage

    public class ValidationTaskPage : BaseTaskPage, IDTSPersistSupport
    {
        /// <summary>
        /// Set during construction and LoadUI. Every change handler returns at once while it is
        /// set, so filling controls in code does not reset the comparison value or run RefreshUI
        /// partway through a load.
        /// </summary>
        private bool IsInitializeUI;

        private IContainer components = null;
        private ComboBox cboAction;
        private Label label9;
        private Panel panelSQL;
        private Label label7;
        private PathTextBox txtSQL;
        private Label label3;
        private ValueControl txtValueForCompare;
        private Label label8;
        private ComboBox cmboOperator;
        private Panel panelCompareMode;
        private Label lblFile;
        private ComboBox cboFileProp;
        private CheckBox chkSaveMessage;
        private Label lblSaveMsgVar;
        private VariablePicker txtSaveMsgVar;
        private Label lblRetryCount;
        private TextBox txtCustomMsg;
        private CheckBox chkThrowError;
        private TabControl tabControl1;
        private TabPage tabPageMessage;
        private TabPage tabPageStatus;
        private CheckBox chkStatus;
        private Label lblSaveSaveVar;
        private VariablePicker vpVariablesForStatus;
        private ComboBox cboFolderProp;
        private PathSelection ucSourcePath;

        /// <summary>
        /// The order matters: controls must exist before defaults are set and before handlers are
        /// attached. The flag stays set until all three steps finish.
        /// </summary>
        public ValidationTaskPage(UIBase ui) : base(ui, A.a.go(2239))
        {
            IsInitializeUI = true;
            InitializeComponent();
            IntitializeDefaultControls();
            AttachEvents();
            IsInitializeUI = false;
        }

        private void IntitializeDefaultControls()
        {
            // True matches the Boolean TypeCode that the designer gives this control.
            txtValueForCompare.SetValue(true);
            chkThrowError.Checked = true;
        }

        private void AttachEvents()
        {
            cboAction.SelectedIndexChanged += new EventHandler(cboAction_SelectedIndexChanged);
            cmboOperator.SelectedIndexChanged += new EventHandler(cmboOperator_SelectedIndexChanged);
            cboFileProp.SelectedIndexChanged += new EventHandler(cboFileProp_SelectedIndexChanged);
            cboFolderProp.SelectedIndexChanged += new EventHandler(cboFolderProp_SelectedIndexChanged);
            chkStatus.CheckedChanged += new EventHandler(chkStatus_CheckedChanged);
            // This check box only needs the panel enabled or disabled again, so it shares the
            // refresh-only handler and does not reset the comparison value.
            chkSaveMessage.CheckedChanged += new EventHandler(OnUIPropChanged);
        }

        private void OnUIPropChanged(object sender, EventArgs e)
        {
            if (IsInitializeUI) return;
            try
            {
                RefreshUI();
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
        }

        private void chkStatus_CheckedChanged(object sender, EventArgs e)
        {
            if (IsInitializeUI) return;
            try
            {
                RefreshUI();
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
        }

        /// <summary>
        /// Picks a default of the type the current action and property compare. Boolean is checked
        /// first, then numeric, then date, and anything else gets an empty string. For example,
        /// CheckFileProperty with SizeInKB gives 0, and CheckFolderProperty with DateCreated gives
        /// the current time.
        /// </summary>
        private void ResetValueForCompare()
        {
            if (IsBoolCompare)
            {
                txtValueForCompare.SetValue(true);
            }
            else if (IsNumericCompare)
            {
                txtValueForCompare.SetValue(0);
            }
            else if (IsDateCompare)
            {
                txtValueForCompare.SetValue(System.DateTime.Now);
            }
            else
            {
                txtValueForCompare.SetValue("");
            }
        }

        private void cmboOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsInitializeUI) return;
            try
            {
                RefreshUI();
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
        }

        /// <summary>
        /// The action decides the type of the comparison value, so the value is reset before the
        /// refresh. The operator handler above only refreshes and keeps the value already entered.
        /// </summary>
        private void cboAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsInitializeUI) return;
            try
            {
                ResetValueForCompare();
                RefreshUI();
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
        }

        /// <summary>
        /// Passes an empty string to SetError, which clears any shown error, and returns true when
        /// that string is empty.
        /// </summary>
        public bool ValidateUI()
        {
            string error = String.Empty;
            SetError(error);

            if (String.IsNullOrEmpty(error))
                return true;
            else
                return false;
        }

        public ValidationTask InnerTask
        {
            get
            {
                // The cast throws InvalidCastException if the host's inner object is not a
                // ValidationTask.
                return (ValidationTask) this.Task.InnerObject;
            }
        }

        /// <summary>
        /// Copies every control to the task, including controls hidden for the current action, so
        /// earlier settings are kept. If a step throws, properties already assigned stay on the
        /// task, the error is shown and false is returned.
        /// </summary>
        public bool SaveUI()
        {
            try
            {
                ValidationTask task = InnerTask;
                task.Action = SelectedAction;
                task.Operator = SelectedOperator;
                if (IsBoolCompare)
                {
                    // The value goes through its string form, so "True" or "False" becomes a real
                    // bool. Any other text makes bool.Parse throw, and the catch block handles it.
                    task.ExpectedResult = bool.Parse(txtValueForCompare.GetValue().ToString());
                }
                else
                {
                    task.ExpectedResult = txtValueForCompare.GetValue();
                }
                task.EnableSaveMessage = chkSaveMessage.Checked;
                task.EnableSaveStatus = chkStatus.Checked;
                task.StatusVariable = vpVariablesForStatus.SelectedVariableName;
                task.MessageVariable = txtSaveMsgVar.SelectedVariableName;
                task.ThrowErrorOnValidationFailure = chkThrowError.Checked;
                task.Expression = txtSQL.Text;
                task.SourcePathAccessMode = ucSourcePath.SelectedPathAccessMode;
                task.SourcePath = ucSourcePath.SelectedPathDirectValue;
                task.SourcePathConnection = ucSourcePath.SelectedPathConnectionId;
                task.SourcePathVariable = ucSourcePath.SelectedPathVariable;
                task.RecursiveScan = ucSourcePath.SelectedRecursive;
                task.FileProperty = FileProp;
                task.FolderProperty = FolderProp;
                task.CustomMessage = txtCustomMsg.Text;
                return true;
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
            return false;
        }

        private FileProperty FileProp
        {
            // Unboxing a null SelectedValue throws, so this property can only be read after
            // LoadComboFromEnum has filled the combo. The three casts below follow the same rule.
            get { return (FileProperty)cboFileProp.SelectedValue; }
        }

        private FolderProperty FolderProp
        {
            get { return (FolderProperty)cboFolderProp.SelectedValue; }
        }

        private MatchOperator SelectedOperator
        {
            get { return (MatchOperator)cmboOperator.SelectedValue; }
        }

        private ValidationAction SelectedAction
        {
            get { return (ValidationAction)cboAction.SelectedValue; }
        }

        public bool LoadUI()
        {
            // Set for the whole load so that filling the combos and check boxes does not fire the
            // refresh and reset handlers. The finally block clears it even when loading fails.
            IsInitializeUI = true;
            try
            {
                ValidationTask task = InnerTask;
                UIHelper.LoadComboFromEnum(cboAction, typeof (ValidationAction), task.Action);
                UIHelper.LoadComboFromEnum(cmboOperator, typeof (MatchOperator), task.Operator);

                // Runs before SetupValueControl and RefreshUI, so the stored value is shown as
                // saved and not replaced by a type default.
                SetValueForCompare(task.ExpectedResult);
                chkSaveMessage.Checked = task.EnableSaveMessage;
                chkStatus.Checked = task.EnableSaveStatus;
                vpVariablesForStatus.LoadVariablesForBoolTypes(VariableService, this.Task, Variables, task.StatusVariable);
                txtSaveMsgVar.LoadVariablesForStringAndObjTypes(false, VariableService, Task, Variables, task.MessageVariable);
                chkThrowError.Checked = task.ThrowErrorOnValidationFailure;
                // Placeholders are set before the text is assigned, so the text box knows them
                // when the expression arrives.
                txtSQL.SetPlaceholders(Placeholders);
                txtSQL.Text = task.Expression;
                SetupValueControl();
                LoadSourcePath(task);
                // The property combos are filled before RefreshUI, because IsBoolCompare and the
                // other type checks read FileProp and FolderProp.
                UIHelper.LoadComboFromEnum(cboFileProp,typeof (FileProperty),task.FileProperty);
                UIHelper.LoadComboFromEnum(cboFolderProp, typeof(FolderProperty), task.FolderProperty);
                txtCustomMsg.Text = task.CustomMessage;
                RefreshUI();
                return true;
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
            finally
            {
                IsInitializeUI = false;
            }
            return false;
        }

        /// <summary>
        /// Sets up the path selector from the task's access mode, variable, connection, direct path
        /// and recursive flag. Overwrite handling, filters, edit-as and logical path editing are
        /// fixed values. The variable placeholders it receives come from the task's variables.
        /// </summary>
        private void LoadSourcePath(ValidationTask task)
        {
            string source = A.a.go(44224);
            bool includeFullPath = true;
            bool captChange = false;
            bool exChange = false;
            bool recSc = task .RecursiveScan ;
            OverwriteAction ow = OverwriteAction.Rename;
            bool filtersVisible = false;
            Dictionary<string, string> placeholders = SsisHelper.GetVariablePlaceholders(Variables,true);
            ucSourcePath.PopulateData(task.SourcePathAccessMode, false, true, true, true, includeFullPath, captChange, exChange, Variables, Connections, false, source, task.SourcePathVariable, task.SourcePathConnection, task.SourcePath, "", recSc, ow, filtersVisible, typeof (System.String),VariableService,ConnectionService,Task,builtInAutoCompleteTypes: AutoCompleteSource.FileSystem,clientHistoryKey: A.a.go(17406),enableEditAs: false,logicalPathEditorEnable: false, placeholders:placeholders);
        }

        void SetupValueControl()
        {
            // Casts the host Task to DtsContainer to reach its variables and variable dispenser.
            // The parser replaces variable references in the text, with Boolean as the target
            // type.
            Func<object, string> customParser = (obj) => SsisHelper.ReplaceVars(((Microsoft.SqlServer.Dts.Runtime.DtsContainer)this.Task).Variables, ((Microsoft.SqlServer.Dts.Runtime.DtsContainer)this.Task).VariableDispenser, obj.ToString(), typeof(System.Boolean));
            txtSQL.SetGetValueAction(customParser); //Provide function that returns value for parsing purpose
        }

        /// <summary>
        /// Calls the SetValue overload that matches the stored object's runtime type. Null becomes
        /// an empty string. A type with no overload falls through to ToString; for example, a boxed
        /// long 1024 uses the long overload, while a decimal 1.5 is shown as the string "1.5".
        /// </summary>
        private void SetValueForCompare(object value)
        {
            if (value == null)
            {
                txtValueForCompare.SetValue("");
            }
            else if (value is System.DateTime)
            {
                txtValueForCompare.SetValue((System.DateTime)value);
            }
            else if (value is int)
            {
                txtValueForCompare.SetValue((int)value);
            }
            else if (value is long)
            {
                txtValueForCompare.SetValue((long)value);
            }
            else if (value is bool)
            {
                txtValueForCompare.SetValue((bool)value);
            }
            else
            {
                txtValueForCompare.SetValue(value.ToString());
            }
        }

        private void LockOperator()
        {
            // Setting SelectedValue in code can fire the operator handler, which returns early
            // while IsInitializeUI is set.
            cmboOperator.SelectedValue = MatchOperator.Eq;
            cmboOperator.Enabled = false;
        }

        private void RefreshUI()
        {
            // The path selector is hidden only for CheckSsisExpression. That action works on the
            // expression text alone.
            ucSourcePath.Visible = this.SelectedAction != ValidationAction.CheckSsisExpression;
            bool panelFileVisible = SelectedAction == ValidationAction.CheckFileProperty || SelectedAction == ValidationAction.CheckFolderProperty;
            panelCompareMode.Visible = panelFileVisible;
            panelSQL.Visible = SelectedAction == ValidationAction.CheckSsisExpression || SelectedAction == ValidationAction.CheckRegularExpression;

            if (SelectedAction == ValidationAction.CheckRegularExpression)
            {
                // For regular expressions the panel sits below the path selector, because both are
                // visible. In the else branch it takes the path selector's top, which fills the
                // space left when the path selector is hidden for CheckSsisExpression.
                panelSQL.Top = ucSourcePath.Top + ucSourcePath.Height;
                txtSQL.SetBrowseActionForSyntaxEdit();
                // Removes the variable-substitution parser for regular expression text. The else
                // branch puts it back through SetupValueControl when the action changes.
                txtSQL.SetGetValueAction(null);

                ucSourcePath.ConnectionLabel = A.a.go(44251);
                ucSourcePath.PathAccessModeLable = A.a.go(17846);
                ucSourcePath.PathTextBoxControl.BrowseButton.Visible = false;
                ucSourcePath.DirectLabel = A.a.go(44282);
                ucSourcePath.SupportRecursiveOption = false;
                ucSourcePath.VariableLabel = A.a.go(44293);

            }
            else
            {
                // Browsing and recursion are turned back on here because the regular expression
                // branch turns them off. CheckSsisExpression is skipped since its path selector is
                // hidden.
                if (SelectedAction != ValidationAction.CheckSsisExpression)
                {
                    ucSourcePath.PathTextBoxControl.BrowseButton.Visible = true;
                    ucSourcePath.SupportRecursiveOption = true;
                }
                panelSQL.Top = ucSourcePath.Top;
                ucSourcePath.DirectLabel = A.a.go(17723);
                ucSourcePath.ConnectionLabel = A.a.go(44251);
                ucSourcePath.PathAccessModeLable = A.a.go(17692);
                ucSourcePath.VariableLabel = A.a.go(17732);
                SetupValueControl();
            }

            if (panelFileVisible)
            {

                // Both combos sit at the same location in the panel, so exactly one of them is
                // shown for a file or folder property action.
                cboFileProp.Visible = SelectedAction == ValidationAction.CheckFileProperty;
                cboFolderProp.Visible = SelectedAction == ValidationAction.CheckFolderProperty;
            }
            // The operator is enabled on every refresh before it may be locked again. Switching
            // from a true/false comparison to a numeric one therefore unlocks it.
            cmboOperator.Enabled = true;

            if (IsBoolCompare)
                LockOperator();

            // Each variable picker can be used only while its check box is checked.
            vpVariablesForStatus.Enabled = chkStatus.Checked;
            txtSaveMsgVar.Enabled = chkSaveMessage.Checked;
        }

        bool IsBoolCompare
        {
            // True for regex, file-exists and folder-exists checks, and for a file or folder
            // property check on Exists.
            get { return (SelectedAction == ValidationAction.CheckRegularExpression || SelectedAction == ValidationAction.CheckFileExists || SelectedAction == ValidationAction.CheckFolderExists || (SelectedAction == ValidationAction.CheckFileProperty && FileProp == FileProperty.Exists) || (SelectedAction == ValidationAction.CheckFolderProperty && FolderProp == FolderProperty.Exists)); }
        }

        bool IsNumericCompare
        {
            // Numeric for file sizes in bytes, KB or MB, and for folder size in bytes or file
            // count. For example, CheckFolderProperty with FileCount is numeric.
            get { return ((SelectedAction == ValidationAction.CheckFileProperty && (FileProp == FileProperty.SizeInBytes || FileProp == FileProperty.SizeInKB || FileProp == FileProperty.SizeInMB)) || (SelectedAction == ValidationAction.CheckFolderProperty && (FolderProp == FolderProperty.SizeInBytes || FolderProp == FolderProperty.FileCount))); }
        }

        bool IsDateCompare
        {
            // A date comparison applies only to created or modified dates of a file or folder.
            get { return ((SelectedAction == ValidationAction.CheckFileProperty && (FileProp == FileProperty.DateCreated || FileProp == FileProperty.DateModified)) || (SelectedAction == ValidationAction.CheckFolderProperty && (FolderProp == FolderProperty.DateCreated || FolderProp == FolderProperty.DateModified))); }
        }

        public override string ToString()
        {
            // Returns the same looked-up string that the constructor passes to the base page.
            return A.a.go(2239);
        }

        private void cboFileProp_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsInitializeUI) return;
            try
            {
                // Changing the property can change the value type. For example, moving from Exists
                // to DateModified replaces true with the current time.
                ResetValueForCompare();
                RefreshUI();
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
        }

        private void cboFolderProp_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsInitializeUI) return;
            try
            {
                ResetValueForCompare();
                RefreshUI();
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboAction = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.panelSQL = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.txtSQL = new TelriTor.Common.UI.Controls.PathTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtValueForCompare = new TelriTor.Common.UI.Controls.ValueControl();
            this.label8 = new System.Windows.Forms.Label();
            this.cmboOperator = new System.Windows.Forms.ComboBox();
            this.panelCompareMode = new System.Windows.Forms.Panel();
            this.lblFile = new System.Windows.Forms.Label();
            this.cboFileProp = new System.Windows.Forms.ComboBox();
            this.chkSaveMessage = new System.Windows.Forms.CheckBox();
            this.lblSaveMsgVar = new System.Windows.Forms.Label();
            this.txtSaveMsgVar = new TelriTor.PowerPack.Controls.VariablePicker();
            this.lblRetryCount = new System.Windows.Forms.Label();
            this.txtCustomMsg = new System.Windows.Forms.TextBox();
            this.chkThrowError = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageStatus = new System.Windows.Forms.TabPage();
            this.chkStatus = new System.Windows.Forms.CheckBox();
            this.lblSaveSaveVar = new System.Windows.Forms.Label();
            this.vpVariablesForStatus = new TelriTor.PowerPack.Controls.VariablePicker();
            this.tabPageMessage = new System.Windows.Forms.TabPage();
            this.cboFolderProp = new System.Windows.Forms.ComboBox();
            this.ucSourcePath = new TelriTor.PowerPack.Controls.PathSelection();
            this.panelSQL.SuspendLayout();
            this.panelCompareMode.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageStatus.SuspendLayout();
            this.tabPageMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // cboAction
            // 
            this.cboAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAction.FormattingEnabled = true;
            this.cboAction.Location = new System.Drawing.Point(12, 27);
            this.cboAction.Name = "cboAction";
            this.cboAction.Size = new System.Drawing.Size(322, 21);
            this.cboAction.TabIndex = 0;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(9, 11);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(89, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "Validation Action";
            // 
            // panelSQL
            // 
            this.panelSQL.Controls.Add(this.label7);
            this.panelSQL.Controls.Add(this.txtSQL);
            this.panelSQL.Location = new System.Drawing.Point(7, 58);
            this.panelSQL.Name = "panelSQL";
            this.panelSQL.Size = new System.Drawing.Size(368, 48);
            this.panelSQL.TabIndex = 19;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 7);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(230, 13);
            this.label7.TabIndex = 9;
            this.label7.Text = "File name or filter on selected folder (Open Ctrl+F3)";
            // 
            // txtSQL
            // 
            this.txtSQL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSQL.Location = new System.Drawing.Point(6, 23);
            this.txtSQL.Name = "txtSQL";
            this.txtSQL.Size = new System.Drawing.Size(356, 22);
            this.txtSQL.SupportPlaceHolders = false;
            this.txtSQL.TabIndex = 8;
            this.txtSQL.WaterMarkText = "*.csv";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(104, 190);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 13);
            this.label3.TabIndex = 22;
            this.label3.Text = "ValueForCompare";
            // 
            // txtValueForCompare
            // 
            this.txtValueForCompare.Location = new System.Drawing.Point(107, 206);
            this.txtValueForCompare.Name = "txtValueForCompare";
            this.txtValueForCompare.Size = new System.Drawing.Size(147, 25);
            this.txtValueForCompare.TabIndex = 23;
            this.txtValueForCompare.TypeCode = System.TypeCode.Boolean;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(9, 190);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(51, 13);
            this.label8.TabIndex = 25;
            this.label8.Text = "Operator";
            // 
            // cmboOperator
            // 
            this.cmboOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmboOperator.FormattingEnabled = true;
            this.cmboOperator.Location = new System.Drawing.Point(12, 206);
            this.cmboOperator.Name = "cmboOperator";
            this.cmboOperator.Size = new System.Drawing.Size(86, 21);
            this.cmboOperator.TabIndex = 24;
            // 
            // panelCompareMode
            // 
            this.panelCompareMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelCompareMode.Controls.Add(this.lblFile);
            this.panelCompareMode.Controls.Add(this.cboFileProp);
            this.panelCompareMode.Controls.Add(this.cboFolderProp);
            this.panelCompareMode.Location = new System.Drawing.Point(7, 56);
            this.panelCompareMode.Name = "panelCompareMode";
            this.panelCompareMode.Size = new System.Drawing.Size(368, 175);
            this.panelCompareMode.TabIndex = 21;
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(1, 84);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(140, 13);
            this.lblFile.TabIndex = 12;
            this.lblFile.Text = "File / Folder attribute on file";
            // 
            // cboFolderProp
            // 
            this.cboFolderProp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFolderProp.FormattingEnabled = true;
            this.cboFolderProp.Location = new System.Drawing.Point(5, 101);
            this.cboFolderProp.Name = "cboFolderProp";
            this.cboFolderProp.Size = new System.Drawing.Size(190, 21);
            this.cboFolderProp.TabIndex = 13;
            this.cboFolderProp.SelectedIndexChanged += new System.EventHandler(this.cboFolderProp_SelectedIndexChanged);
            // 
            // cboFileProp
            // 
            this.cboFileProp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFileProp.FormattingEnabled = true;
            this.cboFileProp.Location = new System.Drawing.Point(5, 101);
            this.cboFileProp.Name = "cboFileProp";
            this.cboFileProp.Size = new System.Drawing.Size(190, 21);
            this.cboFileProp.TabIndex = 11;
            // 
            // chkThrowError
            // 
            this.chkThrowError.AutoSize = true;
            this.chkThrowError.Location = new System.Drawing.Point(10, 65);
            this.chkThrowError.Name = "chkThrowError";
            this.chkThrowError.Size = new System.Drawing.Size(157, 17);
            this.chkThrowError.TabIndex = 11;
            this.chkThrowError.Text = A.a.go(44875);
            this.chkThrowError.UseVisualStyleBackColor = true;
            // 
            // txtCustomMsg
            // 
            this.txtCustomMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCustomMsg.Location = new System.Drawing.Point(102, 63);
            this.txtCustomMsg.Name = "txtCustomMsg";
            this.txtCustomMsg.Size = new System.Drawing.Size(329, 20);
            this.txtCustomMsg.TabIndex = 12;
            // 
            // lblRetryCount
            // 
            this.lblRetryCount.AutoSize = true;
            this.lblRetryCount.Location = new System.Drawing.Point(8, 67);
            this.lblRetryCount.Name = "lblRetryCount";
            this.lblRetryCount.Size = new System.Drawing.Size(88, 13);
            this.lblRetryCount.TabIndex = 13;
            this.lblRetryCount.Text = A.a.go(44971);
            // 
            // txtSaveMsgVar
            // 
            this.txtSaveMsgVar.Location = new System.Drawing.Point(102, 33);
            this.txtSaveMsgVar.Name = "txtSaveMsgVar";
            this.txtSaveMsgVar.Size = new System.Drawing.Size(227, 27);
            this.txtSaveMsgVar.TabIndex = 14;
            // 
            // lblSaveMsgVar
            // 
            this.lblSaveMsgVar.AutoSize = true;
            this.lblSaveMsgVar.Location = new System.Drawing.Point(8, 38);
            this.lblSaveMsgVar.Name = "lblSaveMsgVar";
            this.lblSaveMsgVar.Size = new System.Drawing.Size(91, 13);
            this.lblSaveMsgVar.TabIndex = 15;
            this.lblSaveMsgVar.Text = A.a.go(45051);
            // 
            // chkSaveMessage
            // 
            this.chkSaveMessage.AutoSize = true;
            this.chkSaveMessage.Location = new System.Drawing.Point(10, 11);
            this.chkSaveMessage.Name = "chkSaveMessage";
            this.chkSaveMessage.Size = new System.Drawing.Size(196, 17);
            this.chkSaveMessage.TabIndex = 16;
            this.chkSaveMessage.Text = A.a.go(45125);
            this.chkSaveMessage.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPageStatus);
            this.tabControl1.Controls.Add(this.tabPageMessage);
            this.tabControl1.Location = new System.Drawing.Point(11, 236);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(364, 117);
            this.tabControl1.TabIndex = 29;
            // 
            // tabPageStatus
            // 
            this.tabPageStatus.Controls.Add(this.chkStatus);
            this.tabPageStatus.Controls.Add(this.chkThrowError);
            this.tabPageStatus.Controls.Add(this.lblSaveSaveVar);
            this.tabPageStatus.Controls.Add(this.vpVariablesForStatus);
            this.tabPageStatus.Location = new System.Drawing.Point(4, 22);
            this.tabPageStatus.Name = "tabPageStatus";
            this.tabPageStatus.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageStatus.Size = new System.Drawing.Size(356, 91);
            this.tabPageStatus.TabIndex = 1;
            this.tabPageStatus.Text = "Validation Status";
            this.tabPageStatus.UseVisualStyleBackColor = true;
            // 
            // chkStatus
            // 
            this.chkStatus.AutoSize = true;
            this.chkStatus.Location = new System.Drawing.Point(10, 11);
            this.chkStatus.Name = "chkStatus";
            this.chkStatus.Size = new System.Drawing.Size(182, 17);
            this.chkStatus.TabIndex = 18;
            this.chkStatus.Text = "Save Validation Status to Variable";
            this.chkStatus.UseVisualStyleBackColor = true;
            // 
            // lblSaveSaveVar
            // 
            this.lblSaveSaveVar.AutoSize = true;
            this.lblSaveSaveVar.Location = new System.Drawing.Point(7, 39);
            this.lblSaveSaveVar.Name = "lblSaveSaveVar";
            this.lblSaveSaveVar.Size = new System.Drawing.Size(78, 13);
            this.lblSaveSaveVar.TabIndex = 17;
            this.lblSaveSaveVar.Text = A.a.go(45309);
            // 
            // vpVariablesForStatus
            // 
            this.vpVariablesForStatus.Location = new System.Drawing.Point(101, 34);
            this.vpVariablesForStatus.Name = "vpVariablesForStatus";
            this.vpVariablesForStatus.Size = new System.Drawing.Size(227, 27);
            this.vpVariablesForStatus.TabIndex = 16;
            // 
            // tabPageMessage
            // 
            this.tabPageMessage.Controls.Add(this.chkSaveMessage);
            this.tabPageMessage.Controls.Add(this.lblSaveMsgVar);
            this.tabPageMessage.Controls.Add(this.txtCustomMsg);
            this.tabPageMessage.Controls.Add(this.txtSaveMsgVar);
            this.tabPageMessage.Controls.Add(this.lblRetryCount);
            this.tabPageMessage.Location = new System.Drawing.Point(4, 22);
            this.tabPageMessage.Name = "tabPageMessage";
            this.tabPageMessage.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMessage.Size = new System.Drawing.Size(356, 91);
            this.tabPageMessage.TabIndex = 0;
            this.tabPageMessage.Text = "Validation Message";
            this.tabPageMessage.UseVisualStyleBackColor = true;
            // 
            // ucSourcePath
            // 
            this.ucSourcePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSourcePath.ConnectionLabel = "&Source Path Connection:";
            this.ucSourcePath.CurrentConnectionTypes = null;
            this.ucSourcePath.DirectLabel = "Direc&t Source Path:";
            this.ucSourcePath.IsMultiLineValueEdit = false;
            this.ucSourcePath.Location = new System.Drawing.Point(8, 58);
            this.ucSourcePath.MainConnectionLabel = "&Connection:";
            this.ucSourcePath.MinimumSize = new System.Drawing.Size(360, 60);
            this.ucSourcePath.Mode = TelriTor.Common.ValueAccessMode.Simple;
            this.ucSourcePath.Name = "ucSourcePath";
            this.ucSourcePath.PathAccessModeLable = "&Path Access Mode";
            this.ucSourcePath.Size = new System.Drawing.Size(365, 79);
            this.ucSourcePath.SupportCreateTargetFolder = false;
            this.ucSourcePath.SupportDirect = true;
            this.ucSourcePath.SupportMainConnection = false;
            this.ucSourcePath.SupportOverwriteOption = false;
            this.ucSourcePath.SupportPathConnection = true;
            this.ucSourcePath.SupportRecursiveOption = true;
            this.ucSourcePath.SupportSecureEdit = false;
            this.ucSourcePath.SupportVariable = true;
            this.ucSourcePath.TabIndex = 14;
            this.ucSourcePath.VariableLabel = "&Variable:";
            // 
            // ValidationTaskPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.cmboOperator);
            this.Controls.Add(this.txtValueForCompare);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.cboAction);
            this.Controls.Add(this.panelSQL);
            this.Controls.Add(this.ucSourcePath);
            this.Controls.Add(this.panelCompareMode);
            this.Name = "ValidationTaskPage";
            this.Size = new System.Drawing.Size(384, 386);
            this.panelSQL.ResumeLayout(false);
            this.panelSQL.PerformLayout();
            this.panelCompareMode.ResumeLayout(false);
            this.panelCompareMode.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageStatus.ResumeLayout(false);
            this.tabPageStatus.PerformLayout();
            this.tabPageMessage.ResumeLayout(false);
            this.tabPageMessage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    #endregion

    #region ValidationTaskUI

    /// <summary>
    /// The editor host for the validation task. The dialog it builds has one ValidationTaskPage.
    /// </summary>
    public class ValidationTaskUI : TaskUIBase, IDtsTaskUI
    {
        #region Constructors

        public ValidationTaskUI()
        {
        }

        #endregion

        #region Public Methods

        public ContainerControl GetView()
        {
            return CreateForm(false);
        }

        public void Initialize(TaskHost taskHost, System.IServiceProvider serviceProvider)
        {
            // Connections and variables are passed as null here, while InitializeDebug supplies
            // them.
            InitializeInternal(taskHost, serviceProvider, null, null, A.a.go(45478));
        }

        /// <summary>
        /// Passed to InitForm as a delegate, so a new page is created each time a form is built.
        /// </summary>
        private List<IDTSPage> GetPages()
        {
            return new List<IDTSPage>
            {
                new ValidationTaskPage(this)
            };
        }

        private Form CreateForm(bool isDebugMode)
        {
            // The form is 100 pixels taller than the default size.
            return InitForm(this, GetPages, A.a.go(45507), A.a.go(45538), A.a.go(45643), A.a.go(45959), isDebugMode, DefaultWidth, DefaultHeight + 100);
        }


        public Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, System.IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider, connections, variables, A.a.go(45478));
            return this.CreateForm(true);
        }

        /// <summary>
        /// New and Delete are empty, so creating or deleting the task needs no extra editor work.
        /// </summary>
        public void New(IWin32Window parentWindow)
        {
        }

        public void Delete(IWin32Window parentWindow)
        {
        }

        #endregion
    }

    #endregion
}
