/*
 * Links a parent and child dataset of a map and prepares the child's ADO.NET command to fetch only
 * rows matching the current parent. It builds a WHERE clause over the join keys, adds one typed
 * parameter per key and rewrites the query text in place, then sets a flag so later calls leave
 * the command alone. The two DataView properties hold ADO.NET views of each side.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Text;

namespace TelriTor.Common.Data.MapFile
{
    public class RelationshipInfo : MapItemBase, ISupportValidation
    {   //Parent (Department) | Child(Employee)
        public bool Loaded = false;

        public RelationshipInfo(MapInfo mapinfo) : base(mapinfo)
        {
            JoinKeys = new List<JoinKey>();
        }

        DatasetInfo _parent;
        public DatasetInfo ParentDataset
        {
            get { return _parent; }
            set { _parent = value; }
        }

        DatasetInfo _child;
        public DatasetInfo ChildDataset
        {
            get { return _child; }
            set { _child = value; }
        }
        /// <summary>
        /// Created empty in the constructor and settable only inside the class, so keys are added
        /// to this list rather than replacing it.
        /// </summary>
        List<JoinKey> _joinkeys;

        public List<JoinKey> JoinKeys
        {
            get { return _joinkeys; }
            private set { _joinkeys = value; }
        }

        DataView _parentAdonetDataView;

        public DataView ParentAdonetDataView
        {
            get { return _parentAdonetDataView; }
            set { _parentAdonetDataView = value; }
        }
        DataView _childAdonetDataView;

        public DataView ChildAdonetDataView
        {
            get { return _childAdonetDataView; }
            set { _childAdonetDataView = value; }
        }

        public override string ToString()
        {
            return ParentDataset?.ToString() + "<-" + ChildDataset?.ToString();
        }



        /// <summary>
        /// Clears earlier errors via ResetError and always returns true; no check is made here.
        /// </summary>
        public bool ValidateForErrors()
        {
            bool ret = true;
            ResetError();
            bool isSqlConn = this.ParentMap.EnableInputSupport;
            return ret;
        }

        public void InitCommandParametersForChildDataset(IDbCommand cmd)
        {
            RelationshipInfo _this = this;
            DatasetInfo datasetInfo = _this.ChildDataset;
            // Runs once per child dataset: the flag set at the end stops the query from being
            // wrapped a second time.
            if (datasetInfo == null || datasetInfo.AdonetCommandInitialized)
                return;

            StringBuilder _paraStringBegin = new StringBuilder();
            int i = 0;
            foreach (JoinKey key in _this.JoinKeys)
            {
                // Example with keys DeptId and Region: a SQL client command gets "DeptId = @DeptId
                // and Region = @Region", while OleDb or ODBC gets "DeptId = ? and Region = ?",
                // whose positional markers line up because parameters are added in the same key
                // order.
                if (i > 0) _paraStringBegin.Append(" and ");

                //For OleDb this should be '?'
                if ((cmd is OleDbCommand) || (cmd is OdbcCommand))
                {
                    _paraStringBegin.AppendFormat("{0} = ?", key.ChildColumn);
                }
                else
                {
                    _paraStringBegin.AppendFormat("{0} = @{0}", key.ChildColumn);
                }

                ++i;


                if (!datasetInfo.AdonetCommandInitialized)
                {
                    // Without a command this returns before the flag is set, so the query is not
                    // rewritten and a later call tries again.
                    if (datasetInfo.AdonetCommand == null)
                        return;

                    var pParam = datasetInfo.AdonetCommand.Parameters.Add(InitCommandParameter(datasetInfo.AdonetCommand, key.ChildColumn, datasetInfo, key.ChildColumnInfo.ColumnType, key.ChildColumnInfo.ColumnSize));
                }
            }

            if (!datasetInfo.AdonetCommandInitialized)
            {
                // A query is wrapped as a derived table and filtered with WHERE; a plain table name
                // becomes SELECT * FROM that table.
                if (DataHelper.IsQuery(datasetInfo.TableOrSqlCommand))
                {
                    // Example: "SELECT Id FROM Emp" becomes "SELECT * FROM (SELECT Id FROM Emp)
                    // ChildQuery WHERE DeptId = @DeptId".
                    datasetInfo.TableOrSqlCommand = string.Format("SELECT * FROM ({0}) ChildQuery WHERE {1}", datasetInfo.TableOrSqlCommand, _paraStringBegin.ToString());
                }
                else
                {
                    datasetInfo.TableOrSqlCommand = string.Format("SELECT * FROM {0} WHERE {1}", datasetInfo.TableOrSqlCommand, _paraStringBegin.ToString());
                }
                datasetInfo.AdonetCommand.CommandText = datasetInfo.TableOrSqlCommand;
            }

            datasetInfo.AdonetCommandInitialized = true;
        }

        private static IDbDataParameter InitCommandParameter(IDbCommand cmd, string param, DatasetInfo info, Type type, int size)
        {
            IDbDataParameter ret = cmd.CreateParameter();
            // The name is the bare column name, with no @ prefix, even though the named SQL text
            // uses @column.
            ret.ParameterName = param;

            ret.DbType = GetDBType(type);

            // A size of zero or less leaves the provider's default size.
            if (size > 0)
                ret.Size = size;

            return ret;
        }

        /// <summary>
        /// Only Int32, Int64, Double, DateTime and Guid get their own DbType; any other type,
        /// decimal and bool included, is sent as String.
        /// </summary>
        private static DbType GetDBType(Type theType)
        {
            if (theType == typeof(Int32))
                return DbType.Int32;
            if (theType == typeof(Int64))
                return DbType.Int64;
            if (theType == typeof(Double))
                return DbType.Double;
            if (theType == typeof(DateTime))
                return DbType.DateTime;
            if (theType == typeof(Guid))
                return DbType.Guid;


            return DbType.String;
        }
    }
}
