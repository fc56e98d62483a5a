/*
 * Keeps the settings for an Azure Storage account (account name and key, or a shared access
 * signature, development storage, and custom blob, table and queue endpoints) and converts them to
 * and from a storage connection string. Connect builds a CloudStorageAccount through
 * AzureStorageFactory and keeps it in StorageAccount, which helper classes then use to reach
 * tables, queues and blobs. The queue side exposes a fixed set of named columns. GetMetaData
 * chooses which of them apply to each request, GetRows and GetDataTable fill them from queue
 * messages, and SaveRecords maps incoming values back onto messages to push, update or delete. The
 * base class receives the two string conversions as delegates set in SetPointers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Cloud;
using TelriTor.Common.Data;
using TelriTor.Common.Data.Queue;
using TelriTor.Common.Ssis;

namespace TelriTor.Azure.Storage
{
	/// <summary>
	/// One object serves as the connection for storage, tables, streams and queues; the queue
	/// members below read and write messages through AzureQueueHelper.
	/// </summary>
	public class AzureStorageConnection : CloudConnectionBase, ISupportConnect, ICloneable, ICloudStorageConnection, 
										  ISupportTableList,IStreamConnection,
										  Common.Data.Queue.IQueueConnection, ISupportMetadataQuery
	{
		private Microsoft.Data.OData.ODataVersion _test2;
		private Newtonsoft.Json.ConstructorHandling _test4;
		private System.Spatial.GeometrySurface _test5;

		#region Public ColumnNames

		/// <summary>
		/// These column names are shared by GetMetaData, both row builders and the switch in
		/// SaveRecords, which matches them against each column's ExternalColumnName, so renaming
		/// one changes all four places.
		/// </summary>
		public const string COL_MSG = "MessageText"; //of Queue
		public const string COL_MSG_ID = "MessageId"; //of Queue
		public const string COL_POP_ID = "PopReceipt"; //of Queue

		public const string COL_INSERT_DATETIME = "InsertDateTime"; //of Queue
		public const string COL_EXP_DATETIME = "ExpirationDateTime"; //of Queue
		public const string COL_NEXT_DATETIME = "NextVisibleDateTime"; //of Queue

		public const string COL_VISIBLE_TIMEOUT = "VisibilityTimeoutSeconds"; //of Queue
		public const string COL_TTL = "TimeToLiveSeconds"; //of Queue
		public const string COL_DQCOUNT = "DequeueCount"; //of Queue

		#endregion

		/// <summary>
		/// Holds either a bare token (a leading '?' is allowed) or a full URI. When it is non-empty
		/// and development storage is off, the connection is in SAS mode: Connect skips the account
		/// checks and the connection string carries the token instead of AccountKey.
		/// </summary>
		public string SharedAccessSignature { get; set; }

		/// <summary>
		/// Stored in the base UserName. While UseDevelopmentStorage is true the getter returns a
		/// fixed name and ignores the stored value, but the setter still writes UserName.
		/// </summary>
		public string AccountName
		{
			get { return UseDevelopmentStorage ? "devstoreaccount1" : UserName; }
			set { UserName = value; }
		}

		/// <summary>
		/// Stored in the base Password. While UseDevelopmentStorage is true the getter returns a
		/// fixed key instead.
		/// </summary>
		public string AccountKey
		{
			get { return UseDevelopmentStorage ? "Eby8goN10oKJsmZxbKiITIfsHxgDLOA0FRoCE41kOZN8DVlvVh6ZMNjUh0E7ry/U6MWNDDRjv/IDUAjawoQWQv==" : Password; }
			set { Password = value; }
		}

		/// <summary>
		/// Chooses "https" or "http" for DefaultEndpointsProtocol. It is used only in non-SAS
		/// strings outside development storage and defaults to true.
		/// </summary>
		public bool UseSecureConnection
		{
			get { return _useSecureConnection; }
			set { _useSecureConnection = value; }
		}
		/// <summary>
		/// Written to the string only in development storage mode, and cleared when a string
		/// without development storage is loaded.
		/// </summary>
		public string DevelopmentStorageProxyUri
		{
			get { return _developmentStorageProxyUri; }
			set { _developmentStorageProxyUri = value; }
		}

        /// <summary>
        /// The three custom endpoints are stored in the base Endpoint1, Endpoint2 and Endpoint3
        /// slots.
        /// </summary>
        public string CustomBlobEndPoint
        {
            get { return Endpoint1; }
            set { Endpoint1 = value; }
        }
        public string CustomTableEndPoint
        {
            get { return Endpoint2; }
            set { Endpoint2 = value; }
        }
        public string CustomQueueEndPoint
        {
            get { return Endpoint3; }
            set { Endpoint3 = value; }
        }
        
        /// <summary>
        /// Null until Connect succeeds, and reset to null by Disconnect.
        /// </summary>
        public CloudStorageAccount StorageAccount { get; private set; }

        /// <summary>
        /// The engine form leaves out the base-class extras added by AddProps but keeps the
        /// secrets. In SAS mode it also fills each missing endpoint with a default, because a SAS
        /// string has no protocol or account name from which the endpoints could be built.
        /// </summary>
        public string ConnectionStringForStorageEngine {
            get {
				if (!UseDevelopmentStorage && !string.IsNullOrEmpty(SharedAccessSignature))
					return CreateConnectionStringFromProperties(false, true, true);
				else
					return CreateConnectionStringFromProperties(false, false, true);
            }
        }

		/// <summary>
		/// True when at least one endpoint is empty. It decides whether default endpoints may need
		/// an account name taken from the SAS URI.
		/// </summary>
		private bool IsAnyCustomEndpointNotSet()
		{
			return string.IsNullOrEmpty(CustomBlobEndPoint) ||
				   string.IsNullOrEmpty(CustomQueueEndPoint) ||
				   string.IsNullOrEmpty(CustomTableEndPoint);
		}	
		/// <summary>
		/// True only when all three endpoints are empty; Validate uses it.
		/// </summary>
		private bool IsAllCustomEndpointNul()
		{
			return string.IsNullOrEmpty(CustomBlobEndPoint) && string.IsNullOrEmpty(CustomQueueEndPoint) && string.IsNullOrEmpty(CustomTableEndPoint);
		}

		private Microsoft.Data.Edm.EdmMultiplicity _test1 = Microsoft.Data.Edm.EdmMultiplicity.Many;
		private bool _useSecureConnection = true;
		private string _developmentStorageProxyUri = "";

	/// <summary>
	/// SetPointers is required here so that the base class can load and build connection strings
	/// through this instance.
	/// </summary>
	public AzureStorageConnection() : base(null, null)
		{
			//Set Default properties
			SetPointers();
		}

		/// <summary>
		/// Enables SSL through WebUtil before any request is made. The credential checks run only
		/// without a SAS and outside development storage, and the key is checked before the name. A
		/// configured proxy is assigned to WebRequest.DefaultWebProxy, which is process-wide, so it
		/// also affects later web requests made by other connections.
		/// </summary>
		public object Connect() {


			WebUtil.EnableSslAll();

			if (string.IsNullOrEmpty(SharedAccessSignature)) {
				if (!UseDevelopmentStorage && string.IsNullOrEmpty(AccountKey)) {
					throw new Exception("Please enter AccountKey to connect storage service. ErrorCode: ERR_EMPTY_CREDS");
				}
				if (!UseDevelopmentStorage && string.IsNullOrEmpty(AccountName)) {
					throw new Exception("Please enter AccountName to connect storage service.");
				}
            }

		    StorageAccount = new AzureStorageFactory().CreateClient(this);  //Error will be throws if account key invalid

		    if (Proxy != null && Proxy.EnableProxy) System.Net.WebRequest.DefaultWebProxy = Proxy.ToWebProxy(null);

		    return StorageAccount;
		}

		

		/// <summary>
		/// Only drops the account reference; nothing is closed on the server.
		/// </summary>
		public void Disconnect()
		{
            StorageAccount = null;
		}

        /// <summary>
        /// Used for the base-class conversion delegate; it never adds default SAS endpoints.
        /// </summary>
        private string CreateConnectionStringFromProperties(bool hidesensetive)
        {
            return CreateConnectionStringFromProperties(hidesensetive, false);
        }

		/// <summary>
		/// Development storage takes precedence: a SAS set while UseDevelopmentStorage is true is
		/// ignored.
		/// </summary>
		public bool IsSasMode {
			get { return !UseDevelopmentStorage && !string.IsNullOrEmpty(SharedAccessSignature); }
		}

        /// <summary>
        /// Builds the string in this order: protocol and account (non-SAS only), custom endpoints,
        /// default SAS endpoints, base extras, then secrets. Example: non-SAS, secure, AccountName
        /// "acct", no custom endpoints, forEngine true, hidesensetive false gives
        /// "DefaultEndpointsProtocol=https;AccountName=acct;AccountKey=" followed by the key, with
        /// the final ';' trimmed.
        /// </summary>
        private string CreateConnectionStringFromProperties(bool hidesensetive, bool addDefaultEndpoints , bool forEngine = false)
		{
            bool isSasMode = IsSasMode;

            string str;

            // Development storage returns early and writes no account, key, endpoints or SAS.
            if (UseDevelopmentStorage) {
	            str = "UseDevelopmentStorage=true;";

	            if (!string.IsNullOrEmpty(DevelopmentStorageProxyUri)) {
		            str += "DevelopmentStorageProxyUri=" + DevelopmentStorageProxyUri + ";";
	            }

                if(!forEngine)
				str = AddProps(str, hidesensetive);

                // Each segment ends in ';', so the last one is trimmed from the result.
                return str.TrimEnd(";".ToCharArray());
            }

            str = "";
            // SAS mode leaves out the protocol and account name, so endpoints must come from
            // custom values or from the defaults added below.
            if(!isSasMode)
                str = string.Format("DefaultEndpointsProtocol={0};AccountName={1};", UseSecureConnection ? "https" : "http", AccountName);

			

            //For reference more See https://msdn.microsoft.com/library/azure/dn204916.aspx
            bool hasCustomBlobEndpoint = !string.IsNullOrEmpty(CustomBlobEndPoint);
            bool hasCustomTableEndpoint = !string.IsNullOrEmpty(CustomTableEndPoint);
            bool hasCustomQueueEndpoint = !string.IsNullOrEmpty(CustomQueueEndPoint);

            if (hasCustomBlobEndpoint)
                str = string.Format("{0}BlobEndpoint={1};", str, CustomBlobEndPoint);
            if (hasCustomTableEndpoint)
                str = string.Format("{0}TableEndpoint={1};", str, CustomTableEndPoint);
            if (hasCustomQueueEndpoint)
                str = string.Format("{0}QueueEndpoint={1};", str, CustomQueueEndPoint);

            bool useAccountFromSasUrl = addDefaultEndpoints && isSasMode && IsAnyCustomEndpointNotSet() && WebUtil.IsUri(SharedAccessSignature);

            string accForDefaultUrl = AccountName;
            if (useAccountFromSasUrl)
                accForDefaultUrl = GetSasAccountFromUrl();

            // Defaults fill only the gaps, so a custom endpoint always wins over the generated
            // one.
            if (addDefaultEndpoints && isSasMode)
            {
                if (!hasCustomBlobEndpoint)
                    str = string.Format("{0}BlobEndpoint={1};", str, GetCustomEndpointForBlob(accForDefaultUrl));
                if (!hasCustomTableEndpoint)
                    str = string.Format("{0}TableEndpoint={1};", str, GetCustomEndpointForTable(accForDefaultUrl));
                if (!hasCustomQueueEndpoint)
                    str = string.Format("{0}QueueEndpoint={1};", str, GetCustomEndpointForQueue(accForDefaultUrl));
            }
           
            // Base-class extras are left out of the engine string so that only storage keys reach
            // the parser.
            if (!forEngine) { 
                str = AddProps(str, hidesensetive);
            }

            // With hidesensetive set, neither the key nor the SAS token is written, so the result
            // can be shown without secrets.
            if (!hidesensetive) {
                if (!isSasMode)
                {
                    str += "AccountKey=" + AccountKey + ";";
                }

                if (isSasMode)
                {
                    // For a URI, only its query part is kept as the token. For a bare token, a
                    // leading '?' is stripped, so "?sv=x&sig=y" becomes "sv=x&sig=y".
                    if (WebUtil.IsUri(SharedAccessSignature))
                        str = string.Format("{0}SharedAccessSignature={1};",str, GetSasToken());
                    else
                        str = string.Format("{0}SharedAccessSignature={1};",str, SharedAccessSignature.TrimStart("?".ToCharArray()));
                }
            }


		    return str.TrimEnd(";".ToCharArray());
        }

		private string EncodeSomeChars(string s)
		{
			return s.Replace(":", "%3A");
		}

	    /// <summary>
	    /// Takes the first label of the host. The Uri constructor throws on a non-URI value, so
	    /// callers check WebUtil.IsUri first.
	    /// </summary>
	    private string GetSasAccountFromUrl()
	    {
            Uri u = new Uri(SharedAccessSignature);
            return u.Host.Split(".".ToCharArray())[0];
	    }

        /// <summary>
        /// Reads the query string of the SAS URI through WebUtil; it is only reached after IsUri
        /// has returned true.
        /// </summary>
        private string GetSasToken()
        {
            return WebUtil.GetUrlQueryString(new Uri(SharedAccessSignature),true);
        }

        /// <summary>
        /// These builders always use https, whatever UseSecureConnection says, and an empty account
        /// gives a host with an empty first label.
        /// </summary>
        public static string GetCustomEndpointForBlob(string account)
        {
            return string.Format("https://{0}.blob.core.windows.net", account);
        }
        public static string GetCustomEndpointForTable(string account)
        {
            return string.Format("https://{0}.table.core.windows.net", account);
        }
        public static string GetCustomEndpointForQueue(string account)
        {
            return string.Format("https://{0}.queue.core.windows.net", account);
        }


        /// <summary>
        /// Every key falls back to the current property value when it is absent. The fallbacks go
        /// through the getters, so while development storage is still on, a missing AccountName
        /// stores the fixed development name into UserName.
        /// </summary>
        private void LoadPropertiesFromConnectionString(string connStr) {
            LoadProps(connStr);
            AccountName = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "AccountName",AccountName));
            AccountKey = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "AccountKey",AccountKey));

            CustomBlobEndPoint = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "BlobEndPoint", CustomBlobEndPoint));
            CustomTableEndPoint = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "TableEndPoint", CustomTableEndPoint));
            CustomQueueEndPoint = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "QueueEndPoint", CustomQueueEndPoint));

            SharedAccessSignature = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "SharedAccessSignature", SharedAccessSignature));

			// UseDevelopmentStorage is read before the proxy URI because the proxy is kept only in
			// development mode.
			UseDevelopmentStorage = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connStr, "UseDevelopmentStorage", UseDevelopmentStorage));

	        if (UseDevelopmentStorage) {
		        DevelopmentStorageProxyUri = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "DevelopmentStorageProxyUri",
			        DevelopmentStorageProxyUri));
	        } else DevelopmentStorageProxyUri = "";

			// Only "http", in any case, turns secure connections off; "https", any other value, or
			// a missing key with the current setting true keeps them on.
			UseSecureConnection =  CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connStr, "DefaultEndpointsProtocol", UseSecureConnection ? "https" : "http")).ToUpperInvariant() == "HTTP"
				? false
				: true;

			
        }

        /// <summary>
        /// Works on a clone, so this instance's StorageAccount is not replaced. It returns false
        /// only if Connect returns null, while a failure inside Connect or the probe is thrown.
        /// </summary>
        public TestConnectionResult TestConnection(TestConnectionArgs args) {

            //YOU SHOULD NOT CALL Connect() Directly on this object, instead clone it
            AzureStorageConnection cntr = (AzureStorageConnection) this.Clone();

            object connect = cntr.Connect();
            if (connect != null) {
                AzureStorageHelper h = new AzureStorageHelper(this.Timeout, 0, this.RetryInterval, -1);
                // With an account key, a lookup of a made-up container forces a real request; its
                // answer is ignored, so success means no exception was thrown.
                if (!IsSasMode) {
                    //Test connection to storage account (Table,Queue,Blob)
                    h.BucketExists(cntr, "somefakebucket");
                    return new TestConnectionResult(true);
                }
                else {
                    // In SAS mode, success is returned once Connect and the blob client creation
                    // complete, without a request to the service.
                    CloudBlobClient blobClient = cntr.StorageAccount.CreateCloudBlobClient();

                    return new TestConnectionResult(true);
                }
            }
            return new TestConnectionResult(false);
        }

		/// <summary>
		/// MemberwiseClone copies the delegate fields, which still point at the original object's
		/// methods. SetPointers rebinds them so the clone converts its own properties.
		/// </summary>
		public object Clone()
		{
			var o = (AzureStorageConnection)MemberwiseClone();
            o.SetPointers();
			return o;
		}

		private void SetPointers()
		{
            FuncConnStringToProps = LoadPropertiesFromConnectionString;
            FuncPropsToConnString = CreateConnectionStringFromProperties;
		}


        /// <summary>
        /// A null table list passes through as null.
        /// </summary>
        public List<string> GetViews() {
            ArrayList list = GetTables();
            return list == null ? null : list.Cast<string>().ToList();
        }

	    /// <summary>
	    /// The base list wins when it is non-null; otherwise the tables are listed through the
	    /// table storage helper.
	    /// </summary>
	    public ArrayList GetTables()
	    {
		    ArrayList list = base.GetTables();
		    if (list != null) return list;

		    AzureTableStorageHelper g = new AzureTableStorageHelper(this, new AzureNoSQLFactory());

		    return base.GetTables(g);
        }

        public List<string> GetTablesAndViews()
        {
            throw new NotImplementedException();
        }

        public List<string> GetTableFields(string requestTableName)
        {
            throw new NotImplementedException();
        }

        public List<string> GetKeyFields(string requestTableName)
        {
            throw new NotImplementedException();
        }

        public ICloudStorageHelper CreateHelper() {
            return new AzureStorageHelper(Timeout, 0, RetryInterval, MaxParallelThreads);
        }


        /// <summary>
        /// CloudStorageAccount.Parse throws on a malformed string, so most parse failures surface
        /// from that call itself.
        /// </summary>
        public void Validate()
        {
            var r = CloudStorageAccount.Parse(ConnectionStringForStorageEngine);
            if (r==null)
                throw new Exception("Failed to parse connection string.");

            // A bare SAS token with no endpoints and no account name leaves nothing to build a
            // service address from.
            if (IsSasMode && !WebUtil.IsUri(SharedAccessSignature) && IsAllCustomEndpointNul() && string.IsNullOrEmpty(AccountName)) {
                throw new Exception("Set at lest one endpoint (i.e Blob, Table, Queue). See advanced tab on Azure Storage Connection");
            }
        }


        /// <summary>
        /// For metadata queries, the "tables" of this connection are its queue names.
        /// </summary>
        List<string> ISupportMetadataQuery.GetTables()
        {
            return GetQueueList();
        }

        public List<string> GetQueueList()
        {
            AzureQueueHelper h = new AzureQueueHelper(this);
            // Lists queues with an empty-name request and keeps only their names.
            return h.ListQueues(new QueueDataRequest("")).Select(x => x.Name).ToList();
        }


        public IColumnInfo GetColumnInfo(string name, string dbType, int len, int prec, int scale)
        {
            throw new NotImplementedException();
        }



        /// <summary>
        /// Write requests get only the columns their mode consumes: insert and reload get message,
        /// TTL and visibility; update gets id, pop receipt, message and visibility; delete gets id
        /// and pop receipt. Reads get seven columns. Any other write mode throws.
        /// </summary>
        public List<IColumnInfo> GetMetaData(SqlDataRequest request)
        {
           

            List<IColumnInfo> list = new List<IColumnInfo>();
            if (request.IsWrite)
            {
                if (request.WriteMode == SqlDataWriteMode.Insert || request.WriteMode == SqlDataWriteMode.Reload)
                {
                    AddMessageCol(list);
                    AddTTLCol(list);
                    AddVisibilityTimeoutCol(list);
                }
                else if (request.WriteMode == SqlDataWriteMode.Update)
                {
                    AddMessageIdCol(list);
                    AddPopReceipt(list);
                    AddMessageCol(list);
                    AddVisibilityTimeoutCol(list);
                }
                else if (request.WriteMode == SqlDataWriteMode.Delete)
                {
                    AddMessageIdCol(list);
                    AddPopReceipt(list);
                }
                else
                {
                    throw new NotImplementedException(request.WriteMode.ToString());
                }
            }
            else
            {
                AddMessageIdCol(list);
                AddMessageCol(list);
                AddPopReceipt(list);
                AddInsertCol(list);
                AddExpTimeCol(list);
                AddNextTimeCol(list);
                AddDQCountCol(list);
                
            }
            return list;
        }

        private static void AddDQCountCol(List<IColumnInfo> list)
        {
            // Each column is paired with an identical external column, whose name SaveRecords
            // matches on.
            list.Add(new ColumnInfoBaseGeneric(COL_DQCOUNT, Common.Ssis.SsisDataType.DT_I4)
            {
                ExternalColumn = new ColumnInfoBaseGeneric(COL_DQCOUNT, Common.Ssis.SsisDataType.DT_I4)
            });
        }

        private static void AddNextTimeCol(List<IColumnInfo> list)
        {
            list.Add(new ColumnInfoBaseGeneric(COL_NEXT_DATETIME, Common.Ssis.SsisDataType.DT_DBTIMESTAMP)
            {
                ExternalColumn = new ColumnInfoBaseGeneric(COL_NEXT_DATETIME, Common.Ssis.SsisDataType.DT_DBTIMESTAMP)
            });
        }

        private static void AddExpTimeCol(List<IColumnInfo> list)
        {
            list.Add(new ColumnInfoBaseGeneric(COL_EXP_DATETIME, Common.Ssis.SsisDataType.DT_DBTIMESTAMP)
            {
                ExternalColumn = new ColumnInfoBaseGeneric(COL_EXP_DATETIME, Common.Ssis.SsisDataType.DT_DBTIMESTAMP)
            });
        }

        private static void AddInsertCol(List<IColumnInfo> list)
        {
            list.Add(new ColumnInfoBaseGeneric(COL_INSERT_DATETIME, Common.Ssis.SsisDataType.DT_DBTIMESTAMP)
            {
                ExternalColumn = new ColumnInfoBaseGeneric(COL_INSERT_DATETIME, Common.Ssis.SsisDataType.DT_DBTIMESTAMP)
            });
        }

        private static void AddVisibilityTimeoutCol(List<IColumnInfo> list)
        {
            list.Add(new ColumnInfoBaseGeneric(COL_VISIBLE_TIMEOUT, Common.Ssis.SsisDataType.DT_I4)
            {
                ExternalColumn = new ColumnInfoBaseGeneric(COL_VISIBLE_TIMEOUT, Common.Ssis.SsisDataType.DT_I4)
            });
        }

        private static void AddMessageIdCol(List<IColumnInfo> list)
        {
            // Message ids and pop receipts are declared as non-Unicode strings of length 40 in
            // code page 1252, while the message body is DT_NTEXT.
            list.Add(new ColumnInfoBaseGeneric(COL_MSG_ID, Common.Ssis.SsisDataType.DT_STR, 40, 1252)
            {
                ExternalColumn = new ColumnInfoBaseGeneric(COL_MSG_ID, Common.Ssis.SsisDataType.DT_STR, 40, 1252)
            });
        }

        private static void AddTTLCol(List<IColumnInfo> list)
        {
            list.Add(new ColumnInfoBaseGeneric(COL_TTL, Common.Ssis.SsisDataType.DT_I4)
            {
                ExternalColumn = new ColumnInfoBaseGeneric(COL_TTL, Common.Ssis.SsisDataType.DT_I4)
            });
        }

        private static void AddMessageCol(List<IColumnInfo> list)
        {
            list.Add(new ColumnInfoBaseGeneric(COL_MSG, Common.Ssis.SsisDataType.DT_NTEXT)
            {
                ExternalColumn = new ColumnInfoBaseGeneric(COL_MSG, Common.Ssis.SsisDataType.DT_NTEXT)
            });
        }

        private static void AddPopReceipt(List<IColumnInfo> list)
        {
            list.Add(new ColumnInfoBaseGeneric(COL_POP_ID, Common.Ssis.SsisDataType.DT_STR, 40, 1252)
            {
                ExternalColumn = new ColumnInfoBaseGeneric(COL_POP_ID, Common.Ssis.SsisDataType.DT_STR, 40, 1252)
            });
        }

        /// <summary>
        /// Expects a read request that is a QueueDataRequest: the columns come from GetMetaData,
        /// and each row sets all seven read columns. Unlike GetRows, it always reads and ignores
        /// PreviewMode.
        /// </summary>
        public System.Data.DataTable GetDataTable(SqlDataRequest request)
        {
            System.Data.DataTable dt = new System.Data.DataTable("QueueData");
            var metaData = GetMetaData(request);
            foreach (var colInfo in metaData)
            {
                // Column types come from the SSIS type's .NET equivalent, so the values stored in
                // each row must convert to that type.
                dt.Columns.Add(colInfo.Name, ((ColumnInfoBaseGeneric)colInfo).DataType.ToDotnetType());
            }

            //Read or peek
            AzureQueueHelper h = new AzureQueueHelper(this);
            var req = (QueueDataRequest)request;
            foreach (var msg in h.ReadMessages(req))
            {
                System.Data.DataRow row = dt.NewRow();
                row[COL_MSG_ID] = msg.MessageId;
                row[COL_MSG] = msg.Body;
                row[COL_POP_ID] = msg.PopReceipt;
                // Timestamps are converted by GetDateTimeOffSet, which is passed the request's
                // OutputAsLocalTime flag.
                row[COL_INSERT_DATETIME] = msg.GetDateTimeOffSet(msg.InsertionTimeUtc,req.OutputAsLocalTime);
                row[COL_EXP_DATETIME] = msg.GetDateTimeOffSet(msg.ExpirationTimeUtc,req.OutputAsLocalTime);
                row[COL_NEXT_DATETIME] = msg.GetDateTimeOffSet(msg.NextVisibleTimeUtc,req.OutputAsLocalTime);
                row[COL_DQCOUNT] = msg.DequeueCount;

                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// This is an iterator, so nothing runs, including resetting ProcessedRowCount, until
        /// enumeration starts.
        /// </summary>
        public IEnumerable<SqlDataRow> GetRows(SqlDataRequest request)
        {
            request.ProcessedRowCount = 0;

            //Read or peek
            AzureQueueHelper h = new AzureQueueHelper(this);
            var req = (QueueDataRequest)request;
            IEnumerable<QueueMessageInfo> messages;
            // Preview requests peek at messages, and all other requests read them through
            // ReadMessages.
            if (request.PreviewMode)
                messages = h.PeekMessages(req);
            else
                messages = h.ReadMessages(req);

            foreach (var msg in messages)
            {
                SqlDataRow row = new SqlDataRow();
                row.Add(COL_MSG_ID, msg.MessageId);
                row.Add(COL_MSG, msg.Body);
                row.Add(COL_POP_ID, msg.PopReceipt);
                row.Add(COL_INSERT_DATETIME, msg.GetDateTimeOffSet(msg.InsertionTimeUtc, req.OutputAsLocalTime));
                row.Add(COL_EXP_DATETIME, msg.GetDateTimeOffSet(msg.ExpirationTimeUtc, req.OutputAsLocalTime));
                row.Add(COL_NEXT_DATETIME, msg.GetDateTimeOffSet(msg.NextVisibleTimeUtc, req.OutputAsLocalTime));
                row.Add(COL_DQCOUNT, msg.DequeueCount);

                yield return row;
            }
        }

        public string GetDefaultQuery(string table)
        {
            throw new NotImplementedException();
        }

        public void ExecuteNonQuery(string sql)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// No transaction is used: the start returns null and TransactionEnd does nothing.
        /// </summary>
        public object TransactionStart(SqlDataRequest request)
        {
            return null;
        }

        /// <summary>
        /// The request must be an AzureQueueDataRequest. Each record's columns are paired with its
        /// values by position, matched by external column name, and names that are not recognized
        /// are ignored. Each message is then sent according to the write mode.
        /// </summary>
        public IEnumerable<ISaveResult> SaveRecords(RecordsDataRequest requestGen, bool firstRequest)
        {
            var request = (Queue.AzureQueueDataRequest)requestGen;
            AzureQueueHelper h = new AzureQueueHelper(this);
            foreach (Record record in request.Records)
            {
                var msg = new QueueMessageInfo();

                int colIdx = 0;
                foreach (var col in record.Columns)
                {
                    // Example: with three columns and two values, the third column is skipped and
                    // its message field keeps its default.
                    if (colIdx > record.Values.Count - 1)
                    {
                        colIdx++; continue;  //No value exists
                    }

                    switch (col.ExternalColumnName)
                    {
                        case COL_MSG: msg.Body = CommonUtil.GetSafeString(record.Values[colIdx]); break;
                        case COL_MSG_ID: msg.MessageId = CommonUtil.GetSafeString(record.Values[colIdx]); break;
                        case COL_POP_ID: msg.PopReceipt = CommonUtil.GetSafeString(record.Values[colIdx]); break;
                        case COL_VISIBLE_TIMEOUT: msg.VisibleAfter = CommonUtil.GetSafeInt(record.Values[colIdx]); break;
                        case COL_TTL: msg.TimeToLive = CommonUtil.GetSafeInt(record.Values[colIdx]); break;
                    }
                    colIdx++;
                }

                // The firstRequest parameter is a local copy, so the caller's flag stays unchanged
                // and must be passed as false on later batches to avoid clearing the queue again.
                switch (request.WriteMode)
                {
                    case SqlDataWriteMode.Insert: h.PushMessage(request, msg); break;
                    // The queue is cleared once, before the first message of the first request.
                    case SqlDataWriteMode.Reload: if (firstRequest) { h.ClearQueue(request); firstRequest = false; } h.PushMessage(request, msg); break;
                    case SqlDataWriteMode.Update: h.UpdateMessage(request,msg); break;
                    case SqlDataWriteMode.Delete: h.DeleteMessage(request, msg); break;
                    default: throw new ArgumentOutOfRangeException("WriteMode=" + request.WriteMode.ToString() + " not supported");
                }
            }

            // Queue writes produce no generated keys, so an empty result list is returned.
            return new List<SqlSaveResult>(); //No auto increment key
        }

        public void TransactionEnd(object request)
        {
        }

        /// <summary>
        /// Null means filtering and ordering are never pushed to the queue service.
        /// </summary>
        public SqlDataRequest GetServerSideRequstIfPossible(SqlDataRequest request, string whereClause, string orderByClause)
        {
            return null; //Server side execute NOT Enabled/Supported
        }

        /// <summary>
        /// The explicit interface members forward to the base stream implementations.
        /// </summary>
        TextReader IStreamConnection.GetStreamReader(FileSpecs specs) {
            return base.GetStreamReader(specs);
        }

        TextWriter IStreamConnection.GetStreamWriter(FileSpecs specs) {
            return base.GetStreamWriter(specs);
        }
    }
}
