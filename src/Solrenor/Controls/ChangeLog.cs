using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Comms;
using Solrenor.Config;
using ResHelpers;

namespace Solrenor.Controls
{
    /// <summary>
    /// The changes of a clock's event log: time, record number, user, setting, new value, old
    /// value. Rows are collected by add and shown by refresh; save writes them as CSV.
    /// </summary>
    class ChangeLog : ListView
    {
        private readonly List<ListViewItem> pending = new List<ListViewItem>();

        public ChangeLog()
        {
            FullRowSelect = true;
            foreach (string c in new[] {
                R.S("change_log.column.time", "Time"), R.S("change_log.column.record", "Record"), R.S("change_log.column.user", "User"),
                R.S("change_log.column.setting", "Setting"), R.S("change_log.column.new_value", "New value"), R.S("change_log.column.old_value", "Old value") })
            {
                Columns.Add(c);
            }
            DrawColumnHeader += (s, e) => e.DrawDefault = true;
            DrawItem += (s, e) => e.DrawDefault = true;
            DrawSubItem += (s, e) => e.DrawDefault = true;
        }

        /// <summary>
        /// A time before the clock had a date shows as boot number and seconds since that boot.
        /// </summary>
        static string timeText(SPIDecoder.LogEntry entry)
        {
            if (entry == null) return "";
            if (entry.timeValid) return entry.time.ToString("yyyy-MM-dd HH:mm:ss");
            return string.Format(R.S("change_log.value.uptime", "boot {0} +{1:D8}s"), entry.boot, entry.upTime);
        }

        /// <summary>
        /// Adds a row per change of the entry (which may be null when no entry came before).
        /// </summary>
        internal void add(SPIDecoder.LogEntry entry, List<ConfigTranslator.ChangeDescription> changes)
        {
            foreach (var d in changes)
            {
                ListViewItem item = new ListViewItem(new[] {
                    timeText(entry), entry == null ? "" : entry.offsetInLog.ToString("D8"), entry == null ? "" : entry.userName,
                    d.name, d.newValue, d.oldValue }) { Tag = d.state };
                if (d.state == ConfigTranslator.ChangeState.ERROR) item.ForeColor = Color.Red;
                else if (d.state == ConfigTranslator.ChangeState.LOG) item.ForeColor = Color.DimGray;
                else if (d.state == ConfigTranslator.ChangeState.HEADING) item.Font = new Font(Font, FontStyle.Bold);
                pending.Add(item);
            }
        }

        public void refresh()
        {
            BeginUpdate();
            Items.AddRange(pending.ToArray());
            pending.Clear();
            ControlHelpers.FitColumns(this);
            EndUpdate();
        }

        static string csv(string s)
        {
            return s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
        }

        /// <summary>
        /// Writes the rows as UTF-8 CSV, with a line of column names first when header is set.
        /// </summary>
        public void save(Stream stream, bool header)
        {
            StreamWriter w = new StreamWriter(stream, new UTF8Encoding(false));
            if (header)
            {
                w.WriteLine(string.Join(",", Columns.Cast<ColumnHeader>().Select(c => csv(c.Text))));
            }
            foreach (ListViewItem item in Items)
            {
                w.WriteLine(string.Join(",", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => csv(x.Text))));
            }
            w.Flush();
        }
    }
}
