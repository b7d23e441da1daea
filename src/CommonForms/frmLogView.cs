/*
 * Shows a device's decoded change log in a list view, lets the user sort it by column, and saves
 * it as a CSV file. The constructor stores the raw bytes and metadata and builds a translator from
 * the formatter stream. ParseData then decodes the bytes entry by entry and batches consecutive
 * setting writes into groups. Each group becomes change descriptions, measured against the
 * settings seen so far, which are added to the list. Column clicks reconfigure the shared sorter
 * and re-sort the list, and the save button writes the list through its own save method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Comms;
using KAV;
using Solrenor.Config;
using Solrenor.Controls;
using ResHelpers;
using Extensions;
using ListViewSorter;
using System.Diagnostics;
using ApplicationBranding;

namespace CommonForms
{
    internal partial class frmLogView : Form
    {
        ResHelper F = new ResHelper("[find]SharedControls", true);

        /// <summary>
        /// Installed as the list's item sorter in the constructor; changeLog1_ColumnClick changes
        /// its columns and order.
        /// </summary>
        private ListViewColumnSorter lvUnitColumnSorter = new ListViewColumnSorter();
        private byte[] rawData;
        private ObjectMetadata metadata;
        private ConfigTranslator translator;
        /// <summary>
        /// Starts as the localized default name and is replaced by any system.unitname value picked
        /// up while parsing; it prefixes the suggested save file name.
        /// </summary>
        private string unitName;

        public frmLogView(byte[] rawData, int blockSize, ObjectMetadata metadata, System.IO.Stream formatters)
        {
            InitializeComponent();
            unitName = F.S("default.clock_name","Clock");

            // Attached before parsing, so the list already has this sorter when ParseData adds
            // items.
            changeLog1.ListViewItemSorter = lvUnitColumnSorter;

            this.rawData = rawData;
            this.metadata = metadata;
            // Built before ParseData, which uses it to turn setting differences into change
            // descriptions.
            this.translator = new ConfigTranslator(metadata, formatters, false, false, true, false);

            this.ParseData(blockSize);
        }

        private void frmLogView_Shown(object sender, EventArgs e)
        {
            // The brand colour replaces the fixed colour set in the designer.
            btnOk.BackColor = Branding.ColorBrand;
            bSave.BackColor = Branding.ColorBrand;
            btnOk.Enabled = true;
        }

        /// <summary>
        /// A group is closed when the next entry has a different time, boot or user name, repeats a
        /// key already in the group, is a syslog or error entry, or the data ends. For example, x
        /// at time 1, y at time 1 and x at time 2 give the group {x, y}, logged under the first
        /// entry, then the group {x}, logged under the third entry at the end.
        /// </summary>
        public void ParseData(int blockSize)
        {
            SPIDecoder decoder = new SPIDecoder(metadata, new System.IO.MemoryStream(rawData, false), blockSize);
            SPIDecoder.LogEntry entry = null;
            // Holds the first entry of the open group, because it is only replaced when a group is
            // closed; syslog and error entries never replace it.
            SPIDecoder.LogEntry old = null; // used to store the previous log entry

            // Accumulates every setting applied so far, so each group is described as changes
            // relative to the state before it.
            KavSet oldItems = new KavSet(); //used to store the settings of the previous changes in each log entry
            KavSet newItems = new KavSet(); //used to store the settings of the current log message
            oldItems.Set("dummy.value", "one");
            int zeroTime = 0;

            List<ConfigTranslator.ChangeDescription> descs;
            KavSet junk;

            while (true)
            {
                // get next log entry
                entry = decoder.Next();

                if (entry == null ||            // no more entries, OR
                    old == null ||              // first time, OR
                    entry.key == "syslog" ||    // display syslogs individually, OR
                    entry.key == "error" ||     // display errors individually, OR
                    old.time != entry.time ||    // this entry starts a new time, OR
                    old.boot != entry.boot ||    // this entry starts a new boot, OR
                    old.userName != entry.userName || // this entry has a different user, OR
                    newItems.ContainsKey(entry.key)) // a key is repeated
                {
                    // Process deferred changes now
                    if (newItems.Count > 0)
                    {
                        // interpret these changes
                        descs = translator.interperet_changes(oldItems, newItems, out junk, true, true, true);

                        // store resulting changes
                        if (descs != null && descs.Count > 0)
                        {
                            translator.groupChanges(descs, false);

                            // The group is recorded against its first entry.
                            changeLog1.add(old, descs);
                        }

                        // Merging into the running state before clearing means the next group is
                        // compared with everything up to this point.
                        oldItems.Set(newItems, false);
                        newItems.Clear();
                    }
                    else
                    {
                        zeroTime++;
                    }

                    // is the iteration complete?
                    if (entry == null)
                    {
                        // Placed after the flush so the last open group is still written out.
                        break;
                    }

                    // look for object updates that indicate events
                    if (entry.key.Contains("system.unitname"))
                    {
                        unitName = entry.value.String;
                    }

                    // process system and error logs
                    if (entry.key == "syslog")
                    {
                        var change = new[] 
                        {
                            new ConfigTranslator.ChangeDescription("syslog","syslog",entry.value.String,"",ConfigTranslator.ChangeState.LOG)
                        };
                        // Logged at once under the current group's first entry, which is null if
                        // nothing came before.
                        changeLog1.add(old, change.ToList());
                        // Clearing the entry keeps the message out of newItems and leaves old
                        // unchanged; the loop continues because the end check has already run.
                        entry = null;
                    }
                    else if (entry.key == "error")
                    {
                        var change = new[] 
                        {
                            new ConfigTranslator.ChangeDescription("error","error",entry.value.String,"",ConfigTranslator.ChangeState.ERROR)
                        };
                        changeLog1.add(old, change.ToList());
                        entry = null;
                    }
                    else
                    {
                        // store it for next time
                        old = entry;
                    }
                }

                // store the value in the changes, for comparison on the next log entry
                if (entry != null)
                {
                    // The key now belongs to the open group, so seeing it again closes the group
                    // even when the time, boot and user match.
                    newItems.Set(entry.key, entry.value);
                }
            }

            // Called once, after all groups and messages have been added.
            changeLog1.refresh();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void bSave_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                DateTime now = DateTime.Now;

                dialog.Title = F.S("window.logview.heading.save_log_file", "Log file name");
                dialog.CheckPathExists = true;
                dialog.CheckFileExists = false;
                // The suggested name is the unit name, a localized prefix and the local time as
                // yyyyMMdd-HHmm; D2 pads values, so month 3 and minute 7 become 03 and 07.
                dialog.FileName = string.Format("{0}_{1}_{2:D4}{3:D2}{4:D2}-{5:D2}{6:D2}.csv",
                    unitName, F.S("window.logview.default_save_prefix", "system_log"), now.Year, now.Month, now.Day, now.Hour, now.Minute);
                dialog.Filter = string.Format("{0} (*.CSV)|*.csv|{1} (*.*)|*.*",
                    F.S("file_type.csv_files", "CSV Files"), F.S("file_type.all_files", "All Files"));
                dialog.FilterIndex = 1;

                if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // OpenFile creates or overwrites the chosen file; the stream is disposed after
                    // the list is written.
                    using (var stream = dialog.OpenFile())
                    {
                        changeLog1.save(stream, true);
                    }
                }
            }
        }

        private void changeLog1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            int column = e.Column;

            // The first two columns act as one sort key, so a click on either sorts by column 0
            // and then column 1.
            if (column == 1)
            {
                column = 0;
            }
            
            // Clicking the column the sorter already reports flips the direction instead of
            // changing the columns.
            if (column == lvUnitColumnSorter.SortColumn)
            {
                // toggle the sorting order            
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
                if (column == 0)
                {
                    lvUnitColumnSorter.SortColumns = new int[] { 0, 1 };
                }
                else
                {
                    // Other columns fall back to columns 0 and 1 to order rows that tie.
                    lvUnitColumnSorter.SortColumns = new int[] { column, 0, 1 };
                }

                // A newly chosen column always starts ascending.
                lvUnitColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort
            changeLog1.Sort();
        }
    }
}
