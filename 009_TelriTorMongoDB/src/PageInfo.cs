/*
 * Holds paged-read state: collection, compiled query, batch size, page index, and the open cursor
 * with its enumerator.
 */
using System.Collections.Generic;
using TelriTor.Common;
using MongoDB.Bson;
using MongoDB.Driver;

namespace TelriTor.MongoDB
{
    public class PageInfo
    {
        public object Collection;
        public int BatchSize;
        public int CurrentPageIndex;
        public IEnumerator<BsonDocument> Enumrator;
        public IAsyncCursor<BsonDocument> Cursor;
        public object CompiledQuery;
    }
}
