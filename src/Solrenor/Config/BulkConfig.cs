/*
 * Prepares configuration files and sends them to many clocks in one run. Callers register clocks
 * with AddTarget. ImportConfigFiles or ImportConfigDir then load XML, TXT or CSV files, or whole
 * directories, once for each target, because the loaders match entries against that clock's
 * connection info. process_config then strips identity settings and sets flags on each target.
 * SendConfig runs TargetInfo.MakeChanges on background tasks, at most five at a time, and stores
 * each TaskResult on its target. Keys for encrypted files come from configKey, FilePasswords or
 * the NeedConfigPassword handler, while NeedCreds and Progress are raised from inside the worker
 * tasks.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Comms;
using KAV;
using System.Xml.Linq;
using System.Xml.XPath;
using Comms.PacketHandlers;
using ExtensionMethods;

namespace Solrenor.Config
{
    /// <summary>
    /// Holds the target list and the settings shared by all targets; one instance spans a bulk run
    /// from AddTarget through import to SendConfig.
    /// </summary>
    class BulkConfig
    {
        /// <summary>
        /// SendConfig enumerates this public list from its worker loop with foreach, so it must not
        /// gain or lose entries while a send is running.
        /// </summary>
        public List<TargetInfo> targets = new List<TargetInfo>();
        /// <summary>
        /// Built in the constructor with the specials added; the loaders parse against it, and each
        /// TargetInfo later builds its own ObjectMetadata from it before updating that copy from
        /// its connection.
        /// </summary>
        private ObjectMetadata objectMetadata;
        /// <summary>
        /// Raised from MakeChanges when login returns AUTH_FAILURE; with no handler the target
        /// fails, otherwise the handler supplies new credentials or sets Cancel.
        /// </summary>
        public EventHandler<BulkConfigCredentialsEventArgs> NeedCreds;
        /// <summary>
        /// Raised by LoadTXT and LoadXML when a file needs a key that neither configKey nor
        /// FilePasswords supplied, and by LoadXML again after a rejected key; setting Cancel makes
        /// that load return null.
        /// </summary>
        public EventHandler<BulkConfigPasswordNeededArgs> NeedConfigPassword;
        /// <summary>
        /// Raised at each step of MakeChanges; a handler can set Cancel to stop that target with
        /// CANCELLED, though the metadata-refresh and closing notices ignore Cancel.
        /// </summary>
        public EventHandler<BulkConfigProgressEventArgs> Progress;
        
        /// <summary>
        /// Fallback credentials for MakeChanges, used only when neither TargetInfo.username nor the
        /// target's configuration supplies them; a null defaultPrivPass falls back to
        /// defaultAuthPass.
        /// </summary>
        public string defaultUsername;
        public string defaultAuthPass;
        public string defaultPrivPass;
        /// <summary>
        /// Keys for encrypted files, indexed by the filename string a loader receives, which is
        /// FileInfo.FullName whenever loading goes through LoadFile; created on the first prompted
        /// password.
        /// </summary>
        public Dictionary<string, string> FilePasswords;
        /// <summary>
        /// Tried once per file, before the FilePasswords entry and before prompting.
        /// </summary>
        public string configKey;
        /// <summary>
        /// Cap on MakeChanges tasks that SendConfig keeps running at the same time.
        /// </summary>
        private int maxConcurrentConnections = 5;
        /// <summary>
        /// Supplies the progress texts in MakeChanges; each F.S call passes a key and the text to
        /// use when the key isn't found.
        /// </summary>
        static ResHelpers.ResHelper F = new ResHelpers.ResHelper("[find]SharedControls", true);

        /// <summary>
        /// Extra names that the shared metadata must know besides what the clocks describe; the
        /// constructor registers each one as a String object with its paired tag, and
        /// GetCredentials and process_config read the credentials names from loaded configuration.
        /// </summary>
        public static Tuple<string, uint>[] specials = {
            new Tuple<string,uint>("target.serial", 524289u),
            new Tuple<string,uint>("target.model", 524290u),
            new Tuple<string,uint>("target.unitname", 524292u),
            new Tuple<string,uint>("credentials.username", 524293u),
            new Tuple<string,uint>("credentials.password", 524294u),
            new Tuple<string,uint>("credentials.auth_password", 524295u),
            new Tuple<string,uint>("credentials.priv_password", 524296u),
            new Tuple<string,uint>("credentials.new.username", 524297u),
            new Tuple<string,uint>("credentials.new.password", 524298u),
            new Tuple<string,uint>("credentials.new.auth_password", 524299u),
            new Tuple<string,uint>("credentials.new.priv_password", 524300u),
        };

        /// <summary>
        /// Builds a new ObjectMetadata from the one passed in and adds the specials to that new
        /// instance, not to the argument.
        /// </summary>
        public BulkConfig(ObjectMetadata objectMetadata)
        {
            this.objectMetadata = new ObjectMetadata(objectMetadata);
            foreach (var spec in specials)
            {
                this.objectMetadata.Set(spec.Item1, new ObjectInfo(KavElement.Base.String, false, spec.Item2));
            }
        }

        /// <summary>
        /// Resets all target specific data, leave the gobal stuff like passwords alone
        /// </summary>
        public void Reset()
        {
            // Only the target list is cleared; defaults, configKey and FilePasswords are kept, so
            // a later run reuses passwords already entered. The null check covers the public field
            // being set to null from outside.
            if (targets != null)
            {
                targets.Clear();
            }
        }

        /// <summary>
        /// Tries to add the given clock to our list of connections to process
        /// </summary>
        /// <param name="target">MAC/IP of the clock we want to add</param>
        /// <returns>null if clock could not be added, otherwise the information we used to create the clock entry</returns>
        public ClockConnectionInfo AddTarget(ClockConnectionInfo target)
        {
            // Clocks in supervisor mode are refused with null, which lets callers tell them apart
            // from clocks that were added or updated.
            if (target.SupervisorMode)
            {
                return null;
            }

            TargetInfo t = null;
            // An existing entry for the same clock is found through CompareTo returning 0. In that
            // case the stored info is updated and returned instead of the argument, so a clock
            // reported twice keeps a single TargetInfo and any configuration already loaded for
            // it.
            t = targets.Find(x => x.info.CompareTo(target) == 0);
            if (t != null)
            {
                /* it's already there, just update it */
                t.info.update(target);
                return t.info;
            }
            else
            {
                // A new TargetInfo starts with taskResult NOT_STARTED, the enum's default value,
                // so SendConfig picks it up once it has a configuration.
                targets.Add(new TargetInfo(this, target));
                return target;
            }
        }

        /// <summary>
        /// Tries to load the specified TXT/CSV file as configuration for a specific clock
        /// </summary>
        /// <param name="filename">Filename of TXT/CSV configuration file</param>
        /// <param name="targetInfo">Information about target clock to optimize configuration, may be null</param>
        /// <returns>Configuration, or null if it could not be loaded</returns>
        public KavSet LoadTXT(string filename, ClockConnectionInfo targetInfo)
        {
            KavSet c = new KavSet();
            FileStream fs = null;
            try
            {
                // If the file can't be opened for any reason, the method returns null, the same
                // result as any other load failure.
                fs = File.OpenRead(filename);
            }
            catch (Exception e)
            {
                return null;
            }
            // The file is tried as CSV first. Only when ReadCSV returns false is it read again
            // from the start as attribute-value pairs, and only this second path can ask for a
            // key.
            if (!AdvancedConfig.ReadCSV(objectMetadata, targetInfo, targets.Count, c, fs, false))
            {
                string configKey = null;
                bool usedConfigKey = false;
                bool usedFileConfigKey = false;
                // Each pass reads the whole stream again with the current key. Key sources are
                // tried in order: configKey once, then the saved FilePasswords entry once, then
                // the NeedConfigPassword handler on every later pass, until a read stops asking
                // for a key. Example: with configKey set and no saved entry, pass one reads with
                // no key, pass two with configKey, and pass three prompts.
                for (; ; )
                {
                    /* start with an empty set */
                    c.Clear();

                    // The stream is rewound because the previous ReadCSV or ReadAVP pass has
                    // consumed it.
                    fs.Seek(0, SeekOrigin.Begin);
                    AdvancedConfig.ReadResult readResult = AdvancedConfig.ReadAVP(objectMetadata, configKey, targetInfo, targets.Count, c, fs);
                    // Any result other than NEED_KEY ends loading and returns the set as filled,
                    // whatever the read reported; only a missing key causes another pass.
                    if (readResult != AdvancedConfig.ReadResult.NEED_KEY)
                    {
                        fs.Close();
                        return c;
                    }

                    /* if we have a global config key, automatically use it on the first try */
                    if (!usedConfigKey && this.configKey != null)
                    {
                        usedConfigKey = true;
                        configKey = this.configKey;
                    }
                    /* same with per file keys */
                    else if (!usedFileConfigKey && FilePasswords != null && FilePasswords.TryGetValue(filename, out configKey))
                    {
                        // TryGetValue has already written the saved key into configKey, so the
                        // next pass reads with it.
                        usedFileConfigKey = true;
                    }
                    /* try again if we can ask the user */
                    else if (NeedConfigPassword != null)
                    {
                        BulkConfigPasswordNeededArgs ea = new BulkConfigPasswordNeededArgs(filename);
                        NeedConfigPassword(this, ea);
                        if (ea.Cancel)
                        {
                            break;
                        }
                        else
                        {
                            // The prompted key is saved under this filename, replacing an earlier
                            // one, so that loading the same file for the next target in
                            // ImportConfigFiles does not ask again.
                            configKey = ea.Password;
                            if (FilePasswords == null)
                            {
                                FilePasswords = new Dictionary<string, string>();
                            }
                            // A repeated prompt for the same file replaces its saved password.
                            FilePasswords[filename] = configKey;
                        }
                    }
                    else
                    {
                        // With no handler to ask, the loop gives up and the method returns null.
                        break;
                    }
                }
                // This point is reached only through break, after a cancel or when no handler
                // exists, so the partly read set is cleared and null is returned.
                c.Clear();
                c = null;
            }
            fs.Close();
            return c;
        }

        /// <summary>
        /// Tries to load the specified XML file as configuration for a specific clock
        /// </summary>
        /// <param name="filename">Filename of XML configuration file</param>
        /// <param name="targetInfo">Information about target clock to optimize configuration</param>
        /// <returns>Configuration, or null if it could not be loaded</returns>
        public KavSet LoadXML(string filename, ClockConnectionInfo targetInfo)
        {
            KavSet c;
            // One AdvancedConfig reader is kept across passes, so EncryptionPassword and
            // SkipEncrypted values set during earlier passes still apply to the next read.
            AdvancedConfig ac = new AdvancedConfig();
            FileStream fs = null;
            try
            {
                fs = File.OpenRead(filename);
            }
            catch (Exception e)
            {
                return null;
            }
            AdvancedConfig.ReadResult result = AdvancedConfig.ReadResult.BAD_DATA;
            bool usedConfigKey = false;
            bool usedFileConfigKey = false;
            bool skippedEncrypted = false;
            // Each pass reads into a new KavSet from the start of the file. NEED_KEY walks through
            // the key sources: configKey once, the saved per-file key once, then the prompt.
            // Without a handler, the reader is told to skip encrypted parts and the file is read
            // again. BAD_KEY, a key that was tried and rejected, can only be answered by
            // prompting. Any other result ends the loop and keeps the set as read.
            for (; ; )
            {
                c = new KavSet();
                fs.Seek(0, SeekOrigin.Begin);
                result = ac.Read(objectMetadata, c, fs, false);
                if (result == AdvancedConfig.ReadResult.NEED_KEY)
                {
                    /* if we have a global config key, automatically use it on the first try */
                    if (!usedConfigKey && configKey != null)
                    {
                        ac.EncryptionPassword = configKey;
                        usedConfigKey = true;
                    }
                    /* same with per file keys */
                    else if (!usedFileConfigKey && FilePasswords != null && FilePasswords.TryGetValue(filename, out string filePassword))
                    {
                        ac.EncryptionPassword = filePassword;
                        usedFileConfigKey = true;
                    }
                    /* try again if we can ask the user */
                    else if (NeedConfigPassword != null)
                    {
                        BulkConfigPasswordNeededArgs ea = new BulkConfigPasswordNeededArgs(filename);
                        NeedConfigPassword(this, ea);
                        if (ea.Cancel)
                        {
                            c.Clear();
                            c = null;
                            break;
                        }
                        else
                        {
                            if (FilePasswords == null)
                            {
                                FilePasswords = new Dictionary<string, string>();
                            }
                            // The prompted password is saved for this filename, so other targets
                            // that load the same file reuse it on their first NEED_KEY.
                            FilePasswords.Add(filename, ea.Password);
                            ac.EncryptionPassword = ea.Password;
                        }
                    }
                    else
                    {
                        // Without a handler, the encrypted parts are left out instead of failing
                        // the whole file, and skippedEncrypted later puts a marker entry into the
                        // result.
                        skippedEncrypted = true;
                        ac.SkipEncrypted = true;
                    }
                }
                else if (result == AdvancedConfig.ReadResult.BAD_KEY)
                {
                    /* try again if we can ask the user */
                    if (NeedConfigPassword != null)
                    {
                        BulkConfigPasswordNeededArgs ea = new BulkConfigPasswordNeededArgs(filename);
                        NeedConfigPassword(this, ea);
                        if (ea.Cancel)
                        {
                            c.Clear();
                            c = null;
                            break;
                        }
                        else
                        {
                            // A replacement key given after BAD_KEY is used on the next pass but
                            // is not saved to FilePasswords.
                            ac.EncryptionPassword = ea.Password;
                        }
                    }
                    else
                    {
                        // A rejected key with no one to ask for another fails the whole file.
                        c.Clear();
                        c = null;
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            fs.Close();
            // c is null here only after a cancel or an unanswered BAD_KEY; the target checks below
            // run only on a loaded set.
            if (c != null)
            {
                /* look for settings that are supposed to be target specific but don't specify one
                 * assume they should only be copied if we're also copying something that *can*
                 * be target specifc, otherwise assume they're !@$* variants */
                bool foundTargetSpecific = false;
                /* check each element */
                foreach (KeyValuePair<string, KavElement> kp in c)
                {
                    // TargetMatch checks each entry against this clock. A result of 0 rejects the
                    // whole file for this target, 2 marks a target-specific entry, and any other
                    // value keeps the entry without marking it. A single rejecting entry is enough
                    // to return null.
                    int res = AdvancedConfig.TargetMatch(kp.Key, kp.Value.String, targetInfo);
                    if (res == 0)
                    {
                        /* fail */
                        c.Clear();
                        return null;
                    }
                    else if (res == 2)
                    {
                        foundTargetSpecific = true;
                    }
                }

                /* if the target specific settings were soley to mimic the !@$* style, strip off the non-target settings
                 * that apply and continue on normally */
                if (targets.Count > 1 && !foundTargetSpecific)
                {
                    // Matching keys are gathered with ToList before anything is removed, so the
                    // removal loop never runs while c is still being enumerated.
                    var kps = c.Where(x => AdvancedConfig.NonTargetSettings.Contains(new ObjectName(x.Key).NameOnly)).Select(x => x.Key).ToList();
                    foreach (string kp in kps)
                    {
                        c.Remove(kp);
                    }
                }

                // The marker entry carries read-only access. process_config reads it back, sets
                // configSkipped and removes it before anything is sent.
                if (skippedEncrypted)
                {
                    c.Set("bulkconfig.skipped_encrypted_config", true);
                    c.SetAccess("bulkconfig.skipped_encrypted_config", KavElement.AccessType.ReadOnly, FakeObjects.BulkConfig(13));
                }
            }
            return c;
        }

        /// <summary>
        /// Tries to load the specified configuration file for a specific clock
        /// </summary>
        /// <param name="fileName">File to load as config (XML/TXT/CSV)</param>
        /// <param name="targetInfo">Information about target clock to optimize configuration, may be null</param>
        /// <returns></returns>
        public KavSet LoadFile(string fileName, ClockConnectionInfo targetInfo)
        {
            KavSet result = null;
            FileInfo fileInfo = new FileInfo(fileName);
            // A missing file returns null at once; LoadTXT and LoadXML also return null if opening
            // the file fails.
            if (!fileInfo.Exists)
                return null;

            // The extension picks the format regardless of case; for example, 'Clock1.CSV' gives
            // '.csv' and goes to LoadTXT. Any other extension leaves result null, so LoadDir and
            // ImportConfigFiles skip such files.
            switch (fileInfo.Extension.ToLower())
            {
                case ".txt":
                case ".csv":
                    // FullName is passed, so FilePasswords keys are absolute paths for every file
                    // loaded through here.
                    result = LoadTXT(fileInfo.FullName, targetInfo);
                    break;
                case ".xml":
                    result = LoadXML(fileInfo.FullName, targetInfo);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Spawn concurrent tasks to send configuration to targets
        /// </summary>
        public Task<bool> SendConfig(CancellationToken ct)
        {
            // The whole scheduling loop runs on a pool task, so the caller can await it without
            // blocking.
            return Task<bool>.Factory.StartNew(() =>
            {
                // Only targets that have a configuration, are not skipped and have not run yet are
                // counted. A second SendConfig call therefore resends nothing unless a target's
                // taskResult is set back to NOT_STARTED.
                int remaining = targets.Count(x => x.configChanges != null && !x.skip && x.taskResult == TaskResult.NOT_STARTED);
                int working = 0;
                // Each pass fills the running slots up to maxConcurrentConnections and waits up to
                // one second for a task to finish. Example: with eight eligible targets, five
                // start; each completion lowers remaining and lets a later pass start one more,
                // until remaining reaches 0.
                while (remaining > 0)
                {
                    foreach (var t in targets)
                    {
                        // working carries over between passes, so once the cap is reached no new
                        // task starts. Targets already running are passed over by the NOT_STARTED
                        // check.
                        if (working >= maxConcurrentConnections)
                        {
                            break;
                        }

                        if (t.configChanges != null && !t.skip)
                        {
                            if (t.taskResult == TaskResult.NOT_STARTED)
                            {
                                t.taskResult = TaskResult.IN_PROGRESS;
                                // The token is stored on the target before the task starts,
                                // because MakeChanges checks this.ct at every step.
                                t.ct = ct;
                                t.sendTask = new Task<TaskResult>(t.MakeChanges, ct);
                                t.sendTask.Start();
                                working++;
                            }
                        }
                    }

                    /* if we have some jobs running, wait for completion for a bit */
                    if (working > 0)
                    {
                        var workingTasks = targets.Where(x => x.taskResult == TaskResult.IN_PROGRESS).Select(x => x.sendTask).ToArray();
                        // Returns the index of the first running task to finish, or -1 after 1000
                        // ms, in which case the outer loop simply goes round again. If ct is
                        // cancelled during the wait, Task.WaitAny throws
                        // OperationCanceledException instead of returning.
                        int which = Task.WaitAny(workingTasks, 1000, ct);
                        if (which >= 0)
                        {
                            // The finished task is mapped back to its target by reference. The
                            // task's returned TaskResult becomes the target's final state, and the
                            // task is then disposed.
                            var whichTarget = targets.Where(x => x.sendTask == workingTasks[which]).First();

                            whichTarget.taskResult = whichTarget.sendTask.Result;

                            whichTarget.sendTask.Dispose();
                            whichTarget.sendTask = null;

                            remaining--;
                            working--;
                        }
                    }
                }

                // true means the loop ran to the end without cancellation. Each target's outcome
                // is in its own taskResult, so true does not mean every target succeeded.
                if (ct.IsCancellationRequested)
                {
                    return false;
                }
                return true;
            }, ct);
        }

        /// <summary>
        /// Strips read-only identity settings from a target's configuration and records what kind of changes it holds
        /// </summary>
        /// <returns>true if the target has a configuration to send</returns>
        private bool process_config(TargetInfo target)
        {
            // A target with no loaded configuration is left out; SendConfig also skips it because
            // configChanges is null.
            if (target.configChanges == null)
            {
                return false;
            }

            // Serial number, product code and MAC address are removed here, so they are never part
            // of what is sent to a clock.
            target.configChanges.Remove("system.serial_number");
            target.configChanges.Remove("system.product_code");
            target.configChanges.Remove("system.mac_address");

            KavElement tmp;
            if (target.configChanges.TryGetValue("bulkconfig.skipped_encrypted_config", out tmp) && tmp.Bool)
            {
                target.configSkipped = true;
                target.configChanges.Remove("bulkconfig.skipped_encrypted_config");
            }

            // credentialsSupplied is set when a username comes with either a shared password or
            // both separate passwords, for either the login credentials or the new ones. Example:
            // username plus auth_password alone does not set it; adding priv_password does.
            if (target.configChanges.ContainsNonEmptyKey("credentials.username"))
            {
                if (target.configChanges.ContainsNonEmptyKey("credentials.password") ||
                    (target.configChanges.ContainsNonEmptyKey("credentials.auth_password") && target.configChanges.ContainsNonEmptyKey("credentials.priv_password")))
                {
                    target.credentialsSupplied = true;
                }
            }
            if (target.configChanges.ContainsNonEmptyKey("credentials.new.username"))
            {
                if (target.configChanges.ContainsNonEmptyKey("credentials.new.password") ||
                    (target.configChanges.ContainsNonEmptyKey("credentials.new.auth_password") && target.configChanges.ContainsNonEmptyKey("credentials.new.priv_password")))
                {
                    target.credentialsSupplied = true;
                }
            }

            // One of the two flags is set depending on the value, and neither is set when the
            // setting is absent.
            if (target.configChanges.TryGetValue("system.security_policy.insecure", out tmp))
            {
                if (tmp.Bool)
                {
                    target.securityDisabled = true;
                }
                else
                {
                    target.securityEnabled = true;
                }
            }

            // passwordChanges covers only the admin auth and priv password keys, while userChanges
            // covers any key under 'user.', so a password change sets both flags.
            if (target.configChanges.Keys.Count(x => x.StartsWith("user.admin.auth_password") || x.StartsWith("user.admin.priv_password")) > 0)
            {
                target.passwordChanges = true;
            }

            if (target.configChanges.Keys.Count(x => x.StartsWith("user.")) > 0)
            {
                target.userChanges = true;
            }

            // prpEnabled is set only when the setting is present and true.
            if (target.configChanges.TryGetValue("eth.soft_prp.master", out tmp) && tmp.Bool)
            {
                target.prpEnabled = true;
            }
            return true;
        }

        /// <summary>
        /// Loads the given files and directories as configuration for every target
        /// </summary>
        /// <param name="fileNames">Files (XML/TXT/CSV) or directories to load, later ones override earlier ones</param>
        /// <returns>true if at least one target has a configuration to send</returns>
        public bool ImportConfigFiles(IEnumerable<string> fileNames)
        {
            bool anyConfig = false;
            // Every file is loaded again for each target because the loaders filter entries using
            // that target's info. A password prompted for during the first target is saved and
            // reused for the rest.
            foreach (TargetInfo target in targets)
            {
                KavSet config = null;
                foreach (string fileName in fileNames)
                {
                    FileInfo fileInfo = new FileInfo(fileName);
                    KavSet loaded = null;
                    // Directories are recognised by their attributes and loaded through LoadDir;
                    // any other path goes through LoadFile.
                    if ((fileInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        loaded = LoadDir(fileName, target.info);
                    }
                    else
                    {
                        loaded = LoadFile(fileName, target.info);
                    }
                    // A file that fails to load is skipped without stopping the import. If none
                    // loads, configChanges becomes null and SendConfig will not start the target.
                    if (loaded != null)
                    {
                        if (config == null)
                        {
                            config = new KavSet();
                            // The first loaded set starts the configuration through Set, and each
                            // later one is combined into it through merge.
                            config.Set(loaded, false);
                        }
                        else
                        {
                            config.merge(loaded);
                        }
                    }
                }
                // The assignment replaces any configuration from an earlier import, even when the
                // new value is null.
                target.configChanges = config;
                if (process_config(target))
                {
                    anyConfig = true;
                }
            }
            return anyConfig;
        }

        /// <summary>
        /// Loads all configuration files of a directory for every target
        /// </summary>
        /// <returns>true if at least one target has a configuration to send</returns>
        public bool ImportConfigDir(string dirName)
        {
            bool anyConfig = false;
            foreach (TargetInfo target in targets)
            {
                // Like ImportConfigFiles with a single directory: the directory is loaded once per
                // target and replaces that target's configChanges.
                target.configChanges = LoadDir(dirName, target.info);
                if (process_config(target))
                {
                    anyConfig = true;
                }
            }
            return anyConfig;
        }

        /// <summary>
        /// Loads all configuration files of a directory in name order, later files override earlier ones
        /// </summary>
        /// <param name="dirName">Directory holding the configuration files</param>
        /// <param name="targetInfo">Information about target clock to optimize configuration, may be null</param>
        /// <returns>Configuration, or null if nothing could be loaded</returns>
        public KavSet LoadDir(string dirName, ClockConnectionInfo targetInfo)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(dirName);
            if (!dirInfo.Exists)
            {
                return null;
            }

            KavSet result = null;
            // Only files directly inside the directory are read; subdirectories are ignored.
            FileInfo[] files = dirInfo.GetFiles();
            // Order comes from string.CompareTo, a culture-sensitive comparison, so numbered names
            // need padding: '10.xml' sorts before '2.xml', while '02.xml' sorts before '10.xml'.
            Array.Sort(files, (x, y) => x.Name.CompareTo(y.Name));
            foreach (FileInfo file in files)
            {
                KavSet loaded = LoadFile(file.FullName, targetInfo);
                if (loaded != null)
                {
                    // Files that fail to load leave result unchanged, so null comes back only when
                    // no file in the directory loaded.
                    if (result == null)
                    {
                        result = new KavSet();
                        result.Set(loaded, false);
                    }
                    else
                    {
                        result.merge(loaded);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// State of one target during SendConfig: NOT_STARTED is the default for a new TargetInfo,
        /// IN_PROGRESS is set while its task runs, and afterwards it holds whatever MakeChanges
        /// returned.
        /// </summary>
        public enum TaskResult
        {
            NOT_STARTED,
            IN_PROGRESS,
            SUCCESS,
            CANCELLED,
            FAILURE,
        }

        /// <summary>
        /// Per-clock state for a run: the configuration to send, the flags set by process_config,
        /// the task that sends it and the outcome. MakeChanges works on this object from a worker
        /// task.
        /// </summary>
        public class TargetInfo
        {
            /// <summary>
            /// Gives MakeChanges access to the shared defaults, handlers and metadata.
            /// </summary>
            public BulkConfig parent;
            public ClockConnectionInfo info;
            /// <summary>
            /// Opened again by MakeChanges on each pass and closed before that pass ends or the
            /// method returns.
            /// </summary>
            public ClockConnection conn;
            /// <summary>
            /// Filled by import; MakeChanges removes entries as they are stored, so after a run it
            /// holds what was not sent.
            /// </summary>
            public KavSet configChanges;
            /// <summary>
            /// A target with skip set is never started by SendConfig.
            /// </summary>
            public bool skip;
            public bool configSkipped;
            public bool credentialsSupplied;
            public bool securityEnabled;
            public bool securityDisabled;
            public bool passwordChanges;
            public bool prpEnabled;
            public bool userChanges;
            /// <summary>
            /// Set by MakeChanges when the clock's remote address changed while the configuration
            /// was being stored.
            /// </summary>
            public bool rediscoverRecommended;
            public Task<TaskResult> sendTask;
            /// <summary>
            /// Replaced with SendConfig's token before the task starts.
            /// </summary>
            public CancellationToken ct = CancellationToken.None;
            /// <summary>
            /// Created during the first pass of MakeChanges, reused on the second pass, and updated
            /// from the connection each time.
            /// </summary>
            public ObjectMetadata metadata;
            public TaskResult taskResult;
            /// <summary>
            /// When username is not null, these three values replace both the defaults and any
            /// credentials from the configuration.
            /// </summary>
            public string username;
            public string authPassword;
            public string privPassword;

            public TargetInfo(BulkConfig parent, ClockConnectionInfo info)
            {
                this.parent = parent;
                this.info = info;
                this.metadata = null;
            }

            /// <summary>
            /// Level 0 reads the credentials.* entries used to log in, and level 1 reads the
            /// credentials.new.* entries; any other level returns false. A shared password fills
            /// both auth and priv, then a specific one overrides its half, and missing entries
            /// leave the ref value as it was. Example: password 'x' with priv_password 'y' gives
            /// auth 'x' and priv 'y'. Levels 0 and 1 return true even when no entry was found.
            /// configChanges must not be null, which SendConfig ensures.
            /// </summary>
            private bool GetCredentials(int level, ref string username, ref string authPass, ref string privPass)
            {
                KavElement tmp;
                switch (level)
                {
                    case 0:
                        if (configChanges.TryGetValue("credentials.username", out tmp))
                        {
                            username = tmp.String;
                        }
                        if (configChanges.TryGetValue("credentials.password", out tmp))
                        {
                            authPass = tmp.String;
                            privPass = tmp.String;
                        }
                        if (configChanges.TryGetValue("credentials.auth_password", out tmp))
                        {
                            authPass = tmp.String;
                        }
                        if (configChanges.TryGetValue("credentials.priv_password", out tmp))
                        {
                            privPass = tmp.String;
                        }
                        return true;
                    case 1:
                        if (configChanges.TryGetValue("credentials.new.username", out tmp))
                        {
                            username = tmp.String;
                        }
                        if (configChanges.TryGetValue("credentials.new.password", out tmp))
                        {
                            authPass = tmp.String;
                            privPass = tmp.String;
                        }
                        if (configChanges.TryGetValue("credentials.new.auth_password", out tmp))
                        {
                            authPass = tmp.String;
                        }
                        if (configChanges.TryGetValue("credentials.new.priv_password", out tmp))
                        {
                            privPass = tmp.String;
                        }
                        return true;
                    default:
                        return false;
                }
            }

            /// <summary>
            /// Runs the whole update for one clock: connect, refresh metadata, log in, read the
            /// current settings, build and store the changes, reboot if needed, and close. The
            /// outer loop runs at most twice, and the second pass happens only after a reboot that
            /// left entries in configChanges. Every exit returns a TaskResult, which SendConfig
            /// stores in taskResult.
            /// </summary>
            public TaskResult MakeChanges()
            {
                /* apply provided config, if any */
                string username = this.parent.defaultUsername;
                string authPassword = this.parent.defaultAuthPass;
                string privPassword = this.parent.defaultPrivPass;
                this.rediscoverRecommended = false;

                if (privPassword == null)
                {
                    /* If no privilege password is specified, use the auth password */
                    privPassword = authPassword;
                }
                KavElement tmp;

                // loginAttempts is decremented at the top of the loop: 2 gives a first pass where
                // it is 1 and a possible second pass where it is 0. The login label and the
                // timeout retry below both test this value.
                int loginAttempts = 2;

                if (this.parent.Progress != null)
                {
                    BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.begin_action","Begin action"));
                    this.parent.Progress(this, progress);
                    if (progress.Cancel || this.ct.IsCancellationRequested)
                    {
                        return TaskResult.CANCELLED;
                    }
                }

                // Credentials set on the target take precedence. Otherwise GetCredentials(0) lays
                // any credentials from the configuration over the defaults, and because level 0
                // always returns true, 'Loaded Credentials' is reported even when the
                // configuration had none.
                if (this.username != null)
                {
                    username = this.username;
                    authPassword = this.authPassword;
                    privPassword = this.privPassword;
                    if (this.parent.Progress != null)
                    {
                        BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.using_provided_credentials","Using provided credentials"));
                        this.parent.Progress(this, progress);
                        if (progress.Cancel || this.ct.IsCancellationRequested)
                        {
                            return TaskResult.CANCELLED;
                        }
                    }
                }
                else if (this.GetCredentials(0, ref username, ref authPassword, ref privPassword))
                {
                    if (this.parent.Progress != null)
                    {
                        BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.loaded_credentials","Loaded Credentials"));
                        this.parent.Progress(this, progress);
                        if (progress.Cancel || this.ct.IsCancellationRequested)
                        {
                            return TaskResult.CANCELLED;
                        }
                    }
                }

                while (loginAttempts-- > 0)
                {
                    bool passwordChanged = false;

                    /* connect to the clock */
                    this.conn = ClockDiscovery.GetClockConnection(this.info);
                    // Without a connection the target ends with FAILURE; there is nothing to close
                    // yet.
                    if (this.conn == null)
                    {
                        return TaskResult.FAILURE;
                    }

                    /* try to get metadata a few times */
                    int metadataTries = 5;
                    // Up to five refreshes are tried. The label counts upward: after the first
                    // decrement metadataTries is 4, so the text shows attempt 1/5. If all five
                    // fail without cancellation, the code goes on to log in anyway.
                    while (metadataTries-- > 0)
                    {
                        if (this.parent.Progress != null)
                        {
                            BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.attempt","Refresh clock metadata (attempt {retry}/5).").FormatWith(new { retry = 5 - metadataTries }));
                            this.parent.Progress(this, progress);
                        }
                        // Reading Result blocks this worker task until the refresh completes.
                        var res = this.conn.RefreshMetadata(this.ct).Result;
                        if (res == Result.OK)
                        {
                            break;
                        }
                        if (this.ct.IsCancellationRequested)
                        {
                            this.conn.Close();
                            return TaskResult.CANCELLED;
                        }
                    }

                    /* if the device appears to be in insecure mode, strip incoming credentials */
                    if (this.conn.connectionInfo.Insecure)
                    {
                        username = null;
                        authPassword = null;
                        privPassword = null;
                    }

                    if (this.parent.Progress != null)
                    {
                        // loginAttempts is 1 on the first pass and 0 on the second, which decides
                        // the label.
                        BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, loginAttempts == 1 ? F.S("bulk_config.event.logging_in","Logging in"): F.S("bulk_config.event.second_pass", "Second Pass"));
                        this.parent.Progress(this, progress);
                        if (progress.Cancel || this.ct.IsCancellationRequested)
                        {
                            if (this.parent.Progress != null)
                            {
                                BulkConfigProgressEventArgs progress2 = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_cancelled","Closing connection [cancelled]."));
                                this.parent.Progress(this, progress2);
                            }
                            this.conn.Close();
                            return TaskResult.CANCELLED;
                        }
                    }

                    /* login */
                    Result loginResult;
                    // Login repeats until it returns OK. A successful forced password change and
                    // new credentials from NeedCreds each start another attempt, for as long as
                    // the handler keeps supplying them; every other outcome returns.
                    while (true)
                    {
                        int preLoginRetries = 5;
                        do
                        {
                            // On the second pass a timeout is retried: one call plus up to five
                            // more while Login returns TIMEOUT, because preLoginRetries passes the
                            // check at 5, 4, 3, 2 and 1 before reaching 0. On the first pass a
                            // timeout is not retried and ends in the failure branch.
                            loginResult = this.conn.Login(username, authPassword, privPassword, this.ct).Result;
                        } while ((loginResult == Result.TIMEOUT) && (loginAttempts == 0) && (preLoginRetries-- > 0));

                        if (this.ct.IsCancellationRequested)
                        {
                            this.conn.Close();
                            return TaskResult.CANCELLED;
                        }
                        else if (loginResult == Result.OK)
                        {
                            break;
                        }
                        else if (loginResult == Result.PASSWORD_CHANGE)
                        {
                            // passwordChanged makes the code set user.must_change_password for the
                            // admin user later, unless storeSet carries a new password for that
                            // user.
                            passwordChanged = true;
                            /* change password if requested */
                            loginResult = ((ClockConnectionTNC)this.conn).ChangePassword(authPassword, privPassword, this.ct).Result;

                            if (loginResult == Result.CANCELLED || this.ct.IsCancellationRequested)
                            {
                                this.conn.Close();
                                return TaskResult.CANCELLED;
                            }
                            else if (loginResult == Result.OK)
                            {
                                continue;
                            }
                            else
                            {
                                this.conn.Close();
                                return TaskResult.FAILURE;
                            }
                        }
                        else if (loginResult == Result.AUTH_FAILURE)
                        {
                            BulkConfigCredentialsEventArgs cea = new BulkConfigCredentialsEventArgs(this.info);
                            if (this.parent.NeedCreds != null)
                            {
                                this.parent.NeedCreds(this, cea);
                            }
                            else
                            {
                                if (this.parent.Progress != null)
                                {
                                    BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_creds","Closing connection [bad creds]."));
                                    this.parent.Progress(this, progress);
                                }
                                this.conn.Close();
                                return TaskResult.FAILURE;
                            }
                            if (cea.Cancel)
                            {
                                if (this.parent.Progress != null)
                                {
                                    BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_creds","Closing connection [bad creds]."));
                                    this.parent.Progress(this, progress);
                                }
                                this.conn.Close();
                                return TaskResult.CANCELLED;
                            }
                            // The handler's values replace the credentials for the rest of this
                            // run, including any second pass.
                            username = cea.Username;
                            authPassword = cea.AuthPassword;
                            privPassword = cea.PrivPassword;
                        }
                        else
                        {
                            if (loginResult == Result.CANCELLED || this.ct.IsCancellationRequested)
                            {
                                if (this.parent.Progress != null)
                                {
                                    BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_cancelled","Closing connection [cancelled]."));
                                    this.parent.Progress(this, progress);
                                }
                                this.conn.Close();
                                return TaskResult.CANCELLED;
                            }
                            else
                            {
                                if (this.parent.Progress != null)
                                {
                                    BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_failed","Closing connection [operation failed]."));
                                    this.parent.Progress(this, progress);
                                }
                                this.conn.Close();
                                return TaskResult.FAILURE;
                            }
                        }
                    }

                    /* make sure we're using our copy of the metadata and not the shared one,
                     * which we maybe monkeyed with because we're sending a config going back
                     */
                    if (this.metadata == null)
                    {
                        // Created only on the first pass; a second pass reuses it and just updates
                        // it from the new connection.
                        this.metadata = new ObjectMetadata(this.parent.objectMetadata);
                    }
                    this.metadata.UpdateFromConnection(this.conn);

                    /*
                     * fetch the config to work out what exactly needs to be sent
                     */
                    if (this.parent.Progress != null)
                    {
                        BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.retrieve_existing","Retrieve existing config"));
                        this.parent.Progress(this, progress);
                        if (progress.Cancel || this.ct.IsCancellationRequested)
                        {
                            if (this.parent.Progress != null)
                            {
                                BulkConfigProgressEventArgs progress2 = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_cancelled","Closing connection [cancelled]."));
                                this.parent.Progress(this, progress2);
                            }
                            this.conn.Close();
                            return TaskResult.CANCELLED;
                        }
                    }
                    var existingSet = new KavSet();
                    // Reads the clock's current settings into existingSet; only a cancelled result
                    // stops the run here.
                    loginResult = this.conn.GetAll(existingSet, this.ct).Result;
                    if (loginResult == Result.CANCELLED || this.ct.IsCancellationRequested)
                    {
                        if (this.parent.Progress != null)
                        {
                            BulkConfigProgressEventArgs progress2 = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_cancelled","Closing connection [cancelled]."));
                            this.parent.Progress(this, progress2);
                        }
                        this.conn.Close();
                        return TaskResult.CANCELLED;
                    }

                    if (this.conn is ClockConnectionTNC)
                    {
                        // TNC connections also fetch the 'user' file, which is passed to
                        // ProcessUserFile with existingSet when the fetch returns OK; other
                        // results that are not cancellations are ignored.
                        var file = this.conn.GetFile("user", null, this.ct).Result;
                        if (file.Item1 == Result.CANCELLED || this.ct.IsCancellationRequested)
                        {
                            if (this.parent.Progress != null)
                            {
                                BulkConfigProgressEventArgs progress2 = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_cancelled","Closing connection [cancelled]."));
                                this.parent.Progress(this, progress2);
                            }
                            this.conn.Close();
                            return TaskResult.CANCELLED;
                        }
                        else if (file.Item1 == Result.OK)
                        {
                            ClockConnectionTNC.ProcessUserFile(file.Item2, existingSet, this.metadata);
                        }
                    }

                    /*
                     * figure out the changes we need to send
                     * + doing it this way to properly handle KAV2, shouldn't need to check firmware version ourselves
                     */
                    if (this.parent.Progress != null)
                    {
                        BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.calculating","Calculate new config"));
                        this.parent.Progress(this, progress);
                        if (progress.Cancel || this.ct.IsCancellationRequested)
                        {
                            if (this.parent.Progress != null)
                            {
                                BulkConfigProgressEventArgs progress2 = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_cancelled","Closing connection [cancelled]."));
                                this.parent.Progress(this, progress2);
                            }
                            this.conn.Close();
                            return TaskResult.CANCELLED;
                        }
                    }
                    var removes = new List<string>();
                    var changed = new List<string>();
                    // generate_store_set builds storeSet from existingSet and configChanges. Each
                    // key it lists in changed is removed from configChanges, so a second pass
                    // never considers it again.
                    var storeSet = ConfigHelpers.generate_store_set(existingSet, this.configChanges, changed);
                    foreach (var kill in changed)
                    {
                        this.configChanges.Remove(kill);
                    }

                    /* try setting new credentials, if applicable */
                    if (!this.conn.connectionInfo.Insecure)
                    {
                        // Looks for an existing user.name entry equal to the login username, to
                        // find the array index of the admin account in use. FirstOrDefault returns
                        // a default pair when nothing matches, and the Equals check below detects
                        // that.
                        int detectedNewAdminIndex = 0;
                        var newAdmin = existingSet.FirstOrDefault(x => x.Key.StartsWith("user.name") && x.Value.String == username);
                        if (!newAdmin.Equals(default(KeyValuePair<string, KavElement>)))
                        {
                            // With that index, a rename or new admin passwords in storeSet become
                            // the credentials used afterwards. Example: index 3 looks up
                            // 'user.admin.auth_password.3' and 'user.admin.priv_password.3'.
                            // Storing either one clears passwordChanged; otherwise a password
                            // change forced during login sets user.must_change_password at that
                            // index.
                            detectedNewAdminIndex = new ObjectName(newAdmin.Key).ArrayIndex;
                            if (storeSet.TryGetValue(newAdmin.Key, out tmp))
                            {
                                username = tmp.String;
                            }
                            if (storeSet.TryGetValue($"user.admin.auth_password.{detectedNewAdminIndex}", out tmp))
                            {
                                authPassword = tmp.String;
                                passwordChanged = false;
                            }
                            if (storeSet.TryGetValue($"user.admin.priv_password.{detectedNewAdminIndex}", out tmp))
                            {
                                privPassword = tmp.String;
                                passwordChanged = false;
                            }
                            if (passwordChanged)
                            {
                                storeSet.Set($"user.must_change_password.{detectedNewAdminIndex}", true);
                            }
                        }
                        if (this.GetCredentials(1, ref username, ref authPassword, ref privPassword))
                        {
                            /* we've already sent these along with the others above so we're done, no need to do it again later */
                            passwordChanged = false;
                        }
                    }
                    else if (storeSet.TryGetValue("system.security_policy.insecure", out tmp) && !tmp.Bool)
                    {
                        // An insecure clock whose storeSet turns the insecure policy off gets the
                        // fixed credential pair written here. These variables persist across
                        // passes, so a second pass, if any, logs in with them.
                        username = "admin";
                        authPassword = "Password";
                        privPassword = "Password";
                    }

                    // Runs after all the credential adjustments above, just before storing.
                    ConfigHelpers.pre_store_processing(existingSet, storeSet);

                    // The address is read before storing, so a change caused by the stored
                    // settings can be detected afterwards.
                    var oldIP = this.conn.connectionInfo.RemoteAddress;

                    if (this.parent.Progress != null)
                    {
                        BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.sending_new","Sending new config"));
                        this.parent.Progress(this, progress);
                        if (progress.Cancel || this.ct.IsCancellationRequested)
                        {
                            if (this.parent.Progress != null)
                            {
                                BulkConfigProgressEventArgs progress2 = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_cancelled","Closing connection [cancelled]."));
                                this.parent.Progress(this, progress2);
                            }
                            this.conn.Close();
                            return TaskResult.CANCELLED;
                        }
                    }
                    // removes starts empty, is passed only to store_config and is read afterwards
                    // by the reboot check, so anything that check finds comes from this call. Only
                    // cancellation is checked on the result.
                    loginResult = ConfigHelpers.store_config(this.conn, this.metadata, storeSet, removes, this.ct);
                    if (loginResult == Result.CANCELLED || this.ct.IsCancellationRequested)
                    {
                        if (this.parent.Progress != null)
                        {
                            BulkConfigProgressEventArgs progress2 = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_cancelled","Closing connection [cancelled]."));
                            this.parent.Progress(this, progress2);
                        }
                        this.conn.Close();
                        return TaskResult.CANCELLED;
                    }

                    /* update on-disk config so we don't try to send everything the next time around */
                    foreach (var storage in storeSet)
                    {
                        // Each stored key is removed from configChanges. A stored auth_key_change
                        // or priv_key_change also removes the password at the same index; for
                        // example, 'user.admin.auth_key_change' at index 1 removes
                        // 'user.admin.auth_password.1'. An exception here is ignored and the
                        // remaining keys are still processed.
                        try
                        {
                            var tmp2 = new ObjectName(storage.Key);
                            /* If we just stored the auth password or privacy password, 
                             * remove it from the config changes so that it is not sent again 
                             * when we store the auth/priv key changes */
                            if (tmp2.NameOnly == "user.admin.auth_key_change")
                            {
                                configChanges.Remove($"user.admin.auth_password.{tmp2.ArrayIndex}");
                            }
                            else if (tmp2.NameOnly == "user.admin.priv_key_change")
                            {
                                configChanges.Remove($"user.admin.priv_password.{tmp2.ArrayIndex}");
                            }
                            configChanges.Remove(storage.Key);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    /* save new IP if it changed, might need it later */
                    if (oldIP != this.conn.connectionInfo.RemoteAddress)
                    {
                        // Tells the caller that the clock may now be reached at a different
                        // address.
                        this.rediscoverRecommended = true;
                    }

                    /* if we need to reboot, do that to activate the new configuration */
                    bool needReboot = false;
                    // A reboot follows only when removes holds the insecure security policy or the
                    // PRP master setting.
                    if (removes.Contains("system.security_policy.insecure"))
                    {
                        needReboot = true;
                    }
                    else if (removes.Contains("eth.soft_prp.master"))
                    {
                        needReboot = true;
                    }

                    if (needReboot)
                    {
                        if (this.parent.Progress != null)
                        {
                            BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.reboot","Initiating reboot"));
                            this.parent.Progress(this, progress);
                            if (progress.Cancel || this.ct.IsCancellationRequested)
                            {
                                if (this.parent.Progress != null)
                                {
                                    BulkConfigProgressEventArgs progress2 = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_cancelled","Closing connection [cancelled]."));
                                    this.parent.Progress(this, progress2);
                                }
                                this.conn.Close();
                                return TaskResult.CANCELLED;
                            }
                        }
                        // Pauses one second before asking for the reboot, with a cancel check
                        // afterwards.
                        Thread.Sleep(1000);
                        if (this.ct.IsCancellationRequested)
                        {
                            if (this.parent.Progress != null)
                            {
                                BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_cancelled","Closing connection [cancelled]."));
                                this.parent.Progress(this, progress);
                            }
                            this.conn.Close();
                            return TaskResult.CANCELLED;
                        }
                        // NO_RELOGIN is requested and the connection is closed afterwards; a
                        // result that is not a cancellation is not treated as an error here.
                        loginResult = this.conn.Reboot(RebootLevel.NO_RELOGIN, this.ct).Result;
                        if (loginResult == Result.CANCELLED || this.ct.IsCancellationRequested)
                        {
                            if (this.parent.Progress != null)
                            {
                                BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_cancelled","Closing connection [cancelled]."));
                                this.parent.Progress(this, progress);
                            }
                            this.conn.Close();
                            return TaskResult.CANCELLED;
                        }
                        this.conn.Close();

                        // Waits 11 × 500 ms = 5.5 s after the reboot request, checking for
                        // cancellation every half second.
                        for (int i = 0; i < 11; i++)
                        {
                            Thread.Sleep(500);
                            if (this.ct.IsCancellationRequested)
                            {
                                if (this.parent.Progress != null)
                                {
                                    BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_cancelled","Closing connection [cancelled]."));
                                    this.parent.Progress(this, progress);
                                }
                                this.conn.Close();
                                return TaskResult.CANCELLED;
                            }
                        }
                    }

                    /* we're done, close connection */
                    if (this.parent.Progress != null)
                    {
                        BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.closing_ok","Closing connection [ok]."));
                        this.parent.Progress(this, progress);
                    }
                    // This Close is waited on, unlike the others, so it completes before a second
                    // pass opens a new connection or SUCCESS is returned.
                    this.conn.Close().Wait();
                    /* if we rebooted, there may still be remaining changes */
                    if (!needReboot || this.configChanges.Count(kp => (kp.Value.Tag & 0xFFFFFFFFFFFF0000ul) == 0) == 0)
                    {
                        break;
                    }
                }

                // SUCCESS is returned whenever the loop ends without an earlier return, including
                // after a second pass that left entries in configChanges.
                if (this.parent.Progress != null)
                {
                    BulkConfigProgressEventArgs progress = new BulkConfigProgressEventArgs(this, F.S("bulk_config.event.config_sent","Config sent"));
                    this.parent.Progress(this, progress);
                }
                return TaskResult.SUCCESS;
            }
        }
    }

}
