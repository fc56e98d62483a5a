/*
 * Shows a message in a label that fills the control, with an optional small icon docked on the
 * left and an optional read-more link anchored bottom-right. Text forwards to Message, which reads
 * and writes the label's text, so both names hold one value. ImageKey fetches the icon through
 * UIHelper and hides the picture box when the key is empty or no image comes back. ReadMoreLink
 * shows the link only when non-empty, and clicking it opens the stored value through
 * ProcessHelper.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using TelriTor.Common.UI;

namespace TelriTor.Common.UI.Controls
{
	public class InfoPanel : UserControl
	{
		#region Controls

		private IContainer components;

		private Label lblMessageHolder;

		private PictureBox picIcon;

		private LinkLabel lnkReadMore;

		#endregion

		#region Variables

		private string _imagekey = "";

		private bool _Enable3DStyle = true;

		private string _ReadMoreLink = "";

		#endregion

		#region Constructors

		public InfoPanel()
		{
			InitializeComponent();
		}

		#endregion
		
		#region Public Properties

        [Editor(typeof(MultilineStringEditor), typeof (UITypeEditor))]
        public override string Text
		{
			get
            {
                // Text and Message share the label's text, so setting either one replaces what the
                // other returns.
                return Message;
            }
			set
            {
                Message = value;
            }
		}

        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public string Message
        {
            get
            {
                return lblMessageHolder.Text;
            }
            set
            {
                lblMessageHolder.Text = value;
            }
        }

        public Color MessageForeColor
        {
            get
            {
                return lblMessageHolder.ForeColor;
            }
            set
            {
                lblMessageHolder.ForeColor = value;
            }
        }

        public bool EnableLite3DStyle
        {
            get
            {
                return _Enable3DStyle;
            }
            set
            {
                // Setting true moves the 3D border from the panel to the label and sets ImageKey
                // to an empty string, which hides the icon; setting false does not bring the icon
                // back, so any key must be set again.
                _Enable3DStyle = value;
                if (_Enable3DStyle)
                {
                    BorderStyle = BorderStyle.None;
                    lblMessageHolder.BorderStyle = BorderStyle.Fixed3D;
                    ImageKey = "";
                }
                else
                {
                    BorderStyle = BorderStyle.Fixed3D;
                    lblMessageHolder.BorderStyle = BorderStyle.None;
                }
            }
        }

		public Color MessageBackColor
		{
			get
            {
                return BackColor;
            }
            set
            {
                // This is the panel's own BackColor, not the label's.
                BackColor = value;
            }
		}

		public string ImageKey
		{
			get
            {
                return _imagekey;
            }
			set
            {
                // The key is stored before the lookup, so the getter returns it even when no image
                // was found and the icon stays hidden.
                _imagekey = value;
                if (string.IsNullOrEmpty(value))
                {
                    ImageByKey(null);
                    return;
                }
                ImageByKey(UIHelper.Get16X16Image(value));
            }
		}

		public string ReadMoreLink
		{
			get
            {
                return _ReadMoreLink;
            }
			set
            {
                _ReadMoreLink = value;
                // Only emptiness is checked here; the value itself is used only when the link is
                // clicked.
                ShowReadMoreLinkById(value);
            }
		}

		#endregion

		#region Private Methods

		private void ShowReadMoreLinkById(string p_id)
		{
            if (string.IsNullOrEmpty(p_id))
            {
                lnkReadMore.Visible = false;
            }
            else
            {
                lnkReadMore.Visible = true;
                // The label is docked to fill the panel, so the link is raised above it to stay
                // visible and clickable.
                lnkReadMore.BringToFront();
            }
		}

		private void ImageByKey(Image img)
		{
            if (img == null)
            {
                picIcon.Visible = false;
            }
            else
            {
                picIcon.Visible = true;
                picIcon.Image = img;
            }
		}

		#endregion

		#region Events

        private void lnkReadMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Any exception from opening the link is caught and ignored, so a click that fails
            // leaves the panel unchanged.
            try
            {
                ProcessHelper.OpenLink(_ReadMoreLink);
            }
            catch (Exception)
            {
                return;
            }
        }

		#endregion

		#region Cleanup

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            // Child components are disposed only on an explicit dispose, while the base class is
            // called in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// The method where you can initialize your form variables
		/// </summary>
		private void InitializeComponent()
		{
            lblMessageHolder = new Label();
            picIcon = new PictureBox();
            lnkReadMore = new LinkLabel();
            ((ISupportInitialize) (picIcon)).BeginInit();
            this.SuspendLayout();
            lblMessageHolder.BorderStyle = BorderStyle.Fixed3D;
            lblMessageHolder.Dock = DockStyle.Fill;
            lblMessageHolder.ForeColor = Color.Maroon;
            lblMessageHolder.ImageAlign = ContentAlignment.TopLeft;
            lblMessageHolder.Location = new Point(0x10, 0);
            lblMessageHolder.Name = "lblMessageHolder";
            lblMessageHolder.Padding = new Padding(3);
            lblMessageHolder.Size = new Size(0x15c, 0x2a);
            lblMessageHolder.TabIndex = 0x73;
            lblMessageHolder.Text = "Its a demo message! only for sample";
            picIcon.Dock = DockStyle.Left;
            picIcon.Location = new Point(0, 0);
            picIcon.Name = "picIcon";
            picIcon.Padding = new Padding(3, 3, 0, 0);
            picIcon.Size = new Size(0x10, 0x2a);
            picIcon.SizeMode = PictureBoxSizeMode.AutoSize;
            picIcon.TabIndex = 0x74;
            picIcon.TabStop = false;
            picIcon.Visible = false;
            lnkReadMore.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lnkReadMore.AutoSize = true;
            lnkReadMore.Location = new Point(0x128, 0x1a);
            lnkReadMore.Name = "lnkReadMore";
            lnkReadMore.Size = new Size(0x42, 13);
            lnkReadMore.TabIndex = 0x75;
            lnkReadMore.TabStop = true;
            lnkReadMore.Text = "Click for more...";
            lnkReadMore.Visible = false;
            lnkReadMore.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkReadMore_LinkClicked);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.LightGoldenrodYellow;
            this.Controls.Add(lnkReadMore);
            this.Controls.Add(lblMessageHolder);
            this.Controls.Add(picIcon);
            this.Name = "InfoPanel";
            this.Size = new Size(0x16c, 0x2a);
            ((ISupportInitialize) (picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#endregion
	}
}
