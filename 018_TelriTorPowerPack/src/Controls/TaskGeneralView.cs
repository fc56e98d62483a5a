using System.ComponentModel;
using System.Windows.Forms;

namespace TelriTor.PowerPack.Controls
{
    /// <summary>
    /// The General page of every task editor: the task's name and description, edited in a
    /// property grid and written back to the task host on save.
    /// </summary>
    public class TaskGeneralView : BaseTaskPage, IDTSPersistSupport
    {
        readonly PropertyGrid propertyGrid1 = new PropertyGrid { Name = "propertyGrid1", Dock = DockStyle.Fill, ToolbarVisible = false };
        GeneralSettings _settings;

        public TaskGeneralView(string title = "General")
            : base(null, title)
        {
            Controls.Add(propertyGrid1);
        }

        public bool LoadUI()
        {
            _settings = new GeneralSettings { Name = Task.Name, Description = Task.Description };
            propertyGrid1.SelectedObject = _settings;
            return true;
        }

        public bool ValidateUI()
        {
            return true;
        }

        public bool SaveUI()
        {
            Task.Name = _settings.Name;
            Task.Description = _settings.Description;
            return true;
        }

        public class GeneralSettings
        {
            [Category("General"), Description("The name of the task.")]
            public string Name { get; set; }

            [Category("General"), Description("What the task does.")]
            public string Description { get; set; }
        }
    }
}
