/*
 * Declares a disposable bulk loader with its argument, column lookup, job start and end, reset,
 * row writing and new batches; JobEnd returns an IDataReader.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TelriTor.Common.Data.Loader
{
   public interface IBulkLoader : IDisposable
    {
        SqlBulkLoaderArg Arg { get; }

        List<DbColumnInfo> GetColumns(SqlDataRequest request);
            void JobStart();
        IDataReader JobEnd();
        void Reset();
        void Write(IEnumerable<Record> rows);
        void StartNewBatch();
    }         
}
