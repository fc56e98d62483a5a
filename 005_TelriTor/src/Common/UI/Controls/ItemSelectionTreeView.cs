/*
 * Implements a tree selection control that builds TreeView nodes from TreeNodeInfo lists, lets the
 * user pick one node or check several, and turns the choice into a string of ids. LoadHirarchy
 * applies a TreeViewInfo settings object and calls AddRecursiveNodes to build the tree; the same
 * path is reused to filter by search text, to restore the full list, and to merge extra nodes
 * looked up by key in _flatNodes. Tree events feed the selection info pane, the footer, the
 * floating Insert button and the public events. _info holds the shared settings and the full node
 * list, and _isLoading mutes some UI handlers while the control or the tree is being built. Most
 * members report failures to ErrorReporter and rethrow, while UI event handlers show the error to
 * the user instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using App;
using TelriTor.Common;
using TelriTor.Common.UI.Controls.PropertyGrid;

// ReSharper disable once CheckNamespace
namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// The Tree View Control
    /// </summary>
    public partial class ItemSelectionTreeView : UserControl
    {
        /// <summary>
        /// Settings and the unfiltered node list. LoadHirarchy replaces this object with the one it
        /// is given, so values set earlier through the properties are lost unless the same object
        /// (see the TreeViewInfo property) is passed back in.
        /// </summary>
        private TreeViewInfo _info = new TreeViewInfo();
        /// <summary>
        /// True while InitializeComponent or LoadHirarchy runs. The search-box, expand/collapse,
        /// Insert and header-link handlers return early while it is set; AfterSelect and AfterCheck
        /// do not check it.
        /// </summary>
        private bool _isLoading;

        private EventHandler<TreeViewEventArgs> _onSelectionChanged;
        /// <summary>
        /// Set by SetLoadInfo; btnGetNodes_Click reads its node lookup function, selected text and
        /// TreeViewInfo.
        /// </summary>
        private BrowseFormInputArgItemSelectionTree _selectArgs;
        private EventHandler<TreeViewEventArgs> _onInsertClicked;
        private EventHandler<TreeViewEventArgs> _onNodeDoubleClick;

        /// <summary>
        /// Nodes added in merge mode, keyed by TreeNodeInfo.Key.ToString(), so a later merge can
        /// find an existing node instead of creating a duplicate. Nothing in this class clears it
        /// when the tree is cleared or a node is removed; a node found here that is no longer in a
        /// tree (TreeView is null) is inserted again by AddRecursiveNodes.
        /// </summary>
        readonly Dictionary<string,TreeNode> _flatNodes =new Dictionary<string, TreeNode>();

        /// <summary>
        /// Back colours for checked and unchecked nodes, passed to TreeNodeInfo.ToTreeNode when a
        /// node is built and reapplied in treeView1_AfterCheck whenever a box changes.
        /// </summary>
        private Color _checkedColor = Color.Aquamarine;
        private Color _unCheckedColor = Color.Transparent;
        private EventHandler<TreeViewEventArgs> _onItemChecked;
        public ItemSelectionTreeView()
        {
            // Raised around InitializeComponent so text and layout changes made by the designer
            // code do not run the search handlers.
            _isLoading = true;
            InitializeComponent();
            _isLoading = false;
        }

        /// <summary>
        /// The chosen nodes. Without checkboxes this is the selected node alone, or null when
        /// nothing is selected; with checkboxes it is every checked node found by FindCheckedNodes,
        /// possibly an empty list. It goes by _info.CheckBoxes, which reaches the TreeView only at
        /// the next LoadHirarchy.
        /// </summary>
        public List<TreeNode> CheckedItems
        {
            get
            {
                try{
                    if (!_info.CheckBoxes)
                    {
                        if (treeView1.SelectedNode != null) return new List<TreeNode> { treeView1.SelectedNode };
                        return null;
                    }

                    List<TreeNode> checkedNodes = new List<TreeNode>();
                    FindCheckedNodes(checkedNodes, treeView1.Nodes);
                    return checkedNodes;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this );
                    throw;
                }
            }
        }

        /// <summary>
        /// The chosen ids as one string, joined with "|" rather than commas. Example: two checked
        /// nodes whose Keys are A and B in Key mode give "A|B". With no checkboxes and no
        /// selection, CheckedItems is null, the empty list yields "" in the plain modes, and in
        /// Custom mode a missing delegate's null result also becomes "".
        /// </summary>
        public string CheckedItemsAsCsv
        {
            get
            {
                try
                {
                    if (!_info.CheckBoxes)
                    {
                        // Single selection skips GetCheckedItemsString, so in Custom mode the
                        // custom delegate is not used here and GetSingleSelectedId returns an
                        // empty string.
                        if (treeView1.SelectedNode != null)
                        {
                            return GetSingleSelectedId(treeView1.SelectedNode, _info);
                        }
                    }

                    var nodes = CheckedItems ?? new List<TreeNode>();
                    return (GetCheckedItemsString(nodes) ?? new StringBuilder()).ToString();
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this );
                    throw;
                }
            }
        }

        /// <summary>
        /// In Custom mode the node tags are passed to _info.CustomGetCheckedItemsString, and null
        /// is returned when no delegate is set; nodes whose Tag is not a TreeNodeInfo are left out
        /// of that list. Other modes append one id per node via GetSingleSelectedId, with "|"
        /// before every id after the first.
        /// </summary>
        public StringBuilder GetCheckedItemsString(List<TreeNode> itms)
        {
            var sb = new StringBuilder();
            int cnt = 0;

            try
            {

                if (_info.ReturnMode == TreeViewReturnMode.Custom)
                {
                    
                    if (_info.CustomGetCheckedItemsString == null) return null;

                    List<TreeNodeInfo> lst = itms.Where(c => c.Tag is TreeNodeInfo)
                        .Select(c => (TreeNodeInfo)c.Tag).ToList();

                    return _info.CustomGetCheckedItemsString(lst);
                }

                foreach (var itm in itms)
                {
                    if (cnt > 0) sb.Append("|");
                    sb.Append(GetSingleSelectedId(itm, _info));
                    cnt++;
                }
                return sb;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , itms,sb,cnt);
                throw;
            }
        }

        /// <summary>
        /// Maps one node to its id according to info.ReturnMode. Guid mode falls back to the node
        /// text when the Key is null or prints as an empty string; Key, Name and Tag modes return
        /// Key, Text or Tag; any other mode gives string.Empty. As a side effect it stores the tag
        /// in info.SelectedNode, so after a multi-node call the last node processed is left there.
        /// </summary>
        static string GetSingleSelectedId(TreeNode itm, TreeViewInfo info)
        {
            TreeNodeInfo tag = null;
            try
            {
                // Direct cast: a node whose Tag is not a TreeNodeInfo throws here and is reported
                // before rethrowing.
                tag = (TreeNodeInfo)itm.Tag;
                info.SelectedNode = tag;

                if (info.ReturnMode == TreeViewReturnMode.Guid)
                {
                    if (tag.Key != null && tag.Key.ToString().Length > 0) return tag.Key.ToString();
                    return tag.Text;
                }
                if (info.ReturnMode == TreeViewReturnMode.Key)
                    return tag.Key.ToString();
                if (info.ReturnMode == TreeViewReturnMode.Name)
                    return tag.Text;
                if (info.ReturnMode == TreeViewReturnMode.Tag)
                {
                    return tag.Tag.ToString();
                }

                return string.Empty;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,itm , info,tag);
                throw;
            }
        }
        /// <summary>
        /// Checks the current choice against the settings. With AllowOnlyChildSelection and single
        /// selection, a selected node that has children is invalid. Unless AllowNoSelection is set,
        /// single selection needs a selected node and checkbox mode needs at least one checked
        /// node. Otherwise, including when nothing is selected and no selection is required, it
        /// returns true.
        /// </summary>
        public bool IsSelectionValid { get
        {
            try
            {
                if (_info.AllowOnlyChildSelection)
                {
                    // The child-only rule is enforced only without checkboxes; checked parent
                    // nodes are not rejected.
                    if (!_info.CheckBoxes && treeView1.SelectedNode != null)
                    {
                        if (treeView1.SelectedNode.Nodes.Count > 0)
                            return false;
                    }
                }

                if (!_info.AllowNoSelection && !_info.CheckBoxes)
                {
                    if (treeView1.SelectedNode == null) return false;
                }
                if (!_info.AllowNoSelection && _info.CheckBoxes)
                {
                    return CheckedItems.Count > 0;
                }
                return true;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this );
                throw;
            }
        }}
        
        /// <summary>
        /// Depth-first walk that adds each checked node before its descendants, so results come in
        /// tree order (parent, then its children, then the next sibling). A node's children are
        /// scanned whether or not the node itself is checked.
        /// </summary>
        void FindCheckedNodes(List<TreeNode> nodes, TreeNodeCollection col)
        {
            try
            {
                foreach (TreeNode node in col)
                {
                    if (node.Checked)
                    {
                        nodes.Add(node);
                    }
                        
                    if (node.Nodes.Count > 0) FindCheckedNodes(nodes, node.Nodes);
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , nodes,col );
                throw;
            }
        }

        /// <summary>
        /// The header and footer setters below store the value in _info and show or hide the
        /// matching panel or text straight away, so they act without a reload.
        /// </summary>
        public bool ShowHeader { get
        {
            try
            {
                return _info.ShowHeader;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this );
                throw;
            }
        } set
        {
            try
            {
                _info.ShowHeader = value;
                panTop.Visible = value;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , value );
                throw;
            }
        } }

        public bool ShowHeaderLink
        {
            get
            {
                try
                {
                    return _info.ShowHeaderLink;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _info.ShowHeaderLink = value;
                    headerLinkLabel.Visible = value;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this , value );
                    throw;
                }
            }
        }

        /// <summary>
        /// The property grid and the plain text box fill the same lower pane; turning the grid on
        /// hides the text box and turning it off shows the text box instead.
        /// </summary>
        public bool ShowPropertyGrid { get
        {
            try
            {
                return _info.ShowPropertyGrid;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this );
                throw;
            }
        } set
        {
            try
            {
                _info.ShowPropertyGrid = value;
                propertyGridEx1.Visible = value;
                txtSelInfo.Visible = !value;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , value );
                throw;
            }
        } }

        public bool ShowFooter { get
        {
            try
            {
                return _info.ShowFooter;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this );
                throw;
            }
        } set
        {
            try
            {
                _info.ShowFooter = value;
                panBottom.Visible = value;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , value );
                throw;
            }
        } }

        public string HeaderText { get
        {
            try
            {
                return _info.Header;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this );
                throw;
            }
        } set
        {
            try
            {
                _info.Header = value;
                lblHeader.Text = value;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , value );
                throw;
            }
        } }

        public string HeaderLinkText
        {
            get
            {
                try
                {
                    return _info.HeaderLinkText;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _info.HeaderLinkText = value;
                    headerLinkLabel.Text = value;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this , value );
                    throw;
                }
            }
        }

        public string HeaderLinkUrl
        {
            get
            {
                try
                {
                    return _info.HeaderLinkUrl;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _info.HeaderLinkUrl = value;
                    headerLinkLabel.Tag = value;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this , value );
                    throw;
                }
            }
        }

        public string FooterText
        {
            get
            {
                try
                {
                    return _info.Footer;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _info.Footer = value;
                    txtFooter.Text = value;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this , value );
                    throw;
                }
            }
        }

        /// <summary>
        /// ReturnMode, ShowCheckBoxes, ExpandAll, EnsureSelectedItemsVisible, AllowNoSelection,
        /// AllowOnlyChildSelection and MaxCheckedItems only update _info. The id and validity logic
        /// reads them at once, but the tree itself changes only when LoadHirarchy runs again.
        /// </summary>
        public TreeViewReturnMode ReturnMode {
            get
            {
                try
                {
                    return _info.ReturnMode;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _info.ReturnMode = value;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this , value );
                    throw;
                }
            }
        }

        public bool ShowCheckBoxes
        {
            get
            {
                try
                {
                    return _info.CheckBoxes;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _info.CheckBoxes = value;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this , value );
                    throw;
                }
            }
        }
        
        public bool ExpandAll
        {
            get {
                try
                {
                    return _info.ExpandAll;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _info.ExpandAll = value;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this , value );
                    throw;
                }
            }
        }

        public bool EnsureSelectedItemsVisible
        {
            get
            {
                try
                {
                    return _info.EnsureSelectedItemsVisible;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _info.EnsureSelectedItemsVisible = value;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this , value );
                    throw;
                }
            }
        }
        
        public bool AllowNoSelection
        {
            get
            {
                try
                {
                    return _info.AllowNoSelection;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _info.AllowNoSelection = value;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this , value );
                    throw;
                }
            }
        }

        public bool AllowOnlyChildSelection
        {
            get
            {
                try
                {
                    return _info.AllowOnlyChildSelection;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _info.AllowOnlyChildSelection = value;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this , value );
                    throw;
                }
            }
        }

        public bool ShowSelectionInfo
        {
            get
            {
                try
                {
                    return _info.ShowSelectionInfo;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _info.ShowSelectionInfo = value;
                    // Collapsing Panel2 hides the whole selection info pane, grid and text box
                    // alike.
                    splitContainer.Panel2Collapsed = !_info.ShowSelectionInfo;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this , value );
                    throw;
                }
            }
        }

        public int MaxCheckedItems
        {
            get
            {
                try
                {
                    return _info.MaxCheckedItems;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _info.MaxCheckedItems = value;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc,this , value );
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the live settings object; changes to it affect the control, and passing it back
        /// to LoadHirarchy keeps the values set through the properties.
        /// </summary>
        public TreeViewInfo TreeViewInfo
        {
            get
            {
                try
                {
                    return _info;
                }
                catch (Exception exc)
                {
                    ErrorReporter.Error(exc, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Builds or rebuilds the tree from nodes under the given settings. When info is null, a
        /// fresh TreeViewInfo with the shared 16x16 image list is used, and an info without images
        /// gets that list too. mergeMode keeps the current nodes and adds only keys not already in
        /// _flatNodes; otherwise the tree is cleared first. A non-empty searchText filters the
        /// nodes (see AddRecursiveNodes).
        /// </summary>
        public void LoadHirarchy(List<TreeNodeInfo> nodes,TreeViewInfo info,ref int foundCnt,bool mergeMode = false,string searchText="")
        {
            try
            {
                _isLoading = true;
                try
                {
                    if (info == null)
                    {
                        info = new TreeViewInfo()
                        {
                            ImageList = UIHelper.SharedImageList16X16(),
                        };
                    }

                    if (info.ImageList == null)
                    {
                        info.ImageList = UIHelper.SharedImageList16X16();
                    }

                    _info = info;
                    // Only an unfiltered load records the node list, so a search reload keeps
                    // _info.Nodes as the full list and ClearSearch can restore every node later.
                    if (string.IsNullOrEmpty(searchText))
                    {
                        _info.Nodes = nodes;
                    }


                    // Panels and texts are set from info directly rather than through the property
                    // setters, because _info already is info at this point.
                    panTop.Visible = info.ShowHeader;
                    panBottom.Visible = info.ShowFooter;
                    splitContainer.Panel2Collapsed = !info.ShowSelectionInfo;

                    lblHeader.Text = info.Header;
                    txtFooter.Text = info.Footer;

                    ShowHeaderLink = info.ShowHeaderLink;
                    HeaderLinkText = info.HeaderLinkText;
                    HeaderLinkUrl = info.HeaderLinkUrl;


                    treeView1.CheckBoxes = info.CheckBoxes;
                    // Keeps the selected node highlighted when the tree loses focus.
                    treeView1.HideSelection = false;

                    if (!mergeMode) treeView1.Nodes.Clear();

                    treeView1.ImageList = info.ImageList;

                    AddRecursiveNodes(null, treeView1.Nodes, nodes, mergeMode,ref foundCnt,searchText);
                }
                finally
                {
                    // Cleared in finally so a failed load does not leave the expand, search and
                    // Insert handlers muted.
                    _isLoading = false;
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , nodes,info,foundCnt,mergeMode,searchText);
                throw;
            }
        }

        /// <summary>
        /// Subscribers are added with a compare-and-swap loop: the combined delegate is stored only
        /// if the field still holds the value that was read, and the loop retries if another thread
        /// changed it in the meantime. Remove works the same way with Delegate.Remove.
        /// InsertClicked, NodeDoubleClicked and ItemChecked below use the same pattern.
        /// </summary>
        public event EventHandler<TreeViewEventArgs> SelectionChange
        {
            add
            {
                EventHandler<TreeViewEventArgs> current = this._onSelectionChanged;
                EventHandler<TreeViewEventArgs> previous;
                do
                {
                    previous = current;
                    EventHandler<TreeViewEventArgs> updated = (EventHandler<TreeViewEventArgs>)System.Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<TreeViewEventArgs>>(ref this._onSelectionChanged, updated, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler<TreeViewEventArgs> current = this._onSelectionChanged;
                EventHandler<TreeViewEventArgs> previous;
                do
                {
                    previous = current;
                    EventHandler<TreeViewEventArgs> updated = (EventHandler<TreeViewEventArgs>)System.Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<TreeViewEventArgs>>(ref this._onSelectionChanged, updated, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Raises SelectionChange first, then updates the info pane when ShowSelectionInfo is on. A
        /// node whose TreeNodeInfo carries a Tag is shown in the property grid as an object or in
        /// the text box as its ToString() text.
        /// </summary>
        void OnItemSelectionChanged(TreeViewEventArgs e)
        {
            try
            {
                if (this._onSelectionChanged != null)
                    this._onSelectionChanged(this, e);

                if (_info.ShowSelectionInfo)
                {
                    // A missing node or node tag clears the text box. A tag that is not a
                    // TreeNodeInfo, or one whose own Tag is null, leaves the pane showing the
                    // previous selection.
                    if (e.Node != null && e.Node.Tag != null)
                    {
                        TreeNodeInfo info = e.Node.Tag as TreeNodeInfo;

                        if (info != null && info.Tag != null)
                        {
                            if (ShowPropertyGrid)
                            {
                                propertyGridEx1.Visible = true;
                                propertyGridEx1.SelectedObject = info.Tag;
                            }
                            else
                            {
                                txtSelInfo.Visible = true;
                                txtSelInfo.Text = info.Tag.ToString();
                            }
                        }
                    }
                    else
                    {
                        txtSelInfo.Text = "";
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , e );
                throw;
            }
        }

        /// <summary>
        /// Shows the Insert button only when InsertClicked has subscribers and the selected node is
        /// on screen, then places it near the tree's right edge just below the node. Example: tree
        /// width 368 and button width 53 give X = 368 - 53 - 15 = 300; a node whose bounds start at
        /// Y 40 puts the button at Y 56.
        /// </summary>
        void UpdateInsertButtonPos()
        {
            bool visible = false;
            try
            {
                // Without subscribers the button's visibility is left as it is; the designer
                // creates it hidden.
                if (this._onInsertClicked == null)
                    return;
                if (treeView1.Nodes.Count > 0 && treeView1.SelectedNode != null)
                    visible = treeView1.SelectedNode.IsVisible;
                else
                    visible = false;
                
                cmdInsert.Visible =visible;
                if (!visible)
                    return;
                Rectangle bounds = this.treeView1.SelectedNode.Bounds;
                Point point = new Point(bounds.X, bounds.Y);
                Button button = this.cmdInsert;
                
                button.Location = new Point(treeView1.Width - cmdInsert.Width - 15, point.Y + 16);
            }
            catch (System.Exception exc)
            {
                ErrorReporter.Error(exc,this , visible );
                throw;
            }
        }

        void RefreshInsertButton()
        {
            try
            {
                UpdateInsertButtonPos();
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc, this);
                throw;
            }
        }

        /// <summary>
        /// Subscribing is what lets UpdateInsertButtonPos show the Insert button at all.
        /// </summary>
        public event EventHandler<TreeViewEventArgs> InsertClicked
        {
            add
            {
                EventHandler<TreeViewEventArgs> current = this._onInsertClicked;
                EventHandler<TreeViewEventArgs> previous;
                do
                {
                    previous = current;
                    EventHandler<TreeViewEventArgs> updated = (EventHandler<TreeViewEventArgs>)System.Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<TreeViewEventArgs>>(ref this._onInsertClicked, updated, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler<TreeViewEventArgs> current = this._onInsertClicked;
                EventHandler<TreeViewEventArgs> previous;
                do
                {
                    previous = current;
                    EventHandler<TreeViewEventArgs> updated = (EventHandler<TreeViewEventArgs>)System.Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<TreeViewEventArgs>>(ref this._onInsertClicked, updated, previous);
                }
                while (current != previous);
            }
        }

        public event EventHandler<TreeViewEventArgs> NodeDoubleClicked
        {
            add
            {
                EventHandler<TreeViewEventArgs> current = this._onNodeDoubleClick;
                EventHandler<TreeViewEventArgs> previous;
                do
                {
                    previous = current;
                    EventHandler<TreeViewEventArgs> updated = (EventHandler<TreeViewEventArgs>)System.Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<TreeViewEventArgs>>(ref this._onNodeDoubleClick, updated, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler<TreeViewEventArgs> current = this._onNodeDoubleClick;
                EventHandler<TreeViewEventArgs> previous;
                do
                {
                    previous = current;
                    EventHandler<TreeViewEventArgs> updated = (EventHandler<TreeViewEventArgs>)System.Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<TreeViewEventArgs>>(ref this._onNodeDoubleClick, updated, previous);
                }
                while (current != previous);
            }
        }

        public event EventHandler<TreeViewEventArgs> ItemChecked
        {
            add
            {
                EventHandler<TreeViewEventArgs> current = this._onItemChecked;
                EventHandler<TreeViewEventArgs> previous;
                do
                {
                    previous = current;
                    EventHandler<TreeViewEventArgs> updated = (EventHandler<TreeViewEventArgs>)System.Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<TreeViewEventArgs>>(ref this._onItemChecked, updated, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler<TreeViewEventArgs> current = this._onItemChecked;
                EventHandler<TreeViewEventArgs> previous;
                do
                {
                    previous = current;
                    EventHandler<TreeViewEventArgs> updated = (EventHandler<TreeViewEventArgs>)System.Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler<TreeViewEventArgs>>(ref this._onItemChecked, updated, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// The On* raisers below do nothing when the event has no subscribers. Exceptions from
        /// handlers are reported and rethrown to the caller, which for most UI handlers shows them
        /// to the user.
        /// </summary>
        void OnNodeDoubleClick(TreeViewEventArgs e)
        {
            try
            {
                if (this._onNodeDoubleClick == null)
                    return;
                this._onNodeDoubleClick(this, e);
            }
            catch (System.Exception exc)
            {
                ErrorReporter.Error(exc,this , e );
                throw;
            }
        }

        void OnInsertClicked(TreeViewEventArgs e)
        {
            try
            {
                if (this._onInsertClicked == null)
                    return;
                this._onInsertClicked(this, e);
            }
            catch (System.Exception exc)
            {
                ErrorReporter.Error(exc,this , e);
                throw;
            }
        }

        void OnItemChecked(TreeViewEventArgs e)
        {
            try
            {
                if (this._onItemChecked == null)
                    return;
                this._onItemChecked(this, e);
            }
            catch (System.Exception exc)
            {
                ErrorReporter.Error(exc,this , e );
                throw;
            }
        }
        
        /// <summary>
        /// Adds nodes under targetCol, recursing into children. With a non-empty searchText, an
        /// entry is kept if it is a folder, has children, or matches by ItemMatchSearchText. A kept
        /// entry with children that ends up with no child nodes is then removed unless it matches
        /// itself. Example: searching "abc" under a parent "Root" whose children are "x" and "y":
        /// Root is added because it has children, neither child matches, Root is left empty, does
        /// not match, and is removed.
        /// </summary>
        void AddRecursiveNodes(TreeNode parentNode, TreeNodeCollection targetCol, List<TreeNodeInfo> nodes, bool mergeMode,ref int foundCnt,string searchText="")
        {
            TreeNode p = null;
            try
            {
                if (nodes != null)
                {
                    foreach (var inf in nodes)
                    {
                        TreeNode newTreeNode = null;
                        bool itemCreated = false;

                        // In merge mode an entry whose key is already in _flatNodes reuses that
                        // node, while one with a null or new key gets a new node. Outside merge
                        // mode a new node is always created.
                        if (mergeMode)
                        {
                            if (inf.Key != null)
                            {
                                string id = inf.Key.ToString();

                                if (_flatNodes.ContainsKey(id))
                                {
                                    newTreeNode = _flatNodes[id];
                                }
                                else
                                {
                                    itemCreated = true;
                                }
                            }
                            else
                            {
                                itemCreated = true;
                            }
                        }
                        else
                            itemCreated = true;

                        if (string.IsNullOrEmpty(searchText) || ( inf.IsFolderNode || ItemMatchSearchText(searchText, inf.Text, inf.Tag) || inf.HasChildren
                                )) //Add items or child when match search or empty search
                        {
                            if (itemCreated)
                                newTreeNode = inf.ToTreeNode(_checkedColor, _unCheckedColor);

                            // A reused node is inserted again only when it has been detached from
                            // any tree; otherwise it stays where it is and only its children are
                            // merged.
                            if (itemCreated || newTreeNode.TreeView == null)
                                InsertItemIntoCollection(targetCol, newTreeNode, inf.Key, mergeMode);

                            // While searching, a node that has a parent gets that parent fully
                            // expanded so matches are visible, and the IsSelected branch is
                            // skipped for it. Root-level entries can still be selected during a
                            // search.
                            if (!string.IsNullOrEmpty(searchText) && newTreeNode.Parent != null)
                            {
                                newTreeNode.Parent.ExpandAll();
                            }
                            else if (inf.IsSelected)
                            {
                                // Selects through the node's own TreeView, which is set because
                                // the node was just inserted or found attached.
                                newTreeNode.TreeView.SelectedNode = newTreeNode;

                                if (_info.EnsureSelectedItemsVisible)
                                {
                                    if (newTreeNode.Parent != null)
                                        ExpandParents(newTreeNode);
                                }

                            }
                            //Hide checkbox
                            if (_info.CheckBoxes)
                            {
                                // The checkbox is hidden only after the node is in the tree, since
                                // hiding it acts on the tree's display of that node.
                                if (inf.HideCheckBox)
                                    UIHelper.HideCheckBox(this.treeView1, newTreeNode);
                            }

                            // Checked nodes have their ancestors expanded so they can be seen,
                            // using the same three-level limit as selected nodes.
                            if (_info.EnsureSelectedItemsVisible)
                            {
                                if (newTreeNode.Checked)
                                {
                                    ExpandParents(newTreeNode);
                                }
                                
                            }
                                    
                            //Call recursive to add child nodes

                            if (inf.HasChildren)
                                AddRecursiveNodes(newTreeNode, newTreeNode.Nodes, inf.Children,mergeMode, ref foundCnt,searchText);

                            // Runs after the children are added so the expansion covers the whole
                            // subtree just built.
                            if(_info.ExpandAll)
                                newTreeNode.ExpandAll();
                        }
                    }
                }

                // The pruning check runs only for a node whose children were recursed into; leaf
                // entries, including folder entries without children, are never removed here. With
                // an empty searchText, ItemMatchSearchText matches everything, so empty parents
                // are kept on a normal load.
                p = parentNode;

                if (p != null && p.Nodes.Count <= 0) //Remove just added empty Parent Node if search does not match
                {
                    if (!ItemMatchSearchText(searchText, p.Text, p.Tag))
                    {
                        TreeNode currNode = p;
                        p = p.Parent;
                        currNode.Remove();
                    }
                    else
                    {
                        p = p.Parent;
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , parentNode  ,targetCol  , nodes  , mergeMode  ,foundCnt  ,searchText  , p,_flatNodes);
                throw;
            }
        }

        /// <summary>
        /// Expands at most the three nearest ancestors. Example: a node at depth 5 gets its parent,
        /// grandparent and great-grandparent expanded, but the two levels above those stay as they
        /// were, so the node may still be hidden.
        /// </summary>
        void ExpandParents(TreeNode nd)
        {
            try
            {
                if (nd.Parent != null)
                    nd.Parent.Expand();
                if (nd.Parent != null)
                {
                    if (nd.Parent.Parent != null)
                        nd.Parent.Parent.Expand();
                }
                if (nd.Parent != null)
                {
                    if (nd.Parent.Parent != null)
                    {
                        if (nd.Parent.Parent.Parent != null)
                            nd.Parent.Parent.Parent.Expand();
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , nd);
                throw;
            }
        }

        /// <summary>
        /// Case-insensitive ordinal substring test on the node text first, then on tag.ToString()
        /// when "Search in tag data" is checked and a tag exists. Example: "ABC" matches a node
        /// named "xabcx". An empty searchText always matches, because IndexOf of an empty string
        /// returns 0.
        /// </summary>
        bool ItemMatchSearchText(string searchText, string nodeText, object tag)
        {
            try
            {
                if (nodeText.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    if (chkSearchApplyData.Checked && tag!=null)
                    {
                        return tag.ToString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0;
                    }
                    return false;
                }
                return true;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , searchText,nodeText,tag );
                throw;
            }
        }

        void InsertItemIntoCollection(TreeNodeCollection collection, TreeNode newTreeNode, object key, bool mergeMode)
        {
            string id = null;
            try
            {
                // Only merge mode records the node in _flatNodes, and the first node stored for a
                // key stays registered; the node is added to the collection in every mode.
                if (mergeMode)
                {
                    if (key != null)
                    {
                        id = key.ToString();

                        if (!_flatNodes.ContainsKey(id))
                            _flatNodes.Add(id, newTreeNode);
                    }
                }

                collection.Add(newTreeNode);
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , collection, newTreeNode, key, mergeMode, id);
                throw;
            }
        }

        /// <summary>
        /// Order on selection: raise SelectionChange and refresh the info pane, then the footer,
        /// then the Insert button position. Errors are shown to the user rather than passed up the
        /// WinForms event chain.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                try
                {
                    OnItemSelectionChanged(e);
                    UpdateFooter();
                    RefreshInsertButton();
                }
                catch (Exception exc)
                {
                    UIHelper.ShowException(exc,this);
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , sender , e );
                throw;
            }
        }

        /// <summary>
        /// Single-selection footer: shows the selected node's text, or clears it when nothing is
        /// selected or when a node with children is selected under AllowOnlyChildSelection. In
        /// checkbox mode the footer is set by UpdateCheckedFooter instead.
        /// </summary>
        void UpdateFooter()
        {
            try
            {
                if (_info.ShowFooter && !_info.CheckBoxes)
                {
                    if (treeView1.SelectedNode != null)
                    {
                        if (_info.AllowOnlyChildSelection)
                        {
                            if (treeView1.SelectedNode.Nodes.Count > 0)
                            {
                                txtFooter.Text = "";
                                return;
                            }
                        }
                        txtFooter.Text = treeView1.SelectedNode.Text;
                    }
                    else
                    {
                        txtFooter.Text = "";
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this  );
                throw;
            }
        }

        /// <summary>
        /// A checkbox change raises SelectionChange before ItemChecked, then rewrites the footer
        /// with all checked ids, moves the Insert button and recolours the node.
        /// </summary>
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                OnItemSelectionChanged(e);
                OnItemChecked(e);
                UpdateCheckedFooter();
                RefreshInsertButton();

                e.Node.BackColor = e.Node.Checked ? _checkedColor : _unCheckedColor;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , sender , e );
                throw;
            }
        }

        /// <summary>
        /// Builds the footer from CheckedItemsAsCsv, so it shows "|"-joined ids in the current
        /// ReturnMode, and it also updates _info.SelectedNode as a side effect.
        /// </summary>
        void UpdateCheckedFooter()
        {
            string str = null;
            try
            {
                if (this._info.ShowFooter)
                {
                    str = this.CheckedItemsAsCsv;
                    this.txtFooter.Text = str;
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , str );
                throw;
            }
        }

        /// <summary>
        /// Stores the lookup arguments. The "Get Items" panel is shown only when a node lookup
        /// function is supplied, and the scan limit box takes args.ScanLimit. NumericUpDown throws
        /// ArgumentOutOfRangeException for a value outside its range of 1 to 1000000.
        /// </summary>
        public void SetLoadInfo(BrowseFormInputArgItemSelectionTree args)
        {
            try
            {
                _selectArgs = args;

                panSearch.Visible = _selectArgs.GetNodesFunction != null;
                nudScanLimit.Value = args.ScanLimit;

            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , args );
                throw;
            }
        }

        /// <summary>
        /// Fetches a fresh node list with the selected text and the scan limit, then resets the
        /// search and loads the list as a new tree under the arguments' TreeViewInfo. The loading
        /// indicator is hidden in finally, even when the lookup fails.
        /// </summary>
        private void btnGetNodes_Click(object sender, EventArgs e)
        {
            List<TreeNodeInfo> lst = null;
            int cnt = 0;
            try
            {
                UIHelper.ShowLoading();
                lst=_selectArgs.GetNodesFunction(_selectArgs.SelectedText, (int)nudScanLimit.Value);

                cnt = 0;
                // ClearSearch first reloads the previous full list and empties the search box, so
                // the new list is not filtered by stale search text; the following load then
                // replaces the tree.
                ClearSearch();
                LoadHirarchy(lst, _selectArgs.TreeViewInfo,ref cnt);
            }
            catch (Exception exc)
            {
                UIHelper.ShowException(exc,this);
            }
            finally
            {
                UIHelper.HideLoading();
            }
        }

        /// <summary>
        /// Typing only enables or disables Run; the tree is filtered when Run is clicked, not as
        /// each key is pressed.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (_isLoading)
                {
                    return;
                }
                cmdSearchVisibleCheck();
            }
            catch (Exception exc)
            {
                UIHelper.ShowException(exc,this);
            }
        }

        /// <summary>
        /// Rebuilds the tree from the full _info.Nodes with the current search text, clearing it
        /// first (mergeMode false) so no earlier result remains. Clear is shown afterwards even
        /// when no node list has been loaded yet.
        /// </summary>
        void PerformSearch()
        {
            int cnt = 0;
            try
            {
                if (_info.Nodes != null)
                {
                    LoadHirarchy(_info.Nodes, _info, ref cnt,false, txtSearch.Text);
                }

                cmdSearchClr.Visible = true;
                
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , cnt );
                throw;
            }
        }

        private void cmdSearchRun_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    PerformSearch();
                }
                catch (Exception exc)
                {
                    UIHelper.ShowException(exc,this);
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , sender, e );
                throw;
            }
        }

        private void cmdSearchClr_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    ClearSearch();
                    cmdSearchVisibleCheck();
                }
                catch (Exception exc)
                {
                    UIHelper.ShowException(exc,this);
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , sender , e );
                throw;
            }
        }

        /// <summary>
        /// Restores the unfiltered tree from _info.Nodes, empties the search box and hides Clear.
        /// Setting the text also triggers txtSearch_TextChanged; the explicit check below sets
        /// Run's state either way.
        /// </summary>
        void ClearSearch()
        {
            int foundCnt = 0;
            try
            {
                if (_info.Nodes != null)
                {
                    LoadHirarchy(_info.Nodes,  _info,ref foundCnt);
                }

                txtSearch.Text = "";
                cmdSearchClr.Visible = false;
                cmdSearchVisibleCheck();
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , foundCnt );
                throw;
            }
        }

        void cmdSearchVisibleCheck()
        {
            try
            {

                cmdSearchRun.Enabled = txtSearch.Text.Length > 0;
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this  );
                throw;
            }
        }


        /// <summary>
        /// Raises NodeDoubleClicked for the selected node; any exception thrown by a handler is
        /// swallowed without a message.
        /// </summary>
        private void treeView1_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if ( treeView1.Nodes.Count > 0 && treeView1.SelectedNode != null)
                {
                    try { OnNodeDoubleClick(new TreeViewEventArgs(treeView1.SelectedNode)); }
                    catch { }
                }
               
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , sender, e );
                throw;
            }
        }

       

        /// <summary>
        /// Expanding or collapsing moves nodes up or down and can hide the selected node, so the
        /// Insert button is placed again; this is skipped during a load.
        /// </summary>
        private void treeView1_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (_isLoading)
                    return;
                try
                {
                    UpdateInsertButtonPos();
                }
                catch (Exception exc)
                {
                    UIHelper.ShowException(exc,this);
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , sender, e );
                throw;
            }
        }

        private void treeView1_AfterExpand(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (_isLoading)
                    return;
                try
                {
                    UpdateInsertButtonPos();
                }
                catch (Exception exc)
                {
                    UIHelper.ShowException(exc,this);
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , sender, e );
                throw;
            }
        }

        /// <summary>
        /// The event carries the currently selected node. UpdateInsertButtonPos shows the button
        /// only when a visible node is selected.
        /// </summary>
        private void cmdInsert_Click(object sender, EventArgs e)
        {
            try
            {
                if (_isLoading)
                    return;

                try
                {
                    OnInsertClicked(new TreeViewEventArgs(treeView1.SelectedNode));
                }
                catch (Exception exc)
                {
                    UIHelper.ShowException(exc,this);
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , sender, e );
                throw;
            }
        }

        /// <summary>
        /// Opens the URL kept in _info.HeaderLinkUrl. The copy stored in headerLinkLabel.Tag is not
        /// read here.
        /// </summary>
        private void headerLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (_isLoading)
                    return;

                try
                {
                    ProcessHelper.OpenLink(_info.HeaderLinkUrl);
                }
                catch (Exception exc)
                {
                    UIHelper.ShowException(exc,this);
                }
            }
            catch (Exception exc)
            {
                ErrorReporter.Error(exc,this , sender, e );
                throw;
            }
        }
    }
}
