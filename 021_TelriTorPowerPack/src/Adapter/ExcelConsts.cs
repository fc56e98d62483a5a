/*
 * Collects the names, descriptions and defaults of the Excel custom properties, mostly as a NAME
 * constant with matching _DESC and _DEFAULT constants. ExcelComponentBase passes these to
 * CreatePropertySafe when registering properties and reads the values back through GetProperty
 * with the same name constant. Registration and reading must use the same name string, so a name
 * changed in one call and not the other no longer finds the registered property; the descriptions
 * are only text shown to users.
 */
namespace TelriTor.PowerPack.Adapter
{
    public class ExcelConsts
    {
        //PROPERTIES 
        public const string PROP_EXCEL_VERSION_DESC = @"File version for excel. Default value is 2007 (e.g. xlsx format of Excel 2007) which supports more than 65000 rows and many new features. If you need backward compatibility for some reason then use 2003 format. Valid options are 2003, 2007, 2010 or 2013";

        /// <summary>
        /// A default of 500 rows per request, per the description; no property name constant comes
        /// with this pair.
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 500;
        public const string PROP_BATCHSIZE_DESC = "How many rows you want to send in each request.";

        //ExcelSource
        public const string PROP_HEADERLESS = "Headerless";
        /// <summary>
        /// Registered for both source and destination components in ExcelComponentBase, although it
        /// sits in the source group.
        /// </summary>
        public const string PROP_HEADERLESS_DESC = "Data has no header row to indicate column names";
        public const bool PROP_HEADERLESS_DEFAULT = false;

        public const string PROP_SKIPROWS = "SkipRows";
        /// <summary>
        /// Counted after the header row, per the description; the default 0 matches the fallback
        /// LoadRequestInfo passes, so no rows are skipped unless the property is set.
        /// </summary>
        public const string PROP_SKIPROWS_DESC = "Total number of rows which needs to be skipped (After header)";
        public const int PROP_SKIPROWS_DEFAULT = 0;

        public const string PROP_SEARCH_STRING_FOR_TAB_SELECT = "SearchStringForTabSelect";
        /// <summary>
        /// In this regular string literal each doubled backslash becomes one, so users see
        /// Sales(\w+)--regex and SALES ORDERS-(\d+)--regex.
        /// </summary>
        public const string PROP_SEARCH_STRING_FOR_TAB_SELECT_DESC = "Data to search for Sheet selection (enter static string or regular expression with suffix --regex to search for). To use this property you need to set table name with --regex suffix (e.g. Sales(\\w+)--regex) and out of all those Sheets it will select only those sheets for data read which has search string found. To search for string in all sheets you can use (.*)--regex as Table name. You can enter static string to search for (e.g. \"SALES ORDERS-2023\") or use Regular expression in the search string e.g. \"SALES ORDERS-(\\d+)--regex\". This property is useful when you dont know Sheet name but you have idea what data you want to look for somewhere in all tabs.";
        public const string PROP_SEARCH_STRING_FOR_TAB_SELECT_DEFAULT = "";
        
        public const string PROP_TREAT_VALUE_AS_FORMULA = "TreatValueAsFormula";
        /// <summary>
        /// Registered only for non-source components; when true, per the description, a value such
        /// as =A1+C1 is treated as a formula.
        /// </summary>
        public const string PROP_TREAT_VALUE_AS_FORMULA_DESC = "Set this option to true if your value may be formula. When this option is true then any Value starting with = sign will be treated as Formula (e.g. =A1+C1)";
        public const bool PROP_TREAT_VALUE_AS_FORMULA_DEFAULT= false;

        /// <summary>
        /// Registered only for source components; FormatAllColumns covers every column, while
        /// FormattedColumns below names particular ones.
        /// </summary>
        public const string PROP_FORMAT_ALL_COLUMNS = "FormatAllColumns";
        public const string PROP_FORMAT_ALL_COLUMNS_DESC = "Output all columns as per excel formatting";
        public const bool PROP_FORMAT_ALL_COLUMNS_DEFAULT = false;

        public const string PROP_FORMATTED_COLUMNS = "FormattedColumns";
        /// <summary>
        /// Names are separated by a vertical bar, so BirthDate|Amount|Age selects three columns.
        /// </summary>
        public const string PROP_FORMATTED_COLUMNS_DESC = "List of column(s) which needs to be formatted according to excel format. Multiple columns must be separated by vertical bar (e.g. BirthDate|Amount|Age) ";
        public const string PROP_FORMATTED_COLUMNS_DEFAULT = "";

        /// <summary>
        /// The start cell is registered for both component types and the end cell only for sources;
        /// both default to empty.
        /// </summary>
        public const string PROP_RANGE_START_CELL = "RangeStartCell";
        public const string PROP_RANGE_START_CELL_DESC = "Range start address for data read/write. Address must be excel cell address (e.g. A1)";
        public const string PROP_RANGE_START_CELL_DEFAULT = "";

        public const string PROP_RANGE_END_CELL = "RangeEndCell";
        public const string PROP_RANGE_END_CELL_DESC = "Range end address for data read/write. Address must be excel cell address (e.g. A1)";
        public const string PROP_RANGE_END_CELL_DEFAULT = "";

        //ExcelDestination
        public const string PROP_APPEND = "Append";
        /// <summary>
        /// Append and Overwrite are registered only for non-source components, and LoadRequestInfo
        /// falls back to false for both, matching these defaults.
        /// </summary>
        public const string PROP_APPEND_DESC = "Start appending records if existing data found on the target sheet";
        public const bool PROP_APPEND_DEFAULT = false;

        public const string PROP_OVERWRITE = "Overwrite";
        public const string PROP_OVERWRITE_DESC = "Overwrite existing file";
        public const bool PROP_OVERWRITE_DEFAULT = false;

        
        /// <summary>
        /// The same sentences end the RangeToClearBeforeWrite and ClearTargetSheet descriptions as
        /// literal text, not by joining this constant, so rewording the rule means changing all
        /// three strings.
        /// </summary>
        public const string PROP_CLEAR_BEFORE_WRITE_EXTRA_DESC = "Sheet is cleared before write in two case either RangeToClearBeforeWrite is supplied --OR-- ClearTargetSheet is set and Append=false. When Target SheetName is not supplied then these both options are ignored.";

        public const string PROP_RANGE_TO_CLEAR_BEFORE_WRITE = "RangeToClearBeforeWrite";
        /// <summary>
        /// By the stated rule, clearing happens when this range is set, or when ClearTargetSheet is
        /// true and Append false; with the defaults true and false, a destination given a sheet
        /// name clears its used cells unless Append is set.
        /// </summary>
        public const string PROP_RANGE_TO_CLEAR_BEFORE_WRITE_DESC = "Range you want to clear before writing data (Example: A1:M25). This is helpful when you writing data on existing Sheet and you want to make sure no previous content left in specified area before writing. Sheet is cleared before write in two case either RangeToClearBeforeWrite is supplied --OR-- ClearTargetSheet is set and Append=false. When Target SheetName is not supplied then these both options are ignored.";
        public const string PROP_RANGE_TO_CLEAR_BEFORE_WRITE_DEFAULT = "";

        public const string PROP_CLEAR_TARGET_SHEET = "ClearTargetSheet";
        public const string PROP_CLEAR_TARGET_SHEET_DESC = "When this option is true it clears all used cells in the target sheet before writing any data. When this option is true you must supply Target SheetName you like to clear. Sheet is cleared before write in two case either RangeToClearBeforeWrite is supplied --OR-- ClearTargetSheet is set and Append=false. When Target SheetName is not supplied then these both options are ignored.";
        public const bool PROP_CLEAR_TARGET_SHEET_DEFAULT = true;

        
        /// <summary>
        /// PreserveFormatting defaults to false both here and in the LoadRequestInfo fallback.
        /// </summary>
        public const string PROP_PRESERVE_FORMAT = "PreserveFormatting";
        public const string PROP_PRESERVE_FORMAT_DESC = "Preserve target cell format when clear target sheet option is turned on.";
        public const bool PROP_PRESERVE_FORMAT_DEFAULT = false;

        //Source and Destination
        public const string PROP_TABLENAME_DESC = @"Sheet name or named range indicator from which you like to read data. You can use special table name indicators like [$first_sheet$] or [$1$], [$last_sheet$] or [$SomeNumber$]. You can also use Regular expression to get data from multiple sheets with matching name. Syntax:[regex-pattern]--regex (e.g. MySheet_\d+--regex), for example to get all rows from Sheet names Sales-01,Sales-02..Sales-12 you can set Table name as Sheet-(\\d+)--regex . For named range you can use NamedRange:NAME_FOR_RANGE";
        /// <summary>
        /// Lists the same sheet and named range indicators as the table name text, without the
        /// regex syntax.
        /// </summary>
        public const string PROP_QUERY_DESC = @"SQL Query to read data from Sheet or Named range indicator. You can use special table name indicators like [$first_sheet$] or [$1$], [$last_sheet$] or [$SomeNumber$]. For named range you can use NamedRange:NAME_FOR_RANGE";


        /// <summary>
        /// These names key the date format properties, which are registered only for non-source
        /// components.
        /// </summary>
        public const string PROP_DATE_FORMAT = "DateFormat";
        public const string PROP_DATETIME_FORMAT = "DateTimeFormat";
        public const string PROP_DATE_FORMAT_DESC = @"Custom display format for date value where time part is missing. Keep blank to use default format (e.g. yyyy-MM-dd). You can use any valid Standard or custom format specifiers. For standard Date Format use short letters (e.g. d, D, f, F, g, G...) listed here https://learn.microsoft.com/en-us/dotnet/standard/base-types/standard-date-and-time-format-strings. For custom Format specifiers (e.g. yyyy-MM-dd) use any valid values (e.g. d,dd,M,MM,MMM,MMMM,yy,yyyy,H,HH,h,hh,m,mm,s,ss,f,ff,fff,K,t,tt,T,TT,z,zzz...) from here https://learn.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings";
        public const string PROP_DATETIME_FORMAT_DESC = @"Custom display format for date/time value with time part. Keep blank to use default format (e.g. yyyy-MM-dd HH:mm:ss). You can use any valid Standard or custom format specifiers. For standard Date Format use short letters (e.g. d, D, f, F, g, G...) listed here https://learn.microsoft.com/en-us/dotnet/standard/base-types/standard-date-and-time-format-strings. For custom Format specifiers (e.g. yyyy-MM-dd) use any valid values (e.g. d,dd,M,MM,MMM,MMMM,yy,yyyy,H,HH,h,hh,m,mm,s,ss,f,ff,fff,K,t,tt,T,TT,z,zzz...) from here https://learn.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings";
        /// <summary>
        /// These defaults also serve as the GetProperty fallbacks in LoadRequestInfo; yyyy-MM-dd
        /// gives a four-digit year, two-digit month and two-digit day joined by hyphens, and the
        /// date-time form adds 24-hour hours, minutes and seconds.
        /// </summary>
        public const string PROP_DATE_FORMAT_DEFAULT = "yyyy-MM-dd";
        public const string PROP_DATETIME_FORMAT_DEFAULT = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Starts with ". " because CreateDefaultProperties appends it directly to the date and
        /// date-time descriptions, which end without a full stop.
        /// </summary>
        public const string PROP_DATETIME_FORMAT_EXTRA_DESC = @". Enter just dot (.) to use default format. This is useful when PreserveFormatting=true and you don't want to use custom format for date time cells. By default PreserveFormatting option is ignored for Int64, Date and DateTime cells and custom format is applied. All other datatypes will respect PreserveFormatting option. If you do not use format for date time then by default numeric value is displayed which you manually have to adjust first time and then PreserveFormatting option helps going forward.";
    }
}
