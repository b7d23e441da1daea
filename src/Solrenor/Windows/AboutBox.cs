using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;


namespace Solrenor.Windows
{
    internal partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
            
            Image i = ApplicationBranding.Branding.Logo;
            string s = ApplicationBranding.Branding.StringURL;

            if (!String.IsNullOrWhiteSpace(ApplicationBranding.Branding.StringCopyright))
            {
                lCopyright.Text = ApplicationBranding.Branding.StringCopyright;
            }
            else
            {
                lCopyright.Visible = false;
            }
            lURL.Text = s;
            // The whole label text becomes one link whose LinkData is the URL string, so clicking
            // anywhere on it passes that string to the click handler.
            lURL.Links.Add(0,s.Length,s);
            pbLogo.BackgroundImage = i;
            lBuildVersion.Text = String.Format("{0}: {1}", ResHelpers.R.S("window.about.caption.build_version", "Build Version"), Application.ProductVersion);
        }

        private void lURL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens whatever string was stored as LinkData in the constructor.
            Process.Start(e.Link.LinkData as string);
        }
    }
}
