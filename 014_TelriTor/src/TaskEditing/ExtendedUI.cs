using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.DataTransformationServices.Controls;
using Microsoft.SqlServer.Dts.Design;
using System.Drawing;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Attributes;
using TelriTor.PowerPack.Common;

namespace TaskEditing
{

    /// <summary>
    /// Specialized version of DtsBaseTaskUi supporting the special cases required by SSIS Designer
    /// </summary>
    internal partial class BaseTaskDialog : DTSBaseTaskUI
    {
        /// <summary>
        /// BaseTaskDialog: OnOK defers to the base; OnCancel closes directly.
        /// </summary>
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label2;

        /// <summary>
        /// Constructor for the specialized version of DtsBaseTaskUi. This overload creates the form
        /// with a custom string for the icon and does not display the form immediately.
        /// </summary>
        /// <param name="documentationUrl">URL address for additional help on the propertiesform.</param>
        /// <param name="title">String to be used to form the dialog title.</param>
        /// <param name="icon">String with the full path to the icon resource for the properties form.</param>
        /// <param name="serviceProvider">Service objects used to interact with the SSIS Runtime form designer.</param>
        /// <param name="dtsServiceProvider">The DtsContainer hosting this task.</param>
        public BaseTaskDialog(String title, String icon, String documentationUrl, Object serviceProvider, Object dtsServiceProvider)
            : base(title, TaskHostFactory.GetIcon(icon), documentationUrl, serviceProvider, dtsServiceProvider, true)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor for the specialized version of DtsBaseTaskUi. This overload creates the form
        /// with an existing icon object and does not display the form immediately.
        /// </summary>
        /// <param name="documentationUrl">URL address for additional help on the propertiesform.</param>
        /// <param name="title">String to be used to form the dialog title.</param>
        /// <param name="icon">Icon object to use for the properties form.</param>
        /// <param name="serviceProvider">Service objects used to interact with the SSIS Runtime form designer.</param>
        /// <param name="dtsServiceProvider">The DtsContainer hosting this task.</param>
        public BaseTaskDialog(String title, Icon icon, String documentationUrl, Object serviceProvider, Object dtsServiceProvider)
            : base(title, icon, documentationUrl, serviceProvider, dtsServiceProvider, true)
        {
            InitializeComponent();
        }


        #region Event handler definitions

        /// <summary>
        /// Called when the ok button is pressed, 
        /// </summary>
        /// <param name="sender">Object that sends the event. Will be the button that generated the click event.</param>
        /// <param name="e">Event argumnets.</param>
        protected override void OnOK(Object sender, EventArgs e)
        {
            base.OnOK(sender, e);
        }

        protected override void OnCancel(Object sender, EventArgs e)
        {


            // Closes without the base cancel handling.
            base.Close();

        }

        /// <summary>
        /// Intentionally does not call the base, so base closing logic and Closing subscribers are
        /// skipped and closing is never cancelled here.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {

        }

        #endregion
    }
    internal partial class FilteredPropertyGrid : Microsoft.DataTransformationServices.Controls.LocalizablePropertyGrid
    {
        /// <summary>
        /// Property grid that hides properties marked NonEssentialAttribute unless the toolbar
        /// toggle is checked.
        /// </summary>
        ToolStripButton nonEssentialAttrToggle;
        ToolStrip toolStrip;

        public FilteredPropertyGrid()
        {
            nonEssentialAttrToggle = new ToolStripButton();
            nonEssentialAttrToggle.Text = "Show Additional Properties";
            nonEssentialAttrToggle.AutoToolTip = true;
            nonEssentialAttrToggle.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            nonEssentialAttrToggle.Click += new EventHandler(nonEssentialAttrToggle_Click);
            // toolStrip is assigned from a nonEssentialAttrToggle_Click overload that takes no
            // arguments; the toggle's Click handler is wired separately above.
            toolStrip=nonEssentialAttrToggle_Click();

            toolStrip.Layout += new LayoutEventHandler(nonEssentialAttrToggle_Click);
        }

        [Browsable(false)]
        public object TargetObject
        {
            get { return base.LocalizableSelectedObject; }
            set {
                // Null clears the selection directly, without wrapping it in a descriptor.
                if (value == null)
                {
                    base.SelectedObject = null;
                    return;
                }
                if (value is Array)
                {
                    Array selection = (Array)value;
                    // Each array element is wrapped in its own descriptor so the grid shows the
                    // filtered common properties of a multi-selection.
                    ArrayList list = new ArrayList(selection.GetLength(0));
                    foreach (object obj in selection)
                    {
                        FilteredTypeDescriptor td = new FilteredTypeDescriptor(obj, null);
                        // The descriptor needs the grid to read ShowAllProperties when properties
                        // are requested.
                        td.SetParentGrid(this);
                        list.Add(td);
                    }
                    base.SelectedObjects = list.ToArray();
                }
                else
                {
                    FilteredTypeDescriptor td = new FilteredTypeDescriptor(value, null);
                    td.SetParentGrid(this);
                    base.SelectedObject = td;
                }
            }
        }

        [Browsable(false)]
        public bool ShowAllProperties
        {
            // Unchecked, the default, means non-essential properties are hidden.
            get { return nonEssentialAttrToggle.Checked; }
        }

        private partial class FilteredTypeDescriptor : DTSLocalizableTypeDescriptor, ICustomTypeDescriptor
        {
            FilteredPropertyGrid _parentGrid;

            public FilteredTypeDescriptor(object selectedObject, Attribute[] parentAttributes)
                : base(selectedObject, parentAttributes) { }

            public FilteredTypeDescriptor(object selectedObject, Attribute[] parentAttributes, string serverName, string serviceName)
                : base(selectedObject, parentAttributes, serverName, serviceName) { }

            public new PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {

                // _parentGrid must be set with SetParentGrid before this runs, or the check below
                // throws.
                PropertyDescriptorCollection properties = base.GetProperties(attributes);

                // if the extended properties are enabled return the
                // full property collection.
                if (_parentGrid.ShowAllProperties) return properties;

                ArrayList filteredProps = new ArrayList();
                Type nonSortableType = typeof(NonEssentialAttribute);

                foreach (PropertyDescriptor prop in properties)
                {
                    // Keeps only properties without NonEssentialAttribute; their original order is
                    // kept.
                    if (prop.Attributes[nonSortableType] == null)
                    {
                        filteredProps.Add(prop);
                    }
                }
                return new PropertyDescriptorCollection((PropertyDescriptor[])filteredProps.ToArray(typeof(PropertyDescriptor)));

            }

            public new object GetPropertyOwner(PropertyDescriptor pd)
            {
                // Edits are routed to the real owner when the selected object delegates through
                // its own descriptor.
                if(this.SelectedObject is ICustomTypeDescriptor)
                    return ((ICustomTypeDescriptor)this.SelectedObject).GetPropertyOwner(pd);
                else
                    return this.SelectedObject;
                
            }
        }

    }
}
