using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.AWS.Redshift;
using TelriTor.AWS.Storage;
using TelriTor.PowerPack.Common;
using Microsoft.SqlServer.Dts.Runtime;
using System.Data;
using DataTable = System.Data.DataTable;

namespace TelriTor.PowerPack.Task.AmazonRedshiftClusterTask
{
    [DtsTask(
         IconResource = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftClusterTask.ico",
         TaskContact = "Amazon Redshift Cluster Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
         DisplayName = "ZS Amazon Redshift Cluster Task",
         UITypeName = "TelriTor.PowerPack.Task.AmazonRedshiftClusterTask.AmazonRedshiftClusterTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
         TaskType = "DTS150"
         )]
    [Guid("39E245E5-0B8C-4C20-84FB-62C0CD3B5E01")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonRedshiftClusterTask : DtsBaseTask
    {
       
        /// <summary>
        /// Each action has its own options object; the public properties below are thin views over
        /// these fields, so the task itself keeps almost no state of its own.
        /// </summary>
        private CreateRedshiftClusterOptions _optCreate = null;
        private DeleteRedshiftClusterOptions _optDelete = null;
        
        private CreateRedshiftSnapshotOptions _optCreateSnap = null;
        private DeleteRedshiftSnapshotOptions _optDeleteSnap = null;
        
        private DescribeRedshiftClusterOptions _optDescribe = null;
        private WaitOptions _optWait = null;


        /// <summary>
        /// CreateCluster is the action a newly dropped task starts with.
        /// </summary>
        private RedshiftClusterAction _action = RedshiftClusterAction.CreateCluster;

        private string _connectionName;
        /// <summary>
        /// Reset to true at the start of both Validate and Execute.
        /// </summary>
        private bool _firstRun = true;
        private string _clusterIdentifier;
        private string _resultVariableName;

        /// <summary>
        /// Created anew on every Execute_Script call from the connection acquired for that run.
        /// </summary>
        private RedshiftClusterHelper _helper=null;

        public AmazonRedshiftClusterTask() : 
            base("Amazon Redshift Cluster Task", "www.telritor.com/products/ssis-powerpack/ssis-telritor-solid-mouth/")
        {
            SetDefaults();
        }

        public CreateRedshiftSnapshotOptions OptCreateSnap
        {
            get { return _optCreateSnap; }
            set { _optCreateSnap = value; }
        }

        public DeleteRedshiftSnapshotOptions OptDeleteSnap
        {
            get { return _optDeleteSnap; }
            set { _optDeleteSnap = value; }
        }

        public CreateRedshiftClusterOptions OptCreate
        {
            get { return _optCreate; }
            set { _optCreate = value; }
        }

        public DeleteRedshiftClusterOptions OptDelete
        {
            get { return _optDelete; }
            set { _optDelete = value; }
        }
        
        public DescribeRedshiftClusterOptions OptDescribe
        {
            get { return _optDescribe; }
            set { _optDescribe = value; }
        }

        public WaitOptions OptWait
        {
            get { return _optWait; }
            set { _optWait = value; }
        }

        /// <summary>
        /// Builds fresh option objects for every action. It runs from the constructor, so all
        /// property getters below can dereference the option fields without null checks until a
        /// setter replaces one with null.
        /// </summary>
        protected sealed override void SetDefaults()
        {
            base.SetDefaults();

            #region Settings 

            
            _optCreate = new CreateRedshiftClusterOptions();
            _optDelete = new DeleteRedshiftClusterOptions();
           
            _optDescribe = new DescribeRedshiftClusterOptions();

            _optCreateSnap=new CreateRedshiftSnapshotOptions();
            _optDeleteSnap = new DeleteRedshiftSnapshotOptions();


            // One WaitOptions object is shared by all five option sets. Defaults: wait for
            // completion, check every 5 seconds, give up after 1800 seconds (30 minutes), so at
            // most about 360 status checks per operation.
            _optWait = new WaitOptions()
            {
                WaitUntilfinish = true,
                CheckStatusIntervalSec = 5,
                MaxWaitSec = 1800,
            };

            // These assignments make every action read the same wait settings; changing _optWait
            // later affects all of them because they hold the same reference.
            _optCreate .WaitOptions= _optWait;
            _optDelete .WaitOptions= _optWait;
            _optDescribe .WaitOptions= _optWait;
            _optCreateSnap.WaitOptions = _optWait;
            _optDeleteSnap.WaitOptions = _optWait;

            #endregion Settings
        }

        #region "Properties"

        [TaskPropertyAttribute()]
        [Category("General")]
        [Description("Action you want to perform for Redshift Cluster.")]
        public RedshiftClusterAction Action { get { return _action; } set { _action = value; } }


        [TaskPropertyAttribute()]
        [Category("General")]
        [Description("Amazon Storage Connection to manage/access various services (e.g. S3, DynamoDB, Redshift)")]
        public string Connection { get { return GetConnectionName(Connections, _connectionName); } set { _connectionName = GetConnectionID(Connections, value); } }

        [TaskPropertyAttribute()]
        [Category("General")]
        [Description("A unique identifier for the cluster. You use this identifier to refer to the cluster for any subsequent cluster operations such as deleting or modifying. •Must contain from 1 to 63 alphanumeric characters or hyphens. Must be lowercase. Must be unique for all clusters within an AWS account.")]
        public string ClusterIdentifier { get { return _clusterIdentifier; } set { _clusterIdentifier = value; } }

        [TaskPropertyAttribute()]
        [Category("General")]
        [Description("When this option is set task wait wait until specified action is done. Example CreateCluster can take several minutes so if you don't want to wait until cluster creation is completed then set this option to false.")]
        public bool WaitUntilDone { get { return _optWait.WaitUntilfinish; } set { _optWait.WaitUntilfinish = value; } }

        [TaskPropertyAttribute()]
        [Category("General")]
        [Description("Maximum wait time before throwing timeout error. This option is only valid if WaitUntilDone=true")]
        public int MaxWaitTimeInSeconds { get { return _optWait.MaxWaitSec; } set { _optWait.MaxWaitSec = value; } }

        [TaskPropertyAttribute()]
        [Category("General")]
        [Description("Status check interval in seconds for selected operation. This option is only valid if WaitUntilDone=true")]
        public int StatusCheckIntervalInSeconds { get { return _optWait.CheckStatusIntervalSec; } set { _optWait.CheckStatusIntervalSec = value; } }



         #region "Settings"
        //*************************************[ CREATE CLUSTER **********************************************//

       
        /// <summary>
        /// The type of the cluster.
        /// </summary>
        /// <remarks>
        /// <para>
        /// When cluster type is specified as <code>single-node</code>, the <code>NumberOfNodes</code> parameter is not required.
        /// </para>
        /// <para>
        /// When you specify <code>multi-node</code>, the <code>NumberOfNodes</code> parameter is required.
        /// </para>
        /// <para>
        /// Valid Values: <code>multi-node</code> | <code>single-node</code>
        /// </para>
        /// </remarks>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("The type of the cluster. When cluster type is specified as single-node , the NumberOfNodes parameter is not required. When you specify multi-node , the NumberOfNodes parameter is required. Valid Values: multi-node | single-node")]
        public string ClusterType { get { return _optCreate.ClusterType; } set { _optCreate.ClusterType = value; } }

     
        /// <summary>
        /// <para>
        /// The node type to be provisioned for the cluster.
        /// </para>
        /// <para>
        /// Valid Values: <code>ds1.xlarge</code> | <code>ds1.8xlarge</code> | <code>ds2.xlarge</code> | <code>ds2.8xlarge</code> | 
        /// <code>dc1.large</code> | <code>dc1.8xlarge</code>.
        /// </para>
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("The node type to be provisioned for the cluster. Valid Values: ds1.xlarge | ds1.8xlarge | ds2.xlarge | ds2.8xlarge | dc1.large | dc1.8xlarge .")]
        public string NodeType { get { return _optCreate.NodeType; } set { _optCreate.NodeType = value; } }

      

        /// <summary>
        /// The user name associated with the master user account for the cluster that is being created.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Must be 1 – 128 alphanumeric characters.
        /// </para>
        /// <para>
        /// First character must be a letter.
        /// </para>
        /// <para>
        /// Cannot be a reserved word. A list of reserved words can be found in Reserved Words in the Amazon Redshift
        /// Database Developer Guide.
        /// </para>
        /// </remarks>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("The user name associated with the master user account for the cluster that is being created.")]
        public string MasterUserName { get { return _optCreate.MasterUsername; } set { _optCreate.MasterUsername = value; } }

     
        /// <summary>
        /// <para>
        /// The password associated with the master user account for the cluster that is being created.
        /// </para>
        /// <para>
        /// Must be between 8 and 64 characters in length.
        /// Must contain at least one uppercase letter.
        /// </para>
        /// <para>
        /// Must contain at least one lowercase letter.
        /// </para>
        /// <para>
        /// Must contain one number.
        /// </para>
        /// <para>
        /// Can be any printable ASCII character (ASCII code 33 to 126) except ' (single quote), " (double quote), \,
        /// /, @, or space.
        /// </para>
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [PasswordPropertyText(true)]
        [Description("The password associated with the master user account for the cluster that is being created. Must be between 8 and 64 characters in length. Must contain at least one uppercase letter. Must contain at least one lowercase letter. Must contain one number. Can be any printable ASCII character (ASCII code 33 to 126) except \' (single quote), \" (double quote), , /, @, or space.")]
        public string MasterPassword { get { return _optCreate.MasterUserPassword; } set { _optCreate.MasterUserPassword = value; } }

        /// <summary>
        /// Returns the same value as the MasterPassword property, through a plain method call
        /// instead of the property.
        /// </summary>
        public string GetMasterPassword()
        {
            return MasterPassword;
        }

        /// <summary>
        /// The name of the first database to be created when the cluster is created.
        /// </summary>
        /// <remarks>
        /// <para>
        /// To create additional databases after the cluster is created, connect to the cluster with a SQL client and use SQL
        /// commands to create a database. For more information, go to Create a Database in the Amazon Redshift Database
        /// Developer Guide .
        /// </para>
        /// <para>
        /// Default: dev
        /// </para>
        /// <para>
        /// Constraints:
        /// </para>
        /// <para>
        /// Must contain 1 to 64 alphanumeric characters.
        /// </para>
        /// <para>
        /// Must contain only lowercase letters.
        /// </para>
        /// <para>
        /// Cannot be a word that is reserved by the service. A list of reserved words can be found in Reserved Words in the
        /// Amazon Redshift Database Developer Guide .
        /// </para>
        /// </remarks>
         [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("The name of the first database to be created when the cluster is created.")]
         public string DatabaseName { get { return _optCreate.DBName; } set { _optCreate.DBName = value; } }
       
      
        /// <summary>
        /// The name of a cluster subnet group to be associated with this cluster.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If this parameter is not provided the resulting cluster will be deployed outside virtual private cloud (VPC).
        /// </para>
        /// </remarks>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("The name of a cluster subnet group to be associated with this cluster. If this parameter is not provided the resulting cluster will be deployed outside virtual private cloud (VPC).")]
        public string ClusterSubnetGroupName { get { return _optCreate.ClusterSubnetGroupName; } set { _optCreate.ClusterSubnetGroupName = value; } }

        /// <summary>
        /// Region of your redshift service
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("Region of your redshift service")]
        public string Region { get { return _optCreate.Region; } set { _optCreate.Region = value; } }
       
        /// <summary>
        /// The AWS Key Management Service (KMS) key ID of the encryption key that you want to use to encrypt data in the cluster.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("The AWS Key Management Service (KMS) key ID of the encryption key that you want to use to encrypt data in the cluster.")]
        public string KmsKeyId { get { return _optCreate.KmsKeyId; } set { _optCreate.KmsKeyId = value; } }
        
        

        /// <summary>
        /// If <code>true</code>, the cluster can be accessed from a public network.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("If true , the cluster can be accessed from a public network.")]
        public bool PubliclyAccessible { get { return _optCreate.PubliclyAccessible; } set { _optCreate.PubliclyAccessible = value; } }

        
        /// <summary>
        /// Stored as one comma-separated string and mapped by the options object to a list of group
        /// names.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("")]
        public string ClusterSecurityGroups { get { return _optCreate.ClusterSecurityGroupsAsCsv; } set { _optCreate.ClusterSecurityGroupsAsCsv = value; } }
         
        /// <summary>
        /// Comma-separated list, like ClusterSecurityGroups.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("")]
        public string VpcSecurityGroupIds { get { return _optCreate.VpcSecurityGroupIdsAsCsv; } set { _optCreate.VpcSecurityGroupIdsAsCsv = value; } }


        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("")]
        public string VpcDefaultSecurityGroupName { get { return _optCreate.VpcDefaultSecurityGroupName; } set { _optCreate.VpcDefaultSecurityGroupName = value; } }
        
         
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("")]
        public int AutomatedSnapshotRetentionPeriod { get { return _optCreate.AutomatedSnapshotRetentionPeriod; } set { _optCreate.AutomatedSnapshotRetentionPeriod = value; } }
        
 
        /// <summary>
        /// The EC2 Availability Zone (AZ) in which you want Amazon Redshift to provision the cluster.
        /// </summary>
        /// <remarks>
        /// <para>
        /// For example, if you have several EC2 instances running in a specific Availability Zone, then you might want the
        /// cluster to be provisioned in the same zone in order to decrease network latency.
        /// </para>
        /// <para>
        /// Default: A random, system-chosen Availability Zone in the region that is specified by the endpoint.
        /// </para>
        /// <para>
        /// Example: us-east-1d
        /// </para>
        /// <para>
        /// Constraint: The specified Availability Zone must be in the same region as the current endpoint.
        /// </para>
        /// </remarks>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("The EC2 Availability Zone (AZ) in which you want Amazon Redshift to provision the cluster. For example, if you have several EC2 instances running in a specific Availability Zone, then you might want the cluster to be provisioned in the same zone in order to decrease network latency. Default: A random, system-chosen Availability Zone in the region that is specified by the endpoint. Example: us-east-1d. Constraint: The specified Availability Zone must be in the same region as the current endpoint.")]
        public string AvailabilityZone { get { return _optCreate.AvailabilityZone; } set { _optCreate.AvailabilityZone = value; } }
         

        /// <summary>
        /// The name of the parameter group to be associated with this cluster.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Default: The default Amazon Redshift cluster parameter group. For information about the default parameter group, go to
        /// <br/>
        /// Working with Amazon Redshift Parameter Groups
        /// </para>
        /// <para>
        /// Constraints:
        /// </para>
        /// <para>
        /// Must be 1 to 255 alphanumeric characters or hyphens.
        /// </para>
        /// <para>
        /// First character must be a letter.
        /// </para>
        /// <para>
        /// Cannot end with a hyphen or contain two consecutive hyphens.
        /// </para>
        /// </remarks>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("The name of the parameter group to be associated with this cluster.Default: The default Amazon Redshift cluster parameter group. For information about the default parameter group, go to Working with Amazon Redshift Parameter Groups")]
        public string ParameterGroupName { get { return _optCreate.ClusterParameterGroupName; } set { _optCreate.ClusterParameterGroupName = value; } }
         

        /// <summary>
        /// The weekly time range (in UTC) during which automated cluster maintenance can occur.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Format: <code>ddd:hh24:mi-ddd:hh24:mi</code>
        /// </para>
        /// <para>
        /// Default: A 30-minute window selected at random from an 8-hour block of time per region, occurring on a random
        /// day of the week. For more information about the time blocks for each region, see <b>Maintenance Windows</b> in
        /// <br/>
        /// Amazon Redshift Cluster Management Guide.
        /// </para>
        /// <para>
        /// Valid Days: Mon | Tue | Wed | Thu | Fri | Sat | Sun
        /// </para>
        /// <para>
        /// Constraints: Minimum 30-minute window.
        /// </para>
        /// </remarks>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("The weekly time range (in UTC) during which automated cluster maintenance can occur. Format: ddd:hh24:mi-ddd:hh24:mi. Default: A 30-minute window selected at random from an 8-hour block of time per region, occurring on a random day of the week. For more information about the time blocks for each region, see Maintenance Windows in Amazon Redshift Cluster Management Guide. Valid Days: Mon | Tue | Wed | Thu | Fri | Sat | Sun. Constraints: Minimum 30-minute window.")]
        public string PreferredMaintenanceWindow { get { return _optCreate.PreferredMaintenanceWindow; } set { _optCreate.PreferredMaintenanceWindow = value; } }
        

        /// <summary>
        /// The port number on which the cluster accepts incoming connections.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The cluster is accessible only via the JDBC and ODBC connection strings.
        /// </para>
        /// <para>
        /// Part of the connection string requires the port on which the cluster will listen for incoming
        /// connections.
        /// </para>
        /// </remarks>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("The port number on which the cluster accepts incoming connections. The cluster is accessible only via the JDBC and ODBC connection strings. Part of the connection string requires the port on which the cluster will listen for incoming connections.")]
        public int Port { get { return _optCreate.Port; } set { _optCreate.Port = value; } }
       
       
        /// <summary>
        /// The version of the Amazon Redshift engine software that you want to deploy on the cluster.
        /// </summary>
        /// <remarks>
        /// The version selected runs on all the nodes in the cluster.
        /// </remarks>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("The version of the Amazon Redshift engine software that you want to deploy on the cluster. The version selected runs on all the nodes in the cluster.")]
        public string ClusterVersion { get { return _optCreate.ClusterVersion; } set { _optCreate.ClusterVersion = value; } }
        


        /// <summary>
        /// The number of compute nodes in the cluster.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This parameter is required when the <code>ClusterType</code> parameter is specified as <code>multi-node</code>.
        /// </para>
        /// <para>
        /// If you don't specify this parameter, you get a single-node cluster. When requesting a multi-node cluster, you
        /// must specify the number of nodes that you want in the cluster.
        /// </para>
        /// <para>
        /// Constraints: Value must be at least 1 and no more than 100.
        /// </para>
        /// </remarks>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("The number of compute nodes in the cluster. This parameter is required when the ClusterType parameter is specified as multi-node. If you don't specify this parameter, you get a single-node cluster. When requesting a multi-node cluster, you must specify the number of nodes that you want in the cluster. Constraints: Value must be at least 1 and no more than 100.")]
        public int NumberOfNodes { get { return _optCreate.NumberOfNodes; } set { _optCreate.NumberOfNodes = value; } }
        

        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("")]
        public bool AllowVersionUpgrade { get { return _optCreate.AllowVersionUpgrade; } set { _optCreate.AllowVersionUpgrade = value; } }
        
        /// <summary>
        /// If <code>true</code>, the data in the cluster is encrypted at rest.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("If true , the data in the cluster is encrypted at rest.")]
        public bool Encrypted { get { return _optCreate.Encrypted; } set { _optCreate.Encrypted = value; } }
       


        /// <summary>
        /// Specifies the name of the HSM client certificate the Amazon Redshift cluster uses to retrieve the data encryption keys stored in an HSM.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("Specifies the name of the HSM client certificate the Amazon Redshift cluster uses to retrieve the data encryption keys stored in an HSM.")]
        public string HsmClientCertificateIdentifier { get { return _optCreate.HsmClientCertificateIdentifier; } set { _optCreate.HsmClientCertificateIdentifier = value; } }
        


        /// <summary>
        /// Specifies the name of the HSM configuration that contains the information the Amazon Redshift cluster can use to retrieve and store keys in an HSM.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("Specifies the name of the HSM configuration that contains the information the Amazon Redshift cluster can use to retrieve and store keys in an HSM.")]
        public string HsmConfigurationIdentifier { get { return _optCreate.HsmConfigurationIdentifier; } set { _optCreate.HsmConfigurationIdentifier = value; } }


        /// <summary>
        /// The Elastic IP (EIP) address for the cluster.
        /// <remarks>
        /// <para>
        /// Constraints: The cluster must be provisioned in EC2-VPC and publicly-accessible through an Internet gateway.
        /// For more information about provisioning clusters in EC2-VPC, go to Supported Platforms to Launch Your
        /// Cluster in the Amazon Redshift Cluster Management Guide.
        /// </para>
        /// </remarks>
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("The Elastic IP (EIP) address for the cluster.Constraints: The cluster must be provisioned in EC2-VPC and publicly-accessible through an Internet gateway. For more information about provisioning clusters in EC2-VPC, go to Supported Platforms to Launch Your Cluster in the Amazon Redshift Cluster Management Guide.")]
        public string ElasticIp { get { return _optCreate.ElasticIp; } set { _optCreate.ElasticIp = value; } }
       
        /// <summary>
        /// Maps to the Safe flag of the create options; when true, an existing cluster with the
        /// same identifier is not an error.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("Skip Cluster Creation if cluster already exists with same identifier in your account")]
        public bool SkipCreateIfClusterFound { get { return _optCreate.Safe; } set { _optCreate.Safe = value; } }
         
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("If enabled new public access rule will be added so cluster can be access from outside. Make sure you also set PublicAccessible=true for cluster along with this property.")]
        public bool VpcAddPublicAccessRule { get { return _optCreate.VpcAddPublicAccessRule; } set { _optCreate.VpcAddPublicAccessRule = value; } }

        /// <summary>
        /// Goes straight into the nested VpcSecurityRule object, which must already exist on
        /// _optCreate; several ranges are separated by commas.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("IP range for security rule. Use comma to separate multiple range. Example  245.233.101.50/200,245.233.201.50/200")]
        public string VpcSecurityRuleIpRange { get { return _optCreate.VpcSecurityRule.IpRange; } set { _optCreate.VpcSecurityRule.IpRange = value; } }


        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("Protocol for security rule. Valid protocol values: tcp , udp , icmp")]
        public string VpcSecurityRuleProtocol { get { return _optCreate.VpcSecurityRule.Protocol; } set { _optCreate.VpcSecurityRule.Protocol = value; } }  

        /// <summary>
        /// StartPort and EndPort together give the port range the added public access rule opens;
        /// they only matter when VpcAddPublicAccessRule is true.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("Starting port number for security rule")]
        public int VpcSecurityRuleStartPort { get { return _optCreate.VpcSecurityRule.StartPort; } set { _optCreate.VpcSecurityRule.StartPort = value; } }
        
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("Ending port number for security rule")]
        public int VpcSecurityRuleEndPort { get { return _optCreate.VpcSecurityRule.EndPort; } set { _optCreate.VpcSecurityRule.EndPort = value; } }

        //*************************************[ CREATE CLUSTER **********************************************//
        

        //*************************************[ CREATE SNAPSHOT **********************************************//

        [TaskPropertyAttribute()]
        [Category("Settings - Create Snapshot")]
        [Description("Snapshot Identifier for create redshift snapshot action")]
        public string SnapshotIdentifierForCreate { get { return _optCreateSnap.SnapshotIdentifier; } set { _optCreateSnap.SnapshotIdentifier = value; } }
        //*************************************[ CREATE SNAPSHOT **********************************************//

        //*************************************[ DELETE SNAPSHOT **********************************************//
        
        [TaskPropertyAttribute()]
        [Category("Settings - Delete Snapshot")]
        [Description("Snapshot Identifier which you want to delete")]
        public string SnapshotIdentifierForDelete { get { return _optDeleteSnap.SnapshotIdentifier; } set { _optDeleteSnap.SnapshotIdentifier = value; } }
        //*************************************[ DELETE SNAPSHOT **********************************************//

        //*************************************[ DELETE CLUSTER **********************************************//

        /// <summary>
        /// Determines whether a final snapshot of the cluster is created before Amazon Redshift deletes the cluster.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If <code>true</code>, a final cluster snapshot is not created. If <code>false</code>, a final cluster snapshot is
        /// created before the cluster is deleted.
        /// </para>
        /// </remarks>
        [TaskPropertyAttribute()]
        [Category("Settings - Delete Cluster")]
        [Description("Determines whether a final snapshot of the cluster is created before Amazon Redshift deletes the cluster. If true , a final cluster snapshot is not created. If false , a final cluster snapshot is created before the cluster is deleted.")]
        public bool SkipFinalClusterSnapshot { get { return _optDelete.SkipFinalClusterSnapshot; } set { _optDelete.SkipFinalClusterSnapshot = value; } }
         
        /// <summary>
        /// <para>
        /// The identifier of the final snapshot that is to be created immediately before deleting the cluster.
        /// </para>
        /// <para>
        /// If this parameter is provided, <code>SkipFinalClusterSnapshot</code> must be <code>false</code>.
        /// </para>
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Delete Cluster")]
        [Description("The identifier of the final snapshot that is to be created immediately before deleting the cluster. If this parameter is provided, SkipFinalClusterSnapshot must be false .")]
        public string FinalClusterSnapshotIdentifier { get { return _optDelete.FinalClusterSnapshotIdentifier; } set { _optDelete.FinalClusterSnapshotIdentifier = value; } }

        /// <summary>
        /// Maps to the Safe flag of the delete options, although it is listed under the Create
        /// Cluster category in the property grid.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("Skip Delete Cluster action if Cluster not found or already deleted")]
        public bool SkipDeleteIfClusterNotFound { get { return _optDelete.Safe; } set { _optDelete.Safe = value; } }
         
        //*************************************[ DELETE CLUSTER **********************************************//
        #endregion
        #region "Settings - Fetch Attribute"

        [TaskPropertyAttribute()]
        [Category("Settings - Fetch Attribute")]
        [Description("Fetch attributes of all clusters. This setting is not valid if you fetching only single property.")]
        public bool IncludeAllClusters { get { return _optDescribe.DescribeAll; } set { _optDescribe.DescribeAll = value; } }
        

        /// <summary>
        /// Only used by GetSingleProperty; Validate requires it to be non-empty for that action
        /// only.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Fetch Attribute")]
        [Description("Property name you want to fetch")]
        public string PropertyName { get { return _optDescribe.PropertyName; } set {_optDescribe.PropertyName = value; } }
        
        /// <summary>
        /// Receives a DataTable for GetPropertyTable, or a single value for GetSingleProperty.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Fetch Attribute")]
        [Description("Variable where you want to save result of Fetch Attribute Action. If you fetching property as Table then this variable holds ADO.NET Table which you can loop through using ForEachLoop Task.")]
        public string ResultVariableName { get { return _resultVariableName; } set { _resultVariableName = value; } }

        /// <summary>
        /// Maps to the Safe flag of the describe options.
        /// </summary>
        [TaskPropertyAttribute()]
        [Category("Settings - Create Cluster")]
        [Description("Skip describe Cluster action if Cluster already exists with same identifier in your account")]
        public bool SkipDescribeIfClusterNotFound { get { return _optDescribe.Safe; } set { _optDescribe.Safe = value; } }
         

        #endregion
         
        #endregion "Properties"

        #region "Standard Overrides"

        /// <summary>
        /// Registers the task's custom log entry so packages can choose to log it; the base class
        /// performs the standard setup first.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);

            logEntryInfos.Add("AmazonRedshiftClusterTask", "AmazonRedshiftClusterTask Custom Log Entry", DTSLogEntryFrequency.High);
        }
        
        /// <summary>
        /// Validate collects every failing check instead of stopping at the first, so the designer
        /// reports all problems at once. Any exception during validation is reported and turns into
        /// Failure.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);

            _firstRun = true;

            bool validationFailed = false;

            try
            {
                

                // A missing or wrong connection fails validation but the other checks still run so
                // their errors show too.
                if (!ValidateConnection(Connection, "Amazon Storage", ""))
                {
                    validationFailed = true;
                }

                // The two fetch actions need a result variable, and need a cluster identifier only
                // when not fetching all clusters. Every other action always needs
                // ClusterIdentifier.
                if ((Action==RedshiftClusterAction.GetPropertyTable || Action==RedshiftClusterAction.GetSingleProperty))
                {

                    // A single-property fetch has nothing to read without a property name; the
                    // table fetch returns all properties and does not need one.
                    if (Action==RedshiftClusterAction.GetSingleProperty &&
                        !ValidateForIsNullOrEmpty(PropertyName, "PropertyName", ""))
                    {
                        validationFailed = true;
                    }
                    if (!ValidateVariable(ResultVariableName, "Object Variable"))
                    {
                        validationFailed = true;
                    }

                    // With IncludeAllClusters set, the describe call covers every cluster, so an
                    // empty identifier is allowed.
                    if (!IncludeAllClusters &&
                        !ValidateForIsNullOrEmpty(ClusterIdentifier, "ClusterIdentifier", ""))
                    {
                        validationFailed = true;
                    }
                }
                else
                {
                    if (!ValidateForIsNullOrEmpty(ClusterIdentifier, "ClusterIdentifier", ""))
                    {
                        validationFailed = true;
                    }
                }

                if (Action == RedshiftClusterAction.DeleteCluster)
                {
                    // A final snapshot needs an identifier, so an empty
                    // FinalClusterSnapshotIdentifier only passes when SkipFinalClusterSnapshot is
                    // true.
                    if (!_optDelete.SkipFinalClusterSnapshot && !ValidateForIsNullOrEmpty(FinalClusterSnapshotIdentifier,"FinalClusterSnapshotIdentifier","Set SkipFinalClusterSnapshot=True if you don't want to create final snapshot before delete action"))
                    {
                        validationFailed = true;
                    }
                }

                if (Action == RedshiftClusterAction.CreateClusterSnapshot)
                {
                    if (!ValidateForIsNullOrEmpty(SnapshotIdentifierForCreate, "SnapshotIdentifierForCreate", "Make sure Snapshot Identifier is set"))
                    {
                        validationFailed = true;
                    }
                }

                
                if (Action == RedshiftClusterAction.DeleteClusterSnapshot)
                {
                    if (!ValidateForIsNullOrEmpty(SnapshotIdentifierForDelete, "SnapshotIdentifierForDelete", "Make sure Snapshot Identifier is set"))
                    {
                        validationFailed = true;
                    }
                }
                

                // Any failed check gives Failure; the base result is only returned when an
                // exception was caught.
                if (validationFailed)
                    return DTSExecResult.Failure;
                return DTSExecResult.Success;
            }
            catch (Exception exs)
            {
                FireError(exs);
                result = DTSExecResult.Failure;
            }


            return result;
        }

        /// <summary>
        /// Throws when the connection manager does not yield an AmazonStorageConnection, which
        /// covers both a null result and a connection of another type, because the cast uses "as".
        /// </summary>
        protected AmazonStorageConnection AquireSourceStorageConnection()
        {
            AmazonStorageConnection sqlConnection = Connections[Connection]
                .AcquireConnection(null) as AmazonStorageConnection;

            //Check if you are getting the connection correctly. Either Its null or connection string is issue
            if (sqlConnection == null)
            {
                throw new ArgumentNullException("Unable to acquire Amazon Storage connection");
            }

            // Makes the connection report its log messages through this task.
            sqlConnection.Logger = this;
            return sqlConnection;
        }

        /// <summary>
        /// The license check runs before the try block, so a failed check is not turned into the
        /// task's error code below and propagates directly.
        /// </summary>
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser,
            IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            base.Execute(connections, varDispenser, events, log, transaction);

            CheckLicenseDts(false,
                GetLicenseTypes(LicenseType.Professional, LicenseType.SourceOrTransformation,
                    LicenseType.DestinationOrControlFlow, FeatureCodename.AdvWithBullet), LicenseType.ControlFlow, false);

            _firstRun = true;

            try
            {
                // PreExecute runs inside the try so its failures are reported as a task error and
                // the finally block still calls Release.
                PreExecute(connections, varDispenser, events, log);

                #region Begin
                  

                Execute_Script();

                return DTSExecResult.Success;

                #endregion

            }
            catch (Exception ex)
            {
                 
                // Every failure in execution is reported with this one error code and the
                // exception message; the stack trace is not passed on.
                FireErrorWithArgs(-1073548540, ex.Message);
                return DTSExecResult.Failure;
            }
            finally
            {
                // Release runs on success and failure alike.
                Release();
            }
        }
        #endregion

        #region Helper Methods, Member Functions...

        /// <summary>
        /// Acquires the connection, pushes the current settings into the option objects, then runs
        /// the chosen action. SetHelperProperties must come before the switch, because every action
        /// reads the cluster identifier and wait settings from its options.
        /// </summary>
        private void Execute_Script()
        {
            AmazonStorageConnection conn = AquireSourceStorageConnection();
            _helper = new RedshiftClusterHelper(conn);

            // Timing starts before the action so the logged duration includes any waiting for the
            // operation to finish.
            DateTime startTime = DateTime.Now;

            SetHelperProperties();

             
            switch (Action)
            {
                case RedshiftClusterAction.GetPropertyTable:
                case RedshiftClusterAction.GetSingleProperty:
                    FetchClusterProperty();
                    break;
                case RedshiftClusterAction.CreateCluster:
                    CreateCluster();
                    break;
                case RedshiftClusterAction.DeleteCluster:
                    DeleteCluster();
                    break;
                case RedshiftClusterAction.CreateClusterSnapshot:
                    CreateSnapshot();
                    break;
                case RedshiftClusterAction.DeleteClusterSnapshot:
                    DeleteSnapshot();
                    break;
                default:
                    // Reached only for an Action value not listed here, such as a number outside
                    // the enum cast into it.
                    throw new ArgumentOutOfRangeException();
            }


            DateTime endTime = DateTime.Now;


            FireInformation("Process Completed. Execution time taken: " + (endTime - startTime).ToString());
        }

        private void SetHelperProperties()
        {
            // The same WaitOptions instance is attached again before every run so each options
            // object sees the current WaitUntilDone, MaxWaitTimeInSeconds and
            // StatusCheckIntervalInSeconds values. Those three properties write into _optWait, so
            // if a deserializer or caller replaced OptWait or one of the option objects, this
            // restores the shared reference.
            _optCreate.WaitOptions = _optWait;
            _optDescribe.WaitOptions = _optWait;
            _optDelete.WaitOptions = _optWait;
            _optCreateSnap.WaitOptions = _optWait;
            _optDeleteSnap.WaitOptions = _optWait;

            // ClusterIdentifier is stored only on the task, so it is copied into every options
            // object here. Without this copy the helper calls would run with whatever identifier
            // the options held from a previous run or none at all.
            _optCreate.ClusterIdentifier = ClusterIdentifier;
            _optDelete.ClusterIdentifier = ClusterIdentifier;
            _optDescribe.ClusterIdentifier = ClusterIdentifier;
            _optCreateSnap.ClusterIdentifier = ClusterIdentifier;
            _optDeleteSnap.ClusterIdentifier = ClusterIdentifier;
        }

        /// <summary>
        /// Handles both fetch actions. The cluster label "&lt;All Clusters&gt;" is for the log
        /// message only and is never sent to the service.
        /// </summary>
        private void FetchClusterProperty()
        {
            string ci = ClusterIdentifier;
            if (_optDescribe.DescribeAll)
            {
                ci = "<All Clusters>";
            }
            FireInformation("Fetch Attribute for Cluster: " + ci + " WaitOptions= "+ _optWait.ToString()+" ");

            if (Action==RedshiftClusterAction.GetPropertyTable)
            {
                // The whole table is stored in the variable so a ForEach loop can iterate over its
                // rows.
                DataTable table = _helper.DescribeClustersAsTable(_optDescribe);
                
                WriteVariable(ResultVariableName,table);
                FireInformation("Variable '" + ResultVariableName+ "' populated with row count: " + table.Rows.Count + " and column count: "+table.Columns.Count+".");
            }
            else
            {
                List<ClusterInfo> clusterList = _helper.DescribeClusters(_optDescribe);

                // When no cluster is returned, the variable is left unchanged rather than cleared,
                // so it keeps whatever value it had before.
                if (clusterList != null && clusterList.Count > 0)
                {
                    // Only the first cluster in the list is used, even if IncludeAllClusters made
                    // the describe call return several.
                    object value=clusterList.First().GetPropertyByName(PropertyName);
                    WriteVariable(ResultVariableName, value);
                }
            }
        }
 

        /// <summary>
        /// The log messages show the wait settings in use, because with WaitUntilDone false the
        /// call can return before the snapshot is ready.
        /// </summary>
        private void CreateSnapshot()
        {
            FireInformation("Create Snapshot WaitOptions= " + _optWait.ToString() + " ");

            SnapshotInfo info = _helper.CreateSnapshot(_optCreateSnap);

            FireInformation("Create Snapshot Success: " + info.Response);
        }
        
        private void DeleteSnapshot()
        {
            FireInformation("Delete Snapshot WaitOptions= " + _optWait.ToString() + " ");

            SnapshotInfo info = _helper.DeleteSnapshot(_optDeleteSnap);

            FireInformation("Delete Snapshot Success: " + info.Response);
        }

        /// <summary>
        /// Uses the delete options set earlier, including the Safe flag and the final snapshot
        /// settings that Validate checked.
        /// </summary>
        private void DeleteCluster()
        {
            FireInformation("Delete Cluster WaitOptions= "+ _optWait.ToString() + " ");

            ClusterInfo info = _helper.DeleteCluster(_optDelete);
            
            FireInformation("Delete Cluster Success: " + info.Response);
        }

        /// <summary>
        /// With waiting enabled this call can block up to MaxWaitTimeInSeconds while the cluster is
        /// being created.
        /// </summary>
        private void CreateCluster()
        {
            FireInformation("Create Cluster WaitOptions= " + _optWait.ToString() + " ");

            ClusterInfo info = _helper.CreateCluster(_optCreate);

            FireInformation("Create Cluster Success: " + info.Response);
        }



        #region ILogger interface implementation

        /// <summary>
        /// Always true for this class.
        /// </summary>
        public bool IsTask
        {
            get { return true; }
        }

        #endregion ILogger interface implementation 
        #endregion Standard Helper Methods
    }
}
