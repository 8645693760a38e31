/*
 * Checks the multi-select tree view's click selection and highlighting, and TreeViewState saving
 * and restoring selection, expansion and top node. Each restore test saves through a TreeViewITree
 * wrapper, rebuilds the tree so every node is a new object with the same text and tag, then
 * restores into the fresh tree, so matching cannot rely on node identity.
 */
using System.Drawing;
using System.Windows.Forms;
using Core.UserControls;
using Xunit;
using MultiSelectTreeView = TaldeDor.Windows.Controls.TreeView;
using TreeViewSelectionMode = TaldeDor.Windows.Controls.TreeViewSelectionMode;

namespace UserControls.Tests
{
    public class TreeTests
    {
        // Two branches, a and b, each with three children; every Tag is the node's name.
        private static void Build(TreeView tree)
        {
            // Clearing first makes a second call replace every node with new objects.
            tree.Nodes.Clear();
            foreach (string branch in new[] { "a", "b" })
            {
                TreeNode node = tree.Nodes.Add(branch);
                node.Tag = branch;
                for (int i = 1; i <= 3; i++)
                    node.Nodes.Add(branch + i).Tag = branch + i;
            }
        }

        private static TreeNode Find(TreeView tree, string text)
        {
            return Find(tree.Nodes, text);
        }

        /// <summary>
        /// Depth-first search by Text, returning the first match in node order, or null when no
        /// node has that text.
        /// </summary>
        private static TreeNode Find(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode node in nodes)
            {
                TreeNode found = node.Text == text ? node : Find(node.Nodes, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static void Click(TreeView tree, TreeNode node, MouseButtons button)
        {
            // Calls the tree's node click handler directly with a single click at (0, 0).
            Raise.Call(tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(node, button, 1, 0, 0));
        }

        [Fact]
        public void TreeViewStateRestoresTheMultiSelection()
        {
            MultiSelectTreeView tree = new MultiSelectTreeView();
            Build(tree);
            tree.SelectedNodes.Add(Find(tree, "a2"));
            tree.SelectedNodes.Add(Find(tree, "b1"));
            Find(tree, "b").Expand();
            TreeViewState state = new TreeViewState();
            state.Save(new TreeViewITree(tree));

            tree.SelectedNodes.Clear();
            Build(tree);
            state.Restore(new TreeViewITree(tree));

            // Both nodes come back selected in saved order with the highlight colour, and only the
            // saved expansion of b is reapplied.
            Assert.Equal(new[] { Find(tree, "a2"), Find(tree, "b1") }, tree.SelectedNodes);
            Assert.Equal(SystemColors.Highlight, Find(tree, "a2").BackColor);
            Assert.True(Find(tree, "b").IsExpanded);
            Assert.False(Find(tree, "a").IsExpanded);
        }

        [Fact]
        public void APlainClickSelectsOnlyTheClickedNode()
        {
            MultiSelectTreeView tree = new MultiSelectTreeView();
            Build(tree);
            TreeNode a1 = Find(tree, "a1");
            tree.SelectedNodes.Add(a1);
            tree.SelectedNodes.Add(Find(tree, "b1"));

            // A plain left click replaces the whole selection and clears the highlight of nodes it
            // deselects; the right click on a1 then leaves the selection as it was.
            Click(tree, Find(tree, "b2"), MouseButtons.Left);
            Assert.Equal(new[] { Find(tree, "b2") }, tree.SelectedNodes);
            Assert.Equal(Color.Empty, a1.BackColor);

            Click(tree, a1, MouseButtons.Right);
            Assert.Equal(new[] { Find(tree, "b2") }, tree.SelectedNodes);
        }

        [Fact]
        public void SameParentModeHighlightsAPartlySelectedParent()
        {
            MultiSelectTreeView tree = new MultiSelectTreeView { SelectionMode = TreeViewSelectionMode.MultiSelectSameParent };
            Build(tree);
            TreeNode a = Find(tree, "a");

            // In same-parent mode selecting a1 tints its parent a with a colour that is neither
            // empty nor the full highlight; selecting b1 in the other branch removes it, and in
            // plain MultiSelect mode no tint appears.
            Click(tree, Find(tree, "a1"), MouseButtons.Left);
            Assert.NotEqual(Color.Empty, a.BackColor);
            Assert.NotEqual(SystemColors.Highlight, a.BackColor);

            Click(tree, Find(tree, "b1"), MouseButtons.Left);
            Assert.Equal(Color.Empty, a.BackColor);

            tree.SelectionMode = TreeViewSelectionMode.MultiSelect;
            Click(tree, Find(tree, "a1"), MouseButtons.Left);
            Assert.Equal(Color.Empty, a.BackColor);
        }

        [Fact]
        public void TreeViewStateRestoresAPlainTreeView()
        {
            using (Form form = new Form())
            {
                // A 60-pixel tree cannot show all eight expanded rows, so scrolling a3 to the top
                // is a real state to restore; HideSelection false keeps the selection shown.
                TreeView tree = new TreeView { Height = 60, HideSelection = false };
                form.Controls.Add(tree);
                form.Show();
                Build(tree);
                Find(tree, "a").Expand();
                Find(tree, "b").Expand();
                tree.SelectedNode = Find(tree, "b2");
                tree.TopNode = Find(tree, "a3");
                TreeViewState state = new TreeViewState();
                state.Save(new TreeViewITree(tree));

                Build(tree);
                state.Restore(new TreeViewITree(tree));

                Assert.True(Find(tree, "a").IsExpanded);
                Assert.True(Find(tree, "b").IsExpanded);
                Assert.Same(Find(tree, "b2"), tree.SelectedNode);
                Assert.Same(Find(tree, "a3"), tree.TopNode);
            }
        }

        /// <summary>
        /// Treats two tags as the same node when both are strings with the same first character;
        /// any other tag never matches.
        /// </summary>
        private class SameFirstLetter : TreeViewState.TreeNodeComparer
        {
            public bool Compare(object tag1, object tag2)
            {
                return tag1 is string && tag2 is string && ((string)tag1)[0] == ((string)tag2)[0];
            }
        }

        [Fact]
        public void TreeViewStateMatchesNodesThroughItsComparer()
        {
            TreeView tree = new TreeView();
            Build(tree);
            Find(tree, "b").Expand();
            TreeViewState state = new TreeViewState { Comparer = new SameFirstLetter() };
            state.Save(new TreeViewITree(tree));

            tree.Nodes.Clear();
            // The new tags "bx" and "ax", in swapped order, share only first letters with the
            // saved "b" and "a", so b's expansion must be found through the comparer, not by
            // position or equal tags.
            tree.Nodes.Add("B").Tag = "bx";
            tree.Nodes.Add("A").Tag = "ax";
            tree.Nodes[0].Nodes.Add("child").Tag = "c";
            tree.Nodes[1].Nodes.Add("child").Tag = "c";
            state.Restore(new TreeViewITree(tree));

            Assert.True(tree.Nodes[0].IsExpanded);
            Assert.False(tree.Nodes[1].IsExpanded);
        }
    }
}
