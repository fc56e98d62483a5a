/*
 * Reads items from an Amazon DynamoDB table as an SSIS source, with querying and output built by
 * NoSQLSourceDestBase set to NoSQLType.DynamoDB. ProvideComponentProperties passes the base its
 * display name, description, help link and the callbacks that create inputs, outputs, custom
 * properties and the ZS-AWS-STORAGE runtime connection. PreExecute checks the license before the
 * base setup runs. As an ISupportJsonConvert it hands documents back unchanged, and its Consts
 * carries sample queries written in the WITH(...) syntax.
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
using TelriTor.Data.Client.WebService;
using TelriTor.Data.Client.Exception;
using TelriTor.Parser;
using TelriTor.Parser.Json;
using TelriTor.Parser.Json.Linq;
using TelriTor.PowerPack.Helpers.InfoHelper;
using TelriTor.PowerPack.Rest;
using System.Web;
using TelriTor.AWS.Storage;
using TelriTor.AWS.DynamoDB;

using Connection = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;

using TelriTor.PowerPack;
using System.Xml.Serialization;
using System.Xml.Xsl;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.NoSql;
using TelriTor.PowerPack;

using TelriTor.Common.Connectivity.Ssis;

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.AmazonDynamoDBSource.AmazonDynamoDBSourceUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBSource.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonDynamoDBSource : NoSQLSourceDestBase, ISupportJsonConvert
    {
        /// <summary>
        /// Unlike the DynamoDB destination, this constructor sets no required-columns delegate.
        /// </summary>
        public AmazonDynamoDBSource()
            :base
            (
                Consts.CLASSNAME, 
                Consts.COMP_TYPE, 
                Consts.SupportErrorOut, 
                Consts.SupportConnection, 
                Consts.SupportExternalMetadata, 
                Consts.IsAsyncTransform,
                NoSQLType.DynamoDB
            )
        { }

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

        private void SetupConnectionManagers()
        {
            // The connection name matches Consts.CONNTYPE and PROP_RUNTIMECONNECTION.
            CreateRuntimeConnections("ZS-AWS-STORAGE", "AWS Storage Connection");
        }



        /*** Run time operation ***/
        public override void PreExecute()
        {
            // This list has SsisPowerPackBiz where the DynamoDB destination has SsisPowerPackAny;
            // the other three entries are the same.
            CheckLicenseDts(false, GetLicenseTypes(
                LicenseType.SsisPowerPack, 
                LicenseType.SsisPowerPackBiz, 
                LicenseType.AmazonS3Storage,
                LicenseType.BigDataConnectors
               ));

            base.PreExecute();
        }

        /// <summary>
        /// An identity conversion: the document is returned exactly as passed, so a null input
        /// gives null back, and no JSON is parsed or checked.
        /// </summary>
        public string GetJson(string doc)
        {
            return doc;
        }


        /// <summary>
        /// Custom-properties callback handed to BaseProvideComponentProperties; it forwards to
        /// CreateCustomProperties.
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
        /// <summary>
        /// Reported as CurrentVersion through the attribute.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonDynamoDBSource";
        public const string CLASSNAME = "AmazonDynamoDBSource";
        public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Source";
        public const string DESCRIPTION = "The Amazon DynamoDB source is used to read NoSQL data storage from Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB Source";
        public const string CONTACT_INFO = "Amazon DynamoDB Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBSource.AmazonDynamoDBSourceUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";
        public const string CONNTYPE = "ZS-AWS-STORAGE";
        public const string COL_PROP_MYPROP1 = "ssss";
        public const string COL_PROP_MYPROP1_DESC = "";

        /// <summary>
        /// Sample queries, one per CRLF-ended line. WITH(SCAN) and WITH(QUERY) pick the read mode,
        /// LIMIT and INDEX are options inside the parentheses, and square brackets wrap an index
        /// name that contains a hyphen.
        /// </summary>
        public const string HELP_QUERY_EXAMPLES = "select * from mytable where SomeColumn > 55 WITH(SCAN)\r\n"
            + "select * from mytable where SomeColumn > 55 WITH(SCAN, LIMIT=1000)\r\n"
            + "select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' WITH(QUERY)\r\n"
            + "select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=idxPhone)\r\n"
            + "select * from mytable where MyHashKeyColumn = 'XYZ' And MyRangeKey > '1223' and Phone LIKE '111-%' WITH(QUERY, INDEX=[idx-Phone])\r\n"
            + "\r\n"
            + "\r\n"
            + "-------- see documentation for more information ---------";

        /// <summary>
        /// Feature flags for the base constructor: error output, connection and external metadata
        /// are on, and the async transform is off.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
