/*
 * Makes ServiceNow available as a data flow source by presetting ApiSource's provider. Everything
 * else comes from the base.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ServiceNowSource
{
    /// <summary>
    /// ComponentType SourceAdapter means the component has outputs but no inputs in the data flow.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS ServiceNow Source", Description = "Read data from ServiceNow.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ServiceNowSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.ServiceNowSource.ServiceNowSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ServiceNowSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Passes the name, description and help link to the base.
        /// </summary>
        public ServiceNowSource()
            : base("ServiceNowSource", "Read data from ServiceNow.", "https://telritor.com/links/?id=ssis_powerpack_help&src=ServiceNowSource")
        {
            // ServiceNow becomes the default provider.
            DefaultProvider = ApiProvider.ServiceNow;
        }

    }
}
