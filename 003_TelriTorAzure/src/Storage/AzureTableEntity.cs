/*
 * Wraps table rows as sets of typed columns so they can move between table storage, JSON text and
 * SSIS data flows. Each AzureTableColumn records a storage type name, a CLR type and an SSIS type.
 * AzureTableEntity keeps every column, including PartitionKey, RowKey and Timestamp, in one inner
 * NoSQLEntity. That store is filled either from a JSON object whose keys may carry an "@Type-"
 * suffix or by ReadEntity from storage. WriteEntity sends back only the non-system columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Xml;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;
using TelriTor.Common.Util;

namespace TelriTor.Azure.Storage
{
    public class AzureTableColumn : NoSQLColumnBase, INoSQLColumn
    {

        public const string ColumnPartionKey = "PartitionKey";

        public const string ColumnRowKey = "RowKey";

        public const string ColumnTimestamp = "Timestamp";

        public const string ColumnETag = "ETag";

        public AzureTableColumn(string columnName, string typeName, object value)
            : base(columnName, value)
        {
            // PartitionKey and RowKey are only flagged; Timestamp is also forced to the DateTime
            // type name, and a string value is parsed with DateTime.Parse under the current
            // culture.
            if (columnName == ColumnPartionKey)
            {
                SysCol = true;
            }
            else if (columnName == ColumnRowKey)
            {
                SysCol = true;
            }
            else if (columnName == ColumnTimestamp)
            {
                SysCol = true;
                typeName = "DateTime";
                if (value is string)
                {
                    // This replaces the local only after the base constructor has received the
                    // original argument, so the parsed value affects ClrType and ValueForSsis but
                    // not what was passed to the base.
                    value = DateTime.Parse(value.ToString());
                }
            }

            DBDataTypeName = typeName;

            // With no type name, the CLR type comes from the value, so a JSON number 5 gives
            // Int32. Otherwise GetType maps the name, and an Edm-prefixed or unknown name yields
            // string.
            if (String.IsNullOrEmpty(typeName) && value != null)
                ClrType = value.GetType();
            else
                ClrType = GetType(typeName);

            // This must follow the ClrType assignment, because GetSsisType reads ClrType.FullName
            // for names without the Edm prefix.
            DtsType = GetSsisType(typeName);

            if (DtsType == SsisDataType.Single && value != null)  // If this is a single we need to get original value (due to defect in OLEDB source it only supports double)
            {
                // OriginalValueBase is overwritten here, so Value afterwards returns the converted
                // value instead of the raw one.
                OriginalValueBase = GetValueForSsis(DtsType, value, true);
                ValueForSsis = OriginalValueBase;
            }
            else
            {
                ValueForSsis = GetValueForSsis(DtsType, value, true);
            }
        }

        /// <summary>
        /// Names from JSON suffixes such as "Edm.Double" use the Edm table; bare names from
        /// ReadEntity such as "Double", and missing names, are resolved from the CLR type and
        /// value.
        /// </summary>
        public SsisDataType GetSsisType(string type)
        {
            if (String.IsNullOrEmpty(type) || !type.StartsWith("Edm"))
                return GetSsisTypeFromClrType(ClrType.FullName, Value);

            return GetSsisTypeFromEdm(type);

        }

        private SsisDataType GetSsisTypeFromEdm(string type)
        {
            // Binary gets the unsupported placeholder type, and Double maps to Single, which sends
            // the constructor down its Single branch. Other Edm names, Edm.String included, are
            // resolved from the value.
            switch (type)
            {
                case "Edm.Binary":
                    return SsisDataType.BlankDummyNotSupp;
                case "Edm.Boolean":
                    return SsisDataType.Boolean;
                case "Edm.DateTime":
                    return SsisDataType.DBDate;
                case "Edm.Double":
                    return SsisDataType.Single;
                case "Edm.Guid":
                    return SsisDataType.Guid;
                case "Edm.Int32":
                    return SsisDataType.Int32;
                case "Edm.Int64":
                    return SsisDataType.Int64;
            }

            return GetSsisDataTypeForString(Value);

        }

        /// <summary>
        /// Listed types get fixed names, and null gives "null", the token GetTypedEdmValue turns
        /// back into null. Anything else uses the short type name, so a double gives "Edm.Double"
        /// and a byte array gives "Edm.Byte[]".
        /// </summary>
        public string ParseType(object val)
        {
            if (val is string)
            {
                return "Edm.String";
            }
            else if (val is int)
            {
                return "Edm.Int32";
            }
            else if (val is DateTime)
            {
                return "Edm.DateTime";
            }
            else if (val is bool)
            {
                return "Edm.Boolean";
            }
            else if (val is long)
            {
                return "Edm.Int64";
            }
            else if (val == null)
            {
                return "null";
            }
            else
            {
                return "Edm." + val.GetType().Name;
            }
        }

        public object Value
        {
            get { return OriginalValueBase; }
        }

        public bool SysCol { get; set; }

        /// <summary>
        /// This overloads the parameterless object.GetType and takes bare names such as the EdmType
        /// text used in ReadEntity; null, empty and unknown names all map to string.
        /// </summary>
        public Type GetType(string type)
        {
            switch (type)
            {
                case "String":
                    return typeof(string);

                case "Int32":
                    return typeof(int);

                case "Int64":
                    return typeof(long);

                case "Double":
                    return typeof(double);

                case "Boolean":
                    return typeof(bool);


                case "DateTime":
                    return typeof(DateTime);

                case "Binary":
                    return typeof(byte[]);


                case "Guid":
                    return typeof(Guid);
            }

            return typeof(string);
        }

        /// <summary>
        /// Converts text to the CLR type named by an Edm type string. isnull wins over the type,
        /// and an unlisted type name throws NotSupportedException.
        /// </summary>
        static object GetTypedEdmValue(string type, string value, bool isnull)
        {
            if (isnull)
                return null;

            if (String.IsNullOrEmpty(type)) //No preserved data type so keep previous type as it is (all value treated string)
                return value;

            switch (type)
            {
                case "Edm.String":
                    return value;

                // Convert.ChangeType throws on text that does not parse or does not fit, for
                // example "300" for Edm.Byte.
                case "Edm.Byte":
                    return Convert.ChangeType(value, typeof(Byte));

                case "Edm.SByte":
                    return Convert.ChangeType(value, typeof(SByte));

                case "Edm.Int16":
                    return Convert.ChangeType(value, typeof(Int16));

                case "Edm.Int32":
                    return Convert.ChangeType(value, typeof(Int32));

                case "Edm.Int64":
                    return Convert.ChangeType(value, typeof(Int64));

                case "Edm.Double":
                    return Convert.ChangeType(value, typeof(Double));

                case "Edm.Single":
                    return Convert.ChangeType(value, typeof(Single));

                case "Edm.Boolean":
                    return Convert.ChangeType(value, typeof(Boolean));

                case "Edm.Decimal":
                    return Convert.ChangeType(value, typeof(Decimal));

                // Round-trip mode keeps the DateTimeKind implied by the text, so a trailing Z
                // yields a UTC value.
                case "Edm.DateTime":
                    return XmlConvert.ToDateTime(value,
                        XmlDateTimeSerializationMode.RoundtripKind);

                case "Edm.Binary":
                    return CryptUtil.ByteArrayFromBase64String(value);

                case "Edm.Guid":
                    return new Guid(value);

                case "null":
                    return null;
            }

            throw new NotSupportedException("Not supported type " + type);
        }



    }

    /// <summary>
    /// The columns live in _entity rather than in fields, so any set of properties can be read and
    /// written.
    /// </summary>
    public class AzureTableEntity : TableEntity, INoSQLEntity
    {


        /// <summary>
        /// Set only by the JSON constructor; when it is non-empty, WriteEntity writes ValueForSsis
        /// instead of Value.
        /// </summary>
        string _json;
        readonly NoSQLEntity _entity = new NoSQLEntity();

        public AzureTableEntity()
        {
        }

        public AzureTableEntity(string json)
        {
            _json = json;

            var ser = new JavaScriptSerializer();
            var dict = ser.Deserialize<Dictionary<string, object>>(json);

            List<INoSQLColumn> props = new List<INoSQLColumn>();

            foreach (var entry in dict)
            {
                string currKey = entry.Key;
                string type = null;

                // In "Price@Type-Edm.Double" the marker sits at index 5, giving the type
                // "Edm.Double" and the name "Price". A key that starts with the marker (index 0)
                // or lacks it keeps its full name and a null type.
                int idx = currKey.IndexOf("@Type-", StringComparison.Ordinal);
                if (idx > 0)
                {
                    type = currKey.Substring(idx + 6);
                    currKey = currKey.Substring(0, idx);
                }
                props.Add(new AzureTableColumn(currKey, type, entry.Value));
            }

            SetProperties(props);

        }
        public static AzureTableEntity FromJson(string json)
        {
            return new AzureTableEntity(json);
        }

        #region INoSQLEntity

        public IEnumerable<INoSQLColumn> GetPropertiesWithoutSysProps()
        {
            return _entity.GetProperties();
        }

        public IEnumerable<INoSQLColumn> GetProperties()
        {
            return _entity.GetProperties();
        }

        public INoSQLColumn this[string key]
        {
            get
            {
                return _entity[key];
            }

            set
            {
                _entity[key] = value;
            }
        }

        public INoSQLColumn GetColumnSafe(string key)
        {
            return _entity.GetColumnSafe(key);
        }
        public object GetValueSafe(string key)
        {
            return _entity.GetValueSafe(key);
        }
        public void AddProperty(INoSQLColumn col)
        {
            _entity.AddProperty(col);
        }
        public void SetProperties(IEnumerable<INoSQLColumn> properties)
        {
            // The columns are put into a list before being stored and scanned, so a lazy sequence
            // is not enumerated twice.
            var propList = properties is List<INoSQLEntity> ? (List<INoSQLColumn>)properties : properties.ToList();
            _entity.SetProperties(propList);

            // When either base key is empty, all three base values are overwritten from matching
            // columns. Those columns need non-null values, and a Timestamp value must be a
            // DateTime or DateTimeOffset, or the cast throws.
            if (String.IsNullOrEmpty(base.PartitionKey) || String.IsNullOrEmpty(base.RowKey))
            {
                foreach (var col in propList)
                {
                    if (col.ColumnName == "PartitionKey") base.PartitionKey = col.ValueForSsis.ToString();
                    else if (col.ColumnName == "RowKey") base.RowKey = col.ValueForSsis.ToString();
                    else if (col.ColumnName == "Timestamp") base.Timestamp = col.ValueForSsis is DateTime ? new DateTimeOffset((DateTime)col.ValueForSsis) : (DateTimeOffset)col.ValueForSsis;
                }
            }
        }

        public void RemoveAllProperties()
        {
            _entity.RemoveAllProperties();
        }
        #endregion

        #region TableEntity Overrides
        /// <summary>
        /// This hides the base property, so code holding the object as a TableEntity sees only the
        /// base value; the setter therefore writes both.
        /// </summary>
        public new string PartitionKey
        {
            get
            {
                return _entity[AzureTableColumn.ColumnPartionKey].Value.ToString();
            }
            set
            {
                _entity[AzureTableColumn.ColumnPartionKey] = new AzureTableColumn(AzureTableColumn.ColumnPartionKey, "String", value) { SysCol = true };
                base.PartitionKey = value;
            }
        }
        public new string RowKey
        {
            get
            {
                return _entity[AzureTableColumn.ColumnRowKey].Value.ToString();
            }

            set
            {
                _entity[AzureTableColumn.ColumnRowKey] = new AzureTableColumn(AzureTableColumn.ColumnRowKey, "String", value) { SysCol = true };
                base.RowKey = value;
            }
        }
        public new DateTimeOffset Timestamp
        {
            get
            {
                // Falls back to the base timestamp whenever looking up or casting the stored value
                // fails, for instance when it holds a DateTime.
                try
                {
                    return (DateTimeOffset)_entity[AzureTableColumn.ColumnTimestamp].Value;
                }
                catch (Exception)
                {
                    return base.Timestamp;
                }
            }

            set
            {
                // The "String" name has no effect, because the column constructor always uses
                // DateTime for the Timestamp column.
                _entity[AzureTableColumn.ColumnTimestamp] = new AzureTableColumn(AzureTableColumn.ColumnTimestamp, "String", value) { SysCol = true };
                base.Timestamp = value;
            }
        }
        public override void ReadEntity(IDictionary<string, EntityProperty> properties, OperationContext operationContext)
        {
            // The columns are rebuilt from scratch, with the system columns taken from the base
            // properties, which must already hold the row's keys and timestamp.
            _entity.RemoveAllProperties();
            _entity[AzureTableColumn.ColumnPartionKey] = new AzureTableColumn(AzureTableColumn.ColumnPartionKey, "String", base.PartitionKey) { SysCol = true };
            _entity[AzureTableColumn.ColumnRowKey] = new AzureTableColumn(AzureTableColumn.ColumnRowKey, "String", base.RowKey) { SysCol = true };
            _entity[AzureTableColumn.ColumnTimestamp] = new AzureTableColumn(AzureTableColumn.ColumnTimestamp, "DateTime", base.Timestamp) { SysCol = true };

            foreach (var currProp in properties)
            {
                var value = currProp.Value;

                // The type name is the EdmType enum text, so EdmType.Int64 gives "Int64", which
                // GetType maps to long.
                _entity[currProp.Key] = new AzureTableColumn(currProp.Key, value.PropertyType + "", value.PropertyAsObject);
            }
        }

        public override IDictionary<string, EntityProperty> WriteEntity(OperationContext operationContext)
        {
            bool useParsedVal = !String.IsNullOrEmpty(_json); //This flag values like GUID, Int, DateTime etc. from string value

            // System columns are left out because the keys and timestamp travel through the base
            // entity. Entities read from storage have an empty _json and write their raw Value.
            return GetProperties()
                   .Where(x => !x.SysCol)
                   .ToDictionary(prop => prop.ColumnName, prop => prop.ToAzureEntityProp(useParsedVal));
        }
        #endregion


        public bool ContainsKey(string key)
        {
            return _entity.ContainsKey(key);
        }
    }
}
