using System.Drawing;
using System.Linq;
using ApplicationBranding;
using Comms;

namespace Solrenor.Controls
{
    /// <summary>
    /// Pie of how often each number of satellites was used in a solution during a GPS test: red
    /// for none, then from light to full brand colour as the count rises.
    /// </summary>
    public class PrintableSatellitePie : PieChart
    {
        public void setFromDataLogger(GPSDataLogger logger)
        {
            values.Clear();
            colours.Clear();
            brushes.Clear();
            uint[] usage = logger.usage ?? new uint[0];
            Color light = Branding.ColorBrandVLight, full = Branding.ColorBrand;
            for (int count = 0; count < usage.Length; count++)
            {
                values.Add(usage[count]);
                float f = usage.Length > 2 ? (count - 1) / (float)(usage.Length - 2) : 1;
                colours.Add(count == 0 ? Color.Red : Color.FromArgb(
                    (int)(light.R + (full.R - light.R) * f), (int)(light.G + (full.G - light.G) * f), (int)(light.B + (full.B - light.B) * f)));
            }
            if (values.Count == 0 || values.Sum() == 0)
            {
                values.Clear();
                values.Add(1);
                colours.Clear();
                colours.Add(Color.LightGray);
            }
            Invalidate();
        }
    }
}
