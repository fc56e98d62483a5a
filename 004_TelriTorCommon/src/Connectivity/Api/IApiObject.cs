/*
 * Declares what every API object shares: name, label, slug, description, group, help link and
 * example text, XML Load and Save, template lookup by name, and a settable parent.
 */
using System;
using System.Xml;

namespace TelriTor.Common.Connectivity.Api
{
    /// <summary>
    /// Because ISupportApiOrder itself extends IApiObject, a List of ISupportApiOrder can be sorted
    /// with its default comparer.
    /// </summary>
    public interface IApiObject : IComparable<ISupportApiOrder>
    {
        IApiConfig Config { get; }
        string Name { get; set; }
        string Label { get; set; }
        string Slug { get; set; }
        string Desc { get; set; }

        string Group { get; set; }
        string HelpLink { get; set; }
        string Example { get; set; }

        bool IsLabelSet();

        void Load(XmlNode nd);
        void Save(XmlNode element);

        bool IsTemplate { get; }
        IApiObject GetTemplate(string name);
        IApiObject Parent { get; set; }
        bool IsSystemObject { get; set; }
        bool IsDescAsCData();
    }
}
