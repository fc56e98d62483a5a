// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.DataTransformationServices.Controls.ProviderInfos, the
// column descriptions the designer's table scripts are made from; only the members the project calls.
using System.Collections.Generic;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;

namespace Microsoft.DataTransformationServices.Controls.ProviderInfos
{
    /// <summary>
    /// One column of a table to create: its name and data-flow type.
    /// </summary>
    public class ColumnInfo
    {
        public string Name { get; set; }
        public DataType DataType { get; set; }
        public int Length { get; set; }
        public int Precision { get; set; }
        public int Scale { get; set; }
    }

    public class ColumnInfoCollection : List<ColumnInfo>
    {
    }
}
