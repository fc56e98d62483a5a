using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TelriTor.Common.Data.MapFile;

namespace TelriTor.Common.UI.Controls.MappingDesigner
{
    /// <summary>
    /// Written from its callers (the generator editors' page): shows a layout map, its datasets
    /// and the tree of its column maps, and beside it the map file it is saved as and a sample of
    /// the output that the map makes from the datasets' sample rows (MapSampleGenerator, on a copy
    /// of the map, so what the page sets for a preview does not reach the saved map).
    /// </summary>
    public class MappingDesigner : UserControl
    {
        readonly Label _info = new Label { Dock = DockStyle.Top, AutoSize = true };
        readonly SplitContainer _split = new SplitContainer { Dock = DockStyle.Fill };
        readonly TreeView _tree = new TreeView { Name = "tvMap", Dock = DockStyle.Fill };
        readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        readonly TabPage _tpCode = new TabPage("Mapping Code");
        readonly TabPage _tpSample = new TabPage("Sample Output");
        readonly TextBox _code = new TextBox { Name = "txtMapCode", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
        readonly TextBox _sample = new TextBox { Name = "txtSample", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
        bool _livePreview;

        public MappingDesigner()
        {
            _tpCode.Controls.Add(_code);
            _tpSample.Controls.Add(_sample);
            _tabs.TabPages.Add(_tpCode);
            _tabs.TabPages.Add(_tpSample);
            _split.Panel1.Controls.Add(_tree);
            _split.Panel2.Controls.Add(_tabs);
            Controls.Add(_split);
            Controls.Add(_info);
        }

        /// <summary>
        /// Called with the arguments of a preview run before it runs.
        /// </summary>
        public Action<FilePreviewEventArgs> SetPreviewArgs;

        /// <summary>
        /// Called with the arguments of the map's validation before it runs.
        /// </summary>
        public Action<FileValidationEventArgs> SetValidateArgs;

        /// <summary>
        /// Called with the copy of the map that a preview runs on.
        /// </summary>
        public Action<MapInfo> SetMapInfoArgs;

        /// <summary>
        /// Called with the map before its file is made (the page's settings that belong to it).
        /// </summary>
        public Action<MapInfo> SetExtendedProperties;

        public MapInfo MapInfo { get; private set; }

        /// <summary>
        /// The note shown above the map.
        /// </summary>
        public string MappInfoText
        {
            get { return _info.Text; }
            set { _info.Text = value; }
        }

        public bool ShowPreviewPanels
        {
            get { return !_split.Panel2Collapsed; }
            set { _split.Panel2Collapsed = !value; }
        }

        public bool ShowMappingCodePreview
        {
            get { return _tabs.TabPages.Contains(_tpCode); }
            set { ShowTab(_tpCode, value, 0); }
        }

        public bool ShowSamplePreview
        {
            get { return _tabs.TabPages.Contains(_tpSample); }
            set { ShowTab(_tpSample, value, _tabs.TabPages.Count); }
        }

        void ShowTab(TabPage page, bool show, int index)
        {
            if (!show)
                _tabs.TabPages.Remove(page);
            else if (!_tabs.TabPages.Contains(page))
                _tabs.TabPages.Insert(Math.Min(index, _tabs.TabPages.Count), page);
        }

        /// <summary>
        /// Shows the map. The connections and the live connection are those its datasets may read
        /// from, pipelineMode lets the datasets read the inputs (inputs: the ones they may link
        /// to), livePreview refreshes the previews now and on each RefreshLivePreview.
        /// The placeholders are those of dataset SQL, which this designer does not edit.
        /// </summary>
        public void LoadData(List<MapConnection> connections, IDbConnection liveConnection, MapInfo map, MappingDocumentType docType, bool pipelineMode, bool livePreview,
            List<ListItem> inputs, Dictionary<string, string> placeholders, Func<string, object> readVariable)
        {
            MapInfo = map ?? MapFactory.CreateMapInstanceFromDocType(docType);
            MapInfo.EnableInputSupport |= pipelineMode;
            if (pipelineMode)
                MapInfo.AvailableInputs = inputs;
            if (liveConnection != null)
                foreach (var ds in MapInfo.Datasets)
                    ds.LiveConnection = liveConnection;
            MapInfo.ReadVariableFunction = readVariable;
            _livePreview = livePreview;

            _tree.Nodes.Clear();
            var datasets = _tree.Nodes.Add("Datasets");
            foreach (var ds in MapInfo.Datasets)
                datasets.Nodes.Add(ds.Id + (ds.IsMain ? " (main)" : "") + (ds.ReadFromInput ? " - input " + ds.InputId : ""));
            var layout = _tree.Nodes.Add("Layout");
            AddColumnMaps(layout, MapInfo.ColumnMaps);
            _tree.ExpandAll();

            if (_livePreview)
                RefreshLivePreview();
        }

        static void AddColumnMaps(TreeNode parent, List<ColumnMapInfo> maps)
        {
            foreach (var cm in maps)
                AddColumnMaps(parent.Nodes.Add(cm.ToString()), cm.ColumnMaps);
        }

        /// <summary>
        /// Shows the map file of the current map and a sample of its output (or why there is
        /// none).
        /// </summary>
        public void RefreshLivePreview()
        {
            if (MapInfo == null || !_livePreview) return;

            SetExtendedProperties?.Invoke(MapInfo);
            string mapXml = new MapFileGenerator(MapInfo).GetXML();
            _code.Text = mapXml;
            if (ShowSamplePreview)
                _sample.Text = GetSample(mapXml);
        }

        string GetSample(string mapXml)
        {
            try
            {
                var gen = new MapSampleGenerator(mapXml, null, MapInfo.Format, 0, false, MapInfo.EnableInputSupport);
                var copy = gen.MapInfo;
                copy.RequestDataReaderFunction = MapInfo.RequestDataReaderFunction;
                copy.RequestDataTableFunction = MapInfo.RequestDataTableFunction;
                copy.AvailableInputs = MapInfo.AvailableInputs;
                copy.ReadVariableFunction = MapInfo.ReadVariableFunction;
                foreach (var ds in MapInfo.Datasets)
                    copy.SetPipleLineInfo(ds.InputId, MapInfo.GetInputColumns(ds.InputId), MapInfo.GetInputColumnsByLineageId(ds.InputId));
                SetMapInfoArgs?.Invoke(copy);
                gen.BeforeValidate += (s, e) => SetValidateArgs?.Invoke(e);
                gen.BeforePreview += (s, e) => SetPreviewArgs?.Invoke(e);

                if (!gen.Validate())
                    return string.Join(Environment.NewLine, copy.GetAllErrorsAsList());
                return gen.GenerateSample();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
