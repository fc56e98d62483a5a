/*
 * Holds static constants for the DynamoDB source: attribute metadata, runtime connection text,
 * query help examples and the support flags passed to the base constructor. The layout matches the
 * destination's Consts apart from the query examples.
 */
using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBSource
{
	public static class Consts
	{
		public const int CUR_VERSION = 1;

		public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

		public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=AmazonDynamoDBSource";
		public const string CLASSNAME = "AmazonDynamoDBSource";
		public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Source";
		public const string DESCRIPTION = "The Amazon DynamoDB source is used to read NoSQL data storage from Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB Source";
		public const string CONTACT_INFO = "Amazon DynamoDB Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBSource.ico";

		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBSource.AmazonDynamoDBSourceUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

		/// <summary>
		/// PROP_RUNTIMECONNECTION and CONNTYPE repeat the same string, while the component builds
		/// its connection from NoSQLRuntimeConnection.CONNTYPE and only uses the description here.
		/// </summary>
		public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
		public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";
		public const string CONNTYPE = "ZS-AWS-STORAGE";
		public const string COL_PROP_MYPROP1 = "ssss";
		public const string COL_PROP_MYPROP1_DESC = "";

		/// <summary>
		/// Sample queries are joined with CRLF. SCAN examples filter on any column, optionally with
		/// LIMIT. QUERY examples pair equality on a hash key with a range-key condition, optionally
		/// naming an INDEX. The last two lines differ only in bracket-quoting an index name that
		/// contains a hyphen. Two blank lines separate the samples from the closing line that
		/// points to the documentation.
		/// </summary>
		public const string HELP_QUERY_EXAMPLES =
			"select * from mytable where SomeColumn > 55 WITH(SCAN)\r\n" +
			"select * from mytable where SomeColumn > 55 WITH(SCAN, LIMIT=1000)\r\n" +
			"select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' WITH(QUERY)\r\n" +
			"select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=idxPhone)\r\n" +
			"select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=[idx-Phone])\r\n" +
			"\r\n" +
			"\r\n" +
			"-------- see documentation for more information ---------";

		/// <summary>
		/// These flags are read positionally by the base constructor, as error output, connection,
		/// external metadata and async.
		/// </summary>
		public static readonly bool SupportConnection = true;
		public static readonly bool SupportErrorOut = true;
		public static readonly bool SupportExternalMetadata = true;
		public static readonly bool IsAsyncTransform = false;
	}
}
