using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Solrenor.Controls
{
    /// <summary>
    /// Round indicator that can be switched on, or toggled, for a limited time.
    /// </summary>
    [ToolboxItem(true)]
    internal class Dot : UserControl
    {
        #region Private Fields.

        private Color colorBackOn;              //mouse pressed dot color
        private Color colorBackOff;             //normal dot color
        private bool state;                     // current state
        private Timer offTimer;                 //turnOFF timer

        #endregion
        public Dot()
        {
            colorBackOn = Color.Green;
            colorBackOff = Color.Transparent;
            ForeColor = Color.LightGray;
            DoubleBuffered = true;
        }

        /// <summary>
        /// Set or gets OnColor
        /// </summary>
        public Color OnColor
        {
            get { return colorBackOn; }
            // Refresh repaints synchronously rather than just invalidating.
            set { colorBackOn = value; Refresh(); }
        }
        /// <summary>
        /// Gets or sets OffColor
        /// </summary>
        public Color OffColor
        {
            get { return colorBackOff; }
            set { colorBackOff = value; Refresh(); }
        }

        /// <summary>
        /// Toggles the dot On or Off.
        /// </summary>
        public void Toggle(int duration = 0)
        {
            // Change state.
            state = !state;
            // The repaint happens before the timer is armed. With duration 0 the state change is
            // permanent.
            this.Refresh();
            // Change back only in duration.
            if (duration > 0)
            {
                // Create timer.
                if (offTimer == null)
                {
                    // The timer is created on first use and reused afterwards. It is never
                    // disposed here.
                    offTimer = new Timer();
                    offTimer.Tick += offTimer_Tick;
                }
                // Set off timer for the duration.
                offTimer.Stop();
                // Stopping first restarts the countdown, so repeated calls extend the time the dot
                // is lit instead of stacking ticks.
                offTimer.Interval = duration;
                offTimer.Start();
            }
        }
        /// <summary>
        /// Turns the dot On.
        /// </summary>
        public void On(int duration = 0)
        {
            state = true;
            this.Refresh();
            // Change back only in duration.
            if (duration > 0)
            {
                // Create timer.
                if (offTimer == null)
                {
                    offTimer = new Timer();
                    offTimer.Tick += offTimer_Tick;
                }
                // Set off timer for the duration.
                offTimer.Stop();
                offTimer.Interval = duration;
                offTimer.Start();
            }
        }
        /// <summary>
        /// Turns the dot Off.
        /// </summary>
        public void Off()
        {
            if (offTimer != null)
                offTimer.Stop();
            state = false;
            this.Refresh();
        }

        #region Private Event Handlers.
        /// <summary>
        /// The tick toggles rather than turning the dot off. If Toggle was called while the
        /// timer ran, the tick turns the dot back on.
        /// </summary>
        private void offTimer_Tick(object sender, EventArgs e)
        {
            offTimer.Stop();
            this.Toggle(0);
        }
        #endregion
        #region Painting.
        protected override void OnPaint(PaintEventArgs e)
        {
            // Prepare.
            Graphics graphics = e.Graphics;
            // Width and height are reduced by one so the outline's right and bottom edges stay
            // inside the control.
            Rectangle rect = new Rectangle(0,0,this.Width-1, this.Height-1);
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.FillRectangle(Brushes.Transparent, rect);
            // Draw the dot.
            using (SolidBrush brush = new SolidBrush(state ? colorBackOn : colorBackOff))
                graphics.FillEllipse(brush, rect);
            using (Pen pen = new Pen(ForeColor))
            {
                graphics.DrawEllipse(pen, rect);
            }
        }
        #endregion
    }
}
