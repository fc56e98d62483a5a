/*
 * Collects the advanced file system task's constants: search-and-replace settings grouped under
 * CAT_SEARCH, source path texts, and identity strings. It also describes action, result variable,
 * path access, recursion, target, overwrite handling, missing-folder creation and error handling.
 * Member order in a static class of constants has no effect, so the mixed grouping only affects
 * reading.
 */
namespace TelriTor.PowerPack.Task.FileOperationTask
{
    public static class Consts
    {
        /// <summary>
        /// Encoding applies to only three actions: creating a new file, changing encoding, and
        /// search/replace.
        /// </summary>
        public const string PROP_ENCODING="Encoding for target file (Only valid for Create new file, Change Encoding, Search Replace options)";
        public const string PROP_SEARCH_IGNORE_CASE_DESC="By default search is case sensitive. Check this option if you want to do case case-insensitive search";
        /// <summary>
        /// The doubled backslashes are C# escapes, so users read \r, \n, \t, \0 and \v as
        /// two-character sequences. Extended mode turns these into carriage return, newline, tab,
        /// NULL and vertical tab.
        /// </summary>
        public const string PROP_SEARCH_MODE_DESC="Search mode (e.g. Normal, Extended or Regular Expression). In extended mode search/replace you can specify whitespace characters such as \\r or carriage return, \\n for new line, \\t for tab, \\0 for NULL and \\v for vertical tab. In Regular expression search you can spe";
        public const string PROP_REPLACE_STRING_DESC="New string you want to replace with";
        public const string CAT_SEARCH="Search Settings";
        public const string PROP_SEARCH_STRING_DESC="String or pattern you want to search in file content";
public const string PROP_SOURCE_PATH_DESC="Source path or pattern";
        public const string PROP_SOURCE_CONNECTION_DESC="Connection name which holds source path";
        public const string PROP_SOURCE_PATH_VARIABLE_DESC="Variable name which holds source path/pattern";
public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=FileOperationTask";
        public const string CLASSNAME = "FileOperationTask";
        public const string DISPLAY_NAME_BASE = "Advanced File System Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Advanced File System Task";
        public const string CONTACT_INFO = "Advanced File System Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.FileOperationTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.FileOperationTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Advanced File System Task can be used to perform various operations related to files and folders (e.g. copy, move, delete, get properties).";
        public const string PROP_STORAGE_PERMISSION_DESC = "Specifies permission for file";
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what action you want to perform";
        /// <summary>
        /// The result variable must be of object type when it receives a list, because the list
        /// comes back as an ADO.NET table. The text gives no such type rule for a Get Property
        /// result.
        /// </summary>
        public const string PROP_RESULT_VARIABLE_DESC = "Variable which holds result of Get Property action or Get List As ADO.net table action. Variable has to be object datatype if you are storing list returned from Get action.";
        public const string PROP_PATHACCESS_MODE_DESC = "Path access mode for file/folder";
        public const string PROP_RECURSIVE_OPTION_DESC = "Specifies how to handle scanning of items";
        public const string PROP_STORAGE_TARGET_DESC = "Specifies target path";
        public const string PROP_OVERWRITE_OPTION_DESC = "Specifies how to handle overwrite action";
        public const string PROP_CREATEMISSINGTARGETFOLDER_DESC = "Specify this option if you want to create target folder automatically if its missing";
        /// <summary>
        /// This option covers only a source file or folder that is missing.
        /// </summary>
        public const string PROP_CONTINUE_ON_ERROR = "Continue on error if source file/folder is missing";
    }

}
