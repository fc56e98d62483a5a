using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.Rest.Framework
{
    /// <summary>
    /// The API definition a RestConnection works from, read from settings XML:
    /// &lt;ApiConfig Name="demo" ServiceUrl="https://host/api"&gt;
    ///   &lt;Auths&gt;&lt;Auth .../&gt;&lt;/Auths&gt; &lt;EndPoints&gt;&lt;EndPoint .../&gt;&lt;/EndPoints&gt; &lt;Tables&gt;&lt;Table .../&gt;&lt;/Tables&gt;
    ///   &lt;Templates&gt;(EndPoint, Auth, Table, Param or Column elements)&lt;/Templates&gt;
    ///   &lt;Examples&gt;&lt;Example .../&gt;&lt;/Examples&gt; &lt;Changes&gt;&lt;Change .../&gt;&lt;/Changes&gt;
    /// &lt;/ApiConfig&gt;
    /// </summary>
    public class ApiConfig : ApiObject, IApiConfig
    {
        public ApiConfig(IApiConfig config) : base(config)
        {
            // The root is its own Config, so objects created with this config share one
            // definition.
            Config = this;
            ServiceUrls = new List<IApiUrl>();
            Changes = new List<IApiChange>();
            Templates = new List<IApiObject>();
            Auths = new List<IApiAuth>();
            EndPoints = new List<IApiEndPoint>();
            Examples = new List<IApiExample>();
            Tables = new List<IApiTable>();
        }

        public ApiConfig() : this(null)
        {
        }

        public bool PreviewMode { get; set; }
        public bool Loading { get; set; }
        public string Id { get; set; }
        public string Logo { get; set; }
        public int EngineVersion { get; set; }
        public string TrustedDomains { get; set; }
        public bool DoNotValidateTableName { get; set; }
        public string ServiceUrl { get; set; }
        public int Version { get; set; }
        public bool DisableExpand { get; set; }
        public List<IApiUrl> ServiceUrls { get; set; }
        public List<IApiObject> Templates { get; private set; }
        public List<IApiChange> Changes { get; set; }
        public List<IApiAuth> Auths { get; private set; }
        public List<IApiEndPoint> EndPoints { get; private set; }
        public List<IApiExample> Examples { get; private set; }
        public List<IApiTable> Tables { get; private set; }
        public IRestConnection Connection { get; set; }
        public Func<string, object> ReadVariableFunc { get; set; }

        #region Settings XML

        /// <summary>
        /// Replaces the whole definition with the one in the settings XML text.
        /// </summary>
        public void LoadSettings(string setting)
        {
            var doc = new XmlDocument();
            // The XML is parsed before anything is cleared, so malformed text throws and leaves
            // the current definition as it was.
            doc.LoadXml(setting);
            Loading = true;
            try
            {
                // Emptied first so a reload replaces the lists rather than appending to them.
                Templates.Clear(); Auths.Clear(); EndPoints.Clear(); Examples.Clear(); Tables.Clear(); Changes.Clear();
                LoadSettings(doc.DocumentElement);
            }
            finally
            {
                // Loading goes back to false even when reading the XML throws.
                Loading = false;
            }
        }

        public void SaveSettings(string path)
        {
            File.WriteAllText(path, GetSettingsXml());
        }

        public string GetSettingsXml()
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("ApiConfig");
            doc.AppendChild(root);
            SaveSettings(root);
            using (var sw = new StringWriter())
            {
                doc.Save(sw);
                return sw.ToString();
            }
        }

        public override void Load(XmlNode nd)
        {
            foreach (XmlNode child in ChildElements(nd, "Templates", null))
            {
                var tmpl = CreateObject(child.Name);
                // Unknown element names inside Templates are skipped without an error.
                if (tmpl == null) continue;
                // Set before LoadObject, so the flag is already in place while the element is
                // read.
                tmpl.IsTemplate = true;
                Templates.Add(LoadObject(tmpl, child));
            }
            foreach (XmlNode child in ChildElements(nd, "Auths", "Auth"))
                Auths.Add(LoadObject(new ApiAuth(this), child));
            foreach (XmlNode child in ChildElements(nd, "EndPoints", "EndPoint"))
                EndPoints.Add(LoadObject(new ApiEndPoint(this), child));
            foreach (XmlNode child in ChildElements(nd, "Tables", "Table"))
                Tables.Add(LoadObject(new ApiTable(this), child));
            foreach (XmlNode child in ChildElements(nd, "Examples", "Example"))
                Examples.Add(LoadObject(new ApiExample(this), child));
            foreach (XmlNode child in ChildElements(nd, "Changes", "Change"))
                Changes.Add(LoadObject(new ApiChange(this), child));
        }

        public override void Save(XmlNode element)
        {
            XmlElement templates = element.OwnerDocument.CreateElement("Templates");
            foreach (var t in Templates.OfType<ApiObject>())
            {
                // GetElementName must mirror CreateObject. A template saved under a name
                // CreateObject does not know is dropped on the next load, and any type not listed
                // here is written as Column.
                XmlElement item = element.OwnerDocument.CreateElement(GetElementName(t));
                templates.AppendChild(item);
                t.SaveSettings(item);
            }
            // An empty list writes no element at all, and ChildElements reads a missing list as
            // empty, so a save and load round trip keeps empty lists empty.
            if (templates.HasChildNodes) element.AppendChild(templates);
            SaveList(element, "Auths", "Auth", Auths);
            SaveList(element, "EndPoints", "EndPoint", EndPoints);
            SaveList(element, "Tables", "Table", Tables);
            SaveList(element, "Examples", "Example", Examples);
            SaveList(element, "Changes", "Change", Changes);
        }

        ApiObject CreateObject(string elementName)
        {
            switch (elementName)
            {
                case "EndPoint": return new ApiEndPoint(this);
                case "Auth": return new ApiAuth(this);
                case "Table": return new ApiTable(this);
                case "Param": return new ApiParameter(this);
                case "Column": return new ApiColumn(this);
                default: return null;
            }
        }

        static string GetElementName(ApiObject o)
        {
            if (o is ApiEndPoint) return "EndPoint";
            if (o is ApiAuth) return "Auth";
            if (o is ApiTable) return "Table";
            if (o is ApiParameter) return "Param";
            return "Column";
        }

        /// <summary>
        /// The elements called itemName (any element when null) inside nd's child listName.
        /// </summary>
        internal static IEnumerable<XmlNode> ChildElements(XmlNode nd, string listName, string itemName)
        {
            foreach (XmlNode list in nd.ChildNodes)
            {
                // Every direct child called listName is read, so two Auths elements both
                // contribute their items.
                if (list.NodeType != XmlNodeType.Element || list.Name != listName) continue;
                foreach (XmlNode item in list.ChildNodes)
                {
                    if (item.NodeType == XmlNodeType.Element && (itemName == null || item.Name == itemName))
                        yield return item;
                }
            }
        }

        internal static T LoadObject<T>(T obj, XmlNode nd) where T : ApiObject
        {
            obj.LoadSettings(nd);
            return obj;
        }

        internal static void SaveList<T>(XmlNode element, string listName, string itemName, IEnumerable<T> items)
        {
            XmlElement list = element.OwnerDocument.CreateElement(listName);
            // Items that are not ApiObject instances are not written.
            foreach (var o in items.OfType<ApiObject>())
            {
                XmlElement item = element.OwnerDocument.CreateElement(itemName);
                list.AppendChild(item);
                o.SaveSettings(item);
            }
            if (list.HasChildNodes) element.AppendChild(list);
        }

        #endregion

        #region Lookup

        /// <summary>
        /// The table of that name (any case); with expand, also the runtime copies of expanded
        /// tables. A miss gives null when safe, else throws.
        /// </summary>
        public IApiTable FindTable(string tableName, bool safe, bool expand = true)
        {
            return Find(Tables, tableName, safe, expand, "Table");
        }

        public IApiEndPoint FindEndPoint(string endpointName, bool safe, bool expand = true)
        {
            return Find(EndPoints, endpointName, safe, expand, "EndPoint");
        }

        T Find<T>(List<T> items, string name, bool safe, bool expand, string kind) where T : class, IApiObject
        {
            // Own items are searched before expanded copies, names match in any case, and the
            // first match wins.
            var found = items.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            // DisableExpand turns expansion off whatever the caller passes.
            if (found == null && expand && !DisableExpand)
            {
                foreach (var item in items.OfType<ISupportApiExpand>().Where(x => x.Expand))
                {
                    // Expanded lists are built one expandable item at a time and stop at the first
                    // that holds the name.
                    found = item.GetExpandedList(null, null).OfType<T>().FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (found != null) break;
                }
            }
            if (found == null && !safe)
                throw new Exception(kind + " [" + name + "] not found in API configuration [" + Name + "]");
            return found;
        }

        #endregion
    }
}
