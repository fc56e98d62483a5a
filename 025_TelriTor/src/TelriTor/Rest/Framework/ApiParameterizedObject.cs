using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.Rest.Framework
{
    /// <summary>
    /// An element that owns parameters (&lt;Params&gt;&lt;Param .../&gt;&lt;/Params&gt;) and may take more from
    /// the template named by Template.
    /// </summary>
    public abstract class ApiParameterizedObject : ApiObject, ISupportApiParameters, ISupportApiTemplateParameters
    {
        protected ApiParameterizedObject(IApiConfig config) : base(config)
        {
            Parameters = new List<IApiParameter>();
        }

        public string Template { get; set; }

        public List<IApiParameter> Parameters { get; set; }

        /// <summary>
        /// The template's parameters followed by this item's own; an own parameter replaces the
        /// template's parameter of the same name. A new list on each read.
        /// </summary>
        public List<IApiParameter> ParametersWithTemplate
        {
            get
            {
                var list = new List<IApiParameter>();
                var tmpl = GetTemplate(Template) as ISupportApiTemplateParameters;
                if (tmpl != null && !ReferenceEquals(tmpl, this)) list.AddRange(tmpl.ParametersWithTemplate);
                foreach (var p in Parameters)
                {
                    list.RemoveAll(x => x.Name == p.Name);
                    list.Add(p);
                }
                return list;
            }
        }

        /// <summary>
        /// Sets, on instance, the property named by each Property parameter (its Key, else its
        /// Name) to its value; a value from listOverridenParams of the same name wins. With
        /// listSupportedParams only those names are applied; with skipScopedProp parameters
        /// scoped to an endpoint or parameter are skipped. Names instance lacks are ignored.
        /// </summary>
        public void ApplyProperties(List<IApiParameter> props, object instance, List<IApiParameter> listSupportedParams = null, List<IApiParameter> listOverridenParams = null, bool skipScopedProp = true)
        {
            if (props == null || instance == null) return;
            foreach (var p in props.Where(x => x.Type == ApiParameterType.Property))
            {
                if (skipScopedProp && p.PropertyScope != ApiPropertyScope.Default) continue;
                if (listSupportedParams != null && !listSupportedParams.Any(x => x.Name == p.Name)) continue;
                var over = listOverridenParams == null ? null : listOverridenParams.LastOrDefault(x => x.Name == p.Name);
                string value = over != null ? over.GetValueOrDefault() : p.GetValueOrDefault();
                if (string.IsNullOrEmpty(value)) continue;
                ApiCommon.SetSimpleProperty(instance, string.IsNullOrEmpty(p.Key) ? p.Name : p.Key, p.GetValueWithFunctionApplied(value));
            }
        }

        public IApiParameter AddPropertyParameter(string name, string value, bool required = false, string target = "")
        {
            return AddParameter(name, value, ApiParameterType.Property, required, target);
        }

        public IApiParameter AddParameter(string name, string value, ApiParameterType type = ApiParameterType.Default, bool required = false, string target = "")
        {
            var p = new ApiParameter(Config) { Name = name, Value = value, Type = type, Required = required, Target = target, Parent = this };
            Parameters.Add(p);
            return p;
        }

        public override void Load(XmlNode nd)
        {
            base.Load(nd);
            foreach (XmlNode child in ApiConfig.ChildElements(nd, "Params", "Param"))
            {
                var p = new ApiParameter(Config) { Parent = this };
                p.LoadSettings(child);
                Parameters.Add(p);
            }
        }

        public override void Save(XmlNode element)
        {
            base.Save(element);
            ApiConfig.SaveList(element, "Params", "Param", Parameters);
        }
    }
}
