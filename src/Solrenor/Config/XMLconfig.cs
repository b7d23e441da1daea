#define TNSTALGO
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Windows.Forms;
using KAV;
using Solrenor;
using Solrenor.Privacy;
using Solrenor.Windows;
using Comms;
using System.Numerics;

namespace Solrenor.Config
{
  class XMLconfig
  {
    ObjectMetadata MyMetadata;
    KavSet MyConfig;
    Dictionary<string, HashSet<string>> pages = new Dictionary<string, HashSet<string>>();

    bool HaveAskedForNetwork;
    bool MySkipNetwork;
    bool MyInNetwork;

    List<string> MyAccessVars;

    // The encryption key for the second and later keys in a chain is the previous one,
    // which starts wiht a well-known value
    byte[] LastKey = Encoding.ASCII.GetBytes("puddlejumper");

    string MySection;

    /// <summary>
    /// Create a new configuration XML
    /// </summary>
    /// <param name="metadata">Metadata to use</param>
    /// <param name="config">Content to populate the new document</param>
    public XMLconfig(ObjectMetadata metadata, KavSet config)
    {
      MyMetadata = metadata;
      MyConfig = config;
    }

    /// <summary>
    /// Add a tab/page from the ObjectBrowser to the configuration
    /// </summary>
    /// <param name="name">The name by which to label the tab</param>
    /// <param name="data">The list of fields to display</param>
    public void AddPage(string name, HashSet<string> data)
    {
      pages.Add(name, data);
    }

    byte[] Encrypt(byte[] key, byte[] data)
    {
      byte[] magic = null;

      using (RijndaelManaged ss = new RijndaelManaged())
      {
        ss.Padding = System.Security.Cryptography.PaddingMode.None;
        ss.Mode = System.Security.Cryptography.CipherMode.CFB;
        ss.BlockSize = 128; // We will only deal in complete AES blocks i.e. no need for 192 or 256
        ss.KeySize = 128;

        ss.FeedbackSize = 128;

        int padding = data.Length & 0xf;

        // Bodge it out to 128 bit length for AES
        Array.Resize<byte>(ref key, 128 / 8);
        ss.Key = key;

        using (System.Security.Cryptography.ICryptoTransform de = ss.CreateDecryptor(key, key))
        {
          int inputSize = de.InputBlockSize;
          int paddedLength = data.Length;

          if (padding != 0) paddedLength += (inputSize - padding);

          magic = new byte[paddedLength];

          byte[] temp = new byte[paddedLength];
          Array.Copy(data, temp, data.Length);
          for (int i = data.Length; i < paddedLength; i++) temp[i] = 255;

          System.IO.MemoryStream ms = new System.IO.MemoryStream();
          using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, de, System.Security.Cryptography.CryptoStreamMode.Write))
          {
            cs.Write(temp, 0, temp.Length);

            magic = ms.ToArray();
          }
        }

        // New versions also need a checksum to detect key corruption
        Array.Resize<byte>(ref magic, data.Length + 4);
        CRC32 CRC = new CRC32();
        CRC.ComputeHash(magic, 0, data.Length).CopyTo(magic, data.Length);
      }
      return magic;
    }

    // Decrypt reverses the above process if the checksum passes

    byte[] Decrypt(byte[] key, byte[] data)
    {
      byte[] magic;
      using (CRC32 CRC = new CRC32())
      {
        if (!CRC.HashTest(data)) return null;
        Array.Resize<byte>(ref data, data.Length - 4);

        using (RijndaelManaged ss = new RijndaelManaged())
        {
          ss.Padding = System.Security.Cryptography.PaddingMode.None;
          ss.Mode = System.Security.Cryptography.CipherMode.CFB;
          ss.BlockSize = 128; // We will only deal in complete AES blocks
          ss.KeySize = 128;
          ss.FeedbackSize = 128;

          int padding = data.Length & 0xf;

          Array.Resize<byte>(ref key, 128 / 8);
          ss.Key = key;

          using (System.Security.Cryptography.ICryptoTransform en = ss.CreateEncryptor(key, key))
          {
            int inputSize = en.InputBlockSize;
            int paddedLength = data.Length;
            if (padding != 0) paddedLength += (inputSize - padding);
            magic = new byte[paddedLength];
            byte[] temp = new byte[paddedLength];

            Array.Copy(data, 0, temp, 0, data.Length);
            for (int i = data.Length; i < paddedLength; i++) temp[i] = 255;

            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, en, System.Security.Cryptography.CryptoStreamMode.Write))
            {
              cs.Write(temp, 0, temp.Length);
              magic = ms.ToArray();
            }
            Array.Resize<byte>(ref magic, data.Length);
          }
        }
      }
      return magic;
    }


    // Take the XML content and post it into the Kav object collection

    /// <summary>
    /// Parse an XML element into the appropriate metadata item and its value
    /// </summary>
    /// <param name="list">Output target (usually the unit config)</param>
    /// <param name="attribute">Name of the metadata item as found in the XML</param>
    /// <param name="value">The value to store in the metadata item</param>
    void AddSetting(ref KavSet list, string attribute, string value)
    {
      KavElement.AccessType atype = KavElement.AccessType.ReadWrite;
      ObjectName name = attribute;

      if (value != null)
      {
        // Certain spans of the file are read_only, such as the product code 

        if (MySection != null)
        {
          switch (MySection)
          {
            case "System":
              atype = KavElement.AccessType.ReadOnly; break;
          }
        }

        if (MyInNetwork)
        {
          if (name.WithIndex.StartsWith("ipv4") || name.WithIndex.StartsWith("eth"))
          {
            if (MySkipNetwork) return;
            if (HaveAskedForNetwork == false)
            {
              HaveAskedForNetwork = true;
              if (MessageBox.Show("Load basic network settings?", "Load with network?", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes) MySkipNetwork = false;
              else
              {
                MySkipNetwork = true;
                return;
              }
            }
          }
        }

        try
        {
          KavElement.Base etype = KavElement.Base.String;

          // Hide a few metadata warts

          if (attribute == "system.username") { attribute = "change.username"; etype = KavElement.Base.String; }
          else if (attribute == "system.login_banner") etype = KavElement.Base.String;
          else if (attribute.StartsWith("Proxy")) etype = KavElement.Base.Binary;
          else if (attribute.StartsWith("user.auth_protocol")) etype = KavElement.Base.OID;
          else if (attribute.StartsWith("user.priv_protocol")) etype = KavElement.Base.OID;
          else etype = MyMetadata.GetBaseType(name.WithIndex);

          BigInteger val;

#if TNSTALGO

          if (etype == KavElement.Base.Binary && BigInteger.TryParse(value, out val))
          {
            byte[] data = val.ToByteArray();
            Array.Reverse(data);
            list.Set(attribute, data);
            list.SetAccess(attribute, atype);
            return;
          }
          else if (attribute.StartsWith("ntp.key.value") || attribute.StartsWith("group.access"))
          {
            List<byte> input = new List<byte>();
            String[] hex = value.Split('-');
            foreach (string c in hex) input.Add(Convert.ToByte(c, 16));
            byte[] current = input.ToArray();
            byte[] data = Decrypt(LastKey, input.ToArray());
            LastKey = current;
            if (attribute.Contains("ntp.key")) // Is NTP Key Data
            {
              list.Set(attribute, data);
              list.SetAccess(attribute, atype);
            }
            else
            {
              StringBuilder str = new StringBuilder();
              foreach (byte c in data) str.Append((char)c);
              // Is Group Member names
              if (attribute == "group.access")
              {
                hex = str.ToString().Split(',');
                MyAccessVars.AddRange(hex);
              }
              else
              {
                hex = str.ToString().Split('.');
                int ix = 0;
                foreach (string i in MyAccessVars)
                {
                  if (ix >= hex.Length) break;
                  if (Convert.ToInt32(hex[ix]) < 9)
                  {
                    string aName = String.Format("group.access.{0}.{1}", i, attribute.Split('.').Last());
                    list.Set(aName, hex[ix]);
                    list.SetAccess(aName, atype);
                  }
                  ix++;
                }
              }
            }
          }
          else
#endif

          {
            list.SetAccess(attribute, atype);
            list[attribute].set_payload(etype, value);
            return;
          }
        }
        catch
        {
        }
      }
    }
    /// <summary>
    /// Read the XML configuration from the named file
    /// </summary>
    /// <param name="fname">The name of the file to read</param>
    /// <returns>A KavSet containing the Key Attribute Value content of the file</returns>
    public KavSet ReadConfig(string fname)
    {
      XmlReader reader;

      ObjectName name = null;
      string content = "";
      KavSet list = new KavSet();
      MyAccessVars = new List<string>();
      int MySubio = 0;

      MyInNetwork = false;

      try
      {
        using (reader = XmlReader.Create(fname))
        {
          while (reader.Read())
          {
            switch (reader.NodeType)
            {
#pragma warning disable 612

              case XmlNodeType.Element:

                // We don't use the root clock.  First node is a section heading.  Further nodes are data

                if (reader.Depth == 1)
                {
                  MyInNetwork = false;
                  MySection = reader.Name;
                  if (reader.Name.Contains("NetworkSettings"))
                  {
                    MyInNetwork = true;
                    string[] reading = reader.Name.Split('_');
                    if (reader.Name.Contains('_'))
                      MySubio = Convert.ToInt32(reader.Name.Substring(reader.Name.Length - 1)) - 1;
                    else MySubio = 0;
                  }
                }
                if (reader.Depth > 1)
                {
                  name = reader.Name;
                  if (MyInNetwork && (MySubio > 0)) name.SubDeviceIndex = MySubio;
                  if (reader.IsEmptyElement)
                  {
                    AddSetting(ref list, name.Full, "");
                    name = null;
                  }
                }
                content = null;
                break;
              case XmlNodeType.Text:
                content = reader.Value;
                break;
              case XmlNodeType.EndElement:
                if ((name != null) && (content != null))
                {
                  AddSetting(ref list, name.Full, content);
                }
                name = null;
                content = null;
                break;
#pragma warning restore 612
            }
          }
        }

      }
      catch (XmlException)
      {
        // MessageBox Showed by the cal.
        return null;
      }
      return list;
    }

#if TNSTALGO
    /// <summary>
    /// Take the user data from the changeset and generate the appropriate proxy hashes from it
    /// </summary>
    /// <param name="changed">The changeset to be saved</param>
    /// <returns>A list of extra inital values to embed in the XML file head</returns>
    public List<Tuple<int, byte[]>> SortAndGenerateHashes(KavSet changed)
    {
      List<Tuple<int, byte[]>> ret = new List<Tuple<int, byte[]>>();
      AuthenticationMethod m;
      string name = null;
      byte[] key = null;

      if (MyConfig.ContainsKey("user.own.name")) name = MyConfig["user.own.name"].String;
      else { MessageBox.Show("Can't sign without a username"); return null; }
      if (MyConfig.ContainsKey("user.own.auth_secret")
        && MyConfig.ContainsKey("user.own.auth_method"))
      {
        key = MyConfig["user.own.auth_secret"].ByteArray;
        m = (AuthenticationMethod)MyConfig["user.own.auth_method"].Int32;
      }
      else { MessageBox.Show("Can't sign without an authentication secret"); return null; }

      ret.Clear();

      var toSend = MyMetadata.SortKAVSet(changed, true);

      ClockConnectionTNC.ProxyCalc(name, toSend, ret, m, key);

      return ret;
    }
#endif

    /// <summary>
    /// Write the current state of the configuration to the specified file
    /// </summary>
    /// <param name="fname">The name of the file to be written (will be overwritten if necessary)</param>
    /// <param name="GeneralList">The entire unit configuration</param>
    /// <param name="ChangeList">Only those items that have been changed by the user</param>
    public void WriteConfig(string fname, KavSet GeneralList, KavSet ChangeList, bool AddProxyHash)
    {
      int i;
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      XmlWriter writer;
      try { writer = XmlWriter.Create(fname, settings); }
      catch (System.Exception e) { MessageBoxEx.Show(null, String.Format("Cannot Create {0}\n{1}", fname.Split('/').Last(), e), "error", MessageBoxButtons.OK, MessageBoxIcon.Hand); return; }
      writer.WriteStartDocument();

      string sectionName = "Clock";

      List<Tuple<int, byte[]>> keys = null;

#if TNSTALGO
      // This needs to be done before we do the other keys
      if (AddProxyHash) keys = SortAndGenerateHashes(ChangeList);
#endif

      writer.WriteStartElement(sectionName);

      writer.WriteStartElement("System");
      string[] sysNames = new string[] { "system.product_code", "system.model", "system.version",
        "system.serial_number", "system.username", "system.unitname" };
      foreach (var att in sysNames)
      {
        if (GeneralList.TryGetValue(att, out KavElement value))
        {
          try
          {
            writer.WriteElementString(att, value.String);
          }
          catch { }
        }
      }
      if (keys != null)
      {
        i = 0;
        foreach (Tuple<int, byte[]> t in keys)
        {
          try
          {
            writer.WriteElementString(String.Format("Proxy{0}", i), BitConverter.ToString(t.Item2));
            i++;
          }
          catch { }
        }
      }
      writer.WriteEndElement();

      if (pages.ContainsKey("Clock"))
      {
        sectionName = "TimeSettings";
        writer.WriteStartElement(sectionName);
        HashSet<string> clocks = pages["Clock"];
        foreach (var att in clocks)
        {
          if (ChangeList.TryGetValue(att, out KavElement value))
          {
            try
            {
              string strval = value.String;
              string key = att.Split('.').Last();
              switch (key)
              {
                default: break;
                case "instance":
                case "lst_offset":
                case "ldt_offset":
                case "minute":
                case "hour":
                case "day_of_week":
                case "month":
                  writer.WriteElementString(att, strval);
                  break;
              }
            }
            catch { }
          }
        }
        writer.WriteEndElement();
      }

      if (pages.ContainsKey("I/O"))
      {
        sectionName = "IoSettings";
        writer.WriteStartElement(sectionName);
        HashSet<string> io = pages["I/O"];
        foreach (var att in io)
        {
          if (ChangeList.TryGetValue(att, out KavElement value))
          {
            try
            {
              writer.WriteElementString(att, value.String);
            }
            catch { }
          }
        }
        writer.WriteEndElement();
      }

      if(pages.ContainsKey("Network"))
      {
        HashSet<string> net = pages["Network"];
        List<HashSet<string>> subs = new List<HashSet<string>>();

        // First we split the list into subsections, dealing with ADMIN/eth0 and eth0 duplication properly
        foreach (var att in net)
        {
          ObjectName oname = att;
          if (oname.SubDeviceIndex == 0)
          {
            if (subs.Count == 0) subs.Add(new HashSet<string>());
            subs[0].Add(att);
          }
          else
          {
            int ix = oname.SubDeviceIndex;
            if (ix >= 0)
            {
              while (subs.Count <= ix) subs.Add(new HashSet<string>());
              subs[ix].Add(att);
            }
          }
        }
        // Now write them out
        for (i = 0; i < subs.Count; i++)
        {
          string gname = "NetworkSettings";
          if (subs.Count > 1)
          {
            if (i == 0) gname += "_ADMIN_ETH1";
            else gname += String.Format("_ETH{0}", i + 1);
          }
          if ((writer.WriteState != System.Xml.WriteState.Closed)
            && (writer.WriteState != System.Xml.WriteState.Error))
          {
            writer.WriteStartElement(gname);
            foreach (var att in subs[i])
            {
              if (ChangeList.TryGetValue(att, out KavElement value))
              {
                try
                {
                  ObjectName oname = att;
                  string deeper = oname.WithIndex;
                  if (deeper.Contains("system.unitname")
                    || deeper.Contains("system.mac_address")
                    || deeper.Contains("group.name"))
                    continue;
                  if((deeper.Contains("ipv4") && value.GetType() == typeof(byte[])) || (value.BaseType == KavElement.Base.IPAddress))
                    writer.WriteElementString(deeper, value.IPv4.ToString());
                  else if (deeper.Contains("ntp.key.value"))
                  {
                    if (value.IsSet())
                    {
                      byte[] n = Encrypt(LastKey, value.ByteArray);
                      LastKey = n;
                      writer.WriteElementString(deeper, BitConverter.ToString(n));
                    }
                    else writer.WriteElementString(deeper, null);
                  }
                  else if (deeper == "ptp.time.leapevent.latest"
                    || deeper == "ptp.time.leapevent.expiry"
                    || deeper == "ptp.port.delay_asymmetry.1"
                    || deeper == "ptp.offset_from_master_limit")
                  {
                    byte[] data = value.ByteArray;
                    Array.Reverse(data);
                    BigInteger val = new BigInteger(data);
                    writer.WriteElementString(deeper, val.ToString());
                  }
                  else
                    writer.WriteElementString(deeper, value.String);
                }
                catch { }
              }
            }
            try { writer.WriteEndElement(); }
            catch { }
          }
        }
      }

      if (pages.ContainsKey("Maintenance"))
      {
        sectionName = "MaintenanceSettings";
        writer.WriteStartElement(sectionName);
        HashSet<string> maint = pages["Maintenance"];
        foreach (var att in maint)
        {
          try
          {
            if (ChangeList.TryGetValue(att, out KavElement value))
            {
              if (att.Contains("system.licenses"))
              {
                writer.WriteElementString(att, value.String);
              }
              else if (att.Contains("system.unitname"))
              {
                writer.WriteElementString(att, value.String);
              }
              else if (att == "system.login_banner")
              {
                writer.WriteElementString(att, value.String);
              }
            }
          }
          catch { }
        }
        writer.WriteEndElement();
      }

      if(pages.ContainsKey("User"))
      {
        sectionName = "UserSettings";
        writer.WriteStartElement(sectionName);
        HashSet<string> users = pages["User"];
        foreach (var att in users)
        {
          try
          {
            if (ChangeList.TryGetValue(att, out KavElement value) && !att.Contains("system.unitname"))
              writer.WriteElementString(att, value.String);
          }
          catch { }
        }
        writer.WriteEndElement();
      }

      if(pages.ContainsKey("Access Control"))
      {
        sectionName = "AccessControlSettings";
        writer.WriteStartElement(sectionName);
        HashSet<string> access = pages["Access Control"];
        StringBuilder str = new StringBuilder();
        foreach (string name in UnitWindow.AccessTabView.objectGroupNames)
        {
          if (str.Length != 0) str.Append(',');
          str.Append(name);
        }
        List<byte> data = new List<byte>();
        foreach (char c in str.ToString())
        {
          byte b = (byte)c;
          data.Add(b);
        }
        bool done = false;
        for (i = 1; i < 100; i++)
        {
          const int level = 9;

          if (!access.Contains(String.Format("group.access.info.{0}", i))) break;
          str.Clear();
          try
          {
            bool updated = false;
            foreach (string name in UnitWindow.AccessTabView.objectGroupNames)
            {
              int lvl = level;
              if (ChangeList.TryGetValue(String.Format("group.access.{0}.{1}", name, i), out KavElement value))
              {
                lvl = value.Int32;
                updated = true;
              }
              if (str.Length != 0) str.Append('.');
              str.Append(lvl);
            }
            if (updated)
            {
              if (done == false)
              {
                done = true;
                byte[] enc = Encrypt(LastKey, data.ToArray());
                LastKey = enc;
                writer.WriteElementString("group.access", BitConverter.ToString(enc));
              }
              data.Clear();
              foreach (char c in str.ToString())
              {
                byte b = (byte)c;
                data.Add(b);
              }
              byte[] enc2 = Encrypt(LastKey, data.ToArray());
              LastKey = enc2;
              writer.WriteElementString(String.Format("group.access.{0}", i), BitConverter.ToString(enc2));
            }
          }
          catch { break; }
        }
        writer.WriteEndElement();
      }

      if(pages.ContainsKey("GPS"))
      {
        sectionName = "GpsSettings";
        writer.WriteStartElement(sectionName);
        HashSet<string> gps = pages["GPS"];
        foreach (var att in gps)
        {
          if (ChangeList.TryGetValue(att, out KavElement value))
          {
            try
            {
              writer.WriteElementString(att, value.String);
            }
            catch { }
          }
        }
        writer.WriteEndElement();
      }

      if(pages.ContainsKey("GNSS"))
      {
        sectionName = "GNSSSettings";
        writer.WriteStartElement(sectionName);
        HashSet<string> gps = pages["GNSS"];
        foreach (var att in gps)
        {
          if (ChangeList.TryGetValue(att, out KavElement value))
          {
            try
            {
              writer.WriteElementString(att, value.String);
            }
            catch { }
          }
        }
        writer.WriteEndElement();
      }

      writer.WriteEndElement();
      writer.Close();
    }
  }
}
