/*
 * Registers an SSIS source adapter that parses XML files on secure FTP storage into pipeline rows.
 * The XML reading is inherited from CloudStorageXmlSource. Consts holds the version, component
 * type, flags and display strings that the constructor passes to the base by position. PreExecute
 * runs the license check before handing over to the base setup.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.SecureFtpXmlSource
{

    /// <summary>
    /// Declares its own capability flags as static readonly fields, next to the constant identity
    /// strings.
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Feeds CurrentVersion in the attribute below; stored metadata with a lower number counts
        /// as older than the component.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=SecureFtpXmlSource";
        /// <summary>
        /// Reaches the base constructor positionally as error output, connection, external metadata
        /// and async flags, in that order.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
        public const string CLASSNAME = "SecureFtpXmlSource";
        public const string DISPLAY_NAME_BASE = "Secure Ftp Xml File Source";
        public const string DESCRIPTION = "The Xml source for Secure Ftp Storage can be used to Parse/read Xml files stored on Ftp Storage without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Secure Ftp Xml File Source";
        public const string CONTACT_INFO = "Secure Ftp Xml File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.SecureFtpXmlSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SecureFtpXmlSource.SecureFtpXmlSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

    }



    [DtsPipelineComponent(UITypeName = "TelriTor.PowerPack.Adapter.SecureFtpXmlSource.SecureFtpXmlSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = Consts.CUR_VERSION, DisplayName = "ZS Secure Ftp Xml File Source", Description = "The Xml source for Secure Ftp Storage can be used to Parse/read Xml files stored on Ftp Storage without downloading on local disk.", ComponentType = Consts.COMP_TYPE, IconResource = "TelriTor.PowerPack.Resources.Adapter.SecureFtpXmlSource.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SecureFtpXmlSource : CloudStorageXmlSource
    {
        /// <summary>
        /// Argument order must match the base constructor. The description comes before the toolbox
        /// display name, and the toolbox name takes the last place.
        /// </summary>
        public SecureFtpXmlSource()
            : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform
            , Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.DISPLAY_NAME_TOOLBOX)
        {

        }


        public override void PreExecute()
        {
            // The license list names the XML source's own type and SsisPowerPack, with None in the
            // two middle places. The check runs before any base setup.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SecureFtpXmlSource, LicenseType.None, LicenseType.None, LicenseType.SsisPowerPack));
            base.PreExecute();
        }
    }
}
