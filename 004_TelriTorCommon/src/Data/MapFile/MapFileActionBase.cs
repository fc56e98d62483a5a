/*
 * Holds the element and attribute names used in the XML map file, shared as constants through a
 * using static import. MapFileGenerator writes a root element carrying Version and Format. Under
 * it come one Dataset element per dataset and one Relationships element per relation, each with
 * Column children for its join keys. Then come Mapping elements, which can nest further column
 * elements. Several names are reused on different elements, so an attribute's meaning depends on
 * the element that carries it.
 */
using System.Xml;
using TelriTor.Common.Xml;
using System.Data.Common;

namespace TelriTor.Common.Data.MapFile
{
    /// <summary>
    /// Attribute and node names for the map file that MapFileGenerator writes: the names
    /// MapFileLoader reads (a "root" element holding Dataset, Relationships and Mapping elements).
    /// </summary>
    public class MapFileActionBase
    {
        /// <summary>
        /// Written on every Dataset element, together with ReadFromInput, but only when the map's
        /// EnableInputSupport is true.
        /// </summary>
        public const string C_ATTR_DS_INPUTID = "InputId";
        public const string C_ATTR_DS_READ_FROM_INPUT = "ReadFromInput";
        /// <summary>
        /// A boolean flag written on a column map only when it is true.
        /// </summary>
        public const string C_ATTR_INCLUDE_IN_DOWNSTREAM = "IncludeDownStream";

        public const string C_NODE_SETTINGS = "settings";
        /// <summary>
        /// A Dataset element's inner text holds the table name or the SQL command.
        /// </summary>
        public const string C_NODE_DATA = "Dataset";
        public const string C_NODE_JOIN = "Relationships";
        /// <summary>
        /// The same "Column" element name is used for a join key under Relationships.
        /// </summary>
        public const string C_NODE_KEY = "Column";
        public const string C_NODE_MAP = "Mapping";
        public const string C_NODE_ROOT = "root";

        public const string C_ATTR_MAP_VER = "Version";

        /// <summary>
        /// The same "Format" string as C_ATTR_FORMAT, but on the root element it holds the file
        /// format, and only Xml or Csv is written.
        /// </summary>
        public const string C_ATTR_MAP_FORMAT = "Format";//Xml, Csv
        public const string C_ATTR_MAP_SINGLEDATASET = "IsSingleDataset";
        //Specific to XML
        public const string C_ATTR_MAP_XML_ROOT_ELEMENT = "rootelement"; //Backward compatible with v1
        public const string C_ATTR_MAP_XML_ROW_ELEMENT = "RowElement"; //Backward compatible with v1
        public const string C_ATTR_MAP_XML_ROOT_ELEMENT_DEFAULT ="";
        public const string C_ATTR_MAP_XML_OUTPUT_AS_CDATA = "OutputAsCData";
        public const string C_ATTR_MAP_XML_PREFIX = "Prefix";
        public const string C_ATTR_MAP_XML_NS_URL = "NamespaceUri";
        public const bool C_ATTR_MAP_XML_DONOT_USE_NIL_DEFAULT = false;

        //COMMON

        public const string C_ATTR_NAME = "InputTo";
        /// <summary>
        /// On a column map, "InputTo" carries the source column, and OutputAsValue carries a fixed
        /// value.
        /// </summary>
        public const string C_ATTR_VALUE = "OutputAsValue";

        //Dataset settings
        public const string C_ATTR_CONNSTR = "ConnectionString";
        public const string C_ATTR_CONNID = "ConnectionId";
        public const string C_ATTR_CONN = "ConnectionName";
        public const string C_ATTR_LIMIT = "Limit";
        public const string C_ATTR_FORMAT="Format";
        public const string C_ATTR_SERVERSIDE = "ServerSideLookup";
        /// <summary>
        /// A column map's dataset-reference attribute.
        /// </summary>
        public const string C_ATTR_DATA = "DatasetId";
        /// <summary>
        /// This has the same text as C_ATTR_PARENT_ID. On a Mapping element it names the parent
        /// dataset, and on Relationships it names the join's parent.
        /// </summary>
        public const string C_ATTR_DATA_PARENT = "ParentDatasetId";
        /// <summary>
        /// Despite its name, "TableName" carries the dataset's Id. The table or SQL text goes in
        /// the element body.
        /// </summary>
        public const string C_ATTR_ID = "TableName";
        public const string C_ATTR_MAIN = "IsMain";

        //Join
        public const string C_ATTR_PARENT_ID = "ParentDatasetId";
        public const string C_ATTR_CHILD_ID = "ChildDatasetId";

        //Colum Map Item
        public const string C_ATTR_MAPTYPE = "MapType";
        public const string C_ATTR_PARENT = "ParentColumn";
        public const string C_ATTR_CHILD = "ChildColumn";

        //Key        
        public const string C_ATTR_PARENT_LINEAGEID = "ParentColumnInputId";
        public const string C_ATTR_CHILD_LINEAGEID = "ChildColumnInputId";
        public const string C_ATTR_KEYS = "JoinColumns";
        /// <summary>
        /// On a join key, DataType and ColumnSize come from the child column, and only when its
        /// type was set explicitly.
        /// </summary>
        public const string C_ATTR_DATATYPE= "DataType";

        public const string C_ATTR_FRAGMENT="IsFragment";
        public const string C_ATTR_HIDE_NAME="HideName";
        public const string C_ATTR_SKIP_EXPAND_FOR = "SkipExpandFor";

        public const string C_ATTR_MULTI_DIM_ARRAY = "MultiDimArray";
        public const string C_ATTR_HIDDEN = "IsHidden";
        public const string C_ATTR_HIDEPARENT = "HideParent";
        public const string C_ATTR_NOROOT = "NoRoot";
        public const string C_ATTR_SIZE = "ColumnSize";
        public const string C_ATTR_TREAT_AS_ARRAY = "TreatAsArray";
        public const string C_ATTR_FUNCTION = "Function";

        /// <summary>
        /// On a column map, LineageId is the source column's lineage id, written under the same
        /// input-support and lineage conditions as the key lineage ids.
        /// </summary>
        public const string C_ATTR_MAP_LINEAGEID = "LineageId";

        //Find ID in Parents
        public const string C_ATTR_SRC = "src";

    }

    
}
