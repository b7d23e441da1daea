/*
 * Paints a horizontal gradient scale of signal strength with four labelled thresholds, a black
 * marker at the current value and a box showing that value as text. A static helper turns a
 * strength into one of the four threshold words. Painting and the helper both read the same
 * index-aligned label and value tables.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Management;

namespace Solrenor.Controls
{
    public class StrengthBar : UserControl
    {
        /// <summary>
        /// labels[i] names the threshold values[i]; the lookups supply English defaults.
        /// </summary>
        private static string[] labels = { ResHelpers.R.S("signal_strength.poor","Poor"),
                                             ResHelpers.R.S("signal_strength.average", "Average"),
                                             ResHelpers.R.S("signal_strenght.good", "Good"),
                                             ResHelpers.R.S("signal_strength.excellent", "Excellent")  };
        private static double[] values = { 23, 32, 38, 50 };

        double minimum = 23, maximum = 50;
        /// <summary>
        /// A plain public field, so assigning it does not repaint by itself.
        /// </summary>
        public double value = 40;
        Color lowStrength, highStrength;

        private System.ComponentModel.IContainer components;

        public StrengthBar()
        {
            InitializeComponent();
            lowStrength = ApplicationBranding.Branding.ColorBrandVLight;
            highStrength = ApplicationBranding.Branding.ColorBrand;
        }

        public static string strengthComment(double value)
        {
            double lv = 0;
            // Each label covers values up to halfway to the next threshold: below 27.5 is Poor,
            // below 35 Average, below 44 Good, and anything else Excellent; e.g. 30 gives Average.
            for (int i=0; i<values.Length; i++)
            {
                lv = values[i];
                if (i+1 < values.Length)
                    lv += (values[i+1]-values[i])/2;

                if (value < lv)
                    return labels[i];
            }
            return labels.Last();
        }
        
        private void StrengthBar_Paint(object sender, PaintEventArgs e)
        {
            // Half the first label's width is left on the left so that label can centre over the
            // bar's start.
            var width = e.Graphics.MeasureString(labels.First(), Font).Width / 2;

            // Room is reserved on the right for the value box, measured with a sample string plus
            // a 6 px gap. One font height is left above the bar for labels and one below for
            // numbers.
            var widthAdj = e.Graphics.MeasureString("55.55", Font).Width + 6;
            var bounds = new Rectangle((int)Math.Ceiling(width), Font.Height, 
                (int)Math.Ceiling(Width-(width+widthAdj)), Height-Font.Height*2);

            using (var lgb = new LinearGradientBrush(new Point(bounds.Left, 0), new Point(bounds.Right, 0), lowStrength, highStrength))
                e.Graphics.FillRectangle(lgb, bounds);

            for (int i = 0; i < labels.Length; i++)
            {
                // Maps linearly from minimum to maximum; e.g. 38 gives (38 − 23)/27 ≈ 0.56 of the
                // bar width.
                var pos = bounds.Left + ((values[i]-minimum)/(maximum-minimum))*bounds.Width;
                var tw = pos - (e.Graphics.MeasureString(labels[i], Font).Width/2);
                var tw2 = pos - (e.Graphics.MeasureString(string.Format("{0}", values[i]), Font).Width/2);
                e.Graphics.DrawString(labels[i], Font, Brushes.Black, (float)tw, 0);
                e.Graphics.DrawString(string.Format("{0}", values[i]), Font, Brushes.Black, (float)tw2, bounds.Bottom);
            }

            // Only the marker position is clamped to the scale; the text box below shows the
            // unclamped value.
            double lv = value;
            if (lv > maximum) lv = maximum;
            else if (lv < minimum) lv = minimum;

            var val = bounds.Left + ((lv-minimum)/(maximum-minimum)) * bounds.Width;
            var rc = new Rectangle((int)Math.Round(val-1), bounds.Top, 2, bounds.Height);
            e.Graphics.FillRectangle(Brushes.Black, rc);

            var valueText = string.Format("{0:F}", value);
            var size = e.Graphics.MeasureString(valueText, Font);
            // The box sits 6 px right of the marker and is centred vertically on the bar.
            var tb = new Rectangle((int)Math.Round(val+6), (int)Math.Floor(bounds.Top+(bounds.Height-size.Height)/2), 
                (int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));

            using (var brush = new SolidBrush(lowStrength))
                e.Graphics.FillRectangle(brush, tb);

            e.Graphics.DrawRectangle(Pens.Black, tb);
            e.Graphics.DrawString(valueText, Font, Brushes.Black, tb.Left+1, tb.Top+1);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // StrengthBar
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            DoubleBuffered = true;
            Name = "StrengthBar";
            Size = new Size(303, 113);
            Paint += new PaintEventHandler(StrengthBar_Paint);
            ResumeLayout(false);
        }
    }
}
