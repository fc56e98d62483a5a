using System.ComponentModel;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Design;
using COMTypes = System.Runtime.InteropServices.ComTypes;
using TelriTor.Common;


namespace TelriTor.PowerPack.Adapter.AmazonCsvSource
{
    /// <summary>
    /// SSIS Data Flow Source Component for Amazon Csv
    /// </summary>
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME
         , CurrentVersion = Consts.CUR_VERSION
         , DisplayName = Consts.DISPLAY_NAME_TOOLBOX
         , Description = Consts.DESCRIPTION
         , ComponentType = Consts.COMP_TYPE
         , IconResource = Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonCsvSource
        : CloudStorageCsvSource
    {
        #region Overridables


        /// <summary>
        /// Initializes a new instance of the <see cref="AmazonCsvSource"/> class.
        /// </summary>
        public AmazonCsvSource() : base(@"ZS_AmazonCsvSource", Consts.COMP_TYPE,
            Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO)
        {

        }
        /// <summary>
        /// Purpose of this event handler is to validate env before actual execution occurs
        /// You can halt execution by throwing Exception. This is a good place to check for license
        /// or to check things before processing actually starts
        /// </summary>
        public override void PreExecute()
        {
            // The licence list here contains StandardCloud and Unlimited, and the two None entries
            // add no further types. The check must come before base.PreExecute so that nothing is
            // read without a licence.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.StandardCloud, LicenseType.None, LicenseType.None, LicenseType.Unlimited), LicenseType.None, false);

            // Base setup, including the S3 read, runs only after the licence check has passed.
            base.PreExecute();
        }
        #endregion
    }

    /// <summary>
    /// Component Constants
    /// </summary>
    public static class Consts
    {
        #region Component property default values
        /// <summary>
        /// Indicates that this component supports Rows-out
        /// </summary>
        public static readonly bool SupportConnection = true;
        /// <summary>
        /// Indicates that this component supports Error-out
        /// </summary>
        public static readonly bool SupportErrorOut = true;
        /// <summary>
        /// Indicates that this component supports external metadata
        /// </summary>
        public static readonly bool SupportExternalMetadata = true;
        /// <summary>
        /// Indicates that this component is synchronous or asynchronous
        /// (there are different process model of component which can impact the performance)
        /// </summary>
        public static readonly bool IsAsyncTransform = false;
        #endregion

        #region Required constants

        /// <summary>
        /// Component version. This must be increased if any component metadata
        /// has been changed. In such case component must be recreated in SSIS designer 
        /// </summary>
        public const int CUR_VERSION = 1;
        /// <summary>
        /// As a source adapter the component produces rows read from the file.
        /// </summary>
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonCsvSource";
        /// <summary>
        /// Keep this to letters and digits only.
        /// </summary>
        public const string CLASSNAME = "AmazonCsvSource"; //Only [A-Za-z] letters and numbers

        /// <summary>
        /// This base name is shown in the designer; the toolbox name adds the ZS prefix.
        /// </summary>
        public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Source";
        /// <summary>
        /// The file is parsed directly from S3 without a local copy on disk.
        /// </summary>
        public const string DESCRIPTION = "The Csv source for Amazon Storage can be used to Parse/read CSV files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        /// <summary>
        /// This is the name users see in the toolbox.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Source";
        public const string CONTACT_INFO = Consts.DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support"; //ComponentSupport
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvSource.ico";
        /// <summary>
        /// This string must match the UI assembly's identity exactly, or the custom editor will not
        /// load.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvSource.AmazonCsvSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        #endregion

        #region Common Runtime properties names
        #endregion

        #region Component custom properties

        #endregion
    }
}
