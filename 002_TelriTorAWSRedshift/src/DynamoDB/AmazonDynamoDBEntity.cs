// Amazon DynamoDB item and attribute of the NoSQL engine, written from their callers (the NoSQL
// components, AmazonNoSQLFactory) the way AzureTableEntity/AzureTableColumn serve Azure tables.
// Attribute values are AWSSDK.DynamoDBv2's AttributeValue.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Amazon.DynamoDBv2.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;

namespace TelriTor.AWS.Storage
{
    /// <summary>
    /// One attribute. A read value becomes the CLR value of its DynamoDB type (S text, N a long or a
    /// double, BOOL, B bytes; maps, lists and sets their JSON text).
    /// </summary>
    public class AmazonDynamoDBColumn : NoSQLColumnBase, INoSQLColumn
    {
        public AmazonDynamoDBColumn(string columnName, object value) : base(columnName, value)
        {
            Value = value;
            ClrType = value == null ? typeof(string) : value.GetType();
            DtsType = GetSsisType(null);
            ValueForSsis = GetValueForSsis(DtsType, value, true);
        }

        public AmazonDynamoDBColumn(string columnName, AttributeValue value) : this(columnName, FromAttributeValue(value))
        {
            _attributeValue = value;
        }

        // The value as read (or built from a document), kept so maps and lists are written back as such.
        readonly AttributeValue _attributeValue;

        public object Value { get; private set; }

        public bool SysCol { get; set; }

        public Type GetType(string type)
        {
            return ClrType;
        }

        public SsisDataType GetSsisType(string type)
        {
            return Value is byte[] ? SsisDataType.DT_IMAGE : GetSsisTypeFromClrType(ClrType.FullName, Value);
        }

        static object FromAttributeValue(AttributeValue v)
        {
            if (v.NULL) return null;
            if (v.S != null) return v.S;
            if (v.N != null) return ParseNumber(v.N);
            if (v.IsBOOLSet) return v.BOOL;
            if (v.B != null) return v.B.ToArray();
            return ToJToken(v).ToString(Formatting.None);
        }

        static object ParseNumber(string n)
        {
            long l;
            if (long.TryParse(n, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
            return double.Parse(n, CultureInfo.InvariantCulture);
        }

        internal static JToken ToJToken(AttributeValue v)
        {
            if (v.IsMSet) return new JObject(v.M.Select(kv => new JProperty(kv.Key, ToJToken(kv.Value))));
            if (v.IsLSet) return new JArray(v.L.Select(ToJToken));
            if (v.SS.Count > 0) return new JArray(v.SS);
            if (v.NS.Count > 0) return new JArray(v.NS.Select(ParseNumber));
            var value = FromAttributeValue(v);
            return value == null ? JValue.CreateNull() : new JValue(value);
        }

        /// <summary>
        /// The DynamoDB value of a CLR value: numbers as N, bool as BOOL, bytes as B, null as NULL,
        /// dates as ISO text, anything else as its text.
        /// </summary>
        public static AttributeValue ToAttributeValue(object value)
        {
            if (value == null || value is DBNull) return new AttributeValue { NULL = true };
            if (value is bool) return new AttributeValue { BOOL = (bool)value };
            if (value is byte[]) return new AttributeValue { B = new MemoryStream((byte[])value) };
            if (value is DateTime) return new AttributeValue(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
            if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
                return new AttributeValue { N = Convert.ToString(value, CultureInfo.InvariantCulture) };
            return new AttributeValue(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public AttributeValue ToAttributeValue()
        {
            return _attributeValue ?? ToAttributeValue(Value);
        }
    }

    /// <summary>
    /// One item: its attributes by name. ToString gives the item as JSON.
    /// </summary>
    public class AmazonDynamoDBEntity : NoSQLEntity, INoSQLEntity
    {
        public AmazonDynamoDBEntity()
        {
        }

        public AmazonDynamoDBEntity(Dictionary<string, AttributeValue> item)
        {
            foreach (var kv in item)
                AddProperty(new AmazonDynamoDBColumn(kv.Key, kv.Value));
        }

        /// <summary>
        /// An item from a JSON document (the document column of the destination): each property an
        /// attribute, objects and arrays as maps and lists.
        /// </summary>
        public static AmazonDynamoDBEntity FromJson(string json)
        {
            var entity = new AmazonDynamoDBEntity();
            foreach (var p in JObject.Parse(json).Properties())
                entity.AddProperty(p.Value.Type == JTokenType.Object || p.Value.Type == JTokenType.Array
                    ? new AmazonDynamoDBColumn(p.Name, ToAttributeValue(p.Value))
                    : new AmazonDynamoDBColumn(p.Name, ((JValue)p.Value).Value));
            return entity;
        }

        static AttributeValue ToAttributeValue(JToken token)
        {
            if (token.Type == JTokenType.Object)
                return new AttributeValue { M = ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToAttributeValue(p.Value)) };
            if (token.Type == JTokenType.Array)
                return new AttributeValue { L = token.Select(ToAttributeValue).ToList() };
            return AmazonDynamoDBColumn.ToAttributeValue(((JValue)token).Value);
        }

        public IEnumerable<INoSQLColumn> GetPropertiesWithoutSysProps()
        {
            return GetProperties();
        }

        public Dictionary<string, AttributeValue> ToItem()
        {
            return GetProperties().Cast<AmazonDynamoDBColumn>().ToDictionary(c => c.ColumnName, c => c.ToAttributeValue());
        }

        public override string ToString()
        {
            return new JObject(ToItem().Select(kv => new JProperty(kv.Key, AmazonDynamoDBColumn.ToJToken(kv.Value)))).ToString(Formatting.None);
        }
    }
}
