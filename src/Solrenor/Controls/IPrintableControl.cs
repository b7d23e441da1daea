/*
 * Contract for controls that draw themselves into a Graphics within given bounds and expose
 * position and size.
 */
namespace Solrenor.Controls
{
    internal interface IPrintableControl
    {
        void Print(System.Drawing.Graphics ctx, System.Drawing.RectangleF bounds);
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }
    }
}
