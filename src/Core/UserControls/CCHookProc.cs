using System;

namespace Core.UserControls
{
    /// <summary>
    /// This function is not used by the ColorDialog
    /// </summary>
    internal delegate IntPtr CCHookProc(
                          IntPtr hWnd,   /* window handle of the dialog box */
                          UInt16 msg,   /* type of message */
                          Int32 wParam,  /* message-specific information */
                          Int32 lParam); /* message-specific information */

    /// <summary>
    /// Field order and types must match the native CHOOSECOLOR layout, because the struct is
    /// marshalled in this sequence. lStructSize is expected to hold the struct's marshalled size.
    /// </summary>
    internal struct ChooseColor
    {
        // This is a Pinvoke structure that is used to customize, display,
        // and retrieve the return value of the showdialog method.
        public Int32 lStructSize;
        public IntPtr hwndOwner;
        public IntPtr hInstance;
        public Int32 rgbResult;
        /// <summary>
        /// Points to unmanaged memory for the custom color array, which must stay valid while the
        /// dialog is open.
        /// </summary>
        public IntPtr lpCustColors;
        public Int32 Flags;
        public IntPtr lCustData;
        public CCHookProc lpfnHook;
        public IntPtr lpTemplateName;
    }
}
