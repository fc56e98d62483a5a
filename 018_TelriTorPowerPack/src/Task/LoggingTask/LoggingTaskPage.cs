/*
 * Edits a logging task's settings on a WinForms page. LoadUI copies the task's log mode, message
 * type, file path, message text, date options and variable name into the controls, and SaveUI
 * writes them back. The log mode combo decides whether the file path panel or the variable panel
 * is shown. The _bOff flag mutes the change handlers while the page fills its own controls. LoadUI
 * then runs the visibility refresh once by hand so the panels match the loaded mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.LoggingTask
{
    /// <summary>
    /// Page bound to the LoggingTask held by the hosting task. The caption given to the base
    /// constructor is the same text that ToString returns.
    /// </summary>
    [CLSCompliant(false)]
    public class LoggingTaskPage : BaseTaskPage, IDTSPersistSupport
    {
        /// <summary>
        /// Set while the page fills its own controls, in the constructor and during LoadUI. While
        /// it is set, Changed and chkDateTime_CheckedChanged return early instead of reacting to
        /// those edits.
        /// </summary>
        bool _bOff;
        private System.ComponentModel.IContainer components;
        private ComboBox cmbLogMode;
        private ComboBox cmbMsgType;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private PathTextBox txtLogFilePath;
        private CheckBox chkAppendToExitin;
        private CheckBox chkDateTime;
        private TextBox txtDateFormat;
        private LinkLabel linkLabel1;
        private SyntaxEditor txtCommand;
        private Panel pnlVariable;
        private Panel pnlInlineMsg;
        private VariablePicker cmbVariables;
        private Label label5;
        private Label lblNoLog;

        /// <summary>
        /// The guard stays on across InitializeComponent because the designer code sets control
        /// properties while the change handlers are already wired.
        /// </summary>
        public LoggingTaskPage(UIBase ui)
            : base(ui, "Read/Write Logs")
        {
            _bOff = true;

            InitializeComponent();
            txtLogFilePath.SetBrowseActionForFilePick();
            _bOff = false;
        }


        /// <summary>
        /// Passes the collected error text to SetError, which replaces any message shown earlier.
        /// The result reports whether that text is empty.
        /// </summary>
        public bool ValidateUI()
        {
            string err = string.Empty;

            SetError(err);

            return string.IsNullOrEmpty(err);
        }

        /// <summary>
        /// Casts the hosting task's inner object. On a host carrying another task type the cast
        /// throws InvalidCastException, which SaveUI and LoadUI catch and show.
        /// </summary>
        public LoggingTask InnerTask
        {
            get { return (LoggingTask)Task.InnerObject; }
        }

        /// <summary>
        /// Copies each control value onto the task in one pass. The enum getters unbox the combos'
        /// SelectedValue, so a combo with no selection throws. Any exception is shown to the user
        /// and the method returns false, possibly after some properties were already assigned.
        /// </summary>
        public bool SaveUI()
        {
            try
            {
                var task = InnerTask;

                task.LogMode = LogMode;
                task.MessageType = LogMessageType;
                task.LogFileAppend = chkAppendToExitin.Checked;
                task.LogFilePath = txtLogFilePath.Text;
                task.Message = txtCommand.Text;
                task.LogDateTime = chkDateTime.Checked;
                task.DateTimeFormat = txtDateFormat.Text;
                // The picker's chosen name is stored even when the mode is File and the variable
                // panel is hidden.
                task.LogVariableName = cmbVariables.SelectedVariableName;

                return true;
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
            return false;
        }

        /// <summary>
        /// Writes values from the task to the UI.
        /// </summary>
        public bool LoadUI()
        {
            // Raised before any control changes, so the SelectedIndexChanged events fired by
            // loading the combos do not reach the refresh logic. The finally block clears it even
            // when loading fails.
            _bOff = true;
            try
            {
                var task = InnerTask;

                txtLogFilePath.SetPlaceholders(Placeholders, ReadVariable);
                txtCommand.LoadPlaceholders(Placeholders, readVariable: SsisHelper.ReadVariableFunction(Variables), label: "Placeholders", imageName: "Variables");

                // Each combo is filled from the enum's members with the task's current value
                // selected; the LogMode and LogMessageType getters later unbox that value.
                UIHelper.LoadComboFromEnum(cmbLogMode, typeof(LogMode), task.LogMode);
                UIHelper.LoadComboFromEnum(cmbMsgType, typeof(LogMessageType), task.MessageType);

                chkAppendToExitin.Checked = task.LogFileAppend;
                txtLogFilePath.Text = task.LogFilePath;
                txtCommand.Text = task.Message;
                chkDateTime.Checked = task.LogDateTime;
                txtDateFormat.Text = task.DateTimeFormat;



                // The picker lists only variables of these six types, with string as the requested
                // type.
                var allowedTypes = new List<string>("String,Int,Long,Double,Bool,DateTime".Split(','));
                Type reqType = typeof(string);
                cmbVariables.LoadVariables(false, allowedTypes, VariableService, Task, Variables, task.LogVariableName, true, reqType, true);



                // Called directly because the guard made Changed ignore the events raised while
                // loading. Without this call, panel visibility and the date format box would keep
                // their designer state.
                cmbLogMode_SelectedIndexChanged(null, null);
                return true;
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
            finally
            {
                _bOff = false;
            }
            return false;
        }

        /// <summary>
        /// Valid only after LoadUI has filled the combo from the LogMode enum. Before that,
        /// SelectedValue is null and the cast throws.
        /// </summary>
        LogMode LogMode
        {
            get { return (LogMode)cmbLogMode.SelectedValue; }
        }
        LogMessageType LogMessageType
        {
            get { return (LogMessageType)cmbMsgType.SelectedValue; }
        }

        private void cmbLogMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The three panels share the same location, so only the one for the current mode is
            // shown: the log file path for File, the variable for Variable. The task has no
            // disabled mode, so the no-log note stays hidden.
            pnlInlineMsg.Visible = LogMode == LogMode.File;
            pnlVariable.Visible = LogMode == LogMode.Variable;

            // The format box is editable only while separate date logging is ticked. This line
            // runs on mode changes and checkbox changes alike.
            txtDateFormat.Enabled = chkDateTime.Checked;
        }

        public override String ToString()
        {
            return "Read/Write Logs";
        }

        /// <summary>
        /// Wired to the log mode combo's SelectedIndexChanged. Errors during the refresh are shown
        /// to the user rather than thrown into the WinForms event loop.
        /// </summary>
        private void Changed(object sender, EventArgs e)
        {
            if (_bOff)
                return;

            try
            {
                cmbLogMode_SelectedIndexChanged(null, null);
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this, null);
            }
        }

        /// <summary>
        /// Opens the product's online help for these settings; a failure to open the link is shown
        /// instead of propagating.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                TelriTor.Common.ProcessHelper.OpenLink("https://vendor.example/products/ssis-powerpack/logging-task/#logmessagevariable");
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this, null);
            }
        }

        /// <summary>
        /// Goes through the same refresh as a mode change, so txtDateFormat.Enabled follows the
        /// checkbox. Ignored while the guard is on.
        /// </summary>
        private void chkDateTime_CheckedChanged(object sender, EventArgs e)
        {
            if (_bOff)
                return;

            try
            {
                cmbLogMode_SelectedIndexChanged(null, null);
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this, null);
            }
        }

        /// <summary>
        /// Releases the designer component container, if one exists, before the base control's
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
        /// Designer layout: pnlInlineMsg, pnlVariable and lblNoLog all sit in the same strip at y =
        /// 62. The events wired here are the log mode change, the date checkbox change and the help
        /// link click.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbLogMode = new System.Windows.Forms.ComboBox();
            this.cmbMsgType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtLogFilePath = new TelriTor.Common.UI.Controls.PathTextBox();
            this.chkAppendToExitin = new System.Windows.Forms.CheckBox();
            this.chkDateTime = new System.Windows.Forms.CheckBox();
            this.txtDateFormat = new System.Windows.Forms.TextBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.txtCommand = new TelriTor.Common.UI.Controls.SyntaxEditor();
            this.pnlInlineMsg = new System.Windows.Forms.Panel();
            this.pnlVariable = new System.Windows.Forms.Panel();
            this.cmbVariables = new TelriTor.PowerPack.Controls.VariablePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.lblNoLog = new System.Windows.Forms.Label();
            this.pnlInlineMsg.SuspendLayout();
            this.pnlVariable.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbLogMode
            // 
            this.cmbLogMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLogMode.FormattingEnabled = true;
            this.cmbLogMode.Location = new System.Drawing.Point(13, 35);
            this.cmbLogMode.Name = "cmbLogMode";
            this.cmbLogMode.Size = new System.Drawing.Size(121, 21);
            this.cmbLogMode.TabIndex = 0;
            this.cmbLogMode.SelectedIndexChanged += new System.EventHandler(this.Changed);
            // 
            // cmbMsgType
            // 
            this.cmbMsgType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMsgType.FormattingEnabled = true;
            this.cmbMsgType.Location = new System.Drawing.Point(153, 35);
            this.cmbMsgType.Name = "cmbMsgType";
            this.cmbMsgType.Size = new System.Drawing.Size(121, 21);
            this.cmbMsgType.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Log Mode";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(150, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Message Type";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Log File Path";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 154);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Message";
            // 
            // txtLogFilePath
            // 
            this.txtLogFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtLogFilePath.Location = new System.Drawing.Point(6, 22);
            this.txtLogFilePath.Name = "txtLogFilePath";
            this.txtLogFilePath.Size = new System.Drawing.Size(451, 24);
            this.txtLogFilePath.SupportPlaceHolders = false;
            this.txtLogFilePath.TabIndex = 7;
            this.txtLogFilePath.WaterMarkText = "Enter or browse log file path";
            // 
            // chkAppendToExitin
            // 
            this.chkAppendToExitin.AutoSize = true;
            this.chkAppendToExitin.Location = new System.Drawing.Point(13, 119);
            this.chkAppendToExitin.Name = "chkAppendToExitin";
            this.chkAppendToExitin.Size = new System.Drawing.Size(63, 17);
            this.chkAppendToExitin.TabIndex = 8;
            this.chkAppendToExitin.Text = "Append";
            this.chkAppendToExitin.UseVisualStyleBackColor = true;
            // 
            // chkDateTime
            // 
            this.chkDateTime.AutoSize = true;
            this.chkDateTime.Location = new System.Drawing.Point(82, 119);
            this.chkDateTime.Name = "chkDateTime";
            this.chkDateTime.Size = new System.Drawing.Size(157, 17);
            this.chkDateTime.TabIndex = 14;
            this.chkDateTime.Text = "Log DateTime Seperately";
            this.chkDateTime.UseVisualStyleBackColor = true;
            this.chkDateTime.CheckedChanged += new System.EventHandler(this.chkDateTime_CheckedChanged);
            // 
            // txtDateFormat
            // 
            this.txtDateFormat.Location = new System.Drawing.Point(245, 117);
            this.txtDateFormat.Name = "txtDateFormat";
            this.txtDateFormat.Size = new System.Drawing.Size(100, 20);
            this.txtDateFormat.TabIndex = 15;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(351, 121);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(64, 13);
            this.linkLabel1.TabIndex = 16;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Date Format";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // txtCommand
            // 
            this.txtCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCommand.IsReadOnly = false;
            this.txtCommand.Language = TelriTor.Common.Language.PlainText;
            this.txtCommand.Location = new System.Drawing.Point(13, 170);
            this.txtCommand.Name = "txtCommand";
            this.txtCommand.ShowPlaceholders = false;
            this.txtCommand.Size = new System.Drawing.Size(453, 109);
            this.txtCommand.SyntaxBoxBackColor = System.Drawing.SystemColors.Control;
            this.txtCommand.SyntaxBoxText = "";
            this.txtCommand.TabIndex = 17;
            this.txtCommand.TextEditEnabled = true;
            // 
            // pnlInlineMsg
            // 
            this.pnlInlineMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlInlineMsg.Controls.Add(this.label3);
            this.pnlInlineMsg.Controls.Add(this.txtLogFilePath);
            this.pnlInlineMsg.Location = new System.Drawing.Point(8, 62);
            this.pnlInlineMsg.Name = "pnlInlineMsg";
            this.pnlInlineMsg.Size = new System.Drawing.Size(461, 49);
            this.pnlInlineMsg.TabIndex = 18;
            // 
            // pnlVariable
            // 
            this.pnlVariable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlVariable.Controls.Add(this.cmbVariables);
            this.pnlVariable.Controls.Add(this.label5);
            this.pnlVariable.Location = new System.Drawing.Point(9, 62);
            this.pnlVariable.Name = "pnlVariable";
            this.pnlVariable.Size = new System.Drawing.Size(461, 49);
            this.pnlVariable.TabIndex = 19;
            // 
            // cmbVariables
            // 
            this.cmbVariables.Location = new System.Drawing.Point(4, 22);
            this.cmbVariables.Name = "cmbVariables";
            this.cmbVariables.Size = new System.Drawing.Size(307, 22);
            this.cmbVariables.TabIndex = 6;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 5);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 13);
            this.label5.TabIndex = 5;
            this.label5.Text = "Message Var.";
            // 
            // lblNoLog
            // 
            this.lblNoLog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNoLog.ForeColor = System.Drawing.Color.Maroon;
            this.lblNoLog.Location = new System.Drawing.Point(11, 62);
            this.lblNoLog.Name = "lblNoLog";
            this.lblNoLog.Size = new System.Drawing.Size(458, 35);
            this.lblNoLog.TabIndex = 21;
            this.lblNoLog.Text = "Disabled Mode means do not log any message to log file. If this task included in " +
                "other parent task with logging enabled (like loop task) then messages can be con" +
                "figured to log from those tasks.";
            this.lblNoLog.Visible = false;
            // 
            // LoggingTaskPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblNoLog);
            this.Controls.Add(this.pnlVariable);
            this.Controls.Add(this.pnlInlineMsg);
            this.Controls.Add(this.txtCommand);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.txtDateFormat);
            this.Controls.Add(this.chkDateTime);
            this.Controls.Add(this.chkAppendToExitin);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbMsgType);
            this.Controls.Add(this.cmbLogMode);
            this.Name = "LoggingTaskPage";
            this.Size = new System.Drawing.Size(478, 315);
            this.pnlInlineMsg.ResumeLayout(false);
            this.pnlInlineMsg.PerformLayout();
            this.pnlVariable.ResumeLayout(false);
            this.pnlVariable.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
