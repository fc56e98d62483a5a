/*
 * Defines an SSIS destination component for Amazon DynamoDB on top of NoSQLSourceDestBase, set to
 * the DynamoDB NoSQL type. Its constructor installs a GetRequiredNoSQLColumns delegate that turns
 * a table or query string into a table name and asks a NoSQL context for that table's required
 * columns, building the component's own context when none is passed. ProvideComponentProperties
 * hands the base class callbacks that create the custom properties and register the ZS-AWS-STORAGE
 * runtime connection. The ISupportDocLoad members name and describe a port for a raw JSON document
 * column, and Consts holds the strings and flags the class reads.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;


namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination
{
    /// <summary>
    /// CurrentVersion, ComponentType and UITypeName come from Consts, but the display name,
    /// description and icon are repeated as literals.
    /// </summary>
    [DtsPipelineComponentAttribute(
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = "ZS Amazon DynamoDB Destination",
        Description = "The Amazon DynamoDB Destination is used to write data to Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.",
        ComponentType = Consts.COMP_TYPE,
        IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBDestination.ico",
        UITypeName = Consts.UI_TYPE_NAME
        )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonDynamoDBDestination : NoSQLSourceDestBase, ISupportDocLoad, ISupportMultiThreads, ISupportDelete, ISupportUpdate, ISupportDestinationOperation, ISupportRowByRowOnBatchFail, ISupportRequestDelay
    {
        public AmazonDynamoDBDestination()
            : base(
                Consts.DISPLAY_NAME_BASE, 
                Consts.COMP_TYPE, 
                Consts.SupportErrorOut, 
                Consts.SupportConnection, 
                Consts.SupportExternalMetadata,
                Consts.IsAsyncTransform, 
                NoSQLType.DynamoDB)
        {
            // Takes a context e and a table-or-query string s and returns the required column list
            // for the table that s names; with a non-null e the load step below is skipped and e
            // answers directly.
            GetRequiredNoSQLColumns = (e, s) =>
            {
                QuerySpecs specs = new QuerySpecs(s);
                // Only query text is parsed, with the SQL Server grammar; plain text is used as
                // QuerySpecs built it, and TableName is read in both cases.
                if (specs.IsQuery) specs.ParseQuery(ParserType.SqlServer);

                // A null context makes the delegate load the properties and build the context,
                // which it then uses.
                if (e == null)
                {
                    LoadPropsAndInitContext();
                    // From here on the delegate works with the component's own Context rather than
                    // one supplied by the caller.
                    e = Context;
                }
                // If no context could be built, the result is null, never an empty list.
                if (e == null) return null;

                return e.GetRequiredColumns(specs.TableName);
            };

        }

       

        /// <summary>
        /// Along with the toolbox name, description and contact text it passes four callbacks; the
        /// last two are this class's private methods below, so their signatures must keep matching
        /// this call.
        /// </summary>
        public override void ProvideComponentProperties()
        {
            // Set the basic information of the component
            base.BaseProvideComponentProperties(Consts.DISPLAY_NAME_TOOLBOX, Consts.DESCRIPTION, Consts.CONTACT_INFO, CreateInputs, CreateOutputs, CreateCustomProperties, SetDefaultRuntimeConnectionType);
        }

        void SetDefaultRuntimeConnectionType()
        {
            // PROP_RUNTIMECONNECTION and CONNTYPE in Consts hold the same string, ZS-AWS-STORAGE,
            // so the connection property name matches the connection type.
            CreateRuntimeConnections(Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC);
        }

       

        public override void PreExecute()
        {
            // Accepts the NoSQL advanced or enterprise, Amazon advanced or trial license types,
            // and runs before the base setup.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.NO_SQL_ADVANCED, LicenseType.NO_SQL_ENTERPRISE, LicenseType.AMAZON_ADVANCED, LicenseType.TRIAL));

            base.PreExecute();
        }

        #region ISupportDocLoad
        public string PortName
        {
            get
            {
                // Fixed name of the port used for the document-load column.
                return "Source";
            }
        }

        public string PortDescription
        {
            get
            {
                // Same text as Consts.COL_RAW_DOCUMENT_DESC but written as a literal, so both
                // copies need the same edit.
                return "This column is used to map input JSON Document. When this column is mapped input must contain JSON Document you want to load in target DynamoDB Table. All other mappings are ignored when this column is mapped.";
            }
        }

        string _columnPatternToAdd;
        /// <summary>
        /// The private setter means only this class can change the value; through ISupportDocLoad
        /// callers can only read it.
        /// </summary>
        public string ColumnPatternToAdd
        {
            get { return _columnPatternToAdd; }
            private set { _columnPatternToAdd = value; }
        }
        #endregion

       

        void CreateCustomProperties()
        {
            // Takes no parameters so it fits the callback shape passed in
            // ProvideComponentProperties, and forwards to the base overload with a null argument.
            base.CreateCustomProperties(null);
        }
    }

    /// <summary>
    /// The flags here feed the base constructor, and the runtime connection name and description
    /// feed SetDefaultRuntimeConnectionType.
    /// </summary>
    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://help.example/links/?id=ssis_powerpack_help&src=AmazonDynamoDBDestination";

        public const string CLASSNAME = "AmazonDynamoDBDestination";

        public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Destination";
        public const string DESCRIPTION = "The Amazon DynamoDB Destination is used to write data to Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB Destination";
        /// <summary>
        /// Built at compile time from DISPLAY_NAME_BASE and fixed text.
        /// </summary>
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.help.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBDestination.ico";

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination.AmazonDynamoDBDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";
        public const string COL_RAW_DOCUMENT_DESC = "This column is used to map input JSON Document. When this column is mapped input must contain JSON Document you want to load in target DynamoDB Table. All other mappings are ignored when this column is mapped.";
        public const string CONNTYPE = "ZS-AWS-STORAGE";
        public const string COL_PROP_MYPROP1 = "ssss";
        public const string COL_PROP_MYPROP1_DESC = "";

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }

    
}
