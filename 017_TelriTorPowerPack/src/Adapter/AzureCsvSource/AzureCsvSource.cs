/*
 * Declares the SSIS source that reads CSV files from Azure Blob Storage. All parsing comes from
 * CloudStorageCsvSource; this class adds only designer registration and a license check ahead of
 * the base pre-execution.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System.ComponentModel;
using TelriTor.PowerPack.Adapter.CsvSource;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.AzureCsvSource
{
    [DtsPipelineComponent
    (
    DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
    Description = Consts.DESCRIPTION,
    IconResource = Consts.ICO_FILE,
    UITypeName = Consts.UI_TYPE_NAME,
    ComponentType = Consts.COMP_TYPE,
    CurrentVersion = Consts.CUR_VERSION
    )
    ]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AzureCsvSource : CloudStorageCsvSource
    {
        //Inherits Operations
        public AzureCsvSource() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.HELP_URL, Consts.CONTACT_INFO) { }
        public override void PreExecute()
        {
            // This requires the Business tier (plus BUILD), a different tier from the CSV
            // destination's BusinessPlus, before base.PreExecute runs.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Business, LicenseType.Notset, LicenseType.Notset, LicenseType.BUILD), LicenseType.Notset, false);
            base.PreExecute();
        }

    }
}
