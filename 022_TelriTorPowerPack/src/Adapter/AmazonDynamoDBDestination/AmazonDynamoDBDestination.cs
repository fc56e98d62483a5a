/*
 * Loads rows into an Amazon DynamoDB table as an SSIS destination, with the NoSQL work inherited
 * from NoSQLSourceDestBase set to NoSQLType.DynamoDB. The constructor installs the delegate the
 * base uses to learn a table's required columns. ProvideComponentProperties hands the base the
 * callbacks that build inputs, outputs, custom properties and the ZS-AWS-STORAGE runtime
 * connection, and PreExecute checks the license before the base setup runs. The ISupportDocLoad
 * members describe a "DocColumn" port meant for whole JSON documents.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Runtime;
using ADODB;
using TelriTor.PowerPack.Connection.AmazonS3Storage;
using TelriTor.Data;
using TelriTor.Data.Client;
using TelriTor.Data.Client.Exception;
using TelriTor.Data.Client.WebService;
using TelriTor.Parser;
using TelriTor.Parser.Json;
using TelriTor.Parser.Json.Linq;
using TelriTor.PowerPack.Helpers.InfoHelper;
using TelriTor.PowerPack.Rest;
using TelriTor.AWS.DynamoDB;
using TelriTor.ADONetProvider;

using Connection = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;

using TelriTor.PowerPack;
using System.Xml.Serialization;
using System.Xml.Xsl;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.NoSql;
using TelriTor.PowerPack;
using TelriTor.Common.Connectivity.Ssis;

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination
{
    [DtsPipelineComponent(
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBDestination.ico",
        UITypeName = Consts.UI_TYPE_NAME)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonDynamoDBDestination : NoSQLSourceDestBase, ISupportDocLoad, ISupportMultiThreads, ISupportDelete, ISupportUpdate, ISupportDestinationOperation, ISupportRowByRowOnBatchFail, ISupportRequestDelay
    {
        /// <summary>
        /// Backing field for ColumnPatternToAdd; only this class can set it.
        /// </summary>
        string _columnPatternToAdd;

        public AmazonDynamoDBDestination()
            : base
            (
                Consts.CLASSNAME,
                Consts.COMP_TYPE,
                Consts.SupportErrorOut,
                Consts.SupportConnection,
                Consts.SupportExternalMetadata,
                Consts.IsAsyncTransform,
                NoSQLType.DynamoDB
            )
        {

            // Given a provider and a table name or query text, the delegate returns that table's
            // required columns, or null when no provider can be obtained. For example, with a null
            // provider the context is reloaded and used in its place; if Context is still null,
            // the delegate returns null instead of throwing.
            GetRequiredNoSQLColumns = (provider, s) =>
            {
                QuerySpecs specs = new QuerySpecs(s);

                // ParseQuery runs only when the text is a query; otherwise specs keeps what its
                // constructor set.
                if (specs.IsQuery)
                {
                    specs.ParseQuery();
                }

                //If we dont have a valid provider try to reinitialize it to get more information or an error message
                if (provider == null)
                {
                    // The reloaded context takes the place of the missing provider.
                    LoadPropsAndInitContext(); //Try to reinitialize provider and if there is  error it will show error message
                    provider = Context;
                }

                if (provider == null)
                {
                    return null; //Something is wrong just return no columns
                }

                // Only the table name is passed to the provider; no other part of the parsed query
                // reaches it.
                return provider.GetRequiredColumns(specs.TableName);
            };
        }

        public override void ProvideComponentProperties()
        {
            BaseProvideComponentProperties(
                Consts.DISPLAY_NAME_TOOLBOX,
                Consts.DESCRIPTION + Environment.NewLine + "(c) TelriTor.com",
                Consts.HELP_URL,
                CreateInputs,
                CreateOutputs,
                CreateCustomProps,
                SetupConnectionManagers);
        }
        /// <summary>
        /// Registers the runtime connection under the same "ZS-AWS-STORAGE" string that
        /// Consts.CONNTYPE and PROP_RUNTIMECONNECTION hold.
        /// </summary>
        private void SetupConnectionManagers()
        {
            CreateRuntimeConnections("ZS-AWS-STORAGE", "AWS Storage Connection");
        }

        /*** Run time operation ***/
        public override void PreExecute()
        {
            // This list names AmazonS3Storage and BigDataConnectors rather than the CSV licenses
            // that the S3 file adapters check.
            CheckLicenseDts(false, GetLicenseTypes(
                LicenseType.SsisPowerPack,
                LicenseType.SsisPowerPackAny,
                LicenseType.AmazonS3Storage,
                LicenseType.BigDataConnectors
               ));

            base.PreExecute();
        }

        /// <summary>
        /// Name of the input port that carries a whole document; PortDescription says the column
        /// holds JSON text of DT_NTEXT length.
        /// </summary>
        public string PortName
        {
            get { return "DocColumn"; }
        }
        public string PortDescription
        {
            get { return "Set value that you want to be treated as a JSON string for target DynamoDB Table. This column has large text length (DT_NTEXT)"; }
        }
        /// <summary>
        /// Returns null until the class assigns a value through the private setter.
        /// </summary>
        public string ColumnPatternToAdd
        {
            get { return _columnPatternToAdd; }
            private set { _columnPatternToAdd = value; }
        }

        /// <summary>
        /// Passed to BaseProvideComponentProperties as the custom-properties callback; it forwards
        /// to CreateCustomProperties.
        /// </summary>
        private void CreateCustomProps()
        {
            CreateCustomProperties();
        }
    }

    /// <summary>
    /// The const values feed the component attribute, which needs compile-time values. The four
    /// flags are static readonly and are read at run time.
    /// </summary>
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        /// <summary>
        /// Help text for the raw-document column: when that column is mapped, every other mapping
        /// is ignored.
        /// </summary>
        public const string COL_RAW_DOCUMENT_DESC = "This column is used to map input JSON Document. When this column is mapped input must contain JSON Document you want to load in target DynamoDB Table. All other mappings are ignored when this column is mapped.";
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonDynamoDBDestination";
        public const string CLASSNAME = "AmazonDynamoDBDestination";
        public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Destination";
        public const string DESCRIPTION = "The Amazon DynamoDB Destination is used to write data to Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB Destination";
        public const string CONTACT_INFO = "Amazon DynamoDB Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination.AmazonDynamoDBDestinationUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// PROP_RUNTIMECONNECTION and CONNTYPE hold the same string as the literal in
        /// SetupConnectionManagers, so renaming one means renaming all three.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";
        public const string CONNTYPE = "ZS-AWS-STORAGE";
        public const string COL_PROP_MYPROP1 = "ssss";
        public const string COL_PROP_MYPROP1_DESC = "";

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
