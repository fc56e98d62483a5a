using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelriTor.AWS.Redshift;
using TelriTor.AWS.Storage;
using TelriTor.AWS.UI;
using TelriTor.Common.Ssis;
using TelriTor.Common.UI.Controls;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using UIHelper = TelriTor.Common.UI.UIHelper;

namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
    /// <summary>
    /// Written from its caller (AmazonRedshiftDataTransferTaskUI), on TaskSettingsPage (a copy of
    /// the task; OK writes back the changed settings): the task's one page. The action, the source
    /// and target sides (RedshiftDataSourceOptions) and the three archive settings
    /// (ArchiveMethodSelection) in their controls; the rest of the task's settings in the grid.
    /// </summary>
    public class AmazonRedshiftDataTransferTaskPage : TaskSettingsPage
    {
        /// <summary>
        /// The task's settings that the page's controls edit; the grid shows the others.
        /// </summary>
        static readonly string[] EditedByControls =
        {
            "Action", "SourceConnection", "SourceStageConnection", "SourcePath", "IncludeFilesFromSubFolders", "SourceStagePath", "SourceQuery",
            "IsSourceFilesCompressed", "SourceArchiveMethod", "SourceArchiveFolder", "SourceStageArchiveMethod", "SourceStageArchiveFolder",
            "TargetStageArchiveMethod", "TargetStageArchiveFolder", "TargetConnection", "TargetStageConnection", "TargetPath", "TargetStagePath",
            "TargetTable", "TargetColumns", "TruncateTargetBeforeLoad", "DoNotUseTransactionForTruncate", "CreateMissingTable"
        };

        static readonly string[] GridCategories = { "Settings", "Source", "Target", "Auditing" };

        readonly ComboBox cboAction = new ComboBox { Name = "cboAction", Location = new Point(60, 5), Width = 260 };
        readonly RedshiftDataSourceOptions sourceOptions = new RedshiftDataSourceOptions { Name = "sourceOptions" };
        readonly RedshiftDataSourceOptions targetOptions = new RedshiftDataSourceOptions { Name = "targetOptions" };
        readonly ArchiveMethodSelection sourceArchive = new ArchiveMethodSelection { Name = "sourceArchive" };
        readonly ArchiveMethodSelection sourceStageArchive = new ArchiveMethodSelection { Name = "sourceStageArchive" };
        readonly ArchiveMethodSelection targetStageArchive = new ArchiveMethodSelection { Name = "targetStageArchive" };
        DataTransferTaskBase _edit;
        bool _loading;

        public AmazonRedshiftDataTransferTaskPage(UIBase ui) : base(ui)
        {
            Controls.Remove(gridSettings);
            var tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(Tab("Source", sourceOptions, Group("Source Archive", sourceArchive), Group("Source Stage Archive", sourceStageArchive)));
            tabs.TabPages.Add(Tab("Target", targetOptions, Group("Target Stage Archive (S3)", targetStageArchive)));
            tabs.TabPages.Add(Tab("Settings", gridSettings));
            var top = new Panel { Dock = DockStyle.Top, Height = 32 };
            top.Controls.Add(new Label { Text = "Action", Location = new Point(6, 8), AutoSize = true });
            top.Controls.Add(cboAction);
            Controls.Add(tabs);
            Controls.Add(top);
            cboAction.SelectedIndexChanged += cboAction_SelectedIndexChanged;
        }

        static GroupBox Group(string title, Control control)
        {
            var group = new GroupBox { Text = title, Height = control.Height + 24 };
            control.Dock = DockStyle.Fill;
            group.Controls.Add(control);
            return group;
        }

        /// <summary>
        /// A tab with the controls one below the other (one that fills: the whole tab).
        /// </summary>
        static TabPage Tab(string title, params Control[] controls)
        {
            var tab = new TabPage(title) { AutoScroll = true };
            foreach (Control c in Enumerable.Reverse(controls))
            {
                if (c.Dock != DockStyle.Fill)
                    c.Dock = DockStyle.Top;
                tab.Controls.Add(c);
            }
            return tab;
        }

        public override bool LoadUI()
        {
            _loading = true;
            try
            {
                if (!base.LoadUI())
                    return false;
                _edit = (DataTransferTaskBase)Settings;
                UIHelper.LoadComboFromEnum(cboAction, _edit.Action);
                sourceOptions.LoadData(UIInst, _edit.Args, true);
                targetOptions.LoadData(UIInst, _edit.Args, false);
                targetOptions.ProvideSourceInfo = args => sourceOptions.SaveData();
                sourceArchive.LoadData(_edit.Args.SourceArchiveSettings, BrowseDialogType.Folder, null);
                sourceStageArchive.LoadData(_edit.Args.SourceStageArchiveSettings, BrowseDialogType.Folder, null);
                targetStageArchive.LoadData(_edit.Args.TargetStageArchiveSettings, BrowseDialogType.AmazonStorage,
                    () => new BrowseFormInputArgAmazon((AmazonStorageConnection)targetOptions.SelectedStageConnectionManager?.AcquireConnection(null), targetStageArchive.FolderPath));
                return true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            finally
            {
                _loading = false;
            }
            return false;
        }

        /// <summary>
        /// The action decides what the source side shows (a query or files), so it is loaded again.
        /// </summary>
        void cboAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loading || !(cboAction.SelectedValue is RedshiftDataTransferAction))
                return;
            try
            {
                sourceOptions.SaveData();
                _edit.Args.Action = (RedshiftDataTransferAction)cboAction.SelectedValue;
                sourceOptions.LoadData(UIInst, _edit.Args, true);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// The controls' values into the copy; the target side last, as it owns the target's
        /// settings that both sides write.
        /// </summary>
        protected override void SaveControls()
        {
            sourceOptions.SaveData();
            targetOptions.SaveData();
            sourceArchive.SaveData();
            sourceStageArchive.SaveData();
            targetStageArchive.SaveData();
        }

        /// <summary>
        /// What the task's own Validate asks of its settings (RedshiftTransferArgs.Validate).
        /// </summary>
        public override bool ValidateUI()
        {
            SaveControls();
            string error;
            _edit.Args.Validate(out error);
            return ShowError(error);
        }

        /// <summary>
        /// The copy's settings that no control of the page edits.
        /// </summary>
        protected override bool InGrid(PropertyDescriptor p)
        {
            return !p.IsReadOnly && GridCategories.Contains(p.Category) && !EditedByControls.Contains(p.Name);
        }
    }
}
