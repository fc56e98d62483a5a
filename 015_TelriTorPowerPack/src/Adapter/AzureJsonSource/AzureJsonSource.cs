/*
 * Registers an SSIS source on the cloud-storage JSON source base, with two constructors and a
 * license check placed before the base's pre-execution.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using System.ComponentModel;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.AzureJsonSource
{
    [DtsPipelineComponent(
     DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
     Description = Consts.DESCRIPTION,
     ComponentType = Consts.COMP_TYPE,
     IconResource = Consts.ICO_FILE,
     UITypeName = Consts.UI_TYPE_NAME,
     CurrentVersion = Consts.CUR_VERSION)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AzureJsonSource : CloudStorageJsonSource
    {
        /// <summary>
        /// SSIS creates pipeline components through a parameterless constructor; this one registers
        /// under CLASSNAME.
        /// </summary>
        public AzureJsonSource()
            : base(Consts.CLASSNAME,Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.DISPLAY_NAME_TOOLBOX)
        {
        }
        /// <summary>
        /// Lets a caller register under another class name while keeping every flag and display
        /// text of this adapter.
        /// </summary>
        public AzureJsonSource(string classname)
            : base(classname, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.DISPLAY_NAME_TOOLBOX)
        {
        }

        public override void PreExecute()
        {
            // Ordered first, so base.PreExecute is reached only if this check returns normally.
            CheckLicenseDts(
               false, //isDesignMode
               GetLicenseTypes(LicenseType.Base_JSON_Source_Bundle, LicenseType.None, LicenseType.None, Consts.CONTACT_INFO),
               LicenseType.None);

            base.PreExecute();
        }

    }
}
