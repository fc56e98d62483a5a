/*
 * Lets bulk-copy callers write through an ISqlDataConnection by turning each WriteToServer call
 * into an insert request for that connection's SaveRecords. The constructor keeps only the parent
 * connection. The raw connection and options are dropped, and the timeout, batch and notify values
 * are only stored so they can be read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common.Connectivity;

namespace TelriTor.Common.Data.Loader
{
    public class GenericBulkCopyManager : IBulkCopyManager
    {
        #region Fields

        private ILogger _logger;
        private ISqlDataConnection _connectionParent;
        private string _tableName;
        private int _bulkTimeout;
        private int _batchSize;
        private int _notifyAfter;
        Dictionary<int, string> _colMap = new Dictionary<int, string>();
        #endregion


        #region Constructors

        public GenericBulkCopyManager(ISqlDataConnection connParent, System.Data.IDbConnection conn, IBulkCopyManagerOptions options)
        {
            _connectionParent = connParent;
        }

        #endregion

        #region IBulkCopyManager Members
        public ILogger Logger { get { return _logger; } set { _logger = value; } }
        public string DestinationTableName
        {
            get { return _tableName; }
            set
            {
                _tableName = value;
            }
        }
        public int BulkCopyTimeout
        {
            get { return _bulkTimeout; }
            set { _bulkTimeout = value; }
        }

        public int BatchSize
        {
            get { return _batchSize; }
            set { _batchSize = value; }
        }
        public int NotifyAfter
        {
            get { return _notifyAfter; }
            set { _notifyAfter = value; }
        }

        public object GetInnerCopyManager()
        {
            return null; //Not required in our case
        }
        /// <summary>
        /// All rows are read into a list first, so the reader's whole row set is held in memory at
        /// once. firstRequest is false, so with BulkLoaderConnection as parent JobStart is not
        /// called here; TransactionStart or an earlier first save has to start the job.
        /// </summary>
        public void WriteToServer(RecordReader rowreader)
        {
            var req = new SqlDataRequest() { WriteMode = SqlDataWriteMode.Insert,TableName = _tableName,Logger = _logger };
            List<Record> records = rowreader.Rows.ToList();
            req.SetRecords(records);
            _connectionParent.SaveRecords(req,false);
        }

        public void WriteToServer(System.Data.DataTable dt)
        {
            throw new NotImplementedException("not implemented");
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the same ordinal is mapped twice.
        /// </summary>
        public void ColumnMappingsAdd(int i, string externalColumnName)
        {

            _colMap.Add(i,externalColumnName);

        }


        public void Close()
        {
        }

        public void Dispose()
        {

        }
        #endregion
    }

}
