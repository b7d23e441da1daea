/*
 * Draws a clock that shows a held DateTime in one of two ways: an analog face with hands and an
 * AM/PM marker, or digital 12- or 24-hour text, with the date written underneath in both. OnResize
 * works out faceRect, dateRect and a scaled timeFont from the control's size and font. OnPaint
 * reads that layout and rebuilds the cached face bitmap through UpdateFace only while dirtyFace is
 * set, then draws the hands or the time text over it. A WinForms timer either re-reads the local
 * or UTC clock or moves the held time on by one second per tick, and each tick invalidates the
 * control. Clicking cycles through the display modes.
 */
using ResHelpers;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Solrenor.Controls
{
	public class ClockControl : UserControl
	{
		private IContainer components;
		/// <summary>Location and dimensions of the clock face.</summary>
		private Rectangle faceRect  = new Rectangle();
		/// <summary>Location and dimensions of the date text.</summary>
		private Rectangle dateRect  = new Rectangle();
		/// <summary>Clock Face cached into bitmap.</summary>
		private Bitmap face = null;
		/// <summary>Large Font to fit clock.</summary>
		private Font timeFont = null;
		/// <summary>Markers for each hour.</summary>
		private bool drawnumerals = false;

		/// <summary>Show analog clock face.</summary>
		private bool analog = false;
		/// <summary>Show 24 hour time.</summary>
		private bool time24 = false;
		
		/// <summary>Colour of background.</summary>
		private Color colorBackground = Color.White;
		/// <summary>Colour of face digits.</summary>
		private Color colorDigits = Color.FromArgb( 20, 20, 20 );
		/// <summary>Colour of face border.</summary>
		private Color colorBorder = Color.FromArgb( 50, 50, 50 );
		/// <summary>Colour of face border fade.</summary>
		private Color colorBevel = Color.FromArgb( 180, 80, 80, 80 );
		
		/// <summary>Colour of Hour Hand.</summary>
		private Color colorHandHour = Color.Black;
		/// <summary>Colour of Minute Hand.</summary>
		private Color colorHandMinute = Color.Gray;
		/// <summary>Colour of seconds Hand.</summary>
		private Color colorHandSecond = Color.Red;

		/// <summary>Width of face border bevil in degrees.</summary>
		private uint maskAngle = 2; 
		/// <summary>The design has changes, need to redraw.</summary>
		private bool dirtyFace = true;
		
		/// <summary>Vertical space between clock and date.</summary>
		private double vSpace = 1;
		/// <summary>Horizontal space between clock and indicator</summary>
		private double hSpace = 1;

		/// <summary>Tick mode for the control.</summary>
		private AutotickMode autoTick = AutotickMode.None;
		/// <summary>The Time being displayed.</summary>
		private DateTime time;
		/// <summary>Tick control for increments.</summary>
		private System.Windows.Forms.Timer tick = new System.Windows.Forms.Timer();

		private ResHelper F = new ResHelper("[find]SharedControls", true);
		
		
		/// <summary>Constructor.</summary>
		public ClockControl()
		{
			// Double buffering keeps the repaint that happens once a second from flickering.
			DoubleBuffered = true;
			InitializeComponent();
			time = DateTime.Now;
			tick.Tick += new EventHandler(this.tick_Tick);
			// The first tick comes one second after start. The Time setter shortens this gap so
			// ticks land on whole seconds of the time it was given.
			tick.Interval = 1000;
			faceRect = new Rectangle();
		}
		
		/// <summary>Clean up any resources being used.</summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				// The control owns the timer, the cached face bitmap and the scaled font, so all
				// three are released here.
				tick.Stop();
				tick.Dispose();
				if (face != null) {
					face.Dispose();
				}
				if (timeFont != null) {
					timeFont.Dispose();
				}
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Initialise the control.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.Name = "ClockControl";
			
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// Start autotick
		/// </summary>
		protected override void OnLoad( EventArgs e )
		{
			// Before starting the timer, the held time is synced to the chosen clock so the first
			// paint is current. Advance keeps whatever Time was set.
			if (AutoTick != AutotickMode.None) {
				if (autoTick == AutotickMode.Local) {
					time = DateTime.Now;
				} else if (autoTick == AutotickMode.UTC) {
					time = DateTime.UtcNow;
				}
				tick.Start();
			} else {
				tick.Stop();
			}
			// Layout needs the window handle and the final font, so it is worked out again at load
			// before the first paint.
			OnResize(e);
			base.OnLoad(e);
		}

		[Category("Clock"),Description("Initial Display Mode."),DefaultValue(FaceMode.Digital)]
		public ClockControl.FaceMode DisplayMode
		{
			set {
				// The getter reports Analog whenever analog is set, so each case writes both flags
				// to keep the pair in one of three states.
				switch( value ) {
					case FaceMode.Analog :
						analog = true;
						time24 = false;
						break;
					case FaceMode.Digital24 :
						analog = false;
						time24 = true;
						break;
					case FaceMode.Digital :	default :
						analog = false;
						time24 = false;
						break;
				}
				dirtyFace = true;
				this.Invalidate();
			}
		    get
		    {
		    	if (analog) {
		    		return FaceMode.Analog;
		    	}
		    	if (time24) {
		    		return FaceMode.Digital24;
		    	}
		    	return FaceMode.Digital;
		    }
		}

		[Category("Clock"),Description("Determines whether the Numerals are drawn on the clock face."),DefaultValue(false)]
		public bool DrawNumerals
		{
			set { drawnumerals = value; dirtyFace = true; this.Invalidate(); }
			get { return drawnumerals; }
		}

		[Category("Clock"),Description("The colour of the clock face digits.")]
		public Color DigitsColor
		{
		    get {
		    	return colorDigits;	
		    }
		    set {
				colorDigits = value;
				dirtyFace = true;
				Invalidate();
		    }
		}

		[Category("Clock"),Description("The colour of the clock face border.")]
		public Color BorderColor
		{
		    get {
		    	return colorBorder;	
		    }
		    set {
				colorBorder = value;
				dirtyFace = true;
				Invalidate();
		    }
		}

		[Category("Clock"),Description("The colour of the clock face bevel (fade).")]
		public Color BevelColor
		{
		    get {
		    	return colorBevel;	
		    }
		    set {
				colorBevel = value;
				dirtyFace = true;
				Invalidate();
		    }
		}

		[Category("Clock"),Description("The colour of the hour hand.")]
		public Color HourHandColor
		{
		    get {
		    	return colorHandHour;	
		    }
		    set {
				colorHandHour = value;
				dirtyFace = true;
				Invalidate();
		    }
		}
		[Category("Clock"),Description("The colour of the minute hand.")]
		public Color MinuteHandColor
		{
		    get {
		    	return colorHandMinute;	
		    }
		    set {
				colorHandMinute = value;
				// No dirtyFace here. DrawHands draws the hands fresh on every paint and they are
				// not cached in the face bitmap, so a repaint is enough.
				Invalidate();
		    }
		}
		[Category("Clock"),Description("The colour of the second hand.")]
		public Color SecondHandColor
		{
		    get {
		    	return colorHandSecond;	
		    }
		    set {
				colorHandSecond = value;
				Invalidate();
		    }
		}

		[Category("Clock"),Description("The background colour of the analogue clock face.")]
		public Color BackgroundColor
		{
		    get {
		    	return colorBackground;	
		    }
		    set {
				colorBackground = value;
				dirtyFace = true;
				Invalidate();
		    }
		}
		
		[Category("Clock"),Description("The width of the face bevil in degrees.")]
		public uint BevilWidth
		{
			get { return maskAngle; }
			set { maskAngle = value; dirtyFace = true; this.Invalidate(); }
		}

		[Category("Clock"),Description("The auto tick mode used by the clock."),DefaultValue(AutotickMode.None)]
		public ClockControl.AutotickMode AutoTick
		{
			get { return autoTick; }
			set {
				// Only a real change touches the timer. The held time is not resynced here, so
				// switching to Local or UTC shows the new clock from the next tick on.
				if (autoTick != value) {
					autoTick = value;
					if (autoTick != AutotickMode.None) {
						tick.Start();
					} else {
						tick.Stop();
					}
				}
			}
		}

		[Category("Clock"),Description("The time displayed by the clock.")]
		public DateTime Time
		{
			get { return time; }
			set {
				time = value;
				tick.Stop();
				// Lines the next tick up with the next whole second of the new time. For example,
				// a value at .250 s gives a first interval of 750 ms, and tick_Tick then puts the
				// interval back to 1000 ms.
				tick.Interval = 1000 - time.Millisecond;
				if (autoTick != AutotickMode.None) {
					tick.Start();
				}
				this.Invalidate();
			}
		}
				
		private void tick_Tick( Object sender, EventArgs e )
		{
			tick.Interval = 1000;
			// Any mode other than Local or UTC adds exactly one second per tick, so the shown time
			// follows the timer and not the system clock.
			if (autoTick == AutotickMode.Local) {
				time = DateTime.Now;
			} else if (autoTick == AutotickMode.UTC) {
				time = DateTime.UtcNow;
			} else {
				// advance
				time += TimeSpan.FromSeconds( 1 );
			}
			this.Invalidate();
		}
		
		private static double deg_rad( double degrees )
		{
			return degrees * Math.PI / 180.0;
		}
		
		/// <summary>
		/// Maps an angle a (degrees clockwise from twelve) and an inset e to a pixel inside the
		/// face bitmap. The distance from the centre is (90 - e)/91 of the radius, so e = 0 is just
		/// inside the rim and e near 90 is the centre. Example: a faceRect.Width of 102 gives
		/// radius 50, so a = 90, e = 0 gives 50 + 50·90/91 ≈ 99.45.
		/// </summary>
		private float x( double a, double e )
		{
		    double radius = (faceRect.Width - 2) / 2.0;
		    double XPos = Math.Sin(deg_rad(a)) * ((90 - e) / 91) * radius + radius;
		    return (float)XPos;
		}

		/// <summary>
		/// Same mapping on the vertical axis. The cosine is negated because screen y grows
		/// downward, so a = 0, e = 0 with radius 50 gives about 0.55, the top of the face. Both
		/// results are relative to the bitmap.
		/// </summary>
		public float y( double a, double e )
		{
		    double radius = (faceRect.Height - 2) / 2.0;
		    double YPos = -Math.Cos(deg_rad(a)) * ((90 - e) / 91) * radius + radius;
		    return (float)YPos;
		}
		
		/// <summary>
		/// Renders the parts of the analog face that don't move (background disc, border, bevel
		/// fade, and hour ticks or numerals) into a new bitmap the size of faceRect, disposing the
		/// one it replaces.
		/// </summary>
		private void UpdateFace()
		{
			if (face != null) {
				face.Dispose();
			}
			face = new Bitmap( faceRect.Width, faceRect.Height );
			using( Graphics graf = Graphics.FromImage( face ) ) {
				Pen penBorder = new Pen( colorBorder );
				Brush brushDigits = new SolidBrush( colorDigits );
				Pen penDigits = new Pen( colorDigits );
				penBorder.Width = 2.0f;
				// The ellipse is 2 px smaller than the bitmap to leave room for the 2 px border
				// pen.
				Rectangle rectangle = new Rectangle( 0, 0, faceRect.Width - 2, faceRect.Height - 2);
				graf.SmoothingMode = SmoothingMode.HighQuality;
				graf.FillRectangle(System.Drawing.Brushes.Transparent, 0, 0, faceRect.Width, faceRect.Height);
				
			   	// When the background is transparent the fill is skipped, so whatever is behind
			   	// the control shows through the face.
			   	if (colorBackground != Color.Transparent) {
					using( SolidBrush background = new SolidBrush( colorBackground ) ) {
						// back
						graf.FillEllipse( background, rectangle );
					}
				}
				
				//Text Rendering
				graf.TextRenderingHint = TextRenderingHint.AntiAlias;
			
				graf.DrawEllipse( penBorder, rectangle );
				
				//Draw bezel edge.
				if( maskAngle > 0 ) {
					graf.DrawEllipse( penBorder, rectangle );
					// maskAngle/90 sets where the fade ends, as a fraction of the way from rim
					// (blend position 0) to centre (1). With the default 2 this is about 0.022,
					// giving stops at 0, 0.012, 0.032 and 1. The border colour at the rim blends
					// into the bevel colour and turns transparent just inside it.
					double angle = maskAngle / 90.0;
					using( GraphicsPath path = new GraphicsPath() ) {
						path.AddEllipse( rectangle );
						using( PathGradientBrush brushShadow = new PathGradientBrush( path ) ) {
							ColorBlend blend = new ColorBlend(4);
							blend.Colors = new Color[] { colorBorder, colorBevel, Color.Transparent, Color.Transparent };
							blend.Positions = new float[] { 0f, (float)(angle - 0.01), (float)(angle + 0.01), 1f };
							brushShadow.CenterPoint = new PointF( rectangle.Width / 2.0f, this.Bounds.Height / 2.0f );
							brushShadow.InterpolationColors = blend;
								
							graf.FillRectangle( brushShadow, rectangle );
						}
					}
				}

				// When the bevel is wider than 3, ticks reach just past it; otherwise they use a
				// fixed inset of 8.
				double tickLength = maskAngle > 3 ? ( (double)maskAngle) + 0.1 : 8;
				
				// Twelve positions at 30° steps from 0 to 330. Each label is i/30, so the top
				// reads 0 and the rest read 1 to 11, each centred on its measured size at inset 9.
				for (double i = 0; i <= 360 - 30; i = i + 30) {
					if (drawnumerals) {
						string numeral = string.Format( "{0}", (int)i / 30 );
						SizeF numeralSize = graf.MeasureString( numeral, this.Font );
						graf.DrawString( numeral, this.Font, brushDigits, x( i, 9d ) - (numeralSize.Width / 2), y( i, 9 ) - (numeralSize.Height / 2) );
					} else {
						graf.DrawLine( penDigits, x( i, 0.0 ), y( i, 0 ), x( i, tickLength), y( i, tickLength ) );
					}
				}
				
				brushDigits.Dispose();
				penBorder.Dispose();
				penDigits.Dispose();
			}
		}
		
		private void DrawHands( Graphics ctx )
		{
			// Converts the time to degrees clockwise from twelve: 6° per second or minute, and 30°
			// per hour on a 12-hour dial.
			float S = time.Second * 6.0f;
			float M = time.Minute * 6.0f;
			float H = ((time.Hour >= 12 ? time.Hour - 12 : time.Hour) * 30.0f);
			
			// The hour hand also moves half a degree per minute, using integer division. For
			// example, 15:31 gives 90 + 15 = 105°.
			H += time.Minute / 2;
			using( Pen penDigits = new Pen( colorHandHour ) ) {
			   	// Each hand runs from its inset (25 for the hour, 15 for the minute, 5 for the
			   	// second) to just short of the centre, so a smaller inset makes a longer hand.
			   	// faceRect's offset is added because x and y are relative to the bitmap.
			   	ctx.DrawLine( penDigits, faceRect.X + x(	H,  25), faceRect.Y + y( H , 25), faceRect.X + x( H , 90 - 0.1), faceRect.Y + y( H , 90 - 0.1) );
			}
			
			using( Pen penDigits = new Pen( colorHandMinute) ) {
			   	ctx.DrawLine( penDigits, faceRect.X + x(	M, 15), faceRect.Y + y( M , 15), faceRect.X + x( M , 90 - 0.1), faceRect.Y + y( M , 90 - 0.1 ) );
			}
		    
			using( Pen penDigits = new Pen( colorHandSecond  ) ) {
		        ctx.DrawLine( penDigits, faceRect.X + x(	S,  5), faceRect.Y + y( S , 5 ), faceRect.X + x( S , 90 - 0.1), faceRect.Y + y( S , 90 - 0.1 ) );
			}
		}
		
		/// <summary>
		/// Paint the control.
		/// </summary>
		protected override void OnPaint( PaintEventArgs e )
		{
			e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
			string timeString = null;
				
			if (analog) {
				if (dirtyFace) {
					UpdateFace();
					dirtyFace = false;
				}
			    e.Graphics.DrawImage( face, faceRect.X, faceRect.Y );
				DrawHands( e.Graphics );

			} else {
				if (time24) {
					timeString = time.ToString( "H:mm:ss" );
				} else {
					timeString = time.ToString( "T" );
				}
			}
			
			// Date
		    String dateString = time.ToString( "dd MMM yyyy" );
		    // The date is measured in this.Font on every paint. Its width sets dateRect, and its
		    // height also centres the AM/PM marker, which is drawn in the same font.
		    SizeF dateSize = e.Graphics.MeasureString( dateString, this.Font );
		    dateRect.Width = (int)( 0.9 + dateSize.Width );
		    using( SolidBrush brushDigits = new SolidBrush( this.ForeColor ) ) {
		    	if (analog) {
			    	if (time.Hour >= 12) {
			    		// The marker sits hSpace to the right of the face, centred vertically on
			    		// it.
			    		e.Graphics.DrawString( F.S( "time.indicatior.afternoon", "PM" ), this.Font, brushDigits, (float)(int)((0.5 + faceRect.Right + hSpace)), (float)(faceRect.Top + (faceRect.Height / 2 - dateSize.Height / 2)));
			    	} else  {
			    		e.Graphics.DrawString( F.S( "time.indicatior.morning", "AM" ), this.Font, brushDigits, (float)(int)((0.5 + faceRect.Right + hSpace)), (float)(faceRect.Top + (faceRect.Height / 2 - dateSize.Height / 2)));
			    	}
			    	// In analog mode the date is centred under the face; in digital mode it is
			    	// centred under the whole control.
			    	dateRect.X = (int)(faceRect.Left + 0.5 + ((faceRect.Width / 2.0) - (dateSize.Width / 2.0f)));
		    	} else {
			    	SizeF timeSize = e.Graphics.MeasureString( timeString, timeFont );
			    	// The digital time is drawn in the scaled timeFont, centred across the control
			    	// and vertically within faceRect's band.
			    	e.Graphics.DrawString( timeString, timeFont, brushDigits, (Width / 2) - (timeSize.Width / 2.0f), (float)(faceRect.Top + (faceRect.Height / 2 - timeSize.Height / 2)));
			    	dateRect.X = (int)(0.5 + ((Width / 2) - (dateSize.Width / 2.0f)));
		    	}
		    	e.Graphics.DrawString( dateString, this.Font, brushDigits, dateRect.Location );
		    }

		    base.OnPaint( e );
		}
		
		/// <summary>
		/// Enable to change appearance.
		/// </summary>
		protected override void OnClick( EventArgs e )
		{
			// Cycles Analog → Digital → Digital24 → Analog.
			if (analog) {
				analog = false;
				time24 = false;
			} else if (time24) {
				analog = true;
				time24 = false;
			} else {
				analog = false;
				time24 = true;
			}
			Invalidate();
			base.OnClick( e );
		}
		
		/// <summary>
		/// Resize the control on change of dimensions.
		/// </summary>
		protected override void OnResize( EventArgs e )
		{
			SizeF dateSize;
			SizeF indSize;
			SizeF timeSize;
			
			// A Graphics on the control's window needs its handle. Below, only the heights of
			// dateSize, the width of indSize and the size of timeSize are used.
			using (Graphics G = Graphics.FromHwnd( this.Handle )) {
				dateSize = G.MeasureString( new DateTime(2027, 12, 21).ToString( "dd MMMM yyyy" ), this.Font );
				indSize  = G.MeasureString( F.S( "time.indicatior.morning", "AM" ), this.Font );
				timeSize = G.MeasureString( time.ToString( "T" ), this.Font );
			}
			
			// Calc view	    
			this.vSpace = dateSize.Height / 2.0f;
			this.hSpace = this.vSpace;
			
			// Example: Height 200 with a date height of 16 and a bottom margin of 3 gives vSpace
			// 8, so the face is 200 - (int)(0.5 + 27) = 173 px square.
			faceRect.Height = this.Height - (int)( 0.5 + ( dateSize.Height + vSpace + Margin.Bottom ));
			faceRect.Width = faceRect.Height;
			
		    // If the face would leave less than twice the marker width across, it is shrunk so the
		    // AM/PM text still fits.
		    if (faceRect.Width > ( this.Width - indSize.Width * 2 )) {
		    	faceRect.Width = (int)( this.Width - ( indSize.Width * 2 ) );
		    	faceRect.Height = faceRect.Width;
		    }
		    // A face smaller than one pixel cannot be held in a bitmap.
		    if (faceRect.Width < 1) {
		    	faceRect.Width = 1;
		    	faceRect.Height = 1;
		    }
		    
		    faceRect.Y = Margin.Top;
		    // Centres the face together with a strip twice the marker width wide, so the face's
		    // centre sits one marker width left of the control's centre.
		    faceRect.X = (int)(0.5 + ( ( this.Width / 2 ) - ( faceRect.Width + ( indSize.Width * 2 ) ) / 2 ));
		    
		    // clock face
		    double adj = (faceRect.Height/ timeSize.Height);
		    // Steps the scale down by 0.1 until the scaled text fits between the horizontal
		    // margins. For example, a face 100 high and text 80×20 start at 5; with 300 px of room
		    // the scale drops to about 3.7 (80 × 3.7 = 296).
		    while (adj > 0 && (timeSize.Width * adj) > (this.Width - Margin.Horizontal)) {
		    	adj -= 0.1;
		    }
		    
		    if (timeFont != null) {
		    	timeFont.Dispose();
		    }
		    
		    // The font is only ever scaled up. If the text already fits at the base size (adj ≤
		    // 1), a regular-style copy of the control's font is used.
		    if( adj > 1.0 ) {
				// clock bitmap doesn't cover clock so adjust to fit.
				timeFont = new Font( Font.FontFamily, (float)(Font.Size * (adj )), Font.Style);
			} else {
				// clock bitmap covers face so us that size
			    timeFont = new Font( Font, FontStyle.Regular );
			}
		    // The date line is anchored to the bottom, above the bottom margin.
		    dateRect.Y = (int)(0.5 + (this.Height-(dateSize.Height + Margin.Bottom)));
		    dateRect.Height = (int)(0.5 + dateSize.Height);
				
			dirtyFace = true;
			this.Invalidate();
			base.OnResize( e );
		}
		
		/// <summary>Clock Face Mode.</summary>
		public enum FaceMode
		{
			Analog = 0,
			Digital = 1,
			Digital24 = 2
		}// enum FaceMode
		
		/// <summary>How to tick the clock.</summary>
		public enum AutotickMode
		{
			/// <summary>
			/// None stops the timer. Advance counts on from the set Time by one second per tick.
			/// Local and UTC re-read the system clock on each tick.
			/// </summary>
			None = 0,
			Advance = 1,
			Local = 2,
			UTC = 3
		}// AutotickMode
		
	}// class ClockControl
}// namespace Solrenor.Controls
