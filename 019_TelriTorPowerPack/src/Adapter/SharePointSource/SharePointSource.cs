/*
 * Registers the SharePoint Online flavour of the API source, with all behaviour inherited from
 * ApiSource and RestComponentBase. Its designer attribute and its constructor both take the
 * display name and description from the SharePoint entries in Consts. After the base constructors
 * have run, it records ApiProvider.SharePoint in DefaultProvider.
 */
using System;
using System.ComponentModel;
using TelriTor.PowerPack.Adapter.ApiSource;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using PowerPack.XmlControl;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Adapters;
using TelriTor.Common.Util;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common.Util;
using TelriTor.Json;
using TelriTor.PowerPack.Adapter.Util;
using TelriTor.Rest;
using TelriTor.Rest.Framework;

namespace TelriTor.PowerPack.Adapter.SharePointSource
{
    [DtsPipelineComponent(UITypeName = "TelriTor.PowerPack.Adapter.SharePointSource.SharePointSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX_SHAREPOINT,
        Description = Consts.DESCRIPTION_SHAREPOINT,
        ComponentType = Consts.COMP_TYPE,
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.SharePointSource.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SharePointSource : ApiSource.ApiSource
    {
        public SharePointSource()
            : base(Consts.DISPLAY_NAME_TOOLBOX_SHAREPOINT, Consts.DESCRIPTION_SHAREPOINT, Consts.CLASSNAME_SHAREPOINT)
        {
            DefaultProvider = ApiProvider.SharePoint;
        }
    }
}
