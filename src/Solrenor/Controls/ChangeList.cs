using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Comms;
using Solrenor.Config;
using ResHelpers;

namespace Solrenor.Controls
{
    /// <summary>
    /// The list of changes before they are sent: setting, old value, new value, with the row's
    /// ChangeState as its Tag. Headings are bold, changes that can't be made red, network changes
    /// left out of the send grey.
    /// </summary>
    class ChangeList : ListView
    {
        public ChangeList()
        {
            FullRowSelect = true;
            Columns.Add(R.S("change_list.column.setting", "Setting"));
            Columns.Add(R.S("change_list.column.old_value", "Old value"));
            Columns.Add(R.S("change_list.column.new_value", "New value"));
        }

        static bool isNetwork(string key)
        {
            ObjectName name = new ObjectName(key);
            return name.HasPrefix("eth", "ipv4") || name.NameOnly == "net.hostname";
        }

        /// <summary>
        /// Lists the OK changes and headings, and with all the others too. newNetwork says whether
        /// network changes will be sent (they are greyed when not) and comes back saying whether
        /// any network change is listed.
        /// </summary>
        public void update(List<ConfigTranslator.ChangeDescription> descriptions, bool all, ref bool newNetwork)
        {
            bool network = false;
            BeginUpdate();
            Items.Clear();
            foreach (var d in descriptions)
            {
                if (d.state != ConfigTranslator.ChangeState.OK && d.state != ConfigTranslator.ChangeState.HEADING && !all) continue;
                ListViewItem item = new ListViewItem(new[] { d.name, d.oldValue, d.newValue }) { Tag = d.state };
                if (d.state == ConfigTranslator.ChangeState.HEADING)
                {
                    item.Font = new Font(Font, FontStyle.Bold);
                }
                else if (d.state == ConfigTranslator.ChangeState.ERROR)
                {
                    item.ForeColor = Color.Red;
                }
                else if (isNetwork(d.key))
                {
                    network = true;
                    if (!newNetwork) item.ForeColor = Color.Gray;
                }
                Items.Add(item);
            }
            ControlHelpers.FitColumns(this);
            EndUpdate();
            newNetwork = network;
        }
    }
}
