/*
 * These tests run the Outlook add-in inside the OutlookHost example and drive it with text
 * commands. Run executes a command and returns its output, while Post queues a command for the
 * next dialog, so Post calls must come before the Run call that opens that dialog. Start gives
 * each test a new Outlook data folder, clears the app folder's .txt exchange files and builds a
 * store with MakeStore before creating the host. The last two tests skip the host: they set up
 * in-memory personal settings with Personal and call TCClientToolStatic directly. All tests share
 * the static TCStatic settings, which the add-in reads in the same process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AddinExpress.MSO;
using bs365;
using OutlookHost;
using TCClientTool;
using TCCommonCode;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace TimeCard.Tests
{
    // The Outlook add-in (TCClientTool.AddinModule) driven by the OutlookHost example as a user in Outlook drives it.
    public class AddinTests
    {
        /// <summary>
        /// Category strings are joined with the local list separator, so expected values are built
        /// with the same one.
        /// </summary>
        static string Sep => cCommonFunctions.GetLocalListSaprator();
        static string AppFolder => TCStatic.GetTCAPPFolderPath();

        // A store made with the product's code: three tag lists (the third long with "long"), default tags, mandatory tags,
        // expenses, tags in the body, allowed domain acme.com, mail domain example.org mapped to Acme/Alpha/Test; the first user's personal settings copied from it as
        // cGlobalSettings does when it creates the database. Also a child entry: TimeCard.Tests.exe AddinTests.MakeStore
        static void MakeStore(string[] args)
        {
            TCStatic.SetupLanguage();
            // With "long" the third list gets 100 tags, Task000 to Task099, through the "000"
            // format.
            var objLast = args.Length > 0 && args[0] == "long" ? CommonCodeTests.TagList("Activity", Enumerable.Range(0, 100).Select(i => "Task" + i.ToString("000")).ToArray())
                : CommonCodeTests.TagList("Activity", "Design", "Test");
            AccessStoreTests.CreateAccessStore(CommonCodeTests.TagList("Client", "Acme", "Beta"), CommonCodeTests.TagList("Project", "Alpha", "Omega"), objLast);
            var objOther = TCStatic.objGlobalSettings.objOtherSettings;
            // Each of these six switches is set to 1.
            foreach (string strKey in new[] { "EnableDefaultValue", "Marknewappointentwithdefaultmetadata", "ENABLEMETAMANDATORY", "ENABLEEXPENSES", "ADDMETAINAPPBODY", "ENABLEEMAILDOMAIN" })
                objOther.SetValue(strKey, 1);
            objOther.SetValue("DefaultVaueMeta1", "Beta");
            objOther.SetValue("DefaultVaueMeta2", "Omega");
            objOther.SetValue("AllowedDomains", "acme.com");
            // The mapping key is a bare domain, so any sender at example.org gets Acme, Alpha and
            // Test.
            TCStatic.objGlobalSettings.EmailsList.DicList.Add("example.org", new cEmailsMapping { Email = "example.org", Tag1 = "Acme", Tag2 = "Alpha", Tag3 = "Test" });
            TCStatic.objGlobalSettings.SaveSettings();
            TCStatic.CopyGlobalSettingstoPersonalSettings(true);
            // The personal settings are saved as well as copied, so that the add-in finds them
            // when it starts.
            TCStatic.objPersonalSettings.SaveSettings();
        }

        static cOutlookHost Start(params string[] args)
        {
            // Each start uses a new, empty folder, so appointments from earlier tests are not
            // found.
            Environment.SetEnvironmentVariable("TC_OUTLOOK_DIR", Path.Combine(Path.GetTempPath(), "ol" + Guid.NewGuid().ToString("N")));
            // Leftover request and callback files from an earlier test would otherwise be picked
            // up by the new host.
            foreach (string strFile in Directory.GetFiles(AppFolder, "*.txt")) File.Delete(strFile);
            MakeStore(args);
            var objHost = new cOutlookHost();
            // Pumping messages lets the add-in finish its startup before the first command.
            cOutlookHost.Pump(1500);
            return objHost;
        }

        // A new appointment saved in the calendar, as a user saves one in the calendar view.
        static Outlook._AppointmentItem Saved(cOutlookHost objHost, string strSubject)
        {
            var objItem = (Outlook._AppointmentItem)objHost.objApp.CreateItem(Outlook.OlItemType.olAppointmentItem);
            objItem.Subject = strSubject;
            // Saving fires the add-in's calendar handlers; Find reads the item back, so the test
            // sees what the add-in wrote.
            objItem.Save();
            return objHost.Find(strSubject);
        }

        static string Tags(params string[] tags) => string.Join(Sep, tags);

        [Fact]
        public void StartupLoadsSettingsShowsControlsAndMonitorsTheCalendar()
        {
            var objHost = Start();
            var dic = objHost.Controls();
            var btnReport = (ADXRibbonButton)dic["btnRibbTCReporting"];
            Assert.Equal(TCStatic.objLang.LNGREPORT, btnReport.Caption);
            Assert.True(btnReport.Visible && ((ADXRibbonButton)dic["btnRibbAppTCExps"]).Visible && ((ADXRibbonComboBox)dic["cmbboxTag3RibbApp"]).Visible);
            Assert.False(((ADXCommandBarButton)dic["cmdBarBtnTCReports"]).Visible); // command bars are for Outlook 2007 only
            // Review receives the default tags on save, which shows the calendar monitor is
            // attached.
            Assert.Equal(Tags("Beta", "Omega", "Design"), Saved(objHost, "Review").Categories);
            objHost.Shutdown();
        }

        [Fact]
        public void TagCombosInExplorerAndInspectorWriteCategoriesAndBody()
        {
            var objHost = Start();
            Saved(objHost, "Review");
            objHost.Run("select Review");
            foreach (string strCommand in new[] { "choose cmbboxTag1RibbApp Acme", "choose cmbboxTag2RibbApp Alpha", "choose cmbboxTag3RibbApp Test" })
                objHost.Run(strCommand);
            Assert.Equal(Tags("Acme", "Alpha", "Test"), objHost.Find("Review").Categories);
            objHost.Run("open Review");
            Assert.DoesNotContain("error:", objHost.Run("choose cmbboxTag1RibbInspector Beta")); // the appointment window's ribbon shows the combos
            // Nonsense is not a tag in the list, so the third category stays Test.
            objHost.Run("choose cmbboxTag3RibbInspector Nonsense");
            objHost.Run("save");
            var objItem = objHost.Find("Review");
            Assert.Equal(Tags("Beta", "Alpha", "Test"), objItem.Categories);
            // The body ends with a marker that pairs each list caption with its tag, separated by
            // "||".
            Assert.EndsWith("[TC1:Client=Beta||Project=Alpha||Activity=Test||TC1]", objItem.Body);
            // back in the explorer, the second fill leaves the explorer's combos their entries
            objHost.Run("select Review");
            var dic = objHost.Controls();
            // Waits up to 50 × 100 ms for the explorer combo to show Beta, and stops early once it
            // does.
            for (int i = 0; i < 50 && ((ADXRibbonComboBox)dic["cmbboxTag1RibbApp"]).Text != "Beta"; i++) cOutlookHost.Pump(100);
            Assert.Equal(new[] { "Alpha", "Omega" }, ((ADXRibbonComboBox)dic["cmbboxTag2RibbApp"]).Items.Select(x => x.Caption));
            objHost.Shutdown();
        }

        [Fact]
        public void AppointmentMadeFromAMailGetsTheTagsMappedToItsSender()
        {
            var objHost = Start();
            // Each command's output is checked for "error:", so a failed step fails here rather
            // than in a later assertion.
            foreach (string strCommand in new[] { "mail Budget ann@example.org", "add Budget", "save", "mail Lunch bob@other.net", "add Lunch", "save" })
                Assert.DoesNotContain("error:", objHost.Run(strCommand));
            Assert.Equal(Tags("Acme", "Alpha", "Test"), objHost.Find("Budget").Categories);
            Assert.Equal(Tags("Beta", "Omega", "Design"), objHost.Find("Lunch").Categories); // unmapped: the default tags
            objHost.Shutdown();
        }

        [Fact]
        public void MoreButtonOfALongListAppliesTheChosenTag()
        {
            var objHost = Start("long");
            Saved(objHost, "Planning");
            objHost.Run("select Planning");
            cOutlookHost.Pump(500);
            // The 100-tag list shows no combo box, so the tag is chosen through the button and its
            // dialog.
            Assert.False(((ADXRibbonComboBox)objHost.Controls()["cmbboxTag3RibbApp"]).Visible);
            // Both commands are queued before the click that opens the dialog, which then receives
            // them.
            objHost.Post("pick 3 Task042");
            objHost.Post("press 4");
            objHost.Run("click btnRibbAppTCTag3");
            Assert.Equal(Tags("Beta", "Omega", "Task042"), objHost.Find("Planning").Categories);
            objHost.Shutdown();
        }

        [Fact]
        public void ExpensesEnteredAreSavedOnTheAppointment()
        {
            var objHost = Start();
            Saved(objHost, "Visit");
            objHost.Run("select Visit");
            // The typed 120 and Taxi must end up in ExpenseLabel1 and ExpenseLabel5.
            objHost.Post("type 1 120");
            objHost.Post("type 9 Taxi");
            objHost.Post("press 10");
            objHost.Run("click btnRibbAppTCExps");
            var objProps = objHost.Find("Visit").UserProperties;
            Assert.Equal("120", objProps["ExpenseLabel1"].Value);
            Assert.Equal("Taxi", objProps["ExpenseLabel5"].Value);
            objHost.Shutdown();
        }

        [Fact]
        public void NewAppointmentGetsDefaultTagsAndUntaggedOneFailsMandatoryCheck()
        {
            var objHost = Start();
            objHost.Run("add Kickoff");
            Assert.Equal(Tags("Beta", "Omega", "Design"), ((Outlook._AppointmentItem)objHost.objApp.ActiveInspector().CurrentItem).Categories);
            objHost.Run("save");
            Assert.Equal(Tags("Beta", "Omega", "Design"), objHost.Find("Kickoff").Categories);

            // The host runs in this process, so changing TCStatic here changes what the add-in
            // does for the next appointment.
            TCStatic.objPersonalSettings.MarkNewAppDefTag = 0;
            objHost.Run("add Loose");
            objHost.Post("press OK");
            objHost.Post("press Cancel");
            objHost.Run("save");
            // Cancelling the mandatory check means Loose is never saved, so Find cannot find it
            // and throws.
            Assert.Throws<Exception>(() => objHost.Find("Loose"));
            objHost.Shutdown();
        }

        // The programs this process started, by their command lines; they are ended here by their id.
        static List<string> Launched(string strExe)
        {
            var lst = new List<string>();
            // Polls up to 100 times, sleeping 100 ms each time (about 10 s), and stops once a
            // match is found.
            for (int i = 0; i < 100 && lst.Count == 0; i++, Thread.Sleep(100))
                foreach (var objProcess in System.Diagnostics.Process.GetProcesses())
                {
                    try
                    {
                        // This reads Linux /proc; the third field after the ")" in stat is the
                        // parent id, so only this process's own children are kept.
                        if (File.ReadAllText("/proc/" + objProcess.Id + "/stat").Split(')')[1].Split(' ')[2] != System.Diagnostics.Process.GetCurrentProcess().Id.ToString()) continue;
                        // cmdline separates arguments with NUL characters; the arguments after the
                        // matching executable are joined, so a program started without arguments
                        // gives "".
                        string[] args = File.ReadAllText("/proc/" + objProcess.Id + "/cmdline").TrimEnd('\0').Split('\0');
                        int intExe = Array.FindIndex(args, s => s.EndsWith(strExe));
                        if (intExe < 0) continue;
                        lst.Add(string.Join(" ", args.Skip(intExe + 1)));
                        objProcess.Kill();
                    }
                    catch (IOException) { }
                }
            return lst;
        }

        [Fact]
        public void ProgramButtonsStartTheProgramsFromTheAddinFolder()
        {
            var objHost = Start();
            objHost.Run("click btnRibbTCReporting");
            // TCReporting is started with the current user as its only argument.
            Assert.Equal(new[] { cCommonFunctions.CurrentUser }, Launched(TCExeName.TCReporting));
            objHost.Run("click btnRibbTCStatistics");
            Assert.Equal(new[] { "" }, Launched("TCStatistics.exe"));
            objHost.Run("click btnRibbTCGlobalSettings");
            Assert.Equal(new[] { cCommonFunctions.strCurrentUserEmail }, Launched("TCCommonSettings.exe"));
            objHost.Run("click btnRibbTCConfigure");
            // The Configure button is checked through the TC.log entry naming the program's path,
            // not through Launched.
            Assert.Contains(TCStatic.getTCExecutePath("TCPersonalSettings.exe"), File.ReadAllText(Path.Combine(AppFolder, "TC.log")));
            objHost.Shutdown();
        }

        [Fact]
        public void ReportingRequestFilesAreAnsweredAndCallBackReloadsSettings()
        {
            var objHost = Start();
            var objItem = Saved(objHost, "Workshop");
            objItem.Body = "Notes";
            objItem.Save();
            File.WriteAllText(Path.Combine(AppFolder, "ReportingPersonFile.txt"), "{\"Name\":\"Ann\",\"HourlyRate\":\"50\"}");
            // The data request maps the item's EntryID to an empty string; the add-in's answer
            // fills in the body, which starts with Notes.
            File.WriteAllText(Path.Combine(AppFolder, "ReportingDataFile.txt"), "{\"" + objItem.EntryID + "\":\"\"}");
            File.WriteAllText(Path.Combine(AppFolder, "TCReportingCallBackFile.txt"), "Process Reports With Planning");
            cOutlookHost.Pump(1000);
            Assert.Contains("\"" + objItem.EntryID + "\":\"Notes", File.ReadAllText(Path.Combine(AppFolder, "ReportingDataFileByAddin.txt")));
            Assert.Contains("Workshop", File.ReadAllText(Path.Combine(AppFolder, "PlanningDataFile.txt")));
            // The add-in's answer to "Process Reports With Planning" is the text "Start Process"
            // in its own callback file.
            Assert.Equal("Start Process", File.ReadAllText(Path.Combine(AppFolder, "TCClientCallBackFile.txt")).Trim());

            TCStatic.objPersonalSettings.ExpenseEnable = false;
            TCStatic.objPersonalSettings.SaveSettings(); // writes TCClientCallBack.txt
            // After the callback the add-in reloads the settings, so the expenses button hides.
            cOutlookHost.Pump(1000);
            Assert.False(((ADXRibbonButton)objHost.Controls()["btnRibbAppTCExps"]).Visible);
            objHost.Shutdown();
        }

        [Fact]
        public void SendingAMeetingStripsTagsOnlyForOutsideRecipients()
        {
            var objHost = Start();
            Saved(objHost, "Inside");
            Saved(objHost, "Outside");
            Saved(objHost, "Group");
            // Only acme.com, the allowed domain, is addressed here, so the tag marker stays in the
            // body.
            objHost.Run("send Inside ann@acme.com");
            objHost.Run("send Outside ann@acme.com,bob@other.org");
            // A recipient without an SMTP address cannot be checked against the allowed domain, so
            // the tags are stripped.
            objHost.Run("send Group ann@acme.com,Team"); // a contact group: no SMTP address to check
            Assert.Contains("[TC1:Client=Beta", objHost.Find("Inside").Body);
            Assert.DoesNotContain("[TC1:", objHost.Find("Outside").Body);
            Assert.DoesNotContain("[TC1:", objHost.Find("Group").Body);
            objHost.Shutdown();
        }

        [Fact]
        public void ShutdownDetachesTheCalendarMonitors()
        {
            var objHost = Start();
            objHost.Shutdown();
            // After Shutdown no handler gives the new item default tags, so its categories stay
            // empty.
            Assert.True(string.IsNullOrEmpty(Saved(objHost, "After").Categories));
        }

        static Outlook._AppointmentItem NewItem(string strSubject, string strCategories)
        {
            // The item comes from a new Outlook application, not from a host, and is never saved;
            // only the static helpers see it.
            var objItem = (Outlook._AppointmentItem)new Outlook.Application().CreateItem(Outlook.OlItemType.olAppointmentItem);
            objItem.Subject = strSubject;
            objItem.Categories = strCategories;
            return objItem;
        }

        static void Personal(bool blnMandatory)
        {
            TCStatic.SetupLanguage();
            TCStatic.objPersonalSettings = new cPersonalSettings
            {
                TagCollections = new List<cTagList> { CommonCodeTests.TagList("Client", "Acme"), CommonCodeTests.TagList("Project", "Alpha"), CommonCodeTests.TagList("Activity", "Design") },
                TCFieldsMandatory = blnMandatory, MarkNewAppDefTag = 1, EnableDefaultValue = 1, DefaultValueTag1 = "Acme", EnableEmalDomainSet = true
            };
        }

        [Fact]
        public void BodyAndSubjectTagRules()
        {
            Personal(false);
            var objItem = NewItem("Meeting", Tags("Acme", "Alpha"));
            objItem.Body = "Agenda";
            TCClientToolStatic.AddTagsinAPPBody(objItem, objItem.Categories, false);
            TCClientToolStatic.AddTagsinAPPBody(objItem, Tags("Acme", "Alpha", "Design"), false); // replaces, not appends
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(objItem.Body, @"\[TC1:"));
            Assert.Equal(Tags("Acme", "Alpha", "Design"), TCClientToolStatic.GetTagsFromApptBody(objItem));
            // Removing the marker gives back the body exactly as it was before tagging.
            Assert.Equal("Agenda", TCClientToolStatic.RemoveTagFromBody(objItem.Body));

            var objMarking = new cMarking();
            TCClientToolStatic.WriteSubject(objItem, ref objMarking);
            // WriteSubject puts the categories in front of the subject, separated by "::".
            Assert.Equal(Tags("Acme", "Alpha") + "::Meeting", objItem.Subject);
            objItem.Categories = "Design";
            TCClientToolStatic.WriteSubject(objItem, ref objMarking); // a tag prefix is replaced
            Assert.Equal("Design::Meeting", objItem.Subject);
            var objEmpty = NewItem(null, "Acme");
            TCClientToolStatic.WriteSubject(objEmpty, ref objMarking);
            // With no subject, only the categories are written, without "::".
            Assert.Equal("Acme", objEmpty.Subject);
        }

        [Fact]
        public void DefaultTagChoiceAndMandatoryCheck()
        {
            Personal(true);
            var objTagged = NewItem("Tagged", "Alpha");
            // AddDefaultTags returns true only when it set tags; an item that already has tags is
            // left as it is.
            Assert.False(TCClientToolStatic.AddDefaultTags(objTagged)); // set tags are never overwritten
            Assert.Equal("Alpha", objTagged.Categories);
            var objNew = NewItem("New", null);
            Assert.True(TCClientToolStatic.AddDefaultTags(objNew)); // no mail to map from: the defaults
            Assert.Equal("Acme", objNew.Categories);
            TCStatic.objPersonalSettings.MarkNewAppDefTag = 0;
            // With marking of new appointments off, no default tags are added.
            Assert.False(TCClientToolStatic.AddDefaultTags(NewItem("Off", null)));

            // Mandatory is on and only one of the three lists is filled, so a message is returned.
            Assert.NotEqual("", TCClientToolStatic.CheckTagMandetoryFilled("Acme", Outlook.OlSensitivity.olNormal));
            Assert.Equal("", TCClientToolStatic.CheckTagMandetoryFilled(Tags("Acme", "Alpha", "Design"), Outlook.OlSensitivity.olNormal));
            // Private appointments are exempt from the mandatory check.
            Assert.Equal("", TCClientToolStatic.CheckTagMandetoryFilled("Acme", Outlook.OlSensitivity.olPrivate));
            TCStatic.objPersonalSettings.TCFieldsMandatory = false;
            // With mandatory off, even empty categories pass the check.
            Assert.Equal("", TCClientToolStatic.CheckTagMandetoryFilled("", Outlook.OlSensitivity.olNormal));
        }
    }
}
