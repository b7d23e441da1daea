using System;
using System.Windows.Forms;

namespace Solrenor.Controls
{
    static class ControlHelpers
    {
        /// <summary>
        /// Sizes each column of a details list to its widest text, header included.
        /// </summary>
        public static void FitColumns(ListView list)
        {
            list.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            foreach (ColumnHeader c in list.Columns)
            {
                c.Width = Math.Max(c.Width, TextRenderer.MeasureText(c.Text, list.Font).Width + 12);
            }
        }
    }
}
