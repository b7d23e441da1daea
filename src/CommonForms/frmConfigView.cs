/*
 * Shows the entries of a device configuration as translated name/value rows in an owner-drawn
 * list, lets the user tick which rows to save and which to encrypt, and writes the ticked keys to
 * an XML or text file. The constructor builds a ConfigTranslator and ParseData fills the list,
 * with one SettingInfo per row stored in its Tag. Cell clicks, header clicks, context-menu items
 * and Add Special all change those SettingInfo flags and keep selectedCount and encryptedCount in
 * step with them. The draw handlers read the counts to show tri-state header boxes, and
 * update_save_button reads them together with the password box. The handlers keep an encrypted row
 * selected: encrypting a row selects it, and deselecting a row clears its encrypt flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using KAV;

using Solrenor.Config;

namespace CommonForms
{
	/// <summary>
	/// Owner-drawn configuration viewer; row state lives in each item's SettingInfo Tag, not in the
	/// ListView's own check or selection state.
	/// </summary>
	class frmConfigView : Form
	{
		private ResHelpers.ResHelper F = new ResHelpers.ResHelper("[find]SharedControls", true);

		// whether the select and encrypt columns are shown
		private bool ShowCheck1 = true;
		/// <summary>
		/// Read only by SetColumnWidths: when false, the matching checkbox column gets width 0, but
		/// its measured width is still subtracted from the space shared by the other columns.
		/// </summary>
		private bool ShowCheck2 = true;

		// metadata for the device (set of datatypes)
		private Comms.ObjectMetadata metadata = null;

		// translator to convert datatype values to those in a config
		private ConfigTranslator translator = null;

		// the actual config in use (may be the same as the default config)
		private KavSet config = null;

		// UI definition storage
		class SettingInfo
		{
			// name and displayable value
			internal string name = null;
			/// <summary>
			/// display is the text in the value column, and it is what bSave_Click writes for keys
			/// that are new or were replaced through Add Special.
			/// </summary>
			internal string display = null;

			// the set of configuration item names
			internal string[] keys = null;

			// whether the item should be saved or encrypted
			internal bool selected = false;
			/// <summary>
			/// encrypt is only set together with selected; each flag change is matched by a change
			/// to selectedCount or encryptedCount.
			/// </summary>
			internal bool encrypt = false;

			// an internal way of defining the order the items are listed in (based on their functionality)
			internal uint orderHint = 0;

			// the key whose value was replaced through Add Special, if any
			internal string editedKey = null;

			/// <summary>
			/// keys holds the config keys the translator consumed for this row, so one row may save
			/// several keys.
			/// </summary>
			internal SettingInfo(string[] keys, uint orderHint, string name, string display)
			{
				this.keys = keys;
				this.name = name;
				this.display = display;
				this.orderHint = orderHint;
				this.selected = false;
				this.encrypt = false;
			}
		}

		// Are there any items selected?
		private int selectedCount = 0;

		// Are any items marked for encryption?
		private int encryptedCount = 0;

		// was the list width changed? if so updates to the column widths would affect behaviour
		private int oldWidth = 0;

		/// <summary>
		/// InitializeComponent must run before ParseData, because ParseData fills lvConfig and
		/// update_save_button reads tbPassword and sets bSave.
		/// </summary>
		public frmConfigView(KavSet config, Comms.ObjectMetadata metadata, Stream formatters)
		{
			InitializeComponent();
			this.config = config;
			this.metadata = metadata;
			this.translator = new ConfigTranslator(metadata, formatters, false, false, true, false);
			ParseData();
		}

		/// <summary>
		/// The brand colour is applied to bSave first, and update_save_button then turns it grey
		/// again if nothing can be saved yet.
		/// </summary>
		private void frmConfigView_Shown(object sender, EventArgs e)
		{
			bClose.BackColor = ApplicationBranding.Branding.ColorBrand;
			bSave.BackColor = ApplicationBranding.Branding.ColorBrand;
			bClose.Enabled = true;
			update_save_button();
		}

		/// <summary>
		/// Walks every config key and asks the translator to print it; one print can consume
		/// several keys (item.Processed), and those keys go into done so they are not printed again
		/// as their own rows.
		/// </summary>
		public void ParseData()
		{
			SortedSet<string> done = new SortedSet<string>();
			var all_items = new List<ListViewItem>();
			foreach (var itemname in config)
			{
				Comms.ObjectName name = new Comms.ObjectName(itemname.Key);
				if (!done.Contains(itemname.Key))
				{
					PrintItem item = translator.print(config, itemname.Key);

					if (item.Processed != null)
					{
						foreach (string s in item.Processed)
						{
							if (!done.Contains(s))
								done.Add(s);
						}
					}

					uint order = 0;
					if (item.Name != null)
					{
						// Rows whose formatter sets DontPrint get no list entry, but their keys
						// were already marked done above.
						if (item.Formatter == null || !item.Formatter.DontPrint)
						{
							// The order key packs fields into bits: subdevice index from bit 28,
							// group from bit 18, array index from bit 10, and the hint in the low
							// bits. For example, subdevice 0, group 2, array 1 and hint 5 give
							// 524288 + 1024 + 5 = 525317.
							Comms.ObjectName basename = new Comms.ObjectName(itemname.Key);
							
							// Subdevice index != 0 items go last
							order |= (uint)(basename.SubDeviceIndex << 28);
							// add the group index
							if (item.Formatter != null)
								order |= (uint)(item.Formatter.OrderGroup << 18);
							// add the array index
							order |= (uint)(basename.ArrayIndex << 10);
							// finally add the ordering index within the group
							if (item.Formatter != null)
								order |= (uint)(item.Formatter.OrderHint) << 0;
							// The two empty sub-items are the save and encrypt cells, which
							// lvConfig_DrawSubItem paints as checkboxes; sub-items 2 and 3 hold
							// the name and the value.
							ListViewItem li = new ListViewItem(new string[] { "", "", item.Name, item.Value }) { Tag = new SettingInfo(item.Processed, order, item.Name, item.Value),  };
							all_items.Add(li);
						}
					}
				}
			}
			// sort by the order hint
			all_items.Sort((x, y) => {
				SettingInfo xinfo = x.Tag as SettingInfo;
				SettingInfo yinfo = y.Tag as SettingInfo;
				int cmp = 0;
				if ((cmp = xinfo.orderHint.CompareTo(yinfo.orderHint)) != 0)
					return cmp;
				return 0; // we're already in attribute name order, so no need to do extra processing
			});

			// Replaces the whole list; the counts are not reset here, so they start at zero only
			// because the constructor is the caller.
			lvConfig.Items.Clear();
			lvConfig.Items.AddRange(all_items.ToArray());
			update_save_button();
		}

		/// <summary>
		/// Save is allowed when at least one row is selected and, if any row is encrypted, the
		/// password box is not empty. For example, two selected rows, one encrypted and an empty
		/// password leave Save disabled.
		/// </summary>
		private void update_save_button()
		{
			bool save_ok = false;
			if (this.selectedCount > 0)
			{
				if (this.encryptedCount == 0)
					save_ok = true;
				else // encryptedCount > 0
					save_ok = !String.IsNullOrEmpty(tbPassword.Text);
			}
			if (save_ok)
			{
				bSave.Enabled = true;
				bSave.BackColor = ApplicationBranding.Branding.ColorBrand;
			}
			else
			{
				bSave.Enabled = false;
				bSave.BackColor = System.Drawing.Color.LightGray;
			}
		}

		/// <summary>
		/// Columns 0 and 1 are painted here as centred checkboxes taken from the row's flags; other
		/// columns, and rows without a SettingInfo, use default drawing.
		/// </summary>
		private void lvConfig_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
		{
			SettingInfo setting = e.Item.Tag as SettingInfo;
			if (setting == null)
			{
				e.DrawDefault = true;
				return;
			}

			if (e.ColumnIndex == 0)
			{
				// draw select checkboxes
				Graphics g = e.Graphics;
				if (e.Item.Selected && lvConfig.Focused)
					g.FillRectangle(Brushes.DodgerBlue, e.Bounds);
				else
					g.FillRectangle(Brushes.White, e.Bounds);
				var drawstate = setting.selected ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
				Size sCheckbox = CheckBoxRenderer.GetGlyphSize(g, drawstate);
				// Centring uses integer division: a 60-pixel-wide cell and a 13-pixel glyph give
				// 30 - 6 = 24 pixels from the cell's left edge.
				int cboxX = (e.Bounds.Width / 2 - sCheckbox.Width / 2);
				int cboxY = (e.Bounds.Height / 2 - sCheckbox.Height / 2);
				cboxX += e.Bounds.X;
				cboxY += e.Bounds.Y;
				CheckBoxRenderer.DrawCheckBox(g, new Point(cboxX, cboxY), drawstate);
			}
			else if (e.ColumnIndex == 1)
			{
				// draw encrypt selection checkboxes
				Graphics g = e.Graphics;
				if (e.Item.Selected && lvConfig.Focused)
					g.FillRectangle(Brushes.DodgerBlue, e.Bounds);
				else
					g.FillRectangle(Brushes.White, e.Bounds);
				var drawstate = setting.encrypt ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
				Size sCheckbox = CheckBoxRenderer.GetGlyphSize(g, drawstate);
				int cboxX = (e.Bounds.Width / 2 - sCheckbox.Width / 2);
				int cboxY = (e.Bounds.Height / 2 - sCheckbox.Height / 2);
				cboxX += e.Bounds.X;
				cboxY += e.Bounds.Y;
				CheckBoxRenderer.DrawCheckBox(g, new Point(cboxX, cboxY), drawstate);
			}
			else
			{
				e.DrawDefault = true;
			}
		}

		/// <summary>
		/// Draws the two checkbox headers as tri-state boxes worked out from the counts, followed
		/// by the column text; other headers are drawn by default.
		/// </summary>
		private void lvConfig_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
			// relX is the offsetted screen rectangle
			Rectangle relX = lvConfig.RectangleToScreen(e.Bounds);
			Point curPt = new Point(Control.MousePosition.X, Control.MousePosition.Y);
			relX.X += 8;
			if (e.ColumnIndex == 0)
			{
				// First column is proper (select checkboxes) - draw that
				e.DrawBackground();
				if (relX.Contains(curPt))
				{
					// paint hovered over highlight
					using (SolidBrush b = new SolidBrush(Color.FromArgb(255, 217, 235, 249)))
					{
						e.Graphics.FillRectangle(b, e.Bounds);
					}
				}
				CheckBoxState cbstate;
				// With an empty list, selectedCount and Items.Count are both 0, so the header
				// shows as checked rather than unchecked.
				if (selectedCount == lvConfig.Items.Count)
					cbstate = CheckBoxState.CheckedNormal;
				else if (selectedCount == 0)
					cbstate = CheckBoxState.UncheckedNormal;
				else
					cbstate = CheckBoxState.MixedNormal;

				// We draw the check item neatly in the centre of this cell.
				Size sCheckbox = CheckBoxRenderer.GetGlyphSize(e.Graphics, cbstate);

				float textCentreY = e.Bounds.Height / 2 - e.Font.GetHeight(e.Graphics) / 2;
				Point sTextLocation = new Point(e.Bounds.X + sCheckbox.Width + 5, (int)(e.Bounds.Y + textCentreY));
				TextRenderer.DrawText(e.Graphics, e.Header.Text, e.Font, sTextLocation, e.ForeColor);

				CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(e.Bounds.X + 5, (int)(e.Bounds.Y + textCentreY)), cbstate);
			}
			else if (e.ColumnIndex == 1)
			{
				// Second column is proper (encrypt option checkboxes) - draw that
				e.DrawBackground();
				if (relX.Contains(curPt))
				{
					// paint hovered over highlight
					using (SolidBrush b = new SolidBrush(Color.FromArgb(255, 217, 235, 249)))
					{
						e.Graphics.FillRectangle(b, e.Bounds);
					}
				}
				CheckBoxState cbstate;
				if (encryptedCount == lvConfig.Items.Count)
					cbstate = CheckBoxState.CheckedNormal;
				else if (encryptedCount == 0)
					cbstate = CheckBoxState.UncheckedNormal;
				else
					cbstate = CheckBoxState.MixedNormal;

				// We draw the check item neatly in the centre of this cell.
				Size sCheckbox = CheckBoxRenderer.GetGlyphSize(e.Graphics, cbstate);

				float textCentreY = e.Bounds.Height / 2 - e.Font.GetHeight(e.Graphics) / 2;
				Point sTextLocation = new Point(e.Bounds.X + sCheckbox.Width + 5, (int)(e.Bounds.Y + textCentreY));
				TextRenderer.DrawText(e.Graphics, e.Header.Text, e.Font, sTextLocation, e.ForeColor);

				CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(e.Bounds.X + 5, (int)(e.Bounds.Y + textCentreY)), cbstate);
			}
			else
			{
				// Other columns - proceed as normal.
				e.DrawDefault = true;
			}
		}

		/// <summary>
		/// A click in column 0 toggles save and a click in column 1 toggles encrypt; the column is
		/// found from the hit sub-item's index within its row.
		/// </summary>
		private void lvConfig_MouseClick(object sender, MouseEventArgs e)
		{
			ListViewItem.ListViewSubItem hitSub = lvConfig.HitTest(e.X, e.Y).SubItem;
			ListViewItem hitItem = lvConfig.HitTest(e.X, e.Y).Item;
			SettingInfo selItem = hitItem.Tag as SettingInfo;
			if (selItem == null)
				return;

			int colIndex = hitItem.SubItems.IndexOf(hitSub);
			int selectState = 0;
			int encryptState = 0;

			// The header state is taken before and after the change: if it changes, the whole list
			// is refreshed so the header is repainted; otherwise only the clicked row is
			// invalidated. For example, with 3 rows and 2 selected, selecting the third moves the
			// state from mixed to all and forces a Refresh.
			if (selectedCount == lvConfig.Items.Count)
				selectState = 1;
			else if (selectedCount == 0)
				selectState = -1;
			if (encryptedCount == lvConfig.Items.Count)
				encryptState = 1;
			else if (encryptedCount == 0)
				encryptState = -1;

			if (colIndex == 0)
			{
				selItem.selected = !selItem.selected;
				if (selItem.selected)
					selectedCount += 1;
				else
				{
					selectedCount -= 1;
					// Deselecting a row also drops its encryption so that encryptedCount never
					// counts an unsaved row.
					if (selItem.encrypt)
					{
						selItem.encrypt = false;
						encryptedCount -= 1;
					}
				}
			}
			else if (colIndex == 1)
			{
				selItem.encrypt = !selItem.encrypt;
				if (selItem.encrypt)
				{
					encryptedCount += 1;
					if (!selItem.selected)
					{
						selItem.selected = true;
						selectedCount += 1;
					}
				}
				else
					encryptedCount -= 1;
			}

			int newSelectState = 0;
			int newEncryptState = 0;
			if (selectedCount == lvConfig.Items.Count)
				newSelectState = 1;
			else if (selectedCount == 0)
				newSelectState = -1;
			if (encryptedCount == lvConfig.Items.Count)
				newEncryptState = 1;
			else if (encryptedCount == 0)
				newEncryptState = -1;

			if (selectState != newSelectState || encryptState != newEncryptState)
				lvConfig.Refresh();
			else
				lvConfig.Invalidate(hitItem.Bounds);

			update_save_button();
		}

		/// <summary>
		/// Clicking a checkbox header selects or encrypts all rows when none are set yet, and
		/// otherwise clears that flag on all rows, even when only some had it.
		/// </summary>
		private void lvConfig_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (e.Column == 0)
			{
				if (selectedCount == 0)
				{
					foreach (ListViewItem itm in lvConfig.Items)
					{
						SettingInfo si = itm.Tag as SettingInfo;
						if (si != null)
							si.selected = true;
					}
					// The count is set to Items.Count, which matches only while every row carries
					// a SettingInfo.
					selectedCount = lvConfig.Items.Count;
				}
				else
				{
					foreach (ListViewItem itm in lvConfig.Items)
					{
						SettingInfo si = itm.Tag as SettingInfo;
						if (si != null)
						{
							si.selected = false;
							si.encrypt = false; // deselecting also deencrypts - an encrypted setting is automatically saved.
						}
					}
					selectedCount = 0;
					encryptedCount = 0;
				}
			}
			else if (e.Column == 1)
			{
				if (encryptedCount == 0)
				{
					foreach (ListViewItem itm in lvConfig.Items)
					{
						SettingInfo si = itm.Tag as SettingInfo;
						if (si != null)
						{
							si.encrypt = true;
							si.selected = true;
						}
					}
					encryptedCount = lvConfig.Items.Count;
					selectedCount = lvConfig.Items.Count; // an encrypted setting is automatically selected.
				}
				else
				{
					foreach (ListViewItem itm in lvConfig.Items)
					{
						SettingInfo si = itm.Tag as SettingInfo;
						if (si != null)
							si.encrypt = false;
					}
					encryptedCount = 0;
				}
			}

			lvConfig.Refresh();
			update_save_button();
		}

		/// <summary>
		/// Measures each header, adding 1.5 glyph widths for the checkbox headers, then widens the
		/// name and value columns to their longest cell text. The checkbox columns keep their
		/// measured width, and the remaining width is shared among the other columns in proportion
		/// to their text. For example, a 500-pixel list with checkbox widths 40 and 50 and text
		/// widths 120 and 80 leaves 385 pixels, giving 231 and 154.
		/// </summary>
		public void SetColumnWidths()
		{
			oldWidth = lvConfig.Width;
			float[] columnTextWidths = new float[lvConfig.Columns.Count];
			Graphics g = lvConfig.CreateGraphics();
			// Compute the smallest column size that fits each column
			for (int i = 0; i < lvConfig.Columns.Count; ++i)
			{
				columnTextWidths[i] = g.MeasureString(lvConfig.Columns[i].Text, lvConfig.Font).Width + 5; // include some padding
				if (i < 2) // for the select and encrypt columns, we need to measure the header checkbox, not just the text.
					columnTextWidths[i] += (float) (CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.MixedNormal).Width * 1.5);
			}
			foreach (ListViewItem itm in lvConfig.Items)
			{
				// skip the checkbox columns since we will never need to widen them except for the label width.
				for (int i = 2; i < lvConfig.Columns.Count; ++i)
				{
					float currWidth = g.MeasureString(itm.SubItems[i].Text, lvConfig.Font).Width + 5;
					if (currWidth > columnTextWidths[i])
						columnTextWidths[i] = currWidth;
				}
			}
			// sum up the total width: the columns share the available width of the list in proportion to their content.
			float totalWidth = columnTextWidths.Sum();
			// The 25 pixels held back from the list width are not handed to any column.
			float availWidth = lvConfig.Width - 25;
			// Special-casing: the first and second columns only get the width they need
			if (ShowCheck1)
				lvConfig.Columns[0].Width = (int)Math.Round(columnTextWidths[0]);
			else lvConfig.Columns[0].Width = 0;
			if (ShowCheck2)
				lvConfig.Columns[1].Width = (int)Math.Round(columnTextWidths[1]);
			else lvConfig.Columns[1].Width = 0;
			totalWidth -= columnTextWidths[0] + columnTextWidths[1];
			availWidth -= columnTextWidths[0] + columnTextWidths[1];
			// The rest of the columns can be justified normally.
			for (int i = 2; i < lvConfig.Columns.Count; ++i)
			{
				// A column is never made narrower than its measured text, so the total can exceed
				// the list width and produce a horizontal scrollbar.
				float colWidth = columnTextWidths[i] / totalWidth * availWidth;
				// we can't set a column width < the title width.
				if (colWidth < columnTextWidths[i])
					colWidth = columnTextWidths[i];
				lvConfig.Columns[i].Width = (int)Math.Round(colWidth);
			}
		}

		/// <summary>
		/// Only width changes trigger a new layout; height-only resizes are ignored.
		/// </summary>
		private void lvConfig_Resize(object sender, EventArgs e)
		{
			if (oldWidth != lvConfig.Width)
			{
				SetColumnWidths();
			}
		}

		private void bClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Typing or clearing the password can change whether Save is allowed when encrypted rows
		/// exist.
		/// </summary>
		private void tbPassword_TextChanged(object sender, EventArgs e)
		{
			update_save_button();
		}

		/// <summary>
		/// select and encrypt are +1 to set, -1 to clear or 0 to leave alone, applied to each row
		/// in lvConfig.SelectedItems. Clearing select also clears encrypt, and setting encrypt also
		/// sets select.
		/// </summary>
		private void update_items(IEnumerable<ListViewItem> items, int select, int encrypt)
		{
			// selectstate, encryptstate: 1 = all selected, -1 = none selected, 0 = mixed
			int selectState = 0;
			int encryptState = 0;
			if (selectedCount == lvConfig.Items.Count)
				selectState = 1;
			else if (selectedCount == 0)
				selectState = -1;
			if (encryptedCount == lvConfig.Items.Count)
				encryptState = 1;
			else if (encryptedCount == 0)
				encryptState = -1;

			// firstIdx and lastIdx track the range of rows that changed, so RedrawItems repaints
			// only that span; lastIdx stays negative when nothing changed.
			int firstIdx = Int32.MaxValue;
			int lastIdx = Int32.MinValue;

			foreach (ListViewItem itm in lvConfig.SelectedItems)
			{
				bool modified = false;
				SettingInfo setting = itm.Tag as SettingInfo;
				if (setting != null)
				{
					if (select < 0 && setting.selected)
					{
						modified = true;
						selectedCount -= 1;
						setting.selected = false;
						if (setting.encrypt) encryptedCount -= 1;
						setting.encrypt = false;
					}
					else if (select > 0 && !setting.selected)
					{
						modified = true;
						selectedCount += 1;
						setting.selected = true;
					}

					if (encrypt < 0 && setting.encrypt)
					{
						modified = true;
						encryptedCount -= 1;
						setting.encrypt = false;
					}
					else if (encrypt > 0 && !setting.encrypt)
					{
						modified = true;
						encryptedCount += 1;
						setting.encrypt = true;
						if (!setting.selected) selectedCount += 1;
						setting.selected = true;
					}

					if (modified)
					{
						if (itm.Index < firstIdx)
							firstIdx = itm.Index;
						if (itm.Index > lastIdx)
							lastIdx = itm.Index;
					}
				}
			}

			if (lastIdx >= 0)
			{
				// update the header checkbox if needed
				int newSelectState = 0;
				int newEncryptState = 0;
				if (selectedCount == lvConfig.Items.Count)
					newSelectState = 1;
				else if (selectedCount == 0)
					newSelectState = -1;
				if (encryptedCount == lvConfig.Items.Count)
					newEncryptState = 1;
				else if (encryptedCount == 0)
					newEncryptState = -1;

				// As in lvConfig_MouseClick, a change in either header state needs a full Refresh
				// to repaint the header boxes.
				if (selectState != newSelectState || encryptState != newEncryptState)
					lvConfig.Refresh();
				else
					lvConfig.RedrawItems(firstIdx, lastIdx, false);
			}
			update_save_button();
		}

		/// <summary>
		/// Each of the four menu handlers passes one (select, encrypt) pair to update_items, acting
		/// on the rows highlighted in the list.
		/// </summary>
		private void tsmSelect_Click(object sender, EventArgs e)
		{
			update_items(lvConfig.SelectedItems.Cast<ListViewItem>(), 1, 0);
		}

		private void tsmDeselect_Click(object sender, EventArgs e)
		{
			update_items(lvConfig.SelectedItems.Cast<ListViewItem>(), -1, 0);
		}

		private void tsmEncrypt_Click(object sender, EventArgs e)
		{
			update_items(lvConfig.SelectedItems.Cast<ListViewItem>(), 0, 1);
		}

		private void tsmDeEncrypt_Click(object sender, EventArgs e)
		{
			update_items(lvConfig.SelectedItems.Cast<ListViewItem>(), 0, -1);
		}

		/// <summary>
		/// Shared by the context-menu item and the Add Special button. It either replaces the value
		/// of an existing row that already holds the chosen attribute, or inserts a new selected
		/// row.
		/// </summary>
		private void tsmAddSpecial_Click(object sender, EventArgs e)
		{
			using (frmAddSpecial dlg = new frmAddSpecial())
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					uint orderHint = 0;
					int insertIndex = 0;
					try
					{
						// The order hint comes from the first BulkConfig.specials entry whose
						// Item1 matches the attribute; if none matches, First throws and the hint
						// stays 0.
						orderHint = (from x in BulkConfig.specials where x.Item1 == dlg.Attribute select x.Item2).First();
					}
					catch (Exception) { }

					// Updating existing item or created?
					bool exists = false;
					foreach (ListViewItem itm in lvConfig.Items)
					{
						SettingInfo setting = itm.Tag as SettingInfo;
						if (setting != null)
						{
							// Rows whose hint has 8 above bit 16 and a lower 16-bit part smaller
							// than the new hint push the insert position past themselves. Without
							// such rows the new row goes to the top.
							if (setting.orderHint >> 16 == 8 && (setting.orderHint & 0xFFFF) < orderHint)
								insertIndex = itm.Index + 1;

							// An existing row keeps its save and encrypt flags; editedKey makes
							// bSave_Click write the new display value for that key instead of the
							// config's element.
							if (setting.keys.Contains(dlg.Attribute))
							{
								setting.display = dlg.Value;
								setting.editedKey = dlg.Attribute;
								itm.SubItems[3].Text = dlg.Value;
								exists = true;
								break;
							}
						}
					}
					if (!exists)
					{
						var lvi = new ListViewItem(new string[] { "", "", dlg.Friendly, dlg.Value }) { Tag = new SettingInfo(new string[] { dlg.Attribute }, orderHint, dlg.Friendly, dlg.Value), };
						(lvi.Tag as SettingInfo).selected = true;
						selectedCount++;
						// Special credentials case - always check the Encrypt box
						if (dlg.Attribute.StartsWith("credentials"))
						{
							// The masking changes only the visible cell; SettingInfo.display keeps
							// the entered value, and that is what gets saved.
							if (dlg.Attribute.Contains("password"))
								lvi.SubItems[3].Text = "*****";
							(lvi.Tag as SettingInfo).encrypt = true;
							encryptedCount++;
						}

						lvConfig.Items.Insert(insertIndex, lvi);
					}
					lvConfig.Refresh();
					update_save_button();
				}
			}
		}

		/// <summary>
		/// Gathers the keys of every selected row together with their elements, plus the subset of
		/// keys to encrypt, then writes them in the format chosen by the radio buttons.
		/// </summary>
		private void bSave_Click(object sender, EventArgs e)
		{
			List<KeyValuePair<string, KavElement>> savedItems = new List<KeyValuePair<string, KavElement>>();
			List<string> encItems = new List<string>();
			foreach (ListViewItem lvi in lvConfig.Items)
			{
				SettingInfo si = lvi.Tag as SettingInfo;
				if (si != null && si.selected)
				{
					foreach (string tmpkey in si.keys)
					{
						// For a row with several keys, only the key equal to editedKey gets a new
						// element; the other keys still use their config values.
						string curKey = tmpkey;
						KavElement element;
						// Keys missing from the device config, such as added specials, and keys
						// whose value was replaced through Add Special get a new element carrying
						// the displayed value, tagged with the entry's order hint.
						if (curKey == si.editedKey || !config.TryGetValue(curKey, out element))
						{
							element = new KavElement(null, si.display);
							element.Tag = si.orderHint;
						}
						savedItems.Add(new KeyValuePair<string, KavElement>(curKey, element));
						if (si.encrypt)
							encItems.Add(curKey);
					}
				}
			}

			// The file filter follows the chosen format, and the same radio button later decides
			// which writer is used.
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.InitialDirectory = Application.ExecutablePath.ToString();
			dlg.Title = F.S("window.config_viewer.title.save_configuration", "Save Configuration...");
			if (rbXML.Checked)
			{
				dlg.Filter = string.Format("{0} (*.xml)|*.xml", F.S("window.config_viewere.file_type.config_files", "config files"));
			}
			else if (rbTxt.Checked)
			{
				dlg.Filter = string.Format("{0} (*.txt)|*.txt", F.S("window.config_viewere.file_type.config_files", "config files"));
			}
			dlg.CheckFileExists = false;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				if (rbXML.Checked)
				{
					// This local config is a new AdvancedConfig that shadows the KavSet field of
					// the same name.
					AdvancedConfig config = new AdvancedConfig();
					config.encryptedSettings = encItems;
					config.EncryptionPassword = tbPassword.Text;
					var stream = dlg.OpenFile();
					config.Write(metadata, null, savedItems, stream);
					stream.Close();
				}
				else if (rbTxt.Checked)
				{
					// The text format passes the encrypted keys and the password straight to
					// WriteAVP instead of setting them on an AdvancedConfig.
					var stream = dlg.OpenFile();
					AdvancedConfig.WriteAVP(metadata, savedItems, encItems, tbPassword.Text, stream);
					stream.Close();
				}
			}
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private TableLayoutPanel tableLayoutPanel1;

		/// <summary>
		/// Its columns are added in the order cSave, cEncrypt, cName, cValue, which is what gives
		/// the handlers' column indices 0 to 3 their meaning.
		/// </summary>
		private ListView lvConfig;
		private ColumnHeader cName;
		private ColumnHeader cValue;
		private ColumnHeader cSave;
		private ColumnHeader cEncrypt;
		private TableLayoutPanel tlButtons;
		/// <summary>
		/// Set to hide typed characters; its TextChanged event re-checks whether Save is allowed.
		/// </summary>
		private TextBox tbPassword;
		private Label lPassword;
		private Button bClose;
		private Button bSave;
		private Label lFormat;
		/// <summary>
		/// Checked at startup, so the XML filter and writer are the default choice.
		/// </summary>
		private RadioButton rbXML;
		private RadioButton rbTxt;
		private ContextMenuStrip lvConfig_ContextMenu;
		private ToolStripMenuItem tsmSelect;
		private ToolStripMenuItem tsmDeselect;
		private ToolStripSeparator tssMenu1;
		private ToolStripMenuItem tsmEncrypt;
		private ToolStripMenuItem tsmDeEncrypt;
		private ToolStripSeparator tssMenu2;
		private ToolStripMenuItem tsmAddSpecial;
		/// <summary>
		/// Its Click is wired to tsmAddSpecial_Click, the same handler as the context-menu item.
		/// </summary>
		private Button bAddSpecial;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container, which owns the context menu created with it.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfigView));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.lvConfig = new System.Windows.Forms.ListView();
			this.cSave = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.cEncrypt = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.cName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.cValue = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.lvConfig_ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmSelect = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmDeselect = new System.Windows.Forms.ToolStripMenuItem();
			this.tssMenu1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsmEncrypt = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmDeEncrypt = new System.Windows.Forms.ToolStripMenuItem();
			this.tssMenu2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsmAddSpecial = new System.Windows.Forms.ToolStripMenuItem();
			this.tlButtons = new System.Windows.Forms.TableLayoutPanel();
			this.bAddSpecial = new System.Windows.Forms.Button();
			this.bClose = new System.Windows.Forms.Button();
			this.bSave = new System.Windows.Forms.Button();
			this.lPassword = new System.Windows.Forms.Label();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.lFormat = new System.Windows.Forms.Label();
			this.rbXML = new System.Windows.Forms.RadioButton();
			this.rbTxt = new System.Windows.Forms.RadioButton();
			this.tableLayoutPanel1.SuspendLayout();
			this.lvConfig_ContextMenu.SuspendLayout();
			this.tlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.lvConfig, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tlButtons, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// lvConfig
			// 
			this.lvConfig.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cSave,
            this.cEncrypt,
            this.cName,
            this.cValue});
			this.lvConfig.ContextMenuStrip = this.lvConfig_ContextMenu;
			resources.ApplyResources(this.lvConfig, "lvConfig");
			this.lvConfig.FullRowSelect = true;
			this.lvConfig.Name = "lvConfig";
			this.lvConfig.OwnerDraw = true;
			this.lvConfig.UseCompatibleStateImageBehavior = false;
			this.lvConfig.View = System.Windows.Forms.View.Details;
			this.lvConfig.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvConfig_ColumnClick);
			this.lvConfig.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lvConfig_DrawColumnHeader);
			this.lvConfig.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lvConfig_DrawSubItem);
			this.lvConfig.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvConfig_MouseClick);
			this.lvConfig.Resize += new System.EventHandler(this.lvConfig_Resize);
			// 
			// cSave
			// 
			resources.ApplyResources(this.cSave, "cSave");
			// 
			// cEncrypt
			// 
			resources.ApplyResources(this.cEncrypt, "cEncrypt");
			// 
			// cName
			// 
			resources.ApplyResources(this.cName, "cName");
			// 
			// cValue
			// 
			resources.ApplyResources(this.cValue, "cValue");
			// 
			// lvConfig_ContextMenu
			// 
			this.lvConfig_ContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSelect,
            this.tsmDeselect,
            this.tssMenu1,
            this.tsmEncrypt,
            this.tsmDeEncrypt,
            this.tssMenu2,
            this.tsmAddSpecial});
			this.lvConfig_ContextMenu.Name = "lvUnit_ContextMenu";
			resources.ApplyResources(this.lvConfig_ContextMenu, "lvConfig_ContextMenu");
			// 
			// tsmSelect
			// 
			this.tsmSelect.Name = "tsmSelect";
			resources.ApplyResources(this.tsmSelect, "tsmSelect");
			this.tsmSelect.Click += new System.EventHandler(this.tsmSelect_Click);
			// 
			// tsmDeselect
			// 
			this.tsmDeselect.Name = "tsmDeselect";
			resources.ApplyResources(this.tsmDeselect, "tsmDeselect");
			this.tsmDeselect.Click += new System.EventHandler(this.tsmDeselect_Click);
			// 
			// tssMenu1
			// 
			this.tssMenu1.Name = "tssMenu1";
			resources.ApplyResources(this.tssMenu1, "tssMenu1");
			// 
			// tsmEncrypt
			// 
			this.tsmEncrypt.Name = "tsmEncrypt";
			resources.ApplyResources(this.tsmEncrypt, "tsmEncrypt");
			this.tsmEncrypt.Click += new System.EventHandler(this.tsmEncrypt_Click);
			// 
			// tsmDeEncrypt
			// 
			this.tsmDeEncrypt.Name = "tsmDeEncrypt";
			resources.ApplyResources(this.tsmDeEncrypt, "tsmDeEncrypt");
			this.tsmDeEncrypt.Click += new System.EventHandler(this.tsmDeEncrypt_Click);
			// 
			// tssMenu2
			// 
			this.tssMenu2.Name = "tssMenu2";
			resources.ApplyResources(this.tssMenu2, "tssMenu2");
			// 
			// tsmAddSpecial
			// 
			this.tsmAddSpecial.Name = "tsmAddSpecial";
			resources.ApplyResources(this.tsmAddSpecial, "tsmAddSpecial");
			this.tsmAddSpecial.Click += new System.EventHandler(this.tsmAddSpecial_Click);
			// 
			// tlButtons
			// 
			resources.ApplyResources(this.tlButtons, "tlButtons");
			this.tlButtons.Controls.Add(this.bAddSpecial, 4, 0);
			this.tlButtons.Controls.Add(this.bClose, 11, 0);
			this.tlButtons.Controls.Add(this.bSave, 10, 0);
			this.tlButtons.Controls.Add(this.lPassword, 1, 0);
			this.tlButtons.Controls.Add(this.tbPassword, 2, 0);
			this.tlButtons.Controls.Add(this.lFormat, 6, 0);
			this.tlButtons.Controls.Add(this.rbXML, 7, 0);
			this.tlButtons.Controls.Add(this.rbTxt, 8, 0);
			this.tlButtons.Name = "tlButtons";
			// 
			// bAddSpecial
			// 
			resources.ApplyResources(this.bAddSpecial, "bAddSpecial");
			this.bAddSpecial.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(85)))), ((int)(((byte)(104)))));
			this.bAddSpecial.ForeColor = System.Drawing.Color.White;
			this.bAddSpecial.Name = "bAddSpecial";
			this.bAddSpecial.UseVisualStyleBackColor = true;
			this.bAddSpecial.Click += new System.EventHandler(this.tsmAddSpecial_Click);
			// 
			// bClose
			// 
			resources.ApplyResources(this.bClose, "bClose");
			this.bClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(85)))), ((int)(((byte)(104)))));
			this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bClose.ForeColor = System.Drawing.Color.White;
			this.bClose.Name = "bClose";
			this.bClose.UseVisualStyleBackColor = true;
			this.bClose.Click += new System.EventHandler(this.bClose_Click);
			// 
			// bSave
			// 
			resources.ApplyResources(this.bSave, "bSave");
			this.bSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(85)))), ((int)(((byte)(104)))));
			this.bSave.ForeColor = System.Drawing.Color.White;
			this.bSave.Name = "bSave";
			this.bSave.UseVisualStyleBackColor = true;
			this.bSave.Click += new System.EventHandler(this.bSave_Click);
			// 
			// lPassword
			// 
			resources.ApplyResources(this.lPassword, "lPassword");
			this.lPassword.Name = "lPassword";
			// 
			// tbPassword
			// 
			resources.ApplyResources(this.tbPassword, "tbPassword");
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.UseSystemPasswordChar = true;
			this.tbPassword.TextChanged += new System.EventHandler(this.tbPassword_TextChanged);
			// 
			// lFormat
			// 
			resources.ApplyResources(this.lFormat, "lFormat");
			this.lFormat.Name = "lFormat";
			// 
			// rbXML
			// 
			resources.ApplyResources(this.rbXML, "rbXML");
			this.rbXML.Checked = true;
			this.rbXML.Name = "rbXML";
			this.rbXML.TabStop = true;
			this.rbXML.UseVisualStyleBackColor = true;
			// 
			// rbTxt
			// 
			resources.ApplyResources(this.rbTxt, "rbTxt");
			this.rbTxt.Name = "rbTxt";
			this.rbTxt.UseVisualStyleBackColor = true;
			// 
			// frmConfigView
			// 
			this.AcceptButton = this.bSave;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.bClose;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "frmConfigView";
			this.Shown += new System.EventHandler(this.frmConfigView_Shown);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.lvConfig_ContextMenu.ResumeLayout(false);
			this.tlButtons.ResumeLayout(false);
			this.tlButtons.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		#endregion
	}
}
