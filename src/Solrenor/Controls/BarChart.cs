/*
 * Draws a horizontally scrolling bar chart of satellite signal levels, one fixed-width slot per
 * satellite, with the satellite number under each bar and the level above it. A caller sizes it
 * with Initialize, fills slots with SetHeight, then repaints with Resume or SetGoodSignalLevel.
 * OnPaint lays out the bars and a scroll bar from the pixel offset and records the chart band and
 * scroll-bar rectangles. The mouse handlers hit-test against those recorded rectangles, so hover
 * and dragging follow the last paint. Hover changes raise BarSelectionChanged, and dragging the
 * handle changes only the offset, from which the next paint redraws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using System.Linq;
namespace Solrenor.Controls
{
    [ToolboxItem(true)]
    internal class BarChart : UserControl
    {
        /// <summary>
        /// Data for one slot: satellite number, constellation code, signal level, used flag and
        /// hover state. OnPaint reads the fields directly and OnMouseMove sets amFocused.
        /// </summary>
        class SatData
        {
            internal double mySignalLevel;
            internal const double barHeight = 105;
            internal int mySatNumber;
            internal bool amFocused;
            private Control parent;
            public bool GetFocused
            {
                get
                {
                    return amFocused;
                }
            }
            public int SatNumber
            {
                get
                {
                    return mySatNumber;
                }
            }
            /// <summary>
            /// OnPaint leaves a slot blank when it is not used and has a zero level or a zero
            /// satellite number; other unused slots get the not-used colour.
            /// </summary>
            internal bool myIsUsed = true; // use flag, set from sat log

            /// <summary>
            /// OnPaint compares this with the GLONASS and GPS codes of
            /// Comms.GPSSatellite.Constellation; any other value gets the third palette.
            /// </summary>
            internal int myConstellation = 1;

            public SatData(Control parent)
            {
                this.parent = parent;
            }
            /// <summary>
            /// Stores all four values without repainting; they appear after the next Invalidate,
            /// such as the one in Resume.
            /// </summary>
            public void SetHeight(int SatNumber, int constellation, double signal, bool IsUsed)
            {
                myIsUsed = IsUsed;
                this.mySatNumber = SatNumber;
                this.mySignalLevel = signal;
                this.myConstellation = constellation;
            }
        }
        /// <summary>
        /// Raised from OnMouseMove when the hovered bar changes, including when the pointer leaves
        /// every bar.
        /// </summary>
        public event EventHandler<BarSelectionChangedArgs> BarSelectionChanged;
        #region Private fields.
        /// <summary>
        /// Slots in display order; when the offset is zero, index 0 is drawn at the left edge.
        /// </summary>
        private List<SatData> MyBars = new List<SatData>();
        /// <summary>
        /// Slot width in pixels, set by CalculateBarWidth; drawing and hit testing both step by it.
        /// </summary>
        private float barWidth = 20;
        /// <summary>
        /// A level equal to this fills the whole bar area, so a level of 30 draws at half height.
        /// </summary>
        internal double maxSignalLevel = 60;
        /// <summary>
        /// Used satellites with a level below this threshold get the low-signal colour.
        /// </summary>
        internal double goodSignalLevel = 35;
        /// <summary>
        /// chTop and chHeight are written by OnPaint and read by OnMouseMove; they stay zero until
        /// the first paint, so no bar can be hovered before then.
        /// </summary>
        private float chTop;
        private float chHeight;
        /// <summary>
        /// Horizontal scroll in pixels, kept between zero and OffsetMax; each slot is drawn at its
        /// index times barWidth minus this.
        /// </summary>
        private int offset;
        private bool scrollBarGrab;
        private bool scrollBarHighlite;
        /// <summary>
        /// mouseDownOffset and mouseDownPoint are the offset and pointer position captured when a
        /// drag starts; every drag move is measured from them.
        /// </summary>
        private int mouseDownOffset;
        private Point mouseDownPoint;
        /// <summary>
        /// Track and grab rectangles from the last paint. Their widths are zeroed when all slots
        /// fit, so Contains returns false and no highlight or drag starts.
        /// </summary>
        private Rectangle scrollBarExtent;
        private Rectangle scrollBarHandle;
        private System.ComponentModel.IContainer components;
        #endregion
        /// <summary>
        /// When set, OnPaint writes two centred red lines over the chart; the bars are still drawn
        /// beneath them.
        /// </summary>
        public bool GPSDisabled { get; set; }
        /// <summary>
        /// Each constellation has its own good-signal, low-signal and not-used colours; the
        /// constructor replaces the GPS and GLONASS good and low colours.
        /// </summary>
        Color GPS_GoodSigColor = Color.FromArgb(0xdf, 0xe2, 0xe3);
        Color GPS_LowSigColor = Color.FromArgb(0x9b, 0xa7, 0xaa);
        Color GPS_NotUsedColor = Color.FromArgb(0xdf, 0xe2, 0xe3);

        Color GLONASS_GoodSigColor = Color.FromArgb(0x79, 0x47, 0x64);
        Color GLONASS_LowSigColor = Color.FromArgb(0xc0, 0xaa, 0xb7);
        Color GLONASS_NotUsedColor = Color.FromArgb(0xdf, 0xe2, 0xe3);

        Color Other_GoodSigColor = Color.FromArgb(0x09, 0x9d, 0xdd);
        Color Other_LowSigColor = Color.FromArgb(0xb4, 0xf7, 0xfc);
        Color Other_NotUsedColor = Color.FromArgb(0xdf, 0xe2, 0xe3);


        /// <summary>
        /// OnPaint overwrites these three with the palette of each bar before drawing it.
        /// </summary>
        Color GoodSigColor = Color.FromArgb(0xdf,0xe2,0xe3);//fill for bars wit sig level over 35 dB
        Color LowSigColor = Color.FromArgb(0x9b,0xa7,0xaa);//fill for bars containing sats used in timing solution with sig level below 35 dB
        Color NotUsedColor = Color.FromArgb(0xdf,0xe2,0xe3); //fill for bars containing SATs not used in timing solution

        Color HighliteColor = Color.FromArgb(0xff,0xa9,0x28);//fill for highlited bars - in mouse hover sattellite selection


        #region Instalization.
        public BarChart()
        {
            this.InitializeComponent();
            // Only the red, green and blue parts of the brand colours are copied, so the results
            // are fully opaque whatever the brand alpha.
            GPS_GoodSigColor = Color.FromArgb(ApplicationBranding.Branding.ColorBrand.R, ApplicationBranding.Branding.ColorBrand.G, ApplicationBranding.Branding.ColorBrand.B);
            GPS_LowSigColor = Color.FromArgb(ApplicationBranding.Branding.ColorBrandLight.R, ApplicationBranding.Branding.ColorBrandLight.G, ApplicationBranding.Branding.ColorBrandLight.B);

            GLONASS_GoodSigColor = Color.FromArgb(ApplicationBranding.Branding.ColorGLONASS.R, ApplicationBranding.Branding.ColorGLONASS.G, ApplicationBranding.Branding.ColorGLONASS.B);
            GLONASS_LowSigColor = Color.FromArgb(ApplicationBranding.Branding.ColorGLONASSLight.R, ApplicationBranding.Branding.ColorGLONASSLight.G, ApplicationBranding.Branding.ColorGLONASSLight.B);

        }
        /// <summary>
        /// Appends LastBar empty slots to any existing ones and then sizes them. CalculateBarWidth
        /// divides by the slot count, so the list must not be empty at that point.
        /// </summary>
        public void Initialize(int LastBar)
        {
            for (int i = 0; i < LastBar; i++)
            {
                SatData bar;
                bar = new SatData(this);
                MyBars.Add(bar);
            }
            CalculateBarWidth();
        }

        public void SetGoodSignalLevel(double level)
        {
            goodSignalLevel = level;
            this.Invalidate();
        }

        /// <summary>
        /// index is one-based, so index 1 fills slot 0; zero, negative or past-the-end indexes are
        /// ignored. chan becomes the displayed satellite number.
        /// </summary>
        public void SetHeight(int index, int chan, int constellation, double signal, bool IsUsed)
        {
            if (index < 1 || index - 1 >= MyBars.Count) { return; }
            MyBars[index-1].SetHeight(chan, constellation, signal, IsUsed);
        }
        #endregion
        #region Public methods.
        internal void Suspend()
        {
        }

        /// <summary>
        /// This is the repaint step after a batch of SetHeight calls.
        /// </summary>
        internal void Resume()
        {
            this.Invalidate();
        }
        #endregion
        /// <summary>
        /// Splits the inner width evenly over the slots in integer division, then clamps the result
        /// between one and one and a half widths of "99." in the control font, so two-digit labels
        /// fit. Example: 580 px with no padding and 40 slots gives 14; if "99." measures 20 px, the
        /// width becomes 20. With 10 slots, 58 is cut to 30.
        /// </summary>
        private void CalculateBarWidth()
        {
            barWidth = (this.Width - this.Padding.Horizontal) / MyBars.Count;
            float width;
            // Reading this.Handle creates the window handle if it does not exist yet.
            using (Graphics g = Graphics.FromHwnd(this.Handle))
            {
                width = g.MeasureString("99.", this.Font).Width;
            }
            if (barWidth < width) { barWidth = width; }
            if (barWidth > width * 1.5) { barWidth = (float)(width * 1.5); }
        }

        /// <summary>
        /// The largest scroll: the width of the slots beyond those that fit whole in the control.
        /// </summary>
        private int OffsetMax
        {
            // Example: 40 slots of 20 px in a 580 px control fit 29 whole slots, so the maximum is
            // 11 × 20 = 220. The value is negative when all slots fit.
            get { return (int)((MyBars.Count - (int)Math.Floor((double)this.Width / barWidth)) * barWidth); }
        }

        protected override void OnResize(EventArgs e)
        {
            if (MyBars.Count > 0)
            {
                CalculateBarWidth();
                // A wider control can lower OffsetMax below the current offset; the offset is
                // clamped to it, or to zero when everything fits.
                if (offset > OffsetMax) { offset = Math.Max(0, OffsetMax); this.Invalidate(); }
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Hit-tests each visible slot against the band recorded by the last paint and updates
        /// hover flags and the scroll-bar highlight. While dragging, it also moves the offset. It
        /// repaints once if anything changed and raises BarSelectionChanged when the hovered bar
        /// changed.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            bool redraw = false;
            bool doRedrawEvent = false;
            int Channel = -1;
            // pos walks the slot left edges exactly as OnPaint does.
            float pos = 0 - offset;
            int index = -1;

            foreach (SatData bar in MyBars)
            {
                index++;
                // Slots entirely outside the view lose focus with a repaint but without raising
                // the event.
                if (pos + barWidth < 0 || pos > this.Width) { if (bar.amFocused) { redraw = true; } bar.amFocused = false; pos += barWidth; continue; }
                Rectangle rec = new Rectangle((int)pos, (int)this.chTop, (int)this.barWidth, (int)this.chHeight);
                if (rec.Contains(e.Location))
                {
                    if (!bar.amFocused) { redraw = true; doRedrawEvent = true; }
                    bar.amFocused = true;
                    // Channel is the zero-based slot index, unlike the one-based index taken by
                    // SetHeight.
                    Channel = index;
                }
                else
                {
                    if (bar.amFocused) { redraw = true; doRedrawEvent = true; }
                    bar.amFocused = false; ;
                }
                pos += barWidth;
            }

            if (scrollBarExtent.Contains(e.Location))
            {
                if (!scrollBarHighlite) { redraw = true; }
                scrollBarHighlite = true;
            }
            else
            {
                if (scrollBarHighlite) { redraw = true; }
                scrollBarHighlite = false;
            }
            if (scrollBarGrab)
            {
                // Drag handling. The handle position is never stored; only offset changes, and
                // OnPaint derives the handle from it.
                // Converts the mouse movement on the track into content pixels using the ratio of
                // total content width to track width. For example, 40 slots of 20 px is 800 px of
                // content on a 400 px track, so a 10 px drag scrolls 20 px.
                int ScrollBarOffset = (int)Math.Round((e.Location.X - mouseDownPoint.X) * (barWidth * MyBars.Count) / (double)this.scrollBarExtent.Width);
                // Measuring from the offset at mouse down keeps the handle under the pointer
                // without accumulated drift; the result is then clamped to 0..OffsetMax.
                int vOffset = mouseDownOffset + ScrollBarOffset;
                if (vOffset < 0) { vOffset = 0; }
                if (vOffset > OffsetMax) { vOffset = OffsetMax; }
                if (offset != vOffset) { redraw = true; offset = vOffset; }
            }

            if (redraw) { this.Invalidate(); }

            // When the pointer is over no visible slot, both Channel and SatNumber are -1.
            if (doRedrawEvent && this.BarSelectionChanged != null)
            {
                BarSelectionChangedArgs args = new BarSelectionChangedArgs();
                args.Channel = Channel;
                if (Channel > -1)
                {
                    args.SatNumber = MyBars[Channel].mySatNumber;
                }
                else
                {
                    args.SatNumber = -1;
                }
                this.BarSelectionChanged(this, args);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A drag starts only on the handle rectangle; pressing elsewhere on the track does not
            // move the view.
            if (scrollBarHandle.Contains(e.Location) && !scrollBarGrab)
            {
                mouseDownOffset = offset;
                mouseDownPoint = e.Location;
                scrollBarGrab = true;
                this.Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (scrollBarGrab)
            {
                // Releasing anywhere ends the drag, and the repaint drops the grab colour.
                scrollBarGrab = false;
                this.Invalidate();
            }
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            SmoothingMode vPreviousSmoothingMode = e.Graphics.SmoothingMode;
            System.Drawing.Text.TextRenderingHint vPreviousTextRenderingHint = e.Graphics.TextRenderingHint;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            float pos = 0 - offset;
            // The scroll track is 0.4 font heights tall, and the label band below the bar area is
            // twice that.
            float sbarH = (float)(this.Font.Height * 0.4);

            float barLabelsHeight = sbarH * 2;
            float barAreaHeight = this.Height - this.Padding.Bottom - barLabelsHeight;
            // Keeps 2.5 font heights free for the satellite number under each bar and the level
            // text above it.
            float barAreaHeightWithoutBarLabels = (float)(barAreaHeight - this.Font.Height * 2.5);
            Rectangle BackRect = new Rectangle(this.Padding.Left, (int)(barAreaHeight + sbarH / 2), this.Width - this.Padding.Horizontal, (int)sbarH);
            // Fraction of all slots that fit, using the visible slot count rounded to the nearest
            // whole number: 580 px of 20 px slots gives 29, and 29 of 40 is 0.725. Below 1, the
            // scroll bar is drawn.
            float ExtentOfView = (int)(this.Width / barWidth + 0.5) / (float)this.MyBars.Count;
            // Records the hit band for OnMouseMove, from the top padding to the bottom of the bar
            // area.
            this.chTop = this.Padding.Top;
            this.chHeight = barAreaHeight - chTop;
            if (ExtentOfView < 1)
            {
                scrollBarExtent = new Rectangle(BackRect.Location, BackRect.Size);
                using (Brush brush = new SolidBrush(GPS_NotUsedColor))
                { e.Graphics.FillRectangle(brush, BackRect); }
                int x = BackRect.Width;
                int sx = BackRect.X;
                // Handle width is the track width times the visible fraction, and its left edge
                // moves by offset times track width over content width. Example: a 580 px track,
                // 800 px of content and offset 220 move the edge by 160 (159.5 rounded) with width
                // 420, ending at 580.
                BackRect.Width = (int)(x * ExtentOfView);
                sx += (int)Math.Round(this.offset * this.scrollBarExtent.Width / (this.barWidth * this.MyBars.Count));
                // Trims the handle so it does not extend past the track width.
                if (sx + BackRect.Width > x) { BackRect.Width = x - sx; }
                BackRect.X = sx;
                // The grab rectangle spans the whole label band from the bottom of the bar area,
                // twice the drawn track height.
                scrollBarHandle = new Rectangle(sx, (int)barAreaHeight, BackRect.Width, (int)(sbarH * 2));
                // The handle uses the highlight colour while grabbed, the GPS good colour while
                // hovered and the GPS low colour otherwise.
                if (this.scrollBarGrab)
                {
                    using (Brush brush = new SolidBrush(HighliteColor))
                    { e.Graphics.FillRectangle(brush, BackRect); }
                }
                else if (this.scrollBarHighlite)
                {
                    using (Brush brush = new SolidBrush(GPS_GoodSigColor))
                    { e.Graphics.FillRectangle(brush, BackRect); }
                }
                else
                {
                    using (Brush brush = new SolidBrush(GPS_LowSigColor))
                    { e.Graphics.FillRectangle(brush, BackRect); }
                }
            }
            else
            {
                // Zero widths disable scroll-bar hover and dragging until the scroll bar is needed
                // again.
                this.scrollBarExtent.Width = 0;
                this.scrollBarHandle.Width = 0;
            }

            foreach (SatData bar in this.MyBars)
            {
                // Slots left of the view are skipped and the first slot past the right edge ends
                // the loop, so only visible slots are measured and drawn.
                if (pos + barWidth < 0) { pos += barWidth; continue; }
                if (pos > this.Width) { break; }

                // A blank slot still consumes its width, so later bars keep their positions.
                if ((bar.mySignalLevel == 0 || bar.mySatNumber == 0) && !bar.myIsUsed)
                    { pos += barWidth; continue; }

                if (bar.myConstellation == (int)Comms.GPSSatellite.Constellation.GLONASS)
                {
                    GoodSigColor = GLONASS_GoodSigColor;
                    LowSigColor = GLONASS_LowSigColor;
                    NotUsedColor = GLONASS_NotUsedColor;
                }
                else if (bar.myConstellation == (int)Comms.GPSSatellite.Constellation.GPS)
                {
                    GoodSigColor = GPS_GoodSigColor;
                    LowSigColor = GPS_LowSigColor;
                    NotUsedColor = GPS_NotUsedColor;
                }
                else
                {
                    GoodSigColor = Other_GoodSigColor;
                    LowSigColor = Other_LowSigColor;
                    NotUsedColor = Other_NotUsedColor;
                }

                SizeF sizeSatNumber = e.Graphics.MeasureString(String.Format("{0}", bar.mySatNumber), this.Font);
                PointF position = new PointF(0, 0);
                SizeF sizeSat = e.Graphics.MeasureString(String.Format("{0}", bar.mySignalLevel), this.Font);

                // Height is proportional to level over maxSignalLevel: in a 100 px area, level 30
                // of 60 gives 50 px. A zero level is drawn as a quarter-height outline.
                float height = (float)(barAreaHeightWithoutBarLabels * (bar.mySignalLevel / this.maxSignalLevel));
                if (bar.mySignalLevel == 0) { height = (float)(barAreaHeightWithoutBarLabels / 4.0); }
                // The bar bottom sits 1.5 font heights above the bottom of the bar area, leaving
                // room for the satellite number.
                float y = barAreaHeight - (float)(this.Font.Height * 1.5) - height;
                float yh = y + height;
                using (Brush brush = new SolidBrush(Color.Black))
                {
                    position.X = pos + (barWidth / 2 - sizeSatNumber.Width / 2);
                    position.Y = barAreaHeight - sizeSatNumber.Height;
                    e.Graphics.DrawString(String.Format("{0}", bar.mySatNumber), this.Font, brush, position);
                    position.X = pos + (barWidth / 2 - sizeSat.Width / 2);
                    // Moves the level text up by the bar height plus 1.5 font heights, so it ends
                    // just above the top of the bar.
                    position.Y -= height + (float)(this.Font.Height * 1.5);
                    if (bar.mySignalLevel == 0)
                    {
                        // A zero level is labelled U instead of 0.
                        e.Graphics.DrawString("U", this.Font, brush, position);
                    }
                    else
                        e.Graphics.DrawString(String.Format("{0}", bar.mySignalLevel), this.Font, brush, position);
                }
                // The bar is narrowed by the horizontal padding and a third of the slot, then
                // centred in the slot. Example: a 30 px slot with no padding gives 20 px starting
                // at pos + 5.
                float barWidthWithoutMargin = barWidth - this.Padding.Horizontal - barWidth / 3;
                float barXWithoutMargin = pos + (float)(barWidth / 2 - barWidthWithoutMargin / 2);
                Rectangle rect = new Rectangle((int)barXWithoutMargin, (int)y, (int)barWidthWithoutMargin, (int)height);
                // Unused bars get the not-used colour, used bars below the threshold get the low
                // colour and all others the good colour. A zero level is outlined in the low
                // colour regardless.
                Color SetSignalColor = GoodSigColor;
                if (!bar.myIsUsed) { SetSignalColor = NotUsedColor; }
                else if (bar.mySignalLevel < goodSignalLevel) { SetSignalColor = LowSigColor; }

                if (bar.mySignalLevel == 0)
                {
                    using (System.Drawing.Pen pen = new Pen(LowSigColor))
                    {
                        e.Graphics.DrawRectangle(pen, rect);
                    }
                }
                else
                    using (Brush brush = new SolidBrush(SetSignalColor))
                    {
                        e.Graphics.FillRectangle(brush, rect);
                    }
                // The hover marker is a strip one track height tall directly under the bar,
                // sharing its x position and width.
                if (bar.amFocused)
                {
                    using (Brush brush = new SolidBrush(this.HighliteColor))
                    {
                        rect.Y = (int)yh;
                        rect.Height = (int)sbarH;
                        e.Graphics.FillRectangle(brush, rect);
                    }
                }
                pos += barWidth;
            }

            if (GPSDisabled)
            {
                using (Font fnt = new Font(this.Font.FontFamily, this.Font.Size * 2.0f, FontStyle.Regular))
                {
                    string vNotUsedForTimingText = ResHelpers.R.S("control.barchart.label.not_used_for_timing", "Not used for timing");
                    string vErrorMessagesDisabledText = ResHelpers.R.S("control.barchart.label.error_messages_disabled", "Error messages disabled");
                    float notUsedForTimingTextWidth = e.Graphics.MeasureString(vNotUsedForTimingText, fnt).Width;
                    float errorMessagesDisabledTextWidth = e.Graphics.MeasureString(vErrorMessagesDisabledText, fnt).Width;

                    using (Brush brush = new SolidBrush(Color.Red))
                    {
                        e.Graphics.DrawString(vNotUsedForTimingText, fnt, brush, (this.Width - notUsedForTimingTextWidth) / 2, this.Height / 2 - fnt.Height);
                        e.Graphics.DrawString(vErrorMessagesDisabledText, fnt, brush, (this.Width - errorMessagesDisabledTextWidth) / 2, this.Height / 2);
                    }
                }
            }

            // Restores the caller's graphics settings before base.OnPaint.
            e.Graphics.SmoothingMode = vPreviousSmoothingMode;
            e.Graphics.TextRenderingHint = vPreviousTextRenderingHint;
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BarChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "BarChart";
            this.Size = new System.Drawing.Size(580, 283);
            this.ResumeLayout(false);

        }
    }
}
