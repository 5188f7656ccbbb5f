/*
 * Runs TCReporting's frmMain and the TCClientTool add-in in this process, both loaded from the
 * build output, on one Outlook calendar, and calls the form's public methods as its report page
 * does. Setup deletes the settings files in the TC app folder, builds a store with Client, Project
 * and Task lists, saves global and personal settings, and points TC_OUTLOOK_DIR at a new folder.
 * Start connects the add-in and raises its explorer activate event, waits for its startup, then
 * shows the form and pumps messages until the page has its first week. A test then calls
 * LoadAppointments, SaveAppReports with an action name, or SetTagValue, and pumps until the
 * database, the calendar or the Excel file shows the result. The add-in and the form live in
 * static fields, so Stop at the start of each setup ends the previous pair, and Dispose stops the
 * dialog answering.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using bs365;
using Microsoft.Office.Interop.Outlook;
using TCCommonCode;
using TCCommonCode.ReportingClasses;
using Xunit;

namespace TimeCard.Tests
{
    // TCReporting.exe: frmMain's public methods called as TCReport.html calls them, with the add-in (TCClientTool.AddinModule)
    // running in this process on the same stand-in calendar and answering the file protocol in the TC app folder.
    public class ReportingTests : IDisposable
    {
        /// <summary>
        /// The local list separator, used both to join categories on new items and to build
        /// expected Categories strings.
        /// </summary>
        static string Sep => cCommonFunctions.GetLocalListSaprator();
        /// <summary>
        /// The Windows user name serves as the reporter in the settings and as the user passed to
        /// the form.
        /// </summary>
        static string User => Environment.UserName;

        /// <summary>
        /// xUnit disposes each test's instance after the test, so the dialog answers registered in
        /// Setup stop there.
        /// </summary>
        public void Dispose() => TestHost.StopAnswering();

        // A store with Client (Acme 10, Beta 20), Project, Task; the user as reporter; cost on the client tag;
        // expenses on; the settings files in the TC app folder as the settings programs leave them; a fresh calendar.
        static void Setup(bool blnPlanning)
        {
            // the user answers Yes to "report these?" and "another week?", OK to "appointments created"
            TestHost.AnswerDialogs("Yes"); TestHost.AnswerDialogs("OK");
            Stop();
            // Each setup uses a unique folder name under the temp path for the calendar.
            Environment.SetEnvironmentVariable("TC_OUTLOOK_DIR", Path.Combine(Path.GetTempPath(), "tcol" + Guid.NewGuid().ToString("N")));
            // Deletes every settings text file in the TC app folder so that only the files saved
            // below are present.
            foreach (string strFile in Directory.GetFiles(TCStatic.GetTCAPPFolderPath(), "*.txt")) File.Delete(strFile);
            var objClient = CommonCodeTests.TagList("Client");
            objClient.AddTag("Acme", "", 10, 0, "", true);
            // The client tag rates (10 and 20) are what costs are worked out from, because the
            // cost carrier is set to the first tag below.
            objClient.AddTag("Beta", "", 20, 0, "", true);
            AccessStoreTests.CreateAccessStore(objClient, CommonCodeTests.TagList("Project", "Alpha", "Omega"), CommonCodeTests.TagList("Task", "Build", "Test"));
            // The reporter's rate of 50 is stored but does not appear in the expected costs, which
            // follow the client tag rates.
            TCStatic.objGlobalSettings.Reporters.DicList.Add(User, new cPerson { Name = User, HourlyRate = "50" });
            TCStatic.objGlobalSettings.CostCarrier = TCStatic.enCostCarrier.Tag1;
            TCStatic.objGlobalSettings.objOtherSettings.SetValue("EnablePlanningInformation", blnPlanning ? "1" : "0");
            TCStatic.objGlobalSettings.SaveSettings();
            // The personal settings share the global connection and tag lists, turn expenses on,
            // and name the two expense fields Taxi and Note.
            TCStatic.objPersonalSettings = new cPersonalSettings { objConInfo = TCStatic.objGlobalSettings.objConInfo, TagCollections = TCStatic.objGlobalSettings.TagCollections, ExpenseEnable = true, ExpenseLabel1 = "Taxi", ExpenseLabel2 = "Note" };
            TCStatic.objPersonalSettings.SaveSettings();
            cCommonFunctions.OutlookApp = new Microsoft.Office.Interop.Outlook.Application();
            // The root folder is reset to null together with the new Outlook application object.
            TCStatic.oufRootFolder = null;
        }

        static _AppointmentItem AddApp(string strSubject, DateTime dtStart, double dblHours, string strTags, string strExp1 = "", string strExp2 = "")
        {
            var objItem = (_AppointmentItem)cCommonFunctions.OutlookApp.CreateItem(OlItemType.olAppointmentItem);
            objItem.Subject = strSubject;
            objItem.Start = dtStart;
            objItem.End = dtStart.AddHours(dblHours);
            // Tags are given comma-separated for readability and stored with the local separator.
            objItem.Categories = strTags.Replace(",", Sep);
            // The expense values are written onto the item before it is saved.
            new cExpensesValues { ExpenseValue1 = strExp1, ExpenseValue2 = strExp2 }.SetExpensesValue(objItem);
            objItem.Save();
            return objItem;
        }

        // The week of three tagged appointments (days before today, so in the list view's week), one of last month.
        static void AddWeek()
        {
            // All times are 9:00; the three week items fall 1 to 3 days before today, inside the
            // list view's week that starts seven days back, while the item 20 days back falls
            // outside it.
            DateTime dtDay = DateTime.Today.AddHours(9);
            AddApp("Design", dtDay.AddDays(-1), 1.5, "Acme,Alpha,Build", "12", "abc");
            AddApp("Review", dtDay.AddDays(-2), 2, "Beta,Omega,Test", "", "5");
            AddApp("Coding", dtDay.AddDays(-3), 3, "Acme,Omega,Build", "8", "");
            AddApp("Old", dtDay.AddDays(-20), 1, "Beta,Alpha,Test");
        }

        /// <summary>
        /// Pumps the message loop every 20 ms until the condition holds or the time runs out, and
        /// returns the condition's final value for the caller to assert.
        /// </summary>
        static bool PumpUntil(Func<bool> objDone, int intMs = 30000)
        {
            var objWatch = Stopwatch.StartNew();
            while (!objDone() && objWatch.ElapsedMilliseconds < intMs) { System.Windows.Forms.Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            return objDone();
        }

        // Starts the add-in as Outlook does (host connect, explorer activate) and TCReporting's form as its Main does.
        static dynamic objAddin;
        static Form objForm;

        // Ends the previous test's add-in and form, so their timers no longer answer the folder.
        static void Stop()
        {
            // The form is closed before the add-in is shut down, and both fields are cleared so
            // the next Start begins from nothing.
            if (objForm != null) { objForm.Close(); objForm.Dispose(); objForm = null; }
            if (objAddin != null) { objAddin.BeginShutdown(); objAddin.Dispose(); objAddin = null; }
        }

        static dynamic Start()
        {
            // The add-in module is created from TCClientTool.dll and connected to the same Outlook
            // application the tests use.
            objAddin = Activator.CreateInstance(Assembly.LoadFrom(TestHost.BinPath("TCClientTool.dll")).GetType("TCClientTool.AddinModule"));
            objAddin.ConnectToHost(cCommonFunctions.OutlookApp);
            foreach (object objComp in objAddin.GetContainer().Components)
                if (objComp.GetType().Name == "ADXOutlookAppEvents") ((dynamic)objComp).RaiseExplorerActivate(cCommonFunctions.OutlookApp.ActiveExplorer());
            // Pumps for 1.5 seconds with no condition, which is only a wait.
            PumpUntil(() => false, 1500); // the add-in's startup tick, as Outlook runs before TCReporting starts
            // frmMain is constructed with the user name, as TCReporting's Main passes it.
            objForm = (Form)Activator.CreateInstance(Assembly.LoadFrom(TestHost.BinPath("TCReporting.exe")).GetType("TCReportingLoader.Forms.frmMain"), User);
            objForm.Show();
            // the first load is done when the form shows the page (navigated in the worker's completion)
            Assert.True(PumpUntil(() => objForm.Controls["webReporting"].Visible && !string.IsNullOrEmpty((string)((dynamic)objForm).LoadAppointments())));
            return objForm;
        }

        /// <summary>
        /// Parses the page's current week JSON into a cReportData object.
        /// </summary>
        static cReportData Week(object objForm) => TCReportingStatic.GetReportingObjectfromJson((string)((dynamic)objForm).LoadAppointments());

        static string Json(object obj) => new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(obj);

        /// <summary>
        /// Runs a query against the store through the shared data layer and returns the rows.
        /// </summary>
        static System.Data.DataTable Rows(string strSql) => TCStatic.objDataLayer.GetDataTable(strSql);

        [Fact]
        public void StartLoadsSettingsAndTheWeeksAppointmentsWithTagsHoursAndExpenses()
        {
            Setup(false);
            AddWeek();
            dynamic objForm = Start();
            Assert.Contains("Acme", (string)objForm.LoadCommonSetting());
            Assert.Contains("Taxi", (string)objForm.LoadPersonalSetting());
            Assert.Equal(User, (string)objForm.LoadReportOnBehalfUser());
            cReportData objWeek = Week((object)objForm);
            // In list view the week starts seven days before today.
            Assert.Equal(DateTime.Today.AddDays(-7), objWeek.StartDate);
            var objDesign = objWeek.lstAppointments.Single(a => a.Subject == "Design");
            Assert.Equal(new[] { "Acme", "Alpha", "Build" }, objDesign.Tags);
            // The item's 1.5 hours are read back as its decimal duration.
            Assert.Equal(1.5m, objDesign.getDecimalDuration());
            Assert.Equal("12", objDesign.objExpenses.ExpenseValue1);
            // Only the three items inside the week are listed; the item 20 days back is not.
            Assert.Equal(new[] { "Coding", "Design", "Review" }, objWeek.lstAppointments.Select(a => a.Subject).OrderBy(s => s));
        }

        [Fact]
        public void SetTagValueChangesTheAppointmentsTagInTheCalendar()
        {
            Setup(false);
            var objItem = AddApp("Design", DateTime.Today.AddDays(-1).AddHours(9), 1.5, "Acme,Alpha,Build");
            objItem.Body = "Agenda and notes";
            objItem.Save();
            dynamic objForm = Start();
            // Index 1 is the second tag slot, so only the project tag changes and the other two
            // keep their places in Categories.
            objForm.SetTagValue(objItem.EntryID, 1, "Omega");
            var objRead = (_AppointmentItem)cCommonFunctions.OutlookApp.Session.GetItemFromID(objItem.EntryID);
            Assert.Equal("Acme" + Sep + "Omega" + Sep + "Build", objRead.Categories);
            // The body is unchanged after the tag is set.
            Assert.Equal("Agenda and notes", objRead.Body);
        }

        [Fact]
        public void ReportingGoesThroughTheAddinIntoTheDatabaseAndMarksItemsPosted()
        {
            Setup(true);
            AddWeek();
            // A planned item three days ahead is in the future; with planning on it goes to
            // tblPlanning, not to tblReports.
            AddApp("Plan", DateTime.Today.AddDays(3).AddHours(9), 4, "Beta,Alpha,Test");
            dynamic objForm = Start();
            // The GetSettings action reports the week JSON the page holds, on behalf of the user.
            objForm.SaveAppReports("GetSettings", (string)objForm.LoadAppointments(), User);
            Assert.True(PumpUntil(() => Rows("select * from tblReports").Rows.Count == 3));
            var tblReports = Rows("select r.numHours, r.curCost, m.strName from tblReports r inner join tblMeta1 m on r.intMeta1ID = m.intMeta1ID order by r.numHours");
            // Each cost is hours times the client tag's rate: 1.5 × 10 = 15, 2 × 20 = 40, 3 × 10 =
            // 30, ordered by hours.
            Assert.Equal(new[] { "1.5 Acme 15", "2 Beta 40", "3 Acme 30" },
                tblReports.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToDecimal(r[0]) + " " + r[2] + " " + Convert.ToDecimal(r[1])));
            Assert.Equal(3, Rows("select * from tblExpenses").Rows.Count);
            Assert.Equal(1, Rows("select * from tblPlanning").Rows.Count);
            // items read back from the calendar as posted
            cReportData objReloaded = TCReportingStatic.GetReportingObjectfromJson(TCReportingStatic.GetReportAppointmentsJson(false, DateTime.Today.AddDays(-7), DateTime.Today, TCReportingStatic.AppointmentTagFilter.All));
            Assert.Equal(3, objReloaded.lstAppointments.Count);
            Assert.All(objReloaded.lstAppointments, a => Assert.Equal(DateTime.Today.ToShortDateString(), a.Posted));
        }

        // A daily meeting twice in the week (one EntryID for both occurrences; recurring items shown), then an appointment with notes.
        static (_AppointmentItem, _AppointmentItem) AddMeetingAndNotes()
        {
            // Recurring items are set to be shown, so each occurrence is listed separately.
            TCStatic.objPersonalSettings.FilterRecurring = false;
            TCStatic.objPersonalSettings.SaveSettings();
            DateTime dtDay = DateTime.Today.AddHours(9);
            var objSeries = AddApp("Standup", dtDay.AddDays(-3), 0.5, "Acme,Alpha,Build");
            RecurrencePattern objPattern = objSeries.GetRecurrencePattern();
            objPattern.RecurrenceType = OlRecurrenceType.olRecursDaily;
            // A daily series ending one day after its start gives two occurrences inside the week.
            objPattern.PatternEndDate = dtDay.AddDays(-2);
            objSeries.Save();
            var objItem = AddApp("Design", dtDay.AddDays(-1), 1.5, "Acme,Alpha,Build");
            objItem.Body = "Agenda";
            objItem.Save();
            return (objSeries, objItem);
        }

        [Fact]
        public void NotesAreReportedForAppointmentsAfterARecurringMeetingsOccurrences()
        {
            Setup(false);
            AddMeetingAndNotes();
            dynamic objForm = Start();
            objForm.SaveAppReports("GetSettings", (string)objForm.LoadAppointments(), User);
            // Three rows: the two meeting occurrences and the appointment with notes.
            Assert.True(PumpUntil(() => Rows("select * from tblReports").Rows.Count == 3));
            // The notes are stored in strBody for the appointment listed after the occurrences.
            Assert.Equal("Agenda", Rows("select strBody from tblReports where strSubject = 'Design'").Rows[0][0].ToString());
        }

        // Marking the calendar after a SharePoint report: an occurrence deleted from the calendar meanwhile is passed over.
        [Fact]
        public void CalendarMarkingGoesOnPastAnOccurrenceNoLongerInTheCalendar()
        {
            Setup(false);
            var (objSeries, objItem) = AddMeetingAndNotes();
            DateTime dtGone = DateTime.Today.AddDays(-3).AddHours(9);
            // The first occurrence is deleted before marking, while the list below still describes
            // it.
            objSeries.GetRecurrencePattern().GetOccurrence(dtGone).Delete();
            var objDesign = new cTCAppointment { EntryID = objItem.EntryID };
            // Describes the deleted occurrence by the series EntryID, its occurrence state and its
            // start, as a SharePoint report would return it.
            var objGone = new cTCAppointment { EntryID = objSeries.EntryID, IsRecurring = true, RecurranceState = OlRecurrenceState.olApptOccurrence, SPRecurrenceID = dtGone, Start = dtGone };
            var objForm = Activator.CreateInstance(Assembly.LoadFrom(TestHost.BinPath("TCReporting.exe")).GetType("TCReportingLoader.Forms.frmMain"), User);
            // The private marking method is called on a form that is constructed but not shown,
            // with the deleted occurrence placed before the other appointment.
            objForm.GetType().GetMethod("UpdatePostedinOLforSP", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(objForm, new object[] { new List<cTCAppointment> { objGone, objDesign } });
            var objRead = (_AppointmentItem)cCommonFunctions.OutlookApp.Session.GetItemFromID(objDesign.EntryID);
            // The appointment after the deleted occurrence is still marked: its billing
            // information starts with today's date.
            Assert.StartsWith(DateTime.Today.ToString("yyyy-MM-dd"), objRead.BillingInformation);
        }

        // The user's row below the report (columns A and L) stays where it is when a one-appointment week with notes is exported again.
        [Fact]
        public void ExcelExportAgainReplacesItsOwnBlockOnly()
        {
            Setup(false);
            // IncludeBodyEE adds the notes to each exported row.
            TCStatic.objPersonalSettings.IncludeBodyEE = true;
            TCStatic.objPersonalSettings.SaveSettings();
            var objItem = AddApp("Design", DateTime.Today.AddDays(-1).AddHours(9), 1.5, "Acme,Alpha,Build");
            objItem.Body = "Agenda";
            objItem.Save();
            dynamic objForm = Start();
            // Both Excel tests export to TimeCardReport.xlsx under My TimeCards in the Documents
            // folder, and each deletes any earlier file first.
            string strFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My TimeCards", "TimeCardReport.xlsx");
            if (File.Exists(strFile)) File.Delete(strFile);
            string strWeek = (string)objForm.LoadAppointments(), strBefore = "";
            // Starts the export, waits until the file exists and its text differs from the last
            // export, then keeps that text for the next comparison.
            Func<string, string[]> Export = strJson =>
            {
                objForm.SaveAppReports("ExcelExport", strJson, User);
                Assert.True(PumpUntil(() => File.Exists(strFile) && File.ReadAllText(strFile) != strBefore));
                strBefore = File.ReadAllText(strFile);
                return File.ReadAllLines(strFile);
            };
            string[] arrLines = Export(strWeek);
            // The row for the appointment ends with its hours, 1.5, and then its notes.
            Assert.Contains(arrLines, l => l.StartsWith("Design\t") && l.EndsWith("\t1.5\tAgenda"));
            // the user types a row just below the report's block
            int intRow = int.Parse(arrLines.Single(l => l.StartsWith("#name\tTCWG")).Split('$').Last()) + 1;
            // Excel is started through its interop assembly by name and used late-bound to type
            // into the exported workbook.
            dynamic objXl = Activator.CreateInstance(Assembly.LoadFrom(TestHost.BinPath("Microsoft.Office.Interop.Excel.dll")).GetType("Microsoft.Office.Interop.Excel.Application"));
            dynamic objBook = objXl.Workbooks.Open(strFile);
            objBook.Worksheets[1].Range["A" + intRow].Formula = "Keep";
            objBook.Worksheets[1].Range["L" + intRow].Formula = "Mine";
            objBook.Save();
            arrLines = Export(strWeek);
            // A and L are twelve columns apart, so eleven tabs separate the two typed values when
            // the row is read back.
            Assert.Equal("Keep" + new string('\t', 11) + "Mine", arrLines[intRow]);
            // an empty week exported in between leaves it there too
            cReportData objEmpty = Week((object)objForm);
            objEmpty.lstAppointments.Clear();
            // An empty week is exported between the two full ones, and the typed row must survive
            // that as well.
            Export(Json(objEmpty));
            Assert.Equal("Keep" + new string('\t', 11) + "Mine", Export(strWeek)[intRow]);
        }

        [Fact]
        public void PostedRowsAndRowsWithoutPostedTextAreNotReportedAgain()
        {
            Setup(false);
            AddWeek();
            dynamic objForm = Start();
            cReportData objWeek = Week((object)objForm);
            // Row 0 loses its posted text and row 1 is marked posted today; only row 2 keeps the
            // text it was loaded with.
            objWeek.lstAppointments[0].Posted = "";
            objWeek.lstAppointments[1].Posted = DateTime.Today.ToShortDateString();
            var lstApps = objWeek.lstAppointments;
            // The on-behalf user is set directly, because this call goes straight to
            // TCReportingStatic rather than through the form.
            TCReportingStatic.ReportonBehalfUser = User;
            TCReportingStatic.ReportAppointments(ref lstApps, (Form)objForm);
            Assert.Equal(1, Rows("select * from tblReports").Rows.Count);
            // The one reported row is the third appointment.
            Assert.Equal(lstApps[2].Subject, Rows("select strSubject from tblReports").Rows[0][0].ToString());
        }

        [Fact]
        public void ExcelExportWritesTheWeekSortedAndSubtotalledWithNumericExpensesOnly()
        {
            Setup(false);
            AddWeek();
            dynamic objForm = Start();
            string strFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My TimeCards", "TimeCardReport.xlsx");
            if (File.Exists(strFile)) File.Delete(strFile);
            objForm.SaveAppReports("ExcelExport", (string)objForm.LoadAppointments(), User);
            Assert.True(PumpUntil(() => File.Exists(strFile)));
            string[] arrLines = File.ReadAllLines(strFile);
            string strText = string.Join("\n", arrLines);
            // The rows are grouped by client, so the two items of the first client come before the
            // item of the second.
            Assert.True(strText.IndexOf("Coding") < strText.IndexOf("Review") && strText.IndexOf("Design") < strText.IndexOf("Review"), strText);
            // Columns run subject, the three tags, then the expense values and, last, the hours.
            Assert.Contains(arrLines, l => l.StartsWith("Design\tAcme\tAlpha\tBuild\t") && l.Contains("\t12\tabc\t") && l.EndsWith("\t1.5"));
            // Acme's group: taxi (F) and hours (K) totalled; the note column (G) holds "abc", so it is not
            string strAcme = arrLines.First(l => l.Contains("Acme Total"));
            Assert.Contains("=SUBTOTAL(9,F", strAcme);
            Assert.Contains("=SUBTOTAL(9,K", strAcme);
            Assert.DoesNotContain("(9,G", strAcme);
            // A grand total line follows the client subtotals.
            Assert.Contains(arrLines, l => l.Contains("Grand Total"));
        }

        [Fact]
        public void GridAndWeekChangesReloadTheAppointments()
        {
            Setup(false);
            AddWeek();
            dynamic objForm = Start();
            // the page moves a week back
            cReportData objWeek = Week((object)objForm);
            // The page's week is moved 14 days back, which covers the item 20 days before today.
            objWeek.StartDate = objWeek.StartDate.AddDays(-14);
            objWeek.EndDate = objWeek.EndDate.AddDays(-14);
            objForm.SaveAppReports("GetNewUpdatedSettings", Json(objWeek), User);
            Assert.True(PumpUntil(() => Week((object)objForm).lstAppointments.Any(a => a.Subject == "Old")));
            // a grid entry without an Outlook item becomes an appointment in the calendar
            objWeek = Week((object)objForm);
            // The grid entry has no EntryID, only a start, an end, a duration and three tags.
            var objGrid = new cTCAppointment { Start = objWeek.StartDate.AddDays(1), EndDate = objWeek.StartDate.AddDays(1).AddHours(2), Duration = "2", Tags = new[] { "Acme", "Omega", "Test" } };
            objGrid.Categories = string.Join(Sep, objGrid.Tags);
            // The weekday is sent as the day-of-week number.
            objGrid.WeekdayName = ((int)objGrid.Start.DayOfWeek).ToString();
            objWeek.lstAppointments = new List<cTCAppointment> { objGrid };
            objForm.SaveAppReports("GetGridViewSettings", Json(objWeek), User);
            // The new calendar item takes its first tag as its subject and keeps its 2 hours.
            Assert.Contains(Week((object)objForm).lstAppointments, a => a.Subject == "Acme" && a.getDecimalDuration() == 2m);
        }

        [Fact]
        public void HtmlCancelSavesPersonalSettingsAndEndsTheProgram()
        {
            var (intExit, strOut) = TestHost.RunChild("ReportingTests.CancelChild");
            Assert.Equal(0, intExit);
            Assert.DoesNotContain("still running", strOut);
            // The week sent before cancelling had IsGridView set, which appears as StartGrid in
            // the personal settings file, read as Unicode.
            Assert.Contains("\"StartGrid\":true", File.ReadAllText(Path.Combine(TCStatic.GetTCAPPFolderPath(), "TCPersonalSettings.txt"), System.Text.Encoding.Unicode));
        }

        static void CancelChild(string[] args)
        {
            Setup(false);
            dynamic objForm = Start();
            cReportData objWeek = Week((object)objForm);
            objWeek.IsGridView = true;
            objForm.SaveAppReports("GetNewUpdatedSettings", Json(objWeek), User);
            objForm.HtmlCancel();
            Console.WriteLine("still running");
        }

        [Fact]
        public void ReportingWeekEndsTodayInListViewAndBeforeOutlooksFirstDayInGridView()
        {
            // StartGrid false is the list view, where the week ends at 23:59 today and starts
            // seven days earlier.
            TCStatic.objPersonalSettings = new cPersonalSettings { StartGrid = false };
            DateTime dtEnd = TCReportingStatic.GetReportingEndDate(2);
            Assert.Equal(DateTime.Today.AddHours(23).AddMinutes(59), dtEnd);
            Assert.Equal(DateTime.Today.AddDays(-7), TCReportingStatic.GetReportingStartDate(dtEnd));
            TCStatic.objPersonalSettings.StartGrid = true;
            // For each first-day setting from 1 to 7, the grid week ends the day before that
            // weekday (7 % 7 gives Sunday) and starts six days before the end's date.
            for (int intDay = 1; intDay <= 7; intDay++)
            {
                dtEnd = TCReportingStatic.GetReportingEndDate(intDay);
                DateTime dtStart = TCReportingStatic.GetReportingStartDate(dtEnd);
                Assert.Equal(dtEnd.Date.AddDays(-6), dtStart);
                Assert.Equal((DayOfWeek)(intDay % 7), dtEnd.AddDays(1).DayOfWeek);
                // The end also lies in the past, within the last eight days.
                Assert.True(dtEnd < DateTime.Now && dtEnd > DateTime.Now.AddDays(-8));
            }
        }

        [Fact]
        public void BlankTaggedAppointmentsAreLeftOutOnlyWhenAskedFor()
        {
            Setup(false);
            TCStatic.SetupLanguage();
            AddApp("Tagged", DateTime.Today.AddHours(8), 1, "Acme,Alpha,Build");
            AddApp("Blank", DateTime.Today.AddHours(10), 1, "");
            // The root folder is set to the default calendar, because these calls bypass Start.
            TCStatic.oufRootFolder = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
            Func<bool, string[]> Subjects = bln => TCReportingStatic.GetReportingObjectfromJson(TCReportingStatic.GetReportAppointmentsJson(bln, DateTime.Today, DateTime.Today, TCReportingStatic.AppointmentTagFilter.All)).lstAppointments.Select(a => a.Subject).OrderBy(s => s).ToArray();
            // With false, both of today's items are listed; with true, the one with no tags is
            // left out.
            Assert.Equal(new[] { "Blank", "Tagged" }, Subjects(false));
            Assert.Equal(new[] { "Tagged" }, Subjects(true));
        }
    }
}
