using System.ComponentModel;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Design;
using COMTypes = System.Runtime.InteropServices.ComTypes;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Connectivity;
using TelriTor.Common.NoSql;

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBSource
{
    /// <summary>
    /// SSIS Data Flow Source Component for Amazon DynamoDB
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
      
    [DtsPipelineComponent(
          UITypeName = Consts.UI_TYPE_NAME
        , CurrentVersion =Consts.CUR_VERSION
        , DisplayName = Consts.DISPLAY_NAME_TOOLBOX
        , Description = Consts.DESCRIPTION
        , ComponentType = Consts.COMP_TYPE
        , IconResource = Consts.ICO_FILE)]
    public class AmazonDynamoDBSource
        : NoSQLSourceDestBase, ISupportJsonConvert
    {
        #region Overridables


        /// <summary>
        /// Initializes a new instance of the <see cref="AmazonDynamoDBSource"/> class.
        /// </summary>
        public AmazonDynamoDBSource() : base(@"ZS_AmazonDynamoDBSource", Consts.COMP_TYPE,
            Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, NoSQLType.AmazonDynamoDB)
        {

        }
        /// <summary>
        /// Provide component properties. This must be override in all component classes
        /// </summary>
        public override void ProvideComponentProperties()
        {
            // Inputs, outputs, custom properties and the runtime connection are created through
            // the callbacks given here; custom properties are built with a null argument.
            ProvideComponentPropertiesInternal(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO,
                     CreateInputs, CreateOutputs, () => CreateCustomProperties(null), CreateRuntimeConnectionType);
        }

        /// <summary>
        /// Registers the runtime connection slot that the component expects to be filled with a
        /// ZS-AWS-STORAGE connection.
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
            // The licence check runs before base.PreExecute, so a failed check stops the component
            // before any reading begins.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.Standard, LicenseType.SSIS, LicenseType.Professional, LicenseType.Unlimited), LicenseType.None, false);

            // Base setup runs only after the licence check has passed.
            base.PreExecute();
        }

        #endregion

        #region Interface Implementations

        /// <summary>
        /// Used for JSON column mapping
        /// </summary>
        public string GetJson(string doc)
        {
            // The document is passed through unchanged, which means the source treats its raw
            // column as JSON already.
            return doc;
        }
        #endregion
    }

    /// <summary>
    /// Component Constants
    /// </summary>
    public static class Consts
    {
        #region Component property default values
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

        #region Required constants

        /// <summary>
        /// Component version. This must be increased if any component metadata
        /// has been changed. In such case component must be recreated in SSIS designer 
        /// </summary>
        public const int CUR_VERSION = 1;
        /// <summary>
        /// As a source adapter the component has outputs only, and no inputs.
        /// </summary>
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonDynamoDBSource";
        /// <summary>
        /// The class name is used as an identifier, so keep it to letters and digits with no spaces
        /// or punctuation.
        /// </summary>
        public const string CLASSNAME = "AmazonDynamoDBSource"; //Only [A-Za-z] letters and numbers

        /// <summary>
        /// This base name is shown in the designer; the toolbox name adds the ZS prefix to it.
        /// </summary>
        public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Source";
        public const string DESCRIPTION =
            "The Amazon DynamoDB source is used to read NoSQL data storage from Amazon DynamoDB Service. " +
            "NoSQL table storage has no strict schema and each row may contain different number of attributes " +
            "unlike traditional RDBMS table.";
        /// <summary>
        /// This is the name shown in the toolbox, so changing it renames the item users see.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB Source" ;
        public const string CONTACT_INFO = Consts.DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support"; //ComponentSupport
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBSource.ico";
        /// <summary>
        /// The assembly-qualified name must match the UI assembly's name, version and public key
        /// token exactly, or the designer cannot load the editor.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBSource.AmazonDynamoDBSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        #endregion

        #region Common Runtime properties names
        //Runtime Connection properties
        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        /// <summary>
        /// This description names the same connection type as CONNTYPE, so keep the two in step.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";
        /// <summary>
        /// This value must equal PROP_RUNTIMECONNECTION so the connection picker and the runtime
        /// agree on one type.
        /// </summary>
        public const string CONNTYPE = "ZS-AWS-STORAGE";

        //Component custom properties
        public const string COL_PROP_MYPROP1 = "ssss";
        /// <summary>
        /// The empty description goes with the placeholder property name above.
        /// </summary>
        public const string COL_PROP_MYPROP1_DESC = "";
        #endregion

        //Other Optional constants
        public const string HELP_QUERY_EXAMPLES =
                @"select * from mytable where SomeColumn > 55 WITH(SCAN)
select * from mytable where SomeColumn > 55 WITH(SCAN, LIMIT=1000)
select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' WITH(QUERY)
select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=idxPhone)
select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=[idx-Phone])


-------- see documentation for more information ---------"
            ;
    }
}
