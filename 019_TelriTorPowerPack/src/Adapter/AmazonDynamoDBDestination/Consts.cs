/*
 * Collects the constant settings for the DynamoDB destination: version, support flags, display and
 * help text, resource names, the runtime connection type, and the description of the raw JSON
 * document column.
 */
using System;
using TelriTor.PowerPack.Adapter.Azure.FileSystem;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Resources;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.License;

namespace TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        /// <summary>
        /// Returned as PortDescription for the document column; as its text states, mapping that
        /// column makes each input row a whole JSON document, and the other mappings are then
        /// ignored.
        /// </summary>
        public const string COL_RAW_DOCUMENT_DESC= "This column is used to map input JSON Document. When this column is mapped input must contain JSON Document you want to load in target DynamoDB Table. All other mappings are ignored when this column is mapped.";
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonDynamoDBDestination";
        public const string CLASSNAME = "AmazonDynamoDBDestination";
        public const string DISPLAY_NAME_BASE = "Amazon DynamoDB Destination";
        public const string DESCRIPTION = "The Amazon DynamoDB Destination is used to write data to Amazon DynamoDB Service. NoSQL table storage has no strict schema and each row may contain different number of attributes unlike traditional RDBMS table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon DynamoDB Destination";
        public const string CONTACT_INFO = "Amazon DynamoDB Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonDynamoDBDestination.ico";
        /// <summary>
        /// Assembly-qualified editor type name; its version and public key token must match the
        /// built UI assembly, or the type cannot be resolved.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination.AmazonDynamoDBDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// PROP_RUNTIMECONNECTION goes to SetComponentProperties and CONNTYPE to
        /// CreateRuntimeConnections. Both carry the same string, so editing one without the other
        /// makes the property and the created connection disagree.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-STORAGE";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-STORAGE for this component";
        public const string CONNTYPE = "ZS-AWS-STORAGE";

        public const string COL_PROP_MYPROP1 = "ssss";
        public const string COL_PROP_MYPROP1_DESC = "";
    }
}
