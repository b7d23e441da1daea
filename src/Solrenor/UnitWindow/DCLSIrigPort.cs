/*
 * Shows the configuration of an IRIG-B DCLS output as a suppressible output, and its constructor
 * links config keys to controls through two UserElement entries. One entry ties the indexed IRIG-B
 * extension key to the group box, and the other ties the suppressible-outputs key to the "suppress
 * when" combo box and its label.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using KAV;
using ValvaVia.Properties;

namespace Solrenor.UnitWindow
{
    internal partial class DCLSIrigPort : SuppressibleOutput
    {
        override internal void SetCallbackParentWindow(ParentWindowUpdate callthis)
        {
            WindowUpdater = callthis;
        }

        public DCLSIrigPort(string name, KavSet config, HasChanged changed, int index)
            : base(config, changed, index,false)
        {
            InitializeComponent();
            // Keeps only the text before the first '-', trimmed; for example "A - DCLS" gives "A",
            // and a name with no dash is kept whole.
            portName = name.Split('-').First().Trim(); 
            MyName = name;
            outputKind = OutputKind.IRIGB_DCLS;
            // This element has no setter or getter; it only links the indexed IRIG-B key to the
            // group box.
            MyStaticElements.Add("cbIrigMonitor",
                new UserElement(index,
                                null,
                                null,
                                new string[] { 
                                    "output.irig.ieee1344_extensions.{0}"
                                },
                                new Control[] { gbConfig }));
            // Registered without an index, so the key "output.suppressible_outputs" is used as
            // written. SetSuppressWhen and GetSuppressWhen handle this element's value.
            MyStaticElements.Add("cbSuppressWhen", new UserElement(
                                                    SetSuppressWhen,
                                                    GetSuppressWhen,
                                                    new string[] { "output.suppressible_outputs" },
                                                    new Control[] { cbSuppressWhen, lSuppressWhen }));
        }

        /// <summary>
        /// Passes the event straight on to cbSuppressWhenChanged.
        /// </summary>
        private void cbSuppressWhen_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbSuppressWhenChanged(sender, e);
        }

    }
}
