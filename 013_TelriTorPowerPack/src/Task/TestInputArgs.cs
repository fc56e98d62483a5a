/*
 * Plain data holders with no behaviour: an empty base type for test inputs, public fields
 * describing an Execute SQL test, and an untyped result wrapper.
 */
using System;
using System.Xml.Serialization;
using System.Data;



using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task
{
    public class TestInputArgs
    {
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

        public System.Object CommandType;

        /// <summary>
        /// Delegate from a string to a TypeCode; it stays null until something assigns it.
        /// </summary>
        public Func<string, TypeCode> funGetVarType;

    }



    public class TestResult
    {
        public object Result;
    }

}
