/*
 * Builds a tab for one pulse input port with two checkboxes for the port's IRIG monitor and event
 * recording settings, plus labels showing the polled IRIG signal quality. The constructor
 * registers the checkboxes as static elements that carry the port index. It adds one fast-polled
 * dynamic element for copper quality, and a second one for fiber quality only when isFiber is
 * true; otherwise the fiber labels are hidden. Both quality elements render through SetQuality.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Solrenor.UnitWindow
{
    internal class PulseInputPort : UserTabControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbConfig;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lCopperQualityLabel;
        private System.Windows.Forms.Label lCopperQualityData;
        private System.Windows.Forms.CheckBox cbIrigMonitor;
        private System.Windows.Forms.CheckBox cbEnableEventRecording;
        private System.Windows.Forms.Label lFiberQualityLabel;
        private System.Windows.Forms.Label lFiberQualityData;

        public PulseInputPort(string name, KAV.KavSet config, UserTabControl.HasChanged changed, bool isFiber, int index) : base( config)
        {
            this.InitializeComponent();
            this.MyName = name;
            this.MyChangeFunct = changed;

            this.MyStaticElements.Add("cbIrigMonitor", new UserElement(index, new UserTabControl.NewDispatcher(this.SetBool), new UserTabControl.NewFetcher(this.GetBool), new string[]
            {
                "input.irig.monitor"
            }, new Control[]
            {
                this.cbIrigMonitor
            }));

            this.MyStaticElements.Add("cbEnableEventRecording", new UserElement(index, new UserTabControl.NewDispatcher(this.SetBool), new UserTabControl.NewFetcher(this.GetBool), new string[]
            {
                "input.event_recording.enable"
            }, new Control[]
            {
                this.cbEnableEventRecording
            }));

            // SetQuality writes only to the first control, so the data label must stay ahead of
            // the caption label in this array.
            this.MyDynamicElements.Add("lCopperQualityText", new UserElement(new UserTabControl.NewDispatcher(SetQuality),
                UserElement.pollSpeed.Fast, new string[]
            {
                "input.irig.ieee1344.quality.copper"
            }, new Control[]
            {
                this.lCopperQualityData,
                this.lCopperQualityLabel
            }));

            if (isFiber)
            {
                this.MyDynamicElements.Add("lFiberQualityText", new UserElement(new UserTabControl.NewDispatcher(SetQuality),
                    UserElement.pollSpeed.Fast, new string[]
                {
                    "input.irig.ieee1344.quality.fibre"
                }, new Control[]
                {
                    this.lFiberQualityData,
                    this.lFiberQualityLabel
                }));
            }
            else
            {
                // Without a fiber element nothing would update these labels, so they are hidden
                // instead.
                this.lFiberQualityData.Visible = false;
                this.lFiberQualityLabel.Visible = false;
            }
        }

        /// <summary>
        /// Turns a quality code into text: 0 is Good, and 1 to 11 step by factors of ten from 1nS
        /// to 10S, e.g. 3 gives 100nS and 7 gives 1mS. Any other value reads "No Input Detected". A
        /// missing variable leaves the label as it is.
        /// </summary>
        void SetQuality(UserElement me, KAV.KavSet DynamicData, bool UpdateOnly)
        {

            if (DynamicData.TryGetValue(me.VariableNames.First(), out KAV.KavElement KavE))
            {
                try
                {
                    string sValue;
                    switch (KavE.Int32)
                    {
                        case 0: sValue = ResHelpers.R.S("quality.good", "Good");
                            break;
                        case 1: sValue = "1nS";
                            break;
                        case 2: sValue = "10nS";
                            break;
                        case 3: sValue = "100nS";
                            break;
                        case 4: sValue = "1uS";
                            break;
                        case 5: sValue = "10uS";
                            break;
                        case 6: sValue = "100uS";
                            break;
                        case 7: sValue = "1mS";
                            break;
                        case 8: sValue = "10mS";
                            break;
                        case 9: sValue = "100mS";
                            break;
                        case 10: sValue = "1S";
                            break;
                        case 11: sValue = "10S";
                            break;
                        default: sValue = ResHelpers.R.S("quality.no_input", "No Input Detected");
                            break;
                    }
                    // The label is assigned only when the text changes, so a fast poll with the
                    // same code does not reset it.
                    if (me.Controls.First().Text != sValue)
                    {
                        me.Controls.First().Text = sValue;
                    }
                }
                catch
                {
                    // If reading the value as an integer throws, the label keeps its previous
                    // text.
                    return;
                }

            }
        }

        internal override void cbCheckedChanged(object sender, EventArgs e)
        {
            base.cbCheckedChanged(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent()
        /// <summary>
        /// Builds the controls from this type's resources. The fiber row sits above the copper row,
        /// and the two checkboxes span two columns and report through cbCheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(PulseInputPort));
            this.gbConfig = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lCopperQualityLabel = new System.Windows.Forms.Label();
            this.lCopperQualityData = new System.Windows.Forms.Label();
            this.cbIrigMonitor = new System.Windows.Forms.CheckBox();
            this.cbEnableEventRecording = new System.Windows.Forms.CheckBox();
            this.lFiberQualityLabel = new System.Windows.Forms.Label();
            this.lFiberQualityData = new System.Windows.Forms.Label();
            this.gbConfig.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbConfig
            // 
            this.gbConfig.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.gbConfig, "gbConfig");
            this.gbConfig.Name = "gbConfig";
            this.gbConfig.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lCopperQualityLabel, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lCopperQualityData, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.cbIrigMonitor, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.cbEnableEventRecording, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.lFiberQualityLabel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lFiberQualityData, 2, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lCopperQualityLabel
            // 
            resources.ApplyResources(this.lCopperQualityLabel, "lCopperQualityLabel");
            this.lCopperQualityLabel.Name = "lCopperQualityLabel";
            // 
            // lCopperQualityData
            // 
            resources.ApplyResources(this.lCopperQualityData, "lCopperQualityData");
            this.lCopperQualityData.Name = "lCopperQualityData";
            // 
            // cbIrigMonitor
            // 
            resources.ApplyResources(this.cbIrigMonitor, "cbIrigMonitor");
            this.tableLayoutPanel1.SetColumnSpan(this.cbIrigMonitor, 2);
            this.cbIrigMonitor.Name = "cbIrigMonitor";
            this.cbIrigMonitor.UseVisualStyleBackColor = true;
            this.cbIrigMonitor.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // cbEnableEventRecording
            // 
            resources.ApplyResources(this.cbEnableEventRecording, "cbEnableEventRecording");
            this.tableLayoutPanel1.SetColumnSpan(this.cbEnableEventRecording, 2);
            this.cbEnableEventRecording.Name = "cbEnableEventRecording";
            this.cbEnableEventRecording.UseVisualStyleBackColor = true;
            this.cbEnableEventRecording.CheckedChanged += new System.EventHandler(this.cbCheckedChanged);
            // 
            // lFiberQualityLabel
            // 
            resources.ApplyResources(this.lFiberQualityLabel, "lFiberQualityLabel");
            this.lFiberQualityLabel.Name = "lFiberQualityLabel";
            // 
            // lFiberQualityData
            // 
            resources.ApplyResources(this.lFiberQualityData, "lFiberQualityData");
            this.lFiberQualityData.Name = "lFiberQualityData";
            // 
            // PulseInputPort
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbConfig);
            this.Name = "PulseInputPort";
            this.gbConfig.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
