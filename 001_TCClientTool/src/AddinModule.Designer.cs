using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using AddinExpress.MSO;

namespace TCClientTool
{

public partial class AddinModule : ADXAddinModule
{
	
	private void InitializeComponent()
	{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.TCRibbonHome = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.TCRibbonGrpHome = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.btnRibbTCConfigure = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.TCImageList2010 = new System.Windows.Forms.ImageList(this.components);
            this.btnRibbTCReporting = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.btnRibbTCStatistics = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.btnRibbTCGlobalSettings = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.TCcmdbarHome = new AddinExpress.MSO.ADXCommandBar(this.components);
            this.cmdBarcmbTag1 = new AddinExpress.MSO.ADXCommandBarComboBox(this.components);
            this.cmdBarbtnTag1 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.cmdBarcmbTag2 = new AddinExpress.MSO.ADXCommandBarComboBox(this.components);
            this.cmdBarbtnTag2 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.cmdBarcmbTag3 = new AddinExpress.MSO.ADXCommandBarComboBox(this.components);
            this.cmdBarbtnTag3 = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.cmdBarbtnTCExpenses = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.ImageList2007 = new System.Windows.Forms.ImageList(this.components);
            this.cmdBarBtnTCConfigure = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.cmdBarBtnTCReports = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.cmdBarBtnTCStatistics = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.cmdBarBtnTCGlobalSettings = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.TCRibbonInspector = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.TCRbnInsGrp = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.cmbboxTag1RibbInspector = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.TCRibbonBoxInsTag1 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.lblTCRibbonTag1 = new AddinExpress.MSO.ADXRibbonLabel(this.components);
            this.btnRibbInsTCTag1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.cmbboxTag2RibbInspector = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.TCRibbonBoxInsTag2 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.lblTCRibbonTag2 = new AddinExpress.MSO.ADXRibbonLabel(this.components);
            this.btnRibbInsTCTag2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.cmbboxTag3RibbInspector = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.TCRibbonBoxInsTag3 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.lblTCRibbonTag3 = new AddinExpress.MSO.ADXRibbonLabel(this.components);
            this.btnRibbInsTCTag3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.btnRibbInsTCExps = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.OlEvents = new AddinExpress.MSO.ADXOutlookAppEvents(this.components);
            this.timStartupTimer = new System.Windows.Forms.Timer(this.components);
            this.adxRibbonButton3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButton1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroup1 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.TCRibbonContextAppointment = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.TCRbnContexGrp = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.cmbboxTag1RibbApp = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.TCRibbonBoxAppTag1 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.lblTCRibbonAppTag1 = new AddinExpress.MSO.ADXRibbonLabel(this.components);
            this.btnRibbAppTCTag1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.cmbboxTag2RibbApp = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.TCRibbonBoxAppTag2 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.lblTCRibbonAppTag2 = new AddinExpress.MSO.ADXRibbonLabel(this.components);
            this.btnRibbAppTCTag2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.cmbboxTag3RibbApp = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.TCRibbonBoxAppTag3 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.lblTCRibbonAppTag3 = new AddinExpress.MSO.ADXRibbonLabel(this.components);
            this.btnRibbAppTCTag3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.btnRibbAppTCExps = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.TCRibbonContextRecurr = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.TCRbnContexRecurrGrp = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.cmbboxTag1RibbRecurr = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.TCRibbonBoxRecurrTag1 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.lblTCRibbonRecurrTag1 = new AddinExpress.MSO.ADXRibbonLabel(this.components);
            this.btnRibbRecurrTCTag1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.cmbboxTag2RibbRecurr = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.TCRibbonBoxRecurrTag2 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.lblTCRibbonRecurrTag2 = new AddinExpress.MSO.ADXRibbonLabel(this.components);
            this.btnRibbRecurrTCTag2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.cmbboxTag3RibbRecurr = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.TCRibbonBoxRecurrTag3 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.lblTCRibbonRecurrTag3 = new AddinExpress.MSO.ADXRibbonLabel(this.components);
            this.btnRibbRecurrTCTag3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.btnRibbRecurrTCExps = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.timMonitorSettings = new System.Windows.Forms.Timer(this.components);
            this.timExplorerSelection = new System.Windows.Forms.Timer(this.components);
            this.timSPSynch = new System.Windows.Forms.Timer(this.components);
            // 
            // TCRibbonHome
            // 
            this.TCRibbonHome.Caption = "Time Card";
            this.TCRibbonHome.Controls.Add(this.TCRibbonGrpHome);
            this.TCRibbonHome.Id = "TCRibbonHome";
            this.TCRibbonHome.IdMso = "TabCalendar";
            this.TCRibbonHome.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // TCRibbonGrpHome
            // 
            this.TCRibbonGrpHome.Caption = "TimeCard";
            this.TCRibbonGrpHome.Controls.Add(this.btnRibbTCConfigure);
            this.TCRibbonGrpHome.Controls.Add(this.btnRibbTCReporting);
            this.TCRibbonGrpHome.Controls.Add(this.btnRibbTCStatistics);
            this.TCRibbonGrpHome.Controls.Add(this.btnRibbTCGlobalSettings);
            this.TCRibbonGrpHome.Id = "TCRibbonGrpHome";
            this.TCRibbonGrpHome.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.TCRibbonGrpHome.InsertAfterIdMso = "GroupCalendarArrange";
            this.TCRibbonGrpHome.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // btnRibbTCConfigure
            // 
            this.btnRibbTCConfigure.Caption = "Configure";
            this.btnRibbTCConfigure.Id = "btnRibbTCConfigure";
            this.btnRibbTCConfigure.Image = 2;
            this.btnRibbTCConfigure.ImageList = this.TCImageList2010;
            this.btnRibbTCConfigure.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbTCConfigure.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.btnRibbTCConfigure.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.btnRibbTCConfigure.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbTCPersonalSettings_OnClick_1);
            // 
            // TCImageList2010
            // 
            this.TCImageList2010.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("TCImageList2010.ImageStream")));
            this.TCImageList2010.TransparentColor = System.Drawing.Color.Transparent;
            this.TCImageList2010.Images.SetKeyName(0, "configure1.bmp");
            this.TCImageList2010.Images.SetKeyName(1, "statistics1.bmp");
            this.TCImageList2010.Images.SetKeyName(2, "configure.ico");
            this.TCImageList2010.Images.SetKeyName(3, "TimeReport.ico");
            this.TCImageList2010.Images.SetKeyName(4, "Report.ico");
            this.TCImageList2010.Images.SetKeyName(5, "32x32_expenses_white.ico");
            this.TCImageList2010.Images.SetKeyName(6, "5.ico");
            // 
            // btnRibbTCReporting
            // 
            this.btnRibbTCReporting.Caption = "Reports";
            this.btnRibbTCReporting.Id = "adxRibbonButton_186f44f4a4114c07bb25b022aca425b0";
            this.btnRibbTCReporting.Image = 3;
            this.btnRibbTCReporting.ImageList = this.TCImageList2010;
            this.btnRibbTCReporting.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbTCReporting.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.btnRibbTCReporting.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.btnRibbTCReporting.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbTCReporting_OnClick_1);
            // 
            // btnRibbTCStatistics
            // 
            this.btnRibbTCStatistics.Caption = "Statistics";
            this.btnRibbTCStatistics.Id = "adxRibbonButton_11444271888d40b4ba95b45be01f8ab6";
            this.btnRibbTCStatistics.Image = 4;
            this.btnRibbTCStatistics.ImageList = this.TCImageList2010;
            this.btnRibbTCStatistics.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbTCStatistics.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.btnRibbTCStatistics.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.btnRibbTCStatistics.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbTCStatistics_OnClick_1);
            // 
            // btnRibbTCGlobalSettings
            // 
            this.btnRibbTCGlobalSettings.Caption = "Common Settings";
            this.btnRibbTCGlobalSettings.Id = "btnRibbTCGlobalSettings";
            this.btnRibbTCGlobalSettings.Image = 6;
            this.btnRibbTCGlobalSettings.ImageList = this.TCImageList2010;
            this.btnRibbTCGlobalSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbTCGlobalSettings.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.btnRibbTCGlobalSettings.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.btnRibbTCGlobalSettings.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbTCTCCommonSettings_OnClick);
            // 
            // TCcmdbarHome
            // 
            this.TCcmdbarHome.CommandBarName = "TimeCard";
            this.TCcmdbarHome.CommandBarTag = "da63153f-c89d-4943-aeea-169f364a8973";
            this.TCcmdbarHome.Controls.Add(this.cmdBarcmbTag1);
            this.TCcmdbarHome.Controls.Add(this.cmdBarbtnTag1);
            this.TCcmdbarHome.Controls.Add(this.cmdBarcmbTag2);
            this.TCcmdbarHome.Controls.Add(this.cmdBarbtnTag2);
            this.TCcmdbarHome.Controls.Add(this.cmdBarcmbTag3);
            this.TCcmdbarHome.Controls.Add(this.cmdBarbtnTag3);
            this.TCcmdbarHome.Controls.Add(this.cmdBarbtnTCExpenses);
            this.TCcmdbarHome.Controls.Add(this.cmdBarBtnTCConfigure);
            this.TCcmdbarHome.Controls.Add(this.cmdBarBtnTCReports);
            this.TCcmdbarHome.Controls.Add(this.cmdBarBtnTCStatistics);
            this.TCcmdbarHome.Controls.Add(this.cmdBarBtnTCGlobalSettings);
            this.TCcmdbarHome.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.TCcmdbarHome.Temporary = true;
            this.TCcmdbarHome.UpdateCounter = 31;
            this.TCcmdbarHome.UseForRibbon = true;
            this.TCcmdbarHome.Visible = false;
            // 
            // cmdBarcmbTag1
            // 
            this.cmdBarcmbTag1.Caption = "Tag1";
            this.cmdBarcmbTag1.ControlTag = "c2ddd810-1185-4206-8651-82730d9a6fed";
            this.cmdBarcmbTag1.Style = AddinExpress.MSO.ADXMsoComboStyle.msoComboLabel;
            this.cmdBarcmbTag1.Tag = "cmdBarcmbTag1";
            this.cmdBarcmbTag1.Temporary = true;
            this.cmdBarcmbTag1.UpdateCounter = 11;
            this.cmdBarcmbTag1.Visible = false;
            this.cmdBarcmbTag1.Change += new AddinExpress.MSO.ADXChange_EventHandler(this.cmdBarcmbTag_Change);
            // 
            // cmdBarbtnTag1
            // 
            this.cmdBarbtnTag1.Caption = "Tag1";
            this.cmdBarbtnTag1.ControlTag = "3e6735ac-9c4b-4c21-82a0-ee3406c6327b";
            this.cmdBarbtnTag1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmdBarbtnTag1.Tag = "cmdBarbtnTag1";
            this.cmdBarbtnTag1.Temporary = true;
            this.cmdBarbtnTag1.UpdateCounter = 6;
            this.cmdBarbtnTag1.Visible = false;
            this.cmdBarbtnTag1.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cmdBarbtnTag_Click);
            // 
            // cmdBarcmbTag2
            // 
            this.cmdBarcmbTag2.Caption = "Tag2";
            this.cmdBarcmbTag2.ControlTag = "14202f57-bff7-41a8-ac6a-de54420f98f9";
            this.cmdBarcmbTag2.Style = AddinExpress.MSO.ADXMsoComboStyle.msoComboLabel;
            this.cmdBarcmbTag2.Tag = "cmdBarcmbTag2";
            this.cmdBarcmbTag2.Temporary = true;
            this.cmdBarcmbTag2.UpdateCounter = 9;
            this.cmdBarcmbTag2.Visible = false;
            this.cmdBarcmbTag2.Change += new AddinExpress.MSO.ADXChange_EventHandler(this.cmdBarcmbTag_Change);
            // 
            // cmdBarbtnTag2
            // 
            this.cmdBarbtnTag2.Caption = "Tag2";
            this.cmdBarbtnTag2.ControlTag = "cbac0fc5-0c1a-4fe2-9c81-ab175c7114dd";
            this.cmdBarbtnTag2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmdBarbtnTag2.Tag = "cmdBarbtnTag2";
            this.cmdBarbtnTag2.Temporary = true;
            this.cmdBarbtnTag2.UpdateCounter = 7;
            this.cmdBarbtnTag2.Visible = false;
            this.cmdBarbtnTag2.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cmdBarbtnTag_Click);
            // 
            // cmdBarcmbTag3
            // 
            this.cmdBarcmbTag3.Caption = "Tag3";
            this.cmdBarcmbTag3.ControlTag = "4cc5a1da-ca46-4e90-99e7-86c168a2c8c6";
            this.cmdBarcmbTag3.Style = AddinExpress.MSO.ADXMsoComboStyle.msoComboLabel;
            this.cmdBarcmbTag3.Tag = "cmdBarcmbTag3";
            this.cmdBarcmbTag3.Temporary = true;
            this.cmdBarcmbTag3.UpdateCounter = 9;
            this.cmdBarcmbTag3.Visible = false;
            this.cmdBarcmbTag3.Change += new AddinExpress.MSO.ADXChange_EventHandler(this.cmdBarcmbTag_Change);
            // 
            // cmdBarbtnTag3
            // 
            this.cmdBarbtnTag3.Caption = "Tag3";
            this.cmdBarbtnTag3.ControlTag = "79c9db5f-13e5-46ec-9b4d-c6b25aa010ec";
            this.cmdBarbtnTag3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmdBarbtnTag3.Tag = "cmdBarbtnTag3";
            this.cmdBarbtnTag3.Temporary = true;
            this.cmdBarbtnTag3.UpdateCounter = 7;
            this.cmdBarbtnTag3.Visible = false;
            this.cmdBarbtnTag3.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cmdBarbtnTag_Click);
            // 
            // cmdBarbtnTCExpenses
            // 
            this.cmdBarbtnTCExpenses.Caption = "Expenses";
            this.cmdBarbtnTCExpenses.ControlTag = "5f696b33-5938-4a7e-b6b1-19f69cf65f31";
            this.cmdBarbtnTCExpenses.Image = 3;
            this.cmdBarbtnTCExpenses.ImageList = this.ImageList2007;
            this.cmdBarbtnTCExpenses.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdBarbtnTCExpenses.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon;
            this.cmdBarbtnTCExpenses.Temporary = true;
            this.cmdBarbtnTCExpenses.UpdateCounter = 12;
            this.cmdBarbtnTCExpenses.Visible = false;
            this.cmdBarbtnTCExpenses.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cmdBarbtnExpenses_Click);
            // 
            // ImageList2007
            // 
            this.ImageList2007.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageList2007.ImageStream")));
            this.ImageList2007.TransparentColor = System.Drawing.Color.Transparent;
            this.ImageList2007.Images.SetKeyName(0, "configure1.bmp");
            this.ImageList2007.Images.SetKeyName(1, "statistics1.bmp");
            this.ImageList2007.Images.SetKeyName(2, "TReport.bmp");
            this.ImageList2007.Images.SetKeyName(3, "16x16expenseswhite.bmp");
            this.ImageList2007.Images.SetKeyName(4, "Gear.png");
            // 
            // cmdBarBtnTCConfigure
            // 
            this.cmdBarBtnTCConfigure.Caption = "Settings";
            this.cmdBarBtnTCConfigure.ControlTag = "282d027f-e2ed-422c-8a1b-e382791e129b";
            this.cmdBarBtnTCConfigure.Image = 0;
            this.cmdBarBtnTCConfigure.ImageList = this.ImageList2007;
            this.cmdBarBtnTCConfigure.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdBarBtnTCConfigure.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.cmdBarBtnTCConfigure.Tag = "Settings";
            this.cmdBarBtnTCConfigure.Temporary = true;
            this.cmdBarBtnTCConfigure.TooltipText = "Settings";
            this.cmdBarBtnTCConfigure.UpdateCounter = 36;
            this.cmdBarBtnTCConfigure.Visible = false;
            this.cmdBarBtnTCConfigure.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cmdBarBtnSettings_Click);
            // 
            // cmdBarBtnTCReports
            // 
            this.cmdBarBtnTCReports.Caption = "Reports";
            this.cmdBarBtnTCReports.ControlTag = "89ded3ea-2fbd-4740-a236-f00b11293153";
            this.cmdBarBtnTCReports.Image = 2;
            this.cmdBarBtnTCReports.ImageList = this.ImageList2007;
            this.cmdBarBtnTCReports.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdBarBtnTCReports.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.cmdBarBtnTCReports.Tag = "Search";
            this.cmdBarBtnTCReports.Temporary = true;
            this.cmdBarBtnTCReports.TooltipText = "Search";
            this.cmdBarBtnTCReports.UpdateCounter = 30;
            this.cmdBarBtnTCReports.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cmdBarBtnReports_Click);
            // 
            // cmdBarBtnTCStatistics
            // 
            this.cmdBarBtnTCStatistics.Caption = "Statistics";
            this.cmdBarBtnTCStatistics.ControlTag = "e55cdc65-0178-4051-a3dd-07f0d7508ddb";
            this.cmdBarBtnTCStatistics.Image = 1;
            this.cmdBarBtnTCStatistics.ImageList = this.ImageList2007;
            this.cmdBarBtnTCStatistics.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdBarBtnTCStatistics.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.cmdBarBtnTCStatistics.Tag = "Statistics";
            this.cmdBarBtnTCStatistics.Temporary = true;
            this.cmdBarBtnTCStatistics.TooltipText = "Show statistics";
            this.cmdBarBtnTCStatistics.UpdateCounter = 29;
            this.cmdBarBtnTCStatistics.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cmdBarBtnStatistics_Click);
            // 
            // cmdBarBtnTCGlobalSettings
            // 
            this.cmdBarBtnTCGlobalSettings.Caption = "Global Settings";
            this.cmdBarBtnTCGlobalSettings.ControlTag = "62dc13c8-6993-4c81-9228-57a6e5f01ea6";
            this.cmdBarBtnTCGlobalSettings.Image = 4;
            this.cmdBarBtnTCGlobalSettings.ImageList = this.ImageList2007;
            this.cmdBarBtnTCGlobalSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdBarBtnTCGlobalSettings.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.cmdBarBtnTCGlobalSettings.Temporary = true;
            this.cmdBarBtnTCGlobalSettings.UpdateCounter = 13;
            this.cmdBarBtnTCGlobalSettings.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cmdBarBtnGlobalSettings_Click);
            // 
            // TCRibbonInspector
            // 
            this.TCRibbonInspector.Caption = "TimeCard";
            this.TCRibbonInspector.Controls.Add(this.TCRbnInsGrp);
            this.TCRibbonInspector.Id = "adxRibbonTab_b6dbd02197a7489caf00d09b8731f06b";
            this.TCRibbonInspector.IdMso = "TabAppointment";
            this.TCRibbonInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            // 
            // TCRbnInsGrp
            // 
            this.TCRbnInsGrp.Caption = "TimeCard";
            this.TCRbnInsGrp.Controls.Add(this.cmbboxTag1RibbInspector);
            this.TCRbnInsGrp.Controls.Add(this.TCRibbonBoxInsTag1);
            this.TCRbnInsGrp.Controls.Add(this.cmbboxTag2RibbInspector);
            this.TCRbnInsGrp.Controls.Add(this.TCRibbonBoxInsTag2);
            this.TCRbnInsGrp.Controls.Add(this.cmbboxTag3RibbInspector);
            this.TCRbnInsGrp.Controls.Add(this.TCRibbonBoxInsTag3);
            this.TCRbnInsGrp.Controls.Add(this.btnRibbInsTCExps);
            this.TCRbnInsGrp.Id = "adxRibbonGroup_6613e540425340a49fb6f9cc0be9758f";
            this.TCRbnInsGrp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.TCRbnInsGrp.InsertBeforeIdMso = "GroupRespond";
            this.TCRbnInsGrp.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            // 
            // cmbboxTag1RibbInspector
            // 
            this.cmbboxTag1RibbInspector.Caption = "Tag1";
            this.cmbboxTag1RibbInspector.Id = "cmbboxTag1RibbInspector";
            this.cmbboxTag1RibbInspector.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmbboxTag1RibbInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            this.cmbboxTag1RibbInspector.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.cmbboxTag_OnChange);
            // 
            // TCRibbonBoxInsTag1
            // 
            this.TCRibbonBoxInsTag1.Controls.Add(this.lblTCRibbonTag1);
            this.TCRibbonBoxInsTag1.Controls.Add(this.btnRibbInsTCTag1);
            this.TCRibbonBoxInsTag1.Id = "adxRibbonBox_9dfac8bbb31643d6a78ec750dbb74a55";
            this.TCRibbonBoxInsTag1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            // 
            // lblTCRibbonTag1
            // 
            this.lblTCRibbonTag1.Caption = "lblTag1";
            this.lblTCRibbonTag1.Id = "adxRibbonLabel_f9b9d7e9cfc0440a9e0199b93ac36354";
            this.lblTCRibbonTag1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            // 
            // btnRibbInsTCTag1
            // 
            this.btnRibbInsTCTag1.Caption = "btnTag1";
            this.btnRibbInsTCTag1.Id = "btnRibbInsTCTag1";
            this.btnRibbInsTCTag1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbInsTCTag1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            this.btnRibbInsTCTag1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbInsTCTag_OnClick);
            // 
            // cmbboxTag2RibbInspector
            // 
            this.cmbboxTag2RibbInspector.Caption = "Tag2";
            this.cmbboxTag2RibbInspector.Id = "cmbboxTag2RibbInspector";
            this.cmbboxTag2RibbInspector.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmbboxTag2RibbInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            this.cmbboxTag2RibbInspector.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.cmbboxTag_OnChange);
            // 
            // TCRibbonBoxInsTag2
            // 
            this.TCRibbonBoxInsTag2.Controls.Add(this.lblTCRibbonTag2);
            this.TCRibbonBoxInsTag2.Controls.Add(this.btnRibbInsTCTag2);
            this.TCRibbonBoxInsTag2.Id = "adxRibbonBox_1d22a01806714676a6bef6285b6b5423";
            this.TCRibbonBoxInsTag2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            // 
            // lblTCRibbonTag2
            // 
            this.lblTCRibbonTag2.Caption = "lblTag2";
            this.lblTCRibbonTag2.Id = "adxRibbonLabel_2d26cb44a0344de6896b86a47c0bf684";
            this.lblTCRibbonTag2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            // 
            // btnRibbInsTCTag2
            // 
            this.btnRibbInsTCTag2.Caption = "btnTag2";
            this.btnRibbInsTCTag2.Id = "btnRibbInsTCTag2";
            this.btnRibbInsTCTag2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbInsTCTag2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            this.btnRibbInsTCTag2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbInsTCTag_OnClick);
            // 
            // cmbboxTag3RibbInspector
            // 
            this.cmbboxTag3RibbInspector.Caption = "Tag3";
            this.cmbboxTag3RibbInspector.Id = "cmbboxTag3RibbInspector";
            this.cmbboxTag3RibbInspector.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmbboxTag3RibbInspector.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            this.cmbboxTag3RibbInspector.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.cmbboxTag_OnChange);
            // 
            // TCRibbonBoxInsTag3
            // 
            this.TCRibbonBoxInsTag3.Controls.Add(this.lblTCRibbonTag3);
            this.TCRibbonBoxInsTag3.Controls.Add(this.btnRibbInsTCTag3);
            this.TCRibbonBoxInsTag3.Id = "adxRibbonBox_9f19fc35c45f45f5957bf438cde6cb17";
            this.TCRibbonBoxInsTag3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            // 
            // lblTCRibbonTag3
            // 
            this.lblTCRibbonTag3.Caption = "lblTag3";
            this.lblTCRibbonTag3.Id = "adxRibbonLabel_b2bb953a59934704b940d80c26fb02e9";
            this.lblTCRibbonTag3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            // 
            // btnRibbInsTCTag3
            // 
            this.btnRibbInsTCTag3.Caption = "btnTag3";
            this.btnRibbInsTCTag3.Id = "btnRibbInsTCTag3";
            this.btnRibbInsTCTag3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbInsTCTag3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            this.btnRibbInsTCTag3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbInsTCTag_OnClick);
            // 
            // btnRibbInsTCExps
            // 
            this.btnRibbInsTCExps.Caption = "Expenses";
            this.btnRibbInsTCExps.Id = "adxRibbonButton_8f7ab36328b44fc98db41196a08345d2";
            this.btnRibbInsTCExps.Image = 5;
            this.btnRibbInsTCExps.ImageList = this.TCImageList2010;
            this.btnRibbInsTCExps.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbInsTCExps.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            this.btnRibbInsTCExps.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.btnRibbInsTCExps.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbInsTCExps_OnClick);
            // 
            // OlEvents
            // 
            this.OlEvents.ItemSend += new AddinExpress.MSO.ADXOlItemSend_EventHandler(this.OlEvents_ItemSend);
            this.OlEvents.NewInspector += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.OlEvents_NewInspector);
            this.OlEvents.InspectorActivate += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.OlEvents_InspectorActivate);
            this.OlEvents.InspectorClose += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.OlEvents_InspectorClose);
            this.OlEvents.ExplorerActivate += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.OlEvents_ExplorerActivate);
            this.OlEvents.ExplorerFolderSwitch += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.OlEvents_ExplorerFolderSwitch);
            this.OlEvents.ExplorerSelectionChange += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.OlEvents_ExplorerSelectionChange);
            this.OlEvents.ExplorerBeforeItemCopy += new AddinExpress.MSO.ADXHostAction_EventHandler(this.OlEvents_ExplorerBeforeItemCopy);
            this.OlEvents.ExplorerBeforeItemCut += new AddinExpress.MSO.ADXHostAction_EventHandler(this.OlEvents_ExplorerBeforeItemCut);
            this.OlEvents.ExplorerBeforeItemPaste += new AddinExpress.MSO.ADXOlExplorerBeforeItemPaste_EventHandler(this.OlEvents_ExplorerBeforeItemPaste);
            this.OlEvents.ExplorerInlineResponse += new AddinExpress.MSO.ADXOlExplorerInlineResponse_EventHandler(this.OlEvents_ExplorerInlineResponse);
            // 
            // timStartupTimer
            // 
            this.timStartupTimer.Tick += new System.EventHandler(this.timStartupTimer_Tick);
            // 
            // adxRibbonButton3
            // 
            this.adxRibbonButton3.Caption = "Statistics";
            this.adxRibbonButton3.Id = "adxRibbonButton_8082dd86f582499d82cb6a6b92ee8183";
            this.adxRibbonButton3.Image = 1;
            this.adxRibbonButton3.ImageList = this.TCImageList2010;
            this.adxRibbonButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxRibbonButton3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRibbonButton3.ScreenTip = "Statistics";
            this.adxRibbonButton3.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            // 
            // adxRibbonButton2
            // 
            this.adxRibbonButton2.Caption = "Reports";
            this.adxRibbonButton2.Id = "adxRibbonButton_21706983c1b940709156c67ccd3360fe";
            this.adxRibbonButton2.ImageList = this.TCImageList2010;
            this.adxRibbonButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxRibbonButton2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRibbonButton2.ScreenTip = "Reports";
            this.adxRibbonButton2.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            // 
            // adxRibbonButton1
            // 
            this.adxRibbonButton1.Caption = "Configure";
            this.adxRibbonButton1.Id = "adxRibbonButton_bd58ba1a3d984d5cad6da8f46751c989";
            this.adxRibbonButton1.Image = 0;
            this.adxRibbonButton1.ImageList = this.TCImageList2010;
            this.adxRibbonButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxRibbonButton1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRibbonButton1.ScreenTip = "Configure";
            this.adxRibbonButton1.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            // 
            // adxRibbonGroup1
            // 
            this.adxRibbonGroup1.Caption = "Time Card";
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonButton1);
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonButton2);
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonButton3);
            this.adxRibbonGroup1.Id = "adxRibbonGroup_901cfdf221114e4eb612a872ccc604b7";
            this.adxRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup1.InsertAfterIdMso = "GroupCalendarArrange";
            this.adxRibbonGroup1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // TCRibbonContextAppointment
            // 
            this.TCRibbonContextAppointment.Caption = "TimeCard";
            this.TCRibbonContextAppointment.Context = "OutlookExplorer.TabSetAppointment";
            this.TCRibbonContextAppointment.Controls.Add(this.TCRbnContexGrp);
            this.TCRibbonContextAppointment.Id = "TCRibbonContextAppointment";
            this.TCRibbonContextAppointment.IdMso = "TabAppointment";
            this.TCRibbonContextAppointment.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // TCRbnContexGrp
            // 
            this.TCRbnContexGrp.Caption = "TimeCard";
            this.TCRbnContexGrp.Controls.Add(this.cmbboxTag1RibbApp);
            this.TCRbnContexGrp.Controls.Add(this.TCRibbonBoxAppTag1);
            this.TCRbnContexGrp.Controls.Add(this.cmbboxTag2RibbApp);
            this.TCRbnContexGrp.Controls.Add(this.TCRibbonBoxAppTag2);
            this.TCRbnContexGrp.Controls.Add(this.cmbboxTag3RibbApp);
            this.TCRbnContexGrp.Controls.Add(this.TCRibbonBoxAppTag3);
            this.TCRbnContexGrp.Controls.Add(this.btnRibbAppTCExps);
            this.TCRbnContexGrp.Id = "TCRbnContexGrp";
            this.TCRbnContexGrp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.TCRbnContexGrp.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // cmbboxTag1RibbApp
            // 
            this.cmbboxTag1RibbApp.Caption = "Tag1";
            this.cmbboxTag1RibbApp.Id = "cmbboxTag1RibbApp";
            this.cmbboxTag1RibbApp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmbboxTag1RibbApp.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.cmbboxTag1RibbApp.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.cmbboxTag_OnChange);
            // 
            // TCRibbonBoxAppTag1
            // 
            this.TCRibbonBoxAppTag1.Controls.Add(this.lblTCRibbonAppTag1);
            this.TCRibbonBoxAppTag1.Controls.Add(this.btnRibbAppTCTag1);
            this.TCRibbonBoxAppTag1.Id = "TCRibbonBoxAppTag1";
            this.TCRibbonBoxAppTag1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // lblTCRibbonAppTag1
            // 
            this.lblTCRibbonAppTag1.Caption = "lblTag1";
            this.lblTCRibbonAppTag1.Id = "lblTCRibbonAppTag1";
            this.lblTCRibbonAppTag1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // btnRibbAppTCTag1
            // 
            this.btnRibbAppTCTag1.Caption = "btnTag1";
            this.btnRibbAppTCTag1.Id = "btnRibbAppTCTag1";
            this.btnRibbAppTCTag1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbAppTCTag1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.btnRibbAppTCTag1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbInsTCTag_OnClick);
            // 
            // cmbboxTag2RibbApp
            // 
            this.cmbboxTag2RibbApp.Caption = "Tag2";
            this.cmbboxTag2RibbApp.Id = "cmbboxTag2RibbApp";
            this.cmbboxTag2RibbApp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmbboxTag2RibbApp.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.cmbboxTag2RibbApp.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.cmbboxTag_OnChange);
            // 
            // TCRibbonBoxAppTag2
            // 
            this.TCRibbonBoxAppTag2.Controls.Add(this.lblTCRibbonAppTag2);
            this.TCRibbonBoxAppTag2.Controls.Add(this.btnRibbAppTCTag2);
            this.TCRibbonBoxAppTag2.Id = "TCRibbonBoxAppTag2";
            this.TCRibbonBoxAppTag2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // lblTCRibbonAppTag2
            // 
            this.lblTCRibbonAppTag2.Caption = "lblTag2";
            this.lblTCRibbonAppTag2.Id = "lblTCRibbonAppTag2";
            this.lblTCRibbonAppTag2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // btnRibbAppTCTag2
            // 
            this.btnRibbAppTCTag2.Caption = "btnTag2";
            this.btnRibbAppTCTag2.Id = "btnRibbAppTCTag2";
            this.btnRibbAppTCTag2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbAppTCTag2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.btnRibbAppTCTag2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbInsTCTag_OnClick);
            // 
            // cmbboxTag3RibbApp
            // 
            this.cmbboxTag3RibbApp.Caption = "Tag3";
            this.cmbboxTag3RibbApp.Id = "cmbboxTag3RibbApp";
            this.cmbboxTag3RibbApp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmbboxTag3RibbApp.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.cmbboxTag3RibbApp.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.cmbboxTag_OnChange);
            // 
            // TCRibbonBoxAppTag3
            // 
            this.TCRibbonBoxAppTag3.Controls.Add(this.lblTCRibbonAppTag3);
            this.TCRibbonBoxAppTag3.Controls.Add(this.btnRibbAppTCTag3);
            this.TCRibbonBoxAppTag3.Id = "TCRibbonBoxAppTag3";
            this.TCRibbonBoxAppTag3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // lblTCRibbonAppTag3
            // 
            this.lblTCRibbonAppTag3.Caption = "lblTag3";
            this.lblTCRibbonAppTag3.Id = "lblTCRibbonAppTag3";
            this.lblTCRibbonAppTag3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // btnRibbAppTCTag3
            // 
            this.btnRibbAppTCTag3.Caption = "btnTag3";
            this.btnRibbAppTCTag3.Id = "btnRibbAppTCTag3";
            this.btnRibbAppTCTag3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbAppTCTag3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.btnRibbAppTCTag3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbInsTCTag_OnClick);
            // 
            // btnRibbAppTCExps
            // 
            this.btnRibbAppTCExps.Caption = "Expenses";
            this.btnRibbAppTCExps.Id = "btnRibbAppTCExps";
            this.btnRibbAppTCExps.Image = 5;
            this.btnRibbAppTCExps.ImageList = this.TCImageList2010;
            this.btnRibbAppTCExps.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbAppTCExps.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.btnRibbAppTCExps.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.btnRibbAppTCExps.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbInsTCExps_OnClick);
            // 
            // TCRibbonContextRecurr
            // 
            this.TCRibbonContextRecurr.Caption = "TimeCard";
            this.TCRibbonContextRecurr.Context = "OutlookExplorer.TabSetReccurringAppointment";
            this.TCRibbonContextRecurr.Controls.Add(this.TCRbnContexRecurrGrp);
            this.TCRibbonContextRecurr.Id = "TCRibbonContextRecurr";
            this.TCRibbonContextRecurr.IdMso = "TabRecurringAppointment";
            this.TCRibbonContextRecurr.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // TCRbnContexRecurrGrp
            // 
            this.TCRbnContexRecurrGrp.Caption = "TimeCard";
            this.TCRbnContexRecurrGrp.Controls.Add(this.cmbboxTag1RibbRecurr);
            this.TCRbnContexRecurrGrp.Controls.Add(this.TCRibbonBoxRecurrTag1);
            this.TCRbnContexRecurrGrp.Controls.Add(this.cmbboxTag2RibbRecurr);
            this.TCRbnContexRecurrGrp.Controls.Add(this.TCRibbonBoxRecurrTag2);
            this.TCRbnContexRecurrGrp.Controls.Add(this.cmbboxTag3RibbRecurr);
            this.TCRbnContexRecurrGrp.Controls.Add(this.TCRibbonBoxRecurrTag3);
            this.TCRbnContexRecurrGrp.Controls.Add(this.btnRibbRecurrTCExps);
            this.TCRbnContexRecurrGrp.Id = "TCRbnContexRecurrGrp";
            this.TCRbnContexRecurrGrp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.TCRbnContexRecurrGrp.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // cmbboxTag1RibbRecurr
            // 
            this.cmbboxTag1RibbRecurr.Caption = "Tag1";
            this.cmbboxTag1RibbRecurr.Id = "cmbboxTag1RibbRecurr";
            this.cmbboxTag1RibbRecurr.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmbboxTag1RibbRecurr.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.cmbboxTag1RibbRecurr.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.cmbboxTag_OnChange);
            // 
            // TCRibbonBoxRecurrTag1
            // 
            this.TCRibbonBoxRecurrTag1.Controls.Add(this.lblTCRibbonRecurrTag1);
            this.TCRibbonBoxRecurrTag1.Controls.Add(this.btnRibbRecurrTCTag1);
            this.TCRibbonBoxRecurrTag1.Id = "TCRibbonBoxRecurrTag1";
            this.TCRibbonBoxRecurrTag1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // lblTCRibbonRecurrTag1
            // 
            this.lblTCRibbonRecurrTag1.Caption = "lblTag1";
            this.lblTCRibbonRecurrTag1.Id = "lblTCRibbonRecurrTag1";
            this.lblTCRibbonRecurrTag1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // btnRibbRecurrTCTag1
            // 
            this.btnRibbRecurrTCTag1.Caption = "btnTag1";
            this.btnRibbRecurrTCTag1.Id = "btnRibbRecurrTCTag1";
            this.btnRibbRecurrTCTag1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbRecurrTCTag1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.btnRibbRecurrTCTag1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbInsTCTag_OnClick);
            // 
            // cmbboxTag2RibbRecurr
            // 
            this.cmbboxTag2RibbRecurr.Caption = "Tag2";
            this.cmbboxTag2RibbRecurr.Id = "cmbboxTag2RibbRecurr";
            this.cmbboxTag2RibbRecurr.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmbboxTag2RibbRecurr.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.cmbboxTag2RibbRecurr.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.cmbboxTag_OnChange);
            // 
            // TCRibbonBoxRecurrTag2
            // 
            this.TCRibbonBoxRecurrTag2.Controls.Add(this.lblTCRibbonRecurrTag2);
            this.TCRibbonBoxRecurrTag2.Controls.Add(this.btnRibbRecurrTCTag2);
            this.TCRibbonBoxRecurrTag2.Id = "TCRibbonBoxRecurrTag2";
            this.TCRibbonBoxRecurrTag2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // lblTCRibbonRecurrTag2
            // 
            this.lblTCRibbonRecurrTag2.Caption = "lblTag2";
            this.lblTCRibbonRecurrTag2.Id = "lblTCRibbonRecurrTag2";
            this.lblTCRibbonRecurrTag2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // btnRibbRecurrTCTag2
            // 
            this.btnRibbRecurrTCTag2.Caption = "btnTag2";
            this.btnRibbRecurrTCTag2.Id = "btnRibbRecurrTCTag2";
            this.btnRibbRecurrTCTag2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbRecurrTCTag2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.btnRibbRecurrTCTag2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbInsTCTag_OnClick);
            // 
            // cmbboxTag3RibbRecurr
            // 
            this.cmbboxTag3RibbRecurr.Caption = "Tag3";
            this.cmbboxTag3RibbRecurr.Id = "cmbboxTag3RibbRecurr";
            this.cmbboxTag3RibbRecurr.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmbboxTag3RibbRecurr.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.cmbboxTag3RibbRecurr.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.cmbboxTag_OnChange);
            // 
            // TCRibbonBoxRecurrTag3
            // 
            this.TCRibbonBoxRecurrTag3.Controls.Add(this.lblTCRibbonRecurrTag3);
            this.TCRibbonBoxRecurrTag3.Controls.Add(this.btnRibbRecurrTCTag3);
            this.TCRibbonBoxRecurrTag3.Id = "TCRibbonBoxRecurrTag3";
            this.TCRibbonBoxRecurrTag3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // lblTCRibbonRecurrTag3
            // 
            this.lblTCRibbonRecurrTag3.Caption = "lblTag3";
            this.lblTCRibbonRecurrTag3.Id = "lblTCRibbonRecurrTag3";
            this.lblTCRibbonRecurrTag3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // btnRibbRecurrTCTag3
            // 
            this.btnRibbRecurrTCTag3.Caption = "btnTag3";
            this.btnRibbRecurrTCTag3.Id = "btnRibbRecurrTCTag3";
            this.btnRibbRecurrTCTag3.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbRecurrTCTag3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.btnRibbRecurrTCTag3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbInsTCTag_OnClick);
            // 
            // btnRibbRecurrTCExps
            // 
            this.btnRibbRecurrTCExps.Caption = "Expenses";
            this.btnRibbRecurrTCExps.Id = "btnRibbRecurrTCExps";
            this.btnRibbRecurrTCExps.Image = 5;
            this.btnRibbRecurrTCExps.ImageList = this.TCImageList2010;
            this.btnRibbRecurrTCExps.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRibbRecurrTCExps.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.btnRibbRecurrTCExps.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.btnRibbRecurrTCExps.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.btnRibbInsTCExps_OnClick);
            // 
            // timMonitorSettings
            // 
            this.timMonitorSettings.Interval = 200;
            this.timMonitorSettings.Tick += new System.EventHandler(this.timMonitorSettings_Tick);
            // 
            // timExplorerSelection
            // 
            this.timExplorerSelection.Tick += new System.EventHandler(this.timExplorerSelection_Tick);
            // 
            // timSPSynch
            // 
            this.timSPSynch.Tick += new System.EventHandler(this.timSPSynch_Tick);
            // 
            // AddinModule
            // 
            this.AddinName = "TCClientTool";
            this.RegisterForAllUsers = true;
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
            this.OnRibbonBeforeLoad += new AddinExpress.MSO.ADXRibbonBeforeLoad_EventHandler(this.AddinModule_OnRibbonBeforeLoad);
        }
	
}
}
