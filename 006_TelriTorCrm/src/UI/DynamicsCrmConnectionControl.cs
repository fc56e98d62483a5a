/*
 * Edits a DynamicsCrmConnection. LoadUI copies the connection's fields into the controls and keeps
 * the object, and SaveUI later writes the edited values back onto that same object, so LoadUI must
 * run first. Almost every change handler goes through UpdateUI, which shows or hides panels by
 * authentication type, rebuilds any service or discovery URL that is not overridden, and then
 * raises ValueChanged. The _bindingUI flag silences the handlers and the event while the code
 * itself fills in controls. The organization list is fetched through a throwaway connection built
 * from the current control values and is cached until a refresh clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Crm.DynamicsCrm;
using TelriTor.Common;
using TelriTor.Common.UI;

namespace TelriTor.Crm.UI
{
    public partial class DynamicsCrmConnectionControl : UserControl
    {
        /// <summary>
        /// True while the code is filling in controls. Handlers return early and OnValueChanged
        /// raises nothing, so programmatic changes are not treated as user edits.
        /// </summary>
        private bool _bindingUI;

        public DynamicsCrmConnectionControl()
        {
            // Set before InitializeComponent because the designer code sets values and wires
            // events that can fire during construction.
            _bindingUI = true;
            InitializeComponent();
            InitializeUI();
            _bindingUI = false;
        }

        public event EventHandler ValueChanged;
        /// <summary>
        /// Raises ValueChanged only for user-driven changes that have a subscriber. UpdateUI calls
        /// it at its end.
        /// </summary>
        private void OnValueChanged()
        {
            if (_bindingUI) return;
            if (ValueChanged == null) return;

            ValueChanged(this, EventArgs.Empty);
        }

        private void InitializeUI()
        {
            SetupToolTips();
        }

        private void SetupToolTips()
        {
        }


        /// <summary>
        /// Returns true for any input.
        /// </summary>
        public bool ValidateUI()
        {
            return true;
        }

        public DynamicsCrmConnection InnerConnection
        {
            get { return this._connection; }
        }

        /// <summary>
        /// The connection passed to LoadUI. SaveUI mutates this instance in place rather than
        /// creating a new one.
        /// </summary>
        DynamicsCrmConnection _connection;
        /// <summary>
        /// Cache of discovered organizations. It is filled by GetOrgList and set to null by
        /// RefreshOrganizationList to force a new fetch.
        /// </summary>
        List<ListItem> _discoverOrgList;
        /// <summary>
        /// Lock object taken by GetOrgList around its read and fill of _discoverOrgList.
        /// </summary>
        private object _syncLock=new object();

       
        /// <summary>
        /// Returns true on success. On any exception it shows the error and returns false, and the
        /// finally block always clears _bindingUI.
        /// </summary>
        public bool LoadUI(DynamicsCrmConnection conn)
        {
            _bindingUI = true;
            try
            {
                _connection = conn;

                // Each override box is checked only when the stored URL is non-empty. UpdateUI
                // then rebuilds the URLs whose boxes stay unchecked, replacing the text loaded
                // below.
                chkDiscoMan.Checked = !string.IsNullOrEmpty(conn.DiscoveryUrl);
                chkOrgInfo.Checked = !string.IsNullOrEmpty(conn.ServiceUrl);

                UIHelper.LoadComboFromEnum(cmbAuthType, typeof(DynamicsCrmAuthType), conn.AuthType);

                UIHelper.LoadComboFromEnum(cmbRegion, typeof(DynamicsCrmRegion), conn.OnlineRegion);

                txtDiscoUrl.Text = conn.DiscoveryUrl;
                txtOrgServiceUrl.Text = conn.ServiceUrl;

                btnRefreshOrgs.Image = UIHelper.Get16X16Image(Properties.Resources.BrowseListIcon);

                chkUseIntegratedAuth.Checked = conn.UseIntegratedAuth;
                txtUID.Text = conn.UserName;
                txtPWD.Text = conn.Password;
                txtClientID.Text = conn.ClientId;
                txtClientSecret.Text = conn.ClientSecret;
                txtTokenUrl.Text = conn.TokenUrl;
                txtDomain.Text = conn.Domain;
                txtTimeoutSec.Value = conn.Timeout;
                txtDBServer.Text = conn.Server;
                txtDBPort.Value = conn.Port;
                chkDatabaseUseSSL.Checked = conn.UseSsl;
                // The organization id fills both the id label (what SaveUI persists) and the combo
                // text. _bindingUI keeps cmbOrgName_TextChanged from recomputing the label.
                txtOrganizationId.Text = conn.OrganizationId;
                cmbOrgName.Text = conn.OrganizationId;

                _proxyControl.LoadSettings(conn.Proxy);
                _retryControl.LoadSettings(conn.RetryInfo);

                // Runs while _bindingUI is still true, so panels and URLs are updated but
                // ValueChanged is not raised for the load.
                UpdateUI();

                return true;
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
            finally
            {
                _bindingUI = false;
            }

            return false;
        }

        /// <summary>
        /// Backed by the txtOrganizationId label, not the combo. The combo handlers copy
        /// CleanedOrgId into it.
        /// </summary>
        private string SelectedOrgId
        {
            get { return txtOrganizationId.Text; }
            set { txtOrganizationId.Text = value; }
        }

        /// <summary>
        /// Throws if LoadUI has not set the connection yet.
        /// </summary>
        public bool SaveUI()
        {
            DynamicsCrmConnection conn = InnerConnection;
            conn.AuthType = AuthType;
            conn.ClientId = ClientId;
            conn.ClientSecret = ClientSecret;
            conn.TokenUrl = TokenUrl;
            conn.OnlineRegion = Region;
            conn.UseIntegratedAuth = UseIntegratedWinAuth;
            conn.UserName = UserName;
            conn.Password = Password;
            conn.Domain = Domain;
            conn.Timeout = TimeoutSec;
            conn.Server = Server;
            conn.Port = Port;
            conn.UseSsl = UseSSL;
            conn.OrganizationId = SelectedOrgId;
            conn.Proxy = _proxyControl.SelectedProxyInfo;
            conn.RetryInfo = _retryControl.SelectedInfo;

            // The URL is stored only when the user chose to override it. Otherwise it is saved as
            // empty, so an auto-built URL shown in the box is not persisted.
            if (chkOrgInfo.Checked)
                conn.ServiceUrl = OrgServiceEndpointUrl;
            else
                conn.ServiceUrl = string.Empty;

            if (chkDiscoMan.Checked)
                conn.DiscoveryUrl = DiscoveryUrl;
            else
                conn.DiscoveryUrl = string.Empty;


            return true;
        }

        /// <summary>
        /// Builds a new connection from the current control values on every read. GetOrgList,
        /// BuildDiscoUrl and BuildOrgUrl work on this copy so the loaded connection is not touched.
        /// Unlike SaveUI, it takes both URL boxes as shown, whether overridden or auto-built.
        /// </summary>
        private DynamicsCrmConnection TempConn
        {
            get
            {
                return new DynamicsCrmConnection()
                {
                    AuthType = AuthType,
                    ClientId = ClientId,
                    ClientSecret = ClientSecret,
                    TokenUrl = TokenUrl,
                    ApiType = ApiType,
                    OnlineRegion = Region,
                    DiscoveryUrl = DiscoveryUrl,
                    UseIntegratedAuth = UseIntegratedWinAuth,
                    UserName = UserName,
                    Password = Password,
                    Domain = Domain,
                    Timeout = TimeoutSec,
                    Server = Server,
                    Port = Port,
                    UseSsl = UseSSL,
                    OrganizationId = SelectedOrgId,
                    ServiceUrl = OrgServiceEndpointUrl,
                    Proxy = _proxyControl.SelectedProxyInfo,
                    RetryInfo = _retryControl.SelectedInfo
                };
            }
        }

        #region Properties

        private DynamicsCrmRegion Region
        {
            // Unboxing cast: with no item selected, SelectedValue is null and the cast throws.
            get { return (DynamicsCrmRegion)cmbRegion.SelectedValue; }
            set { cmbRegion.SelectedValue = value; }
        }

        private string OrgServiceEndpointUrl
        {
            get { return txtOrgServiceUrl.Text; }
            set { txtOrgServiceUrl.Text = value; }
        }

        /// <summary>
        /// Returns the cached list when it has any items. Otherwise it queries discovery through
        /// TempConn and builds one item per organization from its friendly name and a unique name.
        /// An empty result still returns the empty list after a warning.
        /// </summary>
        private List<ListItem> GetOrgList()
        {
            lock (_syncLock)
            {
                if (_discoverOrgList != null && _discoverOrgList.Any())
                    return _discoverOrgList;

                DynamicsCrmConnection conn = TempConn;

                try
                {                  
                    List<DynamicsCrmOrgList> orgList = conn.GetOrgList();

                    _discoverOrgList = new List<ListItem>();

                    foreach (DynamicsCrmOrgList rec in orgList)
                    {
                        string uniqName = rec.OrgServiceUrl.Substring(0, rec.OrgServiceUrl.IndexOf(".", System.StringComparison.Ordinal));
                        uniqName = uniqName.Replace("http://", "").Replace("https://", "");

                        _discoverOrgList.Add(new ListItem(rec.FriendlyName, uniqName));
                    }

                    if (_discoverOrgList.Count <= 0)
                        UIHelper.ShowWarning("Organization list is empty! Please check discovery URL" + Environment.NewLine + "If your data source does not have organizations like CRM Online then uncheck Organization Information option.", false);

                }
                catch (Exception ex)
                {
                    // A discovery failure shows the actual error instead of rethrowing. The list
                    // is left empty so that no partial result is cached and the next call fetches
                    // again.
                    _discoverOrgList = new List<ListItem>();
                    OnExceptionThrown(ex);
                }
                finally
                {
                    try
                    {
                        // Disconnects on success and failure alike, and any error from the
                        // disconnect is ignored so it cannot replace the result.
                        conn.DisconnectDisco();
                    }
                    catch (Exception ex)
                    {

                    }
                }

                return _discoverOrgList;
            }
        }

        #region Dynamic Props


        private DynamicsCrmAuthType AuthType
        {
            // Same unboxing rule as Region: a null SelectedValue throws.
            get { return (DynamicsCrmAuthType)cmbAuthType.SelectedValue; }
            set { cmbAuthType.SelectedValue = value; }
        }

        /// <summary>
        /// OAuth maps to client-credential tokens, and every other auth type maps to Password.
        /// isOfCrmTokenType builds on this.
        /// </summary>
        private DynamicsCrmTokenType TokenType
        {
            get
            {
                return this.AuthType == DynamicsCrmAuthType.OAuth
                    ? DynamicsCrmTokenType.OAuthClientCreds
                    : DynamicsCrmTokenType.Password;
            }
        }

        private DynamicsCrmApiType ApiType
        {
            // Fixed at Soap2011 whatever cmbApiType shows. TempConn uses it.
            get { return DynamicsCrmApiType.Soap2011; }
        }

        private string DiscoveryUrl
        {
            get { return txtDiscoUrl.Text; }
            set { txtDiscoUrl.Text = value; }
        }

        private int TimeoutSec
        {
            // The decimal spinner value is truncated to int.
            get { return (int) txtTimeoutSec.Value; }
            set { txtTimeoutSec.Value = value; }
        }

        private string UserName
        {
            get { return txtUID.Text; }
            set { txtUID.Text = value; }
        }

        private string Password
        {
            get { return txtPWD.Text; }
            set { txtPWD.Text = value; }
        }

        private string TokenUrl
        {
            get { return txtTokenUrl.Text; }
            set { txtTokenUrl.Text = value; }
        }

        private string ClientId
        {
            get { return txtClientID.Text; }
            set { txtClientID.Text = value; }
        }

        private string ClientSecret
        {
            get { return txtClientSecret.Text; }
            set { txtClientSecret.Text = value; }
        }

        private string Domain
        {
            get { return txtDomain.Text; }
            set { txtDomain.Text = value; }
        }

        private bool UseIntegratedWinAuth
        {
            get { return chkUseIntegratedAuth.Checked; }
            set { chkUseIntegratedAuth.Checked = value; }
        }

        /// <summary>
        /// Reads and writes the organization combo's text.
        /// </summary>
        private string DatabaseName
        {
            get { return cmbOrgName.Text; }
            set { cmbOrgName.Text = value; }
        }

        private string Server
        {
            get { return txtDBServer.Text; }
            set { txtDBServer.Text = value; }
        }

        private int Port
        {
            get { return (int) txtDBPort.Value; }
            set { txtDBPort.Value = value; }
        }

        private bool UseSSL
        {
            get { return chkDatabaseUseSSL.Checked; }
            set { chkDatabaseUseSSL.Checked = value; }
        }
        #endregion

        #endregion


        /// <summary>
        /// Recomputes layout from the current selections. For example, with OAuth, autoMode is true
        /// and the token type is not Password, so the region panel and the client id and secret
        /// boxes show, while the server panel, discovery panel and username and password boxes are
        /// hidden.
        /// </summary>
        private void UpdateUI()
        {
            bool autoMode = AuthType == DynamicsCrmAuthType.OnlineFederation || AuthType == DynamicsCrmAuthType.OAuth;
            pnlAutoMode.Visible = autoMode;
            pnlServer.Visible = !autoMode;

            lblDomain.Visible = AuthType == DynamicsCrmAuthType.ActiveDirectory;
            txtDomain.Visible = AuthType == DynamicsCrmAuthType.ActiveDirectory;
            // The username and client id boxes, and the password and client secret boxes, share
            // the same positions in the designer. The visibility toggles below decide which one of
            // each pair is seen, and the labels are renamed to match.
            lblLogin.Text = !isOfCrmTokenType ? @"Client ID" : @"Username";
            lblPwd.Text = isOfCrmTokenType ? @"Password" : @"Client Secret";
            txtUID.Visible = isOfCrmTokenType;
            txtPWD.Visible = isOfCrmTokenType;
            pnlDiscovery.Visible = isOfCrmTokenType;

            txtClientID.Visible = !isOfCrmTokenType;
            txtClientSecret.Visible = !isOfCrmTokenType;
            linkRdAccess.Visible = !isOfCrmTokenType;



            chkUseIntegratedAuth.Visible = !autoMode;
            // Integrated Windows auth disables the credential fields, except in auto mode, where
            // that checkbox is hidden and its state is ignored.
            pnlCredentials.Enabled = !chkUseIntegratedAuth.Checked || autoMode;

            txtOrgServiceUrl.Enabled = chkOrgInfo.Checked;
            txtDiscoUrl.Enabled = chkDiscoMan.Checked;

            // A URL that is not overridden is rebuilt from the current values on every update, so
            // it follows changes to region, server, port and similar fields.
            if (!chkOrgInfo.Checked)
                OrgServiceEndpointUrl = BuildOrgUrl();

            if (!chkDiscoMan.Checked)
                DiscoveryUrl = BuildDiscoUrl();


            OnValueChanged();
        }

        public bool ValidateUI(out string msg)
        {
            bool ret = true;
            msg = string.Empty;
            return ret;
        }

        /// <summary>
        /// Clears DiscoveryUrl on the copy so the builder derives the URL from the other fields
        /// instead of returning the text already in the box.
        /// </summary>
        string BuildDiscoUrl()
        {
            DynamicsCrmConnection conn = TempConn;
            conn.DiscoveryUrl = "";
            return conn.BuildDiscoEndpointUrl();
        }

        /// <summary>
        /// Same approach for the organization service URL: ServiceUrl is cleared on the copy before
        /// building.
        /// </summary>
        string BuildOrgUrl()
        {
            DynamicsCrmConnection conn = TempConn;
            conn.ServiceUrl = "";
            return conn.BuildServiceEndpointUrl();
        }

        /// <summary>
        /// Backed by the same text box as OrgServiceEndpointUrl.
        /// </summary>
        private string ServiceEndpointUrl
        {
            get { return txtOrgServiceUrl.Text; }
            set { txtOrgServiceUrl.Text = value; }
        }

        /// <summary>
        /// Shared handler pattern: skip while binding, otherwise run UpdateUI and report any
        /// exception instead of letting it escape the event.
        /// </summary>
        private void More_ValueChanged(object sender, EventArgs e)
        {
            if (_bindingUI) return;

            try
            {
                UpdateUI();
            }
            catch (Exception ex)
            {
                OnExceptionThrown(ex);
            }
        }

        /// <summary>
        /// Shows the exception in a dialog owned by this control.
        /// </summary>
        private void OnExceptionThrown(Exception ex)
        {
            UIHelper.ShowException(ex,this);
        }

        private void control_ValueChanged(object sender, EventArgs e)
        {
            if (_bindingUI) return;

            try
            {
                UpdateUI();
            }
            catch (Exception ex)
            {
                OnExceptionThrown(ex);
            }
        }

        /// <summary>
        /// Clears the cache so GetOrgList queries again, reloads the combo, then blanks the combo
        /// text so no organization looks selected.
        /// </summary>
        private void RefreshOrganizationList()
        {
            try
            {
                UIHelper.ShowLoading();

                _discoverOrgList = null;

                List<ListItem> orgList = GetOrgList();
                UIHelper.LoadComboFromListItem(cmbOrgName, orgList);
                // Being outside binding mode, this fires cmbOrgName_TextChanged, which recomputes
                // the id label from CleanedOrgId.
                cmbOrgName.Text = "";

                UpdateUI();
            }
            catch (Exception ex)
            {
                // GetOrgList reports its own discovery errors. An exception that reaches this
                // catch instead triggers the yes/no warning from InfoMessages.InstalSdkMsg, and
                // answering yes opens the linked page.
                if (UIHelper.ShowYesNoWarning(InfoMessages.InstalSdkMsg))
                {
                    ProcessHelper.OpenZappyLink(ZappyLinks.Provider_CrmSdkNotInstalled);
                }
            }
            finally
            {
                UIHelper.HideLoading();
            }
        }

        /// <summary>
        /// True for every auth type except OAuth. UpdateUI uses it to switch between
        /// username/password and client id/secret input.
        /// </summary>
        private bool isOfCrmTokenType
        {
            get
            {
                return TokenType == DynamicsCrmTokenType.Password;  
            }
        }

        private void btnRefreshOrgs_Click(object sender, EventArgs e)
        {
            if (_bindingUI) return;

            RefreshOrganizationList();
        }

        private void chkDiscoMan_CheckedChanged(object sender, EventArgs e)
        {
            if (_bindingUI) return;

            try
            {
                UpdateUI();
            }
            catch (Exception ex)
            {
                OnExceptionThrown(ex);
            }
        }

        /// <summary>
        /// Shows the link's tooltip text as an information dialog. Any error doing so is ignored.
        /// </summary>
        private void lnkOrgUrlHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                UIHelper.ShowInformation(_toolTip1.GetToolTip(lnkOrgUrlHelp));
            }
            catch (Exception)
            {
            }
        }

        private void lnkDiscoUrlHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                UIHelper.ShowInformation(_toolTip1.GetToolTip(lnkDiscoUrlHelp));
            }
            catch (Exception)
            {
            }
        }

        private void cmbRegion_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bindingUI) return;

            try
            {
                UpdateUI();
            }
            catch (Exception ex)
            {
                OnExceptionThrown(ex);
            }
        }

        /// <summary>
        /// Prefers the selected item's value when it is a non-empty string and falls back to the
        /// typed text. Picking a listed organization yields its stored value, while typing a name
        /// with no match yields that name.
        /// </summary>
        private string CleanedOrgId
        {
            get
            {
                string val = cmbOrgName.SelectedValue as string;
                if (string.IsNullOrEmpty(val))
                    return cmbOrgName.Text;
                return  val;
            }
        }

        private void txtDBPort_ValueChanged(object sender, EventArgs e)
        {
            if (_bindingUI) return;

            try
            {
                UpdateUI();
            }
            catch (Exception ex)
            {
                OnExceptionThrown(ex);
            }
        }

        private void chkDatabaseUseSSL_CheckedChanged(object sender, EventArgs e)
        {
            if (_bindingUI) return;

            try
            {
                UpdateUI();
            }
            catch (Exception ex)
            {
                OnExceptionThrown(ex);
            }
        }

        private void cmbOrgName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bindingUI) return;

            try
            {
                txtOrganizationId.Text = CleanedOrgId;
                UpdateUI();
            }
            catch (Exception ex)
            {
                OnExceptionThrown(ex);
            }
        }

        /// <summary>
        /// Loads the list lazily on first open only. Once the combo has items, opening it does not
        /// query again, and btnRefreshOrgs is the way to reload.
        /// </summary>
        private void cmbOrgName_DropDown(object sender, EventArgs e)
        {
            if (_bindingUI) return;

            try
            {
                if (cmbOrgName.Items.Count > 0)
                    return;

                RefreshOrganizationList();
            }
            catch (Exception ex)
            {
                OnExceptionThrown(ex);
            }
        }

        /// <summary>
        /// Typing a name keeps the id label in step with the combo, the same way selection does.
        /// </summary>
        private void cmbOrgName_TextChanged(object sender, EventArgs e)
        {
            if (_bindingUI) return;

            try
            {
                txtOrganizationId.Text = CleanedOrgId;
                UpdateUI();
            }
            catch (Exception ex)
            {
                OnExceptionThrown(ex);
            }
        }

        private void chkOrgInfo_CheckedChanged(object sender, EventArgs e)
        {
            if (_bindingUI) return;

            try
            {
                UpdateUI();
            }
            catch (Exception ex)
            {
                OnExceptionThrown(ex);
            }
        }

        private void cmbApiType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bindingUI) return;

            try
            {
                UpdateUI();
            }
            catch (Exception ex)
            {
                OnExceptionThrown(ex);
            }
        }

        /// <summary>
        /// Opens the link with ProcessHelper and shows any error in a dialog.
        /// </summary>
        private void linkRdAccess_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                TelriTor.Common.ProcessHelper.OpenZappyLink(TelriTor.Common.ZappyLinks.Crm_RdAccess);
            }
            catch (Exception ex)
            {
                OnExceptionThrown(ex);
            }
        }
    }
}
