using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Common.DAL;
using TelriTor.Common.NoSql;
using TelriTor.MongoDB;

namespace TelriTor.PowerPack.Adapter.MongoDBDestination
{
    public static class Consts
    {
        public const int CUR_VERSION = 5;
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=MongoDBDestination";

        public const string CLASSNAME = "MongoDBDestination";
        public const string DISPLAY_NAME_BASE = "MongoDB Destination";
        public const string DESCRIPTION = "The MongoDB Destination is used to write NoSQL data to MongoDB collection. NoSQL table has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = "MongoDB Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.MongoDBDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.MongoDBDestination.MongoDBDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        //properties
        public const string PROP_RUNTIMECONNECTION = "ZS-MONGODB";
        public const string PROP_RUNTIMECONNECTION_DESC = "Runtime connection for this component";
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        public const string CONNTYPE = "ZS-MONGODB";
        public const string COL_RAW_DOCUMENT_DESC = "This column is used to map input JSON Document. When this column is mapped input must contain JSON Document you want to load in target MongoDB collection. All other mappings are ignored when this column is mapped.";
        public const string PROP_ENABLE_CUSTOM_LOOKUP_QUERY_DESC = "Enables use of custom lookup query for Update / Upsert or Delete Operation. By default JOIN condition for target record match is generated automatically based on columns you supply in ColumnsForLookup property. However in some cases you need to supply custom condition for lookup to perform complex operations, in such case enable this option. When you enable this option you must supply map __DOCUMENT__ input column. String you supply to this column should be in this format <command><query>YOUR_LOOKUP_QUERY</query><document>YOUR_JSON_DOC</document></command>. Lookup query in <query> tag can be either Mongo JSON format (e.g. { \"CustomerID\" : \"AAA\", \"Orders.OrderID\" : { \"$ne\" : \"1000\" } }) or you can use TelriTor SQL query (e.g. select * from mytable where CustomerID='AAA' and [Orders.$.OrderID] != '1000' )";
    }

    [DtsPipelineComponent(
        DisplayName = "ZS " + Consts.DISPLAY_NAME_BASE,
        Description = Consts.DESCRIPTION,
        ComponentType = ComponentType.DestinationAdapter
        , IconResource = Consts.ICO_FILE
        , CurrentVersion = Consts.CUR_VERSION
        , UITypeName = Consts.UI_TYPE_NAME
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MongoDBDestination : NoSQLSourceDestBase, ISupportReload, ISupportDestinationOperation, ISupportDocLoad, ISupportDelete, ISupportUpdate, ISupportUpsert, ISupportLoadOptions, ISupportJoinColumns, ISupportKeyProvider, ISupportReplace, ISupportRowByRowOnBatchFail, ISupportCustomLookupQuery
    {
        public MongoDBDestination() : base(Consts.DISPLAY_NAME_BASE
                 , ComponentType.DestinationAdapter
                 , Consts.SupportErrorOut
                 , Consts.SupportConnection
                 , Consts.SupportExternalMetadata
                 , Consts.IsAsyncTransform
                 , NoSQLType.Mongo) { }

        public override void ProvideComponentProperties()
        {
            this.CommonProvideComponentProperies(
                Consts.DESCRIPTION
                , C.PKG_3RD_PARTY + @"TelriTor.PowerPack.Resources.Adapter.MongoDBDestination.ico"
                , Consts.HELP_URL
                , CreateInputs
                , CreateOutputs
                , CreateRuntimeConnections2
                , CreateCustomProperties2);
        }

        private void CreateIOProperties()
        {
            IDTSCustomProperty100 prop = CreatePropertySafe("EnableCustomLookupQuery", Consts.PROP_ENABLE_CUSTOM_LOOKUP_QUERY_DESC, false, "", true);
        }

        private void CreateRuntimeConnections2()
        {
            CreateRuntimeConnections("MongoConn", "Select the Runtime Connection you have created using 'ZS MongoDB Connection' to be used for connecting to Mongo Instance");
        }

        public override void PreExecute()
        {
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.UIS, LicenseType.Dev, LicenseType.Trial, LicenseConsts.PowerPackLicense), LicenseType.Trial, false);
            base.PreExecute();
        }


        private void CreateCustomProperties2()
        {
            CreateCustomProperties(this.CreateIOProperties);
        }

        public string PortName { get { return MongoDbCommon.C.ODATA_FEED_NAME; } }
        public string PortDescription { get { return "Port for : " + MongoDbCommon.C.ODATA_FEED_NAME; } }

        public string ColumnPatternToAdd { get { return "Customer.$.OrderID"; } }
       
       


        public string DefaultLoadOptions
        {
            get
            {
                return string.Format("{0}{1}ALLOW_OVERWRITE_ENTIRE_DOCUMENT=false;{2}TUNE_MATCH_BATCH_SIZE=auto;BATCH_SIZE=500" + JsonHelper.C.ErrorHandlerLoadOptions, LOADOPT_MULTILINE_SYMBOL, LOADOPT_MULTILINE_SYMBOL, LOADOPT_MULTILINE_SYMBOL);
            }
        }


        public string LoadOptionsDescription
        {
            get
            {
                return @"Supported Load Options : 
ALLOW_OVERWRITE_ENTIRE_DOCUMENT=false;    -- This is Enabled by Default. First level column name is compared against existing document. If already exists it would be overwritten by this column. If you want to overwrite entire document set this option to FALSE.
TUNE_MATCH_BATCH_SIZE=auto;               -- When value is AUTO it will try to set BatchSize based on UpdateMatchType value. If UpdateMatchType is BySingleKey then it is set to 500   , IF UpdateMatchType is ByMultiKey then it is set to 200. To set other values set this to integer value between 1 to 500.
BATCH_SIZE=500;                           -- Not related to ONLY Update. This value is to control commit batch size for entire package."
                                            ;
            }
        }


        public string JoinCriteriaDescription
        {
            get
            {
                return @"1. JOIN column must be selected from input pipeline (Left Column).
2. AlS Id column must be supplied as JOIN column. It could be AS Number too.
3. Same JOIN column can re-used in nested document / array document. For example : If AS_Id column is supplied as JOIN condition DOCUMENT column and it is also used use in nested document in AS_Id path of parent document it will be overriden by new value for each row.
4. Expression can also be used for JOIN columns. In such case use dollar sign [ExpEx:Convert(varchar(36),$.SomeValue] instead of pipeline column name.
5. You may use dot (.) notation while mapping the joul columns. Example: Directory.Email will match document root level {Directory : { Email='john@doc.com'}}  
6. If Target AS_Id is nested  in array you can can refer it by  a.b.1.c notation.  this example will match object {a : {b : [ {c:123}, {c:333} ] }} at 1 index (zero based)
7. Once you use $ in join columns all other columns value are resolved as conditions. For example col1 = 55 AND $.col2 = 44 will create SQL query SELECT * FROM COLLECTION  WHERE col1=55 AND col2<>44 later can be fine tuned via Path option for SQL query."
                                                        ;
            }
        }

        public List<string> Keys
        {
            get
            {
              
                return new List<string>(){MongoDbCommon.C.COL_KEYS_AS_ID};
            }
        }
    }
}
