using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace TelriTor.Common.Data.MapFile
{
    /// <summary>
    /// A mapping document: its datasets, the relations between them and the tree of column maps
    /// that shapes the output. MapFileLoader fills it, MapFileGenerator writes it out and
    /// DataExportHelper loads its datasets before rows are exported.
    /// </summary>
    public class MapInfo : ISupportValidation, IDisposable
    {

        /// <summary>
        /// Reads a variable's value for the placeholders in dataset SQL; set by the host, not saved.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Func<string, object> ReadVariableFunction;

        /// <summary>
        /// Attribute for a column map's output name in the map file.
        /// </summary>
        public const string C_ATTR_ALIAS = MapXmlConstant.Column_OutputAs;

        private readonly List<string> _errors = new List<string>();
        private readonly Dictionary<int, Dictionary<string, KeyColumnInfo>> _inputColumns = new Dictionary<int, Dictionary<string, KeyColumnInfo>>();
        private readonly Dictionary<int, Dictionary<int, KeyColumnInfo>> _inputColumnsByLineage = new Dictionary<int, Dictionary<int, KeyColumnInfo>>();
        private bool _isDisposed;

        public MapInfo(FileFormat format)
        {
            Format = format;
            Version = "1";
            Datasets = new List<DatasetInfo>();
            Relations = new List<RelationshipInfo>();
            ColumnMaps = new List<ColumnMapInfo>();
        }

        public FileFormat Format { get; private set; }
        public string Version { get; set; }
        public bool IsSingleDataset { get; set; }

        /// <summary>
        /// Datasets read rows from pipeline inputs (by InputId) instead of a connection.
        /// </summary>
        public bool EnableInputSupport { get; set; }

        /// <summary>
        /// Input columns are matched by lineage id as well as by name.
        /// </summary>
        public bool UseLineage { get; set; }

        public string XmlRootElement { get; set; }

        public List<DatasetInfo> Datasets { get; private set; }
        public List<RelationshipInfo> Relations { get; private set; }
        public List<ColumnMapInfo> ColumnMaps { get; private set; }

        /// <summary>
        /// Inputs a dataset may link to (Value is the input id). Null means any.
        /// </summary>
        public List<ListItem> AvailableInputs { get; set; }

        public RequestDataReaderDelegate RequestDataReaderFunction { get; set; }
        public RequestDataTableDelegate RequestDataTableFunction { get; set; }

        /// <summary>
        /// Connection used for server side lookups of child datasets.
        /// </summary>
        public DbConnection LiveConnection { get; set; }

        public bool DatasetLoaded { get; private set; }
        public bool Initialized { get; private set; }

        /// <summary>
        /// The dataset marked main, else the first one; null when there is none.
        /// </summary>
        public DatasetInfo MainDataset
        {
            get { return Datasets.Find(d => d.IsMain) ?? Datasets.FirstOrDefault(); }
        }

        /// <summary>
        /// True when a child dataset is looked up on the server per parent row.
        /// </summary>
        public bool ServerSideDatasetUsed
        {
            get { return Datasets.Exists(d => !d.IsMain && d.ServerSideLookup); }
        }

        public void DatasetsAdd(DatasetInfo ds)
        {
            Datasets.Add(ds);
        }

        #region Errors

        public bool HasError
        {
            get { return _errors.Count > 0; }
        }

        public void AddError(Exception ex)
        {
            _errors.Add(ex.Message);
        }

        public void ClearErrors()
        {
            _errors.Clear();
        }

        public List<string> GetAllErrorsAsList()
        {
            return new List<string>(_errors);
        }

        /// <summary>
        /// Validates every dataset, relation and column map and collects their errors. Returns
        /// false when any item fails.
        /// </summary>
        public bool ValidateForErrors()
        {
            ClearErrors();
            var items = new List<MapItemBase>();
            foreach (var ds in Datasets)
            {
                ds.ValidateForErrors();
                items.Add(ds);
            }
            foreach (var rel in Relations)
            {
                rel.ValidateForErrors();
                items.Add(rel);
            }
            foreach (var cm in ColumnMaps)
            {
                cm.ValidateForErrors();
                AddSubTree(cm, items);
            }
            foreach (var item in items)
            {
                if (item.HasError && !_errors.Contains(item.ErrorMessage))
                    _errors.Add(item.ErrorMessage);
            }
            return !HasError;
        }

        private static void AddSubTree(ColumnMapInfo cm, List<MapItemBase> items)
        {
            items.Add(cm);
            foreach (var child in cm.ColumnMaps)
                AddSubTree(child, items);
        }

        #endregion

        /// <summary>
        /// Before the map is saved: every bound column map takes the lineage ID of its source
        /// column from the input columns of its dataset (its own, a parent's or the main one).
        /// </summary>
        public void UpdateAttribute()
        {
            var items = new List<MapItemBase>();
            foreach (var cm in ColumnMaps)
                AddSubTree(cm, items);
            foreach (ColumnMapInfo cm in items)
                cm.UpdateLineageInfo(cm.FindSourceDataset());
        }

        #region Input columns

        /// <summary>
        /// Stores the columns of a pipeline input, by name and by lineage id.
        /// </summary>
        public void SetPipleLineInfo(int inputId, Dictionary<string, KeyColumnInfo> colMap, Dictionary<int, KeyColumnInfo> colInfo)
        {
            _inputColumns[inputId] = colMap;
            _inputColumnsByLineage[inputId] = colInfo;
        }

        public Dictionary<string, KeyColumnInfo> GetInputColumns(int inputId)
        {
            Dictionary<string, KeyColumnInfo> cols;
            _inputColumns.TryGetValue(inputId, out cols);
            return cols;
        }

        public Dictionary<int, KeyColumnInfo> GetInputColumnsByLineageId(int inputId)
        {
            Dictionary<int, KeyColumnInfo> cols;
            _inputColumnsByLineage.TryGetValue(inputId, out cols);
            return cols;
        }

        /// <summary>
        /// Source columns of the bound column maps that read from ds, each name once.
        /// </summary>
        public List<KeyColumnInfo> GetColumnsUsed(DatasetInfo ds)
        {
            var ret = new List<KeyColumnInfo>();
            var items = new List<MapItemBase>();
            foreach (var cm in ColumnMaps)
                AddSubTree(cm, items);
            foreach (ColumnMapInfo cm in items)
            {
                if (cm.IsBound && cm.FindSourceDataset() == ds && !ret.Exists(c => c.ColumnName == cm.SourceColumn))
                    ret.Add(cm.SourceColumnInfo);
            }
            return ret;
        }

        #endregion

        #region Loading

        /// <summary>
        /// The rows of a single dataset map become the main dataset's table.
        /// </summary>
        public void SetCurrentDatasetTable(DataTable dt)
        {
            var main = MainDataset;
            if (main == null) return;
            main.AdonetDataTable = dt;
            main.Loaded = true;
        }

        /// <summary>
        /// Sets the column index of every bound column map that reads from ds (the main dataset
        /// when null) to the position of its source column in columns; -1 when it is not there.
        /// </summary>
        public void InitMapIndex(MapInfo map, string[] columns, DatasetInfo ds)
        {
            if (map == null) map = this;
            if (ds == null) ds = map.MainDataset;
            var items = new List<MapItemBase>();
            foreach (var cm in map.ColumnMaps)
                AddSubTree(cm, items);
            foreach (ColumnMapInfo cm in items)
            {
                if (cm.IsBound && cm.FindSourceDataset() == ds)
                    cm.SourceColumnIndex = Array.FindIndex(columns, c => string.Equals(c, cm.SourceColumn, StringComparison.OrdinalIgnoreCase));
            }
            if (map == this) Initialized = true;
        }

        /// <summary>
        /// Loads the child datasets before the main query runs. Datasets read from input come from
        /// RequestDataTableFunction; server side lookups get a command on LiveConnection (or cnn)
        /// that their relation filters per parent row; the others are read whole into a table.
        /// Returns the connection the main query runs on: cnn, else a new opened connection of the
        /// main dataset.
        /// </summary>
        public DbConnection LoadDatasets(CsvGenArgs arg, DbConnection cnn)
        {
            if (cnn == null && !EnableInputSupport && MainDataset != null && MainDataset.Connection != null
                && !string.IsNullOrEmpty(MainDataset.Connection.ConnectionString))
            {
                cnn = MainDataset.Connection.CreateLiveConnection() as DbConnection;
            }

            foreach (var ds in Datasets)
            {
                if (ds.IsMain || ds.Loaded) continue;

                if (ds.ReadFromInput || EnableInputSupport)
                {
                    if (RequestDataTableFunction != null)
                        ds.AdonetDataTable = RequestDataTableFunction(ds.InputId);
                }
                else if (ds.ServerSideLookup || (arg != null && arg.ServerSideLookup))
                {
                    IDbConnection conn = LiveConnection ?? cnn;
                    if (conn != null)
                    {
                        ds.AdonetCommand = (DbCommand)conn.CreateCommand();
                        ds.AdonetCommand.CommandText = ds.TableOrSqlCommand;
                        foreach (var rel in Relations.Where(r => r.ChildDataset == ds))
                            rel.InitCommandParametersForChildDataset(ds.AdonetCommand);
                    }
                }
                else
                {
                    IDbConnection conn = cnn;
                    if (ds.Connection != null && !string.IsNullOrEmpty(ds.Connection.ConnectionString))
                        conn = ds.LiveConnection = ds.Connection.CreateLiveConnection();
                    if (conn != null)
                    {
                        string sql = DataHelper.IsQuery(ds.TableOrSqlCommand) || ds.IsStoredProc
                            ? ds.TableOrSqlCommand
                            : "SELECT * FROM " + ds.TableOrSqlCommand;
                        using (IDbCommand cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = sql;
                            if (arg != null) cmd.CommandTimeout = arg.Timeout;
                            using (IDataReader rdr = cmd.ExecuteReader())
                                ds.AdonetDataTable = DataHelper.ConvertDataReaderToDataTable(rdr);
                        }
                        ds.AdonetDataTable.TableName = ds.Id;
                    }
                }
                ds.Loaded = true;
            }

            DatasetLoaded = true;
            return cnn;
        }

        #endregion

        /// <summary>
        /// Closes the dataset connections and the lookup connection; only the first call acts.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;
            foreach (var ds in Datasets)
                ds.Dispose();
            if (LiveConnection != null)
            {
                try
                {
                    LiveConnection.Close();
                }
                catch (Exception)
                {
                }
            }
        }
    }

    public class CsvMapInfo : MapInfo {
        public CsvMapInfo() : base(FileFormat.Csv) { }
    }
    public class XmlMapInfo : MapInfo { public XmlMapInfo() : base(FileFormat.Xml) { } }

    public class JsonMapInfo : MapInfo
    {
        JsonOutputFormat outputFormat;

        public JsonMapInfo() : base(FileFormat.Json) { }

        public JsonOutputFormat OutputFormat { get { return outputFormat; } set { outputFormat = value; } }
    }
    public static class MapFactory
    {
        /// <summary>
        /// Only Csv, Xml and Json are supported. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static MapInfo CreateMapInstanceFromFileType(FileFormat ff)
        {
            switch (ff)
            {
                case FileFormat.Csv:
                    return new CsvMapInfo();

                case FileFormat.Xml:
                    return new XmlMapInfo();

                case FileFormat.Json:
                    return new JsonMapInfo();
                
                default:
                    throw new ArgumentOutOfRangeException("FileFormat type not supported: " + ff.ToString());
            }
        }

        /// <summary>
        /// Same mapping as above, keyed by mapping document type. Unknown values throw.
        /// </summary>
        public static MapInfo CreateMapInstanceFromDocType(MappingDocumentType ff)
        {
            switch (ff)
            {
                case MappingDocumentType.Xml:
                    return new XmlMapInfo();

                case MappingDocumentType.Json:
                    return new JsonMapInfo();

                case MappingDocumentType.Csv:
                    return new CsvMapInfo();

                default:
                    throw new ArgumentOutOfRangeException("FileFormat type not supported: " + ff.ToString());
            }
        }
    }

}
