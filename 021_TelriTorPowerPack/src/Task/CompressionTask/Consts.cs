/*
 * Constants for the compression task: property help texts first, then the identity and display
 * values, then texts for the action, path and overwrite options. Several later strings repeat ones
 * in the file-operation task's Consts word for word, but each namespace keeps its own copy.
 */
namespace TelriTor.PowerPack.Task.CompressionTask
{
    public static class Consts
    {
        public const string PROP_COMMENT_DESC = "Comment for the whole ZIP archive";
        public const string PROP_THREADS_DESC = "Sets the number of parallel compressors to use when compressing data. Multiple compressors take advantage of modern multi-core CPUs and substantially enhance compression speed.";
        public const string PROP_COMPRESSION_METHOD_DESC = "Compression method to be used";
        public const string PROP_COMPRESSION_LEVEL_DESC = "Gets or sets the compression level to be used by Add(String) and AddFile(String) methods. Pick right option to balance speed vs size. For example FastCompression can reduce time to compress but wont give you good compression ration. On the other end BestCompression will give you high compression ration but will take longer to compress. Choose right setting based on your need.";
        public const string PROP_COMPRESSION_VERIFICATION_MODE_DESC = "Gets or sets the compression header verification mode. Change this to None (Do not verify) if you have malformed Zip file and you like to continue operation without failing.";

        public const string PROP_ENCRYPTION_ALGORITHM_DESC = "Specifies the encryption algorithm used to encrypt data.";
        public const string PROP_PASSWORD_DESC = "Specifies the encryption algorithm used to encrypt data.";
        public const string PROP_ARCHIVE_FORMAT_DESC = "Compression file format";
        /// <summary>
        /// Describes three ways to supply the source: a direct path or wildcard pattern, a
        /// connection that holds the path, or a variable that holds the path or pattern.
        /// </summary>
        public const string PROP_SOURCE_PATH_DESC = "Source path or pattern";
        public const string PROP_SOURCE_CONNECTION_DESC = "Connection name which holds source path";
        public const string PROP_SOURCE_PATH_VARIABLE_DESC = "Variable name which holds source path/pattern";
        /// <summary>
        /// The text limits this option to the Zip format, not GZip. Zip64 is the Zip extension that
        /// lifts the classic format's 4 GB per-file size limit.
        /// </summary>
        public const string PROP_SUPPORT_LARGER_THAN4_GB_DESC = "This option invokes Zip64 Module which allows to add larger than 4GB file in Zip archive. This option is not valid if you select GZip format.";

        /// <summary>
        /// The identity block starts here; CLASSNAME and the src value inside HELP_URL both read
        /// CompressionTask.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=CompressionTask";
        public const string CLASSNAME = "CompressionTask";
        public const string DISPLAY_NAME_BASE = "Compression Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Compression Task";
        public const string CONTACT_INFO = "Compression Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.CompressionTask.ico";
        /// <summary>
        /// The editor's full assembly identity; its version and token must match the installed
        /// editor assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.CompressionTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Performs compression related operations such as Zip/Unzip files.";
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what action you want to perform";
        public const string PROP_PATHACCESS_MODE_DESC = "Path access mode for file/folder";
        public const string PROP_RECURSIVE_OPTION_DESC = "Specifies how to handle scanning of items";
        public const string PROP_STORAGE_TARGET_DESC = "Specifies target path";
        public const string PROP_OVERWRITE_OPTION_DESC = "Specifies how to handle overwrite action";
        public const string PROP_CREATEMISSINGTARGETFOLDER_DESC = "Specify this option if you want to create target folder automatically if its missing";
        /// <summary>
        /// Holds help text even though its name lacks the _DESC suffix that the neighbouring
        /// description constants use.
        /// </summary>
        public const string PROP_CONTINUE_ON_ERROR = "Continue on error if source file/folder is missing";
    }
}
