/*
 * Gives string keys that name UI images, so controls use a constant instead of repeating a
 * literal. Each member is a const string, so its value is copied into every assembly that uses it
 * at compile time; changing a value means rebuilding those callers as well. Some names share one
 * value and so resolve to the same image.
 */
namespace TelriTor.Common.UI.Controls
{
    public static class ImageNames
    {
        public const string EDIT = "edit";
        public const string ADD = "add";
        public const string PLAY = "play";
        public const string REFRESH = "refresh";
        public const string DELETE = "delete";


        public const string ERROR = "error";
        public const string WARNING = "warning";
        public const string INFORMATION = "information";
        public const string EXPRESSION = "expression";

        public const string LEVEL_UP = "levelup";
        public const string FOLDER_CLOSED = "folderclosed";
        public const string FOLDER_OPENED = "folderopened";
        public const string SQL_DATABASE = "database";
        public const string SQL_TABLE = "table";
        public const string ARRAY_DOC = "array";
        public const string ARRAY_VALUE = "value_array";
        public const string SQL_VIEW = "view";
        public const string FILTER = "filter";
        public const string FILTER_CLEAR = "filter_clear";
        public const string SQL_QUERY = "sql_query";
        /// <summary>
        /// Holds the same value as COLUMN below, so both names refer to one image.
        /// </summary>
        public const string SSIS_COLUMN = "column";
        /// <summary>
        /// Holds the same value as VARIABLE below, so both names refer to one image.
        /// </summary>
        public const string SSIS_VARIABLE = "variable";
        public const string SSIS_VARIABLESYS = "variable_grey";   //System
        public const string SSIS_CONNECTION = "connection";
        public const string SSIS_CONNECTION_FILE = "connection_file";
        public const string SSIS_CONNECTION_FLATFILE = "connection_flatfile";
        public const string SSIS_CONNECTION_EXCEL = "connection_excel";
        public const string SSIS_CONNECTION_AZURESTORAGE = "connection_azurestorage";
        public const string CANCEL = "cancel";
        public const string PROPERTIES = "properties";
        public const string NEW_COLUMN = "new_column";
        public const string IMPORT_SCRIPT = "import_script";
        public const string DOWN_ARROW = "down_arrow";
        public const string GREEN_CHECK = "green_check";
        public const string PASTE = "paste";
        public const string COPY = "copy";
        /// <summary>
        /// Separate from ERROR above: a different key that also differs in case from most of the
        /// others.
        /// </summary>
        public const string ERRORICON = "ErrorIcon";
        /// <summary>
        /// Unlike the constant's name, the key has a size suffix.
        /// </summary>
        public const string SAVE = "save16";
        public const string UNMAPPED = "unmapped";
        /// <summary>
        /// Duplicates the value of SSIS_VARIABLE.
        /// </summary>
        public const string VARIABLE = "variable";
        public const string UP_ARROW = "up_arrow";
        public const string NEW_VALUE_ARRAY = "new_value_array";
        public const string LINK = "link";
        public const string EXPORT_SCRIPT = "export_script";
        public const string NEW_LINK = "new_link";
        public const string FEEDBACK = "feedback";
        public const string NEW_DATASOURCE = "new_datasource";
        public const string PK = "PK";
        /// <summary>
        /// Duplicates the value of SSIS_COLUMN.
        /// </summary>
        public const string COLUMN = "column";
        public const string MAPPED = "mapped";
        public const string REMOVE = "remove";

        public const string NEW_ELEMENT = "new_element";
        public const string NEW_ATTRIBUTE = "new_attribute";
        public const string ATTRIBUTE = "attribute";

        public const string TELRITOR_SYMBOL_MID = "telritor-symbol-mid";
        public const string NEW_DOCUMENT = "new_document";
    }
}
