/*
 * A Windows Forms base for column-mapping dialogs that fills lazy-loading combo boxes with the
 * columns of a child dataset and a parent dataset. Subclasses set the dataset fields, the
 * connections and the map info, and the Init methods then give each combo a delegate that fetches
 * its columns. When input support is on, columns come from a dataset's AvailableColumns; otherwise
 * they are read through a live connection by running the dataset's table or SQL command after
 * placeholder substitution. Child column info is cached until ResetChildColumns clears it, and
 * both column-info fetches lock on one shared object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TelriTor.Common.Data;
using TelriTor.Common.Data.MapFile;
using TelriTor.Common.UI.Controls.ImageComboBox;
using TelriTor.Common.UI.Controls;

namespace TelriTor.Common.UI.Controls.MappingDesigner
{
    public class AddColumnMapBase : Form
    {
        //Used for master child config data mapping (we need actual column info in dataset object not proxy object)
        protected ColumnMapInfo _parentColWithDataset = null;
        
        //Use in MasterDetail mode
        /// <summary>
        /// Display attributes from main dataset in child dataset mode
        /// </summary>
        protected bool _editForAttribute = false;

        protected bool _loading = false;
        protected bool _edit = false;
        
        protected ColumnMapInfo _colInfo;
        protected ColumnMapInfo _parentColInfo;
        /// <summary>
        /// Dataset whose columns feed the child combos; its TableOrSqlCommand is read without a
        /// null check, so it must be set before any fetch that runs through a connection.
        /// </summary>
        protected DatasetInfo _colDatasetChild;
        protected DatasetInfo _colDatasetParent;

        protected MapInfo _mapInfo;


        private List<ColumnMapInfo> _colInfoList;
        public List<ColumnMapInfo> ColumnMapInfoList
        {
            get { return _colInfoList; }
            set { _colInfoList = value; }
        }

        
        public ColumnMapInfo ColumnMapInfo
        {
            get { return _colInfo; }
        }

        public MapInfo MapInfo
        {
            get { return _mapInfo; }
        }

        /// <summary>
        /// Connections searched by DatasetInfo.FindConnection to find the live connection that
        /// belongs to a dataset.
        /// </summary>
        protected List<MapConnection> _connections;

        protected IDbConnection _liveConnectionChild;
        protected IDbConnection _liveConnectionParent;

        /// <summary>
        /// Resolves which dataset an attribute column comes from and the connection to read it
        /// through. With input support on, it takes the parent column's source dataset or falls
        /// back to the main dataset, and returns a new, unopened SqlConnection rather than a stored
        /// one. Otherwise it tries the source dataset, then the main dataset, and returns null when
        /// neither has a match in _connections.
        /// </summary>
        protected IDbConnection GetLiveConnectionForAttribute(ColumnMapInfo parentColInfoWithDs, out DatasetInfo colDataset)
        {
            colDataset = null;
            MapConnection conn;
            DatasetInfo ds;
            MapConnection connx;

            if (MapInfo.EnableInputSupport)
            {

                

                    if (parentColInfoWithDs != null)
                    {

                        if (parentColInfoWithDs.SourceDataset != null)
                        {
                            colDataset = parentColInfoWithDs.SourceDataset;
                        }
                    }

                    if (colDataset == null && MapInfo != null)
                    {
                        colDataset = MapInfo.MainDataset;
                    }

                    return new System.Data.SqlClient.SqlConnection();
            }
            if (parentColInfoWithDs != null)
            {

                if (parentColInfoWithDs.SourceDataset != null)
                {
                    // Only a source dataset with a connection configured is used; if
                    // FindConnection finds no match, colDataset stays set and the main dataset is
                    // tried next.
                    if (parentColInfoWithDs.SourceDataset != null && parentColInfoWithDs.SourceDataset.Connection != null)
                    {
                        conn = parentColInfoWithDs.SourceDataset.FindConnection(_connections);
                        colDataset = parentColInfoWithDs.SourceDataset;

                        if (conn != null)
                            return conn.LiveConnection;
                    }
                }
                
            }

            // Fallback to the main dataset; colDataset is set to it even when no connection is
            // found and null is returned.
            if (MapInfo != null)
            {

                ds = MapInfo.MainDataset;

                if (ds != null)
                {
                    connx = ds.FindConnection(_connections);
                    colDataset = ds;

                    if (connx != null)
                        return connx.LiveConnection;
                }
            }

           
            return null;
        }

        /// <summary>
        /// Cached child column info; null means it is not loaded yet.
        /// </summary>
        private IEnumerable<KeyColumnInfo> _columnsInfoChild;
        

        protected void ResetChildColumns()
        {
            _columnsInfoChild = null;
        }


        /// <summary>
        /// Returns the cache when it is filled; otherwise loads the columns from AvailableColumns
        /// or by running the evaluated command on _liveConnectionChild, then caches them. A null
        /// result leaves the cache empty, so the next call tries again.
        /// </summary>
        protected IEnumerable<KeyColumnInfo> GetColumnsInfoChildDataset()
        {
            lock (lockThis)
            {
                if (_columnsInfoChild != null) return _columnsInfoChild;

                if (MapInfo != null && MapInfo.EnableInputSupport)
                {
                    _columnsInfoChild = GetColumnsDataInputSupport(_colDatasetChild, MapInfo);
                }
                else
                {
                    _columnsInfoChild = DataHelper.GetColumnsForCommandInfo(_liveConnectionChild,
                        GetEvaluatedSql(_colDatasetChild.TableOrSqlCommand), _editForAttribute);
                }

                return _columnsInfoChild;
            }
        }

        /// <summary>
        /// When the map has a ReadVariableFunction, the SQL goes through
        /// StringHelper.ReplacePlaceHolders with the #REPLACE_PARENT_COL( and ) delimiters and the
        /// ? marker, so placeholders are resolved before any columns are read. Without a map or
        /// that function, the text is returned unchanged.
        /// </summary>
        private string GetEvaluatedSql(string sql)
        {

            if (MapInfo != null)
            {
                if (MapInfo.ReadVariableFunction != null)
                {
                    sql = StringHelper.ReplacePlaceHolders(
                           MapInfo.ReadVariableFunction, null,
                           sql
                           , null,
                           "#REPLACE_PARENT_COL(", //begin
                           ")", //end
                           "?", //parameterized 
                           true); 
                }
            }
            
            return sql;
        }

        /// <summary>
        /// Returns the values of the dataset's AvailableColumns, or null when the dataset has none;
        /// no connection is used.
        /// </summary>
        static IEnumerable<KeyColumnInfo> GetColumnsDataInputSupport(DatasetInfo dataset, MapInfo mapInfo)
        {
            if (dataset.AvailableColumns != null)
                return dataset.AvailableColumns.Values;
            return null;
        }

        /// <summary>
        /// Unlike the child variant, parent columns are not cached, so each call fetches them
        /// again.
        /// </summary>
        protected IEnumerable<KeyColumnInfo> GetColumnsInfoParentDataset()
        {
            lock (lockThis)
            {
                if (this.MapInfo != null)
                {
                    if (this.MapInfo.EnableInputSupport)
                    {
                        return GetColumnsDataInputSupport(_colDatasetParent, this.MapInfo);
                    }
                }

                return DataHelper.GetColumnsForCommandInfo(_liveConnectionParent,
                    GetEvaluatedSql(_colDatasetParent.TableOrSqlCommand), _editForAttribute);
            }

        }

        /// <summary>
        /// Returns only names; the KeyColumnInfo list from the out parameter is discarded.
        /// </summary>
        protected IEnumerable<string> GetColumnNamesChildDataset()
        {
            List<KeyColumnInfo> cols;
            return DataHelper.GetColumnsForCommand(_liveConnectionChild, GetEvaluatedSql(_colDatasetChild.TableOrSqlCommand), _editForAttribute, out cols);
        }

        protected IEnumerable<string> GetColumnNamesParentDataset()
        {
            List<KeyColumnInfo> cols;
            // The attribute flag is always false here, while the child variant passes
            // _editForAttribute.
            return DataHelper.GetColumnsForCommand(_liveConnectionParent, GetEvaluatedSql(_colDatasetParent.TableOrSqlCommand), false, out cols);
        }

        /// <summary>
        /// Order of preference: the dataset-bearing parent column, then _parentColInfo's source
        /// dataset, then the map's main dataset.
        /// </summary>
        protected DatasetInfo GetSelectedParentDataset()
        {
            if (_parentColWithDataset != null)
            {
                return _parentColWithDataset.SourceDataset;
            }
            else
            {
                if (_parentColInfo != null && _parentColInfo.SourceDataset != null) return _parentColInfo.SourceDataset;
                return MapInfo.MainDataset;
            }
        }

       

        /// <summary>
        /// Shared by both column-info getters so that two fetches don't fill the child cache at the
        /// same time.
        /// </summary>
        object lockThis = new object();
        
        /// <summary>
        /// Always uses column-info mode, so the combo gets the list style and the image and group
        /// settings. With forceLoad the data loads at once and selectedColInfo is selected.
        /// </summary>
        protected void InitColumnInfosForChildDataset(LazyLoadCombo combo, bool pipelineMode = true, bool forceLoad = false, KeyColumnInfo selectedColInfo = null)
        {
            LazyLoadColInfosInternal(() => GetColumnsInfoChildDataset(), combo, true, forceLoad,  selectedColInfo) ;
        }

        protected void InitColumnInfosForParentDataset(LazyLoadCombo combo, bool pipelineMode = true, bool forceLoad = false, KeyColumnInfo selectedColInfo = null)
        {
            LazyLoadColInfosInternal(() => GetColumnsInfoParentDataset(), combo, true, forceLoad, selectedColInfo);
        }

        /// <summary>
        /// Name mode sets up a plain combo with only the "(None)" entry added.
        /// </summary>
        protected void InitColumnNamesForChildDataset(LazyLoadCombo combo, bool pipelineMode = false)
        {
            LazyLoadColInfosInternal(() => GetColumnNamesChildDataset(), combo);
        }
        protected void InitColumnNamesForParentDataset(LazyLoadCombo combo, bool pipelineMode = false)
        {
            LazyLoadColInfosInternal(() => GetColumnNamesParentDataset(), combo);
        }


        /// <summary>
        /// Sets up the combo with an error callback that shows the message through
        /// UIHelper.ShowException, the fetch delegate and a "(None)" entry. Without forceLoad
        /// nothing is fetched here, and the delegate is kept for the combo's own loading.
        /// </summary>
        private void LazyLoadColInfosInternal(Func<object> getData, LazyLoadCombo combo, bool colInfoMode = false, bool forceLoad = false, KeyColumnInfo selectedColInfo = null)
        {
            if (colInfoMode)
            {
                combo.SetListStyle();
                combo.InitLazyCombo(
                    errMsg => TelriTor.Common.UI.UIHelper.ShowException(errMsg),
                    getData,
                    "(None)",
                    "Image=1005",
                    "Group=1");
            }
            else
            {
                combo.InitLazyCombo(
                    errMsg => TelriTor.Common.UI.UIHelper.ShowException(errMsg),
                      getData,
                    "(None)");
            }


            if (forceLoad)
            {
                combo.LoadData(innerModeDefaultItem: true, pipelineMode: true, selectedKey: selectedColInfo);
                // Selection is applied after loading because it matches against the items that
                // loading has just filled in.
                SetSelectedComboItem(combo, selectedColInfo);
            }

        }

        /// <summary>
        /// Selects the first item whose KeyColumnInfo has the same LineageId or the same ColumnName
        /// as the one passed. Example: for Qty (lineage 9) and items [(None), Price(5), Qty(9)],
        /// index becomes 2. Input that isn't a KeyColumnInfo, or no match, leaves the selection
        /// unchanged.
        /// </summary>
        protected static void SetSelectedComboItem(LazyLoadCombo combo, object innerInfo)
        {

            KeyColumnInfo keyInfoPassed = innerInfo as KeyColumnInfo;

            if (keyInfoPassed != null)
            {

                int index = -1;
                int counter = 0;
                foreach (ImageComboBoxItem c in combo.Items)
                {
                    object item = c.Item;

                    if (item is KeyColumnInfo)
                    {
                        KeyColumnInfo keyInfo = (KeyColumnInfo)item;
                        if (keyInfo.LineageId == keyInfoPassed.LineageId || keyInfo.ColumnName == keyInfoPassed.ColumnName)
                        {
                            index = counter;
                            break;
                        }
                    }

                    // Counts every item, including entries that aren't KeyColumnInfo, so that
                    // index stays aligned with combo.Items.
                    counter++;
                }

               

                if (index >= 0)
                {
                    combo.CloseDropDown();
                    combo.SelectedIndex = index;
                    
                  
                }

            }


        }




    }
}
