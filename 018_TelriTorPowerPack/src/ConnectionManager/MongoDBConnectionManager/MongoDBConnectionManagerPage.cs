/*
 * Edits a MongoDB connection object held in the parent form's property bag through a tabbed
 * Windows Forms page. LoadUI copies the stored settings into the controls. SaveUI writes them
 * back, packing the cursor checkboxes into one semicolon-separated string. While the user types,
 * the change handlers rebuild a read-only connection string preview from a separate connection
 * object with the password masked, so the stored object changes only in SaveUI or on URL import.
 * The shared m_IsSuspendEvt flag is raised during construction, loading and programmatic checkbox
 * changes, and every change handler returns at once while it is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.IO;
using TelriTor.MongoDB;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.ConnectionManager.MongoDBConnectionManager
{
    public class MongoDBConnectionManagerPage : BaseConnectionManagerPage,IDTSPersistSupport
    {
        /// <summary>
        /// When true, change handlers return immediately. This lets code set control values without
        /// each assignment triggering a preview rebuild or the checkbox exclusion logic.
        /// </summary>
        bool m_IsSuspendEvt;
        /// <summary>
        /// Holds the helper built by GetDBNames, which replaces it on each call.
        /// </summary>
        private MongoDBHelper _mongoHelper;

        public MongoDBConnectionManagerPage(UIBase ui)
            : base(ui, TelriTor.Common.Constants.TELRITOR_NAMESPACE + ".MongoDBWindows2017.html")
        {
            // The flag is raised before InitializeComponent because that method attaches the
            // change handlers, and setting control values during layout could otherwise fire them.
            m_IsSuspendEvt = true;
            InitializeComponent();
            InitializeUI();
            m_IsSuspendEvt = false;
        }
        /// <summary>
        /// Runs while the flag is still set, so replacing the resource text of the example box
        /// fires no handler.
        /// </summary>
        private void InitializeUI()
        {
            SetColToolTip();
            tbOptionsExample.Text = "readPreference=primaryPreferred";
        }
        private void SetColToolTip()
        {
           
        }
        /// <summary>
        /// Accepts every input, so SaveUI is reached without any field being checked.
        /// </summary>
        public bool ValidateUI() { return true; }


        /// <summary>
        /// Casts the property bag again on each access, so it always reflects the current bag. A
        /// bag that is not a MongoDBConnection throws InvalidCastException.
        /// </summary>
        public MongoDBConnection InnerConnection => (MongoDBConnection)ParentDTSForm.ConnectionPropBag;
        /// <summary>
        /// Suppresses handlers for the whole load. Each text assignment would otherwise rebuild the
        /// preview against half-loaded controls, so LoadConnStr runs once at the end instead.
        /// </summary>
        public bool LoadUI()
        {
            m_IsSuspendEvt = true;

            var conn = InnerConnection;

            tbServer.Text = conn.Host;
            tbUser.Text = conn.UserName;
            tbPassword.Text = conn.Password;

            tbDatabase.Text = conn.Database;

            // A NumericUpDown throws if the value lies outside its Minimum..Maximum, which
            // InitializeComponent sets to 1..20.
            numOptParallelThreads.Value = conn.MaxParallelThreads;
            
            LoadUIValuesForAdvOptions();
            
            cbCertEnable.Checked = conn.ClientCertificateInfo.EnableCertificate;
            tbPath.Text = conn.ClientCertificateInfo.CertificatePath;
            tbCertPassword.Text = conn.ClientCertificateInfo.CertificatePassword;
            tbPath.SetBrowseActionForFilePick(false, "");

            chkCheckCRL.Checked = conn.CheckCertificateRevocation;
            chkIgnCertVal.Checked = conn.IgnoreCertificateValidationErrors;



            chkIsRetainSameConn.Checked = conn.RetainSameConnection;

            LoadCursorOptionUI();
            LoadConnStr();

            m_IsSuspendEvt = false;
            return true;
        }
        /// <summary>
        /// Fills the read concern combo from the ReadConcernMode enum and selects the stored value,
        /// which is cast to that enum first.
        /// </summary>
        private void LoadUIValuesForAdvOptions()
        {
            var conn = InnerConnection;

            tbOptions.Text = conn.Options;
            UIHelper.LoadComboFromEnum(cmbReadConcern, typeof(ReadConcernMode), (ReadConcernMode)conn.ReadConcern);

        }
        /// <summary>
        /// The reverse of LoadUIValuesForAdvOptions. SelectedValue is unboxed straight to
        /// ReadConcernMode, so the combo must hold enum values.
        /// </summary>
        private void LoadAdvUIValuesToObject()
        {
            var conn = InnerConnection;

            conn.Options = tbOptions.Text;
            conn.ReadConcern = (ReadConcernMode)cmbReadConcern.SelectedValue;
        }
        /// <summary>
        /// Each checkbox reflects only whether its key is present in the parsed options, not the
        /// key's value. A stored "BsonAsArray=false" would still check chkBsonAsArr.
        /// </summary>
        private void LoadCursorOptionUI()
        {
            var opts =MongoDBHelper.GetCursorOptions(InnerConnection.CursorOptions);
            chkSkipOnEmpty.Checked = opts.ContainsKeyCI("OriginalObject");
            chkRootArrayAsRows.Checked = opts.ContainsKeyCI("RootArrayAsRows"); ;
            chkArrExpEnable.Checked = opts.ContainsKeyCI("ArrayExpEnable");
            chkBsonAsArr.Checked = opts.ContainsKeyCI("BsonAsArray");
            chkSkipArrayExp.Checked = opts.ContainsKeyCI("SkipArrayExp");
            chkLimitDocs.Checked = opts.ContainsKeyCI("TopRecords");
            // The count box is editable only while the limit is on. The stored TopRecords value is
            // loaded only in that case, so otherwise the box keeps its current number.
            numCursorAmt.Enabled = chkLimitDocs.Checked;
            if(chkLimitDocs.Checked)
                numCursorAmt.Value = Convert.ToDecimal(opts.GetCI("TopRecords"));
        }

        /// <summary>
        /// Builds the string by appending "Key=value;" for each checked box in a fixed order, then
        /// trims the trailing separator. For example, with Root array as rows and Limit documents
        /// checked at 1200, "RootArrayAsRows=true;TopRecords=1200;" becomes
        /// "RootArrayAsRows=true;TopRecords=1200". With nothing checked it stores an empty string.
        /// </summary>
        private void SaveCursorOptionUI()
        {
            var conn = InnerConnection;

            string cursorOptions = "";
            if (chkSkipOnEmpty.Checked)
                cursorOptions += "OriginalObject=true;";

            if (chkRootArrayAsRows.Checked)
                cursorOptions += "RootArrayAsRows=true;";

            if (chkArrExpEnable.Checked)
                cursorOptions += "ArrayExpEnable=true;";
            
            if (chkBsonAsArr.Checked)
                cursorOptions += "BsonAsArray=true;";

            if (chkSkipArrayExp.Checked)
                cursorOptions += "SkipArrayExp=true;";

            if (chkLimitDocs.Checked)
                cursorOptions += "TopRecords=" + numCursorAmt.Value.ToString() + ";";
            

            conn.CursorOptions = cursorOptions.TrimEnd(";".ToCharArray());

        }

        /// <summary>
        /// Lists databases using a temporary connection built from only host, user and password,
        /// with options cleared. The stored connection is not touched.
        /// </summary>
        private IEnumerable<string> GetDBNames()
        {
            MongoDBConnection conn = new MongoDBConnection();
            conn.Host = tbServer.Text;
            conn.UserName = tbUser.Text;
            conn.Password = tbPassword.Text;
            conn.Options = "";
            _mongoHelper = new MongoDBHelper(conn,new MongoDBNoSQLFactory());
            return _mongoHelper.GetDatabaseNames();
        }

        /// <summary>
        /// Writes every control back into the shared connection object. The cursor options are
        /// rebuilt from the checkboxes last.
        /// </summary>
        public bool SaveUI()
        {
            var conn = InnerConnection;

            conn.Host = tbServer.Text;
            conn.UserName = tbUser.Text;
            conn.Password = tbPassword.Text;

            conn.Database = tbDatabase.Text;
            LoadAdvUIValuesToObject();

            // The control's decimal value is truncated to int. The 1..20 range keeps it small.
            conn.MaxParallelThreads = (int) numOptParallelThreads.Value;

            conn.ClientCertificateInfo.EnableCertificate = cbCertEnable.Checked;
            conn.ClientCertificateInfo.CertificatePath = tbPath.Text;
            conn.ClientCertificateInfo.CertificatePassword = tbCertPassword.Text;

            conn.CheckCertificateRevocation = chkCheckCRL.Checked;
            conn.IgnoreCertificateValidationErrors = chkIgnCertVal.Checked;
            conn.RetainSameConnection = chkIsRetainSameConn.Checked;
            SaveCursorOptionUI();
            return true;
        }

        /// <summary>
        /// Besides refreshing the preview, this applies the enable state of the certificate group
        /// and the document count box. That is why the certificate checkbox handler also calls it.
        /// </summary>
        private void LoadConnStr()
        {
            tbConnStr.Text = GetConnStr();

            grpClientCert.Enabled = cbCertEnable.Checked;
            UpdateLimitDocsUI();
        }

        /// <summary>
        /// Uses a new connection object, so the preview never writes to the stored settings. A
        /// non-empty password is shown as a fixed mask and an empty one stays empty.
        /// </summary>
        private string GetConnStr()
        {
            MongoDBConnection conn = new MongoDBConnection();
            conn.UserName = tbUser.Text;
            conn.Password = (tbPassword.Text.Length > 0) ? "***SECRET***":"";
            conn.Database = tbDatabase.Text;
            conn.Options = tbOptions.Text;
            conn.Host = tbServer.Text;
            return conn.MongoUrl.Replace("%2A%2A%2A","***"); //Since we dont want to see encoded secret value
        }

        #region "Event Handlers - Connection Information"

        private void lnkConnStrFormat_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ProcessHelper.OpenLink(@"http://docs.mongodb.org/manual/reference/connection-string/#examples");
        }

        /// <summary>
        /// Rebuilds the preview on each edit. Any exception from building the URL out of partial
        /// input is discarded, and the preview keeps its previous text.
        /// </summary>
        private void tbOptions_TextChanged(object sender, EventArgs e)
        {
            if (m_IsSuspendEvt) return;

            try
            {
                LoadConnStr();
            }
            catch (Exception)
            {
            }
        }

        private void tbServer_TextChanged(object sender, EventArgs e)
        {
            if (m_IsSuspendEvt) return;

            try
            {
                LoadConnStr();
            }
            catch (Exception)
            {
            }
        }

        private void tbUser_TextChanged(object sender, EventArgs e)
        {
            if (m_IsSuspendEvt) return;

            try
            {
                LoadConnStr();
            }
            catch (Exception)
            {
            }
        }

        private void tbPassword_TextChanged(object sender, EventArgs e)
        {
            if (m_IsSuspendEvt) return;

            try
            {
                LoadConnStr();
            }
            catch (Exception)
            {
            }
        }

        private void tbDatabase_TextChanged(object sender, EventArgs e)
        {
            if (m_IsSuspendEvt) return;

            try
            {
                LoadConnStr();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Toggling client certificates changes no preview text, but LoadConnStr also enables or
        /// disables the certificate group.
        /// </summary>
        private void cbCertEnable_CheckedChanged(object sender, EventArgs e)
        {
            if (m_IsSuspendEvt) return;

            try
            {
                LoadConnStr();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        private void lnkSslHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenZappyLink("mongodb-ssl-help", "", "");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Limit documents and array expressions are made mutually exclusive when the user toggles
        /// either one. The flag is raised before unchecking the other box so that its own handler
        /// returns instead of acting in turn, and finally lowers it even if an exception occurs.
        /// </summary>
        private void chkLimitDocs_CheckedChanged(object sender, EventArgs e)
        {
            if (m_IsSuspendEvt) return;

            try
            {
                m_IsSuspendEvt = true;
                if (chkArrExpEnable.Checked && chkLimitDocs.Checked)
                    chkArrExpEnable.Checked = false;

                UpdateLimitDocsUI();
            }
            catch (Exception)
            {
            }
            finally
            {
                m_IsSuspendEvt = false;
            }
        }

        private void UpdateLimitDocsUI()
        {
            numCursorAmt.Enabled = chkLimitDocs.Checked;
        }

        /// <summary>
        /// Mirror of chkLimitDocs_CheckedChanged. Checking array expressions clears the document
        /// limit under the same suppression.
        /// </summary>
        private void chkArrExpEnable_CheckedChanged(object sender, EventArgs e)
        {
            if (m_IsSuspendEvt) return;

            try
            {
                m_IsSuspendEvt = true;
                if (chkArrExpEnable.Checked && chkLimitDocs.Checked)
                    chkLimitDocs.Checked = false;

                UpdateLimitDocsUI();
            }
            catch (Exception)
            {
            }
            finally
            {
                m_IsSuspendEvt = false;
            }
        }

        private void lnkReadConcernHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenLink(
                    @"http://support.google.com/a/bin/answer.py?hl=en&answer=60757");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Wired to the path box's value change, so it runs only when the certificate path changes.
        /// It reads the subject from the pfx using the current certificate password, and on failure
        /// the subject box keeps its old text.
        /// </summary>
        private void tbSubject_TextChanged(object sender, EventArgs e)
        {
            if (m_IsSuspendEvt) return;

            try
            {
                tbSubject.Text = MongoDBConnection.ExtractSubjectFromPfx(tbPath.Text, tbCertPassword.Text);
            }
            catch (Exception)
            {
            }
        }

        private void lnkAddAzureCosmosDB_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenZappyLink("mongodb-azure-cosmosdb-help", "", "");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Attached to the host box's Leave event. The prompt appears only for a non-srv host
        /// containing the Cosmos domain whose options lack "ssl=true", compared in lower case.
        /// Answering yes opens the Cosmos DB help link and does not edit the options itself.
        /// </summary>
        private void tbDatabase_Leave(object sender, EventArgs e)
        {
            try
            {
                if (!tbServer.Text.StartsWith("mongodb+srv://"))
                {
                    if (tbServer.Text.ToLowerInvariant().Contains("mongo.cosmos.azure.com"))
                    {
                        if (!tbOptions.Text.ToLowerInvariant().Contains("ssl=true"))
                        {
                            if (UIHelper.ShowYesNo("Ssl property is required in MongoDB for Azure Cosmos server.\nDo you want to add missing options automatically?", "MongoDB", false))
                            {
                                lnkAddAzureCosmosDB_LinkClicked(sender, null);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void lnkQueryGuide_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenZappyLink("102000607-mongodb-query-examples", @"/sql/mongodb/mongodb-query-examples", "");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parses a pasted URL into a new connection, copies its full connection string onto the
        /// property bag, then calls LoadUI so every control is reloaded from the updated bag. Parse
        /// errors are shown to the user instead of being swallowed.
        /// </summary>
        private void lnkConnStrBuilder_Click(object sender, EventArgs e)
        {
            try
            {
                string connUrl;
                DialogResult rs = UIHelper.ShowTextEdit("","Paste MongoDB connection URL", "",true,out connUrl,false);

                if (rs == DialogResult.OK)
                {
                    //Load conn manager from URL
                    var conn= MongoDBConnection.FromMongoUrl(connUrl.ToString());
                    
                    ParentDTSForm.ConnectionPropBag.ConnectionString = conn.ConnectionStringFull;

                    //Refresh UI
                    LoadUI();
                }
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns toolTip1, before the base class cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the five tabs and attaches the handlers. Two wirings are easy to miss: the host
        /// box's Leave runs tbDatabase_Leave, and the certificate path's value change runs
        /// tbSubject_TextChanged. Limits used elsewhere are set here too: parallel threads from 1
        /// to 20, and the document count from -1 to 99999999, where -1 means all.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MongoDBConnectionManagerPage));
            lblUser = new Label();
            lblPassword = new Label();
            tbPassword = new TextBox();
            tbUser = new TextBox();
            tbOptions = new TextBox();
            lblOptions = new Label();
            lblDatabase = new Label();
            lblServer = new Label();
            tbServer = new TextBox();
            lnkConnStrFormat = new LinkLabel();
            cmbDatabase = new LazyLoadCombo();
            tbDatabase = new TextBox();
            tabControl1 = new TabControl();
            tabGeneral = new TabPage();
            btnConnStrBuilder = new Button();
            lblDatabaseRequired = new Label();
            lnkAddAzureCosmosDB = new LinkLabel();
            lblDatabaseHint = new Label();
            lblNotesTitle = new Label();
            lblNotes = new Label();
            lblServerHint = new Label();
            tabSsl = new TabPage();
            lnkSslHelp = new LinkLabel();
            chkIgnCertVal = new CheckBox();
            grpClientCert = new GroupBox();
            tbSubject = new TextBox();
            lblCertPath = new Label();
            tbCertPassword = new TextBox();
            tbPath = new PathTextBox();
            lblCertPassword = new Label();
            chkCheckCRL = new CheckBox();
            lblSslHint = new Label();
            cbCertEnable = new CheckBox();
            tabAdvanced = new TabPage();
            chkIsRetainSameConn = new CheckBox();
            numOptParallelThreads = new NumericUpDown();
            lblParallelThreads = new Label();
            pnlReadConcern = new Panel();
            lnkReadConcernHelp = new LinkLabel();
            cmbReadConcern = new ComboBox();
            lblReadConcern = new Label();
            tbOptionsExample = new TextBox();
            lblOptionsHint1 = new Label();
            lblOptionsHint2 = new Label();
            lblOptionsExample = new Label();
            tabCursorOptions = new TabPage();
            lblLimitDocsNote = new Label();
            numCursorAmt = new NumericUpDown();
            lnkLimitDocsHelp = new LinkLabel();
            chkLimitDocs = new CheckBox();
            lnkSkipArrayExpHelp = new LinkLabel();
            chkSkipArrayExp = new CheckBox();
            lnkBsonAsArrHelp = new LinkLabel();
            lnkRootArrayAsRowsHelp = new LinkLabel();
            lnkSkipOnEmptyHelp = new LinkLabel();
            lnkArrExpHelp = new LinkLabel();
            chkBsonAsArr = new CheckBox();
            chkRootArrayAsRows = new CheckBox();
            chkSkipOnEmpty = new CheckBox();
            chkArrExpEnable = new CheckBox();
            tabExamples = new TabPage();
            tbQueryGuide = new TextBox();
            lnkQueryGuide = new LinkLabel();
            lblConnStr = new Label();
            tbConnStr = new TextBox();
            toolTip1 = new ToolTip(components);
            tabControl1.SuspendLayout();
            tabGeneral.SuspendLayout();
            tabSsl.SuspendLayout();
            grpClientCert.SuspendLayout();
            tabAdvanced.SuspendLayout();
            ((ISupportInitialize)numOptParallelThreads).BeginInit();
            pnlReadConcern.SuspendLayout();
            tabCursorOptions.SuspendLayout();
            ((ISupportInitialize)numCursorAmt).BeginInit();
            tabExamples.SuspendLayout();
            SuspendLayout();
            // 
            // lblUser
            // 
            lblUser.AutoSize = true;
            lblUser.Location = new Point(12, 72);
            lblUser.Name = "lblUser";
            lblUser.Size = new Size(60, 13);
            lblUser.TabIndex = 18;
            lblUser.Text = "User Name";
            // 
            // lblPassword
            // 
            lblPassword.AutoSize = true;
            lblPassword.Location = new Point(12, 98);
            lblPassword.Name = "lblPassword";
            lblPassword.Size = new Size(53, 13);
            lblPassword.TabIndex = 20;
            lblPassword.Text = "Password";
            // 
            // tbPassword
            // 
            tbPassword.Location = new Point(118, 95);
            tbPassword.Name = "tbPassword";
            tbPassword.PasswordChar = '*';
            tbPassword.Size = new Size(167, 20);
            tbPassword.TabIndex = 3;
            tbPassword.TextChanged += new EventHandler(tbPassword_TextChanged);
            // 
            // tbUser
            // 
            tbUser.Location = new Point(118, 69);
            tbUser.Name = "tbUser";
            tbUser.Size = new Size(167, 20);
            tbUser.TabIndex = 2;
            tbUser.TextChanged += new EventHandler(tbUser_TextChanged);
            // 
            // tbOptions
            // 
            tbOptions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbOptions.Location = new Point(77, 10);
            tbOptions.Name = "tbOptions";
            tbOptions.Size = new Size(309, 20);
            tbOptions.TabIndex = 7;
            tbOptions.TextChanged += new EventHandler(tbOptions_TextChanged);
            // 
            // lblOptions
            // 
            lblOptions.AutoSize = true;
            lblOptions.Location = new Point(16, 13);
            lblOptions.Name = "lblOptions";
            lblOptions.Size = new Size(43, 13);
            lblOptions.TabIndex = 25;
            lblOptions.Text = "Options";
            // 
            // lblDatabase
            // 
            lblDatabase.AutoSize = true;
            lblDatabase.Location = new Point(12, 124);
            lblDatabase.Name = "lblDatabase";
            lblDatabase.Size = new Size(53, 13);
            lblDatabase.TabIndex = 24;
            lblDatabase.Text = "Database";
            // 
            // lblServer
            // 
            lblServer.AutoSize = true;
            lblServer.Location = new Point(12, 21);
            lblServer.Name = "lblServer";
            lblServer.Size = new Size(29, 13);
            lblServer.TabIndex = 29;
            lblServer.Text = "Host";
            // 
            // tbServer
            // 
            tbServer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbServer.Location = new Point(118, 18);
            tbServer.Name = "tbServer";
            tbServer.Size = new Size(167, 20);
            tbServer.TabIndex = 1;
            tbServer.TextChanged += new EventHandler(tbServer_TextChanged);
            tbServer.Leave += new EventHandler(tbDatabase_Leave);
            // 
            // lnkConnStrFormat
            // 
            lnkConnStrFormat.AutoSize = true;
            lnkConnStrFormat.Location = new Point(111, 75);
            lnkConnStrFormat.Name = "lnkConnStrFormat";
            lnkConnStrFormat.Size = new Size(127, 13);
            lnkConnStrFormat.TabIndex = 31;
            lnkConnStrFormat.TabStop = true;
            lnkConnStrFormat.Text = "Connection string format";
            lnkConnStrFormat.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkConnStrFormat_LinkClicked);
            // 
            // cmbDatabase
            // 
            cmbDatabase.AlwaysWaitForLoad = true;
            cmbDatabase.DropDownHeight = 106;
            cmbDatabase.DropDownWidth = 169;
            cmbDatabase.Location = new Point(118, 121);
            cmbDatabase.Name = "cmbDatabase";
            cmbDatabase.SelectedIndex = -1;
            cmbDatabase.SelectedItem = null;
            cmbDatabase.ShowCreateNew = false;
            cmbDatabase.Size = new Size(212, 25);
            cmbDatabase.TabIndex = 26;
            cmbDatabase.Visible = false;
            // 
            // tbDatabase
            // 
            tbDatabase.Location = new Point(118, 122);
            tbDatabase.Name = "tbDatabase";
            tbDatabase.Size = new Size(167, 20);
            tbDatabase.TabIndex = 4;
            tbDatabase.TextChanged += new EventHandler(tbDatabase_TextChanged);
            // 
            // tabControl1
            // 
            tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabControl1.Controls.Add(tabGeneral);
            tabControl1.Controls.Add(tabSsl);
            tabControl1.Controls.Add(tabAdvanced);
            tabControl1.Controls.Add(tabCursorOptions);
            tabControl1.Controls.Add(tabExamples);
            tabControl1.Location = new Point(7, 10);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(414, 346);
            tabControl1.TabIndex = 35;
            // 
            // tabGeneral
            // 
            tabGeneral.Controls.Add(btnConnStrBuilder);
            tabGeneral.Controls.Add(lblDatabaseRequired);
            tabGeneral.Controls.Add(lnkAddAzureCosmosDB);
            tabGeneral.Controls.Add(lblDatabaseHint);
            tabGeneral.Controls.Add(lblNotesTitle);
            tabGeneral.Controls.Add(lblNotes);
            tabGeneral.Controls.Add(lblServerHint);
            tabGeneral.Controls.Add(lblServer);
            tabGeneral.Controls.Add(tbDatabase);
            tabGeneral.Controls.Add(lblDatabase);
            tabGeneral.Controls.Add(cmbDatabase);
            tabGeneral.Controls.Add(tbUser);
            tabGeneral.Controls.Add(tbPassword);
            tabGeneral.Controls.Add(lblPassword);
            tabGeneral.Controls.Add(tbServer);
            tabGeneral.Controls.Add(lblUser);
            tabGeneral.Location = new Point(4, 22);
            tabGeneral.Name = "tabGeneral";
            tabGeneral.Padding = new Padding(3);
            tabGeneral.Size = new Size(406, 320);
            tabGeneral.TabIndex = 0;
            tabGeneral.Text = "General";
            tabGeneral.UseVisualStyleBackColor = true;
            // 
            // btnConnStrBuilder
            // 
            btnConnStrBuilder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnConnStrBuilder.Location = new Point(295, 15);
            btnConnStrBuilder.Name = "btnConnStrBuilder";
            btnConnStrBuilder.Size = new Size(101, 23);
            btnConnStrBuilder.TabIndex = 42;
            btnConnStrBuilder.Text = "Import from URL";
            btnConnStrBuilder.UseVisualStyleBackColor = true;
            btnConnStrBuilder.Click += new EventHandler(lnkConnStrBuilder_Click);
            // 
            // lblDatabaseRequired
            // 
            lblDatabaseRequired.AutoSize = true;
            lblDatabaseRequired.ForeColor = Color.Maroon;
            lblDatabaseRequired.Location = new Point(294, 126);
            lblDatabaseRequired.Name = "lblDatabaseRequired";
            lblDatabaseRequired.Size = new Size(108, 13);
            lblDatabaseRequired.TabIndex = 41;
            lblDatabaseRequired.Text = "(Required for queries)";
            // 
            // lnkAddAzureCosmosDB
            // 
            lnkAddAzureCosmosDB.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lnkAddAzureCosmosDB.AutoSize = true;
            lnkAddAzureCosmosDB.Location = new Point(300, 42);
            lnkAddAzureCosmosDB.Name = "lnkAddAzureCosmosDB";
            lnkAddAzureCosmosDB.Size = new Size(88, 13);
            lnkAddAzureCosmosDB.TabIndex = 40;
            lnkAddAzureCosmosDB.TabStop = true;
            lnkAddAzureCosmosDB.Text = "Azure Cosmos DB";
            lnkAddAzureCosmosDB.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkAddAzureCosmosDB_LinkClicked);
            // 
            // lblDatabaseHint
            // 
            lblDatabaseHint.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblDatabaseHint.ForeColor = Color.Maroon;
            lblDatabaseHint.Location = new Point(12, 149);
            lblDatabaseHint.Name = "lblDatabaseHint";
            lblDatabaseHint.Size = new Size(384, 29);
            lblDatabaseHint.TabIndex = 39;
            lblDatabaseHint.Text = "Use the admin database or the database where the user is defined.";
            // 
            // lblNotesTitle
            // 
            lblNotesTitle.AutoSize = true;
            lblNotesTitle.ForeColor = Color.Maroon;
            lblNotesTitle.Location = new Point(12, 199);
            lblNotesTitle.Name = "lblNotesTitle";
            lblNotesTitle.Size = new Size(149, 13);
            lblNotesTitle.TabIndex = 38;
            lblNotesTitle.Text = "Host name examples";
            // 
            // lblNotes
            // 
            lblNotes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblNotes.BackColor = Color.FromArgb(255, 255, 192);
            lblNotes.BorderStyle = BorderStyle.FixedSingle;
            lblNotes.Location = new Point(15, 216);
            lblNotes.Name = "lblNotes";
            lblNotes.Padding = new Padding(3);
            lblNotes.Size = new Size(377, 80);
            lblNotes.TabIndex = 37;
            lblNotes.Text = "localhost:27017\r\nhost1.example:27017,host2.example:27017\r\nmongodb+srv://cluster0.example";
            // 
            // lblServerHint
            // 
            lblServerHint.AutoSize = true;
            lblServerHint.ForeColor = Color.Maroon;
            lblServerHint.Location = new Point(12, 42);
            lblServerHint.Name = "lblServerHint";
            lblServerHint.Size = new Size(236, 13);
            lblServerHint.TabIndex = 36;
            lblServerHint.Text = "Use a comma to separate multiple hosts";
            // 
            // tabSsl
            // 
            tabSsl.Controls.Add(lnkSslHelp);
            tabSsl.Controls.Add(chkIgnCertVal);
            tabSsl.Controls.Add(grpClientCert);
            tabSsl.Controls.Add(chkCheckCRL);
            tabSsl.Controls.Add(lblSslHint);
            tabSsl.Controls.Add(cbCertEnable);
            tabSsl.Location = new Point(4, 22);
            tabSsl.Name = "tabSsl";
            tabSsl.Padding = new Padding(3);
            tabSsl.Size = new Size(406, 320);
            tabSsl.TabIndex = 2;
            tabSsl.Text = "SSL";
            tabSsl.UseVisualStyleBackColor = true;
            // 
            // lnkSslHelp
            // 
            lnkSslHelp.AutoSize = true;
            lnkSslHelp.Location = new Point(219, 17);
            lnkSslHelp.Name = "lnkSslHelp";
            lnkSslHelp.Size = new Size(60, 13);
            lnkSslHelp.TabIndex = 48;
            lnkSslHelp.TabStop = true;
            lnkSslHelp.Text = "Help";
            lnkSslHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkSslHelp_LinkClicked);
            // 
            // chkIgnCertVal
            // 
            chkIgnCertVal.AutoSize = true;
            chkIgnCertVal.Location = new Point(18, 65);
            chkIgnCertVal.Name = "chkIgnCertVal";
            chkIgnCertVal.Size = new Size(324, 17);
            chkIgnCertVal.TabIndex = 47;
            chkIgnCertVal.Text = "Ignore certificate validation errors";
            chkIgnCertVal.UseVisualStyleBackColor = true;
            // 
            // grpClientCert
            // 
            grpClientCert.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grpClientCert.Controls.Add(tbSubject);
            grpClientCert.Controls.Add(lblCertPath);
            grpClientCert.Controls.Add(tbCertPassword);
            grpClientCert.Controls.Add(tbPath);
            grpClientCert.Controls.Add(lblCertPassword);
            grpClientCert.Location = new Point(13, 130);
            grpClientCert.Name = "grpClientCert";
            grpClientCert.Size = new Size(375, 136);
            grpClientCert.TabIndex = 43;
            grpClientCert.TabStop = false;
            grpClientCert.Text = "Client Certificate";
            // 
            // tbSubject
            // 
            tbSubject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbSubject.Location = new Point(11, 102);
            tbSubject.Name = "tbSubject";
            tbSubject.ReadOnly = true;
            tbSubject.Size = new Size(357, 20);
            tbSubject.TabIndex = 46;
            // 
            // lblCertPath
            // 
            lblCertPath.AutoSize = true;
            lblCertPath.Location = new Point(8, 33);
            lblCertPath.Name = "lblCertPath";
            lblCertPath.Size = new Size(98, 13);
            lblCertPath.TabIndex = 42;
            lblCertPath.Text = "Certificate file (pfx)";
            // 
            // tbCertPassword
            // 
            tbCertPassword.Location = new Point(117, 61);
            tbCertPassword.Name = "tbCertPassword";
            tbCertPassword.PasswordChar = '*';
            tbCertPassword.Size = new Size(155, 20);
            tbCertPassword.TabIndex = 44;
            // 
            // tbPath
            // 
            tbPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbPath.Location = new Point(117, 30);
            tbPath.Name = "tbPath";
            tbPath.Size = new Size(251, 22);
            tbPath.SupportPlaceHolders = false;
            tbPath.TabIndex = 43;
            tbPath.WaterMarkText = "";
            tbPath.TextBoxValueChanged += new EventHandler(tbSubject_TextChanged);
            // 
            // lblCertPassword
            // 
            lblCertPassword.AutoSize = true;
            lblCertPassword.Location = new Point(8, 64);
            lblCertPassword.Name = "lblCertPassword";
            lblCertPassword.Size = new Size(103, 13);
            lblCertPassword.TabIndex = 45;
            lblCertPassword.Text = "Certificate password";
            // 
            // chkCheckCRL
            // 
            chkCheckCRL.AutoSize = true;
            chkCheckCRL.Location = new Point(18, 96);
            chkCheckCRL.Name = "chkCheckCRL";
            chkCheckCRL.Size = new Size(174, 17);
            chkCheckCRL.TabIndex = 46;
            chkCheckCRL.Text = "Check certificate revocation";
            chkCheckCRL.UseVisualStyleBackColor = true;
            // 
            // lblSslHint
            // 
            lblSslHint.AutoSize = true;
            lblSslHint.ForeColor = Color.Maroon;
            lblSslHint.Location = new Point(17, 39);
            lblSslHint.Name = "lblSslHint";
            lblSslHint.Size = new Size(316, 13);
            lblSslHint.TabIndex = 42;
            lblSslHint.Text = "To use SSL add ssl=true to the options on the Advanced tab";
            // 
            // cbCertEnable
            // 
            cbCertEnable.AutoSize = true;
            cbCertEnable.Location = new Point(18, 17);
            cbCertEnable.Name = "cbCertEnable";
            cbCertEnable.Size = new Size(194, 17);
            cbCertEnable.TabIndex = 0;
            cbCertEnable.Text = "Use client certificate";
            cbCertEnable.UseVisualStyleBackColor = true;
            cbCertEnable.CheckedChanged += new EventHandler(cbCertEnable_CheckedChanged);
            // 
            // tabAdvanced
            // 
            tabAdvanced.Controls.Add(chkIsRetainSameConn);
            tabAdvanced.Controls.Add(numOptParallelThreads);
            tabAdvanced.Controls.Add(lblParallelThreads);
            tabAdvanced.Controls.Add(pnlReadConcern);
            tabAdvanced.Controls.Add(tbOptionsExample);
            tabAdvanced.Controls.Add(lblOptionsHint1);
            tabAdvanced.Controls.Add(lblOptionsHint2);
            tabAdvanced.Controls.Add(lblOptionsExample);
            tabAdvanced.Controls.Add(lblOptions);
            tabAdvanced.Controls.Add(lnkConnStrFormat);
            tabAdvanced.Controls.Add(tbOptions);
            tabAdvanced.Location = new Point(4, 22);
            tabAdvanced.Name = "tabAdvanced";
            tabAdvanced.Padding = new Padding(3);
            tabAdvanced.Size = new Size(406, 320);
            tabAdvanced.TabIndex = 1;
            tabAdvanced.Text = "Advanced";
            tabAdvanced.UseVisualStyleBackColor = true;
            // 
            // chkIsRetainSameConn
            // 
            chkIsRetainSameConn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            chkIsRetainSameConn.AutoSize = true;
            chkIsRetainSameConn.Location = new Point(19, 226);
            chkIsRetainSameConn.Name = "chkIsRetainSameConn";
            chkIsRetainSameConn.Size = new Size(310, 17);
            chkIsRetainSameConn.TabIndex = 40;
            chkIsRetainSameConn.Text = "Retain same connection";
            chkIsRetainSameConn.UseVisualStyleBackColor = true;
            // 
            // numOptParallelThreads
            // 
            numOptParallelThreads.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            numOptParallelThreads.Location = new Point(130, 246);
            numOptParallelThreads.Maximum = 20;
            numOptParallelThreads.Minimum = 1;
            numOptParallelThreads.Name = "numOptParallelThreads";
            numOptParallelThreads.Size = new Size(88, 20);
            numOptParallelThreads.TabIndex = 39;
            numOptParallelThreads.Value = 4;
            // 
            // lblParallelThreads
            // 
            lblParallelThreads.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblParallelThreads.AutoSize = true;
            lblParallelThreads.Location = new Point(16, 250);
            lblParallelThreads.Name = "lblParallelThreads";
            lblParallelThreads.Size = new Size(106, 13);
            lblParallelThreads.TabIndex = 40;
            lblParallelThreads.Text = "Max parallel threads";
            // 
            // pnlReadConcern
            // 
            pnlReadConcern.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            pnlReadConcern.Controls.Add(lnkReadConcernHelp);
            pnlReadConcern.Controls.Add(cmbReadConcern);
            pnlReadConcern.Controls.Add(lblReadConcern);
            pnlReadConcern.Location = new Point(7, 274);
            pnlReadConcern.Name = "pnlReadConcern";
            pnlReadConcern.Size = new Size(329, 42);
            pnlReadConcern.TabIndex = 38;
            // 
            // lnkReadConcernHelp
            // 
            lnkReadConcernHelp.AutoSize = true;
            lnkReadConcernHelp.Location = new Point(262, 10);
            lnkReadConcernHelp.Name = "lnkReadConcernHelp";
            lnkReadConcernHelp.Size = new Size(60, 13);
            lnkReadConcernHelp.TabIndex = 38;
            lnkReadConcernHelp.TabStop = true;
            lnkReadConcernHelp.Text = "Help";
            lnkReadConcernHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkReadConcernHelp_LinkClicked);
            // 
            // cmbReadConcern
            // 
            cmbReadConcern.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbReadConcern.FormattingEnabled = true;
            cmbReadConcern.Location = new Point(91, 7);
            cmbReadConcern.Name = "cmbReadConcern";
            cmbReadConcern.Size = new Size(169, 21);
            cmbReadConcern.TabIndex = 36;
            // 
            // lblReadConcern
            // 
            lblReadConcern.AutoSize = true;
            lblReadConcern.Location = new Point(9, 10);
            lblReadConcern.Name = "lblReadConcern";
            lblReadConcern.Size = new Size(76, 13);
            lblReadConcern.TabIndex = 37;
            lblReadConcern.Text = "Read concern";
            // 
            // tbOptionsExample
            // 
            tbOptionsExample.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tbOptionsExample.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbOptionsExample.Location = new Point(19, 97);
            tbOptionsExample.Multiline = true;
            tbOptionsExample.Name = "tbOptionsExample";
            tbOptionsExample.ReadOnly = true;
            tbOptionsExample.ScrollBars = ScrollBars.Both;
            tbOptionsExample.Size = new Size(369, 123);
            tbOptionsExample.TabIndex = 8;
            tbOptionsExample.Text = resources.GetString("tbOptionsExample.Text");
            tbOptionsExample.WordWrap = false;
            // 
            // lblOptionsHint1
            // 
            lblOptionsHint1.AutoSize = true;
            lblOptionsHint1.ForeColor = Color.Maroon;
            lblOptionsHint1.Location = new Point(16, 33);
            lblOptionsHint1.Name = "lblOptionsHint1";
            lblOptionsHint1.Size = new Size(295, 13);
            lblOptionsHint1.TabIndex = 35;
            lblOptionsHint1.Text = "Options are name=value pairs separated by ampersand";
            // 
            // lblOptionsHint2
            // 
            lblOptionsHint2.AutoSize = true;
            lblOptionsHint2.ForeColor = Color.Maroon;
            lblOptionsHint2.Location = new Point(16, 51);
            lblOptionsHint2.Name = "lblOptionsHint2";
            lblOptionsHint2.Size = new Size(267, 13);
            lblOptionsHint2.TabIndex = 34;
            lblOptionsHint2.Text = "They are appended to the connection string";
            // 
            // lblOptionsExample
            // 
            lblOptionsExample.AutoSize = true;
            lblOptionsExample.Location = new Point(16, 75);
            lblOptionsExample.Name = "lblOptionsExample";
            lblOptionsExample.Size = new Size(89, 13);
            lblOptionsExample.TabIndex = 33;
            lblOptionsExample.Text = "Example options:";
            // 
            // tabCursorOptions
            // 
            tabCursorOptions.Controls.Add(lblLimitDocsNote);
            tabCursorOptions.Controls.Add(numCursorAmt);
            tabCursorOptions.Controls.Add(lnkLimitDocsHelp);
            tabCursorOptions.Controls.Add(chkLimitDocs);
            tabCursorOptions.Controls.Add(lnkSkipArrayExpHelp);
            tabCursorOptions.Controls.Add(chkSkipArrayExp);
            tabCursorOptions.Controls.Add(lnkBsonAsArrHelp);
            tabCursorOptions.Controls.Add(lnkRootArrayAsRowsHelp);
            tabCursorOptions.Controls.Add(lnkSkipOnEmptyHelp);
            tabCursorOptions.Controls.Add(lnkArrExpHelp);
            tabCursorOptions.Controls.Add(chkBsonAsArr);
            tabCursorOptions.Controls.Add(chkRootArrayAsRows);
            tabCursorOptions.Controls.Add(chkSkipOnEmpty);
            tabCursorOptions.Controls.Add(chkArrExpEnable);
            tabCursorOptions.Location = new Point(4, 22);
            tabCursorOptions.Name = "tabCursorOptions";
            tabCursorOptions.Padding = new Padding(3);
            tabCursorOptions.Size = new Size(406, 320);
            tabCursorOptions.TabIndex = 3;
            tabCursorOptions.Text = "Cursor Options";
            tabCursorOptions.UseVisualStyleBackColor = true;
            // 
            // lblLimitDocsNote
            // 
            lblLimitDocsNote.AutoSize = true;
            lblLimitDocsNote.Location = new Point(16, 45);
            lblLimitDocsNote.Name = "lblLimitDocsNote";
            lblLimitDocsNote.Size = new Size(50, 13);
            lblLimitDocsNote.TabIndex = 34;
            lblLimitDocsNote.Text = "(-1 = all)";
            // 
            // numCursorAmt
            // 
            numCursorAmt.Location = new Point(160, 20);
            numCursorAmt.Maximum = 99999999;
            numCursorAmt.Minimum = -1;
            numCursorAmt.Name = "numCursorAmt";
            numCursorAmt.Size = new Size(62, 20);
            numCursorAmt.TabIndex = 33;
            numCursorAmt.Value = 1200;
            // 
            // lnkLimitDocsHelp
            // 
            lnkLimitDocsHelp.AutoSize = true;
            lnkLimitDocsHelp.Location = new Point(229, 24);
            lnkLimitDocsHelp.Name = "lnkLimitDocsHelp";
            lnkLimitDocsHelp.Size = new Size(19, 13);
            lnkLimitDocsHelp.TabIndex = 11;
            lnkLimitDocsHelp.TabStop = true;
            lnkLimitDocsHelp.Text = "?";
            toolTip1.SetToolTip(lnkLimitDocsHelp, "Maximum number of documents read by the cursor.");
            // 
            // chkLimitDocs
            // 
            chkLimitDocs.AutoSize = true;
            chkLimitDocs.Location = new Point(31, 20);
            chkLimitDocs.Name = "chkLimitDocs";
            chkLimitDocs.Size = new Size(123, 17);
            chkLimitDocs.TabIndex = 10;
            chkLimitDocs.Text = "Limit documents to";
            chkLimitDocs.UseVisualStyleBackColor = true;
            chkLimitDocs.CheckedChanged += new EventHandler(chkLimitDocs_CheckedChanged);
            // 
            // lnkSkipArrayExpHelp
            // 
            lnkSkipArrayExpHelp.AutoSize = true;
            lnkSkipArrayExpHelp.Location = new Point(164, 180);
            lnkSkipArrayExpHelp.Name = "lnkSkipArrayExpHelp";
            lnkSkipArrayExpHelp.Size = new Size(19, 13);
            lnkSkipArrayExpHelp.TabIndex = 9;
            lnkSkipArrayExpHelp.TabStop = true;
            lnkSkipArrayExpHelp.Text = "?";
            toolTip1.SetToolTip(lnkSkipArrayExpHelp, "Do not expand arrays into rows.");
            // 
            // chkSkipArrayExp
            // 
            chkSkipArrayExp.AutoSize = true;
            chkSkipArrayExp.Location = new Point(31, 179);
            chkSkipArrayExp.Name = "chkSkipArrayExp";
            chkSkipArrayExp.Size = new Size(96, 17);
            chkSkipArrayExp.TabIndex = 8;
            chkSkipArrayExp.Text = "Skip array expansion";
            chkSkipArrayExp.UseVisualStyleBackColor = true;
            // 
            // lnkBsonAsArrHelp
            // 
            lnkBsonAsArrHelp.AutoSize = true;
            lnkBsonAsArrHelp.Location = new Point(164, 157);
            lnkBsonAsArrHelp.Name = "lnkBsonAsArrHelp";
            lnkBsonAsArrHelp.Size = new Size(19, 13);
            lnkBsonAsArrHelp.TabIndex = 7;
            lnkBsonAsArrHelp.TabStop = true;
            lnkBsonAsArrHelp.Text = "?";
            toolTip1.SetToolTip(lnkBsonAsArrHelp, "Read the BSON response as an array.");
            // 
            // lnkRootArrayAsRowsHelp
            // 
            lnkRootArrayAsRowsHelp.AutoSize = true;
            lnkRootArrayAsRowsHelp.Location = new Point(164, 134);
            lnkRootArrayAsRowsHelp.Name = "lnkRootArrayAsRowsHelp";
            lnkRootArrayAsRowsHelp.Size = new Size(19, 13);
            lnkRootArrayAsRowsHelp.TabIndex = 6;
            lnkRootArrayAsRowsHelp.TabStop = true;
            lnkRootArrayAsRowsHelp.Text = "?";
            toolTip1.SetToolTip(lnkRootArrayAsRowsHelp, "Return each item of a root level array as a row.");
            // 
            // lnkSkipOnEmptyHelp
            // 
            lnkSkipOnEmptyHelp.AutoSize = true;
            lnkSkipOnEmptyHelp.Location = new Point(164, 114);
            lnkSkipOnEmptyHelp.Name = "lnkSkipOnEmptyHelp";
            lnkSkipOnEmptyHelp.Size = new Size(19, 13);
            lnkSkipOnEmptyHelp.TabIndex = 5;
            lnkSkipOnEmptyHelp.TabStop = true;
            lnkSkipOnEmptyHelp.Text = "?";
            toolTip1.SetToolTip(lnkSkipOnEmptyHelp, "Return the original document without changes.");
            // 
            // lnkArrExpHelp
            // 
            lnkArrExpHelp.AutoSize = true;
            lnkArrExpHelp.Location = new Point(164, 69);
            lnkArrExpHelp.Name = "lnkArrExpHelp";
            lnkArrExpHelp.Size = new Size(19, 13);
            lnkArrExpHelp.TabIndex = 4;
            lnkArrExpHelp.TabStop = true;
            lnkArrExpHelp.Text = "?";
            toolTip1.SetToolTip(lnkArrExpHelp, "Enable array expressions in queries.");
            // 
            // chkBsonAsArr
            // 
            chkBsonAsArr.AutoSize = true;
            chkBsonAsArr.Location = new Point(31, 156);
            chkBsonAsArr.Name = "chkBsonAsArr";
            chkBsonAsArr.Size = new Size(55, 17);
            chkBsonAsArr.TabIndex = 3;
            chkBsonAsArr.Text = "BSON as array";
            chkBsonAsArr.UseVisualStyleBackColor = true;
            // 
            // chkRootArrayAsRows
            // 
            chkRootArrayAsRows.AutoSize = true;
            chkRootArrayAsRows.Location = new Point(31, 133);
            chkRootArrayAsRows.Name = "chkRootArrayAsRows";
            chkRootArrayAsRows.Size = new Size(64, 17);
            chkRootArrayAsRows.TabIndex = 2;
            chkRootArrayAsRows.Text = "Root array as rows";
            chkRootArrayAsRows.UseVisualStyleBackColor = true;
            // 
            // chkSkipOnEmpty
            // 
            chkSkipOnEmpty.AutoSize = true;
            chkSkipOnEmpty.Location = new Point(31, 110);
            chkSkipOnEmpty.Name = "chkSkipOnEmpty";
            chkSkipOnEmpty.Size = new Size(78, 17);
            chkSkipOnEmpty.TabIndex = 1;
            chkSkipOnEmpty.Text = "Original object";
            chkSkipOnEmpty.UseVisualStyleBackColor = true;
            // 
            // chkArrExpEnable
            // 
            chkArrExpEnable.AutoSize = true;
            chkArrExpEnable.Location = new Point(31, 66);
            chkArrExpEnable.Name = "chkArrExpEnable";
            chkArrExpEnable.Size = new Size(112, 17);
            chkArrExpEnable.TabIndex = 0;
            chkArrExpEnable.Text = "Enable array expressions";
            chkArrExpEnable.UseVisualStyleBackColor = true;
            chkArrExpEnable.CheckedChanged += new EventHandler(chkArrExpEnable_CheckedChanged);
            // 
            // tabExamples
            // 
            tabExamples.Controls.Add(tbQueryGuide);
            tabExamples.Controls.Add(lnkQueryGuide);
            tabExamples.Location = new Point(4, 22);
            tabExamples.Name = "tabExamples";
            tabExamples.Padding = new Padding(3);
            tabExamples.Size = new Size(406, 320);
            tabExamples.TabIndex = 4;
            tabExamples.Text = "Query Examples";
            tabExamples.UseVisualStyleBackColor = true;
            // 
            // tbQueryGuide
            // 
            tbQueryGuide.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbQueryGuide.Location = new Point(22, 49);
            tbQueryGuide.Name = "tbQueryGuide";
            tbQueryGuide.ReadOnly = true;
            tbQueryGuide.Size = new Size(362, 20);
            tbQueryGuide.TabIndex = 3;
            tbQueryGuide.Text = "See the online guide for MongoDB query examples.";
            // 
            // lnkQueryGuide
            // 
            lnkQueryGuide.AutoSize = true;
            lnkQueryGuide.Location = new Point(19, 24);
            lnkQueryGuide.Name = "lnkQueryGuide";
            lnkQueryGuide.Size = new Size(258, 13);
            lnkQueryGuide.TabIndex = 2;
            lnkQueryGuide.TabStop = true;
            lnkQueryGuide.Text = "Click here for MongoDB query examples";
            lnkQueryGuide.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkQueryGuide_LinkClicked);
            // 
            // lblConnStr
            // 
            lblConnStr.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblConnStr.AutoSize = true;
            lblConnStr.Location = new Point(8, 365);
            lblConnStr.Name = "lblConnStr";
            lblConnStr.Size = new Size(73, 13);
            lblConnStr.TabIndex = 36;
            lblConnStr.Text = "Connection string";
            // 
            // tbConnStr
            // 
            tbConnStr.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tbConnStr.Location = new Point(88, 362);
            tbConnStr.Name = "tbConnStr";
            tbConnStr.ReadOnly = true;
            tbConnStr.Size = new Size(329, 20);
            tbConnStr.TabIndex = 6;
            // 
            // toolTip1
            // 
            toolTip1.AutoPopDelay = 50000;
            toolTip1.InitialDelay = 500;
            toolTip1.ReshowDelay = 100;
            // 
            // MongoDBConnectionManagerPage
            // 
            Controls.Add(lblConnStr);
            Controls.Add(tbConnStr);
            Controls.Add(tabControl1);
            Name = "MongoDBConnectionManagerPage";
            Size = new Size(428, 421);
            tabControl1.ResumeLayout(false);
            tabGeneral.ResumeLayout(false);
            tabGeneral.PerformLayout();
            tabSsl.ResumeLayout(false);
            tabSsl.PerformLayout();
            grpClientCert.ResumeLayout(false);
            grpClientCert.PerformLayout();
            tabAdvanced.ResumeLayout(false);
            tabAdvanced.PerformLayout();
            ((ISupportInitialize)numOptParallelThreads).EndInit();
            pnlReadConcern.ResumeLayout(false);
            pnlReadConcern.PerformLayout();
            tabCursorOptions.ResumeLayout(false);
            tabCursorOptions.PerformLayout();
            ((ISupportInitialize)numCursorAmt).EndInit();
            tabExamples.ResumeLayout(false);
            tabExamples.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private IContainer components;
        private Label lblUser;
        private Label lblPassword;
        private TextBox tbPassword;
        private TextBox tbUser;
        /// <summary>
        /// Created hidden at the same position as tbDatabase. Only tbDatabase is read and written
        /// by the load and save methods.
        /// </summary>
        private LazyLoadCombo cmbDatabase;
        private TextBox tbOptions;
        private Label lblOptions;
        private Label lblDatabase;
        private Label lblServer;
        private TextBox tbServer;
        private LinkLabel lnkConnStrFormat;
        private TextBox tbDatabase;
        private TabControl tabControl1;
        private TabPage tabGeneral;
        private TabPage tabAdvanced;
        private Label lblOptionsExample;
        private Label lblOptionsHint1;
        private Label lblOptionsHint2;
        private Label lblServerHint;
        private Label lblNotes;
        private TextBox tbOptionsExample;
        private Label lblConnStr;
        /// <summary>
        /// Read-only preview written only by LoadConnStr.
        /// </summary>
        private TextBox tbConnStr;
        private Label lblNotesTitle;
        private TabPage tabSsl;
        private TextBox tbCertPassword;
        private Label lblCertPassword;
        private PathTextBox tbPath;
        private Label lblCertPath;
        private CheckBox cbCertEnable;
        private CheckBox chkCheckCRL;
        private Label lblDatabaseHint;
        private Label lblSslHint;
        private GroupBox grpClientCert;
        private CheckBox chkIgnCertVal;
        private LinkLabel lnkSslHelp;
        private TabPage tabCursorOptions;
        private CheckBox chkBsonAsArr;
        private CheckBox chkRootArrayAsRows;
        private CheckBox chkSkipOnEmpty;
        private CheckBox chkArrExpEnable;
        private LinkLabel lnkArrExpHelp;
        private ToolTip toolTip1;
        private LinkLabel lnkBsonAsArrHelp;
        private LinkLabel lnkRootArrayAsRowsHelp;
        private LinkLabel lnkSkipOnEmptyHelp;
        private LinkLabel lnkSkipArrayExpHelp;
        private CheckBox chkSkipArrayExp;
        /// <summary>
        /// Editable only while chkLimitDocs is checked. Its value becomes the TopRecords cursor
        /// option.
        /// </summary>
        private NumericUpDown numCursorAmt;
        private LinkLabel lnkLimitDocsHelp;
        private CheckBox chkLimitDocs;
        private Label lblLimitDocsNote;
        private ComboBox cmbReadConcern;
        private Label lblReadConcern;
        private Panel pnlReadConcern;
        private LinkLabel lnkReadConcernHelp;
        private NumericUpDown numOptParallelThreads;
        private Label lblParallelThreads;
        private TextBox tbSubject;
        private CheckBox chkIsRetainSameConn;
        private LinkLabel lnkAddAzureCosmosDB;
        private Label lblDatabaseRequired;
        private TabPage tabExamples;
        private TextBox tbQueryGuide;
        private LinkLabel lnkQueryGuide;
        private Button btnConnStrBuilder;
    }
}
