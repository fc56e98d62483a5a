/*
 * Registers an SSIS source adapter that parses JSON files on secure FTP storage into pipeline
 * rows. The parsing is inherited from CloudStorageJsonSource. Consts supplies the version, type,
 * flags and display strings to both constructors. The parameterless constructor uses this
 * adapter's own class name, and the second one takes a caller-given name. PreExecute checks the
 * license before the base setup.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.SecureFtpJsonSource
{
    /// <summary>
    /// Declares its own capability flags as static readonly fields, alongside the const identity
    /// strings.
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Feeds CurrentVersion in the attribute; saved metadata is compared with this number.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=SecureFtpJsonSource";
        /// <summary>
        /// Passed by position as error output, connection, external metadata and async flags. This
        /// is not the order of declaration here, so the constructor calls must be read against the
        /// base signature.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
        public const string CLASSNAME = "SecureFtpJsonSource";
        public const string DISPLAY_NAME_BASE = "Secure Ftp JSON File Source";
        public const string DESCRIPTION = "The JSON source for Secure Ftp Storage can be used to Parse/read JSON files stored on Ftp storage without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Secure Ftp JSON File Source";
        public const string CONTACT_INFO = "Secure Ftp JSON File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.SecureFtpJsonSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SecureFtpJsonSource.SecureFtpJsonSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
    }



    [DtsPipelineComponent(UITypeName = "TelriTor.PowerPack.Adapter.SecureFtpJsonSource.SecureFtpJsonSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = Consts.CUR_VERSION, DisplayName = "ZS Secure Ftp JSON File Source", Description = "The JSON source for Secure Ftp Storage can be used to Parse/read JSON files stored on Ftp storage without downloading on local disk.", ComponentType = Consts.COMP_TYPE, IconResource = "TelriTor.PowerPack.Resources.Adapter.SecureFtpJsonSource.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SecureFtpJsonSource : CloudStorageJsonSource
    {
        /// <summary>
        /// Uses CLASSNAME as the component's class name and passes the remaining values
        /// positionally, ending with the toolbox display name.
        /// </summary>
        public SecureFtpJsonSource()
            : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform
            , Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.DISPLAY_NAME_TOOLBOX)
        {

        }
        /// <summary>
        /// Takes the class name from the caller but keeps this adapter's component type, flags,
        /// display name, description and toolbox name. Only the first argument differs from the
        /// parameterless constructor.
        /// </summary>
        public SecureFtpJsonSource(string classname)
            : base(classname, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform
            , Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.DISPLAY_NAME_TOOLBOX)
        {

        }

        public override void PreExecute()
        {
            // The license list names the JSON source's own type and SsisPowerPack, with None in
            // the two middle places. The check runs before base.PreExecute.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SecureFtpJsonSource, LicenseType.None, LicenseType.None, LicenseType.SsisPowerPack));
            base.PreExecute();
        }
    }
}
