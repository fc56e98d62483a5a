/*
 * Registers a JSON source adapter with the SSIS pipeline and passes fixed settings to
 * CloudStorageJsonSource, which does the parsing. Consts supplies the attribute values and four
 * support flags. The default constructor registers this class's own full name. The constructor
 * that takes a class name lets a derived component reuse all the other settings under its own
 * name. PreExecute checks the SecureFtpJsonSource license type before running the base PreExecute.
 */
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Framework;
using TelriTor.PowerPack.Common.UI;
using Microsoft.SqlServer.Dts.Pipeline;
using System;

// ReSharper disable once CheckNamespace
namespace TelriTor.PowerPack.Adapter.SecureFtpJsonSource
{
    public static class Consts
    {
        /// <summary>
        /// Static readonly flags that enable error output, connection and external metadata, and
        /// mark the component as synchronous (IsAsyncTransform false).
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=SecureFtpJsonSource";
        public const string CLASSNAME = "SecureFtpJsonSource";
        public const string DISPLAY_NAME_BASE = "Secure Ftp JSON File Source";
        public const string DESCRIPTION = "The JSON source for Secure Ftp Storage can be used to Parse/read JSON files stored on Ftp storage without downloading on local disk.";
        /// <summary>
        /// Gives "ZS Secure Ftp JSON File Source" as the toolbox name.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.SecureFtpJsonSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SecureFtpJsonSource.SecureFtpJsonSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
     Description = Consts.DESCRIPTION,
     ComponentType = Consts.COMP_TYPE,
     IconResource = Consts.ICO_FILE,
     UITypeName = Consts.UI_TYPE_NAME,
     CurrentVersion = Consts.CUR_VERSION)]
    public class SecureFtpJsonSource : CloudStorageJsonSource
    {
        /// <summary>
        /// Passes this class's full type name as the class name. The flags follow in the base
        /// constructor's positional order.
        /// </summary>
        public SecureFtpJsonSource()
                : base("TelriTor.PowerPack.Adapter.SecureFtpJsonSource.SecureFtpJsonSource",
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
        /// Same as the default constructor, except that the caller supplies the class name; for
        /// example, a subclass can pass its own full type name.
        /// </summary>
        public SecureFtpJsonSource(string classname) : base(classname, Consts.COMP_TYPE,
            Consts.SupportErrorOut,
            Consts.SupportConnection,
            Consts.SupportExternalMetadata, Consts.IsAsyncTransform,
            Consts.DISPLAY_NAME_TOOLBOX, Consts.DESCRIPTION,
            Consts.ICO_FILE
        ) { }

        /// <summary>
        /// The license check comes before base.PreExecute, so it happens before the base starts
        /// preparing the source.
        /// </summary>
        public override void PreExecute()
        {
            CheckLicenseDts(false, licTypesList: GetLicenseTypes(LicenseType.SecureFtpJsonSource));
            
            base.PreExecute();
         
        }

    }
}
