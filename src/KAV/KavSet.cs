using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace KAV
{
    public class KavSetChangeEventArgs : EventArgs
    {
        public KavSetChangeEventArgs(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }
    }

    /// <summary>
    /// Configuration values by object name (the full name, with sub-device prefix and array
    /// index). Elements put in with Set are copies, so two sets never share an element. The set
    /// is filled from comms threads and read from the UI thread, so each call takes a lock and
    /// enumeration runs over a snapshot.
    /// </summary>
    public class KavSet : IEnumerable<KeyValuePair<string, KavElement>>
    {
        private readonly Dictionary<string, KavElement> values = new Dictionary<string, KavElement>();

        public KavSet()
        {
        }

        /// <summary>
        /// A query set: each name is present with no value, to be read.
        /// </summary>
        public KavSet(IEnumerable<string> names)
        {
            foreach (string name in names)
            {
                values[name] = new KavElement(this, null);
            }
        }

        /// <summary>
        /// Raised when a value is added or changes, through Set or an element's setter.
        /// </summary>
        public event EventHandler<KavSetChangeEventArgs> ValueChanged;

        public bool Locked { get; private set; }

        public KavElement this[string name]
        {
            get
            {
                lock (values)
                {
                    return values[name];
                }
            }
            set
            {
                Set(name, value);
            }
        }

        public ICollection<string> Keys
        {
            get
            {
                lock (values)
                {
                    return values.Keys.ToList();
                }
            }
        }

        public int Count
        {
            get
            {
                lock (values)
                {
                    return values.Count;
                }
            }
        }

        public void Add(string name, KavElement value)
        {
            lock (values)
            {
                values.Add(name, value.Copy(this));
            }
            OnValueChanged(name);
        }

        public void Clear()
        {
            lock (values)
            {
                values.Clear();
            }
        }

        public bool Remove(string name)
        {
            lock (values)
            {
                return values.Remove(name);
            }
        }

        public bool ContainsKey(string name)
        {
            lock (values)
            {
                return values.ContainsKey(name);
            }
        }

        /// <summary>
        /// True when the key holds a value that is not empty (a null or "" value counts as empty).
        /// </summary>
        public bool ContainsNonEmptyKey(string name)
        {
            KavElement e;
            return TryGetValue(name, out e) && e.IsSet() && !string.IsNullOrEmpty(e.String);
        }

        public bool TryGetValue(string name, out KavElement value)
        {
            lock (values)
            {
                return values.TryGetValue(name, out value);
            }
        }

        /// <summary>
        /// The element, or null if the key is missing.
        /// </summary>
        public KavElement Get(string name)
        {
            KavElement e;
            TryGetValue(name, out e);
            return e;
        }

        /// <summary>
        /// True when the key is present and the user may at least read it.
        /// </summary>
        public bool Accessable(string name)
        {
            return Access(name) >= KavElement.AccessType.ReadOnly;
        }

        /// <summary>
        /// The access to the key; None when it is missing.
        /// </summary>
        public KavElement.AccessType Access(string name)
        {
            KavElement e;
            return TryGetValue(name, out e) ? e.Access : KavElement.AccessType.None;
        }

        public KavElement.AccessType MaximumAccess(IEnumerable<string> names)
        {
            KavElement.AccessType ret = KavElement.AccessType.None;
            foreach (string name in names)
            {
                KavElement.AccessType a = Access(name);
                if (a > ret) ret = a;
            }
            return ret;
        }

        /// <summary>
        /// The lowest access over the names; None for an empty list.
        /// </summary>
        public KavElement.AccessType MinimumAccess(IEnumerable<string> names)
        {
            KavElement.AccessType? ret = null;
            foreach (string name in names)
            {
                KavElement.AccessType a = Access(name);
                if (ret == null || a < ret) ret = a;
            }
            return ret ?? KavElement.AccessType.None;
        }

        /// <summary>
        /// Sets access and tag, adding the key with no value if it is missing. A tag of 0 keeps
        /// the tag the element has.
        /// </summary>
        public void SetAccess(string name, KavElement.AccessType access, uint tag = 0)
        {
            lock (values)
            {
                KavElement e;
                if (!values.TryGetValue(name, out e))
                {
                    e = new KavElement(this, null);
                    values[name] = e;
                }
                e.Access = access;
                if (tag != 0)
                {
                    e.Tag = tag;
                }
            }
        }

        /// <summary>
        /// Compares this set with other: Item1 holds the keys of both whose values differ,
        /// Item2 the keys only in this set, Item3 the keys only in other. Item1 and Item3 carry
        /// other's elements, Item2 this set's.
        /// </summary>
        public Tuple<KavSet, KavSet, KavSet> Difference(KavSet other)
        {
            KavSet changed = new KavSet(), removed = new KavSet(), added = new KavSet();
            var mine = this.ToList();
            foreach (var kv in mine)
            {
                KavElement o;
                if (!other.TryGetValue(kv.Key, out o))
                {
                    removed.Set(kv.Key, kv.Value);
                }
                else if (!kv.Value.SameValue(o))
                {
                    changed.Set(kv.Key, o);
                }
            }
            foreach (var kv in other)
            {
                if (!ContainsKey(kv.Key))
                {
                    added.Set(kv.Key, kv.Value);
                }
            }
            return new Tuple<KavSet, KavSet, KavSet>(changed, removed, added);
        }

        /// <summary>
        /// Adds other's keys over this set's, leaving out the ones other has no value for.
        /// </summary>
        public void merge(KavSet other)
        {
            foreach (var kv in other)
            {
                if (kv.Value.IsSet())
                {
                    Set(kv.Key, kv.Value);
                }
            }
        }

        /// <summary>
        /// Copies every element of source; with updateOnly only the keys this set already has. A
        /// null source copies nothing.
        /// </summary>
        public void Set(KavSet source, bool updateOnly)
        {
            if (source == null) return;
            foreach (var kv in source)
            {
                if (!updateOnly || ContainsKey(kv.Key))
                {
                    Set(kv.Key, kv.Value);
                }
            }
        }

        /// <summary>
        /// Copies the named elements that source has.
        /// </summary>
        public void Set(KavSet source, IEnumerable<string> names)
        {
            foreach (string name in names.ToList())
            {
                KavElement e;
                if (source.TryGetValue(name, out e))
                {
                    Set(name, e);
                }
            }
        }

        /// <summary>
        /// Puts in a copy of value (its value, type, access, tag and constraints).
        /// </summary>
        public void Set(string name, KavElement value)
        {
            if (value == null)
            {
                Set(name, (object)null);
                return;
            }
            bool changed;
            lock (values)
            {
                KavElement old;
                changed = !values.TryGetValue(name, out old) || !old.SameValue(value);
                values[name] = value.Copy(this);
            }
            if (changed) OnValueChanged(name);
        }

        /// <summary>
        /// Sets the value of the key, adding it if missing. An element already there keeps its
        /// access, tag and type (the value is converted to the type where it can be).
        /// </summary>
        public void Set(string name, object value)
        {
            if (value is KavElement)
            {
                Set(name, (KavElement)value);
                return;
            }
            bool changed;
            lock (values)
            {
                KavElement e;
                if (values.TryGetValue(name, out e))
                {
                    object old = e.Value;
                    e.assign(value);
                    changed = !KavElement.SameValue(old, e.Value);
                }
                else
                {
                    values[name] = new KavElement(this, value);
                    changed = true;
                }
            }
            if (changed) OnValueChanged(name);
        }

        internal void OnValueChanged(KavElement element)
        {
            string name;
            lock (values)
            {
                name = values.FirstOrDefault(x => x.Value == element).Key;
            }
            if (name != null) OnValueChanged(name);
        }

        void OnValueChanged(string name)
        {
            var handler = ValueChanged;
            if (handler != null)
            {
                handler(this, new KavSetChangeEventArgs(name));
            }
        }

        public IEnumerator<KeyValuePair<string, KavElement>> GetEnumerator()
        {
            List<KeyValuePair<string, KavElement>> snapshot;
            lock (values)
            {
                snapshot = values.ToList();
            }
            return snapshot.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
