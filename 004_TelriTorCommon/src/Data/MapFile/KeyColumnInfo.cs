/*
 * Describes one key column used in a join: its name, position, lineage identity, CLR type and
 * size. Every column starts out as a 255-wide string with no index. ColumnTypeSet records whether
 * a type was chosen explicitly, either through the ColumnType setter or through SetType. Code that
 * consumes the column can use that flag to tell a deliberate type from the default one.
 */
using System;

namespace TelriTor.Common.Data.MapFile
{
    public class KeyColumnInfo
    {
        public KeyColumnInfo(string colName)
        {
            // The default type is written to the backing field rather than through ColumnType, so
            // ColumnTypeSet stays false. The map writer emits DataType and ColumnSize only when
            // that flag is true.
            ColumnSize = 255;
            _colType = typeof(string);
            ColumnName = colName;
            // -1 marks a column whose ordinal position has not been resolved yet.
            ColumnIndex = -1;
        }

        private string _lineageName;
        public string LineageName
        {
            get { return _lineageName; }
            set { _lineageName = value; }
        }

        private int _lineageId;
        public int LineageId
        {
            get { return _lineageId; }
            set { _lineageId = value; }
        }

        private string _colName;
        public string ColumnName
        {
            get { return _colName; }
            set { _colName = value; }
        }

        private bool _colTypeSet;
        public bool ColumnTypeSet
        {
            get { return _colTypeSet; }
            private set { _colTypeSet = value; }
        }
        private Type _colType;
        public Type ColumnType
        {
            get { return _colType; }
            // Any assignment here marks the type as explicit, even when it equals the string
            // default.
            set {
                _colType = value;
                ColumnTypeSet = true;
            }
        }
        
        private int _colSize;
        public int ColumnSize
        {
            get { return _colSize; }
            set { _colSize = value; }
        }

        private int _colIndex;
        public int ColumnIndex
        {
            get { return _colIndex; }
            set { _colIndex = value; }
        }

        public override string ToString()
        {
            return ColumnName;
        }

        /// <summary>
        /// Matching ignores case, so "BIGINT" becomes typeof(long) and "Decimal" becomes
        /// typeof(double). Because it goes through ColumnType, a successful call also sets
        /// ColumnTypeSet. A null argument throws on ToLowerInvariant. Any unlisted name throws, and
        /// the message shows the lowercased name.
        /// </summary>
        public void SetType(string typ)
        {
            typ = typ.ToLowerInvariant();
            switch (typ)
            {
                case "int":
                case "integer":
                    ColumnType = typeof(int);
                    break;
                case "long":
                case "bigint":
                    ColumnType = typeof(long);
                    break;
                case "string":
                    ColumnType = typeof(string);
                    break;
                case "datetime":
                case "default":
                    ColumnType = typeof(DateTime);
                    break;
                case "double":
                case "decimal":
                    ColumnType = typeof(double);
                    break;
                default:
                    throw new Exception("Invalid KeyColumn Type - " + typ + ". It should be int, long, string, datetime, double");
            }
        }
    }
}
