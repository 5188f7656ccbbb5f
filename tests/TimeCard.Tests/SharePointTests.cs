/*
 * Exercises the TimeCard SharePoint code against a new site per test, acting in turn as site
 * administrator, as the settings and data-layer code, and as the synch program. Each test calls
 * NewSite for its own site. It then calls Connect or SaveTags, which fill the static TCStatic
 * fields (language, connection, global and personal settings) that the data layer reads. Those
 * calls must come before any data-layer call. Settings, reporters and appointments are written to
 * site lists and read back: through the data layer, through a child run of ReadBack, into a local
 * Access file, and through callback files exchanged with an Outlook host running the add-in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using bs365;
using Microsoft.SharePoint.Client;
using TCCommonCode;
using TCCommonCode.DBCode;
using TCCommonCode.ReportingClasses;
using Xunit;
using OutlookHost;
using Ol = Microsoft.Office.Interop.Outlook;

namespace TimeCard.Tests
{
    // SharePoint as the shared store: a site set up as an administrator would (SiteSetup), used through the first commit's code.
    public class SharePointTests
    {
        // A new site for ann and bob (feature on unless said otherwise).
        static string NewSite(bool blnFeature = true)
        {
            // Eight hex characters of a new Guid give each call its own site URL, so lists and
            // items from one test never appear in another.
            string strUrl = "http://sp.example.org/sites/tc" + Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteSetup.CreateTimeCardSite(strUrl, blnFeature, "ann", "bob");
            return strUrl;
        }

        /// <summary>
        /// DBPassword "pw" is the value the personal-settings test later expects to find unchanged.
        /// </summary>
        static cConnectionInfo SiteInfo(string strUrl) => new cConnectionInfo
        {
            ConnectionType = cConnectionInfo.DBConnectionType.SharePoint, StrConnectionDBPath = strUrl, DBUserName = "ann@example.org", DBPassword = "pw"
        };

        // A settings file naming the site, loaded as a program does at start.
        static bool Connect(string strUrl)
        {
            TCStatic.SetupLanguage();
            // objTCConInfo is set to the same instance the global settings hold, and the personal
            // settings below get it too, so all three share one connection object.
            TCStatic.objGlobalSettings = new cGlobalSettings { objConInfo = SiteInfo(strUrl) };
            TCStatic.objTCConInfo = TCStatic.objGlobalSettings.objConInfo;
            // The JSON file is written before LoadGlobalSettings so that the load finds a file
            // naming this site; Connect returns the load's result.
            TCStatic.objGlobalSettings.SaveJsonSettings();
            TCStatic.objPersonalSettings = new cPersonalSettings { objConInfo = TCStatic.objTCConInfo };
            return TCStatic.LoadGlobalSettings("", false);
        }

        static void SaveTags(string strUrl)
        {
            Connect(strUrl);
            var objSettings = TCStatic.objGlobalSettings;
            // ReadBack later expects the captions "Client,Project" and the first list's tags
            // "Acme,Beta".
            objSettings.TagCollections = new List<cTagList> { CommonCodeTests.TagList("Client", "Acme", "Beta"), CommonCodeTests.TagList("Project", "Alpha") };
            objSettings.CostCarrier = TCStatic.enCostCarrier.Tag1;
            objSettings.objOtherSettings.SetValue("ENABLEEXPENSES", 1);
            // Carl's rate 12.5 reappears in the child's output as "Carl=12.5".
            objSettings.Reporters.DicList["Carl"] = new cPerson { Name = "Carl", Category = "Dev", HourlyRate = "12.5" };
            // The assertion requires SaveSettings to return no message.
            Assert.Equal("", objSettings.SaveSettings());
            // The personal settings share the same tag lists, so appointment code that reads them
            // sees Acme, Beta and Alpha.
            TCStatic.objPersonalSettings.TagCollections = objSettings.TagCollections;
        }

        /// <summary>
        /// A plain ClientContext on the URL, used to change or inspect lists directly, outside the
        /// program's own code.
        /// </summary>
        static ClientContext Admin(string strUrl) => new ClientContext(strUrl);

        /// <summary>
        /// The list's Id as a string, in the form compared with strListGUID.
        /// </summary>
        static string ListId(string strUrl, string strTitle) => new cSharePointHelper(Admin(strUrl)).GetList(strTitle).Id.ToString();

        [Fact]
        public void SharingOptionsSharePointConnectsToATimeCardSiteOnly()
        {
            string strUrl = NewSite();
            TCStatic.SetupLanguage();
            TCStatic.objTCConInfo = SiteInfo(strUrl);
            // On a site with the feature, CreateDatabase succeeds and records the Id of ann's list
            // "TimeCard_ann" in strListGUID.
            Assert.True(new cGlobalSettings().CreateDatabase());
            Assert.Equal(ListId(strUrl, "TimeCard_ann"), TCStatic.strListGUID);
            TCStatic.objGlobalSettings = new cGlobalSettings();
            // Fills the maps from field names to site internal names, e.g. Tags to TCTags and Rate
            // to TCRate.
            TCStatic.objDataLayer.UpdateSPInternameDics(TCStatic.objGlobalSettings);
            Assert.Equal("TCTags", TCStatic.objGlobalSettings.dicIntNameUserCalendar["Tags"]);
            Assert.Equal("TCRate", TCStatic.objGlobalSettings.dicIntNameUsers["Rate"]);

            // a site without the TimeCard feature is refused with a message
            TCStatic.objTCConInfo = SiteInfo(NewSite(false));
            // Starts as true, so the false assertion proves CreateDatabase really returned false.
            bool blnCreated = true;
            // Each dialog shown during the call is answered OK and collected; exactly one is
            // expected.
            var lstSeen = TestHost.AnswerDialogs("OK", () => blnCreated = new cGlobalSettings().CreateDatabase());
            Assert.False(blnCreated);
            // The refused connection is cleared from TCStatic.
            Assert.Null(TCStatic.objTCConInfo);
            Assert.Single(lstSeen);
        }

        [Fact]
        public void GlobalSettingsAndReportersAreSavedToTheSiteAndReadIncrementally()
        {
            string strUrl = NewSite();
            SaveTags(strUrl);
            // the administrator removes bob and adds Dora on the site
            var objAdmin = Admin(strUrl);
            var objUsers = objAdmin.Web.Lists.GetByTitle("TimeCard Users");
            // bob's list item ID comes from the reporters dictionary filled when SaveTags saved
            // the settings.
            objUsers.GetItemById((int)TCStatic.objGlobalSettings.Reporters.DicList["bob"].ID).DeleteObject();
            var objDora = objUsers.AddItem(new ListItemCreationInformation());
            objDora["Title"] = "Dora";
            objDora.Update();
            objAdmin.ExecuteQuery();
            // Re-reading merges the site's changes: bob is dropped and Dora added, while Carl
            // stays. Ordinal order puts uppercase first, so "ann" sorts after "Dora".
            TCStatic.objDataLayer.ReadSPGlobalSettings(TCStatic.objGlobalSettings);
            Assert.Equal(new[] { "Carl", "Dora", "ann" }, TCStatic.objGlobalSettings.Reporters.DicList.Keys.OrderBy(k => k, StringComparer.Ordinal));

            // ReadBack runs through TestHost.RunChild with the site URL, and only its console
            // output is checked.
            string strOut = TestHost.RunChild("SharePointTests.ReadBack", strUrl).Output;
            Assert.Contains("tags Client,Project Acme,Beta", strOut);
            // Dora and ann were given no rate, so both read back as 0.
            Assert.Contains("reporters Carl=12.5,Dora=0,ann=0", strOut);
        }

        static void ReadBack(string[] args)
        {
            Connect(args[0]);
            var objSettings = TCStatic.objGlobalSettings;
            // Prints all list captions, then only the first list's tag names.
            Console.WriteLine("tags " + string.Join(",", objSettings.TagCollections.Select(t => t.Caption)) + " " + string.Join(",", objSettings.TagCollections[0].Tags.Select(t => t.Name)));
            Console.WriteLine("reporters " + string.Join(",", objSettings.Reporters.DicList.Values.OrderBy(p => p.Name, StringComparer.Ordinal).Select(p => p.Name + "=" + p.HourlyRate)));
        }

        [Fact]
        public void PersonalSettingsAreKeptInTheUsersCalendarList()
        {
            string strUrl = NewSite();
            Connect(strUrl);
            TCStatic.objPersonalSettings.PersonalRate = "33";
            TCStatic.objPersonalSettings.SaveSettings();
            TCStatic.objPersonalSettings.PersonalRate = "44";
            // Saved twice with different rates; the single item found below shows the second save
            // updated the first.
            TCStatic.objPersonalSettings.SaveSettings();
            // A fresh object, so the rate must come from the site and not from memory.
            TCStatic.objPersonalSettings = new cPersonalSettings();
            TCStatic.LoadSPPersonalSettings();
            Assert.Equal("44", TCStatic.objPersonalSettings.PersonalRate);
            var colItems = new cSharePointHelper(Admin(strUrl)).GetListItems("TimeCard_ann", "");
            Assert.Equal(1, colItems.Count);
            Assert.Equal(ListId(strUrl, "TimeCard_ann"), TCStatic.objPersonalSettings.strListGUID);

            // a settings file that can't be written (a folder in its place) leaves the connection's password plain
            string strFile = TCStatic.GetPersonalSettingsPath();
            File.Delete(strFile);
            // A folder at the file's path makes writing the settings file fail.
            Directory.CreateDirectory(strFile);
            TCStatic.objPersonalSettings.objConInfo = TCStatic.objTCConInfo;
            TCStatic.objPersonalSettings.SaveSettings();
            Directory.Delete(strFile);
            // objTCConInfo is the same object assigned at 133, so this reads what that save left
            // in it.
            Assert.Equal("pw", TCStatic.objTCConInfo.DBPassword);
        }

        /// <summary>
        /// EndDate and Duration both follow from the minutes: 90 gives an end 90 minutes after
        /// start and Duration "90".
        /// </summary>
        static cTCAppointment App(string strSubject, DateTime dtStart, int intMinutes, params string[] arrTags) => new cTCAppointment
        {
            Subject = strSubject, Start = dtStart, EndDate = dtStart.AddMinutes(intMinutes), Duration = intMinutes.ToString(), Tags = arrTags,
            UserName = "ann", ReportedDate = new DateTime(2026, 3, 9), objExpenses = new cExpensesValues()
        };

        static DataTable Query(string strCon, string strSql)
        {
            // OleDb types are looked up by name in cDataLayer's assembly and created by
            // reflection; dynamic calls their members.
            var objAsm = typeof(cDataLayer).Assembly;
            dynamic objCon = Activator.CreateInstance(objAsm.GetType("System.Data.OleDb.OleDbConnection"), strCon);
            dynamic objAdapter = Activator.CreateInstance(objAsm.GetType("System.Data.OleDb.OleDbDataAdapter"), strSql, objCon);
            var objTable = new DataTable();
            // Fill opens and closes the connection itself.
            objAdapter.Fill(objTable);
            return objTable;
        }

        [Fact]
        public void ReportingWritesTheCalendarListAndReportsAndFillsTheStatisticsFile()
        {
            string strUrl = NewSite();
            SaveTags(strUrl);
            var objSingle = App("Design", new DateTime(2026, 3, 2, 9, 0, 0), 90, "Acme", "Alpha");
            objSingle.objExpenses.ExpenseValue1 = "7";
            objSingle.objExpenses.ExpenseValue2 = "taxi";
            // The daily series runs from 2 March at 8:00 to 6 March.
            var objSeries = App("Standup", new DateTime(2026, 3, 2, 8, 0, 0), 15, "Beta", "");
            objSeries.IsRecurring = true;
            objSeries.RecurranceState = Ol.OlRecurrenceState.olApptMaster;
            objSeries.RecurrenceType = Ol.OlRecurrenceType.olRecursDaily;
            objSeries.PatternStartDate = objSeries.Start;
            objSeries.PatternEndDate = new DateTime(2026, 3, 6);
            // a new changed occurrence whose series has no item ID yet is left out, the rest is saved
            var objOrphan = App("Orphan", new DateTime(2026, 3, 3, 9, 0, 0), 30, "Acme", "");
            objOrphan.IsRecurring = true;
            objOrphan.RecurranceState = Ol.OlRecurrenceState.olApptException;
            // The orphan comes first in the list, yet the other two are still saved, and the
            // orphan's ID stays 0.
            TCStatic.objDataLayer.AddEditSPApps(new List<cTCAppointment> { objOrphan, objSingle, objSeries }, true);
            Assert.True(objSingle.ID > 0 && objSeries.ID > 0 && objSeries.ID != objSingle.ID && objOrphan.ID == 0);
            long lngSingle = objSingle.ID;
            objSingle.Subject = "Design review";
            var objMoved = App("Standup late", new DateTime(2026, 3, 5, 9, 0, 0), 15, "Beta", "");
            objMoved.IsRecurring = true;
            objMoved.RecurranceState = Ol.OlRecurrenceState.olApptException;
            objMoved.RecMasterSeriesItemID = objSeries.ID;
            // SPRecurrenceID is the occurrence's original time, 5 March at 8:00, not its new 9:00
            // start.
            objMoved.SPRecurrenceID = new DateTime(2026, 3, 5, 8, 0, 0);
            // Deletes the 4 March occurrence of the series.
            objSeries.DeleteExeptions.Add(new cRecurringDeleteException { ActualOccuranceDate = new DateTime(2026, 3, 4, 8, 0, 0) });
            TCStatic.objDataLayer.AddEditSPApps(new List<cTCAppointment> { objSingle, objSeries, objMoved }, true);
            // The same ID after a second save means the item was updated, not added again.
            Assert.Equal(lngSingle, objSingle.ID);
            TCStatic.objDataLayer.AddEditSPApps(new List<cTCAppointment> { objSeries }, true); // sent again: the deletion is stored once

            // A "-" suffix keeps the deleted occurrence, whose subject is also "Standup", apart
            // from its series. ToDictionary would throw on a second "Standup-", which also shows
            // the deletion sent twice was stored once.
            var lstRead = TCStatic.objDataLayer.LoadTCSPAPPs("", true, out string strToken).ToDictionary(a => a.Subject + (a.IsDeleted ? "-" : ""));
            Assert.Equal(new[] { "Design review", "Standup", "Standup late", "Standup-" }, lstRead.Keys.OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal(new[] { "Acme", "Alpha" }, lstRead["Design review"].Tags);
            Assert.Equal(("90", "7"), (lstRead["Design review"].Duration, lstRead["Design review"].objExpenses.ExpenseValue1));
            Assert.Equal((Ol.OlRecurrenceType.olRecursDaily, 6), (lstRead["Standup"].RecurrenceType, lstRead["Standup"].PatternEndDate.Day));
            // The deleted occurrence points to its series and keeps day 4 as its recurrence date.
            Assert.Equal((objSeries.ID, 4), (lstRead["Standup-"].RecMasterSeriesItemID, lstRead["Standup-"].SPRecurrenceID.Day));
            // The moved occurrence shares the series' RecUID.
            Assert.Equal((objSeries.ID, lstRead["Standup"].RecUID), (lstRead["Standup late"].RecMasterSeriesItemID, lstRead["Standup late"].RecUID));

            var objReport = new cReportData { CurrentDate = new DateTime(2026, 3, 9), lstAppointments = new List<cTCAppointment> { objSingle, objSeries } };
            // JavaScriptSerializer writes "\/" inside dates; each is replaced by "\\/" before the
            // report is handed over.
            Assert.True(TCStatic.objDataLayer.AddAppsReports(new JavaScriptSerializer().Serialize(objReport).Replace("\\/", "\\\\/")));
            Assert.True(TCStatic.objDataLayer.DeleteSPAppointment(objMoved.ID));
            // A second delete of the same ID returns false.
            Assert.False(TCStatic.objDataLayer.DeleteSPAppointment(objMoved.ID));

            // TCStatistics: the local TimeCard.mdb filled from the Reports list, twice without doubles
            string strMdb = Path.Combine(TCStatic.GetTCAPPFolderPath(), "TimeCard.mdb");
            System.IO.File.Delete(strMdb);
            // A fresh file with only the reports table.
            new cCreateTCDatabase().CreateSPtblReports(strMdb);
            string strCon = cCommonFunctions.GetAccessConnectionString(strMdb);
            TCStatic.objDataLayer.GetAppsReports(strCon);
            // Run twice; the two rows asserted below show the second pass added nothing.
            TCStatic.objDataLayer.GetAppsReports(strCon);
            var objRows = Query(strCon, "select strSubject, intMeta1strName, intMeta2strName, ExpLabel1 from tblReports order by strSubject").Rows;
            Assert.Equal(2, objRows.Count);
            // Ordered by subject, "Design review" comes first, with tags Acme and Alpha and
            // expense 7.
            Assert.Equal(new object[] { "Design review", "Acme", "Alpha", "7" }, objRows[0].ItemArray);
            Assert.Equal("Beta", objRows[1]["intMeta1strName"]);
            // Expense column 1 held "7" and counts as numeric; column 2 held "taxi" and does not.
            Assert.True(TCStatic.objDataLayer.IsSPExpensesNumeric(1, strCon));
            Assert.False(TCStatic.objDataLayer.IsSPExpensesNumeric(2, strCon));
        }

        [Fact]
        public void AddinQueuesSynchRequestsAndMergesSiteChangesIntoOutlook()
        {
            // Leftover .txt files in the app folder are removed, so no stale request or answer is
            // read.
            foreach (string strFile in Directory.GetFiles(TCStatic.GetTCAPPFolderPath(), "*.txt")) File.Delete(strFile);
            string strUrl = NewSite();
            SaveTags(strUrl);
            TCStatic.CopyGlobalSettingstoPersonalSettings(true);
            TCStatic.objPersonalSettings.objConInfo = TCStatic.objTCConInfo;
            TCStatic.objPersonalSettings.SaveSettings();
            File.Delete(Path.Combine(TCStatic.GetTCAPPFolderPath(), TCConst.StartSynchCallback)); // written by this setup, not for the add-in
            // Each run gives the Outlook host a new folder under the temp path.
            Environment.SetEnvironmentVariable("TC_OUTLOOK_DIR", Path.Combine(Path.GetTempPath(), "ol" + Guid.NewGuid().ToString("N")));
            var objHost = new cOutlookHost();
            // the add-in starts a second after ExplorerActivate; its first backup request follows
            for (int i = 0; i < 100 && !File.Exists(SynchStatic.GetSPSynchCallBackPath()); i++) cOutlookHost.Pump(100);
            foreach (string strSubject in new[] { "Draft", "Kickoff" })
            {
                var objItem = (Ol._AppointmentItem)objHost.objApp.CreateItem(Ol.OlItemType.olAppointmentItem);
                objItem.Subject = strSubject;
                objItem.Body = "Agenda";
                objItem.Save();
            }
            cOutlookHost.Pump(500);

            // the synch program's part, one request at a time: at start the add-in asks for a backup (timSPSynch); the appointments
            // saved meanwhile wait in the queue until that is answered through SPAddinModuleCallback.txt
            var objStart = SynchStatic.ReadSPSynchCallBack();
            // The add-in's first request is a Backup with no appointments.
            Assert.Equal((cSPSynchPro.SynchType.Backup, null), (objStart.synchType, objStart.Apps));
            // Answered with every site appointment; strToken is kept for the incremental read
            // below.
            objStart.Apps = TCStatic.objDataLayer.LoadTCSPAPPs("", true, out string strToken);
            SynchStatic.CreateSPAddinCallBack(objStart);
            cOutlookHost.Pump(800);
            // a full answer without appointments still starts the next call
            var objDraft = SynchStatic.ReadSPSynchCallBack();
            // Only Draft is sent, while Kickoff waits until this request is answered.
            Assert.Equal("Draft", objDraft.Apps.Single().Subject);
            objDraft.Apps = new List<cTCAppointment>();
            objDraft.synchType = cSPSynchPro.SynchType.Full;
            SynchStatic.CreateSPAddinCallBack(objDraft);
            cOutlookHost.Pump(800);
            var objCall = SynchStatic.ReadSPSynchCallBack();
            Assert.Equal((cSPSynchPro.SynchType.CallSP, "Kickoff"), (objCall.synchType, objCall.Apps.Single().Subject));
            // AddEditSPApps returns the appointments with their site IDs, which are then used to
            // find and delete the item.
            objCall.Apps = TCStatic.objDataLayer.AddEditSPApps(objCall.Apps, true);
            objCall.synchType = cSPSynchPro.SynchType.Full;
            // RequireOLUpdate is false, since the answer carries no site change for Outlook.
            objCall.RequireOLUpdate = false;
            SynchStatic.CreateSPAddinCallBack(objCall);
            cOutlookHost.Pump(800);

            // a change made on the site is merged into the Outlook calendar
            var objAdmin = Admin(strUrl);
            var objSPItem = objAdmin.Web.Lists.GetByTitle("TimeCard_ann").GetItemById((int)objCall.Apps[0].ID);
            objSPItem["Title"] = "Kickoff moved";
            objSPItem.Update();
            objAdmin.ExecuteQuery();
            // Reading from the earlier token returns only changes since then, here just the
            // renamed Kickoff.
            var objBackup = new cSPSynchPro { synchType = cSPSynchPro.SynchType.Backup, Apps = TCStatic.objDataLayer.LoadTCSPAPPs(strToken, false, out strToken) };
            Assert.Equal(objCall.Apps[0].ID, objBackup.Apps.Single().ID);
            SynchStatic.CreateSPAddinCallBack(objBackup);
            cOutlookHost.Pump(800);
            Assert.Equal("Kickoff moved", objHost.Find("Kickoff").Subject);
            // The add-in has consumed the answer file.
            Assert.False(File.Exists(SynchStatic.GetSPAddinCallBackPath()));

            // deleting it in Outlook queues a deletion for the site
            objHost.Find("Kickoff").Delete();
            cOutlookHost.Pump(500);
            var objDelete = SynchStatic.ReadSPSynchCallBack();
            // The deletion request carries the site ID assigned at 254.
            Assert.Equal((cSPSynchPro.SynchType.Deletion, objCall.Apps[0].ID), (objDelete.synchType, objDelete.Apps.Single().ID));
            Assert.True(TCStatic.objDataLayer.DeleteSPAppointment(objDelete.Apps[0].ID));
            // Closes the Outlook host started at 226.
            objHost.Shutdown();
        }
    }
}
