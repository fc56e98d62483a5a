/*
 * Defines an SSIS destination that writes rows to Amazon DynamoDB, built on NoSQLSourceDestBase
 * with the DynamoDB NoSQL type. The constructor installs a GetRequiredNoSQLColumns callback that
 * resolves a table name and asks a NoSQL context which columns that table requires.
 * ProvideComponentProperties hands the base the callbacks that create inputs, outputs, default
 * custom properties and runtime connections. Marker interfaces advertise document loading,
 * multiple threads, delete, update, destination operations, row-by-row retry after a failed batch
 * and request delays. PreExecute checks the license before base setup.
 */
#region Using Directives

using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using System.Data.SqlClient;
using System.Xml.Schema;
using System.Security.Cryptography.X509Certificates;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;

#endregion

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonDynamoDBDestination";
        public const string CLASSNAME = "AmazonDynamoDBDestination";
        public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Destination";
        public const string DESCRIPTION = "The Amazon DynamoDB Destination is used to write data to Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB Destination";
        public const string CONTACT_INFO = "Amazon DynamoDB Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination.AmazonDynamoDBDestinationUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Runtime connection type name the component expects; CONNTYPE holds the same value.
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
        public const string COL_RAW_DOCUMENT_DESC = "This column is used to map input JSON Document. When this column is mapped input must contain JSON Document you want to load in target DynamoDB Table. All other mappings are ignored when this column is mapped.";
    }

    [DtsPipelineComponent(
         DisplayName = Consts.DISPLAY_NAME_TOOLBOX
        , Description = Consts.DESCRIPTION
        , IconResource = Consts.ICO_FILE
        , CurrentVersion = Consts.CUR_VERSION
        , ComponentType = Consts.COMP_TYPE
        , UITypeName = Consts.UI_TYPE_NAME)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonDynamoDBDestination : NoSQLSourceDestBase, ISupportDocLoad, ISupportMultiThreads, ISupportDelete, ISupportUpdate, ISupportDestinationOperation, ISupportRowByRowOnBatchFail, ISupportRequestDelay
    {
        public AmazonDynamoDBDestination() : base(Consts.DISPLAY_NAME_BASE, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Common.NoSql.NoSQLType.AmazonDynamoDB) {
            // Receives a context, which may be null, and the component's table text, which may be
            // a plain table name or a query.
            GetRequiredNoSQLColumns = (INoSQLContext, compProvidedTable) => {
                QuerySpecs specs = new QuerySpecs(compProvidedTable);
                // Query text is parsed with the NoSql parser before TableName is read; plain text
                // skips parsing and QuerySpecs is used as constructed.
                if (specs.IsQuery) {
                    specs.ParseQuery(ParserType.NoSql);
                }

                // A null context from the caller triggers LoadPropsAndInitContext, and the
                // resulting Context is used in its place.
                if (INoSQLContext == null) {
                    LoadPropsAndInitContext();
                    INoSQLContext = Context;
                }

                // If initialization still yields no context, null is returned instead of a column
                // list, so callers of GetRequiredNoSQLColumns must handle null.
                if (INoSQLContext == null) {
                    return null;
                }

                return INoSQLContext.GetRequiredColumns(specs.TableName);
            };
        }

        /// <summary>
        /// Delegates to the base overload with the identity strings plus the methods that build
        /// inputs, outputs, default custom properties and runtime connections.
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
            // Registers two runtime connection slots, one of SQL type and one of AWS storage type.
            CreateRuntimeConnections(RuntimeConnectionCollection.CONN_SQL, RuntimeConnectionCollection.CONN_AWS_STORAGE);
        }

        public override void PreExecute()
        {
            // Passes the DynamoDB, destination and AWS NoSQL pack license types and the NoSQL
            // feature to the check, which runs before base.PreExecute.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AmazonDynamoDB, LicenseType.AmazonDynamoDBDestination, LicenseType.AwsNoSqlPack, LicenseFeatures.NoSql), LicenseType.None, false);
            base.PreExecute();
        }

        /// <summary>
        /// ISupportDocLoad member; returns an empty string, as PortDescription below also does.
        /// </summary>
        public string PortName
        {
            get { return ""; }
        }

        public string PortDescription
        {
            get { return ""; }
        }

        /// <summary>
        /// ISupportDocLoad member; its setter is private, so only this class can assign it.
        /// </summary>
        public string ColumnPatternToAdd { get; private set; }

        private void CreateDefaultCustomProperties()
        {
            // Default custom properties are created by the base, called here with a null argument.
            CreateCustomProperties(null);
        }
    }
}
