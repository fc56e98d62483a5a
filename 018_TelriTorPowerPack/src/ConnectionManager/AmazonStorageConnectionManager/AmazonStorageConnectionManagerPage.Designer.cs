using System.ComponentModel;
using System.Windows.Forms;

namespace TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager
{
    public partial class AmazonStorageConnectionManagerPage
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
			this.m_storageConnectionControl = new TelriTor.AWS.UI.AmazonStorageConnectionControl();
			this.SuspendLayout();
			// 
			// m_storageConnectionControl
			// 
			this.m_storageConnectionControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_storageConnectionControl.Location = new System.Drawing.Point(0, 0);
			this.m_storageConnectionControl.Name = "m_storageConnectionControl";
			this.m_storageConnectionControl.Size = new System.Drawing.Size(365, 381);
			this.m_storageConnectionControl.TabIndex = 0;
			// 
			// AmazonStorageConnectionManagerPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.m_storageConnectionControl);
			this.Name = "AmazonStorageConnectionManagerPage";
			this.Size = new System.Drawing.Size(365, 381);
			this.ResumeLayout(false);

		}

		#endregion

		TelriTor.AWS.UI.AmazonStorageConnectionControl m_storageConnectionControl;
    }
}
