/*
 * Hosts a settings web page in a WebBrowser control and exposes public methods that the page's
 * script calls through ObjectForScripting. On load the form hides itself and starts a one-second
 * timer. The first tick disables the timer, sets shared application values, shows a loader while
 * global settings load, and merges the domain taken from the constructor argument into the
 * allowed-domains setting. It then points the browser at the home page. After that, script
 * callbacks change the window title for each section, pass settings JSON in and out, and end the
 * process on cancel or after a successful save.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TCCommonCode;
using bs365;
using System.Reflection;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace TCCommonSettings
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [ComVisibleAttribute(true)]
    [ClassInterfaceAttribute(ClassInterfaceType.AutoDispatch)]
    [DockingAttribute(DockingBehavior.AutoDock)]
    public class Form1 : Form
    {
        /// <summary>
        /// Holds the raw constructor argument until SetDefaultDomain replaces it with the text
        /// after the "@", or with an empty string when there is no "@".
        /// </summary>
        string strDefaultDomain = "";
        /// <summary>
        /// Exists only during the startup tick and is set back to null once settings have loaded.
        /// </summary>
        cAddLoader objLoader;

        private System.ComponentModel.IContainer components = null;

        System.Windows.Forms.Timer timStartup;
        WebBrowser webTCCS;
        Button btnCancel;
        NotifyIcon notifyIcon1;

        /// <summary>
        /// Command is only stored here; it is parsed later, during the startup tick, after settings
        /// are loaded.
        /// </summary>
        public Form1(string Command)
        {
            InitializeComponent();
            strDefaultDomain = Command;
        }

        /// <summary>
        /// Base title; the section methods append " &gt; " parts to it, and Htmlback compares
        /// against the composed strings.
        /// </summary>
        private string getTitle()
        {
            return "TimeCard Global Settings " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Page script calls this to get the current global settings as JSON to render.
        /// </summary>
        public string LoadCommenSettingJson()
        {
            return TCStatic.objGlobalSettings.GetJSonSettings();
        }

        public string LoadPersonalSettingJson()
        {
            return "";
        }

        /// <summary>
        /// Cancel entry point for script; when LogAndCheck returns false the call does nothing.
        /// </summary>
        public void HTMLCancel()
        {
            if (!cCommonFunctions.LogAndCheck("btnCancelClick", "TCSingleSettings.frmMain", "", "")) return;
            try
            {
                ApplicatinEnd();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Moves the title back one level. The email/domain subpage, titled base &gt; General &gt;
        /// EmailOrDomain, goes back to base &gt; General. Any other title, such as base &gt; Tags,
        /// goes straight back to the base title.
        /// </summary>
        public void Htmlback() {
            try
            {
                // Exact string equality, so this matches only the title HtmlEmailMapping sets.
                if (this.Text == getTitle() + " > " + TCStatic.objLang.LNGGENERALSETTINGS + " > " + TCStatic.objLang.LNGEMAILORDOMAIN)
                {
                    this.Text = getTitle() + " > " + TCStatic.objLang.LNGGENERALSETTINGS;
                }
                else
                {
                    this.Text = getTitle();
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        public void HtmlEmailMapping()
        {
            try
            {
                this.Text = getTitle() + " > " + TCStatic.objLang.LNGGENERALSETTINGS + " > " + TCStatic.objLang.LNGEMAILORDOMAIN;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        public void HtmlCost()
        {
            try
            {
                this.Text = getTitle() + " > " + TCStatic.objLang.LNGCOSTSANDRATES;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        public void HtmlGeneralSettings()
        {
            try
            {
                this.Text = getTitle() + " > " + TCStatic.objLang.LNGGENERALSETTINGS;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        public void HtmlTags()
        {
            try
            {
                this.Text = getTitle() + " > " + TCStatic.objLang.LNGTAGS;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Runs registration setup, then tells script whether the status is now Registered; it
        /// returns false on a failed LogAndCheck or on an exception.
        /// </summary>
        public bool btnLicenseclick()
        {
            if (!cCommonFunctions.LogAndCheck("btnLicenseclick", "TCSingleSettings.frmMain", "", "")) return false;
            try
            {
                TCStatic.objGlobalSettings.SetupRegistration(true);
                if (TCStatic.objGlobalSettings.objRegStatus == cCommonFunctions.RegStatus.Registered)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }
        }

        private void SetDefaultDomain()
        {
            try
            {
                string delimiter = "@";
                string[] arrMailAddress = strDefaultDomain.Split(delimiter.ToCharArray());
                if (arrMailAddress != null)
                {
                    if (arrMailAddress.Count() > 1)
                    {
                        strDefaultDomain = arrMailAddress[1].ToString();

                    }
                    else
                    {
                        strDefaultDomain = "";
                    }
                }
                else
                {
                    strDefaultDomain = "";
                }

                // objOtherSettings must already be loaded by LoadSettings in the startup tick
                // before this read.
                string strDomains = TCStatic.objGlobalSettings.objOtherSettings.GetValue("AllowedDomains");

                if (string.IsNullOrEmpty(strDomains))
                {
                    TCStatic.objGlobalSettings.objOtherSettings.SetValue("AllowedDomains", strDefaultDomain);
                }
                else
                {
                    // Appends only when the domain is not already listed, so "a.com" plus "b.com"
                    // becomes "a.com;b.com" while adding "a.com" again changes nothing.
                    if (!TCStatic.IsEmailExist(strDefaultDomain, true))
                    {
                        TCStatic.objGlobalSettings.objOtherSettings.SetValue("AllowedDomains", strDomains + ";" + strDefaultDomain);
                    }
                }

            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void timStartup_Tick(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("timStartup_Tick", "TCSingleSettings.frmMain", "", "")) return;
            try
            {

                // Turned off first so this one-time setup does not run again on the next 1000 ms
                // interval.
                timStartup.Enabled = false; ;
                TCStatic.SetupLanguage();
                cCommonFunctions.IsExe = true;
                TCStatic.IsSingleUser = false;
                cCommonFunctions.ApplicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                cCommonFunctions.ProductName = "TimeCard";
                cCommonFunctions.ApplicationName = "TimeCard Global Settings";

                // The loader covers the form while LoadSettings and SetDefaultDomain run, and is
                // hidden right after them.
                objLoader = new cAddLoader(this, 12f);
                objLoader.ShowLoader(TCStatic.objLang.LNGLOADINGPRODUCTSETTINGSPLEASEWAIT.Replace("[PRODUCT]", "TimeCard").Replace("<BR>", Environment.NewLine), "TimeCard Global Settings");

                TCStatic.LoadSettings(true, true, true, false, false, false, true);
                SetDefaultDomain();

                objLoader.HideLoader();
                objLoader = null;

                // ObjectForScripting is set before Navigate, so the page's script can call back
                // into this form as soon as it loads.
                webTCCS.Visible = true;
                webTCCS.ScriptErrorsSuppressed = true;
                webTCCS.ObjectForScripting = this;
                webTCCS.Navigate(TCStatic.getTCWebPagesPath("TCWGGlobalHome.html", TCStatic.enTCPageType.WorkGroup));

                // The zero-size button is the form's CancelButton; it is shown only now that the
                // page is up.
                btnCancel.Visible = true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Environment.Exit ends the whole process with code 0 instead of just closing the form.
        /// </summary>
        private void ApplicatinEnd() {
            try
            {
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Called by the page with the edited settings JSON; it loads that JSON into the global
        /// settings, saves, and exits on success.
        /// </summary>
        public void SaveSettings(string strGlobalJson)
        {
            if (!cCommonFunctions.LogAndCheck("txtHtmlSaveSettings_onpropertychange", "TCCommonSettings.frmMain", "", "")) return;
            try
            {
                // Hidden during the save and shown again only if the save fails or throws.
                webTCCS.Visible = false;

                string strValue = strGlobalJson;
                // Turns each backslash-backslash-slash sequence into backslash-slash, so "a\\/b"
                // becomes "a\/b" before parsing.
                strValue = strValue.Replace("\\\\/", "\\/");
                string strLicenseKey = "";

                // The "idcd" value is captured before the JSON load and written back afterwards,
                // so values from the page cannot replace a stored non-empty one. It is restored
                // only if the key still exists after the load.
                if (TCStatic.objGlobalSettings.objOtherSettings.DicList.ContainsKey("idcd"))
                {
                    strLicenseKey = TCStatic.objGlobalSettings.objOtherSettings.DicList["idcd"].PropValue;
                }

                TCStatic.LoadSettingsfromJson("", strValue);

                if (!string.IsNullOrEmpty(strLicenseKey))
                {
                    if (TCStatic.objGlobalSettings.objOtherSettings.DicList.ContainsKey("idcd"))
                    {
                        TCStatic.objGlobalSettings.objOtherSettings.DicList["idcd"].PropValue = strLicenseKey;
                    }
                }

                // An empty return means success; any other text is shown as the error.
                string strSaveMsg = TCStatic.objGlobalSettings.SaveSettings();

                // Starts TCPersonalSettings.exe with "AUTOUPDATE" whether or not the save reported
                // an error.
                cCommonFunctions.ExecuteApplication(TCStatic.getTCExecutePath("TCPersonalSettings.exe"), "AUTOUPDATE", false);

                if (!string.IsNullOrEmpty(strSaveMsg))
                {
                    cCommonFunctions.ShowMessageBox(strSaveMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The browser is shown again so the user can stay on the page after the error.
                    webTCCS.Visible = true;
                }
                else
                {
                    ApplicatinEnd();
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                webTCCS.Visible = true;
            }

        }

        /// <summary>
        /// Keeps Load light: it hides the form and browser, sets the base title, and leaves the
        /// real work to the first timer tick.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("Form1_Load", "TCCommonSettings.frmMain", "", "")) return;
            try
            {
                this.Visible = false;
                webTCCS.Visible = false;
                this.Text = getTitle();
                timStartup.Enabled = true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Opens the sharing options through TCStatic, passing false.
        /// </summary>
        public void HtmlReporting()
        {
            try
            {
                TCStatic.CallSharingOptions(false);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnCancel_Click", "TCSingleSettings.frmMain", "", "")) return;
            try
            {
                ApplicatinEnd();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// The timer and notify icon were created with components as their container, so disposing
        /// it releases both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the controls. The timer ticks every 1000 ms, the browser fills the 720x470 client
        /// area with its context menu and drops disabled, and the hidden zero-size button is
        /// assigned as CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.timStartup = new System.Windows.Forms.Timer(this.components);
            this.webTCCS = new System.Windows.Forms.WebBrowser();
            this.btnCancel = new System.Windows.Forms.Button();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.SuspendLayout();
            // 
            // timStartup
            // 
            this.timStartup.Interval = 1000;
            this.timStartup.Tick += new System.EventHandler(this.timStartup_Tick);
            // 
            // webTCCS
            // 
            this.webTCCS.AllowNavigation = false;
            this.webTCCS.AllowWebBrowserDrop = false;
            this.webTCCS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webTCCS.IsWebBrowserContextMenuEnabled = false;
            this.webTCCS.Location = new System.Drawing.Point(0, 0);
            this.webTCCS.MinimumSize = new System.Drawing.Size(20, 20);
            this.webTCCS.Name = "webTCCS";
            this.webTCCS.ScrollBarsEnabled = false;
            this.webTCCS.Size = new System.Drawing.Size(720, 470);
            this.webTCCS.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(360, 235);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(0, 0);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(720, 470);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.webTCCS);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TC Common Settings";
            this.Load  += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);

        }
    }
}
