/*
 * Paints a pie of the values list, with each slice's sweep proportional to its share of the sum
 * and brushes cycled from a list built from colours. The pie is the largest circle that fits,
 * centred along the longer side. Print reuses the same OnPaint on a supplied device context,
 * switching the layout size through printSize for that one call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;


namespace Solrenor.Controls
{
    public class PieChart : UserControl, IPrintableControl
    {
        public PieChart()
        {
            this.InitializeComponent();
            // Placeholder values that are shown until a caller changes the list.
            this.values.Add(1);
            this.values.Add(2);
            this.values.Add(3);
        }

        public System.Collections.Generic.List<double> values = new System.Collections.Generic.List<double>();

        public System.Collections.Generic.List<Color> colours = new System.Collections.Generic.List<Color>();
        /// <summary>
        /// Filled by UpdateBrushes on each paint; a brush already at an index is kept, so changing
        /// colours[i] later does not recolour that slice.
        /// </summary>
        public System.Collections.Generic.List<Brush> brushes = new System.Collections.Generic.List<Brush>();

        // Target size while printing; null when painting on screen.
        private Size? printSize;

        /// <summary>
        /// Paints into a Graphics made from the target's device context, shifted to the top-left of
        /// bounds and laid out to the size of bounds rather than the control.
        /// </summary>
        public void Print(Graphics ctx, RectangleF bounds)
        {
            var internalBounds = new Rectangle(0, 0, (int)bounds.Width, (int)bounds.Height);

            var hdc = ctx.GetHdc();
            using (var g = Graphics.FromHdc(hdc))
            {
                g.TranslateTransform(bounds.Left, bounds.Top);

                var pe = new PaintEventArgs(g, internalBounds);
                this.printSize = internalBounds.Size;
                try
                {
                    this.OnPaint(pe);
                }
                finally
                {
                    // Clearing printSize in finally means later screen paints use the control size
                    // even if painting throws.
                    this.printSize = null;
                }
            }

            ctx.ReleaseHdc(hdc);
        }

        public void UpdateBrushes()
        {
            // With fewer than two colours and fewer than two brushes, gray and red are added.
            // Afterwards brushes has at least two entries, so later calls skip this branch.
            if (this.colours.Count < 2 && this.brushes.Count < 2)
            {
                this.brushes.Add(new SolidBrush(Color.Gray));
                this.brushes.Add(new SolidBrush(Color.Red));
                return;
            }
            for (var i = 0; i < this.colours.Count; i++)
            {
                if (this.brushes.Count <= i)
                {
                    this.brushes.Add(null);
                }

                if (this.brushes[i] == null)
                {
                    this.brushes[i] = new SolidBrush(this.colours[i]);
                }
            }

            // Drops null entries beyond the colour count, which the loop does not fill.
            this.brushes.RemoveAll(x => x == null);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var total = this.values.Sum();

            this.UpdateBrushes();

            var size = new Rectangle();
            var area = this.printSize ?? this.Size;

            // Example: a 188 by 174 area gives a 174 px circle at x = 7.
            if (area.Width > area.Height)
            {
                size.Width = area.Height;
                size.Height = area.Height;
                size.X = (area.Width / 2) - (size.Width / 2);
                size.Y = (0);
            }
            else
            {
                size.Width = area.Width;
                size.Height = area.Width;
                size.X = 0;
                size.Y = (area.Height / 2) - (size.Height / 2);
            }

            // A zero sum or a single value fills the whole circle with the first brush, which
            // avoids dividing by zero.
            if (total == 0 || this.values.Count == 1)
            {
                e.Graphics.FillEllipse(this.brushes[0], size);
            }
            else
            {
                var angle = 0f;

                var c = 0;

                foreach (var value in this.values)
                {
                    // Example: the defaults 1, 2 and 3 sum to 6, giving sweeps of 60, 120 and 180
                    // degrees starting at 0.
                    var sweepAngle = (float)(value * 360 / total);

                    // cap it..
                    if (angle + sweepAngle >= 360)
                    {
                        // Shortens the slice so the running angle ends at exactly one full turn.
                        sweepAngle = 360 - angle;
                    }

                    e.Graphics.FillPie(this.brushes[c], size, angle, sweepAngle);

                    // Brushes repeat in order, so with two brushes the slices alternate.
                    c = (c + 1) % this.brushes.Count;

                    angle += sweepAngle;
                }
            }

            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // PieChart
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.DoubleBuffered = true;
            this.Name = "PieChart";
            this.Size = new System.Drawing.Size(188, 174);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// These IPrintableControl members forward to the control's own Left, Top, Width and
        /// Height.
        /// </summary>
        int IPrintableControl.Left
        {
            get
            {
                return this.Left;
            }
            set
            {
                this.Left = value;
            }
        }

        int IPrintableControl.Top
        {
            get
            {
                return this.Top;
            }
            set
            {
                this.Top = value;
            }
        }

        int IPrintableControl.Width
        {
            get
            {
                return this.Width;
            }
            set
            {
                this.Width = value;
            }
        }

        int IPrintableControl.Height
        {
            get
            {
                return this.Height;
            }
            set
            {
                this.Height = value;
            }
        }
    }
}
