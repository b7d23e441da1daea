using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Solrenor.UnitWindow
{
    /// <summary>
    /// Empty container that scrolls automatically, so an editing page taller or wider than its 380
    /// by 153 area stays reachable.
    /// </summary>
    public class PanelControl : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        public PanelControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only when disposing explicitly rather than
            // from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PanelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Name = "PanelControl";
            this.Size = new System.Drawing.Size(380, 153);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
