/*
 * Holds static constants for the S3 CSV source: registration metadata for the pipeline attribute,
 * and the support flags read by the source's base constructor. Unlike the destination's Consts,
 * this class declares its own flags instead of inheriting them.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System;
using System.IO;

namespace TelriTor.PowerPack.Adapter.AmazonCsvSource
{
	public static class Consts
	{
		/// <summary>
		/// CUR_VERSION feeds the attribute's CurrentVersion, so it must stay a compile-time
		/// constant.
		/// </summary>
		public const int CUR_VERSION = 1;

		public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

		public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=AmazonCsvSource";
		public const string CLASSNAME = "AmazonCsvSource";
		public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Source";
		/// <summary>
		/// The description is shown as the component's description through both the attribute and
		/// the base constructor.
		/// </summary>
		public const string DESCRIPTION = "The Csv source for Amazon Storage can be used to Parse/read CSV files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Source";
		public const string CONTACT_INFO = "Amazon S3 CSV File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvSource.ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvSource.AmazonCsvSourceUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

		/// <summary>
		/// The base constructor takes the flags in the order error output, connection, external
		/// metadata, async, which is not their order here, so they are matched by name.
		/// </summary>
		public static readonly bool SupportConnection = true;
		public static readonly bool SupportErrorOut = true;
		public static readonly bool SupportExternalMetadata = true;
		/// <summary>
		/// False marks the component as synchronous toward the base constructor, since it is passed
		/// as the IsAsyncTransform argument.
		/// </summary>
		public static readonly bool IsAsyncTransform = false;
	}
}
