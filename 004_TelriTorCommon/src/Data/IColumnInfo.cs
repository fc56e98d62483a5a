using TelriTor.Common.Connectivity;

namespace TelriTor.Common.Data
{
    public class ColumnInfo
    {
        public string Name;
        public int Ordinal;
        public string DataType;

    }

    public class TableInfo
    {
        public string Name;
        public string QualifiedName;
        public string SchemaName;
        public string ObjectType;
    }

    /// <summary>
    /// Holds one source/target column pair; both ends are plain settable references, so either may
    /// be null until assigned.
    /// </summary>
    public class ColumnMappingInfo : IColumnMappingInfo
    {
        private IColumnInfo SourceWrapper;

        private IColumnInfo TargetWrapper;

        private bool excludeFromRowCompare;

        public IColumnInfo Source
        {
            get { return SourceWrapper; }
            set { SourceWrapper = value; }
        }

        public IColumnInfo Target
        {
            get { return TargetWrapper; }
            set { TargetWrapper = value; }
        }


        /// <summary>
        /// When true, this pair is meant to be skipped when rows are compared; it defaults to
        /// false.
        /// </summary>
        public bool ExcludeFromRowCompare {
            get { return excludeFromRowCompare; }
            set { excludeFromRowCompare = value; }
        }
    }

}
