/*
 * Declares the SSIS destination that writes CSV to Azure Blob Storage. It takes all write
 * behaviour from CloudStorageCsvFileDestinationBase and adds only its designer registration and a
 * license check that runs before the base pre-execution step.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.PowerPack.Adapter.CsvSource;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.AzureCsvDestination;

namespace TelriTor.PowerPack.Adapter.AzureCsvDestination
{
    /// <summary>
    /// CurrentVersion is the literal 4, not a Consts value, so it changes only by editing this
    /// attribute.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        IconResource = Consts.ICO_FILE,
        UITypeName = Consts.UI_TYPE_NAME,
        ComponentType = Consts.COMP_TYPE,
        CurrentVersion = 4)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AzureCsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend
    {
        //Inherits Operations
        public AzureCsvDestination() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.HELP_URL, Consts.CONTACT_INFO) { }
        public override void PreExecute()
        {
            // This requires the BusinessPlus tier (plus BUILD). Because it comes before
            // base.PreExecute, the check runs ahead of any setup the base performs.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.BusinessPlus, LicenseType.Notset, LicenseType.Notset, LicenseType.BUILD), LicenseType.Notset ,false);
            base.PreExecute();
        }
    }
}
