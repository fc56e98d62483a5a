/*
 * Defines argument holders: an empty base type and a derived type of public fields describing an
 * SQL statement run, with its source, connection, timeout, result set type and a callback from a
 * string to a TypeCode.
 */
using System;
using System.Threading.Tasks;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task
{
    public class TestInputArgs
    {
        public TestInputArgs() { }
    }
    public class ExecuteSqlTaskTestInputArgs : TestInputArgs
    {
        public Variables Variables;
        public SqlStatementSourceTypeGeneric SqlStatementSourceType;
        public string SqlStatementSource;
        public string SqlStatementVariable;
        public string Connection;
        public int Timeout;
        public ExecuteSqlResultsetTypeGeneric ResultsetType;
        public object CommandType;
        public Func<string, TypeCode> funGetVarType;

        public ExecuteSqlTaskTestInputArgs() { }

    }

}
