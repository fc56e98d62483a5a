/*
 * Describes a database column by adding database-level flags to the generic SSIS column
 * description. The flags cover key, identity, nullability, the database type name, raw mode,
 * hidden name, whether the column is left out of row comparison and whether it is output for
 * processed rows. Both typed constructors forward to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Diagnostics.Contracts;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;
using System.Xml.Serialization;



namespace TelriTor.Common.Data
{
    [Serializable]
    public class DbColumnInfo : ColumnInfoBaseGeneric
    {
        public DbColumnInfo() : base() { }
        /// <summary>
        /// Chains to the full constructor with precision, scale and code page of 0 and a null
        /// property list, passing addExtCol through.
        /// </summary>
        public DbColumnInfo(string name, SsisDataType dt, int length, bool addExtCol = false)
            : this(name, dt, length, 0, 0, 0, null, addExtCol)
        {
        }

        public DbColumnInfo(string name, SsisDataType dt, int length, int prec, int scale, int codepage, List<ColumnPropInfoBase> props = null, bool addExtCol = false) : base(name, dt, length, prec, scale, codepage, props, addExtCol)
        {
        }

        public bool IsKey { get; set; }
        public bool IsIdentity { get; set; }
        public bool AllowNull { get; set; }
        public string DbTypeName { get; set; }
        public bool IsRaw { get; set; }
        public bool HideName { get; set; }
        public bool ExcludeFromRowCompare { get; set; }
        /// <summary>
        /// Output the column of the processed rows (see BulkLoaderArgBase.OutputOnlyKeys).
        /// </summary>
        public bool OutputSourceColumn { get; set; }
    }
}
