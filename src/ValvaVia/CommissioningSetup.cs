/*
 * Dialog that collects a start offset and a duration from two selector controls, recolors its OK
 * and Cancel buttons with the brand color, and exposes both choices as read-only properties.
 */
using System;
using System.Windows.Forms;
using ValvaVia.Controls;
using ApplicationBranding;
using ResHelpers;

namespace ValvaVia
{
    public partial class CommissioningSetup : Form
    {
        public CommissioningSetup()
        {
            this.InitializeComponent();
            this.bOK.BackColor = Branding.ColorBrand;
            this.bCancel.BackColor = Branding.ColorBrand;
        }

        public TimeSpan Duration
        {
            get { return this.dsDuration.ValueAsTimeSpan; }
        }

        public DateTime StartTime
        {
            get { return this.dsStartTime.ValueAsDateTime; }
        }
    }
}
