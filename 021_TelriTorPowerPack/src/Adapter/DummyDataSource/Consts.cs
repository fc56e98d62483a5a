/*
 * Holds the fixed names, texts and defaults that the dummy data source adapter uses to describe
 * itself to the SSIS pipeline and to name its custom properties. The Core region sets the
 * component's identity, such as its version, its component type, its display names, its icon
 * resource, the UI type to launch and its capability flags. The component-specific region lists
 * the component-level and per-column property names with their descriptions and defaults, plus a
 * set of brace-wrapped marker strings.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.DummyDataSource
{
    public static class Consts
    {
        #region Core

        /// <summary>
        /// Integer metadata version for the component; it is kept separate from the display name
        /// and class name texts below.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=DummyDataSource";
        public const string CLASSNAME = "DummyDataSource"; //Must match exactly to component Class name
        public const string DISPLAY_NAME_BASE = "Dummy Data Source";
        public const string DESCRIPTION = "The dummy data source is used to create dummy source which can generate some random data with very minimum configuration for testing purpose.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Dummy Data Source";
        public const string CONTACT_INFO = "Dummy Data Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support"; //Optional Description
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.DummyDataSource.ico"; //you need to set Build Action=Embedded Resource
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.DummyDataSource.DummyDataSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"; //This is used to Launch Custom UI.
        /// <summary>
        /// These flags are static readonly rather than const, so assemblies that reference them
        /// read the value at load time instead of copying it in at build time.
        /// </summary>
        public static readonly bool SupportConnection = false; //Suppport connection is only for connection based UI 
        public static readonly bool SupportErrorOut = true; //Suppport Error Outputs    
        public static readonly bool SupportExternalMetadata = false;
        public static readonly bool IsAsyncTransform = false;
        public const string PROP_RUNTIMECONNECTION = "RuntimeConnection";
        public const string PROP_RUNTIMECONNECTION_DESC = "Runtime connection for this component";
        #endregion Core        


        #region Component Specific

        /// <summary>
        /// Property names double as lookup keys for stored property values, so changing a string
        /// here means values saved under the old name are no longer found.
        /// </summary>
        public const string PROP_TOTAL_ROWS = "TotalRows";
        public const string PROP_TOTAL_ROWS_DESC = "Enter how many sample rows you want to generate";
        /// <summary>
        /// With no value entered, 1000 rows is the default row count.
        /// </summary>
        public const int PROP_TOTAL_ROWS_DEFAULT = 1000;
        
        public const string PROP_RANDOMIZE_SAMPLEVALUE_ORDER = "RandomizeSampleValueOrder";
        public const string PROP_RANDOMIZE_SAMPLEVALUE_ORDER_DESC = "Set this value to True if you want to return sample data in the random order.";
        /// <summary>
        /// Sample values keep their entered order unless this is switched to true.
        /// </summary>
        public const bool PROP_RANDOMIZE_SAMPLEVALUE_ORDER_DEFAULT = false;

        /// <summary>
        /// The name is used as it stands; only its string value acts as the key for the per-column
        /// flag.
        /// </summary>
        public const string COL_PROP_IS_JOSN = "IsJson";
        public const string COL_PROP_IS_XML = "IsXml";
        public const string COL_PROP_IS_IMAGE = "IsImage";
        public const string COL_PROP_SAMPLEDATA = "SampleData";
        public const string COL_PROP_SAMPLEDATA_DESC = "";
        public const string COL_PROP_VALUE_DELIMITER = "ValueDelimiter";
        public const string COL_PROP_VALUE_DELIMITER_DESC = "Delimiter for sample data. Use {newline} if values are entered on each line";
        /// <summary>
        /// A comma separates sample values by default; the description's {newline} token is the
        /// alternative for one value per line.
        /// </summary>
        public const string COL_PROP_VALUE_DELIMITER_DEFAULT = ",";


        /// <summary>
        /// Marker tokens are wrapped in braces to set them apart from ordinary sample text;
        /// IND_NULL is upper case while the other three are lower case.
        /// </summary>
        public const string IND_JSON = "{json}";
        public const string IND_XML = "{xml}";
        public const string IND_IMAGE = "{image}";
        public const string IND_NULL = "{NULL}";
        #endregion 
    }
}
