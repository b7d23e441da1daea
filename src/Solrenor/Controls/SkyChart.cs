/*
 * Draws a polar sky plot of GPS and GLONASS satellites inside the largest square centred in the
 * control, with the zenith at the centre and north at the top. A static background of rings,
 * spokes and optional mask shading is rendered into a cached bitmap whenever the size or mask
 * angle changes. Satellite movement builds up in two per-constellation trail bitmaps and in two
 * 360-entry arrays holding the lowest observed elevation for each azimuth degree. Positions arrive
 * either one at a time or by replaying a logger's stored trails. Each paint composites the cached
 * layers, then draws the horizon polygons and the fading satellite markers, while printing draws
 * the background directly instead of using the cache. Moving the mouse near a plotted satellite
 * selects it and raises a notification.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace Solrenor.Controls
{
    public class SkyChart : UserControl, IPrintableControl
    {
        /// <summary>
        /// Bit flags combined in the constellation field; paint code tests each bit on its own, so
        /// the combined value draws both constellations.
        /// </summary>
        private static int CONSTELLATION_GPS     = (1<<0);
        private static int CONSTELLATION_GLONASS = (1<<1);
        private static int CONSTELLATION_BOTH    = (CONSTELLATION_GPS | CONSTELLATION_GLONASS);

        /// <summary>
        /// Stored one higher than the public Constellation value, so the bit patterns for GPS,
        /// GLONASS and both line up with public values 0, 1 and 2.
        /// </summary>
        private int constellation = CONSTELLATION_BOTH;

        private bool showHorizon = true;
        private bool showTrails  = true;
        private bool showSats    = true;

        /// <summary>
        /// The square drawing area centred in the control. x, y, a and e work in coordinates
        /// relative to its top-left corner, and its X/Y offset is added when layers are drawn into
        /// the control.
        /// </summary>
        Rectangle boundingRect;
        /// <summary>
        /// field caches the static background. The two trail bitmaps collect line segments for
        /// satellites numbered up to 32 and above 32 respectively, and they start empty each time
        /// they are recreated.
        /// </summary>
        Bitmap field, TrailsGLONASS, TrailsGPS;
        /// <summary>
        /// Becomes -1 after a mouse move that hits no satellite.
        /// </summary>
        int selectedSat = 0;
        double maskAngle = 0;

        Color colorBackground = Color.Black;
        Color colorWeb = Color.FromArgb(50, 50, 50);
        Color colorWebText = Color.FromArgb(80, 80, 80);
        /// <summary>
        /// Semi-transparent grey used both for the mask outline and for shading the band below the
        /// mask angle.
        /// </summary>
        Color colorMask = Color.FromArgb(180, 80, 80, 80);

        Color colorHorizonGlonass = Color.FromArgb(80, ApplicationBranding.Branding.ColorGLONASS.R, ApplicationBranding.Branding.ColorGLONASS.G, ApplicationBranding.Branding.ColorGLONASS.B);
        Color colorHorizonGPS = Color.FromArgb(80, ApplicationBranding.Branding.ColorBrand.R, ApplicationBranding.Branding.ColorBrand.G, ApplicationBranding.Branding.ColorBrand.B);
        Color colorHorizonOutline = Color.FromArgb(136, 255, 255);

        Color colorTrailGPS = ApplicationBranding.Branding.ColorBrandLight;
        Color colorTrailGLONASS = ApplicationBranding.Branding.ColorGLONASSLight;
        Color colorSatelliteGPS = ApplicationBranding.Branding.ColorBrandLight;
        Color colorSatelliteGLONASS = ApplicationBranding.Branding.ColorGLONASSLight;
        Color colorSatelliteText = ApplicationBranding.Branding.ColorBrandVLight;
        Color colorSatelliteACTIVE = Color.FromArgb(255, 169, 40);

        /// <summary>
        /// Raised from the mouse handler whenever the hovered satellite changes, including a change
        /// to none.
        /// </summary>
        public System.EventHandler<EventArgs> satelliteSelected;

        private System.ComponentModel.IContainer components;

        public SkyChart()
        {
            DoubleBuffered = true;
            InitializeComponent();
            UpdateField();
            ResetTrails();
            ResetHorizon();
        }

        /// <summary>
        /// The printing flag is set only after the initial field is built, so the cached background
        /// bitmap is still created here.
        /// </summary>
        public SkyChart(bool printing)
        {
            InitializeComponent();
            UpdateField();
            ResetTrails();
            ResetHorizon();
            this.printing = printing;
        }

        public int Constellation
        {
            get { return constellation - 1; }
            // Public 0 stores 1 (GPS), 1 stores 2 (GLONASS), and 2 or more stores 3 (both); e.g.
            // setting 5 gives 6, which is clamped to 3.
            set { if ((constellation = (value + 1)) > CONSTELLATION_BOTH) constellation = CONSTELLATION_BOTH; Invalidate(); }
        }

        public bool ShowHorizon
        {
            get { return showHorizon; }
            set { if (showHorizon != value) { showHorizon = value; Invalidate(); } }
        }

        public bool ShowSatellites
        {
            get { return showSats; }
            set { if (showSats != value) { showSats = value; Invalidate(); } }
        }

        public bool ShowTrails
        {
            get { return showTrails; }
            set { if (showTrails != value) { showTrails = value; Invalidate(); } }
        }

        /// <summary>
        /// Setting the angle rebuilds the cached background, so the mask shading matches the new
        /// angle.
        /// </summary>
        public double MaskAngle { get { return maskAngle; } set { maskAngle = value; UpdateField(); Invalidate(); } }
        public int SelectedSatellite 
        { 
            get 
            { 
                return selectedSat; 
            } 
            set 
            { 
                if (selectedSat != value) 
                { 
                    selectedSat = value; 
                    Invalidate(); 
                } 
            } 
        }

        /// <summary>
        /// Rebuilds the background, replaces the trail bitmaps, resets the horizon minima to 90 and
        /// drops all satellite records, then queues a repaint.
        /// </summary>
        public void Reset()
        {
            UpdateField();
            ResetTrails();
            ResetHorizon();
            satInfo = new Dictionary<int, SatInfo>();
            Invalidate();
        }

        #region "Calculations"
        private static double deg_rad(double degrees)
        {
            return (degrees * Math.PI) / 180.0;
        }

        /// <param name="a">azimuth in degrees</param>
        /// <param name="e">elevation in degrees</param>
        private float x(double a, double e)
        {
            // The distance from the centre is (90-e)/91 of half the width, so the zenith lands on
            // the centre and the horizon just inside the rim; e.g. width 200, azimuth 90,
            // elevation 0 gives 100 + 1·(90/91)·100 ≈ 198.9.
            var r = (double)boundingRect.Width/2;
            return (float)((Math.Sin(deg_rad(a)) * ((90-e)/91) * r) + r);
        }

        public float y(double a, double e)
        {
            // The cosine is negated so that azimuth 0 points up; e.g. height 200, azimuth 0,
            // elevation 0 gives 100 − 98.9 ≈ 1.1. paintSatellite also uses this to derive marker
            // sizes.
            var r = (double)boundingRect.Height/2;
            return (float)((-(Math.Cos(deg_rad(a)) * ((90-e)/91) * r)) + r);
        }

        // screen position relative to centre of widget to azimuth
        private float a(double x, double y)
        {
            // shift
            y = y-(boundingRect.Height/2.0);
            x = x-(boundingRect.Width /2.0);

            // inverse tan
            if (x == 0) return y < 0 ? 0 : 180;
            // Atan only spans ±90°, so the sign of x picks the half: points right of centre give
            // 90+angle and points left give 270+angle. For example, straight right (y=0) yields
            // 90, straight left yields 270, and up-right at 45° gives atan(−1) = −45, so 45. x = 0
            // is handled above to avoid dividing by zero: above the centre gives 0, otherwise 180.
            var angle = Math.Atan(y/x) * 180 / Math.PI;
            return (float)(x < 0 ? (270 + angle) : (90 + angle));
        }

        // screen position relative to centre of widget to elevation
        private float e(double x, double y)
        {
            // shift
            y = y-(boundingRect.Height/2.0);
            x = x-(boundingRect.Width /2.0);

            // normalise
            x = 90 * (x) / (boundingRect.Width/2);
            // Both axes are scaled so the rim is 90 units from the centre.
            y = 90 * (y) / (boundingRect.Height/2);

            // Elevation is 90 minus the distance from the centre in those units, floored at 0 for
            // corner points outside the circle; e.g. width 200 and a point 50 px right of centre
            // gives 45 units, so elevation 45.
            var elevation = (float)(90 - Math.Sqrt(x*x + y*y));
            return (float)(elevation < 0 ? 0 : elevation);
        }
        #endregion

        /// <summary>
        /// Renders the background in boundingRect-relative coordinates onto any Graphics.
        /// UpdateField calls it on the cache bitmap, and OnPaint calls it directly, pre-translated,
        /// when printing.
        /// </summary>
        private void paintField(Graphics gfx)
        {
            // One pixel smaller, so the circle's outline strokes stay inside the bitmap.
            var bounds = new Rectangle(0, 0, boundingRect.Width-1, boundingRect.Height-1);

            if (!printing)
                gfx.SmoothingMode = SmoothingMode.HighQuality;

            gfx.FillRectangle(Brushes.Transparent, bounds);

            // When printing, no dark disc is filled, so the page gets only the line work.
            if (!printing && colorBackground != Color.Transparent)
                using (var brush = new SolidBrush(colorBackground))
                    gfx.FillEllipse(brush, bounds);

            if (!printing)
                gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // The outer circle, the elevation rings and twelve 30° spokes running from horizon to
            // zenith all share this pen.
            using (var pen = new Pen(colorWeb))
            {
                gfx.DrawEllipse(pen, bounds);

                // paint the concentric circles
                for (var elevation = 15; elevation <= 75; elevation+=15)
                {
                    // Each ring's bounding box comes from the chart points due west (left), north
                    // (top), east (right) and south (bottom) at that elevation, giving rings every
                    // 15° from 15 to 75.
                    var tlx = x(270, elevation);
                    var tly = y(0, elevation);
                    gfx.DrawEllipse(pen, tlx, tly, x(90, elevation) - tlx, y(180, elevation) - tly);
                }

                // paint the angle guides and labels
                for (var angle = 0; angle <= 330; angle+=30)
                {
                    string elevationLabel = string.Format("{0}°", (int)angle);
                    var textSize = gfx.MeasureString(elevationLabel, Font);

                    // spokes
                    gfx.DrawLine(pen, x(angle, 0), y(angle, 0), x(angle, 90), y(angle, 90));
                }
            }

            // elevation labels
            using (var elevationLabelBrush = new SolidBrush(colorWebText))
            {
                for (var elevation = 15; elevation <= 75; elevation+=15)
                {
                    string elevationLabel = string.Format("{0}°", (int)elevation);
                    var textSize = gfx.MeasureString(elevationLabel, Font);
                    // Each label is centred on a point just east of north and 3° toward the
                    // horizon from its ring, so it falls beside the north spoke.
                    gfx.DrawString(elevationLabel, Font, elevationLabelBrush, x(15, elevation-3) - (textSize.Width/2), y(14, elevation-3) - (textSize.Height/2));
                }
            }

            if (maskAngle > 0)
            {
                using (var pen = new Pen(colorMask))
                    gfx.DrawEllipse(pen, bounds);

                // The path gradient runs from the ellipse edge (position 0) to the centre point
                // (position 1), so mask/90 is the fraction of the radius, measured inward from the
                // rim, that gets shaded. For example, maskAngle 30 gives 0.333: the colour holds
                // from 0 to 0.323 and is transparent from 0.343, a soft edge 0.02 wide.
                var mask = maskAngle / 90.0;
                using (var path = new GraphicsPath())
                {
                    path.AddEllipse(bounds);
                    using (var brush = new PathGradientBrush(path))
                    {
                        var ccolorBackground = new ColorBlend(4)
                            {
                                Colors = new Color[] { colorMask, colorMask, Color.Transparent, Color.Transparent },
                                Positions = new float[] { 0.0f, (float)(mask - 0.01), (float)(mask + 0.01), (float)(1.0) }
                            };
                        brush.CenterPoint = new PointF(bounds.Width / 2.0f, bounds.Height / 2.0f);
                        brush.InterpolationColors = ccolorBackground;
                        gfx.FillRectangle(brush, bounds);
                    }
                }
            }
        }

        private void UpdateField()
        {
            // Uses the smaller dimension as the square's side and centres it along the longer one;
            // e.g. a 400×290 control gives a 290 square at X = 200 − 145 = 55, Y = 0.
            if (Height > Width)
            {
                boundingRect.Width = Width;
                boundingRect.Height = Width;
                boundingRect.X = 0;
                boundingRect.Y = Height/2 - boundingRect.Height/2;
            }
            else
            {
                boundingRect.Width = Height;
                boundingRect.Height = Height;
                boundingRect.X = Width/2 - boundingRect.Width/2;
                boundingRect.Y = 0;
            }

            // When printing, OnPaint draws the background directly, so no cache bitmap is built
            // here. When not printing, the old bitmap is disposed before it is replaced.
            if (!printing)
            {
                if (field != null) { field.Dispose(); field = null; }
                field = new Bitmap(boundingRect.Width, boundingRect.Height);
                using (var gfx = Graphics.FromImage(field))
                    paintField(gfx);
            }
        }

        /// <summary>
        /// Last known state for each satellite number. A lastUpdate of MinValue makes a new entry
        /// too old both to draw and to extend a trail from.
        /// </summary>
        private class SatInfo
        {
            public DateTime lastUpdate;
            public double azimuth, elevation;
            public bool active;

            public SatInfo()
            {
                lastUpdate = DateTime.MinValue;
            }
        }
        private Dictionary<int, SatInfo> satInfo = new Dictionary<int, SatInfo>();
        /// <summary>
        /// Indexed by whole azimuth degree, each slot holds the lowest elevation at which an active
        /// satellite has been seen; 90 means nothing has been recorded, and paintHorizon skips such
        /// slots.
        /// </summary>
        private double[] minElevationGPS = new double[360], minElevationGLONASS = new double[360];

        private void ResetHorizon()
        {
            for (var i = 0; i < 360; i++)
            {
                minElevationGLONASS[i] = minElevationGPS[i] = 90;
            }
        }

        private void ResetTrails()
        {
            // Both trail bitmaps are replaced with new empty ones sized to the current
            // boundingRect, so existing trails are discarded; UpdateField must have run first for
            // the size to be current.
            if (TrailsGLONASS != null) { TrailsGLONASS.Dispose(); TrailsGLONASS = null; }
            TrailsGLONASS = new Bitmap(boundingRect.Width, boundingRect.Height);
            var bounds = new Rectangle(0, 0, boundingRect.Width-1, boundingRect.Height-1);

            using (var gfx = Graphics.FromImage(TrailsGLONASS))
                gfx.FillRectangle(Brushes.Transparent, bounds);


            if (TrailsGPS != null) { TrailsGPS.Dispose(); TrailsGPS = null; }
            TrailsGPS = new Bitmap(boundingRect.Width, boundingRect.Height);

            using (var gfx = Graphics.FromImage(TrailsGPS))
                gfx.FillRectangle(Brushes.Transparent, bounds);
        }

        public void UpdateFromDataLogger(Comms.GPSDataLogger logger)
        {
            // Each entry goes through UpdateSatPos with passive false, so any accepted change can
            // queue a repaint.
            foreach (var info in logger.satelliteInfo)
                if (info != null)
                    UpdateSatPos(info.satNumber, info.azimuth, info.elevation, info.active, info.lastUpdate, false);
        }
        public void SetFromDataLogger(Comms.GPSDataLogger logger)
        {
            // Clears everything, then replays each satellite's samples in order. The array index
            // is used as the satellite number, and each sample's time is FirstSample plus the
            // running sum of tdelta seconds. Passive mode suppresses per-point repaints, since
            // Reset has already queued one.
            this.Reset();
            for (var sat = 0; sat < logger.satelliteTrail.Length; sat++)
            {
                if (logger.satelliteTrail[sat] != null)
                {
                    var time = logger.satelliteTrail[sat].FirstSample;
                    foreach (Comms.SatCord pos in logger.satelliteTrail[sat])
                    {
                        time += TimeSpan.FromSeconds(pos.tdelta);
                        UpdateSatPos(sat, pos.azimuth, pos.elevation, pos.active, time, true);
                    }
                }
            }
        }
        /// <param name="sv">The satellite vehicle number</param>
        /// <param name="azimuth">azimuth in degrees</param>
        /// <param name="elevation">elevation in degrees</param>
        /// <param name="active">is the satellite part of the active solution</param>
        public void UpdateSatPos(int sv, double azimuth, double elevation, bool active, DateTime stamp = new DateTime(), bool passive = false)
        {
            bool needRedraw = false;

            SatInfo si;
            // The record is created before validation, so even a rejected position leaves an entry
            // that has no usable timestamp.
            if (!satInfo.TryGetValue(sv, out si))
                satInfo[sv] = si = new SatInfo();

            // Positions with negative azimuth or elevation at or below the horizon are dropped
            // without touching the record, so the next valid point is compared with the last valid
            // one.
            if (azimuth < 0 || elevation <= 0)
                return;

            // The default DateTime means no stamp was supplied, and the current time is used
            // instead.
            if (stamp == new DateTime())
                stamp = DateTime.Now;

            // Only one wrap is applied (370 becomes 10), and elevation is capped at the zenith.
            if (azimuth > 360) azimuth -= 360;
            if (elevation > 90) elevation = 90;

            // the satellite must have been updated in the last minute and must have moved by no more than 2 degrees
            if (((stamp - si.lastUpdate).TotalSeconds <= 60) && (Math.Abs(si.azimuth - azimuth) <= 2 && Math.Abs(si.elevation - elevation) <= 2))
            {
                // For example, a satellite last at azimuth 100, elevation 40 twenty seconds ago
                // and now at 101.5, 41 passes both limits and gets a segment; a larger jump starts
                // a new run and leaves a gap. The segment is drawn into the bitmap whether or not
                // trails are shown, and only the repaint depends on showTrails.
                needRedraw = showTrails;
                // draw a line from the previous spot
                using (var gfx = Graphics.FromImage(sv <= 32 ? TrailsGPS : TrailsGLONASS))
                {
                    // Satellites numbered up to 32 draw into the GPS trail and all others into the
                    // GLONASS trail. Printing uses plain black.
                    Pen pen;
                    if (!printing)
                    {
                        gfx.SmoothingMode = SmoothingMode.HighQuality;
                        pen = new Pen(sv <= 32 ? colorTrailGPS : colorTrailGLONASS);
                    }
                    else
                        pen = new Pen(Color.Black);

                    // The segment starts from the stored previous position, which is why the
                    // record is overwritten only after this block.
                    gfx.DrawLine(pen, x(si.azimuth, si.elevation), y(si.azimuth, si.elevation),
                        x(azimuth, elevation), y(azimuth, elevation));

                    pen.Dispose();
                }
            }

            // update min elevation array
            if (active)
            {
                // The rounded azimuth indexes the array; e.g. 359.6 rounds to 360 and is clamped
                // to 359.
                int a = (int)Math.Round(azimuth);

                var mine = sv <= 32 ? minElevationGPS : minElevationGLONASS;
                if (a >= mine.Length) a = mine.Length-1;
                else if (a < 0)       a = 0;

                // Only a lower elevation replaces the stored value, so each slot keeps its
                // minimum.
                if (elevation < mine[a])
                {
                    mine[a] = elevation;
                    needRedraw = showHorizon;
                }
            }

            // update the record
            si.lastUpdate = stamp; si.azimuth = azimuth; si.elevation = elevation; si.active = active;

            // Passive callers handle repainting themselves.
            if (needRedraw && !passive)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Joins each recorded degree's minimum point in azimuth order, offset into control
        /// coordinates, so neighbouring recorded degrees are linked by straight edges across any
        /// unrecorded ones. Fewer than three points draws nothing, and printing draws only the
        /// outline.
        /// </summary>
        private void paintHorizon(Graphics gfx, bool glonass)
        {
            var data = glonass ? minElevationGLONASS : minElevationGPS;
            var c = glonass ? colorHorizonGlonass : colorHorizonGPS;

            var pts = new List<PointF>();
            for (var i = 0; i < 360; i++)
                if (data[i] < 90) 
                    pts.Add(new PointF(x(i, data[i])+boundingRect.X, y(i, data[i])+boundingRect.Y));

            using (var pen = new Pen(colorHorizonOutline))
                using (var brush = new SolidBrush(c))
                {
                    if (pts.Count>2)
                    {
                        if (!printing)
                            gfx.FillPolygon(brush, pts.ToArray());
                        gfx.DrawPolygon(pen, pts.ToArray());
                    }
                }
        }

        private void paintSatellite(Graphics gfx, int number, bool selected)
        {
            SatInfo info;
            if (!satInfo.TryGetValue(number, out info) || info == null)
                return;

            // Records older than 30 s are not drawn, and younger ones fade linearly; e.g. at 15 s
            // alpha is round(127.5) = 128, and at 0 s it is 255.
            var age = (DateTime.Now - info.lastUpdate).TotalSeconds;
            if (age > 30) return;

            var pos = new PointF(x(info.azimuth, info.elevation) + boundingRect.X, 
                y(info.azimuth, info.elevation) + boundingRect.Y);

            // not ready to draw
            bool isGlonass = number > 32;
            // Numbers above 32 count as GLONASS, the same split used for trails and horizons;
            // satellites of a hidden constellation stop here.
            if (isGlonass && (constellation & CONSTELLATION_GLONASS) == 0) return;
            if (!isGlonass && (constellation & CONSTELLATION_GPS) == 0) return;

            var cc = isGlonass ? colorSatelliteGLONASS : colorSatelliteGPS;
            int alpha = (int)Math.Round(255 * (1.0 - age/30));
            if (alpha > 255) alpha = 255;
            if (alpha < 0) alpha = 0;

            // Marker sizes scale with the chart: y(0,1) is r·(1 − 89/91) = 2r/91 and y(0,3) is
            // 4r/91, e.g. about 3.2 px and 6.4 px for a 290 square (r = 145).
            var diameter = Convert.ToSingle(y(0, 1));
            var diameter2 = Convert.ToSingle(y(0, 3));

            using (var brush = new SolidBrush(Color.FromArgb(alpha, cc.R, cc.G, cc.B)))
                gfx.FillEllipse(brush, pos.X-diameter/2, pos.Y-diameter/2, diameter, diameter);

            // A selected satellite gets an orange ring; otherwise an active one gets a ring in its
            // own faded colour, and an inactive one gets no ring.
            if (selected)
                using (var pen = new Pen(colorSatelliteACTIVE))
                    gfx.DrawEllipse(pen, pos.X-diameter2/2, pos.Y-diameter2/2, diameter2, diameter2);
            else if (info.active)
                using (var pen = new Pen(Color.FromArgb(alpha, cc.R, cc.G, cc.B)))
                    gfx.DrawEllipse(pen, pos.X-diameter2/2, pos.Y-diameter2/2, diameter2, diameter2);
                

            using (var brush = new SolidBrush(selected ? colorSatelliteACTIVE : colorSatelliteText))
            {
                string label = string.Format("{0}", number);
                var size = gfx.MeasureString(label, Font);

                // The label goes on the side of the marker facing the chart centre, horizontally
                // and vertically, which keeps it inside the circle.
                if (pos.X < boundingRect.X+boundingRect.Width/2)
                    pos.X += diameter;
                else
                    pos.X -= (diameter/2 + size.Width);

                if (pos.Y < boundingRect.Y+boundingRect.Height/2)
                    pos.Y += (diameter/2);
                else
                    pos.Y -= size.Height;

                gfx.DrawString(label, Font, brush, pos);
            }
        }
        
        #region "Printing"

        public void Print(Graphics ctx, RectangleF bounds)
        {
            // The clip is sized to the page rectangle, and drawing is shifted to its top-left
            // corner by the translate below.
            var clip = new Rectangle(0, 0, (int)bounds.Width, (int)bounds.Height);
            // printing stays set after this call, so later paints of this instance keep using the
            // direct, unsmoothed drawing path. UpdateField sizes boundingRect from the control,
            // not from the print bounds.
            printing = true;
            UpdateField();

            var hctx = ctx.GetHdc();
            using (var gfx = Graphics.FromHdc(hctx))
            {
                gfx.TranslateTransform(bounds.Left, bounds.Top);

                using (var e = new PaintEventArgs(gfx, clip))
                    OnPaint(e);
            }
            // The device context is released only after the Graphics built on it has been disposed
            // by the using block.
            ctx.ReleaseHdc(hctx);
        }
        #endregion

        private bool printing = false;
        int IPrintableControl.Left { get { return Left; } set { Left = value; } }
        int IPrintableControl.Top { get { return Top; } set { Top = value; } }
        int IPrintableControl.Width { get { return Width; } set { Width = value; } }
        int IPrintableControl.Height { get { return Height; } set { Height = value; } }

        /// <summary>
        /// Layers are drawn in order, each over the previous: background, trails, horizons, then
        /// satellites.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (printing)
            {
                // paintField draws relative to boundingRect, so the offset is applied for that
                // call and then removed.
                e.Graphics.TranslateTransform(boundingRect.X, boundingRect.Y);
                paintField(e.Graphics);
                e.Graphics.TranslateTransform(-boundingRect.X, -boundingRect.Y);
            }
            else
                e.Graphics.DrawImage(field, boundingRect.X, boundingRect.Y);

            if (showTrails)
            {
                // The trail bitmaps match boundingRect in size, so they are drawn without scaling.
                if ((constellation & CONSTELLATION_GPS) != 0)
                    e.Graphics.DrawImage(TrailsGPS, boundingRect);
                if ((constellation & CONSTELLATION_GLONASS) != 0)
                    e.Graphics.DrawImage(TrailsGLONASS, boundingRect);
            }

            // The caller's smoothing and text settings are saved so they can be restored after the
            // high-quality drawing.
            var sm = e.Graphics.SmoothingMode;
            var trm = e.Graphics.TextRenderingHint;

            if (!printing)
            {
                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            }

            if (showHorizon)
            {
                if ((constellation & CONSTELLATION_GPS) != 0)
                    paintHorizon(e.Graphics, false);
                if ((constellation & CONSTELLATION_GLONASS) != 0)
                    paintHorizon(e.Graphics, true);
            }

            // Every recorded satellite is passed in; paintSatellite itself skips stale ones and
            // those of hidden constellations.
            if (showSats)
                foreach(var sat in satInfo.Keys)
                    paintSatellite(e.Graphics, sat, sat == selectedSat);

            if (!printing)
            {
                e.Graphics.SmoothingMode = sm;
                e.Graphics.TextRenderingHint = trm;
            }

            base.OnPaint(e);
        }

        private void SkyChartII_Resize(object sender, EventArgs e)
        {
            // If either dimension is 1 or less, the step is skipped and the previous bitmaps stay
            // in place; otherwise the background is rebuilt and all trails are cleared.
            if (Width > 1 && Height > 1)
            {
                UpdateField();
                ResetTrails();
            }
        }

        private void SkyChartII_MouseMove(object sender, MouseEventArgs args)
        {
            if (ShowSatellites)
            {
                // Mouse coordinates are shifted into boundingRect space before conversion to
                // azimuth and elevation.
                float az = a(args.X - boundingRect.X, args.Y - boundingRect.Y);
                float el = e(args.X - boundingRect.X, args.Y - boundingRect.Y);
                int nsat = -1;
                // The first satellite in dictionary order within 2° in both azimuth and elevation
                // is selected.
                foreach (var sat in satInfo)
                {
                    if (Math.Abs(sat.Value.azimuth-az) <= 2 && Math.Abs(sat.Value.elevation-el) <= 2)
                    {
                        nsat = sat.Key;
                        break;
                    }
                }

                // The event fires and a repaint is queued only when the selection actually
                // changes.
                if (selectedSat != nsat)
                {
                    selectedSat = nsat;
                    if (satelliteSelected != null)
                        satelliteSelected(this, new EventArgs());
                    Invalidate();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                field.Dispose();
                TrailsGLONASS.Dispose();
                TrailsGPS.Dispose();
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent() 
        {
   
            SuspendLayout();
            // 
            // SkyChartII
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Name = "SkyChartII";
            Size = new Size(290, 290);
            MouseMove += new MouseEventHandler(SkyChartII_MouseMove);
            Resize += new EventHandler(SkyChartII_Resize);
            ResumeLayout(false);

        }
    }
}
