/*
 * Defines an SSIS source that reads from Amazon DynamoDB, built on NoSQLSourceDestBase with the
 * DynamoDB NoSQL type. Consts carries the registration values, the runtime connection name and
 * sample query text. The component class wires its creation callbacks into the base
 * ProvideComponentProperties and registers SQL and AWS storage connection slots. It checks the
 * license in PreExecute and implements ISupportJsonConvert by returning each document unchanged.
 */
#region Using Directives

using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using System.Linq;
using System.Data.SqlClient;
using System.Xml.Schema;
using System.Security.Cryptography.X509Certificates;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;

#endregion

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBSource
{
	public static class Consts
	{
		public const int CUR_VERSION = 1;

		public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
		public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonDynamoDBSource";
		public const string CLASSNAME = "AmazonDynamoDBSource";
		public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Source";
		public const string DESCRIPTION = "The Amazon DynamoDB source is used to read NoSQL data storage from Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB Source";
		public const string CONTACT_INFO = "Amazon DynamoDB Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBSource.ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBSource.AmazonDynamoDBSourceUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


		/// <summary>
		/// Connection type name for the runtime connection; CONNTYPE repeats the same value.
		/// </summary>
		public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
		public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";
		public const string CONNTYPE = "ZS-AWS-STORAGE";
		public static readonly bool SupportConnection = true;
		public static readonly bool SupportErrorOut = true;
		public static readonly bool SupportExternalMetadata = true;
		public static readonly bool IsAsyncTransform = false;

		public const string COL_PROP_MYPROP1 = "ssss";
		public const string COL_PROP_MYPROP1_DESC = "";
		/// <summary>
		/// Sample queries. WITH(SCAN) reads the table with a filter, and LIMIT caps the rows, at
		/// 1000 in the sample. WITH(QUERY) filters on the hash and range key columns, and INDEX
		/// names a secondary index. The last line shows a hyphenated index name, idx-Phone, written
		/// in square brackets.
		/// </summary>
		public const string HELP_QUERY_EXAMPLES =
			@"select * from mytable where SomeColumn > 55 WITH(SCAN)
select * from mytable where SomeColumn > 55 WITH(SCAN, LIMIT=1000)
select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' WITH(QUERY)
select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=idxPhone)
select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=[idx-Phone])


-------- see documentation for more information ---------";

	}

	[DtsPipelineComponent(
		 DisplayName = Consts.DISPLAY_NAME_TOOLBOX
		, Description = Consts.DESCRIPTION
		, IconResource = Consts.ICO_FILE
		, UITypeName = Consts.UI_TYPE_NAME
		, CurrentVersion = Consts.CUR_VERSION
		, ComponentType = Consts.COMP_TYPE)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AmazonDynamoDBSource : NoSQLSourceDestBase, ISupportJsonConvert
	{
		public AmazonDynamoDBSource() : base(Consts.DISPLAY_NAME_BASE, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Common.NoSql.NoSQLType.AmazonDynamoDB)
		{
		}


		/// <summary>
		/// Same wiring as the DynamoDB destination: names and descriptions, plus the input, output,
		/// custom property and connection callbacks, all go to the base overload.
		/// </summary>
		public override void ProvideComponentProperties()
		{
			base.ProvideComponentProperties(
				Consts.CLASSNAME,
				Consts.DISPLAY_NAME_TOOLBOX,
				Consts.DESCRIPTION,
				CreateInputs,
				CreateOutputs,
				CreateDefaultCustomProperties,
				CheckConnectionForComponent
				);
		}

		private void CheckConnectionForComponent()
		{
			// Adds one SQL and one AWS storage runtime connection slot.
			CreateRuntimeConnections(RuntimeConnectionCollection.CONN_SQL, RuntimeConnectionCollection.CONN_AWS_STORAGE);
		}

		public override void PreExecute()
		{
			// License types checked are DynamoDB, the source's own, the AWS NoSQL pack and the
			// NoSQL feature, all before base setup runs.
			CheckLicenseDts(false, GetLicenseTypes(LicenseType.AmazonDynamoDB, LicenseType.AmazonDynamoDBSource, LicenseType.AwsNoSqlPack, LicenseFeatures.NoSql), LicenseType.None, false);
			base.PreExecute();
		}

        /// <summary>
        /// Identity conversion: the document string comes back exactly as given, so a null doc
        /// returns null.
        /// </summary>
        public string GetJson(string doc) { return doc; }

		private void CreateDefaultCustomProperties()
		{
			// The base creates the default custom properties, called with a null argument.
			CreateCustomProperties(null);
		}
	}
}
