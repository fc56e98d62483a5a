/*
 * Exposes a string-keyed dictionary of custom property infos to a property grid as if each entry
 * were a property of one object, and re-evaluates conditional visibility and required state.
 * GetProperties builds one descriptor per non-hidden entry, sorted by Order, over the shared
 * dictionary. UpdateUIFlags evaluates each parameter's VisibleIf and RequiredIf expressions
 * against the current names and values of all entries and writes the results back into those same
 * entry objects, so the next GetProperties call reflects them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Util;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{
	public class DictionaryPropertyGridAdapter : ICustomTypeDescriptor
	{
		public IDictionary<string, ICustomPropertyInfo> Dictionary
		{
			get;
			private set;
		}

		public DictionaryPropertyGridAdapter(IDictionary<string, ICustomPropertyInfo> dictionary)
		{
			Dictionary = dictionary;
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		/// <summary>
		/// The dictionary itself, not this adapter, is reported as the owner of every property.
		/// </summary>
		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return Dictionary;
		}

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return null;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// Hidden entries get no descriptor; OrderBy is stable, so entries with equal Order
			// keep the dictionary's enumeration order.
			KeyValuePair<string, ICustomPropertyInfo>[] visibleEntries = (from x in Dictionary
				where !x.Value.Hidden
				orderby x.Value.Order
				select x).ToArray();
			PropertyDescriptor[] descriptors = new PropertyDescriptor[visibleEntries.Length];
			for (int i = 0; i < visibleEntries.Length; i++)
			{
				KeyValuePair<string, ICustomPropertyInfo> keyValuePair = visibleEntries[i];
				// The tab run shrinks along the sorted list: with three visible entries the first
				// gets three tabs, the second two and the last one.
				descriptors[i] = new DictionaryPropertyDescriptor(Dictionary, keyValuePair.Key, keyValuePair.Value.Attributes)
				{
					Pad = "".PadRight(visibleEntries.Length - i, '\t')
				};
			}
			return new PropertyDescriptorCollection(descriptors);
		}

		public bool UpdateUIFlags()
		{
			bool flagVisibleIf;
			bool flagRequiredIf;
			return UpdateUIFlags(out flagVisibleIf, out flagRequiredIf);
		}

		public bool UpdateUIFlags(out bool flagVisibleIf, out bool flagRequiredIf)
		{
			// Cast throws InvalidCastException if any value is not an
			// ApiParameterCustomPropertyInfo; the list is built once and shared by both passes.
			List<ApiParameterCustomPropertyInfo> bindings = Dictionary.Values.Cast<ApiParameterCustomPropertyInfo>().ToList();
			flagVisibleIf = UpdateVisibility(bindings);
			flagRequiredIf = UpdateRequired(bindings);
			// Only the visibility result is returned; a change in required state alone shows up
			// only in flagRequiredIf.
			return flagVisibleIf;
		}

		public bool UpdateVisibility(List<ApiParameterCustomPropertyInfo> bindings)
		{
			return UpdateUIPara(Dictionary, bindings, (IApiParameter x) => x.VisibleIf, (ApiParameterCustomPropertyInfo x) => x.Hidden, delegate(ApiParameterCustomPropertyInfo cp, bool visible)
			{
				cp.Hidden = !visible;
			});
		}

		public bool UpdateRequired(List<ApiParameterCustomPropertyInfo> bindings)
		{
			return UpdateUIPara(Dictionary, bindings, (IApiParameter x) => x.RequiredIf, (ApiParameterCustomPropertyInfo x) => x.Required, delegate(ApiParameterCustomPropertyInfo cp, bool required)
			{
				cp.Required = required;
			});
		}

		/// <summary>
		/// Returns true when at least one entry's flag differs after the pass. Entries with a null
		/// Parameter or a condition that CryptUtil.IsNullOrEmpty accepts are left as they are, and
		/// a null bindings list is rebuilt from all dictionary values.
		/// </summary>
		private static bool UpdateUIPara(IDictionary<string, ICustomPropertyInfo> dictionary, List<ApiParameterCustomPropertyInfo> bindings, Func<IApiParameter, string> check, Func<ApiParameterCustomPropertyInfo, bool> checkFlag, Action<ApiParameterCustomPropertyInfo, bool> setFlag)
		{
			bool result = false;
			if (bindings == null)
			{
				bindings = dictionary.Values.Cast<ApiParameterCustomPropertyInfo>().ToList();
			}
			foreach (ApiParameterCustomPropertyInfo item in bindings)
			{
				if (item.Parameter == null || CryptUtil.IsNullOrEmpty(check(item.Parameter)))
				{
					continue;
				}
				// An exception for one entry is swallowed, so the remaining entries are still
				// processed.
				try
				{
					bool conditionMet = SimpleConditionEval(check(item.Parameter), bindings);
					// Comparing the flag before and after setFlag, rather than against
					// conditionMet, keeps inverted mappings such as Hidden = !visible correct.
					bool flagBefore = checkFlag(item);
					setFlag(item, conditionMet);
					if (flagBefore != checkFlag(item))
					{
						result = true;
					}
				}
				catch (Exception)
				{
				}
			}
			return result;
		}

		/// <summary>
		/// Snapshots every binding's Name and Value as ListItem pairs on each call, so the
		/// condition sees current values, including ones just edited in the grid.
		/// </summary>
		private static bool SimpleConditionEval(string condition, List<ApiParameterCustomPropertyInfo> bindings, bool defValIf404 = true, bool debugMode = false)
		{
			List<ListItem> dictionary = (from x in bindings
				select new ListItem(x.Name, x.Value)).ToList();
			return StringHelper.SimpleConditionEval(condition, dictionary, defValIf404, debugMode);
		}
	}
}
