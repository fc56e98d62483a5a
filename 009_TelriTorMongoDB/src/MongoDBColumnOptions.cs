/*
 * Reuses the shared NoSQL column options unchanged under a MongoDB type.
 */
using TelriTor.Common.NoSql;

namespace TelriTor.MongoDB
{
    public class MongoDBColumnOptions : NoSqlColumnOptions
    {
    }
}
