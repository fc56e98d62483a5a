/*
 * Keeps a record's columns in a dictionary keyed by column name; the indexer and the Safe helpers
 * return null for a missing name instead of throwing. AddProperty adds one column at a time and
 * throws on a duplicate name. SetProperties adds in bulk, and a later column with the same name
 * replaces the earlier one.
 */
namespace TelriTor.Common.NoSql
{
    using System.Collections.Generic;
    using TelriTor.Common.Ssis;

    public class NoSQLEntity 
    {
        /// <summary>
        /// Uses the default string comparer, so names match case-sensitively.
        /// </summary>
        private readonly Dictionary<string, INoSQLColumn> _dictionary  = new Dictionary<string, INoSQLColumn>();

        public NoSQLEntity()
        {
        }

        public void RemoveAllProperties()
        {
            Dictionary.Clear();
        }

        protected Dictionary<string, INoSQLColumn> Dictionary
        {
            get { return _dictionary; }
        }

        public INoSQLColumn this[string key]
        {
            get
            {
                if (Dictionary.ContainsKey(key))
                {
                    return Dictionary[key];
                }
                return null;
            }
            set
            {
                // Assignment adds or replaces, unlike AddProperty.
                Dictionary[key] = value;
            }
        }

        public INoSQLColumn GetColumnSafe(string key)
        {
            INoSQLColumn item = null;
            if (Dictionary != null)
            {
                bool found = Dictionary.TryGetValue(key, out item);
                return item;
            }
            return item;
        }

        /// <summary>
        /// Returns the column's Value, or null when the key is absent.
        /// </summary>
        public object GetValueSafe(string key)
        {
            INoSQLColumn item = null;
            if (Dictionary != null)
            {
                if (Dictionary.TryGetValue(key, out item))
                {
                    return item.Value;
                }
            }
            return item;
        }

        public bool ContainsKey(string key)
        {
            if (Dictionary == null)
            {
                return false;
            }

            return Dictionary.ContainsKey(key);
        }


        /// <summary>
        /// Returns the dictionary's live value collection, so adding or removing columns while
        /// enumerating it throws.
        /// </summary>
        public IEnumerable<INoSQLColumn> GetProperties()
        {
            return Dictionary.Values;
        }

        public void SetProperties(IEnumerable<INoSQLColumn> props)
        {
            foreach (INoSQLColumn p in props)
            {
                this[p.ColumnName] = p;
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the name is already present.
        /// </summary>
        public void AddProperty(string name, object value, SsisDataType type, int len = 0)
        {
            Dictionary.Add(name, new GenericNoSqlColumn(name, value, type, len));
        }

        public void AddProperty(INoSQLColumn col)
        {
            Dictionary.Add(col.ColumnName, col);
        }
    }
}
