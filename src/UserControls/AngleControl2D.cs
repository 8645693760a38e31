using System;
using System.Drawing;
using System.Windows.Forms;

namespace UserControls
{
	/// <summary>
	/// Working with angles in 2D like 
	///       N
	///      |-|
	///  W__|___|__O
	///     | |
	///      D  
	/// </summary>
	public partial class AngleControl2D : UserControl
	{
		#region MemberData
		public delegate void AngleChangedEvent( AngleControl2D ctrl, double radians );
		public event AngleChangedEvent OnAngleChanged;

		enum eState
		{
			Null,
			Dragging
		}

		eState m_state;
		double m_radians;
		double m_dragRadians;
		double m_minRadians;
		double m_maxRadians = 2 * Math.PI;
		double m_snapStep = 10 * Math.PI / 180.0;

		bool m_bShowDegrees = true;

		private readonly Font m_font = new Font( "arial", 8 );
		#endregion

		public AngleControl2D()
		{
			this.InitializeComponent();

			this.Radians = 0;
		}

		#region Events
		protected override void OnResize( EventArgs e )
		{
			base.OnResize( e );

			int nMinSz = Math.Min( this.Width, this.Height );
			// Locking both sizes to the smaller side keeps the control square.
			this.MinimumSize = this.MaximumSize = new Size( nMinSz, nMinSz );
		}

		/// <summary>
		/// Mouse left clicks put us into drag mode
		/// </summary>
		void AngleControl2D_MouseDown( object sender, MouseEventArgs e )
		{
			if ( m_state == eState.Null && e.Button == MouseButtons.Left && this.Enabled )
			{
				m_state = eState.Dragging;
				m_dragRadians = this.CalculatePointAngle( e.Location );
				Cursor.Current = Cursors.Hand;
			}
		}

		/// <summary>
		/// Stop tracking the mouse when it is let go
		/// </summary>
		void AngleControl2D_MouseUp( object sender, MouseEventArgs e )
		{
			if ( m_state == eState.Dragging )
			{
				m_state = eState.Null;
				// The value is committed and listeners are told only on release, once per drag.
				m_radians = m_dragRadians;
				Cursor.Current = Cursors.Arrow;
				if ( OnAngleChanged != null )
					OnAngleChanged( this, m_radians );
				this.Invalidate();
			}
		}

		/// <summary>
		/// Show feedback when tracking the mouse
		/// </summary>
		void AngleControl2D_MouseMove( object sender, MouseEventArgs e )
		{
			if ( m_state == eState.Dragging )
			{
				m_dragRadians = this.CalculatePointAngle( e.Location );
				this.Invalidate();
			}
		}

		void AngleControl2D_Paint( object sender, PaintEventArgs e )
		{
			Graphics g = e.Graphics;
			g.Clear( SystemColors.ControlDark );

			// draw the circle
			this.DrawCircle( g );

			// draw the pivot point
			g.FillEllipse( this.Enabled ? Brushes.Blue : Brushes.Gray, this.Width / 2 - 3, this.Height / 2 - 3, 6, 6 );

			// draw the angle line
			this.DrawAngle( g, m_radians, this.Enabled ? Brushes.Blue : Brushes.Gray );

			// if in drag mode, draw feedback along with the value in the upper left corner
			if ( m_state == eState.Dragging )
			{
				this.DrawAngle( g, m_dragRadians, Brushes.LightSeaGreen );

				if ( m_bShowDegrees )
					g.DrawString( String.Format( "{0:N1} deg", m_dragRadians * 180.0 / Math.PI ), m_font, Brushes.Black, 0, 0 );
				else
					g.DrawString( String.Format( "{0:N1} rad", m_dragRadians ), m_font, Brushes.Black, 0, 0 );
			}
		}
		#endregion

		#region Drawing Functions
		/// <summary>
		/// Fills and outlines the circle covering this control
		/// </summary>
		void DrawCircle( Graphics g )
		{
			g.FillEllipse( Brushes.LightGray, 0, 0, this.Width - 1, this.Height - 1 );
			g.DrawEllipse( Pens.Black, 0, 0, this.Width - 1, this.Height - 1 );
		}

		/// <summary>
		/// Draws a line starting in the center of this control to the edge
		/// </summary>
		void DrawAngle( Graphics g, double radians, Brush brush )
		{
			Point pt = this.CalculateAnglePoint( radians );
			using ( Pen pen = new Pen( brush ) )
				g.DrawLine( pen, new Point( this.Width / 2, this.Height / 2 ), pt );
		}
		#endregion

		#region Calculations
		/// <summary>
		/// Get the point an angle goes to from the center
		/// http://en.wikipedia.org/wiki/Ellipse#Polar_form_relative_to_focus
		/// </summary>
		Point CalculateAnglePoint( double radians )
		{
			double a = Math.Max( this.Width / 2, this.Height / 2 );
			double b = Math.Min( this.Width / 2, this.Height / 2 );
			double e = Math.Sqrt( 1.0 - ( b * b ) / ( a * a ) );
			// This is the polar form of an ellipse measured from a focus. For a square control e
			// is 0, so r equals a: at 92x92, a = b = 46 and every angle reaches 46 pixels out.
			double r = a * ( 1.0 + e ) * ( 1.0 - e ) / ( 1 + e * Math.Cos( radians ) );
			return new Point(
				this.Width / 2 + (int)( r * Math.Cos( radians ) ),
				this.Height - ( this.Height / 2 + (int)( r * Math.Sin( radians ) ) )	// flipping for Y-up
				);
		}

		/// <summary>
		/// Given a point on the circle, determine an angle in proper range
		/// </summary>
		double CalculatePointAngle( Point pt )
		{
			Point ptRaw = new Point( pt.X - this.Width / 2, pt.Y - this.Height / 2 );
			double rZGiven = Math.Sqrt( ptRaw.X * ptRaw.X + ptRaw.Y * ptRaw.Y );

			double ret = 0;
			// At the exact centre the direction is undefined, so 0 is returned without snapping or
			// clamping.
			if ( rZGiven > 0.0 )
			{
				// Acos only gives 0 to π. A positive Y is below the centre on screen, so it is
				// reflected into π to 2π. A point straight below gives π/2 and becomes 3π/2.
				ret = Math.Acos( ptRaw.X / rZGiven );
				if ( ptRaw.Y > 0 )
					ret = 2 * Math.PI - ret;

				// Snap to steps if holding shift
				if ( Control.ModifierKeys == Keys.Shift )
					ret = Math.Floor( ret / m_snapStep ) * m_snapStep;

				// Clamp
				ret = Math.Max( m_minRadians, Math.Min( m_maxRadians, ret ) );
			}
			return ret;
		}
		#endregion

		#region Properties
		public double Radians
		{
			get { return m_radians; }
			// Setting this is not clamped to the limits and does not raise OnAngleChanged.
			set
			{
				m_radians = value;
				this.Invalidate();
			}
		}

		public double Degrees
		{
			get { return m_radians * 180.0 / Math.PI; }
			set
			{
				m_radians = value * Math.PI / 180.0;
				this.Invalidate();
			}
		}

		public double MinDegrees
		{
			get { return m_minRadians * 180.0 / Math.PI; }
			set
			{
				m_minRadians = value * Math.PI / 180.0;
				this.Invalidate();
			}
		}

		public double MaxDegrees
		{
			get { return m_maxRadians * 180.0 / Math.PI; }
			set
			{
				m_maxRadians = value * Math.PI / 180.0;
				this.Invalidate();
			}
		}

		public bool ShowDegrees
		{
			get { return m_bShowDegrees; }
			set
			{
				m_bShowDegrees = value;
				this.Invalidate();
			}
		}
		#endregion
	}
}
