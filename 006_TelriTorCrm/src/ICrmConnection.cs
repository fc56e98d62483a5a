/*
 * Declares what a CRM connection offers. The inherited capability interfaces cover connecting,
 * configuration, HTTP, retries, proxies, certificates and OAuth, and the members add reading and
 * saving records. GetCrmDataRequestInstance supplies the CrmDataRequest that the metadata, table,
 * row and save methods take.
 */
using System;
using System.Collections.Generic;
using TelriTor.Common.Connectivity;
using TelriTor.Common;
using TelriTor.Common.Data;
using System.Data;

namespace TelriTor.Crm
{
    public interface ICrmConnection : ISupportConnect, ISupportConnectionString, ISupportConnectionStringFile, ISupportMetadataQuery, ISupportRetainConnection, IHttpConnection, IRetrySupport,  IProxySupport , IClientCertificateSupport , IHttpCreateRequest , ICloneable ,ISupportUrl , IDisposable ,ISqlDataSave , ISupportOAuth
	{
        CrmDataRequest GetCrmDataRequestInstance();
        IEnumerable<CrmSaveResult> SaveCrmRecords(CrmDataRequest request);
        List<IColumnInfo> GetCrmMetaData(CrmDataRequest request);
        DataTable GetCrmDataTable(CrmDataRequest request);
        IEnumerable<CrmDataRow> GetCrmRows(CrmDataRequest request);
        /// <summary>
        /// Besides the returned dictionary, hands back table information as an untyped object
        /// through tableInfo.
        /// </summary>
        Dictionary<string, object> GetTableFieldsExtened(string requestTableName, bool toString, out object tableInfo);
        List<TreeNodeInfo> GetObjectMetadataTree(string requestTableName, bool toString, out object tableInfo);
        List<TreeNodeInfo> GetFunctionTree();
        ILogger Logger { get; set; }
        string GetDefaultQuery(string table);
        string GetDefaultQueryOffline(string table);
        void ResetCache();
	}
}
