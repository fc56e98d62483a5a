using System;
using System.Data;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using TelriTor.PowerPack.Task.AmazonRedshiftClusterTask;
using TelriTor.Stubs.Servers;
using Xunit;
using static TelriTor.Tests.PowerPack.Cloud.CloudTaskHarness;

namespace TelriTor.Tests.PowerPack.Cloud
{
    /// <summary>
    /// The Amazon Redshift Cluster Task through an Amazon Storage connection whose ServiceUrl is
    /// the Redshift management stand-in (stubs/RedshiftServer) on 127.0.0.1.
    /// </summary>
    public class RedshiftClusterTaskTests : IDisposable
    {
        /// <summary>
        /// Clusters stay in a transitional state for 300 ms, far below the 30-second
        /// MaxWaitTimeInSeconds that Run sets, so every wait ends quickly.
        /// Waiting_LongerThanMaxWaitTime_Fails raises this to a minute.
        /// </summary>
        readonly RedshiftManagementServer _server = new RedshiftManagementServer { TransitionTime = TimeSpan.FromMilliseconds(300) };
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with its own server,
        /// variables and collected events.
        /// </summary>
        readonly Variables _vars = Variables();
        readonly Events _events = new Events();

        public RedshiftClusterTaskTests() { _server.Start(); }

        public void Dispose() { _server.Dispose(); }

        void Run(RedshiftClusterAction action, string cluster, Action<AmazonRedshiftClusterTask> settings = null)
        {
            // These defaults let every action pass Validate. SkipFinalClusterSnapshot=true is what
            // lets DeleteCluster pass without a final snapshot identifier, as the Validate test
            // shows. The property actions write into User::Result.
            var task = new AmazonRedshiftClusterTask { Action = action, Connection = "Redshift", ClusterIdentifier = cluster, NodeType = "dc2.large", MasterUserName = "admin",
                MasterPassword = "Secret-Pass1", StatusCheckIntervalInSeconds = 1, MaxWaitTimeInSeconds = 30, SkipFinalClusterSnapshot = true, ResultVariableName = "User::Result" };
            // Runs after the defaults, so a test can override any of them.
            settings?.Invoke(task);
            // Using the local server's base URL as ServiceUrl sends the Redshift client's calls
            // there and not to AWS.
            var conns = Connections(Connection("Redshift", new AmazonStorageConnectionManager(), "AccessKey=AK;SecretKey=SK;Region=local-1;ServiceUrl=" + _server.HttpBaseUrl));
            // Calls the task's Execute_Script step by name, which is the work that sits behind the
            // licence check Execute makes.
            RunBehindCheck(task, "Execute_Script", conns, _vars, _events);
        }

        [Fact]
        public void CreateCluster_WaitsUntilAvailable_FetchesItsAttributes_AndDeleteClusterRemovesIt()
        {
            Run(RedshiftClusterAction.CreateCluster, "sales", t => t.DatabaseName = "salesdb");
            Assert.Contains("Create Cluster Success: Cluster sales available.", _events.Infos);

            // The property name is a dotted path into the cluster's attributes. The port is
            // asserted as an int.
            Run(RedshiftClusterAction.GetSingleProperty, "sales", t => t.PropertyName = "Endpoint.Port");
            Assert.Equal(5439, _vars["User::Result"].Value);
            // An empty identifier with IncludeAllClusters lists every cluster. Row 0 is sales
            // because it is the only cluster.
            Run(RedshiftClusterAction.GetPropertyTable, "", t => t.IncludeAllClusters = true);
            var row = Assert.IsType<DataTable>(_vars["User::Result"].Value).Rows[0];
            Assert.Equal(new object[] { "sales", "available", "salesdb" }, new[] { row["ClusterIdentifier"], row["ClusterStatus"], row["DBName"] });

            Run(RedshiftClusterAction.DeleteCluster, "sales");
            Assert.Contains("Delete Cluster Success: Cluster sales deleted.", _events.Infos);
            // A finished delete leaves no identifier on the server, so the cluster is not merely
            // marked as deleting.
            Assert.Empty(_server.ClusterIds);
        }

        [Fact]
        public void Snapshot_IsCreatedThenDeleted()
        {
            Run(RedshiftClusterAction.CreateCluster, "sales");

            // Create and delete take their snapshot identifiers from separate properties.
            Run(RedshiftClusterAction.CreateClusterSnapshot, "sales", t => t.SnapshotIdentifierForCreate = "sales-1");
            Assert.Equal(new[] { "sales-1" }, _server.SnapshotIds);
            Run(RedshiftClusterAction.DeleteClusterSnapshot, "sales", t => t.SnapshotIdentifierForDelete = "sales-1");

            Assert.Empty(_server.SnapshotIds);
            Assert.Contains("Create Snapshot Success: Snapshot sales-1 of cluster sales available.", _events.Infos);
        }

        [Theory]
        [InlineData(true, "Cluster sales already exists (available); creation skipped.", "Cluster missing not found; delete skipped.")]
        [InlineData(false, "Cluster already exists", "Cluster missing not found.")]
        public void Safe_SkipsACreateOfAnExistingOrADeleteOfAMissingCluster_ElseTheServiceRefuses(bool safe, string onCreate, string onDelete)
        {
            Run(RedshiftClusterAction.CreateCluster, "sales");

            string Outcome(RedshiftClusterAction action, string cluster)
            {
                // The outcome is the text after "Success: " in the second-to-last info message.
                // When the action throws a service error, the outcome is that error's message
                // instead.
                try { Run(action, cluster, t => { t.SkipCreateIfClusterFound = safe; t.SkipDeleteIfClusterNotFound = safe; }); return _events.Infos[_events.Infos.Count - 2].Split(new[] { "Success: " }, 2, StringSplitOptions.None)[1]; }
                catch (Amazon.Redshift.AmazonRedshiftException ex) { return ex.Message; }
            }

            Assert.Equal(onCreate, Outcome(RedshiftClusterAction.CreateCluster, "sales"));
            Assert.Equal(onDelete, Outcome(RedshiftClusterAction.DeleteCluster, "missing"));
        }

        [Fact]
        public void Waiting_LongerThanMaxWaitTime_Fails()
        {
            // A one-minute transition against a 1-second MaxWaitTimeInSeconds forces the timeout.
            // The message reports the last state seen.
            _server.TransitionTime = TimeSpan.FromMinutes(1);

            var ex = Assert.Throws<TimeoutException>(() => Run(RedshiftClusterAction.CreateCluster, "slow", t => t.MaxWaitTimeInSeconds = 1));

            Assert.Equal("Timed out after 1 seconds waiting for cluster slow to be available (state: creating).", ex.Message);
        }

        [Fact]
        public void Validate_ReportsAMissingConnectionAndAFinalSnapshotWithoutIdentifier()
        {
            // The connection name is missing from the empty Connections, and a final snapshot is
            // requested with no identifier. Both errors are reported, in that order.
            var task = new AmazonRedshiftClusterTask { Action = RedshiftClusterAction.DeleteCluster, Connection = "Nowhere", ClusterIdentifier = "sales", SkipFinalClusterSnapshot = false };

            Assert.Equal(DTSExecResult.Failure, task.Validate(new Connections(), new VariableDispenser(_vars), _events, null));

            Assert.Equal(2, _events.Errors.Count);
            Assert.Contains("Nowhere", _events.Errors[0]);
            Assert.Contains("Set SkipFinalClusterSnapshot=True", _events.Errors[1]);
        }
    }
}
