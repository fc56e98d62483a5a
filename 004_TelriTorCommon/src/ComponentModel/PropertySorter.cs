/*
 * Orders the properties of an expandable object, as a property grid shows them, by an integer
 * given through PropertyOrderAttribute. GetProperties pairs each property's name with its order,
 * sorts the pairs with PropertyOrderPair.CompareTo and then reorders the descriptor collection by
 * the sorted name list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace TelriTor.Common.ComponentModel
{
    /// <summary>
    /// Summary description for PropertySorter.
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter
    {   
        public PropertySorter()
        {
        }

        // Override GetPropertiesSupported to return true.
        public override bool GetPropertiesSupported(
            ITypeDescriptorContext context)
        {
            // Mark Yes to "GetPropereties" will called.
            return true;
        }

        // Override GetProperties to return sorted properties.
        public override System.ComponentModel.PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context, 
            object value,
            Attribute[] attributes)
        {
            // Descriptors come from the value itself, filtered by the attributes the caller passes
            // in.
            PropertyDescriptorCollection pdc =
              TypeDescriptor.GetProperties(value, attributes);
            ArrayList orderedProperties = new ArrayList();
            foreach (PropertyDescriptor pd in pdc)
            {
                Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];
                if (attribute != null)
                {
                    PropertyOrderAttribute poa =
                      (PropertyOrderAttribute)attribute;
                    orderedProperties.Add(new PropertyOrderPair(pd.Name,
                                                                poa.Order));
                }
                else
                {
                    // Properties without the attribute share order 0, so a negative order places a
                    // property before them and a positive order places it after them.
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, 0));
                }

            }

            // Sorts by order ascending and breaks ties by name, so A with order 2, B with no
            // attribute and C with order 1 come out as B, C, A.
            orderedProperties.Sort();
            ArrayList propertyNames = new ArrayList();
            foreach (PropertyOrderPair pop in orderedProperties)
            {
                propertyNames.Add(pop.Name);
            }
            // Sort(string[]) places the named descriptors first, in the given order. Every
            // descriptor's name is in the list, so the whole collection follows it.
            return pdc.Sort((string[])propertyNames.ToArray(typeof(string)));
        }
    }

    // Property Order Attribute
    // 
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private int _order;
        public PropertyOrderAttribute(int order)
        {
            this._order = order;
        }

        public int Order
        {
            get
            {
                return this._order;
            }
        }

    }

    //
    // Property Order Pair class for sort.
    //

    public class PropertyOrderPair : IComparable
    {
        private int _order;
        private string _name;
        public PropertyOrderPair(string name, int order)
        {
            this._order = order;
            this._name = name;
        }

        public string Name
        {
            get
            {
                return this._name;
            }
        }

        /// <summary>
        /// Sorts ascending, because the pair with the smaller _order returns -1. Equal orders fall
        /// back to String.Compare on the names. The argument is cast directly, so comparing with
        /// anything other than a PropertyOrderPair throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            int compare = ((PropertyOrderPair)obj)._order;
            if (compare == this._order)
            {
                string name = ((PropertyOrderPair)obj)._name;
                return String.Compare(this._name, name);
            }
            else if (compare > this._order)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
    }
}
