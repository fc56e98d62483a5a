using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Adapter.AmazonDynamoDBSource;
using TelriTor.Common;
using TelriTor.Common.DAL;
using TelriTor.Common.NoSql;
namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBSource
{
    [DtsPipelineComponent(
         DisplayName = "ZS " + Consts.DISPLAY_NAME_BASE
        , Description = Consts.DESCRIPTION
        , UITypeName = Consts.UI_TYPE_NAME
        , ComponentType = ComponentType.SourceAdapter
        , IconResource = Consts.ICO_FILE
        , CurrentVersion = Consts.CUR_VERSION
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonDynamoDBSource : NoSQLSourceDestBase,ISupportJsonConvert
    {

        public AmazonDynamoDBSource()
            : base(Consts.DISPLAY_NAME_BASE
                , ComponentType.SourceAdapter
                , Consts.SupportErrorOut
                , Consts.SupportConnection
                , Consts.SupportExternalMetadata
                , Consts.IsAsyncTransform
                , NoSQLType.DynamoDB
                )
        { }

        public override void ProvideComponentProperties()
        {
            this.CommonProvideComponentProperies(
                Consts.DESCRIPTION
                , C.PKG_3RD_PARTY + @"TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBSource.ico"
                , Consts.HELP_URL
                , CreateInputs
                , CreateOutputs
                , CreateRuntimeConnections2
                , CreateCustomProperties2
                );
            
         
        }

        private void CreateRuntimeConnections2()
        {
            CreateRuntimeConnections("AwsAccount", "Select the Runtime Connection you have created using 'ZS AWS Connection' to be used for connecting to Amazon DynamoDB Account");
        }

        public override void PreExecute()
        {
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Ent, LicenseType.StdOrDev, LicenseType.Std, LicenseConsts.PowerPackLicense), LicenseType.Trial, false);
            base.PreExecute();
        }

        private void CreateCustomProperties2()
        {
            CreateCustomProperties(null);
        }

        public string GetJson(string doc)
        {
            return doc;
        }
    }

    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=AmazonDynamoDBSource";

        public const string CLASSNAME = "AmazonDynamoDBSource";
        public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Source";
        public const string DESCRIPTION = "The Amazon DynamoDB source is used to read NoSQL data storage from Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = "Amazon DynamoDB Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBSource.AmazonDynamoDBSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        //properties

        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type " + PROP_RUNTIMECONNECTION + " for this component";
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        public const string CONNTYPE = "ZS-AWS-STORAGE";
        public const string COL_PROP_MYPROP1 = "ssss";
        public const string COL_PROP_MYPROP1_DESC = "";
        public const string HELP_QUERY_EXAMPLES = @"select * from mytable where SomeColumn > 55 WITH(SCAN)
select * from mytable where SomeColumn > 55 WITH(SCAN, LIMIT=1000)
select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' WITH(QUERY)
select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=idxPhone)
select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=[idx-Phone])


-------- see documentation for more information ---------";
    }
}
