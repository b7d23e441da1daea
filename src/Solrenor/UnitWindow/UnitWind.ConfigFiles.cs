using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonForms;
using Comms;
using KAV;
using ResHelpers;
using Solrenor.Config;
using Solrenor.Windows;
using ValvaVia;

namespace Solrenor.UnitWindow
{
    /// <summary>
    /// Config files and reports of the unit window: every change is reviewed in ChangeWindow
    /// before it is sent; Save (frmConfigView), Load (a saved XML or text config, a signed XML
    /// config or a simple text config, reviewed like an apply) and Print (PrintConfig's preview).
    /// </summary>
    partial class UnitWind
    {
        private void add_file_buttons()
        {
            foreach (var b in new[] {
                Tuple.Create("bPrint", R.S("button.print", "Print"), (EventHandler)bPrint_Click),
                Tuple.Create("bLoad", R.S("button.load", "Load"), (EventHandler)bLoad_Click),
                Tuple.Create("bSave", R.S("button.save", "Save"), (EventHandler)bSave_Click) })
            {
                Button button = new Button { Name = b.Item1, Text = b.Item2, Size = bClose.Size, BackColor = bClose.BackColor, ForeColor = bClose.ForeColor, UseVisualStyleBackColor = false };
                button.Click += b.Item3;
                layoutButtons.Controls.Add(button);
            }
        }

        /// <summary>
        /// Shows what send will change in ChangeWindow; true, with send cut to what the window
        /// passes on, when the user accepts. loaded is the file a load read (null for an apply).
        /// </summary>
        private bool review_changes(ref KavSet send, KavSet loaded = null)
        {
            ConfigTranslator trans = new ConfigTranslator(MyMetadata, Program.ObjectFormatters(), false, false, false, false);
            ConfigTranslator.add_friendly_objects(config, send);
            ConfigTranslator.add_friendly_objects(config, config);
            KavSet merged;
            List<ConfigTranslator.ChangeDescription> descriptions = trans.interperet_changes(config, send, out merged, false, true, false);
            trans.groupChanges(descriptions, true);
            ConfigTranslator.remove_friendly_objects(config);
            ConfigTranslator.remove_friendly_objects(send);

            KavElement supervisor;
            using (ChangeWindow review = new ChangeWindow())
            {
                review.ProxyInfo = proxy_data(loaded);
                review.ShowChanges(config, loaded ?? send, send, descriptions,
                    config.TryGetValue("user.own.supervisor", out supervisor) && supervisor.Bool);
                if (review.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
                send = review.GetChangedConfig();
                return true;
            }
        }

        /// <summary>
        /// The proxy hash of a signed file (XMLconfig's Proxy0 with the name of who stored it), to
        /// be checked with this window's user's auth method and secret; null when there is none.
        /// </summary>
        private AdvancedConfig.ProxyData proxy_data(KavSet loaded)
        {
            KavElement hash, name, method, secret;
            if (loaded == null || !loaded.TryGetValue("Proxy0", out hash) || !loaded.TryGetValue("change.username", out name)
                || !config.TryGetValue("user.own.auth_method", out method) || !config.TryGetValue("user.own.auth_secret", out secret))
            {
                return null;
            }
            return new AdvancedConfig.ProxyData(hash.ByteArray, name.String, (AuthenticationMethod)method.Int32, secret.ByteArray);
        }

        private void bSave_Click(object sender, EventArgs e)
        {
            using (frmConfigView view = new frmConfigView(config, MyMetadata, Program.ObjectFormatters()))
            {
                view.ShowDialog(this);
            }
        }

        private void bLoad_Click(object sender, EventArgs e)
        {
            string fname;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = String.Format("{0} (*.xml;*.txt)|*.xml;*.txt|{1} (*.*)|*.*",
                    R.S("window.unit.load.config_files", "Config files"), R.S("window.unit.load.all_files", "All files"));
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                fname = dlg.FileName;
            }

            KavSet loaded = read_config_file(fname);
            if (loaded == null || loaded.Count == 0)
            {
                show_error(String.Format(R.S("window.unit.load.failed", "{0} holds no configuration that can be read."), Path.GetFileName(fname)));
                return;
            }
            KavSet send = loaded_changes(loaded);
            if (review_changes(ref send, loaded))
            {
                send_changes(send);
            }
        }

        /// <summary>
        /// The loaded values that differ from the config's writable ones, each with the type,
        /// access and tag the config has for it.
        /// </summary>
        internal KavSet loaded_changes(KavSet loaded)
        {
            KavSet send = new KavSet();
            foreach (KeyValuePair<string, KavElement> kv in loaded)
            {
                KavElement current;
                if (kv.Value.IsSet() && config.TryGetValue(kv.Key, out current) && current.Access == KavElement.AccessType.ReadWrite
                    && current.String != kv.Value.String)
                {
                    send.Set(kv.Key, current);
                    send.Set(kv.Key, kv.Value.Value);
                }
            }
            return send;
        }

        /// <summary>
        /// Reads a config file: frmConfigView's XML or text form (asking for the password of
        /// its encrypted part; without one, the XML form loads the rest), a signed XML config
        /// (XMLconfig), else a simple "key: value" config. Null when it can't be read.
        /// </summary>
        internal KavSet read_config_file(string fname)
        {
            KavSet set = new KavSet();
            using (FileStream fs = File.OpenRead(fname))
            {
                AdvancedConfig xml = new AdvancedConfig();
                if (read_encrypted(fname, fs, set, (pw, skip) =>
                {
                    xml.EncryptionPassword = pw;
                    xml.SkipEncrypted = skip;
                    return xml.Read(MyMetadata, set, fs);
                }) == AdvancedConfig.ReadResult.OK)
                {
                    return set;
                }
            }
            try
            {
                set = new XMLconfig(MyMetadata, config).ReadConfig(fname);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return null;
            }
            if (set != null)
            {
                return set;
            }
            set = new KavSet();
            using (FileStream fs = File.OpenRead(fname))
            {
                if (read_encrypted(fname, fs, set, (pw, skip) => AdvancedConfig.ReadAVP(MyMetadata, pw, null, 0, set, fs)) == AdvancedConfig.ReadResult.OK)
                {
                    return set;
                }
            }
            try
            {
                // A file with no "key: value" line holds no simple config either.
                return File.ReadLines(fname).Any(l => l.Contains(":") && "#;".IndexOf(l.Trim()[0]) < 0) ? new SimpleConfig().Load(fname) : null;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is KeyNotFoundException || ex is FormatException || ex is IndexOutOfRangeException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads with no password, then with each one the user gives (ConfigPassword) while it
        /// is needed or wrong; when the user gives none, reads once more skipping what is
        /// encrypted.
        /// </summary>
        private AdvancedConfig.ReadResult read_encrypted(string fname, Stream input, KavSet set, Func<string, bool, AdvancedConfig.ReadResult> read)
        {
            string password = null;
            bool skip = false;
            for (; ; )
            {
                set.Clear();
                input.Seek(0, SeekOrigin.Begin);
                AdvancedConfig.ReadResult res = read(password, skip);
                if (skip || (res != AdvancedConfig.ReadResult.NEED_KEY && res != AdvancedConfig.ReadResult.BAD_KEY))
                {
                    return res;
                }
                password = ask_password(fname);
                skip = password == null;
            }
        }

        private string ask_password(string fname)
        {
            using (ConfigPassword dlg = new ConfigPassword(
                R.S("window.load_config_password.message.file", "Password required to decrypt some sections of:-").Replace("\n", Environment.NewLine) + Environment.NewLine + Path.GetFileName(fname),
                R.S("window.load_config_password.heading", "Encryption Password")))
            {
                return dlg.ShowDialog(this) == DialogResult.OK ? dlg.Password : null;
            }
        }

        private void bPrint_Click(object sender, EventArgs e)
        {
            using (PrintConfig print = new PrintConfig(PrintConfig.GeneratePrintSections(tabs, config, MyMetadata), config, dataLogger))
            {
                print.PreviewAndPrint(this);
            }
        }
    }
}
