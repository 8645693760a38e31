/*
 * Adapts WinForms TreeView and TreeNode to the ITree and ITreeNode interfaces. Indexers hand out a
 * new TreeViewTreeNode wrapper on every call, so wrappers are compared by the TreeNode they hold.
 * Selection checks the runtime type of the view. On the TaldeDor multi-select view it works
 * through SelectedNodes, and elsewhere through the single SelectedNode and IsSelected.
 */
using System.Windows.Forms;
using TaldeDor.Windows.Controls;
using TreeView = System.Windows.Forms.TreeView;
using TreeNode = System.Windows.Forms.TreeNode;

namespace Core.UserControls
{
    /// <summary>
    /// Adapts a WinForms TreeView to ITree. The TaldeDor multi-select TreeView is handled through
    /// its SelectedNodes collection.
    /// </summary>
    public class TreeViewITree : ITree
    {
        private TreeView m_treeView;

        public TreeViewITree(TreeView treeView)
        {
            m_treeView = treeView;
        }

        /// <summary>
        /// The node must be a TreeViewTreeNode, or the cast throws. On the multi-select view the
        /// node is added, so earlier selections stay selected.
        /// </summary>
        public void SelectNode(ITreeNode node)
        {
            if (m_treeView is TaldeDor.Windows.Controls.TreeView)
                ((TaldeDor.Windows.Controls.TreeView)m_treeView).SelectedNodes.Add(((TreeViewTreeNode)node).Node);       
            else
                m_treeView.SelectedNode = ((TreeViewTreeNode)node).Node;
        }

        public bool IsSelected(ITreeNode node)
        {
            if (m_treeView is TaldeDor.Windows.Controls.TreeView)
                return ((TaldeDor.Windows.Controls.TreeView)m_treeView).SelectedNodes.Contains(((TreeViewTreeNode)node).Node); 
            else
                return ((TreeViewTreeNode)node).Node.IsSelected;
        }

        public object TopNode
        {
            get { return m_treeView.TopNode; }
            // Values that are not TreeNode instances make the cast throw.
            set { m_treeView.TopNode = (TreeNode)value; }
        }

        public ITreeNode this[int i]
        {
            // Returns a fresh wrapper each time, so compare results with Equals rather than ==.
            get { return new TreeViewTreeNode(m_treeView.Nodes[i]); }
        }

        public int NodeCount { get { return m_treeView.Nodes == null ? 0 : m_treeView.Nodes.Count; } }

        public TreeView TreeView
        {
            set { m_treeView = value; }
            get { return m_treeView; }
        }
    }

    public class TreeViewTreeNode : ITreeNode
    {
        private TreeNode m_node;

        public TreeViewTreeNode(TreeNode node)
        {
            m_node = node;
        }

        /// <summary>
        /// Two wrappers are equal when they hold the same TreeNode reference, and GetHashCode below
        /// follows the same node.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is TreeViewTreeNode)
                return ((TreeViewTreeNode)obj).Node == m_node;
            return false;
        }

        public override int GetHashCode()
        {
            return m_node.GetHashCode();
        }

        public void Expand()
        {
            m_node.Expand();
        }

        public void Collapse()
        {
            m_node.Collapse();
        }

        public bool IsExpanded { get { return m_node.IsExpanded; } }

        public object Tag { get { return m_node.Tag; } }

        public ITreeNode this[int i]
        {
            get { return new TreeViewTreeNode(m_node.Nodes[i]); }
        }

        public int NodeCount { get { return m_node.Nodes.Count; } }

        public TreeNode Node
        {
            // Replacing the node changes Equals and the hash code, so do not set it on a wrapper
            // stored as a dictionary key.
            set { m_node = value; }
            get { return m_node; }
        }
    }
}
