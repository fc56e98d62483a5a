using System;
using System.Collections;
using System.IO;
using System.Linq;
using TelriTor.Common.NoSql;

namespace TelriTor.Common.Connectivity
{
    /// <summary>
    /// Base of the cloud storage and NoSQL connections: credentials and the transfer settings
    /// that the cloud helpers read.
    /// </summary>
    public class CloudConnectionBase : ConnectionPropBag, ICloudStorageConnection
    {
        public CloudConnectionBase(Func<bool, string> funcPropsToToConnString, Action<string> funcConnStringToProps)
            : base(funcPropsToToConnString, funcConnStringToProps)
        {
        }

        public string UserName { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Request timeout.
        /// </summary>
        public int Timeout { get; set; }

        public int RetryInterval { get; set; }

        /// <summary>
        /// Times a failed request is tried again.
        /// </summary>
        public int MaxRetryOnError { get; set; }

        /// <summary>
        /// Threads used for parallel transfers and inserts.
        /// </summary>
        public int MaxParallelThreads { get; set; }

        /// <summary>
        /// Progress is reported after each this many KB.
        /// </summary>
        public int ProgressUpdateIntervalKB { get; set; }

        /// <summary>
        /// Use the local storage emulator instead of a cloud account.
        /// </summary>
        public bool UseDevelopmentStorage { get; set; }

        /// <summary>
        /// Service endpoints of the cloud, in the order the cloud gives them (Azure: blob, table,
        /// queue).
        /// </summary>
        public string Endpoint1 { get; set; }
        public string Endpoint2 { get; set; }
        public string Endpoint3 { get; set; }

        /// <summary>
        /// Separator of folders in the storage's paths.
        /// </summary>
        public virtual string PathDelimiter
        {
            get { return "/"; }
        }

        /// <summary>
        /// Send requests to the endpoint of the connection's own region (Amazon).
        /// </summary>
        public bool UseRegionSpecificEndpoint { get; set; }

        /// <summary>
        /// The storage helper of this kind of connection; each storage connection gives its own.
        /// </summary>
        public virtual Cloud.ICloudStorageHelper CreateHelper()
        {
            throw new NotSupportedException(GetType().Name + " has no storage helper.");
        }

        /// <summary>
        /// Reads the settings kept by this base (transfer settings, connection file, retain,
        /// certificate, proxy) from a connection string.
        /// </summary>
        protected void LoadProps(string connStr)
        {
            var lookup = CommonUtil.GetConnectionStringLookup(connStr);
            LoadPropertiesFromConnectionString(connStr, lookup);
            Timeout = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, CONNSTR_TIMEOUT, Timeout));
            RetryInterval = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, CONNSTR_RETRYINTERVAL, RetryInterval));
            MaxParallelThreads = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, CONNSTR_MAXPARALLELTHREADS, MaxParallelThreads));
            ProgressUpdateIntervalKB = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, CONNSTR_PROGRESSUPDATEINTERVAL, ProgressUpdateIntervalKB));
        }

        /// <summary>
        /// Appends the settings kept by this base to a connection string (the counterpart of
        /// LoadProps).
        /// </summary>
        protected string AddProps(string str, bool hidesensetive)
        {
            AddPair(ref str, CONNSTR_TIMEOUT, Timeout);
            AddPair(ref str, CONNSTR_RETRYINTERVAL, RetryInterval);
            AddPair(ref str, CONNSTR_MAXPARALLELTHREADS, MaxParallelThreads);
            AddPair(ref str, CONNSTR_PROGRESSUPDATEINTERVAL, ProgressUpdateIntervalKB);
            return CreateConnectionStringFromProperties(hidesensetive, str);
        }

        /// <summary>
        /// No preset table list: null tells the caller to list tables itself.
        /// </summary>
        public ArrayList GetTables()
        {
            return null;
        }

        /// <summary>
        /// Names of the tables the NoSQL helper lists.
        /// </summary>
        public ArrayList GetTables(INoSQLHelper helper)
        {
            return new ArrayList(helper.GetTableInfoList().Select(t => t.Name).ToList());
        }

        /// <summary>
        /// Reader over a stored file, through this connection's storage helper.
        /// </summary>
        public TextReader GetStreamReader(FileSpecs specs)
        {
            var conn = (ICloudStorageConnection)this;
            return new StreamReader(conn.CreateHelper().GetReadStream(conn, specs, false));
        }

        /// <summary>
        /// Writer to a stored file, through this connection's storage helper.
        /// </summary>
        public TextWriter GetStreamWriter(FileSpecs specs)
        {
            return new StreamWriter(GetStreamForWrite(specs));
        }

        /// <summary>
        /// Stream to a stored file, through this connection's storage helper; an in-memory spec (a
        /// part of a multi-part upload, which the writer sends itself) gets a memory stream.
        /// </summary>
        public virtual Stream GetStreamForWrite(FileSpecs specs)
        {
            if (specs.InMemory) return new MemoryStream();
            var conn = (ICloudStorageConnection)this;
            return conn.CreateHelper().GetWriteStream(conn, specs);
        }
    }
}
