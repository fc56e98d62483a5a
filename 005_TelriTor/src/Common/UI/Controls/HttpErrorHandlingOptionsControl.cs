/*
 * A WinForms control that edits an HttpErrorHandlingOptions object: LoadUI copies its fields into
 * checkboxes, a numeric box and text boxes, SaveUI writes them back into that same instance, and
 * GetSettings can save first and then returns it. The shared isLoadingUI flag mutes the
 * CheckedChanged handlers while code, not the user, sets values. User changes run through
 * OnAnyValueChanged, which reapplies the enable rules and raises ValueChanged. LoadUI must run
 * before SaveUI or GetSettings(true), because they write into the instance LoadUI stores.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.Common.Web;

namespace TelriTor.Common.UI.Controls
{
    public class HttpErrorHandlingOptionsControl : UserControl
    {
        /// <summary>
        /// While true, the change handlers return at once, so values set by code neither reapply
        /// rules nor raise ValueChanged.
        /// </summary>
        private bool isLoadingUI = false;
        /// <summary>
        /// Null until LoadUI runs. SaveUI mutates this instance, so any holder of the reference
        /// sees saved values.
        /// </summary>
        HttpErrorHandlingOptions errOpt;
        private System.ComponentModel.IContainer components;
        private CheckBox chkContinueOnAnyError;
        private Panel pnlDefaultErrMsgOptions;
        private CheckBox chkDontThrow404Exception;
        private CheckBox chkContinueOnError;
        private NumericUpDown numericContinueOnCode;
        private CheckBox chkContinueOnErrorMsg;
        private TextBox txtContinueOnErrorMsg;
        private CheckBox chkConsumeResponseOnError;
        private GroupBox groupBox1;
        private Label label1;
        private Label label2;
        private CheckBox chkContinueOnErrorMsgMatchEqual;
        private Label label3;
        private WaterMarkTextBox txtContinueOnErrorMsgRegex;


        public HttpErrorHandlingOptionsControl()
        {
            // Raised around the designer setup so no handler reacts while controls are built.
            isLoadingUI = true;
            InitializeComponent();
            isLoadingUI = false;
        }

        private EventHandler ValueChangedEvent;
        public event EventHandler ValueChanged
        {
            add { ValueChangedEvent += value; }
            remove { ValueChangedEvent -= value; }
        }

        void InvokeValueChanged()
        {
            // With no subscribers the delegate is null, and invoking it would throw.
            if (ValueChangedEvent == null) return;
            ValueChangedEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// A null argument is replaced by default options. The finally block clears the flag even
        /// when a setter throws, for example a status code of 1001, which is above the numeric
        /// box's maximum of 1000.
        /// </summary>
        public void LoadUI(HttpErrorHandlingOptions errOpt)
        {
            isLoadingUI = true;

            try
            {
                if (errOpt == null)
                    errOpt = new HttpErrorHandlingOptions();

                this.errOpt = errOpt;
                chkContinueOnAnyError.Checked = this.errOpt.ContineOnAnyError;
                chkDontThrow404Exception.Checked = this.errOpt.ContineOn404Error;
                chkContinueOnError.Checked = this.errOpt.ContineOnErrorForStatusCode;
                chkContinueOnErrorMsg.Checked = this.errOpt.ContineOnErrorForMessage;
                chkContinueOnErrorMsgMatchEqual.Checked = this.errOpt.MatchForEqual;
                txtContinueOnErrorMsg.Text = this.errOpt.ErrorSubstringToMatch;
                numericContinueOnCode.Value = this.errOpt.ErrorStatusCodeToMatch;
                txtContinueOnErrorMsgRegex.Text = this.errOpt.ErrorStatusCodeToMatchRegex;
                chkConsumeResponseOnError.Checked = this.errOpt.ConsumeResponseOnError;
                // Called directly because the muted handlers do not run it. With the message
                // option on and Consume off, it shows its hint during loading too.
                UpdateUI();
            }
            finally
            {
                isLoadingUI = false;
            }
        }

        public void SaveUI()
        {
            errOpt.ContineOnAnyError = chkContinueOnAnyError.Checked;
            errOpt.ContineOn404Error = chkDontThrow404Exception.Checked;
            errOpt.ContineOnErrorForStatusCode = chkContinueOnError.Checked;
            errOpt.ContineOnErrorForMessage = chkContinueOnErrorMsg.Checked;
            errOpt.MatchForEqual = chkContinueOnErrorMsgMatchEqual.Checked;
            errOpt.ErrorSubstringToMatch = txtContinueOnErrorMsg.Text;
            // The decimal is cast to int, and the box's range of 0 to 1000 bounds the stored code.
            errOpt.ErrorStatusCodeToMatch = (int)numericContinueOnCode.Value;
            errOpt.ErrorStatusCodeToMatchRegex = txtContinueOnErrorMsgRegex.Text;
            errOpt.ConsumeResponseOnError = chkConsumeResponseOnError.Checked;
        }

        /// <summary>
        /// Example: checking Any Error disables the whole panel, including the 404 option. The
        /// status-code checkbox enables the code box, Match As Equal and the regex box, while the
        /// message checkbox enables only the text box.
        /// </summary>
        void UpdateUI()
        {
            pnlDefaultErrMsgOptions.Enabled = !chkContinueOnAnyError.Checked;
            if (chkContinueOnErrorMsg.Checked)
            {
                // The hint appears on every call where this pair holds, not only once.
                if (!chkConsumeResponseOnError.Checked)
                    UIHelper.ShowInformation("When option 'Continue on Error / Status Code / Match' is enabled then also enable 'Consume Response on Error option. Otherwise you might experience Request/Response Hang or Timeout.");
            }

            numericContinueOnCode.Enabled = chkContinueOnError.Checked;
            chkContinueOnErrorMsgMatchEqual.Enabled = chkContinueOnError.Checked;
            txtContinueOnErrorMsgRegex.Enabled = chkContinueOnError.Checked;
            txtContinueOnErrorMsg.Enabled = chkContinueOnErrorMsg.Checked;
        }

        private void chkContinueOnAnyError_CheckedChanged(object sender, EventArgs e)
        {
            OnAnyValueChanged();
        }

        private void OnAnyValueChanged()
        {
            // Exceptions from UpdateUI or from subscribers are shown to the user, not passed on.
            if (isLoadingUI) return;

            try
            {
                UpdateUI();
                InvokeValueChanged();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        private void chkContinueOnError_CheckedChanged(object sender, EventArgs e)
        {
            OnAnyValueChanged();
        }

        private void chkContinueOnErrorMsg_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoadingUI) return;

            // The user's change is reported before the flag is raised. The automatic check below
            // is then silent.
            OnAnyValueChanged();
            try
            {
                // While raised, the Consume handler returns at once, so its prompt cannot show
                // here.
                isLoadingUI = true;

                // Unchecking the message option leaves Consume as it is. The hint from UpdateUI
                // can already have shown, because OnAnyValueChanged ran before this check.
                if (chkContinueOnErrorMsg.Checked)
                    chkConsumeResponseOnError.Checked = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                isLoadingUI = false;
            }

        }

        /// <summary>
        /// When Consume is checked while both the message option and Any Error are off, the user is
        /// asked whether to check Any Error as well.
        /// </summary>
        private void chkConsumeResponseOnError_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoadingUI) return;
            OnAnyValueChanged();

            try
            {
                isLoadingUI = true;

                if (chkConsumeResponseOnError.Checked)
                    if (!chkContinueOnErrorMsg.Checked)
                        if (!chkContinueOnAnyError.Checked)
                            if (UIHelper.ShowYesNo("Only checked 'Consume Response on Error'. Would you also like to checked 'Continue on Any Error' ?", "SSIS Web API", false))
                            {
                                // The raised flag keeps the Any Error handler from running, so
                                // UpdateUI is called by hand to disable the panel. ValueChanged is
                                // not raised again for this change.
                                chkContinueOnAnyError.Checked = true;
                                UpdateUI();
                            }
            }
            catch (Exception)
            {
            }
            finally
            {
                isLoadingUI = false;
            }
        }

        /// <summary>
        /// When false is passed before any LoadUI, a fresh default object is returned each time and
        /// is not kept.
        /// </summary>
        public HttpErrorHandlingOptions GetSettings(bool saveUI)
        {
            if (saveUI)
                SaveUI();

            if (errOpt == null)
                return new HttpErrorHandlingOptions();

            return errOpt;
        }

        private void chkDontThrow404Exception_CheckedChanged(object sender, EventArgs e)
        {
            OnAnyValueChanged();
        }

        private void chkContinueOnErrorMsgMatchEqual_CheckedChanged(object sender, EventArgs e)
        {
            OnAnyValueChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The code box allows 0 to 1000 and starts at 200. The text of label1 is read from the
        /// control's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HttpErrorHandlingOptionsControl));
            this.chkContinueOnAnyError = new System.Windows.Forms.CheckBox();
            this.pnlDefaultErrMsgOptions = new System.Windows.Forms.Panel();
            this.chkContinueOnErrorMsgMatchEqual = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtContinueOnErrorMsg = new System.Windows.Forms.TextBox();
            this.chkContinueOnErrorMsg = new System.Windows.Forms.CheckBox();
            this.numericContinueOnCode = new System.Windows.Forms.NumericUpDown();
            this.chkContinueOnError = new System.Windows.Forms.CheckBox();
            this.chkDontThrow404Exception = new System.Windows.Forms.CheckBox();
            this.chkConsumeResponseOnError = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtContinueOnErrorMsgRegex = new WaterMarkTextBox();
            this.pnlDefaultErrMsgOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericContinueOnCode)).BeginInit();
            this.SuspendLayout();
            // 
            // chkContinueOnAnyError
            // 
            this.chkContinueOnAnyError.AutoSize = true;
            this.chkContinueOnAnyError.Location = new System.Drawing.Point(18, 9);
            this.chkContinueOnAnyError.Name = "chkContinueOnAnyError";
            this.chkContinueOnAnyError.Size = new System.Drawing.Size(127, 17);
            this.chkContinueOnAnyError.TabIndex = 0;
            this.chkContinueOnAnyError.Text = "Continue on Any Error";
            this.chkContinueOnAnyError.UseVisualStyleBackColor = true;
            this.chkContinueOnAnyError.CheckedChanged += new System.EventHandler(this.chkContinueOnAnyError_CheckedChanged);
            // 
            // pnlDefaultErrMsgOptions
            // 
            this.pnlDefaultErrMsgOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDefaultErrMsgOptions.Controls.Add(this.txtContinueOnErrorMsgRegex);
            this.pnlDefaultErrMsgOptions.Controls.Add(this.label2);
            this.pnlDefaultErrMsgOptions.Controls.Add(this.chkContinueOnErrorMsgMatchEqual);
            this.pnlDefaultErrMsgOptions.Controls.Add(this.label3);
            this.pnlDefaultErrMsgOptions.Controls.Add(this.txtContinueOnErrorMsg);
            this.pnlDefaultErrMsgOptions.Controls.Add(this.chkContinueOnErrorMsg);
            this.pnlDefaultErrMsgOptions.Controls.Add(this.numericContinueOnCode);
            this.pnlDefaultErrMsgOptions.Controls.Add(this.chkContinueOnError);
            this.pnlDefaultErrMsgOptions.Controls.Add(this.chkDontThrow404Exception);
            this.pnlDefaultErrMsgOptions.Location = new System.Drawing.Point(7, 32);
            this.pnlDefaultErrMsgOptions.Name = "pnlDefaultErrMsgOptions";
            this.pnlDefaultErrMsgOptions.Size = new System.Drawing.Size(554, 121);
            this.pnlDefaultErrMsgOptions.TabIndex = 1;
            // 
            // chkContinueOnErrorMsgMatchEqual
            // 
            this.chkContinueOnErrorMsgMatchEqual.AutoSize = true;
            this.chkContinueOnErrorMsgMatchEqual.Location = new System.Drawing.Point(453, 37);
            this.chkContinueOnErrorMsgMatchEqual.Name = "chkContinueOnErrorMsgMatchEqual";
            this.chkContinueOnErrorMsgMatchEqual.Size = new System.Drawing.Size(101, 17);
            this.chkContinueOnErrorMsgMatchEqual.TabIndex = 7;
            this.chkContinueOnErrorMsgMatchEqual.Text = "Match As Equal";
            this.chkContinueOnErrorMsgMatchEqual.UseVisualStyleBackColor = true;
            this.chkContinueOnErrorMsgMatchEqual.CheckedChanged += new System.EventHandler(this.chkContinueOnErrorMsgMatchEqual_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.ForeColor = System.Drawing.Color.Maroon;
            this.label3.Location = new System.Drawing.Point(31, 91);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(515, 26);
            this.label3.TabIndex = 6;
            this.label3.Text = "(You can also use @ResponseHeader:MyHeaderName token in any options to get respon" +
    "se header value at run time)";
            // 
            // txtContinueOnErrorMsg
            // 
            this.txtContinueOnErrorMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtContinueOnErrorMsg.Location = new System.Drawing.Point(329, 66);
            this.txtContinueOnErrorMsg.Name = "txtContinueOnErrorMsg";
            this.txtContinueOnErrorMsg.Size = new System.Drawing.Size(217, 20);
            this.txtContinueOnErrorMsg.TabIndex = 5;
            // 
            // chkContinueOnErrorMsg
            // 
            this.chkContinueOnErrorMsg.AutoSize = true;
            this.chkContinueOnErrorMsg.Location = new System.Drawing.Point(11, 66);
            this.chkContinueOnErrorMsg.Name = "chkContinueOnErrorMsg";
            this.chkContinueOnErrorMsg.Size = new System.Drawing.Size(290, 17);
            this.chkContinueOnErrorMsg.TabIndex = 4;
            this.chkContinueOnErrorMsg.Text = "Continue on Error / Status Code / Match Response Text";
            this.chkContinueOnErrorMsg.UseVisualStyleBackColor = true;
            this.chkContinueOnErrorMsg.CheckedChanged += new System.EventHandler(this.chkContinueOnErrorMsg_CheckedChanged);
            // 
            // numericContinueOnCode
            // 
            this.numericContinueOnCode.Location = new System.Drawing.Point(272, 35);
            this.numericContinueOnCode.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericContinueOnCode.Name = "numericContinueOnCode";
            this.numericContinueOnCode.Size = new System.Drawing.Size(48, 20);
            this.numericContinueOnCode.TabIndex = 3;
            this.numericContinueOnCode.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            // 
            // chkContinueOnError
            // 
            this.chkContinueOnError.AutoSize = true;
            this.chkContinueOnError.Location = new System.Drawing.Point(11, 36);
            this.chkContinueOnError.Name = "chkContinueOnError";
            this.chkContinueOnError.Size = new System.Drawing.Size(240, 17);
            this.chkContinueOnError.TabIndex = 2;
            this.chkContinueOnError.Text = "Continue on Error Response Status Code equals/Matches RegEx:";
            this.chkContinueOnError.UseVisualStyleBackColor = true;
            this.chkContinueOnError.CheckedChanged += new System.EventHandler(this.chkContinueOnError_CheckedChanged);
            // 
            // chkDontThrow404Exception
            // 
            this.chkDontThrow404Exception.AutoSize = true;
            this.chkDontThrow404Exception.Location = new System.Drawing.Point(11, 8);
            this.chkDontThrow404Exception.Name = "chkDontThrow404Exception";
            this.chkDontThrow404Exception.Size = new System.Drawing.Size(262, 17);
            this.chkDontThrow404Exception.TabIndex = 1;
            this.chkDontThrow404Exception.Text = "Continue on Error Response Status Code 404 (Not found)";
            this.chkDontThrow404Exception.UseVisualStyleBackColor = true;
            this.chkDontThrow404Exception.CheckedChanged += new System.EventHandler(this.chkDontThrow404Exception_CheckedChanged);
            // 
            // chkConsumeResponseOnError
            // 
            this.chkConsumeResponseOnError.AutoSize = true;
            this.chkConsumeResponseOnError.Location = new System.Drawing.Point(18, 169);
            this.chkConsumeResponseOnError.Name = "chkConsumeResponseOnError";
            this.chkConsumeResponseOnError.Size = new System.Drawing.Size(152, 17);
            this.chkConsumeResponseOnError.TabIndex = 2;
            this.chkConsumeResponseOnError.Text = "Consume Response on Error";
            this.chkConsumeResponseOnError.UseVisualStyleBackColor = true;
            this.chkConsumeResponseOnError.CheckedChanged += new System.EventHandler(this.chkConsumeResponseOnError_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(17, 153);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(536, 7);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.ForeColor = System.Drawing.Color.Maroon;
            this.label1.Location = new System.Drawing.Point(38, 191);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(523, 42);
            this.label1.TabIndex = 4;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Maroon;
            this.label2.Location = new System.Drawing.Point(326, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "or RE:";
            // 
            // txtContinueOnErrorMsgRegex
            // 
            this.txtContinueOnErrorMsgRegex.Location = new System.Drawing.Point(367, 35);
            this.txtContinueOnErrorMsgRegex.Name = "txtContinueOnErrorMsgRegex";
            this.txtContinueOnErrorMsgRegex.Size = new System.Drawing.Size(69, 20);
            this.txtContinueOnErrorMsgRegex.TabIndex = 10;
            this.txtContinueOnErrorMsgRegex.WaterMarkColor = System.Drawing.SystemColors.GrayText;
            this.txtContinueOnErrorMsgRegex.WaterMarkText = "e.g. 2xx|14.*";
            // 
            // HttpErrorHandlingOptionsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.chkConsumeResponseOnError);
            this.Controls.Add(this.pnlDefaultErrMsgOptions);
            this.Controls.Add(this.chkContinueOnAnyError);
            this.Name = "HttpErrorHandlingOptionsControl";
            this.Size = new System.Drawing.Size(568, 244);
            this.pnlDefaultErrMsgOptions.ResumeLayout(false);
            this.pnlDefaultErrMsgOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericContinueOnCode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
