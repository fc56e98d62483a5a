using System;

namespace TelriTor.Common.Connectivity
{
    /// <summary>
    /// A named, provider specific property of a column (see IColumnInfo.Properties).
    /// </summary>
    [Serializable]
    public class ColumnPropInfoBase
    {
        public ColumnPropInfoBase()
        {
        }

        public ColumnPropInfoBase(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }

        public string Description { get; set; }
    }
}
