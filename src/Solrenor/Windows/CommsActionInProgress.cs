using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Comms;
using ApplicationBranding;
using ResHelpers;

namespace Solrenor.Windows
{
    /// <summary>
    /// Defines a simple form for indicating that a long running task is in progress, that may be cancelled by the user
    /// </summary>
    internal class CommsActionInProgress : Form
    {
        /// <summary>
        /// Flag to indicate that something has cancelled the long running task
        /// </summary>
        public bool cancel = false;

        private IContainer components;
        private Button btnClose;
        private Label lAction;
        private ProgressBar pbProgress;
        private TableLayoutPanel layoutWindow;

        /// <summary>
        /// Callers must assign cancelSource or MyDispatcher before calling this, because the Close
        /// button is hidden when neither is set.
        /// </summary>
        private void setup(string title, string text)
        {
            InitializeComponent();
            btnClose.BackColor = Branding.ColorBrand;

            if (title != null) Text = title;
            if (text != null) lAction.Text = text;

            pbProgress.Visible = true;

            // With nothing to cancel, the button is hidden, and with no control box the form
            // cannot be closed by the user.
            if (cancelSource == null && MyDispatcher == null)
                btnClose.Visible = false;
        }

        /// <summary>
        /// Windows form constructor
        /// </summary>
        /// <param name="cancel">Cancel source for the long running task</param>
        /// <param name="title">Title for the form</param>
        /// <param name="text">Status text</param>
        public CommsActionInProgress(CancellationTokenSource cancel, string title = null, string text = null)
        {
            cancelSource = cancel;
            setup(title, text);
        }

        /// <summary>
        /// Test only constructor to allow for a form to exist
        /// </summary>
        /// <param name="title">Title for the form</param>
        /// <param name="text">Status text</param>
        public CommsActionInProgress(string title = null, string text = null)
        {
            setup(title, text);
        }

        /// <summary>
        /// Windows form constructor
        /// </summary>
        /// <param name="dispatcher">The <code>Dispatcher</code> handling the long running task</param>
        /// <param name="title">Title for the form</param>
        /// <param name="text">Status text</param>
        public CommsActionInProgress(Dispatcher dispatcher, string title = null, string text = null)
        {
            MyDispatcher = dispatcher;
            setup(title, text);
        }

        private Dispatcher MyDispatcher;
        private CancellationTokenSource cancelSource;

        /// <summary>
        /// Allow external classes to update the status, indicating results
        /// </summary>
        /// <param name="txt">The result text to update the form with</param>
        public void Result(string txt)
        {
            // Invoke runs the update on the UI thread and blocks the caller until it finishes, so
            // Result may be called from a worker thread.
            Invoke((MethodInvoker)delegate
            {
                btnClose.Enabled = true;
                btnClose.BackColor = Branding.ColorBrand;
                lAction.Text = txt;
                btnClose.Text = R.S("button.close", "Close");
                pbProgress.Visible = false;
            });
        }


        private void btnClose_Click(object sender, EventArgs e)
        {
            // The caption marks the mode: after Result it reads Close and closes the form, and
            // before that a click requests cancellation.
            if (btnClose.Text == R.S("button.close", "Close"))
                Close();
            else
            {
                // The public flag is set even when there is no dispatcher or token source, so code
                // that polls it still sees the request.
                cancel = true;
                if (MyDispatcher != null)
                    MyDispatcher.Cancel();
                if(cancelSource != null)
                    cancelSource.Cancel();

                // Disabled until Result re-enables it, so cancellation is requested only once.
                btnClose.Enabled = false;
                btnClose.BackColor = Color.LightGray;
                lAction.Text = R.S("window.progress.label.terminating", "Terminating operation...");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SingleAssemblyComponentResourceManager resources = new SingleAssemblyComponentResourceManager(typeof(CommsActionInProgress));
            this.btnClose = new Button();
            this.lAction = new Label();
            this.pbProgress = new ProgressBar();
            this.layoutWindow = new TableLayoutPanel();
            this.layoutWindow.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackColor = Color.DarkGray;
            this.btnClose.ForeColor = Color.White;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);

            resources.ApplyResources(this.lAction, "lAction");
            this.lAction.Name = "lAction";

            resources.ApplyResources(this.pbProgress, "pbProgress");
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Style = ProgressBarStyle.Marquee;

            resources.ApplyResources(this.layoutWindow, "layoutWindow");
            this.layoutWindow.Controls.Add(this.btnClose, 0, 4);
            this.layoutWindow.Controls.Add(this.lAction, 0, 1);
            this.layoutWindow.Controls.Add(this.pbProgress, 0, 2);
            this.layoutWindow.Name = "layoutWindow";

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.layoutWindow);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "CommsActionInProgress";
            this.ShowInTaskbar = false;
            this.layoutWindow.ResumeLayout(false);
            this.layoutWindow.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
