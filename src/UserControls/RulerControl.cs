/*
 * Draws a ruler strip along one edge of the control, with a minor tick every MinorTick pixels, a
 * longer major tick every MajorTick minor ticks, and a number at each major tick. ScrollPosition
 * slides the whole scale by a pixel count. ConvertToValue and ConvertFromValue map between a pixel
 * and a scale value with the same formula the labels follow. OnPaint layers a gradient background,
 * an optional grey copy of ticks and edge one pixel off for the etched look, the black ticks and
 * edge, and then the labels. The gradient brush is rebuilt whenever the size or orientation
 * changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace UserControls {
    public class RulerControl : UserControl
    {
        #region Constant Data
        public enum eScale {
            Custom=0
        }
        public enum eDrawStyle {
            Flat=0,
            Etched,
        }
        public enum eOrientation {
            HorizontalTop=0,
            HorizontalBottom,
            VerticalLeft,
            VerticalRight
        }
        #endregion
        #region Member Data
        private IContainer components;
        private eScale m_scale;
        private eDrawStyle m_drawStyle = eDrawStyle.Etched;
        private eOrientation m_orientation = eOrientation.HorizontalBottom;
        private int m_minorTick = 10;
        private int m_majorTick = 5;
        private float m_tickValue = 1f;
        /// <summary>
        /// Tick lengths in pixels, measured in from the ruler edge; labels are placed clear of the
        /// minor length.
        /// </summary>
        private int kMinorTickHeight = 3;
        private int kMajorTickHeight = 8;
        private int m_scrollPosition;
        private Font m_font = new Font("Arial", 8f);
        /// <summary>
        /// A stock pen shared by the framework, so Dispose leaves it alone.
        /// </summary>
        private Pen m_detailPen = Pens.Black;
        private Pen m_detailShadowPen = new Pen(Color.FromArgb(122, 122, 122));
        /// <summary>
        /// Null until the first resize or orientation change creates it, which is why Dispose
        /// checks for null.
        /// </summary>
        private LinearGradientBrush m_brush;
        #endregion
        #region Construction/Destruction
        public RulerControl()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            if (disposing && m_brush != null) {
                m_brush.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "RulerControl";
            this.Size = new Size(406, 25);
            this.ResumeLayout(false);
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Picks the coordinate that runs along the ruler; any value outside the four orientations
        /// yields 0.
        /// </summary>
        public float ConvertToValue(Point location) {
            switch (m_orientation) {
                case eOrientation.HorizontalBottom:
                case eOrientation.HorizontalTop:
                    return ConvertToValue(location.X);
                case eOrientation.VerticalLeft:
                case eOrientation.VerticalRight:
                    return ConvertToValue(location.Y);
            }
            return 0;
        }
        /// <summary>
        /// Adds the scroll offset, counts minor ticks and scales by TickValue. With MinorTick 10,
        /// TickValue 1 and ScrollPosition 25, a location of 15 gives (15 + 25) / 10 * 1 = 4.
        /// </summary>
        public float ConvertToValue(float location) {
            return ((location+m_scrollPosition)/m_minorTick)*m_tickValue;
        }
        /// <summary>
        /// Inverse of ConvertToValue, truncated to whole pixels: with the same settings, 4 gives 4
        /// * 10 / 1 - 25 = 15. TickValue must not be zero.
        /// </summary>
        public int ConvertFromValue(float value) {
            return (int)((value*m_minorTick)/m_tickValue) - m_scrollPosition;
        }
        #endregion
        #region Overridden Methods
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The brush is laid out over ClientRectangle, so it is rebuilt to match the new size.
            CreateGradientBrush();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            PaintGradient(e);
            // The grey pass is drawn first, one pixel off, so the black pass lands on top and
            // leaves the grey showing as a shadow.
            if (m_drawStyle == eDrawStyle.Etched) {
                PaintTicks(e,1,m_detailShadowPen);
                PaintEdge(e,1,m_detailShadowPen);
            }
            PaintTicks(e, 0, m_detailPen);
            PaintEdge(e, 0, m_detailPen);
            PaintValues(e);
            base.OnPaint(e);
        }
        #endregion
        #region Public Properties
        [Category("Ruler")]
        [Description("The scale for the ruler.")]
        public eScale RulerScale {
            get { return m_scale; }
            set { m_scale = value; this.Invalidate(); }
        }
        [Category("Ruler")]
        [Description("The draw style for the ruler.")]
        public eDrawStyle DrawStyle { 
            get { return m_drawStyle; } 
            set { m_drawStyle = value; this.Invalidate(); } 
        }
        [Category("Ruler")]
        [Description("The orientation of the ruler markings.")]
        public eOrientation Orientation {
            get { return m_orientation; } 
            // Orientation also sets the gradient direction, so the brush is rebuilt before
            // repainting.
            set { m_orientation = value; CreateGradientBrush(); this.Invalidate(); } 
        }
        [Category("Ruler")]
        [Description("The number of pixels between minor ticks.")]
        public int MinorTick { 
            get { return m_minorTick; } 
            // Must be positive, because the tick and label loops step by it and divide by it.
            set { m_minorTick = value; this.Invalidate(); } 
        }
        [Category("Ruler")]
        [Description("The number of minor ticks between major ticks.")]
        public int MajorTick { 
            get { return m_majorTick; } 
            set { m_majorTick = value; this.Invalidate(); } 
        }
        [Category("Ruler")]
        [Description("The value of a single minor tick.")]
        public float TickValue { 
            get { return m_tickValue; } 
            set { m_tickValue = value; this.Invalidate(); } 
        }
        [Browsable(false)]
        public int ScrollPosition { 
            get { return m_scrollPosition; } 
            // A pixel offset added to every position, so the scale slides by that many pixels. The
            // Floor calls in the paint methods keep negative offsets aligned to whole ticks.
            set { m_scrollPosition = value; this.Invalidate(); } 
        }
        #endregion
        #region Paint Methods
        private void PaintGradient(PaintEventArgs e) {
            // Fills only the clip area, but the brush spans the whole client rectangle, so the
            // shading stays aligned across partial repaints.
            e.Graphics.FillRectangle(m_brush, e.ClipRectangle);
        }
        private void PaintTicks(PaintEventArgs e,int offset,Pen pen) {
            int height;
            // The local named height is the ruler's length along its axis: the width for
            // horizontal rulers and the height for vertical ones.
            if (m_orientation == eOrientation.HorizontalBottom || m_orientation == eOrientation.HorizontalTop) {
                height = ClientSize.Width;
            } else {
                height = ClientSize.Height;
            }
            // firstTick is the largest multiple of MinorTick not above the scroll offset, and
            // endTick is the smallest multiple not below the far end. With MinorTick 10,
            // ScrollPosition 25 and a 406-pixel ruler, ticks run from 20 to 430 and are drawn at
            // -5 to 405, so partial ticks at both ends still appear.
            int firstTick = m_minorTick * (int)(Math.Floor((double)m_scrollPosition / (double)(m_minorTick)));
            int endTick = m_minorTick * (int)(Math.Ceiling((double)(height + m_scrollPosition) / (double)m_minorTick));

            for (int tick = firstTick; tick < endTick; tick += m_minorTick) {
                // A tick is major when its scale position is a multiple of MinorTick * MajorTick
                // (50 with the defaults), so major ticks stay fixed to the scale as it scrolls.
                int tickHeight = ((tick % (m_minorTick * m_majorTick)) == 0) ? kMajorTickHeight : kMinorTickHeight;
                // offset shifts the tick one pixel along the axis for the shadow pass; each case
                // draws from its edge inward.
                switch (m_orientation) {
                    case eOrientation.HorizontalBottom: e.Graphics.DrawLine(pen, tick + offset - m_scrollPosition, ClientSize.Height - 1, tick + offset - m_scrollPosition, ClientSize.Height - 1 - tickHeight); break;
                    case eOrientation.HorizontalTop: e.Graphics.DrawLine(pen, tick + offset - m_scrollPosition, 0, tick + offset - m_scrollPosition, tickHeight); break;
                    case eOrientation.VerticalLeft: e.Graphics.DrawLine(pen, 0, tick + offset - m_scrollPosition, tickHeight, tick + offset - m_scrollPosition); break;
                    case eOrientation.VerticalRight: e.Graphics.DrawLine(pen, ClientSize.Width - 1, tick + offset - m_scrollPosition, ClientSize.Width - 1 - tickHeight, tick + offset - m_scrollPosition); break;
                }
            }
        }
        /// <summary>
        /// Draws the base line along the tick edge; offset moves it inward by one pixel for the
        /// shadow pass.
        /// </summary>
        private void PaintEdge(PaintEventArgs e, int offset, Pen pen) {
            switch (m_orientation) {
                case eOrientation.HorizontalBottom: e.Graphics.DrawLine(pen, 0, ClientSize.Height - 1 - offset, ClientSize.Width, ClientSize.Height - 1 - offset); break;
                case eOrientation.HorizontalTop: e.Graphics.DrawLine(pen, 0, offset, ClientSize.Width, offset); break;
                case eOrientation.VerticalLeft: e.Graphics.DrawLine(pen, offset, 0, offset, ClientSize.Height); break;
                case eOrientation.VerticalRight: e.Graphics.DrawLine(pen, ClientSize.Width - 1 - offset, 0, ClientSize.Width - 1 - offset, ClientSize.Height); break;
            }
        }
        private void PaintValues(PaintEventArgs e)
        {
            int height;
            if (m_orientation == eOrientation.HorizontalBottom || m_orientation == eOrientation.HorizontalTop) {
                height = ClientSize.Width;
            } else {
                height = ClientSize.Height;
            }
            // Uses the same rounding as PaintTicks but on major-tick spacing, and value counts
            // major ticks from scale zero. With the defaults and ScrollPosition 25, ticks run from
            // 0 to 400 and value from 0 to 8.
            int firstTick = m_minorTick * m_majorTick * (int)(Math.Floor((double)m_scrollPosition / (double)(m_minorTick * m_majorTick)));
            int endTick = m_minorTick * m_majorTick *(int)(Math.Ceiling((double)(height + m_scrollPosition) / (double)(m_minorTick* m_majorTick)));
           
            int value = (int)(Math.Floor((double)m_scrollPosition / (double)(m_minorTick * m_majorTick)));
            for (int tick = firstTick; tick < endTick; tick += m_minorTick * m_majorTick, value++) {
                // The label is TickValue * value * MajorTick, the same number ConvertToValue gives
                // for that tick: with the settings above, tick 50 reads 5. G3 keeps at most three
                // significant digits and switches to exponent form for larger magnitudes.
                string text = string.Format("{0:G3}",(m_tickValue*value*m_majorTick));
                switch (m_orientation) {
                    // Each label sits one pixel past its tick and clear of the minor tick length;
                    // the right-hand case measures the text so that it ends near the right edge.
                    case eOrientation.HorizontalBottom: e.Graphics.DrawString(text, m_font, Brushes.Black, tick + 1 - m_scrollPosition, ClientSize.Height - kMinorTickHeight - m_font.Size - 5f); break;
                    case eOrientation.HorizontalTop: e.Graphics.DrawString(text, m_font, Brushes.Black, tick + 1 - m_scrollPosition, kMinorTickHeight + 5f); break;
                    case eOrientation.VerticalLeft: e.Graphics.DrawString(text, m_font, Brushes.Black, kMinorTickHeight + 5f, tick + 1 - m_scrollPosition); break;
                    case eOrientation.VerticalRight: e.Graphics.DrawString(text, m_font, Brushes.Black, ClientSize.Width - kMinorTickHeight - 5f - e.Graphics.MeasureString(text, m_font).Width, tick + 1 - m_scrollPosition); break;

                }
            }
        }
        #endregion
        #region Member Methods
        /// <summary>
        /// Shades from SystemColors.Control to ControlDark, with the angle chosen so the dark end
        /// lies on the tick edge: 90 degrees darkens downward for HorizontalBottom, and 0 darkens
        /// rightward for VerticalRight.
        /// </summary>
        private void CreateGradientBrush() {
            if (m_brush != null) {
                // The old brush is released before it is replaced, so only one exists at a time.
                m_brush.Dispose();
            }
            switch (m_orientation) {
                case eOrientation.HorizontalBottom: m_brush = new LinearGradientBrush(ClientRectangle, SystemColors.Control,SystemColors.ControlDark, 90.0f); break;
                case eOrientation.HorizontalTop: m_brush = new LinearGradientBrush(ClientRectangle, SystemColors.Control, SystemColors.ControlDark, -90.0f); break;
                case eOrientation.VerticalLeft: m_brush = new LinearGradientBrush(ClientRectangle, SystemColors.Control, SystemColors.ControlDark, 180.0f); break;
                case eOrientation.VerticalRight: m_brush = new LinearGradientBrush(ClientRectangle, SystemColors.Control, SystemColors.ControlDark, 0f); break;
            }
        }
        #endregion
    }
}
