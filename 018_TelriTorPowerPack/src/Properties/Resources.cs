using System.Drawing;

namespace TelriTor.PowerPack.Properties
{
    /// <summary>
    /// Images of the editor windows. Resources.Designer.cs reads them from a resource set whose
    /// name and keys are hidden strings and whose .resx is in no file. The art is not in the
    /// sources: each is a blank 16x16 placeholder.
    /// </summary>
    internal static class Resources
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
