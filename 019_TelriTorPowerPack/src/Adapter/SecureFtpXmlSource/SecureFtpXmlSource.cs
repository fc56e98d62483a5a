/*
 * Registers an XML source adapter with the SSIS pipeline and forwards fixed settings to
 * CloudStorageXmlSource, which does the parsing. Consts supplies the attribute values plus four
 * support flags, which go to the base constructor by position. At run time PreExecute checks the
 * SecureFtpXmlSource license type and then calls the base PreExecute.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Framework;
using TelriTor.PowerPack.Common.UI;

// ReSharper disable once CheckNamespace
namespace TelriTor.PowerPack.Adapter.SecureFtpXmlSource
{
    public static class Consts
    {

        /// <summary>
        /// Static readonly flags: error output, connection and external metadata are enabled, and
        /// the component is not asynchronous.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        /// <summary>
        /// Used as the attribute's CurrentVersion. SSIS treats packages saved with a lower number
        /// as older.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=SecureFtpXmlSource";
        public const string CLASSNAME = "SecureFtpXmlSource";
        public const string DISPLAY_NAME_BASE = "Secure Ftp Xml File Source";
        public const string DESCRIPTION = "The Xml source for Secure Ftp Storage can be used to Parse/read Xml files stored on Ftp Storage without downloading on local disk.";
        /// <summary>
        /// Results in "ZS Secure Ftp Xml File Source".
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.SecureFtpXmlSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SecureFtpXmlSource.SecureFtpXmlSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
     Description = Consts.DESCRIPTION,
     ComponentType = Consts.COMP_TYPE,
     IconResource = Consts.ICO_FILE,
     UITypeName = Consts.UI_TYPE_NAME,
     CurrentVersion = Consts.CUR_VERSION)]
    public class SecureFtpXmlSource : CloudStorageXmlSource
    {
        /// <summary>
        /// The first argument is this type's full name. The flags follow it in the base
        /// constructor's positional order.
        /// </summary>
        public SecureFtpXmlSource()
                : base("TelriTor.PowerPack.Adapter.SecureFtpXmlSource.SecureFtpXmlSource",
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
        /// The license check runs before the base preparation.
        /// </summary>
        public override void PreExecute()
        {
            CheckLicenseDts(false, licTypesList: GetLicenseTypes(LicenseType.SecureFtpXmlSource));
            
            base.PreExecute();
         
            
        }

    }
}
