using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System;
using System.Collections.Generic;
using TelriTor.MongoDB;
using System.ComponentModel;
using TelriTor.Common;
using TelriTor.Common.NoSql;

namespace TelriTor.PowerPack.Adapter.MongoDBDestination
{
    public static class Consts
    {
        public const int CUR_VERSION = 5;
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=MongoDBDestination";
        public const string CLASSNAME = "MongoDBDestination";
        public const string DISPLAY_NAME_BASE = "MongoDB Destination";
        public const string DESCRIPTION = "The MongoDB Destination is used to write NoSQL data to MongoDB collection. NoSQL table has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS MongoDB Destination";
        public const string CONTACT_INFO = "MongoDB Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.MongoDBDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.MongoDBDestination.MongoDBDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string PROP_RUNTIMECONNECTION = "ZS-MONGODB";
        public const string PROP_RUNTIMECONNECTION_DESC = "Runtime connection for this component";
        public const string CONNTYPE = "ZS-MONGODB";

        public const string COL_RAW_DOCUMENT_DESC = "This column is used to map input JSON Document. When this column is mapped input must contain JSON Document you want to load in target MongoDB collection. All other mappings are ignored when this column is mapped.";

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;

        public static readonly bool IsAsyncTransform = false;

        public const string PROP_ENABLE_CUSTOM_LOOKUP_QUERY_DESC = "Enables use of custom lookup query for Update / Upsert or Delete Operation. By default JOIN condition for target record match is generated automatically based on columns you supply in ColumnsForLookup property. However in some cases you need to supply custom condition for lookup to perform complex operations, in such case enable this option. When you enable this option you must supply map __DOCUMENT__ input column. String you supply to this column should be in this format <command><query>YOUR_LOOKUP_QUERY</query><document>YOUR_JSON_DOC</document></command>. Lookup query in <query> tag can be either Mongo JSON format (e.g. { \"CustomerID\" : \"AAA\", \"Orders.OrderID\" : { \"$ne\" : \"1000\" } }) or you can use TelriTor SQL query (e.g. select * from mytable where CustomerID='AAA' and [Orders.$.OrderID] != '1000' )";

    }

    [DtsPipelineComponent(
    DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
    Description = Consts.DESCRIPTION,
    ComponentType = Consts.COMP_TYPE,
    CurrentVersion = Consts.CUR_VERSION,
    IconResource = Consts.ICO_FILE,
    UITypeName = Consts.UI_TYPE_NAME
    )]

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MongoDBDestination : NoSQLSourceDestBase, ISupportReload, ISupportDestinationOperation, ISupportDocLoad, ISupportDelete, ISupportUpdate, ISupportUpsert, ISupportLoadOptions, ISupportJoinColumns, ISupportKeyProvider, ISupportReplace, ISupportRowByRowOnBatchFail, ISupportCustomLookupQuery
    {
        public MongoDBDestination() :
            base(Consts.CLASSNAME, Consts.COMP_TYPE,
                Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform,NoSQLType.MongoDB)
        {
        }

       

        public override void ProvideComponentProperties()
        {
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs, CreateOutputs,
                 OnInitDataSourceProperties, OnProvideComponentProperties);

        }

        void CreateCustomComponentProperties_v1()
        {
            IDTSCustomProperty100 propMode = CreatePropertySafe("SYNCMODE", "Phase 1 : APPEND ONLY", false, "", true);


        }



        void OnProvideComponentProperties()
        {
            CreateRuntimeConnections(Consts.PROP_RUNTIMECONNECTION, Consts.CONNTYPE);
        }

        public override void PreExecute()
        {
            
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.SQL2012AndAbove, LicenseType.MongoDB_Destination, LicenseType.None, ProductInfo.LicenseOptions), LicenseType.None, false);

            base.PreExecute();

        }

        void OnInitDataSourceProperties()
        {
            CreateCustomProperties(CreateCustomComponentProperties_v1);
        }
        public string PortName
        {
            get { return "MongoDBDestination"; }
        }

        public string PortDescription
        {
            get { return "Destination"; }
        }

        public string ColumnPatternToAdd
        {
            get { return @"#\d+"; }
        }
        public string DefaultLoadOptions
        {
            get { return $"{Tokens.MULTILINE}{Tokens.KEY}=UniqueID{Tokens.EQ}{Tokens.NEWLINE}{Tokens.KEY}=FirstName{Tokens.EQ}{Tokens.NEWLINE}{Tokens.KEY}=Age{Tokens.EQ}"; }
        }

        public string LoadOptionsDescription
        {
            get
            { return ""; }
        }
        public string JoinCriteriaDescription
        {
            get
            {
                return @"Enter MongoDB column name in LEFT and SSIS column name on other side RIGHT. You can also use multi componsite copmarison separated with pipe. eg. MongCol1:SsisCol1|MongoCol2:SSisCol2";
            }
        }

        public List<string> Keys
        {
            get { return new List<string>() { "UniqueID" }; }
        }
    }
}
