/*
 * A Windows Forms scrollable control that draws one row per layer as a strip of frame cells along
 * a time ruler. It converts between pixels, seconds and frame indices using RulerScale (pixels per
 * second) and FramesPerSecond. Clicking selects a frame and raises OnSelectedFrameChanged. A
 * left-button drag then moves that frame's keyframes on release, or copies them if Ctrl is held,
 * and the Delete key deletes them; all three edits are delegated to the TimelineLayer. Mouse
 * handlers and painting share the selection, the hover frame, the drag state, the press point and
 * the drag offset. Callers add layers and set properties, then call UpdateControl to resize the
 * scroll area and repaint.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace UserControls
{
	public class TimelineControl : System.Windows.Forms.ScrollableControl
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Along with the designer container, frees the pens and brushes created in the constructor
		/// for the three PaintLayerTools sets.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			if (disposing)
			{
				foreach (PaintLayerTools tools in new PaintLayerTools[] { m_normalLayerTools, m_hiliteLayerTools, m_dragLayerTools })
				{
					tools.m_penEdge.Dispose();
					tools.m_penHighlight.Dispose();
					tools.m_brushFill.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Height of every layer row; rows are stacked in m_layers order with no gaps, so hit
		/// testing, painting and frame bounds all derive a row's Y from this value.
		/// </summary>
		private int m_itemHeight = 24;	// in pixels
		private float m_rulerScale = 1;	// in pixels
		/// <summary>
		/// Frames per second; PaintFrames draws no cells unless it is above zero, and
		/// ConvertToFrame/ConvertToTime divide by it.
		/// </summary>
		private int m_framesPerSecond = 1;	// in frames whole rational numbers
		private float m_currentTimeSnap = 0;	// in seconds
		private System.Drawing.Brush m_currentTimeBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(100, System.Drawing.Color.Red));
		private eState m_state = eState.Null;
		/// <summary>
		/// Client-space point where the mouse was pressed; during a drag, this plus m_dragDelta
		/// gives the current pointer position.
		/// </summary>
		private System.Drawing.Point m_mouseDownLocation;
		/// <summary>
		/// Pointer offset from m_mouseDownLocation, updated by OnMouseMove while dragging and reset
		/// to zero on each press.
		/// </summary>
		private System.Drawing.Size m_dragDelta;

		private struct PaintLayerTools
		{
			public System.Drawing.Pen m_penEdge;
			public System.Drawing.Pen m_penHighlight;
			public System.Drawing.Brush m_brushFill;
		}

		private PaintLayerTools m_normalLayerTools = new PaintLayerTools();
		private PaintLayerTools m_hiliteLayerTools = new PaintLayerTools();
		private PaintLayerTools m_dragLayerTools = new PaintLayerTools();

		// values with default sizes (for scrolling)
		private System.Drawing.Size m_minScrollSize = new System.Drawing.Size();

		// current time
		private float m_currentTime = 0;

		/// <summary>
		/// Layer order here is row order from the top; CalculateFrameBounds uses the list index to
		/// find a layer's row.
		/// </summary>
		private List<TimelineLayer> m_layers = new List<TimelineLayer>();
		
		// Selected item
		private TimelineFrame m_selection = new TimelineFrame();

		// Highlighted frame (current mouse over)
		private TimelineFrame m_preselection = new TimelineFrame();

		// Event handler for selection changes
		public delegate void OnSelectedFrameHandler(object sender, TimelineControlEventArgs args);
		private OnSelectedFrameHandler m_OnSelectedFrameChanged;

		// Keyframe-based public structure
		public class TimelineKeyFrame
		{
			private float m_frameTime = 0;		// time of the frame

			public TimelineKeyFrame(float frameTime)
			{
				m_frameTime = frameTime; 
			}

			public float Time
			{
				get { return m_frameTime; }
			}

			/// <summary>
			/// Drawing style for one frame cell, chosen in PaintFrames and drawn by PaintFrame.
			/// </summary>
			public enum eRenderState
			{
				Invalid,
				EmptyFrame,
				PropertyFrame,
				Preselected,
				Selected,
				Keyframe,
				KeyframePreselected,
				KeyframeSelected,
				Dragging
			}
		}

		// Interface for timeline layers
		public interface TimelineLayer
		{
			void InsertKeyFrame(float atTime);
			void DeleteFrames(float startTime, float endTime);

			void MoveKeyFrames(float startTime, float endTime, float toTime);
			void CopyKeyFrames(float startTime, float endTime, float toTime);

			float StartTime { get; }
			float StartTimeMin { get; }
			float EndTime { get; }
			float EndTimeMax { get; }
			IEnumerable<TimelineKeyFrame> KeyFrames { get; }

			/// <summary>
			/// Asked only for frames that lie inside [StartTime, EndTime) and are neither selected
			/// nor hovered.
			/// </summary>
			TimelineKeyFrame.eRenderState GetFrameState(int frameIndex);
		}

		private enum eHitTestResult
		{
			None,
			Frame
		}

		private enum eState
		{
			Null,
			Dragging
		}

		private struct HitTest
		{
			public eHitTestResult m_result;
			public TimelineLayer m_layer;
			public int m_frameIndex;

			/// <summary>
			/// Assigns every field so the struct is fully initialized without a constructor; index
			/// -1 means no frame.
			/// </summary>
			public static HitTest Empty
			{
				get
				{
					HitTest hitTest;
					hitTest.m_result = eHitTestResult.None;
					hitTest.m_layer = null;
					hitTest.m_frameIndex = -1;
					return hitTest;
				}
			}
		}

		/// <summary>
		/// Holds the control's own m_selection object, not a copy, so a handler that keeps it sees
		/// later selection changes.
		/// </summary>
		public class TimelineControlEventArgs : EventArgs
		{
			private TimelineFrame m_selection;
			public TimelineControlEventArgs(TimelineFrame selection)
			{
				m_selection = selection;
			}
			
			public TimelineFrame SelectedFrame
			{
				get { return m_selection; }
			}
		}

		/// <summary>
		/// A layer plus a frame index, with index -1 when cleared; IsEmpty tests only the layer.
		/// </summary>
		public class TimelineFrame
		{
			public TimelineLayer m_layer;
			public int m_frameIndex;

			public TimelineFrame()
			{
				Clear();
			}

			public void Clear()
			{
				m_layer = null;
				m_frameIndex = -1;
			}

			public void SelectFrame(TimelineLayer layer, int frameIndex)
			{
				m_layer = layer;
				m_frameIndex = frameIndex;
			}

			public bool IsEmpty
			{
				get { return this.m_layer == null; }
			}
		}

		public TimelineControl()
		{
			// This call is required by the Windows.Forms Designer.
			this.InitializeComponent();

			// set it to be buffered
			this.DoubleBuffered = true;

			// Initialize tools for painting
			m_normalLayerTools.m_penEdge = new System.Drawing.Pen(System.Drawing.Color.FromArgb(100, System.Drawing.Color.Blue));
			m_normalLayerTools.m_penHighlight = new System.Drawing.Pen(System.Drawing.Color.FromArgb(100, System.Drawing.Color.LightGray));
			m_normalLayerTools.m_brushFill = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(100, System.Drawing.Color.LightSteelBlue));

			m_hiliteLayerTools.m_penEdge = new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, System.Drawing.Color.Black));
			m_hiliteLayerTools.m_penHighlight = new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, System.Drawing.Color.LightGray));
			m_hiliteLayerTools.m_brushFill = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, System.Drawing.Color.LightSteelBlue));

			m_dragLayerTools.m_penEdge = new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, System.Drawing.Color.Blue));
			m_dragLayerTools.m_penHighlight = new System.Drawing.Pen(System.Drawing.Color.FromArgb(100, System.Drawing.Color.SeaGreen));
			m_dragLayerTools.m_brushFill = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(100, System.Drawing.Color.LightGreen));
		}

		// Avoid tight usage of refresh, use a full update
		public void UpdateControl()
		{
			this.UpdateScroll();
			this.Refresh();
		}

		public void ClearLayers()
		{
			m_layers.Clear();
		}

		public void AddLayer(TimelineLayer layer)
		{
			m_layers.Add(layer);
		}

		/// <summary>
		/// Truncation toward zero gives the frame whose time span contains t. If float rounding
		/// leaves t*fps just under an integer, the truncated index is one frame early; t then
		/// equals the next frame's start time, so the index is bumped. Negative t also truncates
		/// toward zero: with fps 1, t = -0.5 gives frame 0.
		/// </summary>
		public int ConvertToFrame(float t)
		{
			int frameIndex = (int)(t * m_framesPerSecond);

			float frameTime = (float)(frameIndex + 1) / (float)m_framesPerSecond;
			if (t == frameTime)
			{
				frameIndex++;
			}
			return frameIndex;
		}

		/// <summary>
		/// Start time of a frame in seconds; frame 3 at 2 fps is 1.5 s.
		/// </summary>
		public float ConvertToTime(int frameIndex)
		{
			float t = (float)frameIndex / (float)m_framesPerSecond;
			return t;
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Clear the background first
			e.Graphics.FillRectangle(System.Drawing.SystemBrushes.ControlLight, this.ClientRectangle);

			// Paint the layers
			this.PaintLayers(e);

			// Paint current time line
			this.PaintCurrentTime(e);

			// Call out to the base
			base.OnPaint(e);
		}

		/// <summary>
		/// Presses are ignored while a drag is in progress. A hit selects the frame and notifies
		/// listeners, even if the same frame was already selected. A miss notifies only when a
		/// selection existed before. Only the left button starts a drag; other buttons just select.
		/// </summary>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (m_state == eState.Null)
			{
				m_mouseDownLocation = e.Location;
				m_dragDelta = System.Drawing.Size.Empty;

				// check for hits
				HitTest hitTest = this.PerformHitTest(e);
				if (hitTest.m_result == eHitTestResult.Frame)
				{
					this.m_selection.SelectFrame(hitTest.m_layer, hitTest.m_frameIndex);

					if (m_OnSelectedFrameChanged != null)
					{
						m_OnSelectedFrameChanged.Invoke(this, new TimelineControl.TimelineControlEventArgs(m_selection));
					}

					if (e.Button == MouseButtons.Left)
					{
						// Transpose into drag state
						TransitionState(eState.Dragging);
					}
				}
				else if (!m_selection.IsEmpty)
				{
					// clear the selection if empty
					this.m_selection.Clear();

					if (m_OnSelectedFrameChanged != null)
					{
						m_OnSelectedFrameChanged.Invoke(this, new TimelineControl.TimelineControlEventArgs(m_selection));
					}
				}

				// Clear the preselection
				this.m_preselection.Clear();
			}

			// Give potential focus
			this.Focus();

			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if (m_state == eState.Dragging)
			{
				// AutoScrollPosition.X is zero or negative, so subtracting it converts client X to
				// ruler X. Example with RulerScale 50 and fps 1: pressed at X 120, dragged 60,
				// scrolled 100 gives t = (120 + 60 + 100) / 50 = 5.6, which is frame 5. Only X is
				// used, so the drop targets the selected layer whatever the pointer's row.
				float t = (m_mouseDownLocation.X + m_dragDelta.Width - this.AutoScrollPosition.X) / this.RulerScale;
				int frameIndex = this.ConvertToFrame(t);
				// Dropping on the starting frame, or where the hit test finds no frame (before 0 or
				// from EndTimeMax on), changes nothing, but the drag state is still left below.
				if (frameIndex != m_selection.m_frameIndex && t >= 0.0f && t < m_selection.m_layer.EndTimeMax)
				{
					// check for copy
					if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
					{
						m_selection.m_layer.CopyKeyFrames(
							this.ConvertToTime(m_selection.m_frameIndex),
							this.ConvertToTime(m_selection.m_frameIndex + 1),
							this.ConvertToTime(frameIndex));
					}
					else
					{
						m_selection.m_layer.MoveKeyFrames(
							this.ConvertToTime(m_selection.m_frameIndex),
							this.ConvertToTime(m_selection.m_frameIndex + 1),
							this.ConvertToTime(frameIndex));
					}
				}
				// Leaving the drag state also clears the hover highlight and repaints.
				TransitionNull();
			}

			base.OnMouseUp(e);
		}

		// mouse move state machine
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			System.Windows.Forms.Cursor cursor = System.Windows.Forms.Cursors.Arrow;

			// When idle, hover tracking repaints on every move so the preselected cell follows the
			// pointer.
			if (m_state == eState.Null)
			{
				// Update the highlighting state
				HitTest hitTest = this.PerformHitTest(e);
				if (hitTest.m_result == eHitTestResult.Frame)
				{
					m_preselection.SelectFrame(hitTest.m_layer, hitTest.m_frameIndex);
					this.Invalidate();
				}
				else
				{
					// clear preselection and refresh
					this.m_preselection.Clear();
					this.Invalidate();
				}
			}
			else if (m_state == eState.Dragging)
			{
				cursor = System.Windows.Forms.Cursors.Hand;
				m_dragDelta = new System.Drawing.Size(e.Location.X - m_mouseDownLocation.X, e.Location.Y - m_mouseDownLocation.Y);
				this.Invalidate();
			}

			// The cursor is only assigned when it differs, so an unchanged cursor is not set again
			// on every move.
			if (System.Windows.Forms.Cursor.Current != cursor)
			{
				System.Windows.Forms.Cursor.Current = cursor;
			}

			base.OnMouseMove(e);
		}

		/// <summary>
		/// Deletes the selected frame's span, from its start time up to the next frame's start
		/// time; the selection itself stays set.
		/// </summary>
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Delete)
			{
				// Allow the selected layer to handle deletion of keys
				if (m_selection.m_layer != null)
				{
					m_selection.m_layer.DeleteFrames(this.ConvertToTime(m_selection.m_frameIndex), this.ConvertToTime(m_selection.m_frameIndex + 1));
				}
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// Drops the hover highlight so no cell stays preselected once the pointer is outside the
		/// control.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			// fall through
			base.OnMouseLeave(e);

			// clear preselection and refresh
			m_preselection.Clear();
			this.Invalidate();
		}

		/// <summary>
		/// Height is the rows' total height, at least MinScrollSize.Height. Width is the longest
		/// layer EndTime in pixels plus 50%, at least MinScrollSize.Width, and at least the
		/// current-time position plus 10% of the control width. Example: EndTime 20 s at scale 10
		/// gives 200 px, then 300 px; CurrentTime 40 s with a 500 px wide control gives 400 + 50 =
		/// 450 px, so width is 450.
		/// </summary>
		private void UpdateScroll()
		{
			// Update min scroll size to indicate to scrolling for early late frames
			int requiredHeight = 0;
			int requiredWidth = 0;

			foreach (TimelineLayer layer in m_layers)
			{
				requiredHeight += m_itemHeight;
				requiredWidth = Math.Max(requiredWidth, (int)(layer.EndTime * RulerScale));
			}

			// calculate the required width
			System.Drawing.Size size;
			{
				// add in 50% extra width to avoid excessive horizontal scrolling due to changes in visible layer lengths
				float requiredWidthFinal = Math.Max(m_minScrollSize.Width, (int)(requiredWidth * 1.5f));

				// add extra that is local to the current frame
				requiredWidthFinal = Math.Max(m_currentTime * RulerScale + (0.1f * this.Width), requiredWidthFinal);

				// Set the max scroll range
				size = new System.Drawing.Size((int)requiredWidthFinal, Math.Max(m_minScrollSize.Height, requiredHeight));
			}

			this.AutoScrollMinSize = size;
		}

		/// <summary>
		/// The row background and border lines span only the client width, because only visible
		/// frames are drawn.
		/// </summary>
		private void PaintLayer(System.Windows.Forms.PaintEventArgs e, TimelineLayer layer, int xOffset, int yOffset)
		{
			// Fill the row background
			e.Graphics.FillRectangle(System.Drawing.Brushes.White, new System.Drawing.Rectangle(0, yOffset, this.ClientSize.Width, m_itemHeight));

			// Paint the frames
			this.PaintFrames(e, layer, xOffset, yOffset);

			// paint bounds
			e.Graphics.DrawLine(System.Drawing.Pens.Black, 0, yOffset, this.ClientSize.Width, yOffset);
			e.Graphics.DrawLine(System.Drawing.Pens.Black, 0, yOffset + m_itemHeight, this.ClientSize.Width, yOffset + m_itemHeight);
		}

		/// <summary>
		/// Draws in three passes so later ones sit on top: base cells, then keyframes, then the
		/// drag target.
		/// </summary>
		private void PaintFrames(System.Windows.Forms.PaintEventArgs e, TimelineLayer layer, int xOffset, int yOffset)
		{
			if (m_framesPerSecond > 0)
			{
				// get frame range
				int firstFrame = this.ConvertToFrame((-xOffset) / this.RulerScale);
				// Finds the visible frames. The +1 makes the loop bound exclusive while still
				// including a partly visible right-hand frame. Example: scale 20, fps 2 (10 px
				// cells), xOffset -35, width 100 gives first = frame 3 and final = 1 + 13 = 14, so
				// frames 3 to 13 are drawn.
				int finalFrame = 1 + this.ConvertToFrame((this.ClientSize.Width - xOffset) / this.RulerScale);

				// draw the empty spaces for the layer
				for (int i = firstFrame; i < finalFrame; ++i)
				{
					// start with invalid
					TimelineKeyFrame.eRenderState state = TimelineKeyFrame.eRenderState.Invalid;

					// check max time
					if (this.ConvertToTime(i) >= layer.EndTimeMax || this.ConvertToTime(i) < layer.StartTimeMin)
					{
						state = TimelineKeyFrame.eRenderState.Invalid;
					}
					else if (m_selection.m_layer == layer && m_selection.m_frameIndex == i)
					{
						state = TimelineKeyFrame.eRenderState.Selected;
					}
					else if (m_preselection.m_layer == layer && m_preselection.m_frameIndex == i)
					{
						state = TimelineKeyFrame.eRenderState.Preselected;
					}
					else if (this.ConvertToTime(i) >= layer.EndTime || this.ConvertToTime(i) < layer.StartTime)
					{
						state = TimelineKeyFrame.eRenderState.EmptyFrame;
					}
					else
					{
						state = layer.GetFrameState(i);
					}

					// Actually Paint the Frame
					this.PaintFrame(e, layer, i, state);
				}

				// Overlay: get all the known keyframe times
				IEnumerable<TimelineKeyFrame> keyFrames = layer.KeyFrames;
				if (keyFrames != null)
				{
					foreach (TimelineKeyFrame keyframe in keyFrames)
					{
						// get the time
						int frameIndex = this.ConvertToFrame(keyframe.Time);
						TimelineKeyFrame.eRenderState state = TimelineKeyFrame.eRenderState.Keyframe;

						// check state
						if (m_selection.m_layer == layer && m_selection.m_frameIndex == frameIndex)
						{
							state = TimelineKeyFrame.eRenderState.KeyframeSelected;
						}
						else if (m_preselection.m_layer == layer && m_preselection.m_frameIndex == frameIndex)
						{
							state = TimelineKeyFrame.eRenderState.KeyframePreselected;
						}

						this.PaintFrame(e, layer, frameIndex, state);
					}
				}

				// also paint drag state
				if (m_state == eState.Dragging)
				{
					if (m_selection.m_layer == layer)
					{
						// The drop preview uses the current pointer position. It only appears
						// while the pointer is inside this layer's row and before EndTimeMax.
						HitTest hitTest = this.PerformLayerHitTest(m_mouseDownLocation + m_dragDelta, layer, xOffset, yOffset);
						if (hitTest.m_result == eHitTestResult.Frame)
						{
							this.PaintFrame(e, layer, hitTest.m_frameIndex, TimelineKeyFrame.eRenderState.Dragging);
						}
					}
				}
			}
		}

		/// <summary>
		/// Invalid and EmptyFrame look the same, and a state without a case draws nothing.
		/// </summary>
		private void PaintFrame(System.Windows.Forms.PaintEventArgs e, TimelineLayer layer, int frameIndex, TimelineKeyFrame.eRenderState renderState)
		{
			// Calculate Frame rect
			System.Drawing.Rectangle rect = this.CalculateFrameBounds(layer, frameIndex);

			// Draw the Frame
			switch (renderState)
			{
				case TimelineKeyFrame.eRenderState.Invalid:
					e.Graphics.DrawRectangle(System.Drawing.Pens.LightGray, rect);
					break;

				case TimelineKeyFrame.eRenderState.EmptyFrame:
					e.Graphics.DrawRectangle(System.Drawing.Pens.LightGray, rect);
					break;

				case TimelineKeyFrame.eRenderState.PropertyFrame:
					e.Graphics.FillRectangle(System.Drawing.Brushes.LightGray, rect);
					e.Graphics.DrawRectangle(System.Drawing.Pens.White, rect);
					break;

				case TimelineKeyFrame.eRenderState.Preselected:
					e.Graphics.FillRectangle(System.Drawing.Brushes.LightSlateGray, rect);
					break;

				case TimelineKeyFrame.eRenderState.Selected:
					e.Graphics.FillRectangle(System.Drawing.Brushes.LightBlue, rect);
					break;

				case TimelineKeyFrame.eRenderState.Keyframe:
					e.Graphics.FillRectangle(System.Drawing.Brushes.Black, rect);
					break;

				case TimelineKeyFrame.eRenderState.KeyframePreselected:
					e.Graphics.FillRectangle(System.Drawing.Brushes.DarkGray, rect);
					e.Graphics.DrawRectangle(System.Drawing.Pens.White, rect);
					break;

				case TimelineKeyFrame.eRenderState.KeyframeSelected:
					e.Graphics.FillRectangle(System.Drawing.Brushes.Blue, rect);
					e.Graphics.DrawRectangle(System.Drawing.Pens.White, rect);
					break;

				case TimelineKeyFrame.eRenderState.Dragging:
					e.Graphics.FillRectangle(System.Drawing.Brushes.Chartreuse, rect);
					e.Graphics.DrawRectangle(System.Drawing.Pens.White, rect);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Draws a translucent band one frame wide starting at CurrentTime, with edge lines on both
		/// sides. Only horizontal scrolling moves it, and it spans the full client height.
		/// </summary>
		private void PaintCurrentTime(System.Windows.Forms.PaintEventArgs e)
		{
			// line 1 left edge
			int x = (int)(m_currentTime * this.RulerScale) + this.AutoScrollPosition.X;
			int offset = (int)(this.RulerScale / m_framesPerSecond);

			// draw fill
			e.Graphics.FillRectangle(m_currentTimeBrush, x, 0, offset, this.ClientSize.Height);

			// draw edges (complete frame)
			e.Graphics.DrawLine(System.Drawing.Pens.OrangeRed, x, 0, x, this.ClientSize.Height);
			e.Graphics.DrawLine(System.Drawing.Pens.OrangeRed, x + offset, 0, x + offset, this.ClientSize.Height);
		}

		/// <summary>
		/// Rows start at the vertical scroll offset and step down by one row height. This is the
		/// same stacking that PerformHitTest and CalculateFrameBounds assume.
		/// </summary>
		private void PaintLayers(System.Windows.Forms.PaintEventArgs e)
		{
			// cache scroll position
			System.Drawing.Point scrollPos = this.AutoScrollPosition;

			// layers
			int j = scrollPos.Y;
			foreach (TimelineLayer layer in m_layers)
			{
				this.PaintLayer(e, layer, this.AutoScrollPosition.X, j);
				j += m_itemHeight;
			}
		}

		/// <summary>
		/// Tests rows top to bottom, returns the first frame hit, and returns HitTest.Empty if none
		/// is hit.
		/// </summary>
		private HitTest PerformHitTest(System.Windows.Forms.MouseEventArgs e)
		{
			int j = this.AutoScrollPosition.Y;
			int xOffset = this.AutoScrollPosition.X;

			foreach (TimelineLayer layer in m_layers)
			{
				HitTest hitTest = this.PerformLayerHitTest(e.Location, layer, xOffset, j);
				if (hitTest.m_result != eHitTestResult.None)
				{
					return hitTest;
				}

				// increment y
				j += m_itemHeight;
			}
			return HitTest.Empty;
		}

		/// <summary>
		/// A point hits only if its Y is inside this row and its time lies in [0, EndTimeMax).
		/// m_layer is set even when nothing is hit.
		/// </summary>
		private HitTest PerformLayerHitTest(System.Drawing.Point location, TimelineLayer layer, int xOffset, int yOffset)
		{
			HitTest hitTest;
			hitTest.m_layer = layer;
			hitTest.m_result = eHitTestResult.None;
			hitTest.m_frameIndex = -1;

			// check if within hittest
			if (location.Y >= yOffset && location.Y < yOffset + m_itemHeight)
			{
				// determine the local frame
				float t = (location.X - xOffset) / this.RulerScale;

				if ((t >= 0.0f) && (t < layer.EndTimeMax))
				{
					hitTest.m_frameIndex = this.ConvertToFrame(t);
					hitTest.m_result = eHitTestResult.Frame;
				}				
			}
			
			return hitTest;
		}

		/// <summary>
		/// X is the frame's start time in pixels plus the horizontal scroll. The width is one
		/// frame, truncated to whole pixels: scale 25 at 2 fps gives 12 px, and frame 3 starts at
		/// 37 px before scrolling.
		/// </summary>
		private System.Drawing.Rectangle CalculateFrameBounds(TimelineLayer layer, int frameIndex)
		{
			// Calculate y based on layer index
			int layerIndex = m_layers.IndexOf(layer);

			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(
				(int)(this.ConvertToTime(frameIndex) * this.RulerScale + this.AutoScrollPosition.X),
				layerIndex * m_itemHeight + this.AutoScrollPosition.Y,
				(int)(this.RulerScale / m_framesPerSecond),
				m_itemHeight
				);

			return rect;
		}

		private void TransitionNull()
		{
			m_state = eState.Null;
			m_preselection.Clear();
			this.Invalidate();
		}

		private void TransitionState(eState state)
		{
			m_state = state;
			this.Invalidate();
		}

		/// <summary>
		/// Pixels per second on the ruler; one frame is RulerScale / FramesPerSecond pixels wide.
		/// </summary>
		public float RulerScale
		{
			get { return this.m_rulerScale; }
			set { this.m_rulerScale = value;  }
		}

		public int FramesPerSecond
		{
			get { return this.m_framesPerSecond; }
			set { this.m_framesPerSecond = value; }
		}

		public int ItemHeight
		{
			get { return this.m_itemHeight; }
			set { this.m_itemHeight = value; }
		}

		public float Snap
		{
			get { return this.m_currentTimeSnap; }
			set { this.m_currentTimeSnap = value; }
		}

		public System.Drawing.Size MinScrollSize
		{
			get { return this.m_minScrollSize; }
			set { m_minScrollSize = value; }
		}

		/// <summary>
		/// Hidden from the designer's property grid; setting it neither repaints nor resizes the
		/// scroll area until UpdateControl runs.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public float CurrentTime
		{
			get { return m_currentTime; }
			set { m_currentTime = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public IEnumerable<TimelineLayer> Layers
		{
			get { return this.m_layers; }
		}

		/// <summary>
		/// Returns the live selection object, which later clicks and drags change in place.
		/// </summary>
		public TimelineFrame SelectedFrame
		{
			get { return this.m_selection; }
		}

		public System.Drawing.Brush CurrentTimeBrush
		{
			get { return m_currentTimeBrush; }
			set { this.m_currentTimeBrush = value; }
		}

		public event TimelineControl.OnSelectedFrameHandler OnSelectedFrameChanged
		{
			add { m_OnSelectedFrameChanged += value; }
			remove { m_OnSelectedFrameChanged -= value; }
		}

	}
}
