using Core.UserControls;

namespace TaldeDor.Windows.Controls
{
	/// <summary>
	/// Defines the selection mode for the tree view.
	/// </summary>
	public enum TreeViewSelectionMode {
		/// <summary>Allow only a single tree node to be selected at once.</summary>
		SingleSelect,

		/// <summary>Allow more than one node to be selected at once.</summary>
		MultiSelect,

		/// <summary>Allow nodes to be selected only if they are children of the
		/// first node in the selection.  "First node in the selection" is defined
		/// as the first node selected if nothing is currently selected; or as the
		/// first node in the selection after one or more nodes are cleared.</summary>
		MultiSelectSameRootBranch,

		/// <summary>Allow nodes to be selected only if they share the same parent
		/// as the first node in the selection.  "First node in the selection" is defined
		/// as the first node selected if nothing is currently selected; or as the
		/// first node in the selection after one or more nodes are cleared.</summary>
		MultiSelectSameLevel,

		/// <summary>Allow nodes to be selected only if they are children of the
		/// first node in the selection, and only if they also share the same parent as the
		/// first node in the selection.  "First node in the selection" is defined
		/// as the first node selected if nothing is currently selected; or as the
		/// first node in the selection after one or more nodes are cleared.</summary>
		MultiSelectSameLevelAndRootBranch,

		/// <summary>Allow nodes to be selected only if they are children of the
		/// first node in the selection, and only if they also share the same parent as the
		/// first node in the selection.  "First node in the selection" is defined
		/// as the first node selected if nothing is currently selected; or as the
		/// first node in the selection after one or more nodes are cleared.
		/// Parent nodes are highlighted when necessary to indicate partial selection</summary>
		MultiSelectSameParent
	};
}
