/*
 * Implements the designer service that gathers property value UI items from registered handlers.
 * The handlers are combined into one multicast delegate. GetPropertyUIValueItems runs all of them
 * against a shared scratch list under a lock, copies the results into an array, and clears the
 * list. Listeners subscribe to PropertyUIValueItemsChanged, which
 * NotifyPropertyValueUIItemsChanged raises.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Threading;
 using TelriTor.Common.UI.Controls.PropertyGrid;
namespace TelriTor.Common.UI.Controls.PropertyGrid {
    public class PropertyValueUIService : IPropertyValueUIService {
        private PropertyValueUIHandler handler;
        /// <summary>
        /// A scratch list reused on every call; it is only used inside lock(this) and is emptied
        /// before items are returned.
        /// </summary>
        private ArrayList itemList;
        private EventHandler notifyHandler;
    
        public PropertyValueUIService() {
        }
        
        /// <summary>
        /// Add and remove without a lock: each one builds a new delegate and swaps it in with
        /// CompareExchange, and retries if another thread changed the field between the read and
        /// the swap.
        /// </summary>
        public event EventHandler PropertyUIValueItemsChanged {
            add {
                EventHandler previous;
                EventHandler current = this.notifyHandler;
                do {
                    previous = current;
                    EventHandler updated = (EventHandler) Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref this.notifyHandler, updated, previous);
                }
                while (current != previous);
            }
            remove {
                EventHandler previous;
                EventHandler current = this.notifyHandler;
                do {
                    previous = current;
                    EventHandler updated = (EventHandler) Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref this.notifyHandler, updated, previous);
                }
                while (current != previous);
            }
        }
        
        public void NotifyPropertyValueUIItemsChanged() {
            // The field is copied to a local first, so a concurrent unsubscribe cannot null it
            // between the check and the call.
            EventHandler handler = this.notifyHandler;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }
        
        public void AddPropertyValueUIHandler(PropertyValueUIHandler newHandler) {
            if (newHandler == null) {
                throw new ArgumentNullException("newHandler");
            }
            // Delegate.Combine makes a new multicast delegate, so a handler added twice runs
            // twice.
            this.handler = (PropertyValueUIHandler) Delegate.Combine(this.handler, newHandler);
        }
        
        public PropertyValueUIItem[] GetPropertyUIValueItems(ITypeDescriptorContext context, PropertyDescriptor propDesc) {
            if (propDesc == null) {
                throw new ArgumentNullException("propDesc");
            }
            // With no handlers registered, the result is an empty array and not null.
            if (this.handler == null) {
                return new PropertyValueUIItem[0];
            }
            lock(this) {
                if (this.itemList == null) {
                    this.itemList = new ArrayList();
                }
                this.handler(context, propDesc, this.itemList);
                int count = this.itemList.Count;
                if (count > 0) {
                    PropertyValueUIItem[] items = new PropertyValueUIItem[count];
                    this.itemList.CopyTo(items, 0);
                    // Clearing here leaves the shared list empty for the next call.
                    this.itemList.Clear();
                    return items;
                }
            }
            // Reached only when the handlers added no items; the result is then null, so callers
            // must handle both null and an empty array.
            return null;
        }
        
        public void RemovePropertyValueUIHandler(PropertyValueUIHandler newHandler) {
            if (newHandler == null) {
                throw new ArgumentNullException("newHandler");
            }
            // Delegate.Remove drops the last occurrence of the handler; removing one that was
            // never added leaves the delegate unchanged.
            this.handler = (PropertyValueUIHandler) Delegate.Remove(this.handler, newHandler);
        }
    }
}
