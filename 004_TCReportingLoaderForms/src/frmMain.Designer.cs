namespace TCReportingLoader.Forms
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.timStartup = new System.Windows.Forms.Timer(this.components);
            this.webReporting = new System.Windows.Forms.WebBrowser();
            this.bgReporting = new System.ComponentModel.BackgroundWorker();
            this.timMonitorSettings = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timStartup
            // 
            this.timStartup.Interval = 1000;
            this.timStartup.Tick += new System.EventHandler(this.timStartup_Tick);
            // 
            // webReporting
            // 
            this.webReporting.AllowWebBrowserDrop = false;
            this.webReporting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webReporting.IsWebBrowserContextMenuEnabled = false;
            this.webReporting.Location = new System.Drawing.Point(0, 0);
            this.webReporting.MinimumSize = new System.Drawing.Size(20, 20);
            this.webReporting.Name = "webReporting";
            this.webReporting.ScriptErrorsSuppressed = true;
            this.webReporting.ScrollBarsEnabled = false;
            this.webReporting.Size = new System.Drawing.Size(752, 623);
            this.webReporting.TabIndex = 0;
            // 
            // bgReporting
            // 
            this.bgReporting.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgReporting_DoWork);
            this.bgReporting.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgReporting_RunWorkerCompleted);
            // 
            // timMonitorSettings
            // 
            this.timMonitorSettings.Interval = 200;
            this.timMonitorSettings.Tick += new System.EventHandler(this.timMonitorSettings_Tick);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(752, 623);
            this.Controls.Add(this.webReporting);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmMain";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Timer timStartup;
        private System.Windows.Forms.WebBrowser webReporting;
        private System.ComponentModel.BackgroundWorker bgReporting;
        private System.Windows.Forms.Timer timMonitorSettings;
    }
}
