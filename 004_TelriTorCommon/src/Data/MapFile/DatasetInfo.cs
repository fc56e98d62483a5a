/*
 * Describes one dataset of a MapInfo: where its rows come from (table or SQL text, a connection,
 * or a numbered input), the ADO.NET objects used while reading, and how its rows are named. The
 * column dictionaries are fetched from the owning map by InputId on every access, so they follow
 * the map's current input state and are null without a parent map. ValidateForErrors checks the
 * input link only when the map enables input support. Dispose closes LiveConnection once and
 * ignores errors while closing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace TelriTor.Common.Data.MapFile
{
    public class DatasetInfo : MapItemBase, ISupportValidation, IDisposable
    {
        DataTable _dt;
        public DataTable AdonetDataTable
        {
            get { return _dt; }
            set { _dt = value; }
        }

        public Dictionary<String, KeyColumnInfo> AvailableColumns
        {
            get
            {
                if (Parent == null)
                    return null;
                // Each access asks the map again, so callers that read this repeatedly do repeated
                // lookups.
                return Parent.GetInputColumns(InputId);
            }
        }

        public Dictionary<int, KeyColumnInfo> AvailableColumnsByLineage
        {
            get
            {
                if (Parent == null)
                    return null;
                return Parent.GetInputColumnsByLineageId(InputId);
            }
        }

        /// <summary>
        /// Returns 0 for an unknown name. IsColumnFoundInInput treats 0 as not found because it
        /// requires a lineage id above zero.
        /// </summary>
        public int GetLineageIdByName(string name)
        {
            if (AvailableColumns.ContainsKey(name))
                return AvailableColumns[name].LineageId;
            else
                return 0;
        }

        /// <summary>
        /// Only the lineage id is checked; the name argument is not used. A missing map or a
        /// lineage id of zero or less gives false.
        /// </summary>
        public bool IsColumnFoundInInput(string name, int lineageId)
        {
            Dictionary<int, KeyColumnInfo> cols = AvailableColumnsByLineage;
            if (cols != null && lineageId > 0)
            {
                return cols.ContainsKey(lineageId);
            }
            return false;
        }

        public MapInfo Parent
        {
            get { return ParentMap; }
        }

        String _namePrefix;

        public String RowElementPrefix
        {
            get { return _namePrefix; }
            set { _namePrefix = value; }
        }

        /// <summary>
        /// Rows are named "row" unless configured otherwise.
        /// </summary>
        String rowElement = "row";

        public String RowElementName
        {
            get { return rowElement; }
            set { rowElement = value; }
        }

        /// <summary>
        /// The parent map is asserted non-null, and the command type starts as plain text.
        /// </summary>
        public DatasetInfo(MapInfo parent, String id, bool isMain = false)
            : base(parent)
        {
            CommonUtil.AssertNotNull("RubyMap", parent);
            Id = id;
            IsMain = isMain;
            CommandType = CommandType.Text;
        }

        public override string ToString()
        {
            return Id;
        }

        /// <summary>
        /// Errors while closing are swallowed, and the disposed flag makes later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;

            try
            {
                if (LiveConnection != null)
                {
                    LiveConnection.Close();
                }
            }
            catch (Exception)
            {
            }

            _isDisposed = true;
        }

        #region Validation

        /// <summary>
        /// An InputId of 0 counts as unlinked. A non-zero id must match an available input's
        /// ValueAsInt; if the map has no input list, that lookup is skipped and the id passes.
        /// </summary>
        public bool ValidateForErrors()
        {
            bool valid = true;
            ResetError();

            if (Parent.EnableInputSupport)
            {
                if (InputId == 0)
                {
                    SetError(String.Format("Missing InputId link for Dataset '{0}'", Id));
                    valid = false;
                }
                else if (Parent.AvailableInputs != null && Parent.AvailableInputs.Find(n => n.ValueAsInt == InputId) == null)
                {
                    SetError(String.Format("InputId '{0}' doesnt exists in Dataset '{1}'", InputId, Id));
                    valid = false;
                }
            }


            return valid;
        }

        #endregion

        String _id;

        public String Id
        {
            get { return _id; }
            set { _id = value; }
        }

        bool _isMain;

        public bool IsMain
        {
            get { return _isMain; }
            set { _isMain = value; }
        }

        int _limit;

        public int Limit
        {
            get { return _limit; }
            set { _limit = value; }
        }

        //Is SP or SQL stmt
        String _tableORsql;

        public String TableOrSqlCommand
        {
            get { return _tableORsql; }
            set { _tableORsql = value; }
        }

        bool _readFromInput;

        public bool ReadFromInput
        {
            get { return _readFromInput; }
            set { _readFromInput = value; }
        }

        int _inputId;

        public int InputId
        {
            get { return _inputId; }
            set { _inputId = value; }
        }

        bool _used;
        public bool Used
        {
            get { return _used; }
            set { _used = value; }
        }


        bool _srvSideLookup;

        public bool ServerSideLookup
        {
            get { return _srvSideLookup; }
            set { _srvSideLookup = value; }
        }

        public String ConnStr
        {
            get { return Connection == null ? null : Connection.ConnectionString; }
            // The setter writes through to Connection, so a Connection must be assigned before the
            // string is set.
            set { Connection.ConnectionString = value; }
        }

        MapConnection _conn;

        public MapConnection Connection
        {
            get { return _conn; }
            set { _conn = value; }
        }

        CommandType _cmdType;

        public CommandType CommandType
        {
            get { return _cmdType; }
            set { _cmdType = value; }
        }

        DbCommand _command;

        public DbCommand AdonetCommand
        {
            get { return _command; }
            set { _command = value; }
        }

        bool _cmdInitialized;

        public bool AdonetCommandInitialized
        {
            get { return _cmdInitialized; }
            set { _cmdInitialized = value; }
        }

        public IDbConnection LiveConnection;

        bool _loaded;

        public bool Loaded
        {
            get { return _loaded; }
            set { _loaded = value; }
        }

        /// <summary>
        /// Decided by DataHelper from the TableOrSqlCommand text alone.
        /// </summary>
        public bool IsStoredProc
        {
            get
            {
                return DataHelper.IsStoredProc(TableOrSqlCommand);
            }
        }

        bool _isDisposed = false;


        /// <summary>
        /// Returns the first entry whose id, name or connection string matches this dataset's
        /// connection; any one of the three is enough. Returns null when this dataset has no
        /// connection or nothing matches.
        /// </summary>
        public MapConnection FindConnection(List<MapConnection> connections)
        {
            foreach (MapConnection item in connections)
            {
                DatasetInfo ds = this;

                if (ds.Connection != null) //Conn not set case
                {
                    if (ds.Connection.ConnectionId == item.ConnectionId || ds.Connection.ConnectionName == item.ConnectionName || ds.ConnStr == item.ConnectionString)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Delegates to the owning map, which decides which columns count as used by this dataset.
        /// </summary>
        public List<KeyColumnInfo> GetColumnsUsed()
        {
            return Parent.GetColumnsUsed(this);
        }

        /// <summary>
        /// Unlike the ColumnMapInfo version, there is no further fallback: an unset name gives an
        /// empty string.
        /// </summary>
        public string DefaultRowElementNameIfNotSet
        {
            get
            {
                if (!String.IsNullOrEmpty(RowElementName))
                    return RowElementName;
                else
                    return String.Empty;
            }
        }
    }
}
