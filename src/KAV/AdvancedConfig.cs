using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Comms;

namespace KAV
{
    /// <summary>
    /// Reads and writes config files. Values are in their text form (KavElement.String): Boolean
    /// true/false, numbers in decimal, IP addresses dotted, Binary as hex digits, OIDs dotted.
    /// Every value read gets the type, default access and id (Tag) of its object from the
    /// metadata; a key the metadata doesn't know is read as a read-write String.
    /// Three formats:
    /// - CSV: one "key,value" a line (value in double quotes when it holds a comma or a quote).
    /// - XML: &lt;config&gt; holding &lt;setting name="key" type="Base"&gt;value&lt;/setting&gt; elements, and
    ///   &lt;encrypted salt="" check="" iv=""&gt; sections whose content is more settings, encrypted.
    /// - Attribute-value pairs: one "key=value" a line (\\, \n and \r escaped), and
    ///   "encrypted=salt:check:iv:data" lines whose content is more such lines, encrypted.
    /// Encryption: AES-256-CBC with a key derived from the password by PBKDF2 (Rfc2898DeriveBytes,
    /// random salt); the check value, derived with the key, tells a wrong password apart. All
    /// binary parts are base64. Lines starting with '#' and blank lines are ignored in text files.
    /// </summary>
    public class AdvancedConfig
    {
        public enum ReadResult
        {
            OK,
            NEED_KEY,
            BAD_KEY,
            BAD_DATA,
        }

        /// <summary>
        /// Signature data for applying a config through a supervisor: the proxy hash a signed
        /// config file carries (XMLconfig's Proxy0), and the user name, auth method and secret
        /// it was made with. verify computes the hash of a loaded config's settings (all but its
        /// read-only header and the Proxy hashes) as ClockConnectionTNC.ProxyCalc did when the
        /// file was written, and compares.
        /// </summary>
        public class ProxyData
        {
            private readonly byte[] hash;
            private readonly string name;
            private readonly AuthenticationMethod method;
            private readonly byte[] key;

            internal ProxyData(byte[] hash, string name, AuthenticationMethod method, byte[] key)
            {
                this.hash = hash;
                this.name = name;
                this.method = method;
                this.key = key;
            }

            public bool Valid
            {
                get { return hash != null && hash.Length > 0; }
            }

            public bool verify(KavSet config)
            {
                var settings = config.Where(x => x.Value.Access != KavElement.AccessType.ReadOnly && !x.Key.StartsWith("Proxy")).ToList();
                var hashes = new List<Tuple<int, byte[]>>();
                ClockConnectionTNC.ProxyCalc(name, settings, hashes, method, key);
                return Valid && hashes.Count > 0 && hashes[0].Item2.SequenceEqual(hash);
            }
        }

        /// <summary>
        /// Settings that belong to one clock, which a file meant for several clocks must not
        /// carry unless it names its target.
        /// </summary>
        public static List<string> NonTargetSettings = new List<string> { "ipv4.address", "net.hostname", "system.unitname" };

        private static readonly Regex keyPattern = new Regex(@"^[A-Za-z0-9_.\-]+$");
        private const int Iterations = 10000;

        /// <summary>
        /// The password of the encrypted sections, for reading and writing.
        /// </summary>
        public string EncryptionPassword { get; set; }

        /// <summary>
        /// The keys Write puts into the encrypted section.
        /// </summary>
        public List<string> encryptedSettings { get; set; }

        /// <summary>
        /// With no password, Read leaves encrypted sections out instead of asking for a key.
        /// </summary>
        public bool SkipEncrypted { get; set; }

        /// <summary>
        /// How a setting of a config file fits a clock: 0 when it names another clock (the file is
        /// not for this one), 2 when it names this clock, 1 when it names no clock (or there is
        /// no clock to compare with).
        /// </summary>
        public static int TargetMatch(string key, string value, ClockConnectionInfo target)
        {
            string have;
            switch (key)
            {
                case "target.serial":
                    have = target == null ? null : target.ClockSerial;
                    break;
                case "target.model":
                    have = target == null ? null : target.Model;
                    break;
                case "target.unitname":
                    have = target == null ? null : target.Name;
                    break;
                default:
                    return 1;
            }
            if (target == null)
            {
                return 1;
            }
            return string.Equals((have ?? "").Trim(), (value ?? "").Trim(), StringComparison.OrdinalIgnoreCase) ? 2 : 0;
        }

        /// <summary>
        /// Reads a CSV config into result (with partial, only the keys result already has).
        /// Returns false, with result partly filled, when the input is not of this form.
        /// </summary>
        public static bool ReadCSV(ObjectMetadata metadata, ClockConnectionInfo target, int targetCount, KavSet result, Stream input, bool partial)
        {
            int rows = 0;
            try
            {
                using (StreamReader reader = new StreamReader(input, Encoding.UTF8, true, 4096, true))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Trim().Length == 0 || line.StartsWith("#"))
                        {
                            continue;
                        }
                        List<string> fields = splitCSV(line);
                        if (fields == null || fields.Count != 2 || !keyPattern.IsMatch(fields[0].Trim()))
                        {
                            return false;
                        }
                        rows++;
                        store(metadata, result, fields[0].Trim(), fields[1], KavElement.Base.String, partial);
                    }
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
            if (rows == 0)
            {
                return false;
            }
            applyTarget(result, target, targetCount);
            return true;
        }

        /// <summary>
        /// Reads an XML config into target (with partial, only the keys target already has).
        /// </summary>
        public ReadResult Read(ObjectMetadata metadata, KavSet target, Stream input, bool partial = false)
        {
            try
            {
                XDocument doc = XDocument.Load(new StreamReader(input, Encoding.UTF8, true, 4096, true));
                if (doc.Root == null || doc.Root.Name != "config")
                {
                    return ReadResult.BAD_DATA;
                }
                foreach (XElement section in doc.Root.Elements())
                {
                    if (section.Name == "setting")
                    {
                        readSetting(metadata, target, section, partial);
                    }
                    else if (section.Name == "encrypted")
                    {
                        if (EncryptionPassword == null)
                        {
                            if (SkipEncrypted)
                            {
                                continue;
                            }
                            return ReadResult.NEED_KEY;
                        }
                        byte[] plain = decrypt(EncryptionPassword, (string)section.Attribute("salt"), (string)section.Attribute("check"), (string)section.Attribute("iv"), section.Value);
                        if (plain == null)
                        {
                            return ReadResult.BAD_KEY;
                        }
                        XElement content = XElement.Parse("<content>" + Encoding.UTF8.GetString(plain) + "</content>");
                        foreach (XElement setting in content.Elements("setting"))
                        {
                            readSetting(metadata, target, setting, partial);
                        }
                    }
                }
            }
            catch (Exception e) when (e is XmlException || e is FormatException || e is OverflowException || e is CryptographicException || e is ArgumentException)
            {
                return ReadResult.BAD_DATA;
            }
            return ReadResult.OK;
        }

        /// <summary>
        /// Writes items as an XML config; the keys in encryptedSettings go into an encrypted
        /// section under EncryptionPassword. baseConfig is not used.
        /// </summary>
        public void Write(ObjectMetadata metadata, KavSet baseConfig, List<KeyValuePair<string, KavElement>> items, Stream output)
        {
            List<string> encrypted = encryptedSettings ?? new List<string>();
            XElement root = new XElement("config");
            root.Add(items.Where(x => !encrypted.Contains(x.Key)).Select(x => settingElement(x.Key, x.Value)));
            var secret = items.Where(x => encrypted.Contains(x.Key)).ToList();
            if (secret.Count > 0)
            {
                string content = string.Concat(secret.Select(x => settingElement(x.Key, x.Value).ToString(SaveOptions.DisableFormatting)));
                string[] parts = encrypt(EncryptionPassword ?? "", Encoding.UTF8.GetBytes(content));
                root.Add(new XElement("encrypted",
                    new XAttribute("salt", parts[0]),
                    new XAttribute("check", parts[1]),
                    new XAttribute("iv", parts[2]),
                    parts[3]));
            }
            using (XmlWriter writer = XmlWriter.Create(output, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false), CloseOutput = false }))
            {
                new XDocument(root).Save(writer);
            }
        }

        /// <summary>
        /// Reads an attribute-value config into result; key is the password of the encrypted
        /// lines (null or a wrong one asks for one with NEED_KEY, as BulkConfig.LoadTXT asks again
        /// only on NEED_KEY).
        /// </summary>
        public static ReadResult ReadAVP(ObjectMetadata metadata, string key, ClockConnectionInfo target, int targetCount, KavSet result, Stream input)
        {
            try
            {
                List<string> lines = new List<string>();
                using (StreamReader reader = new StreamReader(input, Encoding.UTF8, true, 4096, true))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    string line = lines[i];
                    if (line.Trim().Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    int eq = line.IndexOf('=');
                    if (eq <= 0 || !keyPattern.IsMatch(line.Substring(0, eq).Trim()))
                    {
                        return ReadResult.BAD_DATA;
                    }
                    string name = line.Substring(0, eq).Trim();
                    string value = line.Substring(eq + 1);
                    if (name == "encrypted")
                    {
                        if (key == null)
                        {
                            return ReadResult.NEED_KEY;
                        }
                        string[] parts = value.Split(':');
                        if (parts.Length != 4)
                        {
                            return ReadResult.BAD_DATA;
                        }
                        byte[] plain = decrypt(key, parts[0], parts[1], parts[2], parts[3]);
                        if (plain == null)
                        {
                            return ReadResult.NEED_KEY;
                        }
                        // The decrypted lines are read in place of this one.
                        lines.InsertRange(i + 1, Encoding.UTF8.GetString(plain).Split('\n').Where(x => x.Length > 0));
                        continue;
                    }
                    store(metadata, result, name, unescape(value), KavElement.Base.String, false);
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is CryptographicException || e is ArgumentException)
            {
                return ReadResult.BAD_DATA;
            }
            applyTarget(result, target, targetCount);
            return ReadResult.OK;
        }

        /// <summary>
        /// Writes items as attribute-value pairs; the encrypted keys go into one encrypted line
        /// under password.
        /// </summary>
        public static void WriteAVP(ObjectMetadata metadata, List<KeyValuePair<string, KavElement>> items, List<string> encrypted, string password, Stream output)
        {
            encrypted = encrypted ?? new List<string>();
            StreamWriter writer = new StreamWriter(output, new UTF8Encoding(false));
            foreach (var item in items.Where(x => !encrypted.Contains(x.Key)))
            {
                writer.Write(item.Key + "=" + escape(item.Value.String) + "\n");
            }
            var secret = items.Where(x => encrypted.Contains(x.Key)).ToList();
            if (secret.Count > 0)
            {
                string content = string.Concat(secret.Select(x => x.Key + "=" + escape(x.Value.String) + "\n"));
                writer.Write("encrypted=" + string.Join(":", encrypt(password ?? "", Encoding.UTF8.GetBytes(content))) + "\n");
            }
            writer.Flush();
        }

        static XElement settingElement(string key, KavElement value)
        {
            return new XElement("setting", new XAttribute("name", key), new XAttribute("type", value.BaseType.ToString()), value.String);
        }

        static void readSetting(ObjectMetadata metadata, KavSet target, XElement setting, bool partial)
        {
            KavElement.Base type = KavElement.Base.String;
            string typeName = (string)setting.Attribute("type");
            if (typeName != null)
            {
                type = (KavElement.Base)Enum.Parse(typeof(KavElement.Base), typeName);
            }
            store(metadata, target, (string)setting.Attribute("name"), setting.Value, type, partial);
        }

        /// <summary>
        /// Puts a value in its text form into result with the type, default access and id of its
        /// object (type is used for a key the metadata doesn't know). An empty text is no value,
        /// except for strings.
        /// </summary>
        static void store(ObjectMetadata metadata, KavSet result, string key, string text, KavElement.Base type, bool partial)
        {
            if (partial && !result.ContainsKey(key))
            {
                return;
            }
            KavElement.AccessType access = KavElement.AccessType.ReadWrite;
            uint tag = 0;
            ObjectInfo info;
            if (metadata != null && metadata.TryGetValue(key, out info))
            {
                type = info.BaseType;
                access = info.ReadOnly ? KavElement.AccessType.ReadOnly : KavElement.AccessType.ReadWrite;
                tag = info.Id;
            }
            result.SetAccess(key, access, tag);
            bool text_type = type == KavElement.Base.String || type == KavElement.Base.OID;
            result[key].set_payload(type, text.Length == 0 && !text_type ? null : text);
        }

        /// <summary>
        /// Empties result when it names another clock; for several clocks, drops the settings of
        /// one clock unless it names its clock.
        /// </summary>
        static void applyTarget(KavSet result, ClockConnectionInfo target, int targetCount)
        {
            bool targetSpecific = false;
            foreach (var kv in result)
            {
                int match = TargetMatch(kv.Key, kv.Value.String, target);
                if (match == 0)
                {
                    result.Clear();
                    return;
                }
                targetSpecific |= match == 2;
            }
            if (targetCount > 1 && !targetSpecific)
            {
                foreach (var kv in result.Where(x => NonTargetSettings.Contains(new ObjectName(x.Key).NameOnly)).ToList())
                {
                    result.Remove(kv.Key);
                }
            }
        }

        /// <summary>
        /// The fields of a CSV line, or null when a quote is not closed.
        /// </summary>
        static List<string> splitCSV(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            if (quoted)
            {
                return null;
            }
            fields.Add(field.ToString());
            return fields;
        }

        static string escape(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string unescape(string value)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    i++;
                    sb.Append(value[i] == 'n' ? '\n' : value[i] == 'r' ? '\r' : value[i]);
                }
                else
                {
                    sb.Append(value[i]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 32 bytes of AES key and 16 bytes of check value from the password.
        /// </summary>
        static byte[] deriveKey(string password, byte[] salt)
        {
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                return kdf.GetBytes(48);
            }
        }

        /// <summary>
        /// Salt, check value, IV and data, each base64.
        /// </summary>
        static string[] encrypt(string password, byte[] plain)
        {
            byte[] salt = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }
            byte[] keys = deriveKey(password, salt);
            using (Aes aes = Aes.Create())
            {
                aes.Key = keys.Take(32).ToArray();
                aes.GenerateIV();
                using (ICryptoTransform enc = aes.CreateEncryptor())
                {
                    byte[] data = enc.TransformFinalBlock(plain, 0, plain.Length);
                    return new[] { Convert.ToBase64String(salt), Convert.ToBase64String(keys.Skip(32).ToArray()), Convert.ToBase64String(aes.IV), Convert.ToBase64String(data) };
                }
            }
        }

        /// <summary>
        /// The plain data, or null when the password doesn't give the check value.
        /// </summary>
        static byte[] decrypt(string password, string salt, string check, string iv, string data)
        {
            byte[] keys = deriveKey(password, Convert.FromBase64String(salt));
            if (!keys.Skip(32).SequenceEqual(Convert.FromBase64String(check)))
            {
                return null;
            }
            using (Aes aes = Aes.Create())
            {
                aes.Key = keys.Take(32).ToArray();
                aes.IV = Convert.FromBase64String(iv);
                using (ICryptoTransform dec = aes.CreateDecryptor())
                {
                    byte[] cipher = Convert.FromBase64String(data.Trim());
                    return dec.TransformFinalBlock(cipher, 0, cipher.Length);
                }
            }
        }
    }
}
