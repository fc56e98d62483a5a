// Stand-in for the Amazon Redshift management service (a service that commands other machines, so
// a plain one): the AWS Query API (form POSTs of Action and fields, XML answers) for CreateCluster,
// DeleteCluster, DescribeClusters, CreateClusterSnapshot, DeleteClusterSnapshot,
// DescribeClusterSnapshots and DescribeOrderableClusterOptions (the node types and zones it
// offers). It keeps clusters and snapshots in memory and moves them through the states the calls
// ask for: a new cluster or snapshot is "creating" and becomes "available" after
// TransitionTime; a deleted cluster is "deleting" for TransitionTime and then gone (its final
// snapshot, when one is asked for, is taken at once); a deleted snapshot goes at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace TelriTor.Stubs.Servers
{
    public class RedshiftManagementServer : LoopbackHttpServer
    {
        static readonly XNamespace Ns = "http://redshift.amazonaws.com/doc/2012-12-01/";

        private readonly object _lock = new object();
        private readonly Dictionary<string, Item> _clusters = new Dictionary<string, Item>();
        private readonly Dictionary<string, Item> _snapshots = new Dictionary<string, Item>();

        public TimeSpan TransitionTime = TimeSpan.FromSeconds(1);

        /// <summary>
        /// The availability zones and node types DescribeOrderableClusterOptions offers.
        /// </summary>
        public readonly List<string> Zones = new List<string> { "local-1a", "local-1b" };
        public readonly List<string> NodeTypes = new List<string> { "dc2.large", "ra3.xlplus" };

        /// <summary>
        /// The cluster identifiers the service holds now (any state).
        /// </summary>
        public List<string> ClusterIds { get { lock (_lock) { Settle(); return _clusters.Keys.ToList(); } } }

        public List<string> SnapshotIds { get { lock (_lock) { Settle(); return _snapshots.Keys.ToList(); } } }

        class Item
        {
            public string State;
            public DateTime Until;
            public string Next;
            public readonly List<KeyValuePair<string, object>> Fields = new List<KeyValuePair<string, object>>();
        }

        protected override LoopbackResponse Handle(LoopbackRequest request)
        {
            // No signature or credentials are checked, unlike AWS, which rejects requests without
            // a valid Signature Version 4 signature.
            var form = HttpUtility.ParseQueryString(request.Body);
            string action = form["Action"];
            lock (_lock)
            {
                Settle();
                try
                {
                    object result;
                    switch (action)
                    {
                        case "CreateCluster": result = CreateCluster(form); break;
                        case "DeleteCluster": result = DeleteCluster(form); break;
                        // Every matching cluster comes back in one answer, and MaxRecords and
                        // Marker paging are ignored, unlike AWS.
                        case "DescribeClusters": result = new XElement(Ns + "Clusters", Find(_clusters, form["ClusterIdentifier"], "ClusterNotFound", "Cluster").Select(c => ToXml("Cluster", c))); break;
                        case "CreateClusterSnapshot": result = CreateSnapshot(form["SnapshotIdentifier"], Get(_clusters, form["ClusterIdentifier"], "ClusterNotFound", "Cluster"), "manual"); break;
                        case "DeleteClusterSnapshot": result = DeleteSnapshot(form); break;
                        case "DescribeClusterSnapshots": result = new XElement(Ns + "Snapshots", Find(_snapshots, form["SnapshotIdentifier"], "ClusterSnapshotNotFound", "Snapshot")
                            .Where(s => string.IsNullOrEmpty(form["ClusterIdentifier"]) || Field(s, "ClusterIdentifier") == form["ClusterIdentifier"]).Select(s => ToXml("Snapshot", s))); break;
                        case "DescribeOrderableClusterOptions": result = new XElement(Ns + "OrderableClusterOptions", NodeTypes.Where(n => string.IsNullOrEmpty(form["NodeType"]) || n == form["NodeType"])
                            .Select(n => new XElement(Ns + "OrderableClusterOption", new XElement(Ns + "NodeType", n), new XElement(Ns + "AvailabilityZones", Zones.Select(z => new XElement(Ns + "AvailabilityZone", new XElement(Ns + "Name", z))))))); break;
                        default: throw new Fault(400, "InvalidAction", "The action " + action + " is not valid for this web service.");
                    }
                    var xml = new XElement(Ns + (action + "Response"), new XElement(Ns + (action + "Result"), result),
                        new XElement(Ns + "ResponseMetadata", new XElement(Ns + "RequestId", Guid.NewGuid().ToString())));
                    return new LoopbackResponse(200, "text/xml", xml.ToString());
                }
                catch (Fault f)
                {
                    var xml = new XElement(Ns + "ErrorResponse", new XElement(Ns + "Error", new XElement(Ns + "Type", "Sender"),
                        new XElement(Ns + "Code", f.Code), new XElement(Ns + "Message", f.Message)), new XElement(Ns + "RequestId", Guid.NewGuid().ToString()));
                    return new LoopbackResponse(f.Status, "text/xml", xml.ToString());
                }
            }
        }

        private XElement CreateCluster(System.Collections.Specialized.NameValueCollection form)
        {
            string id = form["ClusterIdentifier"];
            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(form["NodeType"]) || string.IsNullOrEmpty(form["MasterUsername"]) || string.IsNullOrEmpty(form["MasterUserPassword"]))
                throw new Fault(400, "InvalidParameterValue", "ClusterIdentifier, NodeType, MasterUsername and MasterUserPassword are required.");
            if (_clusters.ContainsKey(id))
                throw new Fault(400, "ClusterAlreadyExists", "Cluster already exists");
            int port = Int(form["Port"], 5439);
            var c = new Item { State = "creating", Until = DateTime.UtcNow + TransitionTime, Next = "available" };
            Set(c, "ClusterIdentifier", id);
            Set(c, "NodeType", form["NodeType"]);
            Set(c, "NumberOfNodes", Int(form["NumberOfNodes"], 1));
            Set(c, "MasterUsername", form["MasterUsername"]);
            Set(c, "DBName", string.IsNullOrEmpty(form["DBName"]) ? "dev" : form["DBName"]);
            Set(c, "Endpoint", new XElement(Ns + "Endpoint", new XElement(Ns + "Address", id + ".redshift.local"), new XElement(Ns + "Port", port)));
            Set(c, "ClusterCreateTime", DateTime.UtcNow.ToString("o"));
            Set(c, "AvailabilityZone", string.IsNullOrEmpty(form["AvailabilityZone"]) ? "local-1a" : form["AvailabilityZone"]);
            Set(c, "ClusterVersion", string.IsNullOrEmpty(form["ClusterVersion"]) ? "1.0" : form["ClusterVersion"]);
            foreach (var flag in new[] { "Encrypted", "PubliclyAccessible", "AllowVersionUpgrade" })
                Set(c, flag, form[flag] == "true");
            foreach (var text in new[] { "KmsKeyId", "ClusterSubnetGroupName", "PreferredMaintenanceWindow" })
                Set(c, text, form[text] ?? "");
            Set(c, "AutomatedSnapshotRetentionPeriod", Int(form["AutomatedSnapshotRetentionPeriod"], 0));
            _clusters[id] = c;
            return ToXml("Cluster", c);
        }

        private XElement DeleteCluster(System.Collections.Specialized.NameValueCollection form)
        {
            var c = Get(_clusters, form["ClusterIdentifier"], "ClusterNotFound", "Cluster");
            if (c.State != "available")
                throw new Fault(400, "InvalidClusterState", "There is an operation running on the Cluster. Please try to delete it at a later time.");
            if (form["SkipFinalClusterSnapshot"] != "true")
            {
                if (string.IsNullOrEmpty(form["FinalClusterSnapshotIdentifier"]))
                    throw new Fault(400, "InvalidParameterCombination", "FinalClusterSnapshotIdentifier is required unless SkipFinalClusterSnapshot is specified.");
                CreateSnapshot(form["FinalClusterSnapshotIdentifier"], c, "manual");
                // The final snapshot is available at once, unlike AWS, where it is still being
                // created while the cluster is deleting.
                _snapshots[form["FinalClusterSnapshotIdentifier"]].State = "available";
            }
            c.State = "deleting";
            c.Next = null;
            c.Until = DateTime.UtcNow + TransitionTime;
            return ToXml("Cluster", c);
        }

        private XElement CreateSnapshot(string id, Item cluster, string type)
        {
            if (string.IsNullOrEmpty(id))
                throw new Fault(400, "InvalidParameterValue", "SnapshotIdentifier is required.");
            if (_snapshots.ContainsKey(id))
                throw new Fault(400, "ClusterSnapshotAlreadyExists", "Cannot create the snapshot because a snapshot with the identifier " + id + " already exists.");
            if (cluster.State != "available")
                throw new Fault(400, "InvalidClusterState", "The cluster must be available to take a snapshot.");
            var s = new Item { State = "creating", Until = DateTime.UtcNow + TransitionTime, Next = "available" };
            Set(s, "SnapshotIdentifier", id);
            Set(s, "ClusterIdentifier", Field(cluster, "ClusterIdentifier"));
            Set(s, "SnapshotType", type);
            Set(s, "SnapshotCreateTime", DateTime.UtcNow.ToString("o"));
            foreach (var f in new[] { "NodeType", "NumberOfNodes", "DBName" })
                Set(s, f, cluster.Fields.First(kv => kv.Key == f).Value);
            _snapshots[id] = s;
            return ToXml("Snapshot", s);
        }

        private XElement DeleteSnapshot(System.Collections.Specialized.NameValueCollection form)
        {
            var s = Get(_snapshots, form["SnapshotIdentifier"], "ClusterSnapshotNotFound", "Snapshot");
            if (s.State != "available")
                throw new Fault(400, "InvalidClusterSnapshotState", "Cannot delete the snapshot because only snapshots in available state can be deleted.");
            _snapshots.Remove(form["SnapshotIdentifier"]);
            s.State = "deleted";
            return ToXml("Snapshot", s);
        }

        /// <summary>
        /// Moves each item whose transition time is over to its next state (or removes it).
        /// </summary>
        private void Settle()
        {
            foreach (var items in new[] { _clusters, _snapshots })
                foreach (var kv in items.Where(kv => kv.Value.Until != default(DateTime) && kv.Value.Until <= DateTime.UtcNow).ToList())
                {
                    if (kv.Value.Next == null)
                        items.Remove(kv.Key);
                    else
                    {
                        kv.Value.State = kv.Value.Next;
                        kv.Value.Until = default(DateTime);
                    }
                }
        }

        private static IEnumerable<Item> Find(Dictionary<string, Item> items, string id, string notFound, string what)
        {
            return string.IsNullOrEmpty(id) ? items.Values.ToList() : new List<Item> { Get(items, id, notFound, what) };
        }

        private static Item Get(Dictionary<string, Item> items, string id, string notFound, string what)
        {
            Item item;
            if (id == null || !items.TryGetValue(id, out item))
                throw new Fault(404, notFound, what + " " + id + " not found.");
            return item;
        }

        private static void Set(Item item, string name, object value)
        {
            item.Fields.Add(new KeyValuePair<string, object>(name, value));
        }

        private static string Field(Item item, string name)
        {
            return Convert.ToString(item.Fields.First(kv => kv.Key == name).Value, CultureInfo.InvariantCulture);
        }

        private static XElement ToXml(string name, Item item)
        {
            var e = new XElement(Ns + name);
            foreach (var kv in item.Fields)
                e.Add(kv.Value is XElement x ? x : new XElement(Ns + kv.Key, kv.Value is bool b ? (b ? "true" : "false") : Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            e.Add(new XElement(Ns + (name == "Cluster" ? "ClusterStatus" : "Status"), item.State));
            return e;
        }

        /// <summary>
        /// A missing, unparsable or non-positive number takes the default, unlike AWS, which
        /// rejects an invalid value with InvalidParameterValue.
        /// </summary>
        private static int Int(string value, int defaultValue)
        {
            int i;
            return int.TryParse(value, out i) && i > 0 ? i : defaultValue;
        }

        class Fault : Exception
        {
            public readonly int Status;
            public readonly string Code;

            public Fault(int status, string code, string message) : base(message)
            {
                Status = status;
                Code = code;
            }
        }
    }
}
