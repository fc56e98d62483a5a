/*
 * Holds compile-time settings for a generated-data source component in the SSIS pipeline. These
 * cover its version, component type, toolbox and description text, icon and UI type names, and the
 * names, descriptions and defaults of its component-level and column-level properties. The
 * brace-wrapped tokens are marker strings for sample values, and the static read-only flags at the
 * end state which pipeline features the component takes part in.
 */
namespace TelriTor.PowerPack.Adapter.DummyDataSource
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const Microsoft.SqlServer.Dts.Pipeline.ComponentType COMP_TYPE = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=DummyDataSource";
        public const string CLASSNAME = "DummyDataSource";
        public const string DISPLAY_NAME_BASE = "Dummy Data Source";
        public const string DESCRIPTION = "The dummy data source is used to create dummy source which can generate some random data with very minimum configuration for testing purpose.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Dummy Data Source";
        public const string CONTACT_INFO = "Dummy Data Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.DummyDataSource.ico";
        /// <summary>
        /// Assembly-qualified name of the designer UI type, resolved by name at load time. The
        /// name, version, culture and public key token must all match the built UI assembly, or the
        /// type cannot be loaded.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.DummyDataSource.DummyDataSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string PROP_RUNTIMECONNECTION = "RuntimeConnection";
        public const string PROP_RUNTIMECONNECTION_DESC = "Runtime connection for this component";
        public const string PROP_TOTAL_ROWS = "TotalRows";
        public const string PROP_TOTAL_ROWS_DESC = "Enter how many sample rows you want to generate";
        public const int PROP_TOTAL_ROWS_DEFAULT = 1000;
        public const string PROP_RANDOMIZE_SAMPLEVALUE_ORDER = "RandomizeSampleValueOrder"; 
        public const string PROP_RANDOMIZE_SAMPLEVALUE_ORDER_DESC = "Set this value to True if you want to return sample data in the random order.";
        public const bool PROP_RANDOMIZE_SAMPLEVALUE_ORDER_DEFAULT = false;
        public const string COL_PROP_IS_JOSN = "IsJson";
        public const string COL_PROP_IS_XML = "IsXml";
        public const string COL_PROP_IS_IMAGE = "IsImage";
        public const string COL_PROP_SAMPLEDATA = "SampleData";
        public const string COL_PROP_SAMPLEDATA_DESC = "";
        /// <summary>
        /// The value delimiter defaults to a comma. Its description names {newline} as the token
        /// for one value per line.
        /// </summary>
        public const string COL_PROP_VALUE_DELIMITER = "ValueDelimiter";
        public const string COL_PROP_VALUE_DELIMITER_DESC = "Delimiter for sample data. Use {newline} if values are entered on each line";
        public const string COL_PROP_VALUE_DELIMITER_DEFAULT = ",";
        /// <summary>
        /// Brace-wrapped marker tokens, one each for JSON, XML, image and null sample values. They
        /// use the same brace form as the {newline} token in the delimiter description.
        /// </summary>
        public const string IND_JSON = "{json}";
        public const string IND_XML = "{xml}";
        public const string IND_IMAGE = "{image}";
        public const string IND_NULL = "{NULL}";
        /// <summary>
        /// These are static readonly rather than const. Callers in other assemblies therefore read
        /// the current value at run time instead of compiling a copy in.
        /// </summary>
        public static readonly bool SupportConnection = false;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = false;
        public static readonly bool IsAsyncTransform = false;
    }
}
