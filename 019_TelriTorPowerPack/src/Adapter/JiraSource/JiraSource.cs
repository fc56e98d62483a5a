/*
 * Registers the Jira Cloud flavour of the API source, with all behaviour inherited from ApiSource
 * and RestComponentBase. The designer attribute uses literal texts, while the constructor takes
 * its display name, description and class name from the Jira entries in Consts. It then records
 * ApiProvider.Jira_Cloud in DefaultProvider.
 */
using System;
using System.ComponentModel;
using System.Linq;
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

namespace TelriTor.PowerPack.Adapter.JiraSource
{
    [DtsPipelineComponent(UITypeName = "TelriTor.PowerPack.Adapter.JiraSource.JiraSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = "ZS Jira Cloud Source",
        Description = "Read data from Jira Cloud.",
        ComponentType = Consts.COMP_TYPE,
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.JiraSource.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class JiraSource : ApiSource.ApiSource
    {
        public JiraSource()
            : base(Consts.DISPLAY_NAME_TOOLBOX_JIRA, Consts.DESCRIPTION_JIRA, Consts.CLASSNAME_JIRA)
        {
            // Set after the base constructors, so none of their code sees this provider.
            DefaultProvider = ApiProvider.Jira_Cloud;
        }
    }
}
