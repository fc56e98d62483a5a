/*
 * Registers an SSIS source adapter that reads JSON files stored in Amazon S3. Parsing, metadata
 * and output behaviour come from CloudStorageJsonSource; this class only adds a license check
 * before execution.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Common.Dts;
using TelriTor.PowerPack.Common.IO;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.PowerPack.Common.Runtime;
using TelriTor.PowerPack.Common.Update;
using TelriTor.Common.Data;
using TelriTor.Common;
using Newtonsoft.Json;
using TelriTor.PowerPack.Common.Json.JsonHelper;
using TelriTor.PowerPack.Common.Rest;
using TelriTor.PowerPack.Common.Storage.StorageHelper;
using TelriTor.AWS.Storage.Model;
using TelriTor.PowerPack.Common.Xml.XmlHelper;
using TelriTor.PowerPack.Common.Import;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.AmazonJsonSource
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [DtsPipelineComponent(UITypeName = Consts.UI_TYPE_NAME, 
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description ="The JSON source for Amazon Storage can be used to Parse/read JSON files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk.",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = Consts.CUR_VERSION,
        IconResource = Consts.ICO_FILE)]
    public class AmazonJsonSource : CloudStorageJsonSource
    {
        public AmazonJsonSource() : base("AmazonJsonSource", ComponentType.SourceAdapter, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, "CONNECTIONS", "", "") { }
        /// <summary>
        /// Both constructors pass the same fixed settings to the base. This one lets a caller
        /// supply a class name other than AmazonJsonSource, while "CONNECTIONS" and the two empty
        /// strings stay unchanged.
        /// </summary>
        public AmazonJsonSource(string classname) : base(classname, ComponentType.SourceAdapter, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, "CONNECTIONS", "", "") { }

        public override void PreExecute()
        {
            // The license check runs before base.PreExecute, so inherited setup starts only after
            // it has been called. The license type list is built for miscellaneous components,
            // with both numeric arguments zero.
            CheckLicenseDts(needWholeProduct: false, ltype: LicenseProvider.GetLicenseTypes(LicenseType.MISC_COMPONENTS, 0, 0, AwsCommonArgs._SignaturesForLicense), liteFeatuer: 0);
            base.PreExecute();
        }
    }
}
