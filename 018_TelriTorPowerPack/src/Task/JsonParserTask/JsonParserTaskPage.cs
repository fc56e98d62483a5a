/*
 * Edits a parser task's source and its list of path-to-variable mappings on one designer page.
 * LoadUI reads the source fields and the serialized mapping setting from the task object, then
 * fills the source selector and a four-column grid. SaveUI writes both back, serializing the grid
 * through the setting class chosen by _settings.ParserMode. Suggest Columns reads a sample object
 * from the source to fill the grid, and Test Parse runs the current mappings and shows the values
 * found. The loading flag holds back the source-change handler while controls are being filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.UI.Controls.DtsGrid;
using TelriTor.Common.Xml.Parser;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using DataGridView = System.Windows.Forms.DataGridView;
using TelriTor.PowerPack.Controls.DtsGrid;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser;
using TelriTor.Common.UI;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;
using TelriTor.Json;
using TelriTor.Json.Parser;


namespace TelriTor.PowerPack.Task.JsonParserTask
{
    public class JsonParserTaskPage : BaseTaskPage, IDTSPersistSupport
    {
        /// <summary>
        /// True while the constructor or LoadUI fills controls. txtPath_TextChanged returns early
        /// during that time, so the layout update and placeholder resolution run only once,
        /// explicitly, after loading.
        /// </summary>
        bool loading = false;

        /// <summary>
        /// Supplied by the owning UI. Its ParserMode picks the setting and mapping types used for
        /// load, save and test parse, and decides whether the filter panel and Suggest Columns are
        /// shown.
        /// </summary>
        ParserPropertyPageArg _settings;

        private System.ComponentModel.IContainer components = null;
        private TelriTor.Common.UI.Controls.DtsGrid.DtsCustomGrid dgColumns;
        private System.Windows.Forms.Button cmdSuggestColumns;
        private TelriTor.PowerPack.Controls.PathSelection pSource;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Label lblFilterHint;
        private System.Windows.Forms.Button btnEditColumns;
        private System.Windows.Forms.Label lblMappings;
        private System.Windows.Forms.Button cmdTestParse;
        private System.Windows.Forms.Label lblFilterInfo;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Panel pnlFilter;
        private System.Windows.Forms.LinkLabel lnkPathHelp;

        public JsonParserTaskPage(TelriTor.PowerPack.Common.UIBase ui, ParserPropertyPageArg args)
            : base(ui, "Transform")
        {

            _settings = args;

            loading = true;
            InitializeComponent();
            InitUI();
            loading = false;
        }

        private void InitUI()
        {
        }

        private void ExecuteEvent(object sender, EventArgs e)
        {
            try
            {
                OnSourceTypeChanged();
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
        }

        public bool ValidateUI()
        {
            string errorMessage = string.Empty;
            SetError(errorMessage);
            if (string.IsNullOrEmpty(errorMessage))
                return true;
            return false;
        }

        /// <summary>
        /// Lays the page out for the current mode. In JSON mode the source box is 130 high with the
        /// filter panel below it. In any other mode the panel is hidden and the box grows by the
        /// panel's height, 130 + 82 = 212 at designer size. It then resolves placeholders in the
        /// source value through ReadVariable and shows the path help link only when the trimmed
        /// result starts with '['.
        /// </summary>
        private void OnSourceTypeChanged()
        {
            if (_settings.ParserMode == ParserMode.Json)
            {
                pSource.Height = 130;
                pnlFilter.Visible = true;
            }
            else
            {
                pSource.Height = 130 + pnlFilter.Height;
                pnlFilter.Visible = false;
            }
            cmdSuggestColumns.Visible = _settings.ParserMode == ParserMode.Json;

            // If reading or resolving the source fails, the error is ignored and the help link
            // keeps its current visibility.
            try
            {
                string sourceValue = pSource.GetSelectedValue();
                sourceValue = StringHelper.ReplacePlaceHolders(ReadVariable, parseVar: sourceValue); //Normalize Path
                lnkPathHelp.Visible = sourceValue.Trim().StartsWith("[");
            }
            catch
            {
            }
        }

        public override string ToString()
        {
            return "Transform";
        }

        bool IsXmlMode { get { return _settings.ParserMode == ParserMode.Xml; } }
        /// <summary>
        /// In XML mode, replaces DataMapperTable_old_DEPRECATED's array and object indicator
        /// constants in the text with XmlParserSetting's; in other modes the text is returned
        /// unchanged.
        /// </summary>
        string ReplaceXml(string str)
        {
            if (IsXmlMode)
            {
                return str.Replace(DataMapperTable_old_DEPRECATED.ARRAY_INDICATOR, XmlParserSetting.ARRAY_INDICATOR).Replace(DataMapperTable_old_DEPRECATED.OBJECT_INDICATOR, XmlParserSetting.OBJECT_INDICATOR);
            }
            return str;
        }
        /// <summary>
        /// Fills the grid with one row per property of a sample object read from the resolved
        /// source, optionally narrowed by the filter expression.
        /// </summary>
        private void cmdSuggestColumns_Click(object sender2, EventArgs e2)
        {

            try
            {
                string requestPath = pSource.GetSelectedValue();
                requestPath = StringHelper.ReplacePlaceHolders(ReadVariable, parseVar: requestPath); //Normalize Path

                string jsonStr = txtPath.Text;
                // With a filter expression, the filter must select exactly one JSON string, which
                // then replaces the source for inspection. A null result or several results raise
                // an error, which the catch below shows. An empty non-null list matches neither
                // branch, so the resolved source is used as it is.
                if (!string.IsNullOrEmpty(jsonStr))
                {

                    var jsonObjStr = JsonHelper.GetJsonStringList(requestPath, new JsonFilterInfo(jsonStr, false, null) { IsXmlMode = IsXmlMode });
                    if (jsonObjStr != null && jsonObjStr.Count == 1)
                        requestPath = jsonObjStr[0];
                    else if (jsonObjStr == null || jsonObjStr.Count > 1)
                        throw new Exception(" Either No Source Returned or Is Array! You need to specify valid single source object (not array) ");
                }

                // The entity is built with the same filter text and XML-mode flag used above.
                INoSQLEntity entity = requestPath.NoSQLEntityFromJsonStr(new JsonFilterInfo(txtPath.Text, false, null) { IsXmlMode = IsXmlMode });
                DataTable oldTable = dgColumns.DataSource as DataTable;


                // An empty or missing grid is filled straight away. Otherwise the user is asked,
                // and only a Yes answer changes the grid: its rows are cleared and the new ones
                // loaded. Any other answer leaves the grid as it was.
                if (oldTable == null || oldTable.Rows.Count == 0)
                    PopulateTableSchema(entity);
                else if (MessageBox.Show(ReplaceXml(@"
The data grid is currently populated.

Press 'Yes' to clear the data grid and load it with new columns.

Press 'No' to just add columns which does not already exist in data grid (not supported for array,object mapping yet). 

"), ReplaceXml(@"Mapped Columns already defined"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)
                    == DialogResult.Yes)
                {
                    ClearTargetColumns();
                    PopulateTableSchema(entity);
                }
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        /// <summary>
        /// Each property becomes a mapping whose Path is the column name and whose Target is
        /// "System.String". The mappings then pass through ParseMappingsToSchemaTable, so the rows
        /// carry the same four columns that LoadUI sets up. A JsonParserSetting is used in every
        /// mode.
        /// </summary>
        void PopulateTableSchema(INoSQLEntity entity)
        {
            JsonParserSetting parser = new JsonParserSetting { Path = txtPath.Text };
            foreach (INoSQLColumn col in entity.GetProperties())
                parser.Mappings.Add(new JsonParserMapping { Path = col.ColumnName, Target = "System.String" });

            DataTable schema = ParseMappingsToSchemaTable(parser);
            dgColumns.LoadData(schema);
        }

        private void btnEditColumns_Click(object sender, EventArgs e)
        {
            try
            {
                ClearTargetColumns();
                DialogResult result = MessageBox.Show("All mappings have been cleared.");
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        /// <summary>
        /// Removes the rows but keeps the table and its columns, so the grid's data source stays in
        /// place. Does nothing when the grid has no DataTable.
        /// </summary>
        private void ClearTargetColumns()
        {
            DataTable dt = dgColumns.DataSource as DataTable;
            if (dt != null)
                dt.Rows.Clear();
        }

        /// <summary>
        /// Opens the object mapper help; any failure is ignored so the page stays usable.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenZappyLink("jsontask_object_mapper", StaticVars.ProductTokenId);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Attached to the source selector's ValueChanged event in InitializeComponent, not to
        /// txtPath. It is skipped while loading, and errors from the layout update are swallowed.
        /// </summary>
        private void txtPath_TextChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            try
            {
                OnSourceTypeChanged();
            }
            catch (Exception)
            {
            }
        }

        #region IDTSPersistSupport Members

        /// <summary>
        /// The task's inner object cast to ParserTaskBase. A task of another type throws
        /// InvalidCastException, which SaveUI and LoadUI report through their catch blocks.
        /// </summary>
        private ParserTaskBase TaskInnerObject
        {
            get
            {
                return (ParserTaskBase)Task.InnerObject;
            }
        }

        /// <summary>
        /// Writes the source access mode, direct value, variable and connection id, then the
        /// serialized mappings, to the task. On an exception it shows the error and returns false.
        /// Fields assigned before the failure keep their new values; for example, if serialization
        /// throws, the four source fields are already set.
        /// </summary>
        public bool SaveUI()
        {
            try
            {
                var o = TaskInnerObject;
                o.SourceAccessMode = pSource.SelectedPathAccessMode;
                o.SourceDirectValue = pSource.SelectedPathDirectValue;
                o.SourceVariable = pSource.SelectedPathVariable;
                o.SourceConnection = pSource.SelectedPathConnectionId;
                o.TargetSettings = BuildSettingFromUI();
                return true;
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string when the grid has no DataTable. Otherwise it serializes the
        /// rows, together with the filter text, through the setting class for the mode. Modes other
        /// than JSON, XML and RegX throw, and SaveUI reports the error.
        /// </summary>
        private string BuildSettingFromUI()
        {
            DataTable dt = dgColumns.DataSource as DataTable;
            if (dt == null)
                return "";

            if (_settings.ParserMode == ParserMode.Json)
            {
                return JsonParserSetting.CreateFromDataTable(dt, txtPath.Text).Serialize();
            }

            if (_settings.ParserMode == ParserMode.Xml)
            {
                return XmlParserSetting.CreateFromDataTable(dt, txtPath.Text).Serialize();
            }
            if (_settings.ParserMode == ParserMode.RegX)
            {
                return RegXParserSetting.CreateFromDataTable(dt, txtPath.Text).Serialize(); 
            }
            throw new NotImplementedException("Where is serialization logic for type " + _settings.ParserMode.ToString() + " ???");
        }

        /// <summary>
        /// Reads Variables, Connections and the task, so it needs all three to be set. loading
        /// stays true until the finally block, so source-change events raised while controls are
        /// filled are ignored even when loading fails.
        /// </summary>
        public bool LoadUI()
        {
            loading = true;
            try
            {

                var o = TaskInnerObject;

                // Sets the selector's supported modes, label, current values, variable and
                // connection services, and accepted connection types, starting from the task's
                // stored source fields.
                pSource.PopulateData(sourceAccessMode: o.SourceAccessMode, supportsVariable: false, supportsDirect: true, supportsConnection: true, supportBrowseConnection: true, supportSecureEdit: false, supportPathConnection: false, supportFolderConnectionType: false, vars: Variables, connections: Connections, useMainConnectionOnly: false, label: "Source", sourceVariable: o.SourceVariable, sourceConnection: o.SourceConnection, sourceValue: o.SourceDirectValue,
                        defaultValue: "", supportMainConnection: false, mainConnectionMode: OverwriteAction.Overwrite, supportPathPlaceholder: false,
                dataType: typeof(string),
                varService: VariableService,
                conService: ConnectionService, task: this.Task, autoCompleteMode: AutoCompleteSource.FileSystem, connectionTypes: (String)StaticVars.compHelper.FileTasksCompatiblConnectionStr,
                supportsShowPath: true
                        );

                pSource.LoadPlaceholders(SsisHelper.GetVariablePlaceholders(Variables, true), "Source Path Placeholders");

                IParserSetting setting;

                // TargetSettings is deserialized through XmlHelper into the setting type that
                // matches the mode. An unsupported mode throws, and the method shows the error and
                // returns false.
                if (_settings.ParserMode == ParserMode.Json)
                {
                    setting = XmlHelper.DeserializeFromString<JsonParserSetting>(o.TargetSettings);
                }
                else if (_settings.ParserMode == ParserMode.Xml)
                {
                    setting = XmlHelper.DeserializeFromString<XmlParserSetting>(o.TargetSettings);

                }
                else if (_settings.ParserMode == ParserMode.RegX)
                {
                    setting = XmlHelper.DeserializeFromString<RegXParserSetting>(o.TargetSettings);

                }
                else
                {
                    throw new NotImplementedException(_settings.ParserMode.ToString() + "Type is not supported");
                }

                UpdateControlsStatus(setting);
                // Called directly because the ValueChanged handler is suppressed while loading.
                OnSourceTypeChanged();
                return true;
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
            finally
            {
                loading = false;
            }
            return false;
        }

        /// <summary>
        /// Defines the grid columns in the order Path, Target, Required, Description, then loads
        /// the mapping rows. Target is a drop-down of the variables SsisHelper.GetVariables returns
        /// for "System.String" and "User". These column names match the DataTable columns built by
        /// ParseMappingsToSchemaTable.
        /// </summary>
        private void UpdateControlsStatus(IParserSetting setting)
        {
            txtPath.Text = setting.Path;

            var h = dgColumns.AddTextColumn("Path", "Path", null, true, false, false, true, 150);
            var ss = SsisHelper.GetVariables(Variables, false, false, "System.String", "User");

            List<object> varColl = Enumerable.ToList(Enumerable.Cast<object>(ss));

            var col = dgColumns.AddDropDownColumn("Target",
                varColl, "Target", null, true, false, false, true, false, 150, null);

            dgColumns.AddCheckBoxColumn("Required", "Required", "Required", true, false, false, false, 50, true);
            dgColumns.AddTextButtonColumn("Description", "Description", "Description", true, false, false, true, 150, null);

            dgColumns.InitColumns();

            var dt = ParseMappingsToSchemaTable(setting);

            dgColumns.LoadData(dt);
        }

        /// <summary>
        /// Builds a table whose columns match the grid: Path, Target, Required (typed bool for the
        /// check box) and Description, filled by index in that order. For example, a mapping with
        /// Path "id", Target "User::Id" and Required true gives the row "id", "User::Id", true plus
        /// its description. An empty mapping list gives an empty table that still has the four
        /// columns.
        /// </summary>
        private DataTable ParseMappingsToSchemaTable(IParserSetting setting)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("Path"));
            dt.Columns.Add(new DataColumn("Target"));
            dt.Columns.Add(new DataColumn("Required", typeof(bool)));
            dt.Columns.Add(new DataColumn("Description"));

            foreach (IParserMapping map in setting.GetMappings())
            {
                DataRow row = dt.NewRow();
                row[0] = map.Path;
                row[1] = map.Target;
                row[2] = map.Required;
                row[3] = map.Description;
                dt.Rows.Add(row);
            }
            return dt;
        }

        #endregion

        /// <summary>
        /// Builds a new setting of the current mode from the grid rows and filter text, and points
        /// it at the resolved source using the selector's access mode. It then runs the parse and
        /// shows one "Path = value" line per mapping. Description is not copied into the test
        /// mappings.
        /// </summary>
        private void cmdTestParse_Click(object sender, EventArgs e)
        {
            try
            {
                IParserSetting param = ParserFactory.CreateParserSetting(_settings.ParserMode);
                param.Path = txtPath.Text;

                DataTable oldTable = dgColumns.DataSource as DataTable;

                if (oldTable != null)
                {
                    foreach (DataRow r in oldTable.Rows)
                    {
                        IParserMapping columnItem = ParserFactory.CreateParserMapping(_settings.ParserMode);
                        columnItem.Path = r["Path"].GetSafeString();
                        columnItem.Target = r["Target"].GetSafeString();
                        columnItem.Required = r["Required"].GetSafeBool();
                        param.AddMapping(columnItem);
                    }
                }

                string resolvedSource = StringHelper.ReplacePlaceHolders(ReadVariable, parseVar: pSource.GetSelectedValue());
                param.AssignSource(pSource.SelectedPathAccessMode, resolvedSource);

                JsonHelper.ExecuteJsonParse(param);

                StringBuilder sbResult = new StringBuilder();
                foreach (var m in param.GetMappings())
                    sbResult.AppendFormat("{0} = {1}\r\n", m.Path, m.GetValue());

                UIHelper.ShowTextReadOnly(sbResult.ToString(), "Parsed Values", "Test Parse", true, this);
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        /// <summary>
        /// Attached to lnkPathHelp, which OnSourceTypeChanged shows only for sources that start
        /// with '['. Failures while showing the text are ignored.
        /// </summary>
        private void cmdHelp_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                DialogResult result = UIHelper.ShowTextReadOnly("JSON Path :" + Environment.NewLine
                          + "In Source Path you can use '.' (dot) notation path to traverse JSON structure i.e.  $.topLevel.subLevel.(...)" + Environment.NewLine
                          + Environment.NewLine
                          + "JSON Filter :" + Environment.NewLine
                          + "In order to filter specific JSON Object you can use <RootObjectName>::<ClassName> notation to extract specific json block. "+ Environment.NewLine
                          + "For example JSON file has 2 objects  Graph and Node. We only need to parse Graph so we use Graph::Class" + Environment.NewLine
                          + "If your JSON block does not have name, you can use special key work '_root_' to indicate object doesnt have name i.e. _root_::Class" + Environment.NewLine
                          + Environment.NewLine
                          + "JSON Path Mapping :" + Environment.NewLine
                          + "JSON Path Mapping determents how JSON Class.Object.Variable are mapped with database table columns. \n\n\nIt can also map JSON Object to single variable (DT_WSTR) i.e. if you have object like 'contact' for every row and you have sub key like like mobilephone, companyphone you can use Path Mapping 'contact' with 'Variable Name' (DT_WSTR) which will store json Object as is as Variable. \n You can use packageVariable.Value[1] to extract required value. ", "Json Object Mapper Help", "Raw Movement in JSON Documents", false, this);
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The filter panel starts at y 144, the bottom of the source selector (14 + 130). Growing
        /// the selector by the panel's 82-pixel height in OnSourceTypeChanged therefore covers the
        /// space of the hidden panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgColumns = new TelriTor.Common.UI.Controls.DtsGrid.DtsCustomGrid();
            this.cmdSuggestColumns = new System.Windows.Forms.Button();
            this.pSource = new TelriTor.PowerPack.Controls.PathSelection();
            this.lblFilter = new System.Windows.Forms.Label();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.lblFilterHint = new System.Windows.Forms.Label();
            this.btnEditColumns = new System.Windows.Forms.Button();
            this.lblMappings = new System.Windows.Forms.Label();
            this.cmdTestParse = new System.Windows.Forms.Button();
            this.lblFilterInfo = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.lnkPathHelp = new System.Windows.Forms.LinkLabel();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgColumns
            // 
            this.dgColumns.AllowCopyPaste = true;
            this.dgColumns.AllowDelete = true;
            this.dgColumns.AllowImportExport = false;
            this.dgColumns.AllowNew = true;
            this.dgColumns.AllowRowOrder = true;
            this.dgColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgColumns.GridMode = TelriTor.PowerPack.Controls.DtsGrid.DtsGridMode.Default;
            this.dgColumns.Location = new System.Drawing.Point(111, 232);
            this.dgColumns.Name = "dgColumns";
            this.dgColumns.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.dgColumns.Size = new System.Drawing.Size(421, 116);
            this.dgColumns.SupportColumnMetadataLock = false;
            this.dgColumns.TabIndex = 49;
            // 
            // cmdSuggestColumns
            // 
            this.cmdSuggestColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSuggestColumns.Location = new System.Drawing.Point(340, 232);
            this.cmdSuggestColumns.Name = "cmdSuggestColumns";
            this.cmdSuggestColumns.Size = new System.Drawing.Size(108, 23);
            this.cmdSuggestColumns.TabIndex = 61;
            this.cmdSuggestColumns.Text = "Suggest Columns";
            this.cmdSuggestColumns.UseVisualStyleBackColor = true;
            this.cmdSuggestColumns.Click += new System.EventHandler(this.cmdSuggestColumns_Click);
            // 
            // pSource
            // 
            this.pSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pSource.ConnectionAccessModeLabel = null;
            this.pSource.ConnectionLabel = "Connection";
            this.pSource.CurrentConnectionTypes = null;
            this.pSource.DirectAccessModeLabel = null;
            this.pSource.DirectLabel = "Direct Value";
            this.pSource.IsMultiLineValueEdit = true;
            this.pSource.Location = new System.Drawing.Point(8, 14);
            this.pSource.MainConnectionLabel = "Connection";
            this.pSource.MinimumSize = new System.Drawing.Size(360, 60);
            this.pSource.Mode = TelriTor.Common.ValueAccessMode.Direct;
            this.pSource.Name = "pSource";
            this.pSource.PathAccessModeLable = "Source";
            this.pSource.ShowPathForConnection = false;
            this.pSource.Size = new System.Drawing.Size(524, 130);
            this.pSource.SupportCreateTargetFolder = false;
            this.pSource.SupportDirect = true;
            this.pSource.SupportMainConnection = false;
            this.pSource.SupportOverwriteOption = false;
            this.pSource.SupportPathConnection = false;
            this.pSource.SupportPathPlaceholder = false;
            this.pSource.SupportRecursiveOption = false;
            this.pSource.SupportSecureEdit = false;
            this.pSource.SupportVariable = true;
            this.pSource.TabIndex = 62;
            this.pSource.VariableAccessModeLabel = null;
            this.pSource.VariableLabel = "Variable";
            this.pSource.ValueChanged += new System.EventHandler(this.txtPath_TextChanged);
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(6, 62);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(91, 13);
            this.lblFilter.TabIndex = 63;
            this.lblFilter.Text = "Filter Expression";
            // 
            // txtPath
            // 
            this.txtPath.Location = new System.Drawing.Point(109, 58);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(152, 20);
            this.txtPath.TabIndex = 64;
            // 
            // lblFilterHint
            // 
            this.lblFilterHint.AutoSize = true;
            this.lblFilterHint.ForeColor = System.Drawing.Color.Maroon;
            this.lblFilterHint.Location = new System.Drawing.Point(267, 62);
            this.lblFilterHint.Name = "lblFilterHint";
            this.lblFilterHint.Size = new System.Drawing.Size(78, 13);
            this.lblFilterHint.TabIndex = 65;
            this.lblFilterHint.Text = "(Optional)";
            // 
            // btnEditColumns
            // 
            this.btnEditColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEditColumns.Location = new System.Drawing.Point(452, 232);
            this.btnEditColumns.Name = "btnEditColumns";
            this.btnEditColumns.Size = new System.Drawing.Size(77, 23);
            this.btnEditColumns.TabIndex = 66;
            this.btnEditColumns.Text = "Clear";
            this.btnEditColumns.UseVisualStyleBackColor = true;
            this.btnEditColumns.Click += new System.EventHandler(this.btnEditColumns_Click);
            // 
            // lblMappings
            // 
            this.lblMappings.AutoSize = true;
            this.lblMappings.Location = new System.Drawing.Point(8, 262);
            this.lblMappings.Name = "lblMappings";
            this.lblMappings.Size = new System.Drawing.Size(83, 13);
            this.lblMappings.TabIndex = 67;
            this.lblMappings.Text = "Path Mappings";
            // 
            // cmdTestParse
            // 
            this.cmdTestParse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdTestParse.Location = new System.Drawing.Point(111, 344);
            this.cmdTestParse.Name = "cmdTestParse";
            this.cmdTestParse.Size = new System.Drawing.Size(108, 23);
            this.cmdTestParse.TabIndex = 68;
            this.cmdTestParse.Text = "Test Parse";
            this.cmdTestParse.UseVisualStyleBackColor = true;
            this.cmdTestParse.Click += new System.EventHandler(this.cmdTestParse_Click);
            // 
            // lblFilterInfo
            // 
            this.lblFilterInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFilterInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblFilterInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFilterInfo.Location = new System.Drawing.Point(109, 3);
            this.lblFilterInfo.Name = "lblFilterInfo";
            this.lblFilterInfo.Padding = new System.Windows.Forms.Padding(3);
            this.lblFilterInfo.Size = new System.Drawing.Size(417, 50);
            this.lblFilterInfo.TabIndex = 69;
            this.lblFilterInfo.Text = "Use <RootObjectName>::<ClassName> notation to parse a single object, or _root_::Class when the object has no name.";
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.linkLabel1.Location = new System.Drawing.Point(357, 36);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(158, 13);
            this.linkLabel1.TabIndex = 70;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Click here for more information";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlFilter.Controls.Add(this.lblFilter);
            this.pnlFilter.Controls.Add(this.linkLabel1);
            this.pnlFilter.Controls.Add(this.txtPath);
            this.pnlFilter.Controls.Add(this.lblFilterInfo);
            this.pnlFilter.Controls.Add(this.lblFilterHint);
            this.pnlFilter.Location = new System.Drawing.Point(3, 144);
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.Size = new System.Drawing.Size(540, 82);
            this.pnlFilter.TabIndex = 71;
            // 
            // lnkPathHelp
            // 
            this.lnkPathHelp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lnkPathHelp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lnkPathHelp.Image = global::TelriTor.PowerPack.Properties.Resources.warning_16x16;
            this.lnkPathHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkPathHelp.Location = new System.Drawing.Point(273, 19);
            this.lnkPathHelp.Name = "lnkPathHelp";
            this.lnkPathHelp.Padding = new System.Windows.Forms.Padding(2);
            this.lnkPathHelp.Size = new System.Drawing.Size(245, 20);
            this.lnkPathHelp.TabIndex = 72;
            this.lnkPathHelp.TabStop = true;
            this.lnkPathHelp.Text = "Click here for JSON path help";
            this.lnkPathHelp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lnkPathHelp.Visible = false;
            this.lnkPathHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.cmdHelp_Click);
            // 
            // JsonParserTaskPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lnkPathHelp);
            this.Controls.Add(this.pnlFilter);
            this.Controls.Add(this.cmdTestParse);
            this.Controls.Add(this.lblMappings);
            this.Controls.Add(this.btnEditColumns);
            this.Controls.Add(this.pSource);
            this.Controls.Add(this.cmdSuggestColumns);
            this.Controls.Add(this.dgColumns);
            this.Name = "JsonParserTaskPage";
            this.Size = new System.Drawing.Size(546, 403);
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
