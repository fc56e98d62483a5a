/*
 * Presents a sequence of Record objects through IDataReader, so code written against ADO.NET
 * readers can consume them. Read advances the enumerator and holds its Current row. Every typed
 * getter goes through GetValue and a Convert call. Names, types and ordinals come from the current
 * record's Columns, so schema calls need a current row. FieldCount supplies one when none is
 * present by reading ahead and resetting the enumerator. GetOrdinal builds a name-to-index map
 * once and reuses it until Reload is called with resetLookup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelriTor.Common.Ssis;

namespace TelriTor.Common.Data
{
    public class RecordReader : IDataReader
    {
        private IEnumerator<Record> m_enumerator;
        private Record m_current;
        private Dictionary<string, int> m_lookup;
        private IEnumerable<Record> m_rows;

        public RecordReader(IEnumerable<Record> rows)
        {
            Rows = rows;
            // Current is read before the first MoveNext, when it is not yet a row, so callers must
            // call Read before using the getters.
            m_enumerator = rows.GetEnumerator();
            m_current = m_enumerator.Current;
        }

        public IEnumerable<Record> Rows
        {
            get { return m_rows; }
            private set { m_rows = value; }
        }

        /// <summary>
        /// Swaps in a new sequence and enumerator. The ordinal map is kept unless resetLookup is
        /// true, so reloading rows with a different column layout needs resetLookup to avoid stale
        /// ordinals.
        /// </summary>
        public void Reload(IEnumerable<Record> rows, bool resetLookup = false)
        {
            Rows = rows;
            m_enumerator = rows.GetEnumerator();
            m_current = m_enumerator.Current;
            if (resetLookup)
                m_lookup = null;
        }

        public void Dispose()
        {
        }

        public string GetName(int i)
        {
            return m_current.Columns[i].ExternalColumnName;
        }

        public string GetDataTypeName(int i)
        {
            // Returns the SSIS data type name, such as DT_I4, rather than a database type name.
            return m_current.Columns[i].DataTypeBase.ToString();
        }

        public Type GetFieldType(int i)
        {
            return m_current.Columns[i].DataTypeBase.ToDotnetType();
        }

        public object GetValue(int i)
        {
            return m_current.Values[i];
        }

        public int GetValues(object[] values)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// On first use the map is built, in column order, from the columns of whichever record is
        /// current. A duplicate ExternalColumnName makes Dictionary.Add throw, and an unknown name
        /// makes the final lookup throw KeyNotFoundException.
        /// </summary>
        public int GetOrdinal(string name)
        {
            if (m_lookup == null)
            {
                m_lookup = new Dictionary<string, int>();
                if (m_current == null)
                    throw new Exception("Set RecordReader.Reset() and then call RecordReader.MoveNext() Before calling ANY properties or methods.");

                int c = 0;
                foreach (IColumnInfo column in m_current.Columns)
                {          
                    m_lookup.Add(column.ExternalColumnName, c);
                    c++;
                }
            }

            return m_lookup[name];
        }

        public bool GetBoolean(int i)
        {
            return Convert.ToBoolean(this.GetValue(i));
        }

        public byte GetByte(int i)
        {
            return Convert.ToByte(this.GetValue(i));
        }

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            throw new NotSupportedException();
        }

        public char GetChar(int i)
        {
            return Convert.ToChar(this.GetValue(i));
        }

        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            throw new NotSupportedException();
        }

        public Guid GetGuid(int i)
        {
            // Parses the value's string form, so the stored value may be a Guid or any string the
            // Guid constructor accepts.
            return new Guid(GetString(i));
        }

        public Int16 GetInt16(int i)
        {
            return Convert.ToInt16(this.GetValue(i));
        }

        public Int32 GetInt32(int i)
        {
            return Convert.ToInt32(this.GetValue(i));
        }

        public Int64 GetInt64(int i)
        {
            return Convert.ToInt64(this.GetValue(i));
        }

        public float GetFloat(int i)
        {
            return Convert.ToSingle(this.GetValue(i));
        }

        public double GetDouble(int i)
        {
            return Convert.ToDouble(this.GetValue(i));
        }

        public String GetString(int i)
        {
            return Convert.ToString(this.GetValue(i));
        }

        public Decimal GetDecimal(int i)
        {
            return Convert.ToDecimal(this.GetValue(i));
        }

        public DateTime GetDateTime(int i)
        {
            return Convert.ToDateTime(this.GetValue(i));
        }

        public IDataReader GetData(int i)
        {
            throw new NotSupportedException();
        }

        public bool IsDBNull(int i)
        {
            object val = this.GetValue(i);            
            // Both a C# null and DBNull.Value count as a database null.
            return val == null || val == DBNull.Value;
        }

        public int FieldCount
        {
            get {
                int count = 0;

                // When no row is current, one is read to learn the column count and the enumerator
                // is then reset, so the next Read starts again from the first row. An empty
                // sequence throws here instead of returning 0.
                if (m_current == null)
                {
                    bool rc = this.Read();

                    if (m_current == null)
                        throw new Exception("m_current is null. Call MoveNext() on Enumerator first time or forgot to call RecordReader.Reload()?");

                    count = m_current.Columns.Count;

                    Reset();
                }
                else
                {
                    count = m_current.Columns.Count;
                }

                return count;
            }
        }

        private void Reset()
        {
            m_current = null;
            // Not every enumerator supports IEnumerator.Reset; the enumerator of a C# iterator
            // method throws NotSupportedException here.
            m_enumerator.Reset();
        }

        object IDataRecord.this[int i]
        {
            get { return this.GetValue(i); }
        }

        object IDataRecord.this[string name]
        {
            get
            {
                int i = this.GetOrdinal(name);
                return this.GetValue(i);
            }
        }


        public void Close()
        {
        }

        public DataTable GetSchemaTable()
        {
            throw new NotSupportedException();
        }

        public bool NextResult()
        {
            // Only one result set is exposed, so there is never a next one.
            return false;
        }

        public bool Read()
        {
            // The result depends on whether Current is non-null rather than on MoveNext's return
            // value, so a null element in the sequence makes Read return false.
            bool rc = m_enumerator.MoveNext();
            m_current = m_enumerator.Current;
            return m_current != null;
        }

        public int Depth
        {
            get { return 0; }
        }

        public bool IsClosed
        {
            get { return false; }
        }

        public int RecordsAffected
        {
            get { return 3; }
        }
    }
}
