namespace Solrenor.UnitWindow
{
    partial class GPSStatisticsTab
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ResHelpers.SingleAssemblyComponentResourceManager resources = new ResHelpers.SingleAssemblyComponentResourceManager(typeof(GPSStatisticsTab));
            this.layoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.gbSurvey = new System.Windows.Forms.GroupBox();
            this.layoutSurvey = new System.Windows.Forms.TableLayoutPanel();
            this.bStartSurvey = new System.Windows.Forms.Button();
            this.lSurveyState = new System.Windows.Forms.Label();
            this.lLogFile = new System.Windows.Forms.Label();
            this.gbTrails = new System.Windows.Forms.GroupBox();
            this.skyTrails = new Solrenor.Controls.SkyChart();
            this.layoutRight = new System.Windows.Forms.TableLayoutPanel();
            this.gbSyncHistory = new System.Windows.Forms.GroupBox();
            this.layoutSync = new System.Windows.Forms.TableLayoutPanel();
            this.pieSyncHistory = new Solrenor.Controls.PieChart();
            this.lSyncLegend = new System.Windows.Forms.Label();
            this.gbSignal = new System.Windows.Forms.GroupBox();
            this.layoutSignal = new System.Windows.Forms.TableLayoutPanel();
            this.strengthBar = new Solrenor.Controls.StrengthBar();
            this.lUsage = new System.Windows.Forms.Label();
            this.lZeroRun = new System.Windows.Forms.Label();
            this.layoutMain.SuspendLayout();
            this.gbSurvey.SuspendLayout();
            this.layoutSurvey.SuspendLayout();
            this.gbTrails.SuspendLayout();
            this.layoutRight.SuspendLayout();
            this.gbSyncHistory.SuspendLayout();
            this.layoutSync.SuspendLayout();
            this.gbSignal.SuspendLayout();
            this.layoutSignal.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutMain
            // 
            resources.ApplyResources(this.layoutMain, "layoutMain");
            this.layoutMain.Controls.Add(this.gbSurvey, 0, 0);
            this.layoutMain.Controls.Add(this.gbTrails, 0, 1);
            this.layoutMain.Controls.Add(this.layoutRight, 1, 1);
            this.layoutMain.SetColumnSpan(this.gbSurvey, 2);
            this.layoutMain.Name = "layoutMain";
            // 
            // gbSurvey
            // 
            resources.ApplyResources(this.gbSurvey, "gbSurvey");
            this.gbSurvey.Controls.Add(this.layoutSurvey);
            this.gbSurvey.Name = "gbSurvey";
            this.gbSurvey.TabStop = false;
            // 
            // layoutSurvey
            // 
            resources.ApplyResources(this.layoutSurvey, "layoutSurvey");
            this.layoutSurvey.Controls.Add(this.bStartSurvey, 0, 0);
            this.layoutSurvey.Controls.Add(this.lSurveyState, 1, 0);
            this.layoutSurvey.Controls.Add(this.lLogFile, 1, 1);
            this.layoutSurvey.SetRowSpan(this.bStartSurvey, 2);
            this.layoutSurvey.Name = "layoutSurvey";
            // 
            // bStartSurvey
            // 
            resources.ApplyResources(this.bStartSurvey, "bStartSurvey");
            this.bStartSurvey.Name = "bStartSurvey";
            this.bStartSurvey.UseVisualStyleBackColor = true;
            this.bStartSurvey.Click += new System.EventHandler(this.bStartSurvey_Click);
            // 
            // lSurveyState
            // 
            resources.ApplyResources(this.lSurveyState, "lSurveyState");
            this.lSurveyState.Name = "lSurveyState";
            // 
            // lLogFile
            // 
            resources.ApplyResources(this.lLogFile, "lLogFile");
            this.lLogFile.Name = "lLogFile";
            // 
            // gbTrails
            // 
            resources.ApplyResources(this.gbTrails, "gbTrails");
            this.gbTrails.Controls.Add(this.skyTrails);
            this.gbTrails.Name = "gbTrails";
            this.gbTrails.TabStop = false;
            // 
            // skyTrails
            // 
            this.skyTrails.BackColor = System.Drawing.Color.Transparent;
            this.skyTrails.Constellation = 2;
            resources.ApplyResources(this.skyTrails, "skyTrails");
            this.skyTrails.MaskAngle = 0D;
            this.skyTrails.Name = "skyTrails";
            this.skyTrails.SelectedSatellite = 0;
            this.skyTrails.ShowHorizon = true;
            this.skyTrails.ShowSatellites = false;
            this.skyTrails.ShowTrails = true;
            // 
            // layoutRight
            // 
            resources.ApplyResources(this.layoutRight, "layoutRight");
            this.layoutRight.Controls.Add(this.gbSyncHistory, 0, 0);
            this.layoutRight.Controls.Add(this.gbSignal, 0, 1);
            this.layoutRight.Name = "layoutRight";
            // 
            // gbSyncHistory
            // 
            resources.ApplyResources(this.gbSyncHistory, "gbSyncHistory");
            this.gbSyncHistory.Controls.Add(this.layoutSync);
            this.gbSyncHistory.Name = "gbSyncHistory";
            this.gbSyncHistory.TabStop = false;
            // 
            // layoutSync
            // 
            resources.ApplyResources(this.layoutSync, "layoutSync");
            this.layoutSync.Controls.Add(this.pieSyncHistory, 0, 0);
            this.layoutSync.Controls.Add(this.lSyncLegend, 1, 0);
            this.layoutSync.Name = "layoutSync";
            // 
            // pieSyncHistory
            // 
            resources.ApplyResources(this.pieSyncHistory, "pieSyncHistory");
            this.pieSyncHistory.Name = "pieSyncHistory";
            // 
            // lSyncLegend
            // 
            resources.ApplyResources(this.lSyncLegend, "lSyncLegend");
            this.lSyncLegend.Name = "lSyncLegend";
            // 
            // gbSignal
            // 
            resources.ApplyResources(this.gbSignal, "gbSignal");
            this.gbSignal.Controls.Add(this.layoutSignal);
            this.gbSignal.Name = "gbSignal";
            this.gbSignal.TabStop = false;
            // 
            // layoutSignal
            // 
            resources.ApplyResources(this.layoutSignal, "layoutSignal");
            this.layoutSignal.Controls.Add(this.strengthBar, 0, 0);
            this.layoutSignal.Controls.Add(this.lUsage, 0, 1);
            this.layoutSignal.Controls.Add(this.lZeroRun, 0, 2);
            this.layoutSignal.Name = "layoutSignal";
            // 
            // strengthBar
            // 
            resources.ApplyResources(this.strengthBar, "strengthBar");
            this.strengthBar.Name = "strengthBar";
            // 
            // lUsage
            // 
            resources.ApplyResources(this.lUsage, "lUsage");
            this.lUsage.Name = "lUsage";
            // 
            // lZeroRun
            // 
            resources.ApplyResources(this.lZeroRun, "lZeroRun");
            this.lZeroRun.Name = "lZeroRun";
            // 
            // GPSStatisticsTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.layoutMain);
            this.Name = "GPSStatisticsTab";
            this.layoutMain.ResumeLayout(false);
            this.gbSurvey.ResumeLayout(false);
            this.layoutSurvey.ResumeLayout(false);
            this.layoutSurvey.PerformLayout();
            this.gbTrails.ResumeLayout(false);
            this.layoutRight.ResumeLayout(false);
            this.gbSyncHistory.ResumeLayout(false);
            this.layoutSync.ResumeLayout(false);
            this.layoutSync.PerformLayout();
            this.gbSignal.ResumeLayout(false);
            this.layoutSignal.ResumeLayout(false);
            this.layoutSignal.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel layoutMain;
        private System.Windows.Forms.GroupBox gbSurvey;
        private System.Windows.Forms.TableLayoutPanel layoutSurvey;
        private System.Windows.Forms.Button bStartSurvey;
        private System.Windows.Forms.Label lSurveyState;
        private System.Windows.Forms.Label lLogFile;
        private System.Windows.Forms.GroupBox gbTrails;
        private Solrenor.Controls.SkyChart skyTrails;
        private System.Windows.Forms.TableLayoutPanel layoutRight;
        private System.Windows.Forms.GroupBox gbSyncHistory;
        private System.Windows.Forms.TableLayoutPanel layoutSync;
        private Solrenor.Controls.PieChart pieSyncHistory;
        private System.Windows.Forms.Label lSyncLegend;
        private System.Windows.Forms.GroupBox gbSignal;
        private System.Windows.Forms.TableLayoutPanel layoutSignal;
        private Solrenor.Controls.StrengthBar strengthBar;
        private System.Windows.Forms.Label lUsage;
        private System.Windows.Forms.Label lZeroRun;
    }
}
