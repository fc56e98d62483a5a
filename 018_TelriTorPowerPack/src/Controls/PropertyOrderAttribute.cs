/*
 * Attaches an integer order value to a property, readable through Order. It can only be applied to
 * properties, and the number is stored without any range check.
 */
using System;

namespace TelriTor.PowerPack.Controls
{
    /// <summary>
    /// http://stackoverflow.com/questions/1155865/what-to-do-to-see-the-properties-in-a-particular-order-in-property-grid-of-window
    /// </summary>

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        int _order;
        public PropertyOrderAttribute(int order)
        {
            _order = order;
        }

        public int Order
        {
            get { return _order; }
        }
    }

}
