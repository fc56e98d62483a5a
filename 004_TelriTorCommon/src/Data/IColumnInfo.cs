using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;
using System.Collections.Generic;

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

    /// <summary>
    /// Column metadata shared between the pipeline and the providers.
    /// </summary>
    public interface IColumnInfo
    {
        /// <summary>
        /// Column Name
        /// </summary>
        string Name { get; set; }
        
        /// <summary>
        /// Column Description
        /// </summary>
        string Description { get; set; }
        
        /// <summary>
        /// Length
        /// </summary>
        int    Length { get; set; }
        
        /// <summary>
        /// Precision
        /// </summary>
        int    Precision { get; set; }
        
        /// <summary>
        /// Scale
        /// </summary>
        int    Scale { get; set; }
        
        /// <summary>
        /// CodePage
        /// </summary>
        int    CodePage { get; set; }
        
        /// <summary>
        /// Alias
        /// </summary>
        string Alias { get; set; }
       
        /// <summary>
        /// Reference
        /// </summary>
        string Reference { get; set; }
        
        /// <summary>
        /// Datatype
        /// </summary>
        SsisDataType DataTypeBase { get; set; }
        
        /// <summary>
        /// LineageId  of column - (Help SSIS to execute down stream after this column is filled with value)
        /// </summary>
        int    LineageId { get; set; }

        /// <summary>
        /// Column ID mapped to external column (i.e. Name of column in Table)
        /// </summary>
        int    MappedColumnId { get; set; }
        
        /// <summary>
        /// Column ID of input\output\errorrow column
        /// </summary>
        int    Id { get; set; }
        

        /// <summary>
        /// External Column to read data from (if you are using table or filter pushdown)
        /// </summary>
        IColumnInfo    ExternalColumn { get; set; }

        /// <summary>
        /// Set after reader created - Used to set value at matching buffer column index
        /// </summary>
        int    BufferColumnIndex { get; set; }

        /// <summary>
        /// Provider specific column properties
        /// </summary>
        Dictionary<string, ColumnPropInfoBase> Properties { get; }

        /// <summary>
        /// Name of the external column.
        /// </summary>
        string ExternalColumnName { get; }

        ColumnPropInfoBase GetProperty(string name);

        bool IsManuallyAdded { get; set; }

        /// <summary>
        /// Returns the external column's name, or otherwise a default name.
        /// </summary>
        string GetExternalOrDefaultColumnName();
    }

    /// <summary>
    /// Pairs a source column with its target; ExcludeFromRowCompare leaves the pair out of row
    /// comparison.
    /// </summary>
    public interface IColumnMappingInfo
    {
        IColumnInfo Source { get; set; }
        IColumnInfo Target { get; set; }
        bool ExcludeFromRowCompare { get; set; }

    }
}
