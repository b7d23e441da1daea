/*
 * A modal editor for banner text that reports through a bool whether OK closed it. BannerText
 * splits incoming text into trimmed lines for the text box and returns the edited text unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ResHelpers;

namespace Solrenor.Windows
{
    public class BannerWindow : Form
    {
        private IContainer components;
        private Button pbCancel;
        private Button pbOK;
        private TextBox tbBanner;

        public BannerWindow()
        {
            InitializeComponent();
        }

        private bool Result = false;
        /// <summary>
        /// The new modifier hides Form.ShowDialog, so the bool is returned only when the call is
        /// made through a BannerWindow reference. Result becomes true only through pbOK_Click;
        /// Cancel or Escape leaves it false.
        /// </summary>
        public new bool ShowDialog()
        {
            base.ShowDialog();
            return Result;
        }

        public string BannerText
        {
            get
            {
                return tbBanner.Text;
            }
            set
            {
                // Splitting on '\n' and trimming each line's end also drops the '\r' of "\r\n"
                // endings, so "a \r\nb" becomes the lines "a" and "b". A null value throws at
                // Split.
                List<String> tempList = new List<string>();

                foreach (string line in value.Split(new char[] { '\n' }))
                {
                    tempList.Add(line.TrimEnd());
                }

                tbBanner.Lines = tempList.ToArray();
            }
        }

        private void pbOK_Click(object sender, EventArgs e)
        {
            Result = true;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SingleAssemblyComponentResourceManager resources = new SingleAssemblyComponentResourceManager(typeof(BannerWindow));
            this.pbCancel = new Button();
            this.pbOK = new Button();
            this.tbBanner = new TextBox();
            this.SuspendLayout();

            this.pbCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.pbCancel, "pbCancel");
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.pbOK, "pbOK");
            this.pbOK.Name = "pbOK";
            this.pbOK.UseVisualStyleBackColor = true;
            this.pbOK.Click += new EventHandler(this.pbOK_Click);

            this.tbBanner.AcceptsReturn = true;
            resources.ApplyResources(this.tbBanner, "tbBanner");
            this.tbBanner.Name = "tbBanner";

            this.AcceptButton = this.pbOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.pbCancel;
            this.Controls.Add(this.tbBanner);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "BannerWindow";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
