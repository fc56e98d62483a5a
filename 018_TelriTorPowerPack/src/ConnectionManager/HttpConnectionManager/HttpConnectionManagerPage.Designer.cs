namespace TelriTor.PowerPack.ConnectionManager.HttpConnectionManager
{
    partial class HttpConnectionManagerPage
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
            this.httpConnectionControl = new TelriTor.Common.UI.Controls.HttpConnectionControl();
            this.SuspendLayout();
            // 
            // httpConnectionControl
            // 
            this.httpConnectionControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.httpConnectionControl.Location = new System.Drawing.Point(7, 6);
            this.httpConnectionControl.Name = "httpConnectionControl";
            this.httpConnectionControl.Size = new System.Drawing.Size(459, 465);
            this.httpConnectionControl.TabIndex = 0;
            // 
            // HttpConnectionManagerPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.httpConnectionControl);
            this.Name = "HttpConnectionManagerPage";
            this.Size = new System.Drawing.Size(473, 505);
            this.ResumeLayout(false);

		}

        private TelriTor.Common.UI.Controls.HttpConnectionControl httpConnectionControl;

		#endregion
   	}
           
  
}
