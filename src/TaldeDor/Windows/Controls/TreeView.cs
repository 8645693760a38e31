using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace TaldeDor.Windows.Controls
{
	/// <summary>
	/// A tree view whose selection is SelectedNodes. A click makes the clicked node the only
	/// selected one; Ctrl+click adds or removes a node within the rules of SelectionMode.
	/// </summary>
	public class TreeView : System.Windows.Forms.TreeView
	{
		private readonly SelectedNodeCollection m_selectedNodes = new SelectedNodeCollection();
		private TreeViewSelectionMode m_selectionMode = TreeViewSelectionMode.MultiSelect;

		/// <summary>
		/// Nodes added or removed here show or lose the highlight. Nodes added from code are not
		/// checked against SelectionMode.
		/// </summary>
		public Collection<TreeNode> SelectedNodes
		{
			get { return m_selectedNodes; }
		}

		public TreeViewSelectionMode SelectionMode
		{
			get { return m_selectionMode; }
			set { m_selectionMode = value; }
		}

		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			// The native single selection would show beside SelectedNodes, so it is kept off.
			e.Cancel = true;
			base.OnBeforeSelect(e);
		}

		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseClick(e);
			if (e.Button != MouseButtons.Left)
				return;

			TreeNode oldParent = m_selectedNodes.Count > 0 ? m_selectedNodes[0].Parent : null;
			if (Control.ModifierKeys == Keys.Control && m_selectionMode != TreeViewSelectionMode.SingleSelect)
			{
				if (m_selectedNodes.Contains(e.Node))
					m_selectedNodes.Remove(e.Node);
				else if (m_selectedNodes.Count == 0 || IsAllowed(e.Node))
					m_selectedNodes.Add(e.Node);
			}
			else
			{
				m_selectedNodes.Clear();
				m_selectedNodes.Add(e.Node);
			}

			UpdateParentHighlight(oldParent);
			if (m_selectedNodes.Count > 0)
				UpdateParentHighlight(m_selectedNodes[0].Parent);
		}

		// Whether node may join the selection, measured against the first selected node.
		private bool IsAllowed(TreeNode node)
		{
			TreeNode first = m_selectedNodes[0];
			bool sameRoot = RootOf(node) == RootOf(first);
			bool sameLevel = node.Parent == first.Parent;
			switch (m_selectionMode)
			{
				case TreeViewSelectionMode.MultiSelectSameRootBranch:
					return sameRoot;
				case TreeViewSelectionMode.MultiSelectSameLevel:
					return sameLevel;
				case TreeViewSelectionMode.MultiSelectSameLevelAndRootBranch:
				case TreeViewSelectionMode.MultiSelectSameParent:
					return sameRoot && sameLevel;
				default:
					return true;
			}
		}

		private static TreeNode RootOf(TreeNode node)
		{
			while (node.Parent != null)
				node = node.Parent;
			return node;
		}

		// In MultiSelectSameParent, a parent of which only some children are selected shows a
		// lighter highlight.
		private void UpdateParentHighlight(TreeNode parent)
		{
			if (parent == null || m_selectedNodes.Contains(parent))
				return;

			int selected = 0;
			foreach (TreeNode child in parent.Nodes)
			{
				if (m_selectedNodes.Contains(child))
					selected++;
			}
			bool partial = m_selectionMode == TreeViewSelectionMode.MultiSelectSameParent && selected > 0 && selected < parent.Nodes.Count;
			parent.BackColor = partial ? ControlPaint.LightLight(SystemColors.Highlight) : Color.Empty;
		}

		private class SelectedNodeCollection : Collection<TreeNode>
		{
			protected override void InsertItem(int index, TreeNode item)
			{
				base.InsertItem(index, item);
				Highlight(item, true);
			}

			protected override void SetItem(int index, TreeNode item)
			{
				Highlight(this[index], false);
				base.SetItem(index, item);
				Highlight(item, true);
			}

			protected override void RemoveItem(int index)
			{
				Highlight(this[index], false);
				base.RemoveItem(index);
			}

			protected override void ClearItems()
			{
				foreach (TreeNode node in this)
					Highlight(node, false);
				base.ClearItems();
			}

			private static void Highlight(TreeNode node, bool selected)
			{
				node.BackColor = selected ? SystemColors.Highlight : Color.Empty;
				node.ForeColor = selected ? SystemColors.HighlightText : Color.Empty;
			}
		}
	}
}
