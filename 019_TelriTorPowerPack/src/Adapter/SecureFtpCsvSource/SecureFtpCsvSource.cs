/*
 * Registers a CSV source adapter with the SSIS pipeline and passes its fixed settings to
 * CloudStorageCsvSource, which does the reading. Consts supplies the attribute values together
 * with four support flags. The constructor forwards those flags to the base by position.
 * PreExecute adds a license check for the SecureFtpCsvSource license type ahead of the base
 * PreExecute.
 */
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Framework;
using TelriTor.PowerPack.Common.UI;
using System;
using Microsoft.SqlServer.Dts.Pipeline;

// ReSharper disable once CheckNamespace
namespace TelriTor.PowerPack.Adapter.SecureFtpCsvSource
{
    public static class Consts
    {

        /// <summary>
        /// The four flags are static readonly rather than const, so they are read when the
        /// constructor runs. Error output, connection and external metadata are enabled, and the
        /// component is not an asynchronous transform.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        /// <summary>
        /// Fed to the attribute's CurrentVersion. Raising it marks packages saved with a lower
        /// version as needing an upgrade.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=SecureFtpCsvSource";
        public const string CLASSNAME = "SecureFtpCsvSource";
        public const string DISPLAY_NAME_BASE = "Secure Ftp CSV File Source";
        public const string DESCRIPTION = "The Csv source for Secure Ftp Storage can be used to Parse/read Csv files stored on Ftp Storage without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.SecureFtpCsvSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SecureFtpCsvSource.SecureFtpCsvSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
    }

    [DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
     Description = Consts.DESCRIPTION,
     ComponentType = Consts.COMP_TYPE,
     IconResource = Consts.ICO_FILE,
     UITypeName = Consts.UI_TYPE_NAME,
     CurrentVersion = Consts.CUR_VERSION)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class SecureFtpCsvSource : CloudStorageCsvSource
    {
        /// <summary>
        /// Argument order matters here. The booleans are positional, so swapping two of them would
        /// silently change which features the base enables.
        /// </summary>
        public SecureFtpCsvSource()
                : base("TelriTor.PowerPack.Adapter.SecureFtpCsvSource.SecureFtpCsvSource",
                Consts.COMP_TYPE,
                Consts.SupportErrorOut,
                Consts.SupportConnection,
                Consts.SupportExternalMetadata, Consts.IsAsyncTransform,
                Consts.DISPLAY_NAME_TOOLBOX, Consts.DESCRIPTION,
                Consts.ICO_FILE
                )
        {

        }

        /// <summary>
        /// The license check comes before the base prepares to read.
        /// </summary>
        public override void PreExecute()
        {
            CheckLicenseDts(false, licTypesList: GetLicenseTypes(LicenseType.SecureFtpCsvSource));
            
            base.PreExecute();
         
        }

    }
}
