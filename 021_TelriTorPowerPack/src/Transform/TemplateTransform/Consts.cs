/*
 * Constants for the template transform: SSIS registration values, capability flags, the
 * TemplateText property with its description and default, and the name and description of the
 * single output column that TemplateTransform creates.
 */
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Transform.TemplateTransform
{

    public class Consts : TelriTor.PowerPack.Common.GlobalConsts
    {
        /// <summary>
        /// TemplateTransform's component attribute reads this as CurrentVersion. Raise it only for
        /// the breaking changes the comment names.
        /// </summary>
        public const int CUR_VERSION =1; //INCREMENT IF ANY BREAKING CHANGE OCCURS (e.g. Enum Value Changed or Some Setting Removed etc)
        /// <summary>
        /// The transform has no connection, no error output and no external metadata, and it is
        /// synchronous. These are the flags TemplateTransform passes to its base constructor.
        /// </summary>
        public static readonly bool SupportConnection = false;
        public static readonly bool SupportErrorOut = false;
        public static readonly bool SupportExternalMetadata = false;
         
        public static readonly bool IsAsyncTransform = false;
        #region " BASIC "
        public const ComponentType COMP_TYPE = ComponentType.Transform;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=TemplateTransform";
        public const string CLASSNAME = "TemplateTransform";
        public const string DISPLAY_NAME_BASE = "Template Transform";
        public const string DESCRIPTION = "Template transform allows to produce multi line string from template text. You can insert placeholders anywhere in the string. Ideal use case would be produce simple XML or JSON without use of JSON or XML Generator Transform.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Template Transform";
        #endregion
        public const string CONTACT_INFO = "Template Transform; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";

 

        //==========================================================
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Transform.TemplateTransform.ico";
       
           //==========================================================
      
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Transform.TemplateTransform.TemplateTransformUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        
        public const string PROP_TEMPLATE_TEXT = "TemplateText";
        public const string PROP_TEMPLATE_TEXT_DESC = "Template text which needs to be replaced. Any where in the text you can use input column names as placeholders (e.g. <%CustomerEmail%> ). You can also use user/system variable as placeholder (e.g. {{User::MyVariable}} )";
        /// <summary>
        /// This is a verbatim string, so the doubled quotes become plain quotes. The default is one
        /// XML element whose attribute holds a system-variable placeholder, which shows a new user
        /// the {{...}} form.
        /// </summary>
        public const string PROP_TEMPLATE_TEXT_DEFAULT = @"<MyDataRoot PackageName=""{{System::PackageName}}"">This is a sample. Insert your column name here</MyDataRoot>";

        public const string TEMPLATE_OUTPUT_COLUMN_DESC = "Template output column which will contain replaced text.";
        /// <summary>
        /// Generic_CreateOutputs gives the output column this name, and ProcessInput writes each
        /// row's finished text into that column.
        /// </summary>
        public const string TEMPLATE_OUTPUT_COLUMN_NAME = "TemplateOutput";
    }
}
