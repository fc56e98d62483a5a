/*
 * Holds one row of column-name/value pairs in one of two stores: a dictionary by default, or a
 * list that keeps insertion order and allows lookup by ordinal once MaintainInsertionOrder is
 * switched on. Every member checks which store is active, and list-mode lookups scan linearly and
 * return the first matching name. BadSqlDataRow copies a row's values and attaches an error
 * message to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelriTor.Common.Data
{
    public class BadSqlDataRow : SqlDataRow
    {
        string _errMessage;
        /// <summary>
        /// A null row gives an empty row that carries only the message.
        /// </summary>
        public BadSqlDataRow(SqlDataRow row, string err)
        {
            ErrorMessage = err;
            if (row != null)
                AddRange(row);
        }

        public string ErrorMessage { get { return _errMessage; } set { _errMessage = value; } }


    }

    public class SqlDataRow
    {
        public SqlDataRow()
        {
            _dictMap = new Dictionary<string, object>();
        }
        Dictionary<string, object> _dictMap;
        List<KeyValuePair<string, object>> _orderedMap;

        /// <summary>
        /// Switching this on creates an empty list, and every read then uses that list, so it must
        /// be set before values are added: entries already in the dictionary are no longer seen.
        /// Setting it to false does nothing once the list exists.
        /// </summary>
        public bool MaintainInsertionOrder { get { return _orderedMap != null; } set { if (value && _orderedMap == null) _orderedMap = new List<KeyValuePair<string, object>>(); } }

        public int Count { get { if (_orderedMap == null) return _dictMap.Count; else return _orderedMap.Count; } }
        public IEnumerable<string> Keys { get { if (_orderedMap == null) { var d = _dictMap.Keys; return d; } else return _orderedMap.Select(x => x.Key); } }
        public IEnumerable<KeyValuePair<string, object>> KeyValuePairs { get { if (_orderedMap == null) return _dictMap; else return _orderedMap; } }

        /// <summary>
        /// In dictionary mode, a repeated name throws an ArgumentException that names the column;
        /// in list mode, duplicates are appended and later lookups find the first one.
        /// </summary>
        public void Add(string colName, object value)
        {
            try
            {
                if (_orderedMap != null)
                    _orderedMap.Add(new KeyValuePair<string, object>(colName ,value));
                else
                    _dictMap.Add(colName, value);
            }
            catch (ArgumentException exArg)
            {
                throw new ArgumentException("key [" + colName + "] already exist in the row object. " + exArg.Message, exArg);
            }
        }

        public bool ContainsKey(string colname)
        {
            if (_orderedMap != null)
            {
                return _orderedMap.Exists(x => x.Key == colname);
            }
            return _dictMap.ContainsKey(colname);
        }

        public object this[string key]
        {
            get
            {
                // List mode scans the entries in order; a missing key throws KeyNotFoundException,
                // just as the dictionary does.
                if (_orderedMap != null)
                {
                    foreach (var pair in _orderedMap)
                    {
                        if (pair.Key == key)
                            return pair.Value;
                    }
                    throw new KeyNotFoundException(key);
                }
                return _dictMap[key];
            }
            set
            {
                // Assignment replaces the first matching entry in place, keeping its position, or
                // appends a new one; it never throws on an existing key.
                if (_orderedMap != null)
                {
                    for (int i = 0; i < _orderedMap.Count; i++)
                    {
                        if (_orderedMap[i].Key == key)
                        {
                            _orderedMap[i] = new KeyValuePair<string, object>(key, value);
                            return;
                        }
                    }
                    _orderedMap.Add(new KeyValuePair<string, object>(key, value));
                }
                else
                    _dictMap[key] = value;
            }
        }
        public object GetValueSafe(string key)
        {
            bool colfound;
            return GetValueSafe(key, out colfound);
        }

        /// <summary>
        /// Returns null for a missing column; colfound separates that case from a column whose
        /// value is null.
        /// </summary>
        public object GetValueSafe(string key, out bool colfound)
        {
            colfound = false;
            if (_orderedMap != null)
            {
                foreach (var pair in _orderedMap)
                {
                    if (pair.Key == key)
                    {
                        colfound = true;
                        return pair.Value;
                    }
                }
                return null;
            }
            else
            {
                object outVal;
                colfound = _dictMap.TryGetValue(key, out outVal);
                return outVal;
            }
        }


        /// <summary>
        /// A source in list mode switches this row to list mode and copies the values in order.
        /// Otherwise each pair goes through Add, so a name this row already has throws in
        /// dictionary mode.
        /// </summary>
        public void AddRange(SqlDataRow row)
        {
            var rowOrderedMap = row.InternalOrderedMap;
            if (rowOrderedMap != null && rowOrderedMap.Count == row.Count)
            {
                MaintainInsertionOrder = true;
                foreach (var col in rowOrderedMap)
                {
                    Add(col.Key, col.Value);
                }
                return;
            }
            foreach (var col in row.KeyValuePairs)
            {
                Add(col.Key,col.Value); 
            }
        }

        /// <summary>
        /// Returns null, not an empty array, in dictionary mode or when there are no values.
        /// </summary>
        public object[] GetOrderedValues()
        {
            if (_orderedMap == null || _orderedMap.Count == 0) return null;

            var  objs = new object[_orderedMap.Count];
            for (int i = 0; i < _orderedMap.Count; i++)
            {
                objs[i] = _orderedMap[i].Value;
            }
            return objs;
        }

        /// <summary>
        /// Example: with three columns, index 2 returns the last value and index 3 returns null;
        /// dictionary mode always returns null.
        /// </summary>
        public object GetValueByOrdinal(int index)
        {
            if (_orderedMap == null) return null;
            if (index < 0 || index >= _orderedMap.Count) return null;

            return _orderedMap[index].Value;
        }

        /// <summary>
        /// Exposes the live list, not a copy, to the same assembly; it is null in dictionary mode.
        /// </summary>
        internal IList<KeyValuePair<string, object>> InternalOrderedMap { get { return _orderedMap; } }
    }
}
