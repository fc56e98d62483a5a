/*
 * Describes one value to extract: Path is the XPath that XmlParserSetting.Parse evaluates against
 * its root node, and Required decides whether a failed lookup aborts parsing. Value holds the
 * extracted result and is kept out of formatter-based serialization.
 */
using System;
using System.Xml.Serialization;
using TelriTor.Common.Parser;
using TelriTor.Common.Data;
using TelriTor.Common.Web;

namespace TelriTor.Common.Xml.Parser
{
    [Serializable]
    public class XmlParserMapping : IParserMapping
    {
        public string Path { get; set; }
        public string Target { get; set; }
        public bool Required { get; set; }
        public string Description { get; set; }
        [NonSerialized]
        public Object Value;
       

        public Object GetValue()
        {
            return Value;
        }

        public void SetValue(Object val)
        {
            Value = val;
        }

    }
}
