using System;
using System.Xml;
using TelriTor.Common.Connectivity;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// The rest of DtsBaseConnection, written from the connection managers that call it: the
    /// property bag, the manager's own XML (one element named after the manager class, the
    /// connection string as an attribute, secrets as sensitive child elements) and the connection
    /// handed out by AcquireConnection.
    /// </summary>
    public partial class DtsBaseConnection
    {
        protected void SetPropBag(ConnectionPropBag bag)
        {
            ConnectionPropBag = bag;
        }

        protected XmlElement CreateRootElement(XmlDocument doc)
        {
            XmlElement root = doc.CreateElement(String.Empty, GetType().Name, String.Empty);
            doc.AppendChild(root);
            return root;
        }

        /// <summary>
        /// Refuses XML that another kind of connection manager wrote.
        /// </summary>
        protected void AssertRootElement(XmlElement rootElement)
        {
            if (rootElement == null)
                throw new ArgumentNullException("rootElement");
            if (rootElement.Name != GetType().Name)
                throw new ArgumentException("Unexpected element <" + rootElement.Name + "> for connection manager " + GetType().Name);
        }

        protected XmlAttribute CreateConnectionStringAttribute(XmlDocument doc, XmlNode rootElement, string connectionString)
        {
            XmlAttribute attr = doc.CreateAttribute("ConnectionString");
            attr.Value = connectionString ?? "";
            return rootElement.Attributes.Append(attr);
        }

        protected string GetConnectionStringAttribute(XmlElement rootElement)
        {
            return GetAttribute(rootElement, "ConnectionString");
        }

        protected XmlNode CreateElement(XmlDocument doc, XmlNode rootElement, string name, string value)
        {
            XmlElement node = doc.CreateElement(name);
            node.InnerText = value;
            return rootElement.AppendChild(node);
        }

        protected XmlNode CreateSensetiveElement(XmlDocument doc, XmlNode rootElement, string name, string value)
        {
            return rootElement.AppendChild(SsisHelper.CreateSensitiveElement(doc, name, value));
        }

        /// <summary>
        /// Text of the child element; defaultValue when there is none.
        /// </summary>
        protected string GetElement(XmlElement rootElement, string name, string defaultValue)
        {
            XmlNode node = rootElement.SelectSingleNode(name);
            return node == null ? defaultValue : node.InnerText;
        }

        /// <summary>
        /// The connection kept from an earlier call when the settings retain it; otherwise a copy
        /// of the settings (when they can be copied), given this manager's logger and connected.
        /// </summary>
        protected object AcquireConnection<TSettings, TConn>(object txn, TSettings settings, ref TConn active)
            where TSettings : ConnectionPropBag where TConn : class
        {
            if (active != null && settings.RetainSameConnection)
                return active;

            object conn = settings is ICloneable ? ((ICloneable)settings).Clone() : settings;
            if (Logger != null && conn is ConnectionPropBag)
                ((ConnectionPropBag)conn).Logger = Logger;
            if (conn is ISupportConnect)
                ((ISupportConnect)conn).Connect();
            active = (TConn)conn;
            return conn;
        }

        /// <summary>
        /// Closes the connection unless it is kept for the next AcquireConnection.
        /// </summary>
        protected void ReleaseConnection<T>(object connection, ref T active) where T : class
        {
            if (ConnectionPropBag != null && ConnectionPropBag.RetainSameConnection)
                return;
            if (active is ISupportConnect)
                ((ISupportConnect)active).Disconnect();
            active = null;
        }
    }
}
