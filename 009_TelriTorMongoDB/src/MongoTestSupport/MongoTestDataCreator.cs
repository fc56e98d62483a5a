using MongoDB.Bson;
using TelriTor.Common.NoSql;
using TelriTor.Common.Util;

namespace MongoTestSupport
{
    class MongoTestDataCreator: JsonTestDataCreator
    {
        /// <summary>
        /// Test documents use shell-style ISODate and NumberLong wrappers, the forms
        /// MongoDocToJsonConverter unwraps.
        /// </summary>
        public MongoTestDataCreator()
        {
              DateFunction = "ISODate";
              NumberFunction = "NumberLong";
            
        }
    }
}
