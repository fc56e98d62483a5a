using System;
using Newtonsoft.Json.Linq;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;

namespace TelriTor.Json
{
    /// <summary>
    /// One value of a JSON document as a pipeline column; the JSON token type decides the CLR
    /// type, the SSIS type and the length.
    /// </summary>
    public class JsonColumn : NoSQLColumnBase, INoSQLColumn
    {
        public JsonColumn(string colName, JTokenType tokenType, object value, bool sysCol = false, NoSqlColumnOptions options = null)
            : base(colName, value)
        {
            SysCol = sysCol;
            var typeName = tokenType.ToString();
            DBDataTypeName = typeName;
            ClrType = GetType(typeName);
            DtsType = GetSsisType(typeName);
            ValueForSsis = GetValueForSsis(DtsType, value, true);
        }

        public object Value
        {
            get { return OriginalValueBase; }
        }

        public bool SysCol { get; set; }

        /// <summary>
        /// Maps JSON token type names to CLR types; others (String, Guid, Uri, arrays and objects
        /// as text) become string.
        /// </summary>
        public Type GetType(string type)
        {
            switch (type)
            {
                case "Integer":
                    return typeof(long);
                case "Float":
                    return typeof(double);
                case "Boolean":
                    return typeof(bool);
                case "Date":
                    return typeof(DateTime);
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// Maps JSON token type names to SSIS types; text types take their length from the value.
        /// </summary>
        public SsisDataType GetSsisType(string type)
        {
            switch (type)
            {
                case "Integer":
                    return SsisDataType.DT_I8;
                case "Float":
                    return SsisDataType.DT_R8;
                case "Boolean":
                    return SsisDataType.DT_BOOL;
                case "Date":
                    return SsisDataType.DT_DBTIMESTAMP;
                default:
                    return GetSsisDataTypeForString(Value);
            }
        }
    }
}
