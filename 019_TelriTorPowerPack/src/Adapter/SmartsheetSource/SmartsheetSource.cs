/*
 * Presets the shared ApiSource component to the Smartsheet provider, so new instances start with
 * it chosen.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.SmartsheetSource
{
    /// <summary>
    /// The toolbox names and the editor type loaded at design time are declared here.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Smartsheet Source", Description = "Read data from Smartsheet.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.SmartsheetSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.SmartsheetSource.SmartsheetSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SmartsheetSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Passes the identity strings the base needs; none of them are checked here.
        /// </summary>
        public SmartsheetSource()
            : base("SmartsheetSource", "Read data from Smartsheet.", "https://telritor.com/links/?id=ssis_powerpack_help&src=SmartsheetSource")
        {
            // Overrides any default the base set.
            DefaultProvider = ApiProvider.Smartsheet;
        }

    }
}
