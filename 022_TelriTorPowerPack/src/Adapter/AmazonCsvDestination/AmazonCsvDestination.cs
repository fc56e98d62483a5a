/*
 * Writes pipeline rows as CSV to Amazon S3 storage as an SSIS destination component, with the CSV
 * and cloud-storage work inherited from CloudStorageCsvFileDestinationBase. This class adds a
 * license check when the run starts and adds multipart-upload support. Each
 * ICloudStorageMultiPartUploadSupport method forwards to the one S3MultiPartUploader held in _mpu,
 * so the upload state lives there and not in this class. PreExecute swaps that uploader for one
 * built with this component before the base PreExecute runs, so calls made after that reach the
 * component-bound instance.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.ComponentModel;
using System.IO;
using Microsoft.SqlServer.Dts.Runtime;
using ADODB;

using TelriTor.Data;
using TelriTor.Data.Client;
using TelriTor.Data.Client.WebService;
using TelriTor.Data.Client.Exception;
using TelriTor.Parser;
using TelriTor.Parser.Json;
using TelriTor.Parser.Json.Linq;
using TelriTor.PowerPack.Helpers.InfoHelper;
using TelriTor.AWS.Storage;

using TelriTor.PowerPack;
using System.Xml.Serialization;
using System.Xml.Xsl;
using TelriTor.Common;
using TelriTor.Common.Agents;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Helpers;
using TelriTor.PowerPack;
using TelriTor.Common.Connectivity.Ssis;

namespace TelriTor.PowerPack.Adapter.AmazonCsvDestination
{
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = 4,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvDestination.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonCsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend, ICloudStorageMultiPartUploadSupport
    {
        /// <summary>
        /// Starts as an uploader built without the component; until PreExecute replaces it, every
        /// forwarded call goes to this instance.
        /// </summary>
        private S3MultiPartUploader _mpu = new S3MultiPartUploader();

        /// <summary>
        /// COMP_TYPE is DestinationAdapter, so the last argument evaluates to
        /// "AmazonCsvDestination"; the four flags come from FileReaderWriterConsts, which Consts
        /// inherits.
        /// </summary>
        public AmazonCsvDestination()
            : base
            (
                Consts.CLASSNAME,
                Consts.COMP_TYPE,
                FileReaderWriterConsts.SupportErrorOut,
                FileReaderWriterConsts.SupportConnection,
                FileReaderWriterConsts.SupportExternalMetadata,
                FileReaderWriterConsts.IsAsyncTransform,
                "Amazon",
                Consts.DISPLAY_NAME_BASE,
                Consts.COMP_TYPE == ComponentType.SourceAdapter ? "AmazonCsvSource" : "AmazonCsvDestination"
            )
        { }


        /*** Run time operation ***/
        public override void PreExecute()
        {
            // A new uploader is created on each PreExecute, so a second run does not reuse the
            // instance from an earlier one.
            _mpu = new S3MultiPartUploader(this);

            // The license check runs before base.PreExecute, so it comes ahead of any run-time
            // setup done by the base class.
            CheckLicenseDts(false, GetLicenseTypes(
                LicenseType.SsisPowerPack,
                LicenseType.SsisPowerPackAny,
                LicenseType.CsvDestinationOrJsonPack,
                LicenseType.AmazonS3OrCsvDestinationOrJsonToolsOrPack
               ));

            base.PreExecute();
        }

        public void BeginRequest(ICloudStorageConnection conn,FileSpecs tgtSpecs)
        {
            _mpu.BeginRequest(conn, tgtSpecs);
        }

        public void EndRequest()
        {
            _mpu.EndRequest();
        }

        public void UploadPartAsStream(Stream stream)
        {
            _mpu.UploadPartAsStream(stream);
        }

        public void AbortRequest()
        {
            _mpu.AbortRequest();
        }

        public void Reset()
        {
           _mpu.Reset();
        }
    }
}
