/*
 * Turns an XML mapping document into a MapInfo. The root's Format value, read with mapFormat
 * passed along, picks a CSV, XML or JSON map, and BeforeMapLoad hands that empty map to any
 * handler. The root's children are then read in three passes: Dataset elements, then
 * Relationships, then Mapping column trees. That order matters, because relations and column maps
 * find datasets by Id in map.Datasets, and join keys read input ids only once EnableInputSupport
 * is set. Exceptions raised while reading elements propagate whatever throwErr is; only the final
 * ValidateMap step heeds it, either throwing or recording messages on the map.
 */
using System;
using System.Collections.Generic;
using TelriTor.Common.Xml;

namespace TelriTor.Common.Data.MapFile{
    public class MapFileLoader:MapFileActionBase
    {
        /// <summary>
        /// Invoked just before data is loaded and being returned to caller
        /// </summary>
        public event OnMapLoadHandler BeforeMapLoad;

        /// <summary>
        /// Pipeline mode of the current load. Each LoadMapInternal call replaces it, and it is
        /// copied onto the map before datasets and relations are read.
        /// </summary>
        bool enableInputSupport;

        /// <summary>
        /// Separator for the source-column list in a column's InputTo value and for JoinColumns.
        /// Empty entries are removed when splitting, so "A||B" yields A and B.
        /// </summary>
        public const string SPLIT_CHAR = "|";

        public MapFileLoader()
        {
            // Child validation is off by default. A column map with neither a source column nor
            // child maps passes unless the caller sets ValidateForChildAttribute to true before
            // loading.
            this.ValidateForChildAttribute = false;
        }

        void OnMapLoad(MapInfo map)
        {
            // The handler gets the new, still empty map. EnableInputSupport is always overwritten
            // afterwards, and IsSingleDataset is too when the root carries that attribute, so a
            // handler's values for those do not survive.
            if (BeforeMapLoad != null) BeforeMapLoad(this, new MapLoadEventArgs() { Map = map });
        }

        /// <summary>
        /// Load Map from existing XML string.
        /// </summary>
        /// <param name="mapString">Mapping Xml String</param>
        public MapInfo LoadMap(string mapString,bool pipelineMode=false, bool throwErr = true, string mapFormat = null)
        {
            // The string is parsed as XML text, not as a path. throwErr governs only the final
            // validation, not parse or load errors.
            return LoadMapInternal(mapString, true, pipelineMode,throwErr,mapFormat);
        }



        /// <summary>
        /// Load Map from file.
        /// </summary>
        /// <param name="mapFile">Mapping file</param>
        /// <param name="throwErr">Throws error if any issue found.</param> 
        public MapInfo LoadMapFile(string mapFile, bool pipelineMode = false, bool throwErr = true, string mapFormat = null)
        {
            // mapFile goes to XmlDocument.Load, so it is read as a path or URI rather than as XML
            // text.
            return LoadMapInternal(mapFile, false, pipelineMode,throwErr,mapFormat);
        }



        MapInfo LoadMapInternal(string mapString, bool mapFromATextInput, bool pipelineMode = false, bool throwErr = true, string mapFormat = null)
        {
            enableInputSupport = pipelineMode;

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, external resources the document refers to, such as a DTD, are not
            // fetched.
            doc.XmlResolver = null;

            if (mapFromATextInput)
                doc.LoadXml(mapString);
            else
                doc.Load(mapString);
            

            // Only a top-level element named root is read; every section below is one of its
            // children.
            System.Xml.XmlNode nodeRoot = doc.SelectSingleNode(@"root");

            string _version = XmlHelper.ReadAttributeSafe(nodeRoot, "Version");

            string mapType = XmlHelper.ReadAttributeSafe(nodeRoot, "Format", mapFormat);

            string isSingleDocument = XmlHelper.ReadAttributeSafe(nodeRoot, "IsSingleDataset");

            MapInfo map;



            // The match ignores case: "xml" gives an XmlMapInfo and "csv" a CsvMapInfo. Anything
            // else, including no format at all or "json", gives a JsonMapInfo, so an unknown
            // format never fails here.
            if (!string.IsNullOrEmpty(mapType) && mapType.ToLowerInvariant() == MappingDocumentType.Xml.ToString().ToLowerInvariant()) map = new XmlMapInfo();
            else if (!string.IsNullOrEmpty(mapType) && mapType.ToLowerInvariant() == MappingDocumentType.Csv.ToString().ToLowerInvariant()) map = new CsvMapInfo();
            else map = new JsonMapInfo();


            // Raised once the map type is known, before any root attribute or section is applied
            // to it.
            OnMapLoad(map);

            

            // Convert.ToBoolean accepts only true or false in any letter case; a value such as
            // "yes" throws FormatException.
            if (!string.IsNullOrEmpty(isSingleDocument))
                map.IsSingleDataset = Convert.ToBoolean(isSingleDocument);

            // This must come before the Relationships pass, because RelationLoad reads
            // ParentColumnInputId and ChildColumnInputId only when this flag is on.
            map.EnableInputSupport = enableInputSupport;

            //Datasets
            foreach (System.Xml.XmlNode childNode in nodeRoot.ChildNodes)
            {
                // Datasets are read first, since RelationLoad and LoadColumnInfo look datasets up
                // by Id and a column naming an absent DatasetId throws. Dataset elements are added
                // in document order.
                if (childNode.Name == "Dataset")
                {
                    ConnectionLoad(childNode, map);
                }
            }



            //Relations
            foreach (System.Xml.XmlNode childNode in nodeRoot.ChildNodes)
            {
                // Each Relationships element adds at most one RelationshipInfo to map.Relations.
                if (childNode.Name == "Relationships")
                {
                    RelationLoad(childNode, map);
                }
            }

            //Columns
            foreach (System.Xml.XmlNode childNode in nodeRoot.ChildNodes)
            {
                // The Mapping element itself becomes a top-level column map in map.ColumnMaps, and
                // its Column children are nested beneath it.
                if (childNode.Name == "Mapping")
                {
                    LoadColumnMapping(childNode, map);
                }
            }

            // Runs after all three passes so that the column checks see the complete tree.
            ValidateMap(map, throwErr);



            return map;
        }

        /// <summary>
        /// Clears earlier errors, then runs the three checks in turn. With shouldThrow, the first
        /// exception stops the rest. Without it, each check's message is recorded and the next
        /// check still runs. Each check stops at its first bad item, so one load records at most
        /// three messages.
        /// </summary>
        private void ValidateMap(MapInfo map, bool shouldThrow = true)
        {
            map.ClearErrors();

            try
            {
                ValidateDataset(map.Datasets);
            }
            catch (Exception ex)
            {
                if (shouldThrow)
                    throw;

                map.AddError(ex);
            }
           
            try
            {
                ValidateRelationship(map.Relations);
            }
            catch (Exception ex)
            {
                if (shouldThrow)
                    throw;

                map.AddError(ex);
            }

            try
            {
                ValidateColumns(map.ColumnMaps, ValidateForChildAttribute);
            }
            catch (Exception ex)
            {
                if (shouldThrow)
                    throw;

                map.AddError(ex);
            }
        }

        private void ValidateRelationship(List<RelationshipInfo> relations)
        {

        }

        /// <summary>
        /// A dataset that does not read from input needs a table name or SQL text in
        /// TableOrSqlCommand. ConnectionLoad already throws for the same case while loading.
        /// </summary>
        void ValidateDataset(List<DatasetInfo> dsList)
        {
            foreach (var ds in dsList)
            {
                if (!ds.ReadFromInput && (string.IsNullOrEmpty(ds.TableOrSqlCommand)))
                {
                    throw new Exception("Connection,Table NOT defined! ReadFromInput is False for Dataset " + ds.Id + ". Select the table or change"
                                        + " to Read from Real-Time");
                }
            }
        }

        /// <summary>
        /// Indicates whether each column must have a source column or child mappings
        /// </summary>
        public bool ValidateForChildAttribute { get; set; }

        /// <summary>
        /// Walks the column tree depth first and throws at the first invalid map.
        /// </summary>
        void ValidateColumns(List<ColumnMapInfo> columnMaps,bool ValidateForChildFlag)
        {
            foreach (var cm in columnMaps)
            {
                if (cm.ParentMap != null)
                {
                    // For XML output the OutputAs name must pass XmlHelper.ValidateXmlName.
                    if (cm.ParentMap.Format == FileFormat.Xml)
                    {
                        XmlHelper.ValidateXmlName(cm.OutputAs);
                    }
                }
                
                // With the flag on, a map without a source column must have child maps. A pipe
                // group with OutputAs passes because its split columns are its children, while a
                // source-less map with no children fails.
                if (ValidateForChildFlag)
                {
                    if (cm.SourceColumnInfo == null)
                    {
                        if (cm.ColumnMaps.Count == 0)
                            throw new Exception(@"Invalid Column Found : OutputAs Cant be null when there is no Source input! This happens also when using DocArray without child mapping.");
                    }
                }

                if(cm.ColumnMaps.Count > 0)
                    ValidateColumns(cm.ColumnMaps, ValidateForChildFlag);
            }
        }

        /// <summary>
        /// Reads one column element into a ColumnMapInfo and recurses into its Column children.
        /// cols is the list new maps are added to, and parent is their parent map; for the Mapping
        /// element they start as map.ColumnMaps and null. A pipe-separated input becomes either a
        /// named group with one child per column or, without OutputAs, sibling maps at the current
        /// level.
        /// </summary>
        static void LoadColumnMapping(System.Xml.XmlNode node, MapInfo map, List<ColumnMapInfo> cols = null, ColumnMapInfo parent = null)
        {

            string inputTo = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_InputTo);
            string format = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_Format);
            string outputAs = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_OutputAs);
            string mapType = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_MapType);

            string isHidden = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_IsHidden);
            string dataType = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_DataType);

            string isFragment = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_IsFragment);
            string limit = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_Limit);
            string lin = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_LineageId);

            string mapPref = string.Empty;
            string rowNode = string.Empty;
            string isOutputCData = string.Empty;
            string mapUri = string.Empty;

            // Prefix, row element, CDATA and namespace settings apply only to XML maps. For other
            // formats they stay empty, and LoadColumnInfo then leaves those properties unset.
            if (map.Format == FileFormat.Xml)
            {
                mapPref = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_Prefix);
                rowNode = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_Row_Element);
                isOutputCData = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_OutputAsCData);
                mapUri = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_NamespaceUri);
            }

            string treatAsArray = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_TreatAsArray);
            string isMultiDim = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_MultiDimArray);
            string outPutAsValue = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_OutputAsValue);
            string noRoot = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_NoRoot);
            string func = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_TransformFunction);
            string hideParent = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_Row_HideParent);
            string skipMap = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_SkipExpandFor);
            string dsJoin = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_IncludeDownStream);
            string dataSetId = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_DetailDataSet);
            string parDataSetId = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_ParentDataSet);

            // Top-level call: new maps go straight into the map's own list.
            if (cols==null)
                cols = map.ColumnMaps;

                         

            ColumnMapInfo curMap = null;

            // Example: InputTo "A|B" with OutputAs "Pair" yields a source-less Pair map holding
            // children A and B. Without OutputAs, A and B are added beside the other maps at this
            // level.
            if (inputTo != null && inputTo.Contains(MapFileLoader.SPLIT_CHAR))
            {
                if (!string.IsNullOrEmpty(outputAs))
                {
                    // The group carries this element's name, limit, dataset ids, map type and data
                    // type, but no source column or format. With a DatasetId and no MapType it is
                    // inferred as a DocArray.
                    curMap = LoadColumnInfo(map, "", outputAs, "", limit, dataSetId, parDataSetId, mapType, dataType, lin, parent, isFragment, isHidden, hideParent, dsJoin, rowNode, isOutputCData, mapPref, outPutAsValue, treatAsArray, isMultiDim, noRoot, mapUri, func, noRoot, skipMap);
                    cols.Add(curMap);

                    // Redirecting both references makes the split columns and any Column children
                    // land under the group.
                    cols = curMap.ColumnMaps; //update ref
                    parent = curMap;// update ref
                }

                foreach (var itm in inputTo.Split(MapFileLoader.SPLIT_CHAR.ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                {
                    
                    // Each split column receives only its source name, format and the shared
                    // flags; OutputAs, limit, dataset ids, map type and data type are not passed
                    // to it.
                    ColumnMapInfo m = LoadColumnInfo(map, itm, null, format, null, null, null, null, null, lin, parent, isFragment, isHidden, hideParent, dsJoin, rowNode, isOutputCData, mapPref, outPutAsValue, treatAsArray, isMultiDim, noRoot, mapUri, func, noRoot, skipMap);
                    cols.Add(m);
                }
            }
            else
            {
                curMap = LoadColumnInfo(map, inputTo, outputAs, format, limit, dataSetId, parDataSetId, mapType, dataType, lin, parent, isFragment, isHidden, hideParent, dsJoin, rowNode, isOutputCData, mapPref, outPutAsValue, treatAsArray, isMultiDim, noRoot, mapUri, func, noRoot, skipMap);
                cols.Add(curMap);

                // A map becomes the parent only when the node has children. Any child node counts
                // here, but only Column elements are loaded below.
                if (node.ChildNodes.Count > 0)
                {
                    parent = curMap;
                    cols = curMap.ColumnMaps;
                }
            }

            if (curMap != null)
            {
                
                var hasDataSetIdSet = (!string.IsNullOrEmpty(dataSetId));
                var hasParentDataSetIdSet = (!string.IsNullOrEmpty(parDataSetId));

                // Relationship info is built only for a map naming both a detail and a parent
                // dataset. In the pipe case without OutputAs, curMap is null and this step is
                // skipped.
                if (hasDataSetIdSet && hasParentDataSetIdSet)
                {
                    curMap.LoadRelationshipInfo(null, false, null, curMap.ParentMap);
                }
            }
            
            if (node.ChildNodes.Count > 0)
            {
                foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                {
                    // Text, comments and elements other than MapXmlConstant.Column_Tag are
                    // skipped.
                    if (childNode.Name != MapXmlConstant.Column_Tag) continue;

                    LoadColumnMapping(childNode, map, cols, parent);
                }
            }

        }

        /// <summary>
        /// Builds one ColumnMapInfo from raw attribute strings. Null or empty values leave the
        /// map's defaults in place. Booleans and integers go through Convert, so a value like "yes"
        /// or "12a" throws FormatException. Dataset ids must already be present in map.Datasets.
        /// </summary>
        static ColumnMapInfo LoadColumnInfo(MapInfo map, string inputTo, string outputAs, string format, string limit, string dataSetId, string parDataSetId, string mapType, string dataType, string lin, ColumnMapInfo parent, string isFragment, string isHidden, string hideParent, string dsJoin, string rowNode, string isOutputCData, string mapPref, string outPutAsValue, string treatAsArray, string isMultiDim, string noRoot, string mapUri, string func, string hideName, string skipMap)
        {

            ColumnMapInfo info = new ColumnMapInfo(map, parent);
            info.OutputAs = outputAs;
            
            // An empty input leaves SourceColumnInfo null, as for pipe groups; ValidateColumns
            // tests exactly this null.
            if (!string.IsNullOrEmpty(inputTo))
            {
                info.SourceColumnInfo = new KeyColumnInfo(inputTo);
            }


            if (!string.IsNullOrEmpty(rowNode))
                info.RowElementName = rowNode;

            if (!string.IsNullOrEmpty(isOutputCData))
                info.OutputAsCData = DataHelper.GetSafeBool(isOutputCData);


            if (!string.IsNullOrEmpty(mapPref))
                info.Prefix = DataHelper.GetSafeString(mapPref);

            if (!string.IsNullOrEmpty(mapUri))
                info.NamespaceUri = DataHelper.GetSafeString(mapUri);

            if (!string.IsNullOrEmpty(format))
                info.Format = format;

            if (!string.IsNullOrEmpty(treatAsArray))
                info.TreatAsArray = Convert.ToBoolean(treatAsArray);


            if (!string.IsNullOrEmpty(isFragment))
                info.Fragment = Convert.ToBoolean(isFragment);

            if (!string.IsNullOrEmpty(hideName))
                info.HideName = Convert.ToBoolean(hideName);

            if (!string.IsNullOrEmpty(skipMap))
                info.SkipExpandFor = skipMap;
                

            if (!string.IsNullOrEmpty(outPutAsValue))
                info.Value = outPutAsValue;


            if (!string.IsNullOrEmpty(isMultiDim))
                info.MultiDimArray = Convert.ToBoolean(isMultiDim);


            if (!string.IsNullOrEmpty(isHidden))
                info.Hidden = Convert.ToBoolean(isHidden);

            if (!string.IsNullOrEmpty(noRoot))
                info.NoRoot = Convert.ToBoolean(noRoot);


            if (!string.IsNullOrEmpty(func))
                info.Function = func;

            if (!string.IsNullOrEmpty(hideParent))
                info.HideParentNode = Convert.ToBoolean(hideParent);

            if (!string.IsNullOrEmpty(limit))
                info.Limit = Convert.ToInt32(limit);

            // A lineage id is kept only when there is a source column to hold it; otherwise it is
            // dropped.
            if (!string.IsNullOrEmpty(lin))
                if(info.SourceColumnInfo!=null)
                    info.SourceColumnInfo.LineageId = Convert.ToInt32(lin);

            // Set before the map type is inferred below, because that step reads IncludeAll.
            if (inputTo == "*")
                info.IncludeAll = true;

            // An unknown DatasetId throws; a found dataset is marked Used.
            if (!string.IsNullOrEmpty(dataSetId))
            {
                 info.SourceDataset = map.Datasets.Find(ds => ds.Id == dataSetId);
                if (info.SourceDataset == null)
                {
                    throw new Exception(string.Format(@"DatasetId '{0}' on Colum '{1}' element is wrong. DatasetId not Found!", dataSetId, info.OutputAs));
                }
                else
                {
                    info.SourceDatasetId = dataSetId;
                    info.SourceDataset.Used = true;
                }
            }

            // An unrecognised type name becomes Notset rather than throwing.
            if (!string.IsNullOrEmpty(dataType))
                info.DataType = GetDataTypeFromString(dataType);

            if (!string.IsNullOrEmpty(dsJoin))
                info.IncludeDownStream = Convert.ToBoolean(dsJoin);

            if (!string.IsNullOrEmpty(parDataSetId))
            {
                // As with the detail dataset, an unknown parent id is a hard error here.
                info.ParentDataset = map.Datasets.Find(ds => ds.Id == parDataSetId);
                if (info.ParentDataset == null)
                    throw new Exception(string.Format(@"ParentDatasetId '{0}' on Colum '{1}' element is wrong. ParentDatasetId not Found!", parDataSetId, info.OutputAs));
                info.ParentDatasetId = parDataSetId;
                info.ParentDataset.Used = true;
            }

            // An explicit MapType must be one of four names. Otherwise a map with a DatasetId
            // becomes a DocArray when its input is "*", a pipe list or empty, and a ValueArray for
            // one named column. Example: DatasetId "Lines" with InputTo "Qty" gives ValueArray,
            // and with "*" gives DocArray. With neither, MapType keeps its default.
            if (!string.IsNullOrEmpty(mapType))
            {
                info.MapType = GetMapType(mapType);
            }
            else if (!string.IsNullOrEmpty(dataSetId))
            {
                
                 if (info.IncludeAll || ( (inputTo!=null) && inputTo.Contains(MapFileLoader.SPLIT_CHAR)) || string.IsNullOrEmpty(inputTo))
                   info.MapType = MapType.DocArray;
                 else
                   info.MapType = MapType.ValueArray;
            }

            return info;
        }


        /// <summary>
        /// Matches the Datetime, Bool, Null, Number and String names regardless of case, so
        /// "NUMBER" gives Number. Empty or unknown names give Notset.
        /// </summary>
        private static MappingDatatype GetDataTypeFromString(string type)
        {
            if (string.IsNullOrEmpty(type)) { return MappingDatatype.Notset; }

            //Check for simple cases
            type = type.ToLowerInvariant();

            if (type == MappingDatatype.Datetime.ToString().ToLowerInvariant())
                return MappingDatatype.Datetime;

            if (type == MappingDatatype.Bool.ToString().ToLowerInvariant())
                return MappingDatatype.Bool;

            if (type == MappingDatatype.Null.ToString().ToLowerInvariant())
                return MappingDatatype.Null;

            if (type == MappingDatatype.Number.ToString().ToLowerInvariant())
                return MappingDatatype.Number;

            if (type == MappingDatatype.String.ToString().ToLowerInvariant())
                return MappingDatatype.String;

            return MappingDatatype.Notset;
        }


        /// <summary>
        /// Matches the DocArray, ValueArray, Element and Attribute names regardless of case. The
        /// only caller passes non-empty values.
        /// </summary>
        static MapType GetMapType(string m)
        {
            m = m.ToLowerInvariant();

            if (m == MapType.DocArray.ToString().ToLowerInvariant())
            {
                return MapType.DocArray;
            }

            if (m == MapType.ValueArray.ToString().ToLowerInvariant())
            {
                return MapType.ValueArray;
            }

            if (m == MapType.Element.ToString().ToLowerInvariant())
            {
                return MapType.Element;
            }

            if (m == MapType.Attribute.ToString().ToLowerInvariant())
            {
                return MapType.Attribute;
            }

            // Unlike an unknown data type, an unknown map type fails the whole load.
            throw new Exception("Invalid Map Type Found: " + m);
        }


        /// <summary>
        /// Load the relation qualifiers from Mapping XML file.
        /// </summary>
        /// <param name="node">Relationship Element</param>
        /// <param name="map">Mapping Object</param>
        static void RelationLoad(System.Xml.XmlNode node, MapInfo map)
        {
            //Parent

            string parDatasetId = XmlHelper.ReadAttributeSafe(node, "ParentDatasetId");
            // A missing parent or child id is allowed only when at most one dataset exists; in
            // that case no relation is added.
            string childDatasetId = XmlHelper.ReadAttributeSafe(node, "ChildDatasetId");

            if (string.IsNullOrEmpty(parDatasetId)){
                if (map.Datasets != null)
                {
                    if (map.Datasets.Count>1)
                    {
                        throw new Exception(@"Relationship 'ParentDatasetId' is mising or empty! Since Multiple datasets defined relations between them need to be ectablished!");
                    }
                }
                return;
            }

            if (string.IsNullOrEmpty(childDatasetId))
            {
                if (map.Datasets != null)
                {
                    if (map.Datasets.Count > 1)
                    {
                        throw new Exception(@"Relationship 'ChildDatasetId' is mising or empty! Since Multiple datasets defined relations between them need to be ectablished!");
                    }
                }
                return;
            }


            // The ids are looked up without a check, so an unknown id leaves ParentDataset or
            // ChildDataset null instead of throwing.
            RelationshipInfo info = new RelationshipInfo(map);
            info.ParentDataset = map.Datasets.Find(o => o.Id == parDatasetId);
            info.ChildDataset = map.Datasets.Find(o => o.Id == childDatasetId);
            
            map.Relations.Add(info);

            string uniqeKeyList = XmlHelper.ReadAttributeSafe(node, "JoinColumns");

            // JoinColumns takes precedence: when it is set, Column child elements are ignored.
            if (!string.IsNullOrEmpty(uniqeKeyList))
            {
                string[] keys = uniqeKeyList.Split(MapFileLoader.SPLIT_CHAR.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                // Reached when the attribute holds only separators, such as "|" or "||".
                if (keys.Length==0)
                {
                    throw new Exception("When Please define columns inside JoinColumns Attribute!");
                }

                // Each name joins the same column on both sides, so "Id|Code" gives the keys Id=Id
                // and Code=Code.
                foreach (var dsName in keys)
                {
                    info.JoinKeys.Add(new JoinKey() { 
                        ChildColumnInfo = new KeyColumnInfo(dsName) {LineageId = 0 }, 
                        ParentColumnInfo = new KeyColumnInfo(dsName) {LineageId = 0 } //Must set 0 otherwise actual case code will never work
                    });
                }
            }
        
            else
            {

                // Without JoinColumns, each Column child gives one key with its own parent and
                // child names; other child elements are skipped.
                foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "Column")
                    {
                        string parentColStr = XmlHelper.ReadAttribute(childNode, "ParentColumn");
                        string childColStr = XmlHelper.ReadAttribute(childNode, "ChildColumn");
                        string dataType = XmlHelper.ReadAttributeSafe(childNode, "DataType");
                        string colSize = XmlHelper.ReadAttributeSafe(childNode, "ColumnSize");

                        string parLin = string.Empty;
                        string childLin = string.Empty;

                        // Input ids are read only in pipeline mode, which is why LoadMapInternal
                        // sets EnableInputSupport before this pass.
                        if (map.EnableInputSupport)
                        {
                            parLin = XmlHelper.ReadAttributeSafe(childNode, "ParentColumnInputId");
                            childLin = XmlHelper.ReadAttributeSafe(childNode, "ChildColumnInputId");
                        }

                        JoinKey ji = new JoinKey() { ChildColumnInfo = new KeyColumnInfo(childColStr), ParentColumnInfo = new KeyColumnInfo(parentColStr) };

                        if (map.EnableInputSupport)
                        {
                            if (!string.IsNullOrEmpty(childLin))
                                ji.ChildColumnInfo.LineageId = Convert.ToInt32(childLin);

                            if (!string.IsNullOrEmpty(parLin))
                                ji.ParentColumnInfo.LineageId = Convert.ToInt32(parLin);
                        }

                        // Type and size are parsed once on the child side and copied to the
                        // parent, so both ends of a key get the same values.
                        if (!string.IsNullOrEmpty(dataType))
                        {
                            ji.ChildColumnInfo.SetType(dataType);
                            ji.ParentColumnInfo.ColumnType = ji.ChildColumnInfo.ColumnType;
                        }

                        if (!string.IsNullOrEmpty(colSize))
                        {
                            ji.ChildColumnInfo.ColumnSize = Convert.ToInt32(colSize);
                            ji.ParentColumnInfo.ColumnSize = ji.ChildColumnInfo.ColumnSize;
                        }

                        info.JoinKeys.Add(ji);
                    }
                }
            }

        }

        /// <summary>
        /// Loads the table information from input .xmap>Dataset[X] XML node
        /// </summary>
        /// <param name="node">root node being processed in this method</param>
        /// <param name="map">Pass the reference of MAP object to fill the information</param>
        static void ConnectionLoad(System.Xml.XmlNode node, MapInfo map)
        {
            //Get Connection Info
            string tableName = XmlHelper.ReadAttributeSafe(node, "TableName");
            // Reads one Dataset element. Absent numeric and boolean attributes default to 0 and
            // false, while present ones go through Convert, which throws on malformed values.
            string prescreenedLookup = XmlHelper.ReadAttributeSafe(node, "ServerSideLookup");
            string conStr = XmlHelper.ReadAttributeSafe(node, "ConnectionString");
            string dsName = XmlHelper.ReadAttributeSafe(node, "ConnectionName");
            string conId = XmlHelper.ReadAttributeSafe(node, "ConnectionId");
            string limit = XmlHelper.ReadAttributeSafe(node, "Limit");
            string dsType = XmlHelper.ReadAttributeSafe(node, "IsMain");
            string inputId = XmlHelper.ReadAttributeSafe(node, "InputId");
            string rowNode = string.Empty;
            string mapPref = string.Empty;

            // Row element name and prefix are read only for XML maps.
            if (map.Format == FileFormat.Xml)
            {
                mapPref = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_Prefix);
                rowNode = XmlHelper.ReadAttributeSafe(node, MapXmlConstant.Column_Row_Element);
            }
            

            

            string readFrmInput = XmlHelper.ReadAttributeSafe(node, "ReadFromInput");
            string sqlcmd = XmlHelper.ReadNodeValueSafe(node);

            // TableName is required for every dataset, even one that reads from input.
            if (string.IsNullOrEmpty(tableName))
            {
                throw new Exception(@"TableName attribute missing or not set!");
            }

            bool mainDataSet = false;

            if (!string.IsNullOrEmpty(dsType))
            {
                mainDataSet = Convert.ToBoolean(dsType);
            }

            int limitRows = 0;

            if (!string.IsNullOrEmpty(limit))
            {
                limitRows = Convert.ToInt32(limit);
            }

            int datasetInputId = 0;

            if (!string.IsNullOrEmpty(inputId))
            {
                datasetInputId = Convert.ToInt32(inputId);
            }
            

            bool readFromInput = false;

            if (!string.IsNullOrEmpty(readFrmInput))
            {
                readFromInput = Convert.ToBoolean(readFrmInput);
            }

            // A dataset read from a database needs its command text; one that reads from input may
            // leave it empty.
            if (!readFromInput)
            {
                if (string.IsNullOrEmpty(sqlcmd))
                {
                    throw new Exception("Sql is missing or Query (in SqlCommand element) is NOT defined! If you wish to input data from text input then set ReadFromInput to True.");
                }
            }

            // TableName goes to the constructor, while the command text goes to TableOrSqlCommand,
            // which ValidateDataset checks later.
            DatasetInfo info = new DatasetInfo(map, tableName, mainDataSet)
            {
                TableOrSqlCommand = sqlcmd,
                Connection = new MapConnection()
                {
                    ConnectionId = conId,
                    ConnectionName = dsName,
                    ConnectionString = conStr
                },
                IsMain = mainDataSet,
                Limit = limitRows,
                ReadFromInput = readFromInput,
                InputId = datasetInputId,
                RowElementName = rowNode,
                RowElementPrefix = mapPref
            };

            // ServerSideLookup is set only when the attribute is present; otherwise DatasetInfo's
            // own default stands.
            bool preScreened = false;
            if (!string.IsNullOrEmpty(prescreenedLookup))
            {
                preScreened = Convert.ToBoolean(prescreenedLookup);
                info.ServerSideLookup = preScreened;
            }

            // Datasets are appended in document order, and MapInfo.MainDataset falls back to the
            // first one when none is marked main.
            map.DatasetsAdd(info);
        }
    }
}
