// Browse dialog over a cloud storage account, written from its caller BrowseAzureBlob: containers
// and their files in a tree; OK returns the picked path as container/key.
using System;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;

namespace TelriTor.Common.UI.Dialogs
{
    public class BrowseCloudStorageForm : Form
    {
        private readonly ICloudStorageConnection _conn;
        private readonly ICloudStorageHelper _helper;
        private readonly bool _showFiles;
        private readonly bool _multiSelect;
        /// <summary>
        /// HideSelection off keeps the picked node highlighted after focus moves to the OK button.
        /// </summary>
        private readonly TreeView _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };

        /// <summary>
        /// The path picked on OK: container/key; with multiSelect the checked paths joined by ";".
        /// </summary>
        public string SelectedPath { get; private set; }

        public BrowseCloudStorageForm(CloudConnectionBase conn, ICloudStorageHelper helper, string selectedPath, bool showFiles, bool multiSelect)
        {
            // Throws InvalidCastException when conn is not an ICloudStorageConnection.
            _conn = (ICloudStorageConnection)conn;
            _helper = helper;
            _showFiles = showFiles;
            _multiSelect = multiSelect;
            // Kept, so Cancel, or OK with nothing selected, returns the path passed in.
            SelectedPath = selectedPath;

            Text = "Browse Cloud Storage";
            Width = 500; Height = 450;
            StartPosition = FormStartPosition.CenterParent;
            _tree.CheckBoxes = multiSelect;

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            // The tree is added first so it fills only the space the bottom panel leaves.
            Controls.Add(_tree);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;

            _tree.BeforeExpand += (s, e) => LoadFiles(e.Node);
            Load += (s, e) => LoadContainers();
            // The selection is read only when the dialog closes with OK.
            FormClosing += (s, e) => { if (DialogResult == DialogResult.OK) SelectedPath = GetSelection(); };
        }

        /// <summary>
        /// Picks one folder (isDirectory: only the top folders are listed) or one file.
        /// </summary>
        public BrowseCloudStorageForm(CloudConnectionBase conn, ICloudStorageHelper helper, string selectedPath, bool isDirectory)
            : this(conn, helper, selectedPath, !isDirectory, false)
        {
        }

        private void LoadContainers()
        {
            foreach (var c in _helper.GetContainerInfoList(_conn))
            {
                var node = _tree.Nodes.Add(c.Name);
                node.Tag = c.Name;
                // The untagged "..." child gives the node an expand arrow; LoadFiles replaces it.
                if (_showFiles) node.Nodes.Add("...");
                if (SelectedPath != null && SelectedPath.StartsWith(c.Name)) _tree.SelectedNode = node;
            }
        }

        /// <summary>
        /// Files of a container are listed when it is first expanded.
        /// </summary>
        private void LoadFiles(TreeNode containerNode)
        {
            // Runs only on a top-level node whose sole child is the untagged placeholder, so files
            // load once; a container holding one real file is not reloaded.
            if (containerNode.Parent != null || containerNode.Nodes.Count != 1 || containerNode.Nodes[0].Tag != null) return;
            containerNode.Nodes.Clear();
            foreach (var blob in _helper.GetBlobInfoList(_conn, new FileSpecs(containerNode.Tag + "/*") { Recursive = true }))
                containerNode.Nodes.Add(blob.Key).Tag = containerNode.Tag + "/" + blob.Key;
        }

        private string GetSelection()
        {
            // Only containers and their files are checked; untagged placeholders drop out, giving
            // e.g. "c1;c1/a.txt".
            if (_multiSelect)
                return string.Join(";", _tree.Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>()))
                    .Where(n => n.Checked && n.Tag != null).Select(n => n.Tag.ToString()));
            return _tree.SelectedNode?.Tag?.ToString() ?? SelectedPath;
        }
    }
}
