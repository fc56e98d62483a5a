/*
 * Adds an SSIS destination that writes CSV data to Amazon S3. CSV writing comes from
 * CloudStorageCsvFileDestinationBase, and the multipart-upload interface is met by forwarding
 * every call to an S3MultiPartUploader. The component keeps no upload state of its own; the
 * uploader field holds all of it. PreExecute swaps in a fresh uploader bound to the component,
 * then runs the license check and base setup, so any upload call made before PreExecute reaches
 * the parameterless instance created with the field.
 */
#region Using Directives

using System.IO;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using System.Data.SqlClient;
using System.Xml.Schema;
using System.Security.Cryptography.X509Certificates;
using TelriTor.AWS.Storage;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity.Cloud;
using TelriTor.Common.Connectivity;

#endregion

namespace TelriTor.PowerPack.Adapter.AmazonCsvDestination
{
    [DtsPipelineComponent(
         DisplayName = Consts.DISPLAY_NAME_TOOLBOX
        , Description = Consts.DESCRIPTION
        , IconResource = Consts.ICO_FILE
        , UITypeName = Consts.UI_TYPE_NAME
        , CurrentVersion = Consts.CUR_VERSION
        , ComponentType = Consts.COMP_TYPE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonCsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend, ICloudStorageMultiPartUploadSupport
    {
        /// <summary>
        /// Holds all multipart state. Each PreExecute drops the reference to the previous instance
        /// and whatever request it was tracking.
        /// </summary>
        private S3MultiPartUploader uploader = new S3MultiPartUploader();

        /// <summary>
        /// Passes the shared reader/writer capability flags and the Amazon S3 naming parameters for
        /// file sets, folders and single files to the base.
        /// </summary>
        public AmazonCsvDestination() : base(Consts.DISPLAY_NAME_BASE, Consts.COMP_TYPE, FileReaderWriterConsts.SupportErrorOut, FileReaderWriterConsts.SupportConnection, FileReaderWriterConsts.SupportExternalMetadata, FileReaderWriterConsts.IsAsyncTransform, TelriTor.Common.Consts.FilesNamingParams_AmazonS3, TelriTor.Common.Consts.FolderNamingParams_AmazonS3, TelriTor.Common.Consts.FileNamingParams_AmazonS3) { }

        public override void PreExecute()
        {
            // Built with the component before the license check, so the uploader is already in
            // place if base.PreExecute starts an upload.
            uploader = new S3MultiPartUploader(this);

            // The destination's own license type fills two slots, next to the S3 pack and the
            // cloud-storage feature.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AmazonCsvDestination, LicenseType.AmazonCsvDestination, LicenseType.AmazonS3Pack, LicenseFeatures.CloudStorage), LicenseType.None, false);
            base.PreExecute();
        }

        #region ICloudStorageMultiPartUploadSupport Members

        public void BeginRequest(ICloudStorageConnection conn, FileSpecs tgtSpecs)
        {
            uploader.BeginRequest(conn, tgtSpecs);
        }

        public void EndRequest()
        {
            uploader.EndRequest();
        }

        public void UploadPartAsStream(System.IO.Stream stream)
        {
            uploader.UploadPartAsStream(stream);
        }

        public void AbortRequest()
        {
            uploader.AbortRequest();
        }

        public void Reset()
        {
            uploader.Reset();
        }

        #endregion
    }
}
