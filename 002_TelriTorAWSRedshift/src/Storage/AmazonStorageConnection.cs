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
        BasicAuth,
        TemporaryToken
    }

    public class AmazonStorageConnection : CloudConnectionBase, ICloudStorageConnection
    {
        public AmazonStorageConnection() : base(null, null)
        {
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

        public AmazonS3Client Client { get; private set; }

        public object Connect()
        {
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
            AWSCredentials creds = CredentialType == AmazonCredentialType.TemporaryToken
                ? (AWSCredentials)new SessionAWSCredentials(AccessKey, SecretKey, SessionToken)
                : new BasicAWSCredentials(AccessKey, SecretKey);

            var config = new AmazonS3Config { ForcePathStyle = ForcePathStyle };
            if (!string.IsNullOrEmpty(ServiceUrl))
            {
                config.ServiceURL = ServiceUrl;
                if (!string.IsNullOrEmpty(RegionName))
                    config.AuthenticationRegion = RegionName;
            }
            else
                config.RegionEndpoint = RegionEndpoint.GetBySystemName(string.IsNullOrEmpty(RegionName) ? "us-east-1" : RegionName);

            Client = new AmazonS3Client(creds, config);
            return Client;
        }

        public void Disconnect()
        {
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
            if (Client == null) Connect();
            return new ArrayList(Client.ListBuckets().Buckets.Select(b => b.BucketName).ToList());
        }

        private void LoadPropertiesFromConnectionString(string connStr)
        {
            AccessKey = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "AccessKey", AccessKey));
            SecretKey = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "SecretKey", SecretKey));
            SessionToken = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "SessionToken", SessionToken));
            RegionName = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "Region", RegionName));
            ServiceUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "ServiceUrl", ServiceUrl));
            ForcePathStyle = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connStr, "ForcePathStyle", ForcePathStyle));
            Encrypt = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connStr, "Encrypt", Encrypt));
            CredentialType = (AmazonCredentialType)Enum.Parse(typeof(AmazonCredentialType),
                CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "CredentialType", CredentialType.ToString())), true);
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
            if (!hideSensitive)
            {
                AddPair(ref str, "SecretKey", SecretKey);
                AddPair(ref str, "SessionToken", SessionToken);
            }
            return str;
        }
    }
}
