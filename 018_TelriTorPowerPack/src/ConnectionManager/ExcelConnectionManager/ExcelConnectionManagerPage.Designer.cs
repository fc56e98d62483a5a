using System.ComponentModel;
using System.Windows.Forms;

namespace TelriTor.PowerPack.ConnectionManager.ExcelConnectionManager
{
    public partial class ExcelConnectionManagerPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_ExcelConnectionControl1 = new TelriTor.Office.UI.ExcelConnectionControl();
			this.SuspendLayout();
			// 
			// m_ExcelConnectionControl1
			// 
			this.m_ExcelConnectionControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ExcelConnectionControl1.Location = new System.Drawing.Point(0, 0);
			this.m_ExcelConnectionControl1.Name = "m_ExcelConnectionControl1";
			this.m_ExcelConnectionControl1.Size = new System.Drawing.Size(366, 248);
			this.m_ExcelConnectionControl1.TabIndex = 0;
			// 
			// ExcelConnectionManagerPage
			// 
			this.Controls.Add(this.m_ExcelConnectionControl1);
			this.Name = "ExcelConnectionManagerPage";
			this.Size = new System.Drawing.Size(366, 248);
			this.ResumeLayout(false);

		}

		#endregion

		TelriTor.Office.UI.ExcelConnectionControl m_ExcelConnectionControl1;
    }
}
