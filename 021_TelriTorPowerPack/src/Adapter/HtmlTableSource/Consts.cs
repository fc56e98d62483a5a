/*
 * Holds the constants behind the HTML table source component: its toolbox identity, version, icon
 * and editor type, plus a name, description and default for each configurable property.
 * HtmlTableSource reads these in three places. The component attribute and constructor take the
 * identity and capability values. UpgradeVer1 creates each property from its name, description and
 * default. LoadRuntimeProperties reads each property back with the same default. Keeping all three
 * in one class means a property's name and fallback value cannot drift between creation and
 * reading.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.HtmlTableSource
{
    public class Consts
    {

        /// <summary>
        /// Published as CurrentVersion in the component attribute. PerformUpgrade compares the
        /// version saved in a package with the current one and reruns property creation when the
        /// saved one is lower.
        /// </summary>
        public const int CUR_VERSION = 6;
        /// <summary>
        /// Used both in the component attribute and as the component type passed to the base
        /// constructor, so the two agree.
        /// </summary>
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://help.example/links/?id=ssis_powerpack_help&src=HtmlTableSource";
        // [Class Name] = The name of your class as does not have to match the name of the class
        public const string CLASSNAME = "HtmlTableSource";
            
        // [Display Name Of The Component] = The name your component will assume as it will appear within Business Intelligence Studio
        public const string DISPLAY_NAME_BASE = "HTML Table Source";
        /// <summary>
        /// DESCRIPTION feeds the attribute and ProvideComponentPropertiesInternal.
        /// DISPLAY_NAME_TOOLBOX goes only to the attribute, while DISPLAY_NAME_BASE is passed to
        /// ProvideComponentPropertiesInternal.
        /// </summary>
        public const string DESCRIPTION = "HTML Table Source is used to extract data from HTML tables defined anywhere on HTML web pages.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS HTML Table Source";
        // [Contact Info/URL] = The URL for this component on our site....leave as is
        public const string CONTACT_INFO = "HTML Table Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.help.example/support";

        // [Icon File] = The path to the Icon that will be displayed in the toolbox
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.HtmlTableSource.ico";

        /// <summary>
        /// Assembly-qualified type name of the editor, which the designer resolves by name. The
        /// type, assembly name, version, culture and token must all match the built UI assembly, or
        /// the editor cannot be loaded.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.HtmlTableSource.HtmlTableSourceUI," +
                                           "TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string PROP_RUNTIMECONNECTION= "RuntimeConnection";
        public const string PROP_RUNTIMECONNECTION_DESC = "Runtime connection for this component";



        /// <summary>
        /// These three properties form one setting. AccessMode decides whether
        /// GetDirectOrVariableValue returns DirectValue as typed or the contents of the SSIS
        /// variable named in VariableName; whichever of the two is not selected is ignored.
        /// </summary>
        public const string PROP_URL_ACCESSMODE = "AccessMode";
        public const string PROP_URL_DIRECT_VALUE = "DirectValue";
        public const string PROP_URL_VARIABLE = "VariableName";
        public const string PROP_URL_ACCESSMODE_DESC = "Specifies where url(s)/path(s) stored. URLs or Paths can be provided as direct input, from ssis variable or file";
        /// <summary>
        /// Several URLs or paths may be entered, one per line. The text then has variable
        /// placeholders replaced in LoadRuntimeProperties before it is stored as the URL list text.
        /// </summary>
        public const string PROP_URL_DIRECT_VALUE_DESC = "URL(s) or HTML File Path(s) from where you want to extract your HTML Tables. For multiple URLs or Paths enter them on new line. Only applicable when AccessMode is DirectValue.";
        public const string PROP_URL_VARIABLE_DESC = "SSIS variable name which holds URL(s) or html file paths(s) from where you want to extract data. Only applicable when AccessMode is Variable.";
        /// <summary>
        /// The default mode is DirectValue, with both value properties empty.
        /// </summary>
        public const ValueAccessMode PROP_URL_ACCESSMODE_DEFAULT = ValueAccessMode.DirectValue;
        public const string PROP_URL_DIRECT_VALUE_DEFAULT = "";
        public const string PROP_URL_VARIABLE_DEFAULT = "";
        
        public const string PROP_TABLE_EXTRACT_METHOD = "TableExtractMethod";
        public const string PROP_TABLE_EXTRACT_METHOD_DESC = "Table extract method";
        /// <summary>
        /// The default ByNumber pairs with TableNumber below.
        /// </summary>
        public const TableExtractType PROP_TABLE_EXTRACT_METHOD_DEFAULT = TableExtractType.ByNumber;
        
        public const string PROP_MAX_GUESSROWS = "MaxGuessRows";
        public const string PROP_MAX_GUESSROWS_DESC = "How many rows to scan in order to determine datatype for each column";
        public const int PROP_MAX_GUESSROWS_DEFAULT = 200;

        public const string PROP_TABLE_NUMBER = "TableNumber";
        public const string PROP_TABLE_NUMBER_DESC = "Table Number inside web page which you want to extract. Number starts with 1";
        /// <summary>
        /// Counting is 1-based, so the default 1 picks the first table on the page.
        /// </summary>
        public const int PROP_TABLE_NUMBER_DEFAULT = 1;

        public const string PROP_TABLE_CSS_CLASS = "TableClass";
        public const string PROP_TABLE_CSS_CLASS_DESC = "CSS Class name used in table. This is helpful if you don't know exact number of table in HTML code but you know the CSS class name used for table.";
        public const string PROP_TABLE_CSS_CLASS_DEFAULT = "";

        public const string PROP_TABLE_XPATH = "TableXPath";
        public const string PROP_TABLE_XPATH_DESC = "XPath expression to detect table you want to parse (e.g. //table[@class='mydata'])";
        public const string PROP_TABLE_XPATH_DEFAULT = "";

        /// <summary>
        /// Row and cell XPaths are empty by default. Their example expressions start with "./", so
        /// they are written relative to the matched table and row respectively.
        /// </summary>
        public const string PROP_ROW_XPATH = "RowXPath";
        public const string PROP_ROW_XPATH_DESC = "XPath expression to detect row(s). Leave this blank if you are working with HTML tables based on the <table> tag. \r\n" +
                                                  "If you are working with <div>-based tables, use this to define a custom selector. \r\n" +
                                                  "Example (class contains): ./div[contains(@class,'row')] \r\n" +
                                                  "-OR- \r\n" +
                                                  "Example (exact match by id): ./div[@id='row x-small']";
        public const string PROP_ROW_XPATH_DEFAULT = "";

        public const string PROP_CELL_XPATH = "CellXPath";
        public const string PROP_CELL_XPATH_DESC = "XPath expression to detect cell(s) within a row. Leave this blank if you are working with HTML tables based on the <table> tag. \r\n" +
                                                  "If you are working with <div>-based tables, use this to define a custom selector. \r\n" +
                                                  "Example (class contains): ./div[contains(@class,'cell')] \r\n" +
                                                  "-OR- \r\n" +
                                                  "Example (exact match by id): ./div[@id='cell-1']";
        public const string PROP_CELL_XPATH_DEFAULT = "";

        /// <summary>
        /// Each line becomes one extra output column: the text before "=" is the column name and
        /// the text after it is the XPath.
        /// </summary>
        public const string PROP_EXTRA_COLUMNS = "ExtraColumns";
        public const string PROP_EXTRA_COLUMNS_DESC = "Key/Value pairs of extra columns to include along with main table content. Enter multiple key/value pairs separated by new line (e.g. \\\\r\\\\n). Key is output column name, value is actual XPath expression to extract Text from any node. \r\n" +
                                                       "Syntax: {column_name_1}={xpath_expr1} {new-line} {column_name_2}={xpath_expr2} ... \r\n\r\n" +
                                                       "Example (Output two extra columns): \r\n" +
                                                       "Title1=//h1[contains(@class,'main-title')] \r\n" +
                                                       "Title2=//h2[contains(@class,'sub-title')] \r\n";
        public const string PROP_EXTRA_COLUMNS_DEFAULT = "";

        public const string PROP_HAS_HEADER_ROW = "HasHeaderRow";
        public const string PROP_HAS_HEADER_ROW_DESC = "True is table has header row else set to false. If header row is found then column name is extracted from header row.";
        /// <summary>
        /// HasHeaderRow defaults to true and HeaderRowNumber to 1, so an unchanged component takes
        /// column names from the first row.
        /// </summary>
        public const bool PROP_HAS_HEADER_ROW_DEFAULT = true;

        public const string PROP_HEADER_ROW_NUMBER = "HeaderRowNumber";
        public const string PROP_HEADER_ROW_NUMBER_DESC = "Header row number. Row number starting from 1";
        public const int PROP_HEADER_ROW_NUMBER_DEFAULT = 1;

        public const string PROP_SKIP_ROWS_TOP = "SkipRowsTop";
        public const string PROP_SKIP_ROWS_TOP_DESC = "Total rows to skip from top of the table before reading data. By default data starts after header row (if specified HasHeaderRow).";
        /// <summary>
        /// Both skip counts default to 0, so no rows are dropped from either end.
        /// </summary>
        public const int PROP_SKIP_ROWS_TOP_DEFAULT = 0;

        public const string PROP_SKIP_ROWS_BOTTOM = "SkipRowsBottom";
        public const string PROP_SKIP_ROWS_BOTTOM_DESC = "Total rows to skip from bottom of the table.";
        public const int PROP_SKIP_ROWS_BOTTOM_DEFAULT = 0;



        /// <summary>
        /// Link and image extraction are the two options GetUsedPaidFeatures reports, using these
        /// property names as the feature names.
        /// </summary>
        public const string PROP_OUTPUT_LINKS = "OutputLinks";
        public const string PROP_OUTPUT_LINKS_DESC = "Set this option to true if you want to extract hyper links from each cell. When this option is checked you will see new column with _Links suffix. If you have multiple links in a single table cell then links are separated by vertical bar. To extract only one link per column set MaxLinksPerColumn = 1";
        public const bool PROP_OUTPUT_LINKS_DEFAULT = false;

        public const string PROP_OUTPUT_IMAGES = "OutputImages";
        public const string PROP_OUTPUT_IMAGES_DESC = "Set this option to true if you want to extract images from each cell. When this option is checked you will see new column with _Images suffix. If you have multiple images in a single table cell then images are separated by vertical bar. To extract only one image per column set MaxImagesPerColumn = 1";
        public const bool PROP_OUTPUT_IMAGES_DEFAULT = false;
        
        public const string PROP_MAX_LINKS = "MaxLinksPerColumn";
        public const string PROP_MAX_LINKS_DESC = "Maximum number of hyper links you want to extract for each cell. This option is ignored if OutputLinks is set to false. Set 0 to extract all links from cell.";
        /// <summary>
        /// A value of 0 keeps every link or image in a cell; a positive value caps how many are
        /// kept per cell.
        /// </summary>
        public const int PROP_MAX_LINKS_DEFAULT = 0;

        public const string PROP_MAX_IMAGES = "MaxImagesPerColumn";
        public const string PROP_MAX_IMAGES_DESC = "Maximum number of images you want to extract for each cell. This option is ignored if OutputImages is set to false. Set 0 to extract all images from cell.";
        public const int PROP_MAX_IMAGES_DEFAULT = 0;

        public const string PROP_TRIM_WHITESPACES = "TrimWhiteSpace";
        public const string PROP_TRIM_WHITESPACES_DESC = "Trim whitespaces from front and end of images you want to extract for each cell. This option is ignored if OutputImages is set to false. Set 0 to extract all images from cell.";
        public const bool PROP_TRIM_WHITESPACES_DEFAULT = true;

       

        public const string PROP_ENABLE_GROUP_DETECT = "EnableGroupDetect";
        public const string PROP_ENABLE_GROUP_DETECT_DESC = "Specifies whether you want to enable group detection. Sometime you have table with Grouping rows (using colspan=N) in that case enable this option so you can get output in __groupName column.";
        public const bool PROP_ENABLE_GROUP_DETECT_DEFAULT = false;




        public const string PROP_MAX_ROWS = "MaxRows";
        public const string PROP_MAX_ROWS_DESC = "Specifies maximum number of data rows to output (Similar as TOP N in SQL query)";
        /// <summary>
        /// Stored in the fetch settings under the name Limit; the default is 0.
        /// </summary>
        public const int PROP_MAX_ROWS_DEFAULT = 0;

        public const string PROP_TREAT_INPUT_AS_HTML_STRING = "TreatInputAsHtmlString";
        public const string PROP_TREAT_INPUT_AS_HTML_STRING_DESC = "Treat input as raw HTML string rather than URL.";
        public const bool PROP_TREAT_INPUT_AS_HTML_STRING_DEFAULT = false;


        public const string PROP_CHARSET = "CharacterSet";
        public const string PROP_CHARSET_DESC = "Character set for text (e.g. windows-1250 )";
        public const string PROP_CHARSET_DEFAULT = "";

        public const string PROP_DoNotFailWhenExprYieldsNoResult = "DoNotFailWhenExprYieldsNoResult";
        public const string PROP_DoNotFailWhenExprYieldsNoResult_DESC = "Do not throw error if table/row/cell not found for specified table number, css or various xpath expression(s) including expression defined for extra columns. When this option is set, system will try to process gracefully as much as it can.";
        /// <summary>
        /// False by default, so an expression that matches nothing is treated as an error unless
        /// this option is turned on.
        /// </summary>
        public const bool PROP_DoNotFailWhenExprYieldsNoResult_DEFAULT = false;

        /// <summary>
        /// These are passed to the base constructor in the order SupportErrorOut,
        /// SupportConnection, SupportExternalMetadata, IsAsyncTransform, which differs from the
        /// order declared here. SupportErrorOut being true matches the error buffer that
        /// BufferSetEndOfRowset also ends.
        /// </summary>
        public static readonly bool SupportConnection = false;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
