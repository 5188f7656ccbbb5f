namespace TCClientTool
{
    using Microsoft.Win32;
    using System.Windows.Forms;
    using System.CodeDom.Compiler;
    using System;
    using System.Diagnostics;
    using System.Collections;
    using System.ComponentModel;
    using AddinExpress.MSO;

    using System.Runtime.InteropServices;


   
	public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
	{
		
		public override System.ComponentModel.IContainer GetContainer()
		{
			if (components == null)
				components = new System.ComponentModel.Container();
			return components;
		}

    	
		[System.Runtime.InteropServices.ComRegisterFunctionAttribute()]
		public static void AddinRegister(Type t)
		{
            AddinExpress.MSO.ADXAddinModule.ADXRegister(t);
		}

		[System.Runtime.InteropServices.ComUnregisterFunctionAttribute()]
		public static void AddinUnregister(Type t)
		{
            AddinExpress.MSO.ADXAddinModule.ADXUnregister(t);
		}

		public override void UninstallControls()
		{
			base.UninstallControls();
		}
    	
		public static AddinModule CurrentInstance
		{
			get
			{
				return AddinExpress.MSO.ADXAddinModule.CurrentInstance as AddinModule;
			}
		}
    	
		public Microsoft.Office.Interop.Outlook._Application OutlookApp
		{
			get
			{
				return this.HostApplication as Microsoft.Office.Interop.Outlook._Application;
			}
		} 
		private void OlEvents_ExplorerActivate(object sender, object explorer)
		{
            if (!bs365.cCommonFunctions.LogAndCheck("OlEvents_ExplorerActivate", "TCAddinModule.AddinModule", "", ""))
                return;
			try
			{
				if ((FirstExplorerActivate == false))
				{
					FirstExplorerActivate = true;
					timStartupTimer.Interval = 1000;
					timStartupTimer.Enabled = true;
				}
			}
			catch (System.Exception ex)
			{
                bs365.cErrorHandling errHandler = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
			}
		}


        private void timStartupTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                timStartupTimer.Enabled = false;

                bs365.cAddinCommonCode objAddinCommonCode = new bs365.cAddinCommonCode();
                bs365.cCommonFunctions.Is64Bit = objAddinCommonCode.Is64Bit(this);
                bs365.cCommonFunctions.OutlookApp = OutlookApp;

                string strTemp = "";
                string strTempEmail = "";
                bs365.cRedemption rdpObj = new bs365.cRedemption();
                rdpObj.getCurrentUserDetaiils(ref strTemp, ref strTempEmail);

                bs365.cCommonFunctions.CurrentUser = strTemp;
                bs365.cCommonFunctions.strCurrentUserEmail = strTempEmail;
                rdpObj = null;

                TCCommonCode.TCStatic.SetupLanguage();

                //Initializing the form class to handle the events
                itemEvents = new cInspectorEvents(this);

                bs365.cOutlookCode objOutlookCodeObj = new bs365.cOutlookCode();
                objOutlookCodeObj.SetOutlookVersion();

                LoadSettings(true);

                SetCaptions();

                ConfigureMonitoring();
                timMonitorSettings.Interval = 200;
                timMonitorSettings.Enabled = true;

                //Service Provider specific
                TCSPSettings();
            }
            catch (System.Exception ex)
            {
                bs365.cErrorHandling errHandler = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }


        private void TCSPSettings()
        {
            //Service Provider specific
            if (!bs365.cCommonFunctions.LogAndCheck("TCSPSettings", "TCAddinModule.AddinModule", "", ""))
                return;

            try
            {
                //Service Provide specific begin
                if (TCCommonCode.TCStatic.objPersonalSettings != null && TCCommonCode.TCStatic.objPersonalSettings.objConInfo != null && TCCommonCode.TCStatic.objPersonalSettings.objConInfo.ConnectionType == bs365.cConnectionInfo.DBConnectionType.SharePoint)
                {
                    TCClientToolStatic.SyncCallQueue = new System.Collections.Generic.Queue<TCCommonCode.cSPSynchPro>();
                    TCClientToolStatic.ChecknStartSPSynchExe(false);

                    Microsoft.Office.Interop.Outlook.MAPIFolder CalFolder = (Microsoft.Office.Interop.Outlook.MAPIFolder)OutlookApp.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderCalendar);
                    if (CalFolder != null)
                    {
                        myCalDeleteMonitor = new bs365.cDeleteMonitor(CalFolder);
                        myCalDeleteMonitor.ItemDeleted += new bs365.cDeleteMonitor.ItemDeleteCallBack(myCalendar_ItemDeleted);
                        if (System.Runtime.InteropServices.Marshal.IsComObject(CalFolder)) System.Runtime.InteropServices.Marshal.ReleaseComObject(CalFolder);
                        timSPSynch.Enabled = true;
                    }
                }
                //Service Provide specific end
            }
            catch (System.Exception ex)
            {
                bs365.cErrorHandling errHandler = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }


        private void myCalendar_ItemDeleted(object Item, ref bool CancleDelete)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("myCalendar_ItemDeleted", "TCAddinModule.AddinModule", "", ""))
                return;
            try
            {
                if (Item is Microsoft.Office.Interop.Outlook._AppointmentItem)
                {
                    bs365.cOutlookCode objOutlookCodeObj = new bs365.cOutlookCode();
                    int SPID = objOutlookCodeObj.getOutlookItemUserPropety(Item, TCCommonCode.TCStatic.TCSPID, 0, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olInteger);
                    if (SPID > 0)
                    {
                        TCCommonCode.cSPSynchPro SyncObj = new TCCommonCode.cSPSynchPro();
                        SyncObj.synchType = TCCommonCode.cSPSynchPro.SynchType.Deletion;
                        SyncObj.Apps = new System.Collections.Generic.List<TCCommonCode.cTCAppointment>();

                        TCCommonCode.cTCAppointment tempAppData = new TCCommonCode.cTCAppointment();
                        tempAppData.ID = (long)SPID;
                        tempAppData.Subject = "Deleted";
                        SyncObj.Apps.Add(tempAppData);

                        TCClientToolStatic.SPSynchCommand(SyncObj, false);
                    }
                }
            }
            catch (System.Exception ex)
            {
                bs365.cErrorHandling errHandler = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }


        private void LoadSettings(bool RunSettings)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("LoadSettings", "TCAddinModule.AddinModule", "", ""))
                return;
            try
            {
                ClearTagDDs();

                string strRepPathFile = System.IO.Path.Combine(TCCommonCode.TCStatic.GetTCMyDocumentsFolder(), "ReportPath.txt");
                if (!System.IO.File.Exists(TCCommonCode.TCStatic.GetGlobalSettingsPath()) && !System.IO.File.Exists(TCCommonCode.TCStatic.GetPersonalSettingsPath()) && System.IO.File.Exists(strRepPathFile))
                {
                    bs365.cCommonFunctions.ExecuteApplication(TCCommonCode.TCStatic.getTCExecutePath("TCUpgrade.exe"), "TCUpgrade", false);
                    return;
                }


                TCCommonCode.TCStatic.LoadSettings(LoadPersonal: true, LoadGlobal: true, ExitOnOutlookClose: false, LoadOutlook: true, LoadRootCalendar: true, SkipSetupLanguage: false, CreateDBIfMissing: true);
                ShowHideTCControlsBySettings();

                if (RunSettings)
                {
                    if (TCCommonCode.TCStatic.objPersonalSettings == null || TCCommonCode.TCStatic.objPersonalSettings.TagCollections.Count == 0)
                    {
                        RunPersonalSettings(blnRegBox: false, blnSetAutoUpdateFlag: false);
                    }
                    else
                    {
                        RunPersonalSettings(blnRegBox: false, blnSetAutoUpdateFlag: true);
                    }
                }

                if (TCCommonCode.TCStatic.objPersonalSettings != null)
                {
                    if (TCCommonCode.TCStatic.objPersonalSettings.objRegStatus == bs365.cCommonFunctions.RegStatus.Registered || TCCommonCode.TCStatic.objPersonalSettings.objRegStatus == bs365.cCommonFunctions.RegStatus.UnRegistered)
                    {
                        Fill_Set_Dropdowns();
                    }
                }
            }
            catch (System.Exception ex)
            {
                bs365.cErrorHandling errHandler = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void SetCaptions()
        {
            if (!bs365.cCommonFunctions.LogAndCheck("SetCaptions", "TCAddinModule.AddinModule", "", ""))
                return;

            try
            {
                bool IsTCSU = TCCommonCode.TCStatic.IsTCSUInstalled();
                if (IsTCSU == true)
                {
                    this.btnRibbTCConfigure.Caption = TCCommonCode.TCStatic.objLang.LNGSETTINGS;
                    this.btnRibbTCConfigure.ScreenTip = TCCommonCode.TCStatic.objLang.LNGSETTINGSTT;
                    this.cmdBarBtnTCConfigure.Caption = TCCommonCode.TCStatic.objLang.LNGSETTINGS;
                    this.cmdBarBtnTCConfigure.TooltipText = TCCommonCode.TCStatic.objLang.LNGSETTINGSTT;
                }
                else
                {
                    this.btnRibbTCConfigure.Caption = TCCommonCode.TCStatic.objLang.LNGPERSONALSETTINGS;
                    this.btnRibbTCConfigure.ScreenTip = TCCommonCode.TCStatic.objLang.LNGPERSONALSETTINGS;
                    this.cmdBarBtnTCConfigure.Caption = TCCommonCode.TCStatic.objLang.LNGPERSONALSETTINGS;
                    this.cmdBarBtnTCConfigure.TooltipText = TCCommonCode.TCStatic.objLang.LNGPERSONALSETTINGS;
                }


                this.btnRibbTCReporting.Caption = TCCommonCode.TCStatic.objLang.LNGREPORT;
                this.btnRibbTCReporting.ScreenTip = TCCommonCode.TCStatic.objLang.LNGREPORTTT;
                this.cmdBarBtnTCReports.Caption = TCCommonCode.TCStatic.objLang.LNGREPORT;
                this.cmdBarBtnTCReports.TooltipText = TCCommonCode.TCStatic.objLang.LNGREPORTTT;

                this.btnRibbTCStatistics.Caption = TCCommonCode.TCStatic.objLang.LNGSTATISTICS;
                this.btnRibbTCStatistics.ScreenTip = TCCommonCode.TCStatic.objLang.LNGSHOWSTATISTICS;
                this.cmdBarBtnTCStatistics.Caption = TCCommonCode.TCStatic.objLang.LNGSTATISTICS;
                this.cmdBarBtnTCStatistics.TooltipText = TCCommonCode.TCStatic.objLang.LNGSHOWSTATISTICS;

                this.btnRibbTCGlobalSettings.Caption = TCCommonCode.TCStatic.objLang.LNGGLOBALSETTINGS;
                this.btnRibbTCGlobalSettings.ScreenTip = TCCommonCode.TCStatic.objLang.LNGGLOBALSETTINGS;
                this.cmdBarBtnTCGlobalSettings.Caption = TCCommonCode.TCStatic.objLang.LNGGLOBALSETTINGS;
                this.cmdBarBtnTCGlobalSettings.TooltipText = TCCommonCode.TCStatic.objLang.LNGGLOBALSETTINGS;

                this.btnRibbInsTCExps.Caption = TCCommonCode.TCStatic.objLang.LNGEXPENSE;
                this.btnRibbInsTCExps.ScreenTip = TCCommonCode.TCStatic.objLang.LNGEXPENSETT;
                this.cmdBarbtnTCExpenses.Caption = TCCommonCode.TCStatic.objLang.LNGEXPENSE;
                this.cmdBarbtnTCExpenses.TooltipText = TCCommonCode.TCStatic.objLang.LNGEXPENSETT;
                this.btnRibbAppTCExps.Caption = TCCommonCode.TCStatic.objLang.LNGEXPENSE;
                this.btnRibbAppTCExps.ScreenTip = TCCommonCode.TCStatic.objLang.LNGEXPENSETT;
                this.btnRibbRecurrTCExps.Caption = TCCommonCode.TCStatic.objLang.LNGEXPENSE;

                if (IsTCSU == false)
                {
                    if (TCCommonCode.TCStatic.IsTCWGAdminInstallation())
                    {
                        this.btnRibbTCGlobalSettings.Visible = true;
                        this.cmdBarBtnTCGlobalSettings.Visible = true;
                    }
                    else
                    {
                        this.btnRibbTCGlobalSettings.Visible = false;
                        this.cmdBarBtnTCGlobalSettings.Visible = false;
                    }
                }
                else
                {
                    this.btnRibbTCGlobalSettings.Visible = false;
                    this.cmdBarBtnTCGlobalSettings.Visible = false;
                }
            }
            catch (System.Exception ex)
            {
                bs365.cErrorHandling errHandler = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void SPReportingVisibility(bool Show, bool TagRibbon)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("SPReportingVisibility", "TCAddinModule.AddinModule", "", ""))
                return;

            try
            {
                if (TCCommonCode.TCStatic.objPersonalSettings != null)
                {
                    if (TCCommonCode.TCStatic.objPersonalSettings.objConInfo.ConnectionType == bs365.cConnectionInfo.DBConnectionType.SharePoint)
                    {
                        if (TagRibbon)
                        {
                            this.TCRbnContexGrp.Visible = Show;
                            this.TCRbnContexRecurrGrp.Visible = Show;
                            this.TCRbnInsGrp.Visible = Show;
                        }
                        else
                        {
                            this.btnRibbTCReporting.Visible = Show;
                            this.cmdBarBtnTCReports.Visible = Show;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                bs365.cErrorHandling errHandler = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }


        private void ShowHideTCControlsBySettings()
        {
            if (!bs365.cCommonFunctions.LogAndCheck("ShowHideTCControlsBySettings", "TCAddinModule.AddinModule", "", ""))
                return;

            try
            {
                if (bs365.cCommonFunctions.ObjOutlookVersion == bs365.cCommonFunctions.OutlookVersion.Outlook2007)
                {
                    this.cmdBarBtnTCConfigure.Visible = true;
                }
                else
                {
                    this.cmdBarBtnTCConfigure.Visible = false;
                }

                if ((TCCommonCode.TCStatic.objPersonalSettings != null) && (TCCommonCode.TCStatic.objPersonalSettings.TagCollections.Count != 0) && (TCCommonCode.TCStatic.objPersonalSettings.objRegStatus != bs365.cCommonFunctions.RegStatus.Reg_EmailExpired) && (TCCommonCode.TCStatic.objPersonalSettings.objRegStatus != bs365.cCommonFunctions.RegStatus.Reg_DateExpired))
                {
                    this.btnRibbTCReporting.Visible = true;
                    this.btnRibbTCStatistics.Visible = true;
                    if (bs365.cCommonFunctions.ObjOutlookVersion == bs365.cCommonFunctions.OutlookVersion.Outlook2007)
                    {
                        this.cmdBarBtnTCReports.Visible = true;
                        this.cmdBarBtnTCStatistics.Visible = true;
                    }
                    else
                    {
                        this.cmdBarBtnTCReports.Visible = false;
                        this.cmdBarBtnTCStatistics.Visible = false;
                    }
                    this.TCRbnInsGrp.Visible = true;
                    this.TCRbnContexGrp.Visible = true;
                    this.TCRbnContexRecurrGrp.Visible = true;


                    int tempNumTags = 3 - TCCommonCode.TCStatic.objPersonalSettings.TagCollections.Count;
                    for (int i = 0; i < tempNumTags; i++)
                    {
                        int tempTagVal = 3 - i;
                        if (tempTagVal == 1)
                        {
                            this.cmbboxTag1RibbInspector.Visible = false;
                            this.btnRibbInsTCTag1.Visible = false;
                            this.lblTCRibbonTag1.Visible = false;

                            this.cmbboxTag1RibbApp.Visible = false;
                            this.btnRibbAppTCTag1.Visible = false;
                            this.lblTCRibbonAppTag1.Visible = false;

                            this.cmbboxTag1RibbRecurr.Visible = false;
                            this.btnRibbRecurrTCTag1.Visible = false;
                            this.lblTCRibbonRecurrTag1.Visible = false;

                            this.cmdBarcmbTag1.Visible = false;
                            this.cmdBarbtnTag1.Visible = false;
                        }

                        if (tempTagVal == 2)
                        {
                            this.cmbboxTag2RibbInspector.Visible = false;
                            this.btnRibbInsTCTag2.Visible = false;
                            this.lblTCRibbonTag2.Visible = false;

                            this.cmbboxTag2RibbApp.Visible = false;
                            this.btnRibbAppTCTag2.Visible = false;
                            this.lblTCRibbonAppTag2.Visible = false;

                            this.cmbboxTag2RibbRecurr.Visible = false;
                            this.btnRibbRecurrTCTag2.Visible = false;
                            this.lblTCRibbonRecurrTag2.Visible = false;

                            this.cmdBarcmbTag2.Visible = false;
                            this.cmdBarbtnTag2.Visible = false;
                        }

                        if (tempTagVal == 3)
                        {
                            this.cmbboxTag3RibbInspector.Visible = false;
                            this.btnRibbInsTCTag3.Visible = false;
                            this.lblTCRibbonTag3.Visible = false;

                            this.cmbboxTag3RibbApp.Visible = false;
                            this.btnRibbAppTCTag3.Visible = false;
                            this.lblTCRibbonAppTag3.Visible = false;

                            this.cmbboxTag3RibbRecurr.Visible = false;
                            this.btnRibbRecurrTCTag3.Visible = false;
                            this.lblTCRibbonRecurrTag3.Visible = false;

                            this.cmdBarcmbTag3.Visible = false;
                            this.cmdBarbtnTag3.Visible = false;
                        }
                    }


                    //! Showing the Expense related labels/button/dropdown
                    if (TCCommonCode.TCStatic.objPersonalSettings.ExpenseEnable)
                    {
                        this.btnRibbInsTCExps.Visible = true;
                        this.btnRibbRecurrTCExps.Visible = true;
                        this.btnRibbAppTCExps.Visible = true;
                        if (bs365.cCommonFunctions.ObjOutlookVersion == bs365.cCommonFunctions.OutlookVersion.Outlook2007)
                        {
                            this.cmdBarbtnTCExpenses.Visible = true;
                        }
                        else
                        {
                            this.cmdBarbtnTCExpenses.Visible = false;
                        }
                    }
                    else
                    {
                        this.btnRibbInsTCExps.Visible = false;
                        this.btnRibbRecurrTCExps.Visible = false;
                        this.btnRibbAppTCExps.Visible = false;
                        this.cmdBarbtnTCExpenses.Visible = false;
                    }
                    //! Fill the dropdown for user
                    this.Fill_Set_Dropdowns();
                }
                else
                {
                    this.btnRibbTCReporting.Visible = false;
                    this.btnRibbTCStatistics.Visible = false;

                    this.cmdBarBtnTCReports.Visible = false;
                    this.cmdBarBtnTCStatistics.Visible = false;


                    this.TCRbnInsGrp.Visible = false;
                    this.TCRbnContexGrp.Visible = false;
                    this.TCRbnContexRecurrGrp.Visible = false;

                    this.cmdBarcmbTag1.Visible = false;
                    this.cmdBarbtnTag1.Visible = false;
                    this.cmdBarcmbTag2.Visible = false;
                    this.cmdBarbtnTag2.Visible = false;
                    this.cmdBarcmbTag3.Visible = false;
                    this.cmdBarbtnTag3.Visible = false;

                    this.cmdBarbtnTCExpenses.Visible = false;

                    bool IsTCSU = TCCommonCode.TCStatic.IsTCSUInstalled();
                    if (IsTCSU == false)
                    {
                        if (TCCommonCode.TCStatic.IsTCWGAdminInstallation() == false)
                        {
                            this.cmdBarBtnTCGlobalSettings.Visible = false;
                            this.btnRibbTCGlobalSettings.Visible = false;
                        }
                        else
                        {
                            this.btnRibbTCConfigure.Visible = false;
                            this.cmdBarBtnTCConfigure.Visible = false;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                bs365.cErrorHandling errHandler = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }


        private void ClearTagDDs()
        {
            if (!bs365.cCommonFunctions.LogAndCheck("ClearTagDDs", "TCAddinModule.AddinModule", "", ""))
                return;

            try
            {
                this.cmbboxTag1RibbApp.Items.Clear();
                this.cmbboxTag1RibbRecurr.Items.Clear();
                this.cmbboxTag1RibbInspector.Items.Clear();

                this.cmbboxTag2RibbApp.Items.Clear();
                this.cmbboxTag2RibbInspector.Items.Clear();
                this.cmbboxTag2RibbRecurr.Items.Clear();

                this.cmbboxTag3RibbApp.Items.Clear();
                this.cmbboxTag3RibbInspector.Items.Clear();
                this.cmbboxTag3RibbRecurr.Items.Clear();

                //need to be re-enabled at the end
                bool enableCmd = this.cmdBarcmbTag1.Enabled;
                this.cmdBarcmbTag1.Enabled = true;
                this.cmdBarcmbTag2.Enabled = true;
                this.cmdBarcmbTag3.Enabled = true;
                if (this.cmdBarcmbTag1.Items.Count > 0)
                {
                    this.cmdBarcmbTag1.Items.Clear();
                    this.cmdBarcmbTag2.Items.Clear();
                    this.cmdBarcmbTag3.Items.Clear();
                }

                //enable again
                this.cmdBarcmbTag1.Enabled = enableCmd;
                this.cmdBarcmbTag2.Enabled = enableCmd;
                this.cmdBarcmbTag3.Enabled = enableCmd;
            }
            catch (System.Exception ex)
            {
                bs365.cErrorHandling errHandler = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void EnableDisableCMDBarTagDD(bool Enable)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("EnableDisableCMDBarTagDD", "TCAddinModule.AddinModule", "", ""))
                return;

            try
            {
                this.cmdBarcmbTag1.Enabled = Enable;
                this.cmdBarcmbTag2.Enabled = Enable;
                this.cmdBarcmbTag3.Enabled = Enable;
                this.cmdBarbtnTCExpenses.Enabled = Enable;

                this.cmdBarbtnTag1.Enabled = Enable;
                this.cmdBarbtnTag2.Enabled = Enable;
                this.cmdBarbtnTag3.Enabled = Enable;
            }
            catch (System.Exception ex)
            {
                bs365.cErrorHandling errHandler = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
    }
}
