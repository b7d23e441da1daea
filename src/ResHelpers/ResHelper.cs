using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace ResHelpers
{
    /// <summary>
    /// Strings of one resource set of this assembly. A base name given as "[find]Name" is looked
    /// up among the manifest resources, as the first whose name ends with "Name.resources".
    /// A key the set lacks gives the default text.
    /// </summary>
    public class ResHelper
    {
        public Assembly a;
        ResourceManager rm;

        public ResHelper(string baseName, bool shared = false)
        {
            a = typeof(ResHelper).Assembly;
            if (baseName.StartsWith("[find]"))
            {
                string name = baseName.Substring(6);
                string found = a.GetManifestResourceNames().FirstOrDefault(x => x == name + ".resources" || x.EndsWith("." + name + ".resources"));
                baseName = found == null ? null : found.Substring(0, found.Length - ".resources".Length);
            }
            if (baseName != null)
                rm = new ResourceManager(baseName, a);
        }

        public string S(string key, string defaultText = null)
        {
            if (rm == null) return defaultText;
            try
            {
                return rm.GetString(key) ?? defaultText;
            }
            catch (MissingManifestResourceException)
            {
                return defaultText;
            }
        }

        /// <summary>
        /// The cultures that have a satellite resource assembly beside the program.
        /// </summary>
        public static IEnumerable<string> EnumerateLanguages()
        {
            Assembly main = typeof(ResHelper).Assembly;
            string dir = Path.GetDirectoryName(main.Location);
            string file = main.GetName().Name + ".resources.dll";
            foreach (var sub in Directory.GetDirectories(dir))
            {
                CultureInfo culture;
                try
                {
                    culture = CultureInfo.GetCultureInfo(Path.GetFileName(sub));
                }
                catch (CultureNotFoundException)
                {
                    continue;
                }
                if (File.Exists(Path.Combine(sub, file)))
                    yield return culture.Name;
            }
        }
    }

    /// <summary>
    /// The program's own strings (ValvaVia.Properties.Resources), set up by Program.Main.
    /// </summary>
    public static class R
    {
        public static ResHelper r;

        public static string S(string key, string defaultText = null)
        {
            if (r == null) r = new ResHelper("[find]ValvaVia.Properties.Resources");
            return r.S(key, defaultText);
        }

        public static Stream ManifestStream(string resourceName)
        {
            return typeof(R).Assembly.GetManifestResourceStream(resourceName);
        }
    }

    /// <summary>
    /// The designers' resource manager: a form's resources, of every culture, come from this
    /// one assembly (Namespace.Class[.culture].resources) rather than from satellite assemblies.
    /// </summary>
    public class SingleAssemblyComponentResourceManager : System.ComponentModel.ComponentResourceManager
    {
        readonly Type contextType;

        public SingleAssemblyComponentResourceManager(Type t) : base(t)
        {
            contextType = t;
        }

        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            ResourceSet rs = (ResourceSet)ResourceSets[culture];
            if (rs == null)
            {
                string name = culture.Equals(CultureInfo.InvariantCulture)
                    ? contextType.FullName + ".resources"
                    : contextType.FullName + "." + culture.Name + ".resources";
                Stream store = contextType.Assembly.GetManifestResourceStream(name);
                if (store != null)
                {
                    rs = new ResourceSet(store);
                    ResourceSets[culture] = rs;
                }
                else if (tryParents && !culture.Equals(CultureInfo.InvariantCulture))
                {
                    rs = InternalGetResourceSet(culture.Parent, createIfNotExists, tryParents);
                }
            }
            return rs;
        }
    }
}
