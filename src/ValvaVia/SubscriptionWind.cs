/*
 * Dialog for adding or editing one subscription: a destination address, a security name, a type
 * and a network port. The constructor fills the port list from the manager, and every port change
 * recomputes which types may be offered, using can_add and, for v2 networking, can_add_v2. When
 * none can be offered, the inputs are hidden and OK is disabled. The Type, Destination,
 * SecurityName and NetworkIndex setters push values into the controls. OK copies the controls back
 * into the fields and sets Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using ExtensionMethods;
using Comms;

namespace ValvaVia
{
    internal partial class SubscriptionWind : Form
    {
        private bool result;

        public bool Result
        {
            get { return result; }
        }

        private SubscriptionManager.Subscription.SubType type = SubscriptionManager.Subscription.SubType.UNKNOWN;

        /// <summary>
        /// The setter selects the combo item whose text matches the type's display name; if
        /// update_available has removed that name, the selection is left unchanged.
        /// </summary>
        public SubscriptionManager.Subscription.SubType Type
        {
            get { return type; }
            set
            {
                type = value;
                int idx = cbType.Items.IndexOf(subscriptions.type_name(type));
                if (idx >= 0)
                {
                    cbType.SelectedIndex = idx;
                }
            }
        }

        private IPAddress destination;

        /// <summary>
        /// The setter copies the address bytes into the control; the getter returns the field,
        /// which only the setter and OK change.
        /// </summary>
        public IPAddress Destination
        {
            get { return destination; }
            set
            {
                destination = value;
                ipAddress.SetAddressBytes(destination.GetAddressBytes());
            }
        }

        private string securityName;

        public string SecurityName
        {
            get { return securityName; }
            set
            {
                securityName = value;
                tbSecurityName.Text = securityName;
            }
        }

        private int networkIndex;
        /// <summary>
        /// Maps a network index to a combo position through ethIdxs. A changed selection raises
        /// cbEth_SelectedIndexChanged, which recomputes the offered types; an index that is not
        /// listed is ignored.
        /// </summary>
        public int NetworkIndex
        {
            get { return networkIndex; }
            set
            {
                networkIndex = value;
                int idx = ethIdxs.IndexOf(networkIndex);
                if (idx >= 0)
                {
                    cbEth.SelectedIndex = idx;
                }
            }
        }

        /// <summary>
        /// Parallel to cbEth.Items: position i holds the network index of combo item i.
        /// </summary>
        private List<int> ethIdxs = new List<int>();
        private SubscriptionManager subscriptions;
        /// <summary>
        /// Subscription index passed to can_add and can_add_v2 whenever the offered types are
        /// recomputed.
        /// </summary>
        private int editing;
        /// <summary>
        /// A networkIndex of -1 lists every port in portNames under EthernetPorts.Name; any other
        /// value lists only that port, under the manager's stored name.
        /// </summary>
        public SubscriptionWind(SubscriptionManager manager, int networkIndex, int index)
        {
            subscriptions = manager;
            InitializeComponent();

            cbEth.SuspendLayout();
            cbEth.Items.Clear();
            if (networkIndex == -1)
            {
                foreach (var portIdx in manager.portNames)
                {
                    cbEth.Items.Add(EthernetPorts.Name(portIdx.Key));
                    ethIdxs.Add(portIdx.Key);
                }
            }
            else
            {
                cbEth.Items.Add(manager.portNames[networkIndex]);
                ethIdxs.Add(networkIndex);
            }
            cbEth.ResumeLayout();
            cbEth.SelectedIndex = 0;
            editing = index;
            update_available();
        }
        /// <summary>
        /// Falls back to 0 when nothing is selected.
        /// </summary>
        private int SelectedNetworkIndex
        {
            get
            {
                if (cbEth.SelectedIndex >= 0 && cbEth.SelectedIndex < ethIdxs.Count)
                {
                    return ethIdxs[cbEth.SelectedIndex];
                }
                return 0;
            }
        }
        /// <summary>
        /// Matches the combo text against typeNames by position, so entries 0 through 5 must stay
        /// in the order V1, V2, V3, SYSLOG, SNMP_OLD, SYSLOG_OLD; any other text gives UNKNOWN.
        /// </summary>
        private SubscriptionManager.Subscription.SubType TypeIdx
        {
            get
            {
                if (cbType.Text == SubscriptionManager.typeNames[0])
                {
                    return SubscriptionManager.Subscription.SubType.SNMPV1;
                }
                if (cbType.Text == SubscriptionManager.typeNames[1])
                {
                    return SubscriptionManager.Subscription.SubType.SNMPV2;
                }
                if (cbType.Text == SubscriptionManager.typeNames[2])
                {
                    return SubscriptionManager.Subscription.SubType.SNMPV3;
                }
                if (cbType.Text == SubscriptionManager.typeNames[3])
                {
                    return SubscriptionManager.Subscription.SubType.SYSLOG;
                }
                if (cbType.Text == SubscriptionManager.typeNames[4])
                {
                    return SubscriptionManager.Subscription.SubType.SNMP_OLD;
                }
                if (cbType.Text == SubscriptionManager.typeNames[5])
                {
                    return SubscriptionManager.Subscription.SubType.SYSLOG_OLD;
                }
                return SubscriptionManager.Subscription.SubType.UNKNOWN;
            }
        }
        /// <summary>
        /// In v2 mode, dropping the first four names leaves [typeNames[4], typeNames[5]]. Item1
        /// false removes index 1 and Item2 false removes index 0, and removing 1 before 0 keeps the
        /// positions valid. For example, Item1 true with Item2 false leaves only typeNames[5]. An
        /// empty list switches to the unavailable layout.
        /// </summary>
        private void update_available()
        {
            List<string> names = new List<string>(SubscriptionManager.typeNames);
            if (!subscriptions.can_add(SelectedNetworkIndex, editing))
            {
                names = new List<string>(); //empty
            }
            else if (subscriptions.v2Networking)
            {
                names.RemoveRange(0, 4);

                //for v2 ethernet cards use the same addresses for all
                var addableV2 = subscriptions.can_add_v2(editing);

                if (!addableV2.Item1)
                {
                    names.RemoveAt(1);
                }
                if (!addableV2.Item2)
                {
                    names.RemoveAt(0);
                }
            }

            // Keeps the earlier choice if it is still offered; otherwise the first offered type is
            // selected.
            string currentText = cbType.Text;
            
            this.SuspendLayout();
    
            if (names.Count == 0)
            {
                cbType.Items.Clear();
                cbType.Visible = false;
                lType.Visible = false;
                lName.Visible = false;
                tbSecurityName.Visible = false;
                lAddress.Visible = false;
                ipAddress.Visible = false;
                bOK.Enabled = false;
                lUnavailable.Visible = true;
            }
            else
            {
                cbType.Items.Clear();
                cbType.Items.AddRange(names.ToArray());
                int idx = names.IndexOf(currentText);
                if (idx < 0)
                {
                    cbType.SelectedIndex = 0;
                }
                else
                {
                    cbType.SelectedIndex = idx;
                }
                cbType.Visible = true;
                // In v2 mode the type and name labels are hidden, but their input fields stay
                // visible.
                lType.Visible = !subscriptions.v2Networking;
                lName.Visible = !subscriptions.v2Networking;
                tbSecurityName.Visible = true;
                lAddress.Visible = true;
                ipAddress.Visible = true;
                bOK.Enabled = true;
                lUnavailable.Visible = false;
            }
            
            // Both combos are resized after their items change.
            cbType.Width = cbType.ComboWidth();
            cbEth.Width = cbEth.ComboWidth();
            
            this.ResumeLayout();
        }

        /// <summary>
        /// Copies every control value back into the fields, then closes without setting
        /// DialogResult, so callers read Result.
        /// </summary>
        private void bOK_Click(object sender, EventArgs e)
        {
            destination = new IPAddress(ipAddress.GetAddressBytes());
            securityName = tbSecurityName.Text;
            networkIndex = SelectedNetworkIndex;
            type = TypeIdx;

            result = !destination.Equals(IPAddress.Any);
            this.Close();
        }

        private void cbEth_SelectedIndexChanged(object sender, EventArgs e)
        {
            update_available();
        }
    }
}
