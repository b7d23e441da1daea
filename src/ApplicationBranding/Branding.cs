using System.Drawing;

namespace ApplicationBranding
{
    /// <summary>
    /// The product's name, copyright, art and colours.
    /// </summary>
    public static class Branding
    {
        public static string Name { get { return "ValvaVia"; } }
        public static string StringCopyright { get { return "Copyright © Solrenor"; } }
        public static string StringURL { get { return "www.solrenor.com"; } }
        // No artwork ships with the program: the logo is a blank image in the brand colour.
        public static Image Logo
        {
            get
            {
                var logo = new Bitmap(160, 48);
                using (var g = Graphics.FromImage(logo))
                    g.Clear(ColorBrand);
                return logo;
            }
        }
        public static Icon WindowIcon { get { return SystemIcons.Application; } }
        public static Color ColorBrand { get { return Color.FromArgb(0, 85, 104); } }
        public static Color ColorBrandLight { get { return Color.FromArgb(102, 153, 164); } }
        public static Color ColorBrandVLight { get { return Color.FromArgb(204, 221, 225); } }
        public static Color ColorGLONASS { get { return Color.FromArgb(176, 64, 0); } }
        public static Color ColorGLONASSLight { get { return Color.FromArgb(223, 166, 128); } }
    }
}
