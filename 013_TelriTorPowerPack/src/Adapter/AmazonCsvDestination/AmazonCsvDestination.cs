/*
 * Defines an SSIS destination component that writes CSV data to Amazon S3, with the CSV handling
 * coming from CloudStorageCsvFileDestinationBase. The component keeps one S3MultiPartUploader in a
 * field, and every ICloudStorageMultiPartUploadSupport method hands its call straight to that
 * uploader, so the uploader holds all the upload state this class adds. PreExecute swaps in a
 * fresh uploader that logs through this component, checks the license, and only then runs the base
 * pre-execution. A second class, Consts, holds this component's display strings, icon resource and
 * UI type name.
 */
using System;
using System.IO;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Cloud;
using TelriTor.Common.Csv;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Adapter.FileAdapterMan;
using TelriTor.AWS.Storage;
using TelriTor.Common.Exceptions;
using TelriTor.Common.Connectivity.AWS;

namespace TelriTor.PowerPack.Adapter.AmazonCsvDestination
{
    /// <summary>
    /// The attribute repeats the toolbox name, description, icon and UI type name from Consts as
    /// literals, so a change to one copy must be made in the other too.
    /// </summary>
    [DtsPipelineComponentAttribute(
      DisplayName = "ZS Amazon S3 CSV File Destination"
    , Description = "The Amazon S3 File Destination can be used to write data to S3 Storage in CSV format from any source (e.g. SQL Server or Local Flat File)."
    , ComponentType = ComponentType.DestinationAdapter
    , CurrentVersion = 4
    , IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.AmazonCsvDestination.AmazonCsvDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
    )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class AmazonCsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend, ICloudStorageMultiPartUploadSupport
    {
        /// <summary>
        /// Starts as a parameterless uploader so the forwarding methods below have an object even
        /// before PreExecute runs; PreExecute replaces it.
        /// </summary>
        S3MultiPartUploader _uploader = new S3MultiPartUploader();


        public AmazonCsvDestination()
            : base(
                Consts.DISPLAY_NAME_BASE,
                Consts.COMP_TYPE,
                FileReaderWriterConsts.SupportErrorOut,
                FileReaderWriterConsts.SupportConnection,
                FileReaderWriterConsts.SupportExternalMetadata,
                FileReaderWriterConsts.IsAsyncTransform,
                AmazonCsvDestinationConsts.PROP_RUNTIMECONNECTION,
                AmazonCsvDestinationConsts.PROP_RUNTIMECONNECTION_DESC,
                AmazonCsvDestinationConsts.CONNTYPE)
        {
        }

        public override void PreExecute()
        {
            // Built anew on each execution with this component as its ILogger, so the instance
            // from an earlier run is dropped.
            _uploader = new S3MultiPartUploader((ILogger)this);

            // Four license types are passed, and the check runs before base.PreExecute, so base
            // setup starts only after the check returns.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AMAZON_ADVANCED, LicenseType.AMAZON_ADVANCED, LicenseType.AMAZON_ENTERPRISE, LicenseType.TRIAL));

            base.PreExecute();
        }

        #region ICloudStorageMultiPartUploadSupport
        /// <summary>
        /// Each method in this region only forwards to _uploader and adds no checks, so call order
        /// and failure handling for a multipart upload rest with the uploader.
        /// </summary>
        public void BeginRequest(ICloudStorageConnection conn, FileSpecs tgtSpecs)
        {
            _uploader.BeginRequest(conn, tgtSpecs);
        }

        public void EndRequest()
        {
            _uploader.EndRequest();
        }

        public void UploadPartAsStream(Stream stream)
        {
            _uploader.UploadPartAsStream(stream);
        }

        public void AbortRequest()
        {
            _uploader.AbortRequest();
        }

        public void Reset()
        {
            _uploader.Reset();
        }
        #endregion

    }

    /// <summary>
    /// Inherits FileReaderWriterConsts, so the Support flags that the constructor reads from that
    /// base are also reachable through this class name.
    /// </summary>
    public class Consts : FileReaderWriterConsts
    {
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://help.example/links/?id=ssis_powerpack_help&src=AmazonCsvDestination";

        public const string CLASSNAME = "AmazonCsvDestination";

        public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Destination";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Destination";
        /// <summary>
        /// Joined at compile time from DISPLAY_NAME_BASE and fixed text, so renaming the base name
        /// changes this string too.
        /// </summary>
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.help.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvDestination.ico";

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvDestination.AmazonCsvDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string DESCRIPTION = "The Amazon S3 File Destination can be used to write data to S3 Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
    }
}
