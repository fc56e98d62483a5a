/*
 * Static helpers for XML work in four groups. They load strings into XmlDocument, retrying once
 * without a leading byte order mark, and convert objects to and from XML text with XmlSerializer.
 * They pretty-print documents through Beautify and read or append attributes and elements.
 * GetFilteredXmlValue and GetFilteredXmlValues extract text by XPath; XmlParserSetting.Parse uses
 * the first. RemoveNil and AttachAdditionalAttr reshape documents before they are converted to
 * JSON with Json.NET.
 */
namespace TelriTor.Common.Xml
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using TelriTor.Common.IO;
    using TelriTor.Common.Data;
    using TelriTor.Common;

    public static class XmlHelper
    {
        /// <summary>
        /// Json.NET's namespace URI for its special attributes, such as json:Array.
        /// </summary>
        private const string JsonNamespace = "http://james.newtonking.com/projects/json";

        public static XmlDocument LoadXmlDocument(string xml)
        {
            XmlDocument xDocument = new XmlDocument();
            try
            {
                if (string.IsNullOrEmpty(xml)) return null;
                xDocument.XmlResolver = null;
                xDocument.LoadXml(xml);
            }
            catch (XmlException xEx)
            {
                // A leading byte order mark character is reported as an error at exactly this
                // position.
                if (xEx.LineNumber == 1 && xEx.LinePosition == 1)
                {
                    if (!CheckForByteOrderMark(xml, xDocument))
                        throw;
                }
                else
                    throw;
            }
            return xDocument;
        }


        /// <summary>
        /// Each preamble decoded through its own encoding gives the single character U+FEFF. If the
        /// string starts with it, that character is removed and the load is retried, and errors
        /// from the retry propagate. Returning false makes the caller rethrow the original
        /// exception.
        /// </summary>
        static bool CheckForByteOrderMark(string data, XmlDocument xDocument)
        {
            var utf16BOM = Encoding.Unicode.GetString(Encoding.Unicode.GetPreamble());
            if (data.StartsWith(utf16BOM))
            {
                xDocument.LoadXml(data.Remove(0, utf16BOM.Length));
                return true;
            }

            var utf8BOM = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());
            if (data.StartsWith(utf8BOM))
            {
                xDocument.LoadXml(data.Remove(0, utf8BOM.Length));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks the whole subtree and removes an attribute whose qualified name is exactly
        /// "d3p1:nil", but only from nodes that carry that single attribute; a node with more
        /// attributes keeps it.
        /// </summary>
        public static void RemoveNil(XmlNodeList childNodes)
        {
            foreach (XmlNode xmlNode in childNodes)
            {
                if (xmlNode.Attributes != null)
                {
                    if (xmlNode.Attributes.Count == 1)
                    {
                        XmlAttribute remove = null;
                        for (int i = 0; i < xmlNode.Attributes.Count; i++)
                        {
                            XmlAttribute xmlAttribute = xmlNode.Attributes[i];

                            if (xmlAttribute.Name == "d3p1:nil")
                            {
                                remove = xmlAttribute;
                                break;
                            }
                        }
                        if (remove != null)
                        {
                            var removed = xmlNode.Attributes.Remove(remove);
                        }

                    }
                }

                RemoveNil(xmlNode.ChildNodes);
            }
        }

        /// <summary>
        /// Adds Json.NET's json:Array="true" attribute to every element whose name is a key in
        /// extraAttr, so that the JSON conversion makes it an array. The attribute values in the
        /// dictionary are not used.
        /// </summary>
        public static void AttachAdditionalAttr(XmlNodeList childNodes, Dictionary<string, XmlAttribute> extraAttr, XmlDocument doc)
        {
            // Only elements have a non-null Attributes collection, so text and other node types
            // are only walked into, never marked.
            if (childNodes == null) return;
            foreach (XmlNode xmlNode in childNodes)
            {
                if (xmlNode.Attributes != null)
                {
                    if (extraAttr.ContainsKey(xmlNode.Name))
                    {
                        var att = doc.CreateAttribute("json", "Array",
                            "http://james.newtonking.com/projects/json");
                        att.Value = "true";
                        var added = xmlNode.Attributes.Append(att);
                    }
                }

                if (xmlNode.ChildNodes.Count > 0)
                    AttachAdditionalAttr(xmlNode.ChildNodes, extraAttr, doc);
            }
        }

        /// <summary>
        /// Exceptions from opening the file or from deserializing propagate unchanged.
        /// </summary>
        public static T DeserializeFromFile<T>(string file) where T : class
        {
            var xmlSerializer = new XmlSerializer(typeof(T));

            using (var sr = new StreamReader(file))
            {
                return (T)xmlSerializer.Deserialize(sr);
            }
        }

        public static T DeserializeFromString<T>(string value) where T : class
        {
            // Null or empty text returns null instead of throwing.
            if (string.IsNullOrEmpty(value)) return null;
            var xmlSerializer = new XmlSerializer(typeof(T));

            using (var sr = new StringReader(value))
            {
                return (T)xmlSerializer.Deserialize(sr);
            }
        }


        /// <summary>
        /// A null value writes an empty string to the file, because Serialize returns string.Empty
        /// for null.
        /// </summary>
        public static void SerializeToXmlFile<T>(this T value, string path)
        {
            var strVal = Serialize(value);
            FileHelper.WriteToFile(path, strVal);
        }

        public static String SerializeObject<T>(T value)
        {
            return Serialize(value);
        }
        /// <summary>
        /// The serializer is built for the compile-time type T. Because it writes into a
        /// StringWriter, the declaration names utf-16. Null gives an empty string, and any failure
        /// is wrapped in an exception with the message "Error in Serialize".
        /// </summary>
        public static String Serialize<T>(this T value)
        {
            if (value == null)
                return string.Empty;
            try
            {
                var xmlSerializer = new XmlSerializer(typeof(T));
                var stringWriter = new StringWriter();

                using (var writer = XmlWriter.Create(stringWriter))
                {
                    xmlSerializer.Serialize(writer, value);
                    return stringWriter.ToString();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error in Serialize", ex);
            }
        }

        /// <summary>
        /// The catch also covers failures inside the document overload. With throwParseErr false,
        /// any failure returns the input unchanged.
        /// </summary>
        public static string Beautify(string xml, CsvGenArgs csvGenArg = null, bool throwParseErr = true)
        {
            try
            {
                XmlDocument doc = new XmlDocument() { XmlResolver = null };
                doc.LoadXml(xml);
                return Beautify(doc, csvGenArg);
            }
            catch (Exception)
            {
                if (!throwParseErr)
                    return xml;
                throw;
            }


        }

        /// <summary>
        /// Output uses two-space indentation and CRLF line breaks; for example,
        /// &lt;a&gt;&lt;b/&gt;&lt;/a&gt; becomes "&lt;a&gt;\r\n  &lt;b /&gt;\r\n&lt;/a&gt;".
        /// Without csvGenArg the text is written as UTF-8, and the declaration is kept only if the
        /// document has one. With csvGenArg, that object sets both the encoding and whether a
        /// declaration is written.
        /// </summary>
        public static string Beautify(this XmlDocument doc, CsvGenArgs csvGenArg = null)
        {
            var encoding = Encoding.UTF8;
            if (csvGenArg != null) encoding = csvGenArg.Encoding;
            var sb = new StringWriterWithEncoding(encoding);

            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = true,
                IndentChars = "  ",
                NewLineChars = "\r\n",
                NewLineHandling = NewLineHandling.Replace
            };
            try
            {
                // An empty document has no first child and throws here; the catch then leaves the
                // writer's default declaration setting.
                if (doc.ChildNodes[0].NodeType != XmlNodeType.XmlDeclaration)
                    settings.OmitXmlDeclaration = true;
            }
            catch (Exception)
            {
            }

            if (csvGenArg != null)
            {
                settings.OmitXmlDeclaration = csvGenArg.DoNotOutputXmlDeclaration;
                settings.Encoding = csvGenArg.Encoding;
            }


            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                doc.Save(writer);
            }
            return sb.ToString();
        }

        public static XmlAttribute AppendAttribute(this XmlElement parent, string name, object value)
        {
            XmlDocument xd = parent.OwnerDocument;
            // Returns null without adding anything when the element has no owner document or the
            // value is null; other values are stored through ToString.
            if (xd == null || value == null) return null;

            var newAtt = xd.CreateAttribute(name);
            newAtt.Value = value.ToString();
            return parent.Attributes.Append(newAtt);
        }

        /// <summary>
        /// An empty or null innerText leaves the element empty. The element is added as a child of
        /// the document, so a document that already has a root element cannot take it.
        /// </summary>
        public static XmlElement AppendElement(this XmlDocument doc, string name, string innerText = null)
        {
            var elem = doc.CreateElement(name);
            if (!string.IsNullOrEmpty(innerText))
                elem.InnerText = innerText;
            return (XmlElement)doc.AppendChild(elem);

        }

        public static XmlElement AppendElement(this XmlElement parent, string name, string innerText = null)
        {
            var xd = parent.OwnerDocument;
            if (xd == null) return null;

            var elem = xd.CreateElement(name);
            if (!string.IsNullOrEmpty(innerText))
                elem.InnerText = innerText;
            return (XmlElement)parent.AppendChild(elem);
        }

        public static XDocument GetXDoc(string xml)
        {
            return XDocument.Load(new StringReader(xml));
        }

        /// <summary>
        /// Only a missing attribute throws; an attribute with an empty value returns "".
        /// </summary>
        public static string ReadAttribute(XmlNode node, string attrName)
        {
            var val = ReadAttributeSafe(node, attrName);
            if (val == null) throw new Exception(string.Format("[{0}] attribute does not exist in [{1}].", attrName, node.Name));
            return val;
        }

        public static bool AttributeExists(XmlNode node, string attrName)
        {
            if (node.Attributes != null)
            {
                if (node.Attributes[attrName] != null)
                    return true;
            }

            return false;
        }


        public static string ReadAttributeSafe(XmlNode node, string attrName, string defaultVal = null)
        {
            if (node.Attributes != null)
            {
                var att = node.Attributes[attrName];
                if (att != null) return att.Value;
            }

            return defaultVal;
        }

        public static string ReadNodeValueSafe(XmlNode nd)
        {
            if (nd == null) return string.Empty;
            return nd.InnerText;
        }

        /// <summary>
        /// Null or empty content or an empty XPath returns content unchanged, without parsing.
        /// </summary>
        public static string GetFilteredXmlValue(string content, string xpathExpression, bool indent = false)
        {
            if (String.IsNullOrEmpty(xpathExpression) || String.IsNullOrEmpty(content)) return content;

            XmlDocument myXmlDoc = new XmlDocument() { XmlResolver = null };
            myXmlDoc.LoadXml(content);
            return GetFilteredXmlValue(myXmlDoc, xpathExpression, indent);
        }

        /// <summary>
        /// Only the first match is used, and no match throws. With indent, the node's InnerXml is
        /// parsed again as a document and beautified, so it must contain exactly one root element.
        /// Otherwise an attribute gives its value and any other node gives its InnerXml. For
        /// example, on &lt;a&gt;&lt;b&gt;1&lt;/b&gt;&lt;/a&gt;, "/a" returns "&lt;b&gt;1&lt;/b&gt;"
        /// and "/a/b" returns "1".
        /// </summary>
        public static string GetFilteredXmlValue(XmlNode doc, string xpathExpression, bool indent = false)
        {


            XmlNode node = (XmlNode)doc.SelectSingleNode(xpathExpression);

            if (node == null)
            {
                throw new Exception("XPath expression match not found. Given Value is : " + xpathExpression);
            }

            if (indent)
            {
                XmlDocument myXmlDoc = new XmlDocument();
                myXmlDoc.LoadXml(node.InnerXml); 
                return myXmlDoc.Beautify();
            }
            else if (node.NodeType == XmlNodeType.Attribute)
                return node.Value;
            
            return node.InnerXml;
        }

        public static string GetFilteredXmlValues(string content, string xpathExpression, string separator = " ", bool indent = false)
        {
            if (String.IsNullOrEmpty(xpathExpression) || String.IsNullOrEmpty(content)) return content;

            XmlDocument myXmlDoc = new XmlDocument() { XmlResolver = null };
            myXmlDoc.LoadXml(content);
            return GetFilteredXmlValues(myXmlDoc, xpathExpression, separator, indent);
        }

        /// <summary>
        /// Concatenates every match instead of only the first. Attributes and text nodes give their
        /// Value; other nodes give their InnerXml, or a beautified copy when indent is set. For
        /// example, on &lt;r&gt;&lt;i&gt;x&lt;/i&gt;&lt;i&gt;y&lt;/i&gt;&lt;/r&gt;, "//i/text()"
        /// with separator ", " gives "x, y". An expression with no matches yields an empty list and
        /// so an empty string.
        /// </summary>
        public static string GetFilteredXmlValues(XmlNode doc, string xpathExpression, string separator = " ", bool indent = false)
        {

            XmlNodeList nodeList = doc.SelectNodes(xpathExpression);


            if (nodeList == null)
            {
                throw new Exception("XPath expression match not found. Given Value is : " + xpathExpression);
            }

            string result = "";
            int idx = 0;
            foreach (XmlNode xmlNode in nodeList)
            {
                if (idx > 0) result += separator;

                if (xmlNode.NodeType == XmlNodeType.Attribute || xmlNode.NodeType == XmlNodeType.Text)
                    result += xmlNode.Value;
                else if (indent)
                {
                    XmlDocument myXmlDoc = new XmlDocument();
                    myXmlDoc.LoadXml(xmlNode.InnerXml);
                    result += myXmlDoc.Beautify();
                }
                else
                    result += xmlNode.InnerXml;
                idx++;
            }



            return result;
        }

        //Tag validation(https://www.w3.org/TR/REC-xml/#NT-Name) 
        public static void ValidateXmlName(string name)
        {
            // Any failure from XmlConvert.VerifyName, including one for a null name, is rethrown
            // with the offending name in the message and the original error as the inner
            // exception.
            try
            {
                string verifiedName = XmlConvert.VerifyName(name);
            }
            catch (Exception ex)
            {
                throw new Exception("Validate: '" + name + "' is not a valid XML name. Error: " + ex.Message, ex);
            }
        }

        public static string XmlEncode(string val)
        {
            // Replaces <, >, ", ' and & with their entity references; for example, "a<b" becomes
            // "a&lt;b".
            return SecurityElement.Escape(val);
        }

        public static string XmlDecode(string value)
        {
            var doc = new XmlDocument();
            // The value is wrapped in a dummy element, so entity references are resolved and any
            // tags inside lose their markup. For example, "a &amp; b" gives "a & b", while
            // malformed input throws XmlException.
            doc.LoadXml("<node>" + value + "</node>");
            return doc.InnerText;
        }

        public static bool HasXmlDeclaration(XmlDocument xDoc)
        {
            // A null or empty document counts as having no declaration; only a declaration in the
            // first child position counts.
            if (xDoc == null || xDoc.ChildNodes.Count <= 0) return false;
            return xDoc.ChildNodes[0].NodeType == XmlNodeType.XmlDeclaration;
        }

        public static string RemoveXmlDeclaration(string xml, out string declareLine)
        {
            declareLine = null;
            // If "<?xml" appears anywhere, everything up to and including the first "?>" goes into
            // declareLine and the rest is returned. For example, "<?xml version=\"1.0\"?><a/>"
            // gives "<a/>". Without "<?xml", declareLine stays null and the input is returned
            // unchanged.
            if (string.IsNullOrEmpty(xml) || xml.IndexOf("<?xml") < 0) return xml;
            int endIndx = xml.IndexOf("?>");
            declareLine = xml.Substring(0, endIndx + 2);
            xml = xml.Substring(endIndx + 2);
            return xml;
        }
    }
}
