using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.UI.Controls;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task
{
    /// <summary>
    /// Written from its callers (the CSV, JSON, XML and Excel export task editors): the one page of
    /// an export task. It shows the task's settings in a property grid through the settings object
    /// of the task's file format (ExportDataSettingsCsv / Json / Xml / Excel), which holds the same
    /// properties with their descriptions: LoadUI copies the task's values into it, SaveUI copies
    /// the changed ones back, so Cancel leaves the task as it was.
    /// </summary>
    public class ExportTaskPageBase : BaseTaskPage, IDTSPersistSupport
    {
        readonly PropertyGrid gridSettings = new PropertyGrid { Name = "gridSettings", Dock = DockStyle.Fill, PropertySort = PropertySort.Alphabetical, ToolbarVisible = false };
        readonly Label lblInfo = new Label { Name = "lblInfo", Dock = DockStyle.Top, Height = 32, Text = "Source: Connection (ADO.NET / OLEDB connection name) and Source (table(s), view(s) or query). Target: TargetAccessMode with Target, TargetVariable or TargetConnection." };
        ExportDataSettingsBase _settings;
        Dictionary<string, object> _loaded;

        public ExportTaskPageBase(UIBase ui) : base(ui, "Settings")
        {
            Controls.Add(gridSettings);
            Controls.Add(lblInfo);
        }

        ExportTaskBase InnerTask => Task != null ? (ExportTaskBase)Task.InnerObject : null;

        /// <summary>
        /// The settings object the grid edits.
        /// </summary>
        public ExportDataSettingsBase Settings => _settings;

        static ExportDataSettingsBase CreateSettings(FileFormat format)
        {
            switch (format)
            {
                case FileFormat.Csv: return new ExportDataSettingsCsv();
                case FileFormat.Json: return new ExportDataSettingsJson();
                case FileFormat.Xml: return new ExportDataSettingsXml();
                case FileFormat.Excel: return new ExportDataSettingsExcel();
                default: return new ExportDataSettingsBase();
            }
        }

        /// <summary>
        /// The settings' properties that the task has too (same name and type, read and write).
        /// </summary>
        IEnumerable<KeyValuePair<PropertyInfo, PropertyInfo>> SharedProperties()
        {
            foreach (PropertyInfo p in _settings.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!p.CanRead || !p.CanWrite || p.GetIndexParameters().Length > 0)
                    continue;
                PropertyInfo t = InnerTask.GetType().GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (t != null && t.PropertyType == p.PropertyType && t.CanRead && t.CanWrite)
                    yield return new KeyValuePair<PropertyInfo, PropertyInfo>(p, t);
            }
        }

        public bool LoadUI()
        {
            try
            {
                var task = InnerTask;
                var fileTask = task as IExportFileTask;
                _settings = CreateSettings(fileTask != null ? fileTask.FileFormat : FileFormat.Unknown);
                _loaded = new Dictionary<string, object>();
                foreach (var pair in SharedProperties())
                {
                    object value = pair.Value.GetValue(task, null);
                    _loaded[pair.Key.Name] = value;
                    pair.Key.SetValue(_settings, value, null);
                }
                gridSettings.SelectedObject = _settings;
                return true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            return false;
        }

        /// <summary>
        /// The task needs a source connection and source, and the target of its access mode.
        /// </summary>
        public bool ValidateUI()
        {
            var s = _settings;
            string error = "";
            string target = s.TargetAccessMode == ValueAccessMode.Variable ? "TargetVariable" : s.TargetAccessMode == ValueAccessMode.Connection ? "TargetConnection" : "Target";
            if (string.IsNullOrWhiteSpace(s.Connection))
                error = "Please select the source connection (Connection).";
            else if (string.IsNullOrWhiteSpace(s.Source))
                error = "Please enter the source table(s), view(s) or query (Source).";
            else if (string.IsNullOrWhiteSpace((string)s.GetType().GetProperty(target).GetValue(s, null)))
                error = "Please enter the target (" + target + ").";
            SetError(error);
            return error.Length == 0;
        }

        public bool SaveUI()
        {
            try
            {
                var task = InnerTask;
                foreach (var pair in SharedProperties())
                {
                    object value = pair.Key.GetValue(_settings, null);
                    object loaded;
                    // Only changed values are written: some setters record that a value was set.
                    if (_loaded.TryGetValue(pair.Key.Name, out loaded) && Equals(loaded, value))
                        continue;
                    pair.Value.SetValue(task, value, null);
                }
                return true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            return false;
        }
    }
}
