using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ApplicationBranding;
using Comms;
using KAV;
using ResHelpers;
using Solrenor.Windows;
using ValvaVia;

namespace Solrenor.UnitWindow
{
    /// <summary>
    /// The editor of one clock: a page for each top-level tab the clock's config can show, with
    /// Apply, Refresh and Close. Online (with a Dispatcher) the tabs' dynamic objects are polled
    /// and changes are applied with Dispatcher.Set; offline (no Dispatcher) changes are kept in
    /// the config only.
    /// </summary>
    partial class UnitWind : Form
    {
        public Dispatcher MyDispatcher;
        public ObjectMetadata MyMetadata;
        public HelpDictionary.HelpAccessor help;

        /// <summary>Set when the clock's settings must be read afresh (after a factory reset).</summary>
        public bool RequireRefresh { get; set; }

        private readonly KavSet config;
        private readonly Action<int> progress;
        private GPSDataLogger dataLogger;
        private SubscriptionManager subscriptions;
        private readonly List<UserTabControl> tabs = new List<UserTabControl>();
        /// <summary>Names (as the tabs report them) whose shown value differs from the clock's.</summary>
        private readonly HashSet<string> changes = new HashSet<string>();

        private TabControl tcTabs;
        private FlowLayoutPanel layoutButtons;
        private Button bApply;
        private Button bRefresh;
        private Button bClose;

        public UnitWind(Dispatcher dispatcher, KavSet config, Action<int> progress)
        {
            MyDispatcher = dispatcher;
            MyMetadata = Program.MyMetadata;
            help = new HelpDictionary.HelpAccessor(Program.MyHelpDict);
            this.config = config;
            this.progress = progress;

            InitializeComponent();
            add_file_buttons();
            Icon = Branding.WindowIcon;
            Text = String.Format("{0} - {1}", UnitIdentifier(config),
                dispatcher != null ? dispatcher.ConnectionInfo.RemoteAddress : R.S("window.unit.offline", "Offline"));

            if (dispatcher != null)
            {
                dispatcher.Associate(this);
                dispatcher.Notification += Dispatcher_Notification;
            }

            build_tabs();
        }

        /// <summary>
        /// Names the unit in reports: its unit name, else its model, else its serial number.
        /// </summary>
        public static string UnitIdentifier(KavSet config)
        {
            foreach (string key in new string[] { "system.unitname", "system.model", "system.serial_number" })
            {
                KavElement e;
                if (config.TryGetValue(key, out e) && e.IsSet() && !String.IsNullOrWhiteSpace(e.String))
                {
                    return e.String;
                }
            }
            return R.S("default.clock_name", "Clock");
        }

        public List<T> FindTabs<T>(string name = null) where T : UserTabControl
        {
            List<T> found = new List<T>();
            Stack<UserTabControl> todo = new Stack<UserTabControl>(tabs);
            while (todo.Count > 0)
            {
                UserTabControl tab = todo.Pop();
                if (tab is T && (name == null || tab.Name == name || tab.PanelName == name))
                {
                    found.Add((T)tab);
                }
                foreach (UserTabControl sub in tab.MySubTabs)
                {
                    todo.Push(sub);
                }
            }
            return found;
        }

        /// <summary>
        /// True when the window may close: nothing is left unapplied, or the user lets it go.
        /// </summary>
        public bool CanClose()
        {
            if (changes.Count == 0)
            {
                return true;
            }

            if (CommonForms.frmSimpleMessage.Show(SystemIcons.Warning,
                R.S("window.unit.unapplied.heading", "Unapplied Changes"),
                String.Format(R.S("window.unit.unapplied.message", "{0} has changes that were not applied.\nClose and lose them?"), UnitIdentifier(config)).Replace("\n", Environment.NewLine),
                R.S("button.close", "Close"),
                R.S("button.cancel", "Cancel")) == DialogResult.Yes)
            {
                changes.Clear();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the settings again (GetAll online) and shows them, dropping unapplied edits. A
        /// full refresh builds the tabs anew.
        /// </summary>
        public void refresh_settings(bool full)
        {
            if (MyDispatcher != null)
            {
                KavSet fresh = new KavSet();
                Result res = run_with_progress(R.S("window.unit.refresh.heading", "Refresh"),
                    R.S("window.unit.refresh.message", "Reading settings from the clock"),
                    () => MyDispatcher.GetAll(fresh));
                if (res != Result.OK)
                {
                    show_error(R.S("window.unit.refresh.failed", "Unable to read the settings from the clock."));
                    return;
                }
                // Kept in place: the tabs hold this set.
                config.Set(fresh, false);
            }

            if (full)
            {
                build_tabs();
            }
            else
            {
                foreach (UserTabControl tab in tabs)
                {
                    tab.SetStaticValues(config, false);
                }
            }

            RequireRefresh = false;
            changes.Clear();
            update_buttons();
        }

        private void build_tabs()
        {
            tcTabs.SuspendLayout();
            if (MyDispatcher != null && tabs.Count > 0)
            {
                // Drops this window's polls; a stand-in user keeps the dispatcher from
                // seeing no users meanwhile.
                object keep = new object();
                MyDispatcher.Associate(keep);
                MyDispatcher.Disassociate(this);
                MyDispatcher.Associate(this);
                MyDispatcher.Disassociate(keep);
            }
            tcTabs.TabPages.Clear();
            foreach (UserTabControl tab in tabs)
            {
                tab.Dispose();
            }
            tabs.Clear();
            changes.Clear();

            KavElement maxSats;
            dataLogger = new GPSDataLogger(config.TryGetValue("MaxSats", out maxSats) && maxSats.IsSet() ? maxSats.Int32 : 14);
            subscriptions = new SubscriptionManager("SubscriptionManager", config, HasChanged);

            add_tab(() => new NetworkTab(R.S("unit_window.tab.network", "Network"), config, HasChanged, subscriptions));
            add_tab(() => new PortsTab(R.S("unit_window.tab.ports", "Ports"), config, HasChanged));
            add_tab(() => new AlarmConfigTab(R.S("unit_window.tab.alarms", "Alarms"), config, HasChanged, subscriptions));
            // After the tabs that list the subscriptions, so they see its first values.
            add_tab(() => subscriptions);
            add_tab(() => new GpsTab(R.S("tab_name.gps", "GPS"), config, dataLogger, HasChanged));
            add_tab(() => new UserTab(R.S("unit_window.tab.users", "Users"), config, HasChanged));
            add_tab(() => new AccessTabView(R.S("unit_window.tab.access", "Access"), config, HasChanged, help));
            add_tab(() => new MaintenanceTab(R.S("unit_window.tab.maintenance", "Maintenance"), config, HasChanged));
            add_tab(() => new BpaTab(R.S("unit_window.tab.bpa", "BPA"), config, HasChanged));

            tcTabs.ResumeLayout();

            if (tcTabs.TabPages.Count > 0)
            {
                tcTabs.SelectedIndex = 0;
                (tcTabs.TabPages[0].Tag as UserTabControl).Setup();
            }

            subscribe();
            update_buttons();
        }

        /// <summary>
        /// Creates a tab and, if the clock's config can show it, gives it a page.
        /// </summary>
        private void add_tab(Func<UserTabControl> create)
        {
            UserTabControl tab = create();

            tab.SetOfflineMode(MyDispatcher == null);
            tabs.Add(tab);

            // A tab that this clock doesn't have is not Enabled, so the print leaves it out.
            tab.Enabled = !tab.HasUI() || can_be_visible(tab);
            if (tab.HasUI() && tab.Enabled)
            {
                TabPage page = new TabPage(tab.PanelName);
                page.Name = tab.GetType().Name;
                page.Tag = tab;
                page.BackColor = Color.White;
                tab.Dock = DockStyle.Fill;
                page.Controls.Add(tab);
                tab.BaseTabPage = page;
                tcTabs.TabPages.Add(page);
                tab.SetToolTipHelp();
            }

            tab.SetStaticValues(config, false);
        }

        /// <summary>
        /// A tab is shown when one of the objects its CanBeVisible names (if it names any) is in
        /// the config and readable, and the tab has something to show.
        /// </summary>
        private bool can_be_visible(UserTabControl tab)
        {
            KavSet needed = tab.CanBeVisible();
            if (needed != null && !needed.Keys.Any(k => config.Accessable(k)))
            {
                return false;
            }
            return tab.CanShow();
        }

        /// <summary>Polls the tabs' dynamic objects: Fast ones each second, the rest slowly.</summary>
        private void subscribe()
        {
            if (MyDispatcher == null)
            {
                return;
            }

            List<DynamicObject> objects = tabs.Where(t => t.BaseTabPage != null || !t.HasUI()).SelectMany(t => t.GetDynamicObjects()).ToList();
            List<string> fast = objects.Where(o => o.pollSpeed == UserElement.pollSpeed.Fast).Select(o => o.name).Distinct().ToList();
            List<string> slow = objects.Select(o => o.name).Distinct().Where(n => !fast.Contains(n)).ToList();

            if (slow.Count > 0)
            {
                MyDispatcher.Subscribe(this, slow, false);
            }
            if (fast.Count > 0)
            {
                MyDispatcher.Subscribe(this, fast, true);
            }
        }

        private void Dispatcher_Notification(object sender, NotificationEventArgs args)
        {
            // Raised on a pool thread; the tabs pass the values on to the UI thread.
            foreach (UserTabControl tab in tabs.ToList())
            {
                try
                {
                    tab.OnDynamicValue(sender, args);
                }
                catch (InvalidOperationException)
                {
                    // The window is closing.
                }
            }
        }

        /// <summary>Change callback of every tab: tracks which shown values differ from the clock's.</summary>
        private bool HasChanged(string name, string from, string too)
        {
            bool changed = (from != null && from != too);
            if (changed)
            {
                changes.Add(name);
            }
            else
            {
                changes.Remove(name);
            }
            update_buttons();
            return changed;
        }

        private void update_buttons()
        {
            bApply.Enabled = changes.Count > 0;
            bApply.BackColor = bApply.Enabled ? Branding.ColorBrand : Color.LightGray;
        }

        private void bApply_Click(object sender, EventArgs e)
        {
            // The editors change a copy of the clock's values, so a key that packs several
            // ports (output.suppressible_outputs) keeps the bits of the ports not edited.
            KavSet edited = new KavSet();
            edited.Set(config, false);
            foreach (UserTabControl tab in tabs)
            {
                tab.GetStaticValues(edited, false);
            }

            // Each changed value goes out with the type, access and tag the config has for it.
            KavSet send = new KavSet();
            foreach (KeyValuePair<string, KavElement> kv in edited)
            {
                KavElement current;
                if (config.TryGetValue(kv.Key, out current))
                {
                    if (current.SameValue(kv.Value)) continue;
                    send.Set(kv.Key, current);
                    send.Set(kv.Key, kv.Value.Value);
                }
                else
                {
                    send.Set(kv.Key, kv.Value);
                }
            }

            if (review_changes(ref send))
            {
                send_changes(send);
            }
        }

        private void send_changes(KavSet send)
        {
            if (send.Count > 0 && MyDispatcher != null)
            {
                // New user passwords go out as the clock's key changes.
                if (send.Keys.Any(k => k.StartsWith("user.admin.")))
                {
                    Solrenor.Config.ConfigHelpers.pre_store_processing(config, send);
                }
                Result res = run_with_progress(R.S("window.unit.apply.heading", "Apply"),
                    R.S("window.unit.apply.message", "Sending changes to the clock"),
                    () => MyDispatcher.Set(send));
                if (res != Result.OK)
                {
                    show_error(String.Format(R.S("window.unit.apply.failed", "The clock did not accept the changes ({0})."), res));
                    return;
                }
            }

            config.Set(send, false);
            // Offline, the flag sub-keys set their bit-mask object's value, as a clock does.
            if (MyDispatcher == null)
            {
                foreach (KeyValuePair<string, KavElement> kv in config.Where(x => x.Value.Constraints is KavBitMaskConstraints))
                {
                    ((KavBitMaskConstraints)kv.Value.Constraints).update_value(config, kv.Key, send);
                }
            }
            foreach (UserTabControl tab in tabs)
            {
                tab.SetStaticValues(config, false);
            }
            changes.Clear();
            update_buttons();
        }

        private void bRefresh_Click(object sender, EventArgs e)
        {
            if (changes.Count == 0 || CanClose())
            {
                refresh_settings(RequireRefresh);
            }
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void tcTabs_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPage != null)
            {
                (e.TabPage.Tag as UserTabControl).Setup();
            }
        }

        private void UnitWind_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!CanClose())
            {
                e.Cancel = true;
            }
        }

        private void UnitWind_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (MyDispatcher != null)
            {
                MyDispatcher.Notification -= Dispatcher_Notification;
                MyDispatcher.Disassociate(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Tabs without a page (and the subscription manager) are not child controls.
                foreach (UserTabControl tab in tabs)
                {
                    tab.Dispose();
                }
                tabs.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs a dispatcher call off the UI thread behind a cancellable progress window and
        /// returns its result.
        /// </summary>
        private Result run_with_progress(string title, string text, Func<Task<Result>> call)
        {
            Result res = Result.CANCELLED;
            using (CommsActionInProgress wnd = new CommsActionInProgress(MyDispatcher, title, text))
            {
                Task.Run(call).ContinueWith(t =>
                {
                    res = t.IsFaulted ? Result.CANCELLED : t.Result;
                    BeginInvoke(new MethodInvoker(() => wnd.Close()));
                });
                progress(50);
                wnd.ShowDialog(this);
                progress(100);
            }
            return res;
        }

        private void show_error(string message)
        {
            using (CommonForms.frmSimpleMessage msg = new CommonForms.frmSimpleMessage(SystemIcons.Error,
                R.S("window.connection_error.heading", "Error"), message, R.S("button.ok", "Ok")))
            {
                msg.ShowDialog(this);
            }
        }

        private void InitializeComponent()
        {
            this.tcTabs = new TabControl();
            this.layoutButtons = new FlowLayoutPanel();
            this.bClose = new Button();
            this.bRefresh = new Button();
            this.bApply = new Button();
            this.layoutButtons.SuspendLayout();
            this.SuspendLayout();

            this.tcTabs.Dock = DockStyle.Fill;
            this.tcTabs.Name = "tcTabs";
            this.tcTabs.Selected += new TabControlEventHandler(this.tcTabs_Selected);

            this.layoutButtons.Dock = DockStyle.Bottom;
            this.layoutButtons.AutoSize = true;
            this.layoutButtons.FlowDirection = FlowDirection.RightToLeft;
            this.layoutButtons.Padding = new Padding(6);
            this.layoutButtons.Controls.Add(this.bClose);
            this.layoutButtons.Controls.Add(this.bRefresh);
            this.layoutButtons.Controls.Add(this.bApply);
            this.layoutButtons.Name = "layoutButtons";

            foreach (Button b in new Button[] { this.bClose, this.bRefresh, this.bApply })
            {
                b.Size = new Size(100, 32);
                b.BackColor = Branding.ColorBrand;
                b.ForeColor = Color.White;
                b.UseVisualStyleBackColor = false;
            }
            this.bClose.Name = "bClose";
            this.bClose.Text = R.S("button.close", "Close");
            this.bClose.Click += new EventHandler(this.bClose_Click);
            this.bRefresh.Name = "bRefresh";
            this.bRefresh.Text = R.S("button.refresh", "Refresh");
            this.bRefresh.Click += new EventHandler(this.bRefresh_Click);
            this.bApply.Name = "bApply";
            this.bApply.Text = R.S("button.apply", "Apply");
            this.bApply.Click += new EventHandler(this.bApply_Click);

            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(900, 680);
            this.Controls.Add(this.tcTabs);
            this.Controls.Add(this.layoutButtons);
            this.Name = "UnitWind";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosing += new FormClosingEventHandler(this.UnitWind_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.UnitWind_FormClosed);
            this.layoutButtons.ResumeLayout(false);
            this.layoutButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
