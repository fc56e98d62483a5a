/*
 * Runs one Amazon Redshift operation as an SSIS task: creating or deleting a cluster, creating or
 * deleting a snapshot, or reading cluster properties into a package variable. Most designer
 * properties keep no state of their own. They forward into one of five option objects, and all
 * five share a single WaitOptions instance, so the wait settings apply to whichever action runs.
 * Validate checks only the fields that the chosen Action needs. Execute calls PreExecute and then
 * InternalExecute. InternalExecute acquires the Amazon storage connection, builds a
 * RedshiftClusterHelper, copies the cluster identifier and wait settings into every option object
 * through SetOptions, and then dispatches on Action to one Perform method, which calls the helper
 * and logs its response.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS.Redshift;
using TelriTor.AWS.Storage;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.AmazonRedshiftClusterTask
{
    /// <summary>
    /// Registers the class as an SSIS task for the designer. DisplayName is the name shown to
    /// users, UITypeName names the editor class by its full strong name in a separate UI assembly,
    /// and IconResource is looked up as an embedded resource by that exact path.
    /// </summary>
    [DtsTask(TaskContact = "Amazon Redshift Cluster Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
              DisplayName = "ZS Amazon Redshift Cluster Task",
              UITypeName = "TelriTor.PowerPack.Task.AmazonRedshiftClusterTask.AmazonRedshiftClusterTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
              TaskType = "DTS110",
              IconResource = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftClusterTask.ico"
        )]
    [Guid("39E245E5-0B8C-4C20-84FB-62C0CD3B5E01")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonRedshiftClusterTask : DtsBaseTask
    {
        bool connOk = true;
        /// <summary>
        /// Each option object holds the parameters for one action. The public properties below read
        /// and write through these objects, so they must be non-null whenever a property is
        /// touched; SetDefaults makes sure of that from the constructor.
        /// </summary>
        CreateRedshiftClusterOptions opCreate = null;
        DeleteRedshiftClusterOptions opDelete = null;
        CreateRedshiftSnapshotOptions opCreateSnap = null;
        DeleteRedshiftSnapshotOptions opDeleteSnap = null;
        DescribeRedshiftClusterOptions opDescribe = null;
        /// <summary>
        /// Shared by reference. SetDefaults and SetOptions point the WaitOptions of every option
        /// object at this one instance, so a change to WaitUntilDone, MaxWaitTimeInSeconds or
        /// StatusCheckIntervalInSeconds changes the wait settings of all five actions at once.
        /// </summary>
        WaitOptions opWait = null;

        /// <summary>
        /// Selects which checks Validate runs and which Perform method InternalExecute calls.
        /// </summary>
        private RedshiftClusterAction mAction;
        /// <summary>
        /// Holds the connection manager ID, not its display name; the Connection property converts
        /// between the two.
        /// </summary>
        private string mConnID;
        /// <summary>
        /// Kept only on the task until SetOptions copies it into all five option objects at
        /// execution time, so a single identifier serves whichever action runs.
        /// </summary>
        private string mClusterIdentifier;
        private string mResultVariableName;

        /// <summary>
        /// Built in InternalExecute from the acquired connection. Every Perform method calls
        /// through it, so they can run only after InternalExecute has assigned it.
        /// </summary>
        RedshiftClusterHelper obj;

        public AmazonRedshiftClusterTask()
            : base(PowerPackConstants.TaskName_AmazonRedshiftClusterTask, PowerPackConstants.ProdName_PowerPack)
        {
            // Runs before any designer or runtime access, so every forwarding property finds its
            // option object already created.
            SetDefaults();
        }

        public CreateRedshiftSnapshotOptions OptCreateSnap
        {
            get { return opCreateSnap; }
            set { opCreateSnap = value; }
        }

        public DeleteRedshiftSnapshotOptions OptDeleteSnap
        {
            get { return opDeleteSnap; }
            set { opDeleteSnap = value; }
        }

        public CreateRedshiftClusterOptions OptCreate
        {
            get { return opCreate; }
            set { opCreate = value; }
        }

        public DeleteRedshiftClusterOptions OptDelete
        {
            get { return opDelete; }
            set { opDelete = value; }
        }

        public DescribeRedshiftClusterOptions OptDescribe
        {
            get { return opDescribe; }
            set { opDescribe = value; }
        }

        /// <summary>
        /// Assigning a new object here does not relink the option objects. Their WaitOptions keep
        /// pointing at the previous instance until SetOptions runs during execution.
        /// </summary>
        public WaitOptions OptWait
        {
            get { return opWait; }
            set { opWait = value; }
        }

        /// <summary>
        /// Builds fresh option objects and one wait setting: wait until finished, check status
        /// every 5 seconds, and stop after 30 * 60 = 1800 seconds, which is 30 minutes. Each option
        /// object is then linked to that same wait instance.
        /// </summary>
        protected override sealed void SetDefaults()
        {
            base.SetDefaults();

            opCreate = new CreateRedshiftClusterOptions();
            opDelete = new DeleteRedshiftClusterOptions();
            opDescribe = new DescribeRedshiftClusterOptions();
            opCreateSnap = new CreateRedshiftSnapshotOptions();
            opDeleteSnap = new DeleteRedshiftSnapshotOptions();
            opWait = new WaitOptions()
            {
                WaitUntilfinish = true,
                CheckStatusIntervalSec = 5,
                MaxWaitSec = 30 * 60
            };
            // With all five links pointing at one object, a wait property set in the designer is
            // visible through every option object's WaitOptions before execution as well.
            opCreate.WaitOptions = opWait;
            opDelete.WaitOptions = opWait;
            opDescribe.WaitOptions = opWait;
            opCreateSnap.WaitOptions = opWait;
            opDeleteSnap.WaitOptions = opWait;

        }

        /// <summary>
        /// An Action value that matches no case makes InternalExecute throw
        /// ArgumentOutOfRangeException, which Execute reports as a task failure.
        /// </summary>
        [Category("General")]
        [TaskProperty]
        [Description("Action you want to perform for Redshift Cluster.")]
        public RedshiftClusterAction Action
        {
            get { return mAction; }
            set { mAction = value; }
        }

        /// <summary>
        /// The getter resolves the stored ID to the current connection name, and the setter stores
        /// the ID that GetConnectionID returns. AquireSourceStorageConnection indexes Connections
        /// by the name this getter yields.
        /// </summary>
        [Category("General")]
        [TaskProperty]
        [Description("Amazon Storage Connection to manage/access various services (e.g. S3, DynamoDB, Redshift)")]
        public String Connection { get { return GetConnectionName(Connections, mConnID); } set { mConnID = GetConnectionID(Connections, value); } }


        /// <summary>
        /// Validate requires a value for every action except the two fetch actions when
        /// IncludeAllClusters is true.
        /// </summary>
        [Category("General")]
        [TaskProperty]
        [DescriptionAttribute("A unique identifier for the cluster. You use this identifier to refer to the cluster for any subsequent cluster operations such as deleting or modifying. •Must contain from 1 to 63 alphanumeric characters or hyphens. Must be lowercase. Must be unique for all clusters within an AWS account.")]
        public String ClusterIdentifier { get { return mClusterIdentifier; } set { mClusterIdentifier = value; } }

        /// <summary>
        /// Writes the shared opWait, so it affects every action. SetDefaults starts it as true.
        /// </summary>
        [Category("General")]
        [TaskProperty]
        [Description("When this option is set task wait wait until specified action is done. Example CreateCluster can take several minutes so if you don't want to wait until cluster creation is completed then set this option to false.")]
        public bool WaitUntilDone
        {
            get { return this.opWait.WaitUntilfinish; }
            set { this.opWait.WaitUntilfinish = value; }
        }

        /// <summary>
        /// Writes the shared opWait. The default from SetDefaults is 1800.
        /// </summary>
        [Category("General")]
        [TaskProperty]
        [Description("Maximum wait time before throwing timeout error. This option is only valid if WaitUntilDone=true")]
        public int MaxWaitTimeInSeconds
        {
            get { return this.opWait.MaxWaitSec; }
            set { this.opWait.MaxWaitSec = value; }
        }

        /// <summary>
        /// Writes the shared opWait. The default from SetDefaults is 5.
        /// </summary>
        [Category("General")]
        [TaskProperty]
        [Description("Status check interval in seconds for selected operation. This option is only valid if WaitUntilDone=true")]
        public int StatusCheckIntervalInSeconds
        {
            get { return this.opWait.CheckStatusIntervalSec; }
            set { this.opWait.CheckStatusIntervalSec = value; }
        }

        /// <summary>
        /// This property and the following ones up to VpcSecurityRuleEndPort write straight into
        /// opCreate, so they only take effect when Action is CreateCluster. Validate checks none of
        /// them.
        /// </summary>
        [TaskProperty]
        [Description("The type of the cluster. When cluster type is specified as single-node , the NumberOfNodes parameter is not required. When you specify multi-node , the NumberOfNodes parameter is required. Valid Values: multi-node | single-node")]
        [Category("Settings - Create Cluster")]
        public string ClusterType
        {
            get { return this.opCreate.ClusterType; }
            set { this.opCreate.ClusterType = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("The node type to be provisioned for the cluster. Valid Values: ds1.xlarge | ds1.8xlarge | ds2.xlarge | ds2.8xlarge | dc1.large | dc1.8xlarge .")]
        public string NodeType
        {
            get { return this.opCreate.NodeType; }
            set { this.opCreate.NodeType = value; }
        }

        [TaskProperty]
        [Description("The user name associated with the master user account for the cluster that is being created.")]
        [Category("Settings - Create Cluster")]
        public string MasterUserName
        {
            get { return this.opCreate.MasterUsername; }
            set { this.opCreate.MasterUsername = value; }
        }

        /// <summary>
        /// PasswordPropertyText makes the property grid mask the value. The value itself is kept in
        /// opCreate.MasterUserPassword.
        /// </summary>
        [TaskProperty]
        [PasswordPropertyText]
        [DescriptionAttribute("The password associated with the master user account for the cluster that is being created. Must be between 8 and 64 characters in length. Must contain at least one uppercase letter. Must contain at least one lowercase letter. Must contain one number. Can be any printable ASCII character (ASCII code 33 to 126) except ' (single quote), \" (double quote), , /, @, or space.")]
        [Category("Settings - Create Cluster")]
        public string MasterPassword
        {
            get { return opCreate.MasterUserPassword; }
            set { opCreate.MasterUserPassword = value; }
        }

        /// <summary>
        /// Returns the same value as the MasterPassword getter, but as a method call instead of a
        /// property read.
        /// </summary>
        public string GetMasterPassword()
        {
            return MasterPassword;
        }


        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("The name of the first database to be created when the cluster is created.")]
        public string DatabaseName
        {
            get { return this.opCreate.DBName; }
            set { this.opCreate.DBName = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("The name of a cluster subnet group to be associated with this cluster. If this parameter is not provided the resulting cluster will be deployed outside virtual private cloud (VPC).")]
        public string ClusterSubnetGroupName
        {
            get { return this.opCreate.ClusterSubnetGroupName; }
            set { this.opCreate.ClusterSubnetGroupName = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("Region of your redshift service")]
        public string Region
        {
            get { return this.opCreate.Region; }
            set { this.opCreate.Region = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("The AWS Key Management Service (KMS) key ID of the encryption key that you want to use to encrypt data in the cluster.")]
        public string KmsKeyId
        {
            get { return this.opCreate.KmsKeyId; }
            set { this.opCreate.KmsKeyId = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("If true , the cluster can be accessed from a public network.")]
        public bool PubliclyAccessible
        {
            get { return this.opCreate.PubliclyAccessible; }
            set { this.opCreate.PubliclyAccessible = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("")]
        public string ClusterSecurityGroups
        {
            get { return this.opCreate.ClusterSecurityGroupsAsCsv; }
            set { this.opCreate.ClusterSecurityGroupsAsCsv = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("")]
        public string VpcSecurityGroupIds
        {
            get { return this.opCreate.VpcSecurityGroupIdsAsCsv; }
            set { this.opCreate.VpcSecurityGroupIdsAsCsv = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("")]
        public string VpcDefaultSecurityGroupName
        {
            get { return this.opCreate.VpcDefaultSecurityGroupName; }
            set { this.opCreate.VpcDefaultSecurityGroupName = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("")]
        public Int32 AutomatedSnapshotRetentionPeriod
        {
            get { return this.opCreate.AutomatedSnapshotRetentionPeriod; }
            set { this.opCreate.AutomatedSnapshotRetentionPeriod = value; }
        }


        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("The EC2 Availability Zone (AZ) in which you want Amazon Redshift to provision the cluster. For example, if you have several EC2 instances running in a specific Availability Zone, then you might want the cluster to be provisioned in the same zone in order to decrease network latency. Default: A random, system-chosen Availability Zone in the region that is specified by the endpoint. Example: us-east-1d. Constraint: The specified Availability Zone must be in the same region as the current endpoint.")]
        public string AvailabilityZone
        {
            get { return this.opCreate.AvailabilityZone; }
            set { this.opCreate.AvailabilityZone = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("The name of the parameter group to be associated with this cluster.Default: The default Amazon Redshift cluster parameter group. For information about the default parameter group, go to Working with Amazon Redshift Parameter Groups")]
        public string ParameterGroupName
        {
            get { return this.opCreate.ClusterParameterGroupName; }
            set { this.opCreate.ClusterParameterGroupName = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("The weekly time range (in UTC) during which automated cluster maintenance can occur. Format: ddd:hh24:mi-ddd:hh24:mi. Default: A 30-minute window selected at random from an 8-hour block of time per region, occurring on a random day of the week. For more information about the time blocks for each region, see Maintenance Windows in Amazon Redshift Cluster Management Guide. Valid Days: Mon | Tue | Wed | Thu | Fri | Sat | Sun. Constraints: Minimum 30-minute window.")]
        public string PreferredMaintenanceWindow
        {
            get { return this.opCreate.PreferredMaintenanceWindow; }
            set { this.opCreate.PreferredMaintenanceWindow = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("The port number on which the cluster accepts incoming connections. The cluster is accessible only via the JDBC and ODBC connection strings. Part of the connection string requires the port on which the cluster will listen for incoming connections.")]
        public int Port
        {
            get { return this.opCreate.Port; }
            set { this.opCreate.Port = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("The version of the Amazon Redshift engine software that you want to deploy on the cluster. The version selected runs on all the nodes in the cluster.")]
        public string ClusterVersion
        {
            get { return this.opCreate.ClusterVersion; }
            set { this.opCreate.ClusterVersion = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("The number of compute nodes in the cluster. This parameter is required when the ClusterType parameter is specified as multi-node. If you don't specify this parameter, you get a single-node cluster. When requesting a multi-node cluster, you must specify the number of nodes that you want in the cluster. Constraints: Value must be at least 1 and no more than 100.")]
        public Int32 NumberOfNodes
        {
            get { return this.opCreate.NumberOfNodes; }
            set { this.opCreate.NumberOfNodes = value; }
        }

        [TaskProperty]
        [Description("")]
        [Category("Settings - Create Cluster")]
        public bool AllowVersionUpgrade
        {
            get { return this.opCreate.AllowVersionUpgrade; }
            set { this.opCreate.AllowVersionUpgrade = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("If true , the data in the cluster is encrypted at rest.")]
        public bool Encrypted
        {
            get { return this.opCreate.Encrypted; }
            set { this.opCreate.Encrypted = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("Specifies the name of the HSM client certificate the Amazon Redshift cluster uses to retrieve the data encryption keys stored in an HSM.")]
        public string HsmClientCertificateIdentifier
        {
            get { return this.opCreate.HsmClientCertificateIdentifier; }
            set { this.opCreate.HsmClientCertificateIdentifier = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("Specifies the name of the HSM configuration that contains the information the Amazon Redshift cluster can use to retrieve and store keys in an HSM.")]
        public string HsmConfigurationIdentifier
        {
            get { return this.opCreate.HsmConfigurationIdentifier; }
            set { this.opCreate.HsmConfigurationIdentifier = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("The Elastic IP (EIP) address for the cluster.Constraints: The cluster must be provisioned in EC2-VPC and publicly-accessible through an Internet gateway. For more information about provisioning clusters in EC2-VPC, go to Supported Platforms to Launch Your Cluster in the Amazon Redshift Cluster Management Guide.")]
        public string ElasticIp
        {
            get { return this.opCreate.ElasticIp; }
            set { this.opCreate.ElasticIp = value; }
        }


        /// <summary>
        /// Maps to opCreate.Safe. Each option object has its own Safe flag, so this setting does
        /// not affect delete or describe, unlike the shared wait settings.
        /// </summary>
        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("Skip Cluster Creation if cluster already exists with same identifier in your account")]
        public bool SkipCreateIfClusterFound
        {
            get { return this.opCreate.Safe; }
            set { this.opCreate.Safe = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("If enabled new public access rule will be added so cluster can be access from outside. Make sure you also set PublicAccessible=true for cluster along with this property.")]
        public bool VpcAddPublicAccessRule
        {
            get { return this.opCreate.VpcAddPublicAccessRule; }
            set { this.opCreate.VpcAddPublicAccessRule = value; }
        }

        /// <summary>
        /// The four VpcSecurityRule properties dereference opCreate.VpcSecurityRule, so reading or
        /// writing any of them needs that nested object to be non-null.
        /// </summary>
        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("IP range for security rule. Use comma to separate multiple range. Example  245.233.101.50/200,245.233.201.50/200")]
        public string VpcSecurityRuleIpRange
        {
            get { return this.opCreate.VpcSecurityRule.IpRange; }
            set { this.opCreate.VpcSecurityRule.IpRange = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("Protocol for security rule. Valid protocol values: tcp , udp , icmp")]
        public string VpcSecurityRuleProtocol
        {
            get { return this.opCreate.VpcSecurityRule.Protocol; }
            set { this.opCreate.VpcSecurityRule.Protocol = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("Starting port number for security rule")]
        public Int32 VpcSecurityRuleStartPort
        {
            get { return this.opCreate.VpcSecurityRule.StartPort; }
            set { this.opCreate.VpcSecurityRule.StartPort = value; }
        }

        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("Ending port number for security rule")]
        public Int32 VpcSecurityRuleEndPort
        {
            get { return this.opCreate.VpcSecurityRule.EndPort; }
            set { this.opCreate.VpcSecurityRule.EndPort = value; }
        }

        /// <summary>
        /// Validate requires this value when Action is CreateClusterSnapshot.
        /// </summary>
        [Category("Settings - Create Snapshot")]
        [TaskProperty]
        [Description("Snapshot Identifier for create redshift snapshot action")]
        public string SnapshotIdentifierForCreate
        {
            get { return this.opCreateSnap.SnapshotIdentifier; }
            set { this.opCreateSnap.SnapshotIdentifier = value; }
        }

        /// <summary>
        /// Validate requires this value when Action is DeleteClusterSnapshot.
        /// </summary>
        [Category("Settings - Delete Snapshot")]
        [TaskProperty]
        [Description("Snapshot Identifier which you want to delete")]
        public string SnapshotIdentifierForDelete
        {
            get { return this.opDeleteSnap.SnapshotIdentifier; }
            set { this.opDeleteSnap.SnapshotIdentifier = value; }
        }



        /// <summary>
        /// When this is false and Action is DeleteCluster, Validate also requires
        /// FinalClusterSnapshotIdentifier.
        /// </summary>
        [Category("Settings - Delete Cluster")]
        [TaskProperty]
        [Description("Determines whether a final snapshot of the cluster is created before Amazon Redshift deletes the cluster. If true , a final cluster snapshot is not created. If false , a final cluster snapshot is created before the cluster is deleted.")]
        public bool SkipFinalClusterSnapshot
        {
            get { return this.opDelete.SkipFinalClusterSnapshot; }
            set { this.opDelete.SkipFinalClusterSnapshot = value; }
        }

        [Category("Settings - Delete Cluster")]
        [TaskProperty]
        [Description("The identifier of the final snapshot that is to be created immediately before deleting the cluster. If this parameter is provided, SkipFinalClusterSnapshot must be false .")]
        public string FinalClusterSnapshotIdentifier
        {
            get { return this.opDelete.FinalClusterSnapshotIdentifier; }
            set { this.opDelete.FinalClusterSnapshotIdentifier = value; }
        }

        /// <summary>
        /// Writes opDelete.Safe, which is separate from the Safe flags of opCreate and opDescribe.
        /// </summary>
        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("Skip Delete Cluster action if Cluster not found or already deleted")]
        public bool SkipDeleteIfClusterNotFound
        {
            get { return this.opDelete.Safe; }
            set { this.opDelete.Safe = value; }
        }

        /// <summary>
        /// When true, Validate stops requiring ClusterIdentifier for the fetch actions, and
        /// PerformGetPropertyOrTable logs the target as "All Cluster". GetSingleProperty still uses
        /// only the first entry the helper returns.
        /// </summary>
        [Category("Settings - Fetch Attribute")]
        [TaskProperty]
        [Description("Fetch attributes of all clusters. This setting is not valid if you fetching only single property.")]
        public bool IncludeAllClusters
        {
            get { return this.opDescribe.DescribeAll; }
            set { this.opDescribe.DescribeAll = value; }
        }

        /// <summary>
        /// Required for GetSingleProperty. It is passed to GetPropertyByName on the first cluster
        /// returned.
        /// </summary>
        [Category("Settings - Fetch Attribute")]
        [TaskProperty]
        [Description("Property name you want to fetch")]
        public String PropertyName
        {
            get { return this.opDescribe.PropertyName; }
            set { this.opDescribe.PropertyName = value; }
        }




        /// <summary>
        /// Kept on the task instead of in opDescribe. Validate requires a valid variable for both
        /// fetch actions. The variable receives a DataTable for GetPropertyTable and a single value
        /// for GetSingleProperty.
        /// </summary>
        [Category("Settings - Fetch Attribute")]
        [TaskProperty]
        [Description("Variable where you want to save result of Fetch Attribute Action. If you fetching property as Table then this variable holds ADO.NET Table which you can loop through using ForEachLoop Task.")]
        public String ResultVariableName
        {
            get { return mResultVariableName; }
            set { mResultVariableName = value; }
        }

        /// <summary>
        /// Writes opDescribe.Safe, which is separate from the Safe flags of opCreate and opDelete.
        /// </summary>
        [Category("Settings - Create Cluster")]
        [TaskProperty]
        [Description("Skip describe Cluster action if Cluster already exists with same identifier in your account")]
        public bool SkipDescribeIfClusterNotFound
        {
            get { return this.opDescribe.Safe; }
            set { this.opDescribe.Safe = value; }
        }


        #region Connection and Destination validation

        /// <summary>
        /// Runs the base initialisation first, then registers a custom log entry under the task
        /// name with Occasional frequency, so packages can choose to log it.
        /// </summary>
        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add(PowerPackConstants.TaskName_AmazonRedshiftClusterTask, "Task description", DTSLogEntryFrequency.Occasional);
        }

        /// <summary>
        /// Despite its name, the local success flag is set to true by each check that fails, and
        /// any true value turns into Failure. Every check still runs after an earlier one fails. On
        /// the normal path the return value comes from these checks alone, and the result of
        /// base.Validate reaches the caller only when an exception is caught.
        /// </summary>
        public override DTSExecResult Validate(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log)
        {
            DTSExecResult result = base.Validate(connections, varDispenser, events, log);

            // Reset on every validation pass, so a value from an earlier pass does not carry over.
            connOk = true;
            bool success = false;


            try
            {
                if (!this.ValidateConnection(Connection, "CONNECTION", DestinationConnectionTypes.FILE))
                {
                    success = true;
                }

                // For the fetch actions, ResultVariableName is always required, PropertyName is
                // required only for GetSingleProperty, and ClusterIdentifier is required only when
                // IncludeAllClusters is false. For example, GetPropertyTable with
                // IncludeAllClusters true and a valid variable passes with an empty
                // ClusterIdentifier.
                if (this.Action == RedshiftClusterAction.GetPropertyTable || this.Action == RedshiftClusterAction.GetSingleProperty)
                {
                    if (this.Action == RedshiftClusterAction.GetSingleProperty)
                    {
                        if (!this.ValidateForIsNullOrEmpty(this.PropertyName, "PropertyName"))
                        {
                            success = true;
                        }
                    }

                    if (!this.ValidateVariable(this.ResultVariableName, "ResultVariableName"))
                    {
                        success = true;
                    }

                    if (!this.IncludeAllClusters)
                    {
                        if (!ValidateForIsNullOrEmpty(ClusterIdentifier, "ClusterIdentifier"))
                        {
                            success = true;
                        }
                    }
                }
                else
                {

                    // Every other action, including any value that matches no case, needs
                    // ClusterIdentifier.
                    if (!ValidateForIsNullOrEmpty(ClusterIdentifier, "ClusterIdentifier"))
                    {
                        success = true;
                    }
                }

                // For example, DeleteCluster with SkipFinalClusterSnapshot false and an empty
                // FinalClusterSnapshotIdentifier fails, and the extra text passed to the check
                // says when that identifier is needed.
                if (this.Action == RedshiftClusterAction.DeleteCluster)
                {
                    if (!OptDelete.SkipFinalClusterSnapshot)
                    {
                        if (!ValidateForIsNullOrEmpty(FinalClusterSnapshotIdentifier, "FinalClusterSnapshotIdentifier", "Only required if SkipFinalClusterSnapshot=false"))
                        {
                            success = true;
                        }
                    }
                }

                if (this.Action == RedshiftClusterAction.CreateClusterSnapshot)
                {
                    // The property name and description are obtained through mUIProps from lambda
                    // expressions rather than string literals.
                    if (!ValidateForIsNullOrEmpty(SnapshotIdentifierForCreate, this.mUIProps.PropertyNameFor(() => this.SnapshotIdentifierForCreate), mUIProps.GetPropertyDescription(() => this.SnapshotIdentifierForCreate)))
                    {
                        success = true;
                    }
                }

                if (this.Action == RedshiftClusterAction.DeleteClusterSnapshot)
                {
                    if (!ValidateForIsNullOrEmpty(SnapshotIdentifierForDelete, this.mUIProps.PropertyNameFor(() => this.SnapshotIdentifierForCreate), mUIProps.GetPropertyDescription(() => this.SnapshotIdentifierForDelete)))
                    {
                        success = true;
                    }
                }

                if (success)
                {
                    return DTSExecResult.Failure;
                }
                return DTSExecResult.Success;

            }
            catch (Exception ex)
            {
                // An exception thrown by any check is reported through FireError and turned into
                // Failure instead of escaping Validate.
                FireError(ex);
                result = DTSExecResult.Failure;
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Looks up the connection manager by its current name and acquires it with a null
        /// transaction. The as cast yields null for a connection of any other type, which then
        /// raises an exception. Logger is set to this task so that messages from the connection go
        /// through the task.
        /// </summary>
        protected AmazonStorageConnection AquireSourceStorageConnection()
        {
            AmazonStorageConnection conn = Connections[Connection].AcquireConnection(null) as AmazonStorageConnection;
            if (conn == null)
            {
                throw new ArgumentNullException("Fail to open aws connection.");
            }
            conn.Logger = this;
            return conn;
        }

        #region Main Task Logic

        /// <summary>
        /// The license check runs before the try block. Any exception from PreExecute,
        /// InternalExecute or a Perform method is reported with errorCode.ErrorDuringTask and its
        /// message, and the method then returns Failure instead of rethrowing. The result of
        /// base.Execute is not used for the return value.
        /// </summary>
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            DTSExecResult result = base.Execute(connections, varDispenser, events, log, transaction);
            base.CheckLicenseDts(false, GetLicenseTypes(LicenseType.Data_Flow, LicenseType.Task_Suite_2016, LicenseType.Data_Flow_2016, PowerPackConstants.DF_TaskGroup2016), LicenseType.None, false);

            connOk = true;

            try
            {
                PreExecute(connections, varDispenser, events, log);
                InternalExecute();
                return DTSExecResult.Success;
            }
            catch (Exception ex)
            {
                FireErrorWithArgs((int)errorCode.ErrorDuringTask, ex.Message);
                return DTSExecResult.Failure;
            }
            finally
            {
                // Runs after both success and failure, including when connection acquisition or
                // the helper call threw.
                Release();
            }
        }

        /// <summary>
        /// The order matters. The helper needs the acquired connection, and SetOptions has to run
        /// before the dispatch so that the option objects carry the current cluster identifier and
        /// the shared wait settings.
        /// </summary>
        private void InternalExecute()
        {

            AmazonStorageConnection conn = AquireSourceStorageConnection();
            obj = new RedshiftClusterHelper(conn);
            // Timing starts after the connection is acquired and the helper is built, so the
            // reported duration leaves out both.
            DateTime startTime = DateTime.Now;

            SetOptions();

            switch (Action)
            {
                case RedshiftClusterAction.CreateCluster:
                    PerformCreateCluster();
                    break;
                case RedshiftClusterAction.DeleteCluster:
                    PerformDeleteCluster();
                    break;
                case RedshiftClusterAction.CreateClusterSnapshot:
                    PerformSnapshotCreate();
                    break;
                case RedshiftClusterAction.DeleteClusterSnapshot:
                    PerformSnapshotDelete();
                    break;
                case RedshiftClusterAction.GetPropertyTable:
                case RedshiftClusterAction.GetSingleProperty:
                    PerformGetPropertyOrTable();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            DateTime endTime = DateTime.Now;

            // The TimeSpan is concatenated in its default format. For example, a start at 10:00:00
            // and an end at 10:02:15.5 log "Finished task in 00:02:15.5000000". Nothing is logged
            // when an action throws.
            FireInformation("Finished task in " + (endTime - startTime));
        }




        /// <summary>
        /// Relinks every option object to the current opWait, because OptWait or any of the other
        /// option setters may have replaced an object since SetDefaults. It also copies
        /// mClusterIdentifier in, since the ClusterIdentifier property stores it only on the task.
        /// Runs once per execution, before the Perform method.
        /// </summary>
        private void SetOptions()
        {
            //Set wait options for each opt
            opCreate.WaitOptions = opWait;
            opDescribe.WaitOptions = opWait;
            opDelete.WaitOptions = opWait;
            opCreateSnap.WaitOptions = opWait;
            opDeleteSnap.WaitOptions = opWait;

            //Set ClusterIdentifier prop to each opt
            opCreate.ClusterIdentifier = this.mClusterIdentifier;
            opDelete.ClusterIdentifier = this.mClusterIdentifier;
            opDescribe.ClusterIdentifier = this.mClusterIdentifier;
            opCreateSnap.ClusterIdentifier = this.mClusterIdentifier;
            opDeleteSnap.ClusterIdentifier = this.mClusterIdentifier;
        }

        private void PerformGetPropertyOrTable()
        {
            String clusterIdentifier = ClusterIdentifier;

            if (opDescribe.DescribeAll)
            {
                // This label only changes the log text. The helper receives opDescribe, whose
                // ClusterIdentifier and DescribeAll values are already set.
                clusterIdentifier = "All Cluster";
            }

            FireInformation("Action: Get Property of Cluster: " + clusterIdentifier + " Wait Options: " + opWait.ToString() + Environment.NewLine);

            
            if (this.mAction == RedshiftClusterAction.GetPropertyTable)
            {
                // The whole DataTable is stored in the variable, and the log reports its size. For
                // example, a table of 2 rows and 5 columns logs "Rows: 2 Columns: 5".
                DataTable dt = obj.DescribeClustersAsTable(opDescribe);
                WriteVariable(ResultVariableName, dt);
                FireInformation("Fetched Property of Cluster as Table. Variable: " + ResultVariableName + ".  Rows: " + dt.Rows.Count + " Columns: " + dt.Columns.Count + ". Result is ADO.NET Table so you can simply use ForEachLoop Contiainer to loop through rows.");                
            }            
            else
            {
                // Takes only the first element returned. A null or empty list leaves the result
                // variable unchanged and logs nothing.
                var list = obj.DescribeClusters(opDescribe);
                if (list != null)
                {
                    if (list.Count > 0)
                    {
                        object propVal = list[0].GetPropertyByName(PropertyName);
                        WriteVariable(ResultVariableName, propVal);
                    }
                }
            }
        }

        private void PerformSnapshotCreate()
        {
            FireInformation(String.Format("Action: Create Snapshot of Cluster." + "Wait Options: {0}\r\n", opWait.ToString()));

            // opCreateSnap carries the snapshot identifier together with the cluster identifier
            // and wait settings that SetOptions assigned.
            SnapshotInfo sinfo = obj.CreateSnapshot(opCreateSnap);

            FireInformation("Create snapshot done: " + sinfo.Response);
        }

        private void PerformSnapshotDelete()
        {
            FireInformation(String.Format("Action: Delete Snapshot of Cluster." + "Wait Options: {0}\r\n", opWait.ToString()));

            // opDeleteSnap carries the snapshot identifier to delete together with the cluster
            // identifier and wait settings that SetOptions assigned.
            SnapshotInfo sinfo = obj.DeleteSnapshot(opDeleteSnap);

            FireInformation("Delete snapshot done: " + sinfo.Response);

        }

        private void PerformDeleteCluster()
        {
            FireInformation(string.Format("Action: Delete Cluster." + "Wait Options: {0}\r\n", opWait.ToString()));

            // opDelete carries SkipFinalClusterSnapshot, FinalClusterSnapshotIdentifier and its
            // own Safe flag, alongside the cluster identifier and the shared wait settings.
            ClusterInfo cinfo = obj.DeleteCluster(this.opDelete);

             FireInformation("Delete Cluster done: " + cinfo.Response);

        }

        private void PerformCreateCluster()
        {
            FireInformation(string.Format("Action: Create Cluster. Wait Options: {0}\r\n", opWait.ToString()));

            // opCreate carries every "Settings - Create Cluster" value, including the nested
            // VpcSecurityRule and its Safe flag.
            ClusterInfo cinfo = obj.CreateCluster(this.opCreate);

            FireInformation("Create Cluster done: " + cinfo.Response);

        }

        #endregion

        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool IsTask
        {
            get { return true; }
        }

    }
}
