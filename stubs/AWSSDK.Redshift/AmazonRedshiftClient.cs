// Stand-in for the Amazon Redshift client of the AWS SDK (AWSSDK.Redshift, not served by NuGet):
// the cluster, snapshot and orderable-option calls the Redshift cluster helper makes. Each call goes to the config's
// ServiceURL as an AWS Query request (a form POST of Action, Version and the request's fields; a
// list as Name.member.N) and its XML answer is read back into the response classes (an element a
// property; a list's items inside its element). An ErrorResponse throws AmazonRedshiftException
// with the service's error code. Requests are not signed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Amazon.Redshift.Model;

namespace Amazon.Redshift
{
    public class AmazonRedshiftConfig
    {
        public string ServiceURL { get; set; }
        public string AuthenticationRegion { get; set; }
        public int Timeout { get; set; } = 100000;
    }

    public class AmazonRedshiftException : Exception
    {
        public AmazonRedshiftException(string message, string errorCode, HttpStatusCode statusCode) : base(message)
        {
            ErrorCode = errorCode;
            StatusCode = statusCode;
        }

        public string ErrorCode { get; private set; }
        public HttpStatusCode StatusCode { get; private set; }
    }

    public class AmazonRedshiftClient : IDisposable
    {
        private readonly AmazonRedshiftConfig _config;

        /// <summary>
        /// The keys are ignored and requests go unsigned, unlike the SDK client, which signs every
        /// request with them.
        /// </summary>
        public AmazonRedshiftClient(string awsAccessKeyId, string awsSecretAccessKey, AmazonRedshiftConfig clientConfig)
        {
            _config = clientConfig;
        }

        public CreateClusterResponse CreateCluster(CreateClusterRequest request) { return Call<CreateClusterResponse>("CreateCluster", request); }
        public DeleteClusterResponse DeleteCluster(DeleteClusterRequest request) { return Call<DeleteClusterResponse>("DeleteCluster", request); }
        public DescribeClustersResponse DescribeClusters(DescribeClustersRequest request) { return Call<DescribeClustersResponse>("DescribeClusters", request); }
        public CreateClusterSnapshotResponse CreateClusterSnapshot(CreateClusterSnapshotRequest request) { return Call<CreateClusterSnapshotResponse>("CreateClusterSnapshot", request); }
        public DeleteClusterSnapshotResponse DeleteClusterSnapshot(DeleteClusterSnapshotRequest request) { return Call<DeleteClusterSnapshotResponse>("DeleteClusterSnapshot", request); }
        public DescribeClusterSnapshotsResponse DescribeClusterSnapshots(DescribeClusterSnapshotsRequest request) { return Call<DescribeClusterSnapshotsResponse>("DescribeClusterSnapshots", request); }
        public DescribeOrderableClusterOptionsResponse DescribeOrderableClusterOptions(DescribeOrderableClusterOptionsRequest request) { return Call<DescribeOrderableClusterOptionsResponse>("DescribeOrderableClusterOptions", request); }

        public void Dispose()
        {
        }

        private T Call<T>(string action, object request) where T : new()
        {
            var form = new StringBuilder("Action=" + action + "&Version=2012-12-01");
            foreach (var p in request.GetType().GetProperties())
            {
                object v = p.GetValue(request, null);
                // Only null is skipped, so unset int and bool fields go out as 0 and false. The
                // SDK sends only the fields that were set.
                if (v == null) continue;
                if (v is IList list)
                {
                    for (int i = 0; i < list.Count; i++)
                        form.Append('&').Append(p.Name).Append(".member.").Append(i + 1).Append('=').Append(Uri.EscapeDataString(Convert.ToString(list[i], CultureInfo.InvariantCulture)));
                }
                else
                    form.Append('&').Append(p.Name).Append('=').Append(Uri.EscapeDataString(v is bool ? v.ToString().ToLowerInvariant() : Convert.ToString(v, CultureInfo.InvariantCulture)));
            }

            var http = (HttpWebRequest)WebRequest.Create(_config.ServiceURL);
            http.Method = "POST";
            http.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
            http.Timeout = _config.Timeout;
            byte[] body = Encoding.UTF8.GetBytes(form.ToString());
            using (var s = http.GetRequestStream())
                s.Write(body, 0, body.Length);

            HttpWebResponse res;
            // A failed call is not retried, unlike the SDK client, which retries throttling and
            // server errors by default.
            try { res = (HttpWebResponse)http.GetResponse(); }
            catch (WebException ex) when (ex.Response != null) { res = (HttpWebResponse)ex.Response; }
            XElement root;
            using (res)
            using (var s = res.GetResponseStream())
                root = XElement.Load(s);

            if (root.Name.LocalName == "ErrorResponse")
            {
                var err = root.Elements().First(e => e.Name.LocalName == "Error");
                // Every error code throws the base AmazonRedshiftException. The SDK throws its
                // specific subclasses, such as ClusterNotFoundException.
                throw new AmazonRedshiftException(Child(err, "Message")?.Value, Child(err, "Code")?.Value, res.StatusCode);
            }
            return (T)Read(typeof(T), Child(root, action + "Result"));
        }

        private static XElement Child(XElement e, string name)
        {
            return e?.Elements().FirstOrDefault(c => c.Name.LocalName == name);
        }

        private static object Read(Type type, XElement e)
        {
            if (type == typeof(string)) return e.Value;
            if (type == typeof(int)) return int.Parse(e.Value, CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return bool.Parse(e.Value);
            if (type == typeof(DateTime)) return DateTime.Parse(e.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            object o = Activator.CreateInstance(type);
            if (e == null) return o;
            if (o is IList list)
            {
                foreach (var item in e.Elements())
                    list.Add(Read(type.GetGenericArguments()[0], item));
                return o;
            }
            foreach (var p in type.GetProperties())
            {
                var c = Child(e, p.Name);
                if (c != null) p.SetValue(o, Read(p.PropertyType, c), null);
            }
            return o;
        }
    }
}

namespace Amazon.Redshift.Model
{
    public class Endpoint
    {
        public string Address { get; set; }
        public int Port { get; set; }
    }

    public class Cluster
    {
        public string ClusterIdentifier { get; set; }
        public string ClusterStatus { get; set; }
        public string NodeType { get; set; }
        public int NumberOfNodes { get; set; }
        public string MasterUsername { get; set; }
        public string DBName { get; set; }
        public Endpoint Endpoint { get; set; }
        public DateTime ClusterCreateTime { get; set; }
        public string AvailabilityZone { get; set; }
        public string ClusterVersion { get; set; }
        public bool Encrypted { get; set; }
        public bool PubliclyAccessible { get; set; }
        public string KmsKeyId { get; set; }
        public string ClusterSubnetGroupName { get; set; }
        public string PreferredMaintenanceWindow { get; set; }
        public int AutomatedSnapshotRetentionPeriod { get; set; }
        public bool AllowVersionUpgrade { get; set; }
    }

    public class Snapshot
    {
        public string SnapshotIdentifier { get; set; }
        public string ClusterIdentifier { get; set; }
        public string Status { get; set; }
        public string SnapshotType { get; set; }
        public DateTime SnapshotCreateTime { get; set; }
        public string NodeType { get; set; }
        public int NumberOfNodes { get; set; }
        public string DBName { get; set; }
    }

    public class CreateClusterRequest
    {
        public string ClusterIdentifier { get; set; }
        public string ClusterType { get; set; }
        public string NodeType { get; set; }
        public string MasterUsername { get; set; }
        public string MasterUserPassword { get; set; }
        public string DBName { get; set; }
        public string ClusterSubnetGroupName { get; set; }
        public string KmsKeyId { get; set; }
        public bool PubliclyAccessible { get; set; }
        public List<string> ClusterSecurityGroups { get; set; }
        public List<string> VpcSecurityGroupIds { get; set; }
        public int AutomatedSnapshotRetentionPeriod { get; set; }
        public string AvailabilityZone { get; set; }
        public string ClusterParameterGroupName { get; set; }
        public string PreferredMaintenanceWindow { get; set; }
        public int Port { get; set; }
        public string ClusterVersion { get; set; }
        public int NumberOfNodes { get; set; }
        public bool AllowVersionUpgrade { get; set; }
        public bool Encrypted { get; set; }
        public string HsmClientCertificateIdentifier { get; set; }
        public string HsmConfigurationIdentifier { get; set; }
        public string ElasticIp { get; set; }
    }

    public class CreateClusterResponse { public Cluster Cluster { get; set; } }

    public class DeleteClusterRequest
    {
        public string ClusterIdentifier { get; set; }
        public bool SkipFinalClusterSnapshot { get; set; }
        public string FinalClusterSnapshotIdentifier { get; set; }
    }

    public class DeleteClusterResponse { public Cluster Cluster { get; set; } }

    public class DescribeClustersRequest { public string ClusterIdentifier { get; set; } }

    public class DescribeClustersResponse { public List<Cluster> Clusters { get; set; } = new List<Cluster>(); }

    public class CreateClusterSnapshotRequest
    {
        public string SnapshotIdentifier { get; set; }
        public string ClusterIdentifier { get; set; }
    }

    public class CreateClusterSnapshotResponse { public Snapshot Snapshot { get; set; } }

    public class DeleteClusterSnapshotRequest
    {
        public string SnapshotIdentifier { get; set; }
        public string SnapshotClusterIdentifier { get; set; }
    }

    public class DeleteClusterSnapshotResponse { public Snapshot Snapshot { get; set; } }

    public class DescribeClusterSnapshotsRequest
    {
        public string SnapshotIdentifier { get; set; }
        public string ClusterIdentifier { get; set; }
    }

    public class DescribeClusterSnapshotsResponse { public List<Snapshot> Snapshots { get; set; } = new List<Snapshot>(); }

    public class AvailabilityZone { public string Name { get; set; } }

    public class OrderableClusterOption
    {
        public string NodeType { get; set; }
        public List<AvailabilityZone> AvailabilityZones { get; set; } = new List<AvailabilityZone>();
    }

    public class DescribeOrderableClusterOptionsRequest { public string NodeType { get; set; } }

    public class DescribeOrderableClusterOptionsResponse { public List<OrderableClusterOption> OrderableClusterOptions { get; set; } = new List<OrderableClusterOption>(); }
}
