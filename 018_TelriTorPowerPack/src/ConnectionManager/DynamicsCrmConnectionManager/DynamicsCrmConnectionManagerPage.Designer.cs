using System.ComponentModel;
using System.Windows.Forms;

namespace TelriTor.PowerPack.ConnectionManager.DynamicsCrmConnectionManager
{
    public partial class DynamicsCrmConnectionManagerPage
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
			this.components = new System.ComponentModel.Container();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.m_ssrsControl1 = new TelriTor.Crm.UI.DynamicsCrmConnectionControl();
			this.SuspendLayout();
			// 
			// toolTip1
			// 
			this.toolTip1.AutoPopDelay = 50000;
			this.toolTip1.InitialDelay = 500;
			this.toolTip1.IsBalloon = true;
			this.toolTip1.ReshowDelay = 100;
			// 
			// m_ssrsControl1
			// 
			this.m_ssrsControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ssrsControl1.Location = new System.Drawing.Point(0, 0);
			this.m_ssrsControl1.Name = "m_ssrsControl1";
			this.m_ssrsControl1.Size = new System.Drawing.Size(544, 373);
			this.m_ssrsControl1.TabIndex = 0;
			// 
			// DynamicsCrmConnectionManagerPage
			// 
			this.Controls.Add(this.m_ssrsControl1);
			this.Name = "DynamicsCrmConnectionManagerPage";
			this.Size = new System.Drawing.Size(544, 373);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ToolTip toolTip1;
		private TelriTor.Crm.UI.DynamicsCrmConnectionControl m_ssrsControl1;
    }
}
