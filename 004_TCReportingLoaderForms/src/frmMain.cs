/*
 * Shows an HTML reporting page for one user's week of calendar appointments in a browser control,
 * and carries out what the page asks for: reloading the week, reporting it, and exporting it to an
 * Excel workbook. After Load, a one-shot startup timer builds the week's cReportData in objReport,
 * a background worker fetches the appointments as JSON into reportingJson, and the completion
 * handler navigates to the page with this form as its script object. From then on the page reads
 * data through the public Load... methods and sends requests through SaveAppReports. Report and
 * export requests are handed over as text files in the app folder, and a 200 ms monitor timer
 * waits for the answer files and then runs ReportAppointment or ExporttoExcel on objReport. The
 * fields objReport, reportingJson, strReportOnBehalf and TCReportingStatic.objAppDescriptions
 * carry state between these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TCCommonCode;
using System.Web.Script.Serialization;
using Microsoft.Office.Interop.Outlook;
using bs365;
using Microsoft.Office.Interop.Excel;
using TCCommonCode.ReportingClasses;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Security.Permissions;
using System.IO;
using Exception = System.Exception;

namespace TCReportingLoader.Forms
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust"), ComVisible(true)]
    public partial class frmMain : Form
    {

        #region Declarations
        /// <summary>
        /// Loader overlay shown while work runs. Each place that starts the background worker
        /// creates a new one first, because bgReporting_RunWorkerCompleted hides it and clears the
        /// field; if it were null there, HideLoader would throw and only the error would be logged.
        /// </summary>
        cAddLoader objLoader;
        /// <summary>
        /// User name passed to the constructor; InitializeSettings copies it into
        /// cCommonFunctions.CurrentUser, which the rest of the form reads.
        /// </summary>
        string strCurrentUser;
        /// <summary>
        /// Written by bgReporting_DoWork from the worker's third argument and read by
        /// bgReporting_RunWorkerCompleted: true means the page has not been loaded yet and must be
        /// navigated to, false means it is already showing and only needs LoadSetting invoked.
        /// </summary>
        bool Startup = false;

        /// <summary>
        /// The report the page is working on: dates, filter and appointments. Set by
        /// InitializeSettings, replaced or cleared by SaveAppReports and ReportAppointment, and
        /// read by ProcessReports and ProcessExcel, which run later from the monitor timer when an
        /// answer file arrives.
        /// </summary>
        cReportData objReport = null;
        /// <summary>
        /// On-behalf user last sent by the page through SaveAppReports; ProcessPlanning,
        /// ProcessReports and ReportAppointment read it when the answer for that request arrives.
        /// </summary>
        string strReportOnBehalf = "";
        #endregion

        #region "Constructor fucntion"
        /// <summary>
        /// Only stores the user and prepares the serializer; settings and appointments are loaded
        /// later from the startup timer.
        /// </summary>
        public frmMain(string _CurrentUser)
        {
            strCurrentUser = _CurrentUser;
            InitializeComponent();
            // JavaScriptSerializer refuses JSON longer than MaxJsonLength in both Serialize and
            // Deserialize; raising it to Int32.MaxValue lets a week with many appointments and
            // long descriptions pass through js.
            js.MaxJsonLength = Int32.MaxValue;
        }
        /// <summary>
        /// Runs before the form is first shown and does only quick setup; the slow loading is
        /// deferred to the startup timer.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            // When LogAndCheck returns false nothing below runs, so the startup timer is never
            // enabled and no data is ever loaded.
            if (bs365.cCommonFunctions.LogAndCheck(this.Name + ".frmMain_Load", bs365.cCommonFunctions.ApplicationMode, bs365.cCommonFunctions.strLinkLogId, bs365.cCommonFunctions.strLinkLogUniqueId) == false) return;
            try
            {


                this.Text = "TimeCard Reporting " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // The browser stays hidden until bgReporting_RunWorkerCompleted has the first
                // data, so meanwhile the user sees only the loader.
                webReporting.Visible = false;
                bs365.cCommonFunctions.ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                bs365.cCommonFunctions.ApplicationName = "TimeCard Reporting";
                bs365.cCommonFunctions.IsExe = true;
                // InitializeComponent gives timStartup a 1000 ms interval, so the real startup
                // work runs on its first tick, about a second later, rather than inside Load.
                timStartup.Enabled = true;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
        #endregion
        #region "StartUp Tick and trigger functions"
        private void timStartup_Tick(object sender, EventArgs e)
        {
            if (bs365.cCommonFunctions.LogAndCheck(this.Name + ".timStartup_Tick", bs365.cCommonFunctions.ApplicationMode, bs365.cCommonFunctions.strLinkLogId, bs365.cCommonFunctions.strLinkLogUniqueId) == false) return;
            try
            {
                // Disabling the timer first makes it a one-shot; without this the whole startup,
                // including a new loader and a new fetch, would be attempted again every second.
                timStartup.Enabled = false;
                bs365.cCommonFunctions.IsExe = true;

                // This loader is hidden by bgReporting_RunWorkerCompleted once the first fetch
                // finishes.
                objLoader = new cAddLoader(this, 12);
                objLoader.ShowLoader("Please wait processing...", "TimeCard Reporting");
                InitializeSettings();
                // Polling for answer files starts only now, every 200 ms as set in
                // InitializeComponent, once settings are loaded and objReport exists.
                timMonitorSettings.Enabled = true;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }


        /// <summary>
        /// Loads settings, fixes the reporting week and starts the first background fetch. The
        /// week's end is derived from Outlook's first day of the week and its start from that end,
        /// both by TCReportingStatic. The worker arguments are positional strings read by
        /// bgReporting_DoWork: the report, "False" for allowing blank tags, and "True" for startup,
        /// which makes the completion handler navigate to the page.
        /// </summary>
        private void InitializeSettings()
        {
            TCStatic.LoadSettings(true, true, true, true, true, false);
            cOutlookCode objOutlookCode = new cOutlookCode();
            bs365.cCommonFunctions.CurrentUser = strCurrentUser;
            // Reporting on behalf starts as the user themself; ReportAppointment later copies the
            // page's choice, kept in strReportOnBehalf, into this static.
            TCReportingStatic.ReportonBehalfUser = bs365.cCommonFunctions.CurrentUser;
            DateTime endDate = TCReportingStatic.GetReportingEndDate(objOutlookCode.FirstDayOfWeek());
            DateTime startDate = TCReportingStatic.GetReportingStartDate(endDate);
            // The week is kept in the field objReport, which the page's later calls read.
            objReport = new cReportData();
            objReport.StartDate = startDate;
            objReport.EndDate = endDate;
            objReport.FilterOption = TCReportingStatic.AppointmentTagFilter.All;
            bgReporting.WorkerReportsProgress = true;
            bgReporting.WorkerSupportsCancellation = true;
            // If a fetch is already running the call does nothing, and no second fetch is queued.
            if (!bgReporting.IsBusy)
            {
                object[] args = { objReport, "False", "True" };
                bgReporting.RunWorkerAsync(args);
            }



        }

        /// <summary>
        /// JSON of the current week's appointments, handed to the page by the public
        /// LoadAppointments. bgReporting_DoWork, the private LoadAppointments and ReportAppointment
        /// overwrite it; the page is told to reload or is navigated to only after it has been
        /// written.
        /// </summary>
        string reportingJson = "";
        /// <summary>
        /// Synchronous counterpart of bgReporting_DoWork, run on the UI thread. reportingJson is
        /// emptied first, so if the fetch throws, the page reads "" rather than the previous week's
        /// data.
        /// </summary>
        private void LoadAppointments(cReportData objReportData, bool DonotallowBlankTags)
        {
            reportingJson = "";
            reportingJson = TCReportingStatic.GetReportAppointmentsJson(DonotallowBlankTags, objReportData.StartDate, objReportData.EndDate, objReportData.FilterOption);
        }

        #endregion
        #region "call functions"


        /// <summary>
        /// One serializer shared by all methods; its raised length limit is set in the constructor.
        /// </summary>
        JavaScriptSerializer js = new JavaScriptSerializer();
        /// <summary>
        /// Called from the page script. Before the global settings are serialized, the current user
        /// is added to the Reporters dictionary as a cPerson carrying only the name if missing, so
        /// the returned JSON always lists them; the addition changes the settings object held in
        /// memory.
        /// </summary>
        public string LoadCommonSetting()
        {
            if (TCStatic.objGlobalSettings.Reporters.DicList.ContainsKey(bs365.cCommonFunctions.CurrentUser) == false)
            {
                cPerson objPerson = new cPerson();
                objPerson.Name = bs365.cCommonFunctions.CurrentUser;
                TCStatic.objGlobalSettings.Reporters.DicList.Add(bs365.cCommonFunctions.CurrentUser, objPerson);
            }
            return TCStatic.objGlobalSettings.GetJSonSettings();
        }

        /// <summary>
        /// Called from the page script; returns the personal settings as JSON unchanged.
        /// </summary>
        public string LoadPersonalSetting()
        {
            return TCStatic.objPersonalSettings.GetJsonSettings();
        }

        /// <summary>
        /// Called from the page script; returns reportingJson as last written, which is "" until a
        /// fetch has stored something.
        /// </summary>
        public string LoadAppointments()
        {
            return reportingJson;
        }
        /// <summary>
        /// Returns the on-behalf user held in TCReportingStatic, which starts as the current user
        /// and changes when ReportAppointment runs.
        /// </summary>
        public string LoadReportOnBehalfUser()
        {
            return TCReportingStatic.ReportonBehalfUser;
        }
        /// <summary>
        /// The page's cancel action; ends the application through TCReportingStatic.ApplicationEnd
        /// and only logs a failure.
        /// </summary>
        public void HtmlCancel()
        {
            try
            {
                TCReportingStatic.ApplicationEnd();
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
        public void SaveAppReports(string strResponse, string strReportingValue, string _strReportOnBehalf)
        {
            // The call is logged under the label given here; a false result drops the request
            // without any answer to the page.
            if (bs365.cCommonFunctions.LogAndCheck(this.Name + ".txtHtmlSaveAppReports_onpropertychange", bs365.cCommonFunctions.ApplicationMode, bs365.cCommonFunctions.strLinkLogId, bs365.cCommonFunctions.strLinkLogUniqueId) == false) return;
            try
            {
                string strValue = strReportingValue;
                objReport = null;
                strReportOnBehalf = _strReportOnBehalf;
                cReportData objReportData = null;
                bool hasReportData = false;
                // Example: "{report}@bz365@{more}" splits into two pieces; only the first is
                // parsed, into the local objReportData, and the rest is not read here.
                if (strValue.Contains("@bz365@"))
                {
                    string[] strData = System.Text.RegularExpressions.Regex.Split(strValue, "@bz365@");
                    if (strData.Count() > 1)
                    {
                        objReportData = TCReportingStatic.GetReportingObjectfromJson(strData[0]);
                        hasReportData = true;
                    }
                }
                else
                {
                    objReport = TCReportingStatic.GetReportingObjectfromJson(strValue);
                    // A plain value that does not parse ends the request with no action and
                    // objReport left null.
                    if (objReport == null)
                    {
                        return;
                    }
                }
                // Reloads the week through the background worker with startup "False", so the
                // completion handler invokes the page's LoadSetting instead of navigating. The
                // browser is hidden and a loader shown until then. If a fetch is already running,
                // the request is dropped.
                if (strResponse == "GetNewUpdatedSettings")
                {
                    if (!bgReporting.IsBusy)
                    {


                        webReporting.Visible = false;
                        objLoader = new cAddLoader(this, 12);
                        objLoader.ShowLoader(TCStatic.objLang.LNGPLEASEWAIT, "TimeCard Reporting");
                        if (bgReporting.IsBusy)
                        {
                            bgReporting.CancelAsync();
                        }
                        // DoWork reads this report's start date, end date and filter to choose the
                        // appointments.
                        object[] args = { objReport, "False", "False" };
                        bgReporting.RunWorkerAsync(args);
                    }

                }
                else if (strResponse == "GetSettings")
                {
                    // With a "@bz365@" value, the page's grid edits are saved first, the week is
                    // reloaded synchronously, and objReport is rebuilt from the fresh JSON, so the
                    // report handed over below reflects the saved state.
                    if (hasReportData)
                    {
                        TCReportingStatic.SaveGridChanges(objReportData.lstAppointments, objReportData.StartDate);
                        LoadAppointments(objReportData, false);
                        objReport = TCReportingStatic.GetReportingObjectfromJson(reportingJson);
                    }
                    // Builds the EntryID map for the other side from objReport; this also resets
                    // TCReportingStatic.objAppDescriptions, which ProcessReports later replaces
                    // with the answer. Returns "" when objReport is null.
                    string reportingJSONValue = GetReportingJSONForCallback();
                    bool blnProcessPlanning = true;
                    // A REPORTINGONBEHALF value of 0 passes false to GetPersonObjectByUsername;
                    // any other value passes true.
                    if (TCStatic.objGlobalSettings.objOtherSettings.GetValue("REPORTINGONBEHALF", TCStatic.PropertyDataType.dtInteger) == 0)
                    {
                        blnProcessPlanning = false;
                    }
                    cPerson objPerson = TCReportingStatic.GetPersonObjectByUsername(blnProcessPlanning, strReportOnBehalf);
                    string strPersonJson = js.Serialize(objPerson);
                    // Only hands the work over as files; the reporting itself happens later in
                    // ProcessReports, when TCClientCallBackFile.txt appears.
                    CallAddinToLoadApps(reportingJSONValue, strPersonJson, "Process Reports");
                }
                else if (strResponse == "ExcelExport")
                {
                    // Export sends the same EntryID map but no person; ExporttoExcel runs when
                    // TCClientCallBackFileExcelReport.txt appears.
                    string strreportingValue = GetReportingJSONForCallback();
                    CallAddinToLoadApps(strreportingValue, "", "Export Excel");
                }
                else if (strResponse == "GetGridViewSettings")
                {
                    // Grid view path: saves the edits carried in the parsed objReport, reloads the
                    // week synchronously into reportingJson, and has the page read it back. It
                    // reads objReport, so it relies on the plain, non-"@bz365@" value.
                    TCReportingStatic.SaveGridChanges(objReport.lstAppointments, objReport.StartDate);
                    LoadAppointments(objReport, false);
                    // The page is told to reload only after reportingJson holds the new week.
                    webReporting.Document.InvokeScript("LoadSetting", new object[] { false });
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }


        }

        /// <summary>
        /// Serializes a map from each appointment's EntryID to an empty string, the form in which
        /// descriptions are requested. Any failure, such as objReport being null, yields "" instead
        /// of an exception.
        /// </summary>
        private string GetReportingJSONForCallback()
        {
            try
            {
                List<cTCAppointment> lstReportingApps = objReport.lstAppointments;
                GenerateReportsDataForCientTool(lstReportingApps);
                string reportingJson = js.Serialize(TCReportingStatic.objAppDescriptions);
                return reportingJson;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Hands a request over through files in the TC app folder: the report JSON, the person
        /// JSON, and a callback file whose only content is the process type. The callback file is
        /// written after both data files. With EnablePlanningInformation non-zero, "Process
        /// Reports" is sent as "Process Reports With Planning"; "Export Excel" is never changed.
        /// Write failures are swallowed, so the page gets no error either way.
        /// </summary>
        private void CallAddinToLoadApps(string strReportingJSON, string strPerson, string strProcessType)
        {
            if (bs365.cCommonFunctions.LogAndCheck(this.Name + ".CallAddinToLoadApps", bs365.cCommonFunctions.ApplicationMode, bs365.cCommonFunctions.strLinkLogId, bs365.cCommonFunctions.strLinkLogUniqueId) == false) return;
            try
            {
                if (strProcessType == "Process Reports" && (Convert.ToInt32(TCStatic.objGlobalSettings.objOtherSettings.GetValue("EnablePlanningInformation", TCStatic.PropertyDataType.dtInteger)) != 0))
                {
                    strProcessType = "Process Reports With Planning";
                }
                string strFolderPath = TCStatic.GetTCAPPFolderPath();
                string strDataFilePath = Path.Combine(strFolderPath, "ReportingDataFile.txt");
                string strPersonFilePath = Path.Combine(strFolderPath, "ReportingPersonFile.txt");
                TCReportingStatic.WriteCallback(strDataFilePath, strReportingJSON);
                TCReportingStatic.WriteCallback(strPersonFilePath, strPerson);
                string strCallbackPath = Path.Combine(strFolderPath, "TCReportingCallBackFile.txt");
                TCReportingStatic.WriteCallback(strCallbackPath, strProcessType);
            }
            catch { }





        }


        /// <summary>
        /// Rebuilds the shared dictionary with one empty entry per EntryID for the add-in to fill.
        /// The occurrences of a series share one EntryID, and so share one entry.
        /// </summary>
        private static void GenerateReportsDataForCientTool(List<cTCAppointment> lstReportApps)
        {
            try
            {
                // A fresh dictionary replaces the old one before filling, so descriptions from an
                // earlier answer are dropped.
                TCReportingStatic.objAppDescriptions = new Dictionary<string, string>();
                foreach (cTCAppointment objApp in lstReportApps)
                {
                    // The indexer is used instead of Add: with Add, a second occurrence of the
                    // same series would throw, and the swallowing catch would leave the dictionary
                    // half built.
                    TCReportingStatic.objAppDescriptions[objApp.EntryID] = "";
                }
            }
            catch { }
        }



        /// <summary>
        /// Carries out reporting once descriptions have come back.
        /// TCReportingStatic.ReportAppointments processes the list and may replace it; the result
        /// is kept in objReport and serialized into reportingJson. On a SharePoint connection the
        /// entries whose Posted text equals the language's OK string are also copied with UTC
        /// dates, written to SharePoint, stamped in Outlook, and the user is asked about another
        /// week. At the end the page is told to reload, and the cursor is reset in finally.
        /// </summary>
        private void ReportAppointment(cReportData _objReport, string _strReportOnBehalf)
        {
            if (bs365.cCommonFunctions.LogAndCheck(this.Name + ".ReportAppointment", bs365.cCommonFunctions.ApplicationMode, bs365.cCommonFunctions.strLinkLogId, bs365.cCommonFunctions.strLinkLogUniqueId) == false) return;
            try
            {
                objReport = _objReport;
                this.Cursor = Cursors.WaitCursor;
                List<cTCAppointment> AppointmentstoReport = objReport.lstAppointments;
                TCReportingStatic.ReportonBehalfUser = strReportOnBehalf;
                // Passed by ref because the static call may hand back a different list, which is
                // why it is stored back into objReport on the next line.
                TCReportingStatic.ReportAppointments(ref AppointmentstoReport, this);
                objReport.lstAppointments = AppointmentstoReport;
                // Snapshot for the page, taken before the SharePoint step; that step later
                // reparses it to patch IDs and stores it again.
                reportingJson = js.Serialize(objReport);
                cReportData objSPReport = new cReportData();
                // Only SharePoint connections get the posting below; other connection types just
                // reload the page with the JSON above.
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    cAddLoader objLoader = null;
                    objLoader = new cAddLoader(this, 12);
                    objLoader.ShowLoader(TCStatic.objLang.LNGREPORTINGINPROGRESS, "TimeCard Reporting");

                    // Dates sent to SharePoint are converted to UTC; the entries kept in objReport
                    // retain their local times.
                    objSPReport.CurrentDate = DateTime.Now.ToUniversalTime();
                    objSPReport.EndDate = objReport.EndDate.ToUniversalTime();
                    objSPReport.FilterOption = objReport.FilterOption;
                    objSPReport.IsGridView = objReport.IsGridView;
                    objSPReport.StartDate = objReport.StartDate.ToUniversalTime();
                    objSPReport.lstAppointments = new List<cTCAppointment>();
                    foreach (cTCAppointment objApp in objReport.lstAppointments)
                    {
                        // Only entries whose Posted text equals the language's OK string are sent;
                        // all others are left out of objSPReport.
                        if (objApp.Posted == TCStatic.objLang.LNGOK)
                        {
                            if (objApp.objExpenses == null)
                            {
                                objApp.objExpenses = new cExpensesValues();
                            }
                            // Posted becomes an ISO 8601 round-trip timestamp ("o" format) in
                            // place of the OK text. These are the same objects held in objReport,
                            // so objReport sees the change, but the snapshot in reportingJson does
                            // not.
                            objApp.Posted = DateTime.Now.ToString("o");
                            objApp.UserName = TCStatic.objDataLayer.GetSPCurrentUserName(false);
                            objApp.ReportedDate = DateTime.Now;
                            // A recurring occurrence is not posted as itself: the series item is
                            // fetched by EntryID, ChecknGetReportingOcurance gives the single
                            // occurrence to report, that occurrence is stamped and saved in
                            // Outlook, and a new cTCAppointment read from it is posted instead.
                            if (objApp.IsRecurring && objApp.RecurranceState == OlRecurrenceState.olApptOccurrence)
                            {
                                AppointmentItem objOutlookApp = (AppointmentItem)bs365.cCommonFunctions.OutlookApp.Session.GetItemFromID(objApp.EntryID);
                                _AppointmentItem objReportApp = TCReportingStatic.ChecknGetReportingOcurance(objOutlookApp, objApp);

                                
                                // BillingInformation carries the report timestamp in Outlook, the
                                // same "o" format that UpdatePostedinOLforSP writes for the other
                                // items.
                                objReportApp.BillingInformation = DateTime.Now.ToString("o");
                                objReportApp.Save();
                                cTCAppointment objMasterApp = new cTCAppointment();
                                if (objMasterApp.objExpenses == null)
                                {
                                    objMasterApp.objExpenses = new cExpensesValues();
                                }
                                objMasterApp.ReadfromOutlook(objReportApp, true);
                                objMasterApp.EntryID = objReportApp.EntryID;
                                objMasterApp.Posted = DateTime.Now.ToString("o");
                                objMasterApp.UserName = TCStatic.objDataLayer.GetSPCurrentUserName(false);
                                // RecMasterSeriesItemID keeps the original entry's ID; after the
                                // message box it is used to find that entry in the page's JSON.
                                objMasterApp.RecMasterSeriesItemID = objApp.ID;
                                objMasterApp.ReportedDate = DateTime.Now;
                                // Cost comes from the page's entry, not from what ReadfromOutlook
                                // read.
                                objMasterApp.Cost = objApp.Cost;
                                TCStatic.SetSPRecurrancID(objReportApp, ref objMasterApp);
                                // The occurrence and its series item are released as soon as the
                                // occurrence has been read back, so they are not held for the rest
                                // of the loop.
                                if (Marshal.IsComObject(objReportApp)) Marshal.ReleaseComObject(objReportApp);
                                objReportApp = null;
                                if (Marshal.IsComObject(objOutlookApp)) Marshal.ReleaseComObject(objOutlookApp);
                                objSPReport.lstAppointments.Add(objMasterApp);

                            }
                            else
                            {
                                objSPReport.lstAppointments.Add(objApp);
                            }
                        }
                    }
                    // With nothing to post, SharePoint is not called, but the completion message
                    // is still shown.
                    if (objSPReport.lstAppointments.Count > 0)
                    {
                        // Order: SharePoint entries first, then the Outlook items are stamped,
                        // then the report record with the serialized list is added.
                        TCStatic.objDataLayer.AddEditSPApps(objSPReport.lstAppointments, true);
                        UpdatePostedinOLforSP(objSPReport.lstAppointments);
                        string strJson = js.Serialize(objSPReport);
                        // JavaScriptSerializer writes dates as "\/Date(ticks)\/"; this doubles the
                        // backslash before every slash, so "\/Date(1)\/" becomes "\\/Date(1)\\/"
                        // in the text passed to AddAppsReports.
                        strJson = strJson.Replace("\\/", "\\\\/");
                        TCStatic.objDataLayer.AddAppsReports(strJson);
                    }
                    if (objLoader != null)
                    {
                        objLoader.HideLoader();
                        objLoader = null;
                    }
                    // Answering No calls ApplicationEnd; Yes keeps the form running on the page.
                    if (bs365.cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGREPORTINGDONE + Environment.NewLine + TCStatic.objLang.LNGANOTHERWEEK, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        TCReportingStatic.ApplicationEnd();
                    }
                    // The snapshot taken before posting is reparsed so that each posted recurring
                    // entry's ID replaces the ID of the page entry it came from; only the first
                    // page entry whose ID equals RecMasterSeriesItemID is changed.
                    cReportData objNewReportData = js.Deserialize<cReportData>(reportingJson);
                    foreach (cTCAppointment objapp in objSPReport.lstAppointments)
                    {
                        if (objapp.IsRecurring)
                        {
                            foreach (cTCAppointment objAppcol in objNewReportData.lstAppointments)
                            {
                                if (objAppcol.ID == objapp.RecMasterSeriesItemID)
                                {
                                    objAppcol.ID = objapp.ID;
                                    break;
                                }
                            }
                        }
                    }
                    reportingJson = js.Serialize(objNewReportData);
                }
                // Runs on both paths: the same backslash doubling as for AddAppsReports, applied
                // to the JSON the page reads.
                reportingJson = reportingJson.Replace("\\/", "\\\\/");
                webReporting.Document.InvokeScript("LoadSetting", new object[] { false });
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Stamps each posted entry's Outlook item. For an occurrence or exception, the occurrence
        /// item is located first and its TCSPID property set to the entry's ID if it differs. When
        /// AllowAllEmptyFields is non-zero, changed categories are copied onto items that are not
        /// occurrences or exceptions. Then BillingInformation gets the current "o" timestamp and
        /// the item is saved. One try covers the whole loop, so the first item that throws ends it
        /// and the items after it are not stamped.
        /// </summary>
        private void UpdatePostedinOLforSP(List<cTCAppointment> AppointmentstoReport)
        {
            if (bs365.cCommonFunctions.LogAndCheck(this.Name + ".UpdatePostedinOLforSP", bs365.cCommonFunctions.ApplicationMode, bs365.cCommonFunctions.strLinkLogId, bs365.cCommonFunctions.strLinkLogUniqueId) == false) return;
            try
            {
                cOutlookCode objOutlookCode = new cOutlookCode();
                for (int i = 0; i <= AppointmentstoReport.Count - 1; i++)
                {
                    cTCAppointment objApp = AppointmentstoReport[i];
                    // For a recurring entry this resolves to the series item; the branch below
                    // swaps it for the occurrence and releases the series item.
                    _AppointmentItem newappItem = (AppointmentItem)bs365.cCommonFunctions.OutlookApp.Session.GetItemFromID(objApp.EntryID);
                    if (newappItem.IsRecurring && (objApp.RecurranceState == OlRecurrenceState.olApptOccurrence || objApp.RecurranceState == OlRecurrenceState.olApptException))
                    {
                            _AppointmentItem objMasterItem = newappItem;

                            // ToLocalTime treats a value of Utc or Unspecified kind as UTC and
                            // shifts it to local time; the converted value is stored back on the
                            // entry.
                            objApp.SPRecurrenceID = objApp.SPRecurrenceID.ToLocalTime();
                            // A DateTime never set is DateTime.MinValue, in year 1, so this tests
                            // whether a recurrence ID is present; without one the occurrence is
                            // located through ChecknGetReportingOcurance instead.
                            if (objApp.SPRecurrenceID.Year > 1)
                            {
                                if (objApp.AllDayEvent)
                                {
                                    // For all-day events the lookup uses the previous day: a
                                    // recurrence ID at midnight on one day finds the occurrence
                                    // dated the day before.
                                    objApp.SPRecurrenceID = objApp.SPRecurrenceID.AddDays(-1);
                                }
                                newappItem = objApp.GetOccurance(newappItem, objApp.SPRecurrenceID);
                                if (Marshal.IsComObject(objMasterItem)) Marshal.ReleaseComObject(objMasterItem);
                                if (newappItem == null)
                                {
                                    // An occurrence no longer in the calendar is passed over; the
                                    // entries after it are still marked.
                                    continue;
                                }
                                // The TCSPID user property is rewritten only when its integer
                                // value differs from the entry's ID.
                                if (Convert.ToInt32(objOutlookCode.getOutlookItemUserPropety(newappItem, TCStatic.TCSPID, 0, OlUserPropertyType.olInteger)) != objApp.ID)
                                {
                                    objOutlookCode.setOutlookItemUserPrperty(newappItem, TCStatic.TCSPID, objApp.ID, OlUserPropertyType.olInteger);
                                }
                            }
                            else
                            {
                                newappItem = TCReportingStatic.ChecknGetReportingOcurance(newappItem, objApp);
                                if (Marshal.IsComObject(objMasterItem)) Marshal.ReleaseComObject(objMasterItem);
                            }

                    }
                    bool blnUpdateCategoriesinOL = false;
                    if (Convert.ToInt32(TCStatic.objGlobalSettings.objOtherSettings.GetValue("AllowAllEmptyFields", TCStatic.PropertyDataType.dtInteger)) != 0)
                    {
                        blnUpdateCategoriesinOL = true;
                    }
                    if (blnUpdateCategoriesinOL)
                    {
                        // Null categories count as empty and spaces are ignored in the comparison,
                        // so "A, B" and "A,B" match and nothing is written.
                        string strOLCategory = newappItem.Categories;
                        string strLocalCategory = objApp.Categories;
                        if (string.IsNullOrEmpty(strOLCategory))
                        {
                            strOLCategory = "";
                        }
                        if (string.IsNullOrEmpty(strLocalCategory))
                        {
                            strLocalCategory = "";
                        }
                        if (strOLCategory.Replace(" ", "") != strLocalCategory.Replace(" ", ""))
                        {
                            // Occurrences and exceptions keep their categories; only other items
                            // take the entry's categories.
                            if (newappItem.RecurrenceState == OlRecurrenceState.olApptException || newappItem.RecurrenceState == OlRecurrenceState.olApptOccurrence)
                            {
                            }
                            else
                            {
                                newappItem.Categories = objApp.Categories;
                            }
                        }
                    }
                    // Every item that reaches this point is stamped and saved, whether or not its
                    // categories changed.
                    newappItem.BillingInformation = DateTime.Now.ToString("o");
                    newappItem.Save();
                    if (Marshal.IsComObject(newappItem)) Marshal.ReleaseComObject(newappItem);
                    newappItem = null;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Writes the report as a block into the first sheet of TimeCardReport.xlsx in the TC
        /// documents folder, creating the file when needed. The first block goes at A1; a block
        /// from an earlier export, found by the sheet name TCWG, has its subtotals removed and is
        /// deleted, and the new block is inserted where it began, pushing the cells below down. The
        /// block has six header rows, one row per appointment, and Excel subtotals grouped by the
        /// chosen tag column; Excel is then left visible. Once inside the try, the finally block
        /// releases the COM objects and resets the cursor on every exit, early returns included.
        /// </summary>
        private void ExporttoExcel(cReportData objReport)
        {
            // One flag per expense column, set by ValidateExpenses; a column whose flag ends true
            // is summed in the subtotals.
            bool[] arrExpNumeric = new bool[5];
            cValidationClient objValidate = new cValidationClient();
            Microsoft.Office.Interop.Excel._Application oXL = null;
            Microsoft.Office.Interop.Excel._Workbook objExcelWorkbook = null;
            Microsoft.Office.Interop.Excel._Worksheet objWorkSheet = null;
            string strUsername = bs365.cCommonFunctions.CurrentUser;
            // On SharePoint the header shows the SharePoint user name; otherwise the current
            // user's.
            if (TCStatic.objGlobalSettings.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
            {
                strUsername = TCStatic.objDataLayer.GetSPCurrentUserName(false);
            }
            if (bs365.cCommonFunctions.LogAndCheck(this.Name + ".ExporttoExcel", bs365.cCommonFunctions.ApplicationMode, bs365.cCommonFunctions.strLinkLogId, bs365.cCommonFunctions.strLinkLogUniqueId) == false) return;
            try
            {
                // ExcelReportTag picks the tag column to sort and group by, counted from 1; 0
                // falls back to the first tag, and with no tags at all no export is made.
                int ExcelTagIndex = TCStatic.objPersonalSettings.ExcelReportTag;
                if (ExcelTagIndex == 0)
                {
                    if (TCStatic.objPersonalSettings.TagCollections.Count > 0)
                    {
                        ExcelTagIndex = 1;
                    }
                    else
                    {
                        return;
                    }
                }
                string strFolderPath = TCStatic.GetTCMyDocumentsFolder();
                string strFilePath = Path.Combine(strFolderPath, "TimeCardReport.xlsx");
                // FileStream with FileMode.Open asks for read-write access, which fails while
                // another program such as Excel holds the file; the user is told and the export
                // stops before Excel is started.
                if (File.Exists(strFilePath))
                {
                    try
                    {
                        FileStream objStream = new FileStream(strFilePath, FileMode.Open);
                        if (objStream != null)
                        {
                            objStream.Close();
                            objStream = null;
                        }
                    }
                    catch
                    {
                        bs365.cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGEXCELALREADYOPENMSG, MessageBoxButtons.OK);
                        return;
                    }


                }
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    // A failure to create Excel is swallowed here and caught as null below.
                    oXL = new Microsoft.Office.Interop.Excel.Application();
                }
                catch { }
                if (oXL == null)
                {
                    cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGEXCELNOTFOUND, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                bool isNewCreate = false;
                if (!File.Exists(strFilePath))
                {
                    objExcelWorkbook = (Microsoft.Office.Interop.Excel._Workbook)(oXL.Workbooks.Add(Type.Missing));
                    isNewCreate = true;
                }
                else
                {
                    objExcelWorkbook = (Microsoft.Office.Interop.Excel._Workbook)oXL.Workbooks.Open(strFilePath, Type.Missing,
                Type.Missing, Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing,
                Type.Missing);
                    isNewCreate = false;
                }
                // Worksheets are numbered from 1, so the block always goes into the first sheet.
                objWorkSheet = (Microsoft.Office.Interop.Excel._Worksheet)objExcelWorkbook.Worksheets[1];
                // Columns are kept as character codes and turned into letters with Convert.ToChar:
                // 65 is 'A', 66 is 'B', and so on.
                int startColumn = 65;
                int startRow = 1;
                if (!isNewCreate)
                {
                    if (objWorkSheet.Names.Count > 0)
                    {
                        if (objWorkSheet.Names.Item("TCWG", Type.Missing, Type.Missing).Name.Length > 0)
                        {
                            // The TCWG value looks like "=Sheet1!$A$1:$E$17"; splitting on '$'
                            // gives "=Sheet1!", "A", "1:", "E", "17", so pieces 1+2 and 3+4
                            // rebuild "A1:" and "E17", the range "A1:E17".
                            string[] tstring = objWorkSheet.Names.Item("TCWG", Type.Missing, Type.Missing).Value.Split("$".ToCharArray());

                            objWorkSheet.Range[(tstring[1] + tstring[2]) + (tstring[3] + tstring[4]), Type.Missing].RemoveSubtotal();
                            // Removing the subtotal rows moves the name's end up, so it is read
                            // again and only the block itself is deleted.
                            tstring = objWorkSheet.Names.Item("TCWG", Type.Missing, Type.Missing).Value.Split("$".ToCharArray());
                            // Assigning the char 'A' to the int gives 65, and "1:" without its
                            // colon gives row 1, so the new block starts where the old one began.
                            startColumn = Convert.ToChar(tstring[1]);
                            startRow = Convert.ToInt32(tstring[2].Replace(":", ""));
                            // Shifting up closes the gap; the insert further down opens it again
                            // for the new block.
                            objWorkSheet.Range[(tstring[1] + tstring[2]) + (tstring[3] + tstring[4]), Type.Missing].Delete(Microsoft.Office.Interop.Excel.XlDeleteShiftDirection.xlShiftUp);
                            // The old name is deleted so it can be added again for the new block's
                            // size.
                            objWorkSheet.Names.Item("TCWG", Type.Missing, Type.Missing).Delete();
                        }
                    }
                }
                int newRow = startRow;
                int newColumn = startColumn;
                int reportedApps = 0;
                bool firstTry = true;
                string strRange = "";
                // With no appointments no block is written and no name added, but the workbook is
                // still saved and shown.
                if (objReport.lstAppointments.Count > 0)
                {
                    int LastColumn = 0;
                    if (TCStatic.objPersonalSettings.ExpenseEnable == false)
                    {
                        // The block has one column each for subject, date and hours, plus one per
                        // tag, plus five more when expenses are on and one when notes are. With two
                        // tags, no expenses and no notes: 65 + 2 + 3 - 1 = 69, which is column E.
                        LastColumn = startColumn + TCStatic.objPersonalSettings.TagCollections.Count + 3 - 1;
                    }
                    else
                    {
                        LastColumn = startColumn + TCStatic.objPersonalSettings.TagCollections.Count + 3 + 5 - 1;
                    }
                    if (TCStatic.objPersonalSettings.IncludeBodyEE)
                    {
                        LastColumn = LastColumn + 1;
                    }
                    // The inserted rows reach one past the last data row: six header rows plus one
                    // per appointment. From row 1 with 10 appointments and column E as last, that
                    // is "A1:E17"; a single appointment gives row 8 in either branch.
                    if (objReport.lstAppointments.Count > 1)
                    {
                        objWorkSheet.Application.get_Range(Convert.ToChar(startColumn).ToString() + startRow + ":" + Convert.ToChar(LastColumn).ToString() + (startRow + objReport.lstAppointments.Count + 6), Type.Missing).Select();
                    }
                    else
                    {
                        objWorkSheet.Application.get_Range(Convert.ToChar(startColumn).ToString() + startRow + ":" + Convert.ToChar(LastColumn).ToString() + (startRow + 7), Type.Missing).Select();
                    }
                    // Inserting with shift down moves existing sheet content below the block
                    // instead of overwriting it.
                    objWorkSheet.Application.Selection.Insert(Microsoft.Office.Interop.Excel.XlInsertShiftDirection.xlShiftDown);
                    // Header rows in order: user name, report title, start and end labels, start
                    // and end dates, time of export, column captions.
                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = strUsername;
                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Font.Size = 14;
                    DateTime endDate = objReport.EndDate;
                    DateTime startDate = objReport.StartDate;
                    newRow = newRow + 1;
                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = "TimeCard " + TCStatic.objLang.LNGREPORT;
                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Font.Italic = true;
                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Font.Size = 11;
                    newRow = newRow + 1;
                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objLang.LNGSTARTDATE;
                    // End date label and value sit two columns right of the start ones.
                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn + 2).ToString()].Formula = TCStatic.objLang.LNGENDDATE;
                    newRow = newRow + 1;

                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = startDate.Date;


                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn + 2).ToString()].Formula = endDate.Date;
                    newRow = newRow + 1;

                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objLang.LNGTIMEREPORTED;
                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Font.Size = 11;
                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn + 1).ToString()].Formula = DateTime.Now;
                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn + 1).ToString()].Font.Size = 11;
                    newRow = newRow + 1;




                    // Caption row: subject, up to three tag captions, date, the five expense
                    // labels when expenses are on, hours, and the note caption when IncludeBodyEE
                    // is on. Only the first three tags get columns.
                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objLang.LNGSUBJECT;
                    newColumn = newColumn + 1;
                    if (TCStatic.objPersonalSettings.TagCollections.Count > 0)
                    {
                        objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objPersonalSettings.TagCollections[0].Caption;
                        newColumn = newColumn + 1;
                    }
                    if (TCStatic.objPersonalSettings.TagCollections.Count > 1)
                    {
                        objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objPersonalSettings.TagCollections[1].Caption;
                        newColumn = newColumn + 1;
                    }
                    if (TCStatic.objPersonalSettings.TagCollections.Count > 2)
                    {
                        objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objPersonalSettings.TagCollections[2].Caption;
                        newColumn = newColumn + 1;
                    }

                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objLang.LNGDATE;
                    if (TCStatic.objPersonalSettings.ExpenseEnable)
                    {
                        newColumn = newColumn + 1;
                        objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objPersonalSettings.ExpenseLabel1;
                        newColumn = newColumn + 1;
                        objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objPersonalSettings.ExpenseLabel2;
                        newColumn = newColumn + 1;
                        objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objPersonalSettings.ExpenseLabel3;
                        newColumn = newColumn + 1;
                        objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objPersonalSettings.ExpenseLabel4;
                        newColumn = newColumn + 1;
                        objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objPersonalSettings.ExpenseLabel5;
                    }
                    newColumn = newColumn + 1;
                    objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objLang.LNGHOURS;

                    if (TCStatic.objPersonalSettings.IncludeBodyEE)
                    {
                        newColumn = newColumn + 1;
                        objWorkSheet.Cells[newRow, Convert.ToChar(newColumn).ToString()].Formula = TCStatic.objLang.LNGAPPOINTNOTE;
                    }
                    // The whole header area, from the block's first row to the caption row, gets
                    // bold, left-aligned text and a light fill; the next range then gives the
                    // caption row its own fill.
                    strRange = Convert.ToChar(startColumn).ToString() + startRow + ":" + Convert.ToChar(newColumn).ToString() + newRow;
                    objWorkSheet.Range[strRange, Type.Missing].Font.Bold = true;
                    objWorkSheet.Range[strRange, Type.Missing].Interior.Color = System.Drawing.Color.FromArgb((int)(((byte)(224))), (int)(((byte)(219))), (int)(((byte)(229))));
                    objWorkSheet.Range[strRange, Type.Missing].HorizontalAlignment = Microsoft.Office.Interop.Excel.Constants.xlLeft;

                    strRange = Convert.ToChar(startColumn).ToString() + newRow + ":" + Convert.ToChar(newColumn).ToString() + newRow;
                    objWorkSheet.Range[strRange, Type.Missing].Interior.Color = System.Drawing.Color.FromArgb((int)(((byte)(255))), (int)(((byte)(255))), (int)(((byte)(155))));
                    if (objReport.lstAppointments.Count > 0)
                    {
                        // reportedApps doubles as the row offset: appointment n goes to the
                        // caption row plus n.
                        reportedApps = 0;
                        foreach (cTCAppointment objApp in objReport.lstAppointments)
                        {
                            reportedApps = reportedApps + 1;
                            newColumn = startColumn;
                            objWorkSheet.Cells[reportedApps + newRow, Convert.ToChar(newColumn).ToString()].Formula = objApp.Subject;
                            newColumn = newColumn + 1;
                            if (TCStatic.objPersonalSettings.TagCollections.Count > 0)
                            {
                                // Reading Tags by index here relies on each appointment carrying
                                // at least as many tags as tag columns are written.
                                objWorkSheet.Cells[reportedApps + newRow, Convert.ToChar(newColumn).ToString()].Formula = objApp.Tags[0];
                                newColumn = newColumn + 1;
                            }
                            if (TCStatic.objPersonalSettings.TagCollections.Count > 1)
                            {
                                objWorkSheet.Cells[reportedApps + newRow, Convert.ToChar(newColumn).ToString()].Formula = objApp.Tags[1];
                                newColumn = newColumn + 1;
                            }
                            if (TCStatic.objPersonalSettings.TagCollections.Count > 2)
                            {
                                objWorkSheet.Cells[reportedApps + newRow, Convert.ToChar(newColumn).ToString()].Formula = objApp.Tags[2];
                                newColumn = newColumn + 1;
                            }

                            objWorkSheet.Cells[reportedApps + newRow, Convert.ToChar(newColumn).ToString()].Formula = objApp.Start;
                            if (TCStatic.objPersonalSettings.ExpenseEnable)
                            {
                                newColumn = newColumn + 1;
                                // Each expense value is checked before it is written, so by the
                                // end of the loop arrExpNumeric reflects every row.
                                ValidateExpenses(1, ref arrExpNumeric, objValidate, objApp, firstTry);
                                objWorkSheet.Cells[reportedApps + newRow, Convert.ToChar(newColumn).ToString()].Formula = objApp.objExpenses.ExpenseValue1;
                                newColumn = newColumn + 1;
                                ValidateExpenses(2, ref arrExpNumeric, objValidate, objApp, firstTry);
                                objWorkSheet.Cells[reportedApps + newRow, Convert.ToChar(newColumn).ToString()].Formula = objApp.objExpenses.ExpenseValue2;
                                newColumn = newColumn + 1;
                                ValidateExpenses(3, ref arrExpNumeric, objValidate, objApp, firstTry);
                                objWorkSheet.Cells[reportedApps + newRow, Convert.ToChar(newColumn).ToString()].Formula = objApp.objExpenses.ExpenseValue3;
                                newColumn = newColumn + 1;
                                ValidateExpenses(4, ref arrExpNumeric, objValidate, objApp, firstTry);
                                objWorkSheet.Cells[reportedApps + newRow, Convert.ToChar(newColumn).ToString()].Formula = objApp.objExpenses.ExpenseValue4;
                                newColumn = newColumn + 1;
                                ValidateExpenses(5, ref arrExpNumeric, objValidate, objApp, firstTry);
                                objWorkSheet.Cells[reportedApps + newRow, Convert.ToChar(newColumn).ToString()].Formula = objApp.objExpenses.ExpenseValue5;
                                // After the first appointment ValidateExpenses can only turn flags
                                // false, never back to true.
                                firstTry = false;
                            }
                            newColumn = newColumn + 1;
                            objWorkSheet.Cells[reportedApps + newRow, Convert.ToChar(newColumn).ToString()].Formula = objApp.getDecimalDuration();
                            if (TCStatic.objPersonalSettings.IncludeBodyEE)
                            {
                                AppointmentItem objOutlookApp = null;
                                try
                                {
                                    // An EntryID that no longer resolves leaves the note cell
                                    // empty instead of failing the export.
                                    objOutlookApp = (AppointmentItem)bs365.cCommonFunctions.OutlookApp.Session.GetItemFromID(objApp.EntryID);
                                }
                                catch { }
                                newColumn = newColumn + 1;
                                if (objOutlookApp != null)
                                {
                                    string strBodyText = "";
                                    // The note is the description returned for this EntryID, cut
                                    // by TrimtoFirst255; an EntryID without a description gets an
                                    // empty cell.
                                    if (TCReportingStatic.objAppDescriptions != null && TCReportingStatic.objAppDescriptions.Count > 0 && TCReportingStatic.objAppDescriptions.ContainsKey(objOutlookApp.EntryID))
                                    {
                                        strBodyText = TCReportingStatic.objAppDescriptions[objOutlookApp.EntryID];
                                        if (!string.IsNullOrEmpty(strBodyText))
                                        {
                                            strBodyText = cCommonFunctions.TrimtoFirst255(strBodyText);
                                        }
                                    }
                                    objWorkSheet.Cells[reportedApps + newRow, Convert.ToChar(newColumn).ToString()].Formula = strBodyText;
                                    if (Marshal.IsComObject(objOutlookApp)) Marshal.ReleaseComObject(objOutlookApp);
                                    objOutlookApp = null;
                                    // Releasing and collecting per appointment frees each Outlook
                                    // item before the next one is fetched.
                                    System.GC.Collect();
                                }
                                else
                                {
                                    objWorkSheet.Cells[reportedApps + newRow, Convert.ToChar(newColumn).ToString()].Formula = "";
                                }
                            }
                        }
                    }
                }
                // newRow now points to the last data row.
                newRow = newRow + reportedApps;
                // This is the absolute address of the whole block, reaching one row past the data,
                // for example "=Sheet1!$A$1:$E$17". When a block was written, it is stored as TCWG
                // so the next export can find it, remove its subtotals and delete it.
                strRange = "=" + objWorkSheet.Name + "!$" + Convert.ToChar(startColumn).ToString() + "$" + startRow + ":$" + Convert.ToChar(newColumn) + "$" + (newRow + 1);
                objWorkSheet.Range[strRange, Type.Missing].VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignTop;
                // Column widths are fitted across the block's whole columns, including cells
                // outside the block.
                objWorkSheet.Range[strRange, Type.Missing].EntireColumn.AutoFit();
                if (reportedApps > 0)
                {
                    objWorkSheet.Names.Add("TCWG", strRange, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    try
                    {
                        // Only the data rows are sorted, by column startColumn + ExcelTagIndex,
                        // the chosen tag's column: with index 1 and start 'A' that is column B,
                        // the first tag. A failing sort is ignored and the rows keep their order.
                        objWorkSheet.Range[Convert.ToChar(startColumn).ToString() + Convert.ToString(newRow - reportedApps + 1) + ":" + Convert.ToChar(newColumn).ToString() + newRow].Sort(objWorkSheet.Range[Convert.ToChar(ExcelTagIndex + startColumn).ToString() + Convert.ToString(newRow - reportedApps + 1) + ":" + Convert.ToChar(ExcelTagIndex + startColumn).ToString() + newRow]);
                    }
                    catch { }
                    // The subtotal range starts at the caption row (newRow - reportedApps), which
                    // Excel takes as headers, and ends at the last data row.
                    Microsoft.Office.Interop.Excel.Range objRange = ((Microsoft.Office.Interop.Excel.Range)objWorkSheet.Range[Convert.ToChar(startColumn).ToString() + Convert.ToString(newRow - reportedApps) + ":" + Convert.ToChar(newColumn).ToString() + newRow, Type.Missing]);
                    int[] arrTotalColumns;
                    if (TCStatic.objPersonalSettings.ExpenseEnable == false)
                    {
                        arrTotalColumns = new int[1];
                        // Subtotal columns count from 1 inside the range: subject is 1, the tags
                        // follow, then date, so without expenses hours is TagCollections.Count +
                        // 3.
                        arrTotalColumns[0] = TCStatic.objPersonalSettings.TagCollections.Count + 3;
                    }
                    else
                    {
                        // With expenses, hours moves past the five expense columns to Count + 8,
                        // and each expense column whose flag stayed true is summed as well. With
                        // two tags and only expenses 1 and 3 numeric, the columns are 5, 7 and 10.
                        int intCount = 1;
                        for (int i = 0; i <= 4; i++)
                        {
                            if (arrExpNumeric[i])
                            {
                                intCount = intCount + 1;
                            }
                        }
                        arrTotalColumns = new int[intCount];
                        intCount = 0;
                        for (int i = 0; i <= 4; i++)
                        {
                            if (arrExpNumeric[i])
                            {
                                arrTotalColumns[intCount] = TCStatic.objPersonalSettings.TagCollections.Count + 3 + i;
                                intCount = intCount + 1;
                            }
                        }
                        arrTotalColumns[intCount] = TCStatic.objPersonalSettings.TagCollections.Count + 3 + 5;

                    }
                    // Groups by range column ExcelTagIndex + 1, the same tag column the rows were
                    // sorted by, with a sum row below each group; existing subtotals are not
                    // replaced and no page breaks are added.
                    objRange.Subtotal(ExcelTagIndex + 1, Microsoft.Office.Interop.Excel.XlConsolidationFunction.xlSum, arrTotalColumns, false, false, Microsoft.Office.Interop.Excel.XlSummaryRow.xlSummaryBelow);
                    // The name grew with the rows the subtotals inserted, so it is read again; the
                    // row just above its last row gets the header fill. Piece 4 of the split is
                    // the last row number, as when the name was read at the start.
                    if (objWorkSheet.Names.Item("TCWG", Type.Missing, Type.Missing).Name.Length > 0)
                    {
                        string[] tstring = objWorkSheet.Names.Item("TCWG", Type.Missing, Type.Missing).Value.Split("$".ToCharArray());
                        objWorkSheet.Range[(tstring[1] + ((Convert.ToInt32(tstring[4]) - 1)).ToString() + ":" + tstring[3] + (Convert.ToInt32(tstring[4]) - 1)), Type.Missing].Interior.Color = System.Drawing.Color.FromArgb((int)(((byte)(224))), (int)(((byte)(219))), (int)(((byte)(229))));
                    }
                }
                // A new workbook needs SaveAs with the path; an opened one is saved in place.
                if (isNewCreate)
                {
                    objExcelWorkbook.SaveAs(strFilePath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
                else
                {
                    objExcelWorkbook.Save();
                }
                // Excel is shown and left running for the user.
                oXL.Visible = true;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                // After a failure Excel is closed instead of shown.
                if (oXL != null)
                {
                    oXL.Quit();
                }
            }
            finally
            {
                // References are released in reverse order of creation; after a success Excel
                // stays open, since only this process's references are released.
                if (objWorkSheet != null)
                {
                    if (Marshal.IsComObject(objWorkSheet)) Marshal.ReleaseComObject(objWorkSheet);
                    objWorkSheet = null;
                }
                if (objExcelWorkbook != null)
                {
                    if (Marshal.IsComObject(objExcelWorkbook)) Marshal.ReleaseComObject(objExcelWorkbook);
                    objExcelWorkbook = null;
                }
                if (oXL != null)
                {
                    if (Marshal.IsComObject(oXL)) Marshal.ReleaseComObject(oXL);
                    oXL = null;
                }
                System.GC.Collect();
                this.Cursor = Cursors.Default;
            }
        }


        public string GetSystemShortDateFormat()
        {
            try
            {
                cOutlookCode objOutlookCode = new cOutlookCode();
                return cCommonFunctions.GetSystemShortDateFormat() + "@bz365@" + StartDayOfWeek(objOutlookCode.FirstDayOfWeek()) + "@bz365@" + cCommonFunctions.GetDecimalFormat() + "@bz365@" + cCommonFunctions.GetCurrencyFormat();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Shifts the first-day code down by one, wrapping 0 to 6: 0 gives 6, 1 gives 0, 3 gives 2.
        /// A value outside the Int16 range makes Convert.ToInt16 throw and also yields 6.
        /// </summary>
        private int StartDayOfWeek(int strDayCode)
        {
            try
            {
                if (Convert.ToInt16(strDayCode) == 0)
                {
                    return 6;
                }
                else
                {
                    return Convert.ToInt16(strDayCode) - 1;
                }
            }
            catch
            {
                return 6;
            }
        }
        /// <summary>
        /// Tracks whether expense column ExpenseCounter (1 to 5) holds only numbers. On the first
        /// appointment the flag is set from its value, an empty value counting as numeric;
        /// afterwards a false flag stays false, and only a non-empty value can turn a true flag
        /// false. For values "12", "", "x", "3" the flag goes true, true, false, false. A counter
        /// outside 1 to 5 changes nothing.
        /// </summary>
        private void ValidateExpenses(int ExpenseCounter, ref bool[] arrExpNumeric, cValidationClient objValidate, cTCAppointment objTCApp, bool firstry)
        {
            switch (ExpenseCounter)
            {
                case (1):
                    if (firstry)
                    {
                        if (!string.IsNullOrEmpty(objTCApp.objExpenses.ExpenseValue1))
                        {
                            arrExpNumeric[0] = objValidate.IsNumeric(objTCApp.objExpenses.ExpenseValue1);
                        }
                        else
                        {
                            arrExpNumeric[0] = true;
                        }
                    }
                    else
                    {
                        if (arrExpNumeric[0])
                        {
                            if (!string.IsNullOrEmpty(objTCApp.objExpenses.ExpenseValue1))
                            {
                                arrExpNumeric[0] = objValidate.IsNumeric(objTCApp.objExpenses.ExpenseValue1);
                            }
                        }
                    }
                    break;
                case (2):
                    if (firstry)
                    {
                        if (!string.IsNullOrEmpty(objTCApp.objExpenses.ExpenseValue2))
                        {
                            arrExpNumeric[1] = objValidate.IsNumeric(objTCApp.objExpenses.ExpenseValue2);
                        }
                        else
                        {
                            arrExpNumeric[1] = true;
                        }
                    }
                    else
                    {
                        if (arrExpNumeric[1])
                        {
                            if (!string.IsNullOrEmpty(objTCApp.objExpenses.ExpenseValue2))
                            {
                                arrExpNumeric[1] = objValidate.IsNumeric(objTCApp.objExpenses.ExpenseValue2);
                            }
                        }
                    }
                    break;
                case (3):
                    if (firstry)
                    {
                        if (!string.IsNullOrEmpty(objTCApp.objExpenses.ExpenseValue3))
                        {
                            arrExpNumeric[2] = objValidate.IsNumeric(objTCApp.objExpenses.ExpenseValue3);
                        }
                        else
                        {
                            arrExpNumeric[2] = true;
                        }
                    }
                    else
                    {
                        if (arrExpNumeric[2])
                        {
                            if (!string.IsNullOrEmpty(objTCApp.objExpenses.ExpenseValue3))
                            {
                                arrExpNumeric[2] = objValidate.IsNumeric(objTCApp.objExpenses.ExpenseValue3);
                            }
                        }
                    }
                    break;
                case (4):
                    if (firstry)
                    {
                        if (!string.IsNullOrEmpty(objTCApp.objExpenses.ExpenseValue4))
                        {
                            arrExpNumeric[3] = objValidate.IsNumeric(objTCApp.objExpenses.ExpenseValue4);
                        }
                        else
                        {
                            arrExpNumeric[3] = true;
                        }
                    }
                    else
                    {
                        if (arrExpNumeric[3])
                        {
                            if (!string.IsNullOrEmpty(objTCApp.objExpenses.ExpenseValue4))
                            {
                                arrExpNumeric[3] = objValidate.IsNumeric(objTCApp.objExpenses.ExpenseValue4);
                            }
                        }
                    }
                    break;
                case (5):
                    if (firstry)
                    {
                        if (!string.IsNullOrEmpty(objTCApp.objExpenses.ExpenseValue5))
                        {
                            arrExpNumeric[4] = objValidate.IsNumeric(objTCApp.objExpenses.ExpenseValue5);
                        }
                        else
                        {
                            arrExpNumeric[4] = true;
                        }
                    }
                    else
                    {
                        if (arrExpNumeric[4])
                        {
                            if (!string.IsNullOrEmpty(objTCApp.objExpenses.ExpenseValue5))
                            {
                                arrExpNumeric[4] = objValidate.IsNumeric(objTCApp.objExpenses.ExpenseValue5);
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Called from the page to change one tag of an Outlook appointment. The item is read into
        /// a cTCAppointment, its current tags are joined with the local list separator and loaded
        /// into a cMarking, the tag at TagIndex is replaced in both, and the item is saved back
        /// with those markings. Every failure is swallowed, and the COM item is released in
        /// finally.
        /// </summary>
        public void SetTagValue(string EntryId, int TagIndex, string TagValue)
        {
            Microsoft.Office.Interop.Outlook._AppointmentItem objReportApp = null;
            try
            {
                try
                {
                    objReportApp = (AppointmentItem)bs365.cCommonFunctions.OutlookApp.Session.GetItemFromID(EntryId);
                }
                catch
                {
                }
                if (objReportApp != null)
                {
                    cTCAppointment objReportingApp = new cTCAppointment();
                    objReportingApp.ReadfromOutlook(objReportApp, false);
                    cMarking objMarkings = new cMarking();
                    if (objReportingApp.Tags != null)
                    {
                        string strMarkings = "";
                        foreach (string markingname in objReportingApp.Tags)
                        {
                            if (string.IsNullOrEmpty(strMarkings))
                            {
                                strMarkings = markingname;
                            }
                            else
                            {
                                // With a comma as separator, the tags "A" and "B" become "A,B".
                                strMarkings = strMarkings + bs365.cCommonFunctions.GetLocalListSaprator() + markingname;
                            }
                        }
                        objMarkings.BillingToMarkings(strMarkings);
                    }
                    // An out-of-range index or an empty TagValue leaves the tags unchanged, but
                    // the item is still saved.
                    if (objReportingApp.Tags.Length > TagIndex)
                    {
                        if (!string.IsNullOrEmpty(TagValue))
                        {
                            objReportingApp.Tags[TagIndex] = TagValue;
                            objMarkings.colMarkings[TagIndex] = TagValue;
                        }
                    }
                    objReportingApp.SavetoOutlook(objReportApp, true, objMarkings, false);
                }
            }
            catch
            {
            }
            finally
            {
                if (objReportApp != null)
                {
                    if (Marshal.IsComObject(objReportApp)) Marshal.ReleaseComObject(objReportApp);
                    objReportApp = null;
                    System.GC.Collect();
                }
            }
        }

        #endregion

        #region "Background worker funcitons"
        /// <summary>
        /// Runs on a worker thread. Arguments: [0] the report whose dates and filter select the
        /// appointments, [1] "true" or "false" in any case for allowing blank tags, [2] the same
        /// for startup. Results go into reportingJson and Startup, which
        /// bgReporting_RunWorkerCompleted reads on the UI thread. Errors are logged here, so the
        /// completed handler runs as if the fetch succeeded and reportingJson keeps its previous
        /// value.
        /// </summary>
        private void bgReporting_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                object[] args = e.Argument as object[];
                cReportData objReportData = args[0] as cReportData;
                string strBlankTagallowed = args[1] as string;
                string strStartUp = args[2] as string;
                bool blnAllowBlankTags = false;
                if (strBlankTagallowed.ToLower() == "true")
                {
                    blnAllowBlankTags = true;
                }
                // Reset before the check, so any value other than "true" means not startup.
                Startup = false;
                if (strStartUp.ToLower() == "true")
                {
                    Startup = true;
                }
                reportingJson = TCReportingStatic.GetReportAppointmentsJson(blnAllowBlankTags, objReportData.StartDate, objReportData.EndDate, objReportData.FilterOption);

            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Runs on the UI thread once DoWork returns. Without startup, the page already showing is
        /// told to reload; at startup, the page is loaded for the first time. Both paths hide the
        /// loader created before the worker started and show the browser.
        /// </summary>
        private void bgReporting_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (!Startup)
                {
                    webReporting.Document.InvokeScript("LoadSetting", new object[] { false });
                    objLoader.HideLoader();
                    objLoader = null;
                    webReporting.Visible = true;
                }
                else
                {
                    objLoader.HideLoader();
                    objLoader = null;

                    webReporting.Visible = true;
                    // ObjectForScripting is set before Navigate so that the page's script can
                    // reach this form's public methods through window.external as soon as it runs;
                    // the ComVisible attribute on the class allows this.
                    webReporting.ObjectForScripting = this;
                    webReporting.Navigate(TCStatic.getTCWebPagesPath("TCReport.html", TCStatic.enTCPageType.Shared));
                }
                bgReporting.CancelAsync();
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
        #endregion

        #region "Monitor for tEXT FILE cREATED IN cLIENT tOOL"


        /// <summary>
        /// Polls the app folder every 200 ms for answer files. Each file is deleted before it is
        /// handled, so one file triggers one handling even when the work outlasts the interval.
        /// Errors are ignored, and a file that could not be deleted is found again on a later tick.
        /// </summary>
        private void timMonitorSettings_Tick(object sender, EventArgs e)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(TCStatic.GetTCAPPFolderPath());
                FileInfo[] rgFiles = di.GetFiles("*.txt");
                foreach (FileInfo fi in rgFiles)
                {
                    switch (fi.Name)
                    {
                        case "TCClientCallBackFile.txt":
                            fi.Delete();
                            // Planning is processed before the report, each reading its own data
                            // file.
                            ProcessPlanning();
                            ProcessReports();
                            break;
                        case "TCClientCallBackFileExcelReport.txt":
                            fi.Delete();
                            ProcessExcel();
                            break;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Reads PlanningDataFile.txt through ProcessAddinCallback; when it has content, the
        /// appointment list in it is saved for the person chosen the same way as in the GetSettings
        /// branch of SaveAppReports.
        /// </summary>
        private void ProcessPlanning()
        {
            string strJson = ProcessAddinCallback(enProcessType.ProcessPlanning);
            if (!string.IsNullOrEmpty(strJson))
            {
                bool blnProcessPlanning = true;
                if (TCStatic.objGlobalSettings.objOtherSettings.GetValue("REPORTINGONBEHALF", TCStatic.PropertyDataType.dtInteger) == 0)
                {
                    blnProcessPlanning = false;
                }
                cPerson objPerson = TCReportingStatic.GetPersonObjectByUsername(blnProcessPlanning, strReportOnBehalf);
                List<cTCAppointment> objApps = js.Deserialize<List<cTCAppointment>>(strJson);
                TCReportingStatic.SavePlanningToDB(objApps, objPerson);
            }
        }
        /// <summary>
        /// The answer is a map from EntryID to description; it replaces objAppDescriptions before
        /// the current objReport is reported with the stored on-behalf user.
        /// </summary>
        private void ProcessReports()
        {
            string strJson = ProcessAddinCallback(enProcessType.ProcessReport);
            if (!string.IsNullOrEmpty(strJson))
            {
                TCReportingStatic.objAppDescriptions = js.Deserialize<Dictionary<string, string>>(strJson);
                ReportAppointment(objReport, strReportOnBehalf);
            }
        }
        /// <summary>
        /// Same as ProcessReports, but the descriptions feed the note column of ExporttoExcel.
        /// </summary>
        private void ProcessExcel()
        {
            string strJson = ProcessAddinCallback(enProcessType.ProcessExcelExport);
            if (!string.IsNullOrEmpty(strJson))
            {
                TCReportingStatic.objAppDescriptions = js.Deserialize<Dictionary<string, string>>(strJson);
                ExporttoExcel(objReport);
            }
        }

        /// <summary>
        /// Selects which data file ProcessAddinCallback reads: reporting and Excel export share
        /// ReportingDataFileByAddin.txt, planning uses PlanningDataFile.txt.
        /// </summary>
        enum enProcessType
        {
            ProcessReport = 0,
            ProcessExcelExport = 1,
            ProcessPlanning = 2
        }
        /// <summary>
        /// Reads the data file and deletes it so the same answer is not processed twice. Returns ""
        /// when the file is absent or any step fails, and every caller treats "" as no answer.
        /// </summary>
        private string ProcessAddinCallback(enProcessType ProcessType)
        {
            string strreportingValue = "";
            try
            {
                if (ProcessType == enProcessType.ProcessReport || ProcessType == enProcessType.ProcessExcelExport)
                {
                    string strReportingDataFile = Path.Combine(TCStatic.GetTCAPPFolderPath(), "ReportingDataFileByAddin.txt");
                    if (File.Exists(strReportingDataFile))
                    {
                        strreportingValue = File.ReadAllText(strReportingDataFile);
                        File.Delete(strReportingDataFile);

                    }
                }
                else
                {
                    string strReportingDataFile = Path.Combine(TCStatic.GetTCAPPFolderPath(), "PlanningDataFile.txt");
                    if (File.Exists(strReportingDataFile))
                    {
                        strreportingValue = File.ReadAllText(strReportingDataFile);
                        File.Delete(strReportingDataFile);

                    }
                }
            }
            catch { }
            return strreportingValue;
        }

        #endregion
    }
}
