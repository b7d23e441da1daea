using System;
using System.Collections.Generic;
using System.Linq;
using KAV;

namespace Solrenor.Config
{
    /// <summary>
    /// The users and groups of a clock config. The clock has a fixed number of user slots
    /// (user.name.N ...) and group slots (group.name.N ...); a slot with an empty name is free.
    /// A user belongs to the group whose slot number, counted from 0, is in user.group.N
    /// (user.own.group: the logged-in user's). Every change is written straight into the config the manager was read
    /// from.
    /// </summary>
    public class UserManager
    {
        public enum Error
        {
            NoError,
            NoAccess,
            InvalidName,
            NameInUse,
            NotFound,
            NoSpace,
            NotEmpty,
            OwnAccount,
        }

        /// <summary>
        /// SNMP USM protocol OIDs, in the order of the authentication and privacy lists.
        /// </summary>
        internal static readonly string[] AuthOIDs = { "1.3.6.1.6.3.10.1.1.2", "1.3.6.1.6.3.10.1.1.3" };           // MD5, SHA
        internal static readonly string[] PrivOIDs = { "1.3.6.1.6.3.10.1.2.1", "1.3.6.1.6.3.10.1.2.2", "1.3.6.1.6.3.10.1.2.4" }; // none, DES, AES

        private const int MaxNameLength = 32;

        /// <summary>
        /// Group fields.
        /// </summary>
        public static class GF
        {
            public static IEnumerable<string> all(int count)
            {
                for (int i = 1; i <= count; i++)
                {
                    yield return "group.name." + i;
                    yield return "group.session_timeout." + i;
                    yield return "group.supervisor." + i;
                }
            }

            /// <summary>
            /// The name key of the group with the 0-based index.
            /// </summary>
            public static string name(int index)
            {
                return "group.name." + (index + 1);
            }
        }

        /// <summary>
        /// User fields. A new password goes in as user.admin.auth_password.N or
        /// user.admin.priv_password.N, which the store turns into the clock's key change.
        /// </summary>
        public static class UF
        {
            public static IEnumerable<string> all(int count)
            {
                for (int i = 1; i <= count; i++)
                {
                    yield return "user.name." + i;
                    yield return "user.group." + i;
                    yield return "user.auth_protocol." + i;
                    yield return "user.priv_protocol." + i;
                    yield return "user.must_change_password." + i;
                    yield return "user.admin.auth_key_change." + i;
                    yield return "user.admin.priv_key_change." + i;
                }
            }
        }

        public class User
        {
            private readonly UserManager m;
            internal readonly int Index;

            internal User(UserManager manager, int index)
            {
                m = manager;
                Index = index;
            }

            string key(string field)
            {
                return "user." + field + "." + Index;
            }

            public string Name
            {
                get { return m.text(key("name")); }
                set { m.config.Set(key("name"), value); }
            }

            /// <summary>
            /// The slot of the user's group (user.group.N counts slots from 0).
            /// </summary>
            internal int Group
            {
                get { return m.number(key("group")) + 1; }
                set { m.config.Set(key("group"), (uint)(value - 1)); }
            }

            public int AuthIndex
            {
                get { return Array.IndexOf(AuthOIDs, m.text(key("auth_protocol"))); }
                set
                {
                    m.config.Set(key("auth_protocol"), AuthOIDs[value]);
                    applyForced();
                }
            }

            public int PrivIndex
            {
                get { return Array.IndexOf(PrivOIDs, m.text(key("priv_protocol"))); }
                set
                {
                    m.config.Set(key("priv_protocol"), PrivOIDs[value]);
                    applyForced();
                }
            }

            /// <summary>
            /// A new password to send, or null for none.
            /// </summary>
            public string AuthPassword
            {
                get { return m.password(key("admin.auth_password")); }
                set
                {
                    m.setPassword(key("admin.auth_password"), value);
                    applyForced();
                }
            }

            public string PrivPassword
            {
                get { return m.password(key("admin.priv_password")); }
                set
                {
                    m.setPassword(key("admin.priv_password"), value);
                    applyForced();
                }
            }

            /// <summary>
            /// Stays set while a password change is forced.
            /// </summary>
            public bool MustChangePassword
            {
                get
                {
                    KavElement e;
                    return m.config.TryGetValue(key("must_change_password"), out e) && e.Bool;
                }
                set { m.config.Set(key("must_change_password"), value || PasswordChangeForced); }
            }

            /// <summary>
            /// The user must change the password at the next login: a user added since the
            /// config was read, or one whose protocol changed without a new password for it
            /// (the privacy one only counts when the policy asks for two passwords).
            /// </summary>
            public bool PasswordChangeForced
            {
                get
                {
                    Slot b;
                    if (!m.baseSlots.TryGetValue(Index, out b) || b.Name != Name)
                    {
                        return true;
                    }
                    if (b.Auth != m.text(key("auth_protocol")) && AuthPassword == null)
                    {
                        return true;
                    }
                    return m.number(PasswordPolicy.Count) == 2 && PrivIndex > 0
                        && b.Priv != m.text(key("priv_protocol")) && PrivPassword == null;
                }
            }

            void applyForced()
            {
                if (PasswordChangeForced)
                {
                    MustChangePassword = true;
                }
            }
        }

        public class Group
        {
            private readonly UserManager m;
            internal readonly int Index;

            internal Group(UserManager manager, int index)
            {
                m = manager;
                Index = index;
            }

            string key(string field)
            {
                return "group." + field + "." + Index;
            }

            public string Name
            {
                get { return m.text(key("name")); }
                set { m.config.Set(key("name"), value); }
            }

            /// <summary>
            /// In seconds.
            /// </summary>
            public int SessionTimeout
            {
                get { return m.number(key("session_timeout")); }
                set { m.config.Set(key("session_timeout"), (uint)value); }
            }

            public bool Supervisor
            {
                get
                {
                    KavElement e;
                    return m.config.TryGetValue(key("supervisor"), out e) && e.Bool;
                }
                set { m.config.Set(key("supervisor"), value); }
            }
        }

        /// <summary>
        /// A user slot as it was when the config was read.
        /// </summary>
        class Slot
        {
            public string Name, Auth, Priv;
        }

        private KavSet config = new KavSet();
        private Dictionary<int, Slot> baseSlots = new Dictionary<int, Slot>();

        /// <summary>
        /// Reads the users and groups of config, which later changes are written to. With
        /// newBase the values read become the ones changes are measured against (new users,
        /// changed protocols); update is set when a manager already read is refreshed, which
        /// needs nothing more.
        /// </summary>
        public void fromConfig(KavSet config, bool newBase, bool update)
        {
            this.config = config;
            if (newBase)
            {
                baseSlots = slots("user.name.").ToDictionary(i => i, i => new Slot
                {
                    Name = text("user.name." + i),
                    Auth = text("user.auth_protocol." + i),
                    Priv = text("user.priv_protocol." + i),
                });
            }
        }

        string text(string key)
        {
            KavElement e;
            return config.TryGetValue(key, out e) && e.IsSet() ? e.String : "";
        }

        int number(string key)
        {
            KavElement e;
            return config.TryGetValue(key, out e) ? e.Int32 : 0;
        }

        string password(string key)
        {
            KavElement e;
            return config.TryGetValue(key, out e) && e.IsSet() ? e.String : null;
        }

        void setPassword(string key, string value)
        {
            if (value == null)
            {
                config.Remove(key);
            }
            else
            {
                config.Set(key, value);
            }
        }

        /// <summary>
        /// The slot numbers of the keys "prefix N".
        /// </summary>
        IEnumerable<int> slots(string prefix)
        {
            foreach (string k in config.Keys.Where(x => x.StartsWith(prefix)))
            {
                int i;
                if (int.TryParse(k.Substring(prefix.Length), out i))
                {
                    yield return i;
                }
            }
        }

        IEnumerable<User> users
        {
            get { return slots("user.name.").OrderBy(i => i).Select(i => new User(this, i)).Where(u => u.Name != ""); }
        }

        IEnumerable<Group> groups
        {
            get { return slots("group.name.").OrderBy(i => i).Select(i => new Group(this, i)).Where(g => g.Name != ""); }
        }

        /// <summary>
        /// The lowest access the user has to the names of users and groups; None when the config
        /// has none.
        /// </summary>
        public KavElement.AccessType Access
        {
            get { return config.MinimumAccess(config.Keys.Where(x => x.StartsWith("user.name.") || x.StartsWith("group.name."))); }
        }

        bool writable
        {
            get { return Access == KavElement.AccessType.ReadWrite; }
        }

        public bool CanAddUser
        {
            get { return writable && groups.Any() && slots("user.name.").Any(i => text("user.name." + i) == ""); }
        }

        public bool CanAddGroup
        {
            get { return writable && slots("group.name.").Any(i => text("group.name." + i) == ""); }
        }

        /// <summary>
        /// Group names, each with the names of its users, both sorted.
        /// </summary>
        public SortedList<string, List<string>> getNames()
        {
            var ret = new SortedList<string, List<string>>(StringComparer.Ordinal);
            var all = users.ToList();
            foreach (Group g in groups)
            {
                ret[g.Name] = all.Where(u => u.Group == g.Index).Select(u => u.Name).OrderBy(n => n, StringComparer.Ordinal).ToList();
            }
            return ret;
        }

        public User user(string name)
        {
            return users.FirstOrDefault(u => u.Name == name);
        }

        public Group group(string name)
        {
            return groups.FirstOrDefault(g => g.Name == name);
        }

        static bool validName(string name)
        {
            return !string.IsNullOrEmpty(name) && name.Length <= MaxNameLength && name.Trim() == name && !name.Any(char.IsControl);
        }

        bool own(User u)
        {
            return u.Name == text("user.own.name");
        }

        public Error addUser(string group, string name)
        {
            if (!writable) return Error.NoAccess;
            if (!validName(name)) return Error.InvalidName;
            if (user(name) != null) return Error.NameInUse;
            Group g = this.group(group);
            if (g == null) return Error.NotFound;
            int slot = slots("user.name.").OrderBy(i => i).FirstOrDefault(i => text("user.name." + i) == "");
            if (slot == 0) return Error.NoSpace;

            User u = new User(this, slot);
            u.Name = name;
            u.Group = g.Index;
            u.MustChangePassword = true;
            return Error.NoError;
        }

        public Error addGroup(string name)
        {
            if (!writable) return Error.NoAccess;
            if (!validName(name)) return Error.InvalidName;
            if (group(name) != null) return Error.NameInUse;
            int slot = slots("group.name.").OrderBy(i => i).FirstOrDefault(i => text("group.name." + i) == "");
            if (slot == 0) return Error.NoSpace;

            new Group(this, slot).Name = name;
            return Error.NoError;
        }

        Error checkUser(string name)
        {
            if (!writable) return Error.NoAccess;
            User u = user(name);
            if (u == null) return Error.NotFound;
            if (own(u)) return Error.OwnAccount;
            return Error.NoError;
        }

        Error checkDeleteGroup(string name)
        {
            if (!writable) return Error.NoAccess;
            Group g = group(name);
            if (g == null) return Error.NotFound;
            if (g.Index == number("user.own.group") + 1) return Error.OwnAccount;
            if (users.Any(u => u.Group == g.Index)) return Error.NotEmpty;
            return Error.NoError;
        }

        /// <summary>
        /// Frees the user's slot and drops its new passwords.
        /// </summary>
        public Error deleteUser(string name)
        {
            Error e = checkUser(name);
            if (e == Error.NoError)
            {
                User u = user(name);
                u.AuthPassword = null;
                u.PrivPassword = null;
                u.Name = "";
            }
            return e;
        }

        /// <summary>
        /// Only a group without users can be deleted.
        /// </summary>
        public Error deleteGroup(string name)
        {
            Error e = checkDeleteGroup(name);
            if (e == Error.NoError)
            {
                group(name).Name = "";
            }
            return e;
        }

        public Error moveUser(string user, string toGroup)
        {
            Error e = checkUser(user);
            if (e != Error.NoError) return e;
            Group g = group(toGroup);
            if (g == null) return Error.NotFound;
            this.user(user).Group = g.Index;
            return Error.NoError;
        }

        /// <summary>
        /// The user's own account can't be deleted, moved or renamed.
        /// </summary>
        public bool canDeleteUser(string name)
        {
            return checkUser(name) == Error.NoError;
        }

        public bool canDeleteGroup(string name)
        {
            return checkDeleteGroup(name) == Error.NoError;
        }

        public bool canMoveUser(string name)
        {
            return checkUser(name) == Error.NoError;
        }

        public bool canRenameUser(User user, string newName)
        {
            return user != null && checkUser(user.Name) == Error.NoError && validName(newName)
                && (newName == user.Name || this.user(newName) == null);
        }

        public bool canRenameGroup(Group group, string newName)
        {
            return group != null && writable && validName(newName)
                && (newName == group.Name || this.group(newName) == null);
        }
    }
}
