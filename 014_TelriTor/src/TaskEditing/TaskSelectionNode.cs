using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Imaging;
using TelriTor.PowerPack.Common;

namespace TaskEditing
{
    // This class represents the set of properties a generic component publishes. It
    // is implemented as a custom type descriptor, which allows us to replace the "parent"
    // type descriptor and return a different set of properties in GetProperties.
    internal class TaskSelectionNode : IDisposable, ICustomTypeDescriptor, ISelectionNode
    {
        /// <summary>
        /// Describes a task host for a property grid; the visible properties are chosen by the
        /// supplied filter.
        /// </summary>
        protected readonly Microsoft.SqlServer.Dts.Runtime.TaskHost taskHost;
        protected readonly Microsoft.SqlServer.Dts.Runtime.Design.IDtsConnectionService connectionService;
        protected readonly Microsoft.SqlServer.Dts.Runtime.Design.IDtsVariableService variableService;

        /// <summary>
        /// Initializes a new TaskSelectionNode instance.
        /// </summary>
        /// <param name="host">The task host whose properties are described.</param>
        /// <param name="connectionService">The connection service of the designer.</param>
        /// <param name="filterFun">Selects the properties to publish.</param>
        public TaskSelectionNode(Microsoft.SqlServer.Dts.Runtime.TaskHost host, object connectionService,
            System.Action<
                PropertyDescriptorCollection,
                ArrayList
                > filterFun
        )
        {
            // Both services are required; construction fails with ArgumentNullException if either
            // is unavailable.
            _filterFun = filterFun;
            taskHost = host;

            // A direct cast, so an object that is not an IDtsConnectionService throws
            // InvalidCastException rather than ArgumentNullException.
            this.connectionService = (Microsoft.SqlServer.Dts.Runtime.Design.IDtsConnectionService)connectionService;

            if (this.connectionService == null)
                throw new System.ArgumentNullException(string.Format(ResourceStrings.GetString(202719), "connectionService"));

            // The variable service comes from the host's Site, so the host must be sited in a
            // designer.
            this.variableService = ((Microsoft.SqlServer.Dts.Runtime.DtsContainer)host).Site.GetService(typeof(Microsoft.SqlServer.Dts.Runtime.Design.IDtsVariableService)) as Microsoft.SqlServer.Dts.Runtime.Design.IDtsVariableService;

            if (this.variableService == null )
                throw new System.ArgumentNullException(string.Format(ResourceStrings.GetString(202719), "variableService"));
           
        }

        /// <summary>
        /// Finalizes an instance of the TaskSelectionNode class.
        /// </summary>
        ~TaskSelectionNode()
        {
            // The finalizer only calls the empty Dispose, so no resources are released here.
            Dispose();
        }

        Action<PropertyDescriptorCollection, ArrayList> _filterFun;

        /// <summary>
        /// Gets or sets the node name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _name;
        /// <summary>
        /// Gets or sets the node description.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        private string _description;

        /// <summary>
        /// Implements Dispose.
        /// </summary>
        public void Dispose()
        {
        }

        #region Type Descriptor

        /// <summary>
        /// Returns the attributes for this object.
        /// </summary>
        /// <returns>An AttributeCollection containing the attributes for this object.</returns>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <summary>
        /// Returns the class name of this object.
        /// </summary>
        /// <returns>The class name of the object, or null if the class does not have a name.</returns>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        /// <summary>
        /// Returns the name of this object.
        /// </summary>
        /// <returns>The name of the object, or null if the object does not have a name.</returns>
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// Returns a type converter for this object.
        /// </summary>
        /// <returns>A TypeConverter that is the converter for this object, or null if there is no 
        /// type converter for this object.</returns>
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        /// <summary>
        /// Returns the default event for this object.
        /// </summary>
        /// <returns>An EventDescriptor that represents the default event for this object, or null 
        /// if this object does not have events.</returns>
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// Returns the default property for this object.
        /// </summary>
        /// <returns>A PropertyDescriptor that represents the default property for 
        /// this object, or null if this object does not have properties.</returns>
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        /// <summary>
        /// Returns an editor of the specified type for this object.
        /// </summary>
        /// <param name="editorBaseType">The base type of editor, which is used to differentiate 
        /// between multiple editors that a property supports.</param>
        /// <returns>An instance of the requested editor type, or null if an editor cannot be found.</returns>
        public object GetEditor(System.Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        /// <summary>
        /// Returns the events for this instance of a component using the specified attribute array 
        /// as a filter.
        /// </summary>
        /// <param name="attributes">An array of type Attribute that is used as a filter.</param>
        /// <returns>An EventDescriptorCollection that represents the filtered events for this 
        /// component instance.</returns>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// Returns the events for this instance of a component.
        /// </summary>
        /// <returns>An EventDescriptorCollection that represents the events for this 
        /// component instance.</returns>
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Returns the properties for this instance of a component using the attribute array 
        /// as a filter.
        /// </summary>
        /// <param name="attributes">An array of type Attribute that is used as a filter.</param>
        /// <returns>A PropertyDescriptorCollection that represents the filtered properties 
        /// for this component instance.</returns>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Properties come from this node's own type, not from the task host; the filter
            // decides which ones appear.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this, attributes, true);

            ArrayList propertyList = new ArrayList();
            // Without a filter the list stays empty, so the grid shows no properties.
            if (_filterFun != null)
                _filterFun(props, propertyList);

            return new PropertyDescriptorCollection((PropertyDescriptor[])
                propertyList.ToArray(typeof(PropertyDescriptor)));
        }

        /// <summary>
        /// Returns the properties for this instance of a component.
        /// </summary>
        /// <returns>A PropertyDescriptorCollection that represents the properties 
        /// for this component instance.</returns>
        public PropertyDescriptorCollection GetProperties()
        {
            // An empty attribute array applies no attribute filter before _filterFun runs.
            return GetProperties(new Attribute[0]);
        }

        /// <summary>
        /// Gets the task host whose properties are described.
        /// </summary>
        [Browsable(false)]
        public Microsoft.SqlServer.Dts.Runtime.TaskHost Host
        {
            get { return taskHost; }
        }
        /// <summary>
        /// Returns an object that contains the property described by the property descriptor.
        /// </summary>
        /// <param name="pd">A PropertyDescriptor that represents the property whose 
        /// owner is to be found.</param>
        /// <returns>An Object that represents the owner of the specified property.</returns>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every property is owned by this node, so edits go to the node rather than to the
            // task host.
            return this;
        }

        #endregion

    }

}
