using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task
{
    /// <summary>
    /// Written for the pages that no file holds of the Reporting Services, REST API and Salesforce
    /// API task editors, as ExportTaskPageBase is: the task's own settings (its [TaskProperty]
    /// properties, with their [Category]/[Description]) in a property grid over a copy of the task.
    /// LoadUI copies the task's values in, SaveUI writes the changed ones back, so Cancel leaves the
    /// task as it was. Each page's ValidateUI asks for what its task's Validate needs.
    /// </summary>
    public class TaskSettingsPage : BaseTaskPage, IDTSPersistSupport
    {
        protected readonly PropertyGrid gridSettings = new PropertyGrid { Name = "gridSettings", Dock = DockStyle.Fill, ToolbarVisible = false };
        Dictionary<PropertyInfo, object> _loaded;

        public TaskSettingsPage(UIBase ui) : base(ui, "Settings")
        {
            Controls.Add(gridSettings);
        }

        /// <summary>
        /// The copy of the task that the grid edits.
        /// </summary>
        public object Settings { get; private set; }

        public virtual bool LoadUI()
        {
            try
            {
                object task = Task.InnerObject;
                Settings = Activator.CreateInstance(task.GetType());
                _loaded = task.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.CanWrite && p.IsDefined(typeof(TaskPropertyAttribute), true))
                    .ToDictionary(p => p, p => p.GetValue(task, null));
                foreach (var pair in _loaded)
                    pair.Key.SetValue(Settings, pair.Value, null);
                gridSettings.SelectedObject = new SettingsView(Settings, InGrid);
                return true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            return false;
        }

        public virtual bool ValidateUI()
        {
            return ShowError("");
        }

        /// <summary>
        /// The settings the grid shows: the task's own ones.
        /// </summary>
        protected virtual bool InGrid(PropertyDescriptor property)
        {
            return property.Attributes[typeof(TaskPropertyAttribute)] != null;
        }

        /// <summary>
        /// Writes what the page's other controls hold into the copy.
        /// </summary>
        protected virtual void SaveControls()
        {
        }

        public bool SaveUI()
        {
            try
            {
                SaveControls();
                // Only changed values are written: some setters record that a value was set.
                foreach (var pair in _loaded)
                {
                    object value = pair.Key.GetValue(Settings, null);
                    if (!Equals(value, pair.Value))
                        pair.Key.SetValue(Task.InnerObject, value, null);
                }
                return true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            return false;
        }

        /// <summary>
        /// The copy as the grid shows it: its settings alone (InGrid), not the task's other members.
        /// </summary>
        class SettingsView : CustomTypeDescriptor
        {
            readonly Func<PropertyDescriptor, bool> _inGrid;

            public SettingsView(object settings, Func<PropertyDescriptor, bool> inGrid) : base(TypeDescriptor.GetProvider(settings).GetTypeDescriptor(settings))
            {
                _inGrid = inGrid;
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return new PropertyDescriptorCollection(base.GetProperties(attributes).Cast<PropertyDescriptor>()
                    .Where(_inGrid).ToArray());
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }
        }

        /// <summary>
        /// Shows the error (none when empty); true when there is none.
        /// </summary>
        protected bool ShowError(string error)
        {
            SetError(error);
            return error.Length == 0;
        }
    }
}
