/*
 * Carries the hovered bar's zero-based index and satellite number, both -1 when none is hovered.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
namespace Solrenor.Controls
{
    public class BarSelectionChangedArgs : EventArgs
    {
        public int Channel { get; set; }
        public int SatNumber { get; set; }
    }
}
