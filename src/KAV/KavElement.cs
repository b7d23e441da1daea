/*
 * Holds one configuration value as a boxed object tagged with a Base type, plus its access, tag
 * and constraints. Assign converts an incoming value to the type the element already has, and
 * takes the incoming value's own type only when the element has none or the conversion throws.
 * Every typed getter runs the held value through convert on each read, so the stored form may
 * differ from BaseType. Null or Error means unset, and the getters then return defaults. Only the
 * Bool setter reports a change back to the owning KavSet.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;

namespace KAV
{
    /// <summary>
    /// One configuration value: a typed variant plus the access the user has to it, the device
    /// tag (object id) and the constraints of its object. The typed getters convert between the
    /// base types, so a value read from a text file as a string reads back as a number too.
    /// </summary>
    public class KavElement
    {
        public enum AccessType
        {
            None,
            Unavailable,
            ReadOnly,
            ReadWrite,
        }

        public enum Base
        {
            Null,
            Boolean,
            Integer,
            Unsigned,
            Integer64,
            Unsigned64,
            String,
            Binary,
            IPAddress,
            OID,
        }

        /// <summary>
        /// An element holding an Error has no value: it is neither valid nor set.
        /// </summary>
        public enum Error
        {
            None,
        }

        /// <summary>
        /// The set told of changes by the Bool setter; it may be null, which that setter checks.
        /// </summary>
        private KavSet owner;
        private object value;
        private Base baseType;

        /// <summary>
        /// BaseType starts as Null, so the first non-null value fixes the type through BaseOf.
        /// </summary>
        public KavElement(KavSet owner, object value)
        {
            this.owner = owner;
            Access = AccessType.ReadWrite;
            assign(value);
        }

        /// <summary>
        /// Copies value, type, access, tag and constraints into an element of another set.
        /// </summary>
        internal KavElement Copy(KavSet newOwner)
        {
            // Byte arrays are cloned so that changing one element's bytes leaves the copy alone;
            // other values and Constraints are the same objects in both elements.
            return new KavElement(newOwner, null)
            {
                value = value is byte[] ? ((byte[])value).Clone() : value,
                baseType = baseType,
                Access = Access,
                Tag = Tag,
                Constraints = Constraints,
            };
        }

        public AccessType Access { get; set; }

        public uint Tag { get; set; }

        public KavConstraints Constraints { get; set; }

        public object Value
        {
            get { return value; }
        }

        public Base BaseType
        {
            get { return baseType; }
            // The value held keeps its form (a password text stays text when its object is
            // Binary); the typed getters convert it when it is read.
            set { baseType = value; }
        }

        public bool IsValid
        {
            get { return IsSet(); }
        }

        public bool IsSet()
        {
            return value != null && !(value is Error);
        }

        /// <summary>
        /// Parses a value in its text form as the given type.
        /// </summary>
        public void set_payload(Base type, string text)
        {
            // The type is set before parsing, so a null text leaves a typed element with no value,
            // and a parse exception from convert leaves the new type in place.
            baseType = type;
            value = text == null ? null : convert(type, text);
        }

        internal void assign(object newValue)
        {
            // Only the other element's raw value is taken, not its type, access or tag.
            if (newValue is KavElement)
            {
                newValue = ((KavElement)newValue).value;
            }
            if (newValue == null || newValue is Error)
            {
                value = newValue;
                // Null keeps an existing type (an Unsigned element set to null stays Unsigned);
                // Error resets the type to Null.
                if (baseType == Base.Null || newValue is Error)
                {
                    baseType = Base.Null;
                }
                return;
            }
            Base newType = BaseOf(newValue);
            if (baseType != Base.Null && baseType != newType)
            {
                // A value of another type keeps the type the element already has, e.g. an int
                // written into an Unsigned object stays Unsigned.
                try
                {
                    value = convert(baseType, newValue);
                    return;
                }
                catch (Exception)
                {
                }
            }
            // Reached when the conversion above threw: assigning "abc" to an Unsigned element
            // fails in uint.Parse, so the element becomes String holding "abc".
            baseType = newType;
            value = convert(newType, newValue);
        }

        internal bool SameValue(KavElement other)
        {
            return other != null && SameValue(value, other.value);
        }

        /// <summary>
        /// Arrays are compared byte by byte, because Equals on arrays compares references; other
        /// values use Equals on the boxed objects, so int 5 and uint 5 count as different.
        /// </summary>
        internal static bool SameValue(object a, object b)
        {
            if (a is byte[] && b is byte[])
            {
                return ((byte[])a).SequenceEqual((byte[])b);
            }
            return Equals(a, b);
        }

        static Base BaseOf(object v)
        {
            if (v is bool) return Base.Boolean;
            if (v is int || v is short || v is sbyte) return Base.Integer;
            if (v is uint || v is ushort || v is byte) return Base.Unsigned;
            if (v is long) return Base.Integer64;
            if (v is ulong) return Base.Unsigned64;
            if (v is byte[]) return Base.Binary;
            if (v is IPAddress) return Base.IPAddress;
            // Floating values are stored as Integer64 through Convert.ToInt64, which rounds to
            // nearest, so 2.7 becomes 3; types not listed fall to String.
            if (v is float || v is double || v is decimal) return Base.Integer64;
            return Base.String;
        }

        static object convert(Base type, object v)
        {
            string s = v as string;
            switch (type)
            {
                case Base.Boolean:
                    // "1" gives true and "0" gives false; any other text goes to bool.Parse, which
                    // accepts "true"/"false" in any case and throws on words like "yes".
                    if (s != null) return s.Trim() == "1" || (s.Trim() != "0" && bool.Parse(s.Trim()));
                    if (v is bool) return v;
                    return Convert.ToInt64(v) != 0;
                case Base.Integer:
                    if (s != null) return int.Parse(s.Trim(), CultureInfo.InvariantCulture);
                    if (v is byte[]) return (int)toLong((byte[])v);
                    // Out-of-range numbers wrap rather than throw: a long 4294967295 becomes -1.
                    return unchecked((int)toLong(v));
                case Base.Unsigned:
                    if (s != null) return uint.Parse(s.Trim(), CultureInfo.InvariantCulture);
                    if (v is byte[]) return (uint)toLong((byte[])v);
                    return unchecked((uint)toLong(v));
                case Base.Integer64:
                    if (s != null) return long.Parse(s.Trim(), CultureInfo.InvariantCulture);
                    if (v is byte[]) return toLong((byte[])v);
                    return toLong(v);
                case Base.Unsigned64:
                    if (s != null) return ulong.Parse(s.Trim(), CultureInfo.InvariantCulture);
                    if (v is byte[]) return (ulong)toLong((byte[])v);
                    return unchecked((ulong)toLong(v));
                case Base.String:
                case Base.OID:
                    return toText(v);
                case Base.Binary:
                    if (s != null) return hexToBytes(s);
                    if (v is byte[]) return v;
                    if (v is IPAddress) return ((IPAddress)v).GetAddressBytes();
                    // Reversing the little-endian bytes gives a big-endian array on a
                    // little-endian machine, e.g. uint 5 becomes eight bytes ending in 05, which
                    // toLong(byte[]) reads back as 5.
                    return BitConverter.GetBytes(toLong(v)).Reverse().ToArray();
                case Base.IPAddress:
                    if (s != null) return IPAddress.Parse(s.Trim());
                    if (v is IPAddress) return v;
                    if (v is byte[]) return new IPAddress((byte[])v);
                    // Only the low 32 bits are used, reversed so the highest byte becomes the
                    // first octet: 0xC0A80001 gives 192.168.0.1.
                    return new IPAddress(BitConverter.GetBytes((uint)toLong(v)).Reverse().ToArray());
            }
            // Base.Null leaves the value as it is.
            return v;
        }

        static long toLong(object v)
        {
            if (v is bool) return (bool)v ? 1 : 0;
            if (v is ulong) return unchecked((long)(ulong)v);
            // The inverse of the IPAddress conversion above: the first octet becomes the highest
            // byte.
            if (v is IPAddress) return (long)BitConverter.ToUInt32(((IPAddress)v).GetAddressBytes().Reverse().ToArray(), 0);
            if (v is string) return long.Parse(((string)v).Trim(), CultureInfo.InvariantCulture);
            return Convert.ToInt64(v, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Binary values are big-endian numbers when read as a number.
        /// </summary>
        static long toLong(byte[] v)
        {
            long r = 0;
            // Each byte shifts the earlier ones up, so {0x01, 0x00} gives 256; with more than
            // eight bytes, only the last eight count.
            foreach (byte b in v) r = (r << 8) | b;
            return r;
        }

        static string toText(object v)
        {
            if (v == null) return null;
            // Bytes become uppercase hex with no separators, e.g. {0x0A, 0xFF} gives "0AFF", which
            // hexToBytes reads back.
            if (v is byte[]) return string.Concat(((byte[])v).Select(b => b.ToString("X2")));
            if (v is bool) return (bool)v ? "true" : "false";
            if (v is IFormattable) return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
            return v.ToString();
        }

        static byte[] hexToBytes(string s)
        {
            // Dashes, colons and spaces are stripped, so "0a-ff" and "0A:FF" give the same bytes;
            // with an odd digit count the last digit is dropped because the length is halved.
            s = s.Trim().Replace("-", "").Replace(":", "").Replace(" ", "");
            byte[] r = new byte[s.Length / 2];
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = Convert.ToByte(s.Substring(i * 2, 2), 16);
            }
            return r;
        }

        T get<T>(Base type, T empty)
        {
            // A held string such as "12" is parsed again on each read through UInt32, and a parse
            // failure throws to the caller.
            if (!IsSet()) return empty;
            return (T)convert(type, value);
        }

        public bool Bool
        {
            get { return get(Base.Boolean, false); }
            set
            {
                object old = this.value;
                assign(value);
                // The owner finds this element by reference to get its key, so an element no
                // longer in its set raises nothing.
                if (owner != null && !Equals(old, this.value))
                {
                    owner.OnValueChanged(this);
                }
            }
        }

        public int Int32 { get { return get(Base.Integer, 0); } }

        public uint UInt32 { get { return get(Base.Unsigned, 0u); } }

        public long Int64 { get { return get(Base.Integer64, 0L); } }

        public double Double
        {
            get
            {
                if (!IsSet()) return 0;
                // Eight bytes are read as a raw double in machine byte order, unlike the
                // big-endian integer reading of toLong(byte[]).
                if (value is byte[] && ((byte[])value).Length == 8) return BitConverter.ToDouble((byte[])value, 0);
                if (value is string) return double.Parse((string)value, CultureInfo.InvariantCulture);
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
        }

        public decimal Decimal
        {
            get
            {
                if (!IsSet()) return 0;
                if (value is string) return decimal.Parse((string)value, CultureInfo.InvariantCulture);
                // A ulong is handled here so that values above long.MaxValue stay positive instead
                // of wrapping through toLong.
                if (value is ulong) return (ulong)value;
                if (value is byte[]) return toLong((byte[])value);
                return toLong(value);
            }
        }

        /// <summary>
        /// The held form is used, not BaseType, so a Binary element still holding its text returns
        /// that text.
        /// </summary>
        public string String { get { return IsSet() ? toText(value) : null; } }

        public byte[] ByteArray { get { return get<byte[]>(Base.Binary, null); } }

        public IPAddress IPv4 { get { return get<IPAddress>(Base.IPAddress, null); } }

        public string OID { get { return String; } }
    }
}
