/*
 * Builds and writes clock configuration changes. generate_store_set filters an alternate
 * configuration against the clock's current one and keeps only writable entries that differ, with
 * password entries routed to the clock's key-change objects. pre_store_processing turns those
 * password entries into key-change bytes and fills in per-interface IPv4 addresses. store_config
 * then writes the set, uploading the login banner as a file and sending user.admin entries as a
 * second batch. The event-args classes carry progress, credential and password requests, each with
 * a Cancel flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Comms;

using KAV;

namespace Solrenor.Config
{
    /// <summary>
    /// Cancel starts false; a handler sets it to true to signal cancellation back to the code that
    /// raised the event.
    /// </summary>
    class BulkConfigProgressEventArgs : EventArgs
    {
        public BulkConfigProgressEventArgs(BulkConfig.TargetInfo target, string message)
        {
            Target = target;
            Message = message;
            Cancel = false;
        }


        public BulkConfig.TargetInfo Target { get; set; }
        public String Message { get; set; }
        public bool Cancel { get; set; }
    }
    

    /// <summary>
    /// Cancel starts true, so a request counts as cancelled unless a handler clears it; the
    /// username and passwords stay null until a handler fills them.
    /// </summary>
    class BulkConfigCredentialsEventArgs: EventArgs
    {
        public BulkConfigCredentialsEventArgs(ClockConnectionInfo info)
        {
            Info = info;
            Cancel = true;
        }

        public ClockConnectionInfo Info { get; set; }
        public String Username { get; set; }

        public String AuthPassword { get; set; }
        public String PrivPassword { get; set; }


        public bool Cancel { get; set; }

    }

    /// <summary>
    /// As with the credentials request, Cancel starts true and Password stays null until a handler
    /// supplies it.
    /// </summary>
    class BulkConfigPasswordNeededArgs : EventArgs
    {
        public BulkConfigPasswordNeededArgs(String filename)
        {
            Filename = filename;
            Cancel = true;
        }

        public String Filename { get; set; }
        public String Password { get; set; }
        public bool Cancel { get; set; }

    }

    /// <summary>
    /// Stateless static helpers; every method works only on the sets and lists passed in.
    /// </summary>
    class ConfigHelpers
    {



        // Generates the set to write to the clock.
        public static KavSet generate_store_set(KavSet clockConfig, KavSet alternateConfig, List<string> unchanged)
        {
            // An entry survives only if the clock has a matching ReadWrite element; entries the
            // clock lacks, or holds read-only, are dropped without notice.
            KavSet ret = new KavSet();

            foreach(var v in alternateConfig)
            {
                Comms.ObjectName oData = new ObjectName(v.Key);

                bool matched = false;
                KavElement el = null;
                KavElement.AccessType accessType = KavElement.AccessType.None;
                KavElement.Base eleBase = KavElement.Base.String;
                uint tag = 0;

                // Password names are mapped to the key-change object at the same array index, so
                // user.admin.auth_password.3 is checked against user.admin.auth_key_change.3. Such
                // entries are matched without comparing values, and their base is forced to Binary
                // for the key-change bytes built later.
                if (oData.NameOnly == "user.admin.auth_password")
                {                    
                    // It's actually 'auth_key_change'
                    if(clockConfig.TryGetValue(String.Format("user.admin.auth_key_change.{0}", oData.ArrayIndex), out el))
                    {
                        if(el.Access == KavElement.AccessType.ReadWrite)
                        {
                            accessType = el.Access;
                            tag = el.Tag;
                            eleBase = KavElement.Base.Binary;
                            matched = true;
                        }
                    }
                }
                else if (oData.NameOnly == "user.admin.priv_password")
                {
                    // It's actually 'priv_key_change'
                    if (clockConfig.TryGetValue(String.Format("user.admin.priv_key_change.{0}", oData.ArrayIndex), out el))
                    {
                        if (el.Access == KavElement.AccessType.ReadWrite)
                        {
                            accessType = el.Access;
                            tag = el.Tag;
                            eleBase = KavElement.Base.Binary;
                            matched = true;
                        }
                    }
                }
                else if(clockConfig.TryGetValue(oData.Full, out el))
                {
                    if (el.Access == KavElement.AccessType.ReadWrite)
                    {
                        accessType = el.Access;
                        eleBase = el.BaseType;
                        tag = el.Tag;

                        // Values are compared by their string form; an equal value is not written
                        // and, when a list is given, its full name is recorded as unchanged.
                        if (el.String != v.Value.String)
                        {
                            matched = true;
                        }
                        else if(unchanged != null)
                        {
                            unchanged.Add(oData.Full);
                        }
                            
                    }    
                }
                
                if(matched){
                    // The clock's base type is applied to the element taken from alternateConfig
                    // before it is stored.
                    v.Value.BaseType = eleBase;
                    ret.Set(v.Key, v.Value);
                    // Access and tag come from the clock element, which for passwords is the
                    // key-change element.
                    ret.SetAccess(v.Key, accessType, tag);
                }
                             
            }

            // When writing the config to the clock, special labels are placed in the config
            // list to indicate the clock must reset it's credentials. If the password has been
            //update it will be in the list, so copy this information to the list we will store.
            foreach (var v in ret.Where(x => x.Key.StartsWith("user.must_change_password.") && x.Value.Bool).ToList())
            {
                // For each must_change_password flag set true in ret, the last name segment is
                // checked against the user.admin entries, e.g. user.must_change_password.2 is kept
                // alongside user.admin.auth_password.2.
                if(ret.Count(y => y.Key.StartsWith("user.admin.") && y.Key.EndsWith(v.Key.Split('.').Last())) > 0)
                {
                    ret.Set(v.Key, v.Value);
                }
            }

            return ret;
        }

        /// <summary>
        /// Edits configToStore in place and returns true in every case. The engine id and own
        /// secrets are read from clockConfig only when password entries are present.
        /// </summary>
        public static bool pre_store_processing(KavSet clockConfig, KavSet configToStore)
        {
            KavElement itEl;
            // ToList takes a snapshot so password entries can be removed from configToStore inside
            // the loop.
            var credentialsToStore = configToStore.Where(x =>
                x.Key.StartsWith("user.admin.auth_password.") || x.Key.StartsWith("user.admin.priv_password")).ToList();

            if(credentialsToStore.Count() > 0)
            {
                byte[] engine_id = clockConfig["system.engine_id.auth"].ByteArray;
                byte[] username = clockConfig["user.own.auth_secret"].ByteArray;


                // Use own Priv Secret
                byte[] ownPrivKey = clockConfig["user.own.priv_secret"].ByteArray;
                             
                foreach (KeyValuePair<string, KavElement> v in credentialsToStore)
                {
                    Comms.ObjectName oName = new ObjectName(v.Key);
                    Comms.AuthenticationMethod authUsed = AuthenticationMethod.AUTH_NONE;

                    // A protocol pending in the same store takes precedence over the clock's
                    // current one; with neither, authUsed stays AUTH_NONE and the password entry
                    // is left untouched.
                    if(configToStore.TryGetValue(String.Format("user.auth_protocol.{0}", oName.ArrayIndex), out itEl))
                    {
                        authUsed = ObjectMetadata.OIDToAuthMethod(itEl.OID);
                    }
                    else if (clockConfig.TryGetValue(String.Format("user.auth_protocol.{0}", oName.ArrayIndex), out itEl))
                    {
                        authUsed = ObjectMetadata.OIDToAuthMethod(itEl.OID);
                    }

                    if (authUsed != AuthenticationMethod.AUTH_NONE)
                    {
                        // Localise the password
                        Byte[] localised1 = ClockConnectionTNC.LocalisePassword(authUsed, v.Value.String, engine_id);
                        byte[] op = null;

                        // Names containing "auth" take the auth path, signed with the
                        // user.own.auth_secret bytes; all others take the priv path with the own
                        // priv secret. The key-change entry replaces the password entry and takes
                        // the clock's access and tag. If the clock lacks that key-change object,
                        // the plain password entry stays.
                        if (oName.NameOnly.Contains("auth"))
                        {
                            if(clockConfig.TryGetValue(String.Format("user.admin.auth_key_change.{0}", oName.ArrayIndex), out itEl))
                            {
                                 op = ClockConnectionTNC.GeneratePasswordChange(false, authUsed, username, localised1);
                                 configToStore.Set(String.Format("user.admin.auth_key_change.{0}", oName.ArrayIndex), op);
                                 configToStore.SetAccess(String.Format("user.admin.auth_key_change.{0}", oName.ArrayIndex), 
                                     itEl.Access, itEl.Tag);
                                 configToStore.Remove(v.Key);
                            }
                        }
                        else
                        {
                            // priv password

                            if(clockConfig.TryGetValue(String.Format("user.admin.priv_key_change.{0}", oName.ArrayIndex), out itEl))
                            {
                                op = ClockConnectionTNC.GeneratePasswordChange(true, authUsed, ownPrivKey, localised1);
                                configToStore.Set(String.Format("user.admin.priv_key_change.{0}", oName.ArrayIndex), op);
                                configToStore.SetAccess(String.Format("user.admin.priv_key_change.{0}", oName.ArrayIndex), 
                                    itEl.Access, itEl.Tag);
                                configToStore.Remove(v.Key);
                            }
                        }

                        
                       
                    }
                }
            } // done credentialsToStore

            // Interface indices 0 to 5 are processed; this count is fixed here.
            for(int i = 0; i < 6;i++)
            {

                bool dhcpZero = false;
                bool llZero = false;

                var dhcpEnable = new ObjectName("ipv4.dhcp.enable", i);
                var linklocalEnable = new ObjectName("ipv4.link_local_only", i);
                var ipv4Address = new ObjectName("ipv4.address", i);


                // Both flags resolve from the pending change first, then the clock, and default to
                // false when neither has them.
                if(configToStore.TryGetValue(dhcpEnable.Full, out itEl))
                {
                    dhcpZero = itEl.Bool;
                }
                else if (clockConfig.TryGetValue(dhcpEnable.Full, out itEl))
                {
                    dhcpZero = itEl.Bool;
                }

                if (configToStore.TryGetValue(linklocalEnable.Full, out itEl))
                {
                    llZero = itEl.Bool;
                }
                else if (clockConfig.TryGetValue(linklocalEnable.Full, out itEl))
                {
                    llZero = itEl.Bool;
                }

                if(configToStore.TryGetValue(ipv4Address.Full, out itEl))
                {
                    if(itEl.IPv4.Equals(IPAddress.Broadcast)
                        || itEl.IPv4.Equals(IPAddress.Any))
                    {
                        configToStore.Remove(ipv4Address.Full);
                    }
                }

                if (!dhcpZero && !llZero && !configToStore.ContainsKey(ipv4Address.Full)
                    && clockConfig.TryGetValue(ipv4Address.Full, out itEl))
                {
                    configToStore.Set(ipv4Address.Full, itEl.IPv4);
                    configToStore.SetAccess(ipv4Address.Full, itEl.Access, itEl.Tag);
                }
            }
            return true;
        }


        /// <summary>
        /// Returns SUCCESS or the first failing result; changed receives only the keys that were
        /// written successfully.
        /// </summary>
        public static Result store_config(ClockConnection conn, ObjectMetadata metadata, KavSet changeSet, List<string> changed, System.Threading.CancellationToken ct)
        {
            Result res = Result.SUCCESS;
            List<KeyValuePair<string, KavElement>> sortedChangeSet;

                             
            // TNC connections write in metadata-sorted order; other connections keep the set's own
            // order.
            if(conn is Comms.ClockConnectionTNC)
            {
                sortedChangeSet = metadata.SortKAVSet(changeSet, false);                
            }
            else
            {
                sortedChangeSet = changeSet.ToList();
            }

            // On TNC the banner is uploaded as the file "user" in the form "length,text". Its
            // entry also stays in sortedChangeSet and is sent again by Set below.
            if (conn is Comms.ClockConnectionTNC && changeSet.ContainsKey("system.login_banner"))
            {
                string banner = changeSet["system.login_banner"].String;
                int banner_length = banner.Length;

                // Must be less than/equal to 32762 bytes after converion to UTF8
                while (System.Text.UTF8Encoding.UTF8.GetByteCount(banner.Substring(0, banner_length)) > 32762)
                {
                    banner_length--;
                }

                byte[] writeData = System.Text.UTF8Encoding.UTF8.GetBytes(
                    String.Format("{0},{1}",banner_length,banner.Substring(0,banner_length)));

                // Blocks on the task; any exception, including a wrapped one from Result, becomes
                // PROTOCOL_ERROR.
                try
                {
                    res = conn.PutFile("user", writeData,  null, ct).Result;
                }
                catch (Exception)
                {
                    res = Result.PROTOCOL_ERROR;
                }

                if (changed != null && res == Result.SUCCESS)
                {
                    changed.Add("system.login_banner");
                }

                // Only cancellation stops here; other banner failures fall through, and a
                // non-empty change set then overwrites res.
                if (res == Result.CANCELLED)
                {
                    return res;
                }
            }


            if(sortedChangeSet.Count > 0)
            {
                List <List<KeyValuePair<string,KavElement>>> changeSets = new List< List< KeyValuePair<string,KavElement>> > ();
                changeSets.Add(sortedChangeSet);

                // If any auth_protocol entry is present, everything from the first user.admin
                // entry onward moves to a second batch. For example, [a, user.auth_protocol.1,
                // user.admin.auth_key_change.1, b] becomes [a, user.auth_protocol.1] then
                // [user.admin.auth_key_change.1, b]. changeSets[0] is the same list, so
                // RemoveRange shrinks the first batch.
                int splitIndex = sortedChangeSet.FindLastIndex(x => x.Key.StartsWith("user.auth_protocol."));
                
                if(splitIndex != -1)
                {
                    splitIndex = sortedChangeSet.FindIndex(x => x.Key.StartsWith("user.admin."));
                    if(splitIndex >= 0)
                    {
                        changeSets.Add(sortedChangeSet.GetRange(splitIndex, sortedChangeSet.Count - splitIndex));
                        sortedChangeSet.RemoveRange(splitIndex, sortedChangeSet.Count - splitIndex);
                    }
                }
                
                foreach(var x in changeSets)
                {
                    // Batches are written in order and the loop stops at the first non-success, so
                    // a failed first batch keeps the user.admin batch from being sent.
                    if ((res = conn.Set(x, ct).Result) != Result.SUCCESS)
                    {
                        break;
                    }
                    else
                    {
                        if (changed != null)
                        {
                            changed.AddRange(x.Select(y => y.Key).ToList());
                        }
                    }
                }             
            }           
            return res;
        }
    }
}
