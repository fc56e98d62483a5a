using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// Text box that shows a grey hint (WaterMarkText) while it is empty and has no focus. The hint
    /// is only drawn: Text stays empty.
    /// </summary>
    public class WaterMarkTextBox : TextBox
    {
        const int WM_PAINT = 0x000F;

        private string _waterMarkText = "";
        private Color _waterMarkColor = Color.Gray;

        [Category("Appearance"), DefaultValue("")]
        public string WaterMarkText
        {
            get { return _waterMarkText; }
            set { _waterMarkText = value ?? ""; Invalidate(); }
        }

        [Category("Appearance")]
        public Color WaterMarkColor
        {
            get { return _waterMarkColor; }
            set { _waterMarkColor = value; Invalidate(); }
        }

        /// <summary>
        /// True while the hint is drawn.
        /// </summary>
        private bool ShowingWaterMark => TextLength == 0 && !Focused && _waterMarkText.Length > 0;

        protected override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && ShowingWaterMark && IsHandleCreated)
            {
                using (Graphics g = CreateGraphics())
                    TextRenderer.DrawText(g, _waterMarkText, Font, ClientRectangle, _waterMarkColor, BackColor,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
