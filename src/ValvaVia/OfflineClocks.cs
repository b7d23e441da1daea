/*
 * Shows the offline clock configurations from Program.MyOfflineConfigs as a tree and resolves the
 * user's choice to one configuration resource. UpdateSelection parses each config path into tree
 * segments and an optional option list, and attaches the config to the last segment's ConfigSet.
 * Selecting a node builds option checkboxes for that set, and UpdateSelected matches the checked
 * options exactly against the set's descriptors. OK closes the dialog with DialogResult.OK only
 * once a descriptor is resolved, after which the caller reads Selected for the resource stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using ProjectConfigTool;
using ApplicationBranding;

namespace ValvaVia {

	public class OfflineClocks : Form {
		
		public List<string> excludedOptions = new List<string>();
		
		private List<string> allOptions = new List<string>();
		
		private ConfigSet activeSet;
		private ConfigDescriptor activeDescriptor;
		
		public OfflineClocks() {	
			InitializeComponent();
			// Options in this list get no checkbox; it is public, so callers can add names before
			// a tree node is selected.
			excludedOptions.Add("BPA");
			btnOK.DialogResult = DialogResult.None;
		}
		
		private void OfflineClocksII_Load( object sender, EventArgs e ) {
			Icon = Branding.WindowIcon;
			// The button colour follows its enabled state, so a disabled OK reads as grey.
			btnOK.BackColor = btnOK.Enabled ? Branding.ColorBrand : Color.LightGray;
			btnCancel.BackColor = Branding.ColorBrand;
			btnOK.DialogResult = DialogResult.None;
			UpdateSelection();
			UpdateSelected();
		}
		
		#region Configuration selection setup
		
		/// <summary>
		/// Example path "Universal/F7,[+BPA,-FIBRE]": the text before the first comma gives
		/// segments {"Universal","F7"}, and the bracketed rest gives options {"+BPA","-FIBRE"}.
		/// </summary>
		private void UpdateSelection() {
			allOptions.Clear();
			foreach (Program.OfflineConfig desc in Program.MyOfflineConfigs) {
				if (desc.path != null) {
					string[] pict = null; // e.g. { "Universal", "F7"}
					string[] opts = null; // e.g. { "+BPA", "-DIGITIOUC" }, etc
					
					int idxs = desc.path.IndexOf(','); // the start index of the OptionString.
					if (idxs != -1) {
						opts = desc.path.Substring(idxs + 1).Trim(new char[] {'[' , ']' , ' '}).Split(',');
						pict = desc.path.Substring(0, idxs).Trim().Split('/');
					} else {
						pict = desc.path.Trim().Split('/');
					}
					
					// Update option set
					if (opts != null) {
						foreach (string opt in opts) {
							// Drops the leading sign so allOptions keeps each bare option name
							// once.
							var str = opt.Substring(1);
							if (!allOptions.Contains(str)) {
								allOptions.Add(str);
							}
						}
					}
											
					// Build the directory structure
					TreeNodeCollection seed = tvClocks.Nodes;
					TreeNode node = null;
					foreach (string category in pict) {
						TreeNode[] array = null;
						// Find matches on Name in direct children only, so paths sharing a prefix
						// reuse the same nodes level by level.
						if ((array = seed.Find(category, false)).Length == 0) {
							node = new TreeNode(category);
							node.Name = category;
							seed.Add(node);
						} else {
							node = array.First();
						}
						seed = node.Nodes;
					}
							
					// Only the node for the last path segment carries a ConfigSet; configs with
					// identical paths accumulate in that one set.
					if (node != null) {
						ConfigSet set; 
						if ((set = (node.Tag as ConfigSet)) == null) {
							node.Tag = set = new ConfigSet();
						}
						set.addDescriptor(desc, opts);
					}
				}
			}
		}
		
		public Stream Selected {
			get {
				// Null means no descriptor is resolved, which is also why OK stays disabled.
				if (activeDescriptor == null) return null;
				return ResHelpers.R.ManifestStream(activeDescriptor.resource);
			}
		}

		private void UpdateSelected() {
			activeDescriptor = null;
			
			// Determine an active descriptor
			if (activeSet != null) {
				// A lone descriptor is chosen without looking at the checkboxes, matching the
				// hidden options panel for such sets.
				if (activeSet.descriptors.Count == 1) { // If has only one
					activeDescriptor = activeSet.descriptors.First();
				} else { // Otherwise we check for the selections
					List<string> options = new List<string>();
					foreach(var c in flowOptions.Controls) {
						if (c is CheckBox && ((CheckBox)c).Checked) {
							// Tag holds the raw option name, not the display text, so it compares
							// directly with descriptor options; excluded options have no checkbox
							// and never appear here.
							options.Add((string)((Control)c).Tag);
						}
					}
					activeDescriptor = activeSet.getDescriptor(options.ToArray());
				}
			}
			
			if (activeDescriptor == null) {
				lValueProductCode.Text = ResHelpers.R.S("window.offline_clocks.label.select","Please select a clock type.");
				lValueDescription.Text = "...";
				btnOK.Enabled = false;
				btnOK.BackColor = Color.LightGray;
			} else {
				lValueProductCode.Text = activeDescriptor.productcode;
				// The description uses '|' as a line separator, so "A|B" is shown on two lines.
				lValueDescription.Text = string.Join(Environment.NewLine, activeDescriptor.description.Split('|'));
				btnOK.Enabled = true;
				btnOK.BackColor = Branding.ColorBrand;
			}
		}
		
		private void cbOption_CheckChanged(object sender, EventArgs args) {
			UpdateSelected();
		}
			
		private string optionName (string input) {
			switch (input) {
			case "BPA":
				return "Example Utility Co";
			case "FIBRE":
				return ResHelpers.R.S("window.offline_clocks.option.fibre_slave", "Fibre Slave");
			default:
				return input;
			}
		}
		
		/// <summary>
		/// Clearing the panel discards the previous set's checkboxes; the new ones start unchecked,
		/// so the first match is the descriptor with no included options.
		/// </summary>
		private void tvClocks_AfterSelect(object sender, TreeViewEventArgs e) {
			activeSet = e.Node.Tag as ConfigSet;
			flowOptions.Controls.Clear();
			if (activeSet == null || activeSet.descriptors.Count == 1) {
				lOptions.Visible = false;
			} else {
				lOptions.Visible = true;
				foreach (string opt in activeSet.options) {
					if (!excludedOptions.Contains(opt)) {
						var cb = new CheckBox();
						cb.Margin = new Padding(3,0,3,0);
						cb.Anchor = AnchorStyles.Left;
						cb.AutoSize = true;
						cb.CheckedChanged += new EventHandler(cbOption_CheckChanged);
						cb.Text = optionName(opt);
						cb.Tag = opt;
						flowOptions.Controls.Add(cb);
					}
				}
			}
			
			// update the selected config detail ui
			UpdateSelected();
		}
		
		
		/// <summary>
		/// Also wired to the tree's DoubleClick; with no resolved descriptor it leaves the dialog
		/// open.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if(this.activeDescriptor != null){
				DialogResult = DialogResult.OK;
			}
		}
		
		#endregion
		
		#region Model Functions
		
		/// <summary>
		/// Groups every config sharing one tree path, plus the union of option names seen across
		/// them.
		/// </summary>
		private class ConfigSet {
			public void addDescriptor(Program.OfflineConfig config, IEnumerable<string> soptions) {
				var package = new ConfigDescriptor();
				package.description = config.description;
				package.productcode = config.productCode;
				package.model = config.model;
				package.resource = config.resource;
				if (soptions != null) {
					foreach (string opt in soptions) {
						// A '+' prefix marks an option the config includes; any other prefix only
						// registers the name so a checkbox is offered.
						bool include = opt.First() == '+';
						string str = opt.Substring(1);
						if (!this.options.Contains(str)) {
							this.options.Add(str);
						}
						if (include) {
							// A config with no '+' options keeps a null list, which getDescriptor
							// treats as matching only an empty selection.
							if(package.options == null) package.options = new List<string>();
							package.options.Add(str);
						}
					}
				}
				descriptors.Add(package);
			}
			
			/// <summary>
			/// Needs an exact set match: equal counts and every selected name present. With
			/// descriptors {BPA,FIBRE} and null, selection {"FIBRE"} fails both (count 2 vs 1, then
			/// non-empty) and returns null. The first match in insertion order wins.
			/// </summary>
			public ConfigDescriptor getDescriptor(params string[] soptions) {
				foreach(ConfigDescriptor desc in this.descriptors) {
					// Options
					if (desc.options != null) {
						// Compare option compatibility
						if (desc.options.Count != soptions.Length) continue;
						bool comp = true;
						foreach (string opt in soptions) {
							if (!desc.options.Contains(opt)) {
								comp = false;
								break;
							}
						}
						if (!comp) continue;
						return desc;
					} else {
						if (soptions.Length == 0) return desc;
					}
				}
				return null;
			}
			
			#region MyRegion

			internal List<ConfigDescriptor> descriptors = new List<ConfigDescriptor>();
			internal List<string> options = new List<string>();
			#endregion
		}
		
		private class ConfigDescriptor {
			internal string description;
			internal string productcode;
			internal string model;
			internal string resource;
			internal List<string> options;
		}
		#endregion
		
		#region Win Designer

		private System.ComponentModel.IContainer components = null;
		protected override void Dispose( bool disposing ) {
			if ( disposing && ( components != null ) ) {
				components.Dispose();
			}
            base.Dispose( disposing );
		}

		private TableLayoutPanel layoutWindow;
		private FlowLayoutPanel layoutButtons;
		private Button btnCancel;
		private Button btnOK;
		private TreeView tvClocks;
		private TableLayoutPanel layoutDetail;
		private Label lProductCode;
		private Label lOptions;
		private Label lDescription;
		private Label lValueProductCode;
		private Label lValueDescription;
		private FlowLayoutPanel flowOptions;
		private Panel panelDetail;
		
		private void InitializeComponent() {
			ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(OfflineClocks));
			this.layoutWindow = new System.Windows.Forms.TableLayoutPanel();
			this.panelDetail = new System.Windows.Forms.Panel();
			this.layoutDetail = new System.Windows.Forms.TableLayoutPanel();
			this.lProductCode = new System.Windows.Forms.Label();
			this.lDescription = new System.Windows.Forms.Label();
			this.lOptions = new System.Windows.Forms.Label();
			this.lValueProductCode = new System.Windows.Forms.Label();
			this.lValueDescription = new System.Windows.Forms.Label();
			this.flowOptions = new System.Windows.Forms.FlowLayoutPanel();
			this.layoutButtons = new System.Windows.Forms.FlowLayoutPanel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.tvClocks = new System.Windows.Forms.TreeView();
			this.layoutWindow.SuspendLayout();
			this.panelDetail.SuspendLayout();
			this.layoutDetail.SuspendLayout();
			this.layoutButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// layoutWindow
			// 
			resources.ApplyResources(this.layoutWindow, "layoutWindow");
			this.layoutWindow.Controls.Add(this.panelDetail, 1, 0);
			this.layoutWindow.Controls.Add(this.layoutButtons, 0, 1);
			this.layoutWindow.Controls.Add(this.tvClocks, 0, 0);
			this.layoutWindow.Name = "layoutWindow";
			// 
			// panelDetail
			// 
			this.panelDetail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelDetail.Controls.Add(this.layoutDetail);
			resources.ApplyResources(this.panelDetail, "panelDetail");
			this.panelDetail.Name = "panelDetail";
			// 
			// layoutDetail
			// 
			resources.ApplyResources(this.layoutDetail, "layoutDetail");
			this.layoutDetail.Controls.Add(this.lProductCode, 0, 1);
			this.layoutDetail.Controls.Add(this.lDescription, 0, 2);
			this.layoutDetail.Controls.Add(this.lOptions, 0, 4);
			this.layoutDetail.Controls.Add(this.lValueProductCode, 1, 1);
			this.layoutDetail.Controls.Add(this.lValueDescription, 1, 2);
			this.layoutDetail.Controls.Add(this.flowOptions, 1, 4);
			this.layoutDetail.Name = "layoutDetail";
			// 
			// lProductCode
			// 
			resources.ApplyResources(this.lProductCode, "lProductCode");
			this.lProductCode.Name = "lProductCode";
			// 
			// lDescription
			// 
			resources.ApplyResources(this.lDescription, "lDescription");
			this.lDescription.Name = "lDescription";
			// 
			// lOptions
			// 
			resources.ApplyResources(this.lOptions, "lOptions");
			this.lOptions.Name = "lOptions";
			// 
			// lValueProductCode
			// 
			resources.ApplyResources(this.lValueProductCode, "lValueProductCode");
			this.lValueProductCode.Name = "lValueProductCode";
			// 
			// lValueDescription
			// 
			resources.ApplyResources(this.lValueDescription, "lValueDescription");
			this.lValueDescription.Name = "lValueDescription";
			// 
			// flowOptions
			// 
			resources.ApplyResources(this.flowOptions, "flowOptions");
			this.flowOptions.Name = "flowOptions";
			// 
			// layoutButtons
			// 
			resources.ApplyResources(this.layoutButtons, "layoutButtons");
			this.layoutWindow.SetColumnSpan(this.layoutButtons, 2);
			this.layoutButtons.Controls.Add(this.btnCancel);
			this.layoutButtons.Controls.Add(this.btnOK);
			this.layoutButtons.Name = "layoutButtons";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackColor = System.Drawing.Color.Silver;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.ForeColor = System.Drawing.Color.White;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = false;
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackColor = System.Drawing.Color.Silver;
			this.btnOK.ForeColor = System.Drawing.Color.White;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = false;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// tvClocks
			// 
			resources.ApplyResources(this.tvClocks, "tvClocks");
			this.tvClocks.HideSelection = false;
			this.tvClocks.Name = "tvClocks";
			this.tvClocks.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvClocks_AfterSelect);
			this.tvClocks.DoubleClick += new System.EventHandler(this.btnOK_Click);
			// 
			// OfflineClocks
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.layoutWindow);
			this.Name = "OfflineClocks";
			this.Load += new System.EventHandler(this.OfflineClocksII_Load);
			this.layoutWindow.ResumeLayout(false);
			this.layoutWindow.PerformLayout();
			this.panelDetail.ResumeLayout(false);
			this.layoutDetail.ResumeLayout(false);
			this.layoutDetail.PerformLayout();
			this.layoutButtons.ResumeLayout(false);
			this.layoutButtons.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
