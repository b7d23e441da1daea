/*
 * Defines helper types for a tabbed unit window. UserElement ties one or more variable names to
 * WinForms controls, hands incoming KavSet data to a dispatcher delegate and reads through an
 * optional fetcher delegate. Its visibility and enabled checks come from per-name access rights,
 * which SetAccessRights fills in. ComboboxItem and UserTabGroup hold UserTabControl instances for
 * list display and grouping. DynamicObject gives a name and poll speed that compare by name alone,
 * and IrigChanged carries an index and a character as event data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using KAV;
using Tools;
using KComms;

namespace Solrenor.UnitWindow
{
    // ******************************************************************************************************
    class ComboboxItem
    {
        UserTabControl MyRoot;
        public String Text
        {
            get
            {
                return MyRoot.PanelName;
            }
        }

        public UserTabControl control { get { return MyRoot; } }

        /// <summary>
        /// Text and ToString both return PanelName, so a combo box shows the panel name whether it
        /// binds to Text or falls back to ToString.
        /// </summary>
        public override string ToString()
        {
            return MyRoot.PanelName;
        }

        public ComboboxItem(UserTabControl root)
        {
            MyRoot = root;
        }
    }

    // ******************************************************************************************************
    class UserElement
    {
        /// <summary>
        /// Constructors that take a fetcher always set Static. Only the two constructors without a
        /// fetcher let the caller pick Slow or Fast.
        /// </summary>
        public enum pollSpeed
        {
            Static,
            Slow,
            Fast
        }

        UserTabControl.NewDispatcher NewDispatcher;
        UserTabControl.NewFetcher NewFetcher;
        /// <summary>
        /// The constructors without an index keep the caller's array itself, so later changes to
        /// that array show up here. The indexed constructors build a new array.
        /// </summary>
        string[] MyVariableNames;
        Control[] MyControls;
        List<KavElement.AccessType> MyAccessRights;
        string MyOldValue;
        pollSpeed MyPollSpeed;

        public pollSpeed PollSpeed { get { return MyPollSpeed; } }

        // dynamic allocation of variables
        public UserElement(UserTabControl.NewDispatcher Dispatcher, pollSpeed pollspeed, string[] VariableNames, Control[] controls)
        {
            NewDispatcher = Dispatcher;
            // With no fetcher, Fetch does nothing and returns false.
            NewFetcher = null;
            MyPollSpeed = pollspeed;
            MyVariableNames = VariableNames;
            MyControls = controls;
        }

        // static allocation of variable names with arrays
        public UserElement(int index, UserTabControl.NewDispatcher Dispatcher, pollSpeed pollspeed, string[] VariableNames, Control[] controls)
        {
            NewDispatcher = Dispatcher;
            NewFetcher = null;
            MyPollSpeed = pollspeed;
            MyControls = controls;
            // Each name is used as a format string with the index as argument {0}. For example,
            // "Gain{0}" with index 3 becomes "Gain3". A name without {0} comes through unchanged.
            MyVariableNames = new string[VariableNames.Length];
            for (int i = 0; i < VariableNames.Length; i++) 
            {
                MyVariableNames[i] = string.Format(VariableNames[i], index);
            }
        }

        // static allocation
        public UserElement(UserTabControl.NewDispatcher Dispatcher, UserTabControl.NewFetcher Fetcher, string[] VariableNames, params Control[] controls)
        {
            NewDispatcher = Dispatcher;
            NewFetcher = Fetcher;
            MyPollSpeed = pollSpeed.Static;
            MyVariableNames = VariableNames;
            MyControls = controls;
        }

        // static allocation of variable names with arrays
        public UserElement(int index, UserTabControl.NewDispatcher Dispatcher, UserTabControl.NewFetcher Fetcher, string[] VariableNames, Control[] controls)
        {
            NewDispatcher = Dispatcher;
            NewFetcher = Fetcher;
            MyPollSpeed = pollSpeed.Static;
            MyControls = controls;
            MyVariableNames = new string[VariableNames.Length];
            for (int i = 0; i < VariableNames.Length; i++)
            {
                MyVariableNames[i] = string.Format(VariableNames[i], index);
            }
        }

        public string OldValue
        {
            get
            {
                return MyOldValue;
            }
            set
            {
                MyOldValue = value;
            }

        }

        /// <summary>
        /// Passes itself to the delegate so the handler can reach this element's Controls and
        /// VariableNames. Does nothing when no dispatcher was given.
        /// </summary>
        public void Dispatch(KavSet NewData, bool UpdateOnly)
        {
            if (NewDispatcher != null)
            {
                NewDispatcher(this, NewData, UpdateOnly);
            }
        }

        // for reading a group of variables that might not be controlled by the server
        public bool Fetch(KavSet data, bool FetchAll)
        {
            // The return value tells the caller whether a fetcher handled the read. False means
            // the element has no fetcher.
            if (NewFetcher != null)
            {
                NewFetcher(this, data, FetchAll);
                return true;
            }
            return false;
        }

        public List<KavElement.AccessType> AccessRights { get { return MyAccessRights; } }

        public Control[] Controls { get { return MyControls; } }

        public string[] VariableNames { get { return MyVariableNames; } }

        // true if there is any visible control for this element
        public bool AnyVisable
        {
            get
            {
                // Null means SetAccessRights was never called, and the element then counts as
                // visible. Once the list exists, names that were never set stay at None and count
                // as hidden.
                if (MyAccessRights == null) return true;
                foreach (var x in MyAccessRights)
                {
                    if (x != KavElement.AccessType.None) return true;
                }
                return false;
            }
        }


        // true if there is any enabled control for this element
        public bool AnyEnabled
        {
            get
            {
                // Only ReadWrite counts as enabled. Read-only rights still make the element
                // visible but not enabled.
                if (MyAccessRights == null) return true;
                foreach (var x in MyAccessRights)
                {
                    if (x == KavElement.AccessType.ReadWrite) return true;
                }
                return false;
            }
        }

        // used to get access to router mux variables in KAV file
        public string GetVariableNames
        {
            get
            {
                // Joins the names with commas and no spaces. For example, {"A","B"} gives "A,B",
                // and an empty array gives an empty string.
                StringBuilder builder = new StringBuilder();
                foreach (var x in MyVariableNames)
                {
                    if (builder.Length != 0) builder.Append(',');
                    builder.Append(x);
                }
                return builder.ToString();
            }
        }

        public void SetAccessRights(string name, KavElement.AccessType value)
        {
            if (MyAccessRights == null)
            {
                MyAccessRights = new List<KavElement.AccessType>();
            }
            // Pads the list with None until it has one entry per variable name, so list index i
            // matches MyVariableNames[i].
            while (MyVariableNames.Length > MyAccessRights.Count)
            {
                MyAccessRights.Add(KavElement.AccessType.None);
            }
            // Only the first name that matches exactly is updated. An unknown name leaves the
            // padded list as it was.
            for (int i = 0; i < MyVariableNames.Length; i++)
            {
                if (MyVariableNames[i] == name)
                {
                    MyAccessRights[i] = value;
                    return;
                }
            }
        }
    }

    // ******************************************************************************************************
    class DynamicObject : IEqualityComparer<DynamicObject>
    {
        public string name;
        public UserElement.pollSpeed pollSpeed;

        public DynamicObject(string name, UserElement.pollSpeed pollSpeed)
        {
            this.name = name;
            this.pollSpeed = pollSpeed;
        }

        /// <summary>
        /// Equality looks only at name and ignores pollSpeed. Two objects with the same name but
        /// different speeds count as duplicates.
        /// </summary>
        public bool Equals(DynamicObject d1, DynamicObject d2)
        {
            return d1.name == d2.name;
        }

        public int GetHashCode(DynamicObject d1)
        {
            return name.GetHashCode();
        }
    }


    // ******************************************************************************************************
    class IrigChanged : EventArgs
    {
        int MyIndex;
        public int Index { get { return MyIndex; } }
        public char LastChar { get { return MyLastChar; } }
        char MyLastChar = 'X';

        public IrigChanged(int index, char lastChar)
        {
            MyIndex = index;
            MyLastChar = lastChar;
        }

    }

    // ******************************************************************************************************
    class UserTabGroup : UserControl
    {
        string MyName;
        int MyNumber;
        List<UserTabControl> MyControls = new List<UserTabControl>();

        public UserTabGroup(string name, int number)
        {
            MyName = name;
            MyNumber = number;
        }

        /// <summary>
        /// Compares each stored control's Name with the given string exactly, so the check is
        /// case-sensitive.
        /// </summary>
        public bool Contains(string name)
        {
            foreach (var x in MyControls)
            {
                if (x.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        public int Index
        {
            get { return MyNumber; }
        }

        public override string ToString()
        {
            return MyName;
        }

        public void Add(UserTabControl value)
        {
            MyControls.Add(value);
        }

        /// <summary>
        /// Returns the first stored control whose runtime type is T or derives from it. Returns
        /// null when none matches.
        /// </summary>
        public UserTabControl Find<T>()
        {
            return MyControls.Find(x => x is T);
        }

        /// <summary>
        /// The new modifier hides UserControl.Controls only when the object is used through a
        /// UserTabGroup reference. Add puts controls only in this list, not among the WinForms
        /// child controls.
        /// </summary>
        public new List<UserTabControl> Controls { get { return MyControls; } }

        public void SetWindow(TabPage page)
        {
        }
    }
}
