using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Controls
{
    /// <summary>
    /// Written from SqlDataSourceUIBase, which creates it: the SQL data source's settings
    /// (connection, AccessMode, TableName or QueueName from the editor's table list, Query,
    /// BatchSize where supported, MaxRows and the others) on SourcePropertyPageBase, and where the
    /// editor has them (ISupportCustomProps) its own extra settings in a grid of their own, which
    /// the main grid leaves out. Its preview is Args.GetPreviewDataFunc of the editor's request
    /// (UIInst.CreateDataRequest of the extra settings) with the page's values.
    /// </summary>
    public class SqlDataSourcePropertyPage : SourcePropertyPageBase
    {
        public readonly SqlDataSourcePropertyPageArg Args;
        readonly PropertyGrid propertyGridCustom = new PropertyGrid { Name = "propertyGridCustom", Dock = DockStyle.Bottom, Height = 110, ToolbarVisible = false, HelpVisible = false };
        readonly string _tableProperty;
        object _custom;

        public SqlDataSourcePropertyPage(UIBase ui, SqlDataSourcePropertyPageArg args)
            : base(ui, args.ConnTypes, args.GetTablesFunc, args.IsQueueUI ? "QueueName" : "TableName", Language.SQL, args.ReinitializeMetadataOnSave)
        {
            Args = args;
            _tableProperty = args.IsQueueUI ? "QueueName" : "TableName";
            Defaults["AccessMode"] = args.DefaultAccessMode;
            Defaults["BatchSize"] = args.DefaultBatchSize;
            propertyGridCustom.PropertyValueChanged += (s, e) => IsDirty = true;
            Controls.Add(propertyGridCustom);
        }

        ISupportCustomProps CustomProps => UIInst as ISupportCustomProps;

        protected override ICollection<string> HiddenProperties
        {
            get
            {
                var hidden = new List<string>();
                if (!Args.SupportBatchSize) hidden.Add("BatchSize");
                if (CustomProps != null)
                    hidden.AddRange(TypeDescriptor.GetProperties(CustomProps.GetObject()).Cast<PropertyDescriptor>().Select(p => p.Name));
                return hidden;
            }
        }

        public override bool LoadUI()
        {
            _custom = CustomProps?.GetObject();
            propertyGridCustom.Visible = _custom != null;
            propertyGridCustom.SelectedObject = _custom;
            return base.LoadUI();
        }

        public override bool SaveUI()
        {
            if (_custom != null)
                CustomProps.SetObject(_custom);
            return base.SaveUI();
        }

        protected override DataTable GetPreviewData(int maxRows)
        {
            var request = Request(UIInst.CreateDataRequest(_custom), _tableProperty, Args.DefaultBatchSize, maxRows);
            request.AccessMode = Value("AccessMode", Args.DefaultAccessMode);
            request.Query = ReplacePlaceHolders(Value("Query", ""));
            return Args.GetPreviewDataFunc(new SqlDataFetchSettings { ConnectionName = ConnectionName, RequestInfo = request });
        }
    }
}
