/*
 * Tests the TCStatistics program end to end. Each fact builds a fresh Access store with tag lists,
 * two persons and reports through StoreWithReports. It then runs the program in a mono child
 * process via TestHost and reads the saved workbook back as tab-separated text through Rows and
 * Data. The workbook path is shared state: StoreWithReports deletes it, so each fact starts
 * without one, while later runs inside a fact see the file earlier runs left. Dialog paths run in
 * a child started with RunChild, and its answered message texts come back in the output;
 * getSelectCommand is reached by reflection on a form loaded from the program's assembly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using bs365;
using TCCommonCode;
using Xunit;

namespace TimeCard.Tests
{
    // TCStatistics.exe: the statistics workbook, one person's workbook, and the Outlook categories.
    public class StatisticsTests
    {
        /// <summary>
        /// Every fact in this class reads, rewrites or deletes this one file under the user's
        /// Personal folder.
        /// </summary>
        static string Workbook => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My TimeCards", "TimeCardStatistics.xlsx");

        // A fresh store with the lists, persons Ann and Bob, and one report per (person, subject, tags...);
        // the settings file is where the programs load it.
        static void StoreWithReports(cTagList[] lists, params string[][] reports)
        {
            AccessStoreTests.CreateAccessStore(lists);
            var objSettings = TCStatic.objGlobalSettings;
            foreach (string strName in new[] { "Ann", "Bob" })
                objSettings.Reporters.DicList.Add(strName, new cPerson { Name = strName, Category = "Dev", HourlyRate = "50" });
            // Saved before any report is made, because the child processes load settings from the
            // file and must find both persons there.
            objSettings.SaveSettings();
            objSettings.SetupDBObjects("");
            // The personal settings are given the global TagCollections, so the personal tags are
            // the global lists.
            TCStatic.objPersonalSettings = new cPersonalSettings { TagCollections = objSettings.TagCollections };
            // i gives each report its own day: report n runs on day 2 + n of the month, from 9:00
            // to 11:00 with Duration 2. i is incremented only inside EndDate's expression, after
            // Start has used it.
            int i = 0;
            foreach (string[] r in reports)
            {
                // Fields after person and subject become the tags, in list order; r[0] picks the
                // reporter by name, so it has to be Ann or Bob.
                var objApp = new cTCAppointment { Subject = r[1], Start = new DateTime(2026, 3, 2 + i, 9, 0, 0), EndDate = new DateTime(2026, 3, 2 + i++, 11, 0, 0), Duration = "2", Tags = r.Skip(2).ToArray() };
                TCStatic.objDataLayer.ReportAppointment(ref objApp, objSettings.Reporters.GetPersonObject(r[0]));
            }
            // Deleted last, so the first run of TCStatistics.exe in each fact builds its workbook
            // from nothing instead of refreshing one left by another fact.
            File.Delete(Workbook);
        }

        /// <summary>
        /// Two captioned lists, so each report row carries a Client tag as r[2] and a Project tag
        /// as r[3].
        /// </summary>
        static cTagList[] ClientProject() => new[] { CommonCodeTests.TagList("Client", "Acme", "Beta"), CommonCodeTests.TagList("Project", "Alpha", "Omega") };

        // The rows of a sheet of the saved workbook (tab-separated text, "#" lines are definitions).
        static List<string[]> Rows(string strSheet)
        {
            string[] arrLines = File.ReadAllLines(Workbook);
            // Takes the lines after "#sheet name" up to the next "#" line and splits each on tabs.
            // An unknown sheet name gives an empty list, because SkipWhile consumes every line.
            return arrLines.SkipWhile(l => l != "#sheet " + strSheet).Skip(1).TakeWhile(l => !l.StartsWith("#")).Select(l => l.Split('\t')).ToList();
        }

        // Data rows as "column=value" maps.
        static List<Dictionary<string, string>> Data()
        {
            var lstRows = Rows("TCData");
            // Row 0 of TCData is the header, and Zip pairs each header with the value in the same
            // column. A row shorter than the header simply gets fewer keys, while a repeated
            // header name would make ToDictionary throw.
            return lstRows.Skip(1).Select(r => lstRows[0].Zip(r, (h, v) => new { h, v }).ToDictionary(x => x.h, x => x.v)).ToList();
        }

        /// <summary>
        /// Example: Ann's Design report tagged Acme and Alpha reads "Ann:Acme/Alpha/Design"; user
        /// name and subject are looked up by their language captions.
        /// </summary>
        static string Person(Dictionary<string, string> r) => r[TCStatic.objLang.LNGUSERNAME] + ":" + r["Client"] + "/" + r["Project"] + "/" + r[TCStatic.objLang.LNGSUBJECT];

        [Fact]
        public void FullReportBuildsWorkbookThenRefreshesIt()
        {
            StoreWithReports(ClientProject(), new[] { "Ann", "Design", "Acme", "Alpha" }, new[] { "Bob", "Build", "Beta", "Omega" });
            // No argument, so the run covers every person; both Ann's and Bob's rows must then
            // appear.
            Assert.Equal(0, TestHost.Run(TestHost.BinPath("TCStatistics.exe")).ExitCode);

            Assert.Equal(new[] { "Ann:Acme/Alpha/Design", "Bob:Beta/Omega/Build" }, Data().Select(Person).OrderBy(s => s));
            string strText = File.ReadAllText(Workbook);
            // The trailing "\n" keeps a name like T1 from matching inside a longer sheet name.
            foreach (string strSheet in new[] { "Home", "T1", "T2", "T3", "T4", "T5", "T6", "TCData" }) Assert.Contains("#sheet " + strSheet + "\n", strText);
            Assert.Contains(Rows("Home"), r => r.Contains("Cost per Project"));
            // A #link record ties cell $F$8 to cell A1 of sheet T4.
            Assert.Contains("#link\t$F$8\t'T4'!A1", strText);
            // the pivot definitions name the captioned tag fields as row fields (orientation 1)
            Assert.Contains("#field\tClient\tClient\t1\t", strText);
            Assert.Contains("#field\tProject\tProject\t1\t", strText);

            // a second run refreshes the saved report: new rows come in, the user's own caption stays
            File.WriteAllText(Workbook, strText.Replace("Cost per Client ", "My costs"));
            // Tagged Beta then Alpha, so the row reads Client Beta and Project Alpha:
            // "Ann:Beta/Alpha/Test".
            var objApp = new cTCAppointment { Subject = "Test", Start = new DateTime(2026, 4, 1, 9, 0, 0), EndDate = new DateTime(2026, 4, 1, 10, 0, 0), Duration = "1", Tags = new[] { "Beta", "Alpha" } };
            TCStatic.objDataLayer.ReportAppointment(ref objApp, TCStatic.objGlobalSettings.Reporters.GetPersonObject("Ann"));
            Assert.Equal(0, TestHost.Run(TestHost.BinPath("TCStatistics.exe")).ExitCode);
            Assert.Contains("Ann:Beta/Alpha/Test", Data().Select(Person));
            // Two rows from the first run plus the new one, so the refresh neither drops nor
            // duplicates rows.
            Assert.Equal(3, Data().Count);
            Assert.Contains("\tMy costs\t", File.ReadAllText(Workbook));

            // after a tag list's caption changes, the next run builds a new workbook for the new caption
            TCStatic.objGlobalSettings.TagCollections[1].Caption = "Phase";
            TCStatic.objGlobalSettings.SaveSettings();
            Assert.Equal(0, TestHost.Run(TestHost.BinPath("TCStatistics.exe")).ExitCode);
            // "Cost per Phase" on Home shows a new workbook was built rather than the one with the
            // Project field being refreshed.
            Assert.Contains(Rows("Home"), r => r.Contains("Cost per Phase"));
            Assert.Contains("#field\tPhase\tPhase\t1\t", File.ReadAllText(Workbook));
        }

        [Fact]
        public void OnePersonsReportHoldsOnlyHisRows()
        {
            StoreWithReports(ClientProject(), new[] { "Ann", "Design", "Acme", "Alpha" }, new[] { "Bob", "Build", "Beta", "Omega" }, new[] { "Bob", "Ship", "Acme", "Omega" });
            // Bob has two reports and Ann one; the "Bob" argument limits TCData to Bob's two rows,
            // sorted because row order isn't checked.
            Assert.Equal(0, TestHost.Run(TestHost.BinPath("TCStatistics.exe"), "Bob").ExitCode);
            Assert.Equal(new[] { "Bob:Acme/Omega/Ship", "Bob:Beta/Omega/Build" }, Data().Select(Person).OrderBy(s => s));
        }

        [Fact]
        public void NoDatabaseOrNoRowsShowsTheMessageAndEnds()
        {
            // No reports are made, so there are no rows to show.
            StoreWithReports(ClientProject());
            // Runs in a child process because this path ends the process; each answered message
            // text comes back as "message: ..." in the output.
            var (intExit, strOut) = TestHost.RunChild("StatisticsTests.RunReportAnswering");
            Assert.Equal(0, intExit);
            // The language text marks line breaks with <BR>, and the box shows them as
            // Environment.NewLine.
            Assert.Contains("message: " + TCStatic.objLang.LNGNODATA.Replace("<BR>", Environment.NewLine), strOut);
            Assert.False(File.Exists(Workbook));

            // Without the global settings file no database is configured, which brings the second
            // message with [PRODUCT] filled in.
            File.Delete(TCStatic.GetGlobalSettingsPath());
            (intExit, strOut) = TestHost.RunChild("StatisticsTests.RunReportAnswering");
            Assert.Equal(0, intExit);
            Assert.Contains("message: " + TCStatic.objLang.LNGNODBCONFIGURE.Replace("[PRODUCT]", "TimeCard Reporting"), strOut);
            Assert.False(File.Exists(Workbook));
        }

        /// <summary>
        /// Creates frmExcelReport from the program's assembly through its constructor that takes
        /// one command string.
        /// </summary>
        static Form NewReportForm(string strCommand) =>
            (Form)Activator.CreateInstance(Assembly.LoadFrom(TestHost.BinPath("TCStatistics.exe")).GetType("TCStatistics.frmExcelReport"), strCommand);

        // Child process: runs the report form as the program does, answering its message boxes with OK.
        static void RunReportAnswering(string[] args)
        {
            // Answering starts with no job, so the timer keeps ticking inside the message loop
            // that Application.Run starts next.
            var lstSeen = TestHost.AnswerDialogs("OK");
            Application.Run(NewReportForm(""));
        }

        [Fact]
        public void SaveMasterCategoriesAddsEveryPersonalTagOnce()
        {
            StoreWithReports(ClientProject());
            // Saved so the child process finds the personal tag lists it turns into categories.
            TCStatic.objPersonalSettings.SaveSettings();
            var objOutlook = new Microsoft.Office.Interop.Outlook.Application();
            var objCategories = objOutlook.Session.Categories;
            // The categories are copied to a list first so removal doesn't change the collection
            // being iterated; Outlook then holds only "acme".
            foreach (var objCat in objCategories.Cast<Microsoft.Office.Interop.Outlook._Category>().ToList()) objCategories.Remove(objCat.Name);
            objCategories.Add("acme");
            Assert.Equal(0, TestHost.Run(TestHost.BinPath("TCStatistics.exe"), "SaveMasterCategories").ExitCode);
            // Lowercase "acme" stays and no second Acme appears, so existing names must be matched
            // regardless of case; Alpha, Beta and Omega are added once each.
            Assert.Equal(new[] { "acme", "Alpha", "Beta", "Omega" },
                objOutlook.Session.Categories.Cast<Microsoft.Office.Interop.Outlook._Category>().Select(c => c.Name).OrderBy(s => s, StringComparer.OrdinalIgnoreCase));
        }

        [Fact]
        public void SelectCommandRunsForOneToThreeCaptionedLists()
        {
            // A list with an empty caption, which has no column of its own in the select result.
            var objNoCaption = CommonCodeTests.TagList("", "Loose");
            // Each case is tag lists, one report and the value for intExpenseFlag. The cases run
            // from one captioned list to three, and the third puts an uncaptioned list between two
            // captioned ones.
            var arrCases = new[] {
                (new[] { CommonCodeTests.TagList("Client", "Acme") }, new[] { "Ann", "One", "Acme" }, 0),
                (ClientProject(), new[] { "Bob", "Two", "Beta", "Omega" }, 1),
                (new[] { CommonCodeTests.TagList("Client", "Acme"), objNoCaption, CommonCodeTests.TagList("Task", "Build") }, new[] { "Ann", "Three", "Acme", "Loose", "Build" }, 1),
                (new[] { CommonCodeTests.TagList("Client", "Acme"), CommonCodeTests.TagList("Project", "Alpha"), CommonCodeTests.TagList("Task", "Build") }, new[] { "Ann", "Four", "Acme", "Alpha", "Build" }, 1) };
            foreach (var (lists, report, intExpenses) in arrCases)
            {
                StoreWithReports(lists, report);
                Form objForm = NewReportForm("");
                // Set by reflection because the field is non-public, and set before the call so
                // the SQL is built with it.
                objForm.GetType().GetField("intExpenseFlag", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(objForm, intExpenses);
                string strSql = (string)objForm.GetType().GetMethod("getSelectCommand", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(objForm, null);
                DataTable objTable = TCStatic.objDataLayer.GetDataTable(strSql);
                // A null table means the SQL failed; the SQL itself becomes the failure message.
                Assert.True(objTable != null, strSql);
                DataRow objRow = objTable.Rows.Cast<DataRow>().Single();
                var lstCaptioned = lists.Where(l => l.Caption != "").ToList();
                // Tags match lists by position, dropping those of uncaptioned lists. In the third
                // case "Loose" is skipped, so Acme and Build must appear under Client and Task.
                Assert.Equal(report.Skip(2).Where((t, i) => lists[i].Caption != ""), lstCaptioned.Select(l => (string)objRow[l.Caption]));
                Assert.Equal(report[1], objRow[TCStatic.objLang.LNGSUBJECT]);
                Assert.Equal(report[0], objRow[TCStatic.objLang.LNGUSERNAME]);
            }
        }
    }
}
