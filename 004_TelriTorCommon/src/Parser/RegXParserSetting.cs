/*
 * Extracts values from a source with regular expressions: each mapping pairs a pattern in Path
 * with a Target, Parse runs every pattern through RegxHelper.GetRegxMatchExtended and stores the
 * match with SetMapValue, and CreateFromDataTable builds the mappings from table rows through the
 * base class helper and a factory lambda.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelriTor.Common.Text;
using TelriTor.Common.Web;

namespace TelriTor.Common.Parser
{
    [Serializable]
    public class RegXParserSetting : ParserSettingBase, IParserSetting
    {
        public RegXParserSetting()
        {
            Mappings = new List<RegXParserMapping>();
        }
        public List<RegXParserMapping> Mappings { get; set; }
        public string Path { get; set; }

        /// <summary>
        /// ToArray returns a copy, so changing the result leaves Mappings alone.
        /// </summary>
        public IEnumerable<IParserMapping> GetMappings()
        {
            return Mappings.ToArray();
        }
        /// <summary>
        /// The cast throws InvalidCastException for any mapping that is not a RegXParserMapping.
        /// </summary>
        public void AddMapping(IParserMapping mapping)
        {
            Mappings.Add((RegXParserMapping)mapping);
        }

        public void Parse()
        {
            foreach (RegXParserMapping map in Mappings)
            {
                // Mappings without a pattern are skipped, so their value is left as it was.
                if (string.IsNullOrEmpty(map.Path))
                    continue;
                string regx = map.Path;
                bool firstMatch = true;
                // A ".first" suffix is a flag, not part of the pattern; it sets firstMatch to
                // true before the regex runs.
                if (regx != null && regx.EndsWith(".first"))
                {
                    firstMatch = true;
                    regx = regx.Replace(".first", "");
                }
                string val = RegxHelper.GetRegxMatchExtended( _source, regx, map.Required, ".", firstMatch);
                SetMapValue(val, map);
            }
        }
        public static RegXParserSetting CreateFromDataTable(DataTable dt, string pathRoot)
        {
            RegXParserSetting pSetting = new RegXParserSetting();
            Func<string, string, bool, string, IParserMapping> func = (path, target, required, desc) => new RegXParserMapping() { Path = path, Target = target, Required = required, Description = desc };
            // A fresh list is assigned first so the helper fills the same instance the setting
            // holds.
            pSetting.Mappings = new List<RegXParserMapping>();
            PopulateParserSettingsFromDataTable(dt, pathRoot, pSetting, func, pSetting.Mappings);
            return pSetting;
        }

    }

    [Serializable]
    public class RegXParserMapping : IParserMapping
    {
        public string Path { get; set; }
        public string Target { get; set; }
        public bool Required { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Excluded from binary serialization, so after a round trip Value is null until Parse runs
        /// again.
        /// </summary>
        [NonSerialized]
        public object Value;
        public RegXParserMapping() { }

        public object GetValue()
        {
            return Value;
        }
        public void SetValue(object val)
        {
            Value = val;
        }
    }
}
