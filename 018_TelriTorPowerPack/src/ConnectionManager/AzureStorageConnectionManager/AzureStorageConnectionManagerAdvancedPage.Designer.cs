using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager
{
    partial class AzureStorageConnectionManagerAdvancedPage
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

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.BlobEndPointLbl = new System.Windows.Forms.Label();
			this.BlobEndPointTextBox = new System.Windows.Forms.TextBox();
			this.TableEndPointTextBox = new System.Windows.Forms.TextBox();
			this.TableEndPointLbl = new System.Windows.Forms.Label();
			this.QueueEndPointTextBox = new System.Windows.Forms.TextBox();
			this.QueueEndPointLbl = new System.Windows.Forms.Label();
			this.UriLbl = new System.Windows.Forms.Label();
			this.UriTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// BlobEndPointLbl
			// 
			this.BlobEndPointLbl.AutoSize = true;
			this.BlobEndPointLbl.Location = new System.Drawing.Point(3, 6);
			this.BlobEndPointLbl.Name = "BlobEndPointLbl";
			this.BlobEndPointLbl.Size = new System.Drawing.Size(112, 13);
			this.BlobEndPointLbl.TabIndex = 18;
			this.BlobEndPointLbl.Text = "Custom Blob EndPont";
			// 
			// BlobEndPointTextBox
			// 
			this.BlobEndPointTextBox.Location = new System.Drawing.Point(127, 2);
			this.BlobEndPointTextBox.Name = "BlobEndPointTextBox";
			this.BlobEndPointTextBox.Size = new System.Drawing.Size(109, 20);
			this.BlobEndPointTextBox.TabIndex = 19;
			// 
			// TableEndPointTextBox
			// 
			this.TableEndPointTextBox.Location = new System.Drawing.Point(127, 27);
			this.TableEndPointTextBox.Name = "TableEndPointTextBox";
			this.TableEndPointTextBox.Size = new System.Drawing.Size(109, 20);
			this.TableEndPointTextBox.TabIndex = 21;
			// 
			// TableEndPointLbl
			// 
			this.TableEndPointLbl.AutoSize = true;
			this.TableEndPointLbl.Location = new System.Drawing.Point(3, 30);
			this.TableEndPointLbl.Name = "TableEndPointLbl";
			this.TableEndPointLbl.Size = new System.Drawing.Size(118, 13);
			this.TableEndPointLbl.TabIndex = 18;
			this.TableEndPointLbl.Text = "Custom Table EndPont";
			// 
			// QueueEndPointTextBox
			// 
			this.QueueEndPointTextBox.Location = new System.Drawing.Point(127, 53);
			this.QueueEndPointTextBox.Name = "QueueEndPointTextBox";
			this.QueueEndPointTextBox.Size = new System.Drawing.Size(109, 20);
			this.QueueEndPointTextBox.TabIndex = 21;
			// 
			// QueueEndPointLbl
			// 
			this.QueueEndPointLbl.AutoSize = true;
			this.QueueEndPointLbl.Location = new System.Drawing.Point(3, 56);
			this.QueueEndPointLbl.Name = "QueueEndPointLbl";
			this.QueueEndPointLbl.Size = new System.Drawing.Size(118, 13);
			this.QueueEndPointLbl.TabIndex = 18;
			this.QueueEndPointLbl.Text = "Custom Queue EndPont";
			// 
			// UriLbl
			// 
			this.UriLbl.AutoSize = true;
			this.UriLbl.Location = new System.Drawing.Point(3, 83);
			this.UriLbl.Name = "UriLbl";
			this.UriLbl.Size = new System.Drawing.Size(121, 13);
			this.UriLbl.TabIndex = 22;
			this.UriLbl.Text = "Development Storage Uri";
			// 
			// UriTextBox
			// 
			this.UriTextBox.Location = new System.Drawing.Point(127, 79);
			this.UriTextBox.Name = "UriTextBox";
			this.UriTextBox.Size = new System.Drawing.Size(241, 20);
			this.UriTextBox.TabIndex = 21;
			// 
			// AzureStorageConnectionManagerAdvancedPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.UriLbl);
			this.Controls.Add(this.QueueEndPointLbl);
			this.Controls.Add(this.TableEndPointLbl);
			this.Controls.Add(this.BlobEndPointLbl);
			this.Controls.Add(this.BlobEndPointTextBox);
			this.Controls.Add(this.UriTextBox);
			this.Controls.Add(this.QueueEndPointTextBox);
			this.Controls.Add(this.TableEndPointTextBox);
			this.Name = "AzureStorageConnectionManagerAdvancedPage";
			this.Size = new System.Drawing.Size(371, 129);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private System.Windows.Forms.Label BlobEndPointLbl;
		private System.Windows.Forms.TextBox BlobEndPointTextBox;
		private System.Windows.Forms.TextBox TableEndPointTextBox;
		private System.Windows.Forms.Label TableEndPointLbl;
		private System.Windows.Forms.TextBox QueueEndPointTextBox;
		private System.Windows.Forms.Label QueueEndPointLbl;
		private System.Windows.Forms.Label UriLbl;
		private System.Windows.Forms.TextBox UriTextBox;
    }
}
