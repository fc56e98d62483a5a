/*
 * Pairs a parent key column with a child key column so that one relationship can join two
 * datasets. The column names are read through the two KeyColumnInfo objects. ToString renders the
 * pair as "parent -> child".
 */
using System.Data.SqlClient;
using TelriTor.Common.Data;

namespace TelriTor.Common.Data.MapFile
{
    public class JoinKey
    {
        public JoinKey() {
        }

        /// <summary>
        /// Both name properties dereference their column info directly, so reading them before the
        /// info is assigned throws NullReferenceException. ToString uses ?. and tolerates a missing
        /// side.
        /// </summary>
        public string ParentColumn { get { return ParentColumnInfo.ColumnName; } }
        public string ChildColumn { get { return ChildColumnInfo.ColumnName; } }
        private KeyColumnInfo _parentColumnInfo;
        public KeyColumnInfo ParentColumnInfo
        {
            get { return _parentColumnInfo; }
            set { _parentColumnInfo = value; }
        }

        private KeyColumnInfo _childColumnInfo;
        public KeyColumnInfo ChildColumnInfo
        {
            get { return _childColumnInfo; }
            set { _childColumnInfo = value; }
        }

        public override string ToString()
        {
            return ParentColumnInfo?.ToString() + " -> " + ChildColumnInfo?.ToString();
        }
    }
}
