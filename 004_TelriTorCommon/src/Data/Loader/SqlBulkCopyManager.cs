/*
 * Wraps a bulk copier reached through reflection, so the same code drives SqlBulkCopy on a
 * SqlConnection or a copier from another assembly on a UniConnection. The constructor picks the
 * copier, option and transaction types from the connection. It converts the options and builds the
 * copier with no outside transaction. After that, every property, mapping and write looks up its
 * member by name on the chosen type and calls it on the stored instance. Exceptions thrown inside
 * those calls reach the caller wrapped in TargetInvocationException.
 */
using System;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;
using TelriTor.Common.Data.Loader;

namespace TelriTor.Common.Data.Loader
{
    public class SqlBulkCopyManager : IBulkCopyManager
    {
        #region Fields
        private readonly Object _internalObj;
        private readonly Type _innerRefType;
        /// <summary>
        /// True for a UniConnection; it selects the reflected option and transaction types in the
        /// constructor.
        /// </summary>
        private readonly bool _isDevartUni;
        private ILogger _logger;
        #endregion

        #region Constructors

        public SqlBulkCopyManager(IDbConnection conn, IBulkCopyManagerOptions options)
        {
            // Throws InvalidCastException unless options is a SqlBulkCopyManagerOptions.
            var sqlOptions = (SqlBulkCopyManagerOptions)options;

            
            // Compares the full type name, so no UniConnection type is referenced at compile time.
            // GetType with throwOnError true throws if the named copier type cannot be loaded.
            if (conn.GetType().FullName == "Devart.Data.Universal.UniConnection" )
            {
                _isDevartUni = true;
                _innerRefType = System.Type.GetType("TelriTor.Data.Providers.SQL.InnerDevartDbUniBulkCopyManager, TelriTor.GenericSQL", true);

            }
            else if (conn is SqlConnection)
            {
                _isDevartUni = false;
                _innerRefType = typeof(SqlBulkCopy);
            }
            else
            {
                throw new InvalidOperationException("SqlBulkCopyManager can only be used with SQL Server provider. Connection type was : " + conn.GetType().FullName);
            }


            Type bulkCopyType = (_isDevartUni) ? System.Type.GetType("Devart.Data.Universal.UniBulkCopyOptions") : typeof(SqlBulkCopyOptions);
            // Enum.ToObject keeps the numeric flag value and gives it the target enum type, so the
            // UniConnection options get the same bits as the SqlBulkCopyOptions value.
            object ObjOption = Enum.ToObject(bulkCopyType, sqlOptions.Options);

            Type trnType = (_isDevartUni) ? System.Type.GetType("Devart.Data.Universal.UniTransaction") : typeof(SqlTransaction);
            // Finds the constructor taking connection, options and transaction; the null
            // transaction passed below leaves the copier outside any caller transaction.
            ConstructorInfo cStruct = _innerRefType.GetConstructor(new Type[] { conn.GetType(), bulkCopyType, trnType });

            _internalObj = cStruct.Invoke(new object[] { conn, ObjOption, null });





        }


        #endregion

        #region IBulkCopyManager Members
        public ILogger Logger { get { return _logger; } set { _logger = value; } }
        /// <summary>
        /// Reads a public copier property by name; Get and Set back every forwarded property below.
        /// </summary>
        private object Get(string name)
        {
            PropertyInfo pi1 = _innerRefType.GetProperty(name);
            return pi1.GetValue(_internalObj, null);

        }

        private void Set(string name, object value)
        {
            PropertyInfo pi1 = _innerRefType.GetProperty(name);
            pi1.SetValue(_internalObj, value, null);
        }


        public string DestinationTableName
        {
            get { return (string)Get("DestinationTableName"); }
            set
            {
                Set("DestinationTableName", value);
            }
        }
        public int BulkCopyTimeout
        {
            get { return (int)Get("BulkCopyTimeout"); }
            set
            {
                Set("BulkCopyTimeout", value);
            }
        }

        public int BatchSize
        {
            get { return (int)Get("BatchSize"); }
            set
            {
                Set("BatchSize", value);
            }
        }
        public int NotifyAfter
        {
            get { return (int)Get("NotifyAfter"); }
            set
            {
                Set("NotifyAfter", value);
            }
        }
        public void WriteToServer(RecordReader reader)
        {

            // The overload is looked up by the reader's runtime type, and whatever WriteToServer
            // returns is discarded.
            MethodInfo method = _innerRefType.GetMethod("WriteToServer", new Type[] { reader.GetType() });
            object o = method.Invoke(_internalObj, new object[] { reader });

        }

        public void WriteToServer(DataTable dt)
        {
            MethodInfo method = _innerRefType.GetMethod("WriteToServer", new Type[] { typeof(DataTable) });
            object o = method.Invoke(_internalObj, new object[] { dt });

        }

        public void ColumnMappingsAdd(int ordinal, string externalColumnName)
        {

            // Gets the copier's ColumnMappings collection and calls its Add(int, string) overload,
            // mapping a source ordinal to a destination column name.
            PropertyInfo pi = _innerRefType.GetProperty("ColumnMappings");
            object item = pi.GetValue(_internalObj, null);

            MethodInfo method = item.GetType().GetMethod("Add", new Type[] { typeof(int), typeof(string) });
            method.Invoke(item, new object[] { ordinal, externalColumnName });

        }


        public void Close()
        {
            MethodInfo method = _innerRefType.GetMethod("Close");
            object o = method.Invoke(_internalObj, null);
        }

        /// <summary>
        /// Uses IDisposable first. A public Dispose method is looked up only when the copier does
        /// not implement IDisposable, and a copier with neither is left alone.
        /// </summary>
        public void Dispose()
        {

            var disposable = _internalObj as IDisposable;

            if (disposable != null)
            {
                disposable.Dispose();
                return;
            }


            var methodInfo = _innerRefType.GetMethod("Dispose");
            if (methodInfo == null)
                return;

            object o = methodInfo.Invoke(_internalObj, null);

        }
        #endregion
        /// <summary>
        /// Gives callers the reflected copier for members this wrapper does not forward.
        /// </summary>
        public object GetInnerCopyManager()
        {
            return _internalObj;
        }
    }

    public class SqlBulkCopyManagerOptions : IBulkCopyManagerOptions
    {
        /// <summary>
        /// Flags read by the constructor; on the UniConnection path only their numeric value
        /// carries over.
        /// </summary>
        public SqlBulkCopyOptions Options;
    }
}
