// Redshift cluster management, in no part: written from its caller, the Amazon Redshift Cluster
// Task (create / delete a cluster, create / delete a snapshot, fetch cluster attributes, wait until
// the service has done the work). The calls go through the AWS SDK's Redshift client to the
// connection's ServiceUrl, or to Amazon's Redshift endpoint of the region.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Amazon.Redshift;
using Amazon.Redshift.Model;
using TelriTor.AWS.Storage;

namespace TelriTor.AWS.Redshift
{
    /// <summary>
    /// MaxWaitSec 0 times out right after the first poll unless the action is already done.
    /// </summary>
    public class WaitOptions
    {
        public bool WaitUntilfinish { get; set; }
        public int CheckStatusIntervalSec { get; set; }
        public int MaxWaitSec { get; set; }

        public override string ToString()
        {
            return "WaitUntilfinish=" + WaitUntilfinish + ", CheckStatusIntervalSec=" + CheckStatusIntervalSec + ", MaxWaitSec=" + MaxWaitSec;
        }
    }

    /// <summary>
    /// What every action takes: the cluster, the wait settings, and Safe (skip instead of failing
    /// when the cluster is already there, or not there).
    /// </summary>
    public class RedshiftClusterOptionsBase
    {
        public string ClusterIdentifier { get; set; }
        public WaitOptions WaitOptions { get; set; }
        public bool Safe { get; set; }
    }

    public class VpcSecurityRule
    {
        public string IpRange { get; set; }
        public string Protocol { get; set; }
        public int StartPort { get; set; }
        public int EndPort { get; set; }
    }

    /// <summary>
    /// Defaults as the Redshift service has them: port 5439, one node, one day of automated
    /// snapshots, version upgrades allowed; the security rule for tcp on the cluster's port.
    /// </summary>
    public class CreateRedshiftClusterOptions : RedshiftClusterOptionsBase
    {
        public string ClusterType { get; set; }
        public string NodeType { get; set; }
        public string MasterUsername { get; set; }
        public string MasterUserPassword { get; set; }
        public string DBName { get; set; }
        public string ClusterSubnetGroupName { get; set; }
        public string Region { get; set; }
        public string KmsKeyId { get; set; }
        public bool PubliclyAccessible { get; set; }
        public string ClusterSecurityGroupsAsCsv { get; set; }
        public string VpcSecurityGroupIdsAsCsv { get; set; }
        public string VpcDefaultSecurityGroupName { get; set; }
        public int AutomatedSnapshotRetentionPeriod { get; set; } = 1;
        public string AvailabilityZone { get; set; }
        public string ClusterParameterGroupName { get; set; }
        public string PreferredMaintenanceWindow { get; set; }
        public int Port { get; set; } = 5439;
        public string ClusterVersion { get; set; }
        public int NumberOfNodes { get; set; } = 1;
        public bool AllowVersionUpgrade { get; set; } = true;
        public bool Encrypted { get; set; }
        public string HsmClientCertificateIdentifier { get; set; }
        public string HsmConfigurationIdentifier { get; set; }
        public string ElasticIp { get; set; }
        public bool VpcAddPublicAccessRule { get; set; }
        public VpcSecurityRule VpcSecurityRule { get; set; } = new VpcSecurityRule { Protocol = "tcp", StartPort = 5439, EndPort = 5439 };
    }

    public class DeleteRedshiftClusterOptions : RedshiftClusterOptionsBase
    {
        public bool SkipFinalClusterSnapshot { get; set; }
        public string FinalClusterSnapshotIdentifier { get; set; }
    }

    public class DescribeRedshiftClusterOptions : RedshiftClusterOptionsBase
    {
        public bool DescribeAll { get; set; }
        public string PropertyName { get; set; }
    }

    public class CreateRedshiftSnapshotOptions : RedshiftClusterOptionsBase
    {
        public string SnapshotIdentifier { get; set; }
    }

    public class DeleteRedshiftSnapshotOptions : RedshiftClusterOptionsBase
    {
        public string SnapshotIdentifier { get; set; }
    }

    /// <summary>
    /// A cluster as the service described it (none when a safe action skipped), and what was done.
    /// </summary>
    public class ClusterInfo
    {
        public ClusterInfo(Cluster cluster, string response)
        {
            Cluster = cluster;
            Response = response;
        }

        public Cluster Cluster { get; private set; }
        public string Response { get; private set; }

        /// <summary>
        /// A property of the cluster by name, case ignored; "Endpoint.Address" reaches into a part.
        /// </summary>
        public object GetPropertyByName(string name)
        {
            // Cluster is null when a safe action skipped, so any name then throws.
            object value = Cluster;
            foreach (var part in name.Split('.'))
            {
                // A null step in the middle, such as a cluster without an endpoint yet, gives no
                // property and throws the same ArgumentException naming the whole path.
                var p = value?.GetType().GetProperties().FirstOrDefault(x => string.Equals(x.Name, part, StringComparison.OrdinalIgnoreCase));
                if (p == null)
                    throw new ArgumentException("Cluster has no property named " + name);
                value = p.GetValue(value, null);
            }
            return value;
        }
    }

    public class AvailabilityZoneInfo
    {
        public string ZoneName { get; set; }
    }

    public class SnapshotInfo
    {
        public SnapshotInfo(Snapshot snapshot, string response)
        {
            Snapshot = snapshot;
            Response = response;
        }

        public Snapshot Snapshot { get; private set; }
        public string Response { get; private set; }
    }

    public class RedshiftClusterHelper
    {
        private readonly AmazonStorageConnection _conn;

        public RedshiftClusterHelper(AmazonStorageConnection conn)
        {
            _conn = conn;
        }

        private AmazonRedshiftClient Client(string region = null)
        {
            // The region argument wins over the connection's region; both empty means us-east-1.
            region = string.IsNullOrEmpty(region) ? (string.IsNullOrEmpty(_conn.RegionName) ? "us-east-1" : _conn.RegionName) : region;
            var config = new AmazonRedshiftConfig
            {
                ServiceURL = string.IsNullOrEmpty(_conn.ServiceUrl) ? "https://redshift." + region + ".amazonaws.com" : _conn.ServiceUrl,
                AuthenticationRegion = region
            };
            // A new client per action; callers dispose it with using.
            return new AmazonRedshiftClient(_conn.AccessKey, _conn.SecretKey, config);
        }

        public ClusterInfo CreateCluster(CreateRedshiftClusterOptions opt)
        {
            using (var client = Client(opt.Region))
            {
                var existing = FindCluster(client, opt.ClusterIdentifier);
                // Without Safe an existing cluster still goes to CreateCluster, so the service's
                // own error surfaces.
                if (existing != null && opt.Safe)
                    return new ClusterInfo(existing, "Cluster " + opt.ClusterIdentifier + " already exists (" + existing.ClusterStatus + "); creation skipped.");

                var created = client.CreateCluster(new CreateClusterRequest
                {
                    ClusterIdentifier = opt.ClusterIdentifier,
                    ClusterType = opt.ClusterType,
                    NodeType = opt.NodeType,
                    MasterUsername = opt.MasterUsername,
                    MasterUserPassword = opt.MasterUserPassword,
                    DBName = opt.DBName,
                    ClusterSubnetGroupName = opt.ClusterSubnetGroupName,
                    KmsKeyId = opt.KmsKeyId,
                    PubliclyAccessible = opt.PubliclyAccessible,
                    ClusterSecurityGroups = Csv(opt.ClusterSecurityGroupsAsCsv),
                    VpcSecurityGroupIds = Csv(opt.VpcSecurityGroupIdsAsCsv),
                    AutomatedSnapshotRetentionPeriod = opt.AutomatedSnapshotRetentionPeriod,
                    AvailabilityZone = opt.AvailabilityZone,
                    ClusterParameterGroupName = opt.ClusterParameterGroupName,
                    PreferredMaintenanceWindow = opt.PreferredMaintenanceWindow,
                    Port = opt.Port,
                    ClusterVersion = opt.ClusterVersion,
                    NumberOfNodes = opt.NumberOfNodes,
                    AllowVersionUpgrade = opt.AllowVersionUpgrade,
                    Encrypted = opt.Encrypted,
                    HsmClientCertificateIdentifier = opt.HsmClientCertificateIdentifier,
                    HsmConfigurationIdentifier = opt.HsmConfigurationIdentifier,
                    ElasticIp = opt.ElasticIp
                }).Cluster;

                // A null result counts as not done, so a cluster briefly missing from describe
                // keeps the wait going.
                if (opt.WaitOptions != null && opt.WaitOptions.WaitUntilfinish)
                    created = Wait(opt.WaitOptions, "cluster " + opt.ClusterIdentifier + " to be available", () => FindCluster(client, opt.ClusterIdentifier), c => c != null && c.ClusterStatus == "available", c => c?.ClusterStatus);
                return new ClusterInfo(created, "Cluster " + opt.ClusterIdentifier + " " + created.ClusterStatus + ".");
            }
        }

        public ClusterInfo DeleteCluster(DeleteRedshiftClusterOptions opt)
        {
            // Uses the connection's region; only CreateCluster takes a region from the options.
            using (var client = Client())
            {
                if (opt.Safe && FindCluster(client, opt.ClusterIdentifier) == null)
                    return new ClusterInfo(null, "Cluster " + opt.ClusterIdentifier + " not found; delete skipped.");

                var deleted = client.DeleteCluster(new DeleteClusterRequest
                {
                    ClusterIdentifier = opt.ClusterIdentifier,
                    SkipFinalClusterSnapshot = opt.SkipFinalClusterSnapshot,
                    FinalClusterSnapshotIdentifier = opt.SkipFinalClusterSnapshot ? null : opt.FinalClusterSnapshotIdentifier
                }).Cluster;

                if (opt.WaitOptions != null && opt.WaitOptions.WaitUntilfinish)
                {
                    // Done once describe reports ClusterNotFound; the info returned is the cluster
                    // as the delete call reported it.
                    Wait(opt.WaitOptions, "cluster " + opt.ClusterIdentifier + " to be deleted", () => FindCluster(client, opt.ClusterIdentifier), c => c == null, c => c?.ClusterStatus);
                    return new ClusterInfo(deleted, "Cluster " + opt.ClusterIdentifier + " deleted.");
                }
                return new ClusterInfo(deleted, "Cluster " + opt.ClusterIdentifier + " " + deleted.ClusterStatus + ".");
            }
        }

        /// <summary>
        /// The cluster of the options, or every cluster (DescribeAll); a missing cluster gives an
        /// empty list when Safe, else the service's error.
        /// </summary>
        public List<ClusterInfo> DescribeClusters(DescribeRedshiftClusterOptions opt)
        {
            using (var client = Client())
            {
                try
                {
                    // A null identifier lists every cluster of the region.
                    var clusters = client.DescribeClusters(new DescribeClustersRequest { ClusterIdentifier = opt.DescribeAll ? null : opt.ClusterIdentifier }).Clusters;
                    return clusters.Select(c => new ClusterInfo(c, "Cluster " + c.ClusterIdentifier + " " + c.ClusterStatus + ".")).ToList();
                }
                catch (AmazonRedshiftException ex) when (opt.Safe && ex.ErrorCode == "ClusterNotFound")
                {
                    // Without Safe the ClusterNotFound error propagates to the caller.
                    return new List<ClusterInfo>();
                }
            }
        }

        /// <summary>
        /// The described clusters as a table: a column for each cluster property (the endpoint as
        /// Endpoint.Address and Endpoint.Port), a row for each cluster.
        /// </summary>
        public DataTable DescribeClustersAsTable(DescribeRedshiftClusterOptions opt)
        {
            var table = new DataTable("Clusters");
            // Endpoint properties are left out here and flattened into the two columns below.
            // Example: address a.b and port 5439 fill Endpoint.Address and Endpoint.Port.
            var props = typeof(Cluster).GetProperties().Where(p => p.PropertyType != typeof(Endpoint)).ToList();
            foreach (var p in props)
                table.Columns.Add(p.Name, p.PropertyType);
            table.Columns.Add("Endpoint.Address", typeof(string));
            table.Columns.Add("Endpoint.Port", typeof(int));
            foreach (var info in DescribeClusters(opt))
            {
                var row = table.NewRow();
                foreach (var p in props)
                    row[p.Name] = p.GetValue(info.Cluster, null) ?? DBNull.Value;
                if (info.Cluster.Endpoint != null)
                {
                    row["Endpoint.Address"] = info.Cluster.Endpoint.Address;
                    row["Endpoint.Port"] = info.Cluster.Endpoint.Port;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        public SnapshotInfo CreateSnapshot(CreateRedshiftSnapshotOptions opt)
        {
            using (var client = Client())
            {
                var snap = client.CreateClusterSnapshot(new CreateClusterSnapshotRequest { SnapshotIdentifier = opt.SnapshotIdentifier, ClusterIdentifier = opt.ClusterIdentifier }).Snapshot;
                if (opt.WaitOptions != null && opt.WaitOptions.WaitUntilfinish)
                    snap = Wait(opt.WaitOptions, "snapshot " + opt.SnapshotIdentifier + " to be available", () => FindSnapshot(client, opt.SnapshotIdentifier), s => s != null && s.Status == "available", s => s?.Status);
                return new SnapshotInfo(snap, "Snapshot " + opt.SnapshotIdentifier + " of cluster " + opt.ClusterIdentifier + " " + snap.Status + ".");
            }
        }

        public SnapshotInfo DeleteSnapshot(DeleteRedshiftSnapshotOptions opt)
        {
            using (var client = Client())
            {
                var snap = client.DeleteClusterSnapshot(new DeleteClusterSnapshotRequest { SnapshotIdentifier = opt.SnapshotIdentifier, SnapshotClusterIdentifier = opt.ClusterIdentifier }).Snapshot;
                if (opt.WaitOptions != null && opt.WaitOptions.WaitUntilfinish)
                    Wait(opt.WaitOptions, "snapshot " + opt.SnapshotIdentifier + " to be deleted", () => FindSnapshot(client, opt.SnapshotIdentifier), s => s == null, s => s?.Status);
                return new SnapshotInfo(snap, "Snapshot " + opt.SnapshotIdentifier + " " + snap.Status + ".");
            }
        }

        /// <summary>
        /// The availability zones of the region where the service offers cluster nodes.
        /// </summary>
        public List<AvailabilityZoneInfo> GetAvailibilityZones(string regionName)
        {
            using (var client = Client(regionName))
                return client.DescribeOrderableClusterOptions(new DescribeOrderableClusterOptionsRequest()).OrderableClusterOptions
                    .SelectMany(o => o.AvailabilityZones).Select(z => z.Name).Distinct().Select(n => new AvailabilityZoneInfo { ZoneName = n }).ToList();
        }

        private static Cluster FindCluster(AmazonRedshiftClient client, string id)
        {
            try
            {
                // Only ClusterNotFound means absent; any other service error propagates.
                return client.DescribeClusters(new DescribeClustersRequest { ClusterIdentifier = id }).Clusters.FirstOrDefault();
            }
            catch (AmazonRedshiftException ex) when (ex.ErrorCode == "ClusterNotFound")
            {
                return null;
            }
        }

        private static Snapshot FindSnapshot(AmazonRedshiftClient client, string id)
        {
            try
            {
                return client.DescribeClusterSnapshots(new DescribeClusterSnapshotsRequest { SnapshotIdentifier = id }).Snapshots.FirstOrDefault();
            }
            catch (AmazonRedshiftException ex) when (ex.ErrorCode == "ClusterSnapshotNotFound")
            {
                return null;
            }
        }

        /// <summary>
        /// Asks for the state every CheckStatusIntervalSec until done; throws TimeoutException
        /// after MaxWaitSec.
        /// </summary>
        private T Wait<T>(WaitOptions wait, string what, Func<T> poll, Func<T, bool> done, Func<T, string> state)
        {
            var start = DateTime.Now;
            // The first poll comes before any sleep, so an action that is already finished returns
            // at once.
            T current = poll();
            while (!done(current))
            {
                // The time check comes after a poll and before the sleep, so the wait can overrun
                // MaxWaitSec by up to one interval. Example: interval 30, MaxWaitSec 100 polls at
                // 0, 30, 60, 90 and 120 seconds, then throws.
                if ((DateTime.Now - start).TotalSeconds >= wait.MaxWaitSec)
                    throw new TimeoutException("Timed out after " + wait.MaxWaitSec + " seconds waiting for " + what + " (state: " + (state(current) ?? "none") + ").");
                _conn.Logger?.FireInfo("Waiting for " + what + ", state: " + (state(current) ?? "none"));
                // An interval of 0 or less is taken as 1 second.
                Thread.Sleep(Math.Max(1, wait.CheckStatusIntervalSec) * 1000);
                current = poll();
            }
            return current;
        }

        private static List<string> Csv(string value)
        {
            // Example: " a, ,b " gives [a, b]; blank text gives null so the request carries no
            // list.
            return string.IsNullOrWhiteSpace(value) ? null : value.Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
        }
    }
}
