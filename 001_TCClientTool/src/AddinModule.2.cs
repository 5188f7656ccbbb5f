/*
 * Handles the Outlook-side actions of this add-in module: it refreshes the appointment and
 * recurrence ribbon tag boxes when the calendar item or explorer selection changes, opens the
 * expenses dialog for an appointment, launches the helper executables for settings, reporting and
 * statistics, and polls a folder for callback text files. Whether the tag dropdowns are filled
 * depends on the shared TCStatic.objPersonalSettings registration status, and filling only happens
 * after SPRibbonValidate accepts the item. Most handlers first call cCommonFunctions.LogAndCheck
 * and return at once when it reports false. COM objects taken from Outlook are released with
 * Marshal.ReleaseComObject once the work on them is done.
 */
namespace TCClientTool {
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using AddinExpress.MSO;
    using Microsoft.Office.Interop.Outlook;
    using System.Diagnostics;
    using System.IO;
    using bs365;
    using TCCommonCode;
    using AddinExpress.OL;
    
    
    public partial class AddinModule : ADXAddinModule {

        /// <summary>
        /// Clears all six tag boxes and invalidates both context ribbons, then fills the dropdowns
        /// for objApp only when settings are loaded, the status is UnRegistered or Registered, and
        /// SPRibbonValidate accepts the item; any exception is swallowed, so a failure leaves the
        /// boxes blank.
        /// </summary>
        private void CalendarInlineResponse(dynamic objApp) {
            if (!cCommonFunctions.LogAndCheck("CalendarInlineResponse",
                "TCAddinModule.AddinModule", "", "")) return;
            try {
                // Invalidating makes the ribbon query its callbacks again, and clearing the boxes
                // first means an item that fails a later check shows empty boxes instead of the
                // tags of the previously shown item.
                this.TCRibbonContextAppointment.Invalidate();
                this.TCRibbonContextRecurr.Invalidate();
                this.cmbboxTag1RibbApp.Text = "";
                this.cmbboxTag2RibbApp.Text = "";
                this.cmbboxTag3RibbApp.Text = "";
                this.cmbboxTag1RibbRecurr.Text = "";
                this.cmbboxTag2RibbRecurr.Text = "";
                this.cmbboxTag3RibbRecurr.Text = "";

                if (TCStatic.objPersonalSettings != null) {
                    // The dropdowns are filled only when the registration status is UnRegistered
                    // (the free version) or Registered. In an expired status the boxes stay blank.
                    if ((TCStatic.objPersonalSettings.objRegStatus == cCommonFunctions.RegStatus.UnRegistered) ||
                        (TCStatic.objPersonalSettings.objRegStatus == cCommonFunctions.RegStatus.Registered))
                    {
                        // When validation fails the passed object is released here and the
                        // dropdowns stay empty.
                        if (SPRibbonValidate(objApp) == false) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(objApp);
                            return;
                        }

                        Fill_Set_Dropdowns(objApp);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Performs the same reset and status check as CalendarInlineResponse, but takes the item
        /// from the active explorer instead of receiving it as an argument.
        /// </summary>
        private void ExplorerSelectionChange() {
            if (!cCommonFunctions.LogAndCheck("OlEvents_ExplorerSelectionChange",
               "TCAddinModule.AddinModule", "", "")) return;

            try {
                this.TCRibbonContextAppointment.Invalidate();
                this.TCRibbonContextRecurr.Invalidate();
                this.cmbboxTag1RibbApp.Text = "";
                this.cmbboxTag2RibbApp.Text = "";
                this.cmbboxTag3RibbApp.Text = "";
                this.cmbboxTag1RibbRecurr.Text = "";
                this.cmbboxTag2RibbRecurr.Text = "";
                this.cmbboxTag3RibbRecurr.Text = "";
                if (TCStatic.objPersonalSettings != null) {
                    if ((TCStatic.objPersonalSettings.objRegStatus == cCommonFunctions.RegStatus.UnRegistered) ||
                        (TCStatic.objPersonalSettings.objRegStatus == cCommonFunctions.RegStatus.Registered))
                    {
                        _Explorer objActiveExp = cCommonFunctions.OutlookApp.ActiveExplorer();

                        // Outlook collections are 1-based, so Selection[1] is the first selected
                        // item; only an appointment or meeting request goes on, so selecting a
                        // mail item leaves the boxes empty.
                        if (objActiveExp != null)
                            if (objActiveExp.Selection != null)
                                if (objActiveExp.Selection.Count > 0)
                                    if ((objActiveExp.Selection[1] is _AppointmentItem) || (objActiveExp.Selection[1] is _MeetingItem)) {
                                        dynamic objActApp = objActiveExp.Selection[1];


                                        if (objActApp != null) {
                                            if (SPRibbonValidate(objActApp) == false) {
                                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objActApp);
                                                // The explorer is released here as well because the
                                                // early return skips the release further down.
                                                if (System.Runtime.InteropServices.Marshal.IsComObject(objActiveExp)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objActiveExp);
                                                return;
                                            }


                                            Fill_Set_Dropdowns(objActApp);
                                            // Releasing the wrapper and forcing a collection lets
                                            // Outlook drop its reference to the item straight away
                                            // instead of waiting for the garbage collector.
                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(objActApp); objActApp = null; GC.Collect();
                                        }

                                    }

                        // Reached for any selection once the status check passes, so the explorer
                        // reference is freed whether or not an item was processed.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objActiveExp); objActiveExp = null; GC.Collect();
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Only enables timExplorerSelection; the selection is not read inside the Outlook event
        /// itself.
        /// </summary>
        private void OlEvents_ExplorerSelectionChange(object sender, object explorer) {
            timExplorerSelection.Enabled = true;
        }
        /// <summary>
        /// Resolves the appointment from the ribbon context: a direct appointment context or the
        /// active explorer's first selected item sets blnSave, while an inspector's current item
        /// does not. Errors during resolution are swallowed, leaving appItem null, which
        /// ExecuteExpenses treats as nothing to do.
        /// </summary>
        private void btnRibbInsTCExps_OnClick(object sender, IRibbonControl control, bool pressed) {
            if (!cCommonFunctions.LogAndCheck("btnRibbInsTCExps_OnClick",
                "TCAddinModule.AddinModule", "", "")) return; try {
                bool blnSave = false;
                if (control == null) {
                    return;
                }

                _AppointmentItem appItem = null;
                _Inspector objInspector = null;
                try {
                    if (control.Context is _AppointmentItem) {
                        appItem = control.Context as Microsoft.Office.Interop.Outlook._AppointmentItem;
                        blnSave = true;
                    }

                    else if (control.Context is _Inspector) {
                        objInspector = (_Inspector)control.Context;

                        if (objInspector.CurrentItem is _AppointmentItem) {
                            appItem = objInspector.CurrentItem as Microsoft.Office.Interop.Outlook._AppointmentItem;
                        }
                    }
                    else {
                        if (OutlookApp.ActiveExplorer().Selection.Count > 0) {
                            appItem = OutlookApp.ActiveExplorer().Selection[1] as Microsoft.Office.Interop.Outlook._AppointmentItem;
                            blnSave = true;
                        }
                    }
                }
                catch {
                }

                // Called even when no appointment was found; ExecuteExpenses returns immediately
                // on null.
                ExecuteExpenses(appItem, blnSave);

                // Both references are released after the modal dialog has closed, so the item
                // remains valid for the whole time frmExpenses uses it.
                if (appItem != null) {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(appItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(appItem); appItem = null;
                }
                if (objInspector != null) {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(objInspector)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objInspector); objInspector = null;
                }
                GC.Collect();
            }
            catch (System.Exception ex) {
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Shows frmExpenses modally for the item and saves it afterwards only when blnSave is
        /// true, so an item open in an inspector is not saved from here.
        /// </summary>
        private void ExecuteExpenses(_AppointmentItem objAppItem, bool blnSave) {
            if (!cCommonFunctions.LogAndCheck("ExecuteExpenses",
                "TCAddinModule.AddinModule", "", "")) return; try {
                if (objAppItem == null) {
                    return;
                }


                // For a recurring item whose Parent is an appointment, the dialog works on that
                // parent, which in the Outlook object model is the series master of an occurrence,
                // so the edits apply to the series.
                if (objAppItem.IsRecurring) {
                    if (objAppItem.Parent is _AppointmentItem) {
                        objAppItem = objAppItem.Parent as Microsoft.Office.Interop.Outlook._AppointmentItem;
                    }
                }

                frmExpenses objExps = new frmExpenses(objAppItem);
                objExps.ShowDialog();
                if (blnSave) {
                    // Runs only after ShowDialog returns, so whatever the dialog changed on the
                    // item is saved.
                    objAppItem.Save();
                }
            }
            catch (System.Exception ex) {
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Opens the expenses dialog from the command-bar button for the first selected explorer
        /// item and always asks for a save; a non-appointment selection does nothing.
        /// </summary>
        private void cmdBarbtnExpenses_Click(object sender) {
            if (!cCommonFunctions.LogAndCheck("cmdBarbtnExpenses_Click",
                "TCAddinModule.AddinModule", "", "")) return; try {
                Microsoft.Office.Interop.Outlook._AppointmentItem objAppItem = null;
                _Explorer objActiveExp = OutlookApp.ActiveExplorer();
                Selection objSelection = objActiveExp.Selection;

                if (objSelection.Count > 0) {
                    if (objSelection[1] is Microsoft.Office.Interop.Outlook._AppointmentItem) {
                        objAppItem = objSelection[1] as Microsoft.Office.Interop.Outlook._AppointmentItem;
                        ExecuteExpenses(objAppItem, true);
                        if (System.Runtime.InteropServices.Marshal.IsComObject(objAppItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objAppItem);
                    }
                }
                // The selection and the explorer are released on every path that gets this far,
                // including an empty selection.
                if (System.Runtime.InteropServices.Marshal.IsComObject(objSelection)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objSelection);
                if (System.Runtime.InteropServices.Marshal.IsComObject(objActiveExp)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objActiveExp);

            }
            catch (System.Exception ex) {
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void cmdBarBtnSettings_Click(object sender) {
            RunTCSUOrPersonalSettings();
        }

        /// <summary>
        /// The common settings program receives the current user's email address as its argument,
        /// while the reporting launchers pass CurrentUser.
        /// </summary>
        private void btnRibbTCTCCommonSettings_OnClick(object sender, IRibbonControl control, bool pressed) {
            TCStatic.RunTCExes("TCCommonSettings.exe", cCommonFunctions.strCurrentUserEmail, false);
        }

        private void cmdBarBtnReports_Click(object sender) {
            TCStatic.RunTCExes(TCExeName.TCReporting, cCommonFunctions.CurrentUser, false);
        }

        private void cmdBarBtnStatistics_Click(object sender) {
            RunStatistics();
        }

        private void cmdBarBtnGlobalSettings_Click(object sender) {

            TCStatic.RunTCExes("TCCommonSettings.exe", cCommonFunctions.strCurrentUserEmail, false);
        }

        /// <summary>
        /// Polls the application folder for .txt files whose names act as signals from other
        /// programs; each known name triggers one action and any other name is ignored. TCAPPFolder
        /// is resolved only while it is still empty.
        /// </summary>
        private void timMonitorSettings_Tick(object sender, EventArgs e) {
            try {
                if (string.IsNullOrEmpty(TCAPPFolder)) {
                    TCAPPFolder = TCStatic.GetTCAPPFolderPath();
                }

                DirectoryInfo dirinfo = new DirectoryInfo(TCAPPFolder);
                FileInfo[] infos = dirinfo.GetFiles("*.txt");

                foreach (FileInfo info in infos) {
                    switch (info.Name) {
                        case "TCClientCallBack.txt":
                            // The signal file is deleted before reloading settings, so the same
                            // callback is not handled again on the next tick even if LoadSettings
                            // throws.
                            info.Delete();
                            LoadSettings(false);
                            cConnectionInfo objConInfo = TCStatic.objPersonalSettings.objConInfo;
                            
                            break;

                        case "SPAddinModuleCallback.txt":
                            // This file is not deleted here, unlike the other signal files.
                            ReadAddinCallBack();
                            break;

                        case "StartSynchCallback.txt":
                            info.Delete();
                            TCSPSettings();
                            break;

                        case "TCReportingCallBackFile.txt":
                            // The content has to be read before the file is deleted, since it is
                            // the payload passed to ProcessReportingCallback.
                            string strContent = System.IO.File.ReadAllText(info.FullName);
                            info.Delete();
                            ProcessReportingCallback(strContent);
                            break;
                    }
                }

            }
            catch (System.Exception ex) {
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Starts TCSingleSettings with the argument "false" when TCSU is installed, otherwise
        /// TCPersonalSettings with no argument.
        /// </summary>
        private void RunTCSUOrPersonalSettings() {
            if (TCStatic.IsTCSUInstalled()) {
                cCommonFunctions.ExecuteApplication(TCStatic.getTCExecutePath("TCSingleSettings.exe"), "false", false);
            }
            else {
                cCommonFunctions.ExecuteApplication(TCStatic.getTCExecutePath("TCPersonalSettings.exe"), "", false);
            }
        }

        /// <summary>
        /// With blnSetAutoUpdateFlag set, it only launches TCPersonalSettings with "AUTOUPDATE",
        /// and only when that file exists. Otherwise it picks TCSingleSettings with blnRegBox as
        /// "True" or "False", then TCCommonSettings with the user's email for a workgroup admin
        /// installation, then TCPersonalSettings with no argument.
        /// </summary>
        private void RunPersonalSettings(bool blnRegBox, bool blnSetAutoUpdateFlag) {
            if (!cCommonFunctions.LogAndCheck("RunPersonalSettings",
                "TCAddinModule.AddinModule", "", "")) return; try {
                if (!blnSetAutoUpdateFlag) {
                    if (TCStatic.IsTCSUInstalled()) {
                        cCommonFunctions.ExecuteApplication(TCStatic.getTCExecutePath("TCSingleSettings.exe"),
                            blnRegBox.ToString(), false);
                    }
                    else {
                        if (TCStatic.IsTCWGAdminInstallation()) {
                            cCommonFunctions.ExecuteApplication(TCStatic.getTCExecutePath("TCCommonSettings.exe"), cCommonFunctions.strCurrentUserEmail, false);
                        }
                        else {
                            cCommonFunctions.ExecuteApplication(TCStatic.getTCExecutePath("TCPersonalSettings.exe"), "", false);
                        }
                    }
                }
                else {
                    if (System.IO.File.Exists(TCStatic.getTCExecutePath("TCPersonalSettings.exe"))) {
                        cCommonFunctions.ExecuteApplication(TCStatic.getTCExecutePath("TCPersonalSettings.exe"), "AUTOUPDATE", false);
                    }
                }
            }
            catch (System.Exception ex) {
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void btnRibbTCPersonalSettings_OnClick_1(object sender, IRibbonControl control, bool pressed) {
            RunTCSUOrPersonalSettings();
        }

        private void btnRibbTCReporting_OnClick_1(object sender, IRibbonControl control, bool pressed) {
            TCStatic.RunTCExes(TCExeName.TCReporting, cCommonFunctions.CurrentUser, false);
        }

        private void btnRibbTCStatistics_OnClick_1(object sender, IRibbonControl control, bool pressed) {
            RunStatistics();
        }

        private void RunStatistics() {
            if (!cCommonFunctions.LogAndCheck("RunStatistics",
                "TCAddinModule.AddinModule", "", "")) return; try {

                // The user argument stays empty unless this is neither a TCSU nor a workgroup
                // admin installation; for example, a plain personal installation passes
                // CurrentUser and a TCSU installation passes "".
                string strUser = "";
                if (!TCStatic.IsTCSUInstalled()) {
                    if (!TCStatic.IsTCWGAdminInstallation()) {
                        strUser = cCommonFunctions.CurrentUser;
                    }
                }

                TCStatic.RunTCExes("TCStatistics.exe", strUser, false);


                }
            catch (System.Exception ex) {
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

        }
    }
}
