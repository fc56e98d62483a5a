/*
 * Zoho CRM source that is an ApiSource preset to the Zoho_CRM provider, with no members of its own
 * besides the constructor.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ZohoCrmSource
{
    /// <summary>
    /// Version 1 is recorded in saved packages, and SSIS compares it when a package loads.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Zoho CRM Source", Description = "Read data from Zoho CRM.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ZohoCrmSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.ZohoCrmSource.ZohoCrmSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ZohoCrmSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Forwards the name, description and help link to the base.
        /// </summary>
        public ZohoCrmSource()
            : base("ZohoCrmSource", "Read data from Zoho CRM.", "https://telritor.com/links/?id=ssis_powerpack_help&src=ZohoCrmSource")
        {
            // Zoho_CRM is the enum member for this service.
            DefaultProvider = ApiProvider.Zoho_CRM;
        }

    }
}
