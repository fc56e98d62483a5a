using System.ComponentModel;
using System.Windows.Forms;

namespace TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager
{
    public partial class AzureStorageConnectionManagerPage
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
			this.m_storageConnectionControl = new TelriTor.Azure.UI.AzureStorageConnectionControl();
			this.SuspendLayout();
			// 
			// m_storageConnectionControl
			// 
			this.m_storageConnectionControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_storageConnectionControl.Location = new System.Drawing.Point(0, 0);
			this.m_storageConnectionControl.Name = "m_storageConnectionControl";
			this.m_storageConnectionControl.Size = new System.Drawing.Size(512, 471);
			this.m_storageConnectionControl.TabIndex = 0;
			// 
			// AzureStorageConnectionManagerPage
			// 
			this.Controls.Add(this.m_storageConnectionControl);
			this.Name = "AzureStorageConnectionManagerPage";
			this.Size = new System.Drawing.Size(512, 471);
			this.ResumeLayout(false);

		}

		#endregion

		private TelriTor.Azure.UI.AzureStorageConnectionControl m_storageConnectionControl;
    }
}
