/*
 * Releases the designer's component container when disposing, then lets the base control release
 * its own resources.
 */
using System.Windows.Forms;

namespace Solrenor.UnitWindow
{
    partial class IRIGPort
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
