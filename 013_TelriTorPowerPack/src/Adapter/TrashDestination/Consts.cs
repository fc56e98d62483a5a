/*
 * Gathers the settings of a destination that ends a data flow path without processing rows:
 * capability flags, component type, names, icon and UI type, a version number, and the property
 * names, descriptions and defaults for optionally writing incoming rows to a delimited text file.
 */
using System;
using TelriTor.PowerPack.Common.UI;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.TrashDestination
{
	/// <summary>
	/// Constant values used in Adapter
	/// </summary>
	public static class Consts
	{
		/// <summary>
		/// These flags are static readonly rather than const, so they are read at run time when the
		/// class initializes, not copied into callers at compile time. Changing one needs no
		/// rebuild of referencing code.
		/// </summary>
		public static readonly bool SupportConnection = false;
		public static readonly bool SupportErrorOut = false;
		public static readonly bool SupportExternalMetadata = false;
		public static readonly bool IsAsyncTransform = false;

		public const string PROP_DATETIME_FORMAT = "DateTimeFormat";
		public const string PROP_DATETIME_FORMAT_DESC = "Date time format string for any column with DT_DBDATETIME, DT_DBDATETIME2 or DB_DATE format";
		/// <summary>
		/// .NET custom format with a four-digit year, two-digit month and day, and a 24-hour time.
		/// HH rather than hh makes two in the afternoon render as 14, not 02.
		/// </summary>
		public const string DEFAULT_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

		public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

		/// <summary>
		/// Unlike the API adapters, the help address is built by concatenation and carries a query
		/// parameter naming this component.
		/// </summary>
		public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help" + "&src=TrashDestination";
		
		public const string CLASSNAME = "TrashDestination";
		public const string DISPLAY_NAME_BASE = "Trash Destination";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Trash Destination";
		public const string CONTACT_INFO = "Trash Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
		/// <summary>
		/// Uses Resources.Adapter rather than the Resources.Api.Adapter prefix of the API adapters,
		/// so the resource name ends in Adapter.TrashDestination.ico.
		/// </summary>
		public const string ICO_FILE = "TelriTor.PowerPack.Resources." + "Adapter" + "." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.TrashDestination.TrashDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

		public const string DESCRIPTION = "The trash destination is used to create dummy destination which ends data path without any processing.";
		public const int CUR_VERSION = 2;
		public const string PROP_SAVEDATATOFILE = "SaveDataToFile";
		public const string PROP_SAVEDATATOFILE_DESC = "Indicates if you want to save input data to comma separated text file";
		public const bool DEFAULT_SAVEDATATOFILE = false;

		public const string PROP_APPEND = "Append";
		public const string PROP_APPEND_DESC = "Append data to file";
		/// <summary>
		/// This default uses a _DEFAULT suffix, while the other properties here use a DEFAULT_
		/// prefix, so search for both forms when adding or renaming a property.
		/// </summary>
		public const bool PROP_APPEND_DEFAULT = false;

		public const string PROP_COLUMNSEPARATOR = "ColumnSeparator";
		public const string PROP_COLUMNSEPARATOR_DESC = "ColumnSeparator";
		public const string DEFAULT_COLUMNSEPARATOR = ",";

		public const string PROP_FILEPATH = "FilePath";
		public const string PROP_FILEPATH_DESC = "File path where you want to save data";
		public const string DEFAULT_FILEPATH = "";

		public const string PROP_OVERWRITE = "OverwriteFileIfExists";
		public const string PROP_OVERWRITE_DESC = "Indicates whether you want to overwrite target file if exists";
		public const bool DEFAULT_OVERWRITE = true;

		public const string PROP_ROWSEPARATOR = "RowSeparator";
		public const string PROP_ROWSEPARATOR_DESC = "RowSeparator";
		/// <summary>
		/// The default is the literal placeholder text {NEWLINE}, not an actual line-break
		/// character.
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

	}

}
