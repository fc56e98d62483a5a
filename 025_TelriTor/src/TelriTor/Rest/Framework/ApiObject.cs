using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using Newtonsoft.Json;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Xml;

namespace TelriTor.Rest.Framework
{
    /// <summary>
    /// Base of every element of an API configuration. In the settings XML each object is one
    /// element whose attributes carry its simple properties under their own names (e.g.
    /// &lt;EndPoint Name="list_items" Url="items" /&gt;); LoadSettings sets those, and each class's
    /// Load/Save reads and writes what is special to it.
    /// </summary>
    public abstract class ApiObject : IApiObject, ISupportApiOrder, ISupportApiExpand
    {
        string _label;

        protected ApiObject(IApiConfig config)
        {
            Config = config;
        }

        #region IApiObject

        [Browsable(false), JsonIgnore]
        public IApiConfig Config { get; internal set; }

        [Description("Name of this item")]
        public virtual string Name { get; set; }

        /// <summary>
        /// Falls back to Name when no label is set.
        /// </summary>
        [Description("Label of this item")]
        public virtual string Label { get { return string.IsNullOrEmpty(_label) ? Name : _label; } set { _label = value; } }

        public string Slug { get; set; }

        [Description("Description of this item")]
        public virtual string Desc { get; set; }

        public string Group { get; set; }

        public virtual string HelpLink { get; set; }

        public string Example { get; set; }

        public int Order { get; set; }

        [Browsable(false)]
        public bool IsTemplate { get; internal set; }

        [Browsable(false), JsonIgnore]
        public IApiObject Parent { get; set; }

        public bool IsSystemObject { get; set; }

        public virtual bool IsLabelSet()
        {
            return !string.IsNullOrEmpty(_label);
        }

        public bool IsDescAsCData()
        {
            return !string.IsNullOrEmpty(Desc) && Desc.IndexOfAny(new[] { '<', '>', '&', '\n' }) >= 0;
        }

        /// <summary>
        /// The config's template of that name, or null.
        /// </summary>
        public IApiObject GetTemplate(string name)
        {
            if (string.IsNullOrEmpty(name) || Config == null || Config.Templates == null) return null;
            return Config.Templates.FirstOrDefault(t => t.Name == name);
        }

        /// <summary>
        /// Orders by Order, then by Label ignoring case.
        /// </summary>
        public int CompareTo(ISupportApiOrder other)
        {
            if (other == null) return 1;
            int result = Order.CompareTo(other.Order);
            return result != 0 ? result : string.Compare(Label, other.Label, StringComparison.OrdinalIgnoreCase);
        }

        public virtual void Load(XmlNode nd)
        {
        }

        public virtual void Save(XmlNode element)
        {
        }

        #endregion

        #region Settings XML

        /// <summary>
        /// Sets the simple properties named by the element's attributes (unknown names are
        /// skipped), a Desc child element (CDATA) when present, then calls Load.
        /// </summary>
        public void LoadSettings(XmlNode nd)
        {
            if (nd.Attributes != null)
            {
                foreach (XmlAttribute att in nd.Attributes)
                {
                    ApiCommon.SetSimpleProperty(this, att.Name, att.Value);
                }
            }
            string desc = ReadCDataElementValue(nd, "Desc", false);
            if (desc != null) Desc = desc;
            Load(nd);
        }

        /// <summary>
        /// Writes the simple properties that differ from a new instance's, Desc as a CDATA
        /// element when it needs one, then calls Save.
        /// </summary>
        public void SaveSettings(XmlElement element)
        {
            object fresh = Activator.CreateInstance(GetType(), new object[] { null });
            foreach (PropertyInfo prop in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.CanRead || !prop.CanWrite || prop.GetSetMethod() == null || prop.GetIndexParameters().Length > 0 || !ApiCommon.IsSimpleType(prop.PropertyType)) continue;
                if ((prop.Name == "Desc" && IsDescAsCData()) || (prop.Name == "Label" && !IsLabelSet())) continue;
                object value = prop.GetValue(this, null);
                if (value == null || value.Equals(prop.GetValue(fresh, null))) continue;
                AppendAttribute(element, prop.Name, value is bool ? value.ToString() : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            }
            if (IsDescAsCData())
            {
                XmlElement descNode = element.OwnerDocument.CreateElement("Desc");
                descNode.AppendChild(element.OwnerDocument.CreateCDataSection(Desc));
                element.AppendChild(descNode);
            }
            Save(element);
        }

        protected string ReadAttributeSafe(XmlNode nd, string name, string defaultVal)
        {
            return XmlHelper.ReadAttributeSafe(nd, name, defaultVal);
        }

        /// <summary>
        /// True/False (any case) or 1/0; defaultVal when the attribute is missing.
        /// </summary>
        protected bool ReadAttributeSafe(XmlNode nd, string name, bool defaultVal)
        {
            string val = XmlHelper.ReadAttributeSafe(nd, name);
            if (string.IsNullOrEmpty(val)) return defaultVal;
            return val.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) || val.Trim() == "1";
        }

        protected T ReadAttributeEnum<T>(XmlNode nd, string name, T defaultVal) where T : struct
        {
            string val = XmlHelper.ReadAttributeSafe(nd, name);
            T result;
            if (string.IsNullOrEmpty(val) || !Enum.TryParse(val, true, out result)) return defaultVal;
            return result;
        }

        /// <summary>
        /// Text of the first child element called name (CDATA or plain), trimmed when trim is
        /// set; null when there is no such element.
        /// </summary>
        protected string ReadCDataElementValue(XmlNode nd, string name, bool trim)
        {
            foreach (XmlNode child in nd.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element && child.Name == name)
                    return trim ? child.InnerText.Trim() : child.InnerText;
            }
            return null;
        }

        /// <summary>
        /// Writes the attribute unless the value is null or empty.
        /// </summary>
        protected void AppendAttribute(XmlNode element, string name, string value)
        {
            if (string.IsNullOrEmpty(value)) return;
            ((XmlElement)element).AppendAttribute(name, value);
        }

        /// <summary>
        /// Writes True/False; with omitFalse a false value is left out, as Load reads a missing
        /// attribute as false.
        /// </summary>
        protected void AppendAttributeBool(XmlNode element, string name, bool value, bool omitFalse)
        {
            if (!value && omitFalse) return;
            ((XmlElement)element).AppendAttribute(name, value.ToString());
        }

        #endregion

        #region ISupportApiExpand

        [Browsable(false), JsonIgnore]
        public List<IApiObject> ExpandedList { get; set; }

        [Description("Set to True to create one runtime copy of this item for each row DataEndPoint returns")]
        public bool Expand { get; set; }

        public bool ExpandContinueOnError { get; set; }

        [Browsable(false)]
        public bool IsRuntimeInst { get; set; }

        public string DataEndPoint { get; set; }

        /// <summary>
        /// Parameters for DataEndPoint as name=value pairs separated by ';'.
        /// </summary>
        public string DataEndPointParameters { get; set; }

        /// <summary>
        /// Filter handed to DataEndPoint as its _filter parameter (JSONPath for JSON endpoints).
        /// </summary>
        public string DataEndPointWhere { get; set; }

        public bool DataEndPointWhereThrowOnError { get; set; }

        [Browsable(false), JsonIgnore]
        public INoSQLEntity ExpandedSettingRow { get; set; }

        /// <summary>
        /// This item alone when Expand is off; otherwise one runtime copy per row of DataEndPoint
        /// (read once through the config's connection and kept in ExpandedList).
        /// </summary>
        public virtual List<IApiObject> GetExpandedList(IApiObject parent, List<IApiParameter> paraOverrides)
        {
            if (!Expand) return new List<IApiObject> { this };
            if (ExpandedList != null) return ExpandedList;

            var list = new List<IApiObject>();
            try
            {
                var parameters = ApiParameter.ParseKeyValuePairs(DataEndPointParameters, Config);
                if (paraOverrides != null) parameters.AddRange(paraOverrides);
                if (!string.IsNullOrEmpty(DataEndPointWhere))
                    parameters.Add(new ApiParameter(Config) { Name = ApiCommon.FilterParamName, Value = DataEndPointWhere });
                var request = new ApiDataRequest { TableName = DataEndPoint, Parameters = parameters };
                var settings = GetExpandSettings(request);
                foreach (INoSQLEntity row in Config.Connection.GetRowsNoSql(request))
                {
                    var inst = CreateExpandedInstance(row, settings);
                    inst.Parent = parent ?? this;
                    list.Add(inst);
                }
            }
            catch (Exception)
            {
                if (!ExpandContinueOnError) throw;
            }
            ExpandedList = list;
            return list;
        }

        /// <summary>
        /// A copy of this item for one row: every [$column$] in its text properties takes the
        /// row's value, and settings (property name, value) are applied on top.
        /// </summary>
        public virtual IApiObject CreateExpandedInstance(INoSQLEntity row, Dictionary<string, object> settings)
        {
            var inst = (ApiObject)MemberwiseClone();
            inst.Expand = false;
            inst.ExpandedList = null;
            inst.IsRuntimeInst = true;
            inst.ExpandedSettingRow = row;
            foreach (PropertyInfo prop in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (prop.PropertyType != typeof(string) || !prop.CanWrite || prop.GetSetMethod() == null || prop.GetIndexParameters().Length > 0) continue;
                var text = (string)prop.GetValue(inst, null);
                if (string.IsNullOrEmpty(text) || !text.Contains(ApiCommon.PlaceholderStart)) continue;
                prop.SetValue(inst, ApiCommon.ReplacePlaceholders(text, n => row.ContainsKey(n) ? Convert.ToString(row.GetValueSafe(n), System.Globalization.CultureInfo.InvariantCulture) : null), null);
            }
            if (settings != null)
            {
                foreach (var pair in settings)
                    ApiCommon.SetSimpleProperty(inst, pair.Key, Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture));
            }
            return inst;
        }

        /// <summary>
        /// No settings beyond the row's placeholders.
        /// </summary>
        public virtual Dictionary<string, object> GetExpandSettings(SqlDataRequest dataRequest)
        {
            return new Dictionary<string, object>();
        }

        #endregion
    }
}
