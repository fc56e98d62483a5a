/*
 * Declares a queue connection that joins the SQL connection, connect, connection-string, metadata,
 * retain, read, write and save contracts with queue writing.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using TelriTor.Common.Data.Queue;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Util;

namespace TelriTor.Common.Data.Queue
{
    public interface IQueueConnection : ISqlDataConnection, ISupportConnect, ISupportConnectionString, ISupportConnectionStringFile, ISupportMetadataQuery, ISupportRetainConnection, ISqlDataReader, ISqlDataWriter, ISqlDataSave, IQueueDataWriter
    {
        /// <summary>
        /// Returns the queue names as a List.
        /// </summary>
        List<string> GetQueueList();
    }
}
