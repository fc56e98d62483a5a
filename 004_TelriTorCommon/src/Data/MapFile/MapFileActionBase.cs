using System.Xml;
using TelriTor.Common.Xml;
using System.Data.Common;

namespace TelriTor.Common.Data.MapFile
{
    /// <summary>
    /// Attribute and node names for the map file. Changing a value breaks reading of map files
    /// already written with it.
    /// </summary>
    public class MapFileActionBase
    {
        public const string C_ATTR_DS_INPUTID = "inputid";
        public const string C_ATTR_DS_READ_FROM_INPUT = "readfrominput";
        public const string C_ATTR_INCLUDE_IN_DOWNSTREAM = "usedownstream";

        public const string C_NODE_SETTINGS = "settings";
        public const string C_NODE_DATA = "dataset";
        public const string C_NODE_JOIN = "join";
        public const string C_NODE_KEY = "key";
        public const string C_NODE_MAP = "map";

        public const string C_ATTR_MAP_VER = "ver";

        /// <summary>
        /// Holds the same string as C_ATTR_FORMAT; one is used on the root node, the other on
        /// dataset or column-map nodes.
        /// </summary>
        public const string C_ATTR_MAP_FORMAT = "format";//Xml, Csv
        public const string C_ATTR_MAP_SINGLEDATASET = "singledataset";
        //Specific to XML
        public const string C_ATTR_MAP_XML_ROOT_ELEMENT = "rootelement"; //Backward compatible with v1
        public const string C_ATTR_MAP_XML_ROW_ELEMENT = "rowelement"; //Backward compatible with v1
        public const string C_ATTR_MAP_XML_ROOT_ELEMENT_DEFAULT ="";
        public const string C_ATTR_MAP_XML_OUTPUT_AS_CDATA = "cdata";
        public const string C_ATTR_MAP_XML_PREFIX = "prefix";
        public const string C_ATTR_MAP_XML_NS_URL = "namespaceuri";
        public const bool C_ATTR_MAP_XML_DONOT_USE_NIL_DEFAULT = false;

        //COMMON

        public const string C_ATTR_NAME = "name";
        public const string C_ATTR_VALUE = "value";

        //Dataset settings
        public const string C_ATTR_CONNSTR = "connstr";
        public const string C_ATTR_CONNID = "connid";
        public const string C_ATTR_CONN = "conn";
        public const string C_ATTR_LIMIT = "limit";
        public const string C_ATTR_FORMAT="format";
        public const string C_ATTR_SERVERSIDE = "serverside";
        /// <summary>
        /// Shares the value "dataset" with C_NODE_DATA. The generator uses this constant both as
        /// the dataset element name and as a column map's dataset-reference attribute.
        /// </summary>
        public const string C_ATTR_DATA = "dataset";
        public const string C_ATTR_DATA_PARENT = "parentdataset";
        public const string C_ATTR_ID = "id";
        public const string C_ATTR_MAIN = "main";

        //Join
        public const string C_ATTR_PARENT_ID = "parentid";
        public const string C_ATTR_CHILD_ID = "childid";

        //Colum Map Item
        public const string C_ATTR_MAPTYPE = "maptype";
        public const string C_ATTR_PARENT = "parent";
        public const string C_ATTR_CHILD = "child";

        //Key        
        public const string C_ATTR_PARENT_LINEAGEID = "parentlineageid";
        public const string C_ATTR_CHILD_LINEAGEID = "childlineageid";
        public const string C_ATTR_KEYS = "keys";
        public const string C_ATTR_DATATYPE= "datatype";

        public const string C_ATTR_FRAGMENT="fragment";
        public const string C_ATTR_HIDE_NAME="hidename";
        public const string C_ATTR_SKIP_EXPAND_FOR = "skipexpandfor";

        public const string C_ATTR_MULTI_DIM_ARRAY = "multidimarray";
        public const string C_ATTR_HIDDEN = "hidden";
        public const string C_ATTR_HIDEPARENT = "hideparent";
        public const string C_ATTR_NOROOT = "noroot";
        public const string C_ATTR_SIZE = "size";
        public const string C_ATTR_TREAT_AS_ARRAY = "treatasarray";
        public const string C_ATTR_FUNCTION = "function";

        public const string C_ATTR_MAP_LINEAGEID = "lineageid";

        //Find ID in Parents
        public const string C_ATTR_SRC = "src";

    }

    
}
