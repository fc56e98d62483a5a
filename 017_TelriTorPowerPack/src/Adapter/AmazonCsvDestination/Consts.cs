/*
 * Holds constants for the S3 CSV destination's pipeline attribute and base constructor. The
 * support flags that the destination reads through Consts are not declared here, so they come from
 * FileReaderWriterConsts.
 */
using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.AmazonCsvDestination
{
	/// <summary>
	/// Deriving from FileReaderWriterConsts lets Consts.SupportErrorOut and the other flags resolve
	/// through this class name.
	/// </summary>
	public class Consts : FileReaderWriterConsts
	{
		public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

		public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=AmazonCsvDestination";
		public const string CLASSNAME = "AmazonCsvDestination";
		public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Destination";
		/// <summary>
		/// The toolbox name feeds the DtsPipelineComponent attribute, while DISPLAY_NAME_BASE goes
		/// to the base constructor.
		/// </summary>
		public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Destination";
		public const string CONTACT_INFO = "Amazon S3 CSV File Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvDestination.ico";
		/// <summary>
		/// This assembly-qualified type name is resolved by name and not by compile-time reference,
		/// so the type, assembly name, version and key token must match the UI assembly exactly.
		/// </summary>
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvDestination.AmazonCsvDestinationUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

		public const string DESCRIPTION = "The Amazon S3 File Destination can be used to write data to S3 Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
	}
}
