/*
 * Lists clock display styles: analog, or digital in 12- or 24-hour format.
 */
using System.Windows.Forms;

namespace Solrenor.UnitWindow
{
    public enum ClockType : int
    {
        Analog,
        Digital12,
        Digital24,
    }
}
