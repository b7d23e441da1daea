/*
 * Spin control that turns a held mouse button into a stream of Change events that repeat faster
 * over time. MouseDown picks a direction from which half of the control was pressed, fires one
 * step at once and starts clickTimer. Each tick calls Clicker, which adds the direction to the
 * public value, counts the step and lets Change handlers cancel or retune the next interval.
 * MouseUp clears the direction and stops the timer, and Paint draws both triangles with the
 * pressed one moved onto its shadow.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Solrenor.Controls
{
	/// <summary>
	/// Description of SpinButton.
	/// </summary>
	public class SpinButton : UserControl
	{
		private System.ComponentModel.IContainer components;
		
		Color colorMouseOver = Color.Black;
		Color colorDisabled = Color.Gray;
		Color colorNormal = Color.Black;
		Color colorShadow = Color.Gray;
		Color colorDown = Color.White;
		
		/// <summary>
		/// Repeat pacing in ms: the first repeat waits 800, later ones 400, and once more than 5
		/// steps have fired, 100.
		/// </summary>
		int intervalFirstRepeat = 800;
		int intervalNextRepeat = 400;
		int intervalFastRepeat = 100;
		int countFastStart = 5;
		
		Timer clickTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Height of the gap between the two arrows. Paint sets it and MouseDown reads it, so a
		/// press uses the value from the last paint.
		/// </summary>
		float seperation = 0;
		
		/// <summary>
		/// +1 while the up arrow is held, -1 for down, 0 when idle.
		/// </summary>
		int direction = 0;
		int count = 0;
		
		public int value = 0;
		
		/// <summary>Inform about repeat action.</summary>
		[Category("Action"),Description("Fires when the associated value should change.")]
		public event System.EventHandler<SpinEventArgs> Change;
			
		public SpinButton()
		{
			InitializeComponent();
			clickTimer.Tick += new EventHandler( this.Clicker );
		}
		
		/// <summary>Clean up any resources being used.</summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)  {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void Clicker( Object sender, EventArgs e )
		{
			if( direction == 0 ) {
				clickTimer.Enabled = false;
				count = 0;
				return;
			}
			
			// move value
			value += direction;
						
			// count is incremented first, so steps 1 to 5 offer 400 ms and step 6 onward offers
			// 100 ms.
			int interval = (++count > countFastStart) ? intervalFastRepeat : intervalNextRepeat ;
				
			SpinEventArgs args = new SpinEventArgs( direction, count, interval );
			if (Change != null) {
				Change( this, args );
			}

			// A handler may set Cancel to stop repeating, or change NextInterval, which becomes
			// the timer's interval for the next step.
			if( args.Cancel ) {
				clickTimer.Enabled = false;
			}

			interval = args.NextInterval;
			clickTimer.Interval = interval;
		}

		private void DrawUpTriangle( Graphics gfx, Rectangle bounds, Brush brush, int offset )
		{
			// offset means bottom or right edge is 1 less than width or height otherwise we get cutoff
			PointF[] pts = new PointF[3];
			// The apex is at the top centre and the base runs across the middle, raised by half
			// the separation. DrawDownTriangle mirrors this below the gap.
			pts[0] = new PointF( bounds.Left + bounds.Width/2,	bounds.Top );
			pts[1] = new PointF( bounds.Left,					bounds.Top + bounds.Height/2 - seperation/2 );
			pts[2] = new PointF( bounds.Left + bounds.Width,	bounds.Top + bounds.Height/2 - seperation/2 );
			if (offset != 0) {
				gfx.TranslateTransform( offset, offset );
			}
			gfx.FillPolygon( brush, pts );
			// Clears the offset shift so the next triangle starts untranslated.
			gfx.ResetTransform();
		}

		private void DrawDownTriangle( Graphics gfx, Rectangle bounds, Brush brush, int offset )
		{
			PointF[] pts = new PointF[3];
			pts[0] = new PointF( bounds.Left + bounds.Width/2,	bounds.Top + bounds.Height );
			pts[1] = new PointF( bounds.Left,					bounds.Top + bounds.Height/2 + seperation/2 );
			pts[2] = new PointF( bounds.Left + bounds.Width,	bounds.Top + bounds.Height/2 + seperation/2 );
			if (offset != 0) {
				gfx.TranslateTransform( offset, offset );
			}
			gfx.FillPolygon( brush, pts );
			gfx.ResetTransform();
		}
		
		private void SpinButton_Paint( object sender, PaintEventArgs e )
		{
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
			// With the default 15×20 size: shadowOffset 1, seperation 3 and bounds 13×18, leaving
			// room for the shifted shadow.
			int shadowOffset = Height / 12;
			seperation = ( this.Height / 6 );
			Rectangle bounds = new Rectangle( 0, 0, Width - ( 1 + shadowOffset ), Height-( 1 + shadowOffset ) );
			
			using( Brush brushShadowUp = new SolidBrush( colorShadow ) ) {
				using( Brush brushShadowDown = new SolidBrush( colorShadow ) ) {
					DrawUpTriangle( e.Graphics, bounds, brushShadowUp, shadowOffset );
					DrawDownTriangle( e.Graphics, bounds, brushShadowDown, shadowOffset );
				}
			}
			
			using( SolidBrush brushTextUp = new SolidBrush( colorNormal ) ) {
				using( SolidBrush brushTextDown = new SolidBrush( colorNormal ) ) {
					// The pressed arrow is shifted by the shadow offset so it covers its shadow
					// and looks pushed in.
					DrawUpTriangle( e.Graphics, bounds, brushTextUp, (direction > 0) ? shadowOffset : 0 );
					DrawDownTriangle( e.Graphics, bounds, brushTextDown, (direction < 0) ? shadowOffset : 0 );
				}
			}
		}
		
		private void SpinButton_MouseDown( object sender, MouseEventArgs e )
		{
			int oldDirection = direction;

			// With Height 20 and seperation 3, the up half is y < 8.5 and the down half is y >
			// 11.5. A press in the gap leaves direction as it was.
			if( e.Y < (Height/2 - seperation/2)) {
				direction = 1;
			} else if( e.Y > (Height/2 + seperation/2)) {
				direction = -1;
			}
			
			// Clicker fires the first step at once. Its interval is then overwritten with
			// intervalFirstRepeat, so the first repeat waits 800 ms.
			if (oldDirection != direction) {
				if (direction != 0) {
					Clicker( sender, e );
					clickTimer.Interval = intervalFirstRepeat;
					clickTimer.Enabled = true;
				}
				this.Invalidate();
			}
		}
		
		private void SpinButton_MouseUp( object sender, MouseEventArgs e )
		{
			if( direction != 0 ) {
				direction = 0;
				count = 0;
				clickTimer.Enabled = false;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Initialise.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "SpinButton";
			this.Size = new System.Drawing.Size(15, 20);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.SpinButton_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SpinButton_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SpinButton_MouseUp);
			this.ResumeLayout(false);
		}
	}// class SpinButton
	
	/// <summary>Arguments passed in repeat event.</summary>
	public class SpinEventArgs : EventArgs
	{
		int direction = 0;
		int count = 0;
		
		/// <summary>
		/// direction is +1 or -1, count is the step number starting at 1, and next is the interval
		/// Clicker suggests for the following step.
		/// </summary>
		public SpinEventArgs( int direction, int count, int next )
		{
			this.direction = direction;
			this.count = count;
			NextInterval = next;
			Cancel = false;
		}
		public int NextInterval { get; set; }
		public bool Cancel { get; set; }
		public int Direction { 
			get { return direction; }
		}
		public int Count { 
			get { return count; }
		}
	}// class SpinEventArgs
}// namespace Solrenor.Controls
