using System.Collections.Generic;
using System.Xml;


namespace TelriTor.Azure.Storage
{
    internal static class Response
    {
        /// <summary>
        /// Reads child elements into a dictionary until the closing Metadata element, then steps
        /// past it so the reader sits on the next node.
        /// </summary>
        internal static IDictionary<string, string> ParseMetadata(XmlReader reader)
        {
            IDictionary<string, string> metadata = new Dictionary<string, string>();
            bool foundFirstElement = false;

            while (true)
            {
                // Before the first element is found, each pass advances the reader; if input runs
                // out first, an empty dictionary is returned.
                if (!foundFirstElement && !reader.Read())
                {
                    return metadata;
                }
                else if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                {
                    foundFirstElement = true;

                    string key = reader.Name;
                    // ReadElementContentAsString moves the reader past the element, so later
                    // passes need no Read call of their own.
                    string value = reader.ReadElementContentAsString();

                    // Entries named x-ms-invalid-name are dropped; a repeated key throws from Add.
                    if (key != "x-ms-invalid-name")
                        metadata.Add(key, value);
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Metadata")
                {
                    break;
                }
            }

            reader.Read();
            return metadata;
        }
    }
}
