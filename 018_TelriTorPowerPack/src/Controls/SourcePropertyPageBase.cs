using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Controls
{
    /// <summary>
    /// Written from the source editors that create its pages (CRM, SQL data, HTML table): the
    /// component's custom properties in a property grid (ComponentObjectSetting), its runtime
    /// connection in a ConnectionPicker of the page's connection types, where the page has them a
    /// table list (from the editor's table function) and a query box bound to their properties,
    /// and a Preview of the rows the page's preview function gives. LoadUI shows the stored
    /// values (a new component, with no connection and no output columns yet, takes the page's
    /// defaults); SaveUI writes the changed ones back, Cancel leaves the component as it was.
    /// ProvideExternalColumns (the columns page's scan) gives the columns of the preview's rows.
    /// </summary>
    public abstract class SourcePropertyPageBase : BaseComponentPage, IDTSPersistSupport
    {
        readonly PropertyGrid propertyGrid = new PropertyGrid { Name = "propertyGrid", Dock = DockStyle.Fill };
        readonly TableLayoutPanel pnlTop = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
        readonly ConnectionPicker ctlConnection = new ConnectionPicker { Name = "ctlConnection", Size = new Size(400, 25) };
        readonly ComboBox cboTable = new ComboBox { Name = "cboTable", Width = 400 };
        readonly SyntaxEditor txtQuery = new SyntaxEditor { Name = "txtQuery", Dock = DockStyle.Bottom, Height = 60 };
        readonly Dictionary<string, Control> _bound = new Dictionary<string, Control>();
        readonly string _connTypes;
        readonly Func<string, List<string>> _getTables;
        readonly bool _reinitializeMetadataOnSave;
        ComponentObjectSetting _settings;
        bool _loading;

        /// <summary>
        /// Values a new component takes (property name, value).
        /// </summary>
        protected readonly Dictionary<string, object> Defaults = new Dictionary<string, object>();

        /// <summary>
        /// connTypes null: no connection; getTables null: no table list; query null: no query box.
        /// </summary>
        protected SourcePropertyPageBase(UIBase ui, string connTypes, Func<string, List<string>> getTables, string tableProperty, Language? query, bool reinitializeMetadataOnSave)
            : base(ui)
        {
            _connTypes = connTypes;
            _getTables = getTables;
            _reinitializeMetadataOnSave = reinitializeMetadataOnSave;
            var btnPreview = new Button { Name = "btnPreview", Text = "Preview", Dock = DockStyle.Bottom };
            btnPreview.Click += (s, e) => Preview();
            propertyGrid.PropertyValueChanged += (s, e) =>
            {
                if (_bound.TryGetValue(e.ChangedItem.PropertyDescriptor.Name, out Control c))
                    c.Text = Convert.ToString(e.ChangedItem.Value);
                IsDirty = true;
            };
            Controls.Add(propertyGrid);
            if (query != null)
            {
                txtQuery.Language = query.Value;
                Controls.Add(txtQuery);
                _bound["Query"] = txtQuery;
            }
            Controls.Add(btnPreview);
            Controls.Add(pnlTop);
            if (connTypes != null)
            {
                AddRow("Connection:", ctlConnection);
                ctlConnection.SelectedIndexChanged += (s, e) => IsDirty |= !_loading;
            }
            if (getTables != null)
            {
                AddRow(tableProperty + ":", cboTable);
                cboTable.DropDown += (s, e) => LoadTables();
                _bound[tableProperty] = cboTable;
            }
            foreach (var pair in _bound)
            {
                string name = pair.Key;
                pair.Value.TextChanged += (s, e) =>
                {
                    if (_loading || _settings == null) return;
                    SetValue(name, _bound[name].Text);
                    propertyGrid.Refresh();
                };
            }
        }

        void AddRow(string label, Control c)
        {
            pnlTop.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            pnlTop.Controls.Add(c);
        }

        /// <summary>
        /// The custom properties the grid leaves out (the page shows them otherwise).
        /// </summary>
        protected virtual ICollection<string> HiddenProperties => null;

        /// <summary>
        /// The rows of the page's preview function for the values shown, at most maxRows.
        /// </summary>
        protected abstract DataTable GetPreviewData(int maxRows);

        protected string ConnectionName => ctlConnection.SelectedConnectionName;

        /// <summary>
        /// The value the page shows for the property (as T), or def when it has none.
        /// </summary>
        protected T Value<T>(string name, T def)
        {
            object v = _settings?.GetProperties()[name]?.GetValue(_settings);
            if (v == null) return def;
            if (v is T t) return t;
            if (typeof(T).IsEnum)
                return (T)(v is string s ? Enum.Parse(typeof(T), s, true) : Enum.ToObject(typeof(T), v));
            return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
        }

        protected void SetValue(string name, object value)
        {
            var pd = _settings.GetProperties()[name];
            if (pd == null) return;
            Type type = pd.PropertyType;
            if (value != null && !type.IsInstanceOfType(value))
                value = type.IsEnum ? Enum.Parse(type, value.ToString(), true) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            pd.SetValue(_settings, value);
            IsDirty = true;
        }

        /// <summary>
        /// The request with the page's table, batch size and the preview's row limit.
        /// </summary>
        protected T Request<T>(T request, string tableProperty, int defaultBatchSize, int maxRows) where T : RecordsDataRequest
        {
            request.TableName = Value(tableProperty, "");
            request.BatchSize = Value("BatchSize", defaultBatchSize);
            request.MaxRows = maxRows;
            return request;
        }

        public virtual bool LoadUI()
        {
            _loading = true;
            try
            {
                _settings = new ComponentObjectSetting(Metadata, HiddenProperties);
                var output = GetOutput();
                if (GetConnection() == "" && (output == null || output.OutputColumnCollection.Count == 0))
                    foreach (var d in Defaults)
                        SetValue(d.Key, d.Value);
                propertyGrid.SelectedObject = _settings;
                if (_connTypes != null)
                    ctlConnection.LoadConnections(_connTypes, ConnectionService, Connections, GetConnection());
                foreach (var pair in _bound)
                    pair.Value.Text = Value(pair.Key, "");
                LoadUIBase();
            }
            finally
            {
                _loading = false;
            }
            return true;
        }

        public bool ValidateUI()
        {
            return true;
        }

        public virtual bool SaveUI()
        {
            if (ctlConnection.IsSelectionValid)
                SetConnection(ctlConnection.SelectedConnectionId);
            _settings.Save();
            if (_reinitializeMetadataOnSave)
            {
                if (DesigntimeComponent == null)
                    DesigntimeComponent = Metadata.Instantiate();
                DesigntimeComponent.ReinitializeMetaData();
            }
            SaveUIBase();
            return true;
        }

        void LoadTables()
        {
            if (cboTable.Items.Count > 0) return;
            try
            {
                foreach (string t in _getTables(ConnectionName))
                    cboTable.Items.Add(t);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        void Preview()
        {
            try
            {
                UIHelper.ShowDataPreviewEdit(GetPreviewData, 100, "Preview", "", 0, 0, this);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// The output's external columns: those of the preview's rows (info.MaxScanLimit rows),
        /// each typed by its values (text where it has none).
        /// </summary>
        public bool ProvideExternalColumns(ComponentInfo info)
        {
            if (ShouldSkipExtColsRefresh(info))
                return false;
            DataTable dt = GetPreviewData(info.MaxScanLimit);
            var cols = new List<IColumnInfo>();
            var hasData = new Dictionary<string, bool>();
            foreach (DataColumn dc in dt.Columns)
            {
                var col = new ColumnInfoBase(dc.ColumnName, DataType.DT_WSTR, 255);
                foreach (DataRow row in dt.Rows)
                {
                    object v = row[dc];
                    if (v == DBNull.Value) continue;
                    SsisCommonUtil.GuessSsisDataType(v, out SsisDataType type, out int length, out int precision, out int scale, out int codePage);
                    SsisCommonUtil.UpdateDataTypeIfCanConvert(hasData, col, type, v, length, precision, scale, codePage, true);
                    hasData[dc.ColumnName] = true;
                }
                cols.Add(col);
            }
            info.ExternalColumns = cols;
            AssociateExtMetaId(GetOutput(), info);
            return false;
        }
    }
}
