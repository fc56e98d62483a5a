/*
 * Registers an SSIS destination adapter that writes pipeline rows in CSV form to secure FTP
 * storage. The CSV writing and the file handling come from CloudStorageCsvFileDestinationBase.
 * Consts supplies the identity strings and the component type that the constructor hands to that
 * base. PreExecute adds a license check ahead of the base setup.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.SecureFtpCsvDestination
{
    /// <summary>
    /// Holds this adapter's identity constants. The capability flags the constructor reads,
    /// SupportErrorOut, SupportConnection, SupportExternalMetadata and IsAsyncTransform, are not
    /// declared here, so they reach Consts through FileReaderWriterConsts.
    /// </summary>
    public class Consts : FileReaderWriterConsts
    {
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=SecureFtpCsvDestination";
        public const string CLASSNAME = "SecureFtpCsvDestination";
        public const string DISPLAY_NAME_BASE = "Secure Ftp CSV File Destination";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Secure Ftp CSV File Destination";
        public const string CONTACT_INFO = "Secure Ftp CSV File Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.SecureFtpCsvDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SecureFtpCsvDestination.SecureFtpCsvDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The Secure FTP File Destination can be used to write data to FTP Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";

    }

    /// <summary>
    /// CurrentVersion is the literal 4 and not a Consts member. The other attribute values repeat
    /// UI_TYPE_NAME, DISPLAY_NAME_TOOLBOX, DESCRIPTION and ICO_FILE as literals, so a change to a
    /// constant has to be made here as well.
    /// </summary>
    [DtsPipelineComponent(UITypeName = "TelriTor.PowerPack.Adapter.SecureFtpCsvDestination.SecureFtpCsvDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 4, DisplayName = "ZS Secure Ftp CSV File Destination", Description = "The Secure FTP File Destination can be used to write data to FTP Storage in CSV format from any source (e.g. SQL Server or Local Flat File).", ComponentType = Consts.COMP_TYPE, IconResource = "TelriTor.PowerPack.Resources.Adapter.SecureFtpCsvDestination.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SecureFtpCsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend
    {
        /// <summary>
        /// Every argument is named, so argument order does not matter here, unlike the source
        /// adapters, which pass the same kinds of values by position.
        /// </summary>
        public SecureFtpCsvDestination()
            : base(Consts.CLASSNAME, Consts.COMP_TYPE, supportErrorOutput: Consts.SupportErrorOut, supportConnection: Consts.SupportConnection, supportExternalMetadata: Consts.SupportExternalMetadata, isAsyncTransform: Consts.IsAsyncTransform
             , displayNameBase: Consts.DISPLAY_NAME_BASE, desc: Consts.DESCRIPTION, contact: Consts.DISPLAY_NAME_TOOLBOX)
        {
        }

        public override void PreExecute()
        {
            // The license check runs before base.PreExecute, so it comes ahead of any setup the
            // base class does. The list names this adapter's license type and SsisPowerPack, with
            // None in the two middle places.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SecureFtpCsvDestination, LicenseType.None, LicenseType.None, LicenseType.SsisPowerPack));
            base.PreExecute();
        }
    }
}
