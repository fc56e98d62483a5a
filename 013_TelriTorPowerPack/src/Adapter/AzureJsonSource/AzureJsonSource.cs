/*
 * Declares the Azure Blob JSON source. JSON parsing and cloud storage access are inherited from
 * CloudStorageJsonSource. This class adds the registration attributes, two constructors that pass
 * the same flags and property names, and a license check before execution.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Azure.Storage;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureJsonSource
{
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME,
       CurrentVersion = Consts.CUR_VERSION,
       DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
       Description = Consts.DESCRIPTION,
       ComponentType = ComponentType.Transform,
       IconResource = GlobalResConsts.ADAPTER_BASE + "AzureJsonSource.ico")
   ]

    [EditorBrowsable(EditorBrowsableState.Never)]
    //People can't create this using new data flow task
    public class AzureJsonSource : CloudStorageJsonSource
    {

        #region Ctor

        /// <summary>
        /// The runtime connection property name gets the literal suffix "CLOUD-STORAGE" here, not a
        /// FileTypes constant as the CSV source uses.
        /// </summary>
        public AzureJsonSource()
            : base(Consts.CLASSNAME, ComponentType.Transform,
            Consts.SupportErrorOut,
            Consts.SupportConnection,
            Consts.SupportExternalMetadata,
            Consts.IsAsyncTransform,
            GlobalConst.PROP_FORMATNAME,
            GlobalConst.PROP_FORMATFILE,
            GlobalConst.PROP_RUNTIMECONNECTION+"CLOUD-STORAGE"
            )
        {
        }
        /// <summary>
        /// This takes the same base arguments as the parameterless constructor except the class
        /// name, which the caller supplies.
        /// </summary>
        public AzureJsonSource(string classname)
            : base(classname, ComponentType.Transform,
            Consts.SupportErrorOut,
            Consts.SupportConnection,
            Consts.SupportExternalMetadata,
            Consts.IsAsyncTransform,
            GlobalConst.PROP_FORMATNAME,
            GlobalConst.PROP_FORMATFILE,
            GlobalConst.PROP_RUNTIMECONNECTION + "CLOUD-STORAGE"
            )
        {
        }
        #endregion
        public override void PreExecute()
        {
            // Uses the AZURE_BLOB_SOURCE license type and checks it before the base class's
            // pre-execution setup.
            CheckLicenseDts(ctlAdaptersLicense:ComponentLicenseType.AZURE_BLOB_SOURCE);
            base.PreExecute();
        }

    }
}
