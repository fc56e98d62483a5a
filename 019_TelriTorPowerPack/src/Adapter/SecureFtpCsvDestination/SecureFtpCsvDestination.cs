/*
 * Registers a CSV destination adapter with the SSIS pipeline designer and hands every setting to
 * CloudStorageCsvFileDestinationBase, which does the actual writing. The Consts class supplies the
 * attribute values. Its FileReaderWriterConsts base supplies the support flags that the
 * constructor forwards. At run time the only added step is a license check, which PreExecute
 * performs before it hands control to the base PreExecute.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Framework;
using TelriTor.PowerPack.Common.UI;

// ReSharper disable once CheckNamespace
namespace TelriTor.PowerPack.Adapter.SecureFtpCsvDestination
{
   /// <summary>
   /// Holds the compile-time values that the attribute below reads. The support flags used in the
   /// constructor are not declared here; they come from the inherited FileReaderWriterConsts.
   /// </summary>
   public class Consts : FileReaderWriterConsts
    {
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=SecureFtpCsvDestination";
        public const string CLASSNAME = "SecureFtpCsvDestination";
        public const string DISPLAY_NAME_BASE = "Secure Ftp CSV File Destination";
        /// <summary>
        /// The toolbox name is the prefix plus the base name, giving "ZS Secure Ftp CSV File
        /// Destination".
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE +  "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.SecureFtpCsvDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SecureFtpCsvDestination.SecureFtpCsvDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The Secure FTP File Destination can be used to write data to FTP Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
    }

    /// <summary>
    /// CurrentVersion is written here as the literal 4 rather than as a Consts value. SSIS compares
    /// it with the version saved in a package to decide whether to call PerformUpgrade.
    /// </summary>
    [DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE, IconResource = Consts.ICO_FILE, UITypeName = Consts.UI_TYPE_NAME, CurrentVersion = 4)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class SecureFtpCsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend
    {
        /// <summary>
        /// The base constructor takes its booleans by position (error output, connection, external
        /// metadata, async), so their order here must match the base signature.
        /// </summary>
        public SecureFtpCsvDestination()
                : base("TelriTor.PowerPack.Adapter.SecureFtpCsvDestination.SecureFtpCsvDestination", Consts.COMP_TYPE, Consts.SupportErrorOut
                     , Consts.SupportConnection
                     , Consts.SupportExternalMetadata
                     , Consts.IsAsyncTransform,
            Consts.DISPLAY_NAME_TOOLBOX, Consts.DESCRIPTION, Consts.ICO_FILE
                )
        {

        }

        /// <summary>
        /// The license check for the SecureFtpCsvDestination license type comes first, so the base
        /// set-up for writing starts only after it.
        /// </summary>
        public override void PreExecute()
        {
            CheckLicenseDts(false, licTypesList: GetLicenseTypes(LicenseType.SecureFtpCsvDestination));
            
            base.PreExecute();
         
        }
    }
}
