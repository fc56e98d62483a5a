/*
 * Provides the Execute SQL settings page, which moves the statement, connection, result and
 * timeout settings between form controls and an IExecuteSqlTask. LoadUI fills the controls from
 * the task, ValidateUI checks them, and SaveUI writes them back; all three reach the task through
 * ExecuteSqlTask, which casts the host's inner object. The _isLoading flag is raised while
 * controls are filled in code, so the change handlers skip their work until loading ends. Tasks
 * that also implement ISupportCommands get a command-type row and JavaScript highlighting. Tasks
 * that implement ISupportTest get a Test button that runs against the unsaved screen values.
 */
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Controls;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Threading;
using TelriTor.PowerPack.Common;
using TelriTor.Common.UI;
using TelriTor.Common.Data;
using System.Data;
using TelriTor.Common.UI.Controls;
using System.ComponentModel;
using TelriTor.Common;

namespace TelriTor.PowerPack.Task
{
    public class ExecuteSqlTaskPage : BaseTaskPage, IDTSPersistSupport
    {
        /// <summary>
        /// True while the constructor or LoadUI fills controls. Each selection-change handler
        /// returns at once while it is set, so changes made in code neither read variables nor
        /// change which controls are shown.
        /// </summary>
        bool _isLoading = true;
        #region WinForm Designer Generated Code
        private IContainer components;
        private System.Windows.Forms.Label lblVarSqlSource;
        private System.Windows.Forms.ComboBox cmbVarInput;
        private TelriTor.PowerPack.Controls.ConnectionPicker _connPicker;
        private System.Windows.Forms.Label labelConnection;
        private System.Windows.Forms.Label label13;
        private TelriTor.Common.UI.Controls.SyntaxEditor txtSql;
        private TelriTor.PowerPack.Controls.VariablePicker variablePicker1;
        private System.Windows.Forms.Label lblOutputResult;
        private System.Windows.Forms.ComboBox cmbOutputResult;
        private System.Windows.Forms.NumericUpDown numericTimeout;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label16;
        private TelriTor.PowerPack.Controls.VariablePicker variablePicker2;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Panel panelSql;
        private System.Windows.Forms.MenuStrip menu;
        private System.Windows.Forms.ToolStripMenuItem tsExampleFor;
        private System.Windows.Forms.Button btnTest;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays the page out as panelMain and panel1 docked to the top, with panelSql placed below
        /// them. The handlers for cmbVarInput, cmbOutputResult, variablePicker1 and btnTest are
        /// wired here, which is why the constructor raises _isLoading before this call.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblVarSqlSource = new System.Windows.Forms.Label();
            this.cmbVarInput = new System.Windows.Forms.ComboBox();
            this._connPicker = new TelriTor.PowerPack.Controls.ConnectionPicker();
            this.labelConnection = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.txtSql = new TelriTor.Common.UI.Controls.SyntaxEditor();
            this.variablePicker1 = new TelriTor.PowerPack.Controls.VariablePicker();
            this.lblOutputResult = new System.Windows.Forms.Label();
            this.cmbOutputResult = new System.Windows.Forms.ComboBox();
            this.numericTimeout = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.variablePicker2 = new TelriTor.PowerPack.Controls.VariablePicker();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.panelSql = new System.Windows.Forms.Panel();
            this.btnTest = new System.Windows.Forms.Button();
            this.menu = new System.Windows.Forms.MenuStrip();
            this.tsExampleFor = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.numericTimeout)).BeginInit();
            this.panelMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelSql.SuspendLayout();
            this.menu.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblVarSqlSource
            // 
            this.lblVarSqlSource.AutoSize = true;
            this.lblVarSqlSource.Location = new System.Drawing.Point(3, 40);
            this.lblVarSqlSource.Name = "lblVarSqlSource";
            this.lblVarSqlSource.Size = new System.Drawing.Size(89, 13);
            this.lblVarSqlSource.TabIndex = 42;
            this.lblVarSqlSource.Text = "SQL Variable";
            // 
            // cmbVarInput
            // 
            this.cmbVarInput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVarInput.FormattingEnabled = true;
            this.cmbVarInput.Items.AddRange(new object[] {
            "Direct Input",
            "Variable",
            "None",
            "Rowset",
            "Single row",
            "Xml"});
            this.cmbVarInput.Location = new System.Drawing.Point(108, 37);
            this.cmbVarInput.Name = "cmbVarInput";
            this.cmbVarInput.Size = new System.Drawing.Size(129, 21);
            this.cmbVarInput.TabIndex = 41;
            this.cmbVarInput.SelectedIndexChanged += new System.EventHandler(this.cmbInputType_SelectedIndexChanged);
            // 
            // _connPicker
            // 
            this._connPicker.AddCreateNew = false;
            this._connPicker.ConnectionTypes = "Ssh,SQL,Olewdb";
            this._connPicker.Location = new System.Drawing.Point(108, 6);
            this._connPicker.Name = "_connPicker";
            this._connPicker.Size = new System.Drawing.Size(314, 27);
            this._connPicker.TabIndex = 39;
            // 
            // labelConnection
            // 
            this.labelConnection.AutoSize = true;
            this.labelConnection.Location = new System.Drawing.Point(3, 12);
            this.labelConnection.Name = "labelConnection";
            this.labelConnection.Size = new System.Drawing.Size(64, 13);
            this.labelConnection.TabIndex = 38;
            this.labelConnection.Text = "Connection";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(2, 2);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(128, 13);
            this.label13.TabIndex = 36;
            this.label13.Text = "SQL Input";
            // 
            // txtSql
            // 
            this.txtSql.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSql.IsReadOnly = false;
            this.txtSql.Language = TelriTor.Common.Language.None;
            this.txtSql.Location = new System.Drawing.Point(5, 19);
            this.txtSql.Name = "txtSql";
            this.txtSql.ShowPlaceholders = true;
            this.txtSql.Size = new System.Drawing.Size(420, 70);
            this.txtSql.SyntaxBoxBackColor = System.Drawing.SystemColors.Control;
            this.txtSql.SyntaxBoxText = "TEXT";
            this.txtSql.TabIndex = 44;
            this.txtSql.TextEditEnabled = true;
            // 
            // variablePicker1
            // 
            this.variablePicker1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.variablePicker1.Location = new System.Drawing.Point(246, 37);
            this.variablePicker1.Name = "variablePicker1";
            this.variablePicker1.Size = new System.Drawing.Size(176, 26);
            this.variablePicker1.TabIndex = 45;
            this.variablePicker1.Visible = false;
            this.variablePicker1.SelectionChanged += new System.EventHandler(this.cmbVarInput_SelectedIndexChanged);
            // 
            // lblOutputResult
            // 
            this.lblOutputResult.AutoSize = true;
            this.lblOutputResult.Location = new System.Drawing.Point(3, 67);
            this.lblOutputResult.Name = "lblOutputResult";
            this.lblOutputResult.Size = new System.Drawing.Size(67, 13);
            this.lblOutputResult.TabIndex = 47;
            this.lblOutputResult.Text = "Output Result Set";
            // 
            // cmbOutputResult
            // 
            this.cmbOutputResult.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutputResult.FormattingEnabled = true;
            this.cmbOutputResult.Items.AddRange(new object[] {
            "Direct Input",
            "Variable",
            "None",
            "Rowset",
            "Single row",
            "Xml"});
            this.cmbOutputResult.Location = new System.Drawing.Point(108, 64);
            this.cmbOutputResult.Name = "cmbOutputResult";
            this.cmbOutputResult.Size = new System.Drawing.Size(129, 21);
            this.cmbOutputResult.TabIndex = 46;
            this.cmbOutputResult.SelectedIndexChanged += new System.EventHandler(this.cmbOutputResult_SelectedIndexChanged);
            // 
            // numericTimeout
            // 
            this.numericTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numericTimeout.Location = new System.Drawing.Point(107, 95);
            this.numericTimeout.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numericTimeout.Name = "numericTimeout";
            this.numericTimeout.Size = new System.Drawing.Size(86, 20);
            this.numericTimeout.TabIndex = 48;
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(2, 97);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(97, 13);
            this.label12.TabIndex = 49;
            this.label12.Text = "Query Timeout(sec)";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(3, 95);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(81, 13);
            this.label16.TabIndex = 51;
            this.label16.Text = "If your SQL statement returns query result (SELECT > 0) then store that date into" +
                " User::Variable";
            // 
            // variablePicker2
            // 
            this.variablePicker2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.variablePicker2.Location = new System.Drawing.Point(108, 91);
            this.variablePicker2.Name = "variablePicker2";
            this.variablePicker2.Size = new System.Drawing.Size(314, 25);
            this.variablePicker2.TabIndex = 52;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.labelConnection);
            this.panelMain.Controls.Add(this.variablePicker2);
            this.panelMain.Controls.Add(this._connPicker);
            this.panelMain.Controls.Add(this.label16);
            this.panelMain.Controls.Add(this.cmbVarInput);
            this.panelMain.Controls.Add(this.lblVarSqlSource);
            this.panelMain.Controls.Add(this.variablePicker1);
            this.panelMain.Controls.Add(this.lblOutputResult);
            this.panelMain.Controls.Add(this.cmbOutputResult);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(430, 117);
            this.panelMain.TabIndex = 54;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.comboBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 117);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(430, 30);
            this.panel1.TabIndex = 55;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 49;
            this.label1.Text = "Connection Type";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(108, 4);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(195, 21);
            this.comboBox1.TabIndex = 48;
            // 
            // panelSql
            // 
            this.panelSql.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSql.Controls.Add(this.btnTest);
            this.panelSql.Controls.Add(this.menu);
            this.panelSql.Controls.Add(this.label13);
            this.panelSql.Controls.Add(this.txtSql);
            this.panelSql.Controls.Add(this.numericTimeout);
            this.panelSql.Controls.Add(this.label12);
            this.panelSql.Location = new System.Drawing.Point(0, 147);
            this.panelSql.Name = "panelSql";
            this.panelSql.Size = new System.Drawing.Size(430, 121);
            this.panelSql.TabIndex = 56;
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTest.Location = new System.Drawing.Point(324, 93);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(101, 23);
            this.btnTest.TabIndex = 55;
            this.btnTest.Text = "Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Visible = false;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // menu
            // 
            this.menu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.menu.AutoSize = false;
            this.menu.Dock = System.Windows.Forms.DockStyle.None;
            this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsExampleFor});
            this.menu.Location = new System.Drawing.Point(292, 20);
            this.menu.Name = "menu";
            this.menu.Size = new System.Drawing.Size(130, 24);
            this.menu.TabIndex = 54;
            this.menu.Text = "menuStrip1";
            // 
            // tsExampleFor
            // 
            this.tsExampleFor.ForeColor = System.Drawing.Color.Blue;
            this.tsExampleFor.Name = "tsExampleFor";
            this.tsExampleFor.Overflow = System.Windows.Forms.ToolStripItemOverflow.AsNeeded;
            this.tsExampleFor.Size = new System.Drawing.Size(89, 20);
            this.tsExampleFor.Text = "Examples";
            // 
            // ExecuteSqlTaskPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelSql);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelMain);
            this.Name = "ExecuteSqlTaskPage";
            this.Size = new System.Drawing.Size(430, 300);
            ((System.ComponentModel.ISupportInitialize)(this.numericTimeout)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelSql.ResumeLayout(false);
            this.panelSql.PerformLayout();
            this.menu.ResumeLayout(false);
            this.menu.PerformLayout();
            this.ResumeLayout(false);

        }


        #endregion

        public ExecuteSqlTaskPage(TelriTor.PowerPack.Common.UIBase ui)
            : base(ui, "Execute SQL")
        {
            _isLoading = true;
            InitializeComponent();
            InitUI();
            _isLoading = false;
        }

        void InitUI()
        {
        }


        /// <summary>
        /// Runs the checks in order and keeps only the last message that applies. A missing output
        /// variable therefore overrides a bad connection, which overrides a missing statement or
        /// SQL variable. SetError gets an empty string when every check passes, and only then is
        /// the result true.
        /// </summary>
        public bool ValidateUI()
        {
            string err = string.Empty;

            if (SelectedSqlStatementSourceType == SqlStatementSourceTypeGeneric.Variable)
            {
                if (string.IsNullOrEmpty(SelectedSqlStatementVariable))
                    err = "Tab (Execute SQL) Please select a valid SQL variable";
            }

            if (SelectedSqlStatementSourceType == SqlStatementSourceTypeGeneric.DirectValue)
            {
                if (string.IsNullOrEmpty(txtSql.Text))
                    err = "Tab (Execute SQL) Please enter valid SQL statement";
            }

            if (!_connPicker.IsSelectionValid)
            {
                err = "Please select a valid connection";
            }

            // Any result type other than None needs a target variable, so choosing such a type
            // with nothing picked in variablePicker2 fails here.
            if (SelectedResultsetTypeGeneric != ExecuteSqlResultsetTypeGeneric.None)
            {
                if (string.IsNullOrEmpty(SelectedResultsetVariable))
                    err = "Tab (Execute SQL) Please select a valid Output Variable";
            }
            SetError(err);


            if (string.IsNullOrEmpty(err)) return true; else return false;
        }

        /// <summary>
        /// Resolves the statement to run: the editor text in direct mode, the picked variable's
        /// current value cast to string in variable mode, and an empty string otherwise. The result
        /// then passes through ReplacePlaceHolders.
        /// </summary>
        protected string SelectedSqlStatement
        {
            get
            {
                SqlStatementSourceTypeGeneric m = SelectedSqlStatementSourceType;
                string sSql = "";
                if (m == SqlStatementSourceTypeGeneric.DirectValue)
                    sSql = SelectedSqlStatementSource;
                else if (m == SqlStatementSourceTypeGeneric.Variable)
                    sSql = (string)ReadVariable(SelectedSqlStatementVariable);

                return ReplacePlaceHolders(sSql);
            }
        }

        IExecuteSqlTask ExecuteSqlTask
        {
            get
            {
                // A direct cast, so an inner object that does not implement IExecuteSqlTask throws
                // InvalidCastException, which SaveUI and LoadUI catch and show.
                return (IExecuteSqlTask)Task.InnerObject;
            }
        }

        public bool SaveUI()
        {
            try
            {
                IExecuteSqlTask rtTask = this.ExecuteSqlTask;

                // The stored statement text is replaced only in direct mode, so switching to
                // variable mode leaves the earlier text on the task. Both variable names are saved
                // in every mode.
                if (SelectedSqlStatementSourceType == SqlStatementSourceTypeGeneric.DirectValue)
                {
                    rtTask.SqlStatementSource = SelectedSqlStatementSource;
                }

                rtTask.SetSqlStatementSourceTypeGeneric(SelectedSqlStatementSourceType);
                rtTask.SetResultsetTypeGeneric(this.SelectedResultsetTypeGeneric);

                rtTask.SqlStatementVariable = SelectedSqlStatementVariable;
                rtTask.ResultsetVariable = SelectedResultsetVariable;

                rtTask.Connection = _connPicker.SelectedConnectionId;
                // The control allows 0 to 100000 seconds, so the cast to int cannot overflow.
                rtTask.Timeout = (int)numericTimeout.Value;

                //Save command type if present
                SaveCommandType(rtTask);

                return true;
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
            return false;
        }

        /// <summary>
        /// Returns true on success. On failure it shows the exception and returns false, and the
        /// finally block clears _isLoading in both cases.
        /// </summary>
        public bool LoadUI()
        {
            _isLoading = true;
            try
            {
                IExecuteSqlTask rtTask = this.ExecuteSqlTask;

                btnTest.Visible = Testable;
                // Picks the highlighting from the task kind before any text is placed in the
                // editor.
                SetSyntaxType();

                //Load Connections
                string connTypes = ExecuteSqlTask.GetConnectionType();
                // The allowed connection kinds come from the task, and the stored connection id is
                // passed so it can be preselected.
                _connPicker.LoadConnections(connTypes, ConnectionService, Connections, rtTask.Connection, true);

                //Load InputSql Variables
                UIHelper.LoadComboFromEnum(cmbVarInput, typeof(SqlStatementSourceTypeGeneric), rtTask.GetSqlStatementSourceTypeGeneric());

                UIHelper.LoadComboFromEnum(cmbOutputResult, typeof(ExecuteSqlResultsetTypeGeneric), rtTask.GetResultsetTypeGeneric());

                numericTimeout.Value = rtTask.Timeout;
                variablePicker1.LoadVariablesForStringAndObjTypes(false, VariableService, (DtsContainer)this.UIInst.TaskHost, Variables, rtTask.SqlStatementVariable, true, typeof(string));
                // A single-value result uses the general LoadVariables overload, while other
                // result types use the string-and-object loader. The list offered therefore
                // depends on the result type stored at load time, and changing the result type
                // later does not reload it.
                if (rtTask.GetResultsetTypeGeneric() == ExecuteSqlResultsetTypeGeneric.SingleValue)
                {
                    variablePicker2.LoadVariables(false, null, VariableService, this.Task, Variables, rtTask.ResultsetVariable, true, typeof(object), true);
                }
                else
                {
                    variablePicker2.LoadVariablesForStringAndObjTypes(false, VariableService, (DtsContainer)this.UIInst.TaskHost, Variables, rtTask.ResultsetVariable, true, typeof(object));
                }

                // Registers the package variables as editor placeholders, together with a function
                // that reads their values.
                txtSql.LoadPlaceholders(SsisHelper.GetVariablePlaceholders(Variables, true), readVariable: SsisHelper.ReadVariableFunction(Variables), label: "Variables", imageName: "Variable");


                // In variable mode the editor shows the variable's current value. If the variable
                // can no longer be read, the exception is swallowed and the editor keeps its
                // earlier text.
                if (rtTask.GetSqlStatementSourceTypeGeneric() == SqlStatementSourceTypeGeneric.DirectValue)
                {
                    txtSql.Text = rtTask.SqlStatementSource;
                }
                else //Variable type
                {
                    try
                    {
                        txtSql.Text = (string)ReadVariable(rtTask.SqlStatementVariable);
                    }
                    catch (Exception ex)
                    {
                        //variable does not Exists anymore!
                    }
                }

                // SetUIState runs last because it reads the source and result combos loaded above.
                LoadCommandTypes();
                LoadExamples(this.menu, this.tsExampleFor, this.txtSql);
                SetUIState();

                return true;
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
            finally
            {
                _isLoading = false;
            }
            return false;

        }
        /// <summary>
        /// The boxed enum value of the command combo, which SaveCommandType and GetTestInputArgs
        /// pass on untyped.
        /// </summary>
        object SelectedCommandType
        {
            get
            {
                return comboBox1.SelectedValue;
            }
        }

        /// <summary>
        /// Only tasks that implement ISupportCommands store a command type; for other tasks this
        /// returns without doing anything.
        /// </summary>
        void SaveCommandType(IExecuteSqlTask rtTask)
        {
            var c = rtTask as ISupportCommands;
            if (c == null) return;

            c.SetCommandType(SelectedCommandType);
        }

        /// <summary>
        /// Hides the command-type row for tasks without ISupportCommands. Otherwise it fills the
        /// combo from the enum type of the task's current command value, so that value's runtime
        /// type decides the choices, and it selects that value.
        /// </summary>
        void LoadCommandTypes()
        {

            var c = this.ExecuteSqlTask as ISupportCommands;
            if (c == null)
            {
                panel1.Visible = false;
                return;
            }

            panel1.Visible = true;


            var cmdListObj = c.GetCommandType();
            UIHelper.LoadComboFromEnum(comboBox1, cmdListObj.GetType(), cmdListObj);
        }

        /// <summary>
        /// Command-based tasks get JavaScript highlighting; other tasks get SQL highlighting.
        /// </summary>
        void SetSyntaxType()
        {
            var cmd = this.ExecuteSqlTask as ISupportCommands;
            if (cmd == null)
                txtSql.SetSyntaxForSQL();
            else
                txtSql.SetSyntaxForJavaScript();
        }
        string SelectedResultsetVariable
        {
            get
            {
                return variablePicker2.SelectedVariableName;
            }
        }
        string SelectedSqlStatementVariable
        {
            get
            {
                return variablePicker1.SelectedVariableName;
            }
        }
        /// <summary>
        /// Shows an example statement in the statement box.
        /// </summary>
        public void SetExample(string example)
        {
            txtSql.Text = example;
        }

        string SelectedSqlStatementSource
        {
            get
            {
                return txtSql.Text;
            }
        }
        /// <summary>
        /// The same interface test as in SaveCommandType and LoadCommandTypes; it decides whether
        /// the test arguments carry a command type.
        /// </summary>
        bool IsServiceTask
        {
            get
            {
                return this.ExecuteSqlTask is ISupportCommands;
            }
        }
        bool Testable
        {
            get
            {
                return this.ExecuteSqlTask is ISupportTest;
            }
        }
        /// <summary>
        /// The editor is editable only in direct mode, and variablePicker1 is shown whenever the
        /// editor is not, so every other source type also shows the variable picker.
        /// variablePicker2 and its explanation label appear for every result type except None.
        /// </summary>
        void SetUIState()
        {
            this.txtSql.Enabled = SelectedSqlStatementSourceType == SqlStatementSourceTypeGeneric.DirectValue;
            variablePicker1.Visible = !this.txtSql.Enabled;

            variablePicker2.Visible = this.SelectedResultsetTypeGeneric != ExecuteSqlResultsetTypeGeneric.None;
            label16.Visible = variablePicker2.Visible;
        }
        public override string ToString()
        {
            return "Execute SQL";
        }

        /// <summary>
        /// Unboxes the combo's SelectedValue, so the combo must already be filled from the enum;
        /// with no selection the null value cannot be cast to the enum.
        /// </summary>
        private TelriTor.PowerPack.Common.SqlStatementSourceTypeGeneric SelectedSqlStatementSourceType
        {
            get { return (SqlStatementSourceTypeGeneric)cmbVarInput.SelectedValue; }
        }

        private TelriTor.PowerPack.Common.ExecuteSqlResultsetTypeGeneric SelectedResultsetTypeGeneric
        {
            get
            {
                return (ExecuteSqlResultsetTypeGeneric)cmbOutputResult.SelectedValue;
            }
        }

        /// <summary>
        /// Wired to variablePicker1's SelectionChanged. It copies the picked variable's current
        /// value into the editor and ignores read failures, which leaves the previous text in
        /// place.
        /// </summary>
        private void cmbVarInput_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
            try
            {
                txtSql.Text = (string)ReadVariable(variablePicker1.SelectedVariableName);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Wired to the SQL source combo; it only refreshes which controls are enabled and visible.
        /// </summary>
        private void cmbInputType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;

            try
            {
                SetUIState();
            }
            catch (Exception ex) { UIHelper.ShowException(ex, this); }
        }

        private void cmbOutputResult_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;

            try
            {
                SetUIState();
            }
            catch (Exception ex) { UIHelper.ShowException(ex, this); }
        }

        /// <summary>
        /// The loading overlay is hidden as soon as Test returns, so the result windows are not
        /// covered, and again in finally, so a failure also removes it.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            try
            {
                UIHelper.ShowLoading("", "Testing...", null, null);
                var testTask = this.ExecuteSqlTask as ISupportTest;
                if (testTask == null)
                    throw new Exception("This task does not support testing");

                TestResult result = testTask.Test(GetTestInputArgs());
                UIHelper.HideLoading();

                // A full result set is expected as a DataTable and is shown in a preview with 100
                // passed as the row setting; the loader lambda ignores its row argument and
                // returns the same table. Any other result type is cast to string and shown in a
                // syntax window.
                if (SelectedResultsetTypeGeneric == ExecuteSqlResultsetTypeGeneric.FullResultset)
                {
                    UIHelper.ShowDataPreviewEdit(maxRows => (DataTable)result.Result, 100, null, null, 0, 0, this);
                }
                else
                {
                    string output;
                    UIHelper.ShowSyntaxEdit((string)result.Result, "Test Result", "Result", false, out output, TelriTor.Common.Language.JsScript, 0, 0, null, "", ReadVariable, null, this);
                }
            }
            catch (Exception ex) { UIHelper.ShowException(ex, this); }
            finally
            {
                UIHelper.HideLoading();
            }
        }

        /// <summary>
        /// Builds the test arguments from the current, unsaved control values, so Test runs what is
        /// on screen rather than what SaveUI last stored. The command type is added only for
        /// command-based tasks.
        /// </summary>
        private TestInputArgs GetTestInputArgs()
        {
            var args = new ExecuteSqlTaskTestInputArgs()
            {
                Variables = Variables,
                Connection = _connPicker.SelectedConnectionId,
                SqlStatementSourceType = SelectedSqlStatementSourceType,
                SqlStatementSource = SelectedSqlStatementSource,
                SqlStatementVariable = SelectedSqlStatementVariable,
                ResultsetType = SelectedResultsetTypeGeneric,
                funGetVarType = GetVariableType
            };

            if (IsServiceTask)
                args.CommandType = SelectedCommandType;

            return args;
        }

        public void SetCommand(object command)
        {
            comboBox1.SelectedValue = command;
        }

        /// <summary>
        /// Reports a variable's data type for the test run; an empty name yields Object without a
        /// lookup.
        /// </summary>
        private TypeCode GetVariableType(string variableName)
        {
            if (string.IsNullOrEmpty(variableName))
                return TypeCode.Object;

            return Variables[variableName].DataType;
        }
    }
}
