namespace TelriTor.PowerPack.Adapter.GoogleSheetsDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(
        DisplayName = "VALTERO Google Sheets Destination",
        Description = "Write data to Google Sheets.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleSheetsDestination.ico",
        UITypeName = Consts.UI_TYPE_NAME,
        ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter,
        CurrentVersion = 1)]
    public class GoogleSheetsDestination : ApiDestination
    {
        public GoogleSheetsDestination()
            : base(
                  Consts.DISPLAY_NAME_BASE,
                  Consts.DESCRIPTION,
                  Consts.CLASSNAME)
        {
            DefaultProvider = ApiProvider.GoogleSheets;
        }
    }
}
