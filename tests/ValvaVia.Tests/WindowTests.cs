/*
 * Drives the Discovery window and the unit window on the test thread against StandIn clocks.
 * Messages are pumped with Until, and each dialog is answered from Answer's timer, whose ticks
 * also run inside modal loops. Setup loads the shipped metadata and help into Program's statics
 * and points ClockDiscovery at the given addresses. OpenDiscovery, Connect, LogIn and Accept build
 * a session as a user would, and the user-tab tests use them too. xUnit builds a fresh instance
 * per test and calls Dispose after it, tearing down sessions and forms left open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CommonForms;
using Comms;
using KAV;
using Solrenor.UnitWindow;
using Xunit;

// The windows and the program's settings (Program.MyMetadata, the discovery targets) are shared
// statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValvaVia.Tests
{
    /// <summary>
    /// The Discovery window and the unit window, driven as a user would (under Xvfb): dialogs
    /// that open are answered from a timer on the window thread.
    /// </summary>
    public class WindowTests : IDisposable
    {
        /// <summary>Closes what a test left open, so no window outlives its test.</summary>
        public void Dispose()
        {
            // A session still open would poll on after its windows are gone.
            foreach (Discovery d in Application.OpenForms.OfType<Discovery>().ToList())
            {
                // activeDispatchers is private, so it is read by reflection; its sessions are
                // disposed before the forms.
                var sessions = (List<Dispatcher>)typeof(Discovery).GetField("activeDispatchers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(d);
                sessions.ForEach(x => x.Dispose());
            }
            // ToList copies the collection, since disposing a form removes it from OpenForms
            // mid-loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                f.Dispose();
            }
            // Lets pending messages run, then runs finalizers now rather than during the next
            // test.
            Application.DoEvents();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        internal static void Setup(params StandIn[] clocks)
        {
            ResHelpers.R.r = new ResHelpers.ResHelper("[find]ValvaVia.Properties.Resources");
            Program.MyMetadata = new ObjectMetadata();
            Program.MyMetadata.ParseInfo(new MemoryStream(Encoding.UTF8.GetBytes(ResHelpers.R.S("objects_list"))));
            Program.MyHelpDict = HelpDictionary.FromStream(new MemoryStream(Encoding.UTF8.GetBytes(ResHelpers.R.S("ToolTipHelp"))));
            // Each call replaces the previous targets with these addresses, comma-separated.
            ClockDiscovery.DiscoveryTargets = String.Join(",", clocks.Select(c => c.Address));
        }

        /// <summary>Runs the window thread's messages until the condition holds (or 20 s pass).</summary>
        internal static bool Until(Func<bool> done, int ms = 20000)
        {
            // Checks the condition once more after the loop so a late success still counts. With
            // the default 20000 ms and 20 ms sleeps, that is at most about 1000 rounds.
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // First match among all descendants; an absent name throws IndexOutOfRangeException.
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>Each tick hands every open window to the answer (modal loops run the timer too).</summary>
        internal static System.Windows.Forms.Timer Answer(Action<Form> answer)
        {
            // Ticks every 200 ms. The caller disposes the returned timer, which stops it, so
            // answers end with the using block.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Copied first because answering a window may close it while the loop runs.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A window whose result is set is already closing.
                    if (f.Visible && f.DialogResult == DialogResult.None) answer(f);
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>Logs in with the given passwords in turn; after the last it cancels.</summary>
        internal static Action<Form> LogIn(params string[] passwords)
        {
            // The closure keeps tries across ticks, so each login dialog gets the next password.
            // With "wrong", "Password", the first gets "wrong", the failure message is dismissed,
            // and the second gets "Password". A third prompt would be cancelled.
            int tries = 0;
            return f =>
            {
                if (f is frmPassiveLogin)
                {
                    bool more = tries < passwords.Length;
                    Find<TextBox>(f, "tbUser").Text = "admin";
                    // Once the passwords run out, the password box is emptied and Cancel is
                    // clicked.
                    Find<TextBox>(f, "tbAuth").Text = more ? passwords[tries] : "";
                    tries++;
                    Find<Button>(f, more ? "btnOk" : "btnCancel").PerformClick();
                }
                else if (f is frmSimpleMessage && f.Text == "Login Failed")
                {
                    Find<Button>(f, "bFirst").PerformClick();
                }
            };
        }

        /// <summary>Accepts the review of the changes to send.</summary>
        internal static void Accept(Form f)
        {
            // Every other form is left alone, so Accept can be handed to Answer.
            if (f is Solrenor.Windows.ChangeWindow)
            {
                Find<Button>(f, "bAccept").PerformClick();
            }
        }

        internal static Discovery OpenDiscovery()
        {
            // Set before the window is created.
            ValvaVia.Properties.Settings.Default.HasAcceptedEULA = true;
            var discovery = new Discovery();
            discovery.Show();
            return discovery;
        }

        internal static UnitWind Connect(Discovery discovery, string address, params string[] passwords)
        {
            ListView list = Find<ListView>(discovery, "lvUnit");
            Find<Button>(discovery, "bDiscover").PerformClick();
            // Waits up to 20 s for any row, then takes the one whose second column is the address;
            // First throws if it is absent.
            Assert.True(Until(() => list.Items.Count > 0));
            ListViewItem row = list.Items.Cast<ListViewItem>().First(x => x.SubItems[1].Text == address);
            row.Selected = true;

            // Login answers are active only while Configure runs and the unit window is awaited,
            // up to 10 s.
            using (Answer(LogIn(passwords)))
            {
                Find<Button>(discovery, "bConfigure").PerformClick();
                Until(() => Application.OpenForms.OfType<UnitWind>().Any(), 10000);
            }
            // null when no unit window opened, as after a refused login.
            return Application.OpenForms.OfType<UnitWind>().FirstOrDefault();
        }

        [Fact]
        public void DiscoverListsBothClocks()
        {
            using (var a = new StandIn())
            using (var b = new StandIn())
            {
                Setup(a, b);
                using (Discovery discovery = OpenDiscovery())
                {
                    ListView list = Find<ListView>(discovery, "lvUnit");
                    Find<Button>(discovery, "bDiscover").PerformClick();

                    // Compared sorted, so the order in which rows arrive does not matter.
                    Assert.True(Until(() => list.Items.Count == 2));
                    Assert.Equal(new[] { a.Address, b.Address }.OrderBy(x => x), list.Items.Cast<ListViewItem>().Select(x => x.SubItems[1].Text).OrderBy(x => x));
                    // The third column holds each clock's model.
                    Assert.All(list.Items.Cast<ListViewItem>(), x => Assert.Equal("NTS03G", x.SubItems[2].Text));
                }
            }
        }

        [Fact]
        public void ConnectOpensTheUnitWindowAndApplyStoresOnTheClock()
        {
            using (var a = new StandIn())
            {
                Setup(a);
                using (Discovery discovery = OpenDiscovery())
                {
                    // The first password fails and the second is accepted, which exercises the
                    // retry path of LogIn.
                    UnitWind editor = Connect(discovery, a.Address, "wrong", "Password");
                    Assert.NotNull(editor);
                    Assert.True(editor.MyDispatcher.Online);
                    Assert.Equal("NTS200", Find<TextBox>(editor, "tbDesignation").Text);

                    Find<TextBox>(editor, "tbLocation").Text = "Lab 4";
                    using (Answer(Accept))
                    {
                        Find<Button>(editor, "bApply").PerformClick();
                    }
                    // Apply going disabled marks the send as finished; the value is then read back
                    // through the same dispatcher.
                    Until(() => !Find<Button>(editor, "bApply").Enabled, 5000);

                    KavSet check = new KavSet(new[] { "snmp.sysLocation" });
                    Assert.Equal(Result.OK, editor.MyDispatcher.Get(check).Result);
                    Assert.Equal("Lab 4", check["snmp.sysLocation"].String);
                    editor.Close();
                }
            }
        }

        [Fact]
        public void AnOfflineModelOpensAndKeepsItsChangesLocally()
        {
            Setup();
            KavSet set;
            // The model file is read from the source tree under StandIn.Root.
            using (Stream csv = File.OpenRead(Path.Combine(StandIn.Root, "src", "ValvaVia", "OfflineData", "NTS200.csv")))
            {
                set = Program.LoadOfflineConfig(csv);
            }
            // Built with null as the first argument; the maintenance tab then has no dispatcher,
            // and Apply writes into set.
            using (UnitWind editor = new UnitWind(null, set, x => { }))
            {
                editor.Show();
                TabControl tabs = Find<TabControl>(editor, "tcTabs");
                Assert.Contains("Maintenance", tabs.TabPages.Cast<TabPage>().Select(x => x.Text));
                Assert.Null(editor.FindTabs<MaintenanceTab>().Single().GetDispatcher());

                Find<TextBox>(editor, "tbLocation").Text = "Lab 5";
                Assert.True(Find<Button>(editor, "bApply").Enabled);
                using (Answer(Accept))
                {
                    Find<Button>(editor, "bApply").PerformClick();
                }

                // The applied value lands in the loaded KavSet, Apply turns off, and the window
                // may close with nothing pending.
                Assert.Equal("Lab 5", set["snmp.sysLocation"].String);
                Assert.False(Find<Button>(editor, "bApply").Enabled);
                Assert.True(editor.CanClose());
            }
        }

        [Fact]
        public void AClockListSavedLoadsBackWithTheClocksThatDoNotAnswer()
        {
            using (var a = new StandIn())
            {
                Setup(a);
                // A free port with nothing listening gives an address that will not answer.
                string dead = "127.0.0.1:" + StandIn.FreePort();
                using (Form owner = new Form())
                {
                    // Reading Handle creates the owner's window handle before the helper is built.
                    IntPtr handle = owner.Handle;
                    ListView list = new ListView();
                    // Four columns for the helper to fill.
                    list.Columns.AddRange(new[] { new ColumnHeader(), new ColumnHeader(), new ColumnHeader(), new ColumnHeader() });
                    owner.Controls.Add(list);
                    var helper = new DiscoveryHelper(owner, list, new Button());

                    // A list with a comment line, an address followed by a name, and the
                    // unanswered address.
                    var first = helper.load_clock_list(new MemoryStream(Encoding.UTF8.GetBytes("# clocks\n" + a.Address + " lab\n" + dead + "\n")), CancellationToken.None);
                    Assert.Equal(Tuple.Create(1, 2), first);

                    var saved = new MemoryStream();
                    // Saved and then cleared, so the reload starts from an empty list and must
                    // return the same pair.
                    Assert.True(helper.save_clock_list(saved, "ValvaVia"));
                    helper.clear_list();

                    var again = helper.load_clock_list(new MemoryStream(saved.ToArray()), CancellationToken.None);
                    Assert.Equal(Tuple.Create(1, 2), again);
                    var rows = list.Items.Cast<ListViewItem>().Select(x => (DiscoveryHelper.ClockInfo)x.Tag).ToList();
                    Assert.Equal(2, rows.Count);
                    // The unanswered address still has a row, marked by its Protocol value, while
                    // the live one reports its model.
                    Assert.Equal(99, rows.Single(x => x.info.RemoteAddress == dead).info.Protocol);
                    Assert.Equal("NTS03G", rows.Single(x => x.info.RemoteAddress == a.Address).info.Model);
                }
            }
        }

        [Fact]
        public void ARefusedLoginOpensNoWindow()
        {
            using (var a = new StandIn())
            {
                Setup(a);
                using (Discovery discovery = OpenDiscovery())
                {
                    bool errorShown = false;
                    // Only the "Error" message is answered here; the login prompts are answered
                    // inside Connect.
                    using (Answer(f => { if (f is frmSimpleMessage && f.Text == "Error") { errorShown = true; Find<Button>(f, "bFirst").PerformClick(); } }))
                    {
                        // With one wrong password, LogIn cancels the second prompt and no window
                        // opens.
                        Assert.Null(Connect(discovery, a.Address, "wrong"));
                        Assert.True(Until(() => errorShown, 5000));
                    }
                }
            }
        }

        [Fact]
        public void ALostConnectionOffersReconnectAndLeavesTheWindowOffline()
        {
            UnitWind editor;
            Discovery discovery;
            using (var a = new StandIn())
            {
                Setup(a);
                discovery = OpenDiscovery();
                // The clock is disposed at the end of this block while the editor stays open.
                editor = Connect(discovery, a.Address, "Password");
                Assert.NotNull(editor);
            }

            bool asked = false;
            using (Answer(f =>
            {
                if (f is frmSimpleMessage && f.Text == "Connection Lost")
                {
                    asked = true;
                    // bSecond is the choice that leaves the window open and offline, as the checks
                    // below show.
                    Find<Button>(f, "bSecond").PerformClick();
                }
            }))
            {
                Assert.True(Until(() => asked, 30000));
            }

            // Offline, with the maintenance tab's dispatcher cleared, and the window not disposed.
            Assert.False(editor.MyDispatcher.Online);
            Assert.Null(editor.FindTabs<MaintenanceTab>().Single().GetDispatcher());
            Assert.False(editor.IsDisposed);
            // Made outside a using block, so closed by hand.
            editor.Close();
            discovery.Dispose();
        }

        [Fact]
        public void ALossAfterContinueOnTheIdleWarningIsStillReported()
        {
            UnitWind editor;
            Discovery discovery;
            bool continued = false, asked = false;
            using (var a = new StandIn())
            {
                Setup(a);
                discovery = OpenDiscovery();
                editor = Connect(discovery, a.Address, "Password");
                // A timeout of 1 brings up the idle warning soon.
                editor.MyDispatcher.SetTimeout(editor, 1);
                using (Answer(f =>
                {
                    if (f is frmSimpleMessage && f.Text == "Time Out")
                    {
                        // Raised again before Continue is clicked, so the warning does not come
                        // back while the test waits.
                        editor.MyDispatcher.SetTimeout(editor, 600000);
                        continued = true;
                        Find<Button>(f, "bFirst").PerformClick();
                    }
                }))
                {
                    Assert.True(Until(() => continued, 5000));
                }
            }

            // The clock is gone by now; the loss must still be reported after the earlier
            // Continue.
            using (Answer(f =>
            {
                if (f is frmSimpleMessage && f.Text == "Connection Lost")
                {
                    asked = true;
                    Find<Button>(f, "bSecond").PerformClick();
                }
            }))
            {
                Assert.True(Until(() => asked, 30000));
            }
            editor.Close();
            discovery.Dispose();
        }
    }
}
