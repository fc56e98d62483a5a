/*
 * Provides a base dialog for editing an SSIS object. Its pages are UserControls stacked in the
 * right-hand panel, with a list on the left to switch between them, a header showing title, icon
 * and license state, and a bottom strip for status messages. The constructor that takes a UIBase
 * hands it to every page and fills the list. The Load event then runs LoadUI, which logs usage,
 * updates the banners and loads and silently validates each page in order. OK validates, saves
 * every page and closes; Cancel and FormClosed log the end of usage so each close is logged once.
 * The Test and Expressions buttons only raise events for subscribers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.DataTransformationServices.Controls;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.IO;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Properties;
using DialogResult = System.Windows.Forms.DialogResult;

namespace TelriTor.PowerPack.Common
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    /// <summary>
    /// Stacks pages in one container, keeps them in _pages in the order they were added, and runs
    /// load, validate and save over that list.
    /// </summary>
    public class BaseForm : Form, IDTSForm
    {
        /// <summary>
        /// Read only by the Load handler, which uses it as the owner of the loading indicator.
        /// </summary>
        public IWin32Window ParentAppWindow;
        /// <summary>
        /// Within this class the flag is only ever cleared, by StartStopTest(false).
        /// </summary>
        protected bool _testIsRunning = false;
        /// <summary>
        /// Set only by the protected constructor; the parameterless constructor leaves it null,
        /// which is why several members test UIInst for null.
        /// </summary>
        private readonly UIBase _ui;
        /// <summary>
        /// Holds the icon file argument; ClassName and the connection help image both derive their
        /// text from it.
        /// </summary>
        private string _libFile = "";
        private string _description;
        /// <summary>
        /// The help-link argument, used to build the address opened by the Help link and by F1.
        /// </summary>
        private string _wikiFeature = "";
        /// <summary>
        /// Backing delegates for the three custom events, invoked by the protected On… methods.
        /// </summary>
        private EventHandler _OnExpressionsClicked;
        private EventHandler _OnTestStartClicked;
        private EventHandler _OnTestCancelClicked;
        private DtsDialogErrorControl _errorControl;
        /// <summary>
        /// The error control's original picture, saved the first time SetSuccess or SetWait swaps
        /// it, so SetError can put it back.
        /// </summary>
        private Image _okPictureBak=null;
        /// <summary>
        /// Result of the license check; null makes the header show the "Pro License" text.
        /// </summary>
        private LcInfo _lcInfo;
        /// <summary>
        /// The page last chosen in the list; it receives LeavingPage before another page is shown.
        /// </summary>
        private IDTSPage _activePage;

        /// <summary>
        /// Designer constructor: no UIBase is attached, so UIInst stays null and no pages are
        /// added.
        /// </summary>
        public BaseForm()
        {
            // Scaling is handled here, before InitializeComponent creates any control.
            UIHelper.ShowScalingWarningIfNeeded(ProductCode.SsisPowerPack, this);
            UIHelper.EnableDisableScalingBeforeInit(this, ProductCode.SsisPowerPack, null);
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// ui must not be null: the scaling calls tolerate null, but the assignments that follow
        /// dereference it.
        /// </summary>
        protected BaseForm(UIBase ui, List<IDTSPage> pages, string title, string iconfile, string description, string helplink, bool testmode)
        {
            UIHelper.ShowScalingWarningIfNeeded(ProductCode.SsisPowerPack, ui?.ParentAppWindow);
            UIHelper.EnableDisableScalingBeforeInit(this, ProductCode.SsisPowerPack, ui?.ParentAppWindow);
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // The UIBase gets the test mode and a back reference to this form before InitForm
            // runs, and _ui is assigned first because AddPage passes it to each page's Initialize.
            ui.TestMode = testmode;
            ui.ParentDTSForm = this;
            _ui = ui;


            InitForm(pages, title, iconfile, description, helplink, testmode);

        }

        /// <summary>
        /// Explicit add/remove over private delegates; the matching button click handlers raise
        /// these through the virtual On… methods.
        /// </summary>
        public event EventHandler ExpressionsClickedEvent
        {
            add { _OnExpressionsClicked += value; }
            remove { _OnExpressionsClicked -= value; }
        }

        public event EventHandler TestStartClickedEvent
        {
            add { _OnTestStartClicked += value; }
            remove { _OnTestStartClicked -= value; }
        }

        public event EventHandler TestCancelClickedEvent
        {
            add { _OnTestCancelClicked += value; }
            remove { _OnTestCancelClicked -= value; }
        }


        /// <summary>
        /// An override that skips the base call stops subscribers of ExpressionsClickedEvent from
        /// being notified.
        /// </summary>
        protected virtual void OnExpressionsClicked()
        {
            _OnExpressionsClicked?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnTestStartClickedEvent()
        {
            _OnTestStartClicked?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnTestCancelClicked()
        {
            _OnTestCancelClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only relabels the cancel button; its visibility and enabled state are left as
        /// StartStopTest set them.
        /// </summary>
        protected void CancelStart()
        {
            btnTestCancel.Text = "Stop";
        }

        /// <summary>
        /// While running, the status area shows a wait message through UIInst, Test is disabled and
        /// Cancel is shown and enabled. When not running, the flag is cleared, Test is re-enabled
        /// and Cancel is hidden, but the status text is left for the caller to replace.
        /// </summary>
        protected void StartStopTest(bool running)
        {
            if (running)
            {
                UIInst.SetWait("Please wait...");
                btnTestCancel.Text = "Cancel";
            }
            else
            {
                _testIsRunning = false; ;
            }

            btnTestStart.Enabled = !running;

            btnTestCancel.Enabled = running;
            btnTestCancel.Visible = running;
        }

        /// <summary>
        /// StartStopTest also sets the cancel button's visibility, so whichever of the two runs
        /// last wins.
        /// </summary>
        protected void ShowHideButtons(bool expressions, bool teststart, bool testcancel)
        {
            btnExpressions.Visible = expressions;
            btnTestStart.Visible = teststart;
            btnTestCancel.Visible = testcancel;
        }

        /// <summary>
        /// Removes Package.FullClassIDPrefix from _libFile and returns the text after the last dot.
        /// For example, "A.B.C" gives "C"; with no dot LastIndexOf returns -1, so the whole string
        /// comes back; an empty _libFile gives "".
        /// </summary>
        public string ClassName
        {
            get
            {
                if (!string.IsNullOrEmpty(_libFile))
                {
                    string file = _libFile.Replace(Package.FullClassIDPrefix, "");
                    return file.Substring(file.LastIndexOf(".") + 1);
                }
                return "";
            }
        }


        /// <summary>
        /// The icon argument doubles as the library file name kept in _libFile.
        /// </summary>
        private void InitForm(List<IDTSPage> pages, string title, string iconFile, string description, string wikiFeature, bool testmode)
        {
            _libFile = iconFile;
            _description = description;
            _wikiFeature = wikiFeature;
            try
            {
                // If loading the icon throws, the form keeps its designer icon and logo; a null
                // icon still clears the form's Icon.
                Icon icon = Util.GetIconFromLibFile(iconFile);
                if (icon != null)
                {
                    SetImage(Bitmap.FromHicon(icon.Handle));
                }

                Icon = icon;
            }
            catch
            {
                //Ignore icon exception
            }

            Text = title;
            SetTitle(title);
            SetDesc(description);
            // The error control must exist before pages are added, because pages may report status
            // during Initialize.
            InitErrorDisplayControl();
            AddPages(pages);
        }


        public void SetImage(Image img)
        {
            picLogo.Image = img;
        }

        public void SetTitle(string title)
        {
            lblTitle.Text = title;
        }

        public void SetDesc(string desc)
        {
            lblDesc.Text = desc;
        }

        /// <summary>
        /// Clearing the list drops the designer's placeholder entries, so it shows only the pages
        /// added afterwards.
        /// </summary>
        private void InitErrorDisplayControl()
        {
            lstLocations.Items.Clear();
            InitializeErrorDisplayControl();
        }

        /// <summary>
        /// The control is placed in the bottom panel below the separator line and given the panel's
        /// width. If creation fails, the message goes to the console, and with _errorControl null
        /// the status methods do nothing.
        /// </summary>
        private void InitializeErrorDisplayControl()
        {
            try
            {
                _errorControl = new DtsDialogErrorControl();
                panErrorContainer.Controls.Add(_errorControl);
                _errorControl.AdjustUnderLabel(grpBarTitle);
                _errorControl.Left = panErrorContainer.Left;
                _errorControl.Width = panErrorContainer.Width;
                _errorControl.ErrorText = string.Empty;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// A null or empty list adds nothing.
        /// </summary>
        public void AddPages(List<IDTSPage> pages)
        {
            if (pages == null || pages.Count <= 0)
            {
                return;
            }
            foreach (IDTSPage page in pages)
            {
                AddPage(page);
            }
        }

        /// <summary>
        /// Each page is initialized according to its base type with the shared UIBase and this
        /// form. The type tests are false for null, so a null page reaches the throw. A page that
        /// is not a UserControl throws only after Initialize has run. Pages are docked Fill in the
        /// same panel, so only the one brought to front is visible.
        /// </summary>
        public void AddPage(IDTSPage page)
        {
            if (page is BaseComponentPage)
            {
                (page as BaseComponentPage).Initialize(_ui, this);
            }

            if (page is BaseTaskPage)
            {
                (page as BaseTaskPage).Initialize(_ui, this);
            }

            if (page is BaseConnectionManagerPage)
            {
                (page as BaseConnectionManagerPage).Initialize(_ui, this);
            }

            if (page == null)
                throw new Exception("BaseForm.AddPage(IDTSPage)-> page null");

            UserControl asUserControl = page as UserControl;
            if (asUserControl != null)
            {
                splitContainer1.Panel2.Controls.Add(asUserControl);
                asUserControl.Dock = DockStyle.Fill;
            }
            else
                throw new Exception("Collections of IDTSPages must be of type UserControl");

            // The list entry carries the page itself as its value, which the selection handler
            // reads back.
            this.lstLocations.Items.Add(new ListItem(page.Title, page));
            _pages.Add(page);
        }

        /// <summary>
        /// Shows the message with a green check and hides the report link. Failures while finding
        /// or swapping the picture are ignored.
        /// </summary>
        public void SetSuccess(string msg)
        {
            if (_errorControl == null)
                return;
            try
            {
                _errorControl.ErrorText = msg;
                PictureBox pictureBox = Util.FindControlByText(_errorControl, "Picture") as PictureBox;
                if (pictureBox != null)
                {
                    if (_okPictureBak == null)
                        _okPictureBak = pictureBox.Image;
                    pictureBox.Image = Resources.green_check;
                }
                linkReportIssue.Visible = false;
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Restores the original picture if one was saved and stores the message in the report
        /// link's Tag for later display. The link is visible only for a non-empty message, so
        /// SetError("") clears both.
        /// </summary>
        public void SetError(string msg)
        {
            try
            {
                if (_errorControl == null)
                    return;
                _errorControl.ErrorText = msg;
                PictureBox pictureBox = Util.FindControlByText(_errorControl, "Picture") as PictureBox;
                if (pictureBox != null && _okPictureBak != null)
                {
                    pictureBox.Image = _okPictureBak;
                }

                linkReportIssue.Tag = msg;
                linkReportIssue.Visible = !string.IsNullOrEmpty(msg);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Like SetSuccess, but shows a progress image instead of the check.
        /// </summary>
        public void SetWait(string msg)
        {
            try
            {
                if (_errorControl == null)
                    return;
                _errorControl.ErrorText = msg;
                PictureBox pictureBox = Util.FindControlByText(_errorControl, "Picture") as PictureBox;
                if (pictureBox != null)
                {
                    if (_okPictureBak == null)
                        _okPictureBak = pictureBox.Image;
                    pictureBox.Image = Resources.process_ind_green_circle;
                }
                linkReportIssue.Visible = false;
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Walks the components of the connection manager's site container and returns OfflineMode
        /// of the first one whose runtime type name is exactly "Package". It returns false when
        /// there is no manager, site or container, when no component matches, or when anything
        /// throws.
        /// </summary>
        protected bool IsPackageInOfflineMode(ConnectionManager manager)
        {
            if (manager == null)
                return false;

            if (manager.Site != null)
            {
                try
                {
                    if (manager.Site.Container != null)
                    {
                        foreach (System.ComponentModel.IComponent component in manager.Site.Container.Components)
                            if (component.GetType().Name == "Package")
                                return ((Package)component).OfflineMode;
                    }
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Both static members simply forward to Util, so any form shares one loading indicator.
        /// </summary>
        public static void ShowLoading(string sAssemblyToVerify = "", string labelText = "", IWin32Window owner = null)
        {
            Util.ShowLoading(sAssemblyToVerify, labelText, owner);
        }

        public static void HideLoading()
        {
            Util.HideLoading();
        }

        /// <summary>
        /// Same as the overload below, but the caller cannot tell whether the user chose to ignore
        /// errors.
        /// </summary>
        public bool ValidateForm(bool showAllowContinueMsg)
        {
            bool errorFound = false;
            return ValidateForm(showAllowContinueMsg, ref errorFound);
        }

        /// <summary>
        /// Pages are checked in _pages order, skipping those without IDTSPersistSupport, and the
        /// loop stops at the first failure and brings that page to front. For pages A, B and C
        /// where B fails, C is never validated and B is shown. With no pages the result is true. If
        /// prompting is allowed and the user answers Yes, the result becomes true and the out flag
        /// is set.
        /// </summary>
        public bool ValidateForm(bool showAllowContinueMsg, ref bool errorOccurredButContinue)
        {
            errorOccurredButContinue = false;
            bool trueValue = true;
            foreach (IDTSPage page in this._pages)
            {
                IDTSPersistSupport pagePersist = page as IDTSPersistSupport;
                if (pagePersist != null)
                {
                    trueValue = pagePersist.ValidateUI();
                    if (!trueValue)
                    {
                        ShowPage(page);
                        break;
                    }
                }
            }

            if (!trueValue)
            {
                if (showAllowContinueMsg)
                {
                    if (MessageBox.Show("Errors occurred while validating form. Do you want to ignore errors and continue anyways?", "Validation failed", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        errorOccurredButContinue = true;
                        trueValue = true;
                    }
                }
            }

            return trueValue;
        }

        /// <summary>
        /// Only changes the z-order in the page panel; the list selection and _activePage are not
        /// updated.
        /// </summary>
        private void ShowPage(IDTSPage page)
        {
            UserControl userControl = page as UserControl;
            if (userControl == null)
                return;
            userControl.BringToFront();
        }


        #region Events

        /// <summary>
        /// Validation is done with a prompt, then every page is saved; only a successful save sets
        /// OK and closes. If SaveUI returns false without throwing, the form stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            bool errorOccurredButContinue = false;
            try
            {
                if (!ValidateForm(true, ref errorOccurredButContinue))
                {
                    return;
                }

                UIHelper.ShowLoading("", "Saving Settings...", null, this);


                if (SaveUI())
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception ex)
            {
                String msg = ex.Message;
                // COM errors are turned into a readable text by looking up their HRESULT in the
                // component metadata when it is available.
                if (UIInst != null && UIInst.Metadata != null &&
                    ex is System.Runtime.InteropServices.COMException)
                    msg =
                        UIInst.Metadata.GetErrorDescription((ex as System.Runtime.InteropServices.COMException)
                            .ErrorCode);
                SetError(msg);
                ShowSSISError(new Exception(msg, ex));
                // If the user already chose to ignore validation errors, the form closes without
                // asking again.
                if (errorOccurredButContinue)
                {
                    Close();
                }
                else
                {
                    if (MessageBox.Show("Errors occurred while saving changes. Ignore errors and continue?", "Validation failed", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                        Close();
                }
            }
            finally
            {
                // Runs on every path, including the early return before the loading indicator is
                // shown.
                UIHelper.HideLoading();
            }
        }


        /// <summary>
        /// Passes GetSsisExceptionIfNeeded so the exception can be converted before it is
        /// displayed.
        /// </summary>
        private void ShowSSISError(Exception ex)
        {
            UIHelper.ShowException(ex, this, GetSsisExceptionIfNeeded);
        }

        /// <summary>
        /// DialogResult is set to Cancel before logging, so FormClosed sees Cancel and does not log
        /// a second time. UIInst must not be null here, or the log call throws into the error
        /// handler.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                _updater.LogUsageEnd(UIInst.GetFeatureName(), UIInst.StartTime, DateTime.Now, false, true);
                Close();
            }
            catch (Exception ex)
            {
                Util.ShowError(ex, this);
            }
        }
        #endregion

        /// <summary>
        /// Null when the form was built with the parameterless constructor.
        /// </summary>
        public UIBase UIInst
        {
            get { return _ui; }

        }

        /// <summary>
        /// Validates with the continue prompt enabled.
        /// </summary>
        public bool ValidateUI()
        {
            return ValidateForm(true);
        }

        protected Exception GetSsisExceptionIfNeeded(Exception ex)
        {
            return Util.GetSsisExceptionIfNeeded(ex, UIInst);
        }


        /// <summary>
        /// Saves and logs the end of usage.
        /// </summary>
        public bool SaveUI()
        {
            return SaveUI(true);
        }

        /// <summary>
        /// Because of the short-circuit &amp;&amp;, once a page returns false the later pages'
        /// SaveUI is not called; for A true, B false, C is skipped. An exception shows the error
        /// and asks once whether to continue. No stops the loop; Yes resets success to true and
        /// suppresses further prompts. Usage is logged as successful only if nothing failed and no
        /// error was ignored.
        /// </summary>
        public bool SaveUI(bool logFu)
        {
            bool isSuccess = true;
            bool errorOccurredButContinue = false;
            foreach (IDTSPage page in this._pages)
            {
                try
                {
                    IDTSPersistSupport pagePersist = page as IDTSPersistSupport;
                    if (pagePersist != null)
                        isSuccess = isSuccess && pagePersist.SaveUI();

                }
                catch (Exception ex)
                {
                    UIHelper.ShowException(ex, this, GetSsisExceptionIfNeeded);
                    isSuccess = false;
                    if (!errorOccurredButContinue && MessageBox.Show("There was some error gathering information from '" + page.Title + "' page. Ignore errors and continue?", "Save Failed", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    {
                        break;
                    }
                    errorOccurredButContinue = true;
                    isSuccess = true;
                }
            }
            if (logFu)
                _updater.LogUsageEnd(UIInst.GetFeatureName(), UIInst.StartTime, DateTime.Now, isSuccess && !errorOccurredButContinue, false);
            return isSuccess;
        }

        /// <summary>
        /// The usage start is logged only when a UIBase is attached, and a failure while updating
        /// the banners does not stop the pages from loading.
        /// </summary>
        public bool LoadUI()
        {
            _IsFormLoading = true;
            try
            {
                if (UIInst != null)//for capture feature, i.e. which SSIS task opened
                    _updater.LogUsageStart(UIInst.GetFeatureName());
                InitUpdateInfo();
                InitLicInfo();
            }
            catch (Exception exx)
            {
                UIHelper.ShowException(exx, this, null);
            }

            bool isSuccess = true;

            if (this._pages != null)
            {
                foreach (IDTSPage page in this._pages)
                {
                    IDTSPersistSupport pagePersist = page as IDTSPersistSupport;
                    if (pagePersist != null)
                        try
                        {
                            // The same short-circuit as SaveUI applies: after one page returns
                            // false, the later pages are not loaded. An exception is shown but
                            // leaves the result unchanged.
                            isSuccess = isSuccess && pagePersist.LoadUI();
                        }
                        catch (Exception exx)
                        {
                            UIHelper.ShowException(exx, this, null);
                        }
                }

            }

            // Validation runs silently so that the first invalid page is brought to front as soon
            // as the form opens.
            ValidateForm(false);
            _updater.Product = ProductCode.SsisPowerPack.ToString();

            if (_ui != null)
                _updater.CheckForUpdate(_ui.GetAssemblyFileVersion(), false, false, _ui.SsisVersion);
            _IsFormLoading = false;
            return isSuccess;
        }

        /// <summary>
        /// Filled only by AddPage; its order drives load, validation and save.
        /// </summary>
        private List<IDTSPage> _pages = new List<IDTSPage>();
        /// <summary>
        /// Starts true and is cleared at the end of LoadUI.
        /// </summary>
        private bool _IsFormLoading = true;

        /// <summary>
        /// The "{0}" placeholder is replaced in place, so later calls find nothing to replace. The
        /// banner is hidden before the version comparison, so it stays hidden if that comparison
        /// throws.
        /// </summary>
        private void InitUpdateInfo()
        {
            try
            {
                var newVersion = _updater.GetLastDetectedNewVersion();
                linkNewVersion.Text = linkNewVersion.Text.Replace("{0}", newVersion);

                panUpdate.Visible = false;//Hide by default

                bool showUpdateInfo = UIInst == null ? false : _updater.IsNewVersionFound(UIInst.Version, newVersion);
                panUpdate.Visible = showUpdateInfo;
            }
            catch (Exception exx)
            {

            }
        }

        /// <summary>
        /// A LicenseException leaves _lcInfo at its previous value, null on the first call. The
        /// label is chosen in this order: free flag, missing info, trial (expired, or days left),
        /// then subscription or plain edition. For example, a trial with RemainingDays 12 shows
        /// "EDITION: TRIAL (12 Days left)".
        /// </summary>
        private void InitLicInfo()
        {
            try
            {
                InitLcInfo();
            }
            catch (LicenseException ex)
            {
                Console.WriteLine(ex.Message);
            }

            if (_ui != null && _ui.IsFree)
            {
                lblLic.Text = "Using Free License";
                lblLic.LinkColor = Color.MediumVioletRed;
            }
            else if (_lcInfo == null)
            {
                lblLic.Text = "Using Pro License";
                lblLic.LinkColor = Color.Red;
            }
            else
            {
                if (_lcInfo.IsTrial)
                {
                    if (_lcInfo.IsExpired)
                    {
                        lblLic.Text = $"EDITION: TRIAL (Expired) ";
                        lblLic.LinkColor = Color.Maroon;
                    }
                    else
                    {
                        lblLic.Text = $"EDITION: TRIAL ({_lcInfo.RemainingDays} Days left)";
                        lblLic.LinkColor = Color.DarkOrchid;
                    }
                }
                else
                {
                    if (_lcInfo.IsSubscription)
                    {
                        lblLic.Text = "EDITION: " + _lcInfo.Edition +" [SUBSCRIPTION]";
                    }
                    else
                    {
                        lblLic.Text = _lcInfo.Edition + " EDITION";
                    }

                    lblLic.LinkColor = Color.Green;
                }
            }

        }

        /// <summary>
        /// Each ordered license type is converted to text and parsed back, and Free is dropped. An
        /// empty result is replaced by null before the check, and the check's result becomes
        /// _lcInfo.
        /// </summary>
        private void InitLcInfo()
        {
            List<LicenseType> editions = LcHelper.GetSsisPowerPackLicenseTypesOrdered();

            List<LicenseType> tmpEditions = new List<LicenseType>();

            foreach (var itm in editions)
            {
                LicenseType tmpLt = LcHelper.ParseLicenseType(itm.ToString());
                if (tmpLt != LicenseType.Free)
                    tmpEditions.Add(tmpLt);
            }

            if (tmpEditions.Count <= 0)
                tmpEditions = null;

            _lcInfo = UtilPublic.LCCHK(tmpEditions);
        }

        /// <summary>
        /// The loading indicator is owned by ParentAppWindow when set, falling back to no owner if
        /// that call throws. Any LoadUI failure is shown, and the indicator is always hidden
        /// afterwards.
        /// </summary>
        private void BaseForm_Load(object sender, EventArgs e)
        {
            try
            {
                if (ParentAppWindow != null)
                {
                    try
                    {
                        BaseForm.ShowLoading("", owner: ParentAppWindow);
                    }
                    catch
                    {
                        BaseForm.ShowLoading("");
                    }
                }
                else
                    BaseForm.ShowLoading("");

                this.LoadUI();
            }
            catch (Exception ex)
            {
                ShowSSISError(ex);
            }
            finally
            {
                BaseForm.HideLoading();
            }
        }

        /// <summary>
        /// The previous page gets LeavingPage before the new page gets ShowingPage and is brought
        /// to front. _activePage is updated before ShowingPage, so it stays set even if ShowingPage
        /// throws. The cast throws for an item whose value is not a page, and the outer handler
        /// shows that.
        /// </summary>
        private void lstLocations_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ListItem item = this.lstLocations.SelectedItem as ListItem;
                if (item == null)
                    return;
                if (this._activePage != null)
                    this._activePage.LeavingPage();
                this._activePage = (IDTSPage)item.Value;
                IDTSPage pageItem = item.Value as IDTSPage;
                try
                {
                    if (pageItem != null)
                    {
                        pageItem.ShowingPage();
                        ShowPage(pageItem);
                    }
                }
                catch (Exception exx)
                {
                    UIHelper.ShowException(exx, this, null);
                }
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this, null);
            }
        }

        /// <summary>
        /// Hides the update banner for this form instance only.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            panUpdate.Visible = false;
        }

        /// <summary>
        /// After the license dialog closes, the cached license state is reset and the header label
        /// is rebuilt.
        /// </summary>
        private void linkLicenseInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                UIHelper.ShowLicenseForm(ProductCode.SsisPowerPack, owner: this);

                UtilPublic.LCRESET();
                InitLicInfo();//Recheck

            }
            catch (Exception ex)
            {
                Util.ShowError(ex, this);
            }
        }


        /// <summary>
        /// The form caption is passed as context for the feedback dialog.
        /// </summary>
        private void linkFeedback_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                bool result = UIHelper.ShowFeedback(this.Text, parent: this);
            }
            catch (Exception ex)
            {
                Util.ShowError(ex, this);
            }
        }

        /// <summary>
        /// When _wikiFeature contains "http", the address is _wikiFeature followed by
        /// "&amp;mode=ssis"; otherwise "http" is inserted between them. Null and empty give the
        /// same text here and in the F1 handler, because concatenating null yields "".
        /// </summary>
        private void linkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            string wiki_topic = (string.IsNullOrEmpty(this._wikiFeature) || !this._wikiFeature.Contains("http")) ? "http" : "";

            LinkLabel_LinkClicked_Common(this._wikiFeature + wiki_topic + "&mode=ssis");
        }

        private void BaseForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            string wiki_topic = (this._wikiFeature == null || !this._wikiFeature.Contains("http")) ? "http" : "";

            LinkLabel_LinkClicked_Common(this._wikiFeature + wiki_topic + "&mode=ssis");
        }

        /// <summary>
        /// Shared by the Help link and F1; a failure to open the address is shown as an error.
        /// </summary>
        private void LinkLabel_LinkClicked_Common(string url)
        {
            try
            {
                ProcessHelper.OpenLink(url);
            }
            catch (Exception ex)
            {
                Util.ShowError(ex, this);
            }
        }

        /// <summary>
        /// Takes the segment before the last extension of the library file name. For example,
        /// "a.b.c.dll" gives "a.b.c", whose extension ".c" becomes "c", and that value is sent as
        /// the page parameter. Failures are ignored.
        /// </summary>
        private void picConnHelp_Click(object sender, EventArgs e)
        {
            try
            {
                string name = Path.GetFileNameWithoutExtension(_libFile);
                string add1 = Path.GetExtension(name).TrimStart('.');
                ProcessHelper.OpenLink("https://docs.example/help.ashx?ct=ssis-pack&p=" + add1 + "&dt=");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Shows the message that SetError stored in the link's Tag; a null Tag throws and is
        /// ignored.
        /// </summary>
        private void linkReportIssue_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                UIHelper.ShowTextReadOnly(((Control)sender).Tag.ToString(), "Error Details", "Error Details", true, this);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Unlike the silent check in LoadUI, this passes true for both flags.
        /// </summary>
        private void linkNewVersion_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (UIInst != null)
                    _updater.CheckForUpdate(UIInst.GetAssemblyFileVersion(), true, true, UIInst.SsisVersion);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Usage end is logged only when the form closes with a result other than OK or Cancel,
        /// because the OK path has already logged through SaveUI(true) and the Cancel button logs
        /// itself.
        /// </summary>
        private void BaseForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (this.DialogResult != DialogResult.OK && this.DialogResult != DialogResult.Cancel)
                    _updater.LogUsageEnd(UIInst.GetFeatureName(), UIInst.StartTime, DateTime.Now, false, true);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The three button handlers only forward to the overridable raisers.
        /// </summary>
        private void btnExpressions_Click(object sender, EventArgs e)
        {
            OnExpressionsClicked();
        }

        private void btnTestCancel_Click(object sender, EventArgs e)
        {

            OnTestCancelClicked();
        }

        private void btnTestStart_Click(object sender, EventArgs e)
        {

            OnTestStartClickedEvent();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private PictureBox picLogo;
        private Label lblDesc;
        private GroupBox grpBarTitle;
        private GroupBox grpHeader;
        private Button btnOK;
        private Button btnCancel;
        private Panel panErrorContainer;
        private Label lblTitle;
        private ListBox lstLocations;
        private SplitContainer splitContainer1;
        private Panel panel1;
        private LinkLabel lblLic;
        private LinkLabel linkFeedback;
        private LinkLabel linkHelp;
        private LinkLabel linkNewVersion;
        private Label label2;
        private Label label1;
        private Panel panUpdate;
        private PictureBox picClose;
        private PictureBox picConnHelp;
        private LinkLabel linkReportIssue;
        /// <summary>
        /// Part of the components container; used for usage logging and update checks.
        /// </summary>
        private ProductUpdater _updater;
        private Button btnTestCancel;
        private Button btnExpressions;
        private Button btnTestStart;

        /// <summary>
        /// Layout from the designer. The two list entries are placeholders that
        /// InitErrorDisplayControl clears. The Test, Cancel and Expressions buttons, the report
        /// link and the update banner all start hidden. linkNewVersion's text keeps the "{0}" slot
        /// that InitUpdateInfo fills.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseForm));
            this.lblDesc = new System.Windows.Forms.Label();
            this.grpBarTitle = new System.Windows.Forms.GroupBox();
            this.grpHeader = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.linkHelp = new System.Windows.Forms.LinkLabel();
            this.linkFeedback = new System.Windows.Forms.LinkLabel();
            this.lblLic = new System.Windows.Forms.LinkLabel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panErrorContainer = new System.Windows.Forms.Panel();
            this.btnTestCancel = new System.Windows.Forms.Button();
            this.btnExpressions = new System.Windows.Forms.Button();
            this.btnTestStart = new System.Windows.Forms.Button();
            this.lstLocations = new System.Windows.Forms.ListBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picConnHelp = new System.Windows.Forms.PictureBox();
            this.panUpdate = new System.Windows.Forms.Panel();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.linkNewVersion = new System.Windows.Forms.LinkLabel();
            this.linkReportIssue = new System.Windows.Forms.LinkLabel();
            this._updater = new TelriTor.Common.UI.Controls.ProductUpdater(this.components);
            this.grpHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.panErrorContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picConnHelp)).BeginInit();
            this.panUpdate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDesc
            // 
            this.lblDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDesc.Location = new System.Drawing.Point(56, 30);
            this.lblDesc.Name = "lblDesc";
            this.lblDesc.Size = new System.Drawing.Size(521, 38);
            this.lblDesc.TabIndex = 1;
            // 
            // grpBarTitle
            // 
            this.grpBarTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBarTitle.Location = new System.Drawing.Point(-3, 386);
            this.grpBarTitle.Name = "grpBarTitle";
            this.grpBarTitle.Size = new System.Drawing.Size(593, 2);
            this.grpBarTitle.TabIndex = 2;
            this.grpBarTitle.TabStop = false;
            // 
            // grpHeader
            // 
            this.grpHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpHeader.BackColor = System.Drawing.Color.WhiteSmoke;
            this.grpHeader.Controls.Add(this.label2);
            this.grpHeader.Controls.Add(this.label1);
            this.grpHeader.Controls.Add(this.linkHelp);
            this.grpHeader.Controls.Add(this.linkFeedback);
            this.grpHeader.Controls.Add(this.lblLic);
            this.grpHeader.Controls.Add(this.lblTitle);
            this.grpHeader.Controls.Add(this.picLogo);
            this.grpHeader.Controls.Add(this.lblDesc);
            this.grpHeader.Location = new System.Drawing.Point(-3, -7);
            this.grpHeader.Name = "grpHeader";
            this.grpHeader.Size = new System.Drawing.Size(593, 73);
            this.grpHeader.TabIndex = 3;
            this.grpHeader.TabStop = false;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BackColor = System.Drawing.Color.Gray;
            this.label2.Location = new System.Drawing.Point(379, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(2, 16);
            this.label2.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.Gray;
            this.label1.Location = new System.Drawing.Point(459, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(2, 16);
            this.label1.TabIndex = 5;
            // 
            // linkHelp
            // 
            this.linkHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkHelp.AutoSize = true;
            this.linkHelp.Image = global::TelriTor.PowerPack.Properties.Resources.help;
            this.linkHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkHelp.LinkColor = System.Drawing.Color.Blue;
            this.linkHelp.Location = new System.Drawing.Point(329, 12);
            this.linkHelp.Name = "linkHelp";
            this.linkHelp.Padding = new System.Windows.Forms.Padding(20, 2, 0, 2);
            this.linkHelp.Size = new System.Drawing.Size(56, 20);
            this.linkHelp.TabIndex = 4;
            this.linkHelp.TabStop = true;
            this.linkHelp.Text = "Help";
            this.linkHelp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHelp_LinkClicked);
            // 
            // linkFeedback
            // 
            this.linkFeedback.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkFeedback.AutoSize = true;
            this.linkFeedback.Image = global::TelriTor.PowerPack.Properties.Resources.email16;
            this.linkFeedback.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkFeedback.LinkColor = System.Drawing.Color.Blue;
            this.linkFeedback.Location = new System.Drawing.Point(383, 12);
            this.linkFeedback.Name = "linkFeedback";
            this.linkFeedback.Padding = new System.Windows.Forms.Padding(20, 2, 0, 2);
            this.linkFeedback.Size = new System.Drawing.Size(91, 20);
            this.linkFeedback.TabIndex = 3;
            this.linkFeedback.TabStop = true;
            this.linkFeedback.Text = "Feedback";
            this.linkFeedback.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkFeedback.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkFeedback_LinkClicked);
            // 
            // lblLic
            // 
            this.lblLic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLic.Image = global::TelriTor.PowerPack.Properties.Resources.info_16x16;
            this.lblLic.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblLic.LinkColor = System.Drawing.Color.Red;
            this.lblLic.Location = new System.Drawing.Point(463, 12);
            this.lblLic.Name = "lblLic";
            this.lblLic.Padding = new System.Windows.Forms.Padding(20, 2, 0, 2);
            this.lblLic.Size = new System.Drawing.Size(126, 18);
            this.lblLic.TabIndex = 2;
            this.lblLic.TabStop = true;
            this.lblLic.Text = "License Info";
            this.lblLic.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblLic.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLicenseInfo_LinkClicked);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(56, 13);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(50, 16);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "label1";
            // 
            // picLogo
            // 
            this.picLogo.Image = ((System.Drawing.Image)(resources.GetObject("picLogo.Image")));
            this.picLogo.Location = new System.Drawing.Point(18, 13);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(32, 32);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLogo.TabIndex = 0;
            this.picLogo.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(398, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 27);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(482, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 27);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panErrorContainer
            // 
            this.panErrorContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panErrorContainer.Controls.Add(this.btnTestCancel);
            this.panErrorContainer.Controls.Add(this.btnExpressions);
            this.panErrorContainer.Controls.Add(this.btnTestStart);
            this.panErrorContainer.Controls.Add(this.btnCancel);
            this.panErrorContainer.Controls.Add(this.btnOK);
            this.panErrorContainer.Location = new System.Drawing.Point(15, 393);
            this.panErrorContainer.Name = "panErrorContainer";
            this.panErrorContainer.Size = new System.Drawing.Size(559, 43);
            this.panErrorContainer.TabIndex = 6;
            // 
            // btnTestCancel
            // 
            this.btnTestCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTestCancel.Image = global::TelriTor.PowerPack.Properties.Resources.stop;
            this.btnTestCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTestCancel.Location = new System.Drawing.Point(201, 8);
            this.btnTestCancel.Name = "btnTestCancel";
            this.btnTestCancel.Size = new System.Drawing.Size(67, 27);
            this.btnTestCancel.TabIndex = 15;
            this.btnTestCancel.Text = "Cancel";
            this.btnTestCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTestCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTestCancel.UseVisualStyleBackColor = true;
            this.btnTestCancel.Visible = false;
            this.btnTestCancel.Click += new System.EventHandler(this.btnTestCancel_Click);
            // 
            // btnExpressions
            // 
            this.btnExpressions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnExpressions.Location = new System.Drawing.Point(9, 8);
            this.btnExpressions.Name = "btnExpressions";
            this.btnExpressions.Size = new System.Drawing.Size(86, 27);
            this.btnExpressions.TabIndex = 13;
            this.btnExpressions.Text = "Expressions";
            this.btnExpressions.UseVisualStyleBackColor = true;
            this.btnExpressions.Visible = false;
            this.btnExpressions.Click += new System.EventHandler(this.btnExpressions_Click);
            // 
            // btnTestStart
            // 
            this.btnTestStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTestStart.Image = global::TelriTor.PowerPack.Properties.Resources.green_check;
            this.btnTestStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTestStart.Location = new System.Drawing.Point(274, 8);
            this.btnTestStart.Name = "btnTestStart";
            this.btnTestStart.Size = new System.Drawing.Size(118, 27);
            this.btnTestStart.TabIndex = 14;
            this.btnTestStart.Text = "Test";
            this.btnTestStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTestStart.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTestStart.UseVisualStyleBackColor = true;
            this.btnTestStart.Visible = false;
            this.btnTestStart.Click += new System.EventHandler(this.btnTestStart_Click);
            // 
            // lstLocations
            // 
            this.lstLocations.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstLocations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstLocations.FormattingEnabled = true;
            this.lstLocations.IntegralHeight = false;
            this.lstLocations.ItemHeight = 16;
            this.lstLocations.Items.AddRange(new object[] {
            "General",
            "Expressions"});
            this.lstLocations.Location = new System.Drawing.Point(5, 5);
            this.lstLocations.Name = "lstLocations";
            this.lstLocations.Size = new System.Drawing.Size(100, 235);
            this.lstLocations.TabIndex = 8;
            this.lstLocations.SelectedIndexChanged += new System.EventHandler(this.lstLocations_SelectedIndexChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(15, 84);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.splitContainer1.Size = new System.Drawing.Size(559, 293);
            this.splitContainer1.SplitterDistance = 114;
            this.splitContainer1.TabIndex = 9;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.lstLocations);
            this.panel1.Controls.Add(this.picConnHelp);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(5);
            this.panel1.Size = new System.Drawing.Size(114, 293);
            this.panel1.TabIndex = 0;
            // 
            // picConnHelp
            // 
            this.picConnHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picConnHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.picConnHelp.Image = ((System.Drawing.Image)(resources.GetObject("picConnHelp.Image")));
            this.picConnHelp.Location = new System.Drawing.Point(5, 240);
            this.picConnHelp.Name = "picConnHelp";
            this.picConnHelp.Size = new System.Drawing.Size(100, 44);
            this.picConnHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picConnHelp.TabIndex = 9;
            this.picConnHelp.TabStop = false;
            this.picConnHelp.Click += new System.EventHandler(this.picConnHelp_Click);
            // 
            // panUpdate
            // 
            this.panUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panUpdate.Controls.Add(this.picClose);
            this.panUpdate.Controls.Add(this.linkNewVersion);
            this.panUpdate.Location = new System.Drawing.Point(-2, 66);
            this.panUpdate.Name = "panUpdate";
            this.panUpdate.Size = new System.Drawing.Size(592, 16);
            this.panUpdate.TabIndex = 11;
            this.panUpdate.Visible = false;
            // 
            // picClose
            // 
            this.picClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picClose.Image = global::TelriTor.PowerPack.Properties.Resources.close;
            this.picClose.Location = new System.Drawing.Point(571, 0);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(15, 15);
            this.picClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picClose.TabIndex = 11;
            this.picClose.TabStop = false;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // linkNewVersion
            // 
            this.linkNewVersion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.linkNewVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linkNewVersion.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkNewVersion.Location = new System.Drawing.Point(0, 0);
            this.linkNewVersion.Name = "linkNewVersion";
            this.linkNewVersion.Padding = new System.Windows.Forms.Padding(18, 1, 0, 1);
            this.linkNewVersion.Size = new System.Drawing.Size(592, 16);
            this.linkNewVersion.TabIndex = 10;
            this.linkNewVersion.TabStop = true;
            this.linkNewVersion.Text = "New version {0} is available. Click here to download.";
            this.linkNewVersion.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkNewVersion_LinkClicked);
            // 
            // linkReportIssue
            // 
            this.linkReportIssue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkReportIssue.AutoSize = true;
            this.linkReportIssue.Location = new System.Drawing.Point(12, 381);
            this.linkReportIssue.Name = "linkReportIssue";
            this.linkReportIssue.Size = new System.Drawing.Size(98, 16);
            this.linkReportIssue.TabIndex = 12;
            this.linkReportIssue.TabStop = true;
            this.linkReportIssue.Text = "Report this issue";
            this.linkReportIssue.Visible = false;
            this.linkReportIssue.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkReportIssue_LinkClicked);
            // 
            // _updater
            // 
            this._updater.Product = "SsisPowerPack";
            // 
            // BaseForm
            // 
            this.ClientSize = new System.Drawing.Size(586, 437);
            this.Controls.Add(this.linkReportIssue);
            this.Controls.Add(this.panUpdate);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panErrorContainer);
            this.Controls.Add(this.grpHeader);
            this.Controls.Add(this.grpBarTitle);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(500, 350);
            this.Name = "BaseForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BaseForm_FormClosed);
            this.Load += new System.EventHandler(this.BaseForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BaseForm_HelpRequested);
            this.grpHeader.ResumeLayout(false);
            this.grpHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.panErrorContainer.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picConnHelp)).EndInit();
            this.panUpdate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
