using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Design;
using COMTypes = System.Runtime.InteropServices.ComTypes;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination
{
    /// <summary>
    /// SSIS Data Flow Destination Component for Amazon DynamoDB
    /// </summary>
    [DtsPipelineComponent(CurrentVersion = Consts.CUR_VERSION
        , DisplayName = Consts.DISPLAY_NAME_TOOLBOX
        , Description = Consts.DESCRIPTION
        , ComponentType = Consts.COMP_TYPE
        , IconResource = Consts.ICO_FILE
        , UITypeName = Consts.UI_TYPE_NAME)]

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonDynamoDBDestination
        : NoSQLSourceDestBase, ISupportDocLoad, ISupportMultiThreads, ISupportDelete, ISupportUpdate, ISupportDestinationOperation, ISupportRowByRowOnBatchFail, ISupportRequestDelay
    {
        #region Overridable methods

        /// <summary>
        /// This backs ColumnPatternToAdd; it is set only through the private setter, so the value
        /// stays null unless the class assigns it.
        /// </summary>
        string _colPatternToAdd;

        /// <summary>
        /// Initializes a new instance of the <see cref="AmazonDynamoDBDestination"/> class.
        /// </summary>
        public AmazonDynamoDBDestination() : base(@"ZS_AmazonDynamoDBDestination", Consts.COMP_TYPE,
            Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, NoSQLType.AmazonDynamoDB)
        {
            // Works out which key columns the target table needs, either from a plain table name
            // or from the table named in a query.
            GetRequiredNoSQLColumns = (ctx, s) =>
            {
                // A plain table name is read directly; the text is parsed with the SQL parser only
                // when it is a query.
                QuerySpecs spec = new QuerySpecs(s);
                if (spec.IsQuery) spec.ParseQuery(ParserType.DefaultSqlParser);

                // A null context leads to LoadPropsAndInitContext, and the context it builds is
                // used in its place.
                if (ctx == null) { LoadPropsAndInitContext(); ctx = Context; }
                // When no context is available the lambda returns null instead of a column list,
                // so callers must handle null.
                if (ctx == null) return null;
                // The table name comes from the spec, so a query such as "select * from T"
                // resolves to table T.
                return ctx.GetRequiredColumns(spec.TableName);
            };
        }

        /// <summary>
        /// Provide component properties. This must be override in all component classes
        /// </summary>
        public override void ProvideComponentProperties()
        {
            // The sequence matches the source: inputs, outputs, custom properties created with
            // null, then the runtime connection.
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO,
                     CreateInputs, CreateOutputs, () => CreateCustomProperties(null), CreateRuntimeConnectionType);
        }

        /// <summary>
        /// The destination uses the same ZS-AWS-STORAGE connection type as the source.
        /// </summary>
        void CreateRuntimeConnectionType()
        {
            // Add Runtime connection
            CreateRuntimeConnections(Consts.PROP_RUNTIMECONNECTION, Consts.PROP_RUNTIMECONNECTION_DESC);
        }

        /// <summary>
        /// Purpose of this event handler is to validate env before actual execution occurs
        /// You can halt execution by throwing Exception. This is a good place to check for license
        /// or to check things before processing actually starts
        /// </summary>
        public override void PreExecute()
        {
            // The destination accepts the SSIS_AWS licence type where the source accepts SSIS. The
            // check runs before base.PreExecute so that nothing is written without a licence.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Standard, LicenseType.SSIS_AWS, LicenseType.Professional, LicenseType.Unlimited), LicenseType.None, false);

            // Base setup runs only after the licence check has passed.
            base.PreExecute();
        }

        #endregion

        #region Interface Implementations

        /// <summary>
        /// As per JSON document provider interface implementation
        /// </summary>
        public string PortName
        {
            // The port name comes from the shared raw-document column, so renaming it there
            // changes it here as well.
            get { return NoSQLConsts.COL_RAW_DOCUMENT; }
        }

        /// <summary>
        /// As per JSON document provider interface implementation
        /// </summary>
        public string PortDescription
        {
            // When this column is mapped, the whole input JSON document is loaded and every other
            // mapping is ignored.
            get { return Consts.COL_RAW_DOCUMENT_DESC; }
        }

        /// <summary>
        /// As per JSON document provider interface implementation
        /// </summary>
        public string ColumnPatternToAdd
        {
            // Returns null until something sets it.
            get { return _colPatternToAdd; }
            // The setter is private, so only this class can set the pattern.
            private set { _colPatternToAdd = value; }
        }
        #endregion

    }

    /// <summary>
    /// Component Constants
    /// </summary>
    public static class Consts
    {
        #region Required constants
        /// <summary>
        /// Component version. This must be increased if any component metadata
        /// has been changed. In such case component must be recreated in SSIS designer 
        /// </summary>
        public const int CUR_VERSION = 1;
        /// <summary>
        /// As a destination adapter the component consumes input rows.
        /// </summary>
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonDynamoDBDestination";
        /// <summary>
        /// Keep this to letters and digits, because it is used as an identifier.
        /// </summary>
        public const string CLASSNAME = "AmazonDynamoDBDestination"; //Only [A-Za-z] letters and numbers

        /// <summary>
        /// The toolbox name adds the ZS prefix to this base name.
        /// </summary>
        public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Destination";
        public const string DESCRIPTION =
            "The Amazon DynamoDB Destination is used to write data to Amazon DynamoDB Service. " +
            "NoSQL table storage has no strict schema and each row may contain different number of attributes " +
            "unlike traditional RDBMS table.";
        /// <summary>
        /// This is the name users see in the toolbox.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB Destination";
        public const string CONTACT_INFO = Consts.DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support"; //ComponentSupport
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBDestination.ico";
        /// <summary>
        /// This string must match the UI assembly's identity exactly, or the custom editor will not
        /// load.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination.AmazonDynamoDBDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Indicates that this component supports Rows-out
        /// </summary>
        public static readonly bool SupportConnection = true;
        /// <summary>
        /// Indicates that this component supports Error-out
        /// </summary>
        public static readonly bool SupportErrorOut = true;
        /// <summary>
        /// Indicates that this component supports external metadata
        /// </summary>
        public static readonly bool SupportExternalMetadata = true;
        /// <summary>
        /// Indicates that this component is synchronous or asynchronous
        /// (there are different process model of component which can impact the performance)
        /// </summary>
        public static readonly bool IsAsyncTransform = false;
        #endregion

        #region Common Runtime properties names
        //Runtime Connection properties
        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        /// <summary>
        /// Keep this description in step with PROP_RUNTIMECONNECTION and CONNTYPE.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";
        /// <summary>
        /// This value must equal PROP_RUNTIMECONNECTION.
        /// </summary>
        public const string CONNTYPE = "ZS-AWS-STORAGE";
        /// <summary>
        /// This text documents the rule that a mapped raw-document column overrides all other
        /// column mappings.
        /// </summary>
        public const string COL_RAW_DOCUMENT_DESC = "This column is used to map input JSON Document. When this column is mapped input must contain JSON Document you want to load in target DynamoDB Table. All other mappings are ignored when this column is mapped.";

        //Component custom properties
        public const string COL_PROP_MYPROP1 = "ssss";
        /// <summary>
        /// The empty description goes with the placeholder property name.
        /// </summary>
        public const string COL_PROP_MYPROP1_DESC = "";
        #endregion
    }
}
