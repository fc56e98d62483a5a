using System;
using System.Data;
using TelriTor.Common;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Controls
{
    /// <summary>
    /// Written from CrmSourceUIBase, which creates it: the CRM source's settings (connection,
    /// AccessMode, TableName from the editor's table list, Query, which is FetchXML where
    /// Args.XmlBasedQuery, BatchSize, MaxRows and the others) on SourcePropertyPageBase. Its
    /// preview is Args.GetPreviewDataFunc of the request Args.GetCrmRequestInstanceFunction gives,
    /// set as the component sets its own.
    /// </summary>
    public class CrmSourcePropertyPage<TAccessMode> : SourcePropertyPageBase where TAccessMode : struct
    {
        public readonly CrmSourcePropertyPageArg<TAccessMode> Args;

        public CrmSourcePropertyPage(UIBase ui, CrmSourcePropertyPageArg<TAccessMode> args)
            : base(ui, args.ConnTypes, args.GetTablesFunc, "TableName", args.XmlBasedQuery ? Language.PlainText : Language.SQL, args.ReinitializeMetadataOnSave)
        {
            Args = args;
            Defaults["AccessMode"] = args.DefaultAccessMode;
            Defaults["BatchSize"] = args.DefaultBatchSize;
        }

        protected override DataTable GetPreviewData(int maxRows)
        {
            var request = Request(Args.GetCrmRequestInstanceFunction(), "TableName", Args.DefaultBatchSize, maxRows);
            request.IsQuery = Equals(Value("AccessMode", Args.DefaultAccessMode), Enum.Parse(typeof(TAccessMode), "Query"));
            request.SetQueryWithPlaceholder(Value("Query", ""), ReadVariable);
            return Args.GetPreviewDataFunc(new CrmDataFetchSettings { ConnectionName = ConnectionName, RequestInfo = request });
        }
    }
}
