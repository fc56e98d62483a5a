/*
 * Holds the fixed registration values for the CSV parser transform. These are its version, names,
 * icon resource, designer UI type and the capability flags its constructor passes to the base
 * component.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;


namespace TelriTor.PowerPack.Transform.CsvParserTransform
{
    public class Consts:GlobalConsts
    {
        /// <summary>
        /// Used as CurrentVersion in the component's DtsPipelineComponent attribute.
        /// </summary>
        public const int CUR_VERSION = 2;
        public const ComponentType COMP_TYPE = ComponentType.Transform;

        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=CsvParserTransform";

        public const string CLASSNAME = "CsvParserTransform";
        public const string DISPLAY_NAME_BASE = "CSV Parser Transform";
        public const string DESCRIPTION = "Parse incoming CSV String into rows and columns.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS CSV Parser Transform";
        public const string CONTACT_INFO = "CSV Parser Transform; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Transform.CsvParserTransform.ico";
        /// <summary>
        /// The designer finds the UI class by this assembly-qualified name, so the type, assembly,
        /// version and public key token must match the UI assembly exactly.
        /// </summary>
        public const string UI_TYPE_NAME =
       #region MAIN UI TYPE
 "TelriTor.PowerPack.Transform.CsvParserTransform.CsvParserTransformUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        #endregion

        /// <summary>
        /// The four flags are static readonly rather than const and are read when the constructor
        /// calls the base.
        /// </summary>
        public static readonly bool SupportConnection = false;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = true;
    }
}
