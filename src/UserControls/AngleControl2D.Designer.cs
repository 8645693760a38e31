#pragma warning disable 1591

namespace UserControls
{
	partial class AngleControl2D
	{
		System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			if ( disposing )
				m_font.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// AngleControl2D
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "AngleControl2D";
			this.Size = new System.Drawing.Size( 92, 92 );
			this.Paint += new System.Windows.Forms.PaintEventHandler( this.AngleControl2D_Paint );
			this.MouseMove += new System.Windows.Forms.MouseEventHandler( this.AngleControl2D_MouseMove );
			this.MouseDown += new System.Windows.Forms.MouseEventHandler( this.AngleControl2D_MouseDown );
			this.MouseUp += new System.Windows.Forms.MouseEventHandler( this.AngleControl2D_MouseUp );
			this.ResumeLayout( false );
		}
		#endregion
	}
}

#pragma warning restore 1591
