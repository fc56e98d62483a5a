/*
 * Reads CSV files stored on Amazon S3 as an SSIS source component. Parsing and storage access come
 * from CloudStorageCsvSource; this class supplies only its identity and a license check. The
 * constructor feeds the base its name, type and feature flags from the Consts class below, and
 * PreExecute checks the license before the base run-time setup. This Consts is a separate class
 * from the destination's Consts because each one sits in its own namespace.
 */
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System;
using System.Diagnostics.CodeAnalysis;

using System.ComponentModel;
using System.IO;

using TelriTor.Data;
using TelriTor.Data.Client;
using TelriTor.Data.Client.WebService;
using TelriTor.PowerPack.Rest;

using TelriTor.PowerPack.Connection.AmazonS3Storage;

using TelriTor.Data.Client.Exception;
using System.Web;

using TelriTor.AWS;
using TelriTor.AWS.Storage;

using Connection = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;

using TelriTor.PowerPack;
using System.Xml.Serialization;
using System.Xml.Xsl;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.PowerPack;


using TelriTor.Common.Connectivity.Ssis;
using TelriTor.Common.Helpers;

namespace TelriTor.PowerPack.Adapter.AmazonCsvSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.AmazonCsvSource.AmazonCsvSourceUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvSource.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonCsvSource : CloudStorageCsvSource
    {
        /// <summary>
        /// COMP_TYPE is SourceAdapter, so the last argument evaluates to "AmazonCsvSource".
        /// </summary>
        public AmazonCsvSource()
            : base
            (
                Consts.CLASSNAME, 
                Consts.COMP_TYPE, 
                Consts.SupportErrorOut, 
                Consts.SupportConnection, 
                Consts.SupportExternalMetadata, 
                Consts.IsAsyncTransform,
                "Amazon",
                Consts.DISPLAY_NAME_BASE,
                Consts.COMP_TYPE == ComponentType.SourceAdapter ? "AmazonCsvSource" : "AmazonCsvDestination"
            )

        { }

        /*** Run time operation ***/
        public override void PreExecute()
        {
            // Checked before base.PreExecute. Compared with the S3 CSV destination, this list has
            // CsvToolsOrJsonPack and AmazonS3OrCsvOrJsonToolsOrPack in place of that component's
            // CSV and S3 entries.
            CheckLicenseDts(false, GetLicenseTypes(
                LicenseType.SsisPowerPack,
                LicenseType.SsisPowerPackAny,
                LicenseType.CsvToolsOrJsonPack,
                LicenseType.AmazonS3OrCsvOrJsonToolsOrPack
            ));

            base.PreExecute();
        }
    }

    /// <summary>
    /// The const values feed the component attribute, which accepts only compile-time constants.
    /// The four flags are static readonly, so they are read at run time and reach the component
    /// through its constructor arguments.
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Reported through the attribute's CurrentVersion.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonCsvSource";
        public const string CLASSNAME = "AmazonCsvSource";
        public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Source";
        public const string DESCRIPTION = "The Csv source for Amazon Storage can be used to Parse/read CSV files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        /// <summary>
        /// The toolbox name is DISPLAY_NAME_BASE with "ZS " in front of it.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Source";
        public const string CONTACT_INFO = "Amazon S3 CSV File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvSource.AmazonCsvSourceUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Error output, connection and external metadata are on, and the async transform is off;
        /// all four go to the base constructor.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
