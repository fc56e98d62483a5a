/*
 * Constants for a set-variable pipeline transform. They hold the SSIS registration values
 * (component type, names, description, icon resource and designer UI type) and four capability
 * flags. For each custom property there is a name, the description shown in the designer and a
 * default value. The properties cover the variable to write, the set mode, Append-mode separators
 * with a header and footer, the handling of NULL input, and the increment step. Shared constants
 * come from the GlobalConsts base class.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Transform.SetVariableTransform
{

    public class Consts : TelriTor.PowerPack.Common.GlobalConsts
    {
        /// <summary>
        /// SSIS compares the component version saved in a package with the CurrentVersion declared
        /// on the component, so this value counts only where the component attribute reads it, as
        /// the other transforms here do with their own Consts.
        /// </summary>
        public const int CUR_VERSION = 2; //INCREMENT IF ANY BREAKING CHANGE OCCURS (e.g. Enum Value Changed or Some Setting Removed etc)
        /// <summary>
        /// Capability flags: no connection manager, no error output and no external metadata. With
        /// IsAsyncTransform false the transform is synchronous, so its output uses the input
        /// buffer.
        /// </summary>
        public static readonly bool SupportConnection = false;
        public static readonly bool SupportErrorOut = false;
        public static readonly bool SupportExternalMetadata = false;

        public static readonly bool IsAsyncTransform = false;
        #region " BASIC "
        public const ComponentType COMP_TYPE = ComponentType.Transform;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=SetVariableTransform";
        public const string CLASSNAME = "SetVariableTransform";
        public const string DISPLAY_NAME_BASE = "Set Variable Transform";
        public const string DESCRIPTION = "Set Variable with multiple operations such as Set, Increment, Replace, Append";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Set Variable Transform";
        #endregion
        public const string CONTACT_INFO = "Set Variable Transform; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";


        //==========================================================
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Transform.SetVariableTransform.ico";

        //==========================================================
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Transform.SetVariableTransform.SetVariableTransformUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string PROP_VARIABLE_TO_SET = "VariableToSet";
        public const string PROP_VARIABLE_TO_SET_DESC = "Name of variable you want to set (e.g. User::vMyData)";
        public const string PROP_VARIABLE_TO_SET_DEFAULT = "";

        /// <summary>
        /// The default mode is Set. The description text documents both placeholder forms used by
        /// the Replace modes: &lt;%value%&gt; for the upstream value and {{...}} for variables.
        /// </summary>
        public const string PROP_VARIABLE_SET_MODE = "VariableSetMode";
        public const string PROP_VARIABLE_SET_MODE_DESC = "Action you like to perform. If you set any action with ReplacePlaceholder then you must use placeholder <%value%> where you like to insert upstream value. Use variable placeholder (e.g. {{User::MyVar}} ) if you wish to replace value from variable. Example for placeholder use: { tags : [<%value%>] , Package: \"{{System::PackageName}}\" }";
        public const VariableSetMode PROP_VARIABLE_SET_MODE_DEFAULT = VariableSetMode.Set;

        public const string PROP_ROW_SEPARATOR = "RowSeparator";
        public const string PROP_ROW_SEPARATOR_DESC = "Separator to use for Append mode (not valid for other mode). You can use \\r\\n for new line, \\t for tab, \\n for unix style new line.";
        /// <summary>
        /// The default is the escape text backslash-r-backslash-n stored as four literal
        /// characters, which is the form the description tells users to type. It is not an actual
        /// carriage return and line feed.
        /// </summary>
        public const string PROP_ROW_SEPARATOR_DEFAULT = "\\r\\n";

        /// <summary>
        /// The constants named with TYPEDEFAULTVALUE hold the property names UseCustomValueForNull
        /// and CustomValueForNull. The flag defaults to false and the custom value defaults to
        /// blank, and the descriptions make the two work as a pair.
        /// </summary>
        public const string PROP_USETYPEDEFAULTVALUEFORNULL = "UseCustomValueForNull";
        public const string PROP_USETYPEDEFAULTVALUEFORNULL_DESC = "By default SSIS doesn't allow to assign NULL value to SSIS Variable. Turn on this setting to use custom value for NULL. Set CustomValueForNull as well to use custom value for NULL";
        public const bool PROP_USETYPEDEFAULTVALUEFORNULL_DEFAULT = false;

        public const string PROP_TYPEDEFAULTVALUEFORNULL = "CustomValueForNull";
        public const string PROP_TYPEDEFAULTVALUEFORNULL_DESC = "If you set UseCustomValueForNull=true then this Custom Value will be used when NULL value is detected as input. If you leave CustomValueForNull blank then we will change NULL string to Blank, NULL Int32,Int64,Decimal,Double use 0";
        public const string PROP_TYPEDEFAULTVALUEFORNULL_DEFAULT = "";

        public const string PROP_LAST_ROW_SEPARATOR = "LastRowSeparator";
        public const string PROP_LAST_ROW_SEPARATOR_DESC = "Separator to use for last row (Only valid of .";
        public const string PROP_LAST_ROW_SEPARATOR_DEFAULT = "";

        public const string PROP_INCREMENT_BY = "IncrementBy";
        public const string PROP_INCREMENT_BY_DESC = "Number to add in previous variable value (This number can be -ve or +ve)";
        /// <summary>
        /// The default step is 1. The description allows a negative value, which counts the
        /// variable down.
        /// </summary>
        public const int PROP_INCREMENT_BY_DEFAULT = 1;


        /// <summary>
        /// Header and Footer, like RowSeparator, apply only to Append mode, and both default to
        /// empty.
        /// </summary>
        public const string PROP_HEADER = "Header";
        public const string PROP_HEADER_DESC = "Header string to use for Append mode.";
        public const string PROP_HEADER_DEFAULT = "";

        public const string PROP_FOOTER = "Footer";
        public const string PROP_FOOTER_DESC = "Footer string to use for Append mode.";
        public const string PROP_FOOTER_DEFAULT = "";



    }
}
