/*
 * Extends TreeView with multi-selection: Ctrl-click toggles a node, Shift-click adds a range, and
 * a plain click replaces the set. The selection is stored in an ArrayList of TreeNodes, separate
 * from the native SelectedNode. It is shown by painting the nodes' colors with system highlight
 * colors and restoring the tree's colors on deselection. OnBeforeSelect cancels Ctrl-clicks on
 * nodes that are already selected and records the anchor. OnAfterSelect then updates the list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls
{
    public class TreeViewMultiSelect : TreeView
    {
        /// <summary>
        /// Holds the multi-selected TreeNodes, in the order they were added.
        /// </summary>
        private ArrayList _affectedNodes;
        private TreeNode _anchor; //Shift select range determining node
        private TreeNode _prev; //Previous node in a shift selection


        public TreeViewMultiSelect()
        {
            _affectedNodes = new ArrayList();
        }


        public ArrayList SelectedNodes
        {
            get { return _affectedNodes; }
            // Clears the previous colors, then empties the old list unless the new value is the
            // same instance. Callers holding the old list from the getter will see it emptied.
            set
            {
                UnselectNodes();
                if (!ReferenceEquals(_affectedNodes, value))
                    _affectedNodes.Clear();
                _affectedNodes = value;
                SelectNodes();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }


        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);

            // Exact comparison: Ctrl+Shift counts as neither Ctrl nor Shift, so it behaves like a
            // plain click.
            bool nodeInList = ModifierKeys == Keys.Control;

            bool appendInTreeSelection = ModifierKeys == Keys.Shift;

            //When a ctrl-clicked node is already selected deselect it,
            //catch it here, cancel event, and do deselection
            if (nodeInList)
            {
                // Cancelling stops the native selection, so OnAfterSelect does not run and the
                // node is only removed here. The whole list is uncolored and then recolored
                // without it.
                if (_affectedNodes.Contains(e.Node))
                {
                    e.Cancel = true;
                    UnselectNodes();
                    _affectedNodes.Remove(e.Node);
                    SelectNodes();
                    return;
                }
            }

            _prev = e.Node;

            // A plain or Ctrl click moves the anchor; a Shift click keeps it, so the range starts
            // from the last non-Shift click.
            if (appendInTreeSelection == false)
                _anchor = e.Node; //Save anchor node for Shift selections
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);

            bool nodeInList = ModifierKeys == Keys.Control;

            bool appendInTreeSelection = ModifierKeys == Keys.Shift;

            // Ctrl toggles: a new node is added, and a node already in the list is removed after
            // all nodes are uncolored. The remaining nodes are then recolored.
            if (nodeInList)
            {
                if (!_affectedNodes.Contains(e.Node))
                    _affectedNodes.Add(e.Node);
                else
                {
                    UnselectNodes();
                    _affectedNodes.Remove(e.Node);
                }

                SelectNodes();
            }
            else if (appendInTreeSelection) //Handle shift selection 
            {
                var q = new Queue();

                // With no anchor yet, the range is just the clicked node.
                TreeNode start = _anchor ?? e.Node;
                TreeNode end = e.Node;

                // If one node is an ancestor of the other, start is made the ancestor so the walk
                // below can climb from end to start.
                bool goingDown = IsDescendant(start, e.Node);

                if (!goingDown)
                {
                    goingDown = IsDescendant(end, start);

                    if (goingDown) //switch if start is a child of end
                    {
                        TreeNode temp = start;
                        start = end;
                        end = temp;
                    }
                }


                // Climbs from end through its parents up to and including start. Example: anchor A
                // and click A/B/C enqueue C, B, A. If start is a root, the loop ends when n
                // becomes null.
                if (goingDown) //goingDown
                {
                    TreeNode n = end;

                    while (n != start.Parent)
                    {
                        if (!_affectedNodes.Contains(n))
                            q.Enqueue(n);

                        n = n.Parent;
                    }
                }
                else if ((start.Parent == null && end.Parent == null) ||
                         ((start.Parent != null) && start.Parent.Nodes.Contains(end)))
                {
                    //Selection on the same tree level, which tree view cannot handle natively...
                    int si = start.Index, ei = end.Index;

                    // Example: anchor at index 4 and click at index 1 are swapped, and NextNode
                    // then walks indices 1 to 4, four nodes.
                    if (ei < si) //Switch start and end, if start comes after end
                    {
                        TreeNode temp = start;
                        start = end;
                        end = temp;

                        si = start.Index;
                        ei = end.Index;
                    }

                    TreeNode iter = start;

                    for (int i = si; i <= ei; i++)
                    {
                        if (!_affectedNodes.Contains(iter))
                            q.Enqueue(iter);

                        iter = iter.NextNode;
                    }
                }
                else //Last resort: Just select the two night-null nodes.
                {
                    if (!_affectedNodes.Contains(start))
                        q.Enqueue(start);

                    if (!_affectedNodes.Contains(end))
                        q.Enqueue(end);
                }

                // Only nodes not already in the list were queued, so there are no duplicates. The
                // anchor then moves to the clicked node, so the next Shift range starts from here.
                _affectedNodes.AddRange(q);
                SelectNodes();
                _anchor = e.Node; //Save anchor node for Shift selections
            }
            else //Selections by straight clicks
            {
                // A plain click empties the list and keeps only this node. Its highlight comes
                // from the native TreeView selection, because SelectNodes is not called.
                if (_affectedNodes != null)
                {
                    if (_affectedNodes.Count > 0)
                    {
                        UnselectNodes();
                        _affectedNodes.Clear();
                    }
                }

                _affectedNodes.Add(e.Node);
            }
        }


        /// <summary>
        /// Test to see if child is child of parent
        /// </summary>
        private static bool IsDescendant(TreeNode parent, TreeNode child)
        {
            // True when the nodes are the same or parent is an ancestor of child, found by walking
            // child's Parent chain.
            if (parent == child)
                return true;
            
            TreeNode node = child;
            var found = false;

            while (!found && node != null)
            {
                node = node.Parent;
                found = (node == parent);
            }

            return found;
        }

        #region private

        private void SelectNodes()
        {
            foreach (TreeNode tn in _affectedNodes)
            {
                tn.BackColor = SystemColors.Highlight;
                tn.ForeColor = SystemColors.HighlightText;
            }
        }


        /// <summary>
        /// Restores the colors of the tree that owns the first listed node, or of this control if
        /// that node is detached. An empty list returns before indexing [0].
        /// </summary>
        private void UnselectNodes()
        {
            if (_affectedNodes.Count == 0)
                return; //caller should check at least once her self.


            TreeView tv = ((TreeNode) _affectedNodes[0]).TreeView;

            if (tv == null)
                tv = this;

            Color bkCol = tv.BackColor;
            Color foreCol = tv.ForeColor;

            foreach (TreeNode tn in _affectedNodes)
            {
                tn.BackColor = bkCol;
                tn.ForeColor = foreCol;
            }
        }

        #endregion
    };
}
