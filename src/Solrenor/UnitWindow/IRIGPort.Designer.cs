using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solrenor.UnitWindow
{
    partial class IRIGPort
    {
        public System.Windows.Forms.TabControl tcIrig;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lPayload;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.RadioButton radioStreamA;
        private System.Windows.Forms.RadioButton radioStreamB;
        private System.Windows.Forms.GroupBox gbConfig;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ComboBox cbSuppressWhen;
        private Label lSuppressWhen;

        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(IRIGPort));
            this.lPayload = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.radioStreamA = new System.Windows.Forms.RadioButton();
            this.radioStreamB = new System.Windows.Forms.RadioButton();
            this.gbConfig = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cbSuppressWhen = new System.Windows.Forms.ComboBox();
            this.lSuppressWhen = new System.Windows.Forms.Label();
            this.flowLayoutPanel2.SuspendLayout();
            this.gbConfig.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lPayload
            // 
            resources.ApplyResources(this.lPayload, "lPayload");
            this.lPayload.Name = "lPayload";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.radioStreamA);
            this.flowLayoutPanel2.Controls.Add(this.radioStreamB);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // radioStreamA
            // 
            resources.ApplyResources(this.radioStreamA, "radioStreamA");
            this.radioStreamA.Name = "radioStreamA";
            this.radioStreamA.TabStop = true;
            this.radioStreamA.UseVisualStyleBackColor = true;
            this.radioStreamA.CheckedChanged += new System.EventHandler(this.rbCheckedChanged);
            // 
            // radioStreamB
            // 
            resources.ApplyResources(this.radioStreamB, "radioStreamB");
            this.radioStreamB.Name = "radioStreamB";
            this.radioStreamB.TabStop = true;
            this.radioStreamB.UseVisualStyleBackColor = true;
            this.radioStreamB.CheckedChanged += new System.EventHandler(this.rbCheckedChanged);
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
            this.tableLayoutPanel1.Controls.Add(this.cbSuppressWhen, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lPayload, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lSuppressWhen, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // cbSuppressWhen
            // 
            resources.ApplyResources(this.cbSuppressWhen, "cbSuppressWhen");
            this.cbSuppressWhen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSuppressWhen.FormattingEnabled = true;
            this.cbSuppressWhen.Items.AddRange(new object[] {
            resources.GetString("cbSuppressWhen.Items"),
            resources.GetString("cbSuppressWhen.Items1"),
            resources.GetString("cbSuppressWhen.Items2")});
            this.cbSuppressWhen.Name = "cbSuppressWhen";
            this.cbSuppressWhen.SelectedIndexChanged += new System.EventHandler(this.cbSuppressWhen_SelectedIndexChanged);
            // 
            // lSuppressWhen
            // 
            resources.ApplyResources(this.lSuppressWhen, "lSuppressWhen");
            this.lSuppressWhen.Name = "lSuppressWhen";
            // 
            // IRIGPort
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbConfig);
            this.Name = "IRIGPort";
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.gbConfig.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
