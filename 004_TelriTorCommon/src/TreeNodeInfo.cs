using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TelriTor.Common
{
    /// <summary>
    /// A node for the tree-picker dialog. Key identifies the node, Tag carries its details, and
    /// Children always exists so callers can add to it directly.
    /// </summary>
    public class TreeNodeInfo
    {
        public string Text;
        public object Key;
        public object Tag;
        public string Icon;
        public string Path;
        public bool IsChecked;
        public bool IsSelected;
        public bool IsFolderNode;
        public bool HideCheckBox;
        public TreeNodeInfo Parent;
        public List<TreeNodeInfo> Children = new List<TreeNodeInfo>();

        public TreeNodeInfo()
        {
        }

        public TreeNodeInfo(string text) : this(text, null)
        {
        }

        public TreeNodeInfo(string text, string icon) : this(text, icon, false, null)
        {
        }

        public TreeNodeInfo(string text, string icon, bool isChecked, object tag)
        {
            Text = text;
            Icon = icon;
            IsChecked = isChecked;
            Tag = tag;
        }

        public bool HasChildren
        {
            get { return Children != null && Children.Count > 0; }
        }

        /// <summary>
        /// Depth in the tree: 0 for a root node.
        /// </summary>
        public int Level
        {
            get { return Parent == null ? 0 : Parent.Level + 1; }
        }

        public TreeNodeInfo AddChildNode(TreeNodeInfo child)
        {
            child.Parent = this;
            Children.Add(child);
            return child;
        }

        /// <summary>
        /// A tree node for this info alone (children are added by the caller); its Tag is this
        /// info and its back colour shows whether it is checked.
        /// </summary>
        public TreeNode ToTreeNode(Color checkedColor, Color unCheckedColor)
        {
            TreeNode node = new TreeNode(Text);
            node.Name = Key == null ? Text : Key.ToString();
            node.Tag = this;
            node.Checked = IsChecked;
            node.BackColor = IsChecked ? checkedColor : unCheckedColor;
            if (!string.IsNullOrEmpty(Icon))
            {
                node.ImageKey = Icon;
                node.SelectedImageKey = Icon;
            }
            return node;
        }
    }
}
