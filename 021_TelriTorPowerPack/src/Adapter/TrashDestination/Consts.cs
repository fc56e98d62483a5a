using System;
using Microsoft.SqlServer.Dts.Pipeline;


namespace TelriTor.PowerPack.Adapter.TrashDestination
{
    /// <summary>
    /// Fixed identity and property keys for the trash destination, a destination that ends a data
    /// path without processing rows.
    /// </summary>
    public static class Consts
    {
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=TrashDestination";

        /// <summary>
        /// Metadata version of the component; a change to the stored properties needs this raised
        /// so existing packages can be told apart.
        /// </summary>
        public const int CUR_VERSION = 2;

        public const string CLASSNAME = "TrashDestination";
        public const string DISPLAY_NAME_BASE = "Trash Destination";  // e.g. Google Feed Source
        public const string DISPLAY_NAME_TOOLBOX = "ZS Trash Destination";  // e.g. ZS Google Feed Source
        public const string CONTACT_INFO = "Trash Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.TrashDestination.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        /// <summary>
        /// Assembly-qualified type name of the editor, so it must match the UI assembly name,
        /// version and public key token exactly or the editor will not load.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.TrashDestination.TrashDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = @"The trash destination is used to create dummy destination which ends data path without any processing.";
        /// <summary>
        /// The component takes no connection manager, yet offers an error output and keeps external
        /// metadata.
        /// </summary>
        public static readonly bool SupportConnection = false;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform=false;

        /// <summary>
        /// Property keys are stored in packages by name; renaming one detaches values saved under
        /// the old key.
        /// </summary>
        public const string PROP_DATETIME_FORMAT = "DateTimeFormat";
        public const string PROP_DATETIME_FORMAT_DESC = "Date time format string for any column with DT_DBDATETIME, DT_DBDATETIME2 or DB_DATE format";
        /// <summary>
        /// Applied to DT_DBDATETIME, DT_DBDATETIME2 and date columns when written as text, e.g.
        /// 2017-03-05 14:07:09.
        /// </summary>
        public const string DEFAULT_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss"; 
   


        /// <summary>
        /// Indicates if you want to save input data to comma separated text file
        /// </summary>
        public const string PROP_SAVEDATATOFILE = "SaveDataToFile";
        public const string PROP_SAVEDATATOFILE_DESC = "Indicates if you want to save input data to comma separated text file";
        /// <summary>
        /// Off by default, so rows are discarded unless file output is turned on.
        /// </summary>
        public const bool DEFAULT_SAVEDATATOFILE = false;

        /// <summary>
        /// Append data to file
        /// </summary>
        public const string PROP_APPEND = "Append";
        public const string PROP_APPEND_DESC = "Append data to file";
        public const bool PROP_APPEND_DEFAULT = false;

        /// <summary>
        /// Use , or ; or | or /t to make it simple in UI we can keep defined list e.g. •    ,	Comma •    /t	Tab •	;	Semicolon •	|	Pipe
        /// </summary>
        public const string PROP_COLUMNSEPARATOR = "ColumnSeparator";
        public const string PROP_COLUMNSEPARATOR_DESC = "ColumnSeparator";
        /// <summary>
        /// Comma by default; the summary above lists comma, tab, semicolon and pipe as the choices.
        /// </summary>
        public const string DEFAULT_COLUMNSEPARATOR = ",";

        /// <summary>
        /// Supports expression e.g. /Folder/data-{Date:MM}.csv  or just /Folder/data-2017.csv etc)
        /// </summary>
        public const string PROP_FILEPATH = "FilePath";
        public const string PROP_FILEPATH_DESC = "File path where you want to save data";
        /// <summary>
        /// Empty by default, so a path must be given once file output is turned on.
        /// </summary>
        public const string DEFAULT_FILEPATH = "";

        /// <summary>
        /// Indicates whether you want to overwrite target file if exists
        /// </summary>
        public const string PROP_OVERWRITE = "OverwriteFileIfExists";
        public const string PROP_OVERWRITE_DESC = "Indicates whether you want to overwrite target file if exists";
        /// <summary>
        /// Overwrite is on by default.
        /// </summary>
        public const bool DEFAULT_OVERWRITE = true;

        /// <summary>
        /// Use NEWLINE or enter special rules if multiple character row delimiter
        /// </summary>
        public const string PROP_ROWSEPARATOR = "RowSeparator";
        public const string PROP_ROWSEPARATOR_DESC = "RowSeparator";
        /// <summary>
        /// A placeholder token rather than literal characters.
        /// </summary>
        public const string DEFAULT_ROWSEPARATOR = "{NEWLINE}";

        /// <summary>
        /// SupportUnicode
        /// </summary>
        public const string PROP_SUPPORTUNICODE = "SupportUnicode";
        public const string PROP_SUPPORTUNICODE_DESC = "SupportUnicode";
        public const bool DEFAULT_SUPPORTUNICODE = true;

        /// <summary>
        /// ColumnNamesInFirstRow
        /// </summary>
        public const string PROP_COLUMNNAMESINFIRSTROW = "ColumnNamesInFirstRow";
        public const string PROP_COLUMNNAMESINFIRSTROW_DESC = "ColumnNamesInFirstRow";
        public const bool DEFAULT_COLUMNNAMESINFIRSTROW = true;
        /// <summary>
        /// QuoteDataIfNeeded
        /// </summary>
        public const string PROP_QUOTEDATAIFNEEDED = "QuoteDataIfNeeded";
        public const string PROP_QUOTEDATAIFNEEDED_DESC = "QuoteDataIfNeeded";
        public const bool DEFAULT_QUOTEDATAIFNEEDED = true;
    }
}
