using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace UserControls
{
    /// <summary>
    /// Sees messages before dispatch. It sends wheel messages to the panel when the cursor is over
    /// it, whichever control has focus.
    /// </summary>
    public class ScrollControlMessageFilter : System.Windows.Forms.IMessageFilter
    {
        private Control panel;

        private int WM_MOUSEWHEEL = 0x020A;


        [DllImport("user32.dll")]
        static extern bool GetCursorPos(ref Point lpPoint);

        [DllImport("User32.dll")]
        static extern int SendMessage(
            int hWnd,
            int Msg,
            int wParam,
            int lParam);

        public ScrollControlMessageFilter(Control panel)
        {
            this.panel = panel;
            // Only controls with no children get focus handlers; containers are walked
            // recursively. Controls added later are not covered.
            AddFocusEvent(panel);
        }

        /// <summary>
        /// Recursive function setting GotFocus and LostFocus event handlers for child controls
        /// </summary>
        /// <param name="parentControl"></param>
        private void AddFocusEvent(Control parentControl)
        {
            foreach (Control control in parentControl.Controls)
            {
                if (control.Controls.Count == 0)
                {
                    control.GotFocus += new EventHandler(control_GotFocus);
                    control.LostFocus += new EventHandler(control_LostFocus);
                }
                else
                {
                    AddFocusEvent(control);
                }
            }
        }

        private void control_GotFocus(object sender, EventArgs e)
        {
        }

        private void control_LostFocus(object sender, EventArgs e)
        {
        }

        #region IMessageFilter Members

        public bool PreFilterMessage(ref Message m)
        {
            // there is a mouse wheel change...
            if (m.Msg == WM_MOUSEWHEEL)
            {
                // A panel that cannot take focus, for example hidden or disabled, lets the message
                // pass unchanged.
                if (panel.CanFocus)
                {
                    //check if the cursor is over the panel
                    Rectangle screenRectangle = panel.RectangleToScreen(panel.ClientRectangle);
                    Point cursorPos = new Point();

                    GetCursorPos(ref cursorPos);

                    // The panel's left and top edges are inside, its right and bottom edges outside.
                    if (cursorPos.X >= screenRectangle.X && cursorPos.X < screenRectangle.X + screenRectangle.Width && cursorPos.Y >= screenRectangle.Y && cursorPos.Y < screenRectangle.Y + screenRectangle.Height)
                    {
                        //so the scrolling applies on the panel
                        SendMessage((int)panel.Handle, m.Msg, (int)m.WParam.ToInt64(), (int)m.LParam.ToInt64());
                        // Returning true discards the original message, so the focused control
                        // does not scroll as well.
                        return (true);  //prevents own controlevents
                    }
                }
            }

            return false;
        }
        #endregion
    }
}
