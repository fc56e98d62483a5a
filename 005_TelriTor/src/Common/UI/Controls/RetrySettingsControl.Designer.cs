namespace TelriTor.Common.UI.Controls
{
    partial class RetrySettingsControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RetrySettingsControl));
            this.lblMode = new System.Windows.Forms.Label();
            this.cmbMode = new System.Windows.Forms.ComboBox();
            this.nudMaxRetry = new System.Windows.Forms.NumericUpDown();
            this.lblMaxRetry = new System.Windows.Forms.Label();
            this.lblWaitTime = new System.Windows.Forms.Label();
            this.nudWaitTime = new System.Windows.Forms.NumericUpDown();
            this.chkMultiplyTimer = new System.Windows.Forms.CheckBox();
            this.lblStatusCodesToHandle = new System.Windows.Forms.Label();
            this.lblMessagesToHandle = new System.Windows.Forms.Label();
            this.pnlSettings = new System.Windows.Forms.Panel();
            this.infoPanel1 = new InfoPanel();
            this.txtMessageToHandle = new WaterMarkTextBox();
            this.txtStatusCodeToHandle = new WaterMarkTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxRetry)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWaitTime)).BeginInit();
            this.pnlSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblMode
            // 
            this.lblMode.AutoSize = true;
            this.lblMode.Location = new System.Drawing.Point(8, 10);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(64, 13);
            this.lblMode.TabIndex = 3;
            this.lblMode.Text = "Retry Mode:";
            // 
            // cmbMode
            // 
            this.cmbMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMode.FormattingEnabled = true;
            this.cmbMode.Location = new System.Drawing.Point(118, 7);
            this.cmbMode.Name = "cmbMode";
            this.cmbMode.Size = new System.Drawing.Size(303, 21);
            this.cmbMode.TabIndex = 2;
            this.cmbMode.SelectedIndexChanged += new System.EventHandler(this.cmbMode_SelectedIndexChanged);
            // 
            // nudMaxRetry
            // 
            this.nudMaxRetry.Location = new System.Drawing.Point(117, 3);
            this.nudMaxRetry.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudMaxRetry.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudMaxRetry.Name = "nudMaxRetry";
            this.nudMaxRetry.Size = new System.Drawing.Size(82, 20);
            this.nudMaxRetry.TabIndex = 4;
            // 
            // lblMaxRetry
            // 
            this.lblMaxRetry.AutoSize = true;
            this.lblMaxRetry.Location = new System.Drawing.Point(7, 5);
            this.lblMaxRetry.Name = "lblMaxRetry";
            this.lblMaxRetry.Size = new System.Drawing.Size(83, 13);
            this.lblMaxRetry.TabIndex = 5;
            this.lblMaxRetry.Text = "Max Retry Count:";
            // 
            // lblWaitTime
            // 
            this.lblWaitTime.AutoSize = true;
            this.lblWaitTime.Location = new System.Drawing.Point(7, 31);
            this.lblWaitTime.Name = "lblWaitTime";
            this.lblWaitTime.Size = new System.Drawing.Size(101, 13);
            this.lblWaitTime.TabIndex = 7;
            this.lblWaitTime.Text = "Wait Time (ms):";
            // 
            // nudWaitTime
            // 
            this.nudWaitTime.Location = new System.Drawing.Point(117, 29);
            this.nudWaitTime.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudWaitTime.Name = "nudWaitTime";
            this.nudWaitTime.Size = new System.Drawing.Size(82, 20);
            this.nudWaitTime.TabIndex = 6;
            // 
            // chkMultiplyTimer
            // 
            this.chkMultiplyTimer.AutoSize = true;
            this.chkMultiplyTimer.Location = new System.Drawing.Point(205, 31);
            this.chkMultiplyTimer.Name = "chkMultiplyTimer";
            this.chkMultiplyTimer.Size = new System.Drawing.Size(412, 17);
            this.chkMultiplyTimer.TabIndex = 10;
            this.chkMultiplyTimer.Text = "Multiply wait time for each attempt";
            this.chkMultiplyTimer.UseVisualStyleBackColor = true;
            // 
            // lblStatusCodesToHandle
            // 
            this.lblStatusCodesToHandle.AutoSize = true;
            this.lblStatusCodesToHandle.Location = new System.Drawing.Point(7, 66);
            this.lblStatusCodesToHandle.Name = "lblStatusCodesToHandle";
            this.lblStatusCodesToHandle.Size = new System.Drawing.Size(343, 13);
            this.lblStatusCodesToHandle.TabIndex = 12;
            this.lblStatusCodesToHandle.Text = "Status codes to handle:";
            // 
            // lblMessagesToHandle
            // 
            this.lblMessagesToHandle.AutoSize = true;
            this.lblMessagesToHandle.Location = new System.Drawing.Point(7, 110);
            this.lblMessagesToHandle.Name = "lblMessagesToHandle";
            this.lblMessagesToHandle.Size = new System.Drawing.Size(298, 13);
            this.lblMessagesToHandle.TabIndex = 14;
            this.lblMessagesToHandle.Text = "Messages to handle:";
            // 
            // pnlSettings
            // 
            this.pnlSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSettings.Controls.Add(this.lblMaxRetry);
            this.pnlSettings.Controls.Add(this.infoPanel1);
            this.pnlSettings.Controls.Add(this.nudMaxRetry);
            this.pnlSettings.Controls.Add(this.lblMessagesToHandle);
            this.pnlSettings.Controls.Add(this.nudWaitTime);
            this.pnlSettings.Controls.Add(this.txtMessageToHandle);
            this.pnlSettings.Controls.Add(this.lblWaitTime);
            this.pnlSettings.Controls.Add(this.lblStatusCodesToHandle);
            this.pnlSettings.Controls.Add(this.chkMultiplyTimer);
            this.pnlSettings.Controls.Add(this.txtStatusCodeToHandle);
            this.pnlSettings.Location = new System.Drawing.Point(1, 34);
            this.pnlSettings.Name = "pnlSettings";
            this.pnlSettings.Size = new System.Drawing.Size(430, 312);
            this.pnlSettings.TabIndex = 16;
            // 
            // infoPanel1
            // 
            this.infoPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoPanel1.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanel1.EnableLite3DStyle = true;
            this.infoPanel1.ImageKey = "";
            this.infoPanel1.Location = new System.Drawing.Point(10, 163);
            this.infoPanel1.Message = resources.GetString("infoPanel1.Message");
            this.infoPanel1.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanel1.MessageForeColor = System.Drawing.Color.Maroon;
            this.infoPanel1.Name = "infoPanel1";
            this.infoPanel1.ReadMoreLink = "";
            this.infoPanel1.Size = new System.Drawing.Size(411, 88);
            this.infoPanel1.TabIndex = 15;
            // 
            // txtMessageToHandle
            // 
            this.txtMessageToHandle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMessageToHandle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtMessageToHandle.Location = new System.Drawing.Point(10, 128);
            this.txtMessageToHandle.Name = "txtMessageToHandle";
            this.txtMessageToHandle.Size = new System.Drawing.Size(410, 20);
            this.txtMessageToHandle.TabIndex = 13;
            this.txtMessageToHandle.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtMessageToHandle.WaterMarkText = "Enter messages to handle";
            // 
            // txtStatusCodeToHandle
            // 
            this.txtStatusCodeToHandle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStatusCodeToHandle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtStatusCodeToHandle.Location = new System.Drawing.Point(10, 84);
            this.txtStatusCodeToHandle.Name = "txtStatusCodeToHandle";
            this.txtStatusCodeToHandle.Size = new System.Drawing.Size(410, 20);
            this.txtStatusCodeToHandle.TabIndex = 11;
            this.txtStatusCodeToHandle.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtStatusCodeToHandle.WaterMarkText = "Enter status codes to handle";
            // 
            // RetrySettingsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlSettings);
            this.Controls.Add(this.lblMode);
            this.Controls.Add(this.cmbMode);
            this.Name = "RetrySettingsControl";
            this.Size = new System.Drawing.Size(433, 350);
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxRetry)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWaitTime)).EndInit();
            this.pnlSettings.ResumeLayout(false);
            this.pnlSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lblMode;
        private System.Windows.Forms.ComboBox cmbMode;
        private System.Windows.Forms.NumericUpDown nudMaxRetry;
        private System.Windows.Forms.Label lblMaxRetry;
        private System.Windows.Forms.Label lblWaitTime;
        private System.Windows.Forms.NumericUpDown nudWaitTime;
        private System.Windows.Forms.CheckBox chkMultiplyTimer;
        private WaterMarkTextBox txtStatusCodeToHandle;
        private System.Windows.Forms.Label lblStatusCodesToHandle;
        private System.Windows.Forms.Label lblMessagesToHandle;
        private WaterMarkTextBox txtMessageToHandle;
        private InfoPanel infoPanel1;
        private System.Windows.Forms.Panel pnlSettings;
    }
}
