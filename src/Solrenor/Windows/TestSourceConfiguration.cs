/*
 * A dialog for choosing a test-source date and time in UTC or local time. It uses two pickers: the
 * date comes from one and the time of day from the other. The utc field records which base the
 * pickers currently show, so switching radio buttons converts the displayed value once. The
 * constructor sets the info text and the role of the second button: for a clock that is not RCM
 * and already active, it becomes Disable and returns No; in all other cases it returns Cancel, and
 * OK always returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ResHelpers;

namespace Solrenor.Windows
{
    /// <summary>
    /// Defines a form that will allow a user to configure<para/>
    /// the date, time and timebase for a test source configuration on a clock
    /// </summary>
    public class TestSourceConfiguration : Form
    {
        /// <summary>
        /// Must change together with the picker values, because rbUTC_CheckedChanged compares it
        /// with the radio state to decide whether to convert.
        /// </summary>
        private bool utc;
        private bool isRCM;

        private IContainer components;
        private Button bOK;
        private Button bCancel;
        private DateTimePicker dtpTime;
        private DateTimePicker dtpDate;
        private Panel panelTimeBase;
        private FlowLayoutPanel layoutTimeBase;
        private RadioButton rbUTC;
        private RadioButton rbLocal;
        private Label lTimeBase;
        private Button bNow;
        private Label lbInfo;
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Windows form constructor
        /// </summary>
        /// <param name="time">The time to set on the form</param>
        /// <param name="utc">The timebase for the passed in time</param>
        /// <param name="isRCM">Flag to indicate that it is an RCM/Orion running the local GPS/TOD source</param>
        /// <param name="active">Flag to indicate that the TestSource is already active on this clock</param>
        public TestSourceConfiguration(DateTime time, bool utc, bool isRCM, bool active)
        {
            InitializeComponent();

            // Both pickers receive the full time, but Value reads only the date of dtpDate and the
            // time of day of dtpTime.
            this.dtpDate.Value = time;
            this.dtpTime.Value = time;
            // This is set before the radio buttons are changed. Setting Checked below raises
            // rbUTC_CheckedChanged, and because utc already matches the checked button, the
            // handler finds nothing to convert.
            this.utc = utc;
            this.isRCM = isRCM;

            this.rbUTC.Checked = utc;
            this.rbLocal.Checked = !utc;

            this.bOK.DialogResult = DialogResult.OK;
            // On RCM the second button is always Cancel; the info text is replaced only when
            // active, otherwise it keeps its resource text.
            if (isRCM)
            {
                if (active)
                {
                    lbInfo.Text = R.S("window.test_source.label.rcm_disable", "To disable the test source, power cycle the clock.");
                }

                bCancel.Text = R.S("button.cancel", "Cancel");
                bCancel.DialogResult = DialogResult.Cancel;
            }
            else
            {
                lbInfo.Text = R.S("window.test_source.label.warning", "The test source should only be used for testing purposes and will be automatically deactivated after 1 week if left active.");
                if (active)
                {
                    bCancel.Text = R.S("button.disable", "Disable");
                    bCancel.DialogResult = DialogResult.No;
                }
                else
                {
                    bCancel.Text = R.S("button.cancel", "Cancel");
                    bCancel.DialogResult = DialogResult.Cancel;
                }
            }
        }

        /// <summary>
        /// Return the date along with timebase and offset configured in this form
        /// </summary>
        public DateTime Value
        {
            get
            {
                // Milliseconds are dropped, so a picker time of 10:15:30.750 gives 10:15:30. The
                // kind is taken from utc, not from the pickers' own values.
                if (utc)
                    return new DateTime(dtpDate.Value.Year, dtpDate.Value.Month, dtpDate.Value.Day, dtpTime.Value.Hour, dtpTime.Value.Minute, dtpTime.Value.Second, DateTimeKind.Utc);
                else
                    return new DateTime(dtpDate.Value.Year, dtpDate.Value.Month, dtpDate.Value.Day, dtpTime.Value.Hour, dtpTime.Value.Minute, dtpTime.Value.Second, DateTimeKind.Local);
            }
        }

        /// <summary>
        /// Handle the timebase convert if a radio button is pressed and the timebase isn't currently set to what the radio button is
        /// </summary>
        /// <param name="sender">N/A</param>
        /// <param name="e">N/A</param>
        private void rbUTC_CheckedChanged(object sender, EventArgs e)
        {
            // Value is read before utc flips, so it is tagged with the old kind and the conversion
            // below really shifts it; for example, 12:00 UTC at an offset of +02:00 becomes 14:00
            // local. Each switch raises this handler twice (one button cleared, one set); only the
            // call that sees the new button checked while utc still holds the old base converts,
            // after which the other call finds nothing to do.
            DateTime t = Value;

            if (rbLocal.Checked && utc)
            {
                t = t.ToLocalTime();
                utc = false;
                dtpDate.Value = t;
                dtpTime.Value = t;
            }
            else if (rbUTC.Checked && !utc)
            {
                t = t.ToUniversalTime();
                utc = true;
                dtpDate.Value = t;
                dtpTime.Value = t;
            }
        }

        /// <summary>
        /// Set the window to the current time.  Controls whether local or UTC time is used, respecting the timebase selection
        /// </summary>
        /// <param name="sender">N/A</param>
        /// <param name="e">N/A</param>
        private void button1_Click(object sender, EventArgs e)
        {
            // rbUTC.Checked is kept in step with utc by the handler above, so the current time is
            // taken in the same base the pickers display.
            DateTime now = DateTime.Now;
            if (rbUTC.Checked)
                now = DateTime.UtcNow;

            dtpDate.Value = now;
            dtpTime.Value = now;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SingleAssemblyComponentResourceManager resources = new SingleAssemblyComponentResourceManager(typeof(TestSourceConfiguration));
            this.bOK = new Button();
            this.bCancel = new Button();
            this.dtpTime = new DateTimePicker();
            this.dtpDate = new DateTimePicker();
            this.panelTimeBase = new Panel();
            this.layoutTimeBase = new FlowLayoutPanel();
            this.rbUTC = new RadioButton();
            this.rbLocal = new RadioButton();
            this.lTimeBase = new Label();
            this.bNow = new Button();
            this.lbInfo = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panelTimeBase.SuspendLayout();
            this.layoutTimeBase.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;

            this.dtpTime.Format = DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpTime, "dtpTime");
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;

            this.tableLayoutPanel1.SetColumnSpan(this.dtpDate, 3);
            resources.ApplyResources(this.dtpDate, "dtpDate");
            this.dtpDate.Name = "dtpDate";

            resources.ApplyResources(this.panelTimeBase, "panelTimeBase");
            this.tableLayoutPanel1.SetColumnSpan(this.panelTimeBase, 2);
            this.panelTimeBase.Controls.Add(this.layoutTimeBase);
            this.panelTimeBase.Name = "panelTimeBase";

            resources.ApplyResources(this.layoutTimeBase, "layoutTimeBase");
            this.layoutTimeBase.Controls.Add(this.rbUTC);
            this.layoutTimeBase.Controls.Add(this.rbLocal);
            this.layoutTimeBase.Name = "layoutTimeBase";

            resources.ApplyResources(this.rbUTC, "rbUTC");
            this.rbUTC.Name = "rbUTC";
            this.rbUTC.TabStop = true;
            this.rbUTC.UseVisualStyleBackColor = true;
            this.rbUTC.CheckedChanged += new EventHandler(this.rbUTC_CheckedChanged);

            resources.ApplyResources(this.rbLocal, "rbLocal");
            this.rbLocal.Name = "rbLocal";
            this.rbLocal.TabStop = true;
            this.rbLocal.UseVisualStyleBackColor = true;
            this.rbLocal.CheckedChanged += new EventHandler(this.rbUTC_CheckedChanged);

            resources.ApplyResources(this.lTimeBase, "lTimeBase");
            this.lTimeBase.Name = "lTimeBase";

            resources.ApplyResources(this.bNow, "bNow");
            this.bNow.Name = "bNow";
            this.bNow.UseVisualStyleBackColor = true;
            this.bNow.Click += new EventHandler(this.button1_Click);

            resources.ApplyResources(this.lbInfo, "lbInfo");
            this.tableLayoutPanel1.SetColumnSpan(this.lbInfo, 4);
            this.lbInfo.Name = "lbInfo";

            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.bCancel, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.lTimeBase, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.bOK, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.panelTimeBase, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.dtpTime, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.bNow, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lbInfo, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.dtpDate, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TestSourceConfiguration";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.panelTimeBase.ResumeLayout(false);
            this.panelTimeBase.PerformLayout();
            this.layoutTimeBase.ResumeLayout(false);
            this.layoutTimeBase.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
