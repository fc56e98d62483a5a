/*
 * Lets the property grid show ListItem values as text through their ToString; any other value, or
 * a non-string target, is returned unchanged.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{
	public class ListItemTypeConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return typeof(string) == destinationType;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (typeof(string) == destinationType && value is ListItem listItem)
			{
				return listItem.ToString();
			}
			return value;
		}
	}
}
