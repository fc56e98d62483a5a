/*
 * Declares the Azure Blob CSV source, which reads CSV through the logic it inherits from
 * CloudStorageCsvSource. It is registered as a Transform rather than a SourceAdapter and takes
 * every capability flag from its own Consts. It adds a license check before execution.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;
using TelriTor.Azure.Storage;

namespace TelriTor.PowerPack.Adapter.AzureCsvSource
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME,
      CurrentVersion = Consts.CUR_VERSION,
      DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
      Description = Consts.DESCRIPTION,
      ComponentType = ComponentType.Transform,
      IconResource = GlobalResConsts.ADAPTER_BASE + "AzureCsvSource.ico")
  ]
    //People can't create this using new data flow task
    public class AzureCsvSource : CloudStorageCsvSource
    {

        #region Ctor

        /// <summary>
        /// The runtime connection property name is PROP_RUNTIMECONNECTION with
        /// FileTypes.AZURE_STORAGE appended, so it differs from the destination's plain name.
        /// </summary>
        public AzureCsvSource()
            : base(Consts.CLASSNAME, ComponentType.Transform,
            Consts.SupportErrorOut,
            Consts.SupportConnection,
            Consts.SupportExternalMetadata,
            Consts.IsAsyncTransform,
            GlobalConst.PROP_FORMATNAME,
            GlobalConst.PROP_FORMATFILE,
            GlobalConst.PROP_RUNTIMECONNECTION + FileTypes.AZURE_STORAGE
            )
        {
            // PROP_FORMATFILE -> is csvfile in this case
        }
        #endregion
        public override void PreExecute()
        {
            // The license check comes before the base class's pre-execution setup.
            CheckLicenseDts(ctlAdaptersLicense:ComponentLicenseType.AZURE_CSV_SOURCE);
            base.PreExecute();
        }

    }
}
