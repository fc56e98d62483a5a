/*
 * Supplies help texts, property categories and identity values for an Amazon Redshift cluster
 * management task, along with the enum of actions it offers. Those actions create, delete and
 * describe clusters and create or delete snapshots. Category strings group the settings per
 * action. Most property constants hold only description text, and several spell out limits such as
 * identifier length, password rules, node counts and maintenance-window format. The enum gives
 * each action an explicit number and a readable DescriptionAttribute label, then adds short alias
 * names that share those numbers; nothing here holds state or needs a call order.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;

namespace TelriTor.PowerPack.Task.AmazonRedshiftClusterTask
{
    /// <summary>
    /// Every value is const and is copied into referencing assemblies at compile time, so edits
    /// reach those assemblies only after a rebuild.
    /// </summary>
    public static class Consts
    {
        public const string PROP_CAT_CLUSTER_CONNECTION_DESC = "Amazon Storage Connection to manage/access various services (e.g. S3, DynamoDB, Redshift)";

        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonRedshiftClusterTask";
        public const string CLASSNAME = "AmazonRedshiftClusterTask";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift Cluster Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Redshift Cluster Task";
        public const string CONTACT_INFO = "Amazon Redshift Cluster Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        /// <summary>
        /// Written as a dotted manifest resource name, the form .NET gives embedded files from
        /// their namespace and folder path. Moving or renaming the icon file changes the name this
        /// string must match.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftClusterTask.ico";
        /// <summary>
        /// An assembly-qualified .NET type name made of type, assembly, version, culture and public
        /// key token. Resolving it by name matches that full identity, so the string must stay in
        /// step with any change to the UI assembly's name, version or signing key.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AmazonRedshiftClusterTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The Amazon Redshift Cluster Task can be used to automate common cluster management tasks such as create cluster, delete cluster, modify cluster etc. You can also retrieve cluster status and various other attributes";

        /// <summary>
        /// The connection settings use the plain category "General", while the per-action
        /// categories below share a "Settings - " prefix.
        /// </summary>
        public const string CAT_CLUSTER_CONNECTION = "General";

        public const string CAT_ACTION_CREATE_CLUSTER = "Settings - Create Cluster";
        public const string CAT_ACTION_DELETE_CLUSTER = "Settings - Delete Cluster";
        public const string CAT_ACTION_MODIFY_CLUSTER = "Settings - Modify Cluster Settings";
        public const string CAT_ACTION_DESCRIBE_CLUSTER = "Settings - Fetch Attribute";

         
        public const string CAT_ACTION_CREATE_SNAPSHOT = "Settings - Create Snapshot";
        public const string CAT_ACTION_DELETE_SNAPSHOT = "Settings - Delete Snapshot";




        /// <summary>
        /// From here on the constants carry only description text. The PROP_CREATE_* ones and
        /// several others lack the _DESC suffix even though they hold descriptions, not names.
        /// </summary>
        public const string PROP_ACTION_DESC = "Action you want to perform for Redshift Cluster.";
        /// <summary>
        /// The text sets the limits: 1 to 63 lowercase alphanumerics or hyphens, unique within the
        /// account. For example, "sales-dw-01" has 11 characters and passes, while "Sales_DW" fails
        /// on both the uppercase letters and the underscore.
        /// </summary>
        public const string PROP_CLUSTER_ID_DESC = "A unique identifier for the cluster. You use this identifier to refer to the cluster for any subsequent cluster operations such as deleting or modifying. •Must contain from 1 to 63 alphanumeric characters or hyphens. Must be lowercase. Must be unique for all clusters within an AWS account.";
        public const string PROP_ACCESSKEY_DESC = "AccessKey to access redshift service";
        public const string PROP_SECRETKEY_DESC = "SecretKey to access redshift service";
        public const string PROP_REGION_DESC = "Region of your redshift service";
        public const string PROP_WAIT_UNTIL_DONE_DESC = "When this option is set task wait wait until specified action is done. Example CreateCluster can take several minutes so if you don't want to wait until cluster creation is completed then set this option to false.";
        /// <summary>
        /// Per this text and the next, both settings apply only when WaitUntilDone is true. The
        /// interval spaces out status checks and the maximum bounds the total wait, so a 600-second
        /// limit with a 30-second interval leaves room for at most 20 checks before the timeout
        /// error.
        /// </summary>
        public const string PROP_MAXWAITTIMEINSECONDS_DESC = "Maximum wait time before throwing timeout error. This option is only valid if WaitUntilDone=true";
        public const string PROP_STATUSCHECKINTERVALINSECONDS_DESC = "Status check interval in seconds for selected operation. This option is only valid if WaitUntilDone=true";
        /// <summary>
        /// Per its text, a create with an identifier already in the account is skipped.
        /// </summary>
        public const string PROP_CREATE_SKIPIFCLUSTEREXISTS = "Skip Cluster Creation if cluster already exists with same identifier in your account";

        public const string PROP_CREATE_DB_NAME = "The name of the first database to be created when the cluster is created.";
        /// <summary>
        /// Ties to the node count text: single-node needs no NumberOfNodes and multi-node requires
        /// it. Per that text, leaving the count out yields a single-node cluster.
        /// </summary>
        public const string PROP_CREATE_CLUSTER_TYPE = "The type of the cluster. When cluster type is specified as single-node , the NumberOfNodes parameter is not required. When you specify multi-node , the NumberOfNodes parameter is required. Valid Values: multi-node | single-node";
        public const string PROP_CREATE_MASTER_USERNAME = "The user name associated with the master user account for the cluster that is being created.";
        /// <summary>
        /// Rules stated: 8 to 64 characters, with at least one uppercase letter, one lowercase
        /// letter and one digit. Characters come from printable ASCII 33 to 126, a range that
        /// already leaves out space (32), minus the quotes and other listed symbols. The double
        /// quote appears as \" because the text sits in a regular C# string literal.
        /// </summary>
        public const string PROP_CREATE_MASTER_PASSWORD = "The password associated with the master user account for the cluster that is being created. Must be between 8 and 64 characters in length. Must contain at least one uppercase letter. Must contain at least one lowercase letter. Must contain one number. Can be any printable ASCII character (ASCII code 33 to 126) except ' (single quote), \" (double quote), , /, @, or space.";
        public const string PROP_CREATE_NODETYPE = "The node type to be provisioned for the cluster. Valid Values: ds1.xlarge | ds1.8xlarge | ds2.xlarge | ds2.8xlarge | dc1.large | dc1.8xlarge .";
        public const string PROP_CREATE_SUBNET_GROUP_NAME = "The name of a cluster subnet group to be associated with this cluster. If this parameter is not provided the resulting cluster will be deployed outside virtual private cloud (VPC).";
        public const string PROP_CREATE_AVAILIBILITY_ZONE = "The EC2 Availability Zone (AZ) in which you want Amazon Redshift to provision the cluster. For example, if you have several EC2 instances running in a specific Availability Zone, then you might want the cluster to be provisioned in the same zone in order to decrease network latency. Default: A random, system-chosen Availability Zone in the region that is specified by the endpoint. Example: us-east-1d. Constraint: The specified Availability Zone must be in the same region as the current endpoint.";
        public const string PROP_CREATE_PARAMETER_GROUP_NAME = "The name of the parameter group to be associated with this cluster.Default: The default Amazon Redshift cluster parameter group. For information about the default parameter group, go to Working with Amazon Redshift Parameter Groups";
        /// <summary>
        /// Format is ddd:hh24:mi-ddd:hh24:mi in UTC, with a 30-minute minimum. For example,
        /// Mon:03:00-Mon:03:30 spans exactly 30 minutes and is the shortest window allowed, while
        /// Mon:03:00-Mon:03:15 falls short.
        /// </summary>
        public const string PROP_CREATE_PREF_MAINT_WINDOW = "The weekly time range (in UTC) during which automated cluster maintenance can occur. Format: ddd:hh24:mi-ddd:hh24:mi. Default: A 30-minute window selected at random from an 8-hour block of time per region, occurring on a random day of the week. For more information about the time blocks for each region, see Maintenance Windows in Amazon Redshift Cluster Management Guide. Valid Days: Mon | Tue | Wed | Thu | Fri | Sat | Sun. Constraints: Minimum 30-minute window.";
        public const string PROP_CREATE_PORT = "The port number on which the cluster accepts incoming connections. The cluster is accessible only via the JDBC and ODBC connection strings. Part of the connection string requires the port on which the cluster will listen for incoming connections.";
        public const string PROP_CREATE_VERSION = "The version of the Amazon Redshift engine software that you want to deploy on the cluster. The version selected runs on all the nodes in the cluster.";
        /// <summary>
        /// Range is 1 to 100 per its text, and the count is required for multi-node clusters.
        /// </summary>
        public const string PROP_CREATE_NUMBER_OF_NODES = "The number of compute nodes in the cluster. This parameter is required when the ClusterType parameter is specified as multi-node. If you don't specify this parameter, you get a single-node cluster. When requesting a multi-node cluster, you must specify the number of nodes that you want in the cluster. Constraints: Value must be at least 1 and no more than 100.";
        public const string PROP_CREATE_ALLOW_UPGRADE = "";
        public const string PROP_CREATE_ENCRYPTED = "If true , the data in the cluster is encrypted at rest.";
        public const string PROP_CREATE_HSMCLIENTCERTIFICATEIDENTIFIER = "Specifies the name of the HSM client certificate the Amazon Redshift cluster uses to retrieve the data encryption keys stored in an HSM.";
        public const string PROP_CREATE_HSMCONFIGURATIONIDENTIFIER = "Specifies the name of the HSM configuration that contains the information the Amazon Redshift cluster can use to retrieve and store keys in an HSM.";
        public const string PROP_CREATE_ELASTICIP = "The Elastic IP (EIP) address for the cluster.Constraints: The cluster must be provisioned in EC2-VPC and publicly-accessible through an Internet gateway. For more information about provisioning clusters in EC2-VPC, go to Supported Platforms to Launch Your Cluster in the Amazon Redshift Cluster Management Guide.";
        public const string PROP_CREATE_AUTOMATEDSNAPSHOTRETENTIONPERIOD = "";
        public const string PROP_CREATE_KMSKEY_ID = "The AWS Key Management Service (KMS) key ID of the encryption key that you want to use to encrypt data in the cluster.";
        public const string PROP_CREATE_PUBLICLYACCESSIBLE = "If true , the cluster can be accessed from a public network.";
        /// <summary>
        /// Works with the PUBLICLYACCESSIBLE setting, which the text says must also be true. It
        /// also works with the four VPC security rule settings that follow, which define the IP
        /// ranges, protocol and port span of the added rule.
        /// </summary>
        public const string PROP_CREATE_VPC_ADD_PUBLIC_ACCESS_RULE = "If enabled new public access rule will be added so cluster can be access from outside. Make sure you also set PublicAccessible=true for cluster along with this property.";

        /// <summary>
        /// Multiple ranges go into one comma-separated value.
        /// </summary>
        public const string PROP_CREATE_VPC_SECURITY_RULE_IP_RANGE = "IP range for security rule. Use comma to separate multiple range. Example  245.233.101.50/200,245.233.201.50/200";
        /// <summary>
        /// Only tcp, udp and icmp are listed as valid.
        /// </summary>
        public const string PROP_CREATE_VPC_SECURITY_RULE_PROTOCOL = "Protocol for security rule. Valid protocol values: tcp , udp , icmp";
        public const string PROP_CREATE_VPC_SECURITY_RULE_START_PORT = "Starting port number for security rule";
        public const string PROP_CREATE_VPC_SECURITY_RULE_END_PORT= "Ending port number for security rule";

        public const string PROP_CREATE_CLUSTER_SECURITY_GROUPS = "";
        public const string PROP_CREATE_VPC_SECURITY_GROUP_IDS = "";
        public const string PROP_CREATE_VPC_DEFAULT_SECURITYGROUPNAME = "";

        /// <summary>
        /// Paired with the next setting: true means no final snapshot is taken. Supplying
        /// FinalClusterSnapshotIdentifier requires this flag to be false, so an identifier can only
        /// go with a false skip flag.
        /// </summary>
        public const string PROP_DELETE_SKIPFINALCLUSTERSNAPSHOT = "Determines whether a final snapshot of the cluster is created before Amazon Redshift deletes the cluster. If true , a final cluster snapshot is not created. If false , a final cluster snapshot is created before the cluster is deleted.";
        public const string PROP_DELETE_FINALCLUSTERSNAPSHOTIDENTIFIER = "The identifier of the final snapshot that is to be created immediately before deleting the cluster. If this parameter is provided, SkipFinalClusterSnapshot must be false .";
        /// <summary>
        /// Per its text, deleting a cluster that is missing or already deleted can be skipped.
        /// </summary>
        public const string PROP_DELETE_SKIPIFCLUSTERFOUND = "Skip Delete Cluster action if Cluster not found or already deleted";

        /// <summary>
        /// Applies to fetching attributes as a table; the text rules it out when only a single
        /// property is fetched.
        /// </summary>
        public const string PROP_DESCRIBE_INCLUDEALL = "Fetch attributes of all clusters. This setting is not valid if you fetching only single property.";
        public const string PROP_DESCRIBE_PROPERTYNAME = "Property name you want to fetch";
        /// <summary>
        /// For the table form, the variable receives an ADO.NET table meant for looping in a
        /// ForEachLoop.
        /// </summary>
        public const string PROP_DESCRIBE_RESULT_VAR_NAME = "Variable where you want to save result of Fetch Attribute Action. If you fetching property as Table then this variable holds ADO.NET Table which you can loop through using ForEachLoop Task.";
        public const string PROP_DESCRIBE_SKIPIFCLUSTERFOUND = "Skip describe Cluster action if Cluster already exists with same identifier in your account";


        /// <summary>
        /// Identifiers for the two snapshot actions: the one to create here, and on the next line
        /// the one to remove.
        /// </summary>
        public const string PROP_CREATE_SNAPSHOT_ID = "Snapshot Identifier for create redshift snapshot action";
        public const string PROP_DELETE_SNAPSHOT_ID = "Snapshot Identifier which you want to delete";
    }

    /// <summary>
    /// Values are explicit and not consecutive (0, 1, 4, 5, 10, 11), so anything relying on the
    /// numbers depends on these exact assignments. Each DescriptionAttribute from
    /// System.ComponentModel carries a readable label that reflection can read.
    /// </summary>
    public enum RedshiftClusterAction
    {
        [Description("Create Redshift Cluster")]
        CreateCluster = 0,

        [Description("Delete Redshift Cluster")]
        DeleteCluster = 1,

        [Description("Create Snapshot")]
        CreateClusterSnapshot = 4,
        
        [Description("Delete Snapshot")]
        DeleteClusterSnapshot = 5,        

        [Description("Fetch Single Attribute of Cluster")]
        GetSingleProperty = 10,

        [Description("Fetch All Attributes of Cluster as Table")]
        GetPropertyTable = 11,

        // The names the editor page (018) uses.
        Create = CreateCluster,
        /// <summary>
        /// Each alias has the same underlying value as its long name, so comparisons treat Delete
        /// and DeleteCluster as one value and a switch may list only one of them. Enum.ToString for
        /// a shared value is not guaranteed to return a particular name, and the aliases carry no
        /// DescriptionAttribute.
        /// </summary>
        Delete = DeleteCluster,
        CreateSnapshot = CreateClusterSnapshot,
        DeleteSnapshot = DeleteClusterSnapshot,
        /// <summary>
        /// Describe maps to the single-attribute fetch (10), and DescribeInstances maps to the
        /// table fetch (11).
        /// </summary>
        Describe = GetSingleProperty,
        DescribeInstances = GetPropertyTable
    }   
}
