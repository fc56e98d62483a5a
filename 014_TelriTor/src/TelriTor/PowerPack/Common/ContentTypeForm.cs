/*
 * Shows a dictionary as a read-only list, one line "key - value" per entry, in a resizable dialog
 * whose only button closes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TaskEditing;


namespace TelriTor.PowerPack.Common
{
    public class ContentTypeForm : Form
    {
        readonly Dictionary<string,string> _list;
        private IContainer components = null;
        private ListBox listBox1;
        private Button btnOK;
        private Label label1;
        
        public ContentTypeForm(Dictionary<string,string> list)
        {
            InitializeComponent();
            _list = list;
            // AddItems has to follow InitializeComponent, which creates listBox1; the dictionary
            // is held by reference, not copied.
            AddItems();
        }

        private void AddItems()
        {
            // Clearing first keeps a repeated call from adding the entries twice.
            listBox1.Items.Clear();

            foreach (var keyValuePair in _list)
            {
                // An entry "csv" with value "text/csv" shows as "csv - text/csv".
                var ind = listBox1.Items.Add(keyValuePair.Key +" - "+keyValuePair.Value);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try{
                Close();
            }catch(Exception){}
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listBox1 = new ListBox();
            this.btnOK = new Button();
            this.label1 = new Label();
            this.SuspendLayout();
            this.listBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(12, 39);
            this.listBox1.Name = ResourceStrings.GetString(202491);
            this.listBox1.Size = new System.Drawing.Size(268, 173);
            this.listBox1.TabIndex = 0;
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new System.Drawing.Point(205, 230);
            this.btnOK.Name = ResourceStrings.GetString(123542);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = ResourceStrings.GetString(123553);
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = ResourceStrings.GetString(123517);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.listBox1);
            this.Name = ResourceStrings.GetString(202508);
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Text = ResourceStrings.GetString(123517);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
