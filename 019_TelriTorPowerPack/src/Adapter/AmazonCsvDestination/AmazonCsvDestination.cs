/*
 * Defines an SSIS data flow destination that writes CSV output to Amazon S3, plus the constants
 * its registration attribute and constructor read. The CSV writing comes from the cloud-storage
 * base class. This class adds a license check at PreExecute and implements the multipart-upload
 * contract by passing every call to a single S3MultiPartUploader reference. Apart from that
 * reference it keeps no upload state, so any calling order is the one the uploader itself expects.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Storage;
using TelriTor.PowerPack.Adapter.Azure.FileSystem;
using TelriTor.PowerPack.Adapter.ExtensionMethod;
using System.ComponentModel; using TelriTor.Common.License;

namespace TelriTor.PowerPack.Adapter.AmazonCsvDestination
{
    /// <summary>
    /// Attribute arguments must be compile-time constants, which is why they come from const
    /// members of Consts; CurrentVersion is written inline here rather than taken from Consts.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = 4,
        IconResource = Consts.ICO_FILE
        )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonCsvDestination : CloudStorageCsvFileDestinationBase, 
        ISupportAppend, 
         TelriTor.Common.Cloud.ICloudStorageMultiPartUploadSupport
    {
        /// <summary>
        /// Created with the object so the forwarding methods below have a non-null target before
        /// PreExecute runs; PreExecute replaces it, so state held by this first instance is dropped
        /// then.
        /// </summary>
        TelriTor.AWS.Storage.S3MultiPartUploader _s3Uploader = new AWS.Storage.S3MultiPartUploader();
        /// <summary>
        /// The support flags are read from FileReaderWriterConsts directly, although the Consts
        /// class below inherits the same members; the three trailing string arguments are passed
        /// empty.
        /// </summary>
        public AmazonCsvDestination() :
            base(Consts.DISPLAY_NAME_BASE,
                Consts.COMP_TYPE,
                FileReaderWriterConsts.SupportErrorOut,
                FileReaderWriterConsts.SupportConnection,
                FileReaderWriterConsts.SupportExternalMetadata,
                FileReaderWriterConsts.IsAsyncTransform,
                string.Empty,
                string.Empty,
                string.Empty
            )
        {

        }
        /// <summary>
        /// The uploader is rebuilt and the license checked before base.PreExecute runs.
        /// </summary>
        public override void PreExecute()
        {
            _s3Uploader = new AWS.Storage.S3MultiPartUploader(this);     //All Multi part foundation upload library logs will show up in SSIS Log
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AmazonCsv_Destination,LicenseType.AmazonCsv_Destination,LicenseType.AmazonCsv_AddonDestination,LicenseType.EnterpriseSuite), LicenseType.None, false);
            base.PreExecute();

        }

        /// <summary>
        /// Each of the five interface members passes its arguments to _s3Uploader unchanged and
        /// returns nothing of its own.
        /// </summary>
        public void BeginRequest(TelriTor.Common.Connectivity.ICloudStorageConnection conn, FileSpecs tgtSpecs)
        {
            _s3Uploader.BeginRequest(conn, tgtSpecs);
        }

        public void EndRequest()
        {
            _s3Uploader.EndRequest();
        }

        public void UploadPartAsStream(System.IO.Stream stream)
        {
            _s3Uploader.UploadPartAsStream(stream);
        }

        public void AbortRequest()
        {
            _s3Uploader.AbortRequest();
        }

        public void Reset()
        {
            _s3Uploader.Reset();
        }
    }
    /// <summary>
    /// Not static, unlike the source adapter's Consts, because a static class cannot derive from
    /// FileReaderWriterConsts; deriving makes the inherited support flags reachable through this
    /// class too.
    /// </summary>
    public class Consts : FileReaderWriterConsts
    {
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonCsvDestination";
        public const string CLASSNAME = "AmazonCsvDestination";
        public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Destination";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Destination";
        public const string CONTACT_INFO = "Amazon S3 CSV File Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvDestination.ico";
        /// <summary>
        /// Assembly-qualified type name of the designer editor; the type name, assembly name,
        /// version, culture and public key token must all match the built UI assembly for the name
        /// to resolve.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvDestination.AmazonCsvDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The Amazon S3 File Destination can be used to write data to S3 Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
    }
}
