/*
 * Constants for the XML parser transform: its SSIS registration values, plus the four capability
 * flags that XmlParserTransform passes to JsonParserBase.
 */
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Transform.XmlParserTransform
{ 
    public class Consts : TelriTor.PowerPack.Common.GlobalConsts
    {
        /// <summary>
        /// XmlParserTransform's component attribute uses this as CurrentVersion. Raise it for the
        /// breaking changes the comment lists.
        /// </summary>
        public const int CUR_VERSION =2; //INCREMENT IF ANY BREAKING CHANGE OCCURS (e.g. Enum Value Changed or Some Setting Removed etc)
        #region " BASIC "
        public const ComponentType COMP_TYPE = ComponentType.Transform;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=XmlParserTransform";
        public const string CLASSNAME = "XmlParserTransform";
        public const string DISPLAY_NAME_BASE = "XML Parser Transform";
        /// <summary>
        /// The description shown in the toolbox gives a $-rooted path with [*] as the filter form
        /// for splitting one record into many rows.
        /// </summary>
        public const string DESCRIPTION = "Parse incoming XML String into columns. You can also parse and transform single XML record into multiple rows by filtering data based on expression (e.g. $.Customer.Orders[*])";
        public const string DISPLAY_NAME_TOOLBOX = "ZS XML Parser Transform";

        public const string CONTACT_INFO = "XML Parser Transform; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Transform.XmlParserTransform.ico";
        //==========================================================
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Transform.XmlParserTransform.XmlParserTransformUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Unlike the set-variable and template transforms, this one supports an error output and
        /// external metadata, and it is asynchronous. Its output rows therefore go to new buffers
        /// instead of the input buffer.
        /// </summary>
        public static readonly bool SupportConnection = false;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = true;
        #endregion
    }
}
