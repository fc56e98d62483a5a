/*
 * Defines the settings vocabulary and defaults of a destination component that ends a data path.
 * It lists the property names, their descriptions and their starting values for optionally writing
 * incoming rows to a delimited text file: the path, append and overwrite behaviour, separators,
 * Unicode, a header row, quoting and a date-time format. Unlike the API adapters, it has no
 * provider and carries capability flags plus a version number.
 */
using System;
using System.Linq.Expressions;
using TelriTor.PowerPack.Common;
using TelriTor.Core;
using TelriTor.PowerPack.Common.Config;
using TelriTor.PowerPack.Common.Expressions;

using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common.Converters;
using TelriTor.PowerPack.Properties;
using TelriTor.PowerPack.Helpers.Exceptions;
using TelriTor.PowerPack.Helpers;

namespace TelriTor.PowerPack.Adapter.TrashDestination
{
    public static class Consts
    {
        /// <summary>
        /// Uses the SSIS pipeline ComponentType enum to mark the component as a destination
        /// adapter.
        /// </summary>
        public const Microsoft.SqlServer.Dts.Pipeline.ComponentType COMP_TYPE = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=TrashDestination";

        // Main Info
        public const string CLASSNAME = "TrashDestination";
        public const string DISPLAY_NAME_BASE = "Trash Destination";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Trash Destination";
        /// <summary>
        /// A single string with semicolon-separated parts: the component name, an ownership notice,
        /// the product name and a support address.
        /// </summary>
        public const string CONTACT_INFO = "Trash Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.TrashDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.TrashDestination.TrashDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string DESCRIPTION =
            "The trash destination is used to create dummy destination which ends data path without any processing.";

        /// <summary>
        /// An integer version; changing it may affect how older saved settings are treated by code
        /// that compares against it.
        /// </summary>
        public const int CUR_VERSION = 2;

        /// <summary>
        /// These four flags have no initializer and the class has no static constructor, so each
        /// reads as false.
        /// </summary>
        public static readonly bool SupportConnection;
        public static readonly bool SupportErrorOut;
        public static readonly bool SupportExternalMetadata;
        public static readonly bool IsAsyncTransform;


        /// <summary>
        /// Saving to a file is off by default; the file settings below only come into play when it
        /// is on.
        /// </summary>
        public const string PROP_SAVEDATATOFILE = "SaveDataToFile";
        public const string PROP_SAVEDATATOFILE_DESC = "Indicates if you want to save input data to comma separated text file";
        public const bool DEFAULT_SAVEDATATOFILE = false;


        public const string PROP_APPEND = "Append";
        public const string PROP_APPEND_DESC = "Append data to file";
        /// <summary>
        /// Naming differs from its neighbours: this default is PROP_APPEND_DEFAULT, not
        /// DEFAULT_APPEND.
        /// </summary>
        public const bool PROP_APPEND_DEFAULT = false;

        public const string PROP_COLUMNSEPARATOR = "ColumnSeparator";
        public const string PROP_COLUMNSEPARATOR_DESC = "ColumnSeparator";
        public const string DEFAULT_COLUMNSEPARATOR = ",";

        public const string PROP_FILEPATH = "FilePath";
        public const string PROP_FILEPATH_DESC = "File path where you want to save data";
        /// <summary>
        /// Empty by default, so a path has to be given before anything can be written.
        /// </summary>
        public const string DEFAULT_FILEPATH = "";

        public const string PROP_OVERWRITE = "OverwriteFileIfExists";
        public const string PROP_OVERWRITE_DESC = "Indicates whether you want to overwrite target file if exists";
        /// <summary>
        /// Overwrite defaults to true while Append defaults to false; both describe what happens
        /// when the target file already exists.
        /// </summary>
        public const bool DEFAULT_OVERWRITE = true;

        public const string PROP_ROWSEPARATOR = "RowSeparator";
        public const string PROP_ROWSEPARATOR_DESC = "RowSeparator";
        /// <summary>
        /// The literal text {NEWLINE}, not a line-break character.
        /// </summary>
        public const string DEFAULT_ROWSEPARATOR = "{NEWLINE}";

        public const string PROP_SUPPORTUNICODE = "SupportUnicode";
        public const string PROP_SUPPORTUNICODE_DESC = "SupportUnicode";
        public const bool DEFAULT_SUPPORTUNICODE = true;

        public const string PROP_COLUMNNAMESINFIRSTROW = "ColumnNamesInFirstRow";
        public const string PROP_COLUMNNAMESINFIRSTROW_DESC = "ColumnNamesInFirstRow";
        public const bool DEFAULT_COLUMNNAMESINFIRSTROW = true;

        public const string PROP_QUOTEDATAIFNEEDED = "QuoteDataIfNeeded";
        public const string PROP_QUOTEDATAIFNEEDED_DESC = "QuoteDataIfNeeded";
        public const bool DEFAULT_QUOTEDATAIFNEEDED = true;


        public const string PROP_DATETIME_FORMAT = "DateTimeFormat";
        public const string PROP_DATETIME_FORMAT_DESC = "Date time format string for any column with DT_DBDATETIME, DT_DBDATETIME2 or DB_DATE format";
        /// <summary>
        /// A .NET custom format: MM is the zero-padded month, mm is minutes, and HH is the 24-hour
        /// clock, so 2:07:09 pm prints as 14:07:09. There is no fraction specifier, so sub-second
        /// digits are not written.
        /// </summary>
        public const string DEFAULT_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
    }
}
