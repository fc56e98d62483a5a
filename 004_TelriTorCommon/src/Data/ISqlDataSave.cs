/*
 * ISqlDataSave saves records for a request; ISqlDataWriter extends it with TransactionStart, which
 * returns object, and TransactionEnd, which takes object.
 */
using System.Collections.Generic;

namespace TelriTor.Common.Data
{
    
    public interface ISqlDataSave
    {
        IEnumerable<ISaveResult> SaveRecords(RecordsDataRequest request, bool firstRequest);
    }
    public interface ISqlDataWriter:ISqlDataSave
    {
        object TransactionStart(SqlDataRequest request);
        void TransactionEnd(object request);
    }
}
