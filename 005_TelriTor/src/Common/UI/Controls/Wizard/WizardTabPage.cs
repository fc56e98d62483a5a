using System.ComponentModel;
using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls.Wizard
{
    /// <summary>
    /// One step of a WizardControl: its heading, whether Next and Back step over it (Hidden) and
    /// whether Finish is offered on it.
    /// </summary>
    public class WizardTabPage : TabPage
    {
        [Category("Wizard"), DefaultValue("")]
        public string Title { get; set; } = "";

        [Category("Wizard"), DefaultValue("")]
        public string Description { get; set; } = "";

        [Category("Wizard"), DefaultValue(false)]
        public bool Hidden { get; set; }

        [Category("Wizard"), DefaultValue(false)]
        public bool ShowFinish { get; set; }
    }
}
