namespace TelriTor.Common.Data.MapFile
{
    /// <summary>
    /// Element and attribute names of a Column element in a map file read by MapFileLoader.
    /// </summary>
    public static class MapXmlConstant
    {
        /// <summary>
        /// The values are the literal names in the map file XML, so changing one stops existing map
        /// files from being read. The C# field names can be renamed freely.
        /// </summary>
        public const string Column_Tag = "Column";
        public const string Column_InputTo = "InputTo";
        public const string Column_OutputAs = "OutputAs";
        public const string Column_OutputAsValue = "OutputAsValue";
        public const string Column_Format = "Format";
        public const string Column_MapType = "MapType";
        public const string Column_DataType = "DataType";
        public const string Column_IsHidden = "IsHidden";
        public const string Column_IsFragment = "IsFragment";
        public const string Column_Limit = "Limit";
        public const string Column_LineageId = "LineageId";
        public const string Column_Prefix = "Prefix";
        public const string Column_Row_Element = "RowElement";
        public const string Column_Row_HideParent = "HideParent";
        public const string Column_OutputAsCData = "OutputAsCData";
        public const string Column_NamespaceUri = "NamespaceUri";
        public const string Column_TreatAsArray = "TreatAsArray";
        public const string Column_MultiDimArray = "MultiDimArray";
        public const string Column_NoRoot = "NoRoot";
        /// <summary>
        /// The XML attribute is named Function, not TransformFunction.
        /// </summary>
        public const string Column_TransformFunction = "Function";
        public const string Column_SkipExpandFor = "SkipExpandFor";
        public const string Column_IncludeDownStream = "IncludeDownStream";
        /// <summary>
        /// DetailDataSet reads the DatasetId attribute, and ParentDataSet reads ParentDatasetId.
        /// </summary>
        public const string Column_DetailDataSet = "DatasetId";
        public const string Column_ParentDataSet = "ParentDatasetId";
    }
}
