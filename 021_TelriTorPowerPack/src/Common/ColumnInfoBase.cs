using System.Collections.Generic;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Column metadata of a data-flow column, typed with the SSIS DataType. The SSIS DataType and
    /// SsisDataType share names and numbers, so DataType reads and writes the generic column's type.
    /// </summary>
    public class ColumnInfoBase : ColumnInfoBaseGeneric
    {
        public ColumnInfoBase()
        {
        }

        public ColumnInfoBase(string name, DataType dt, List<ColumnPropInfoBase> props = null)
            : base(name, (SsisDataType)dt, props)
        {
        }

        public ColumnInfoBase(string name, DataType dt, int length, List<ColumnPropInfoBase> props = null)
            : base(name, (SsisDataType)dt, length, props)
        {
        }

        public ColumnInfoBase(string name, DataType dt, int length, int codepage, List<ColumnPropInfoBase> props = null)
            : base(name, (SsisDataType)dt, length, codepage, props)
        {
        }

        public ColumnInfoBase(string name, DataType dt, int length, int prec, int scale, int codepage, List<ColumnPropInfoBase> props = null)
            : base(name, (SsisDataType)dt, length, prec, scale, codepage, props)
        {
        }

        public new DataType DataType
        {
            get { return (DataType)base.DataType; }
            set { base.DataType = (SsisDataType)value; }
        }
    }
}
