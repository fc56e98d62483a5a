using System.Xml;
using TelriTor.Common;
using TelriTor.Common.Connectivity;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Base of the pack's connection managers: the connection's settings live in a property bag
    /// (ConnectionPropBag), the connection logs through Logger (set by the component that uses it),
    /// and settings are kept as attributes of the manager's XML.
    /// </summary>
    public partial class DtsBaseConnection : Microsoft.SqlServer.Dts.Runtime.ConnectionManagerBase
    {
        public ConnectionPropBag ConnectionPropBag { get; set; }

        public ILogger Logger { get; set; }

        protected void CreateAttribute(XmlDocument doc, XmlNode rootElement, string name, string value)
        {
            XmlAttribute attr = doc.CreateAttribute(name);
            attr.Value = value;
            rootElement.Attributes.Append(attr);
        }

        /// <summary>
        /// The attribute's value; null when the element has none.
        /// </summary>
        protected string GetAttribute(XmlElement rootElement, string name)
        {
            return rootElement.HasAttribute(name) ? rootElement.GetAttribute(name) : null;
        }
    }
}
