/*
 * P/Invoke declarations: ChooseColor shows the dialog, GetWindowRect and MoveWindow resize it, and
 * SetParent moves a child window into it.
 */
using System;
using System.Runtime.InteropServices;

namespace Core.UserControls
{
    /// <summary>
    /// The Windows functions behind CustomColorDialog and AlphaSlider. They exist on Windows only.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// CharSet.Auto binds the Unicode SendMessageW on current Windows and marshals the string
        /// to match.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, nuint wParam, string lParam);

        [DllImport("comdlg32.dll")]
        public static extern bool ChooseColor(ref ChooseColor chooseColor);

        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);

        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);
    }
}
