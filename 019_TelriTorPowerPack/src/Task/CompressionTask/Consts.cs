/*
 * Supplies the constants for the compression task. Besides the identity strings, it holds
 * description texts for archive settings: comment, thread count, compression method and level,
 * header verification, encryption, archive format and Zip64. It also describes the source, target,
 * overwrite, folder creation and error handling options. The source path can be given three ways:
 * a direct path or pattern, a connection, or a variable.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Task.Common;
using TelriTor.PowerPack.Task.Common.Attributes;

namespace TelriTor.PowerPack.Task.CompressionTask
{
    public static class Consts
    {
        public const string PROP_COMMENT_DESC = "Comment for the whole ZIP archive";
        /// <summary>
        /// The thread count is described as a number of parallel compressors, speeding up
        /// compression by using several CPU cores.
        /// </summary>
        public const string PROP_THREADS_DESC = "Sets the number of parallel compressors to use when compressing data. Multiple compressors take advantage of modern multi-core CPUs and substantially enhance compression speed.";

        public const string PROP_COMPRESSION_METHOD_DESC = "Compression method to be used";


        /// <summary>
        /// Describes the level as a speed-versus-size trade-off. FastCompression finishes sooner
        /// but gives a larger archive, and BestCompression gives a smaller archive but takes
        /// longer.
        /// </summary>
        public const string PROP_COMPRESSION_LEVEL_DESC = "Gets or sets the compression level to be used by Add(String) and AddFile(String) methods. Pick right option to balance speed vs size. For example FastCompression can reduce time to compress but wont give you good compression ration. On the other end BestCompression will give you high compression ration but will take longer to compress. Choose right setting based on your need.";


        /// <summary>
        /// Setting verification to None is described as letting the task carry on with a malformed
        /// Zip file instead of failing.
        /// </summary>
        public const string PROP_COMPRESSION_VERIFICATION_MODE_DESC = "Gets or sets the compression header verification mode. Change this to None (Do not verify) if you have malformed Zip file and you like to continue operation without failing.";

        public const string PROP_ENCRYPTION_ALGORITHM_DESC = "Specifies the encryption algorithm used to encrypt data.";

        public const string PROP_PASSWORD_DESC = "Specifies the encryption algorithm used to encrypt data.";

        public const string PROP_ARCHIVE_FORMAT_DESC = "Compression file format";
        /// <summary>
        /// These three source texts match the file operation task's source texts word for word.
        /// </summary>
        public const string PROP_SOURCE_PATH_DESC = "Source path or pattern";
        public const string PROP_SOURCE_CONNECTION_DESC = "Connection name which holds source path";
        public const string PROP_SOURCE_PATH_VARIABLE_DESC = "Variable name which holds source path/pattern";



        /// <summary>
        /// Zip64 is what allows a file over 4 GB inside a Zip archive. The text marks the option as
        /// not valid when the GZip format is chosen.
        /// </summary>
        public const string PROP_SUPPORT_LARGER_THAN4_GB_DESC = "This option invokes Zip64 Module which allows to add larger than 4GB file in Zip archive. This option is not valid if you select GZip format.";



        /// <summary>
        /// The identity block. CUR_VERSION is 1 here, as in every task's Consts class in this set.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=CompressionTask";
        public const string CLASSNAME = "CompressionTask";
        public const string DISPLAY_NAME_BASE = "Compression Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Compression Task";
        public const string CONTACT_INFO = "Compression Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.CompressionTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.CompressionTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Performs compression related operations such as Zip/Unzip files.";

        /// <summary>
        /// From here down, the action, path access mode, recursion, target, overwrite, folder
        /// creation and continue-on-error texts match those in the file operation task word for
        /// word.
        /// </summary>
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what action you want to perform";
        public const string PROP_PATHACCESS_MODE_DESC = "Path access mode for file/folder";
        public const string PROP_RECURSIVE_OPTION_DESC = "Specifies how to handle scanning of items";
        public const string PROP_STORAGE_TARGET_DESC = "Specifies target path";
        public const string PROP_OVERWRITE_OPTION_DESC = "Specifies how to handle overwrite action";
        public const string PROP_CREATEMISSINGTARGETFOLDER_DESC = "Specify this option if you want to create target folder automatically if its missing";
        /// <summary>
        /// Unlike its neighbours, this name has no _DESC suffix, though it also holds a description
        /// text.
        /// </summary>
        public const string PROP_CONTINUE_ON_ERROR = "Continue on error if source file/folder is missing";

    }
}
