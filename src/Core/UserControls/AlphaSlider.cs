using System;
using System.Drawing;

using System.Windows.Forms;


namespace Core.UserControls {
   /// <summary>
   /// Vertical alpha bar with a triangular marker on the right edge. Value maps the marker's y
   /// across a track of Height minus two tick heights. Every time the marker is drawn, the value is
   /// sent to the window given to SetParent.
   /// </summary>
   internal class AlphaSlider : UserControl{
   
		private int nMaximum = 255;										//last value
		private int nMinimum;											//first value
		private int nValue=0;											//selected value
		private int m_iMarker_Start_Y;									//start point of slider

		private bool m_bDragging;										//movement status

		private int nTickWidth = 8;										//width of slider

		private int nTickHeight = 4;									//height of slider	
		private int nTickMargin = 2;									//space from border



		private System.ComponentModel.Container components = null;


		/// <summary>
		/// constructor
		/// </summary>
		public AlphaSlider(){
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ){
			if( disposing && components != null ){
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent(){
			// 
			// ctrl1DColorBar
			// 
			this.Name = "ctrl1DColorBar";
			this.Size = new System.Drawing.Size(40, 264);
			this.Resize += new System.EventHandler(this.ctrl1DColorBar_Resize);
			this.Load += new System.EventHandler(this.ctrl1DColorBar_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctrl1DColorBar_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.ctrl1DColorBar_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ctrl1DColorBar_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ctrl1DColorBar_MouseDown);

		}
		#endregion

		#region eventhandler

		/// <summary>
		/// redraw always on load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ctrl1DColorBar_Load(object sender, System.EventArgs e){
			Redraw_Control();
		}

		/// <summary>
		/// set value on mousedown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ctrl1DColorBar_MouseDown(object sender, MouseEventArgs e){
			
			//not left mouse button
			if(e.Button!=MouseButtons.Left)
				return;
			
			// Dragging starts before the same-position check, so a click on the current position
			// still begins a drag.
			m_bDragging = true;
			
			//calculate aktual y position
			int _y=e.Y;
			// The mouse y is shifted by the tick height and clamped to 0..Height-8. With Height
			// 264 the track is 256 pixels, and a click at y=132 gives _y=128 and value Minimum +
			// 128*(Maximum-Minimum)/256, which is 127 for 0..255 since integer division truncates.
			_y-=this.nTickHeight;
			if(_y<0) _y=0;
			if(_y>this.Height-this.nTickHeight*2)
				_y=this.Height-this.nTickHeight*2;

			//if same position return 
			if(_y==m_iMarker_Start_Y)
				return;

			//calculate value (discrete) 
			nValue=nMinimum+(_y*(nMaximum-nMinimum))/(this.Height-this.nTickHeight*2);
						
			// With false, the marker is redrawn and the value sent only when the position differs
			// from the last drawn one.
			DrawSlider(_y,false);
			
			//raise event
			if(this.Scroll!=null){
				// Scroll fires on press, on every move while dragging and on release, with the
				// mouse arguments passed as EventArgs.
				this.Scroll(this,e);
			}//if not null
		}//event handler


		/// <summary>
		/// set value and refresh when mouse moves 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ctrl1DColorBar_MouseMove(object sender, MouseEventArgs e){
			//not draging...
			if(!this.m_bDragging)
				return;
	
			//calculate y position
			int _y =e.Y;
			_y-=this.nTickHeight;
			if(_y<0)_y=0;
			if(_y>this.Height-this.nTickHeight*2)
				_y=this.Height-this.nTickHeight*2;

			//if same position return 
			if(_y==m_iMarker_Start_Y) return;
			
			//calculate value (discrete) 
			nValue=nMinimum+(_y*(nMaximum-nMinimum))/(this.Height-this.nTickHeight*2);

			DrawSlider(_y,false);

			//raise event
			if(this.Scroll!=null){
				this.Scroll(this,e);
			}//if not null
		}//mouse move

		/// <summary>
		/// set value,refresh and raise event when mouse up
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ctrl1DColorBar_MouseUp(object sender, MouseEventArgs e){
			//not left button ...
			if(e.Button!=MouseButtons.Left) 
				return;
			
			//end of dragging
			this.m_bDragging =false;
			
			//calculate y position
			int _y=e.Y;
			_y-=this.nTickHeight;
			if(_y<0)_y=0;
			if(_y>this.Height-this.nTickHeight*2)
				_y=this.Height-this.nTickHeight*2;

			//if same position return 
			if(_y==m_iMarker_Start_Y) return;

			//calculate value (discrete) 
			nValue=nMinimum+(_y*(nMaximum-nMinimum))/(this.Height-this.nTickHeight*2);

			DrawSlider(_y,false);

			//raise event
			if(this.Scroll!=null)this.Scroll(this,e);
			
		}//event handler

		/// <summary>
		/// redraw
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ctrl1DColorBar_Paint(object sender, PaintEventArgs e){
			// Paint, Load and Resize all rebuild the whole control: marker, border and gradient.
			Redraw_Control();	
		}
		
		
		/// <summary>
		/// redraw when size changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ctrl1DColorBar_Resize(object sender, System.EventArgs e){
			Redraw_Control();	
		}
		

		#endregion

		#region event
		/// <summary>
		/// scroll event for changing gradient
		/// </summary>
		public event EventHandler Scroll;
		#endregion

		#region properties
		/// <summary>
		/// Minimum valued position of slider
		/// Default is 0.
		/// </summary>
		public int Minimum{
			get{return this.nMinimum;}

			// Minimum and Maximum are stored as given. If they are equal, the value divisions
			// throw DivideByZeroException.
			set{nMinimum=value;}
		}//property

		/// <summary>
		/// Maximum valued position of slider
		/// Default is 255.
		/// </summary>
		public int Maximum{
			get{return nMaximum;}

			set{nMaximum=value;}
		}//property

		/// <summary>
		/// Actual valued position of slider
		/// Default is 0.
		/// </summary>
		public int Value{
			get{return nValue;}

			set{
				nValue=value;
				// Reset_Slider draws the marker from the new value, and Redraw_Control then draws
				// it again together with the border and gradient.
				this.Reset_Slider(true);
				Redraw_Control();
			}
		}//property
		#endregion properties

		#region private management methods

		/// <summary>
		/// clears rightmost area
		/// </summary>
		private void	ClearSlider() {
			Graphics gr			= CreateGraphics();
			Brush sb			= SystemBrushes.Control;
	

			// Only the nTickWidth-wide strip at the right edge is cleared, which is where the
			// marker lives.
			gr.FillRectangle(sb, Width - nTickWidth, 0, nTickWidth, Height);
			gr.Dispose();
		}

		/// <summary>
		/// Window that receives the value message. It is zero until SetParent is called.
		/// </summary>
		private IntPtr _hParent;

		public void SetParent(IntPtr hParent)
		{
			_hParent = hParent;
		}

		/// <summary>
		/// Draws slider on right side of container(usercontrol)
		/// </summary>
		/// <param name="position">Y-Position</param>
		/// <param name="Unconditional">If true draws without checking if position is changed</param>
		private void DrawSlider(int position, bool Unconditional){

			// When Unconditional, position arrives as a value rather than a y coordinate and is
			// scaled here.
			if(Unconditional)
				position=((position-nMinimum)*(this.Height-this.nTickHeight*2))/(nMaximum-nMinimum);

                //check boundaries
                if(position<this.nTickHeight)position =this.nTickHeight;
			// The marker is kept between nTickHeight and Height - nTickHeight - 1.
			if(position>=this.Height-this.nTickHeight*2)
				position =this.Height-this.nTickHeight-1;

        		//don't redraw 
            if(m_iMarker_Start_Y == position&&!Unconditional)
                return;

        		//save dranw position
        		m_iMarker_Start_Y=position;

        		//clear slider area
        		this.ClearSlider();

		    //draw black border
		    Graphics gr			= CreateGraphics();
		    Pen pen = new Pen(Color.FromArgb(0,0,0));	
		    Brush bb			= Brushes.Black;  
      		Point[] point		= new Point[4];     

		    // The tip points left at (Width - nTickWidth, position) and the back edge lies on the
		    // right border, spanning position ± 2*nTickHeight. point[3] repeats the tip.
		    point[0]=new Point(this.Width-nTickWidth,position);
		    point[1]=new Point(this.Width,position+nTickHeight*2);
		    point[2]=new Point(this.Width,position-nTickHeight*2);
		    point[3]=new Point(this.Width-nTickWidth, position);

      		gr.FillPolygon(bb,point);  
		    gr.DrawPolygon(pen, point);
		    pen.Dispose();
		    gr.Dispose();

		    // The value is cast to uint, so a negative value wraps. It is sent on every draw,
		    // including redraws from Paint and Resize.
		    uint partparam	= (uint)nValue;
		    NativeMethods.SendMessage(_hParent, CustomColorDialog.AlphaMessage, partparam, null);
		}
			
		/// <summary>
		/// Draws border of the gradient bar
		/// </summary>
		private void	DrawBorder() 
		{
			Graphics	gr		= CreateGraphics();
			Pen			pen		= new Pen(Color.FromArgb(172, 168, 153));
			// Draw borders

			gr.DrawLine(pen, Width - nTickWidth - nTickMargin, nTickHeight, 0, nTickHeight);
			gr.DrawLine(pen, 0, nTickHeight, 0, Height - nTickHeight);

			pen.Dispose();
			pen				= new Pen(Color.White);
			gr.DrawLine(pen, Width - nTickWidth - nTickMargin, nTickHeight, Width - nTickWidth, Height - nTickHeight);
			gr.DrawLine(pen, Width - nTickWidth, Height - nTickHeight, 0, Height - nTickHeight);
			pen.Dispose();
			gr.Dispose();
		}
		
		/// <summary>
		/// Draws alpha color gradient
		/// </summary>
		private void	Draw_Alpha_Scale() 
		{
			Graphics				gr			= CreateGraphics();
			Rectangle				Rect		= ClientRectangle;
			System.Drawing.Drawing2D.LinearGradientBrush Brush	= new System.Drawing.Drawing2D.LinearGradientBrush(Rect, Color.FromArgb(255,255,255,255), Color.FromArgb(255,0,0,0),
														System.Drawing.Drawing2D.LinearGradientMode.Vertical);

			// The fill starts one pixel inside the left and top border lines, so it leaves them
			// showing.
			gr.FillRectangle(Brush, 1, nTickHeight + 1 ,Width - nTickWidth - nTickMargin - 1, Height - nTickHeight*2 - 1);
			Brush.Dispose();
			gr.Dispose();
		}
		
		/// <summary>
		/// Draws control background - the bar with alpha gradient (for palette window alpha), a border and the color slider
		/// </summary>
		private void	Redraw_Control() 
		{
			// The gradient is filled only left of the marker strip and margin, so drawing it last
			// does not cover the marker.
			DrawSlider(nValue,true);
			DrawBorder();
			Draw_Alpha_Scale();
		}
		
		/// <summary>
		/// reset slider position
		/// </summary>
		/// <param name="Redraw">Redraw after changing position</param>
		private void	Reset_Slider(bool Redraw) 
		{
			// Height - 8 is a whole number, so Round returns it unchanged and the stored marker
			// position always becomes 0.
			m_iMarker_Start_Y=Height - 8- Round((float)(Height - 8));
			if(Redraw)
				DrawSlider(nValue, true);
		}

		/// <summary>
		/// Rounds val to an int value
		/// </summary>
		private int		Round(double val) 
		{
			// Rounds half up using the hundredths digit: 2.5 gives 3 and 2.49 gives 2. For
			// negatives the remainder is never positive, so -2.7 gives -2.
			int result		= (int)val;
			int hundredths	= (int)(val * 100d);
			if(hundredths % 100 >= 50)
				result++;
			return result;
		}
		#endregion
	}
}
