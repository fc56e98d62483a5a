/*
 * Describes one column of a NoSQL row: its name, CLR and SSIS types, length, precision and scale,
 * a value plus a separate settable value for SSIS, and a system-column flag.
 */
using System.CodeDom;
using TelriTor.Common.Ssis;
using TelriTor.Common.Util;
using System;
using TelriTor.Common.Connectivity;

namespace TelriTor.Common.NoSql
{
    public interface INoSQLColumn
    {
        string ColumnName { get; }
        Type ClrType { get; set; }
        SsisDataType DtsType { get; set; }
        object Value { get; }
        object ValueForSsis { get; set; }
        int Length { get; set; }
        int Precision { get; set; }
        int Scale { get; set; }
        bool SysCol { get; set; }

        Type GetType(string type);
        SsisDataType GetSsisType(string type);
        void RevertValue();
    }
}
