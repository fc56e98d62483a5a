/*
 * Produces sample test documents in MongoDB shell syntax and parses them into BSON for insertion.
 */
using System.Collections.Generic;
using MongoDB.Bson;
using TelriTor.Common.NoSql;
using TelriTor.Common.Util;

namespace MongoTestSupport
{
    class MongoTestDataCreator: JsonTestDataCreator
    {
        /// <summary>
        /// Sets the function names the base generator uses for dates and numbers to ISODate and
        /// NumberLong.
        /// </summary>
        public MongoTestDataCreator()
        {
              DateFunction = "ISODate";
              NumberFunction = "NumberLong";
            
        }

        /// <summary>
        /// Sample documents parsed into BSON, ready to insert.
        /// </summary>
        public List<PartitionDocument> GetTestData(bool createErrorData = false, int maxRows = 10)
        {
            // MongoDBHelper.ParseBsonDocument is passed as the parser for each generated document.
            return GetTestDocumentsEx(createErrorData, maxRows, TelriTor.MongoDB.MongoDBHelper.ParseBsonDocument);
        }
    }
}
