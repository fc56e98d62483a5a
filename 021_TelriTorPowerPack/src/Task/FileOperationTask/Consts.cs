/*
 * Constants for the advanced file-system task: help texts for encoding, search-replace and source
 * path, then the identity block, then texts for action, result variable, path and overwrite
 * options. CAT_SEARCH is a category title rather than a description; the other strings are help
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace TelriTor.PowerPack.Task.FileOperationTask
{
    public static class Consts
    {
        /// <summary>
        /// The text limits encoding to three actions: create new file, change encoding and
        /// search-replace.
        /// </summary>
        public const string PROP_ENCODING = "Encoding for target file (Only valid for Create new file, Change Encoding, Search Replace options)";
        public const string PROP_SEARCH_IGNORE_CASE_DESC = "By default search is case sensitive. Check this option if you want to do case case-insensitive search";
        /// <summary>
        /// The doubled backslashes keep \r, \n, \t, \0 and \v as literal two-character text in the
        /// shown help, rather than turning them into control characters.
        /// </summary>
        public const string PROP_SEARCH_MODE_DESC = "Search mode (e.g. Normal, Extended or Regular Expression). In extended mode search/replace you can specify whitespace characters such as \\r or carriage return, \\n for new line, \\t for tab, \\0 for NULL and \\v for vertical tab. In Regular expression search you can spe";
        public const string PROP_REPLACE_STRING_DESC = "New string you want to replace with";
        public const string CAT_SEARCH = "Search Settings";
        public const string PROP_SEARCH_STRING_DESC = "String or pattern you want to search in file content";
        /// <summary>
        /// Offers the same three source options as the compression task: direct path or pattern,
        /// connection, or variable.
        /// </summary>
        public const string PROP_SOURCE_PATH_DESC = "Source path or pattern";
        public const string PROP_SOURCE_CONNECTION_DESC = "Connection name which holds source path";
        public const string PROP_SOURCE_PATH_VARIABLE_DESC = "Variable name which holds source path/pattern";

        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=FileOperationTask";
        public const string CLASSNAME = "FileOperationTask";
        public const string DISPLAY_NAME_BASE = "Advanced File System Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Advanced File System Task";
        public const string CONTACT_INFO = "Advanced File System Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.FileOperationTask.ico";

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.FileOperationTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Advanced File System Task can be used to perform various operations related to files and folders (e.g. copy, move, delete, get properties).";
        public const string PROP_STORAGE_PERMISSION_DESC = "Specifies permission for file";
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what action you want to perform";
        /// <summary>
        /// Per the text, storing a list from a Get action needs an Object-typed SSIS variable.
        /// </summary>
        public const string PROP_RESULT_VARIABLE_DESC = "Variable which holds result of Get Property action or Get List As ADO.net table action. Variable has to be object datatype if you are storing list returned from Get action.";
        public const string PROP_PATHACCESS_MODE_DESC = "Path access mode for file/folder";
        public const string PROP_RECURSIVE_OPTION_DESC = "Specifies how to handle scanning of items";
        public const string PROP_STORAGE_TARGET_DESC = "Specifies target path";
        public const string PROP_OVERWRITE_OPTION_DESC = "Specifies how to handle overwrite action";
        public const string PROP_CREATEMISSINGTARGETFOLDER_DESC = "Specify this option if you want to create target folder automatically if its missing";
        /// <summary>
        /// Holds help text despite lacking the _DESC suffix; it is the same string as
        /// CompressionTask's PROP_CONTINUE_ON_ERROR.
        /// </summary>
        public const string PROP_CONTINUE_ON_ERROR = "Continue on error if source file/folder is missing";
    }
}
