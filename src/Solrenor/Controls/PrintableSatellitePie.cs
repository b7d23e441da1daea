using System.Drawing;

namespace Solrenor.Controls
{
    /// <summary>
    /// The printed pie of a GNSS survey: one slice per number of usable satellites, sized by how
    /// many samples had that many, shaded from red (none) to the brand colour (all channels).
    /// </summary>
    public class PrintableSatellitePie : PieChart
    {
        public void setFromDataLogger(Comms.GPSDataLogger logger)
        {
            values.Clear();
            colours.Clear();
            brushes.Clear();
            Color high = ApplicationBranding.Branding.ColorBrand;
            int last = logger.usage.Length - 1;
            for (int count = 0; count <= last; count++)
            {
                values.Add(logger.usage[count]);
                int r = last > 0 ? count * 255 / last : 255;
                colours.Add(Color.FromArgb(
                    Color.Red.R + (high.R - Color.Red.R) * r / 255,
                    Color.Red.G + (high.G - Color.Red.G) * r / 255,
                    Color.Red.B + (high.B - Color.Red.B) * r / 255));
            }
        }
    }
}
