// Connection to Amazon S3 (or an S3-compatible server at ServiceUrl), written from its callers:
// the Redshift transfer stages its files through it. The client comes from the AWSSDK.S3 package.
using System;
using System.Collections;
using System.Linq;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;

namespace TelriTor.AWS.Storage
{
    public enum AmazonCredentialType
    {
        /// <summary>
        /// BasicAuth is also what GetCredentials falls back to for any type it does not check.
        /// </summary>
        BasicAuth,
        TemporaryToken,
        InstanceProfile
    }

    /// <summary>
    /// The Amazon service a connection is for; None is a connection not set up yet. Redshift: the
    /// Redshift management service (the Redshift Cluster Task), at ServiceUrl when given.
    /// </summary>
    public enum AmazonServiceType
    {
        None,
        S3,
        S3Compatible,
        Redshift
    }

    public partial class AmazonStorageConnection : CloudConnectionBase, ICloudStorageConnection, IStreamConnection, ICloneable
    {
        public AmazonStorageConnection() : base(null, null)
        {
            // The delegates route loading and writing of the connection string through the two
            // methods below.
            FuncConnStringToProps = LoadPropertiesFromConnectionString;
            FuncPropsToConnString = CreateConnectionStringFromProperties;
        }

        public string AccessKey { get; set; }
        public string SecretKey { get; set; }
        public string SessionToken { get; set; }
        public AmazonCredentialType CredentialType { get; set; }
        public string RegionName { get; set; }

        /// <summary>
        /// Endpoint of an S3-compatible server; empty means Amazon's endpoint for RegionName.
        /// </summary>
        public string ServiceUrl { get; set; }
        public bool ForcePathStyle { get; set; }

        /// <summary>
        /// Client-side encryption of uploaded content.
        /// </summary>
        public bool Encrypt { get; set; }

        public AmazonServiceType ServiceType { get; set; }
        public bool UseHttp { get; set; }
        public bool UseDualStackEndPoint { get; set; }
        public bool UseAcceleratedEndPoint { get; set; }

        /// <summary>
        /// KB per second; 0 means no limit.
        /// </summary>
        public int MaxUploadSpeedKbps { get; set; }
        public bool DisableProxyAutoDetect { get; set; }
        public EncryptionAlgorithmType EncryptionAlgorithm { get; set; }
        public string EncryptionKeyFile { get; set; }
        public string ProxyHost { get; set; }
        public int ProxyPort { get; set; }
        public string ProxyUser { get; set; }
        public string ProxyPassword { get; set; }

        /// <summary>
        /// A server on this machine (ServiceUrl on the loopback address): it needs no region and
        /// takes any credentials.
        /// </summary>
        public bool IsLocal
        {
            get
            {
                Uri url;
                // An empty or relative ServiceUrl is never local. Loopback includes "localhost" as
                // well as loopback addresses.
                return Uri.TryCreate(ServiceUrl, UriKind.Absolute, out url) && url.IsLoopback;
            }
        }

        public AmazonS3Client Client { get; private set; }

        /// <summary>
        /// A copy of the settings without the client; its conversion delegates point at the copy.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies the delegates still bound to the original, which would then
            // read and write the original's properties, so they are bound again to the copy.
            var o = (AmazonStorageConnection)MemberwiseClone();
            o.FuncConnStringToProps = o.LoadPropertiesFromConnectionString;
            o.FuncPropsToConnString = o.CreateConnectionStringFromProperties;
            // The copy starts without a client, so it never disposes or uses the original's one.
            o.Client = null;
            return o;
        }

        public object Connect()
        {
            // With Encrypt on, Connect and so GetTables always throw; only ConnectNoEncryption
            // still gives a client.
            if (Encrypt)
                throw new NotSupportedException("Client-side encryption needs the S3 encryption client, which is not available here. Turn off Encrypt on the connection.");
            return ConnectNoEncryption();
        }

        /// <summary>
        /// Connects with a plain client even when Encrypt is on, for content that S3 readers
        /// must see unencrypted.
        /// </summary>
        public object ConnectNoEncryption()
        {
            AWSCredentials creds = GetCredentials();

            var config = new AmazonS3Config { ForcePathStyle = ForcePathStyle, UseHttp = UseHttp, UseDualstackEndpoint = UseDualStackEndPoint, UseAccelerateEndpoint = UseAcceleratedEndPoint };
            // Only a positive count replaces the SDK's retry default.
            if (MaxRetryOnError > 0) config.MaxErrorRetry = MaxRetryOnError;
            if (!string.IsNullOrEmpty(ProxyHost))
            {
                config.ProxyHost = ProxyHost;
                config.ProxyPort = ProxyPort;
                // Proxy credentials are set only with a user name; the password may be empty.
                if (!string.IsNullOrEmpty(ProxyUser))
                    config.ProxyCredentials = new System.Net.NetworkCredential(ProxyUser, ProxyPassword);
            }
            if (!string.IsNullOrEmpty(ServiceUrl))
            {
                config.ServiceURL = ServiceUrl;
                // With a custom endpoint and no RegionName, no signing region is set here.
                if (!string.IsNullOrEmpty(RegionName))
                    config.AuthenticationRegion = RegionName;
            }
            else
                config.RegionEndpoint = RegionEndpoint.GetBySystemName(string.IsNullOrEmpty(RegionName) ? "us-east-1" : RegionName);

            Client = new AmazonS3Client(creds, config);
            return Client;
        }

        /// <summary>
        /// The credentials of the connection's credential type.
        /// </summary>
        public AWSCredentials GetCredentials()
        {
            // TemporaryToken needs all three of AccessKey, SecretKey and SessionToken.
            // InstanceProfile ignores the keys. Any other type signs with AccessKey and SecretKey.
            return CredentialType == AmazonCredentialType.TemporaryToken
                ? (AWSCredentials)new SessionAWSCredentials(AccessKey, SecretKey, SessionToken)
                : CredentialType == AmazonCredentialType.InstanceProfile
                ? (AWSCredentials)new InstanceProfileAWSCredentials()
                : new BasicAWSCredentials(AccessKey, SecretKey);
        }

        public void Disconnect()
        {
            // Client is cleared so Disconnect can run twice and GetTables connects again.
            if (Client != null)
                Client.Dispose();
            Client = null;
        }

        public ICloudStorageHelper CreateHelper()
        {
            return new AmazonStorageHelper();
        }

        /// <summary>
        /// Names of the buckets the account sees.
        /// </summary>
        public ArrayList GetTables()
        {
            // Connects on first use.
            if (Client == null) Connect();
            return new ArrayList(Client.ListBuckets().Buckets.Select(b => b.BucketName).ToList());
        }

        private void LoadPropertiesFromConnectionString(string connStr)
        {
            // Every key falls back to the property's current value, so a string naming only some
            // keys leaves the other settings as they were.
            AccessKey = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "AccessKey", AccessKey));
            SecretKey = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "SecretKey", SecretKey));
            SessionToken = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "SessionToken", SessionToken));
            // Several connection-string keys differ from the property names: Region, MaxErrorRetry
            // and ProxyUserId. Rename them on both sides together.
            RegionName = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "Region", RegionName));
            ServiceUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "ServiceUrl", ServiceUrl));
            ForcePathStyle = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connStr, "ForcePathStyle", ForcePathStyle));
            Encrypt = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connStr, "Encrypt", Encrypt));
            // Enum names are matched ignoring case; an unknown name makes Enum.Parse throw
            // ArgumentException.
            CredentialType = (AmazonCredentialType)Enum.Parse(typeof(AmazonCredentialType),
                CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "CredentialType", CredentialType.ToString())), true);
            ServiceType = (AmazonServiceType)Enum.Parse(typeof(AmazonServiceType),
                CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "ServiceType", ServiceType.ToString())), true);
            EncryptionAlgorithm = (EncryptionAlgorithmType)Enum.Parse(typeof(EncryptionAlgorithmType),
                CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "EncryptionAlgorithm", EncryptionAlgorithm.ToString())), true);
            EncryptionKeyFile = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "EncryptionKeyFile", EncryptionKeyFile));
            UseHttp = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connStr, "UseHttp", UseHttp));
            UseDualStackEndPoint = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connStr, "UseDualStackEndPoint", UseDualStackEndPoint));
            UseAcceleratedEndPoint = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connStr, "UseAcceleratedEndPoint", UseAcceleratedEndPoint));
            UseRegionSpecificEndpoint = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connStr, "UseRegionSpecificEndpoint", UseRegionSpecificEndpoint));
            DisableProxyAutoDetect = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connStr, "DisableProxyAutoDetect", DisableProxyAutoDetect));
            MaxUploadSpeedKbps = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(connStr, "MaxUploadSpeedKbps", MaxUploadSpeedKbps));
            MaxRetryOnError = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(connStr, "MaxErrorRetry", MaxRetryOnError));
            ProxyHost = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "ProxyHost", ProxyHost));
            ProxyPort = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(connStr, "ProxyPort", ProxyPort));
            ProxyUser = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "ProxyUserId", ProxyUser));
            ProxyPassword = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "ProxyPassword", ProxyPassword));
        }

        private string CreateConnectionStringFromProperties(bool hideSensitive)
        {
            string str = "";
            AddPair(ref str, "AccessKey", AccessKey);
            AddPair(ref str, "Region", RegionName);
            AddPair(ref str, "ServiceUrl", ServiceUrl);
            AddPair(ref str, "ForcePathStyle", ForcePathStyle);
            AddPair(ref str, "Encrypt", Encrypt);
            AddPair(ref str, "CredentialType", CredentialType);
            AddPair(ref str, "ServiceType", ServiceType);
            AddPair(ref str, "EncryptionAlgorithm", EncryptionAlgorithm);
            AddPair(ref str, "EncryptionKeyFile", EncryptionKeyFile);
            AddPair(ref str, "UseHttp", UseHttp);
            AddPair(ref str, "UseDualStackEndPoint", UseDualStackEndPoint);
            AddPair(ref str, "UseAcceleratedEndPoint", UseAcceleratedEndPoint);
            AddPair(ref str, "UseRegionSpecificEndpoint", UseRegionSpecificEndpoint);
            AddPair(ref str, "DisableProxyAutoDetect", DisableProxyAutoDetect);
            AddPair(ref str, "MaxUploadSpeedKbps", MaxUploadSpeedKbps);
            AddPair(ref str, "MaxErrorRetry", MaxRetryOnError);
            AddPair(ref str, "ProxyHost", ProxyHost);
            AddPair(ref str, "ProxyPort", ProxyPort);
            AddPair(ref str, "ProxyUserId", ProxyUser);
            // With hideSensitive the secret key, session token and proxy password are left out;
            // AccessKey and ProxyUserId are always written.
            if (!hideSensitive)
            {
                AddPair(ref str, "SecretKey", SecretKey);
                AddPair(ref str, "SessionToken", SessionToken);
                AddPair(ref str, "ProxyPassword", ProxyPassword);
            }
            return str;
        }
    }
}
