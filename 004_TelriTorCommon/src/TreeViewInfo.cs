using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;


namespace TelriTor.Common
{
    /// <summary>
    /// Settings bag for the tree-picker dialog; the dialog reads these fields, and the DefaultValue
    /// and Description attributes feed the property grid.
    /// </summary>
    public class TreeViewInfo
    {
        public TreeNodeInfo SelectedNode;
        [DefaultValue(""), Description("Selected items text as CSV string")]
        public string SelectedTextAsCsv;
        [DefaultValue(false), Description("Expand All items when form opens")]
        public bool ExpandAll { get; set; }
        [DefaultValue(false), Description("Ensures checked or selected node is always visible")]
        public bool EnsureSelectedItemsVisible { get; set; }
        [DefaultValue(false), Description("Allow all checkboxes to be unchecked")]
        public bool AllowNoSelection { get; set; }
        /// <summary>
        /// The Description warns that this flag is ignored when ReturnMode is
        /// DelimiterSeparatedChildNodesOnly, so check both before relying on it.
        /// </summary>
        [DefaultValue(false), Description("Allow only child node checkbox to be checked. WARNING: This is ignored if ReturnMode is DelimiterSeparatedChildNodesOnly")]
        public bool AllowOnlyChildSelection { get; set; }
        [DefaultValue(false), Description("Show selected items as info message")]
        public bool ShowSelectionInfo { get; set; }

        public System.Windows.Forms.ImageList ImageList;
        public bool ShowPropertyGrid;
        public bool CheckBoxes;

        public bool ShowHeader;   //Header text appear on top as a label
        public bool ShowHeaderLink;   //Show Link on right side
        public string HeaderLinkUrl;  //Url to open when link is clicked
        public string HeaderLinkText; //Text to show on label
        public bool ShowFooter;   //Footer text appear at the bottom 
        public string Header; //Header Text
        public string Footer; //Footer Text

        public TreeViewReturnMode ReturnMode { get; set; }

        /// <summary>
        /// Zero means no limit, so any positive value caps how many boxes can be checked at once.
        /// </summary>
        [DefaultValue(0), Description("Max amount of items users can check. use 0 for unlimited select")]
        public int MaxCheckedItems { get; set; }

        /// <summary>
        /// When set, this replaces the default text builder for checked items and receives the
        /// checked nodes in a list.
        /// </summary>
        public Func<List<TreeNodeInfo>, StringBuilder> CustomGetCheckedItemsString; //To override default Text builder

        private List<TreeNodeInfo> _Nodes;
        public List<TreeNodeInfo> Nodes
        {
            get { return _Nodes; }
            set { _Nodes = value; }
        }
    }
}
