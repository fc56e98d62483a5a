/*
 * Constant settings for the DynamoDB source: version, support flags, component type, display text,
 * resource and editor names, runtime connection type, and a block of sample queries for help text.
 */
using TelriTor.PowerPack.Adapter.Azure.FileSystem;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Resources;
using System;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.License;

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBSource
{
    public static class Consts
    {
        /// <summary>
        /// CUR_VERSION and COMP_TYPE are const so they can be used in attribute arguments; the
        /// static readonly flags cannot be used there.
        /// </summary>
        public const int CUR_VERSION = 1;
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonDynamoDBSource";
        public const string CLASSNAME = "AmazonDynamoDBSource";
        public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Source";
        public const string DESCRIPTION = "The Amazon DynamoDB source is used to read NoSQL data storage from Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB Source";
        public const string CONTACT_INFO = "Amazon DynamoDB Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBSource.AmazonDynamoDBSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// These carry the same connection type string as the destination's Consts, so both
        /// DynamoDB adapters ask for the same kind of connection.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";
        public const string CONNTYPE = "ZS-AWS-STORAGE";

        public const string COL_PROP_MYPROP1 = "ssss";
        public const string COL_PROP_MYPROP1_DESC = "";

        /// <summary>
        /// A verbatim string, so its line breaks are kept as written. The samples show a WITH
        /// clause choosing SCAN or QUERY, with optional LIMIT and INDEX. SCAN samples filter on any
        /// column, while QUERY samples fix the hash key with equality. An index name containing a
        /// hyphen is wrapped in square brackets, as in the last sample.
        /// </summary>
        public const string HELP_QUERY_EXAMPLES = @"select * from mytable where SomeColumn > 55 WITH(SCAN)
select * from mytable where SomeColumn > 55 WITH(SCAN, LIMIT=1000)
select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' WITH(QUERY)
select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=idxPhone)
select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=[idx-Phone])


-------- see documentation for more information ---------";
    }
}
