using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Core.UserControls;

namespace Core.UserControls
{
    /// <summary>
    /// Holds one snapshot; each Save replaces it. Restore consumes matched entries from the list,
    /// so a second Restore without a new Save can only apply states that no node matched the first
    /// time.
    /// </summary>
    public class TreeViewState
    {
        #region Interfaces ********************************************************************
        /// <summary>
        /// A TreeNodeComparer compares a Tag object of a TreeView's TreeNode to a stored 
        /// "compare" TreeNode tag. It can be used to allow the programmer to compare TreeNode
        /// tags in order to determine how to restore TreeView state, or it can be set to null,
        /// in which case the object itself uses its Equals method to compare Tags when 
        /// determining how to restore TreeView state
        /// </summary>
        public interface TreeNodeComparer
        {
            /// <summary>
            /// Returns true if the tags are equal
            /// </summary>
            /// <param name="tag1">Tag of TreeNode 1</param>
            /// <param name="tag2">Tag of TreeNode 2</param>
            bool Compare(object tag1, object tag2);
        }
        #endregion

        #region Fields *************************************************************************
        // A TreeNodeState structure for each node in the TreeView
        private List<TreeNodeState> m_nodeStates = new List<TreeNodeState>();
        private TreeNodeComparer m_comparer;
        private object m_top;
        #endregion

        #region Constructor ********************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        public TreeViewState()
        {
        }
        #endregion

        #region Public Methods *****************************************************************
        /// <summary>
        /// Saves the tree view's current state - traverses the nodes in tree and caches
        /// node tag, expansion state and selection state. Also stores the top node
        /// </summary>
        public void Save(ITree tree)
        {
            TreeNodeSaver saver = new TreeNodeSaver();

            // Depth-first, parent before children, so the saved list keeps tree order and the
            // first equal tag wins on restore.
            TraverseTreeView(tree, saver);

            m_nodeStates = saver.NodeStates;

            // The top node is kept as the tree's own object, not as an ITreeNode; Restore re-finds
            // it by tag because the old object may no longer be in the rebuilt tree.
            m_top = tree.TopNode;
        }

        /// <summary>
        /// Restores a TreeView's state - looks for TreeNodes in tree with tags that match
        /// cached tags, and sets their state to reflect the cache
        /// </summary>
        public void Restore(ITree tree)
        {
            // The restorer gets the live list, not a copy, and removes entries from it as they
            // match.
            TreeNodeRestorer restorer = new TreeNodeRestorer(m_nodeStates, m_comparer, m_top);
            TraverseTreeView(tree, restorer);
            // Null when no node's tag matched the saved top, in which case the tree keeps its
            // current top node.
            if (restorer.Top != null)
            {
                // Assumes the tree's nodes are TreeViewTreeNode wrappers; any other ITreeNode
                // gives null here and throws on the next line.
                TreeViewTreeNode top = restorer.Top as TreeViewTreeNode;
                tree.TopNode = top.Node;
            }
        }
        private void TraverseTreeView(ITree tree, ITreeNodeVisitor visitor)
        {
            for (int i = 0; i < tree.NodeCount; i++)
            {
                TraverseTreeNode(tree, tree[i], visitor);
            }
        }
        /// <summary>
        /// Recurses once per level, so stack depth equals tree depth.
        /// </summary>
        private void TraverseTreeNode(ITree tree, ITreeNode node, ITreeNodeVisitor visitor)
        {
            visitor.Visit(tree, node);
            for (int i = 0; i < node.NodeCount; i++)
            {
                TraverseTreeNode(tree, node[i], visitor);
            }
        }
        #endregion

        #region Property - Comparer ************************************************************
        /// <summary>
        /// Set this property to your own type implementing the TreeNodeComparer interface to 
        /// do custom tag comparison.
        /// </summary>
        public TreeNodeComparer Comparer
        {
            get { return m_comparer; }
            // May be set to null, which falls back to Tag.Equals.
            set { m_comparer = value; }
        }
        #endregion

        #region ITreeNodeVisitor ***************************************************************
        private interface ITreeNodeVisitor
        {
            void Visit(ITree tree, ITreeNode node);
        }
        #endregion

        #region TreeNodeSaver Class ************************************************************
        /// <summary>
        /// Records one state per visited node, including nodes with a null tag.
        /// </summary>
        private class TreeNodeSaver : ITreeNodeVisitor
        {
            // Fills list when traversing TreeView
            private List<TreeNodeState> m_nodeStates = new List<TreeNodeState>();
             
            public void Visit(ITree tree, ITreeNode node)
            {
                TreeNodeState nodeState;
                nodeState.isSelected = tree.IsSelected(node);
                nodeState.isExpanded = node.IsExpanded;
                nodeState.tag = node.Tag;
                m_nodeStates.Add(nodeState);
            }

            public List<TreeNodeState> NodeStates
            {
                get { return m_nodeStates; }
            }
        }
        #endregion

        #region TreeNodeRestorer Class *********************************************************
        private class TreeNodeRestorer : ITreeNodeVisitor
        {
            private TreeNodeComparer m_comparer;
            private List<TreeNodeState> m_nodeStates;
            private object m_top;
            private ITreeNode m_newTop;

            public TreeNodeRestorer(
                    List<TreeNodeState> nodeStates, TreeNodeComparer comparer, object top)
            {
                m_nodeStates = nodeStates;
                m_comparer = comparer;
                m_top = top;
                m_newTop = null;
            }
            /// <summary>
            /// Cost is nodes times saved states, since each node scans the remaining list.
            /// </summary>
            public void Visit(ITree tree, ITreeNode node)
            {
                // See if any node state tags match the node tag, and set accordingly
                foreach (TreeNodeState nodeState in m_nodeStates)
                {
                    // Without a comparer a node with a null tag never matches. A comparer is also
                    // called with null tags.
                    if ((m_comparer != null && m_comparer.Compare(node.Tag, nodeState.tag)) ||
                            (m_comparer == null && node.Tag != null && node.Tag.Equals(nodeState.tag)))
                    {
                        // Every matched node is set explicitly, so a node that was collapsed when
                        // saved is collapsed again.
                        if (nodeState.isExpanded)
                        {
                            node.Expand();
                        }
                        else
                        {
                            node.Collapse();
                        }
                        if (nodeState.isSelected)
                        {
                            // Selection is only added, never cleared, so nodes already selected
                            // stay selected.
                            tree.SelectNode(node);
                        }
                        // Removing inside foreach is allowed only because of the break that
                        // follows. Removal stops two nodes with equal tags claiming one saved
                        // state.
                        m_nodeStates.Remove(nodeState);
                        break;
                    }
                }
                // Handle the case where the top node has been removed from the tree view
                if (m_top != null)
                {
                    // The saved top must be a TreeNode, and the visited node a TreeViewTreeNode.
                    // Otherwise the tag reads below throw.
                    TreeNode topNode = m_top as TreeNode;
                    TreeViewTreeNode tvtn = node as TreeViewTreeNode;
                    if (m_comparer != null)
                    {
                        if (m_comparer.Compare(topNode.Tag, tvtn.Tag))
                        {
                            // The last matching node in traversal order becomes the new top, not
                            // the first.
                            m_newTop = node;
                        }
                    }
                    else if (m_comparer == null && tvtn.Tag != null && 
                                     tvtn.Tag.Equals(topNode.Tag))
                    {
                        // there is no comparer, so do a simple object comparison
                        m_newTop = node;
                    }
                }
            }
            public ITreeNode Top
            {
                get { return m_newTop; }
            }
        }
        #endregion

        #region TreeNodeState ******************************************************************
        // Structure of information about a treenode

        private struct TreeNodeState
        {
            public bool isSelected;
            public bool isExpanded;
            public object tag;
        }
        #endregion
    }
}
