/*
 * Dialog listing every system time zone, ordered by UTC offset and then by daylight delta, both
 * descending, with the selected zone's summary shown beside the list. Callers assign TimeOn,
 * TimeOff, UtcOffset and DaylightDelta before ShowDialog; those values are only used to preselect
 * a matching zone, while the getters report the zone chosen in the list. ShowDialog returns true
 * only when a zone is selected and OK was pressed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.ComponentModel;
using Microsoft.Win32;
using ExceptionHandling;
using ResHelpers;
using System.Collections.Generic;

namespace Solrenor.Windows
{
	[ExcludeFromCodeCoverage]
	internal class LookupTimeZone : Form
	{
		private Solrenor.Controls.TimeOnOff MyTimeOn;
		private Solrenor.Controls.TimeOnOff MyTimeOff;
		private int MyUtcOffset;
		private int MyDaylightDelta;
		private bool MyDstObserved;
		public  bool Result;

		/// <summary>
		/// Sorts descending: larger UtcOsffset first, with ties broken by larger DaylightDelta, so
		/// entries with equal values compare as 0; FindTimeZone relies on that 0 to detect a match.
		/// </summary>
		private int tzCompare( TZ_entry s1, TZ_entry s2 )
		{
			if ( s2.UtcOsffset == s1.UtcOsffset )
				return s2.DaylightDelta - s1.DaylightDelta;
			return s2.UtcOsffset - s1.UtcOsffset;
		}

		public LookupTimeZone()
		{
			InitializeComponent();

			List<TZ_entry>	ar		= new List<TZ_entry>();

			System.Collections.ObjectModel.ReadOnlyCollection< System.TimeZoneInfo >	zones	= System.TimeZoneInfo.GetSystemTimeZones();
			foreach( System.TimeZoneInfo ti in zones )
			{
				ar.Add( new TZ_entry( ti ) );
			}
			ar.Sort( new Comparison<TZ_entry>( tzCompare ) );
			foreach( TZ_entry tz in ar )
			{
				cbtimeZone.Items.Add( tz );
			}
		}

		/// <summary>
		/// Every getter reads the selected item, not the value given to its setter, and returns
		/// null, 0 or false while nothing is selected.
		/// </summary>
		public Solrenor.Controls.TimeOnOff TimeOn
		{
			get
			{
				if ( cbtimeZone.SelectedIndex != -1 )
				{
					TZ_entry	tz	= (TZ_entry)cbtimeZone.SelectedItem;
					return tz.StartTime;
				}
				return null;
			}
			set
			{
				MyTimeOn	= value;
			}
		}

		public Solrenor.Controls.TimeOnOff TimeOff
		{
			get
			{
				if ( cbtimeZone.SelectedIndex != -1 )
				{
					TZ_entry	tz	= (TZ_entry)cbtimeZone.SelectedItem;
					return tz.EndTime;
				}
				return null;
			}
			set
			{
				MyTimeOff	= value;
			}
		}

		public int UtcOffset
		{
			get
			{
				if ( cbtimeZone.SelectedIndex != -1 )
				{
					TZ_entry	tz	= (TZ_entry)cbtimeZone.SelectedItem;
					return tz.UtcOsffset;
				}
				return 0;
			}
			set
			{
				MyUtcOffset	= value;
			}
		}

		public int DaylightDelta
		{
			get
			{
				if ( cbtimeZone.SelectedIndex != -1 )
				{
					TZ_entry	tz	= (TZ_entry)cbtimeZone.SelectedItem;
					return tz.DaylightDelta;
				}
				return 0;
			}
			set
			{
				MyDaylightDelta	= value;
			}
		}

		public bool DstObserved
		{
			get
			{
				if ( cbtimeZone.SelectedIndex != -1 )
				{
					TZ_entry	tz	= (TZ_entry)cbtimeZone.SelectedItem;
					return tz.DstObserved;
				}
				return false;
			}
			set
			{
				MyDstObserved	= value;
			}
		}

		private void cbtimeZone_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox	cb	= (ComboBox)sender;
			if ( cb.SelectedIndex >= 0 )
			{
				TZ_entry	tz	= (TZ_entry)cb.SelectedItem;
				tbSummary.Text	= tz.Summary;
			}
		}

		/// <summary>
		/// Builds a probe entry from the setter values and scans the list; an entry with equal
		/// offset and delta whose Summary also matches wins at once, otherwise the last entry with
		/// equal offset and delta is returned, or -1 if none has them.
		/// </summary>
		private int FindTimeZone()
		{
			TZ_entry	tsel		= new TZ_entry( MyTimeOn, MyTimeOff, MyUtcOffset, MyDaylightDelta );
			int			partial		= -1;
			for( int i = 0; i < cbtimeZone.Items.Count; i++ )
			{
				TZ_entry	tz	= (TZ_entry)cbtimeZone.Items[ i ];
				if ( this.tzCompare( tsel, tz ) == 0 )
				{
					partial	= i;
					if ( tsel.Summary == tz.Summary )
						return i;
				}
			}
			return partial;
		}

		public bool ShowDialog()
		{
			// Preselecting before showing sets cbtimeZone.SelectedIndex, which also fills
			// tbSummary through the change handler.
			int	match	= FindTimeZone();
			if ( match != -1 )
				cbtimeZone.SelectedIndex	= match;

			base.ShowDialog();
			// Result is set only by bOK_Click, so Cancel gives false; with no selection the answer
			// is false even after OK.
			if ( cbtimeZone.SelectedIndex == -1 )
				return false;
			TZ_entry		tz	= (TZ_entry)cbtimeZone.SelectedItem;
			return this.Result;
		}

		private void bOK_Click(object sender, System.EventArgs e)
		{
			Result = true;
			Close();
		}

		#region Components
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(LookupTimeZone));
			this.bCancel = new System.Windows.Forms.Button();
			this.bOK = new System.Windows.Forms.Button();
			this.cbtimeZone = new System.Windows.Forms.ComboBox();
			this.tbSummary = new System.Windows.Forms.TextBox();
			this.lDST = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// bCancel
			// 
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.bCancel, "bCancel");
			this.bCancel.Name = "bCancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// bOK
			// 
			resources.ApplyResources(this.bOK, "bOK");
			this.bOK.Name = "bOK";
			this.bOK.UseVisualStyleBackColor = true;
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// cbtimeZone
			// 
			this.cbtimeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbtimeZone.FormattingEnabled = true;
			resources.ApplyResources(this.cbtimeZone, "cbtimeZone");
			this.cbtimeZone.Name = "cbtimeZone";
			this.cbtimeZone.SelectedIndexChanged += new System.EventHandler(this.cbtimeZone_SelectedIndexChanged);
			// 
			// tbSummary
			// 
			this.tbSummary.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.tbSummary, "tbSummary");
			this.tbSummary.Name = "tbSummary";
			this.tbSummary.ReadOnly = true;
			// 
			// lDST
			// 
			resources.ApplyResources(this.lDST, "lDST");
			this.lDST.Name = "lDST";
			// 
			// LookupTimeZone
			// 
			this.AcceptButton = this.bOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.bCancel;
			this.Controls.Add(this.lDST);
			this.Controls.Add(this.tbSummary);
			this.Controls.Add(this.cbtimeZone);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.bCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LookupTimeZone";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.ComboBox cbtimeZone;
		private System.Windows.Forms.TextBox tbSummary;
		private System.Windows.Forms.Label lDST;
		#endregion
	}
}
