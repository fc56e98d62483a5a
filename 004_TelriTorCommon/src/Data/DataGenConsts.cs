/*
 * Holds string constants for data generation: column property names, and markers wrapped in braces
 * such as {NULL}, {CR}, {LF}, {CRLF} and {TAB}.
 */
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;

namespace TelriTor.Common.Data
{
    public static class DataGenConsts
    {
        public const string COL_PROP_SAMPLEDATA = "SampleData";
        /// <summary>
        /// The markers are wrapped in braces while the property names are plain words, so values
        /// from the two sets never coincide.
        /// </summary>
        public const string IND_JSON    = "{json}";
        public const string IND_XML     = "{xml}";
        public const string IND_IMAGE = "{image}";
        public const string IND_NULL    = "{NULL}";
        public const string IND_CR    = "{CR}";
        public const string IND_LF    = "{LF}";
        public const string IND_CRLF    = "{CRLF}";
        public const string IND_TAB    = "{TAB}";
        public const string COL_PROP_VALUE_DELIMITER    = "ValueDelimiter";

        public const string COL_PROP_IS_JOSN = "IsJson";
        public const string COL_PROP_IS_XML  = "IsXml";
        public const string COL_PROP_IS_IMAGE = "IsImage";
    }
}
