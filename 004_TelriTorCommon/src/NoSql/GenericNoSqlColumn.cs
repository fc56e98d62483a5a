using System;
using TelriTor.Common.Ssis;

namespace TelriTor.Common.NoSql
{
    /// <summary>
    /// Row column holding a value together with a fixed SSIS type and length.
    /// </summary>
    public class GenericNoSqlColumn : NoSQLColumnBase, INoSQLColumn
    {
        public GenericNoSqlColumn(string columnName, object value, SsisDataType type, int len = 0) : base(columnName, value)
        {
            DtsType = type;
            Value = value;
            Length = len;
        }

        public object Value { get; set; }

        public bool SysCol { get; set; }

        /// <summary>
        /// The argument is ignored; the type of the value is returned, string when it is null.
        /// </summary>
        public Type GetType(string type)
        {
            return Value != null ? Value.GetType() : typeof(string);
        }

        /// <summary>
        /// The argument is ignored and the type given at construction is always returned.
        /// </summary>
        public SsisDataType GetSsisType(string type)
        {
            return DtsType;
        }
    }
}
