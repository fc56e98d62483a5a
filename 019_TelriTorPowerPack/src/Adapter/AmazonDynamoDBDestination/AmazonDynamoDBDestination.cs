/*
 * Implements an SSIS destination that writes rows to Amazon DynamoDB on top of the shared NoSQL
 * source/destination base, typed here as NoSQLType.Amazon_DynamoDB. The constructor plugs
 * GetRequiredDynamoDBColumns into the base's GetRequiredNoSQLColumns hook, which turns a query or
 * table name into the columns a DynamoDB context reports as required. ProvideComponentProperties
 * hands the base the builders for inputs, outputs, custom properties and the runtime connection.
 * The ISupportDocLoad members describe the raw JSON document input column.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Adapter.Azure.FileSystem;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using TelriTor.Common;
using TelriTor.Common.CommonFuncs;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Adapter.ExtensionMethod;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.OptimalDao;
using TelriTor.PowerPack.Adapter.SSIS;
using TelriTor.Common.DataAccess;
using TelriTor.Common.DtsEvents;
using TelriTor.PowerPack.Adapter.Common;
using TelriTor.PowerPack.Adapter.Connections;
using TelriTor.PowerPack.Resources;
using System.ComponentModel;
using System.Linq.Expressions;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.ReaderWriters;
using TelriTor.Common.Connectivity.NoSql;
using TelriTor.Common.Connectivity;
using TelriTor.Common.TypeConvert;
using TelriTor.Common.License;

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination
{
    [DtsPipelineComponent(
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE, CurrentVersion = Consts.CUR_VERSION, IconResource = Consts.ICO_FILE, UITypeName = Consts.UI_TYPE_NAME)
    ][EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonDynamoDBDestination : NoSQLSourceDestBase, ISupportDocLoad, ISupportMultiThreads,ISupportDelete , ISupportUpdate, ISupportDestinationOperation , ISupportRowByRowOnBatchFail , ISupportRequestDelay
    {

        public AmazonDynamoDBDestination()
            : base(Consts.DISPLAY_NAME_BASE, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, NoSQLType.Amazon_DynamoDB)
        {
            GetRequiredNoSQLColumns = GetRequiredDynamoDBColumns;
    }

        /// <summary>
        /// Returns null when no context can be obtained. For example, with noSqlContext null,
        /// properties are loaded and Context is used; if Context is still null the method returns
        /// null instead of throwing. Input that is not a query is not parsed, but TableName is
        /// still read from QuerySpecs.
        /// </summary>
        List<IColumnInfo> GetRequiredDynamoDBColumns(INoSQLContext noSqlContext, string qry)
        {
            QuerySpecs qsp = new QuerySpecs(qry);
            if (qsp.IsQuery)
                qsp.ParseQuery(ParserType.Antlr);

            // Without a context argument, the context built by loading the properties is used.
            if (noSqlContext == null)
            {
                LoadPropsAndInitContext();
                noSqlContext = Context;
            }

            if (noSqlContext == null)
                return null;

            return noSqlContext.GetRequiredColumns(qsp.TableName);
        }

        public override void ProvideComponentProperties()
        {
            // Each builder is cast to Action so the base receives delegates; the base decides when
            // each one runs.
            SetComponentProperties(
                Consts.PROP_RUNTIMECONNECTION,
                Consts.PROP_RUNTIMECONNECTION_DESC,
                Consts.UI_TYPE_NAME,
                (Action)CreateInputs,
                (Action)CreateOutputs,
                (Action)CreateCustomProperties,
                (Action)
                CreateRuntimeConnections
            );
        }
        
        void CreateRuntimeConnections()
        {
            // The runtime connection is named ADONETConnection but typed by CONNTYPE, the same
            // string PROP_RUNTIMECONNECTION carries.
            CreateRuntimeConnections("ADONETConnection", Consts.CONNTYPE);
        }

        public override void PreExecute() {

            CheckLicenseDts(false,GetLicenseTypes(LicenseType.AmazonDynamoDB_Destination,LicenseType.AmazonDynamoDB_AddonDatasource,LicenseType.AmazonDynamoDB_AddonDestination,LicenseType.EnterpriseSuite),LicenseType.None, false);
            base.PreExecute();
            
    }
        string _columnPatternToAdd = null;
        /// <summary>
        /// The document input port reuses the base's output document column name.
        /// </summary>
        public string PortName => PropertyOutputDocumentColumnName;

        public string PortDescription => Consts.COL_RAW_DOCUMENT_DESC;

        public string ColumnPatternToAdd
        {
            get => _columnPatternToAdd;
            private set => _columnPatternToAdd = value;
        }

        private void CreateCustomProperties()
        {
            // Adapts the one-argument base overload to the parameterless Action shape that
            // ProvideComponentProperties passes, supplying null as the argument.
            CreateCustomProperties(null);
        }

    }
}
