using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using TelriTor.Common.Ssis;

namespace TelriTor.Common
{
    /// <summary>
    /// AddWithNotify() method from this class raises the ItemAdding event before adding the item
    /// </summary>
    /// <typeparam name="T0"></typeparam>
    class NotifyingList<T0> : List<T0>
    {
        public event EventHandler ItemAdding;
      
        /// <summary>
        /// The event fires before the item is added, so handlers still see the old count; plain Add
        /// raises nothing.
        /// </summary>
        public void AddWithNotify(T0 item) { if (this.ItemAdding != null) { this.ItemAdding(this, (EventArgs)null); } base.Add(item); }
    }

}
