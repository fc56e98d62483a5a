/*
 * Exposes one entry of a string-keyed dictionary of ICustomPropertyInfo as a PropertyDescriptor,
 * so a property grid can list the dictionary's entries as properties. The component argument is
 * ignored, and every read and write goes through dictionary[key]. Description, Category,
 * DisplayName and IsReadOnly fall back to defaults when the key is missing or the field is empty.
 * PropertyType, GetValue and SetValue index directly, so they throw KeyNotFoundException if the
 * key has been removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{
    public class DictionaryPropertyDescriptor : PropertyDescriptor
    {
        IDictionary<string, ICustomPropertyInfo> dictionary;
        string key;

        /// <summary>
        /// The key serves as both the descriptor name passed to the base and the lookup key.
        /// </summary>
        internal DictionaryPropertyDescriptor(IDictionary<string,ICustomPropertyInfo> d, string key)
            : base(key, null)
        {
            this.dictionary = d;
            this.key = key;
        }

        /// <summary>
        /// The attributes go to the base descriptor and are not taken from the info object.
        /// </summary>
        internal DictionaryPropertyDescriptor(IDictionary<string, ICustomPropertyInfo> d, string key, Attribute[] attrs)
            : base(key, attrs)
        {
            this.dictionary = d;
            this.key = key;
        }

        public override System.Type PropertyType
        {
            // Gives the runtime type of the info object stored under the key, not the type of its
            // Value.
            get { return dictionary[key].GetType(); }
        }

        public override void SetValue(object component, object value)
        {
            // Goes through the info object's Value setter, so subclass conversions apply; for
            // ApiParameterCustomPropertyInfo a number is stored as its text.
            dictionary[key].Value = value;
        }

        public override string Description
        {
            get {
                if (dictionary.ContainsKey(key))
                {
                    ICustomPropertyInfo prop = dictionary[key];
                    if (!string.IsNullOrEmpty(prop.Description)) return prop.Description;
                }
                return base.Description;
            }
        }

        public override string Category
        {
            get { 
                if (dictionary.ContainsKey(key))
                {
                    ICustomPropertyInfo prop = dictionary[key];
                    if (!string.IsNullOrEmpty(prop.Category)) return prop.Category;
                }
                return base.Category;

            }
        }

        /// <summary>
        /// Optional prefix put before the display name: with Pad "  " and DisplayName "Host" the
        /// grid shows "  Host". With no DisplayName, the prefix goes on the base name, which is the
        /// key.
        /// </summary>
        string pad;
        public string Pad
        {
            get { return this.pad; }
            set { this.pad = value; }
        }
        public override string DisplayName
        {
            get
            {
                if (dictionary.ContainsKey(key))
                {
                    ICustomPropertyInfo prop = dictionary[key];
                    if (!string.IsNullOrEmpty(prop.DisplayName)) return ApplyPad(prop.DisplayName);
                }
                return ApplyPad(base.DisplayName);
            }
        }

        string ApplyPad(string s)
        {
            if (string.IsNullOrEmpty(Pad))
            {
                return s;
            }
            return Pad + s;
        }

        public override object GetValue(object component)
        {
            object value = dictionary[key].Value;
            // Null is reported as an empty string, so the grid never receives null, and reading
            // back an unset value gives "".
            if (value == null) return string.Empty;
            return value;
        }

        public override bool IsReadOnly
        {
            get { if (dictionary.ContainsKey(key))
            {
                return dictionary[key].IsReadOnly;
            }
            // A missing key counts as editable.
            return false;
            }
        }

        public override System.Type ComponentType
        {
            get { return null; }
        }

        /// <summary>
        /// Values can't be reset and are never flagged for serialization.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
            return;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override TypeConverter Converter
        {
            get {

                if (dictionary.ContainsKey(key))
                {
                    ICustomPropertyInfo prop = dictionary[key];
                    if (prop.Converter != null) return prop.Converter;
                }
                // Returns null when the info object has no converter.
                return null; 
            }
        }

        /// <summary>
        /// editorBaseType is ignored: the same editor, or null, is returned whatever base type is
        /// asked for.
        /// </summary>
        public override object GetEditor(System.Type editorBaseType)
        {
            if (dictionary.ContainsKey(key))
            {
                ICustomPropertyInfo prop = dictionary[key];
                if (prop.Editor != null) return prop.Editor;
            }
            return null;
        }
    }

}
