using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Adapter.MongoDBSource;
using TelriTor.Common;
using TelriTor.Common.DAL;
using TelriTor.Common.NoSql;
using TelriTor.MongoDB;
namespace TelriTor.PowerPack.Adapter.MongoDBSource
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
    public class MongoDBSource : NoSQLSourceDestBase, ISupportJsonConvert
    {
        private MongoDocToJsonConverter m_cnv = new MongoDocToJsonConverter();

        public MongoDBSource()
            : base(Consts.DISPLAY_NAME_BASE
                , ComponentType.SourceAdapter
                , Consts.SupportErrorOut
                , Consts.SupportConnection
                , Consts.SupportExternalMetadata
                , Consts.IsAsyncTransform
                , NoSQLType.Mongo
                )
        { }

        public override void ProvideComponentProperties()
        {
            this.CommonProvideComponentProperies(
                Consts.DESCRIPTION
                , C.PKG_3RD_PARTY + @"TelriTor.PowerPack.Resources.Adapter.MongoDBSource.ico"
                , Consts.HELP_URL
                , CreateInputs
                , CreateOutputs
                , CreateRuntimeConnections2
                , CreateCustomProperties2
                );
            
         
        }

        private void CreateRuntimeConnections2()
        {
            CreateRuntimeConnections("MongoConn", "Select the Runtime Connection you have created using 'ZS MongoDB Connection' to be used for connecting to Mongo Instance");
        }

        public override void PreExecute()
        {
             CheckLicenseDts(false, GetLicenseTypes(LicenseType.UIS, LicenseType.Beta, LicenseType.Trial, LicenseConsts.PowerPackLicense), LicenseType.Trial, false);
            base.PreExecute();
        }

        private void CreateCustomProperties2()
        {
            CreateCustomProperties(null);
        }

        public string GetJson(string doc)
        {
            return m_cnv.Clean(doc);
        }
    }

    public static class Consts
    {
        public const int CUR_VERSION = 4;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=MongoDBSource";

        public const string CLASSNAME = "MongoDBSource";
        public const string DISPLAY_NAME_BASE = "MongoDB Source";
        public const string DESCRIPTION = "The MongoDB source is used to read NoSQL data from MongoDB. NoSQL table has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = "MongoDB Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.MongoDBSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.MongoDBSource.MongoDBSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        //properties
        public const string PROP_RUNTIMECONNECTION = "ZS-MONGODB";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type " + PROP_RUNTIMECONNECTION + " for this component";
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        public const string CONNTYPE = "ZS-MONGODB";
        public const string COL_PROP_MYPROP1 = "ssss";
        public const string COL_PROP_MYPROP1_DESC = "";
        public const string HELP_QUERY_EXAMPLES = @"select * from MyTable  --// returns all rows and all columns from MyTable
select col1,col2 from MyTable  --// returns all rows and only two columns col1,col2 from MyTable
select top 2 * from MyTable  --// returns first two records from MyTable
select * from MyTable where col1=55 --// returns all rows where col1 = 55 (numeric value)
select * from MyTable where col1 <> 55 --// returns all rows where col1 is not equal to 55 (numeric value)
select * from MyTable where col1=55 and col2=44 --// returns all rows where col1 = 55 and col2=44 (numeric value)
select * from MyTable where col3='ABC' --// returns all rows where col3 = 'ABC' (string value)


-------- see documentation for more information ---------";

    }
}
