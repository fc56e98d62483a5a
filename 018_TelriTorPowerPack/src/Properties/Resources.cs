using System.Drawing;

namespace TelriTor.PowerPack.Properties
{
    /// <summary>
    /// Images of the editor windows. Resources.Designer.cs reads them from a resource set whose
    /// name and keys are hidden strings and whose .resx is in no file. The art is not in the
    /// sources: each is a blank 16x16 placeholder.
    /// </summary>
    internal static partial class Resources
    {
        static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        internal static Bitmap close => Blank();
        internal static Bitmap email16 => Blank();
        internal static Bitmap green_check => Blank();
        internal static Bitmap help => Blank();
        internal static Bitmap info_16x16 => Blank();
        internal static Bitmap process_ind_green_circle => Blank();
        internal static Bitmap stop => Blank();
        internal static Bitmap warning_16x16 => Blank();

        // The connection dialogs' description and help link; their resource text is in no file.
        internal static string AmazonStorageConnectionManager_Logo1 => "";
        internal static string AmazonStorageConnectionManager_Logo48 => "";
        internal static string AzureStorageConnectionManager_Logo1 => "";
        internal static string AzureStorageConnectionManager_Logo48 => "";
        internal static string ExcelConnectionManager_Logo1 => "";
        internal static string ExcelConnectionManager_Logo48 => "";
        internal static string DynamicsCrmConnectionManager_Logo1 => "";
        internal static string DynamicsCrmConnectionManager_Logo48 => "";
        internal static string DynamicsCrmConnectionManager_Edit_Title => "Dynamics CRM (PowerPack)";
        internal static string ConnectionManagerExt_New_Title => "New Connection";
        internal static string GoogleDataConnectionManager_Logo1 => "";
        internal static string GoogleDataConnectionManager_Logo48 => "";
        internal static string GoogleDataConnectionManager_Edit_Title => "Google Data (PowerPack)";
        internal static string GoogleDataConnectionManager_New_Title => "New Connection";

        // The File Operation Task editor's texts; their resource text is in no file.
        internal static string CnmgSMSTask_TaskUI_Title => "";
        internal static string FileOperationTaskUI_Title => "";
        internal static string FileOperationTaskUI_Description => "";
        internal static string FileOperationTaskUI_URL => "";
        internal static string FileOperationTaskUI_SearchTerms => "";
        internal static string FileOperationTaskSettingsPath => "";
        internal static string FileOperation_SourcePath => "";
        internal static string FileOperation_TargetPathWaterMark => "";
        internal static string FileOperation_AutoSwitch_CloudTerms => "";
        internal static string FileOperation_AutoSwitch_DB_Term => "";
        internal static string FileOperation_AutoSwitch_DbTerms => "";

        // The variable picker's first entry, which opens the designer's new-variable dialog; its
        // resource text is in no file.
        internal static string CreateNEWVariableOption => "<New variable...>";

        // Source and messages of a connection manager's validation errors (in no file).
        internal const string PACKAGE_NAME = "Connection Manager";
        internal const string CONN_INVALIDMSG = "Please provide valid value for property Host";
        internal const string CONN_CONNECTFAILED = "Validation failed on MongoDB Connection manager for reason:";
        // The generator page's texts (help, messages, the column name prefixes it strips); their
        // resource text is in no file: each gives its key.
        internal static string ClientConnectionIDLinkClicked => nameof(ClientConnectionIDLinkClicked);
        internal static string CsvMapFileGeneratorMinPrefix => nameof(CsvMapFileGeneratorMinPrefix);
        internal static string GenericToXMLControlMajPrefixLinkClicked => nameof(GenericToXMLControlMajPrefixLinkClicked);
        internal static string JsonGeneratorCSharpMsg => nameof(JsonGeneratorCSharpMsg);
        internal static string JsonGeneratorLinkMsg => nameof(JsonGeneratorLinkMsg);
        internal static string JsonGeneratorOptionHelpMsg => nameof(JsonGeneratorOptionHelpMsg);
        internal static string JsonGeneratorOptionHelpTitle => nameof(JsonGeneratorOptionHelpTitle);
        internal static string JsonGeneratorconnectionEnabledtrueMessage => nameof(JsonGeneratorconnectionEnabledtrueMessage);
        internal static string JsonMapFileGeneratorMinPrefix => nameof(JsonMapFileGeneratorMinPrefix);
        internal static string XmlMapFileGeneratorMajPrefix => nameof(XmlMapFileGeneratorMajPrefix);
        internal static string XmlMapFileGeneratorMinPrefix => nameof(XmlMapFileGeneratorMinPrefix);
        internal static string XmlTransformControlMinPrefix => nameof(XmlTransformControlMinPrefix);
    }
}
