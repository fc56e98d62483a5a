/*
 * Holds description texts for cloud storage task settings as compile-time string constants with no
 * state. They cover error handling, parallel transfer, source and target, recursion and overwrite
 * handling, content type detection, tags, metadata and transfer safeguards.
 */
using System;
using System.Threading.Tasks;

namespace TelriTor.PowerPack.Task
{
    public static class CloudStorageConsts
    {
        public const string PROP_CONTINUE_ON_ERROR_DESC = "This option prevents task failure on error such as transfer of file(s) failed for some reason, delete operation failed for few files.";
        /// <summary>
        /// Holds description text despite lacking the _DESC suffix; the setting it describes is how
        /// many files move at once on separate threads.
        /// </summary>
        public const string PROP_MAX_CONCURRENT_XFER = "Specifies how many files can be transferred same time using multiple threads.";
        public const String PROP_RESULT_VARIABLE_DESC = "";

        public const string PROP_PATHACCESS_MODE_DESC = "";
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what storage action you want to perform";
        public const string PROP_STORAGE_CONN_DESC = "Connection for Storage account";
        public const string PROP_STORAGE_SOURCE_DESC = "Specifies storage source";
        public const String PROP_RECURSIVE_OPTION_DESC = "Specifies how to handle scanning of items";
        public const string PROP_STORAGE_TARGET_DESC = "Specifies storage target";
        public const String PROP_OVERWRITE_OPTION_DESC = "Specifies how to handle overwrite action";
        public const String PROP_CREATEMISSINGTARGETFOLDER_DESC = "Specify this option if you want to create target folder automatically if its missing";

        public const String PROP_CONTENTTYPE_AUTOSET_DESC = "Automatically set content type based on file extension";
        /// <summary>
        /// Expects one extension mapping per line in the form *.ext=type. For example, the two
        /// lines *.txt=text/plain and *.csv=text/csv map two extensions, and by the next text an
        /// undetected type falls back to the default content type.
        /// </summary>
        public const string PROP_CONTENTTYPE_CUSTOM_VALUE_DESC = "Custom content types for specified extension(s) in the following format (e.g. => *.txt=text/plain) Make sure you each entry is placed in new line.";
        public const string PROP_CONTENTTYPE_DEFAULT_VALUE_DESC = "Default content type when system failed to detect correct content type.";

        /// <summary>
        /// Placeholders in the {{User::MyVarName}} form may appear in either the key or the value,
        /// and the metadata text below allows the same.
        /// </summary>
        public const string PROP_TAGS_KEY_VALUE_DESC = "Specified tags you want to add for new/changed files. You may use SSIS variable in the key or value field to make things dynamic (Use placeholders anywhere in the text using this format {{User::MyVarName}} )";
        public const string PROP_ENABLE_TAGS_UPDATE_DESC = "Check this option if you want to enable tags update.";

        public const string PROP_METADATA_KEY_VALUE_DESC = "Specified Metadata you want to add for new/changed files. You may use SSIS variable in the key or value field to make things dynamic (Use placeholders anywhere in the text using this format {{User::MyVarName}} )";
        public const string PROP_METADATA_OVERWRITEOPTION_DESC = "Specifies how you want to handle metadata update/insert for existing key/value pair.";
        public const string PROP_ENABLE_METADATA_UPDATE_DESC = "Check this option if you want to enable metadata update.";

        public const String PROP_THROW_ERROR_IF_SOURCE_NOTFOUND = "Throw error if source file/folder is missing";
        public const String PROP_DELETE_SOURCE_AFTER_TRANSFER = "Delete source file after file is transferred successfully";
        /// <summary>
        /// With this option on, an upload of data.zip is written as data.zip.partial and renamed to
        /// data.zip only when done. A reader watching for the real name therefore never opens a
        /// half-written file.
        /// </summary>
        public const String PROP_USE_PARTIAL_EXT_WHILE_TRANSFER = "Use .partial extension for during transfer (e.g. data.zip.partial). After Upload/download is done file is renamed back to the original name (e.g. data.zip). This option is useful when you have a consumer process which sometimes starts reading partial file while you are in the middle of uploading or downloading. This can create an issue of reading partial file. Enabling this option ensures that file is only available by its real name once its fully transferred.";
    }
}
