using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Core.UserControls
{
    /// <summary>
    /// Windows' ChooseColor dialog, widened by an AlphaSlider so the colour keeps an alpha. The
    /// constructor makes no native call; Show does, and so runs on Windows only.
    /// </summary>
    internal class CustomColorDialog
    {
        internal const uint AlphaMessage = 20560;      // sent by AlphaSlider with the alpha in wParam
        private const int SliderWidth = 40;
        private const int SliderMargin = 8;

        private ChooseColor m_chooseColor;
        // Kept in a field so the delegate lives as long as the native dialog calls it.
        private readonly CCHookProc m_hookProc;
        private Color m_initialColor = Color.Black;
        private Color m_color = Color.Black;
        private int m_alpha = 255;

        public CustomColorDialog(IntPtr owner)
        {
            m_hookProc = new CCHookProc(HookProc);

            m_chooseColor.lStructSize = Marshal.SizeOf(typeof(ChooseColor));
            m_chooseColor.hwndOwner = owner;
            m_chooseColor.lpfnHook = m_hookProc;
            m_chooseColor.Flags = ChooseColorFlags.RGBInit | ChooseColorFlags.FullOpen | ChooseColorFlags.EnableHook | ChooseColorFlags.AnyColor;
            // The dialog's 16 custom colours, white until the user sets them.
            m_chooseColor.lpCustColors = Marshal.AllocCoTaskMem(16 * sizeof(int));
            for (int i = 0; i < 16; i++)
                Marshal.WriteInt32(m_chooseColor.lpCustColors, i * sizeof(int), ColorTranslator.ToWin32(Color.White));
        }

        ~CustomColorDialog()
        {
            Marshal.FreeCoTaskMem(m_chooseColor.lpCustColors);
        }

        public Color InitialColor
        {
            get { return m_initialColor; }
            set { m_initialColor = value; }
        }

        public Color Color
        {
            get { return m_color; }
        }

        /// <summary>
        /// Shows the dialog. On OK, Color holds the chosen colour with the slider's alpha and the
        /// result is true; on Cancel it is false.
        /// </summary>
        public bool Show()
        {
            m_alpha = m_initialColor.A;
            m_chooseColor.rgbResult = ColorTranslator.ToWin32(m_initialColor);
            if (!NativeMethods.ChooseColor(ref m_chooseColor))
                return false;

            m_color = Color.FromArgb(m_alpha, ColorTranslator.FromWin32(m_chooseColor.rgbResult));
            return true;
        }

        private IntPtr HookProc(IntPtr hWnd, UInt16 msg, Int32 wParam, Int32 lParam)
        {
            if (msg == WindowMessage.InitDialog)
            {
                // Widen the dialog and place the slider in the new room on its right.
                RECT rect = new RECT();
                NativeMethods.GetWindowRect(hWnd, ref rect);
                int width = rect.right - rect.left;
                int height = rect.bottom - rect.top;
                NativeMethods.MoveWindow(hWnd, rect.left, rect.top, width + SliderWidth + SliderMargin, height, true);

                AlphaSlider slider = new AlphaSlider();
                NativeMethods.SetParent(slider.Handle, hWnd);
                slider.SetParent(hWnd);
                slider.Location = new Point(width - SliderMargin, SliderMargin);
                slider.Size = new Size(SliderWidth, height - SliderMargin * 6);
                slider.Value = m_initialColor.A;
                slider.Show();
            }
            else if (msg == AlphaMessage)
            {
                m_alpha = wParam;
            }
            return IntPtr.Zero;
        }
    }
}
