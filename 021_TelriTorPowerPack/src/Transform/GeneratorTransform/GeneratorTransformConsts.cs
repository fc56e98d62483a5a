/*
 * Collects the names, descriptions and defaults of the settings shared by generator transforms.
 * Most settings appear as a name, description and default triple, and the name is the key under
 * which the component stores the value. Renaming a key means values saved under the old name are
 * no longer found by it. Some entries have only a name and a default, or only a name.
 */
namespace TelriTor.PowerPack.Transform.GeneratorTransform
{
    public class GeneratorTransformConsts
    {
        public const string PROP_RUNTIMECONNECTION = "RuntimeConnection";
        public const string PROP_RUNTIMECONNECTION_DESC = "Runtime connection for this component";

        /// <summary>
        /// When false, which is the default, the literal DocumentHeader and DocumentFooter texts
        /// apply; when true, the column-name settings below are used instead.
        /// </summary>
        public const string PROP_USE_COL_FOR_HEADER_FOOTER = "UseColumnForHeaderFooter";
        public const string PROP_USE_COL_FOR_HEADER_FOOTER_DESC = "Document Header/Footer text come from upstream column rather than direct string";
        public const bool PROP_USE_COL_FOR_HEADER_FOOTER_DEFAULT = false;

        public const string PROP_DOCUMENT_HEADER = "DocumentHeader";
        public const string PROP_DOCUMENT_HEADER_DESC = "Header text for document (Added before each document in the output)";
        public const string PROP_DOCUMENT_HEADER_DEFAULT = "";

        /// <summary>
        /// The column is given as SourceComponent.ColumnName; the empty default means no column is
        /// chosen.
        /// </summary>
        public const string PROP_DOCUMENT_HEADER_COL_NAME = "DocumentHeaderColumn";
        public const string PROP_DOCUMENT_HEADER_COL_NAME_DESC = "Header column name (SourceComponent.ColumnName)";
        public const string PROP_DOCUMENT_HEADER_COL_NAME_DEFAULT = "";

        public const string PROP_DOCUMENT_FOOTER = "DocumentFooter";
        public const string PROP_DOCUMENT_FOOTER_DESC = "Footer text for document (Added after each document in the output)";
        public const string PROP_DOCUMENT_FOOTER_DEFAULT = "";

        public const string PROP_DOCUMENT_FOOTER_COL_NAME = "DocumentFooterColumn";
        public const string PROP_DOCUMENT_FOOTER_COL_NAME_DESC = "Footer column name (SourceComponent.ColumnName)";
        public const string PROP_DOCUMENT_FOOTER_COL_NAME_DEFAULT = "";


        public const string PROP_APPEND = "Append";
        public const string PROP_APPEND_DESC = "Append to file if exists else create new file. When this option is true OverwriteIfExists is always true.";
        public const bool PROP_APPEND_DEFAULT = false;

        public const string PROP_OVERWRITE_IF_EXISTS = "OverwriteIfExists";
        public const string PROP_OVERWRITE_IF_EXISTS_DESC = "Overwrite target file if already exists";
        public const bool PROP_OVERWRITE_IF_EXISTS_DEFAULT = false;

        public const string PROP_CULTURE = "Culture";
        public const string PROP_CULTURE_DESC = "Culture setting for this task. This option is useful to control output format for certain data types (e.g. number, decimal) based on regional settings. In USA dot is used for decimal indicator but in Germany it may be comma. Leave this blank if you want to use system default settings.";
        /// <summary>
        /// Culture has two defaults: "none" as the normal default and an empty string under the
        /// MISSING_PROP name.
        /// </summary>
        public const string PROP_CULTURE_DEFAULT = "none";
        public const string PROP_CULTURE_DEFAULT_MISSING_PROP = "";

        public const string PROP_DATETIME_FORMAT = "DateTimeFormat";
        public const string PROP_DATETIME_FORMAT_DESC = "Default output format for datetime columns";
        /// <summary>
        /// A four-digit year, month and day, then time on a 24-hour clock with seconds.
        /// </summary>
        public const string PROP_DATETIME_FORMAT_DEFAULT = "yyyy-MM-dd HH:mm:ss";

        public const string PROP_ARRAY_BATCH_SIZE = "ArrayBatchSize";
        public const string PROP_ARRAY_BATCH_SIZE_DESC = "Specifies how many rows to include in each batch (Array records for single dataset array mode). 0=Include all in one batch. This setting is only valid for Mode=[Single Dataset Array]";
        /// <summary>
        /// Zero means all rows go into a single batch, and per its description the setting applies
        /// only in the single dataset array mode.
        /// </summary>
        public const int PROP_ARRAY_BATCH_SIZE_DEFAULT = 0;

        public const string PROP_INPUT_DATASET_INPUT_ID = "DatasetInputId";
        /// <summary>
        /// The dataset input id has only a name and a default of 0, with no description.
        /// </summary>
        public const int PROP_INPUT_DATASET_INPUT_ID_DEFAULT = 0;

        /// <summary>
        /// OutputMode has no description or default here; PROP_LAYOUT_DEFAULT, declared beside it,
        /// belongs to LayoutInfo.
        /// </summary>
        public const string PROP_OUTPUT_MODE = "OutputMode";
        public const string PROP_LAYOUT_DEFAULT = "";

        public const string PROP_LAYOUT = "LayoutInfo";
        public const bool PROP_INDENT_OUTPUT_DEFAULT = false;
        public const string PROP_INDENT_OUTPUT = "IndentOutput";

        /// <summary>
        /// Null attributes are written by default, because the default is false.
        /// </summary>
        public const bool PROP_DONT_INCLUDE_NULL_ATTR_DEFAULT = false;
        public const string PROP_DONT_INCLUDE_NULL_ATTR = "DoNotOutputNullAttribute";

        public const string PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR = "DoNotOutputEmptyNestedAttribute";
        /// <summary>
        /// Per its description, this option only matters when null attributes are already being
        /// skipped.
        /// </summary>
        public const string PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR_DESC = "Set this option to True if you dont want to output empty nodes of sub document (e.g nested property). This option is only applicable if you enabled DoNotOutputNullProperty. If all child peoprties are NULL for parent node then by default output contains empty nodes (e.g. CountryInfo: { CityInfo: { } } for Json --OR-- <CountryInfo><CityInfo /></CountryInfo> for Xml). You can enable this option to avoid such empty nodes from the output.";
        public const bool PROP_DONT_INCLUDE_EMPTY_NESTED_ATTR_DEFAULT = false;
        public const string PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR = "DoNotOutputEmptyArrayAttribute";
        public const string PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR_DESC = "Set this option to True if you dont want to output empty array nodes when no record found for that array (e.g. \"Orders\": [ ] for JSON --OR-- <Orders></Orders> for Xml). You can enable this option to avoid such empty nodes from the output.";
        /// <summary>
        /// Empty arrays are written by default, because the default is false.
        /// </summary>
        public const bool PROP_DONT_INCLUDE_EMPTY_ARRAY_ATTR_DEFAULT = false;

    }
}
