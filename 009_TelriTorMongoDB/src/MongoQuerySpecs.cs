/*
 * Extends the shared query specification with a JSON column output mode, which both constructors
 * set; one also takes a parser type.
 */
using TelriTor.Common;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.Util;

namespace TelriTor.MongoDB
{
    public class MongoQuerySpecs : QuerySpecs
    {
        public MongoQuerySpecs(string sqlOrTable, ParserType parserType, JsonColumnOutputMode mode):base(sqlOrTable,parserType)
        {
            this.OutputMode = mode;
        }
        public MongoQuerySpecs(string sqlOrTable, JsonColumnOutputMode mode) : base(sqlOrTable)
        {
            this.OutputMode = mode;
        }

        private JsonColumnOutputMode _outputMode;
        public JsonColumnOutputMode OutputMode { get { return _outputMode; } set { _outputMode = value; } }
    }
}
