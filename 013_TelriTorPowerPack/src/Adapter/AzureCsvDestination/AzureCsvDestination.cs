/*
 * Declares the Azure Blob CSV destination for SSIS. CSV writing and cloud storage handling come
 * from CloudStorageCsvFileDestinationBase, and the class also carries the ISupportAppend
 * interface. Its own code is limited to the registration attributes, the arguments it passes to
 * the base constructor, and a license check before execution.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureCsvDestination
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
     UITypeName = Consts.UI_TYPE_NAME,
     CurrentVersion = 4,
     DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
     Description = Consts.DESCRIPTION,
     ComponentType = ComponentType.DestinationAdapter,
     IconResource = GlobalResConsts.ADAPTER_BASE + "AzureCsvDestination.ico")
 ]
    //People can't create this using new data flow task
    public class AzureCsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend
    {
        /// <summary>
        /// The capability flags come from FileReaderWriterConsts. The last three arguments name the
        /// format, CSV file and runtime connection properties; unlike the CSV source, the
        /// connection property name gets no storage-type suffix.
        /// </summary>
        public AzureCsvDestination()
      : base(Consts.CLASSNAME, ComponentType.DestinationAdapter,
          FileReaderWriterConsts.SupportErrorOut,
          FileReaderWriterConsts.SupportConnection,
          FileReaderWriterConsts.SupportExternalMetadata,
          FileReaderWriterConsts.IsAsyncTransform,
        GlobalConst.PROP_FORMATNAME,
        GlobalConst.PROP_FORMATFILE,
        GlobalConst.PROP_RUNTIMECONNECTION)
        {
            // PROP_FORMATFILE -> is csvfile in this case
        }
        #region Ctor



        #endregion

        public override void PreExecute()
        {
            // The license check for this component runs before the base class prepares for
            // execution.
            CheckLicenseDts(ctlAdaptersLicense: ComponentLicenseType.AZURE_CSV_DESTINATION);
            base.PreExecute();
        }

    }
}
