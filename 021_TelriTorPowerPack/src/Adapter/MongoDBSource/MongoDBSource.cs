using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System;
using System.ComponentModel;
using TelriTor.PowerPack.Adapter.MongoDBSource;
using TelriTor.MongoDB;
using TelriTor.Common;
using TelriTor.Common.NoSql;


namespace TelriTor.PowerPack.Adapter.MongoDBSource
{
    public static class Consts
    {
        public const int CUR_VERSION = 4;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=MongoDBSource";
        public const string CLASSNAME = "MongoDBSource";
        public const string DISPLAY_NAME_BASE = "MongoDB Source";
        public const string DESCRIPTION = "The MongoDB source is used to read NoSQL data from MongoDB. NoSQL table has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS MongoDB Source";
        public const string CONTACT_INFO = "MongoDB Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.MongoDBSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.MongoDBSource.MongoDBSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string PROP_RUNTIMECONNECTION = "ZS-MONGODB";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-MONGODB for this component";
        public const string CONNTYPE = "ZS-MONGODB";

        public const string COL_PROP_MYPROP1 = "ssss";
        public const string COL_PROP_MYPROP1_DESC = "";
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        public const string HELP_QUERY_EXAMPLES = "select * from MyTable  --// returns all rows and all columns from MyTable\r\n" +
"select col1,col2 from MyTable  --// returns all rows and only two columns col1,col2 from MyTable\r\n" +
"select top 2 * from MyTable  --// returns first two records from MyTable\r\n" +
"select * from MyTable where col1=55 --// returns all rows where col1 = 55 (numeric value)\r\n" +
"select * from MyTable where col1 <> 55 --// returns all rows where col1 is not equal to 55 (numeric value)\r\n" +
"select * from MyTable where col1=55 and col2=44 --// returns all rows where col1 = 55 and col2=44 (numeric value)\r\n" +
"select * from MyTable where col3='ABC' --// returns all rows where col3 = 'ABC' (string value)\r\n" +
"\r\n" +
"\r\n" +
"-------- see documentation for more information ---------";

    }

    [DtsPipelineComponent(
      DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
      Description = Consts.DESCRIPTION,
      ComponentType = Consts.COMP_TYPE,
      CurrentVersion = Consts.CUR_VERSION,
      UITypeName = Consts.UI_TYPE_NAME,
      IconResource = Consts.ICO_FILE
      )]

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MongoDBSource : NoSQLSourceDestBase, ISupportJsonConvert
    {
        MongoDocToJsonConverter convert = new MongoDocToJsonConverter();
        public MongoDBSource() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform,NoSQLType.MongoDB)
        {
        }
     


        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs, CreateOutputs, OnInitDataSourceProperties, OnProvideComponentProperties);

        }



        void OnProvideComponentProperties()
        {
            CreateRuntimeConnections(Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC);
        }

        public override void PreExecute()
        {
            
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SQL2012AndAbove, LicenseType.MongoDB, LicenseType.None, ProductInfo.LicenseOptions), LicenseType.None, false);

            base.PreExecute();

        }

        public string GetJson(string doc)
        {
            return convert.Clean(doc);
        }


        void OnInitDataSourceProperties()
        {
            CreateCustomProperties(null);
        }
    }
}
