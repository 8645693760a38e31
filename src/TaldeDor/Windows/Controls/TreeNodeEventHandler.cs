/*
 * Delegate for callbacks taking one Windows Forms TreeNode and returning nothing.
 */
using System.Windows.Forms;

namespace TaldeDor.Windows.Controls
{
	public delegate void TreeNodeEventHandler(TreeNode tn);
}
