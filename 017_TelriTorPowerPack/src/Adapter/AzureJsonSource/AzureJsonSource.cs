/*
 * Declares the SSIS source that reads JSON files from Azure Blob Storage. It inherits parsing from
 * CloudStorageJsonSource and adds registration, a class-name overload and an Enterprise-tier
 * license check.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Adapter.CsvSource;
using TelriTor.Common;
using TelriTor.Common.FormatReader;

namespace TelriTor.PowerPack.Adapter.AzureJsonSource
{
    [DtsPipelineComponent(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        IconResource = Consts.ICO_FILE,
        UITypeName = Consts.UI_TYPE_NAME,
        ComponentType = Consts.COMP_TYPE,
        CurrentVersion = Consts.CUR_VERSION)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AzureJsonSource : CloudStorageJsonSource
    {
        public AzureJsonSource() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.HELP_URL, Consts.CONTACT_INFO) { }
        /// <summary>
        /// Same as the default constructor except that the caller chooses the class name; every
        /// other argument still comes from this namespace's Consts.
        /// </summary>
        public AzureJsonSource(string classname) : base(classname, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.HELP_URL, Consts.CONTACT_INFO) { }
        public override void PreExecute()
        {
            // The check runs before base.PreExecute, so a subclass built through the second
            // constructor keeps the same Enterprise requirement unless it overrides PreExecute.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Enterprise, LicenseType.Notset, LicenseType.Notset, LicenseType.BUILD), LicenseType.Notset ,false);
            base.PreExecute();
        }

    }
}
