/*
 * Serializes a MapInfo into the map-file XML and returns it as formatted text. GetXML builds the
 * root element, then appends every dataset, every relation with its join keys, and finally the
 * column maps, which are written recursively so that nested maps become child elements. Most
 * boolean and optional values are written only when they are set or true, so a reader must treat a
 * missing attribute as its default. Some attributes depend on map-wide switches: lineage ids need
 * both EnableInputSupport and UseLineage, and input ids need EnableInputSupport alone. The
 * generator only reads the MapInfo handed to its constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TelriTor.Common.Xml;
using static TelriTor.Common.Data.MapFile.MapFileActionBase;

namespace TelriTor.Common.Data.MapFile
{
    public class MapFileGenerator
    {
        private readonly MapInfo _activeMap;

        public MapFileGenerator(MapInfo map)
        {
            _activeMap = map;
        }

        /// <summary>
        /// The output order is datasets, then joins, then column maps, all directly under the root
        /// "root" element.
        /// </summary>
        public string GetXML()
        {
            // Whitespace is not preserved while the tree is built; the final layout comes from
            // XmlHelper.Beautify.
            XmlDocument tes = new XmlDocument {PreserveWhitespace = false};
            var map = _activeMap;
            var declareNode = tes.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlNode declareNode2 = tes.AppendChild(declareNode);
            XmlElement rootNode = tes.CreateElement(C_NODE_ROOT);
            XmlNode parentNode = tes.AppendChild(rootNode);
            XmlHelper.AppendAttribute(rootNode, C_ATTR_MAP_VER, map.Version);

            // The Format attribute is emitted only for Xml and Csv, so any other format value
            // leaves the root without one.
            if (map.Format == FileFormat.Xml)
            {
                XmlHelper.AppendAttribute(rootNode, C_ATTR_MAP_FORMAT, map.Format);
            }
            else if (map.Format == FileFormat.Csv)
            {
                XmlHelper.AppendAttribute(rootNode, C_ATTR_MAP_FORMAT, map.Format);
            }


            bool isSingleDataset = map.IsSingleDataset;

            // Datasets come first, then relations, then column maps. Relations and maps refer to
            // datasets by their Id.
            AppendDataset(map, rootNode);

            AppendRelations(map, rootNode);

            AppendColumnMaps(map, rootNode);


            return XmlHelper.Beautify(tes);
        }

        /// <summary>
        /// Writes column maps recursively: "Mapping" elements under the root, nested maps child
        /// "Column" elements of their parent entry. Boolean flags are written only when true, so a missing attribute means false.
        /// </summary>
        private void AppendColumnMaps(MapInfo map, XmlElement rootNode, List<ColumnMapInfo> maps = null)
        {

            if (maps == null)
                maps = map.ColumnMaps;

            foreach (var colMapItem in maps)
            {
                // The element name depends on depth. The first call passes the root, whose parent
                // is the XmlDocument, so each top-level entry becomes a Mapping element. Recursive
                // calls pass a Mapping or a nested element, whose parent is not the document, so
                // children use MapXmlConstant.Column_Tag. For example, a map with two child maps
                // yields one Mapping element holding two child elements.
                XmlElement oNode = XmlHelper.AppendElement(rootNode, rootNode.ParentNode is XmlDocument ? C_NODE_MAP : MapXmlConstant.Column_Tag);
                if (!String.IsNullOrEmpty(colMapItem.SourceColumn))
                    XmlHelper.AppendAttribute(oNode, C_ATTR_NAME, colMapItem.SourceColumn);
                if(!String.IsNullOrEmpty(colMapItem.OutputAs))
                    XmlHelper.AppendAttribute(oNode, MapInfo.C_ATTR_ALIAS, colMapItem.OutputAs);
                if (!String.IsNullOrEmpty(colMapItem.Value))
                    XmlHelper.AppendAttribute(oNode, C_ATTR_VALUE, colMapItem.Value);
                if (colMapItem.TreatAsArray)
                    XmlHelper.AppendAttribute(oNode, C_ATTR_TREAT_AS_ARRAY, colMapItem.TreatAsArray);
                if (!String.IsNullOrEmpty(colMapItem.Function))
                    XmlHelper.AppendAttribute(oNode, C_ATTR_FUNCTION, colMapItem.Function);
                if (colMapItem.Fragment)
                    XmlHelper.AppendAttribute(oNode, C_ATTR_FRAGMENT, colMapItem.Fragment);
                if (colMapItem.HideName)
                    XmlHelper.AppendAttribute(oNode, C_ATTR_HIDE_NAME, colMapItem.HideName);
                if (!String.IsNullOrEmpty(colMapItem.SkipExpandFor))
                    XmlHelper.AppendAttribute(oNode, C_ATTR_SKIP_EXPAND_FOR, colMapItem.SkipExpandFor);
                if (colMapItem.MultiDimArray)
                    XmlHelper.AppendAttribute(oNode, C_ATTR_MULTI_DIM_ARRAY, colMapItem.MultiDimArray);
                if (colMapItem.Hidden)
                    XmlHelper.AppendAttribute(oNode, C_ATTR_HIDDEN, colMapItem.Hidden);
                if (colMapItem.HideParentNode)
                    XmlHelper.AppendAttribute(oNode, C_ATTR_HIDEPARENT, colMapItem.HideParentNode);
                if (colMapItem.IncludeDownStream)//Only include when true else default false
                    XmlHelper.AppendAttribute(oNode, C_ATTR_INCLUDE_IN_DOWNSTREAM, colMapItem.IncludeDownStream);
                
                // The row element name is written when IsRowElementSet is true, even if the name
                // itself is empty.
                if (colMapItem.IsRowElementSet)
                    XmlHelper.AppendAttribute(oNode, C_ATTR_MAP_XML_ROW_ELEMENT, colMapItem.RowElementName);
                if (colMapItem.OutputAsCData)
                    XmlHelper.AppendAttribute(oNode, C_ATTR_MAP_XML_OUTPUT_AS_CDATA, colMapItem.OutputAsCData);

                if (!string.IsNullOrEmpty(colMapItem.Prefix))
                    XmlHelper.AppendAttribute(oNode, C_ATTR_MAP_XML_PREFIX, colMapItem.Prefix);
                if (!string.IsNullOrEmpty(colMapItem.NamespaceUri))
                    XmlHelper.AppendAttribute(oNode, C_ATTR_MAP_XML_NS_URL, colMapItem.NamespaceUri);


                // Dataset references, Limit, NoRoot and MapType itself are written only for maps
                // with a MapType. Maps without one get just DataType and Format.
                if (colMapItem.MapType != MapType.NotSet)
                {
                    if (colMapItem.NoRoot)//Only include when true else default false
                        XmlHelper.AppendAttribute(oNode, C_ATTR_NOROOT, colMapItem.NoRoot);

                    if (colMapItem.SourceDataset != null)
                        XmlHelper.AppendAttribute(oNode, C_ATTR_DATA, colMapItem.SourceDataset.Id);
                    if (colMapItem.ParentDataset != null)
                        XmlHelper.AppendAttribute(oNode, C_ATTR_DATA_PARENT, colMapItem.ParentDataset.Id);
                    // Zero or a negative Limit is treated as "no limit" and is omitted.
                    if (colMapItem.Limit > 0)
                        XmlHelper.AppendAttribute(oNode, C_ATTR_LIMIT, colMapItem.Limit);

                    XmlHelper.AppendAttribute(oNode, C_ATTR_MAPTYPE, colMapItem.MapType);
                    if (colMapItem.DataType != MappingDatatype.Notset)
                        XmlHelper.AppendAttribute(oNode, C_ATTR_DATATYPE, colMapItem.DataType);

                    if (!string.IsNullOrEmpty(colMapItem.Format))
                    {
                        //Format fails on parsing so do not export it (not needed to export it anyway)
                        if (colMapItem.IsBound || colMapItem.IsStatic)
                        {
                            // With a MapType, Format survives only on bound or static Element or
                            // Attribute maps. In the else branch below, any non-empty Format is
                            // written.
                            if (colMapItem.MapType == MapType.Element || colMapItem.MapType == MapType.Attribute)
                                XmlHelper.AppendAttribute(oNode, MapFileActionBase.C_ATTR_FORMAT, colMapItem.Format);
                        }
                    }
                }
                else
                {
                    if (colMapItem.DataType != MappingDatatype.Notset)
                        XmlHelper.AppendAttribute(oNode, C_ATTR_DATATYPE, colMapItem.DataType);
                    if (!string.IsNullOrEmpty(colMapItem.Format))
                        XmlHelper.AppendAttribute(oNode, MapFileActionBase.C_ATTR_FORMAT, colMapItem.Format);
                }

                // SourceColumnInfo can be null for maps without a bound input column. In that case
                // no LineageId is written, even when lineage is enabled.
                if (colMapItem.SourceColumnInfo!=null && map.EnableInputSupport && map.UseLineage )
                    XmlHelper.AppendAttribute(oNode, MapFileActionBase.C_ATTR_MAP_LINEAGEID, colMapItem.SourceColumnInfo.LineageId);

                // Children are appended under this entry's element, so the nesting in the XML
                // mirrors the nesting of ColumnMaps.
                if (colMapItem.ColumnMaps != null && colMapItem.ColumnMaps.Count>0)
                {
                    AppendColumnMaps(map, oNode,colMapItem.ColumnMaps);
                }
            }
        }

        private void AppendRelations(MapInfo map, XmlElement rootNode)
        {
            // Each relation becomes one Relationships element, with one key element per join key
            // written in list order.
            foreach (var relation in map.Relations)
            {
                XmlElement oNode = XmlHelper.AppendElement(rootNode, C_NODE_JOIN);

                if (relation.ParentDataset != null)
                    XmlHelper.AppendAttribute(oNode, C_ATTR_PARENT_ID, relation.ParentDataset.Id);
                if (relation.ChildDataset != null)
                    XmlHelper.AppendAttribute(oNode, C_ATTR_CHILD_ID, relation.ChildDataset.Id);

                foreach (var joinKey in relation.JoinKeys)
                {
                    XmlElement keyNode = XmlHelper.AppendElement(oNode, C_NODE_KEY);
                    // ParentColumn and ChildColumn dereference the column infos, so a join key
                    // missing either info throws here.
                    XmlHelper.AppendAttribute(keyNode, C_ATTR_PARENT, joinKey.ParentColumn);
                    XmlHelper.AppendAttribute(keyNode, C_ATTR_CHILD, joinKey.ChildColumn);
                    if (map.EnableInputSupport && map.UseLineage)
                    {
                        XmlHelper.AppendAttribute(keyNode, C_ATTR_PARENT_LINEAGEID, joinKey.ParentColumnInfo.LineageId);
                        XmlHelper.AppendAttribute(keyNode, C_ATTR_CHILD_LINEAGEID, joinKey.ChildColumnInfo.LineageId);
                    }
                    // Type and size come only from the child column, and only when its type was
                    // set explicitly. A key left at the string default carries neither attribute.
                    if (joinKey.ChildColumnInfo.ColumnTypeSet)
                    {
                        XmlHelper.AppendAttribute(keyNode, C_ATTR_DATATYPE, joinKey.ChildColumnInfo.ColumnType);
                        XmlHelper.AppendAttribute(keyNode, C_ATTR_SIZE, joinKey.ChildColumnInfo.ColumnSize);
                    }
                }
            }
        }

        private static void AppendDataset(MapInfo map, XmlElement rootNode)
        {
            foreach (var dataset in map.Datasets)
            {
                XmlElement dNode = XmlHelper.AppendElement(rootNode, C_NODE_DATA);
                // The table name or SQL command goes in the element text rather than an attribute.
                dNode.InnerText = dataset.TableOrSqlCommand;
                XmlHelper.AppendAttribute(dNode, C_ATTR_ID, dataset.Id);
                if (dataset.IsMain)
                    XmlHelper.AppendAttribute(dNode, C_ATTR_MAIN, dataset.IsMain);

                if (dataset.Limit > 0)
                    XmlHelper.AppendAttribute(dNode, C_ATTR_LIMIT, dataset.Limit);


                if (map.Format == FileFormat.Xml)
                {
                    if (!string.IsNullOrEmpty(dataset.RowElementName))
                        XmlHelper.AppendAttribute(dNode, C_ATTR_MAP_XML_ROW_ELEMENT, dataset.RowElementName);
                    if (!string.IsNullOrEmpty(dataset.RowElementPrefix))
                        XmlHelper.AppendAttribute(dNode, C_ATTR_MAP_XML_PREFIX, dataset.RowElementPrefix);
                }

                if (dataset.ServerSideLookup)
                    XmlHelper.AppendAttribute(dNode, C_ATTR_SERVERSIDE, dataset.ServerSideLookup);

                // The id and the name are each written whenever they are non-empty. The raw
                // connection string is written only when both are empty. For example, a connection
                // with id "C1" and a string produces just ConnectionId.
                if (dataset.Connection != null)
                {
                    if (!string.IsNullOrEmpty(dataset.Connection.ConnectionId))
                        XmlHelper.AppendAttribute(dNode, C_ATTR_CONNID, dataset.Connection.ConnectionId);
                }
                if (dataset.Connection != null)
                {
                    if (!string.IsNullOrEmpty(dataset.Connection.ConnectionName))
                        XmlHelper.AppendAttribute(dNode, C_ATTR_CONN, dataset.Connection.ConnectionName);
                }
                if (dataset.Connection != null)
                {
                    if (!string.IsNullOrEmpty(dataset.Connection.ConnectionString))
                    {
                        if(string.IsNullOrEmpty(dataset.Connection.ConnectionId))
                        if(string.IsNullOrEmpty(dataset.Connection.ConnectionName))
                        XmlHelper.AppendAttribute(dNode, C_ATTR_CONNSTR ,dataset.Connection.ConnectionString);
                    }
                }

                // Unlike the other dataset flags, InputId and ReadFromInput are written
                // unconditionally once input support is on, so a false ReadFromInput still
                // appears.
                if (map.EnableInputSupport)
                {
                    XmlHelper.AppendAttribute(dNode, MapFileActionBase.C_ATTR_DS_INPUTID, dataset.InputId);
                    XmlHelper.AppendAttribute(dNode, MapFileActionBase.C_ATTR_DS_READ_FROM_INPUT, dataset.ReadFromInput);
                }
            }
        }
    }
}
