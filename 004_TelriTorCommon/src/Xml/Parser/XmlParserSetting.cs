/*
 * Holds an optional root XPath and a list of XmlParserMapping entries and fills each mapping from
 * the XML text in the inherited _source. Parse loads that text once and selects the root node. It
 * then reads each mapping's XPath through XmlHelper.GetFilteredXmlValue and hands the string to
 * the inherited SetMapValue. CreateFromDataTable builds a setting from a table by giving the base
 * class's row reader a factory for XmlParserMapping.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using TelriTor.Common.Parser;
using TelriTor.Common.Xml;
using System.Linq;
using System.Web;
using System.Data;
using TelriTor.Common.Web;

namespace TelriTor.Common.Xml.Parser
{

    [Serializable]
    public class XmlParserSetting : ParserSettingBase, IParserSetting
    {
        public XmlParserSetting()
        {
            Mappings = new List<XmlParserMapping>();
        }
        /// <summary>
        /// The XML words for what the JSON data mapper calls an array and an object; the parser
        /// page's messages use them in XML mode.
        /// </summary>
        public const string ARRAY_INDICATOR = "repeating node";
        public const string OBJECT_INDICATOR = "node";

        public List<XmlParserMapping> Mappings { get; set; }
        public string Path { get; set; }
      

        /// <summary>
        /// Returns a copy, so later AddMapping calls do not change a sequence that a caller is
        /// already enumerating.
        /// </summary>
        public IEnumerable<IParserMapping> GetMappings()
        {
            return Mappings.ToArray();
        }

        public void AddMapping(IParserMapping mapping)
        {
            // A mapping of any other IParserMapping type fails this cast with
            // InvalidCastException.
            Mappings.Add((XmlParserMapping)mapping);
        }

        public void Parse()
        {
            // With no resolver, external DTDs or entities are not fetched while the source is
            // loaded.
            XmlDocument doc = new XmlDocument() { XmlResolver = null };
            doc.LoadXml(_source);
            XmlNode root = doc;
            if (!string.IsNullOrEmpty(Path))
            {
                // If Path matches nothing, root becomes null; each lookup below then throws, and
                // the catch block handles that like any other lookup failure.
                root = doc.SelectSingleNode(Path);
            }

            foreach (XmlParserMapping targetMapping in Mappings)
            {
                string resultStr = string.Empty;
                // A failed optional mapping gets an empty string. A failed required mapping stops
                // the whole parse with a new exception that keeps only the original message plus a
                // hint.
                try
                {
                    resultStr = XmlHelper.GetFilteredXmlValue(root, targetMapping.Path);
                }
                catch (Exception ex)
                {
                    if (targetMapping.Required)
                        throw new Exception(ex.Message + " Make sure you specify valid xpath.");
                }

                SetMapValue(resultStr, targetMapping);
            }


        }
        public static XmlParserSetting CreateFromDataTable(DataTable dt,string pathRoot)
        {
            XmlParserSetting parser = new XmlParserSetting();
            // Replaces the list the constructor created, so the mappings come only from the table
            // rows.
            parser.Mappings = new List<XmlParserMapping>();
            PopulateParserSettingsFromDataTable(dt, pathRoot, parser, (path, target, required, description) => new XmlParserMapping() { Path=path,  Target=target,   Required=required,    Description=description }, parser.Mappings);
            return parser;
        }
    }
}
