using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Core.Sys.Utils;
using MDX = Microsoft.DirectX;
namespace Core.UserControls
{
	/// <summary>
	/// Graph editor for one KeyframedEnvelopeFloat. All edits go to a private copy of the envelope
	/// passed to SetEnvelope. Listeners receive that copy, not the reference envelope.
	/// </summary>
	public class EnvelopeEdit : UserControl
	{
		// change event handler
		public delegate void EnvelopeChangedEvent(object sender, KeyframedEnvelopeFloat envelope);
		/// <summary>
		/// Raised after a drag or insert ends, on flatten, on right-click and on typed input. The
		/// argument is the working copy.
		/// </summary>
		public event EnvelopeChangedEvent envelopeChangedEvent = null;

		private enum EditMode
		{
			None,
			DragPoint
		}

		/// <summary>
		/// These are the bounds a dragged or typed point is clamped to, in world units.
		/// </summary>
		private struct PointLimits
		{
			public float m_minX;
			public float m_maxX;
			public float m_minY;
			public float m_maxY;
		}

		private enum AxisTextAlign
		{
			CenterBottom,
			MiddleRight,
		}
		
		private readonly Color m_background					= Color.FromArgb(80, 80, 80);
		private readonly Pen m_axisPen							= new Pen(Color.FromArgb(0, 0, 0));
		private readonly Pen m_gridAxisPen						= new Pen(Color.FromArgb(70, 70, 70));

		private readonly Pen m_envelopePen						= new Pen(Color.FromArgb(250, 250, 60));
		private readonly Pen m_disabledEnvelopePen				= new Pen(Color.LightGray);

		private readonly Brush m_disabledEnvelopeControlPointBrush = new SolidBrush(Color.LightGray);
		private readonly Brush m_envelopeControlPointBrush		= new SolidBrush(Color.Blue);
		private readonly Brush m_envelopeControlPointSelectedBrush	= new SolidBrush(Color.Red);
		private readonly Brush m_envelopeControlPointFontBrush	= new SolidBrush(Color.Red);
		private readonly Font m_envelopeControlPointFont		= new Font("arial", 8);

		private readonly Font m_axisFont						= new Font("arial", 8);

		private string m_keyInput;
		private EditMode m_editMode;
		private int m_previewedPoint;
		private int m_selectedPoint;
		private PointLimits m_selectedPointLimits;
		private MDX.Vector2 m_envelopeMin;
		private MDX.Vector2 m_envelopeMax;
		private MDX.Vector2 m_viewMin;
		private MDX.Vector2 m_viewMax;
		private float m_minViewHeight;

		private KeyframedEnvelopeFloat m_envelope;

		private KeyframedEnvelopeFloat m_referenceEnvelope;  // envelope won't be changed by this, rather, use this for reset, etc.

		private float m_currentTime;

		public EnvelopeEdit()
		{
			this.InitializeComponent();
			
			this.m_editMode = EditMode.None;
			this.m_keyInput = "";
			this.m_selectedPoint = -1;
			this.m_previewedPoint = -1;
			this.m_currentTime = -1.0f;

			this.m_envelopeMin = new Microsoft.DirectX.Vector2(0.0f, 0.0f);
			this.m_envelopeMax = new Microsoft.DirectX.Vector2(1.0f, 1.0f);
			this.m_viewMin = new Microsoft.DirectX.Vector2(0.0f, 0.0f);
			this.m_viewMax = new Microsoft.DirectX.Vector2(1.0f, 1.0f);
			this.m_envelope = new KeyframedEnvelopeFloat(0.0f, 1.0f);

			// The Paint handler clears the whole client area itself, so the control is opaque and
			// double-buffered. This avoids a separate background erase and the flicker it causes.
			this.SetStyle(	ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | 
							ControlStyles.OptimizedDoubleBuffer, true);
		}

		//---- Return the index of the point that is close to the mouse click:
		private int GetClosePoint(int x, int y)
		{
			// The hit box is a 3-pixel square in screen space. When points overlap, the lowest
			// index wins.
			int closeDist = 3;

			if (m_envelope != null)
			{
				for(int i = 0; i < m_envelope.Points.Count; i++)
				{
					if ( (System.Math.Abs( this.Convert(m_envelope.Points[i]).X - x ) <= closeDist) && (System.Math.Abs( this.Convert(m_envelope.Points[i]).Y - y ) <= closeDist) )
					{
						return i;
					}
				}
			}

			return -1;
		}

		private PointLimits GetPointLimits(int pointidx)
		{
			PointLimits plim = new PointLimits();

			if ( (pointidx >= 0) && (pointidx < m_envelope.Points.Count) )
			{
				plim.m_minY = m_envelopeMin.Y;
				plim.m_maxY = m_envelopeMax.Y;

				// Have to clamp min and x value for first and last points:
				if (pointidx == 0)
				{
					// End points are pinned to the envelope's X range, so they can only move
					// vertically. An index out of range leaves all limits at zero.
					plim.m_minX = m_envelopeMin.X;
					plim.m_maxX = m_envelopeMin.X;
				}
				else if (pointidx == (m_envelope.Points.Count - 1))
				{
					plim.m_minX = m_envelopeMax.X;
					plim.m_maxX = m_envelopeMax.X;
				}
				else 
				{
					// The 0.001 gap keeps point times strictly increasing while dragging. If the
					// neighbours are closer than 0.002, min would exceed max, so the point's time
					// is frozen instead.
					plim.m_minX = m_envelope.Points[pointidx - 1].m_time + 0.001f;
					plim.m_maxX = m_envelope.Points[pointidx + 1].m_time - 0.001f;

					if (plim.m_maxX < plim.m_minX)
					{
						plim.m_minX = m_envelope.Points[pointidx].m_time;
						plim.m_maxX = plim.m_minX;
					}
				}
			}

			return plim;
		}

		private EnvelopePointFloat ApplyPointLimits(EnvelopePointFloat inputPoint, PointLimits plim)
		{
			EnvelopePointFloat outPoint = inputPoint;

			outPoint.m_time = System.Math.Min(System.Math.Max(outPoint.m_time, plim.m_minX), plim.m_maxX);
			outPoint.m_value = System.Math.Min(System.Math.Max(outPoint.m_value, plim.m_minY), plim.m_maxY);

			return outPoint;
		}

		private float EvaluateEnvelope(float input)
		{
			return m_envelope.Evaluate(input);
		}

		private bool ClickedCloseToEnvelope(Point mousePos)
		{
			int closeDist = 3;
			// This is the world-space height of three pixels, used as a vertical tolerance around
			// the curve.
			float dist = this.Convert(new Point(0, 0)).m_value - this.Convert(new Point(0, closeDist)).m_value;

			EnvelopePointFloat worldMinPos = this.Convert(new Point(mousePos.X - 1, mousePos.Y));
			EnvelopePointFloat worldMaxPos = this.Convert(new Point(mousePos.X + 1, mousePos.Y));
			EnvelopePointFloat worldPos = this.Convert(mousePos);

			// Check whether clicked point is on screen at all:
			if ( (worldMinPos.m_time < m_viewMin.X) || (worldMaxPos.m_time > m_viewMax.X) )
			{
				return false;
			}

			// The curve is sampled at the cursor and one pixel to either side. This catches steep
			// segments that pass the cursor between sample columns.
			float envelopeMin = this.EvaluateEnvelope(worldMinPos.m_time);
			float envelopeMax = envelopeMin;

			float temp = this.EvaluateEnvelope(worldMaxPos.m_time);
			envelopeMin = System.Math.Min(envelopeMin, temp);
			envelopeMax = System.Math.Max(envelopeMax, temp);

			temp = this.EvaluateEnvelope(worldPos.m_time);
			envelopeMin = System.Math.Min(envelopeMin, temp);
			envelopeMax = System.Math.Max(envelopeMax, temp);

			envelopeMin -= dist;
			envelopeMax += dist;

			if ( (worldPos.m_value >= envelopeMin) && (worldPos.m_value <= envelopeMax) )
			{
				return true;
			}

			return false;
		}

		// return the index into the list of points for which this envelope has less than or less than equal to the given x-distance
		private int FindInsertionPoint(float x)
		{
			// Envelope has fewer than 2 points, should never happen:
			if (m_envelope.Points.Count < 2)
			{
				return -1;
			}

			// Point is way to the left, outside of envelope.
			if (x < m_envelope.Points[0].m_time)   // point at ~0.0f
			{
				return -1;
			}

			// Search for insertion point:
			for(int i = 1; i < m_envelope.Points.Count; i++)
			{
				// Insertion point is at point i:
				if (m_envelope.Points[i].m_time > x)
				{
					// Returns the first point later than x, so inserting there keeps times
					// ordered. An x equal to or beyond the last point's time returns -1.
					return i;
				}
			}

			// Point is too far to the right.
			return -1;
		}

		void EnvelopeEdit_MouseWheel(object sender, MouseEventArgs e)
		{
			// One notch (Delta 120) gives scale 1.5 and one notch down gives 0.5. Only the view's
			// upper value is scaled; the lower value stays put.
			float scale = 1.0f;
			if (e.Delta > 0)
			{
				scale = (1.0f + 0.5f*((float)e.Delta / (float)SystemInformation.MouseWheelScrollDelta));
			}
			else if (e.Delta < 0)
			{
				scale = (1.0f - 0.5f*((float)e.Delta / (float)-SystemInformation.MouseWheelScrollDelta));
			}

			// MinViewHeight is set first. Otherwise ClampView, called by the ViewY setter, would
			// push the view back up to the old, larger minimum height.
			this.MinViewHeight = this.ViewY.Y * scale;
			this.ViewY = new Microsoft.DirectX.Vector2(this.ViewY.X, this.ViewY.Y * scale);
		}

		// Okay, this seems stupid, but somehow the user control doesn't get keyboard focus when moused over, so this is my way of correcting that:
		private void EnvelopeEdit_MouseEnter(object sender, EventArgs e)
		{
			// Focus is taken so that KeyPress events reach the control for typed values.
			this.Focus();
		}

		private void EnvelopeEdit_MouseDown(object sender, MouseEventArgs e)
		{
			// Check if we clicked a control point:
			m_selectedPoint = this.GetClosePoint(e.X, e.Y);
			// Typing starts afresh for the point now under the cursor.
			m_keyInput = "";

			// The selection is recomputed on every press of any button. A right-button release
			// therefore acts on the point under the cursor at press time.
			switch (e.Button)
			{
				case MouseButtons.Left:
					{
						// Clicked control point:
						if (m_selectedPoint != -1)
						{
							m_editMode = EditMode.DragPoint;
							m_selectedPointLimits = this.GetPointLimits(m_selectedPoint);
						}
						else
						{
							EnvelopePointFloat worldPos = this.Convert(new Point(e.X, e.Y));

							if (ModifierKeys == Keys.Shift)
							{
								// Shift-click flattens the curve. It is replaced by two points at
								// times 0 and 1 that both hold the clicked value.
								m_envelope.Points.Clear();

								m_envelope.Points.Add(new EnvelopePointFloat(0.0f, worldPos.m_value));
								m_envelope.Points.Add(new EnvelopePointFloat(1.0f, worldPos.m_value));

								m_selectedPoint = -1;
								m_editMode = EditMode.None;
								
								if (envelopeChangedEvent != null)
									envelopeChangedEvent(this, m_envelope);
							}
							else
							{
								// Find insertion point:
								int pidx = this.FindInsertionPoint(worldPos.m_time);

								if( pidx != -1 && this.ClickedCloseToEnvelope(new Point(e.X, e.Y)) )
								{
									// Insert:
									m_envelope.Points.Insert(pidx, new EnvelopePointFloat(worldPos.m_time, worldPos.m_value));
									// The new point enters drag mode at once and follows the
									// mouse. Listeners are notified on mouse up.
									m_selectedPoint = pidx;
									m_editMode = EditMode.DragPoint;
									m_selectedPointLimits = this.GetPointLimits(m_selectedPoint);
								}
							}
						}
					}
					break;
			}

			this.Invalidate();
		}

		void EnvelopeEdit_MouseMove(object sender, MouseEventArgs e)
		{
			switch (m_editMode)
			{
				case EditMode.None:
					{
						m_previewedPoint = this.GetClosePoint(e.X, e.Y);
					}
					break;

				case EditMode.DragPoint:
					{
						// Clamp mouse positions based on where selected point is:
						EnvelopePointFloat worldPos = this.Convert(new Point(e.X, e.Y));

						// The limits were computed on mouse down. They stay valid because the
						// neighbours cannot change during a drag.
						worldPos = this.ApplyPointLimits(worldPos, m_selectedPointLimits);

						// if shift is held down, allow the user to drag the point along a single axis -- the axis is determined by which neighboor's value is most different:
						if (ModifierKeys == Keys.Shift)
						{
							// float.MaxValue marks a missing neighbour, so an end point can only
							// snap to its single neighbour. The value is copied from the neighbour
							// whose value is closer to the cursor's value, and a tie goes to the
							// next neighbour.
							float prevDistance = float.MaxValue;
							float nextDistance = float.MaxValue;
							if (m_selectedPoint > 0) 
								prevDistance = System.Math.Abs( worldPos.m_value - m_envelope.Points[m_selectedPoint-1].m_value );
							if (m_selectedPoint+1 < m_envelope.Points.Count) 
								nextDistance = System.Math.Abs( worldPos.m_value - m_envelope.Points[m_selectedPoint+1].m_value);

							// distances are equal and the neighboors have different values, so refrain from clamping manipulator's value
							if ( (prevDistance >= nextDistance) && (nextDistance < float.MaxValue) )
								worldPos.m_value = m_envelope.Points[m_selectedPoint + 1].m_value;
							else if ( (prevDistance <= nextDistance) && (prevDistance < float.MaxValue) )
								worldPos.m_value = m_envelope.Points[m_selectedPoint - 1].m_value;
						}

						m_envelope.Points[m_selectedPoint] = worldPos;
					}
					break;
			}

			this.Invalidate();
		}

		void EnvelopeEdit_MouseUp(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					{
						if (m_editMode != EditMode.None)
						{
							m_editMode = EditMode.None;

							//---- Notify change event handlers that the envelope changed:
							if (envelopeChangedEvent != null)
								envelopeChangedEvent(this, m_envelope);
						}
					}
					break;

				case MouseButtons.Right:
					{
						if (m_editMode == EditMode.None)
						{
							// End points are never removed. Right-clicking one passes its time and
							// a value of 0 to AddPoint. Interior points are deleted.
							if( (m_selectedPoint == 0) || (m_selectedPoint == m_envelope.Points.Count-1) )
							{
								m_envelope.AddPoint(m_envelope.Points[m_selectedPoint].m_time, 0.0f);
							}
							else if ( (m_selectedPoint > 0) && (m_selectedPoint < (m_envelope.Points.Count-1)) )
							{
								m_envelope.Points.RemoveAt(m_selectedPoint);
								m_selectedPoint = -1;
								m_previewedPoint = -1;
								m_editMode = EditMode.None;
							}

							//---- Notify change event handlers that the envelope changed:
							if (envelopeChangedEvent != null)
								envelopeChangedEvent(this, m_envelope);
						}
					}
					break;
			}
			this.Invalidate();
		}

		private void EnvelopeEdit_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Characters accumulate, including the terminating '\r', which TryParse accepts as
			// trailing white space. The buffer is cleared on every mouse press and when Enter is
			// pressed with a point selected.
			m_keyInput += e.KeyChar;

			if ( e.KeyChar == '\r' )
			{
				if (m_selectedPoint != -1)
				{
					EnvelopePointFloat temp = m_envelope.Points[m_selectedPoint];

					// Only the value is replaced and the time is kept. Parsing uses the current
					// culture, and the result is clamped to the value limits.
					if ( float.TryParse( m_keyInput, out temp.m_value ) )
					{
						m_envelope.Points[m_selectedPoint] = this.ApplyPointLimits(temp, this.GetPointLimits(m_selectedPoint));

						//---- Notify change event handlers that the envelope changed:
						if (envelopeChangedEvent != null)
							envelopeChangedEvent(this, m_envelope);
					}

					m_keyInput = "";
				}
			}
		}

		// Convert from world space to local screen space
		private Point Convert(EnvelopePointFloat position)
		{
			// A 5-pixel border is kept on every side. With a 418x200 client, the usable area is
			// 408x190. View X min maps to pixel 5 and view X max to pixel 413. Y is flipped
			// because screen Y grows downward.
			int border = 5;

			//---- compute the viewing boundaries
			float viewWidth = (m_viewMax.X - m_viewMin.X);
			float viewHeight = (m_viewMax.Y - m_viewMin.Y);


			// Calculate relevant dimensions:
			int width = ClientRectangle.Width - border*2;
			int height = ClientRectangle.Height - border*2;

			int screenPosX = border + (int)(((position.m_time - m_viewMin.X)*width)/viewWidth);
			int screenPosY = (height + border) - (int)(((position.m_value - m_viewMin.Y)*height)/viewHeight);

			return new Point(screenPosX, screenPosY);
		}

		// convert from local screen space to world space
		private EnvelopePointFloat Convert(Point screenPosition)
		{
			int border = 5;

			// Calculate relevant dimensions:
			int width = ClientRectangle.Width - border*2;
			int height = ClientRectangle.Height - border*2;

			//---- compute the position in view percentage
			float viewX = (float)(screenPosition.X - border)/(float)(width);
			// This is the inverse of the mapping above. With height 190, screen Y 5 gives viewY
			// 1.0 (top of view) and screen Y 195 gives 0.0.
			float viewY = (float)(height - (screenPosition.Y-border))/(float)(height);

			// decouple the Y axis so that if the input is beyond the view area, it will scale exponentially
			if (viewY < -1.0f || viewY > 1.0f)
			{
				// Outside the view the vertical offset grows with its square, so dragging past the
				// edge moves quickly. For example, viewY 2 becomes 4 and -2 becomes -4.
				viewY *= System.Math.Abs(viewY);
			}

			//---- compute the distance from the view min and the mouse position
			MDX.Vector2 viewDist = m_viewMax - m_viewMin;
			viewDist.X *= viewX;
			viewDist.Y *= viewY;

			return new EnvelopePointFloat(m_viewMin.X + viewDist.X, m_viewMin.Y + viewDist.Y);

		}

		private void DrawEnvelopeControlPoint(Graphics g, Point position, EnvelopePointFloat realpos, bool previewed, bool selected)
		{
			int radius = 3;

			Brush brush = m_envelopeControlPointBrush;
			if (Enabled == false)
			{
				brush = m_disabledEnvelopeControlPointBrush;
			}
			else
			{
				if (selected == true)
				{
					brush = Brushes.Red;
				}
				else if (previewed == true)
				{
					brush = Brushes.DarkRed;
				}
			}

			g.FillRectangle(brush, position.X - radius, position.Y - radius, radius*2, radius*2);

			if ( previewed || selected )
			{
				// Draw the co-ordinates above the point as well:
				string coordText = string.Format("({0:N2},{1:N2})", realpos.m_time, realpos.m_value);

				SizeF measuredString = g.MeasureString(coordText, m_envelopeControlPointFont);

				// The label sits 4 pixels above the point and is clamped to stay inside the client
				// area.
				PointF textBL = new PointF(position.X - measuredString.Width*0.5f, position.Y - measuredString.Height - 4);

				if (textBL.X < 0.0f)				textBL.X = 0.0f;
				if (textBL.X > ClientRectangle.Width - measuredString.Width) textBL.X = ClientRectangle.Width - measuredString.Width;
				if (textBL.Y < 0.0f) textBL.Y = 0.0f;
				
				g.DrawString(coordText, m_envelopeControlPointFont, m_envelopeControlPointFontBrush, textBL);
			}
		}

		private void DrawEnvelope(Graphics g)
		{
			if ((m_envelope != null) && (m_envelope.Points.Count > 1))
			{
				// Get first point:
				Point prev = Convert(m_envelope.Points[0]);

				for (int i = 1; i < m_envelope.Points.Count; i++)
				{
					Point next = Convert(m_envelope.Points[i]);

					g.DrawLine( (this.Enabled) ? m_envelopePen : m_disabledEnvelopePen, prev, next);

					prev = next;
				}

				for(int i = 0; i < m_envelope.Points.Count; i++)
				{
					DrawEnvelopeControlPoint( g, Convert(m_envelope.Points[i]), m_envelope.Points[i], (m_previewedPoint == i), (m_selectedPoint == i));
				}
			}
		}

		private void DrawAxisText(Graphics g, EnvelopePointFloat envelopept, string text, AxisTextAlign align)
		{
			// Find point
			Point pt = Convert(envelopept);

			SizeF textBounds = g.MeasureString(text, m_axisFont);

			// Adjust position based on alignment:
			PointF textBL = new PointF(pt.X, pt.Y);

			switch (align)
			{
				case AxisTextAlign.CenterBottom:
					textBL.X -= textBounds.Width * 0.5f;
					break;
				case AxisTextAlign.MiddleRight:
					textBL.Y -= textBounds.Height * 0.5f;
					break;
			}

			// Clamp text to inside of clientrect
			if (textBL.X < 0.0f) textBL.X = 0.0f;
			if (textBL.Y < 0.0f) textBL.Y = 0.0f;
			if (textBL.X > ClientSize.Width - textBounds.Width) textBL.X = ClientSize.Width - textBounds.Width;
			if (textBL.Y > ClientSize.Height - textBounds.Height) textBL.Y = ClientSize.Height - textBounds.Height;

			g.DrawString(text, m_axisFont, Brushes.Black, textBL);
		}

		// given a difference of grid units, return the step size for printing.  This allows us to have roughly ~20 grid divisions with reasonable steps regardless of scale
		private float GetStepSize(float difference)
		{
			// Steps follow a 1, 2.5, 5 pattern. Anything of 1000 or more uses 1000.
			if (difference < 0.01f)   return 0.01f;
			if (difference < 0.025f)   return 0.025f;
			if (difference < 0.05f)   return 0.05f;
			if (difference < 0.1f)   return 0.1f;
			if (difference < 0.25f)   return 0.25f;
			if (difference < 0.5f)   return 0.5f;
			if (difference < 1.0f)   return 1.0f;
			if (difference < 2.5f)   return 2.5f;
			if (difference < 5.0f)   return 5.0f;
			if (difference < 10.0f)  return 10.0f;
			if (difference < 25.0f)  return 25.0f;
			if (difference < 50.0f)  return 50.0f;
			if (difference < 100.0f)  return 100.0f;
			if (difference < 250.0f)  return 250.0f;
			if (difference < 500.0f)  return 500.0f;
			if (difference < 1000.0f)  return 1000.0f;
			return 1000.0f;
		}

		private void DetermineGridSize(out float gridXSize, out float gridYSize)
		{
			// The step is the smallest listed value covering 32 pixels. For example, a view width
			// of 1 over 418 pixels gives 32/418 ≈ 0.077, which rounds up to a step of 0.1.
			float topSpacingP = 32.0f;

			gridXSize = GetStepSize(topSpacingP*(m_viewMax.X-m_viewMin.X) / ClientRectangle.Width);
			gridYSize = GetStepSize(topSpacingP*(m_viewMax.Y-m_viewMin.Y) / ClientRectangle.Height);
		}

		private void DrawGrid(Graphics g)
		{
			// Recalcualte the gridUnit, as it may have changed because of a ClientRect resize Message
			float gridXSize;
			float gridYSize;
			this.DetermineGridSize(out gridXSize, out gridYSize);
			
			//---- Compute grid and axis parameters:
			EnvelopePointFloat minView = this.Convert(new Point(0, this.ClientSize.Height));
			EnvelopePointFloat maxView = this.Convert(new Point(this.ClientSize.Width, 0));

			// Compute the amount of grid divisions needed to be drawn:
			int numXDivisions = (int)((maxView.m_time - minView.m_time)/gridXSize) + 1;
			int numYDivisions = (int)((maxView.m_value - minView.m_value)/gridYSize) + 1;

			//---- Draw Grid Lines:
			
			// X-Axis divisions:
			float gridX = minView.m_time - (float)System.Math.IEEERemainder(minView.m_time, gridXSize) - gridXSize;
			// IEEERemainder lies within half a step of zero, so the start snaps to the nearest
			// multiple. For example, 0.33 with step 0.1 gives 0.2, and the loop adds a step before
			// drawing, so the first line is at 0.3.
			for(int i = 0; i < numXDivisions; i++)
			{
				gridX += gridXSize;
				g.DrawLine( m_gridAxisPen, this.Convert(new EnvelopePointFloat(gridX, m_envelopeMin.Y)), this.Convert(new EnvelopePointFloat(gridX, m_envelopeMax.Y)) );
			}

			// Y-Axis divisions:
			float gridY = minView.m_value  - (float)System.Math.IEEERemainder(minView.m_value, gridYSize) - gridYSize;
			for(int i = 0; i < numYDivisions; i++)
			{
				gridY += gridYSize;
				g.DrawLine( m_gridAxisPen, this.Convert(new EnvelopePointFloat(m_envelopeMin.X, gridY)), this.Convert(new EnvelopePointFloat(m_envelopeMax.X, gridY)) );
			}

			// Draw Y-axis
			g.DrawLine( m_axisPen, this.Convert(new EnvelopePointFloat(0.0f, m_envelopeMin.Y)), this.Convert(new EnvelopePointFloat(0.0f, m_envelopeMax.Y)) );
			// This is the horizontal axis at value 0, spanning the envelope's X range.
			g.DrawLine( m_axisPen, this.Convert(new EnvelopePointFloat(m_envelopeMin.X, 0.0f)), this.Convert(new EnvelopePointFloat(m_envelopeMax.X, 0.0f)) );

			// X-Axis Text:
			gridX = minView.m_time - (float)System.Math.IEEERemainder(minView.m_time, gridXSize) - gridXSize;
			for(int i = 0; i < numXDivisions; i++)
			{
				gridX += gridXSize;
				// The label nearest time 0 is skipped so it does not overlap the vertical axis
				// labels.
				if ((gridX >= -gridXSize*0.5f) && (gridX <= gridXSize*0.5f))
						continue;

				// build text string for axis
				string str;
				if (gridXSize < 1.0f)
				{
					str = string.Format("{0:N2}", gridX);
				}
				else if (gridXSize < 10.0f)
				{
					str = string.Format("{0:N1}", gridX);
				}
				else
				{
					str = string.Format("{0:N0}", gridX);
				}
				this.DrawAxisText(g, new EnvelopePointFloat(gridX, 0.0f), str, AxisTextAlign.CenterBottom);
			}

			// Y-Axis Text:
			gridY = minView.m_value - (float)System.Math.IEEERemainder(minView.m_value, gridYSize) - gridYSize;
			for(int i = 0; i < numYDivisions; i++)
			{
				gridY += gridYSize;

				string str;
				if (gridYSize < 1.0f)
				{
					str = string.Format("{0:N2}", gridY);
				}
				else if (gridYSize < 10.0f)
				{
					str = string.Format("{0:N1}", gridY);
				}
				else
				{
					str = string.Format("{0:N0}", gridY);
				}
				
				this.DrawAxisText(g, new EnvelopePointFloat(0.0f, gridY), str, AxisTextAlign.MiddleRight);
			}
		}

		private void ClampView()
		{
			MDX.Vector2 envelopeMin = m_envelopeMin;
			MDX.Vector2 envelopeMax = m_envelopeMax;

			MDX.Vector2 viewDist = m_viewMax - m_viewMin;
			// A view shorter than MinViewHeight is never kept. The height is raised first and only
			// then limited to the envelope's own range.
			viewDist.Y = System.Math.Max(m_minViewHeight, viewDist.Y);  // minimum clip height rule

			// first, size the viewing window appropriately
			if (viewDist.X > (envelopeMax.X - envelopeMin.X))
				viewDist.X = (envelopeMax.X - envelopeMin.X);
			if (viewDist.Y > (envelopeMax.Y - envelopeMin.Y))
				viewDist.Y = (envelopeMax.Y - envelopeMin.Y);

			// clamp the minimum view to be greater than the envelope minimum
			if (m_viewMin.X < envelopeMin.X)
			{
				m_viewMin.X = envelopeMin.X;
				m_viewMax.X = m_viewMin.X + viewDist.X;
			}
			if (m_viewMin.Y < envelopeMin.Y)
			{
				m_viewMin.Y = envelopeMin.Y;
				m_viewMax.Y = m_viewMin.Y + viewDist.Y;
			}

			// clamp the maximum view to be less than the envelope maxmimum
			if (m_viewMax.X > (envelopeMax.X))
			{
				m_viewMax.X = envelopeMax.X;
				m_viewMin.X = m_viewMax.X - viewDist.X;
			}
			// Shifting the minimum up may leave the view shorter than viewDist. This restores the
			// height before the upper bound is checked.
			if (m_viewMax.Y < (m_viewMin.Y + viewDist.Y))
			{
				m_viewMax.Y = m_viewMin.Y + viewDist.Y;
			}
			if (m_viewMax.Y > (envelopeMax.Y))
			{
				m_viewMax.Y = envelopeMax.Y;
				m_viewMin.Y = m_viewMax.Y - viewDist.Y;
			}
		}

		private void EnvelopeEdit_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			g.Clear(m_background);

			if(DesignMode == false)
			{
				DrawGrid(g);

				DrawEnvelope(g);

				// The default time of -1 keeps the marker hidden. Only times in [0, 1] are drawn.
				if ((m_currentTime >= 0.0f) && (m_currentTime <= 1.0f))
				{
					Point curTimePos = Convert(new EnvelopePointFloat(m_currentTime, 0.0f));
					g.DrawLine(Pens.Red, curTimePos.X, 0, curTimePos.X, ClientSize.Height);
				}
			}
		}

		private void EnvelopeEdit_Resize(object sender, EventArgs e)
		{
			//---- ask the view to redraw itself
			this.Invalidate();
		}

		private void EnvelopeEdit_MouseLeave(object sender, EventArgs e)
		{
			m_selectedPoint = -1;
			m_previewedPoint = -1;
			this.Invalidate();
		}

		public KeyframedEnvelopeFloat GetEnvelope()
		{
			return m_envelope;
		}

		public KeyframedEnvelopeFloat GetReferenceEnvelope()
		{
			return m_referenceEnvelope;
		}

		public void SetEnvelope(KeyframedEnvelopeFloat envelope)
		{
			m_referenceEnvelope = envelope;
			m_envelope = new KeyframedEnvelopeFloat(envelope);

			// The view starts at three times the envelope range in X, and ClampView trims it.
			// MinX, MaxX, MinY and MaxY must therefore be set before this call.
			m_viewMin = m_envelopeMin - (m_envelopeMax - m_envelopeMin);  // update viewMin/Max to match min & max values
			m_viewMax	= m_envelopeMax + (m_envelopeMax - m_envelopeMin);

			// Compute minimum & maximum values in the envelope:
			MDX.Vector2 envMinMax = new MDX.Vector2(0.0f, 1.0f);
			// The value range starts at [0, 1], so the view always includes that band.
			if ((m_envelope != null) && (m_envelope.Points.Count > 0))
			{
				foreach (EnvelopePointFloat point in m_envelope.Points)
				{
					envMinMax.X = System.Math.Min(envMinMax.X, point.m_value);
					envMinMax.Y = System.Math.Max(envMinMax.Y, point.m_value);
				}
			}

			// make sure the envelope & view contains new values
			m_envelopeMin.Y = System.Math.Min(m_envelopeMin.Y, envMinMax.X);
			// The envelope's value range only grows to fit the points and is never narrowed here.
			m_envelopeMax.Y = System.Math.Max(m_envelopeMax.Y, envMinMax.Y);

			m_viewMin.Y = envMinMax.X;
			m_viewMax.Y = envMinMax.Y;

			this.ClampView();

			this.Invalidate();
		}

		// ---- Properties:
		public float MinX
		{
			get
			{
				return m_envelopeMin.X;
			}
			set
			{
				m_envelopeMin.X = value;
			}
		}

		public float MinY
		{
			get
			{
				return m_envelopeMin.Y;
			}
			set
			{
				m_envelopeMin.Y = value;
			}
		}

		public float MaxX
		{
			get
			{
				return m_envelopeMax.X;
			}
			set
			{
				m_envelopeMax.X = value;
			}
		}

		public float MaxY
		{
			get
			{
				return m_envelopeMax.Y;
			}
			set
			{
				m_envelopeMax.Y = value;
			}
		}

		public float MinViewHeight
		{
			get 
			{
				return m_minViewHeight;
			}

			set
			{
				// The value is clamped to [MinY, MaxY + 1]. With range [0, 1], setting 5 gives 2.
				m_minViewHeight = System.Math.Min(m_envelopeMax.Y+1, System.Math.Max(m_envelopeMin.Y, value)); // clamp within [min max] range

				this.ClampView();

				this.Invalidate();
			}
		}

		public MDX.Vector2 ViewY
		{
			get 
			{
				return new Microsoft.DirectX.Vector2(m_viewMin.Y, m_viewMax.Y);
			}

			set
			{
				m_viewMin.Y = value.X;
				// X is the view minimum and Y is the view maximum. The maximum is forced to at
				// least min + 1, so (0, 0.5) becomes (0, 1.0) before ClampView limits it to the
				// envelope.
				m_viewMax.Y = System.Math.Max(m_viewMin.Y+1.0f, value.Y);
				
				this.ClampView();

				this.Invalidate();
			}
		}

		public float CurrentTime
		{
			get { return m_currentTime; }
			// Setting this does not invalidate the control. The marker moves on the next repaint.
			set { m_currentTime = value; }
		}
		

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// EnvelopeEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "EnvelopeEdit";
			this.Size = new System.Drawing.Size(418, 200);
			this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.EnvelopeEdit_MouseWheel);
			this.MouseLeave += new System.EventHandler(this.EnvelopeEdit_MouseLeave);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.EnvelopeEdit_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.EnvelopeEdit_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EnvelopeEdit_MouseDown);
			this.Resize += new System.EventHandler(this.EnvelopeEdit_Resize);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EnvelopeEdit_KeyPress);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.EnvelopeEdit_MouseUp);
			this.MouseEnter += new System.EventHandler(this.EnvelopeEdit_MouseEnter);
			this.ResumeLayout(false);

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing)
			{
				foreach (IDisposable tool in new IDisposable[] { m_axisPen, m_gridAxisPen, m_envelopePen, m_disabledEnvelopePen,
					m_disabledEnvelopeControlPointBrush, m_envelopeControlPointBrush, m_envelopeControlPointSelectedBrush,
					m_envelopeControlPointFontBrush, m_envelopeControlPointFont, m_axisFont })
					tool.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		private System.ComponentModel.IContainer components;

		#endregion
	}
}
