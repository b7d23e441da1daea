/*
 * Queries through the shared ClockDiscovery run off the UI thread, and their results reach the
 * ListView through the owner's BeginInvoke or through on_ui before add_or_update or
 * refresh_displayed_data touch a row. add_or_update merges each answer into the row whose
 * ClockInfo compares equal, so a clock found again updates its row instead of adding another.
 * refresh_displayed_data redraws a row from its ClockInfo and the bulk flag. The list's click, key
 * and resize handlers here turn user actions into the SelectionChanged, DoubleClickSelect and
 * AddSelected events, and DiscoveryComplete follows each discovery round.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Comms;
using ResHelpers;

namespace ValvaVia
{
    /// <summary>
    /// Keeps the Discovery window's clock list: one row per clock (Name, Address, Model, Status)
    /// with a ClockInfo as its Tag. Fills it by discovery, by address and from clock-list files,
    /// and asks each listed clock again on update_clock_info. A clock that does not answer stays
    /// listed with Protocol 99.
    /// </summary>
    class DiscoveryHelper : IDisposable
    {
        /// <summary>
        /// Row payload kept in each ListViewItem's Tag; later answers update info in place, and
        /// BulkStatus is the status text shown in bulk mode, empty until set.
        /// </summary>
        public class ClockInfo
        {
            public ClockConnectionInfo info;
            public string BulkStatus { get; set; }

            public ClockInfo(ClockConnectionInfo info)
            {
                this.info = info;
                BulkStatus = "";
            }
        }

        /// <summary>
        /// Field mask passed to every QueryClock call; discoMask starts with the same value and is
        /// what discovery passes to FindClocks.
        /// </summary>
        private const uint queryMask = 511;

        private readonly Form owner;
        private readonly ListView list;
        private readonly Button discover;
        private bool bulkMode;
        /// <summary>
        /// Either 0 or 1: set to 1 atomically when update_clock_info starts a round and reset to 0
        /// once all of that round's continuations have finished.
        /// </summary>
        private int refreshing;

        public ClockDiscovery disco = new ClockDiscovery();
        public uint discoMask = queryMask;

        public event EventHandler SelectionChanged;
        public event EventHandler DoubleClickSelect;
        public event EventHandler AddSelected;
        public event EventHandler DiscoveryComplete;

        /// <summary>
        /// Nothing here subscribes to the list's or button's events, so the lvClocks_ handlers and
        /// btnDiscover_Click run only where they are wired to those controls.
        /// </summary>
        public DiscoveryHelper(Form owner, ListView list, Button discover)
        {
            this.owner = owner;
            this.list = list;
            this.discover = discover;
        }

        /// <summary>Bulk mode shows a check box and the bulk status on each row.</summary>
        public bool BulkMode
        {
            get { return bulkMode; }
            set
            {
                // The field must change before the rows are redrawn, because
                // refresh_displayed_data reads it to choose the status text.
                bulkMode = value;
                list.CheckBoxes = value;
                foreach (ListViewItem lvi in list.Items)
                {
                    refresh_displayed_data(lvi);
                }
                SetColumnWidths(value);
            }
        }

        public void clear_list()
        {
            list.Items.Clear();
        }

        /// <summary>Shares the list width among the columns; the status column gets more room in bulk mode.</summary>
        public void SetColumnWidths(bool bulk)
        {
            // With fewer than four columns the widths are left as they are, since four columns are
            // indexed below.
            if (list.Columns.Count < 4)
            {
                return;
            }
            // Percent shares per column; each set adds up to 100.
            int[] parts = bulk ? new int[] { 30, 20, 20, 30 } : new int[] { 35, 25, 25, 15 };
            // Floored at 100 so a tiny list still gets columns; e.g. a client width of 404 gives
            // 400 and, outside bulk mode, widths 140, 100, 100 and 60.
            int width = Math.Max(100, list.ClientSize.Width - 4);
            for (int i = 0; i < 4; i++)
            {
                list.Columns[i].Width = width * parts[i] / 100;
            }
        }

        public void refresh_displayed_data(ListViewItem item)
        {
            // Rows whose Tag is not a ClockInfo are left untouched.
            ClockInfo ci = item.Tag as ClockInfo;
            if (ci == null)
            {
                return;
            }

            string status;
            // In bulk mode the bulk status is shown even for a clock that did not answer;
            // otherwise Protocol 99 selects the no-response text.
            if (bulkMode)
            {
                status = ci.BulkStatus ?? "";
            }
            else if (ci.info.Protocol == 99)
            {
                status = R.S("window.discovery.status.no_response", "No response");
            }
            else
            {
                status = R.S("window.discovery.status.online", "Online");
            }

            string[] texts = { ci.info.Name ?? "", ci.info.RemoteAddress ?? "", ci.info.Model ?? "", status };
            // A new ListViewItem holds only its main sub-item, so sub-items are padded to four
            // before being indexed.
            while (item.SubItems.Count < texts.Length)
            {
                item.SubItems.Add("");
            }
            for (int i = 0; i < texts.Length; i++)
            {
                // Only changed texts are written, so an answer that repeats the known data leaves
                // the row as it is.
                if (item.SubItems[i].Text != texts[i])
                {
                    item.SubItems[i].Text = texts[i];
                }
            }
            // Silent clocks are greyed; the others take the list's own colour, which also removes
            // the grey once a clock answers again.
            item.ForeColor = (ci.info.Protocol == 99) ? Color.Gray : list.ForeColor;
        }

        /// <summary>
        /// Adds a clock, or updates the row of the same clock (CompareTo 0). Runs on the UI thread.
        /// </summary>
        private ListViewItem add_or_update(ClockConnectionInfo info)
        {
            foreach (ListViewItem lvi in list.Items)
            {
                ClockInfo ci = lvi.Tag as ClockInfo;
                // The first row whose clock compares equal is updated and returned; no new row is
                // added.
                if (ci != null && ci.info.CompareTo(info) == 0)
                {
                    // A listed clock that does not answer keeps what was known of it.
                    if (info.Protocol != 99 || ci.info.Protocol == 99)
                    {
                        ci.info.update(info);
                    }
                    refresh_displayed_data(lvi);
                    return lvi;
                }
            }

            // The row is filled before it is added, so it never appears empty.
            ListViewItem item = new ListViewItem();
            item.Tag = new ClockInfo(info);
            refresh_displayed_data(item);
            list.Items.Add(item);
            return item;
        }

        /// <summary>
        /// Invoke blocks the caller until the action has run on the list's thread, so
        /// load_clock_list adds rows one by one in file order.
        /// </summary>
        private void on_ui(Action action)
        {
            if (list.InvokeRequired)
            {
                list.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// The button stays disabled and the wait cursor stays on until the continuation restores
        /// both; a faulted discovery counts as finding no clocks, so the window is still restored
        /// and DiscoveryComplete still raised.
        /// </summary>
        public void btnDiscover_Click(object sender, EventArgs e)
        {
            discover.Enabled = false;
            owner.Cursor = Cursors.WaitCursor;

            disco.FindClocks(discoMask).ContinueWith(task =>
            {
                List<ClockConnectionInfo> found = task.IsFaulted ? new List<ClockConnectionInfo>() : task.Result;
                try
                {
                    // The continuation runs on a pool thread, so all row changes are posted to the
                    // UI thread; BeginInvoke does not wait for them.
                    owner.BeginInvoke(new MethodInvoker(() =>
                    {
                        foreach (ClockConnectionInfo info in found)
                        {
                            add_or_update(info);
                        }
                        SetColumnWidths(bulkMode);
                        owner.Cursor = Cursors.Default;
                        discover.Enabled = true;

                        if (DiscoveryComplete != null) DiscoveryComplete(this, EventArgs.Empty);
                    }));
                }
                catch (InvalidOperationException)
                {
                    // The window closed while discovering.
                }
            });
        }

        /// <summary>
        /// Asks every listed clock again, off the UI thread; rows are updated as answers come.
        /// A round still running is not started twice.
        /// </summary>
        public void update_clock_info()
        {
            // Exchange returns the previous flag: 1 means a round is still running, so this call
            // does nothing.
            if (Interlocked.Exchange(ref refreshing, 1) == 1)
            {
                return;
            }

            // The rows are captured now; rows added later are not asked in this round.
            List<ClockInfo> clocks = list.Items.Cast<ListViewItem>().Select(x => x.Tag as ClockInfo).Where(x => x != null).ToList();

            // Every listed clock is asked at once and each answer is applied as it arrives; the
            // final continuation clears the flag whether or not any query failed.
            Task.WhenAll(clocks.Select(ci => disco.QueryClock(queryMask, ci.info.RemoteAddress).ContinueWith(task =>
            {
                // A faulted query counts as no answer.
                ClockConnectionInfo reply = task.IsFaulted ? null : task.Result;
                try
                {
                    owner.BeginInvoke(new MethodInvoker(() =>
                    {
                        // The row is looked up again by its ClockInfo, because it may have been
                        // removed or the list cleared while the query ran; then the answer is
                        // dropped.
                        ListViewItem lvi = list.Items.Cast<ListViewItem>().FirstOrDefault(x => x.Tag == ci);
                        if (lvi == null)
                        {
                            return;
                        }
                        if (reply != null)
                        {
                            ci.info.update(reply);
                        }
                        else
                        {
                            // Only the protocol changes, so the known name, address and model stay
                            // shown, greyed.
                            ci.info.Protocol = 99;
                        }
                        refresh_displayed_data(lvi);
                    }));
                }
                catch (InvalidOperationException)
                {
                }
            }))).ContinueWith(x => refreshing = 0);
        }

        public void update_address(string oldAddress, string newAddress)
        {
            // Rows are matched by address text, not by CompareTo, and every matching row is
            // changed, not only the first.
            foreach (ListViewItem lvi in list.Items)
            {
                ClockInfo ci = lvi.Tag as ClockInfo;
                if (ci != null && ci.info.RemoteAddress == oldAddress)
                {
                    ci.info.RemoteAddress = newAddress;
                    refresh_displayed_data(lvi);
                }
            }
        }

        /// <summary>Adds the clock at this address; it is listed even if it does not answer.</summary>
        public void ManualAdd(string address)
        {
            // A faulted or null answer becomes an entry built from the address alone, which
            // add_or_update lists like any other.
            disco.QueryClock(queryMask, address).ContinueWith(task =>
            {
                ClockConnectionInfo info = (task.IsFaulted ? null : task.Result) ?? new ClockConnectionInfo(address);
                try
                {
                    owner.BeginInvoke(new MethodInvoker(() =>
                    {
                        add_or_update(info);
                        SetColumnWidths(bulkMode);
                    }));
                }
                catch (InvalidOperationException)
                {
                }
            });
        }

        public void RemoveSelected()
        {
            // Copied to a list first, because removing items changes SelectedItems while it is
            // being walked.
            foreach (ListViewItem lvi in list.SelectedItems.Cast<ListViewItem>().ToList())
            {
                list.Items.Remove(lvi);
            }
            // Raised once after all removals, even when nothing was selected.
            if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads a clock list (one clock a line, the address in the first space-separated field,
        /// lines holding '#' skipped) and lists every clock in it, asking each one.
        /// Returns (clocks that answered, clocks listed).
        /// </summary>
        public Tuple<int, int> load_clock_list(Stream input, CancellationToken ct)
        {
            // The method blocks on each query and reaches the list only through on_ui, so it can
            // run on a worker thread.
            List<string> addresses = new List<string>();
            // leaveOpen is true, so the caller's stream stays open after the reader is disposed; a
            // byte-order mark, if present, decides the encoding.
            using (StreamReader reader = new StreamReader(input, Encoding.UTF8, true, 1024, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // A '#' anywhere in a line skips the whole line, not only the text after it.
                    if (line.Contains("#") || line.Trim().Length == 0)
                    {
                        continue;
                    }
                    // Leading spaces are trimmed first; e.g. "host model serial" gives "host", and
                    // the other fields are ignored.
                    addresses.Add(line.Trim().Split(' ')[0]);
                }
            }

            int contacted = 0;
            int listed = 0;
            // All queries start here before any result is awaited, so the loop below waits on them
            // in file order while they run together.
            List<Task<ClockConnectionInfo>> queries = addresses.Select(a => disco.QueryClock(queryMask, a)).ToList();

            // Cancellation only stops the loop: addresses not yet reached are neither listed nor
            // counted.
            for (int i = 0; i < addresses.Count && !ct.IsCancellationRequested; i++)
            {
                ClockConnectionInfo info = null;
                try
                {
                    // Result blocks until the query ends and wraps a failure in
                    // AggregateException, which counts as no answer.
                    info = queries[i].Result;
                }
                catch (AggregateException)
                {
                }

                if (info != null)
                {
                    contacted++;
                }
                else
                {
                    info = new ClockConnectionInfo(addresses[i]);
                }
                // Every address processed is listed, answered or not; e.g. three addresses of
                // which one answers give (1, 3).
                listed++;

                // info is declared inside the loop body, so each lambda keeps its own clock.
                on_ui(() => add_or_update(info));
            }

            on_ui(() => SetColumnWidths(bulkMode));

            return new Tuple<int, int>(contacted, listed);
        }

        /// <summary>Writes the listed clocks, one a line: address, model, serial number.</summary>
        public bool save_clock_list(Stream output, string appName)
        {
            try
            {
                // The writer is never disposed, so the caller's stream stays open; Flush pushes
                // the buffered text out instead.
                StreamWriter writer = new StreamWriter(output, new UTF8Encoding(false));
                // The header starts with '#', so load_clock_list skips it when reading the file
                // back.
                writer.WriteLine("# {0} clock list", appName);
                foreach (ListViewItem lvi in list.Items)
                {
                    ClockInfo ci = lvi.Tag as ClockInfo;
                    if (ci != null)
                    {
                        // Empty fields and fields containing '#' are dropped and spaces become
                        // '_', so each line splits back on spaces and is not skipped as a comment;
                        // the address comes first whenever it is set, which is the field
                        // load_clock_list reads.
                        writer.WriteLine(String.Join(" ", new string[] { ci.info.RemoteAddress, ci.info.Model, ci.info.ClockSerial }.Where(x => !String.IsNullOrEmpty(x) && !x.Contains("#")).Select(x => x.Replace(' ', '_'))));
                    }
                }
                writer.Flush();
                return true;
            }
            catch (Exception)
            {
                // Any failure while writing is reported only as false.
                return false;
            }
        }

        public void lvClocks_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
        }

        public void lvClocks_DoubleClick(object sender, EventArgs e)
        {
            // Only a selected row holding a ClockInfo raises DoubleClickSelect; Enter in the key
            // handler takes the same path.
            if (list.SelectedItems.Count > 0 && list.SelectedItems[0].Tag is ClockInfo)
            {
                if (DoubleClickSelect != null) DoubleClickSelect(this, EventArgs.Empty);
            }
        }

        public void lvClocks_Resize(object sender, EventArgs e)
        {
            SetColumnWidths(bulkMode);
        }

        public void lvClocks_Click(object sender, EventArgs e)
        {
            // ItemSelectionChanged also raises this event, so one click that changes the selection
            // can raise it more than once.
            if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>Enter connects to the selected clock, '+' adds one by address, '-' removes the selected.</summary>
        public void lvCLocks_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Handled keeps these keys from the list's own handling; other keys pass through
            // unchanged.
            switch (e.KeyChar)
            {
                case '\r':
                    lvClocks_DoubleClick(sender, e);
                    e.Handled = true;
                    break;
                case '+':
                    if (AddSelected != null) AddSelected(this, EventArgs.Empty);
                    e.Handled = true;
                    break;
                case '-':
                    RemoveSelected();
                    e.Handled = true;
                    break;
            }
        }

        public void Dispose()
        {
        }
    }
}
