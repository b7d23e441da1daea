using System.Collections.Generic;

namespace Solrenor.Config
{
    /// <summary>
    /// How one object is shown: its friendly name, its value texts, whether it is printed, and
    /// where it goes (OrderGroup: the heading it stands under; OrderHint: its place there).
    /// One line of the object_friendly_sorted resource.
    /// </summary>
    class ConfigObjectFormatter
    {
        internal ConfigObjectFormatter(string name, string heading, uint group, uint hint, Dictionary<string, string> values)
        {
            Name = name;
            Heading = heading;
            OrderGroup = group;
            OrderHint = hint;
            Values = values;
        }

        /// <summary>
        /// May hold {0} for the array index.
        /// </summary>
        public string Name { get; private set; }
        public string Heading { get; private set; }
        public bool DontPrint { get { return Name == "-"; } }
        public uint OrderGroup { get; private set; }
        public uint OrderHint { get; private set; }

        /// <summary>
        /// Value text by value; the key "*" formats any other value ({0}).
        /// </summary>
        public Dictionary<string, string> Values { get; private set; }
    }
}
