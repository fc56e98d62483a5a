using System.Collections.Generic;
using TelriTor.Common;

namespace TelriTor.Json
{
    /// <summary>
    /// The tree of paths found in JSON documents, filled by JsonHelper.FillJsonHirarchy. Nodes are
    /// registered by Path; with SupportMerge a path seen before is not added again, and its first
    /// node is the one later children attach to.
    /// </summary>
    public class JsonHirarchy
    {
        private readonly Dictionary<string, TreeNodeInfo> _nodesByPath = new Dictionary<string, TreeNodeInfo>();

        public List<TreeNodeInfo> Nodes { get; set; }
        public bool FetchOnlyOneArrayItemForStar { get; set; }
        public bool SupportMerge { get; set; }
        public string SelectedPath { get; set; }

        /// <summary>
        /// Adds the node to list when it has no parent, else under the parent.
        /// </summary>
        public void AddNodeToList(List<TreeNodeInfo> list, TreeNodeInfo parentNode, TreeNodeInfo nd)
        {
            if (SupportMerge && _nodesByPath.ContainsKey(nd.Path))
                return;

            _nodesByPath[nd.Path] = nd;

            if (parentNode == null)
                list.Add(nd);
            else
                parentNode.AddChildNode(nd);
        }

        /// <summary>
        /// The node registered first for nd's path when merging, else nd itself.
        /// </summary>
        public TreeNodeInfo GetMergedNode(TreeNodeInfo nd)
        {
            TreeNodeInfo found;
            if (SupportMerge && _nodesByPath.TryGetValue(nd.Path, out found))
                return found;
            return nd;
        }

        /// <summary>
        /// Every node of the tree, parents before their children.
        /// </summary>
        public List<TreeNodeInfo> GetAllNodesRecursive()
        {
            var all = new List<TreeNodeInfo>();
            if (Nodes != null) AddRecursive(Nodes, all);
            return all;
        }

        private static void AddRecursive(List<TreeNodeInfo> nodes, List<TreeNodeInfo> all)
        {
            foreach (var nd in nodes)
            {
                all.Add(nd);
                if (nd.HasChildren) AddRecursive(nd.Children, all);
            }
        }
    }
}
