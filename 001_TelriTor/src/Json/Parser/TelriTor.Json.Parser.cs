/*
 * Binds values from a JSON document to named targets, and lets JSON tokens and CSV rows answer
 * lookups by property name. A JsonParserSetting holds an optional root path and a list of
 * JsonParserMapping entries. Parse reads the inherited source text and narrows it to the root
 * object. It then resolves each mapping's path to a string stored in that mapping, and passes
 * values whose target looks like a scoped variable name to the variable setter.
 * JTokenValueProvider and CsvRowValueProvider implement GetValue over a JSON token and over the
 * current CSV row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelriTor.Common.Web;
using TelriTor.Common.Parser;
using System.Text.RegularExpressions;
using TelriTor.Common;

namespace TelriTor.Json.Parser
{
    /// <summary>
    /// One path-to-target binding. Value is NonSerialized, so a serialized setting carries the
    /// binding definitions but not the last parsed value.
    /// </summary>
    [Serializable]
    public class JsonParserMapping : IParserMapping
    {
        public string Path { get; set; }
        public string Target { get; set; }
        [NonSerialized]
        public object Value;
        public bool Required { get; set; }
        public string Description { get; set; }

        public object GetValue()
        {
            return Value;
        }

        public void SetValue(object val)
        {
            Value = val;
        }
    }

    [Serializable]
    public class JsonParserSetting : ParserSettingBase, IParserSetting 
    {
        public List<JsonParserMapping> Mappings { get; set; }
        public string Path { get; set; }

        public JsonParserSetting()
        {
            Mappings = new List<JsonParserMapping>();
        }

        public JsonParserSetting(bool xmlMode) : this()
        {

        }

        /// <summary>
        /// Returns a snapshot array, so later changes to Mappings do not show in a sequence already
        /// handed out.
        /// </summary>
        public IEnumerable<IParserMapping> GetMappings()
        {
            return Mappings.ToArray();
        }

        /// <summary>
        /// Accepts only JsonParserMapping instances; any other IParserMapping makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public void AddMapping(IParserMapping mapping)
        {
            Mappings.Add((JsonParserMapping)mapping);
        }

        public void Parse()
        {
            using (StringReader sr = new StringReader(_source))
            {
                ParseJson(sr);
            }
        }

        private void ParseJson(StringReader stream)
        {

            //Sample Setting
            //{
            //"Path": "$.Inventory.Items.Water", //Optional root path of content. defatult is "$" i.e Root path
            //"Mappings":
            //    [
            //        { "Path": "FromDate", "Target": "User::MyStart" },
            //        { "Path": "ToDate", "Target": "User::MyEnd" }
            //    ]
            //}

            using (var jr = new JsonTextReader(stream))
            {

                // Lets the reader accept input holding several JSON values one after another
                // instead of rejecting everything after the first.
                jr.SupportMultipleContent = true;
                //Using Newtonjson library it is unable to parse invalid JSON Response but does not give any relevant error message
                //so use some hack to work it around.
                JObject jo = JsonHelper.LoadJObjectFromReader(jr);

                // With a root path set, every mapping path below is resolved relative to that
                // token, which must be a JSON object for the cast to succeed.
                if (!string.IsNullOrEmpty(Path))
                {
                    jo = (JObject)jo.SelectToken(Path);
                }

                foreach (JsonParserMapping m in Mappings)
                {
                    if (!string.IsNullOrEmpty(m.Path))
                    {

                        string selectPath = m.Path;

                        // Relative paths are anchored at the current root: "FromDate" becomes
                        // "$.FromDate", while "$.Inventory.Count" is used unchanged.
                        if (!selectPath.StartsWith("$"))
                            selectPath = "$." + selectPath;


                        JToken tok = jo.SelectToken(selectPath);

                        // A missing token is an error only for required mappings; an optional one
                        // stores an empty string rather than null.
                        if (tok == null && m.Required)
                            throw new Exception("Required property at path [" + selectPath + "] not found");

                        string strValue = string.Empty;

                        // JToken.ToString gives the bare text for a string value (abc, without
                        // quotes) but indented JSON text for objects and arrays.
                        if (tok != null)
                            strValue = ((JToken)tok).ToString();

                        m.SetValue(strValue);



                        // The pattern is unanchored, so any Target containing a scope::name pair
                        // such as User::MyStart is pushed to the setter. Other mappings keep the
                        // value only in the mapping, readable through GetValue.
                        Regex rgVariable = new Regex(@"([a-zA-Z0-9_]+::[a-zA-Z0-9_]+)", RegexOptions.CultureInvariant);

                        if (_variableSetter != null && rgVariable.IsMatch(m.Target))
                            _variableSetter(m.Target, m.GetValue());

                    }
                }
            }
        }

        /// <summary>
        /// Builds a setting from table rows through the inherited helper, which is given the
        /// creator delegate that makes each JsonParserMapping and the list to fill.
        /// </summary>
        public static JsonParserSetting CreateFromDataTable(DataTable dt, string pathRoot)
        {
            JsonParserSetting setting = new JsonParserSetting();

            Func<string, string, bool, string, IParserMapping> creator =
                (path, target, req, desc) => new JsonParserMapping
                {
                    Path = path,
                    Target = target,
                    Required = req,
                    Description = desc
                };

            setting.Mappings = new List<JsonParserMapping>();

            PopulateParserSettingsFromDataTable(dt, pathRoot, setting, creator, setting.Mappings);

            return setting;
        }
    }


    public class JTokenValueProvider : IPropertyValueProvider
    {
        private readonly JToken _token;
        private readonly JsonFilterInfo _filterInfo; // optional

        public JTokenValueProvider(JToken token, JsonFilterInfo filterInfo = null)
        {
            _token = token ?? throw new ArgumentNullException(nameof(token));
            _filterInfo = filterInfo;
        }

        /// <summary>
        /// Lookup order: an exact direct child property wins first, so a property literally named
        /// "Meta.Id" beats the nested path. Only names containing '.' or '[' fall back to
        /// SelectToken, and every other miss returns null.
        /// </summary>
        public object GetValue(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName)) return null;

            // Fast check for direct child
            if (_token is JObject jObj && jObj.Property(propertyName) != null)
            {
                return ExtractValue(jObj.Property(propertyName).Value);
            }

            // If propertyName is nested path (e.g., "Meta.Id"), use SelectToken
            if (propertyName.Contains(".") || propertyName.Contains("["))
            {
                try
                {
                    // With errorWhenNoMatch set to false, a path that matches nothing yields null;
                    // the catch turns an exception such as one from a malformed path into null as
                    // well.
                    var token = _token.SelectToken(propertyName, false);
                    return ExtractValue(token);
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Missing tokens and JSON null give null. Scalar kinds give the CLR object held by the
        /// JValue. Objects and arrays give compact JSON text, e.g. {"a":1} instead of an indented
        /// block. Any other kind falls back to ToString.
        /// </summary>
        private object ExtractValue(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null) return null;

            switch (token.Type)
            {
                case JTokenType.Integer:
                case JTokenType.Float:
                case JTokenType.String:
                case JTokenType.Boolean:
                case JTokenType.Date:
                case JTokenType.Bytes:
                case JTokenType.Guid:
                case JTokenType.Uri:
                case JTokenType.TimeSpan:
                    return ((JValue)token).Value;

                case JTokenType.Object:
                case JTokenType.Array:
                    return token.ToString(Formatting.None); // Preserve structured JSON

                default:
                    return token.ToString();
            }
        }

    }



    /// <summary>
    /// Reads by column name from whatever row the parser currently sits on; the dictionary's
    /// comparer decides whether names match case-sensitively.
    /// </summary>
    public class CsvRowValueProvider : IPropertyValueProvider
    {
        private readonly CsvParserLite _parser;
        private readonly Dictionary<string, int> _columnIndexMap;

        public CsvRowValueProvider(CsvParserLite parser, Dictionary<string, int> columnIndexMap)
        {
            _parser = parser ?? throw new ArgumentNullException(nameof(parser));
            _columnIndexMap = columnIndexMap ?? throw new ArgumentNullException(nameof(columnIndexMap));
        }

        public object GetValue(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName)) return null;

            // An unknown column gives null rather than throwing, matching how JTokenValueProvider
            // treats a missing property.
            if (_columnIndexMap.TryGetValue(propertyName, out int idx))
            {
                return _parser.GetField(idx);
            }

            // Unknown column returns null
            return null;
        }
    }


}
