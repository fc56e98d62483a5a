/*
 * A node in a tree of column mappings. Each ColumnMapInfo says how one output item is produced:
 * from a source column, from a literal Value, or from nested child maps. Each node links to its
 * Parent so lookups can climb the tree. The Function setter derives three flags from placeholder
 * text, and GetFunctionValue later uses those flags to rewrite a column value. ValidateForErrors
 * checks this node against its ParentMap and then recurses into every child. FindSourceDataset and
 * LoadRelationshipInfo fall back to ancestors or the map's main dataset when this node sets
 * nothing itself. Children should be attached through ColumnMapsAdd or ColumnMapsInsert so their
 * Parent is set.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TelriTor.Common.Data.MapFile
{
    public class ColumnMapInfo : MapItemBase, ISupportValidation
    {
        public bool IncludeAll
        {
            get { return _includeAll; }
            set { _includeAll = value; }
        }

        #region Fields

        bool _includeAll;
        bool _hasFunctionTemplate;

        public bool HasFunctionTemplate
        {
            get { return _hasFunctionTemplate; }
            private set { _hasFunctionTemplate = value; }
        }

        bool _hasFunction;

        public bool HasFunction
        {
            get { return _hasFunction; }
            private set { _hasFunction = value; }
        }

        bool _hasFunctionValue;

        public bool HasFunctionValue
        {
            get { return _hasFunctionValue; }
            private set { _hasFunctionValue = value; }
        }

        String _function;

        public String Function
        {
            get { return _function; }
            set
            {
                _function = value;
                // HasFunctionValue is true when the text contains the value placeholder anywhere.
                // For example, "upper({$value$})" gives HasFunctionValue true, HasFunction true
                // and HasFunctionTemplate false.
                HasFunctionValue = value != null ? value.Contains("{$value$}") : false;
                // A null or empty function, or one that is exactly the bare placeholder, counts as
                // no function, because it would only pass the value through unchanged.
                HasFunction = !String.IsNullOrEmpty(value) && value != "{$value$}";
                // A template needs both the value placeholder and the "<<" marker. For example,
                // "<<{$value$},x>>" sets all three flags.
                HasFunctionTemplate = value != null ? (value.Contains("{$value$}") && value.Contains("<<")) : false;
            }
        }

        bool _noRoot;

        public bool NoRoot
        {
            get { return _noRoot; }
            set { _noRoot = value; }
        }

        ColumnMapInfo _parent;

        public ColumnMapInfo Parent
        {
            get { return _parent; }
            private set { _parent = value; }
        }

        List<ColumnMapInfo> _columnMaps;

        public List<ColumnMapInfo> ColumnMaps
        {
            get { return _columnMaps; }
            private set { _columnMaps = value; }
        }

        KeyColumnInfo _sourceColumnInfo;

        public KeyColumnInfo SourceColumnInfo
        {
            get { return _sourceColumnInfo; }
            set { _sourceColumnInfo = value; }
        }

        public String SourceColumn
        {
            get
            {
                // Null when no SourceColumnInfo is attached; IsBound relies on this to treat the
                // map as unbound.
                return SourceColumnInfo == null ? null : SourceColumnInfo.ColumnName;
            }
        }

        public int SourceColumnIndex
        {
            // Returns -1 when there is no SourceColumnInfo, and the setter silently drops the
            // index in that case.
            get { return SourceColumnInfo == null ? -1 : SourceColumnInfo.ColumnIndex; }
            set { if (SourceColumnInfo != null)SourceColumnInfo.ColumnIndex = value; }
        }

        /// <summary>
        /// Looks only at this map's own RowElementName; the dataset default used by
        /// DefaultRowElementNameIfNotSet does not count here.
        /// </summary>
        public bool IsRowElementSet
        {
            get
            {
                if (String.IsNullOrEmpty(RowElementName))
                    return false;
                return true;
            }
        }

        String _outputAs;

        public String OutputAs
        {
            // Falls back to the source column name when no explicit output name is set, so it is
            // null only when both are missing.
            get { return String.IsNullOrEmpty(_outputAs) == true ? SourceColumn : _outputAs; }
            set { _outputAs = value; }
        }

        bool _arrayDim;

        public bool TreatAsArray
        {
            get { return _arrayDim; }
            set { _arrayDim = value; }
        }

        bool _mdArray;

        public bool MultiDimArray
        {
            get { return _mdArray; }
            set { _mdArray = value; }
        }

        String _value;

        public String Value
        {
            get { return _value; }
            set { _value = value; }
        }

        bool _fragment;

        public bool Fragment
        {
            get { return _fragment; }
            set { _fragment = value; }
        }

        bool _hideName;

        public bool HideName
        {
            get { return _hideName; }
            set { _hideName = value; }
        }

        String _skipExpandFor;

        public String SkipExpandFor
        {
            get { return _skipExpandFor; }
            set { _skipExpandFor = value; }
        }

        bool _hd;

        public bool Hidden
        {
            get { return _hd; }
            set { _hd = value; }
        }

        bool _hideParentNode = false;

        public bool HideParentNode
        {
            get { return _hideParentNode; }
            set { _hideParentNode = value; }
        }

        DatasetInfo _sourceDataset;

        public DatasetInfo SourceDataset
        {
            get { return _sourceDataset; }
            set { _sourceDataset = value; }
        }

        string _sourceDatasetId;

        public string SourceDatasetId
        {
            get { return _sourceDatasetId; }
            set { _sourceDatasetId = value; }
        }

        string _parentDatasetId;

        public string ParentDatasetId
        {
            get { return _parentDatasetId; }
            set { _parentDatasetId = value; }
        }

        DatasetInfo _parentDataset;

        public DatasetInfo ParentDataset
        {
            get { return _parentDataset; }
            set { _parentDataset = value; }
        }

        BoolType _doNotOutputEmptyArrayProperty;

        public BoolType DoNotOutputEmptyArrayProperty
        {
            get { return _doNotOutputEmptyArrayProperty; }
            set { _doNotOutputEmptyArrayProperty = value; }
        }

        BoolType _doNotOutputEmptyNestedProperty;

        public BoolType DoNotOutputEmptyNestedProperty
        {
            get { return _doNotOutputEmptyNestedProperty; }
            set { _doNotOutputEmptyNestedProperty = value; }
        }

        MapType _mapType;

        public MapType MapType
        {
            get { return _mapType; }
            set { _mapType = value; }
        }

        RelationshipInfo _relation;

        public RelationshipInfo Relation
        {
            get { return _relation; }
            set { _relation = value; }
        }

        string _format;

        public string Format
        {
            get { return _format; }
            set { _format = value; }
        }

        int _limit;

        public int Limit
        {
            get { return _limit; }
            set { _limit = value; }
        }

        MappingDatatype _dataType;

        public MappingDatatype DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }
        #endregion

        /// <summary>
        /// The parent link is set directly here. The child list starts empty, and DataType starts
        /// as Notset, which IsStatic does not treat as an explicit null.
        /// </summary>
        public ColumnMapInfo(MapInfo mapinfo, ColumnMapInfo parentColMap)
            : base(mapinfo)
        {
            this.Parent = parentColMap;
            this.ColumnMaps = new List<ColumnMapInfo>();
            this.DataType = MappingDatatype.Notset;
        }

        /// <summary>
        /// The Function setter tests the same literal texts as these constants, so changing a
        /// constant alone would put the flags and GetFunctionValue out of step.
        /// </summary>
        public const String PLACEHOLDER_VALUE = "{$value$}";
        public const String PLACEHOLDER_DIRECT_START = "<<";
        public const String PLACEHOLDER_DIRECT_END = ">>";

        /// <summary>
        /// A null input returns null. When the function has the placeholder, the value is
        /// substituted into it first. A template is then passed to the helper for
        /// "&lt;&lt;...&gt;&gt;" handling. A function without the placeholder is wrapped as
        /// "&lt;&lt;value,function&gt;&gt;" and handled the same way. Any other function returns
        /// the substituted text as is. Examples: Function "upper({$value$})" with "ab" returns
        /// "upper(ab)"; Function "upper" with "ab" hands "&lt;&lt;ab,upper&gt;&gt;" to the helper.
        /// </summary>
        public string GetFunctionValue(string val)
        {
            if (val == null) return null;

            if (HasFunctionValue) val = this.Function.Replace(PLACEHOLDER_VALUE, val);
            if (HasFunctionTemplate) return StringHelper.ReplacePlaceHoldersDirectOnly(val); //Replace with value then handle actual escape
            if (!HasFunctionValue) return StringHelper.ReplacePlaceHoldersDirectOnly(PLACEHOLDER_DIRECT_START + val + "," + this.Function + PLACEHOLDER_DIRECT_END); //User has skipped placeholder
            return val;
        }

        /// <summary>
        /// Produces short debugging text such as "Name srcCustId Count2 DSRC:orders". Only the
        /// parts that are present are appended, and there is no space between "src" and the column
        /// name.
        /// </summary>
        public override string ToString()
        {
            String outputElement = this.OutputAs;

            if (SourceColumn != null) outputElement += " src" + SourceColumn;
            if (ColumnMaps.Count > 0) outputElement += " Count" + ColumnMaps.Count;
            if (this.SourceDataset != null) outputElement += " DSRC:" + SourceDataset.Id;

            return outputElement;
        }

        #region Validation
        /// <summary>
        /// Clears this map's earlier errors and records every new problem found on the map itself.
        /// Then it validates the whole subtree and returns false if any node failed.
        /// </summary>
        public bool ValidateForErrors()
        {
            bool valid = true;
            this.ResetError();

            // Resolves the dataset by climbing ancestors and then falling back to the main
            // dataset, so a child with no dataset of its own is checked against an inherited one.
            DatasetInfo srcDs = FindSourceDataset();

            //Column not found in selected dataset
            if (srcDs != null && SourceColumnInfo != null)
            {
                if (srcDs.ReadFromInput)
                {
                    // Static items carry a literal value rather than column data, so their column
                    // is not checked against the input.
                    if (!IsStatic)
                    {
                        Dictionary<int, KeyColumnInfo> cols2 = srcDs.AvailableColumnsByLineage;
                        Dictionary<string, KeyColumnInfo> cols1 = srcDs.AvailableColumns;
                        // The name check runs first. The lineage check runs only when the name was
                        // found and the map uses lineage, so a missing name produces only one
                        // error.
                        if (cols1 != null && !cols1.ContainsKey(SourceColumnInfo.ColumnName))
                        {
                            SetError(String.Format("Column '{0}' is not available in Dataset '{1}' from Input {2}", SourceColumn, srcDs.Id, srcDs.InputId));
                            valid = false;
                        }
                        else if (cols2 != null && ParentMap.UseLineage)
                        {
                            if (!cols2.ContainsKey(SourceColumnInfo.LineageId))
                            {
                                SetError(String.Format("Column '{0}'({1}) is not available in Dataset '{2}' from Input {3}", SourceColumn, SourceColumnInfo.LineageId, srcDs.Id, srcDs.InputId));
                                valid = false;
                            }
                        }
                    }
                }
            }

            // srcDs is null here only when no ancestor and no main dataset supplied one. A dataset
            // id that was named but not resolved is then reported.
            if (srcDs == null && ParentMap.EnableInputSupport == false)
            {
                if (!String.IsNullOrEmpty(SourceDatasetId))
                {
                    SetError(String.Format("Dataset does not exists {0} for {1}", SourceDatasetId, SourceColumn));
                    valid = false;
                }
            }

            // Relations are checked only with input support on. The parent side is checked only
            // while valid is still true, and valid includes the earlier column errors, so an
            // earlier failure skips the parent-side check.
            if (Relation != null && ParentMap.EnableInputSupport)
            {
                Relation.ResetError();

                valid = relationErrorcheck(Relation.ChildDataset, Relation, valid, true);

                if (valid)
                {
                    valid = relationErrorcheck(Relation.ParentDataset, Relation, valid, false);
                }

            }

            // Arrays in a map with more than one dataset need both a source dataset and a parent
            // dataset, and the two must not share the same id.
            if ((MapType == TelriTor.Common.Data.MapFile.MapType.DocArray || MapType == TelriTor.Common.Data.MapFile.MapType.ValueArray) && ParentMap != null && !ParentMap.IsSingleDataset)
            {
                if (SourceDataset == null)
                {
                    SetError(String.Format("Source Dataset missing for array '{0}'", OutputAs));
                    valid = false;
                }

                if (ParentDataset == null)
                {
                    SetError(String.Format("Parent Dataset path missing for array '{0}'", OutputAs));
                    valid = false;
                }

                // The self-reference test compares the stored id strings, not the dataset objects.
                if (SourceDataset != null && ParentDataset != null)
                    if (ParentDatasetId == SourceDatasetId)
                    {
                        SetError(String.Format("Self reference not supported for '{0}'", OutputAs));
                        valid = false;
                    }
            }

            //Recursive call
            if (ColumnMaps != null)
                foreach (ColumnMapInfo cl in ColumnMaps)
                {
                    // The non-short-circuit & makes every child run its validation and record its
                    // own errors, even after an earlier failure.
                    valid = valid & cl.ValidateForErrors();
                }

            return valid;
        }

        /// <summary>
        /// For each join key, it picks the child-side or parent-side column according to isChildDs.
        /// The column must exist by name in ds, and also by lineage id when the map uses lineage.
        /// Each failure is written to both the relation and this map. It returns the incoming valid
        /// flag, forced to false on any failure.
        /// </summary>
        private bool relationErrorcheck(DatasetInfo ds, RelationshipInfo relation, bool valid, bool isChildDs)
        {
            if (ds != null)
            {
                var availCols1 = ds.AvailableColumns;
                // A missing name dictionary becomes an empty one, so every join column then fails
                // the name check instead of raising an error here.
                if (availCols1 == null) availCols1 = new Dictionary<string, KeyColumnInfo>();
                var availCols2 = ds.AvailableColumnsByLineage;

                foreach (JoinKey k in relation.JoinKeys)
                {

                    KeyColumnInfo col = k.ChildColumnInfo;
                    if (!isChildDs) col = k.ParentColumnInfo;


                    if (col != null)
                    {

                        // The empty branches are the passing cases; only the final else records an
                        // error.
                        if (ParentMap.UseLineage && availCols2.ContainsKey(col.LineageId) && availCols1.ContainsKey(col.ColumnName))
                        {

                        }
                        else if (!ParentMap.UseLineage && availCols1.ContainsKey(col.ColumnName))
                        {

                        }
                        else
                        {
                            String lineageInfo = String.Empty;
                            if (ParentMap.UseLineage) lineageInfo = String.Format(" LineageId:{0}?", col.LineageId);
                            String err = String.Format("Column '{1}' is not valid on Relation in '{0}' Array ({2})", OutputAs, col.ColumnName, lineageInfo);
                            relation.SetError(err);
                            SetError(err);
                            valid = false;
                        }
                    }
                    else
                    {
                        String err = String.Format("Relation was not set for '{0}' Array", OutputAs);
                        relation.SetError(err);
                        SetError(err);
                        valid = false;
                    }
                }
            }
            else
            {
                // A missing dataset is reported with the same message as a join key that has no
                // column.
                String err = String.Format("Relation was not set for '{0}' Array", OutputAs);
                relation.SetError(err);
                SetError(err);
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// Returns this map's own dataset if it has one, otherwise the nearest ancestor's,
        /// otherwise the map's main dataset. For example, a grandchild with no dataset whose parent
        /// has none and whose grandparent uses "orders" resolves to "orders".
        /// </summary>
        public DatasetInfo FindSourceDataset()
        {
            DatasetInfo retDataset = this.SourceDataset;
            if (retDataset == null)
            {
                if (Parent != null)//Bubble up
                {
                    var p = Parent;
                    var ds = p.SourceDataset;
                    while (p != null)
                    {
                        if (ds != null) break;
                        p = p.Parent;
                        if (p != null) ds = p.SourceDataset;
                    }
                    //Parent null just return main
                    if (ds == null)
                        retDataset = ParentMap.MainDataset;
                    else
                        retDataset = ds;
                }
                else//Return main
                {
                    retDataset = ParentMap.MainDataset;
                }
            }
            return retDataset;
        }

        #endregion

        /// <summary>
        /// Does nothing and returns the given relation when one is passed in or when this map has
        /// no SourceDataset.
        /// </summary>
        public RelationshipInfo LoadRelationshipInfo(DataRowView dataRow, bool useDataRow, RelationshipInfo relation, MapInfo mapInfo)
        {
            ColumnMapInfo currentMap = this;

            if (relation == null)
            {
                if (currentMap.SourceDataset != null)
                {
                    String childDs = currentMap.SourceDataset.Id;
                    String parentDs;

                    if (currentMap.ParentDataset != null)
                        parentDs = currentMap.ParentDataset.Id;
                    else
                        parentDs = String.Empty;


                    // With no parent dataset configured, the parent id comes from the current
                    // row's table name when reading from a DataRowView, or otherwise from the main
                    // dataset id.
                    if (String.IsNullOrEmpty(parentDs))
                    {

                        if (useDataRow)
                            parentDs = dataRow.DataView.Table.TableName;
                        else
                            parentDs = mapInfo.MainDataset.Id;
                    }

                    // FindLast makes the later of two matching relations win. If nothing matches,
                    // null is stored on Relation as well as returned.
                    relation = mapInfo.Relations.FindLast(r => r.ParentDataset.Id == parentDs && r.ChildDataset.Id == childDs);
                    currentMap.Relation = relation;
                }
            }

            return relation;
        }


        public void ColumnMapsAdd(ColumnMapInfo newMap)
        {
            // The Parent setter is private, so this method and ColumnMapsInsert are how a child
            // gets its parent link. FindSourceDataset's climb up the tree depends on that link.
            newMap.Parent = this; //Important
            ColumnMaps.Add(newMap);
        }

        public void ColumnMapsInsert(int idx2, ColumnMapInfo newMap)
        {
            newMap.Parent = this; //Important
            ColumnMaps.Insert(idx2, newMap);
        }

        /// <summary>
        /// Copies the lineage id of the input column with the same name onto SourceColumnInfo. It
        /// uses the given dataset or this map's own one. It returns quietly when there is no
        /// dataset or the map is unbound, and throws when the dataset exposes no input columns or
        /// lacks the name.
        /// </summary>
        public void UpdateLineageInfo(DatasetInfo dsDefault)
        {
            if (dsDefault == null)
                dsDefault = this.SourceDataset;

            if (dsDefault == null)//For some kind of Hierarchical structure (e.g.XMl/JSON) which do not have any datasource
                return;

            if (IsUnbound)
                return;

            if (dsDefault.AvailableColumns == null || dsDefault.AvailableColumns.Count <= 0)
                throw new Exception("Failed to find input column. To find column we need provide valid input datatset first");

            KeyColumnInfo col = null;

            // IsUnbound returned earlier, so SourceColumn is a non-empty name at this point.
            if (dsDefault.AvailableColumns.ContainsKey(this.SourceColumn))
            {
                col = dsDefault.AvailableColumns[this.SourceColumn];
            }

            if (col == null)
            {
                throw new Exception("Failed to find column '" + this.SourceColumn + "' sure Input already attached to correct dataset");
            }

            this.SourceColumnInfo.LineageId = col.LineageId;
        }

        /// <summary>
        /// Bound means both a SourceColumnInfo and a non-empty column name are present.
        /// </summary>
        public bool IsBound
        {
            get
            {
                if (SourceColumnInfo != null)
                {
                    return !String.IsNullOrEmpty(SourceColumn);
                }
                else
                    return false;
            }
        }

        public bool IsUnbound
        {
            get { return !IsBound; }
        }


        /// <summary>
        /// True only for an unbound leaf that has either a literal Value or an empty Value with
        /// DataType Null. For example, an unbound leaf with an empty Value and DataType Notset is
        /// not static.
        /// </summary>
        public bool IsStatic
        {
            get
            {
                if (IsUnbound)
                {
                    if (ColumnMaps == null || ColumnMaps != null && ColumnMaps.Count <= 0)
                    {
                        if (String.IsNullOrEmpty(Value))
                            return DataType == MappingDatatype.Null;
                        else
                            return true;
                    }
                }

                return false;
            }
        }

        bool _includeDownStream;

        public bool IncludeDownStream
        {
            get { return _includeDownStream; }
            set { _includeDownStream = value; }
        }

        String _rowElement;

        public String RowElementName
        {
            get { return _rowElement; }
            set { _rowElement = value; }
        }

        /// <summary>
        /// Returns this map's own row element name if set, otherwise its SourceDataset's name
        /// (which defaults to "row"), otherwise an empty string.
        /// </summary>
        public string DefaultRowElementNameIfNotSet
        {
            get
            {
                if (!String.IsNullOrEmpty(RowElementName))
                    return RowElementName;

                if (this.SourceDataset != null)
                    return this.SourceDataset.RowElementName;
                else
                    return String.Empty;
            }
        }

        bool _isCData;

        public bool OutputAsCData
        {
            get { return _isCData; }
            set { _isCData = value; }
        }

        String _prefix;

        public String Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        String _ns;

        public String NamespaceUri
        {
            get { return _ns; }
            set { _ns = value; }
        }
    }

}
