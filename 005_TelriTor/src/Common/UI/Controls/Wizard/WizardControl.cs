using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls.Wizard
{
    /// <summary>
    /// A tab control which works as a step by step wizard, driven by external navigation buttons.
    /// </summary>
    public class WizardControl : System.Windows.Forms.TabControl
    {
        // Alerat the container that things changed
        #region Events
        /// <summary>
        /// This event is triggered when the wizard loads. It basically refers to the Load event of the first page.
        /// </summary>
        public event Handle_Initialize Event_Initialize;

        /// <summary>
        /// This happens when the user is about to move to the next page, and get's called before we move to the next page. Cancel is supported
        /// </summary>
        public event Handle_MoveNext Event_MoveNext;

        /// <summary>
        /// This happens when the user is about to move to the previous page, and get's called before we move to the previous page. Cancel is supported
        /// </summary>
        public event Handle_MoveBack Event_MoveBack;

        /// <summary>
        /// This event is thrown when the page changes, and gets thrown after the selected index changes.
        /// </summary>
        public event Handle_PageChanged Event_PageChanged;

        /// <summary>
        /// This happens after the user clicks cancel
        /// </summary>
        public event Handle_Cancelled Event_Cancelled;

        /// <summary>
        /// This event is thrown when the user clicks finish, where the event is thrown before we carry out the actions.
        /// </summary>
        public event Handle_Finished Event_Finished;

        #endregion

        #region Private Variables

        private System.ComponentModel.Container components = null;
        private bool m_Init = false;

        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button finishButton;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label descLabel;
        private System.Drawing.Image LogoImg;
        private bool m_AllowBack = true;

        #endregion

        #region Constructor and Destructor

        public WizardControl()
        {
            // m_Init stays true until the end of the constructor, so UpdateNavigationButtons
            // returns at once for any selection change raised during construction. That stops
            // button and heading updates before the host has wired its controls.
            m_Init = true;
            InitializeComponent();

            // Keep the navigation buttons in sync with the current page
            SelectedIndexChanged += new EventHandler(UpdateNavigationButtons);

            // Throw the first event -- this is becuase they create the control inside the forms designer, and thus this is the first loaded
            if (this.Event_Initialize != null)
                this.Event_Initialize(this);

            m_Init = false;
        }
        /// <summary>
        /// Only the components container is disposed here. The external buttons, labels and logo
        /// image belong to the host form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the initialize event once the control is created, after the host has attached its handlers.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            if (this.Event_Initialize != null)
                this.Event_Initialize(this);
        }
        #endregion

        private void InitializeComponent()
        {
        }

        #region Exposed Controls

        /// <summary>
        /// This is the wizard's next button -- TIP: Make sure the button is on the same form as the wizard control.
        /// </summary>
        [Category("Wizard - Controls"), Description("Let the control know where the 'next' button is")]
        public System.Windows.Forms.Button NextButton
        {
            get { return this.nextButton; }
            set
            {
                // Each assignment adds another Click handler and never removes the one on a
                // previously assigned button.
                this.nextButton = value;
                if (this.nextButton != null)
                {
                    this.nextButton.Click += new EventHandler(NextButton_Click);
                }
            }
        }
        private void NextButton_Click(object sender, EventArgs e)
        {
            if (this.Event_MoveNext != null)
            {
                System.ComponentModel.CancelEventArgs c = new System.ComponentModel.CancelEventArgs();

                // SelectedTab is passed as a WizardTabPage, so handlers get null when the current
                // page is a plain TabPage or nothing is selected. Setting Cancel keeps the wizard
                // on the current page.
                this.Event_MoveNext(this, this.SelectedTab as WizardTabPage, c);

                if (c.Cancel == true)
                    return;
            }

            // Hidden WizardTabPage pages are stepped over, but a plain TabPage always counts as a
            // stop. If every later page is hidden, SelIndex reaches TabPages.Count and the
            // selection stays put. For example, with 4 pages, page 1 selected and pages 2 and 3
            // hidden, SelIndex becomes 4 and nothing moves.
            int SelIndex = this.SelectedIndex + 1;

            // They can click next, so we have to hide the pages if they are hidden
            while (SelIndex < this.TabPages.Count)
            {
                WizardTabPage c = this.TabPages[SelIndex] as WizardTabPage;

                if (c != null && c.Hidden == true)
                {
                    SelIndex++;
                }
                else
                {
                    break;
                }
            }

            // Advance the page
            if (SelIndex < this.TabPages.Count)
            {
                this.SelectedIndex = SelIndex;
            }
        }

        /// <summary>
        /// This is the wizard's back button -- TIP: Make sure the button is on the same form as the wizard control
        /// </summary>
        [Category("Wizard - Controls"), Description("Let the control know where the back button is")]
        public System.Windows.Forms.Button BackButton
        {
            get { return this.backButton; }
            set
            {
                this.backButton = value;
                if (this.backButton != null)
                {
                    this.backButton.Click += new EventHandler(Backbutton_Click);
                }
            }
        }
        private void Backbutton_Click(object sender, EventArgs e)
        {
            if (this.Event_MoveBack != null)
            {
                System.ComponentModel.CancelEventArgs c = new System.ComponentModel.CancelEventArgs();

                this.Event_MoveBack(this, this.SelectedTab as WizardTabPage, c);

                if (c.Cancel == true)
                    return;
            }

            // This mirrors the forward skip. The loop stops at the first earlier page that is
            // visible or is not a WizardTabPage. If every earlier page is hidden it ends at -1 and
            // the selection is left unchanged.
            int SelIndex = this.SelectedIndex - 1;

            for (; SelIndex >= 0; SelIndex--)
            {
                WizardTabPage c = this.TabPages[SelIndex] as WizardTabPage;

                if (c == null || c.Hidden == false)
                    break;
            }

            // Advance the page
            if (SelIndex >= 0)
            {
                this.SelectedIndex = SelIndex;
            }
        }

        /// <summary>
        /// This is the wizard's cancel button -- TIP: Make sure the button is on the same form as the wizard control
        /// </summary>
        [Category("Wizard - Controls"), Description("Let the control know where the cancel button is")]
        public System.Windows.Forms.Button CancelButton
        {
            get { return this.cancelButton; }
            set
            {
                this.cancelButton = value;
                if (this.cancelButton != null)
                {
                    this.cancelButton.Click += new EventHandler(Cancelbutton_Click);
                }
            }
        }
        void Cancelbutton_Click(object sender, EventArgs e)
        {
            if (this.Event_Cancelled != null)
            {
                System.ComponentModel.CancelEventArgs c = new System.ComponentModel.CancelEventArgs();

                this.Event_Cancelled(this, c);

                if (c.Cancel == true)
                    return;
            }
        }

        /// <summary>
        /// A non-zero result for message 0x1328, returned without calling the base, is what keeps
        /// the tab strip from taking space at run time. In the designer the message goes through so
        /// the tabs stay visible and pages can still be picked while editing.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // This should hide the tab bar
            if (m.Msg == 0x1328)
            {
                if (!this.DesignMode)
                {
                    m.Result = (IntPtr)1;
                    return;
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// This is the wizard's finish button -- TIP: Make sure the button is on the same form as the wizard control
        /// </summary>
        [Category("Wizard - Controls"), Description("Let the control know where the finished button is")]
        public System.Windows.Forms.Button FinishButton
        {
            get { return this.finishButton; }
            set
            {
                this.finishButton = value;
                if (this.finishButton != null)
                {
                    this.finishButton.Click += new EventHandler(Finishbutton_Click);
                }
            }
        }
        void Finishbutton_Click(object sender, EventArgs e)
        {
            if (this.Event_Finished != null)
            {
                System.ComponentModel.CancelEventArgs c = new System.ComponentModel.CancelEventArgs();

                this.Event_Finished(this, c);

                if (c.Cancel == true)
                    return;
            }
        }

        /// <summary>
        /// This is the wizard's title label -- TIP: This is an optional item if you would like it to show on the page
        /// </summary>
        [Category("Wizard - Controls")]
        public System.Windows.Forms.Label TitleLabel
        {
            get { return this.titleLabel; }
            set { this.titleLabel = value; }
        }

        /// <summary>
        /// This is the wizard's description label -- TIP: This is an optional item if you would like it to show on the page
        /// </summary>
        [Category("Wizard - Controls")]
        public System.Windows.Forms.Label DescLabel
        {
            get { return this.descLabel; }
            set { this.descLabel = value; }
        }

        /// <summary>
        /// This is the wizard's Logo -- TIP: This is an optional item, and if you bind it, we try to fit it into the Window HEADER area which is usually 48X48
        /// </summary>
        [Category("Wizard - Controls")]
        public System.Drawing.Image LogoImage
        {
            get { return this.LogoImg; }
            set { this.LogoImg = value; }
        }

        /// <summary>
        /// Give the user as chance to back up in the wizard, or this turns it to a one way wizard
        /// </summary>
        [Category("Wizard"), DefaultValue(true), Description("Does the wizard allow the user to click on the 'back' button?")]
        public bool AllowBack
        {
            get { return m_AllowBack; }
            set { m_AllowBack = value; }
        }
        #endregion

        #region Helper ModifyPage Functions

        /// <summary>
        /// The search starts from the current page, so if no later visible WizardTabPage exists,
        /// the current page is the last one. For example, with pages 0 to 3, page 1 selected and
        /// page 3 hidden, the result is page 2. Only pages after the current one are examined.
        /// </summary>
        private WizardTabPage FindLastPage()
        {
            WizardTabPage c = this.SelectedTab as WizardTabPage;
            int Cnt = this.SelectedIndex + 1;

            while (Cnt < this.TabPages.Count)
            {
                WizardTabPage x = this.TabPages[Cnt] as WizardTabPage;

                if (x != null)
                {
                    if (x.Hidden == false) //Only unhidden get's counted -- these are the true "Lasts"
                        c = x;
                }
                Cnt++;
            }

            return c;
        }

        /// <summary>
        /// This is the backward counterpart. Scanning down to index 0 leaves the earliest visible
        /// WizardTabPage in c, or the current page if none comes before it.
        /// </summary>
        private WizardTabPage FindFirstPage()
        {
            WizardTabPage c = this.SelectedTab as WizardTabPage;
            int Cnt = this.SelectedIndex - 1;

            for (; Cnt >= 0; Cnt--)
            {
                WizardTabPage x = this.TabPages[Cnt] as WizardTabPage;

                if (x != null)
                {
                    if (x.Hidden == false) //Only unhidden get's counted -- these are the true "Firsts"
                        c = x;
                }
            }

            return c;
        }

        internal void UpdateNavigationButtons(object sender, EventArgs e)
        {
            try
            {
                if (m_Init == true)
                    return;

                WizardTabPage NewPage = this.SelectedTab as WizardTabPage;

                // Throw an event when they page changed
                if (this.Event_PageChanged != null)
                    this.Event_PageChanged(this, NewPage);

                RefreshHeadingInfo(NewPage);

                bool bEnable = false;

                // ShowFinish is for `end steps` in your wizard. This can be used to allow them to 'skip' the last steps if they didn't choose to do that...
                if (NewPage != null && NewPage.ShowFinish == true)
                {
                    bEnable = true;
                }
                else // If there is no ShowFinish parameter, it means we have to show the finish button when we get to the `last step` always.
                {
                    // Without ShowFinish, Finish is enabled only on the last visible step, so
                    // hidden trailing steps do not keep it disabled.
                    if (NewPage == FindLastPage())
                        bEnable = true;
                }

                // Each button is optional; a null button is simply not updated. Enabled is written
                // only when it actually differs.
                if (finishButton != null)
                    if (finishButton.Enabled != bEnable)
                        finishButton.Enabled = bEnable;

                // Toggle back button if we are on the first page and dont allow back
                bool bBack = true;

                // Back is disabled everywhere when AllowBack is false, and otherwise only on the
                // first visible step.
                if (AllowBack == false)
                    bBack = false;
                else if (NewPage == FindFirstPage())
                    bBack = false;

                if (backButton != null)
                    if (backButton.Enabled != bBack)
                        backButton.Enabled = bBack;

                // Toggle next button except for last page
                bool bNext = true;

                // Next is disabled on the last visible step. Because the same test drives Finish
                // when ShowFinish is not set, both states flip together there.
                if (NewPage == FindLastPage())
                    bNext = false;

                if (nextButton != null)
                    if (nextButton.Enabled != bNext)
                        nextButton.Enabled = bNext;
            }
            catch (System.Exception ex)
            {
                // This runs from SelectedIndexChanged, so any failure is shown to the user instead
                // of propagating out of the selection change.
                UIHelper.ShowError(ex.ToString());
            }
        }
        #endregion

        #region Public RefreshHeadingInfo,Hide/Show Functions

        /// <summary>
        /// This is one of a few functions which allow for external ModifyPage of the wizard's flow
        /// </summary>
        public void RefreshUI()
        {
            RefreshHeadingInfo(this.SelectedTab as WizardTabPage);
        }

        /// <summary>
        /// This is one of a few functions which allow for external ModifyPage of the wizard's flow
        /// </summary>
        public void RefreshHeadingInfo(WizardTabPage pTabPage)
        {
            // A null page leaves both labels showing their previous text.
            if (pTabPage != null && this.titleLabel != null)
                this.titleLabel.Text = pTabPage.Title;

            if (pTabPage != null && this.descLabel != null)
                this.descLabel.Text = pTabPage.Description;
        }

        /// <summary>
        /// This is one of a few functions which allow for external ModifyPage of the wizard's flow
        /// </summary>
        public void HideStep(int iStepNumber)
        {
            // The TabPages indexer throws for an index out of range. A page that is not a
            // WizardTabPage is ignored.
            WizardTabPage p = this.TabPages[iStepNumber] as WizardTabPage;

            if (p != null)
            {
                HideStep(p);
            }

        }

        /// <summary>
        /// This is one of a few functions which allow for external ModifyPage of the wizard's flow
        /// </summary>
        public void HideStep(WizardTabPage pTabPage)
        {
            // This only sets the flag. Button states are recomputed on the next page change or
            // MoveFirst, not here, so a step hidden while it is displayed stays on screen.
            pTabPage.Hidden = true;
        }

        /// <summary>
        /// This is one of a few functions which allow for external ModifyPage of the wizard's flow
        /// </summary>
        public void ShowStep(int iStepNumber)
        {
            WizardTabPage p = this.TabPages[iStepNumber] as WizardTabPage;

            if (p != null)
            {
                ShowStep(p);
            }
        }

        /// <summary>
        /// This is one of a few functions which allow for external ModifyPage of the wizard's flow
        /// </summary>
        public void ShowStep(WizardTabPage pTabPage)
        {
            // As with HideStep, navigation buttons are not refreshed by this call.
            pTabPage.Hidden = false;
        }

        #endregion

        #region Public MoveTo/First/Last/Back/Next

        public void MoveTo(int iStepNumber)
        {
            // An out-of-range index is ignored. The Hidden flag is not checked, so a hidden step
            // can be shown directly.
            if (iStepNumber >= 0 && iStepNumber < this.TabPages.Count)
                this.SelectedIndex = iStepNumber;
        }

        public void MoveTo(WizardTabPage pTabPage)
        {
            this.SelectedTab = pTabPage;
        }

        public void MoveBack()
        {
            // These calls go through the same path as a button click, so MoveBack and MoveNext
            // raise the cancellable events and skip hidden steps.
            Backbutton_Click(this, null);
        }

        public void MoveNext()
        {
            NextButton_Click(this, null);
        }

        public void MoveFirst()
        {
            // If index 0 is already selected, no SelectedIndexChanged is raised, so the explicit
            // call below ensures the buttons and heading are refreshed. Index 0 is selected even
            // when that step is hidden.
            this.SelectedIndex = 0;
            UpdateNavigationButtons(this, null);
        }

        #endregion
    }
}
