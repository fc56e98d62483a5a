/*
 * Base for NoSQL source and destination components. It passes every constructor argument,
 * including the store type, unchanged to NoSQLComponentBase and adds no members of its own.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.PowerPack.Common;
using TelriTor.Json;
using TelriTor.Common.Parser.Query;
using TelriTor.AWS.Storage;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter
{
    public class NoSQLSourceDestBase : NoSQLComponentBase
    {
        public NoSQLSourceDestBase(string className, ComponentType componentType,
            bool supportErrorOutput, bool supportConnection, bool supportExternalMetadata,
            bool isAsyncTransform, NoSQLType noSQLType)
            : base(className, componentType, supportErrorOutput, supportConnection, supportExternalMetadata,
                isAsyncTransform, noSQLType)
        {

        }
    }
}
