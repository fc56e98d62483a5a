/*
 * Converts enum values to and from text for the property grid, using a field's Description
 * attribute as its display text when present and the field name otherwise.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{
	public class EnumTypeConverter : EnumConverter
	{
		private Type _enumType;

		public EnumTypeConverter(Type type)
			: base(type)
		{
			_enumType = type;
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			return destType == typeof(string);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			// The value is mapped to its field name and that field's DescriptionAttribute is read;
			// a field described as "Read only" shows as "Read only", one without a description
			// shows its name.
			DescriptionAttribute descriptionAttribute = (DescriptionAttribute)Attribute.GetCustomAttribute(_enumType.GetField(Enum.GetName(_enumType, value)), typeof(DescriptionAttribute));
			if (descriptionAttribute != null)
			{
				return descriptionAttribute.Description;
			}
			return value.ToString();
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
		{
			return srcType == typeof(string);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Descriptions are matched first, by exact case-sensitive comparison; if none matches,
			// the text is parsed as a field name, and Enum.Parse throws ArgumentException for text
			// that is neither.
			FieldInfo[] fields = _enumType.GetFields();
			for (int i = 0; i < fields.Length; i++)
			{
				FieldInfo memberInfo = fields[i];
				DescriptionAttribute descriptionAttribute = (DescriptionAttribute)Attribute.GetCustomAttribute(memberInfo, typeof(DescriptionAttribute));
				if (descriptionAttribute != null && (string)value == descriptionAttribute.Description)
				{
					return Enum.Parse(_enumType, memberInfo.Name);
				}
			}
			return Enum.Parse(_enumType, (string)value);
		}
	}
}
