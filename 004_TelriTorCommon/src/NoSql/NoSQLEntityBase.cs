/*
 * Wraps an inner NoSQLEntity and forwards column lookup, indexing, replacement and removal to it,
 * while holding per-query output settings for subclasses. SetQuerySpecs copies the JSON output
 * mode and indent flag from the specs and builds a column-name map. It has to run before
 * CreateRawDocColumn, which reads the copied output mode. In raw-document output mode, a
 * subclass-supplied column is appended to _props and that whole list replaces the entity's
 * columns.
 */
using TelriTor.Common.Util;
using System;
using System.Collections.Generic;

namespace TelriTor.Common.NoSql
{
    public class NoSQLEntityBase
    {
        /// <summary>
        /// Working column list filled by subclasses; CreateRawDocColumn appends to it, so it must
        /// be assigned before that call or Add throws on null.
        /// </summary>
        protected List<INoSQLColumn> _props;
        /// <summary>
        /// Inner entity that actually holds the columns; every accessor below delegates to it.
        /// </summary>
        protected readonly NoSQLEntity _entity = new NoSQLEntity();
        protected JsonColumnOutputMode _outputMode;
        protected bool _indent;
        public const string RAW_DOC_COL_NAME = "RAW_DOCUMENT";
        protected QuerySpecs _specs;
        protected Dictionary<string, string> _colLookup;

        public NoSQLEntityBase()
        {
        }



        protected void SetQuerySpecs(QuerySpecs specs)
        {
            _specs = specs;
            // With null specs the output mode and indent keep their current values, which are the
            // type defaults on a new instance.
            if (specs != null)
            {
                _outputMode = specs.JsonColumnOutputMode;
                _indent = specs.Indent;
            }
            if (_specs != null)
            {
                // Maps each requested column name to itself; Dictionary.Add throws
                // ArgumentException if specs.Columns repeats a name, and with null specs the map
                // is left as it was.
                _colLookup = new Dictionary<string, string>();
                foreach (var c in _specs.Columns)
                {
                    var col = c;
                    _colLookup.Add(col, col);
                }
            }
        }

        public virtual IEnumerable<INoSQLColumn> GetProperties()
        {
            return _entity.GetProperties();
        }


        public virtual bool ContainsKey(string columnName)
        {
            if (_entity == null) return false;
            return _entity.ContainsKey(columnName);
        }

        public INoSQLColumn this[string key]
        {
            get => _entity[key];
            set => _entity[key] = value;
        }

        public virtual INoSQLColumn GetColumnSafe(string key)
        {
            return _entity.GetColumnSafe(key);
        }

        public virtual object GetValueSafe(string key)
        {
            return _entity.GetValueSafe(key);
        }

        public virtual void SetProperties(IEnumerable<INoSQLColumn> properties)
        {
            _entity.SetProperties(properties);
        }

        public virtual void RemoveAllProperties()
        {
            _entity.RemoveAllProperties();
        }

        public virtual IEnumerable<INoSQLColumn> GetPropertiesWithoutSysProps()
        {
            return _entity.GetProperties();
        }

        public virtual void AddProperty(string name, object value, Common.Ssis.SsisDataType type, int len = 0)
        {
            _entity.AddProperty(name, value, type, len);
        }

        public virtual void AddProperty(INoSQLColumn col)
        {
            _entity.AddProperty(col);
        }

        protected bool CreateRawDocColumn(QuerySpecs specs, Func<INoSQLColumn> createNosqlCol)
        {
            var rawMode = _outputMode.IsRawDocMode();
            // Raw handling is chosen either by the copied output mode or by specs.RawMode; if only
            // specs.RawMode is true, the method returns true without adding any column.
            if (rawMode || (specs != null && specs.RawMode))
            {
                if (rawMode)
                {
                    // The factory is invoked only in raw output mode, and the list then replaces
                    // all of the entity's columns through SetProperties.
                    _props.Add(createNosqlCol());
                    SetProperties(_props);
                }
                return true;
            }

            return false;
        }
    }
}
