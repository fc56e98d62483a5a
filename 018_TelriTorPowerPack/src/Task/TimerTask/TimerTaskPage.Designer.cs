namespace TelriTor.PowerPack.Task.TimerTask
{
    partial class TimerTaskPage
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
            this.lblMinutes = new System.Windows.Forms.Label();
            this.lblHours = new System.Windows.Forms.Label();
            this.radWaitUntil = new System.Windows.Forms.RadioButton();
            this.radWait = new System.Windows.Forms.RadioButton();
            this.groupWait = new System.Windows.Forms.Panel();
            this.numDays = new System.Windows.Forms.NumericUpDown();
            this.lblDays = new System.Windows.Forms.Label();
            this.numSeconds = new System.Windows.Forms.NumericUpDown();
            this.numMinutes = new System.Windows.Forms.NumericUpDown();
            this.lblSeconds = new System.Windows.Forms.Label();
            this.numHours = new System.Windows.Forms.NumericUpDown();
            this.groupWaitUntil = new System.Windows.Forms.Panel();
            this.groupDateTime = new System.Windows.Forms.Panel();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.dtpUntil = new System.Windows.Forms.DateTimePicker();
            this.lblTime = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.groupDateVar = new System.Windows.Forms.Panel();
            this.varDate = new TelriTor.PowerPack.Controls.VariablePicker();
            this.chkIgnoreDatePart = new System.Windows.Forms.CheckBox();
            this.radUntil = new System.Windows.Forms.RadioButton();
            this.radUntilVariable = new System.Windows.Forms.RadioButton();
            this.groupWait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSeconds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinutes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHours)).BeginInit();
            this.groupWaitUntil.SuspendLayout();
            this.groupDateTime.SuspendLayout();
            this.groupDateVar.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblMinutes
            // 
            this.lblMinutes.AutoSize = true;
            this.lblMinutes.Location = new System.Drawing.Point(126, 5);
            this.lblMinutes.Name = "lblMinutes";
            this.lblMinutes.Size = new System.Drawing.Size(44, 13);
            this.lblMinutes.TabIndex = 0;
            this.lblMinutes.Text = "Minutes";
            // 
            // lblHours
            // 
            this.lblHours.AutoSize = true;
            this.lblHours.Location = new System.Drawing.Point(65, 5);
            this.lblHours.Name = "Hours";
            this.lblHours.Size = new System.Drawing.Size(35, 13);
            this.lblHours.TabIndex = 1;
            this.lblHours.Text = "Hours";
            // 
            // radWaitUntil
            // 
            this.radWaitUntil.AutoSize = true;
            this.radWaitUntil.Location = new System.Drawing.Point(6, 83);
            this.radWaitUntil.Name = "radWaitUntil";
            this.radWaitUntil.Size = new System.Drawing.Size(319, 17);
            this.radWaitUntil.TabIndex = 2;
            this.radWaitUntil.Text = "Wait until a specific date/time is reached";
            this.radWaitUntil.UseVisualStyleBackColor = true;
            // 
            // radWait
            // 
            this.radWait.AutoSize = true;
            this.radWait.Checked = true;
            this.radWait.Location = new System.Drawing.Point(6, 3);
            this.radWait.Name = "radWait";
            this.radWait.Size = new System.Drawing.Size(267, 17);
            this.radWait.TabIndex = 3;
            this.radWait.TabStop = true;
            this.radWait.Text = "Wait for the specified duration";
            this.radWait.UseVisualStyleBackColor = true;
            // 
            // groupWait
            // 
            this.groupWait.Controls.Add(this.numDays);
            this.groupWait.Controls.Add(this.lblDays);
            this.groupWait.Controls.Add(this.numSeconds);
            this.groupWait.Controls.Add(this.numMinutes);
            this.groupWait.Controls.Add(this.lblSeconds);
            this.groupWait.Controls.Add(this.numHours);
            this.groupWait.Controls.Add(this.lblHours);
            this.groupWait.Controls.Add(this.lblMinutes);
            this.groupWait.Location = new System.Drawing.Point(19, 25);
            this.groupWait.Name = "groupWait";
            this.groupWait.Size = new System.Drawing.Size(254, 46);
            this.groupWait.TabIndex = 4;
            // 
            // numDays
            // 
            this.numDays.Location = new System.Drawing.Point(7, 21);
            this.numDays.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numDays.Name = "numDays";
            this.numDays.Size = new System.Drawing.Size(55, 20);
            this.numDays.TabIndex = 12;
            // 
            // lblDays
            // 
            this.lblDays.AutoSize = true;
            this.lblDays.Location = new System.Drawing.Point(4, 5);
            this.lblDays.Name = "lblDays";
            this.lblDays.Size = new System.Drawing.Size(31, 13);
            this.lblDays.TabIndex = 11;
            this.lblDays.Text = "Days";
            // 
            // numSeconds
            // 
            this.numSeconds.Location = new System.Drawing.Point(190, 21);
            this.numSeconds.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numSeconds.Name = "numSeconds";
            this.numSeconds.Size = new System.Drawing.Size(55, 20);
            this.numSeconds.TabIndex = 10;
            this.numSeconds.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // numMinutes
            // 
            this.numMinutes.Location = new System.Drawing.Point(129, 21);
            this.numMinutes.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numMinutes.Name = "numMinutes";
            this.numMinutes.Size = new System.Drawing.Size(55, 20);
            this.numMinutes.TabIndex = 9;
            // 
            // lblSeconds
            // 
            this.lblSeconds.AutoSize = true;
            this.lblSeconds.Location = new System.Drawing.Point(187, 5);
            this.lblSeconds.Name = "lblSeconds";
            this.lblSeconds.Size = new System.Drawing.Size(49, 13);
            this.lblSeconds.TabIndex = 2;
            this.lblSeconds.Text = "Seconds";
            // 
            // numHours
            // 
            this.numHours.Location = new System.Drawing.Point(68, 21);
            this.numHours.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numHours.Name = "numHours";
            this.numHours.Size = new System.Drawing.Size(55, 20);
            this.numHours.TabIndex = 8;
            // 
            // groupWaitUntil
            // 
            this.groupWaitUntil.Controls.Add(this.groupDateTime);
            this.groupWaitUntil.Controls.Add(this.groupDateVar);
            this.groupWaitUntil.Controls.Add(this.chkIgnoreDatePart);
            this.groupWaitUntil.Controls.Add(this.radUntil);
            this.groupWaitUntil.Controls.Add(this.radUntilVariable);
            this.groupWaitUntil.Enabled = false;
            this.groupWaitUntil.Location = new System.Drawing.Point(19, 106);
            this.groupWaitUntil.Name = "groupWaitUntil";
            this.groupWaitUntil.Size = new System.Drawing.Size(386, 164);
            this.groupWaitUntil.TabIndex = 5;
            // 
            // groupDateTime
            // 
            this.groupDateTime.Controls.Add(this.dtpTime);
            this.groupDateTime.Controls.Add(this.dtpUntil);
            this.groupDateTime.Controls.Add(this.lblTime);
            this.groupDateTime.Controls.Add(this.lblDate);
            this.groupDateTime.Location = new System.Drawing.Point(21, 27);
            this.groupDateTime.Name = "groupDateTime";
            this.groupDateTime.Size = new System.Drawing.Size(200, 45);
            this.groupDateTime.TabIndex = 18;
            // 
            // dtpTime
            // 
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTime.Location = new System.Drawing.Point(104, 22);
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.Size = new System.Drawing.Size(93, 20);
            this.dtpTime.TabIndex = 1;
            // 
            // dtpUntil
            // 
            this.dtpUntil.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpUntil.Location = new System.Drawing.Point(5, 22);
            this.dtpUntil.Name = "dtpUntil";
            this.dtpUntil.Size = new System.Drawing.Size(93, 20);
            this.dtpUntil.TabIndex = 0;
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.Location = new System.Drawing.Point(101, 6);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(30, 13);
            this.lblTime.TabIndex = 12;
            this.lblTime.Text = "Time";
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(2, 6);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(30, 13);
            this.lblDate.TabIndex = 13;
            this.lblDate.Text = "Date";
            // 
            // groupDateVar
            // 
            this.groupDateVar.Controls.Add(this.varDate);
            this.groupDateVar.Enabled = false;
            this.groupDateVar.Location = new System.Drawing.Point(21, 98);
            this.groupDateVar.Name = "groupDateVar";
            this.groupDateVar.Size = new System.Drawing.Size(352, 35);
            this.groupDateVar.TabIndex = 17;
            // 
            // varDate
            // 
            this.varDate.Location = new System.Drawing.Point(0, 4);
            this.varDate.Name = "varDate";
            this.varDate.Size = new System.Drawing.Size(284, 26);
            this.varDate.TabIndex = 0;
            // 
            // chkIgnoreDatePart
            // 
            this.chkIgnoreDatePart.AutoSize = true;
            this.chkIgnoreDatePart.Location = new System.Drawing.Point(7, 139);
            this.chkIgnoreDatePart.Name = "chkIgnoreDatePart";
            this.chkIgnoreDatePart.Size = new System.Drawing.Size(171, 17);
            this.chkIgnoreDatePart.TabIndex = 14;
            this.chkIgnoreDatePart.Text = "Ignore date part (use time only)";
            this.chkIgnoreDatePart.UseVisualStyleBackColor = true;
            // 
            // radUntil
            // 
            this.radUntil.AutoSize = true;
            this.radUntil.Checked = true;
            this.radUntil.Location = new System.Drawing.Point(7, 7);
            this.radUntil.Name = "radUntil";
            this.radUntil.Size = new System.Drawing.Size(366, 17);
            this.radUntil.TabIndex = 16;
            this.radUntil.TabStop = true;
            this.radUntil.Text = "Wait until the date/time entered below";
            this.radUntil.UseVisualStyleBackColor = true;
            // 
            // radUntilVariable
            // 
            this.radUntilVariable.AutoSize = true;
            this.radUntilVariable.Location = new System.Drawing.Point(7, 77);
            this.radUntilVariable.Name = "radUntilVariable";
            this.radUntilVariable.Size = new System.Drawing.Size(153, 17);
            this.radUntilVariable.TabIndex = 15;
            this.radUntilVariable.Text = "Read date from variable";
            this.radUntilVariable.UseVisualStyleBackColor = true;
            // 
            // TimerTaskPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupWaitUntil);
            this.Controls.Add(this.groupWait);
            this.Controls.Add(this.radWait);
            this.Controls.Add(this.radWaitUntil);
            this.Name = "TimerTaskPage";
            this.Size = new System.Drawing.Size(430, 284);
            this.groupWait.ResumeLayout(false);
            this.groupWait.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSeconds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinutes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHours)).EndInit();
            this.groupWaitUntil.ResumeLayout(false);
            this.groupWaitUntil.PerformLayout();
            this.groupDateTime.ResumeLayout(false);
            this.groupDateTime.PerformLayout();
            this.groupDateVar.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblMinutes;
        private System.Windows.Forms.Label lblHours;
        private System.Windows.Forms.RadioButton radWaitUntil;
        private System.Windows.Forms.RadioButton radWait;
        private System.Windows.Forms.Panel groupWait;
        private System.Windows.Forms.NumericUpDown numSeconds;
        private System.Windows.Forms.NumericUpDown numMinutes;
        private System.Windows.Forms.Label lblSeconds;
        private System.Windows.Forms.NumericUpDown numHours;
        private System.Windows.Forms.Panel groupWaitUntil;
        private System.Windows.Forms.NumericUpDown numDays;
        private System.Windows.Forms.Label lblDays;
        private System.Windows.Forms.Panel groupDateTime;
        private System.Windows.Forms.DateTimePicker dtpTime;
        private System.Windows.Forms.DateTimePicker dtpUntil;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Panel groupDateVar;
        private System.Windows.Forms.CheckBox chkIgnoreDatePart;
        private System.Windows.Forms.RadioButton radUntil;
        private System.Windows.Forms.RadioButton radUntilVariable;
        private TelriTor.PowerPack.Controls.VariablePicker varDate;
    }
}
