namespace TelriTor.PowerPack.Controls
{
    partial class VariablePicker
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

        #region Component Designer generated code

        private System.Windows.Forms.Button btnBrowseMoreVariable;
        private TelriTor.Common.UI.Controls.ImageComboBox.ImageComboBox cboVariable;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnBrowseMoreVariable = new System.Windows.Forms.Button();
            this.cboVariable = new TelriTor.Common.UI.Controls.ImageComboBox.ImageComboBox();
            this.SuspendLayout();
            // 
            // btnBrowseMoreVariable
            // 
            this.btnBrowseMoreVariable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseMoreVariable.Location = new System.Drawing.Point(238, 0);
            this.btnBrowseMoreVariable.Name = "btnBrowseMoreVariable";
            this.btnBrowseMoreVariable.Size = new System.Drawing.Size(52, 21);
            this.btnBrowseMoreVariable.TabIndex = 1;
            this.btnBrowseMoreVariable.Text = "Edit...";
            this.btnBrowseMoreVariable.UseVisualStyleBackColor = true;
            this.btnBrowseMoreVariable.Click += new System.EventHandler(this.BrowseMoreVariableHandler);
            // 
            // cboVariable
            // 
            this.cboVariable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboVariable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVariable.FormattingEnabled = true;
            this.cboVariable.Location = new System.Drawing.Point(0, 0);
            this.cboVariable.Name = "cboVariable";
            this.cboVariable.Size = new System.Drawing.Size(235, 21);
            this.cboVariable.TabIndex = 2;
            this.cboVariable.SelectedIndexChanged += new System.EventHandler(this.cboVariable_SelectedIndexChanged);
            // 
            // VariablePicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.cboVariable);
            this.Controls.Add(this.btnBrowseMoreVariable);
            this.Name = "VariablePicker";
            this.Size = new System.Drawing.Size(290, 22);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
