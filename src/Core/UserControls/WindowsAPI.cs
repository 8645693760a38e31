/*
 * Named integer constants for Win32 calls, grouped in static-style classes: flags for the color
 * chooser dialog and window message identifiers.
 */
using System.Windows.Forms;

using System.Security;
using System.Security.Permissions;

namespace Core.UserControls
{
    #region Windows Messages

    /// <summary>
    /// Bit flags combined with OR; RGBInit | FullOpen is 0x3.
    /// </summary>
    internal class ChooseColorFlags
    {
        public const int RGBInit = 0x00000001;
        public const int FullOpen = 0x00000002;
        public const int PreventFullOpen = 0x00000004;
        public const int ShowHelp = 0x00000008;
        public const int EnableHook = 0x00000010;
        public const int EnableTemplate = 0x00000020;
        public const int EnableTemplateHandle = 0x00000040;
        public const int SolidColor = 0x00000080;
        public const int AnyColor = 0x00000100;

    }//enum

    internal class WindowMessage
    {
        /// <summary>
        /// These match the standard message ids WM_INITDIALOG, WM_SIZE and WM_NOTIFY.
        /// </summary>
        public const ushort InitDialog = 0x0110;
        public const ushort Size = 0x0005;
        public const ushort Notify = 0x004E;
    }//enum

    #endregion
}//namespace
