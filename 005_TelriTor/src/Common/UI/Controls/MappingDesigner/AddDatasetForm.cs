/*
 * Edits one dataset entry of a mapping in a dialog. LoadInfo fills the controls from an existing
 * DatasetInfo, or from a fresh default one when adding, plus the map's connections, inputs and SQL
 * placeholders. The user picks either an input or a connection with a table/view name or SQL text.
 * OK runs Validate and then SaveInfo, which writes the values back to the object the caller reads
 * through Dataset. The _firstTime flag mutes every change handler while controls are filled in
 * code, and HandleEnabled recomputes control states after each real user change.
 */
using System;
using System.Windows.Forms;
using TelriTor.Common.Data;
using TelriTor.Common.Data.MapFile;
using TelriTor.Common.Text;
using TelriTor.Common.UI.Controls.ImageComboBox;

namespace TelriTor.Common.UI.Controls.MappingDesigner
{
    public class AddDatasetForm : Form
    {
        /// <summary>
        /// True while controls are being filled in code. Each change handler returns early on it,
        /// so handlers raised during InitializeComponent never reach HandleEnabled while _mapInfo
        /// is still null.
        /// </summary>
        bool _firstTime = true;
        /// <summary>
        /// Set by LoadInfo when it receives an existing dataset; SaveInfo then updates that object
        /// in place instead of constructing a new one.
        /// </summary>
        bool _isEdit;
        /// <summary>
        /// The dataset being edited, or a default one in add mode; Dataset hands it to the caller
        /// after OK.
        /// </summary>
        DatasetInfo _ds;
        System.Collections.Generic.List<MapConnection> _lstConnections;
        MapInfo _mapInfo;

        public AddDatasetForm()
        {
            _firstTime = true;
            InitializeComponent();
            _firstTime = false;
        }

        /// <summary>
        /// Excel maps show the row element name/prefix panel.
        /// </summary>
        bool IsFixedFormat { get { return _mapInfo.Format == FileFormat.Excel; } }

        /// <summary>
        /// CSV maps are forced to be the main dataset, and LoadInfo hides the checkbox for them.
        /// </summary>
        bool IsAdaptiveFormat { get { return _mapInfo.Format == FileFormat.Csv; } }

        public DatasetInfo Dataset
        {
            get
            {
                return _ds;
            }
        }
        /// <summary>
        /// Must run before the dialog is shown, because HandleEnabled and both format properties
        /// read _mapInfo. A null ds means add mode. _firstTime is held true for the whole call so
        /// control changes made here raise no handler work.
        /// </summary>
        public void LoadInfo(DatasetInfo ds, System.Collections.Generic.List<MapConnection> connections, MapInfo mapInfo, System.Collections.Generic.List<ListItem> inputs, System.Collections.Generic.Dictionary<string, string> placeholders)
        {
            ImageComboBoxItem selConn = null;
            QuerySpecs specs;

            _firstTime = true;
            _mapInfo = mapInfo;
            _isEdit = (ds != null);

            // Exactly one of the input panel and the connection panel is visible, chosen by
            // EnableInputSupport.
            this.pnlInputs.Visible = _mapInfo.EnableInputSupport;
            this.pnlConnections.Visible = !this.pnlInputs.Visible;

            if (_mapInfo.EnableInputSupport)
            {
                // In add mode a throwaway DatasetInfo supplies the default InputId to preselect.
                UIHelper.LoadComboFromListItem(this.cmbInputs, inputs, (ds ?? new DatasetInfo(_mapInfo, "", false)).InputId);
            }

            if (IsFixedFormat)
            {
                this.pnlFixedFormat.Visible = true;
            }
            
            
            if (ds != null)
                _ds = ds;

            // In add mode this default object only provides initial values such as Limit; SaveInfo
            // replaces it with one built from the entered Id. If the form is reused, a _ds left
            // from an earlier call is kept.
            if (!_isEdit && _ds == null)
                _ds = new DatasetInfo(_mapInfo, "", false);


            _lstConnections = connections;


            // When the map has a dataset list but no main dataset yet, the new one defaults to
            // main; in edit mode this is overwritten by ds.IsMain further down.
            if ((_mapInfo.Datasets != null))
                if ((_mapInfo.MainDataset == null))
                    this.chkIsMaster.Checked = true;

            // Clearing first keeps repeated LoadInfo calls from stacking duplicate items.
            cboConnection.ComboBoxClear();
            txtTableOrCommand.RemoveItems();

            cboConnection.ImageList = UIHelper.SharedImageList16X16();

            cboConnection.DropDownStyle = ComboBoxStyle.DropDownList;

            cboConnection.Enabled = !mapInfo.EnableInputSupport;

            if (connections != null)
                foreach (MapConnection c in connections)
                {
                    ImageComboBoxItem itm = new ImageComboBoxItem(c);
                    itm.ImageIndex = UIHelper.GetImageIndex(cboConnection.ImageList, Icons.connection);
                    cboConnection.ComboBoxAddItem(itm);

                    // A connection matches by id, name or connection string. selConn is
                    // overwritten on each match, so the last matching item wins: with two
                    // connections sharing one connection string, the second is selected.
                    if (ds!=null && ds.Connection!=null)
                        if (ds.Connection.ConnectionId == c.ConnectionId || ds.Connection.ConnectionName == c.ConnectionName || ds.ConnStr == c.ConnectionString)
                        {
                            selConn = itm;
                        }
                }


            if ((selConn != null))
                cboConnection.SelectedItem = selConn;

            // The first lazy loader has an empty error callback; GetTableList runs only when the
            // combo loads. A connection change replaces it with a loader that shows errors.
            txtTableOrCommand.InitLazyCombo((s) => {}, GetTableList, Consts.InitMsg);

            if (ds != null)
            {
                _ds = ds;

                txtRowElementName.Text = ds.RowElementName;
                txtRowElementPrefix.Text=ds.RowElementPrefix;
                txtId.Text = ds.Id;
                chkIsMaster.Checked = ds.IsMain;
                chkServerSideLookup.Checked = ds.ServerSideLookup;

                // QuerySpecs classifies the stored text. Query or stored-procedure text goes to
                // the SQL editor with the custom radio checked; anything else is treated as a
                // table/view name.
                specs = new QuerySpecs(ds.TableOrSqlCommand);

                this.radioCustomSql.Checked = (specs.IsQuery || specs.IsStoredProc);
                this.radioTableOrView.Checked = !this.radioCustomSql.Checked;

                if (specs.IsQuery || specs.IsStoredProc)
                {
                    txtSqlCommand.Text = ds.TableOrSqlCommand; 
                }
                else
                {
                    txtTableOrCommand.Text = ds.TableOrSqlCommand;
                }

            }
            // Runs in both modes: in add mode Limit comes from the default DatasetInfo, and 0
            // means no limit, as the label says.
            txtRowLimit.Value = _ds.Limit;
            
            // Placeholders are offered in the editor with {{ and }} around each name.
            txtSqlCommand.LoadPlaceholders(placeholders, "{{", null, "}}", _mapInfo.ReadVariableFunction, null);
            txtSqlCommand.SetSyntaxForSQL();

            // Placed after the edit values so that for CSV it overrides ds.IsMain.
            if (IsAdaptiveFormat)
            {
                this.chkIsMaster.Checked = true;
                this.chkIsMaster.Visible = false;
            }

            // Called explicitly because the handlers were muted while the controls changed.
            HandleEnabled();

            _firstTime = false;
        }

        /// <summary>
        /// Fetches table names for the lazy combo from the selected item's live connection, read
        /// through UIHelper.GetThreadSafeProp bound to cboConnection. sls and srs start as "[" and
        /// are passed by ref so GetProviderLiterals can replace them with the provider's quoting
        /// literals before GetDatabaseTables uses them.
        /// </summary>
        System.Collections.Generic.IEnumerable<string> GetTableList()
        {
            System.Data.IDbConnection conn = UIHelper.GetThreadSafeProp(this.cboConnection, () => this.LiveConnection);
            string sls = "[";
            string srs = sls;
            string PV = "/"; 

            if (conn == null)
                throw new Exception("Please open mapping file first !");

            try
            {
                DataHelper.GetProviderLiterals("", conn.ConnectionString, conn, ref sls, ref srs, ref PV );
                return SqlServerUtils.GetDatabaseTables(conn, "", "", sls, srs, "/", "", false, true, "Table;Simple", "");
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// On a real connection change, names cached from the old connection are dropped and
        /// reloaded at once, but only if some had been loaded. With an empty list, lazy loading
        /// fetches on first use. The new loader shows load errors.
        /// </summary>
        void cboConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_firstTime)
                return;

            try
            {
                if (txtTableOrCommand.Items.Count > 0)
                {
                    txtTableOrCommand.RemoveItems();
                    txtTableOrCommand.InitLazyCombo((s) =>
                    {
                        UIHelper.ShowException(s);
                    }, GetTableList, Consts.InitMsg);
                    txtTableOrCommand.Reload(false);
                    
                }

                HandleEnabled();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex);
            }
        }

        /// <summary>
        /// Hooked to radioCustomSql, while radioTableOrView has its own handler. Both buttons share
        /// a group, so one toggle fires both handlers, and each just refreshes states.
        /// </summary>
        void radioButtons_Changed(object sender, EventArgs e)
        {
            if (_firstTime)
                return;

            try
            {
                HandleEnabled();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex);
            }
        }

        void chkIsMain_CheckChanged(object sender, EventArgs e)
        {
            if (_firstTime)
                return;

            try
            {
                HandleEnabled();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex);
            }
        }

        /// <summary>
        /// Sets states only from the current control values, so repeated calls give the same
        /// result. Server side lookup is offered only when the dataset is not main. In input mode
        /// the connection combo is hidden, so the group box stays disabled unless LoadInfo
        /// preselected a connection.
        /// </summary>
        void HandleEnabled()
        {
            txtId.Enabled = true;
            chkServerSideLookup.Enabled = !chkIsMaster.Checked;

            txtSqlCommand.TextEditEnabled = radioCustomSql.Checked;
            txtTableOrCommand.Enabled = radioTableOrView.Checked;
            this.gbTableOrCommand.Enabled = (cboConnection.SelectedIndex >= 0);

            if (_mapInfo.Format == FileFormat.Excel)
            {
                this.pnlFixedFormat.Visible=true;
            }

            if (_mapInfo.EnableInputSupport)
            {
                lblInputDuplicateWarn.Text="";
                
                // The input item's Tag is read as a list of column names, and the first two are
                // previewed. For example, columns Id, Name, City give "Table/SQL will contain :
                // Id,Name,...".
                if (cmbInputs.SelectedItem is ListItem)
                {
                    System.Collections.Generic.List<string> lstCols = ((ListItem) cmbInputs.SelectedItem).Tag as System.Collections.Generic.List<string>;

                    if (lstCols != null)
                    {
                        string strCols = "";

                        foreach (string col in System.Linq.Enumerable.Take(lstCols,2))
                        {
                            strCols = strCols + col + ",";
                        }
                    
                        lblInputDuplicateWarn.Text = "Table/SQL will contain : " + strCols+"...";
                    }
                }

            }
        }

        /// <summary>
        /// DialogResult is set only after validation and saving succeed, and setting it closes a
        /// modal dialog. An exception from SaveInfo is shown and the dialog stays open.
        /// </summary>
        void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Validate())
                    return;
                
                SaveInfo();

                DialogResult = DialogResult.OK;

            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex);
            }
        }

        /// <summary>
        /// Hides Form.Validate through new. Checks run in order and stop at the first failure: Id
        /// present; then the input in input mode, or the connection and the text of the chosen
        /// source otherwise; identifier syntax last, so an empty Id gets its own message. Input
        /// mode does not require table or SQL text.
        /// </summary>
        new bool Validate()
        {
            if (string.IsNullOrEmpty(txtId.Text))
            {
                DialogResult result = MessageBox.Show("Dataset Id cannot be empty. \n \nTip: You can use same name as your table or SQL which will make friendly default Dataset Id next time.", Consts.AppName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            if(_mapInfo.EnableInputSupport)
            {
                if (cmbInputs.SelectedIndex < 0)
                {
                    DialogResult result = MessageBox.Show("Please select input first !", Consts.AppName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                     
                }
            }
            else
            {

                if (cboConnection.SelectedIndex < 0)
                {
                    DialogResult result = MessageBox.Show("Please select connection first !", Consts.AppName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }

                if (radioCustomSql.Checked)
                {
                    if (string.IsNullOrEmpty(txtSqlCommand.Text))
                    {
                        DialogResult result = MessageBox.Show("Please enter SQL query text !", Consts.AppName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return false;
                    }
                }

                if (radioTableOrView.Checked)
                {
                    if (string.IsNullOrEmpty(txtTableOrCommand.Text))
                    {
                        DialogResult result = MessageBox.Show("Please enter Table/View name !", Consts.AppName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return false;
                    }
                }
            }

            if (!RegxHelper.IsValidIdentifier(txtId.Text))
            {
                DialogResult result = MessageBox.Show("Dataset Id is not a valid identifier. \n \nTip: You can use A-Z, 0-9 & _ only. Dont start with number !",Consts.AppName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            return true;
        }
        

        /// <summary>
        /// In add mode the DatasetInfo is built here from the Id and main flag. Only the text of
        /// the checked radio is saved. Input mode stores InputId and leaves Connection as it was,
        /// and the other mode does the reverse.
        /// </summary>
        void SaveInfo()
        {
            
            if (!_isEdit)
                _ds = new DatasetInfo(_mapInfo, txtId.Text, chkIsMaster.Checked);

            _ds.Id = txtId.Text;
            _ds.IsMain = chkIsMaster.Checked;
            _ds.ServerSideLookup = chkServerSideLookup.Checked;
            
            if(radioCustomSql.Checked)
            {
                _ds.TableOrSqlCommand=txtSqlCommand.Text;
            }
            else
            {
                _ds.TableOrSqlCommand = txtTableOrCommand.Text;
            }

            if (_mapInfo.EnableInputSupport)
            {
                _ds.InputId = SelectedInput;
            }
            else
            {
                _ds.Connection = CurrentDBType();
            }
            
            // The designer limits the row limit to 0 through 10,000,000, so the cast to int cannot
            // overflow.
            _ds.Limit= (int) txtRowLimit.Value;
            _ds.RowElementName = txtRowElementName.Text;
            _ds.RowElementPrefix = txtRowElementPrefix.Text;
        }

        /// <summary>
        /// SelectedValue is unboxed straight to int.
        /// </summary>
        protected int SelectedInput { get { return (int)cmbInputs.SelectedValue; } }

        private string CurrentDBTypeStr()
        {
            return ((MapConnection)((ImageComboBoxItem)cboConnection.SelectedItem).Item).GetConnectionIdOrName();
        }

        /// <summary>
        /// Returns the MapConnection wrapped by the selected item; Validate has already required a
        /// selection before SaveInfo calls this.
        /// </summary>
        private MapConnection CurrentDBType()
        {
            return (MapConnection)((ImageComboBoxItem)cboConnection.SelectedItem).Item;
        }

        /// <summary>
        /// Text changes of the connection combo also refresh states, except during loading.
        /// </summary>
        void cboConnection_TextChanged(object sender, EventArgs e)
        {
            if (_firstTime)
                return;

            try
            {
                HandleEnabled();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex);
            }
        }

        void radioTableOrView_CheckedChanged(object sender, EventArgs e)
        {
            if (_firstTime)
                return;

            try
            {
                HandleEnabled();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex);
            }
        }

        /// <summary>
        /// A new input selection refreshes the column preview in HandleEnabled.
        /// </summary>
        void cmbInputs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_firstTime)
                return;

            try
            {
                HandleEnabled();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex);
            }
        }

        /// <summary>
        /// Unwraps the selected item's MapConnection and returns its live connection for
        /// GetTableList.
        /// </summary>
        private System.Data.IDbConnection LiveConnection { get { return ((MapConnection)((ImageComboBoxItem)cboConnection.SelectedItem).Item).LiveConnection; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The input and connection panels sit at nearly the same spot, since only
        /// one is shown. The fixed-format panel starts hidden. Events are hooked here, which is why
        /// the constructor keeps _firstTime true around this call. Cancel carries
        /// DialogResult.Cancel, so it closes without saving.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddDatasetForm));
            this.txtId = new System.Windows.Forms.TextBox();
            this.lblId = new System.Windows.Forms.Label();
            this.radioTableOrView = new System.Windows.Forms.RadioButton();
            this.lblConnection = new System.Windows.Forms.Label();
            this.gbTableOrCommand = new System.Windows.Forms.GroupBox();
            this.lblRowLimitInfo = new System.Windows.Forms.Label();
            this.txtRowLimit = new System.Windows.Forms.NumericUpDown();
            this.lblRowLimit = new System.Windows.Forms.Label();
            this.txtSqlCommand = new SyntaxEditor();
            this.radioCustomSql = new System.Windows.Forms.RadioButton();
            this.txtTableOrCommand = new LazyLoadCombo();
            this.chkIsMaster = new System.Windows.Forms.CheckBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.chkServerSideLookup = new System.Windows.Forms.CheckBox();
            this.lblServerSideLookupInfo = new System.Windows.Forms.Label();
            this.cboConnection = new TelriTor.Common.UI.Controls.ImageComboBox.ImageComboBox();
            this.pnlConnections = new System.Windows.Forms.Panel();
            this.pnlInputs = new System.Windows.Forms.Panel();
            this.lblInputDuplicateWarn = new System.Windows.Forms.Label();
            this.cmbInputs = new System.Windows.Forms.ComboBox();
            this.lblInput = new System.Windows.Forms.Label();
            this.txtRowElementName = new System.Windows.Forms.TextBox();
            this.lblRowElementName = new System.Windows.Forms.Label();
            this.pnlFixedFormat = new System.Windows.Forms.Panel();
            this.lnkPrefixHelp = new System.Windows.Forms.LinkLabel();
            this.txtRowElementPrefix = new System.Windows.Forms.TextBox();
            this.lblRowElementPrefix = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblRowElementInfo = new System.Windows.Forms.Label();
            this.gbTableOrCommand.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRowLimit)).BeginInit();
            this.pnlConnections.SuspendLayout();
            this.pnlInputs.SuspendLayout();
            this.pnlFixedFormat.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtId
            // 
            this.txtId.Location = new System.Drawing.Point(15, 29);
            this.txtId.Name = "txtId";
            this.txtId.Size = new System.Drawing.Size(197, 20);
            this.txtId.TabIndex = 0;
            // 
            // lblId
            // 
            this.lblId.AutoSize = true;
            this.lblId.Location = new System.Drawing.Point(12, 11);
            this.lblId.Name = "lblId";
            this.lblId.Size = new System.Drawing.Size(302, 13);
            this.lblId.TabIndex = 1;
            this.lblId.Text = "Dataset Id (Unique name to identify this dataset)";
            // 
            // radioTableOrView
            // 
            this.radioTableOrView.AutoSize = true;
            this.radioTableOrView.Checked = true;
            this.radioTableOrView.Location = new System.Drawing.Point(16, 19);
            this.radioTableOrView.Name = "radioTableOrView";
            this.radioTableOrView.Size = new System.Drawing.Size(129, 17);
            this.radioTableOrView.TabIndex = 2;
            this.radioTableOrView.TabStop = true;
            this.radioTableOrView.Text = "Select Table or View";
            this.radioTableOrView.UseVisualStyleBackColor = true;
            this.radioTableOrView.CheckedChanged += new System.EventHandler(this.radioTableOrView_CheckedChanged);
            // 
            // lblConnection
            // 
            this.lblConnection.AutoSize = true;
            this.lblConnection.Location = new System.Drawing.Point(1, 3);
            this.lblConnection.Name = "lblConnection";
            this.lblConnection.Size = new System.Drawing.Size(94, 13);
            this.lblConnection.TabIndex = 4;
            this.lblConnection.Text = "Select Connection";
            // 
            // gbTableOrCommand
            // 
            this.gbTableOrCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbTableOrCommand.Controls.Add(this.lblRowLimitInfo);
            this.gbTableOrCommand.Controls.Add(this.txtRowLimit);
            this.gbTableOrCommand.Controls.Add(this.lblRowLimit);
            this.gbTableOrCommand.Controls.Add(this.txtSqlCommand);
            this.gbTableOrCommand.Controls.Add(this.radioCustomSql);
            this.gbTableOrCommand.Controls.Add(this.txtTableOrCommand);
            this.gbTableOrCommand.Controls.Add(this.radioTableOrView);
            this.gbTableOrCommand.Location = new System.Drawing.Point(15, 161);
            this.gbTableOrCommand.Name = "gbTableOrCommand";
            this.gbTableOrCommand.Size = new System.Drawing.Size(423, 188);
            this.gbTableOrCommand.TabIndex = 5;
            this.gbTableOrCommand.TabStop = false;
            this.gbTableOrCommand.Text = "Table or SQL Command";
            // 
            // lblRowLimitInfo
            // 
            this.lblRowLimitInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRowLimitInfo.AutoSize = true;
            this.lblRowLimitInfo.ForeColor = System.Drawing.Color.Maroon;
            this.lblRowLimitInfo.Location = new System.Drawing.Point(315, 70);
            this.lblRowLimitInfo.Name = "lblRowLimitInfo";
            this.lblRowLimitInfo.Size = new System.Drawing.Size(62, 13);
            this.lblRowLimitInfo.TabIndex = 46;
            this.lblRowLimitInfo.Text = "0 = No Limit";
            // 
            // txtRowLimit
            // 
            this.txtRowLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRowLimit.Location = new System.Drawing.Point(315, 43);
            this.txtRowLimit.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.txtRowLimit.Name = "txtRowLimit";
            this.txtRowLimit.Size = new System.Drawing.Size(63, 20);
            this.txtRowLimit.TabIndex = 45;
            // 
            // lblRowLimit
            // 
            this.lblRowLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRowLimit.AutoSize = true;
            this.lblRowLimit.Location = new System.Drawing.Point(312, 27);
            this.lblRowLimit.Name = "lblRowLimit";
            this.lblRowLimit.Size = new System.Drawing.Size(53, 13);
            this.lblRowLimit.TabIndex = 44;
            this.lblRowLimit.Text = "Row Limit";
            // 
            // txtSqlCommand
            // 
            this.txtSqlCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSqlCommand.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtSqlCommand.IsReadOnly = false;
            this.txtSqlCommand.Language = Language.SQL;
            this.txtSqlCommand.Location = new System.Drawing.Point(38, 97);
            this.txtSqlCommand.Name = "txtSqlCommand";
            this.txtSqlCommand.ShowPlaceholders = false;
            this.txtSqlCommand.Size = new System.Drawing.Size(373, 83);
            this.txtSqlCommand.SyntaxBoxBackColor = System.Drawing.SystemColors.Control;
            this.txtSqlCommand.SyntaxBoxText = "";
            this.txtSqlCommand.TabIndex = 5;
            this.txtSqlCommand.TextEditEnabled = false;
            // 
            // radioCustomSql
            // 
            this.radioCustomSql.AutoSize = true;
            this.radioCustomSql.Location = new System.Drawing.Point(16, 77);
            this.radioCustomSql.Name = "radioCustomSql";
            this.radioCustomSql.Size = new System.Drawing.Size(293, 17);
            this.radioCustomSql.TabIndex = 4;
            this.radioCustomSql.Text = "Enter SQL Command (Query or Stored Procedure call)";
            this.radioCustomSql.UseVisualStyleBackColor = true;
            this.radioCustomSql.CheckedChanged += new System.EventHandler(this.radioButtons_Changed);
            // 
            // txtTableOrCommand
            // 
            this.txtTableOrCommand.AlwaysWaitForLoad = true;
            this.txtTableOrCommand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTableOrCommand.DropDownHeight = 106;
            this.txtTableOrCommand.DropDownWidth = 450;
            this.txtTableOrCommand.Location = new System.Drawing.Point(38, 43);
            this.txtTableOrCommand.Name = "txtTableOrCommand";
            this.txtTableOrCommand.SelectedIndex = -1;
            this.txtTableOrCommand.SelectedItem = null;
            this.txtTableOrCommand.ShowCreateNew = false;
            this.txtTableOrCommand.Size = new System.Drawing.Size(308, 23);
            this.txtTableOrCommand.TabIndex = 3;
            // 
            // chkIsMaster
            // 
            this.chkIsMaster.AutoSize = true;
            this.chkIsMaster.Location = new System.Drawing.Point(226, 31);
            this.chkIsMaster.Name = "chkIsMaster";
            this.chkIsMaster.Size = new System.Drawing.Size(178, 17);
            this.chkIsMaster.TabIndex = 6;
            this.chkIsMaster.Text = "Is Main Dataset (Root Level)";
            this.chkIsMaster.UseVisualStyleBackColor = true;
            this.chkIsMaster.CheckedChanged += new System.EventHandler(this.chkIsMain_CheckChanged);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(282, 368);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 7;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(363, 368);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 8;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // chkServerSideLookup
            // 
            this.chkServerSideLookup.AutoSize = true;
            this.chkServerSideLookup.Location = new System.Drawing.Point(215, 1);
            this.chkServerSideLookup.Name = "chkServerSideLookup";
            this.chkServerSideLookup.Size = new System.Drawing.Size(198, 17);
            this.chkServerSideLookup.TabIndex = 9;
            this.chkServerSideLookup.Text = "Server side lookup (Filter by parent)";
            this.chkServerSideLookup.UseVisualStyleBackColor = true;
            // 
            // lblServerSideLookupInfo
            // 
            this.lblServerSideLookupInfo.ForeColor = System.Drawing.Color.Maroon;
            this.lblServerSideLookupInfo.Location = new System.Drawing.Point(209, 22);
            this.lblServerSideLookupInfo.Name = "lblServerSideLookupInfo";
            this.lblServerSideLookupInfo.Size = new System.Drawing.Size(226, 31);
            this.lblServerSideLookupInfo.TabIndex = 10;
            this.lblServerSideLookupInfo.Text = "Use server side lookup for large child datasets.";
            // 
            // cboConnection
            // 
            this.cboConnection.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboConnection.ImageList = null;
            this.cboConnection.Indent = 0;
            this.cboConnection.ItemHeight = 15;
            this.cboConnection.Location = new System.Drawing.Point(4, 21);
            this.cboConnection.Name = "cboConnection";
            this.cboConnection.Size = new System.Drawing.Size(192, 21);
            this.cboConnection.TabIndex = 3;
            this.cboConnection.Text = "";
            this.cboConnection.SelectedIndexChanged += new System.EventHandler(this.cboConnection_SelectedIndexChanged);
            this.cboConnection.TextChanged += new System.EventHandler(this.cboConnection_TextChanged);
            // 
            // pnlConnections
            // 
            this.pnlConnections.Controls.Add(this.lblConnection);
            this.pnlConnections.Controls.Add(this.lblServerSideLookupInfo);
            this.pnlConnections.Controls.Add(this.cboConnection);
            this.pnlConnections.Controls.Add(this.chkServerSideLookup);
            this.pnlConnections.Location = new System.Drawing.Point(12, 103);
            this.pnlConnections.Name = "pnlConnections";
            this.pnlConnections.Size = new System.Drawing.Size(435, 52);
            this.pnlConnections.TabIndex = 11;
            // 
            // pnlInputs
            // 
            this.pnlInputs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlInputs.Controls.Add(this.lblInputDuplicateWarn);
            this.pnlInputs.Controls.Add(this.cmbInputs);
            this.pnlInputs.Controls.Add(this.lblInput);
            this.pnlInputs.Location = new System.Drawing.Point(15, 103);
            this.pnlInputs.Name = "pnlInputs";
            this.pnlInputs.Size = new System.Drawing.Size(434, 51);
            this.pnlInputs.TabIndex = 12;
            // 
            // lblInputDuplicateWarn
            // 
            this.lblInputDuplicateWarn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInputDuplicateWarn.ForeColor = System.Drawing.Color.Maroon;
            this.lblInputDuplicateWarn.Location = new System.Drawing.Point(243, 5);
            this.lblInputDuplicateWarn.Name = "lblInputDuplicateWarn";
            this.lblInputDuplicateWarn.Size = new System.Drawing.Size(186, 40);
            this.lblInputDuplicateWarn.TabIndex = 47;
            // 
            // cmbInputs
            // 
            this.cmbInputs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInputs.FormattingEnabled = true;
            this.cmbInputs.Location = new System.Drawing.Point(5, 22);
            this.cmbInputs.Name = "cmbInputs";
            this.cmbInputs.Size = new System.Drawing.Size(232, 21);
            this.cmbInputs.TabIndex = 6;
            this.cmbInputs.SelectedIndexChanged += new System.EventHandler(this.cmbInputs_SelectedIndexChanged);
            // 
            // lblInput
            // 
            this.lblInput.AutoSize = true;
            this.lblInput.Location = new System.Drawing.Point(2, 5);
            this.lblInput.Name = "lblInput";
            this.lblInput.Size = new System.Drawing.Size(136, 13);
            this.lblInput.TabIndex = 5;
            this.lblInput.Text = "Select Input for this dataset";
            // 
            // txtRowElementName
            // 
            this.txtRowElementName.Location = new System.Drawing.Point(108, 4);
            this.txtRowElementName.Name = "txtRowElementName";
            this.txtRowElementName.Size = new System.Drawing.Size(119, 20);
            this.txtRowElementName.TabIndex = 13;
            this.txtRowElementName.Text = "Row";
            // 
            // lblRowElementName
            // 
            this.lblRowElementName.AutoSize = true;
            this.lblRowElementName.Location = new System.Drawing.Point(4, 7);
            this.lblRowElementName.Name = "lblRowElementName";
            this.lblRowElementName.Size = new System.Drawing.Size(98, 13);
            this.lblRowElementName.TabIndex = 14;
            this.lblRowElementName.Text = "Row Element Name";
            // 
            // pnlFixedFormat
            // 
            this.pnlFixedFormat.Controls.Add(this.lblRowElementInfo);
            this.pnlFixedFormat.Controls.Add(this.lnkPrefixHelp);
            this.pnlFixedFormat.Controls.Add(this.txtRowElementPrefix);
            this.pnlFixedFormat.Controls.Add(this.lblRowElementPrefix);
            this.pnlFixedFormat.Controls.Add(this.lblRowElementName);
            this.pnlFixedFormat.Controls.Add(this.txtRowElementName);
            this.pnlFixedFormat.Location = new System.Drawing.Point(13, 53);
            this.pnlFixedFormat.Name = "pnlFixedFormat";
            this.pnlFixedFormat.Size = new System.Drawing.Size(436, 46);
            this.pnlFixedFormat.TabIndex = 15;
            this.pnlFixedFormat.Visible = false;
            // 
            // lnkPrefixHelp
            // 
            this.lnkPrefixHelp.AutoSize = true;
            this.lnkPrefixHelp.Location = new System.Drawing.Point(337, 7);
            this.lnkPrefixHelp.Name = "lnkPrefixHelp";
            this.lnkPrefixHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkPrefixHelp.TabIndex = 120;
            this.lnkPrefixHelp.TabStop = true;
            this.lnkPrefixHelp.Text = "(?)";
            this.toolTip1.SetToolTip(this.lnkPrefixHelp, resources.GetString("lnkPrefixHelp.ToolTip"));
            // 
            // txtRowElementPrefix
            // 
            this.txtRowElementPrefix.Location = new System.Drawing.Point(361, 4);
            this.txtRowElementPrefix.Name = "txtRowElementPrefix";
            this.txtRowElementPrefix.Size = new System.Drawing.Size(64, 20);
            this.txtRowElementPrefix.TabIndex = 119;
            // 
            // lblRowElementPrefix
            // 
            this.lblRowElementPrefix.AutoSize = true;
            this.lblRowElementPrefix.Location = new System.Drawing.Point(240, 7);
            this.lblRowElementPrefix.Name = "lblRowElementPrefix";
            this.lblRowElementPrefix.Size = new System.Drawing.Size(92, 13);
            this.lblRowElementPrefix.TabIndex = 118;
            this.lblRowElementPrefix.Text = "Row Element Prefix";
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 50000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // lblRowElementInfo
            // 
            this.lblRowElementInfo.AutoSize = true;
            this.lblRowElementInfo.ForeColor = System.Drawing.Color.Maroon;
            this.lblRowElementInfo.Location = new System.Drawing.Point(107, 29);
            this.lblRowElementInfo.Name = "lblRowElementInfo";
            this.lblRowElementInfo.Size = new System.Drawing.Size(138, 13);
            this.lblRowElementInfo.TabIndex = 121;
            this.lblRowElementInfo.Text = "Element name for each row";
            // 
            // AddDatasetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 406);
            this.Controls.Add(this.pnlFixedFormat);
            this.Controls.Add(this.pnlInputs);
            this.Controls.Add(this.pnlConnections);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.chkIsMaster);
            this.Controls.Add(this.gbTableOrCommand);
            this.Controls.Add(this.lblId);
            this.Controls.Add(this.txtId);
            this.Name = "AddDatasetForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Add Dataset";
            this.gbTableOrCommand.ResumeLayout(false);
            this.gbTableOrCommand.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRowLimit)).EndInit();
            this.pnlConnections.ResumeLayout(false);
            this.pnlConnections.PerformLayout();
            this.pnlInputs.ResumeLayout(false);
            this.pnlInputs.PerformLayout();
            this.pnlFixedFormat.ResumeLayout(false);
            this.pnlFixedFormat.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Holds the tooltip component, and Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtId;
        private System.Windows.Forms.Label lblId;
        private System.Windows.Forms.RadioButton radioTableOrView;
        private TelriTor.Common.UI.Controls.ImageComboBox.ImageComboBox cboConnection;
        private System.Windows.Forms.Label lblConnection;
        private System.Windows.Forms.GroupBox gbTableOrCommand;
        private SyntaxEditor txtSqlCommand;
        private System.Windows.Forms.RadioButton radioCustomSql;
        private LazyLoadCombo txtTableOrCommand;
        private System.Windows.Forms.CheckBox chkIsMaster;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.CheckBox chkServerSideLookup;
        private System.Windows.Forms.Label lblServerSideLookupInfo;
        private System.Windows.Forms.Label lblRowLimitInfo;
        private System.Windows.Forms.NumericUpDown txtRowLimit;
        private System.Windows.Forms.Label lblRowLimit;
        private System.Windows.Forms.Panel pnlConnections;
        private System.Windows.Forms.Panel pnlInputs;
        private System.Windows.Forms.ComboBox cmbInputs;
        private System.Windows.Forms.Label lblInput;
        private System.Windows.Forms.Label lblInputDuplicateWarn;
        private System.Windows.Forms.TextBox txtRowElementName;
        private System.Windows.Forms.Label lblRowElementName;
        private System.Windows.Forms.Panel pnlFixedFormat;
        private System.Windows.Forms.TextBox txtRowElementPrefix;
        private System.Windows.Forms.Label lblRowElementPrefix;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.LinkLabel lnkPrefixHelp;
        private System.Windows.Forms.Label lblRowElementInfo;

    }
}
