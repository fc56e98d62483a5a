/*
 * Sends record writes to a bulk loader that the constructor picks once from the argument's engine
 * type. SQL Server, PostgreSQL and Redshift each get their own loader; every other engine gets the
 * generic one. A job runs as JobStart, then one or more Write calls, then JobEnd. TransactionStart
 * or the first SaveRecords call opens the job, SaveRecords feeds each batch, and TransactionEnd
 * closes it. Metadata reads, table reads and plain SQL all use the connection held in the loader's
 * argument.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TelriTor.Common.Connectivity;
using System.Data.Common;

namespace TelriTor.Common.Data.Loader
{
    public class BulkLoaderConnection : ConnectionPropBag, ISqlDataWriter, ISqlDataSave, ISqlDataConnection, ISupportRetainConnection
    {
        #region Properties


        /// <summary>
        /// Set only by the constructor; every data member below goes through this loader.
        /// </summary>
        private IBulkLoader _loader;
        private bool _retainSameConnection;
        private ILogger _logger;
        public IBulkLoader Loader
        {
            get { return _loader; }
        }


        #endregion

        #region Constructor

        /// <summary>
        /// A null argument is replaced by a new SqlBulkLoaderArg, so the engine choice below rests
        /// on that object's default DbEngineType. Only a SqlBulkLoaderArg passes its Logger to this
        /// connection; other argument types leave Logger unset until a caller assigns it.
        /// </summary>
        public BulkLoaderConnection(IBulkLoaderArg arg)
            : base(null, null)
        {
            if (arg == null)
            {
                arg = new SqlBulkLoaderArg();
            }
            else if (arg is SqlBulkLoaderArg)
            {
                var sqlArg=arg as SqlBulkLoaderArg;
                Logger = sqlArg.Logger;
                
            }

            // Any engine value other than these three falls to GenericSqlLoader.
            if (arg.DbEngineType == DbEngineType.SqlServer)
            {

                _loader = new SqlBulkLoader(arg);
            }
            else if (arg.DbEngineType == DbEngineType.PostgreSql)
            {
                _loader = new PostgreSqlLoader(arg);
            }
            else if (arg.DbEngineType == DbEngineType.Redshift)
            {
                _loader = new RedshiftLoader(arg);
            }
            else
            {
                _loader = new GenericSqlLoader(arg);
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Starts the loader's job and returns the loader itself as the transaction object.
        /// SaveRecords with firstRequest true also calls JobStart, so a caller using both would
        /// start the job twice.
        /// </summary>
        public object TransactionStart(SqlDataRequest request)
        {
            _loader.JobStart();
            return _loader; //Return Loader
        }

        /// <summary>
        /// Throws InvalidCastException unless requestGen is a SqlDataRequest. Records go straight
        /// to the loader, and the returned list is always empty, so no per-record results come
        /// back.
        /// </summary>
        public IEnumerable<ISaveResult> SaveRecords(RecordsDataRequest requestGen, bool firstRequest)
        {
            var request = (SqlDataRequest)requestGen;

            if (firstRequest)
                _loader.JobStart();

            _loader.Write(request.Records);

            List<ISaveResult> ls = new List<ISaveResult>();

            return ls;

        }

        IEnumerable<ISaveResult> CreateSaveResultForError(SqlDataRequest request, bool isSingleRecord, Exception thrownException)
        {
            List<Record> recs = new List<Record>(request.Records);
            List<ISaveResult> ls = new List<ISaveResult>();
            List<Record> records = new List<Record>();

            foreach (Record rec in recs)
            {

            }

            return ls;
        }

        /// <summary>
        /// Ends the loader's job; the reader that JobEnd returns is not handed to the caller.
        /// </summary>
        public void TransactionEnd(object request)
        {
            IDataReader dr = _loader.JobEnd();
        }

        
        #endregion


        #region ISafeFileConnection Members


        public TestConnectionResult TestConnection(TestConnectionArgs args)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null when the loader, its argument or the connection is missing. An open
        /// connection is returned as is; a closed one is opened, and the method then also returns
        /// null.
        /// </summary>
        public object Connect()
        {
            if (_loader != null && _loader.Arg != null && _loader.Arg.Connection != null)
            {
                if (_loader.Arg.Connection.State == System.Data.ConnectionState.Open)
                    return _loader.Arg.Connection;
                else
                    _loader.Arg.Connection.Open();
            }

            return null;
        }

        /// <summary>
        /// Closes only when the state is Open, so a second call after closing does nothing.
        /// </summary>
        public void Disconnect()
        {
            if (_loader.Arg.Connection.State == System.Data.ConnectionState.Open)
                _loader.Arg.Connection.Close();
        }
        #endregion

        #region ISqlDataConnection Members


        public string ConnectionString
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string ConnectionStringFull
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }


        public List<string> GetViews()
        {
            throw new NotImplementedException();
        }

        public List<string> GetTables()
        {
            throw new NotImplementedException();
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


        public bool RetainSameConnection
        {
            get { return _retainSameConnection; }
            set { _retainSameConnection = value; }
        }



        public IEnumerable<SqlDataRow> GetRows(SqlDataRequest request)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region ISqlDataReader Members

        public IColumnInfo GetColumnInfo(string name, string dbType, int len, int prec, int scale)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Cast throws InvalidCastException if the loader returns any element that is not an
        /// IColumnInfo.
        /// </summary>
        public List<IColumnInfo> GetMetaData(SqlDataRequest request)
        {
            var metaList = _loader.GetColumns(request);

            return metaList.Cast<IColumnInfo>().ToList();
        }

        public DataTable GetDataTable(SqlDataRequest request)
        {
            var conn = _loader.Arg.Connection;
            // A query request runs its own text. Otherwise every column of TableName is read: for
            // Orders, the SQL is select * from plus the name DataHelper.GetQualifiedName builds
            // with an empty first argument.
            var sql = request.IsQuery ? request.Query : @"select * from " + DataHelper.GetQualifiedName("", request.TableName);


            return DataHelper.GetDataTable(conn, sql);
        }

        public ILogger Logger { get { return _logger; } set { _logger = value; } }
        #endregion

        public string GetDefaultQuery(string table)

        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs the statement on the loader's argument connection; no result is returned.
        /// </summary>
        public void ExecuteNonQuery(string sql)
        {
            DataHelper.ExecuteSql(_loader.Arg.Connection, sql);
        }

        public SqlDataRequest GetServerSideRequstIfPossible(SqlDataRequest request, string whereClause, string orderByClause)
        {
            throw new NotImplementedException();
        }
    }
}
