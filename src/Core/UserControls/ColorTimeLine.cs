/*
 * Shows a keyframed RGBA colour envelope as a horizontal gradient strip, with one colour box per
 * keyframe below it, and lets the user edit it with the mouse and a context menu. Times from 0 to
 * 1 map to pixel columns through ConvertTime and back through ConvertCoordinate. Painting and hit
 * testing repeat the same box placement arithmetic, so a change to one must be made in the other.
 * Mouse down picks, adds or deletes keyframes, mouse move drags the selected inner keyframe, and
 * mouse up ends the drag, raises the change event and refreshes the colour menu items. Envelope
 * vectors hold R, G, B, A in X, Y, Z, W as 0 to 1 values, scaled by 255 for drawing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Microsoft.DirectX;

using Core.Sys.Utils;

// This control allows the presentation and editing of a vector4 colour envelope over time
namespace Core.UserControls
{
	public class ColorTimeLine : UserControl
	{
		public delegate void ColorTimeLineChangedEvent(KeyframedEnvelopeVector4 envelope);
		/// <summary>
		/// Raised after keyframe adds, deletes and recolours, after a drag ends, and after clear,
		/// paste and load; the argument is the envelope object the control is editing.
		/// </summary>
		public event ColorTimeLineChangedEvent colorTimeLineChangedEvent; // fired whenever the envelope is changed
		
		readonly int m_border = 5;					// pixels around the outside of the client area
		readonly int m_colorLineHeight = 30;			// height in pixels of the colour line
		readonly int m_colorBoxSize = 20;				// pixels the boxes on the bottom of the control are
		readonly int m_clickPixelThreshold = 5; // click this near to a color to be considered a click
		
		/// <summary>
		/// Set when a right click deletes a keyframe, so the context menu that the same right click
		/// would bring up is cancelled once; contextMenuStrip1_Opening reads and resets it.
		/// </summary>
		bool m_CancleContextMenu;
		
		EditMode m_editMode;
		enum EditMode
		{
			None,
			DragPoint,
		}

		/// <summary>
		/// -1 means none; set on mouse down and cleared on every mouse up.
		/// </summary>
		int m_selectedKeyframe;		// this is the keyframe the user is dragging and editing
		/// <summary>
		/// -1 means none; besides the yellow highlight, this index chooses which keyframe Copy
		/// Colour and Paste Colour act on.
		/// </summary>
		int m_mouseOverKeyframe;	// this is the keyframe the mouse is over
		
		/// <summary>
		/// The constructor sets -1, so no line is drawn until a caller sets a time inside 0..1.
		/// </summary>
		float m_currentTime; // if between 0 and 1 a red line corresponding to this time will be drawn
		[Browsable(false)]
		public float CurrentTime
		{
			get { return m_currentTime; }
			set { m_currentTime = value; }
		}

		KeyframedEnvelopeVector4 m_envelope;

		public Color InitialBeginColour
		{
			get
			{
				// The float to int cast truncates, so W = 0.5 gives alpha 127, not 128.
				Vector4 col = m_envelope.Evaluate(0f);
				return Color.FromArgb((int)(col.W * 255f), (int)(col.X * 255f), (int)(col.Y * 255f), (int)(col.Z * 255f));
			}
			set
			{
				// Uses the same AddPoint call that HandleColorBoxClick uses to recolour an
				// existing keyframe; neither setter raises the change event or repaints.
				Vector4 vec = new Vector4(value.R / 255f, value.G / 255f, value.B / 255f, value.A / 255f);
				m_envelope.AddPoint(0f, vec);
			}
		}

		public Color InitialEndColour
		{
			get
			{
				Vector4 col = m_envelope.Evaluate(1f);
				return Color.FromArgb((int)(col.W * 255f), (int)(col.X * 255f), (int)(col.Y * 255f), (int)(col.Z * 255f));
			}
			set
			{
				Vector4 vec = new Vector4(value.R / 255f, value.G / 255f, value.B / 255f, value.A / 255f);
				m_envelope.AddPoint(1f, vec);
			}
		}

		public ColorTimeLine()
		{
			InitializeComponent();

			// With Opaque and AllPaintingInWmPaint the background is not erased, which is why
			// Paint starts with a full black Clear; double buffering keeps the redraws on every
			// mouse move from flickering.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.Opaque, true);
			m_CancleContextMenu = false;

			m_envelope = new KeyframedEnvelopeVector4(new Vector4(1, 1, 0, 0), new Vector4(1, 0, 0, 1));
			m_mouseOverKeyframe = m_selectedKeyframe = -1;
			m_currentTime = -1f;
			m_editMode = EditMode.None;

			// Reading Handle here forces the window handle to be created during construction,
			// before the dialog receives it.
			m_customColorDlg = new CustomColorDialog(Handle);
		}

		public KeyframedEnvelopeVector4 GetEnvelope()
		{
			// Returns the control's own envelope object; changes made through it are not repainted
			// until something calls Invalidate.
			return m_envelope;
		}

		public void SetEnvelope(KeyframedEnvelopeVector4 env)
		{
			// Stores a new envelope built from env rather than env itself, and does not raise the
			// change event.
			m_envelope = new KeyframedEnvelopeVector4(env);
			this.Invalidate();
		}

		private int ConvertTime(float time)
		{
			// Maps time onto the width inside the borders; for width 363 the usable span is 353,
			// so time 0.5 gives 176 + 5 = 181.
			return (int)(time * (ClientRectangle.Width - m_border * 2)) + m_border;
		}
		private float ConvertCoordinate(int point)
		{
			// clamp the position to between the border regions
			float value = (float)(point - m_border) / (float)(ClientRectangle.Width - m_border * 2);
			// Inverse of ConvertTime: x = 181 gives 176 / 353 = 0.4986; points in the borders
			// clamp to 0 or 1.
			return Math.Min(Math.Max(value, 0f), 1f);
		}

		private void ColorTimeLine_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			g.Clear(Color.Black);

			// The checkerboard sits behind the strip so colours with low alpha show it through the
			// gradient.
			PaintCheckeredPattern(g, new Rectangle(ConvertTime(0), m_border, ConvertTime(1) - ConvertTime(0), m_colorLineHeight));

			// The envelope is not drawn in the designer.
			if (!DesignMode)
			{
				// draw the cell colours
				for (int i = 0; i < m_envelope.Points.Count - 1; ++i)
				{
					int startTime = ConvertTime(m_envelope.Points[i].m_time);
					// The extra pixel makes neighbouring segments overlap so no gap column appears
					// between them.
					int endTime = ConvertTime(m_envelope.Points[i + 1].m_time) + 1; // add 1 to prevent single pixel errors
					if (startTime != endTime)
					{
						Rectangle rect = new Rectangle(startTime, m_border, endTime - startTime, m_colorLineHeight);
						Color col = Color.FromArgb(
							(int)(m_envelope.Points[i].m_value.W * 255f),
							(int)(m_envelope.Points[i].m_value.X * 255f),
							(int)(m_envelope.Points[i].m_value.Y * 255f),
							(int)(m_envelope.Points[i].m_value.Z * 255f));
						Color topCol = Color.FromArgb(
							(int)(m_envelope.Points[i + 1].m_value.W * 255f), 
							(int)(m_envelope.Points[i + 1].m_value.X * 255f), 
							(int)(m_envelope.Points[i + 1].m_value.Y * 255f), 
							(int)(m_envelope.Points[i + 1].m_value.Z * 255f));

						// Both gradient points share y, so colour varies only horizontally from
						// the left keyframe's colour to the right one's.
						using (Brush brush = new LinearGradientBrush(new Point(startTime, 0), new Point(endTime, 0), col, topCol))
						{
							g.FillRectangle(brush, rect);
						}
					}
				}

				// draw the color points and the time
				for (int i = 0; i < m_envelope.Points.Count; ++i)
				{
					int xCoordinate = ConvertTime(m_envelope.Points[i].m_time);
					Color col = Color.FromArgb(
						(int)(m_envelope.Points[i].m_value.W * 255f),
						(int)(m_envelope.Points[i].m_value.X * 255f),
						(int)(m_envelope.Points[i].m_value.Y * 255f),
						(int)(m_envelope.Points[i].m_value.Z * 255f));

					// Centres the box on the keyframe but keeps it inside the borders; time 0
					// gives x = 5, so clampedX = -5 becomes 5. FindKeyFrameBox must use the same
					// rule.
					int clampedX = xCoordinate - m_colorBoxSize / 2;
					if (clampedX < m_border)
					{
						clampedX = m_border;
					}
					else if (clampedX + m_colorBoxSize > ClientRectangle.Width - m_border)
					{
						clampedX = ClientRectangle.Width - m_border - m_colorBoxSize;
					}

					// Leaves one font height below the box for the percentage label.
					int boxY = ClientRectangle.Height - m_border - m_colorBoxSize - Font.Height;
					Pen linePen = Pens.Gray;
					Pen rectPen = Pens.Black;
					if (m_mouseOverKeyframe == i)
					{
						linePen = Pens.Yellow;
						rectPen = Pens.Yellow;
					}

					g.DrawLine(linePen, new Point(xCoordinate, m_border + m_colorLineHeight), new Point(clampedX, ClientRectangle.Height - m_border - m_colorBoxSize));
					g.DrawLine(linePen, new Point(xCoordinate, m_border + m_colorLineHeight), new Point(clampedX + m_colorBoxSize, ClientRectangle.Height - m_border - m_colorBoxSize));

					Rectangle rect = new Rectangle(clampedX, boxY, m_colorBoxSize, m_colorBoxSize);
					using (Brush brush = new SolidBrush(col))
					{
						g.FillRectangle(brush, rect);
					}
					using (Brush brush = new SolidBrush(Color.White))
					{
						// Truncates, so time 0.256 shows as 25%.
						int timeInPercent = (int)(m_envelope.Points[i].m_time * 100f);
						string text = timeInPercent + "%"; // displays a range between 0 and 100
						g.DrawString(text, Font, brush, (float)clampedX, (float)(boxY + m_colorBoxSize));
					}
					g.DrawRectangle(rectPen, rect);

					// Sits inside the keyframe loop, so the line is drawn once per keyframe at the
					// same column.
					if (m_currentTime >= 0f && m_currentTime <= 1f)
					{
						g.DrawLine(Pens.Red, ConvertTime(m_currentTime), 0, ConvertTime(m_currentTime), ClientSize.Height);
					}
				}
			}
		}

		// paints the checkered pattern from 0 to 1
		private void PaintCheckeredPattern(Graphics g, Rectangle rect)
		{
			int squareSize = 10;
			// Steps in 10 pixel squares; Intersect trims the last row and column to the rectangle.
			for (int y = 0; y * squareSize < rect.Height; ++y)
			{
				for (int x = 0; x * squareSize < rect.Width; ++x)
				{
					Rectangle squareRect = new Rectangle(rect.Left + (x * squareSize), rect.Top + (y * squareSize), squareSize, squareSize);
					squareRect.Intersect(rect);
					// The y % 2 term shifts odd rows by one, so (x=0, y=0) is white and (x=0, y=1)
					// is gray.
					if ((x + (y % 2)) % 2 == 0)
					{
						g.FillRectangle(Brushes.White, squareRect);
					}
					else
					{
						g.FillRectangle(Brushes.Gray, squareRect);
					}
				}
			}
		}
		/// <summary>
		/// Opens the colour dialog on keyframe i's colour; on confirm, AddPoint at the keyframe's
		/// own time gives it the new colour and the change event fires. The control repaints either
		/// way.
		/// </summary>
		private void HandleColorBoxClick(int i, bool editAlpha)
		{
			Color col = Color.FromArgb((int)(m_envelope.Points[i].m_value.W * 255f), (int)(m_envelope.Points[i].m_value.X * 255f), (int)(m_envelope.Points[i].m_value.Y * 255f), (int)(m_envelope.Points[i].m_value.Z * 255f));

			// update the colour dialog
			m_customColorDlg.InitialColor = col;
			if (m_customColorDlg.Show())
			{
				Color selColor = m_customColorDlg.Color;
				float keyframeTime = m_envelope.Points[i].m_time;
				m_envelope.AddPoint(keyframeTime, new Vector4(selColor.R / 255f, selColor.G / 255f, selColor.B / 255f, selColor.A / 255f));
				
				if (colorTimeLineChangedEvent != null)
					colorTimeLineChangedEvent(m_envelope);
			}
			Invalidate();
		}
		/// <summary>
		/// Returns the first keyframe whose time lies within 5 pixels of x; with width 363 and x =
		/// 181 the window is 166/353 = 0.470 to 176+5... i.e. 0.470 to 0.513. Lower indices win
		/// when keyframes are close together.
		/// </summary>
		int FindKeyFrame(int x)
		{
			float lowTime = ConvertCoordinate(x - m_clickPixelThreshold);
			float highTime = ConvertCoordinate(x + m_clickPixelThreshold);
			for (int i = 0; i < m_envelope.Points.Count; ++i)
			{
				if (m_envelope.Points[i].m_time >= lowTime && m_envelope.Points[i].m_time <= highTime)
				{
					return i;
				}
			}
			return -1;
		}

		// returns a keyframe if the x,y points to a box
		int FindKeyFrameBox(int x, int y)
		{
			// Accepts only y strictly inside the box row, between boxY and boxY + box size.
			if (y <= ClientRectangle.Height - m_border - m_colorBoxSize - Font.Height)
				return -1;
			if (y >= ClientRectangle.Height - m_border - Font.Height)
				return -1;

			for (int i = 0; i < m_envelope.Points.Count; ++i)
			{
				int xCoordinate = ConvertTime(m_envelope.Points[i].m_time);

				//clamp the value so it doesn't go over the borders
				int clampedX = xCoordinate - m_colorBoxSize / 2;
				if (clampedX < m_border)
				{
					clampedX = m_border;
				}
				else if (clampedX + m_colorBoxSize > ClientRectangle.Width - m_border)
				{
					clampedX = ClientRectangle.Width - m_border - m_colorBoxSize;
				}

				// Edges are exclusive; when boxes overlap, the lower index wins.
				if (x > clampedX && x < clampedX + m_colorBoxSize)
				{
					return i;
				}
			}
			return -1;
		}

		private void ColorTimeLine_MouseDown(object sender, MouseEventArgs e)
		{
			// test for left clicks on keyframe boxes
			int hit = FindKeyFrameBox(e.X, e.Y);
			// Box hits take priority over the strip; a right click on a box returns without
			// changes, leaving the context menu to open normally.
			if (hit != -1)
			{
				if (e.Button == MouseButtons.Left)
				{
					m_mouseOverKeyframe = hit;
					HandleColorBoxClick(hit, ModifierKeys == Keys.Control);
				}
				return;
			}

			// Everything below only handles clicks inside the gradient strip.
			if (e.X <= m_border)
				return; // out of bounds to the left
			if (e.X >= ClientRectangle.Width - m_border)
				return; // out of bounds to the right
			if (e.Y <= m_border)
				return; // out of bounds on top
			if (e.Y >= m_border + m_colorLineHeight)
				return; // out of bounds on bottom

			m_mouseOverKeyframe = m_selectedKeyframe = FindKeyFrame(e.X);
			if (m_selectedKeyframe == -1)
			{
				if (e.Button == MouseButtons.Left)
				{
					// Add a new keyframe
					float newIndex = ConvertCoordinate(e.X);
					Vector4 value = m_envelope.Evaluate(newIndex);
					m_mouseOverKeyframe = m_selectedKeyframe = m_envelope.AddPoint(newIndex, value);
					if (colorTimeLineChangedEvent != null)
						colorTimeLineChangedEvent(m_envelope);
				}
			}
			else
			{
				if (e.Button == MouseButtons.Right)
				{
					// Delete keyframe
					// can't delete the first and last keyframes
					if (m_selectedKeyframe != 0 && m_selectedKeyframe != m_envelope.Points.Count - 1)
					{
						// We're deleting a color, cancle the context menu.
						m_CancleContextMenu = true;

						m_envelope.Points.RemoveAt(m_selectedKeyframe);
						m_mouseOverKeyframe = m_selectedKeyframe = -1;
						if (colorTimeLineChangedEvent != null)
							colorTimeLineChangedEvent(m_envelope);
					}
				}
				else if (e.Button == MouseButtons.Left)
				{
					// Drag keyframe
					m_editMode = EditMode.DragPoint;
				}
			}
			Invalidate();
		}

		private void ColorTimeLine_MouseMove(object sender, MouseEventArgs e)
		{
			// End keyframes are excluded, so they stay at their times while inner ones move.
			if (m_editMode == EditMode.DragPoint && (m_selectedKeyframe > 0) && (m_selectedKeyframe < m_envelope.Points.Count - 1))
			{
				float fvalue = ConvertCoordinate(e.X);
				// Passed by ref so MovePoint can change the index, and the hover index follows it.
				m_envelope.MovePoint(ref m_selectedKeyframe, fvalue);
				m_mouseOverKeyframe = m_selectedKeyframe;
			}
			else
			{
				// Box hover is tested first; FindKeyFrame ignores y, so any point in a keyframe's
				// column highlights it.
				m_mouseOverKeyframe = FindKeyFrameBox(e.X, e.Y);
				if (m_mouseOverKeyframe == -1)
				{
					m_mouseOverKeyframe = FindKeyFrame(e.X);
				}
			}

			Invalidate();
		}

		private void ColorTimeLine_MouseUp(object sender, MouseEventArgs e)
		{
			// The change event fires once when a drag ends, not on each move.
			m_selectedKeyframe = -1;
			if (m_editMode == EditMode.DragPoint)
			{
				m_editMode = EditMode.None;
				if (colorTimeLineChangedEvent != null)
					colorTimeLineChangedEvent(m_envelope);
			}

			UpdateContextMenu();
		}

		#region Context Menu

		private void clearToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Replaces the envelope through SetEnvelope and then raises the change event, which
			// SetEnvelope itself does not.
			SetEnvelope(new KeyframedEnvelopeVector4(new Vector4(0, 0, 0, 1), new Vector4(1, 1, 1, 1)));
			if (colorTimeLineChangedEvent != null)
				colorTimeLineChangedEvent(m_envelope);
		}

		private void copyColorToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (m_mouseOverKeyframe >= 0 && m_mouseOverKeyframe < m_envelope.Points.Count)
			{
				// The full Vector4 type name is the clipboard format key; the paste handler and
				// UpdateContextMenu look up the same key.
				Clipboard.SetData(typeof(Vector4).FullName, m_envelope.Points[m_mouseOverKeyframe].m_value);
			}
		}

		private void pasteColourToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (m_mouseOverKeyframe >= 0 && m_mouseOverKeyframe < m_envelope.Points.Count && Clipboard.ContainsData(typeof(Vector4).FullName))
			{
				// Get Data
				Vector4 value = (Vector4)Clipboard.GetData(typeof(Vector4).FullName);

				float keyframeTime = m_envelope.Points[m_mouseOverKeyframe].m_time;
				// Like HandleColorBoxClick, recolours the keyframe by adding a point at its
				// existing time.
				m_envelope.AddPoint(keyframeTime, value);

				if (colorTimeLineChangedEvent != null)
					colorTimeLineChangedEvent(m_envelope);
			}
		}

		private void copyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Util.SerializeToClipboard<KeyframedEnvelopeVector4>(m_envelope);
		}

		private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Get Data
			KeyframedEnvelopeVector4 value = Util.SerializeFromClipboard<KeyframedEnvelopeVector4>();

			// Validate Data
			if(value == null || value.Equals(m_envelope))
				return;

			// Update Data
			m_envelope = value;
			if (colorTimeLineChangedEvent != null)
				colorTimeLineChangedEvent(m_envelope);
			Invalidate();
		}

		private void saveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Title = "Save Colour Palette";
			dlg.DefaultExt = "kcp";
			dlg.Filter = "Colour Envelope files (*.kcp)|*.kcp|All files (*.*)|*.*";
			dlg.RestoreDirectory = true;

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// Files use the kcp extension offered by the filter.
				Util.SaveToDisk<KeyframedEnvelopeVector4>(m_envelope, dlg.FileName);
			}
			dlg.Dispose();
		}

		private void loadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Title = "Load Colour Palette";
			dlg.DefaultExt = "kcp";
			dlg.Filter = "Colour Envelope files (*.kcp)|*.kcp|All files (*.*)|*.*";
			dlg.RestoreDirectory = true;

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				KeyframedEnvelopeVector4 newEnv = Util.LoadFromDisk<KeyframedEnvelopeVector4>(dlg.FileName);
				// Same rule as paste: nothing happens when loading returns null or an equal
				// envelope.
				if (newEnv != null && !newEnv.Equals(m_envelope))
				{
					m_envelope = newEnv;
					if (colorTimeLineChangedEvent != null)
						colorTimeLineChangedEvent(m_envelope);
					Invalidate();
				}
			}
			dlg.Dispose();
		}

		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			// One-shot: the flag cancels at most one opening and is cleared at once.
			e.Cancel = m_CancleContextMenu;
			m_CancleContextMenu = false;
		}

		// Updates the context menu items, called on mouse up
		private void UpdateContextMenu()
		{
			// Runs on mouse up, so the items match the keyframe under the cursor at that moment.
			copyColorToolStripMenuItem.Enabled = m_mouseOverKeyframe != -1;
			pasteColourToolStripMenuItem.Enabled = m_mouseOverKeyframe != -1 && Clipboard.ContainsData(typeof(Vector4).FullName);
		}
		#endregion

		#region INITIALISATION
		/// <summary>
		/// Owns contextMenuStrip1 and is disposed in Dispose.
		/// </summary>
		private IContainer components;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem copyToolStripMenuItem;
		private ToolStripMenuItem pasteToolStripMenuItem;
		private ToolStripMenuItem saveToolStripMenuItem;
		private ToolStripMenuItem loadToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ColorDialog colorDialogSelect;
		private CustomColorDialog m_customColorDlg;
		private ToolStripMenuItem clearToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem copyColorToolStripMenuItem;
		private ToolStripMenuItem pasteColourToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator2;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Called first in the constructor; builds the context menu and hooks the paint, mouse and
		/// menu handlers that drive the rest of the control.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.colorDialogSelect = new System.Windows.Forms.ColorDialog();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteColourToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// colorDialogSelect
			// 
			this.colorDialogSelect.AnyColor = true;
			this.colorDialogSelect.FullOpen = true;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveToolStripMenuItem,
            this.loadToolStripMenuItem,
            this.toolStripMenuItem1,
            this.copyColorToolStripMenuItem,
            this.pasteColourToolStripMenuItem,
            this.toolStripSeparator2,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(153, 198);
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// clearToolStripMenuItem
			// 
			this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
			this.clearToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.clearToolStripMenuItem.Text = "Clear";
			this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.saveToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.saveToolStripMenuItem.Text = "&Save";
			this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
			// 
			// loadToolStripMenuItem
			// 
			this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
			this.loadToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
			this.loadToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.loadToolStripMenuItem.Text = "&Load";
			this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.copyToolStripMenuItem.Text = "&Copy";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// pasteToolStripMenuItem
			// 
			this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
			this.pasteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
			this.pasteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.pasteToolStripMenuItem.Text = "&Paste";
			this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
			// 
			// copyColorToolStripMenuItem
			// 
			this.copyColorToolStripMenuItem.Name = "copyColorToolStripMenuItem";
			this.copyColorToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.copyColorToolStripMenuItem.Text = "Copy Colour";
			this.copyColorToolStripMenuItem.Click += new System.EventHandler(this.copyColorToolStripMenuItem_Click);
			// 
			// pasteColourToolStripMenuItem
			// 
			this.pasteColourToolStripMenuItem.Name = "pasteColourToolStripMenuItem";
			this.pasteColourToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.pasteColourToolStripMenuItem.Text = "Paste Colour";
			this.pasteColourToolStripMenuItem.Click += new System.EventHandler(this.pasteColourToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(149, 6);
			// 
			// ColorTimeLine
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ContextMenuStrip = this.contextMenuStrip1;
			this.Name = "ColorTimeLine";
			this.Size = new System.Drawing.Size(363, 84);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.ColorTimeLine_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ColorTimeLine_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ColorTimeLine_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ColorTimeLine_MouseUp);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
