using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelriTor.Common;
using TelriTor.Common.NoSql;

namespace TelriTor.Json
{
    /// <summary>
    /// One JSON document as a row: nested objects become columns named by their dotted path
    /// ({a:{b:1}} gives "a.b"), arrays stay one column holding their JSON text.
    /// </summary>
    public class JsonEntity : NoSQLEntityBase, INoSQLEntity
    {
        public static string ElementScopeSeperator = ".";

        private readonly JObject _doc;
        private readonly JsonFilterInfo _filterInfo;
        private readonly JToken _tokenBeforePivot;

        /// <summary>
        /// An empty text gives a document with no properties.
        /// </summary>
        public JsonEntity(string json, JsonFilterInfo filterInfo)
            : this(json, null, filterInfo, null)
        {
        }

        public JsonEntity(string json, QuerySpecs specs, JsonFilterInfo filterInfo, JToken tokenBeforePivot)
            : this(string.IsNullOrWhiteSpace(json) ? new JObject() : JObject.Parse(json), specs, filterInfo, tokenBeforePivot)
        {
        }

        public JsonEntity(JObject doc, QuerySpecs specs, JsonFilterInfo filterInfo, JToken tokenBeforePivot = null)
        {
            _doc = doc;
            _filterInfo = filterInfo;
            _tokenBeforePivot = tokenBeforePivot;
            _props = new List<INoSQLColumn>();
            SetQuerySpecs(specs);

            if (!CreateRawDocColumn(specs, () => new JsonColumn("$" + RAW_DOC_COL_NAME, JTokenType.Object, ToString())))
            {
                AddColumns(_doc, "");
                SetProperties(_props);
            }
        }

        private void AddColumns(JObject obj, string prefix)
        {
            foreach (var prop in obj.Properties())
            {
                string colName = prefix + prop.Name;
                if (prop.Value.Type == JTokenType.Object)
                {
                    AddColumns((JObject)prop.Value, colName + ElementScopeSeperator);
                    continue;
                }

                if (_colLookup != null && _colLookup.Count > 0 && !_colLookup.ContainsKey(colName))
                    continue;

                if (JsonFilterInfo.ElementScopeFixNeeded(_filterInfo, colName))
                    colName = JsonFilterInfo.FixElementScope(_filterInfo, colName);

                _props.Add(new JsonColumn(colName, prop.Value.Type, GetDotnetValue(prop.Value)));
            }
        }

        /// <summary>
        /// The CLR value of a scalar token; arrays and objects give their compact JSON text, and
        /// JSON null gives null.
        /// </summary>
        public static object GetDotnetValue(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
                return null;

            var val = token as JValue;
            if (val != null)
                return val.Value;

            return token.ToString(Formatting.None);
        }

        /// <summary>
        /// Adds one array item to the single-column text: items are comma separated in order
        /// (counter is 1 for the first), scalars as their text and others as compact JSON.
        /// </summary>
        public static void AppendSingleModeValue(int counter, StringBuilder sb, JToken item)
        {
            if (counter > 1)
                sb.Append(",");
            sb.Append(item is JValue ? System.Convert.ToString(((JValue)item).Value, System.Globalization.CultureInfo.InvariantCulture) : item.ToString(Formatting.None));
        }

        /// <summary>
        /// The name of the single column that holds an array's items: the array's prefix without
        /// its trailing scope separator ("Tags." gives "Tags").
        /// </summary>
        public static string SingleModeColumnName(string prefixWithPropName)
        {
            return (prefixWithPropName ?? "").TrimEnd('.');
        }

        public override string ToString()
        {
            return _doc.ToString(_indent ? Formatting.Indented : Formatting.None);
        }

        INoSQLColumn INoSQLEntity.this[string columnName]
        {
            get { return base[columnName]; }
            set { base[columnName] = value; }
        }
    }
}
