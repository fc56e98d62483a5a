/*
 * Builds a small dialog where a document language (HTML, SQL or XML) is picked from a drop-down
 * list, with a syntax preview box and OK/Cancel buttons.
 */
namespace TelriTor.Common.UI.Controls.MappingDesigner
{
    using System.ComponentModel;

    using System.Windows.Forms;

    public class AddDocument : Form
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ComboBox cmb_lang;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Being 7 pixels tall and wider than the form, it draws as a separator line above the
        /// buttons and stretches on resize.
        /// </summary>
        private System.Windows.Forms.GroupBox gb_sepline;
        private System.Windows.Forms.Button btn_add_cancel;
        private System.Windows.Forms.Button btn_add_ok;
        private SyntaxEditor txt_name;
        private System.Windows.Forms.Label lbl_syntax;

        public AddDocument()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases the container only on explicit disposal, not during finalization.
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

        private void InitializeComponent()
        {
            cmb_lang = new System.Windows.Forms.ComboBox();
            label3 = new System.Windows.Forms.Label();
            gb_sepline = new System.Windows.Forms.GroupBox();
            btn_add_cancel = new System.Windows.Forms.Button();
            btn_add_ok = new System.Windows.Forms.Button();
            txt_name = new SyntaxEditor();
            lbl_syntax = new System.Windows.Forms.Label();
            this.SuspendLayout();
            cmb_lang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmb_lang.FormattingEnabled = true;
            cmb_lang.Items.AddRange(new object[] { "HTML", "SQL", "XML", });
            cmb_lang.Location = new System.Drawing.Point(23, 33);
            cmb_lang.Name = "cmb_lang";
            cmb_lang.Size = new System.Drawing.Size(149, 21);
            cmb_lang.TabIndex = 30;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(19, 16);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(146, 13);
            label3.TabIndex = 29;
            label3.Text = "Select the Document language:";
            gb_sepline.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gb_sepline.Location = new System.Drawing.Point(-6, 163);
            gb_sepline.Name = "gb_sepline";
            gb_sepline.Size = new System.Drawing.Size(305, 7);
            gb_sepline.TabIndex = 33;
            gb_sepline.TabStop = false;
            btn_add_cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btn_add_cancel.Location = new System.Drawing.Point(203, 184);
            btn_add_cancel.Name = "btn_add_cancel";
            btn_add_cancel.Size = new System.Drawing.Size(75, 23);
            btn_add_cancel.TabIndex = 32;
            btn_add_cancel.Text = "Cancel";
            btn_add_cancel.UseVisualStyleBackColor = true;
            btn_add_ok.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btn_add_ok.Location = new System.Drawing.Point(122, 184);
            btn_add_ok.Name = "btn_add_ok";
            btn_add_ok.Size = new System.Drawing.Size(75, 23);
            btn_add_ok.TabIndex = 31;
            btn_add_ok.Text = "OK";
            btn_add_ok.UseVisualStyleBackColor = true;
            txt_name.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txt_name.IsReadOnly = false;
            txt_name.Language = default(Language);
            txt_name.Location = new System.Drawing.Point(23, 83);
            txt_name.Name = "txt_name";
            txt_name.Size = new System.Drawing.Size(257, 74);
            txt_name.SyntaxBoxBackColor = System.Drawing.SystemColors.Control;
            txt_name.SyntaxBoxText = "";
            txt_name.TabIndex = 34;
            txt_name.TextEditEnabled = false;
            lbl_syntax.AutoSize = true;
            lbl_syntax.Location = new System.Drawing.Point(20, 67);
            lbl_syntax.Name = "lbl_syntax";
            lbl_syntax.Size = new System.Drawing.Size(50, 13);
            lbl_syntax.TabIndex = 35;
            lbl_syntax.Text = "Preview :";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 219);
            this.Controls.Add(lbl_syntax);
            this.Controls.Add(txt_name);
            this.Controls.Add(gb_sepline);
            this.Controls.Add(btn_add_cancel);
            this.Controls.Add(btn_add_ok);
            this.Controls.Add(cmb_lang);
            this.Controls.Add(label3);
            this.Name = "Add_NewDocument";
            this.ShowIcon = false;
            this.Text = "Add_New_Document";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
