/*
 * Edits an ExcelConnection in a WinForms control. LoadUI stores the connection and copies its
 * path, passwords, version, create-if-missing, retain-connection and bad-date settings into the
 * controls, and SaveUI copies them back into the same object, so LoadUI must run first. Each
 * control's change handler goes through OnUIChanged_Common and ends in the ValueChanged event. The
 * isInitializingMode flag is raised during InitializeComponent and LoadUI so that filling controls
 * from code raises no events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.Data;
using TelriTor.Common.Connectivity;
using FlexCel.XlsAdapter;
using TelriTor.Office.Excel;

namespace TelriTor.Office.UI
{
    public class ExcelConnectionControl : UserControl, IConnectionEdit
    {
        /// <summary>
        /// Backing delegates for the three events, declared with explicit add and remove accessors.
        /// </summary>
        private EventHandler WizardModeStartEvent, WizardModeEndEvent, ValueChangedEvent;
        public event EventHandler WizardModeStart { add { WizardModeStartEvent += value; } remove { WizardModeStartEvent -= value; } }
        public event EventHandler WizardModeEnd { add { WizardModeEndEvent += value; } remove { WizardModeEndEvent -= value; } }
        public event EventHandler ValueChanged { add { ValueChangedEvent += value; } remove { ValueChangedEvent -= value; } }

        ExcelConnection _exConn;

        private IContainer components;
        private Label label3;
        private TextBox textBoxPassword;
        private Label label4;
        private CheckBox chbRetainConnection;
        private TabControl tabControlMain;
        private TabPage tabPage3;
        private TabPage tabPage1;
        private Label label2;
        private TextBox textBoxEditPass;
        private PathTextBox textBoxPath;
        private Label label6;
        private ComboBox comboBoxExcelVer;
        private CheckBox checkBoxBadDt;
        private CheckBox chbCreateFileIfMissing;

        bool isInitializingMode = false;
     public ExcelConnectionControl()
        {
            // Designer setup assigns control properties that can fire the wired change handlers,
            // so the flag keeps those from raising ValueChanged before any connection is loaded.
            isInitializingMode = true;
            InitializeComponent();
            isInitializingMode = false;
        }



        private void OnValueChanged()
        {
            if (isInitializingMode)
                return;

            if (ValueChangedEvent == null)
                return;

            ValueChangedEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Always succeeds with an empty message; no control value is checked.
        /// </summary>
        public bool ValidateUI(out string errMsg)
        {
            bool isValid = true;
            errMsg = "";
            return isValid;
        }

        public ExcelConnection InnerConnection
        {
            get { return _exConn; }
        }

        public bool HasWizardMode
        {
            get { return false; }
        }

        private void OnWizardModeStart()
        {
            if (isInitializingMode)
                return;

            if (WizardModeStartEvent == null)
                return;

            WizardModeStartEvent(this, EventArgs.Empty);
        }

        private void OnWizardModeEnd()
        {
            if (isInitializingMode)
                return;

            if (WizardModeEndEvent == null)
                return;

            WizardModeEndEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Throws InvalidCastException for any connection that is not an ExcelConnection; the catch
        /// rethrows unchanged, and the finally block clears the initializing flag even on failure
        /// so later user edits still raise events.
        /// </summary>
        public bool LoadUI(ISupportConnect conn)
        {
            isInitializingMode = true;
            try
            {
                _exConn = (ExcelConnection)conn;

                ExcelConnection exConn = (ExcelConnection)InnerConnection;
                textBoxPath.Text = exConn.Path;
                chbCreateFileIfMissing.Checked = exConn.CreateFileIfMissing;
                textBoxPassword.Text = exConn.OpenPassword;
                textBoxEditPass.Text = exConn.EditPassword;
                // Fills the combo from the ExcelVersion enum and selects the connection's current
                // version, which SaveUI later reads back through SelectedValue.
                UIHelper.LoadComboFromEnum(comboBoxExcelVer, typeof(ExcelVersion), exConn.ExcelVersion);
                chbRetainConnection.Checked = exConn.RetainSameConnection;
                checkBoxBadDt.Checked = exConn.OutputBadDateAsNull;

                // The flag is still set here, so this call returns without raising ValueChanged.
                UpdateConnectionString();


            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                isInitializingMode = false;
            }




            return true;
        }

        /// <summary>
        /// Writes every control value back into the connection held from LoadUI; without an earlier
        /// LoadUI, InnerConnection is null and this throws.
        /// </summary>
        public bool SaveUI()
        {
            ExcelConnection exConn = InnerConnection;
            exConn.Path = textBoxPath.Text;
            exConn.CreateFileIfMissing = chbCreateFileIfMissing.Checked;
            exConn.OpenPassword = textBoxPassword.Text;
            exConn.EditPassword = textBoxEditPass.Text;
            // Casts SelectedValue straight to ExcelVersion, so the combo must have been filled
            // with enum values by LoadUI.
            exConn.ExcelVersion = (ExcelVersion)comboBoxExcelVer.SelectedValue;
            exConn.OutputBadDateAsNull = checkBoxBadDt.Checked;
            exConn.RetainSameConnection = chbRetainConnection.Checked;
            return true;
        }


        /// <summary>
        /// Forwards to OnValueChanged and builds nothing else.
        /// </summary>
        private void UpdateConnectionString()
        {
            OnValueChanged();
        }


        /// <summary>
        /// Shared by every change handler; exceptions thrown by ValueChanged subscribers are caught
        /// and dropped, so a failing listener does not interrupt editing in the control.
        /// </summary>
        private void OnUIChanged_Common()
        {
            if (isInitializingMode) return;

            try
            {
                UpdateConnectionString();


            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handler wiring: this one serves the open password box, cboMydoc the version combo,
        /// tbxBrfile the path box, textBox1 the edit password box and cbxForceDt the invalid-date
        /// checkbox.
        /// </summary>
        private void txtMydoc_TextChanged(object sender, EventArgs e)
        {
            OnUIChanged_Common();
        }

        private void cboMydoc_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnUIChanged_Common();
        }

        private void tbxBrfile_TextChanged(object sender, EventArgs e)
        {
            OnUIChanged_Common();
        }

        private void chbCreateFileIfMissing_CheckedChanged(object sender, EventArgs e)
        {
            OnUIChanged_Common();
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            OnUIChanged_Common();
        }


        private void chbRetainConnection_CheckedChanged(object sender, EventArgs e)
        {
            OnUIChanged_Common();
        }

        private void cbxForceDt_CheckedChanged(object sender, EventArgs e)
        {
            OnUIChanged_Common();
        }




    




        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-created components only when called from Dispose, not from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.chbCreateFileIfMissing = new System.Windows.Forms.CheckBox();
            this.chbRetainConnection = new System.Windows.Forms.CheckBox();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxExcelVer = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxEditPass = new System.Windows.Forms.TextBox();
            this.textBoxPath = new TelriTor.Common.UI.Controls.PathTextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.checkBoxBadDt = new System.Windows.Forms.CheckBox();
            this.tabControlMain.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 111);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(97, 13);
            this.label3.TabIndex = 20;
            this.label3.Text = "Password to Open ";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(112, 108);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(136, 20);
            this.textBoxPassword.TabIndex = 21;
            this.textBoxPassword.TextChanged += new System.EventHandler(this.txtMydoc_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(78, 13);
            this.label4.TabIndex = 29;
            this.label4.Text = "Path to Excel File";
            // 
            // chbCreateFileIfMissing
            // 
            this.chbCreateFileIfMissing.AutoSize = true;
            this.chbCreateFileIfMissing.Location = new System.Drawing.Point(9, 73);
            this.chbCreateFileIfMissing.Name = "chbCreateFileIfMissing";
            this.chbCreateFileIfMissing.Size = new System.Drawing.Size(383, 17);
            this.chbCreateFileIfMissing.TabIndex = 45;
            this.chbCreateFileIfMissing.Text = "Create target file if file does not exists";
            this.chbCreateFileIfMissing.UseVisualStyleBackColor = true;
            this.chbCreateFileIfMissing.CheckedChanged += new System.EventHandler(this.chbCreateFileIfMissing_CheckedChanged);
            // 
            // chbRetainConnection
            // 
            this.chbRetainConnection.AutoSize = true;
            this.chbRetainConnection.Location = new System.Drawing.Point(12, 11);
            this.chbRetainConnection.Name = "chbRetainConnection";
            this.chbRetainConnection.Size = new System.Drawing.Size(241, 17);
            this.chbRetainConnection.TabIndex = 40;
            this.chbRetainConnection.Text = "Retain same connection during package exec";
            this.chbRetainConnection.UseVisualStyleBackColor = true;
            this.chbRetainConnection.CheckedChanged += new System.EventHandler(this.chbRetainConnection_CheckedChanged);
            // 
            // tabControlMain
            // 
            this.tabControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlMain.Controls.Add(this.tabPage1);
            this.tabControlMain.Controls.Add(this.tabPage3);
            this.tabControlMain.Location = new System.Drawing.Point(7, 6);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(353, 200);
            this.tabControlMain.TabIndex = 43;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.chbCreateFileIfMissing);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.comboBoxExcelVer);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.textBoxEditPass);
            this.tabPage1.Controls.Add(this.textBoxPath);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.textBoxPassword);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(345, 174);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "File";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 47);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(68, 13);
            this.label6.TabIndex = 44;
            this.label6.Text = "Excel Version";
            // 
            // comboBoxExcelVer
            // 
            this.comboBoxExcelVer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExcelVer.FormattingEnabled = true;
            this.comboBoxExcelVer.Location = new System.Drawing.Point(112, 44);
            this.comboBoxExcelVer.Name = "comboBoxExcelVer";
            this.comboBoxExcelVer.Size = new System.Drawing.Size(136, 21);
            this.comboBoxExcelVer.TabIndex = 43;
            this.comboBoxExcelVer.SelectedIndexChanged += new System.EventHandler(this.cboMydoc_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 137);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 13);
            this.label2.TabIndex = 42;
            this.label2.Text = "Password to Edit ";
            // 
            // textBoxEditPass
            // 
            this.textBoxEditPass.Location = new System.Drawing.Point(112, 134);
            this.textBoxEditPass.Name = "textBoxEditPass";
            this.textBoxEditPass.PasswordChar = '*';
            this.textBoxEditPass.Size = new System.Drawing.Size(136, 20);
            this.textBoxEditPass.TabIndex = 41;
            this.textBoxEditPass.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // textBoxPath
            // 
            this.textBoxPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPath.Location = new System.Drawing.Point(112, 16);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(214, 24);
            this.textBoxPath.SupportPlaceHolders = false;
            this.textBoxPath.TabIndex = 40;
            this.textBoxPath.WaterMarkText = "<File Location>";
            this.textBoxPath.TextBoxValueChanged += new System.EventHandler(this.tbxBrfile_TextChanged);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.checkBoxBadDt);
            this.tabPage3.Controls.Add(this.chbRetainConnection);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(345, 174);
            this.tabPage3.TabIndex = 1;
            this.tabPage3.Text = "More options";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // checkBoxBadDt
            // 
            this.checkBoxBadDt.AutoSize = true;
            this.checkBoxBadDt.Location = new System.Drawing.Point(12, 34);
            this.checkBoxBadDt.Name = "checkBoxBadDt";
            this.checkBoxBadDt.Size = new System.Drawing.Size(148, 17);
            this.checkBoxBadDt.TabIndex = 41;
            this.checkBoxBadDt.Text = "Force Invalid Date as null";
            this.checkBoxBadDt.UseVisualStyleBackColor = true;
            this.checkBoxBadDt.CheckedChanged += new System.EventHandler(this.cbxForceDt_CheckedChanged);
            // 
            // ExcelConnectionControl
            // 
            this.Controls.Add(this.tabControlMain);
            this.Name = "ExcelConnectionControl";
            this.Size = new System.Drawing.Size(366, 248);
            this.tabControlMain.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
