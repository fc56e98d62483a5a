using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;

namespace TelriTor.PowerPack.Controls
{
    /// <summary>
    /// The component as the General page's property grid shows it: its name, its description and
    /// each custom property (under "Custom Properties", with the property's description). Edits are
    /// held here until Save writes them to the component.
    /// </summary>
    public class ComponentObjectSetting : ICustomTypeDescriptor
    {
        /// <summary>
        /// Both categories are the grid's group headings; Name and Description always go under
        /// General and every shown custom property under Custom Properties.
        /// </summary>
        const string CatGeneral = "General";
        const string CatCustom = "Custom Properties";

        readonly IDTSComponentMetaData100 _metadata;
        /// <summary>
        /// One entry per shown property, keyed by its name. The grid reads and writes here, never
        /// the component, until Save.
        /// </summary>
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        /// <summary>
        /// The names of the properties set through the grid. Save writes a custom property only
        /// when its name is here.
        /// </summary>
        readonly HashSet<string> _edited = new HashSet<string>();
        readonly PropertyDescriptorCollection _properties;

        /// <summary>
        /// The custom properties named in hidden are not shown (a page that edits them otherwise).
        /// </summary>
        public ComponentObjectSetting(IDTSComponentMetaData100 metadata, ICollection<string> hidden = null)
        {
            _metadata = metadata;
            var list = new List<PropertyDescriptor>
            {
                Add("Name", metadata.Name, typeof(string), CatGeneral, "The name of the component."),
                Add("Description", metadata.Description, typeof(string), CatGeneral, "What the component does.")
            };
            foreach (IDTSCustomProperty100 p in metadata.CustomPropertyCollection)
                if (hidden == null || !hidden.Contains(p.Name))
                    list.Add(Add(p.Name, p.Value, p.Value?.GetType() ?? typeof(string), CatCustom, p.Description));
            // Read-only, so the set of properties is fixed once built; hidden properties are never
            // in it.
            _properties = new PropertyDescriptorCollection(list.ToArray(), true);
        }

        PropertyDescriptor Add(string name, object value, Type type, string category, string description)
        {
            _values[name] = value;
            // A null description becomes "", so the grid always has text to show.
            return new ValueDescriptor(name, type, new Attribute[] { new CategoryAttribute(category), new DescriptionAttribute(description ?? "") });
        }

        /// <summary>
        /// Writes the name, the description and the custom property values edited in the grid to
        /// the component (the others may have been saved by another page since).
        /// </summary>
        public void Save()
        {
            // Name and Description are always written back, edited or not.
            _metadata.Name = (string)_values["Name"];
            _metadata.Description = (string)_values["Description"];
            // Each custom property's value is looked up only when its name was edited, and every
            // edited name came from a shown descriptor, so the lookup always finds an entry.
            foreach (IDTSCustomProperty100 p in _metadata.CustomPropertyCollection.Cast<IDTSCustomProperty100>().ToList())
                if (_edited.Contains(p.Name))
                    p.Value = _values[p.Name];
        }

        class ValueDescriptor : PropertyDescriptor
        {
            readonly Type _type;

            public ValueDescriptor(string name, Type type, Attribute[] attrs) : base(name, attrs)
            {
                _type = type;
            }

            public override Type ComponentType => typeof(ComponentObjectSetting);
            public override bool IsReadOnly => false;
            public override Type PropertyType => _type;
            /// <summary>
            /// With no reset and no serialization, the grid offers no Reset item.
            /// </summary>
            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) => false;
            public override object GetValue(object component) => ((ComponentObjectSetting)component)._values[Name];
            public override void SetValue(object component, object value)
            {
                ((ComponentObjectSetting)component)._values[Name] = value;
                ((ComponentObjectSetting)component)._edited.Add(Name);
            }
        }

        public PropertyDescriptorCollection GetProperties() => _properties;
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) => _properties;
        public object GetPropertyOwner(PropertyDescriptor pd) => this;
        public AttributeCollection GetAttributes() => TypeDescriptor.GetAttributes(this, true);
        public string GetClassName() => TypeDescriptor.GetClassName(this, true);
        public string GetComponentName() => _metadata.Name;
        public TypeConverter GetConverter() => TypeDescriptor.GetConverter(this, true);
        public EventDescriptor GetDefaultEvent() => null;
        /// <summary>
        /// The grid selects Name first.
        /// </summary>
        public PropertyDescriptor GetDefaultProperty() => _properties["Name"];
        public object GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
        public EventDescriptorCollection GetEvents() => EventDescriptorCollection.Empty;
        public EventDescriptorCollection GetEvents(Attribute[] attributes) => EventDescriptorCollection.Empty;
    }
}
