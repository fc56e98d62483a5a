/*
 * Describes one property shown in a property grid: its names, label, category and value, an
 * optional editor and converter, read-only and hidden flags, display order, and validation state
 * through Required, HasError and ErrorMessage.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{
    public interface ICustomPropertyInfo
    {
        string Name { get; set; }
        string DisplayName { get; set; }
        string Category { get; set; }
        string Description { get; set; }
        object Value { get; set; }
        UITypeEditor Editor { get; set; }
        TypeConverter Converter { get; set; }
        Boolean IsReadOnly { get; set; }
        Boolean Hidden { get; set; }
        int Order { get; set; }
        Boolean Required { get; set; }
        Boolean HasError { get; set; }
        string ErrorMessage { get; set; }

        Attribute[] Attributes { get; set; }
    }
}
