/*
 * Hosts a vertical stack of borderless child forms inside a scrolling user control, each under a
 * painted header that collapses or expands it when clicked. AddForm turns a form into a child of
 * the control, records its collapsed flag and hooks its MouseDown, so clicks on the form reach the
 * same handler as clicks on the container. UpdateFormPositions turns each collapsed flag into
 * visibility and places each form. The Paint handler walks the same stack to draw headers and
 * panels, and the MouseDown handler walks it again to find which header was hit. All three walks
 * use the same block sizes, so they must change together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;

namespace Core.UserControls {
    public class FormContainer : System.Windows.Forms.UserControl
    {
        #region Class FormInfo
        /// <summary>
        /// Pairs a hosted form with its collapsed flag. The flag is the wanted state;
        /// UpdateFormPositions copies it into the form's visibility, and painting and hit testing
        /// read that visibility.
        /// </summary>
        protected class FormInfo {
            public FormContainerForm m_form;
            public bool m_collapsed;
            public FormInfo() {
                m_form = null;
                m_collapsed = true;
            }
        }
        #endregion
        #region Member Data
        private IContainer components;
        /// <summary>
        /// Kept in display order from top to bottom, so a form's index in this list fixes where it
        /// sits in the stack.
        /// </summary>
        protected List<FormInfo> m_forms;
        /// <summary>
        /// Height of each painted header in pixels. With the defaults a collapsed block takes 20 +
        /// 3 * 2 = 26 pixels.
        /// </summary>
        private int m_headerHeight = 20;
        /// <summary>
        /// Gap in pixels. Each block spends it twice around the header and, when expanded, twice
        /// more around the form.
        /// </summary>
        private int m_panelBorder = 3;
        private Pen m_headerOutline;
        private Pen m_panelOutline;
        private Color m_headerOutlineColor = Color.Gray;
        private Color m_panelOutlineColor = Color.Black;
        private Brush m_headerFiller;
        private Brush m_backFiller;
        private Brush m_backEmptyFiller;
        private Color m_headerFillerColor = Color.Beige;
        private Color m_headerTextFillerColor = Color.Black;
        private Color m_backEmptyFillerColor = Color.Gray; 
        /// <summary>
        /// The constructor disposes this brush and replaces it with one built from the text colour
        /// field.
        /// </summary>
        private Brush m_headerTextFiller = new SolidBrush(Color.Black);
        private Font m_headerTextFont = new Font("Arial",8f);
        #endregion
        #region Construction
        public FormContainer()
        {
            m_forms = new List<FormInfo>();
            InitializeComponent();            

            m_headerOutline = new Pen(m_headerOutlineColor);
            m_panelOutline = new Pen(m_panelOutlineColor);
            // Built once from BackColor as it stands at construction.
            m_backFiller = new SolidBrush(BackColor);
            m_backEmptyFiller = new SolidBrush(m_backEmptyFillerColor);
            m_headerFiller = new SolidBrush(m_headerFillerColor);
            m_headerTextFiller.Dispose();
            m_headerTextFiller = new SolidBrush(m_headerTextFillerColor);

            // Opaque stops the background being erased, so the Paint handler must cover every
            // pixel itself; that is why it fills the empty area below the last block.
            SetStyle(System.Windows.Forms.ControlStyles.Opaque | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            // Releases the pens and brushes this control created.
            if (disposing) {
                m_headerOutline.Dispose();
                m_panelOutline.Dispose();
                m_headerFiller.Dispose();
                m_backFiller.Dispose();
                m_backEmptyFiller.Dispose();
                m_headerTextFiller.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Name = "FormContainer";
            this.Size = new Size(190, 622);
            this.Paint += new PaintEventHandler(this.FormContainer_Paint);
            this.MouseDown += new MouseEventHandler(this.FormContainer_MouseDown);
            this.SizeChanged += new EventHandler(this.FormContainer_SizeChanged);
            this.ResumeLayout(false);
        }
        #endregion
        #region Event Methods
        private void FormContainer_Paint(object sender, PaintEventArgs e) {
            // Painting starts at the scroll offset, so the painted headers move with the child
            // forms, which AutoScroll shifts by the same amount.
            int y = AutoScrollPosition.Y;
            int x = AutoScrollPosition.X;

            Graphics g = e.Graphics;
            foreach (FormInfo info in m_forms) {
                // Visible, not m_collapsed, decides the shape here, so the picture matches what
                // UpdateFormPositions last applied.
                if (info.m_form.Visible) {
                    // Background for an expanded block, HeaderHeight + form height + 4 *
                    // PanelBorder tall, which is the same amount y advances below. With the
                    // defaults and a 270-pixel form that is 20 + 270 + 12 = 302.
                    g.FillRectangle(m_backFiller, x, y, DisplayRectangle.Width, HeaderHeight + info.m_form.Height + PanelBorder * 4);

                    int halfHeight = HeaderHeight / 2;
                    // The outline starts half a header down, so the header rectangle drawn next
                    // sits across its top edge.
                    g.DrawRectangle(m_panelOutline,
                        x,
                        y + halfHeight,
                        DisplayRectangle.Width - 1,
                        halfHeight + info.m_form.Height + PanelBorder * 2);
                } else {
                    // A collapsed block is HeaderHeight + 2 * PanelBorder tall, which is 26 pixels
                    // with the defaults.
                    g.FillRectangle(m_backFiller, x, y, DisplayRectangle.Width, HeaderHeight + PanelBorder * 2);

                    int halfHeight = HeaderHeight / 2;
                    g.DrawRectangle(m_panelOutline,
                        x,
                        y + halfHeight,
                        DisplayRectangle.Width - 1,
                        halfHeight + PanelBorder);
                }
                // The header is inset by PanelBorder on both sides, and the -1 keeps
                // DrawRectangle's right and bottom edges inside the width.
                g.FillRectangle(m_headerFiller, x + PanelBorder, y, DisplayRectangle.Width - 1 - PanelBorder * 2, HeaderHeight - 1);
                g.DrawRectangle(m_headerOutline, x + PanelBorder, y, DisplayRectangle.Width - 1 - PanelBorder * 2, HeaderHeight - 1);

                SizeF size = g.MeasureString(info.m_form.Text, m_headerTextFont);
                // Centres the title on the full display width and on the header height, using its
                // measured size.
                PointF location = new PointF(
                    x + DisplayRectangle.Width * 0.5f - size.Width * 0.5f,
                    y + HeaderHeight * 0.5f - size.Height * 0.5f);
                g.DrawString(info.m_form.Text, m_headerTextFont,m_headerTextFiller, location);

                if (info.m_form.Visible) {
                    // The marker sits near the left edge and reuses the title's measured height
                    // for vertical centring; '-' marks an expanded block and '+' a collapsed one.
                    PointF boxLocation = new PointF(x + PanelBorder * 2, (y + HeaderHeight * 0.5f - size.Height * 0.5f));
                    g.DrawString("-", m_headerTextFont, m_headerTextFiller, boxLocation);
                } else {
                    PointF boxLocation = new PointF(x + PanelBorder * 2, (y + HeaderHeight * 0.5f - size.Height * 0.5f));
                    g.DrawString("+", m_headerTextFont, m_headerTextFiller, boxLocation);
                }

                // This is the same advance that UpdateFormPositions and the MouseDown handler use.
                y += HeaderHeight + PanelBorder * 2;
                if (info.m_form.Visible) {
                    y += info.m_form.Height + PanelBorder * 2;
                }
            }
            // Fills the area below the last block, which the opaque style would otherwise leave
            // unpainted.
            if (y < Height) {
                g.FillRectangle(m_backEmptyFiller, x, y, DisplayRectangle.Width, Height - y);
            }
        }
        /// <summary>
        /// Handles clicks on the container and on every hosted form, because AddForm subscribes it
        /// to each form.
        /// </summary>
        private void FormContainer_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            System.Windows.Forms.Control win = (System.Windows.Forms.Control)sender;
            // sender may be a hosted form, so its coordinates pass through screen space to land in
            // this control's client space.
            Point screenLocation = win.PointToScreen(new Point(e.X, e.Y));
            Point clientLocation = PointToClient(screenLocation);
            if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                int y = AutoScrollPosition.Y;

                foreach (FormInfo info in m_forms) {
                    // Only Y is tested, so a left click anywhere across a header row toggles that
                    // block; the first match ends the walk.
                    if (((clientLocation.Y - y) < HeaderHeight) && ((clientLocation.Y - y) >= 0)) {
                        info.m_collapsed = !info.m_collapsed;
                        break;
                    }
                    y += HeaderHeight + PanelBorder * 2;
                    if (info.m_form.Visible) {
                        y += info.m_form.Height + PanelBorder * 2;
                    }
                }
            }
            // Runs for any button, even when no header was hit. This call is what turns a toggled
            // flag into Show or Hide and new positions.
            UpdateFormPositions();
            Invalidate();
        }
        private void FormContainer_SizeChanged(object sender, System.EventArgs e) {
            Invalidate();
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Adopts the form as a child and appends it to the bottom of the stack.
        /// </summary>
        public void AddForm(FormContainerForm form, bool collapsed) {
            FormInfo info = new FormInfo();
            info.m_form = form;
            // A top-level form cannot be given a parent control, so TopLevel must be cleared
            // before Parent is set.
            info.m_form.TopLevel = false;
            info.m_form.Parent = this;
            info.m_collapsed = collapsed;

            if (collapsed) {
                info.m_form.Hide();
            } else {
                info.m_form.Show();
            }
            // Without this, clicks that land on the form's own surface would never reach the
            // container.
            info.m_form.MouseDown += FormContainer_MouseDown;

            m_forms.Add(info);
            UpdateFormPositions();
            this.Invalidate();
        }
        /// <summary>
        /// Hides, unhooks and detaches each form, then empties the list. The forms are not
        /// disposed, so the caller keeps them.
        /// </summary>
        public void RemoveAllForms()
        {
            foreach (FormInfo info in m_forms) {
                info.m_form.Hide();
                info.m_form.MouseDown -= FormContainer_MouseDown;
                info.m_form.Parent = null;
            }
            m_forms.Clear();
            UpdateFormPositions();
            this.Invalidate();
        }
        /// <summary>
        /// Passes the call to each hosted form's UpdateForm in stack order. Nothing is laid out or
        /// repainted here.
        /// </summary>
        public void UpdateForms() {
            foreach (FormInfo info in m_forms) {
                info.m_form.UpdateForm();
            }
        }
        #endregion
        #region Private Methods
        private void ModifyOrigin(int delta) {

            AutoScrollPosition = new Point(AutoScrollPosition.X,
                AutoScrollPosition.Y + delta);
        }
        /// <summary>
        /// Walks the stack from the current scroll offset, applies each collapsed flag, and places
        /// each form PanelBorder in from the left, just below its header. With the defaults and no
        /// scrolling, the first form lands at y = 23. The next header starts 26 pixels on if the
        /// first form is collapsed, or 26 + 270 + 6 = 302 if it is an expanded 270-pixel form. The
        /// while loop makes a single pass.
        /// </summary>
        private void UpdateFormPositions() {
            int origin = AutoScrollPosition.Y;
            bool finishedPositions = false;
            while (!finishedPositions) {
                foreach (FormInfo info in m_forms) {
                    origin += HeaderHeight + PanelBorder;
                    if (info.m_collapsed) {
                        info.m_form.Visible = false;
                        info.m_form.Hide();
                    } else {
                        info.m_form.Visible = true;
                        info.m_form.Show();
                    }
                    info.m_form.Location = new Point(PanelBorder, origin);
                    origin += PanelBorder;
                    if (info.m_form.Visible) {
                        origin += info.m_form.Height + PanelBorder * 2;
                    }
                }
                finishedPositions = true;
            }
            // The headers are painted, not controls, so the scroll range is set to the whole stack.
            AutoScrollMinSize = new Size(0, origin - AutoScrollPosition.Y);
        }
        #endregion
        #region Public Properties
        public int Origin {
            // WinForms reports AutoScrollPosition.Y as zero or negative once scrolled; the setter
            // passes value straight to AutoScrollPosition.
            get { return AutoScrollPosition.Y; }
            set {
                AutoScrollPosition = new Point(AutoScrollPosition.X,
                    value);
            }
        }
        /// <summary>
        /// Changing HeaderHeight or PanelBorder neither lays out nor repaints; the new size applies
        /// at the next UpdateFormPositions and paint.
        /// </summary>
        public int HeaderHeight {
            get { return m_headerHeight; }
            set { m_headerHeight = value; }
        }
        public int PanelBorder {
            get { return m_panelBorder; }
            set { m_panelBorder = value; }
        }
        /// <summary>
        /// Each colour setter disposes the old pen or brush and builds a new one; none of them
        /// repaints.
        /// </summary>
        public Color HeaderOutlineColor {
            get { return m_headerOutlineColor; }
            set { 
                m_headerOutlineColor = value;
                m_headerOutline.Dispose();
                m_headerOutline = new Pen(m_headerOutlineColor);
            }
        }
        public Color PanelOutlineColor {
            get { return m_panelOutlineColor; }
            set { 
                m_panelOutlineColor = value;
                m_panelOutline.Dispose();
                m_panelOutline = new Pen(m_panelOutlineColor);
            }
        }
        public Color HeaderFillerColor {
            get { return m_headerFillerColor; }
            set { 
                m_headerFillerColor = value;
                m_headerFiller.Dispose();
                m_headerFiller = new SolidBrush(m_headerFillerColor);
            }
        }
        public Color HeaderTextFiller { 
            get { return m_headerTextFillerColor; }
            set { 
                m_headerTextFillerColor = value;
                m_headerTextFiller.Dispose();
                m_headerTextFiller = new SolidBrush(m_headerTextFillerColor);
            }
        }
        /// <summary>
        /// Stores the font reference as given, and the next paint measures and draws with it.
        /// </summary>
        public Font HeaderTextFont {
            get { return m_headerTextFont; }
            set { m_headerTextFont = value; }
        }
        public Color BackgroundEmptyColor {
            get { return m_backEmptyFillerColor; }
            set { 
                m_backEmptyFillerColor = value;
                m_backEmptyFiller.Dispose();
                m_backEmptyFiller = new SolidBrush(m_backEmptyFillerColor);
            }
        }
        #endregion
    }
    /// <summary>
    /// Base for forms placed in a FormContainer: borderless, with UpdateForm as an overridable hook
    /// that FormContainer.UpdateForms calls; the default hook does nothing.
    /// </summary>
    public class FormContainerForm : Form {
        private IContainer components;
        public FormContainerForm() {
            InitializeComponent();
        }
        public virtual void UpdateForm() {
        }
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(167, 270);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FormContainerForm";
            this.Text = "FormContainerForm";
            this.ResumeLayout(false);
        }
    }
}
