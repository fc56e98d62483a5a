/*
 * An SSIS data-flow destination that writes CSV rows to Amazon S3 storage. Most of its behavior
 * comes from CloudStorageCsvFileDestinationBase. This class adds a license check in PreExecute and
 * forwards each multi-part upload call to an S3MultiPartUploader. PreExecute replaces that
 * uploader with one built from this component, so upload calls made after PreExecute go to the new
 * instance. The Consts class supplies the values used by the DtsPipelineComponent attribute and
 * the base constructor.
 */
using System;
using System.ComponentModel;
using System.IO;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Design;
using COMTypes = System.Runtime.InteropServices.ComTypes;
using TelriTor.AWS.Storage;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Adapter.AmazonCsvDestination
{
    /// <summary>
    /// SSIS Data Flow Destination Component for Amazon Csv
    /// </summary>
    [DtsPipelineComponent(
          UITypeName = Consts.UI_TYPE_NAME
        , CurrentVersion = 4
        , DisplayName = Consts.DISPLAY_NAME_TOOLBOX
        , Description = Consts.DESCRIPTION
        , ComponentType = Consts.COMP_TYPE
        , IconResource = Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonCsvDestination
        : CloudStorageCsvFileDestinationBase
            , ISupportAppend, ICloudStorageMultiPartUploadSupport
    {
        /// <summary>
        /// Initialized inline, so the upload members have an instance to call even before
        /// PreExecute runs.
        /// </summary>
        private S3MultiPartUploader _prtMultiPartUploader = new S3MultiPartUploader();

        #region Overridables
        /// <summary>
        /// Initializes a new instance of the <see cref="AmazonCsvDestination"/> class.
        /// </summary>
        public AmazonCsvDestination() : base(@"ZS_AmazonCsvDestination", Consts.COMP_TYPE,
            FileReaderWriterConsts.SupportErrorOut, FileReaderWriterConsts.SupportConnection, FileReaderWriterConsts.SupportExternalMetadata, FileReaderWriterConsts.IsAsyncTransform, Consts.DESCRIPTION, Consts.CONTACT_INFO, Consts.DISPLAY_NAME_BASE)
        {
        }

        /// <summary>
        /// Purpose of this event handler is to validate env before actual execution occurs
        /// You can halt execution by throwing Exception. This is a good place to check for license
        /// or to check things before processing actually starts
        /// </summary>
        public override void PreExecute()
        {
            // This is built before the license check, so the new uploader stays in place even if
            // the check below throws.
            _prtMultiPartUploader = new S3MultiPartUploader(this);
            // If this call throws, execution stops here and base.PreExecute below is never
            // reached.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.ProfessionalCloud, LicenseType.ProfessionalCloud, LicenseType.SQL_Server_Connectivity, LicenseType.Unlimited), LicenseType.None, false);

            // Runs last, after the uploader and the license are in place.
            base.PreExecute();
        }

        #endregion

        #region ICloudStorageMultiPartUploadSupport

        /// <summary>
        /// This member and the four below only delegate, so all upload request state lives in
        /// _prtMultiPartUploader and none of it in this class.
        /// </summary>
        public void BeginRequest(ICloudStorageConnection conn, FileSpecs tgtSpecs)
        {
            _prtMultiPartUploader.BeginRequest(conn, tgtSpecs);
        }

        public void EndRequest()
        {
            _prtMultiPartUploader.EndRequest();
        }

        public void UploadPartAsStream(Stream stream)
        {
            _prtMultiPartUploader.UploadPartAsStream(stream);
        }

        public void AbortRequest()
        {
            _prtMultiPartUploader.AbortRequest();
        }
        /// <summary>
        /// Also delegates: resetting affects only the current uploader instance, the one created by
        /// the latest PreExecute.
        /// </summary>
        public void Reset()
        {
            _prtMultiPartUploader.Reset();
        }
        #endregion
    }

    /// <summary>
    /// Component Constants
    /// </summary>
    public class Consts : FileReaderWriterConsts
    {
        #region Required constants

        /// <summary>
        /// Read by both the class attribute and the constructor, so they always agree on the
        /// component kind.
        /// </summary>
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonCsvDestination";
        public const string CLASSNAME = "AmazonCsvDestination"; //Only [A-Za-z] letters and numbers

        public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Destination";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Destination";
        /// <summary>
        /// Built from DISPLAY_NAME_BASE at compile time, so renaming the base name also changes
        /// this string.
        /// </summary>
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support"; //ComponentSupport
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvDestination.ico";
        /// <summary>
        /// An assembly-qualified type name that the designer resolves for the editor UI, so its
        /// version and public key token must match the UI assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvDestination.AmazonCsvDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string DESCRIPTION = "The Amazon S3 File Destination can be used to write data to S3 Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";

        #endregion

        #region Common Runtime properties names
        #endregion

        #region Component custom properties

        #endregion
    }
}
