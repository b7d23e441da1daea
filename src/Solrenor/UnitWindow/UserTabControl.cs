using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using KAV;
using ValvaVia;
using Solrenor.ProductCodes;
using Comms;
using ValvaVia.Controls;
using ExtensionMethods;

namespace Solrenor.UnitWindow
{
    /// <summary>
    /// Subclasses fill MyStaticElements, MyDynamicElements and MySubTabs; the recursive methods
    /// below then work over the whole tree without further wiring.
    /// </summary>
    class UserTabControl : UserControl
    {
        public TabPage MyTabPage = null;
        public TabPage BaseTabPage = null;
        /// <summary>
        /// Set by the public constructor; every access query in this class (Accessable, Access,
        /// MinimumAccess, MaximumAccess) is made against it.
        /// </summary>
        public KavSet toolConfig;
        /// <summary>
        /// Prefix for help lookups; when null, SetToolTipHelp uses the control Name instead, and
        /// SetAccessRights fills it with Name and hands it down to sub-tabs that have none.
        /// </summary>
        public string HelpSection = null;
        /// <summary>
        /// Both indexes are assigned only by SetSubDeviceIndex and stay 0 until it runs.
        /// </summary>
        private int subDeviceIndex;
        private int networkIndex;

        public int NetworkIndex
        { 
          get { return networkIndex; }
        }

        public int SubDeviceIndex
        {
            get { return subDeviceIndex; }
        }

        internal delegate void AddTab(UserTabControl NewTabPage, bool add);

        public delegate void EnableCheck();

        public delegate string CanSetTimeFunct();

        public enum AlarmType { power_fail_a, power_fail_b, satellites_low, frp_active, holdover, non_holdover, antenna_low, antenna_high, antenna_fail, redundant_eth }

        public delegate void NewSetFunct(KavSet NewData);
        /// <summary>
        /// The Set* methods below match this signature: they read the first variable of the element
        /// from NewData and show it in the first control.
        /// </summary>
        internal delegate void NewDispatcher(UserElement me, KavSet NewData, bool UpdateOnly);
        /// <summary>
        /// The Get* methods below match this signature; FetchAll makes them write a value even when
        /// the user changed nothing.
        /// </summary>
        internal delegate void NewFetcher(UserElement me, KavSet data, bool FetchAll);
        /// <summary>
        /// Shape of MyChangeFunct: the element's variable names, the baseline text and the current
        /// text.
        /// </summary>
        public delegate bool HasChanged(string name, string from, string too);
        public delegate void ParentWindowUpdate(UserTabControl control);

        internal ParentWindowUpdate WindowUpdater;
        /// <summary>
        /// Default does nothing and leaves WindowUpdater unset.
        /// </summary>
        internal virtual void SetCallbackParentWindow(ParentWindowUpdate functobecalled) { }

        /// <summary>
        /// Keys must equal the Name of the element's control, because the change handlers look
        /// elements up with the sender's Name.
        /// </summary>
        internal Dictionary<string, UserElement> MyStaticElements = new Dictionary<string, UserElement>();
        internal Dictionary<string, UserElement> MyDynamicElements = new Dictionary<string, UserElement>();
        internal List<UserTabControl> MySubTabs = new List<UserTabControl>();
        internal bool MyOfflineMode;
        /// <summary>
        /// Called without a null check by the Set* methods and by every change handler, so it has
        /// to be assigned before values are loaded or controls are edited.
        /// </summary>
        internal HasChanged MyChangeFunct;
        /// <summary>
        /// Entries that end in '.' act as prefixes and all others as exact names; GetPrintObjects
        /// applies them.
        /// </summary>
        internal List<string> MyPrintExclude = new List<string>();
        public List<string> PrintExclude { get { return MyPrintExclude; } }
        internal ToolTip MyToolTip;
        internal int MyMaxIRIG = 1;
        private bool MyEnabled;
        public virtual bool isEnabled { get { return MyEnabled; } set { MyEnabled = value; } }
        /// <summary>
        /// Guards against a second Dispose running the cleanup of the tooltip and sub-tabs again.
        /// </summary>
        private bool MyDisposed = false;

        /// <summary>
        /// Private, so outside code has to supply a KavSet through the other constructor; this one
        /// leaves toolConfig null.
        /// </summary>
        private UserTabControl() : base()
        {
            toolConfig = null;
        }

        public UserTabControl(KAV.KavSet toolConfig) : base()
        {
            this.toolConfig = toolConfig;
        }

        /// <summary>
        /// Comma-separated variable names read by CanBeVisible; null means the panel has no
        /// visibility config of its own.
        /// </summary>
        internal virtual String CanBeVisableString { get { return null; } }
        internal bool MyUsesIrig = false;
        public bool UsesIrig { get { return MyUsesIrig; } }
        public int MaxIRIG
        {
            get { return MyMaxIRIG; }
            set { MyMaxIRIG = value; }
        }

        /// <summary>
        /// Default handler does nothing; subclasses override it to react to the event.
        /// </summary>
        internal virtual void MyLastIrigDigit(object sender, EventArgs e) { }
        internal String MyName;
        public String PanelName { get { return MyName; } }

        /// <summary>
        /// Help comes from GetHelp, which is null when the panel is not yet inside a UnitWind; the
        /// overload then returns at once.
        /// </summary>
        public void SetToolTipHelp()
        {
            if (HelpSection == null)
            {
                SetToolTipHelp(Controls, Name, GetHelp());
            }
            else
            {
                SetToolTipHelp(Controls, HelpSection, GetHelp());
            }
        }

        /// <summary>
        /// Owned resources go first: the tooltip, then every sub-tab, which is disposed explicitly
        /// and then dropped from the list. Only after that does the base control run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (MyDisposed)
            {
                return;
            }

            if (MyToolTip != null) MyToolTip.Dispose();
            MyToolTip = null;

            foreach (UserTabControl c in MySubTabs)
            {
                c.Dispose();
            }
            MySubTabs.Clear();
            MyDisposed = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Walks up the Parent chain to the first UnitWind; returns null while the panel is not
        /// attached under one.
        /// </summary>
        public HelpDictionary.HelpAccessor GetHelp()
        {
            Control me = Parent;
            while (me != null && !(me is UnitWind)) me = me.Parent;
            if (me != null) return (me as UnitWind).help;
            else return null;
        }

        public ObjectMetadata GetMetadata()
        {
            Control me = Parent;
            while (me != null && !(me is UnitWind)) me = me.Parent;
            if (me != null) return (me as UnitWind).MyMetadata;
            else return null;
        }

        /// <summary>
        /// Returns null rather than an empty list when no UnitWind ancestor is found.
        /// </summary>
        public List<T> FindTabs<T>(string name = null) where T : UserTabControl
        {
            Control me = Parent;
            while (me != null && !(me is UnitWind)) me = me.Parent;
            if (me != null) return (me as UnitWind).FindTabs<T>(name);
            else return null;
        }

        /// <summary>
        /// Same ancestor walk as above; the as-cast gives null when the chain ends without a
        /// UnitWind.
        /// </summary>
        public UnitWind GetWindow()
        {
            Control me = Parent;
            while (me != null && !(me is UnitWind)) me = me.Parent;
            return (me as UnitWind);
        }

        /// <summary>
        /// Returns null when offline mode is set, when no UnitWind ancestor exists, or when its
        /// dispatcher is null or not Online. Callers must therefore check for null before sending
        /// anything.
        /// </summary>
        public Dispatcher GetDispatcher()
        {
            if (!MyOfflineMode)
            {
                Control me = Parent;
                while (me != null && !(me is UnitWind)) me = me.Parent;
                if (me != null)
                {
                    Dispatcher disp = (me as UnitWind).MyDispatcher;
                    if (disp != null && disp.Online)
                        return disp;
                    else
                        return null;
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// The flag is pushed down the whole sub-tab tree, so GetDispatcher returns null at every
        /// level while offline.
        /// </summary>
        public virtual void SetOfflineMode(bool offline)
        {
            MyOfflineMode = offline;

            foreach (UserTabControl p in MySubTabs)
            {
                p.SetOfflineMode(offline);
            }
        }

        /// <summary>
        /// Dictionary indexer: throws KeyNotFoundException if no element has that name.
        /// </summary>
        public UserElement GetStaticElement(string index)
        {
            return MyStaticElements[index];
        }

        /// <summary>
        /// Indexes the dictionary's enumeration order; ElementAt throws if index is negative or
        /// past the count.
        /// </summary>
        public UserElement GetStaticElement(int index)
        {
            return MyStaticElements.ElementAt(index).Value;
        }

        /// <summary>
        /// This is looped upon the entering of a window
        /// </summary>
        public virtual void Setup()
        {
            // Overrides should call this base so nested panels are set up too.
            foreach (UserTabControl c in MySubTabs)
            {
                c.Setup();
            }
        }

        #region Access Rights
        /// <summary>
        /// Sets up the tool tip help for this form
        /// </summary>
        /// <param name="top">this control</param>
        /// <param name="tabname">prefix to append</param>
        /// <param name="help">help structure to use</param>
        public virtual void SetToolTipHelp(System.Collections.IEnumerable top, string tabname, HelpDictionary.HelpAccessor help)
        {
            if (help == null) return;

            foreach (Control c in top)
            {
                // A nested UserTabControl and everything under it is skipped here.
                if (!(c is UserTabControl)) // cause that will assign to us anyway
                {
                    if (c.Name != null && c.Name.Length > 0)
                    {
                        // For example, tabname "Network" and a control "tbHost" give the key
                        // "Network=tbHost".
                        string context = string.Format("{0}={1}", tabname, c.Name);
                        String data = help.GetHelpForControl(context);

                        if (data != null)
                        {
                            // The ToolTip is created only when some help text is found, and
                            // Dispose releases it.
                            if (MyToolTip == null) MyToolTip = new ToolTip();
                            MyToolTip.SetToolTip(c, data);
                        }
                    }
                    // Recursion happens whether the control is named or not, so named controls
                    // inside unnamed containers still get help.
                    SetToolTipHelp(c.Controls, tabname, help);
                }
            }
        }

        /// <summary>
        /// Hook with no default behaviour; subclasses override it.
        /// </summary>
        public virtual void AdvancedOptions(bool enable)
        {
        }
        #endregion

        #region Variable Extraction
        /// <summary>
        /// Pairs each accessible variable with its element's PollSpeed, and adds the results from
        /// the sub-tabs through the HashSet union.
        /// </summary>
        public virtual HashSet<DynamicObject> GetDynamicObjects()
        {
            HashSet<DynamicObject> ret = new HashSet<DynamicObject>();

            foreach (KeyValuePair<string, UserElement> elem in MyDynamicElements)
            {
                if (elem.Value.VariableNames != null)
                {
                    foreach (String variable in elem.Value.VariableNames)
                    {
                        // "special.callback_only" is added whatever the access rights say; any
                        // other variable must pass toolConfig.Accessable.
                        if((variable == "special.callback_only") || toolConfig.Accessable(variable))
                            ret.Add(new DynamicObject(variable, elem.Value.PollSpeed));
                    }
                }
            }

            foreach (UserTabControl page in MySubTabs)
            {
                ret.UnionWith(page.GetDynamicObjects());
            }
            return ret;
        }

        /// <summary>
        /// Returns MyName, which is null until a subclass sets it.
        /// </summary>
        public override string ToString()
        {
            return MyName;
        }

        /// <summary>
        /// Notifications may arrive off the UI thread, so the update is posted with BeginInvoke.
        /// BeginInvoke needs a window handle, so values that arrive before the handle exists are
        /// dropped.
        /// </summary>
        public void OnDynamicValue(object sender, NotificationEventArgs args)
        {
            if (!IsHandleCreated) return;
            BeginInvoke((MethodInvoker)(() => SetDynamicValues(args.values)));
        }

        /// <summary>
        /// Dynamic elements always get UpdateOnly false, so each poll also resets their OldValue
        /// baseline.
        /// </summary>
        public virtual void SetDynamicValues(KavSet NewData)
        {
            if (NewData == null) return;
            foreach (KeyValuePair<string, UserElement> elem in MyDynamicElements)
            {
                elem.Value.Dispatch(NewData, false);
            }
            foreach (UserTabControl page in MySubTabs)
            {
                page.SetDynamicValues(NewData);
            }
        }

        /// <summary>
        /// Each element's Fetch adds its value to data; with FetchAll false the Get* methods add
        /// only values that differ from OldValue.
        /// </summary>
        public virtual void GetStaticValues(KAV.KavSet data, bool FetchAll)
        {
            foreach (KeyValuePair<string, UserElement> elem in MyStaticElements)
            {
                elem.Value.Fetch(data, FetchAll);
            }
            foreach (UserTabControl page in MySubTabs)
            {
                page.GetStaticValues(data, FetchAll);
            }
        }

        /// <summary>
        /// With UpdateOnly false the Set* methods store the incoming value as the new OldValue
        /// baseline. With true only the control changes, and a value that differs from the kept
        /// baseline is sent back on the next fetch.
        /// </summary>
        public virtual void SetStaticValues(KavSet NewData, bool UpdateOnly)
        {
            if (NewData == null) return;
            foreach (KeyValuePair<string, UserElement> elem in MyStaticElements)
            {
                elem.Value.Dispatch(NewData, UpdateOnly);
            }
            foreach (UserTabControl page in MySubTabs)
            {
                page.SetStaticValues(NewData, UpdateOnly);
            }
        }

        public virtual void GetAdditionalPrintConfig(KAV.KavSet config)
        {

        }

        /// <summary>
        /// For example, the exclude entry "gps." removes every name whose WithIndex form starts
        /// with "gps.", while "gps.mode" removes only an exact match.
        /// </summary>
        public virtual List<string> GetPrintObjects()
        {
            List<string> ret = GetStaticObjects().ToList<string>();
            foreach (string ex in MyPrintExclude)
            {
                if (ex.Last<char>() == '.')
                {
                    ret.RemoveAll((x) => { return (new ObjectName(x).WithIndex.StartsWith(ex)); });
                }
                else
                {
                    ret.RemoveAll((x) => { return (new ObjectName(x).WithIndex.Equals(ex)); });
                }
            }
            return ret;
        }

        /// <summary>
        /// Only variables that toolConfig reports as Accessable are included; the sub-tab results
        /// are merged into the same set.
        /// </summary>
        public virtual HashSet<string> GetStaticObjects()
        {
            HashSet<string> ret = new HashSet<string>();

            foreach (KeyValuePair<string, UserElement> elem in MyStaticElements)
            {
                if (elem.Value.VariableNames != null)
                {
                    foreach (String variable in elem.Value.VariableNames)
                    {
                        if (toolConfig.Accessable(variable) && !ret.Contains(variable))
                            ret.Add(variable);
                    }
                }
            }

            foreach (UserTabControl page in MySubTabs)
            {
                ret.UnionWith(page.GetStaticObjects());
            }
            return ret;
        }

        /// <summary>
        /// HelpSection is defaulted to Name before the loop, so sub-tabs without their own section
        /// inherit this panel's section.
        /// </summary>
        public virtual void SetAccessRights()
        {
            if (HelpSection == null)
            {
                HelpSection = Name;
            }

            foreach (KeyValuePair<string, UserElement> elem in MyDynamicElements)
            {
                // Each variable of an element gets its own rights, so one element can mix
                // read-only and read-write names.
                foreach (string var in elem.Value.VariableNames)
                    elem.Value.SetAccessRights(var, toolConfig.Access(var));
            }
            foreach (KeyValuePair<string, UserElement> elem in MyStaticElements)
            {
                foreach (string var in elem.Value.VariableNames)
                    elem.Value.SetAccessRights(var, toolConfig.Access(var));
            }
            foreach (UserTabControl page in MySubTabs)
            {
                if (page.HelpSection == null)
                {
                    page.HelpSection = HelpSection;
                }
                page.SetAccessRights();
            }
        }

        /// <summary>
        /// This gets called to see if that tab should be part of the list for selections on
        /// what to show. The default behavour is to return NULL if there is no config for
        /// the class - then it is handled somewhere else.
        /// </summary>
        /// <returns></returns>
        public virtual KAV.KavSet CanBeVisible()
        {
            // For example, "a,b" gives a set with keys a and b, each holding null; the names are
            // not trimmed, so spaces after the commas stay part of the keys.
            if (CanBeVisableString == null)
                return null;
            KAV.KavSet ret = new KavSet();
            foreach (string variable in CanBeVisableString.Split(','))
            {
                ret.Set(variable, null);
            }
            return ret;
        }

        /// <summary>
        /// All UserTabControls except this one has some sort of UI. Otherwise the UI
        /// will show an additional tab beside the Parents, which will then probably be empty.
        /// </summary>
        /// <returns></returns>
        public virtual bool HasUI()
        {
            // Default for every panel; override it to return false for a panel that has no UI of
            // its own.
            return true;
        }

        /// <summary>
        /// This returns true if the control can show any information - in so saying it checks the access rights of dynamic objects and static objects. Some objects are ignored by this function - such as AllDone (from a Dispatcher.BulkGet()). The function will stop looking as soon as it finds an object that has a minimum access >0.
        /// </summary>
        /// <returns></returns>
        public virtual bool CanShow()
        {
            // Only this panel's own elements are checked here; sub-tabs are not consulted.
            foreach (KeyValuePair<string, UserElement> elem in MyDynamicElements)
            {
                if (elem.Key != "AllDone" && toolConfig.MinimumAccess(elem.Value.VariableNames) > KavElement.AccessType.None)
                    return true;
            }
            foreach (KeyValuePair<string, UserElement> elem in MyStaticElements)
            {
                if (elem.Key != "AllDone" && toolConfig.MinimumAccess(elem.Value.VariableNames) > KavElement.AccessType.None)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Called when the Access Rights are known so that fields and labels may be present or not present
        /// </summary>
        public virtual void CheckFieldAvailability(bool ShowStatic)
        {
            // Dynamic elements stay visible if any one variable is accessible (MaximumAccess),
            // while static elements need every variable accessible (MinimumAccess). AccessType
            // values are compared by their enum order.
            Dictionary<string, UserElement> remove = new Dictionary<string, UserElement>();
            foreach (KeyValuePair<string, UserElement> elem in MyDynamicElements)
            {
                bool visable = toolConfig.MaximumAccess(elem.Value.VariableNames) > KavElement.AccessType.None;
                // Elements to drop are collected first and removed after the loop, because
                // removing from a Dictionary while enumerating it throws. "AllDone" is never
                // removed, though its controls are still hidden.
                if (!visable && elem.Key != "AllDone") remove.Add(elem.Key, elem.Value);
                if (elem.Value.Controls != null && elem.Value.Controls.Count() > 0)
                {
                    foreach (var c in elem.Value.Controls)
                        if (c != null)
                        {
                            c.Visible = visable;
                            c.Enabled = visable;
                        }
                }
            }
            foreach (KeyValuePair<string, UserElement> a in remove)
            {
                MyDynamicElements.Remove(a.Key);
            }
            // The same dictionary is reused to collect static elements.
            remove.Clear();

            foreach (KeyValuePair<string, UserElement> elem in MyStaticElements)
            {
                // Static elements with no control list are neither hidden nor removed.
                if (elem.Value.Controls != null)
                {
                    var minAccess = toolConfig.MinimumAccess(elem.Value.VariableNames);

                    if (minAccess == KavElement.AccessType.None)
                        remove.Add(elem.Key, elem.Value);
                    if (elem.Value.Controls.Count() > 0) 
                    {
                        foreach (var c in elem.Value.Controls)
                        {
                            if (c != null)
                            {
                                c.Visible = (minAccess > KavElement.AccessType.None);
                                // With ShowStatic, any readable control is enabled; otherwise only
                                // ReadWrite controls are enabled, so read-only fields show but
                                // cannot be edited.
                                if (ShowStatic) c.Enabled = (minAccess > KavElement.AccessType.None);
                                else c.Enabled = (minAccess == KavElement.AccessType.ReadWrite);
                            }
                        }
                    }
                }
            }
            foreach (KeyValuePair<string, UserElement> a in remove)
            {
                MyStaticElements.Remove(a.Key);
            }

            foreach (UserTabControl page in MySubTabs)
            {
                page.CheckFieldAvailability(ShowStatic);
            }
        }
        #endregion

        #region CheckBox
        /// <summary>
        /// Reads the first variable into the first control, which must be a CheckBox. Any failure
        /// in the cast, the conversion or the change callback is swallowed, and the remaining steps
        /// are skipped.
        /// </summary>
        internal virtual void SetBool(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ValueEntry;
            if (NewData.TryGetValue(me.VariableNames.First(), out ValueEntry))
            {
                CheckBox cb = (CheckBox)me.Controls.First();
                try
                {
                    bool value = ValueEntry.Bool;
                    // A full load makes the device value the baseline, so the change report that
                    // follows has equal old and new text.
                    if (!UpdateOnly) me.OldValue = value.ToString();
                    cb.Checked = value;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, cb.Checked.ToString());
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Only exact CheckBox or RadioButton types are read, because the check compares GetType;
        /// any other control, including a subclass, reads as false.
        /// </summary>
        internal virtual void GetBool(UserElement me, KavSet data, bool FetchAll)
        {
            bool value = false;
            if (me.Controls.First().GetType() == typeof(CheckBox))
                value = ((CheckBox)me.Controls.First()).Checked;
            else if (me.Controls.First().GetType() == typeof(RadioButton))
                value = ((RadioButton)me.Controls.First()).Checked;

            // For example, OldValue "True" with the box now unchecked gives "False", which
            // differs, so false is written. A null OldValue means nothing was ever loaded, and
            // only FetchAll writes then.
            if (FetchAll || (me.OldValue != null && me.OldValue != value.ToString())) data.Set(me.VariableNames.First(), value);
        }

        /// <summary>
        /// Returns quietly while there are no static elements.
        /// </summary>
        internal virtual void cbCheckedChanged(object sender, EventArgs e)
        {
            CheckBox b = (CheckBox)sender;
            if (MyStaticElements.Count == 0) return;
            UserElement me = MyStaticElements[b.Name];
            // The first change without a baseline stores the opposite of the new state, which is
            // the state before the click.
            if (me.OldValue == null)
                me.OldValue = (!b.Checked).ToString();
            MyChangeFunct(me.GetVariableNames, me.OldValue, b.Checked.ToString());
        }

        /// <summary>
        /// The box shows the inverse of the device flag: a device true appears unchecked. OldValue
        /// holds the displayed value, so GetInvertedBool can compare it with Checked directly.
        /// </summary>
        public void SetInvertedBool(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ValueEntry;
            if (NewData.TryGetValue(me.VariableNames.First(), out ValueEntry))
            {
                CheckBox display = (CheckBox)me.Controls.First();
                try
                {
                    bool value = !ValueEntry.Bool;

                    if (!UpdateOnly) me.OldValue = value.ToString();
                    display.Checked = value;

                    MyChangeFunct(me.GetVariableNames, me.OldValue, display.Checked.ToString());
                }
                catch
                { }
            }
        }

        public void GetInvertedBool(UserElement me, KavSet data, bool FetchAll)
        {
            var cb = (CheckBox)me.Controls.First();
            // The inverse of the displayed state is written back, so the device receives its own
            // sense of the flag.
            if (FetchAll || (me.OldValue != null && me.OldValue != cb.Checked.ToString())) data.Set(me.VariableNames.First(), !cb.Checked);
        }
        #endregion

        #region Grouped ConfigPanel

        /// <summary>
        /// Maps the sub-device index to a network index. For example, a product with a single port
        /// key 2 and index 0 gives networkIndex 2; otherwise networkIndex equals index. Variable
        /// names of every element and every sub-tab are then rewritten with index.
        /// </summary>
        public virtual void SetSubDeviceIndex(KavSet config, int index)
        {
            Dictionary< int, string> indexes = SpecificProduct.GetProductInfo(config).GetNetworkPortNames();

            subDeviceIndex = index;

            if (subDeviceIndex == 0 && indexes.Keys.Count == 1)
                networkIndex = indexes.Keys.First();
            else
                networkIndex = subDeviceIndex;
            
            foreach (KeyValuePair<string, UserElement> page in MyDynamicElements)
            {
                UpdateObjectsWithSubDeviceIndex(page, index);
            }
            foreach (KeyValuePair<string, UserElement> page in MyStaticElements)
            {
                UpdateObjectsWithSubDeviceIndex(page, index);
            }
            foreach (UserTabControl page in MySubTabs)
            {
                page.SetSubDeviceIndex(config, index);
            }
        }

        /// <summary>
        /// Changes the VariableNames array in place, replacing each entry with its ObjectName(name,
        /// index).Full form; elements with no names are left alone.
        /// </summary>
        internal virtual void UpdateObjectsWithSubDeviceIndex(KeyValuePair<string, UserElement> work, int index)
        {
            if (work.Value.VariableNames != null)
            {
                for (int count = 0; count < work.Value.VariableNames.Length; count++)
                {
                    work.Value.VariableNames[count] = new ObjectName(work.Value.VariableNames[count], index).Full;
                }
            }
        }

        /// <summary>
        /// The first control is the CheckBox; every further control in the element is shown only
        /// while the box is checked.
        /// </summary>
        internal virtual void SetGroupedBool(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ValueEntry;
            if (NewData.TryGetValue(me.VariableNames.First(), out ValueEntry))
            {
                CheckBox cb = (CheckBox)me.Controls.First();
                try
                {
                    bool value = ValueEntry.Bool;
                    if (!UpdateOnly) me.OldValue = value.ToString();
                    cb.Checked = value;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, cb.Checked.ToString());
                    // Starts at 1 so the CheckBox itself stays visible.
                    for (int count = 1; count < me.Controls.Count(); count++)
                    {
                        me.Controls[count].Visible = value;
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Applies the same visibility rule on user clicks as SetGroupedBool does on loaded values.
        /// </summary>
        internal virtual void cbGrouped_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox b = (CheckBox)sender;
            if (MyStaticElements.Count == 0) return;
            UserElement me = MyStaticElements[b.Name];
            for (int count = 1; count < me.Controls.Count(); count++)
            {
                me.Controls[count].Visible = b.Checked;
            }
            // Without a baseline, OldValue takes the new checked state, so the first report has
            // equal old and new values.
            if (me.OldValue == null)
                me.OldValue = (b.Checked).ToString();
            MyChangeFunct(me.GetVariableNames, me.OldValue, b.Checked.ToString());
        }
        #endregion

        #region IPAddress Control
        /// <summary>
        /// The baseline is the device address as text; GetIPAddress compares it with the control's
        /// ToString text to detect an edit.
        /// </summary>
        internal void SetIPAddress(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ValueEntry;
            if (NewData.TryGetValue(me.VariableNames.First(), out ValueEntry))
            {
                IPAddressControlLib.IPAddressControl ip = (IPAddressControlLib.IPAddressControl)me.Controls.First();
                try
                {
                    if (!UpdateOnly) me.OldValue = ValueEntry.IPv4.ToString();
                    ip.SetAddressBytes(ValueEntry.IPv4.GetAddressBytes());
                    MyChangeFunct(me.GetVariableNames, me.OldValue, ip.ToString());
                }
                catch
                { }
            }
        }

        internal void GetIPAddress(UserElement me, KavSet data, bool FetchAll)
        {
            var ip = (IPAddressControlLib.IPAddressControl)me.Controls.First();
            // Sends the raw address bytes rather than the text.
            if (FetchAll || (me.OldValue != null && me.OldValue != ip.ToString())) data.Set(me.VariableNames.First(), ip.GetAddressBytes());
        }

        /// <summary>
        /// The baseline taken on the first click is the current text, so the first report carries
        /// equal values.
        /// </summary>
        internal virtual void acIpAddress_Click(object sender, EventArgs e)
        {
            IPAddressControlLib.IPAddressControl c = (IPAddressControlLib.IPAddressControl)sender;

            UserElement me = MyStaticElements[c.Name];
            if (me.OldValue == null)
                me.OldValue = c.ToString();
            MyChangeFunct(me.GetVariableNames, me.OldValue, c.ToString());
        }
        #endregion

        #region TextBox
        /// <summary>
        /// The text is applied through the ControlText extension, and the change report then reads
        /// back the control's own Text.
        /// </summary>
        internal virtual void SetText(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ValueEntry;
            if (NewData.TryGetValue(me.VariableNames.First(), out ValueEntry))
            {
                try
                {
                    string value = ValueEntry.String;
                    if (!UpdateOnly) me.OldValue = value;
                    me.Controls.First().ControlText(value);
                    MyChangeFunct(me.GetVariableNames, me.OldValue, me.Controls.First().Text);
                }
                catch
                { }
            }
        }

        internal void GetText(UserElement me, KavSet data, bool FetchAll)
        {
            // Without FetchAll, text is sent only when the element has a control, a baseline
            // exists and the current text differs from it.
            if (FetchAll || (me.Controls.Count() > 0 && me.OldValue != null && me.OldValue != me.Controls.First().Text)) data.Set(me.VariableNames.First(), me.Controls.First().Text);
        }

        /// <summary>
        /// Used by any control with a Text; the baseline recorded on the first change is the text
        /// after that change.
        /// </summary>
        internal virtual void ctrlTextChanged(object sender, EventArgs e)
        {
            Control b = (Control)sender;
            if (MyStaticElements.Count == 0) return;
            UserElement me = MyStaticElements[b.Name];
            if (me.OldValue == null)
                me.OldValue = b.Text;
            MyChangeFunct(me.GetVariableNames, me.OldValue, b.Text);
        }
        #endregion

        #region Numeric
        /// <summary>
        /// Out-of-range values are clamped before display. For example, with Minimum 0 and Maximum
        /// 100, a device value of 250 shows as 100.
        /// </summary>
        internal virtual void SetNumeric(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ValueEntry;
            if (NewData.TryGetValue(me.VariableNames.First(), out ValueEntry))
            {
                try
                {
                    Int64 value = ValueEntry.Int64;
                    NumericUpDown nud = (NumericUpDown)me.Controls.First();
                    if (value < nud.Minimum) value = (Int64)nud.Minimum;
                    else if (value > nud.Maximum) value = (Int64)nud.Maximum;
                    // The baseline is the clamped value, so a clamped display is not later sent
                    // back as a user edit.
                    if (!UpdateOnly) me.OldValue = value.ToString();
                    nud.Value = value;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, nud.Value.ToString());
                }
                catch
                { }
            }
        }

        internal virtual void GetNumeric(UserElement me, KavSet data, bool FetchAll)
        {
            var nud = (NumericUpDown)me.Controls.First();

            // The decimal Value is cast to Int64, which drops any fractional part.
            if (FetchAll || (me.OldValue != null && me.OldValue != nud.Value.ToString())) data.Set(me.VariableNames.First(), (Int64)nud.Value);
        }

        internal virtual void nudValueChanged(object sender, EventArgs e)
        {
            NumericUpDown b = (NumericUpDown)sender;
            if (MyStaticElements.Count == 0) return;
            UserElement me = MyStaticElements[b.Name];
            if (me.OldValue == null)
                me.OldValue = b.Text;
            // The baseline comes from the control's Text, while the reported new value comes from
            // Value.
            MyChangeFunct(me.GetVariableNames, me.OldValue, b.Value.ToString());
        }
        #endregion

        #region ComboBox
        /// <summary>
        /// Assumes Combo Box is 1,2,3,....,n and is zero indexed
        /// </summary>
        internal void SetComboBoxInt(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ValueEntry;
            if (NewData.TryGetValue(me.VariableNames.First(), out ValueEntry))
            {
                try
                {
                    int value = ValueEntry.Int32;
                    ComboBox cb = (ComboBox)me.Controls.First();
                    int min = 1, max = cb.Items.Count;
                    if (value > max) value = max;
                    else if (value < min) value = min;
                    if (!UpdateOnly) me.OldValue = cb.Items[value - 1].ToString();
                    cb.SelectedIndex = value - 1;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, cb.Text);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Writes SelectedIndex + 1, so index 2 sends 3, which reverses SetComboBoxInt.
        /// </summary>
        internal void GetComboBoxInt(UserElement me, KavSet data, bool FetchAll)
        {
            var b = (ComboBox)me.Controls.First();
            if (b.SelectedIndex == -1)
            {
                // With no selection only FetchAll writes anything: 0, stored under the ComboBox's
                // Name.
                if (FetchAll) data.Set(b.Name, 0);
            }
            else
            {
                if (FetchAll || (me.OldValue != null && me.OldValue != b.Text)) data.Set(me.VariableNames.First(), b.SelectedIndex + 1);
            }
        }

        /// <summary>
        /// Uses the full item range, so the device value maps straight onto the item index.
        /// </summary>
        internal void SetComboBox(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            SetComboBox(me, NewData, UpdateOnly, 0, ((ComboBox)me.Controls.First()).Items.Count - 1);
        }

        /// <summary>
        /// Clamps the value to MinValue..MaxValue and uses it directly as SelectedIndex; the
        /// baseline is that item's text.
        /// </summary>
        internal void SetComboBox(UserElement me, KavSet NewData, bool UpdateOnly, int MinValue, int MaxValue)
        {
            KavElement ValueEntry;
            if (NewData.TryGetValue(me.VariableNames.First(), out ValueEntry))
            {
                try
                {
                    int value = ValueEntry.Int32;
                    if (value > MaxValue) value = MaxValue;
                    else if (value < MinValue) value = MinValue;
                    ComboBox cb = (ComboBox)me.Controls.First();
                    if (!UpdateOnly) me.OldValue = cb.Items[value].ToString();
                    cb.SelectedIndex = value;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, cb.Text);
                }
                catch
                { }
            }
        }

        internal void GetComboBox(UserElement me, KavSet data, bool FetchAll)
        {
            var b = (ComboBox)me.Controls.First();
            if (b.SelectedIndex == -1)
            {
                // With no selection only FetchAll writes anything: 0, stored under the ComboBox's
                // Name.
                if (FetchAll) data.Set(b.Name, 0);
            }
            else
            {
                // Edits are detected by comparing item text, while the value sent is the index.
                if (FetchAll || (me.OldValue != null && me.OldValue != b.Text)) data.Set(me.VariableNames.First(), b.SelectedIndex);
            }
        }

        /// <summary>
        /// Combos that are not registered as static elements are ignored, which also covers
        /// elements removed by CheckFieldAvailability.
        /// </summary>
        internal virtual void cbSelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox b = (ComboBox)sender;
            if (MyStaticElements.Count == 0 || !MyStaticElements.ContainsKey(b.Name)) return;
            UserElement me = MyStaticElements[b.Name];
            if (me.OldValue == null)
                me.OldValue = b.Text;
            MyChangeFunct(me.GetVariableNames, me.OldValue, b.Text);
        }
        #endregion

        #region ComboBoxBool
        /// <summary>
        /// Item 0 stands for false and item 1 for true; a list with fewer than two items throws on
        /// Items[value], and the catch absorbs it.
        /// </summary>
        internal void SetComboBool(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ValueEntry;
            if (NewData.TryGetValue(me.VariableNames.First(), out ValueEntry))
            {
                try
                {
                    int value = (ValueEntry.Bool ? 1 : 0);
                    ComboBox cb = (ComboBox)me.Controls.First();
                    if (!UpdateOnly) me.OldValue = cb.Items[value].ToString();
                    cb.SelectedIndex = value;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, cb.Text);
                }
                catch
                { }
            }
        }

        internal void GetComboBool(UserElement me, KavSet data, bool FetchAll)
        {
            var b = (ComboBox)me.Controls.First();
            if (b.SelectedIndex == -1)
            {
                if (FetchAll) data.Set(me.VariableNames.First(), false);
            }
            else
            {
                // Only index 1 means true; any other selected index is sent as false.
                if (FetchAll || (me.OldValue != null && me.OldValue != b.Text)) data.Set(me.VariableNames.First(), b.SelectedIndex == 1);
            }
        }
        #endregion
        #region LogComboBox

        /// <summary>
        /// The baseline is the text LogComboBox.GetString returns for the value; GetLogComboBox
        /// compares it with the control's Text.
        /// </summary>
        internal virtual void SetLogComboBox(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement ValueEntry;
            if (NewData.TryGetValue(me.VariableNames.First(), out ValueEntry))
            {
                try
                {
                    int value = ValueEntry.Int32;
                    LogComboBox lcb = (LogComboBox)me.Controls.First();
                    if (!UpdateOnly) me.OldValue = lcb.GetString(value);
                    lcb.Value = value;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, lcb.Text);
                }
                catch
                { }
            }
        }

        internal virtual void GetLogComboBox(UserElement me, KavSet data, bool FetchAll)
        {
            var lcb = (LogComboBox)me.Controls.First();
            // Edits are detected by text, while the value sent is the control's Value property.
            if (FetchAll || (me.OldValue != null && me.OldValue != lcb.Text)) data.Set(me.VariableNames.First(), lcb.Value);
        }
        #endregion

        /// <summary>
        /// Gives the control the Name "UserTabControl".
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "UserTabControl";
        }

    }
}
