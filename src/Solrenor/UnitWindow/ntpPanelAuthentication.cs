/*
 * A WinForms panel that edits NTP authentication keys: a global MD5 enable box plus one row per
 * key, each with a broadcast box, a key text box and a hex box. The constructor counts how many
 * key values the configuration exposes and binds that many rows to dispatchers. SetMd5Value loads
 * each key into the shared NTPKeys array and GetMd5Value writes changed keys back. The text, hex
 * and keypress handlers keep each NTPKey and its text box in step. The noUpdate flag stops those
 * handlers from reacting while code itself rewrites a box.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;

namespace Solrenor.UnitWindow {
	// Panel on the NTP Tabpage that displays the Authentication for NTP-V3
	internal class NtpPanelAuthentication : UserTabControl {
		/// <summary>
		/// Zero-based: slot k holds key k+1. A slot is null until SetMd5Value fills it, and the
		/// handlers ignore null slots.
		/// </summary>
		private NTPKey[] NTPKeys;
		/// <summary>
		/// True only while code writes a key text box or hex box, so the change handlers do not
		/// treat the write as user input.
		/// </summary>
		private bool noUpdate = false;
		/// <summary>
		/// Number of key rows bound to configuration, counted in the constructor.
		/// </summary>
		private int MaxMd5;
		/// <summary>
		/// Byte limit that tbKey1_KeyPress enforces on a key; NTPKey.Raw separately truncates to 16
		/// bytes.
		/// </summary>
		private int MaxKeyLength = 16;

		#region Constructor
		public NtpPanelAuthentication(string name, KAV.KavSet config, HasChanged changed) : base(config) {
			InitializeComponent();
			// Protocol version 1 allows 8-byte keys; any other version keeps the 16-byte default.
			if (  config["system.protocol_version"].Int32==1 )
				MaxKeyLength = 8;

			MyName = name;
			MyChangeFunct = changed;
			MyTabPage = new TabPage(this.PanelName);
			SuspendLayout();
			MyTabPage.SuspendLayout();
			MyTabPage.Controls.Add(this);
			MyTabPage.ResumeLayout();
			ResumeLayout();

			#region Phrase the static dispetch List [UserCheckbox] - Broadcast Checks
			MaxMd5 = 1;
			// Trace: if values 1 to 3 exist, the probes of 1, 2 and 3 succeed and 4 fails, leaving
			// MaxMd5 at 5, so subtracting 2 gives 3. If none exist, it gives 0.
			while( toolConfig.Accessable( string.Format( "ntp.key.value.{0}", MaxMd5++ ) ) ){}
			MaxMd5 -= 2;
			NTPKeys = new NTPKey[MaxMd5];
			// The MD5 enable box is bound to ntp.md5_auth through the grouped setter; the key rows
			// below are bound per index i, starting at 1.
			MyStaticElements.Add("cbUseMD5", new UserElement(SetGroupedBool, GetBool, new string[] { "ntp.md5_auth" }, new Control[] { cbUseMD5 }) );
			for( int i=1; i<=MaxMd5; ++i ) {
				string cbName = string.Format("cbBroadcast{0}",i);
				// Find with false searches only the direct children of tlAuthentication, where the
				// designer places every row control.
				Control cb = tlAuthentication.Controls.Find(cbName, false)[0];
				cb.Enabled = true;
				MyStaticElements.Add(cbName, new UserElement(i, SetBool, GetBool, new string[] { "ntp.key.broadcast.{0}" }, new Control[] { cb }) );

				// The Md5 Value
				cbName = string.Format("tbKey{0}",i);
				cb = tlAuthentication.Controls.Find(cbName, false)[0];
				cb.Enabled = true;
				MyStaticElements.Add(cbName, new UserElement(i, SetMd5Value, GetMd5Value, new string[] { "ntp.key.value.{0}" }, new Control[] { cb }) );

				// Will not be a manual dispatcher for the hex checkbox, TextChanged dispatcher will manage them
				cbName = string.Format("cbHex{0}",i);
				cb = tlAuthentication.Controls.Find(cbName, false)[0];
				cb.Enabled = true;
			}
			#endregion
		}
		#endregion

		#region Exports and overrides ====

		public bool isActive() { return cbUseMD5.Checked; }

		internal override string CanBeVisableString {
			get { return new Comms.ObjectName("ntp.md5_auth", SubDeviceIndex).Full; }
		}

		#region Hook ControlChanged functions to our new changed function to process the control
		internal override void cbCheckedChanged(object sender, EventArgs e) {
			base.cbCheckedChanged(sender, e);
		}
		internal override void cbSelectedIndexChanged(object sender, EventArgs e) {
			base.cbSelectedIndexChanged(sender, e);
		}
		internal override void acIpAddress_Click(object sender, EventArgs e) {
			base.acIpAddress_Click(sender, e);
		}
		internal override void cbGrouped_CheckedChanged(object sender, EventArgs e) {
			base.cbGrouped_CheckedChanged(sender, e);
		}
		private void lcbSelectedIndexChanged(object sender, EventArgs e) {
			base.cbSelectedIndexChanged(sender, e);
		}
		#endregion
		#endregion Exports and overrides

		#region DispatchFunctions

		#region Maintain the work variables
		private void SetMd5Value(UserElement me, KAV.KavSet NewData, bool UpdateOnly) {
			// Treated as a 1-based key number, hence NTPKeys[id - 1] below.
			int id = (new Comms.ObjectName(me.VariableNames.First())).ArrayIndex;
			KAV.KavElement el; byte[] keyByte = null;

			if( NewData.TryGetValue(me.VariableNames[0], out el) ) {
				// An invalid element leaves keyByte null, which NTPKey reports as an empty ASCII
				// key.
				if( el.IsValid ) keyByte = el.ByteArray;
				NTPKey WorkingKey = new NTPKey(keyByte);

				// A full load records the baseline that GetMd5Value and tbKey1_TextChanged compare
				// against; an update-only load keeps the earlier baseline.
				if( !UpdateOnly ) {
					me.OldValue  = WorkingKey.ToString();
				}
				NTPKeys[id - 1] = WorkingKey;
				// Keys that are not valid control-free UTF-8 start in hex mode.
				WorkingKey.CurrentHex = !WorkingKey.IsAscii;

				// Update the corresponding hex check box, but don't trigger the corresponding events
				CheckBox cbHex = (CheckBox) tlAuthentication.Controls.Find(string.Format("cbHex{0}",id),false)[0];
				// Suppresses tbKey1_TextChanged and cbHex1_CheckedChanged so this load is not
				// re-parsed as an edit.
				noUpdate = true;
				((TextBox)me.Controls.First()).Text = WorkingKey.ToString();
				cbHex.Checked = WorkingKey.CurrentHex;
				noUpdate = false;

				// Lets force an update, just in case there is a "Md5 used" entry
				MyChangeFunct(me.GetVariableNames, me.OldValue, WorkingKey.ToString());
			}
		}
		private void GetMd5Value(UserElement me, KAV.KavSet data, bool FetchAll) {
			int id = (new Comms.ObjectName(me.VariableNames.First())).ArrayIndex;

			// A key is written when all values are requested, or when a baseline exists and the
			// key's text has changed since it was recorded.
			if( FetchAll || (me.OldValue != null && me.OldValue != NTPKeys[id-1].ToString()) ) {
				if( NTPKeys[id-1] != null ) {
					data.Set(string.Format(me.VariableNames[0], id), NTPKeys[id-1].Raw);
				}
			}
		}
		#endregion

		// Hex Check Box was changed - may require a change to the corresponding Text box
		private void cbHex1_CheckedChanged(object sender, EventArgs e) {
			if( !noUpdate && sender is CheckBox ) {
				// Get the Tag from the Checkbox
				CheckBox cbHex = (CheckBox)sender;
				// Tags are zero-based (cbHex1 has "0"), so the matching text box is tbKey{id+1}.
				uint id = Convert.ToUInt32( cbHex.Tag );
				bool hex = cbHex.Checked;
				if( NTPKeys[id] == null ) return;
				TextBox kb = (TextBox)tlAuthentication.Controls.Find(string.Format("tbKey{0}",id+1),false)[0];
				if( hex != NTPKeys[id].CurrentHex ) {
					// there is a change that requires a change in the text box
					if( !hex ) {
						// Switching to text works only if the bytes decode as control-free UTF-8.
						if( NTPKeys[id].IsAscii ) {
							// we can change back to ascii
							NTPKeys[id].CurrentHex = false;
							noUpdate = true;
							kb.Text = NTPKeys[id].ToAscii();
							noUpdate = false;
						}else{
							// Can't change back
							SystemSounds.Asterisk.Play();
							// Re-checking re-enters this handler with hex true, which now equals
							// CurrentHex, so nothing else happens.
							cbHex.Checked = true;
						}
					}else{
						NTPKeys[id].CurrentHex = true;
						noUpdate = true;
						// Hex display separates bytes with spaces, e.g. {0x2C, 0x02} shows as "2C
						// 02".
						kb.Text = NTPKeys[id].ToHex();
						noUpdate = false;
					}
				}
			}
		}
		// Text Box was changed, need to udate a working variable, reset the corresponding hex checkbox
		private byte[] ParseHex( string str ) {
			// Builds a byte from each pair of hex digits. Any other character ends the pair, and a
			// lone pending nibble becomes its own byte: "2c2 z" gives {0x2C, 0x02}, "abc" gives
			// {0xAB, 0x0C}, and "" gives an empty array.
			byte value = 0x00;
			byte nibbles = 0;
			var arrByte = new List<Byte>();
			foreach(var ch in str) {
				if( "0123456789abcdefABCDEF".Contains(ch) ) {
					// OR-ing 0x20 lowercases letters and leaves digits alone: '7' gives 7, while
					// 'A' becomes 'a' (0x61), giving 0x31, and subtracting 0x27 gives 10.
					int i = (int)( ch | 0x20 ) - 0x30;
					if( i > 9 ) i -= 0x27;
					value <<= 4;
					value += (byte)i;
					if( ++nibbles == 2 ) {
						arrByte.Add( value );
						nibbles = 0; value = 0x00;
					}
				}else{ // whice space or "mashed"
					if( nibbles > 0 ) { // favorite is remove "2c2" -> "2c 20",  then "2c2z"
						arrByte.Add( value );
					}
					nibbles = 0; value = 0x00;
				}
			}
			// A trailing single digit still counts as a byte.
			if( nibbles > 0 )
				arrByte.Add(value);
			return arrByte.ToArray();
		}
		private void tbKey1_TextChanged(object sender, EventArgs e) {
			TextBox tb = (TextBox)sender;
			// Tag is the zero-based NTPKeys slot.
			uint id = Convert.ToUInt32(tb.Tag);
			if( NTPKeys[id] == null ) return;
			UserElement ue = MyStaticElements[tb.Name];
			// WorkMyNTPKeys[id] was updated, reset the outstanding variable
			if( !noUpdate && sender is TextBox ) {
				// The text is re-read in the key's current mode: hex text is parsed as hex digits,
				// other text is encoded as UTF-8.
				if( NTPKeys[id].CurrentHex ) {
					NTPKeys[id].Raw = ParseHex(tb.Text);
				}else{
					System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
					NTPKeys[id].Raw = encoder.GetBytes(tb.Text.ToArray());
				}
				// The first edit without a prior baseline takes the new value as baseline, so old
				// and new match in that first notification.
				if( ue.OldValue == null) ue.OldValue = NTPKeys[id].ToString();
				MyChangeFunct(ue.GetVariableNames, ue.OldValue, NTPKeys[id].ToString());
			}
		}
		// prevent changes from happening at the KeyPress stage if invalid ie) Hex with non hex letters
		private void tbKey1_KeyPress(object sender, KeyPressEventArgs e) {
			if( sender is TextBox ) {
				var tb = (sender as TextBox);
				uint id = Convert.ToUInt32(tb.Tag);
				// Testing the "KeyPress",				can the key be accepted - generally hex "ABCDEF" will not
				if( NTPKeys[id] == null || e.KeyChar == 0x08 ) return;
				// Besides hex digits, space, colon and dash are allowed in hex mode, since
				// ParseHex treats them as separators.
				if( NTPKeys[id].CurrentHex && ! "abcdefABCDEF1234567890 :-".Contains(e.KeyChar) ) {
					// Abort this - probably what he really did wanted to press
					SystemSounds.Asterisk.Play();
					e.Handled = true; return;
				}
				// The length test runs on the text as it would be after the keystroke: any
				// selection replaced by the typed character.
				string testtext = tb.Text; // What will the text be after placing this character
				// and will it be too long as a result - remove any selection, insert the char
				testtext = testtext.Remove(tb.SelectionStart, tb.SelectionLength);
				testtext = testtext.Insert(tb.SelectionStart, new string(new char[] { e.KeyChar }));
				byte[] data;
				if( NTPKeys[id].CurrentHex ) {
					data = ParseHex(testtext);
				}else{
					data = new System.Text.UTF8Encoding().GetBytes(testtext);
				}
			    // Example: hex mode, limit 8, text holding 8 full bytes; typing one more digit
			    // adds a ninth single-nibble byte, so the key is rejected with a beep.
			    if ((data != null) && (MaxKeyLength < data.Length))
			    {
			        SystemSounds.Asterisk.Play();
			        e.Handled = true;
			    }
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Designer controls: row n uses lKeyn, cbBroadcastn, tbKeyn and cbHexn, and the Tag of
		/// each holds n-1.
		/// </summary>
		private IContainer components;
		private Label lHeadingHex;
		private Label lHeadingBroadcast;
		private CheckBox cbBroadcast8;
		private CheckBox cbBroadcast7;
		private CheckBox cbBroadcast6;
		private CheckBox cbHex8;
		private CheckBox cbHex7;
		private CheckBox cbHex6;
		private CheckBox cbHex5;
		private CheckBox cbBroadcast5;
		private TextBox tbKey5;
		private TextBox tbKey8;
		private TextBox tbKey7;
		private TextBox tbKey6;
		private Label lKey8;
		private Label lKey7;
		private Label lKey6;
		private Label lKey5;
		private CheckBox cbBroadcast4;
		private CheckBox cbBroadcast3;
		private CheckBox cbBroadcast2;
		private CheckBox cbHex4;
		private CheckBox cbHex3;
		private CheckBox cbHex2;
		private CheckBox cbHex1;
		private CheckBox cbBroadcast1;
		private TextBox tbKey1;
		private TextBox tbKey4;
		private TextBox tbKey3;
		private TextBox tbKey2;
		private Label lKey4;
		private Label lKey3;
		private Label lKey2;
		private Label lKey1;
		private CheckBox cbUseMD5;
		private TableLayoutPanel tlAuthentication;
		private TableLayoutPanel tableLayoutPanel1;
		private Label lHeadingKey;

		protected override void Dispose(bool disposing) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Key rows occupy table rows 4 to 11 and columns 1 to 4. All key text boxes share one
		/// TextChanged and one KeyPress handler, all hex boxes share cbHex1_CheckedChanged, and
		/// cbUseMD5 starts checked.
		/// </summary>
		private void InitializeComponent() {
			ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(NtpPanelAuthentication));
			this.tlAuthentication = new TableLayoutPanel();
			this.tbKey8 = new TextBox();
			this.tbKey5 = new TextBox();
			this.tbKey7 = new TextBox();
			this.cbHex8 = new CheckBox();
			this.tbKey6 = new TextBox();
			this.cbBroadcast8 = new CheckBox();
			this.cbHex7 = new CheckBox();
			this.tbKey4 = new TextBox();
			this.tbKey1 = new TextBox();
			this.tbKey3 = new TextBox();
			this.cbHex6 = new CheckBox();
			this.tbKey2 = new TextBox();
			this.cbBroadcast7 = new CheckBox();
			this.cbHex5 = new CheckBox();
			this.cbBroadcast6 = new CheckBox();
			this.lKey1 = new Label();
			this.cbHex4 = new CheckBox();
			this.lKey2 = new Label();
			this.cbHex3 = new CheckBox();
			this.lKey3 = new Label();
			this.cbHex2 = new CheckBox();
			this.cbBroadcast5 = new CheckBox();
			this.cbHex1 = new CheckBox();
			this.lKey4 = new Label();
			this.lKey5 = new Label();
			this.lKey6 = new Label();
			this.lKey7 = new Label();
			this.lKey8 = new Label();
			this.cbBroadcast4 = new CheckBox();
			this.cbBroadcast1 = new CheckBox();
			this.cbBroadcast3 = new CheckBox();
			this.cbBroadcast2 = new CheckBox();
			this.cbUseMD5 = new CheckBox();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.lHeadingBroadcast = new Label();
			this.lHeadingHex = new Label();
			this.lHeadingKey = new Label();
			this.tlAuthentication.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			//
			// tlAuthentication
			//
			resources.ApplyResources(this.tlAuthentication, "tlAuthentication");
			this.tlAuthentication.Controls.Add(this.tbKey8, 3, 11);
			this.tlAuthentication.Controls.Add(this.tbKey5, 3, 8);
			this.tlAuthentication.Controls.Add(this.tbKey7, 3, 10);
			this.tlAuthentication.Controls.Add(this.cbHex8, 4, 11);
			this.tlAuthentication.Controls.Add(this.tbKey6, 3, 9);
			this.tlAuthentication.Controls.Add(this.cbBroadcast8, 2, 11);
			this.tlAuthentication.Controls.Add(this.cbHex7, 4, 10);
			this.tlAuthentication.Controls.Add(this.tbKey4, 3, 7);
			this.tlAuthentication.Controls.Add(this.tbKey1, 3, 4);
			this.tlAuthentication.Controls.Add(this.tbKey3, 3, 6);
			this.tlAuthentication.Controls.Add(this.cbHex6, 4, 9);
			this.tlAuthentication.Controls.Add(this.tbKey2, 3, 5);
			this.tlAuthentication.Controls.Add(this.cbBroadcast7, 2, 10);
			this.tlAuthentication.Controls.Add(this.cbHex5, 4, 8);
			this.tlAuthentication.Controls.Add(this.cbBroadcast6, 2, 9);
			this.tlAuthentication.Controls.Add(this.lKey1, 1, 4);
			this.tlAuthentication.Controls.Add(this.cbHex4, 4, 7);
			this.tlAuthentication.Controls.Add(this.lKey2, 1, 5);
			this.tlAuthentication.Controls.Add(this.cbHex3, 4, 6);
			this.tlAuthentication.Controls.Add(this.lKey3, 1, 6);
			this.tlAuthentication.Controls.Add(this.cbHex2, 4, 5);
			this.tlAuthentication.Controls.Add(this.cbBroadcast5, 2, 8);
			this.tlAuthentication.Controls.Add(this.cbHex1, 4, 4);
			this.tlAuthentication.Controls.Add(this.lKey4, 1, 7);
			this.tlAuthentication.Controls.Add(this.lKey5, 1, 8);
			this.tlAuthentication.Controls.Add(this.lKey6, 1, 9);
			this.tlAuthentication.Controls.Add(this.lKey7, 1, 10);
			this.tlAuthentication.Controls.Add(this.lKey8, 1, 11);
			this.tlAuthentication.Controls.Add(this.cbBroadcast4, 2, 7);
			this.tlAuthentication.Controls.Add(this.cbBroadcast1, 2, 4);
			this.tlAuthentication.Controls.Add(this.cbBroadcast3, 2, 6);
			this.tlAuthentication.Controls.Add(this.cbBroadcast2, 2, 5);
			this.tlAuthentication.Controls.Add(this.cbUseMD5, 2, 1);
			this.tlAuthentication.Controls.Add(this.tableLayoutPanel1, 1, 3);
			this.tlAuthentication.Name = "tlAuthentication";
			//
			// tbKey8
			//
			resources.ApplyResources(this.tbKey8, "tbKey8");
			this.tbKey8.Name = "tbKey8";
			this.tbKey8.Tag = "7";
			this.tbKey8.TextChanged += new EventHandler(this.tbKey1_TextChanged);
			this.tbKey8.KeyPress += new KeyPressEventHandler(this.tbKey1_KeyPress);
			//
			// tbKey5
			//
			resources.ApplyResources(this.tbKey5, "tbKey5");
			this.tbKey5.Name = "tbKey5";
			this.tbKey5.Tag = "4";
			this.tbKey5.TextChanged += new EventHandler(this.tbKey1_TextChanged);
			this.tbKey5.KeyPress += new KeyPressEventHandler(this.tbKey1_KeyPress);
			//
			// tbKey7
			//
			resources.ApplyResources(this.tbKey7, "tbKey7");
			this.tbKey7.Name = "tbKey7";
			this.tbKey7.Tag = "6";
			this.tbKey7.TextChanged += new EventHandler(this.tbKey1_TextChanged);
			this.tbKey7.KeyPress += new KeyPressEventHandler(this.tbKey1_KeyPress);
			//
			// cbHex8
			//
			resources.ApplyResources(this.cbHex8, "cbHex8");
			this.cbHex8.Name = "cbHex8";
			this.cbHex8.Tag = "7";
			this.cbHex8.UseVisualStyleBackColor = true;
			this.cbHex8.CheckedChanged += new EventHandler(this.cbHex1_CheckedChanged);
			//
			// tbKey6
			//
			resources.ApplyResources(this.tbKey6, "tbKey6");
			this.tbKey6.Name = "tbKey6";
			this.tbKey6.Tag = "5";
			this.tbKey6.TextChanged += new EventHandler(this.tbKey1_TextChanged);
			this.tbKey6.KeyPress += new KeyPressEventHandler(this.tbKey1_KeyPress);
			//
			// cbBroadcast8
			//
			resources.ApplyResources(this.cbBroadcast8, "cbBroadcast8");
			this.cbBroadcast8.Name = "cbBroadcast8";
			this.cbBroadcast8.Tag = "7";
			this.cbBroadcast8.UseVisualStyleBackColor = true;
			this.cbBroadcast8.CheckedChanged += new EventHandler(this.cbCheckedChanged);
			//
			// cbHex7
			//
			resources.ApplyResources(this.cbHex7, "cbHex7");
			this.cbHex7.Name = "cbHex7";
			this.cbHex7.Tag = "6";
			this.cbHex7.UseVisualStyleBackColor = true;
			this.cbHex7.CheckedChanged += new EventHandler(this.cbHex1_CheckedChanged);
			//
			// tbKey4
			//
			resources.ApplyResources(this.tbKey4, "tbKey4");
			this.tbKey4.Name = "tbKey4";
			this.tbKey4.Tag = "3";
			this.tbKey4.TextChanged += new EventHandler(this.tbKey1_TextChanged);
			this.tbKey4.KeyPress += new KeyPressEventHandler(this.tbKey1_KeyPress);
			//
			// tbKey1
			//
			resources.ApplyResources(this.tbKey1, "tbKey1");
			this.tbKey1.Name = "tbKey1";
			this.tbKey1.Tag = "0";
			this.tbKey1.TextChanged += new EventHandler(this.tbKey1_TextChanged);
			this.tbKey1.KeyPress += new KeyPressEventHandler(this.tbKey1_KeyPress);
			//
			// tbKey3
			//
			resources.ApplyResources(this.tbKey3, "tbKey3");
			this.tbKey3.Name = "tbKey3";
			this.tbKey3.Tag = "2";
			this.tbKey3.TextChanged += new EventHandler(this.tbKey1_TextChanged);
			this.tbKey3.KeyPress += new KeyPressEventHandler(this.tbKey1_KeyPress);
			//
			// cbHex6
			//
			resources.ApplyResources(this.cbHex6, "cbHex6");
			this.cbHex6.Name = "cbHex6";
			this.cbHex6.Tag = "5";
			this.cbHex6.UseVisualStyleBackColor = true;
			this.cbHex6.CheckedChanged += new EventHandler(this.cbHex1_CheckedChanged);
			//
			// tbKey2
			//
			resources.ApplyResources(this.tbKey2, "tbKey2");
			this.tbKey2.Name = "tbKey2";
			this.tbKey2.Tag = "1";
			this.tbKey2.TextChanged += new EventHandler(this.tbKey1_TextChanged);
			this.tbKey2.KeyPress += new KeyPressEventHandler(this.tbKey1_KeyPress);
			//
			// cbBroadcast7
			//
			resources.ApplyResources(this.cbBroadcast7, "cbBroadcast7");
			this.cbBroadcast7.Name = "cbBroadcast7";
			this.cbBroadcast7.Tag = "6";
			this.cbBroadcast7.UseVisualStyleBackColor = true;
			this.cbBroadcast7.CheckedChanged += new EventHandler(this.cbCheckedChanged);
			//
			// cbHex5
			//
			resources.ApplyResources(this.cbHex5, "cbHex5");
			this.cbHex5.Name = "cbHex5";
			this.cbHex5.Tag = "4";
			this.cbHex5.UseVisualStyleBackColor = true;
			this.cbHex5.CheckedChanged += new EventHandler(this.cbHex1_CheckedChanged);
			//
			// cbBroadcast6
			//
			resources.ApplyResources(this.cbBroadcast6, "cbBroadcast6");
			this.cbBroadcast6.Name = "cbBroadcast6";
			this.cbBroadcast6.Tag = "5";
			this.cbBroadcast6.UseVisualStyleBackColor = true;
			this.cbBroadcast6.CheckedChanged += new EventHandler(this.cbCheckedChanged);
			//
			// lKey1
			//
			resources.ApplyResources(this.lKey1, "lKey1");
			this.lKey1.Name = "lKey1";
			//
			// cbHex4
			//
			resources.ApplyResources(this.cbHex4, "cbHex4");
			this.cbHex4.Name = "cbHex4";
			this.cbHex4.Tag = "3";
			this.cbHex4.UseVisualStyleBackColor = true;
			this.cbHex4.CheckedChanged += new EventHandler(this.cbHex1_CheckedChanged);
			//
			// lKey2
			//
			resources.ApplyResources(this.lKey2, "lKey2");
			this.lKey2.Name = "lKey2";
			//
			// cbHex3
			//
			resources.ApplyResources(this.cbHex3, "cbHex3");
			this.cbHex3.Name = "cbHex3";
			this.cbHex3.Tag = "2";
			this.cbHex3.UseVisualStyleBackColor = true;
			this.cbHex3.CheckedChanged += new EventHandler(this.cbHex1_CheckedChanged);
			//
			// lKey3
			//
			resources.ApplyResources(this.lKey3, "lKey3");
			this.lKey3.Name = "lKey3";
			//
			// cbHex2
			//
			resources.ApplyResources(this.cbHex2, "cbHex2");
			this.cbHex2.Name = "cbHex2";
			this.cbHex2.Tag = "1";
			this.cbHex2.UseVisualStyleBackColor = true;
			this.cbHex2.CheckedChanged += new EventHandler(this.cbHex1_CheckedChanged);
			//
			// cbBroadcast5
			//
			resources.ApplyResources(this.cbBroadcast5, "cbBroadcast5");
			this.cbBroadcast5.Name = "cbBroadcast5";
			this.cbBroadcast5.Tag = "4";
			this.cbBroadcast5.UseVisualStyleBackColor = true;
			this.cbBroadcast5.CheckedChanged += new EventHandler(this.cbCheckedChanged);
			//
			// cbHex1
			//
			resources.ApplyResources(this.cbHex1, "cbHex1");
			this.cbHex1.Name = "cbHex1";
			this.cbHex1.Tag = "0";
			this.cbHex1.UseVisualStyleBackColor = true;
			this.cbHex1.CheckedChanged += new EventHandler(this.cbHex1_CheckedChanged);
			//
			// lKey4
			//
			resources.ApplyResources(this.lKey4, "lKey4");
			this.lKey4.Name = "lKey4";
			//
			// lKey5
			//
			resources.ApplyResources(this.lKey5, "lKey5");
			this.lKey5.Name = "lKey5";
			//
			// lKey6
			//
			resources.ApplyResources(this.lKey6, "lKey6");
			this.lKey6.Name = "lKey6";
			//
			// lKey7
			//
			resources.ApplyResources(this.lKey7, "lKey7");
			this.lKey7.Name = "lKey7";
			//
			// lKey8
			//
			resources.ApplyResources(this.lKey8, "lKey8");
			this.lKey8.Name = "lKey8";
			//
			// cbBroadcast4
			//
			resources.ApplyResources(this.cbBroadcast4, "cbBroadcast4");
			this.cbBroadcast4.Name = "cbBroadcast4";
			this.cbBroadcast4.Tag = "3";
			this.cbBroadcast4.UseVisualStyleBackColor = true;
			this.cbBroadcast4.CheckedChanged += new EventHandler(this.cbCheckedChanged);
			//
			// cbBroadcast1
			//
			resources.ApplyResources(this.cbBroadcast1, "cbBroadcast1");
			this.cbBroadcast1.Name = "cbBroadcast1";
			this.cbBroadcast1.Tag = "0";
			this.cbBroadcast1.UseVisualStyleBackColor = true;
			this.cbBroadcast1.CheckedChanged += new EventHandler(this.cbCheckedChanged);
			//
			// cbBroadcast3
			//
			resources.ApplyResources(this.cbBroadcast3, "cbBroadcast3");
			this.cbBroadcast3.Name = "cbBroadcast3";
			this.cbBroadcast3.Tag = "2";
			this.cbBroadcast3.UseVisualStyleBackColor = true;
			this.cbBroadcast3.CheckedChanged += new EventHandler(this.cbCheckedChanged);
			//
			// cbBroadcast2
			//
			resources.ApplyResources(this.cbBroadcast2, "cbBroadcast2");
			this.cbBroadcast2.Name = "cbBroadcast2";
			this.cbBroadcast2.Tag = "1";
			this.cbBroadcast2.UseVisualStyleBackColor = true;
			this.cbBroadcast2.CheckedChanged += new EventHandler(this.cbCheckedChanged);
			//
			// cbUseMD5
			//
			resources.ApplyResources(this.cbUseMD5, "cbUseMD5");
			this.cbUseMD5.Checked = true;
			this.cbUseMD5.CheckState = CheckState.Checked;
			this.tlAuthentication.SetColumnSpan(this.cbUseMD5, 2);
			this.cbUseMD5.Name = "cbUseMD5";
			this.cbUseMD5.UseVisualStyleBackColor = true;
			this.cbUseMD5.CheckedChanged += new EventHandler(this.cbGrouped_CheckedChanged);
			//
			// tableLayoutPanel1
			//
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tlAuthentication.SetColumnSpan(this.tableLayoutPanel1, 4);
			this.tableLayoutPanel1.Controls.Add(this.lHeadingBroadcast, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.lHeadingHex, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.lHeadingKey, 1, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			//
			// lHeadingBroadcast
			//
			resources.ApplyResources(this.lHeadingBroadcast, "lHeadingBroadcast");
			this.lHeadingBroadcast.Name = "lHeadingBroadcast";
			//
			// lHeadingHex
			//
			resources.ApplyResources(this.lHeadingHex, "lHeadingHex");
			this.lHeadingHex.Name = "lHeadingHex";
			//
			// lHeadingKey
			//
			resources.ApplyResources(this.lHeadingKey, "lHeadingKey");
			this.lHeadingKey.Name = "lHeadingKey";
			//
			// NtpPanelAuthentication
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.Controls.Add(this.tlAuthentication);
			this.Name = "NtpPanelAuthentication";
			this.tlAuthentication.ResumeLayout(false);
			this.tlAuthentication.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}

	/// <summary>
	/// Holds one key's raw bytes together with whether its text box currently shows hex.
	/// </summary>
	internal class NTPKey {
		public NTPKey(byte[] key_) { key = key_; }

		public bool IsAscii {
			get {
				// A missing key counts as text, so an empty key shows as an empty string.
				if( key == null ) return true;
				try {
					// Check I can encode for error
					foreach( char ch in new System.Text.UTF8Encoding(false, true).GetChars(key) ) {
						// Invalid UTF-8 makes the strict decoder throw, which the catch turns into
						// false; a decoded control character such as NUL also gives false.
						if( char.IsControl(ch) ) { return false; }
					}
					return true;
				}catch(Exception){ return false; }
			}
		}

		public bool CurrentHex { get; set; }

		public byte[] Raw {
			get { return key; }
			// Keys longer than 16 bytes are cut to their first 16.
			set { key = value; if( key.Length > 16 ) Array.Resize(ref key, 16); }
		}

		public string ToHex() {
			if( key != null ) return BitConverter.ToString(key).Replace('-',' ');
			return "";
		}

		public string ToAscii() {
			if( key != null ) return new string( (new System.Text.UTF8Encoding()).GetChars(key) );
			return "";
		}
		public override string ToString() {
			// For example, {0x41, 0x00} contains a NUL control character, so it shows as "41 00"
			// rather than text.
			if( IsAscii )
				return ToAscii();
			return ToHex();
		}
		byte[] key;
	}
} // end namespace
