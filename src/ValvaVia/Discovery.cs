/*
 * Main window of a clock configuration tool. It lists clocks through DiscoveryHelper, opens
 * UnitWind editors against live connections or offline config files, and can push configuration to
 * several checked clocks at once. To open an editor, pbConfigure_Click pings the clock on a
 * background task and shows the login dialog on the UI thread. It then reads the login banner and
 * the full config, creates the editor and subscribes this form's connection handlers to its
 * Dispatcher. Dispatchers are held in activeDispatchers so later logins with the same user and
 * connection can reuse them, and each is removed when it reports no more users. In bulk mode,
 * every check change or config source change rebuilds the BulkConfig target list, and
 * bulkConfigSelecting suppresses per-item rebuilds during mass changes.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Solrenor.UnitWindow;
using Solrenor.Windows;
using Comms;
using ExtensionMethods;

namespace ValvaVia
{
    /// <summary>
    /// Form lifecycle: the constructor wires the helper, language list and timers, MainWindowLoad
    /// applies branding and the EULA check, and MainFormClosing refuses to close while any open
    /// editor refuses.
    /// </summary>
    public class Discovery : Form
    {
        /// <summary>
        /// Connections created by login_RequestComms. A later login reuses an entry whose username
        /// and connection info match, and DispatcherNoMoreUsers disposes the entry and removes it
        /// from this list.
        /// </summary>
        List<Dispatcher> activeDispatchers = new List<Dispatcher>();
        /// <summary>
        /// Open UnitWind windows, live and offline. It is searched to bring an existing editor
        /// forward, checked in MainFormClosing, and pruned in editor_FormClosed.
        /// </summary>
        List<UnitWind> activeEditors = new List<UnitWind>();

        /// <summary>
        /// True while the constructor fills cbLanguage, so that setting SelectedIndex there does
        /// not run the close-and-restart path in cbLanguage_SelectedValueChanged. Cleared once the
        /// list is filled.
        /// </summary>
        bool setupLanguages = true;

        /// <summary>
        /// Owns the list contents, discovery, the clock list file format and per-row display; this
        /// form reacts to its events and disposes it in Dispose.
        /// </summary>
        DiscoveryHelper discoHelper;

        /// <summary>
        /// Installed as lvUnit.ListViewItemSorter in the constructor; its column and order are
        /// changed only by lvUnit_ColumnClick.
        /// </summary>
        ListViewSorter.ListViewColumnSorter lvUnitColumnSorter = new ListViewSorter.ListViewColumnSorter();

        System.Windows.Forms.ToolTip tt1 = new ToolTip();

        /// <summary>
        /// Selected config files for bulk mode. Each load handler sets either this or bulkConfigDir
        /// and nulls the other, and bulk_config_update checks the folder first.
        /// </summary>
        string[] bulkConfigFiles;
        string bulkConfigDir;
        /// <summary>
        /// Last folder picked in bLoadFolder_Click. It is kept after switching to files, so the
        /// folder dialog can still start there.
        /// </summary>
        string bulkConfigLastDir;
        /// <summary>
        /// Created on first use in bulk_config_update with its three event handlers, then reset and
        /// refilled on every later update.
        /// </summary>
        Solrenor.Config.BulkConfig bulkConfig;
        /// <summary>
        /// While true, lvUnit_ItemChecked skips its rebuild, so bulk check changes cost one
        /// bulk_config_update instead of one per row.
        /// </summary>
        bool bulkConfigSelecting;

        /// <summary>
        /// Polls for Program.MyOfflineConfigs and stops itself once that list exists; refreshList
        /// keeps asking the helper to update clock info.
        /// </summary>
        System.Windows.Forms.Timer checkOffline = new System.Windows.Forms.Timer();
        System.Windows.Forms.Timer refreshList = new System.Windows.Forms.Timer();

        /// <summary>
        /// Non-null only while the idle timeout prompt is open. Dispatcher_ConnectionLost uses it
        /// to cancel that prompt instead of opening a second dialog.
        /// </summary>
        CommonForms.frmSimpleMessage timeoutForm;

        /// <summary>
        /// Local configuration server started by cbShare. It is stopped on uncheck or when the form
        /// closes, and disposed in Dispose.
        /// </summary>
        ConfigWebServer webServer;

        /// <summary>
        /// Program.SetupLanguage is called before InitializeComponent, so the designer's resource
        /// lookups run after the language setup.
        /// </summary>
        public Discovery()
        {
            Program.SetupLanguage();
            InitializeComponent();

            // An empty result hides the language label and combo box; otherwise the list replaces
            // the designer's items.
            List<String> langs = ResHelpers.ResHelper.EnumerateLanguages().ToList();

            // Helper events route back here: selection toggles Configure, double click acts as
            // Configure, AddSelected opens manual IP entry, and completion refreshes bulk targets.
            discoHelper = new DiscoveryHelper(this, lvUnit, bDiscover);
            discoHelper.discoMask = 31u;
            discoHelper.SelectionChanged += update_selected_clock_info;
            discoHelper.DoubleClickSelect += pbConfigure_Click;
            discoHelper.AddSelected += tsmAdd_Click;
            discoHelper.DiscoveryComplete += discoHelper_DiscoveryComplete;
            // Starts with an empty list and the non-bulk column widths; pbBulk_Click and
            // update_bulk_status change the layout later.
            discoHelper.clear_list();
            discoHelper.SetColumnWidths(false);

            // These list events go to the helper. ColumnClick and ItemChecked stay with this form
            // and are wired in InitializeComponent.
            lvUnit.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(discoHelper.lvClocks_ItemSelectionChanged);
            lvUnit.DoubleClick          += new System.EventHandler(discoHelper.lvClocks_DoubleClick);
            lvUnit.Resize               += new System.EventHandler(discoHelper.lvClocks_Resize);
            lvUnit.Click                += new System.EventHandler(discoHelper.lvClocks_Click);
            lvUnit.KeyPress             += new System.Windows.Forms.KeyPressEventHandler(this.discoHelper.lvCLocks_KeyPress);
            bDiscover.Click             += new System.EventHandler(discoHelper.btnDiscover_Click);

            // Both checkboxes are hidden unless Program.activateBulkConfig is set, which leaves
            // bulk mode and sharing out of reach.
            cbBulkMode.Visible = Program.activateBulkConfig;
            cbShare.Visible    = Program.activateBulkConfig;

            if (langs.Count == 0)
            {
                lLanguage.Visible = false;
                cbLanguage.Visible = false;
            }
            else
            {
                // "en-EN" goes first and acts as the fallback selection. Clearing drops the two
                // entries the designer added.
                langs.Insert(0, "en-EN");

                cbLanguage.Items.Clear();

                cbLanguage.Items.AddRange(langs.ToArray());

                // The current UI culture's name must match an entry exactly. For example, a
                // culture of "de-DE" at position 2 selects index 2, and a name not in the list
                // gives -1, which selects 0.
                int index = langs.IndexOf(Thread.CurrentThread.CurrentUICulture.ToString());

                cbLanguage.SelectedIndex = (index < 0) ? 0 : index;
            }

            // From here on, a change in cbLanguage closes the form so the program can restart in
            // the new language.
            setupLanguages = false;

            lStatus.Text = "";

            // The offline check runs every 500 ms until the offline list exists. The list refresh
            // runs every 2000 ms for the life of the form.
            checkOffline.Tick += new EventHandler(OfflineTimeTick);
            checkOffline.Interval = 500;
            checkOffline.Start();
            refreshList.Tick += new System.EventHandler(RefreshListTick);
            refreshList.Interval = 2000;
            refreshList.Start();

            lvUnit.ListViewItemSorter = lvUnitColumnSorter;

            // The discover button gets an explicit tooltip. ApplyHelp then receives only the
            // form's direct children, which is layoutWindow here.
            HelpDictionary.HelpAccessor help = new HelpDictionary.HelpAccessor(Program.MyHelpDict);
            tt1.SetToolTip(bDiscover, ResHelpers.R.S("window.discovery.tooltip.bdiscover", "Click Discover to search for clocks on the local network."));
            help.ApplyHelp(tt1, "Discovery", Controls.OfType<Control>());
        }

        /// <summary>
        /// A completed discovery may add rows, so in bulk mode the targets and row statuses are
        /// rebuilt from the checked items.
        /// </summary>
        void discoHelper_DiscoveryComplete(object sender, EventArgs e)
        {
            if (cbBulkMode.Checked)
            {
                bulk_config_update();
            }
        }

        private void RefreshListTick(object sender, EventArgs e)
        {
            discoHelper.update_clock_info();
        }

        /// <summary>
        /// Once the offline list exists the timer stops, even when it is empty. In that case the
        /// button keeps the light gray colour set in MainWindowLoad.
        /// </summary>
        void OfflineTimeTick(object sender, EventArgs e)
        {
            if (Program.MyOfflineConfigs != null)
            {
                if ((Program.MyOfflineConfigs.Count > 0))
                {
                    bOffline.Enabled = true;
                    bOffline.BackColor = ApplicationBranding.Branding.ColorBrand;
                }

                checkOffline.Stop();
            }
        }

        /// <summary>
        /// Count calls CanClose on every editor and compares the number that agreed with the total.
        /// For example, 3 editors with 2 agreeing cancels the close and leaves the web server
        /// running.
        /// </summary>
        private void MainFormClosing(object sender, FormClosingEventArgs e)
        {
            if (activeEditors.Count(x => x.CanClose()) != activeEditors.Count)
            {
                e.Cancel = true;
                return;
            }

            if (webServer != null)
            {
                webServer.Stop();
                webServer = null;
            }
        }

        /// <summary>
        /// Configure and Bulk Configure start grey and disabled. Their Tag holds the brand colour,
        /// which the update handlers restore when enabling them.
        /// </summary>
        private void MainWindowLoad(object sender, System.EventArgs e)
        {
            string version = Application.ProductVersion;

            bDiscover.BackColor = ApplicationBranding.Branding.ColorBrand;
            bOffline.BackColor = Color.LightGray;
            bQuit.BackColor = ApplicationBranding.Branding.ColorBrand;
            bConfigure.BackColor = Color.LightGray;
            bConfigure.Enabled = false;
            bConfigure.Tag = ApplicationBranding.Branding.ColorBrand;
            bBulkConfigure.BackColor = Color.LightGray;
            bBulkConfigure.Enabled = false;
            bBulkConfigure.Tag = ApplicationBranding.Branding.ColorBrand;

            pictMainLogo.Image = ApplicationBranding.Branding.Logo;
            // The format places the name first, the localised heading second and the version last,
            // even though the arguments are passed as name, version, heading.
            this.Text = String.Format("{0} {2} {1}", ApplicationBranding.Branding.Name, version, ResHelpers.R.S("window.discovery.heading.version", "Clock Configuration Tool - Version"));
            this.Icon = ApplicationBranding.Branding.WindowIcon;
            if (ApplicationBranding.Branding.StringCopyright.ToLower().Contains("solrenor"))
            {
                if (!ValvaVia.Properties.Settings.Default.HasAcceptedEULA)
                {
                    llEula_LinkClicked(this, null);
                }
            }
            else
            {
                flEula.Visible = false;
            }

            // A clock list named in Program.LoadClockList is loaded synchronously during Load with
            // a token that is never cancelled. Any failure is swallowed so the window still opens.
            if (Program.LoadClockList != null)
            {
                try
                {
                    using (FileStream in_f = File.OpenRead(Program.LoadClockList))
                    {
                        discoHelper.load_clock_list(in_f, new CancellationToken());
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Configure is enabled only when the first selected row's Tag is a ClockInfo. No
        /// selection, or a row with another Tag, greys it out again.
        /// </summary>
        private void update_selected_clock_info(object sender, System.EventArgs e)
        {
            int selLoc = -1;

            if (lvUnit.SelectedIndices.Count > 0)
            {
                selLoc = lvUnit.SelectedIndices[0];
                if (lvUnit.Items[selLoc].Tag is DiscoveryHelper.ClockInfo)
                {
                    DiscoveryHelper.ClockInfo tag = (DiscoveryHelper.ClockInfo)lvUnit.Items[selLoc].Tag;
                    bConfigure.BackColor = (Color)bConfigure.Tag;
                    bConfigure.Enabled = true;
                    return;
                }
            }

            bConfigure.BackColor = Color.LightGray;
            bConfigure.Enabled = false;
        }

        private void pbQuit_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Progress callback handed to each UnitWind. Invoke marshals the update onto the UI
        /// thread, and a value of 100 or more resets the bar: 45 shows 45, while 100 or 130 shows
        /// 0.
        /// </summary>
        private void MyProgress(int value)
        {
            try
            {
                // Exceptions from Invoke or the Value setter are swallowed. This covers an
                // out-of-range value or a form with no handle, and the caller keeps running.
                this.Invoke(new MethodInvoker(() =>
                {
                    if (value >= 100)
                    {
                        value = 0;
                    }

                    this.pbProgress.Value = value;
                }));
            }
            catch
            {
            }
        }

        /// <summary>
        /// A null dispatcher does nothing. Otherwise a modal progress window runs while a task
        /// tries to re-establish the link and then shows the login again with tryRelogin set from
        /// reLogin.
        /// </summary>
        void Reconnect(Form parent, Dispatcher dispatcher, bool reLogin)
        {
            if (dispatcher != null)
            {
                using (Solrenor.Windows.CommsActionInProgress wnd = new Solrenor.Windows.CommsActionInProgress(
                    dispatcher,
                    ResHelpers.R.S("window.reconnect.heading", "Reconnect"),
                    ResHelpers.R.S("window.reconnect.message", "Attempting to reconnect")))
                {

                    // The task starts before ShowDialog. The modal loop keeps pumping messages, so
                    // the task's Invoke calls can run the login and close the window.
                    Task.Factory.StartNew(() =>
                        {
                            // Each worker task here calls Program.SetupLanguage first, before any
                            // resource string is looked up on that thread.
                            Program.SetupLanguage();

                            bool try_again = true;

                            // Any result other than OK or CANCELLED retries at once. The loop has
                            // no delay or attempt limit and ends only on one of those two results.
                            while (true)
                            {
                                Comms.Result res = dispatcher.Get((KAV.KavSet)null).Result;
                                if (res == Comms.Result.OK)
                                {
                                    break;
                                }
                                if (res == Comms.Result.CANCELLED)
                                {
                                    try_again = false;
                                    break;
                                }
                            }

                            // A cancelled reconnect skips the login. That path, and a login that
                            // does not return OK, both fall through to the no connection message
                            // below.
                            if (try_again)
                            {
                                using (CommonForms.frmLogin login = new CommonForms.frmLogin(dispatcher))
                                {
                                    login.tryRelogin = reLogin;

                                    DialogResult lRes = DialogResult.No;
                                    // The login dialog must be owned by parent and run on the UI
                                    // thread, so the task blocks in Invoke until the user closes
                                    // it.
                                    this.Invoke(new MethodInvoker(() =>
                                        {
                                            lRes = login.ShowDialog(parent);
                                        }));

                                    if (lRes == DialogResult.OK)
                                    {
                                        this.Invoke(new MethodInvoker(() =>
                                        {
                                            wnd.Close();
                                        }));
                                        return;
                                    }
                                }
                            }

                            // The progress window is closed before the warning opens, so the
                            // warning is not stacked over a dialog that is about to go away.
                            this.Invoke(new MethodInvoker(() =>
                            {
                                wnd.Close();

                                using (CommonForms.frmSimpleMessage message = new CommonForms.frmSimpleMessage(System.Drawing.SystemIcons.Warning,
                                ResHelpers.R.S("window.reconnect_failed.heading", "No Connection"),
                                ResHelpers.R.S("window.reconnect_failed.message", "Unable to reestablish communication.\nEntering offline mode.").Replace("\n", Environment.NewLine),
                                ResHelpers.R.S("button.ok", "Ok")))
                                {

                                    message.ShowDialog(parent);
                                }
                            }));
                        });

                    wnd.ShowDialog(parent);
                }
            }
        }

        /// <summary>
        /// BeginInvoke queues the prompt without blocking the dispatcher's thread. The prompt is
        /// owned by the dispatcher's last user when that is a UnitWind, and by this form otherwise.
        /// </summary>
        void Dispatcher_Timeout(object sender, EventArgs eventArgs)
        {
            Dispatcher dispatcher = sender as Dispatcher;

            this.BeginInvoke(new MethodInvoker(() =>
                {
                    // Stored in the field before showing, so a connection loss during the prompt
                    // can cancel it through timeoutForm.Cancel.
                    timeoutForm = new CommonForms.frmSimpleMessage(SystemIcons.Warning,
                    ResHelpers.R.S("window.dispatcher_timeout.heading", "Time Out"),
                    ResHelpers.R.S("window.dispatcher_timeout.message", "The idle timer has expired.\nIn 15 Seconds the connection will be closed.\nClick 'Continue' to cancel disconnect").Replace("\n", Environment.NewLine),
                    ResHelpers.R.S("button.continue", "Continue"));

                    Form parent = this;
                    UnitWind editor = dispatcher.LastUser() as UnitWind;
                    if (editor != null) {
                        parent = editor;
                    }
                    DialogResult res = timeoutForm.ShowDialog(parent);
                    timeoutForm.Dispose();

                    // Cancel can come from Dispatcher_ConnectionLost or from the user. The field
                    // is nulled first, so the re-entrant call with null args takes the reconnect
                    // offer branch instead of trying to cancel again.
                    if (res == DialogResult.Cancel)
                    {
                        timeoutForm = null;
                        Dispatcher_ConnectionLost(dispatcher, null);
                    }
                    else
                    {
                        timeoutForm = null;
                        // Any other result reports activity on this form's behalf to the
                        // dispatcher and keeps the session open.
                        dispatcher.RegisterActivity(this);
                    }
                }));
        }

        /// <summary>
        /// Invoke waits until the list row has moved from the old address to the new one before the
        /// dispatcher continues.
        /// </summary>
        void Dispatcher_AddressChanged(object sender, AddressChangedEventArgs e)
        {
            this.Invoke(new MethodInvoker(() =>
            {
                discoHelper.update_address(e.oldAddress, e.newAddress);
            }));
        }

        /// <summary>
        /// Branch order matters. A pending timeout prompt is cancelled, and its handler re-enters
        /// here with null args. PASS_CHANGE reconnects with re-login. Null or TIMEOUT offers
        /// Reconnect or Offline, and other reasons only warn when the loss was not requested.
        /// </summary>
        void Dispatcher_ConnectionLost(object sender, ConnectionLostEventArgs eventArgs)
        {
            Dispatcher dispatcher = sender as Dispatcher;

            // The parent is chosen before queueing, from the dispatcher's last user, so dialogs
            // sit over the editor that owns the connection when there is one.
            Form parent = this;
            UnitWind editor = dispatcher.LastUser() as UnitWind;
            if (editor != null)
            {
                parent = editor;
            }

            this.BeginInvoke(new MethodInvoker(() =>
            {
                if (timeoutForm != null)
                {
                    timeoutForm.Cancel();
                }
                else if (eventArgs != null && eventArgs.reason == ConnectionLostEventArgs.Reason.PASS_CHANGE)
                {
                    Reconnect(parent, dispatcher, true);
                }
                else if (eventArgs == null || eventArgs.reason == ConnectionLostEventArgs.Reason.TIMEOUT)
                {
                    using (CommonForms.frmSimpleMessage message = new CommonForms.frmSimpleMessage(System.Drawing.SystemIcons.Warning,
                    ResHelpers.R.S("window.dispatcher_connection_lost.heading", "Connection Lost"),
                    ResHelpers.R.S("window.dispatcher_connection_lost.message.timeout", "Connection with clock has been lost.\nClick \"Reconnect\" to attempt to reconnect,\nor \"Offline\" to continue editing in offline mode.").Replace("\n", Environment.NewLine),
                    ResHelpers.R.S("button.reconnect", "Reconnect"),
                    ResHelpers.R.S("button.offline", "Offline")))
                    {

                        DialogResult res = message.ShowDialog(parent);

                        // Only the Reconnect button, which returns Yes, tries again. Offline or
                        // closing the dialog leaves the editor working without a connection.
                        if (res != DialogResult.Yes)
                        {
                            return;
                        }

                        Reconnect(parent, dispatcher, false);
                    }
                }
                else if (!eventArgs.requested)
                {
                    // The warning is skipped when the parent editor is already disposed, and
                    // exceptions from showing it are swallowed.
                    try
                    {
                        if (!parent.IsDisposed)
                        {
                            using (CommonForms.frmSimpleMessage message = new CommonForms.frmSimpleMessage(System.Drawing.SystemIcons.Warning,
                            ResHelpers.R.S("window.dispatcher_connection_lost.heading", "Connection Lost"),
                            ResHelpers.R.S("window.dispatcher_connection_lost.message.unknown", "Connection with clock has been lost.\nWill now enter offline mode.").Replace("\n", Environment.NewLine),
                            ResHelpers.R.S("button.ok", "Ok")))
                            {
                                message.ShowDialog(parent);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }));
        }

        /// <summary>
        /// Only dispatchers tracked in activeDispatchers are disposed and removed; any other sender
        /// is ignored.
        /// </summary>
        void DispatcherNoMoreUsers(object sender, EventArgs e)
        {
            if (sender is Dispatcher) {
                Dispatcher dispatcher = sender as Dispatcher;

                int dispLoc = activeDispatchers.IndexOf(dispatcher);
                if (dispLoc != -1)
                {
                    dispatcher.Dispose();
                    activeDispatchers.RemoveAt(dispLoc);
                }
            }
        }

        /// <summary>
        /// Raised by frmLogin when it needs a connection. It reuses a tracked dispatcher with the
        /// same username and connection info, or opens a new one.
        /// </summary>
        void login_RequestComms(object sender, CommonForms.RequestCommsEventArgs args)
        {
            Dispatcher match = null;

            match = activeDispatchers.FirstOrDefault(x => { return x.Username == args.username && x.ConnectionInfo.Equals(args.info); });

            if (match != null)
            {
                args.dispatcher = match;
            }

            // A new connection is kept only if its metadata refresh returns OK. Otherwise it is
            // closed, waited on and disposed, and args.dispatcher stays null.
            if (args.dispatcher == null)
            {
                ClockConnection conn = ClockDiscovery.GetClockConnection(args.info);
                if (conn != null)
                {
                    Result res = conn.RefreshMetadata().Result;
                    if (res == Result.OK)
                    {
                        // The new dispatcher is associated with this form and tracked, so it
                        // survives the login dialog. Callers later drop that association with
                        // Disassociate(this).
                        Dispatcher newDispatch = new Dispatcher(conn, Program.MyMetadata, args.username);
                        newDispatch.NoMoreUsers += DispatcherNoMoreUsers;
                        newDispatch.Associate(this);
                        activeDispatchers.Add(newDispatch);
                        args.dispatcher = newDispatch;
                    }
                    else
                    {
                        conn.Close().Wait();
                        if (conn is IDisposable)
                        {
                            (conn as IDisposable).Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the closed editor from activeEditors. Senders that are not UnitWind, or are not
        /// in the list, are ignored.
        /// </summary>
        void editor_FormClosed(object sender, EventArgs e)
        {
            UnitWind editor = sender as UnitWind;
            if (editor == null) return;

            int editLoc = activeEditors.IndexOf(editor);
            if (editLoc != -1)
            {
                activeEditors.RemoveAt(editLoc);
            }
        }

        /// <summary>
        /// Shared handler for the Configure button, the Connect menu item and the helper's double
        /// click. It acts on the first selected row and ignores rows whose Protocol is 99.
        /// </summary>
        private void pbConfigure_Click(object sender, System.EventArgs e)
        {
            if (lvUnit.SelectedIndices.Count > 0)
            {
                DiscoveryHelper.ClockInfo info = lvUnit.SelectedItems[0].Tag as DiscoveryHelper.ClockInfo;
                if (info.info.Protocol != 99)
                {
                    CommsActionInProgress wnd = null;
                    try
                    {
                        wnd = new CommsActionInProgress(
                            ResHelpers.R.S("window.connecting.heading", "Connecting"),
                            ResHelpers.R.S("window.connecting.message", "Establising Connection...").Replace("\n", Environment.NewLine));

                        // Network calls run on the task, and each dialog or window change is
                        // marshalled through Invoke. The progress window is shown modally after
                        // the task starts.
                        Task.Factory.StartNew(() =>
                            {
                                Program.SetupLanguage();

                                // Find information from clock.
                                ClockConnectionInfo retInfo = null;

                                retInfo = discoHelper.disco.Ping(info.info, 5000).Result;

                                if (retInfo != null) // We managed to get the info from the clock.
                                {
                                    // The ping reply refreshes the stored login details for this
                                    // row before the login dialog reads them.
                                    info.info.update_login_info(retInfo);

                                    UnitWind editor;

                                    // Holding Control skips this lookup, so a second editor can be
                                    // opened on a clock that already has a live one.
                                    if ((Control.ModifierKeys & Keys.Control) == 0)
                                    {
                                        // If this clock is already connected, bring that window to front.
                                        editor = activeEditors.FirstOrDefault(x => x.MyDispatcher != null && x.MyDispatcher.Online && x.MyDispatcher.ConnectionInfo.Equals(info.info));
                                        if (editor != null)
                                        {
                                            this.Invoke(new MethodInvoker(() =>
                                            {
                                                wnd.Close();
                                                editor.BringToFront();
                                            }));

                                            return;
                                        }
                                    }

                                    Dispatcher newDispatch = null;

                                    // Before OK is returned, the login dialog obtains its
                                    // dispatcher through login_RequestComms. On cancel, any
                                    // dispatcher it obtained loses this form's association.
                                    using (CommonForms.frmLogin login = new CommonForms.frmLogin(info.info))
                                    {
                                        login.requestComms += login_RequestComms;

                                        this.Invoke(new MethodInvoker(() =>
                                        {
                                            wnd.Close();

                                            if (login.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                                            {
                                                newDispatch = login.Dispatcher;
                                            }
                                            else
                                            {
                                                if (login.Dispatcher != null)
                                                {
                                                    login.Dispatcher.Disassociate(this);
                                                }
                                            }
                                        }));
                                    }

                                    if (newDispatch != null)
                                    {
                                        // Check if there is a message to print out.
                                        KAV.KavSet bannerSet = new KAV.KavSet(new string[] { "system.login_banner" });
                                        KAV.KavElement.AccessType access = KAV.KavElement.AccessType.ReadOnly;
                                        String banner = null;
                                        if (newDispatch.Get(bannerSet).Result == Comms.Result.OK)
                                        {
                                            if (bannerSet.Accessable("system.login_banner"))
                                            {
                                                if (bannerSet["system.login_banner"].IsSet())
                                                {
                                                    banner = bannerSet["system.login_banner"].String;
                                                }

                                                access = bannerSet["system.login_banner"].Access;

                                                // A non-blank banner must be confirmed with OK.
                                                // Anything else releases the dispatcher and ends the
                                                // task without the error message.
                                                if (!String.IsNullOrWhiteSpace(banner))
                                                {
                                                    // Show message.
                                                    MessageBoxEx msgWnd = new MessageBoxEx();

                                                    if (msgWnd.Show(banner,
                                                        ResHelpers.R.S("window.banner.heading", "Warning"),
                                                        MessageBoxButtons.OKCancel,
                                                        MessageBoxIcon.Warning) != DialogResult.OK)
                                                    {
                                                        newDispatch.Disassociate(this);
                                                        newDispatch = null;

                                                        return;
                                                    }
                                                }
                                            }
                                        }

                                        // Check another editor hasn't been openned by another thread.
                                        editor = activeEditors.FirstOrDefault(x => x.MyDispatcher == newDispatch);
                                        if (editor != null)
                                        {
                                            // Reached when login reused a dispatcher that an open
                                            // editor already uses. That editor is brought forward
                                            // and refreshed instead of opening a second one.
                                            this.Invoke(new MethodInvoker(() =>
                                            {
                                                wnd.Close();

                                                editor.BringToFront();
                                                editor.refresh_settings(editor.RequireRefresh);
                                            }));

                                            // Removing each handler before adding it leaves
                                            // exactly one subscription per event, however many
                                            // logins have shared this dispatcher.
                                            newDispatch.Disassociate(this);
                                            newDispatch.AddressChanged -= Dispatcher_AddressChanged;
                                            newDispatch.AddressChanged += Dispatcher_AddressChanged;
                                            newDispatch.ConnectionLost -= Dispatcher_ConnectionLost;
                                            newDispatch.ConnectionLost += Dispatcher_ConnectionLost;
                                            newDispatch.ConnectionTimeout -= Dispatcher_Timeout;
                                            newDispatch.ConnectionTimeout += Dispatcher_Timeout;

                                            newDispatch = null;

                                            return;
                                        }
                                        else
                                        {
                                            // The editor works on a full copy of the clock's
                                            // settings. If GetAll fails, the dispatcher is
                                            // released and the error message below is shown.
                                            KAV.KavSet config = new KAV.KavSet();
                                            if (newDispatch.GetAll(config).Result == Comms.Result.OK)
                                            {
                                                // A banner that was read, even whitespace only, is
                                                // written back with its access type. Without one, an
                                                // empty string is added only when "file.size.user"
                                                // is present. The third SetAccess argument differs
                                                // between the two cases.
                                                if (banner != null)
                                                {
                                                    config.Set("system.login_banner", banner);
                                                    config.SetAccess("system.login_banner", access, 0x40000001u);
                                                }
                                                else if (config.ContainsKey("file.size.user"))
                                                {
                                                    // Make sure to put in a blank string so the settings are known for this item, but the message isn't displayed.
                                                    config.Set("system.login_banner", "");
                                                    config.SetAccess("system.login_banner", access, 0x40000002u);
                                                }

                                                // The session timeout is read in whole units and
                                                // multiplied by 1000 for SetTimeout. For example,
                                                // 300 becomes 300000, and insecure connections or an
                                                // unreadable setting pass 0.
                                                int timeout;

                                                if (newDispatch.ConnectionInfo.Insecure || !config.Accessable("user.own.session_timeout"))
                                                {
                                                    timeout = 0; // No timeout on insecure connection, or on connected without the config.
                                                }
                                                else
                                                {
                                                    timeout = config["user.own.session_timeout"].Int32 * 1000;
                                                }

                                                // Try to post the editing window.
                                                this.Invoke(new MethodInvoker(() =>
                                                {
                                                    wnd.Close();

                                                    // The editor is created on the UI thread and added
                                                    // to activeEditors before Show, so later lookups and
                                                    // MainFormClosing see it.
                                                    editor = new UnitWind(newDispatch, config, MyProgress);
                                                    activeEditors.Add(editor);
                                                    newDispatch.SetTimeout(editor, (uint)timeout);
                                                    editor.FormClosed += editor_FormClosed;
                                                    editor.Show();
                                                }));

                                                // Releases the association this form took in
                                                // login_RequestComms, then subscribes the address,
                                                // loss and timeout handlers once each.
                                                newDispatch.Disassociate(this);
                                                newDispatch.AddressChanged -= Dispatcher_AddressChanged;
                                                newDispatch.AddressChanged += Dispatcher_AddressChanged;
                                                newDispatch.ConnectionLost -= Dispatcher_ConnectionLost;
                                                newDispatch.ConnectionLost += Dispatcher_ConnectionLost;
                                                newDispatch.ConnectionTimeout -= Dispatcher_Timeout;
                                                newDispatch.ConnectionTimeout += Dispatcher_Timeout;

                                                newDispatch = null;

                                                return;

                                            }
                                            else
                                            {
                                                newDispatch.Disassociate(this);
                                            }
                                        }
                                    }
                                }

                                // Reached on a failed ping, a cancelled login, or a failed GetAll.
                                // The progress window is closed before the error is shown.
                                this.Invoke(new MethodInvoker(() =>
                                    {
                                        wnd.Close();

                                        using (CommonForms.frmSimpleMessage message = new CommonForms.frmSimpleMessage(System.Drawing.SystemIcons.Asterisk,
                                        ResHelpers.R.S("window.connection_error.heading", "Error"),
                                        ResHelpers.R.S("window.connection_error.message", "Unable to retrieve information from clock.").Replace("\n", Environment.NewLine),
                                        ResHelpers.R.S("button.ok", "Ok")))
                                        {
                                            message.ShowDialog(this);
                                        }
                                    }));
                            });

                        // Blocks until the task closes the window. The finally disposes it even if
                        // ShowDialog throws.
                        wnd.ShowDialog(this);
                    }
                    finally
                    {
                        if (wnd != null)
                        {
                            wnd.Dispose();
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Control+click opens an XML or CSV descriptor directly; a plain click picks from the
        /// OfflineClocks list. The stream is closed right after parsing.
        /// </summary>
        private void OffLine_Click(object sender, System.EventArgs e)
        {
            Stream selected = null;

            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {

                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = String.Format("{0} (*.xml,*.csv)|*.xml;*.csv", ResHelpers.R.S("file_format.offline_clock", "Offline Clock Descriptor"));

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    selected = ofd.OpenFile();
                }
            }
            else
            {
                using (OfflineClocks offline = new OfflineClocks())
                {
                    if (offline.ShowDialog(this) == DialogResult.OK)
                    {
                        selected = offline.Selected;
                    }
                }
            }

            if (selected != null)
            {
                KAV.KavSet editSet = Program.LoadOfflineConfig(selected);
                selected.Close();

                // A parsed set gets a read-only "admin" user name. The editor is created with a
                // null dispatcher, so it edits offline only.
                if (editSet != null)
                {
                    editSet.Set("user.own.name", "admin");
                    editSet.SetAccess("user.own.name", KAV.KavElement.AccessType.ReadOnly, KAV.FakeObjects.UI(0));
                
                    UnitWind editor = new UnitWind(null, editSet, MyProgress);
                    activeEditors.Add(editor);
                    editor.FormClosed += new FormClosedEventHandler(editor_FormClosed);
                    editor.Show();
                }
            }
        }

        /// <summary>
        /// Connect, Remove and their separator appear only when a row is selected. Add, Save and
        /// Load stay visible, so an empty list can still be filled.
        /// </summary>
        private void lvUnit_ContextOpen(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int index_con = lvUnit_ContextMenu.Items.IndexOf(tsmConnect);
            int index_rem = lvUnit_ContextMenu.Items.IndexOf(tsmRemove);
            int index_con_sep = lvUnit_ContextMenu.Items.IndexOf(tssConfigure);

            bool visVal = (lvUnit.SelectedItems.Count > 0);

            lvUnit_ContextMenu.Items[index_con].Visible = visVal;
            lvUnit_ContextMenu.Items[index_rem].Visible = visVal;

            lvUnit_ContextMenu.Items[index_con_sep].Visible = visVal;
        }

        /// <summary>
        /// A click on the sorted column flips the order, and a click on another column sorts it
        /// ascending. For example, clicking column 1 twice gives ascending and then descending.
        /// </summary>
        private void lvUnit_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvUnitColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvUnitColumnSorter.Order == System.Windows.Forms.SortOrder.Ascending)
                {
                    lvUnitColumnSorter.Order = System.Windows.Forms.SortOrder.Descending;
                }
                else
                {
                    lvUnitColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvUnitColumnSorter.SortColumn = e.Column;
                lvUnitColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.lvUnit.Sort();
        }

        /// <summary>
        /// The entry dialog returns null on cancel. Otherwise the address's string form is passed
        /// to the helper as a manual entry.
        /// </summary>
        private void tsmAdd_Click(object sender, EventArgs e)
        {
            IpAddressEntry ip = new IpAddressEntry();

            System.Net.IPAddress retIP = ip.ShowDialog();
            if (retIP != null)
            {
                discoHelper.ManualAdd(retIP.ToString());
            }
        }

        private void tsmRemove_Click(object sender, EventArgs e)
        {
            discoHelper.RemoveSelected();
        }

        /// <summary>
        /// The helper writes the list under the branding name and reports success. The stream is
        /// closed after the result message is shown.
        /// </summary>
        private void tsmSaveClockList_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfg = new SaveFileDialog();
            sfg.Title = ResHelpers.R.S("window.save_clock_list.heading", "Save Clock List");
            sfg.Filter = String.Format("{0} (*.txt)|*.txt", ResHelpers.R.S("file_format.clock_list", "Clock List"));

            if (sfg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                Stream save = sfg.OpenFile();
                if (discoHelper.save_clock_list(save, ApplicationBranding.Branding.Name))
                {
                    MessageBox.Show(ResHelpers.R.S("window.save_clock_list.message.success", "Saved clock list.").Replace("\n", Environment.NewLine));
                }
                else
                {
                    MessageBox.Show(ResHelpers.R.S("window.save_clock_list.message.failed", "Failed to save clock list.").Replace("\n", Environment.NewLine));
                }
                save.Close();
            }
        }

        /// <summary>
        /// CheckedChanged handler for cbBulkMode. It switches the helper and the bulk buttons with
        /// per-item rebuilds suppressed, then does one rebuild when turning on or clears the status
        /// when turning off.
        /// </summary>
        private void pbBulk_Click(object sender, EventArgs e)
        {
            bulkConfigSelecting = true;

            if (!cbBulkMode.Checked)
            {
                discoHelper.BulkMode = false;
                layoutBulkConfigButtons.Visible = false;
            }
            else
            {
                discoHelper.BulkMode = true;
                layoutBulkConfigButtons.Visible = true;
            }

            bulkConfigSelecting = false;

            if (cbBulkMode.Checked)
            {
                bulk_config_update();
            }
            else
            {
                lStatus.Text = "";
            }
        }

        /// <summary>
        /// The token source is passed to the progress window, and load_clock_list observes it. If
        /// the file dialog is cancelled, the window is disposed without ever being shown.
        /// </summary>
        private void tsmLoadClockList_Click(object sender, EventArgs e)
        {
            CancellationTokenSource cancel = new CancellationTokenSource();

            CommsActionInProgress wnd = null;
            try
            {
                wnd = new CommsActionInProgress(
                    cancel,
                    ResHelpers.R.S("window.load_clock_list.heading", "Load Clock List"),
                    ResHelpers.R.S("window.load_clock_list.message.in_progress", "Attempting to contact listed clocks").Replace("\n", Environment.NewLine));

                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Title = ResHelpers.R.S("window.load_clock_list.heading", "Load Clock List");
                ofd.Filter = String.Format("{0} (*.txt)|*.txt", ResHelpers.R.S("file_format.clock_list", "Clock List"));

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                              
                    Task.Factory.StartNew(() =>
                        {
                            Program.SetupLanguage();

                            Stream inb = null;
                            Tuple<int, int> res;
                            try
                            {
                                inb = ofd.OpenFile();

                                // If loading throws, the finally still closes the stream and the
                                // progress window, and the summary below is skipped.
                                res = discoHelper.load_clock_list(inb, cancel.Token);
                            }
                            finally
                            {
                                if (inb != null)
                                {
                                    inb.Close();
                                }

                                this.Invoke(new MethodInvoker(() =>
                                    {
                                        wnd.Close();
                                    }));
                            }

                            this.Invoke(new MethodInvoker(() =>
                            {
                                // Item1 is the number contacted and Item2 the total. For example,
                                // 3 and 5 reports "3 of 5", 0 and 0 reports an empty list, and 5
                                // and 5 shows nothing.
                                if (res.Item1 != res.Item2)
                                {
                                    MessageBox.Show(ResHelpers.R.S("window.load_clock_list.message.success", "Successfully contacted {count} of {total} clocks.").Replace("\n", Environment.NewLine)
                                        .FormatWith(new { count = res.Item1, total = res.Item2 }));
                                }
                                else
                                {
                                    if (res.Item1 == 0)
                                    {
                                        MessageBox.Show(ResHelpers.R.S("window.load_clock_list.message.no_clocks", "No clocks in list."));
                                    }
                                }
                            }));
                        });

                    wnd.ShowDialog();
                }
            }
            finally
            {
                if (wnd != null)
                {
                    wnd.Dispose();
                }
            }
        }

        /// <summary>
        /// Checks every row that has a ClockInfo and whose Protocol is not 99, with per-item
        /// rebuilds suppressed, and then rebuilds once.
        /// </summary>
        private void bSelectAll_Click(object sender, EventArgs e)
        {
            bulkConfigSelecting = true;

            foreach (ListViewItem lvi in lvUnit.Items)
            {
                DiscoveryHelper.ClockInfo info = lvi.Tag as DiscoveryHelper.ClockInfo;

                if ((info != null) && (info.info.Protocol != 99))
                {
                    lvi.Checked = true;
                }

            }

            bulkConfigSelecting = false;

            bulk_config_update();
        }

        /// <summary>
        /// Unchecks every row, including ineligible ones, then rebuilds once.
        /// </summary>
        private void bSelectNone_Click(object sender, EventArgs e)
        {
            bulkConfigSelecting = true;

            foreach (ListViewItem lvi in lvUnit.Items)
            {
                lvi.Checked = false;
            }

            bulkConfigSelecting = false;

            bulk_config_update();
        }

        /// <summary>
        /// Requires bulkConfig to exist, so it is called only at the end of bulk_config_update.
        /// Each eligible row shows "Config Ready" when its target has changes, "No Config
        /// Available" when it has none, and blank when it is not targeted.
        /// </summary>
        private void update_bulk_status()
        {
            foreach (ListViewItem lvi in lvUnit.Items)
            {
                DiscoveryHelper.ClockInfo cI = lvi.Tag as DiscoveryHelper.ClockInfo;
                if (cI != null && cI.info.Protocol != 99)
                {
                    Solrenor.Config.BulkConfig.TargetInfo target = bulkConfig.targets.FirstOrDefault(x => { return x.info.CompareTo(cI.info) == 0; });
                    if (target != null && !target.Equals(null))
                    {
                        if (target.configChanges != null)
                        {
                            cI.BulkStatus = ResHelpers.R.S("window.discovery.bulk_status.config_ready", "Config Ready");
                        }
                        else
                        {
                            cI.BulkStatus = ResHelpers.R.S("window.discovery.bulk_status.no_config_available", "No Config Available");
                        }
                    }
                    else
                    {
                        cI.BulkStatus = "";
                    }

                    discoHelper.refresh_displayed_data(lvi);
                    discoHelper.SetColumnWidths(true);
                }
            }
        }

        /// <summary>
        /// Rebuilds the bulk plan from scratch: it targets every checked eligible row, imports the
        /// chosen folder or files, writes a two-part status line, and enables Bulk Configure only
        /// when the import succeeded.
        /// </summary>
        private void bulk_config_update()
        {
            if (bulkConfig == null)
            {
                // Handlers are attached only at creation. Later calls use Reset on the same
                // object, so they are never attached twice.
                bulkConfig = new Solrenor.Config.BulkConfig(Program.MyMetadata);
                bulkConfig.NeedConfigPassword += bulkConfig_NeedConfigPassword;
                bulkConfig.NeedCreds += bulkConfig_NeedCreds;
                bulkConfig.Progress += bulkConfig_Progress;
            }
            else
            {
                bulkConfig.Reset();
            }

            foreach (ListViewItem lvi in lvUnit.Items)
            {
                DiscoveryHelper.ClockInfo cI = lvi.Tag as DiscoveryHelper.ClockInfo;
                if (cI != null && cI.info.Protocol != 99 && lvi.Checked)
                {
                    bulkConfig.AddTarget((lvi.Tag as DiscoveryHelper.ClockInfo).info);
                }
            }

            StringBuilder sb = new StringBuilder();
            if (bulkConfigDir != null)
            {
                sb.Append(ResHelpers.R.S("window.discovery.status.config_folder_selected", "Config folder selected"));
            }
            else if (bulkConfigFiles != null)
            {
                sb.Append(ResHelpers.R.S("window.discovery.status.config_files_selected", "Config files selected"));
            }
            else
            {
                sb.Append(ResHelpers.R.S("window.discovery.status.no_config", "No config selected"));
            }

            bool configReady = false;
            // Import is attempted only when at least one clock is targeted. For example, a folder
            // with two checked clocks and a successful import reads "Config folder selected,
            // config ready to send.", while no checked clocks reads "..., no clocks selected."
            if (bulkConfig.targets.Count > 0)
            {
                if (bulkConfigDir != null)
                {
                    configReady = bulkConfig.ImportConfigDir(bulkConfigDir);
                }
                else if (bulkConfigFiles != null)
                {
                    configReady = bulkConfig.ImportConfigFiles(bulkConfigFiles);
                }

                if (configReady)
                {
                    sb.AppendFormat(", {0}.", ResHelpers.R.S("window.discovery.status.config_ready_to_send", "config ready to send"));
                }
                else
                {
                    sb.AppendFormat(", {0}.", ResHelpers.R.S("window.discovery.status.no_clocks_targeted", "no clocks targeted"));
                }
            }
            else
            {
                sb.AppendFormat(", {0}.", ResHelpers.R.S("window.discovery.status.no_clocks_selected", "no clocks selected"));
            }

            if (configReady)
            {
                bBulkConfigure.BackColor = (Color)bBulkConfigure.Tag;
                bBulkConfigure.Enabled = true;
            }
            else
            {
                bBulkConfigure.BackColor = Color.LightGray;
                bBulkConfigure.Enabled = false;
            }

            lStatus.Text = sb.ToString();

            update_bulk_status();
        }

        /// <summary>
        /// Stores a copy of the chosen paths, clears any folder choice and rebuilds. FilterIndex is
        /// 1-based, so 1 selects the config file filter.
        /// </summary>
        private void bLoadFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = String.Format("{0} (*.TXT,*.XML,*.CSV)|*.txt;*.xml;*.csv|{1} (*.*)|*.*",
                ResHelpers.R.S("file_format.config_files", "Config Files"),
                ResHelpers.R.S("file_format.all_files", "All Files"));
            ofd.Title = ResHelpers.R.S("window.load_config_files.heading", "Select files from which config will be read");

            ofd.FilterIndex = 1;
            ofd.Multiselect = true;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                bulkConfigFiles = new string[ofd.FileNames.Length];
                Array.Copy(ofd.FileNames, bulkConfigFiles, ofd.FileNames.Length);
                bulkConfigDir = null;

                bulk_config_update();
            }
        }

        /// <summary>
        /// Per-item check changes rebuild the plan unless a bulk check change is in progress.
        /// </summary>
        private void lvUnit_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (!bulkConfigSelecting)
            {
                bulk_config_update();
            }
        }

        /// <summary>
        /// The dialog starts at the current folder, then the last one picked, then the executable's
        /// folder.
        /// </summary>
        private void bLoadFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();

            fbd.ShowNewFolderButton = false;
            fbd.Description = ResHelpers.R.S("window.load_config_directory.heading", "Select a folder from which all configuration files will be checked for valid settings.");

            if (bulkConfigDir != null)
            {
                fbd.SelectedPath = bulkConfigDir;
            }
            else if (bulkConfigLastDir != null)
            {
                fbd.SelectedPath = bulkConfigLastDir;
            }
            else
            {
                fbd.SelectedPath = new FileInfo(Application.ExecutablePath).DirectoryName;
            }

            if (fbd.ShowDialog() == DialogResult.OK)
            {
                bulkConfigLastDir = fbd.SelectedPath;
                bulkConfigDir = fbd.SelectedPath;
                bulkConfigFiles = null;

                bulk_config_update();
            }
        }

        /// <summary>
        /// Invoke makes the event wait for the dialog. Password and Cancel are set only on OK, and
        /// any other result leaves the args as received.
        /// </summary>
        void bulkConfig_NeedConfigPassword(object sender, Solrenor.Config.BulkConfigPasswordNeededArgs args)
        {
            this.Invoke(new MethodInvoker(() =>
                {
                    Solrenor.Windows.ConfigPassword enterPass = null;

                    enterPass = new Solrenor.Windows.ConfigPassword(
                        ResHelpers.R.S("window.load_config_password.message.file", "Password required to decrypt some sections of:-").Replace("\n", Environment.NewLine) + Environment.NewLine + new FileInfo(args.Filename).Name,
                        ResHelpers.R.S("window.load_config_password.heading", "Encryption Password"));

                    if (enterPass.ShowDialog(this) == DialogResult.OK)
                    {
                        args.Password = enterPass.Password;
                        args.Cancel = false;
                    }
                }));
        }

        /// <summary>
        /// Writes the message to the first row whose connection info compares equal to the
        /// target's. With no matching row, nothing is shown.
        /// </summary>
        void bulkConfig_Progress(object sender, Solrenor.Config.BulkConfigProgressEventArgs args)
        {
            this.Invoke(new MethodInvoker(() =>
                {
                    ListViewItem update = null;
                    foreach (ListViewItem lvi in lvUnit.Items)
                    {
                        DiscoveryHelper.ClockInfo cI = lvi.Tag as DiscoveryHelper.ClockInfo;
                        if (cI != null && cI.info.CompareTo(args.Target.info) == 0)
                        {
                            cI.BulkStatus = args.Message;
                            update = lvi;
                            break;
                        }
                    }

                    if (update != null)
                    {
                        discoHelper.refresh_displayed_data(update);
                    }
                }));
        }

        /// <summary>
        /// Marks the matching row as needing credentials before asking. Username, both passwords
        /// and Cancel are filled only on OK, and the dialog is disposed either way.
        /// </summary>
        void bulkConfig_NeedCreds(object sender, Solrenor.Config.BulkConfigCredentialsEventArgs args)
        {
            this.Invoke(new MethodInvoker(() =>
                {
                    ListViewItem update = null;

                    CommonForms.frmPassiveLogin login;

                    foreach (ListViewItem lvi in lvUnit.Items)
                    {
                        DiscoveryHelper.ClockInfo cI = lvi.Tag as DiscoveryHelper.ClockInfo;
                        if (cI != null && cI.info.CompareTo(args.Info) == 0)
                        {
                            cI.BulkStatus = ResHelpers.R.S("window.discovery.bulk_status.credentials_required", "Credentials Required");
                            update = lvi;
                            break;
                        }
                    }

                    if (update != null)
                    {
                        discoHelper.refresh_displayed_data(update);
                    }

                    login = new CommonForms.frmPassiveLogin(args.Info);

                    if (login.ShowDialog(this) == DialogResult.OK)
                    {
                        args.Cancel = false;
                        args.Username = login.username;
                        args.AuthPassword = login.authPass;
                        args.PrivPassword = login.privPass;
                    }

                    login.Dispose();
                }));
        }

        /// <summary>
        /// Does nothing before the first bulk_config_update. ContinueWith runs however SendConfig
        /// ends, whether completed, faulted or cancelled, so the modal window always closes.
        /// </summary>
        private void bBulkConfigure_Click(object sender, EventArgs e)
        {
            if (bulkConfig != null)
            {
                CancellationTokenSource cancel = new CancellationTokenSource();

                using (CommsActionInProgress wnd = new CommsActionInProgress(
                    cancel,
                    ResHelpers.R.S("window.bulk_config_action.heading", "Bulk Config"),
                    ResHelpers.R.S("window.bulk_config_action.message", "Sending config to clock(s).\nPlease Wait...").Replace("\n", Environment.NewLine)))
                {
                    bulkConfig.SendConfig(cancel.Token).ContinueWith(x =>
                        {
                            this.Invoke(new MethodInvoker(() =>
                                {
                                    wnd.Close();
                                }));
                        });

                    wnd.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Checking asks for a clock list file and starts the server with it; cancelling the dialog
        /// unchecks the box. Unchecking stops and drops the server.
        /// </summary>
        private void cbShare_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShare.Checked)
            {
                OpenFileDialog ofd = new OpenFileDialog();

                ofd.Title = ResHelpers.R.S("window.load_clock_list.heading", "Load Clock List");
                ofd.Filter = String.Format("{0} (*.txt)|*.txt|{1} (*.*)|*.*",
                    ResHelpers.R.S("file_format.clock_list", "Clock List"),
                    ResHelpers.R.S("file_format.all_files", "All Files"));
                ofd.CheckPathExists = true;
                ofd.CheckFileExists = true;
                ofd.FileName = "";
                ofd.FilterIndex = 1;

                string filename;
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    filename = ofd.FileName;
                }
                else
                {
                    cbShare.Checked = false;
                    return;
                }

                if (webServer == null)
                {
                    webServer = new ConfigWebServer(new string[] { "http://localhost:8050/" });
                    webServer.ImportConfig(filename);

                    webServer.Run();
                }
            }
            else
            {
                if(webServer != null)
                {
                    webServer.Stop();
                    webServer = null;
                }
            }
        }

        /// <summary>
        /// Ignored while the constructor is filling the list. Otherwise it stores the chosen
        /// language, sets Program.keepGoing and closes the form, and MainFormClosing can still
        /// refuse that close.
        /// </summary>
        private void cbLanguage_SelectedValueChanged(object sender, System.EventArgs e)
        {
            if (!setupLanguages)
            {
                int selectedIndex = cbLanguage.SelectedIndex;

                if (selectedIndex >= 0)
                {
                    Program.language = cbLanguage.Items[selectedIndex] as String;
                }

                Program.keepGoing = true;
                this.Close();
            }
        }

        /// <summary>
        /// Buttons at indexes other than 2 and 3 keep their default labels.
        /// </summary>
        private void CustomButtonText(object sender, JR.Utils.GUI.Forms.FlexibleMessageBoxButtonTextEventArgs args)
        {
            switch (args.Index)
            {
                case 2: // Accept.
                    args.Text = ResHelpers.R.S("eula.button.accept", "Accept");
                    break;
                case 3: // Decline.
                    args.Text = ResHelpers.R.S("eula.button.decline", "Decline");
                    break;
            }
        }

        /// <summary>
        /// The static label handler is attached only around this Show, so other FlexibleMessageBox
        /// calls keep their default labels. Any answer other than Yes saves false and closes the
        /// form.
        /// </summary>
        private void llEula_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            JR.Utils.GUI.Forms.FlexibleMessageBox.GetCustomButtonText += CustomButtonText;

            DialogResult res = JR.Utils.GUI.Forms.FlexibleMessageBox.Show(this,
                ValvaVia.Properties.Resources.License,
                ResHelpers.R.S("eula.heading", "Confirm Eula"),
                MessageBoxButtons.YesNo);

            JR.Utils.GUI.Forms.FlexibleMessageBox.GetCustomButtonText -= CustomButtonText;

            if (res != DialogResult.Yes)
            {
                ValvaVia.Properties.Settings.Default.HasAcceptedEULA = false;
                ValvaVia.Properties.Settings.Default.Save();
                this.Close();
            }
            else
            {
                ValvaVia.Properties.Settings.Default.HasAcceptedEULA = true;
                ValvaVia.Properties.Settings.Default.Save();
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The helper and web server are disposed in the same branch as components, so a call with
        /// disposing false leaves them untouched.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                discoHelper.Dispose();
                if (webServer != null)
                {
                    webServer.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It also wires ColumnClick, ItemChecked, the menu items, cbBulkMode to
        /// pbBulk_Click, the language combo, Load and FormClosing. bQuit is the CancelButton, so
        /// Escape exits the application.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(Discovery));
            this.bDiscover = new System.Windows.Forms.Button();
            this.bConfigure = new System.Windows.Forms.Button();
            this.bQuit = new System.Windows.Forms.Button();
            this.lvUnit = new System.Windows.Forms.ListView();
            this.lvName = new System.Windows.Forms.ColumnHeader();
            this.lvAddress = new System.Windows.Forms.ColumnHeader();
            this.lvModel = new System.Windows.Forms.ColumnHeader();
            this.lvStatus = new System.Windows.Forms.ColumnHeader();
            this.lvUnit_ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.tssConfigure = new System.Windows.Forms.ToolStripSeparator();
            this.tsmAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSaveClockList = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmLoadClockList = new System.Windows.Forms.ToolStripMenuItem();
            this.bOffline = new System.Windows.Forms.Button();
            this.pictMainLogo = new System.Windows.Forms.PictureBox();
            this.pictLogo = new System.Windows.Forms.PictureBox();
            this.layoutWindow = new System.Windows.Forms.TableLayoutPanel();
            this.tlImage = new System.Windows.Forms.TableLayoutPanel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.tlButtons = new System.Windows.Forms.TableLayoutPanel();
            this.cbBulkMode = new System.Windows.Forms.CheckBox();
            this.cbShare = new System.Windows.Forms.CheckBox();
            this.lLanguage = new System.Windows.Forms.Label();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.layoutBulkConfigButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.bSelectAll = new System.Windows.Forms.Button();
            this.bSelectNone = new System.Windows.Forms.Button();
            this.bLoadFile = new System.Windows.Forms.Button();
            this.bLoadFolder = new System.Windows.Forms.Button();
            this.bBulkConfigure = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.pbProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.lStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.flEula = new System.Windows.Forms.FlowLayoutPanel();
            this.lEula = new System.Windows.Forms.Label();
            this.llEula = new System.Windows.Forms.LinkLabel();
            this.lvUnit_ContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictMainLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLogo)).BeginInit();
            this.layoutWindow.SuspendLayout();
            this.tlImage.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.tlButtons.SuspendLayout();
            this.layoutBulkConfigButtons.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.flEula.SuspendLayout();
            this.SuspendLayout();
            // 
            // bDiscover
            // 
            resources.ApplyResources(this.bDiscover, "bDiscover");
            this.bDiscover.BackColor = System.Drawing.Color.FromArgb(0, 85, 104);
            this.bDiscover.ForeColor = System.Drawing.Color.White;
            this.bDiscover.Name = "bDiscover";
            this.bDiscover.UseVisualStyleBackColor = false;
            // 
            // bConfigure
            // 
            resources.ApplyResources(this.bConfigure, "bConfigure");
            this.bConfigure.BackColor = System.Drawing.Color.FromArgb(0, 85, 104);
            this.bConfigure.ForeColor = System.Drawing.Color.White;
            this.bConfigure.Name = "bConfigure";
            this.bConfigure.UseVisualStyleBackColor = false;
            this.bConfigure.Click += new System.EventHandler(this.pbConfigure_Click);
            // 
            // bQuit
            // 
            resources.ApplyResources(this.bQuit, "bQuit");
            this.bQuit.BackColor = System.Drawing.Color.FromArgb(0, 85, 104);
            this.bQuit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bQuit.ForeColor = System.Drawing.Color.White;
            this.bQuit.Name = "bQuit";
            this.bQuit.UseVisualStyleBackColor = false;
            this.bQuit.Click += new System.EventHandler(this.pbQuit_Click);
            // 
            // lvUnit
            // 
            this.lvUnit.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvName,
            this.lvAddress,
            this.lvModel,
            this.lvStatus});
            this.lvUnit.ContextMenuStrip = this.lvUnit_ContextMenu;
            resources.ApplyResources(this.lvUnit, "lvUnit");
            this.lvUnit.FullRowSelect = true;
            this.lvUnit.HideSelection = false;
            this.lvUnit.MultiSelect = false;
            this.lvUnit.Name = "lvUnit";
            this.layoutWindow.SetRowSpan(this.lvUnit, 2);
            this.lvUnit.Sorting = System.Windows.Forms.SortOrder.Descending;
            this.lvUnit.UseCompatibleStateImageBehavior = false;
            this.lvUnit.View = System.Windows.Forms.View.Details;
            this.lvUnit.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvUnit_ColumnClick);
            this.lvUnit.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvUnit_ItemChecked);
            // 
            // lvName
            // 
            resources.ApplyResources(this.lvName, "lvName");
            // 
            // lvAddress
            // 
            resources.ApplyResources(this.lvAddress, "lvAddress");
            // 
            // lvModel
            // 
            resources.ApplyResources(this.lvModel, "lvModel");
            // 
            // lvStatus
            // 
            resources.ApplyResources(this.lvStatus, "lvStatus");
            // 
            // lvUnit_ContextMenu
            // 
            this.lvUnit_ContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmConnect,
            this.tssConfigure,
            this.tsmAdd,
            this.tsmRemove,
            this.tsmSaveClockList,
            this.tsmLoadClockList});
            this.lvUnit_ContextMenu.Name = "lvUnit_ContextMenu";
            resources.ApplyResources(this.lvUnit_ContextMenu, "lvUnit_ContextMenu");
            this.lvUnit_ContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.lvUnit_ContextOpen);
            // 
            // tsmConnect
            // 
            this.tsmConnect.Name = "tsmConnect";
            resources.ApplyResources(this.tsmConnect, "tsmConnect");
            this.tsmConnect.Click += new System.EventHandler(this.pbConfigure_Click);
            // 
            // tssConfigure
            // 
            this.tssConfigure.Name = "tssConfigure";
            resources.ApplyResources(this.tssConfigure, "tssConfigure");
            // 
            // tsmAdd
            // 
            this.tsmAdd.Name = "tsmAdd";
            resources.ApplyResources(this.tsmAdd, "tsmAdd");
            this.tsmAdd.Click += new System.EventHandler(this.tsmAdd_Click);
            // 
            // tsmRemove
            // 
            this.tsmRemove.Name = "tsmRemove";
            resources.ApplyResources(this.tsmRemove, "tsmRemove");
            this.tsmRemove.Click += new System.EventHandler(this.tsmRemove_Click);
            // 
            // tsmSaveClockList
            // 
            this.tsmSaveClockList.Name = "tsmSaveClockList";
            resources.ApplyResources(this.tsmSaveClockList, "tsmSaveClockList");
            this.tsmSaveClockList.Click += new System.EventHandler(this.tsmSaveClockList_Click);
            // 
            // tsmLoadClockList
            // 
            this.tsmLoadClockList.Name = "tsmLoadClockList";
            resources.ApplyResources(this.tsmLoadClockList, "tsmLoadClockList");
            this.tsmLoadClockList.Click += new System.EventHandler(this.tsmLoadClockList_Click);
            // 
            // bOffline
            // 
            resources.ApplyResources(this.bOffline, "bOffline");
            this.bOffline.BackColor = System.Drawing.Color.FromArgb(0, 85, 104);
            this.bOffline.ForeColor = System.Drawing.Color.White;
            this.bOffline.Name = "bOffline";
            this.bOffline.UseVisualStyleBackColor = false;
            this.bOffline.Click += new System.EventHandler(this.OffLine_Click);
            // 
            // pictMainLogo
            // 
            resources.ApplyResources(this.pictMainLogo, "pictMainLogo");
            this.pictMainLogo.Name = "pictMainLogo";
            this.pictMainLogo.TabStop = false;
            // 
            // pictLogo
            // 
            resources.ApplyResources(this.pictLogo, "pictLogo");
            this.pictLogo.Name = "pictLogo";
            this.pictLogo.TabStop = false;
            // 
            // layoutWindow
            // 
            resources.ApplyResources(this.layoutWindow, "layoutWindow");
            this.layoutWindow.Controls.Add(this.tlImage, 1, 1);
            this.layoutWindow.Controls.Add(this.panelButtons, 1, 0);
            this.layoutWindow.Controls.Add(this.lvUnit, 0, 0);
            this.layoutWindow.Controls.Add(this.layoutBulkConfigButtons, 0, 2);
            this.layoutWindow.Controls.Add(this.statusStrip, 0, 4);
            this.layoutWindow.Controls.Add(this.flEula, 0, 3);
            this.layoutWindow.Name = "layoutWindow";
            // 
            // tlImage
            // 
            resources.ApplyResources(this.tlImage, "tlImage");
            this.tlImage.Controls.Add(this.pictMainLogo, 1, 1);
            this.tlImage.Name = "tlImage";
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.tlButtons);
            this.panelButtons.Name = "panelButtons";
            // 
            // tlButtons
            // 
            resources.ApplyResources(this.tlButtons, "tlButtons");
            this.tlButtons.Controls.Add(this.cbBulkMode, 1, 9);
            this.tlButtons.Controls.Add(this.cbShare, 1, 8);
            this.tlButtons.Controls.Add(this.bDiscover, 1, 3);
            this.tlButtons.Controls.Add(this.bConfigure, 1, 4);
            this.tlButtons.Controls.Add(this.bOffline, 1, 5);
            this.tlButtons.Controls.Add(this.bQuit, 1, 6);
            this.tlButtons.Controls.Add(this.lLanguage, 1, 0);
            this.tlButtons.Controls.Add(this.cbLanguage, 1, 1);
            this.tlButtons.Name = "tlButtons";
            // 
            // cbBulkMode
            // 
            resources.ApplyResources(this.cbBulkMode, "cbBulkMode");
            this.cbBulkMode.Name = "cbBulkMode";
            this.cbBulkMode.UseVisualStyleBackColor = true;
            this.cbBulkMode.CheckedChanged += new System.EventHandler(this.pbBulk_Click);
            // 
            // cbShare
            // 
            resources.ApplyResources(this.cbShare, "cbShare");
            this.cbShare.Name = "cbShare";
            this.cbShare.UseVisualStyleBackColor = true;
            this.cbShare.CheckedChanged += new System.EventHandler(this.cbShare_CheckedChanged);
            // 
            // lLanguage
            // 
            resources.ApplyResources(this.lLanguage, "lLanguage");
            this.lLanguage.Name = "lLanguage";
            // 
            // cbLanguage
            // 
            resources.ApplyResources(this.cbLanguage, "cbLanguage");
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Items.AddRange(new object[] {
            resources.GetString("cbLanguage.Items"),
            resources.GetString("cbLanguage.Items1")});
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.SelectedValueChanged += new System.EventHandler(this.cbLanguage_SelectedValueChanged);
            // 
            // layoutBulkConfigButtons
            // 
            resources.ApplyResources(this.layoutBulkConfigButtons, "layoutBulkConfigButtons");
            this.layoutBulkConfigButtons.Controls.Add(this.bSelectAll);
            this.layoutBulkConfigButtons.Controls.Add(this.bSelectNone);
            this.layoutBulkConfigButtons.Controls.Add(this.bLoadFile);
            this.layoutBulkConfigButtons.Controls.Add(this.bLoadFolder);
            this.layoutBulkConfigButtons.Controls.Add(this.bBulkConfigure);
            this.layoutBulkConfigButtons.Name = "layoutBulkConfigButtons";
            // 
            // bSelectAll
            // 
            resources.ApplyResources(this.bSelectAll, "bSelectAll");
            this.bSelectAll.BackColor = System.Drawing.Color.FromArgb(0, 85, 104);
            this.bSelectAll.ForeColor = System.Drawing.Color.White;
            this.bSelectAll.Name = "bSelectAll";
            this.bSelectAll.UseVisualStyleBackColor = false;
            this.bSelectAll.Click += new System.EventHandler(this.bSelectAll_Click);
            // 
            // bSelectNone
            // 
            resources.ApplyResources(this.bSelectNone, "bSelectNone");
            this.bSelectNone.BackColor = System.Drawing.Color.FromArgb(0, 85, 104);
            this.bSelectNone.ForeColor = System.Drawing.Color.White;
            this.bSelectNone.Name = "bSelectNone";
            this.bSelectNone.UseVisualStyleBackColor = false;
            this.bSelectNone.Click += new System.EventHandler(this.bSelectNone_Click);
            // 
            // bLoadFile
            // 
            resources.ApplyResources(this.bLoadFile, "bLoadFile");
            this.bLoadFile.BackColor = System.Drawing.Color.FromArgb(0, 85, 104);
            this.bLoadFile.ForeColor = System.Drawing.Color.White;
            this.bLoadFile.Name = "bLoadFile";
            this.bLoadFile.UseVisualStyleBackColor = false;
            this.bLoadFile.Click += new System.EventHandler(this.bLoadFile_Click);
            // 
            // bLoadFolder
            // 
            resources.ApplyResources(this.bLoadFolder, "bLoadFolder");
            this.bLoadFolder.BackColor = System.Drawing.Color.FromArgb(0, 85, 104);
            this.bLoadFolder.ForeColor = System.Drawing.Color.White;
            this.bLoadFolder.Name = "bLoadFolder";
            this.bLoadFolder.UseVisualStyleBackColor = false;
            this.bLoadFolder.Click += new System.EventHandler(this.bLoadFolder_Click);
            // 
            // bBulkConfigure
            // 
            resources.ApplyResources(this.bBulkConfigure, "bBulkConfigure");
            this.bBulkConfigure.BackColor = System.Drawing.Color.FromArgb(0, 85, 104);
            this.bBulkConfigure.ForeColor = System.Drawing.Color.White;
            this.bBulkConfigure.Name = "bBulkConfigure";
            this.bBulkConfigure.UseVisualStyleBackColor = false;
            this.bBulkConfigure.Click += new System.EventHandler(this.bBulkConfigure_Click);
            // 
            // statusStrip
            // 
            this.layoutWindow.SetColumnSpan(this.statusStrip, 2);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pbProgress,
            this.lStatus});
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // pbProgress
            // 
            this.pbProgress.Name = "pbProgress";
            resources.ApplyResources(this.pbProgress, "pbProgress");
            this.pbProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // lStatus
            // 
            this.lStatus.BackColor = System.Drawing.Color.Transparent;
            this.lStatus.Name = "lStatus";
            resources.ApplyResources(this.lStatus, "lStatus");
            // 
            // flEula
            // 
            resources.ApplyResources(this.flEula, "flEula");
            this.layoutWindow.SetColumnSpan(this.flEula, 2);
            this.flEula.Controls.Add(this.lEula);
            this.flEula.Controls.Add(this.llEula);
            this.flEula.Name = "flEula";
            // 
            // lEula
            // 
            resources.ApplyResources(this.lEula, "lEula");
            this.lEula.Name = "lEula";
            // 
            // llEula
            // 
            resources.ApplyResources(this.llEula, "llEula");
            this.llEula.Name = "llEula";
            this.llEula.TabStop = true;
            this.llEula.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llEula_LinkClicked);
            // 
            // Discovery
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.bQuit;
            this.Controls.Add(this.layoutWindow);
            this.Name = "Discovery";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormClosing);
            this.Load += new System.EventHandler(this.MainWindowLoad);
            this.lvUnit_ContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictMainLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLogo)).EndInit();
            this.layoutWindow.ResumeLayout(false);
            this.layoutWindow.PerformLayout();
            this.tlImage.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.tlButtons.ResumeLayout(false);
            this.tlButtons.PerformLayout();
            this.layoutBulkConfigButtons.ResumeLayout(false);
            this.layoutBulkConfigButtons.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.flEula.ResumeLayout(false);
            this.flEula.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button bDiscover;
        private System.Windows.Forms.Button bConfigure;
        private System.Windows.Forms.Button bQuit;
        /// <summary>
        /// Each clock row's Tag holds a DiscoveryHelper.ClockInfo, which the configure and bulk
        /// handlers read. Rows are checked only for bulk targeting.
        /// </summary>
        private System.Windows.Forms.ListView lvUnit;
        private System.Windows.Forms.ColumnHeader lvName;
        private System.Windows.Forms.ColumnHeader lvAddress;
        private System.Windows.Forms.ColumnHeader lvStatus;
        private System.Windows.Forms.ContextMenuStrip lvUnit_ContextMenu;
        private System.Windows.Forms.ToolStripMenuItem tsmConnect;
        private System.Windows.Forms.ToolStripSeparator tssConfigure;
        private System.Windows.Forms.ToolStripMenuItem tsmAdd;
        private System.Windows.Forms.ToolStripMenuItem tsmRemove;
        private System.Windows.Forms.Button bOffline;
        private System.Windows.Forms.PictureBox pictMainLogo;
        private System.Windows.Forms.PictureBox pictLogo;
        private System.Windows.Forms.ColumnHeader lvModel;
        private System.Windows.Forms.TableLayoutPanel layoutWindow;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.ToolStripMenuItem tsmSaveClockList;
        private System.Windows.Forms.ToolStripMenuItem tsmLoadClockList;
        private System.Windows.Forms.FlowLayoutPanel layoutBulkConfigButtons;
        private System.Windows.Forms.Button bSelectAll;
        private System.Windows.Forms.Button bSelectNone;
        private System.Windows.Forms.Button bLoadFile;
        private System.Windows.Forms.Button bLoadFolder;
        private System.Windows.Forms.Button bBulkConfigure;
        /// <summary>
        /// Its CheckedChanged runs pbBulk_Click, which switches the helper and shows or hides
        /// layoutBulkConfigButtons.
        /// </summary>
        private System.Windows.Forms.CheckBox cbBulkMode;
        private System.Windows.Forms.StatusStrip statusStrip;
        /// <summary>
        /// Driven only through MyProgress, from the editors' progress callbacks.
        /// </summary>
        private System.Windows.Forms.ToolStripProgressBar pbProgress;
        /// <summary>
        /// Shows the bulk summary built in bulk_config_update and is cleared when bulk mode is
        /// turned off.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel lStatus;
        /// <summary>
        /// Starts and stops webServer through cbShare_CheckedChanged.
        /// </summary>
        private System.Windows.Forms.CheckBox cbShare;
        private System.Windows.Forms.TableLayoutPanel tlImage;
        private System.Windows.Forms.TableLayoutPanel tlButtons;
        private System.Windows.Forms.Label lLanguage;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.FlowLayoutPanel flEula;
        private System.Windows.Forms.Label lEula;
        private System.Windows.Forms.LinkLabel llEula;
    }
}
