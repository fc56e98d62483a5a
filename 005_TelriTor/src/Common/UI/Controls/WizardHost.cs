using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls.Wizard;

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// Form that runs IWizardPage pages as the steps of a WizardControl. Value is the object the
    /// pages share. A page is loaded (LoadUI) when shown; Next and Finish leave it only when it is
    /// not busy and PageValid, saving it (SaveUI) first, else its ValidationMessage is shown.
    /// Cancel calls every page's Cancel.
    /// </summary>
    public class WizardHost : Form
    {
        private readonly List<IWizardPage> _pages = new List<IWizardPage>();
        private readonly WizardControl _wizard;
        private readonly Label _lblTitle;
        private readonly Label _lblDesc;
        private readonly Label _lblError;

        public WizardHost(string title, object value)
        {
            Value = value;
            Text = title ?? "";
            _wizard = new WizardControl { Dock = DockStyle.Fill };
            var header = new Panel { Dock = DockStyle.Top, Height = 52, BackColor = SystemColors.Window };
            _lblTitle = new Label { Dock = DockStyle.Top, Height = 20, Font = new Font(Font, FontStyle.Bold) };
            _lblDesc = new Label { Dock = DockStyle.Fill };
            header.Controls.Add(_lblDesc);
            header.Controls.Add(_lblTitle);
            _lblError = new Label { Dock = DockStyle.Bottom, Height = 20, ForeColor = Color.Red };
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var btnCancel = new Button { Text = "Cancel" };
            var btnFinish = new Button { Text = "Finish" };
            var btnNext = new Button { Text = "Next >" };
            var btnBack = new Button { Text = "< Back" };
            bottom.Controls.AddRange(new Control[] { btnCancel, btnFinish, btnNext, btnBack });
            Controls.Add(_wizard);
            Controls.Add(header);
            Controls.Add(_lblError);
            Controls.Add(bottom);

            _wizard.TitleLabel = _lblTitle;
            _wizard.DescLabel = _lblDesc;
            _wizard.NextButton = btnNext;
            _wizard.BackButton = btnBack;
            _wizard.FinishButton = btnFinish;
            _wizard.CancelButton = btnCancel;
            _wizard.Event_MoveNext += (w, page, e) => e.Cancel = !LeavePage(CurrentPage);
            _wizard.Event_PageChanged += (w, page) => ShowPage(CurrentPage);
            _wizard.Event_Finished += (w, e) =>
            {
                e.Cancel = !LeavePage(CurrentPage);
                if (!e.Cancel) DialogResult = DialogResult.OK;
            };
            _wizard.Event_Cancelled += (w, e) =>
            {
                foreach (IWizardPage p in _pages) p.Cancel();
                DialogResult = DialogResult.Cancel;
            };
            ClientSize = new Size(820, 520);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// The object the pages read and write.
        /// </summary>
        [Browsable(false)]
        public object Value { get; set; }

        private IWizardPage CurrentPage
        {
            get
            {
                int i = _wizard.SelectedIndex;
                return i >= 0 && i < _pages.Count ? _pages[i] : null;
            }
        }

        /// <summary>
        /// Adds a page as the next step. The first page is shown and loaded when the form opens.
        /// </summary>
        public void AddPage(IWizardPage page)
        {
            _pages.Add(page);
            var tab = new WizardTabPage { Title = page.Title, Description = page.Description };
            page.Content.Dock = DockStyle.Fill;
            tab.Controls.Add(page.Content);
            _wizard.TabPages.Add(tab);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            _wizard.MoveFirst();
        }

        private void ShowPage(IWizardPage page)
        {
            _lblError.Text = "";
            page?.LoadUI();
        }

        private bool LeavePage(IWizardPage page)
        {
            if (page == null) return true;
            if (page.IsBusy)
            {
                _lblError.Text = "Please wait until this step has finished.";
                return false;
            }
            if (!page.PageValid)
            {
                _lblError.Text = page.ValidationMessage ?? "";
                return false;
            }
            page.SaveUI();
            _lblError.Text = "";
            return true;
        }
    }
}
