namespace TCClientTool
{
    using Microsoft.Office.Interop.Outlook;
    using System;
    using System.Runtime.InteropServices;
    using AddinExpress.MSO;
    using TCCommonCode;
    using bs365;

    using Exception = System.Exception;
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {

        private void RibbonDropDownSettings(cMarking objMarking, cFieldNameProperties objField)
        {

            if (!cCommonFunctions.LogAndCheck("RibbonDropDownSettings", "TCAddinModule.AddinModule", "", "")) return;
            try
            {

                cAddinCommonCode objAddinCommonCode = new cAddinCommonCode();
                string strTags = "";

                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                serializer.MaxJsonLength = Int32.MaxValue;

                int tagCount = TCStatic.objPersonalSettings.TagCollections.Count;

                for (int collectionIndex = 0; collectionIndex < tagCount; collectionIndex++)
                {
                    strTags = "";
                    if (collectionIndex == 0)
                    {
                        if (TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count < 100)
                        {
                            if (cmbboxTag1RibbInspector.Items.Count <= 0)
                            {
                                strTags = serializer.Serialize(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags);
                            }
                        }

                        cmbboxTag1RibbInspector.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        lblTCRibbonTag1.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        objAddinCommonCode.SetMoreItemsInComboBox(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count, strTags, objMarking.colMarkings[collectionIndex], 0, ref btnRibbInsTCTag1, ref cmbboxTag1RibbInspector, objField, ref lblTCRibbonTag1, false);

                        cmbboxTag1RibbApp.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        lblTCRibbonAppTag1.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        objAddinCommonCode.SetMoreItemsInComboBox(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count, strTags, objMarking.colMarkings[collectionIndex], 0, ref btnRibbAppTCTag1, ref cmbboxTag1RibbApp, objField, ref lblTCRibbonAppTag1, false);

                        cmbboxTag1RibbRecurr.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        lblTCRibbonRecurrTag1.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        objAddinCommonCode.SetMoreItemsInComboBox(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count, strTags, objMarking.colMarkings[collectionIndex], 0, ref btnRibbRecurrTCTag1, ref cmbboxTag1RibbRecurr, objField, ref lblTCRibbonRecurrTag1, false);

                        if (cCommonFunctions.ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2007)
                        {
                            cmdBarcmbTag1.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                            objAddinCommonCode.SetMoreItemsInCommandbar(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count, strTags, objMarking.colMarkings[collectionIndex], "", cmdBarbtnTag1, cmdBarcmbTag1, objField, TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption, false);
                        }


                    }

                    if (collectionIndex == 1)
                    {
                        if (TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count < 100)
                        {
                            if (cmbboxTag2RibbInspector.Items.Count <= 0)
                            {
                                strTags = serializer.Serialize(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags);
                            }
                        }
                        cmbboxTag2RibbInspector.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        lblTCRibbonTag2.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        objAddinCommonCode.SetMoreItemsInComboBox(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count, strTags, objMarking.colMarkings[collectionIndex], 0, ref btnRibbInsTCTag2, ref cmbboxTag2RibbInspector, objField, ref lblTCRibbonTag2, false);

                        cmbboxTag2RibbApp.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        lblTCRibbonAppTag2.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        objAddinCommonCode.SetMoreItemsInComboBox(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count, strTags, objMarking.colMarkings[collectionIndex], 0, ref btnRibbAppTCTag2, ref cmbboxTag2RibbApp, objField, ref lblTCRibbonAppTag2, false);

                        cmbboxTag2RibbRecurr.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        lblTCRibbonRecurrTag2.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        objAddinCommonCode.SetMoreItemsInComboBox(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count, strTags, objMarking.colMarkings[collectionIndex], 0, ref btnRibbRecurrTCTag2, ref cmbboxTag2RibbRecurr, objField, ref lblTCRibbonRecurrTag2, false);

                        if (cCommonFunctions.ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2007)
                        {
                            cmdBarcmbTag2.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                            objAddinCommonCode.SetMoreItemsInCommandbar(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count, strTags, objMarking.colMarkings[collectionIndex], "", cmdBarbtnTag2, cmdBarcmbTag2, objField, TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption, false);
                        }


                    }

                    if (collectionIndex == 2)
                    {
                        if (TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count < 100)
                        {
                            if (cmbboxTag3RibbInspector.Items.Count <= 0)
                            {
                                strTags = serializer.Serialize(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags);
                            }
                        }
                        cmbboxTag3RibbInspector.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        lblTCRibbonTag3.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        objAddinCommonCode.SetMoreItemsInComboBox(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count, strTags, objMarking.colMarkings[collectionIndex], 0, ref btnRibbInsTCTag3, ref cmbboxTag3RibbInspector, objField, ref lblTCRibbonTag3, false);

                        cmbboxTag3RibbApp.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        lblTCRibbonAppTag3.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        objAddinCommonCode.SetMoreItemsInComboBox(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count, strTags, objMarking.colMarkings[collectionIndex], 0, ref btnRibbAppTCTag3, ref cmbboxTag3RibbApp, objField, ref lblTCRibbonAppTag3, false);

                        cmbboxTag3RibbRecurr.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        lblTCRibbonRecurrTag3.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                        objAddinCommonCode.SetMoreItemsInComboBox(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count, strTags, objMarking.colMarkings[collectionIndex], 0, ref btnRibbRecurrTCTag3, ref cmbboxTag3RibbRecurr, objField, ref lblTCRibbonRecurrTag3, false);

                        if (cCommonFunctions.ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2007)
                        {
                            cmdBarcmbTag3.Caption = TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption;
                            objAddinCommonCode.SetMoreItemsInCommandbar(TCStatic.objPersonalSettings.TagCollections[collectionIndex].Tags.Count, strTags, objMarking.colMarkings[collectionIndex], "", cmdBarbtnTag3, cmdBarcmbTag3, objField, TCStatic.objPersonalSettings.TagCollections[collectionIndex].Caption, false);
                        }

                    }

                    this.TCRibbonContextAppointment.Invalidate();
                    this.TCRibbonContextRecurr.Invalidate();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        
        private void Fill_Set_Dropdowns()
        {


            if (!cCommonFunctions.LogAndCheck("Fill_Set_Dropdowns", "TCClientTool.AddinModule", "", "")) return;
            try
            {

                if (TCStatic.objPersonalSettings != null)
                {
                    if (TCStatic.objPersonalSettings.TagCollections != null)
                    {
                        cOutlookCode objOutlookCode = new cOutlookCode();

                        dynamic currentItem = objOutlookCode.GetCurrentItem();
                        if (currentItem != null)
                        {
                            if (currentItem is AppointmentItem)
                            {
                                Fill_Set_Dropdowns(currentItem);
                            }

                            Marshal.ReleaseComObject(currentItem);
                            currentItem = null;

                        }

                    }
                }
            }
            catch
            {

            }
        }

        private void Fill_Set_Dropdowns(dynamic currentItem)
        {

            if (!cCommonFunctions.LogAndCheck("Fill_Set_Dropdowns", "TCClientTool.AddinModule", "", "")) return;
            try
            {
                if (TCStatic.objPersonalSettings != null)
                {
                    if (TCStatic.objPersonalSettings.TagCollections != null)
                    {
                        cMarking objMarking = new cMarking();

                        if (currentItem != null)
                        {
                            EnableDisableCMDBarTagDD(true);

                            if (currentItem is AppointmentItem ||
                            currentItem is MeetingItem)
                            {
                                if (currentItem.IsRecurring)
                                {
                                    if (currentItem.Parent is AppointmentItem)
                                    {
                                        currentItem = currentItem.Parent as AppointmentItem;
                                    }

                                }
                                try
                                {
                                    string _category = currentItem.Categories;
                                    if (String.IsNullOrEmpty(_category))
                                    {
                                        _category = TCClientToolStatic.GetTagsFromApptBody(currentItem);

                                    }

                                    if (!String.IsNullOrEmpty(_category))
                                    {
                                        objMarking.BillingToMarkings(_category);

                                    }

                                }
                                catch
                                {

                                }

                            }

                            cFieldNameProperties objFieldNameProperties = new cFieldNameProperties();
                            objFieldNameProperties.ID = "ID";
                            objFieldNameProperties.Name = "Name";

                            RibbonDropDownSettings(objMarking, objFieldNameProperties);
                        }
                        else
                        {
                            EnableDisableCMDBarTagDD(false);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void OlEvents_ExplorerFolderSwitch(object sender, dynamic explorer)
        {
            if (!cCommonFunctions.LogAndCheck("OlEvents_ExplorerFolderSwitch", "TCAddinModule.AddinModule", "", "")) return;
            try
            {
                ConfigureMonitoring();
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void ConfigureMonitoring()
        {
            if (!cCommonFunctions.LogAndCheck("ConfigureMonitoring", "TCAddinModule.AddinModule", "", "")) return;
            try
            {
                bool calendarFolder = false;
                if (TCStatic.objPersonalSettings != null)
                {
                    Microsoft.Office.Interop.Outlook._Explorer objExplorer = OutlookApp.ActiveExplorer();
                    if (objExplorer != null)
                    {
                        MAPIFolder currentfolder = objExplorer.CurrentFolder;
                        if (currentfolder != null)
                        {

                            if (TCStatic.objPersonalSettings.objConInfo == null ||
                                TCStatic.objPersonalSettings.objConInfo.ConnectionType != cConnectionInfo.DBConnectionType.SharePoint)
                            {
                                if (objMonitor != null)
                                {
                                    objMonitor.StopMonitoring();
                                }
                                else
                                {
                                    objMonitor = new cMonitorCalendar();
                                }

                                if (currentfolder.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem)
                                {
                                    calendarFolder = true;
                                    if (TCStatic.objPersonalSettings.objRegStatus == cCommonFunctions.RegStatus.Registered || 
                                        TCStatic.objPersonalSettings.objRegStatus == cCommonFunctions.RegStatus.UnRegistered)
                                    {
                                        objMonitor.StartMonitoring(currentfolder);
                                    }

                                }
                            }
                            else
                            {
                                bool tcCalEnable = false;
                                MAPIFolder myCalFolder = OutlookApp.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                                if (objMonitor == null )
                                {
                                    objMonitor = new cMonitorCalendar();
                                    if (myCalFolder != null)
                                    {
                                        objMonitor.StartMonitoring(myCalFolder);
                                    }
                                    
                                }
                                if (currentfolder.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem)
                                {
                                    calendarFolder = true;

                                }
                                if (myCalFolder.EntryID == currentfolder.EntryID)
                                {
                                    tcCalEnable = true;
                                } 
                                if (Marshal.IsComObject(myCalFolder)) Marshal.ReleaseComObject(myCalFolder);
                                SPReportingVisibility(tcCalEnable, false);
                            }

                            if (Marshal.IsComObject(currentfolder)) Marshal.ReleaseComObject(currentfolder);
                            currentfolder = null;

                        }
                        if (Marshal.IsComObject(objExplorer)) Marshal.ReleaseComObject(objExplorer);
                    }
                }
                TCcmdbarHome.Visible = calendarFolder;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }


        private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("AddinModule_AddinBeginShutdown", "TCAddinModule.AddinModule", "", "")) return;

            try
            {
                if (myCalDeleteMonitor != null)
                {
                    myCalDeleteMonitor.DetechDeleteItemEvent();
                    myCalDeleteMonitor = null;
                }
                if (objMonitor != null)
                {
                    objMonitor.StopMonitoring();
                }

                objMonitor = null;

                if (itemEvents.IsConnected)
                {
                    itemEvents.RemoveConnection();
                }

            }
            catch
            {
            }

        }

    }




}
