/*
 * Holds the data for one property-grid entry behind ICustomPropertyInfo.
 * DictionaryPropertyDescriptor reads its display name, category, description, converter, editor,
 * read-only flag and value. Every member is virtual, so subclasses such as
 * ApiParameterCustomPropertyInfo can redirect where Name and Value are kept.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{
    public class CustomPropertyInfo : ICustomPropertyInfo
    {
        private string name;
        private string displayName;
        private string categoryName;
        private string description;

        private object value;
        private UITypeEditor editor;
        private bool hasErrors;
        private string errorMessage;
        private TypeConverter converter;

        private bool readOnly;
        private bool hidden;
        private bool required;

        private int order;
        private Attribute[] attributes;

        public CustomPropertyInfo()
        {
        }

        /// <summary>
        /// Assigns through the virtual properties, so any setter a subclass overrides already runs
        /// during construction.
        /// </summary>
        public CustomPropertyInfo(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public virtual string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public virtual string DisplayName
        {
            get { return this.displayName; }
            set { this.displayName = value; }
        }

        public virtual string Category
        {
            get { return this.categoryName; }
            set { this.categoryName = value; }
        }

        public virtual string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        public virtual object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public virtual UITypeEditor Editor
        {
            get { return this.editor; }
            set { this.editor = value; }
        }

        /// <summary>
        /// Stored only; nothing in this class sets or checks it.
        /// </summary>
        public virtual bool HasError
        {
            get { return this.hasErrors; }
            set { this.hasErrors = value; }
        }

        public virtual string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

        public virtual TypeConverter Converter
        {
            get { return converter; }
            set { converter = value; }
        }

        /// <summary>
        /// Read by DictionaryPropertyDescriptor.IsReadOnly, which decides whether the grid allows
        /// editing.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get { return this.readOnly; }
            set { this.readOnly = value; }
        }

        /// <summary>
        /// Hidden, Required, Order and Attributes are only stored here; no behaviour in this class
        /// depends on them.
        /// </summary>
        public virtual bool Hidden
        {
            get { return this.hidden; }
            set { this.hidden = value; }
        }

        public virtual bool Required
        {
            get { return this.required; }
            set { this.required = value; }
        }

        public virtual int Order
        {
            get { return this.order; }
            set { this.order = value; }
        }

        /// <summary>
        /// The array is kept by reference, so changes to its elements after assignment are seen
        /// through this property.
        /// </summary>
        public virtual Attribute[] Attributes
        {
            get { return this.attributes; }
            set { this.attributes = value; }
        }
    }
}
