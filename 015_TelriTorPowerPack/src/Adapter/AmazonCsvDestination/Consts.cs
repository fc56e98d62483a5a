/*
 * Holds the registration constants the Amazon S3 CSV destination reads for its toolbox entry,
 * designer UI, icon and help link.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

using Microsoft.SqlServer.Dts.Pipeline;
using static TelriTor.PowerPack.Adapter.AmazonCsvDestination.Consts;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;


namespace TelriTor.PowerPack.Adapter.AmazonCsvDestination
{
	/// <summary>
	/// Derives from FileReaderWriterConsts, so Consts.CUR_VERSION in the component's registration
	/// attribute resolves to the inherited member.
	/// </summary>
	public class Consts : FileReaderWriterConsts
	{
		public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
		public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonCsvDestination";
		public const string CLASSNAME = "AmazonCsvDestination";
		public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Destination";
		/// <summary>
		/// Toolbox name with the ZS prefix; DISPLAY_NAME_BASE is the plain name passed to the base
		/// constructor.
		/// </summary>
		public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Destination";
		public const string CONTACT_INFO = "Amazon S3 CSV File Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvDestination.ico";
		/// <summary>
		/// Assembly-qualified name the designer uses to load the editor UI; it must match the UI
		/// assembly's name, version and key token.
		/// </summary>
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvDestination.AmazonCsvDestinationUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const string DESCRIPTION = "The Amazon S3 File Destination can be used to write data to S3 Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
	}
}
