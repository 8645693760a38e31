namespace Core.UserControls
{
    /// <summary>
    /// An interface which must be implemented by the tree the
    /// TreeViewState class manages.
    /// </summary>
    public interface ITree
    {
        void SelectNode(ITreeNode node);

        bool IsSelected(ITreeNode node);

        ITreeNode this[int i] { get; }

        int NodeCount { get; }

        /// <summary>
        /// Typed as object; TreeViewState.Restore expects a TreeNode value here.
        /// </summary>
        object TopNode { get; set; }
    }

    /// <summary>
    /// An interface which must be implemented by the tree nodes the
    /// TreeViewState class manages.
    /// </summary>
    public interface ITreeNode
    {

        void Expand();

        void Collapse();

        bool IsExpanded { get; }

        /// <summary>
        /// Used as the identity that matches nodes across rebuilds. Save stores the object itself.
        /// </summary>
        object Tag { get; }

        ITreeNode this[int i] { get; }

        /// <summary>
        /// Read once per loop pass while the tree is walked, so children must not change during a
        /// Save or Restore.
        /// </summary>
        int NodeCount { get; }
    }
}
