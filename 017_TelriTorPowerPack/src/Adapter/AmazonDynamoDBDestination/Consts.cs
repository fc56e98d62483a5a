/*
 * Holds static constants for the DynamoDB destination: attribute metadata, the description of the
 * raw-document column, runtime connection text and the support flags used by the base constructor.
 * The component reads CUR_VERSION, COMP_TYPE, the names, icon, UI type, help link,
 * PROP_RUNTIMECONNECTION_DESC and COL_RAW_DOCUMENT_DESC from here.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination
{
	public static class Consts
	{
		public const int CUR_VERSION = 1;

		/// <summary>
		/// This text is returned by the component's PortDescription, so users see it on the
		/// raw-document port; it states that mapping this column causes all other mappings to be
		/// ignored.
		/// </summary>
		public const string COL_RAW_DOCUMENT_DESC = "This column is used to map input JSON Document. When this column is mapped input must contain JSON Document you want to load in target DynamoDB Table. All other mappings are ignored when this column is mapped.";
		public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

		public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=AmazonDynamoDBDestination";
		public const string CLASSNAME = "AmazonDynamoDBDestination";
		public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Destination";
		public const string DESCRIPTION = "The Amazon DynamoDB Destination is used to write data to Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB Destination";
		public const string CONTACT_INFO = "Amazon DynamoDB Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBDestination.ico";

		/// <summary>
		/// The assembly-qualified UI type name is resolved as a string, so it must match the UI
		/// class and assembly identity exactly.
		/// </summary>
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination.AmazonDynamoDBDestinationUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

		/// <summary>
		/// PROP_RUNTIMECONNECTION and CONNTYPE hold the same value, but the component takes its
		/// connection type from NoSQLRuntimeConnection.CONNTYPE instead.
		/// </summary>
		public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
		public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";
		public const string CONNTYPE = "ZS-AWS-STORAGE";
		public const string COL_PROP_MYPROP1 = "ssss";
		public const string COL_PROP_MYPROP1_DESC = "";

		/// <summary>
		/// The four flags go positionally to the base constructor in the order error output,
		/// connection, external metadata, async.
		/// </summary>
		public static readonly bool SupportConnection = true;
		public static readonly bool SupportErrorOut = true;
		public static readonly bool SupportExternalMetadata = true;
		public static readonly bool IsAsyncTransform = false;
	}
}
