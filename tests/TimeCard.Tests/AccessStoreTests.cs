/*
 * These tests exercise the TimeCard Access store through the static TCStatic state that the
 * programs use. CreateAccessStore builds a new database in its own temp folder, connects TCStatic
 * to it and saves the global settings, so every test must start with it or with StoreWithPerson.
 * StoreWithPerson then adds a rated person and a cost carrier and reloads the settings, so tag and
 * person IDs come from the database. Some tests run a static method in a child process through
 * TestHost.RunChild, and the child opens the same file, so what they check is what was persisted,
 * not what is held in this process's memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using bs365;
using TCCommonCode;
using TCCommonCode.DBCode;
using TCCommonCode.ReportingClasses;
using Xunit;

namespace TimeCard.Tests
{
    // The Access database store (TimeCard3.mdb through the OLE DB / Jet stand-ins), as the programs use it.
    public class AccessStoreTests
    {
        // Creates a fresh TimeCard3.mdb in a new temp folder with the product's code, points TCStatic at it
        // as the programs do after choosing it in the sharing options, saves the tag lists as global settings.
        public static string CreateAccessStore(params cTagList[] lists)
        {
            TCStatic.SetupLanguage();
            // The "N" format gives 32 hex digits without hyphens, so each call gets its own folder
            // and no test reuses another test's database file.
            string strPath = Path.Combine(Path.GetTempPath(), "tcstore" + Guid.NewGuid().ToString("N"), "TimeCard3.mdb");
            Directory.CreateDirectory(Path.GetDirectoryName(strPath));
            // CreateAccessDatabase reports failure as false; throwing here stops the test at the
            // real cause rather than at a later connection error.
            if (!new cCreateTCDatabase().CreateAccessDatabase(strPath)) throw new InvalidOperationException("database not created");
            // OpenAccessStore replaces TCStatic.objGlobalSettings with a new object, so the tag
            // lists must be added after it and not before.
            OpenAccessStore(strPath);
            TCStatic.objGlobalSettings.TagCollections.AddRange(lists);
            TCStatic.objGlobalSettings.SaveSettings();
            return strPath;
        }

        // Points TCStatic at an existing TimeCard3.mdb, as the programs do when they find it.
        static void OpenAccessStore(string strPath)
        {
            TCStatic.objTCConInfo = new cConnectionInfo
            {
                ConnectionType = cConnectionInfo.DBConnectionType.MsAccess97,
                StrConnectionDBPath = cCommonFunctions.GetAccessConnectionString(strPath)
            };
            // The settings object shares the same connection info instance as TCStatic, so both
            // read and write the same file.
            TCStatic.objGlobalSettings = new cGlobalSettings { objConInfo = TCStatic.objTCConInfo };
            TCStatic.objDataLayer = new cDataLayer();
            // Connect reports failure as false; the exception carries the path so a failed open is
            // clear in the test output.
            if (!TCStatic.objDataLayer.Connect()) throw new InvalidOperationException("no connection to " + strPath);
        }

        static cTagList Rated(string strCaption, params (string Name, decimal Rate)[] tags)
        {
            var objList = CommonCodeTests.TagList(strCaption);
            // Each tag is added with its hourly rate as the third argument; these rates feed the
            // cost checks below.
            foreach (var t in tags) objList.AddTag(t.Name, "", t.Rate, 0, "", true);
            return objList;
        }

        // A store with Client (Acme 10, Beta 20) and Project (Alpha 12.5, Omega 30), person Ann (50),
        // cost carrier Tag2, reloaded as a program does at start; the personal settings follow it.
        static cPerson StoreWithPerson()
        {
            CreateAccessStore(Rated("Client", ("Acme", 10m), ("Beta", 20m)), Rated("Project", ("Alpha", 12.5m), ("Omega", 30m)));
            var objSettings = TCStatic.objGlobalSettings;
            // HourlyRate is stored as a string; the cost tests expect 50 per hour for Ann.
            objSettings.Reporters.DicList.Add("Ann", new cPerson { Name = "Ann", Category = "Dev", HourlyRate = "50" });
            objSettings.CostCarrier = TCStatic.enCostCarrier.Tag2;
            objSettings.SaveSettings();
            // Reloading here puts the IDs assigned by the save onto the tag and person objects
            // that TagId and the returned person read.
            objSettings.SetupDBObjects("");
            // The personal settings get the same list object, not a copy, so tag changes made
            // through the global settings also show in the personal ones.
            TCStatic.objPersonalSettings = new cPersonalSettings { TagCollections = objSettings.TagCollections };
            return objSettings.Reporters.GetPersonObject("Ann");
        }

        static cTCAppointment App(string strSubject, DateTime dtStart, string strHours, params string[] tags)
        {
            // EndDate is derived from the hours, while Duration keeps the string as given; for
            // example, "1.333" from 9:00 gives an end of about 10:19:59.
            return new cTCAppointment { Subject = strSubject, Start = dtStart, EndDate = dtStart.AddHours(double.Parse(strHours)), Duration = strHours, Tags = tags };
        }

        /// <summary>
        /// intList is a zero-based index into TagCollections (0 Client, 1 Project), unlike the
        /// one-based list number that MoveTag and the delete methods take.
        /// </summary>
        static long TagId(int intList, string strName) => TCStatic.objGlobalSettings.TagCollections[intList].GetTagbyName(strName).ID;

        /// <summary>
        /// The table name is joined into the SQL text; callers pass only fixed table names.
        /// </summary>
        static int Count(string strTable) => TCStatic.objDataLayer.GetDataTable("select * from " + strTable).Rows.Count;

        [Fact]
        public void CreateAccessDatabaseMakesNineTablesThatVerify()
        {
            string strPath = CreateAccessStore(CommonCodeTests.TagList("Client", "Acme"));
            // A freshly created database passes verification before anything is changed.
            Assert.True(TCStatic.objDataLayer.VerifyDataBase());
            // keys: a report naming a person that does not exist is refused
            Assert.False(TCStatic.objDataLayer.excuteSQLCommands("insert into tblReports (intPersonID, numHours) values (99, 1)"));
            // Dropping one table must make verification fail, which shows that VerifyDataBase
            // checks for tblPlanning.
            Assert.True(TCStatic.objDataLayer.excuteSQLCommands("drop table tblPlanning"));
            Assert.False(TCStatic.objDataLayer.VerifyDataBase());
        }

        [Fact]
        public void GlobalSettingsSavedAreLoadedBySecondProcess()
        {
            // The tag "Beta/Co" checks that a name containing a slash survives the round trip
            // through the database.
            string strPath = CreateAccessStore(CommonCodeTests.TagList("Client", "Acme", "Beta/Co"), CommonCodeTests.TagList("Project", "Alpha"));
            var objSettings = TCStatic.objGlobalSettings;
            objSettings.Reporters.DicList.Add("Ann", new cPerson { Name = "Ann", Category = "Dev", HourlyRate = "50" });
            objSettings.EmailsList.DicList.Add("bob@acme.com", new cEmailsMapping { Email = "bob@acme.com", Tag1 = "Beta/Co", Tag2 = "Alpha", Tag3 = "" });
            objSettings.objOtherSettings.SetValue("AllowedDomains", "acme.com");
            objSettings.CostCarrier = TCStatic.enCostCarrier.Person;
            // SaveSettings returns an empty string on success, so any other value is the error
            // text.
            Assert.Equal("", objSettings.SaveSettings());

            // The child sees only what reached the file. A non-zero exit code shows its output as
            // the failure message.
            var (intExit, strOut) = TestHost.RunChild("AccessStoreTests.PrintSettings", strPath);
            Assert.True(intExit == 0, strOut);
            Assert.Contains("carrier=Person", strOut);
            Assert.Contains("lists=Client:Acme,Beta/Co|Project:Alpha", strOut);
            Assert.Contains("person=Ann,Dev,50", strOut);
            // Tag3 is empty, so the printed line ends in a comma.
            Assert.Contains("mail=bob@acme.com,Beta/Co,Alpha,", strOut);
            Assert.Contains("domains=acme.com", strOut);
        }

        // Child process: loads the global settings from the file as a program does and prints them.
        static void PrintSettings(string[] args)
        {
            TCStatic.SetupLanguage();
            OpenAccessStore(args[0]);
            var objSettings = TCStatic.objGlobalSettings;
            // Unlike the tests, which pass "", the child passes the database's folder here.
            objSettings.SetupDBObjects(Path.GetDirectoryName(args[0]));
            var objPerson = objSettings.Reporters.DicList["Ann"];
            var objMail = objSettings.EmailsList.DicList["bob@acme.com"];
            // Each line has a fixed key= prefix, so the parent can match it with Contains,
            // whatever else the child prints.
            Console.WriteLine("carrier=" + objSettings.CostCarrier);
            Console.WriteLine("lists=" + string.Join("|", objSettings.TagCollections.Select(l => l.Caption + ":" + string.Join(",", l.Tags.Select(t => t.Name)))));
            Console.WriteLine("person=" + objPerson.Name + "," + objPerson.Category + "," + objPerson.HourlyRate);
            Console.WriteLine("mail=" + objMail.Email + "," + objMail.Tag1 + "," + objMail.Tag2 + "," + objMail.Tag3);
            Console.WriteLine("domains=" + objSettings.objOtherSettings.GetValue("AllowedDomains", TCStatic.PropertyDataType.dtString));
        }

        // Child: loads the global settings as a program does at its first start, answering any dialog with Cancel.
        static void FirstStartChild(string[] args)
        {
            TCStatic.SetupLanguage();
            // Any dialog raised during a first start is answered with Cancel, so the child cannot
            // block waiting for input.
            TestHost.AnswerDialogs("Cancel", () => TCStatic.LoadGlobalSettings("", true));
            Console.WriteLine("connection=" + TCStatic.objTCConInfo.StrConnectionDBPath);
        }

        [Fact]
        public void FirstStartTakesTheDatabaseInTheReportPathFolder()
        {
            string strPath = CreateAccessStore(CommonCodeTests.TagList("Client", "Acme"));
            // Deleting the global settings file makes the child's load a first start.
            File.Delete(TCStatic.GetGlobalSettingsPath());
            string strReportPath = Path.Combine(TCStatic.GetTCMyDocumentsFolder(), "ReportPath.txt");
            // ReportPath.txt holds the folder of the database that the first start is expected to
            // choose.
            File.WriteAllText(strReportPath, Path.GetDirectoryName(strPath));
            try
            {
                string strOut = TestHost.RunChild("AccessStoreTests.FirstStartChild").Output;
                // The child must end up connected to the database named by ReportPath.txt, and
                // without printing any "message:" line.
                Assert.Contains("connection=" + cCommonFunctions.GetAccessConnectionString(strPath), strOut);
                Assert.DoesNotContain("message:", strOut);
            }
            finally { File.Delete(strReportPath); }
        }

        [Fact]
        public void SecondSaveUpdatesRowsInsteadOfAddingThem()
        {
            StoreWithPerson();
            var objSettings = TCStatic.objGlobalSettings;
            objSettings.Reporters.DicList["Ann"].HourlyRate = "60";
            objSettings.TagCollections[0].GetTagbyName("Acme").HourlyRate = "15";
            objSettings.SaveSettings();
            // By this point the settings have been saved three times; one person, two Client tags,
            // two lists and one settings row show that each save updated the existing rows.
            Assert.Equal("1 2 2 1", Count("tblPersons") + " " + Count("tblMeta1") + " " + Count("tblMetaLists") + " " + Count("tblSettings"));
            // tblOtherSettings likewise keeps a single row for the default-tag value.
            Assert.Equal(1, TCStatic.objDataLayer.GetDataTable("select * from tblOtherSettings where strPropName = 'DefaultVaueMeta1'").Rows.Count);
            // Reloading from the database proves the changed rates were written, not just held in
            // memory.
            objSettings.SetupDBObjects("");
            Assert.Equal("60", objSettings.Reporters.DicList["Ann"].HourlyRate);
            Assert.Equal(15m, objSettings.TagCollections[0].GetTagbyName("Acme").decHourlyRate());
        }

        [Fact]
        public void ReportAppointmentWritesReportAndExpenseRows()
        {
            cPerson objPerson = StoreWithPerson();
            // No report rows exist before the first report.
            Assert.False(TCStatic.objDataLayer.CheckAPPExist());
            var objFirst = App("Design", new DateTime(2026, 3, 2, 9, 0, 0), "1.5", "Acme", "Alpha");
            objFirst.objExpenses = new cExpensesValues { ExpenseValue1 = "12.50", ExpenseValue2 = "Taxi" };
            var objSecond = App("Build", new DateTime(2026, 3, 3, 13, 0, 0), "2", "Beta", "Omega");
            // The test reads objFirst.ID afterwards and compares it with the row's intReportID.
            TCStatic.objDataLayer.ReportAppointment(ref objFirst, objPerson);
            TCStatic.objDataLayer.ReportAppointment(ref objSecond, objPerson);

            Assert.True(TCStatic.objDataLayer.CheckAPPExist());
            DataTable objRows = TCStatic.objDataLayer.GetDataTable("select * from tblReports order by dtmDate");
            Assert.Equal(2, objRows.Rows.Count);
            DataRow r1 = objRows.Rows[0], r2 = objRows.Rows[1];
            Assert.Equal(objFirst.ID, Convert.ToInt64(r1["intReportID"]));
            // The cost carrier is Tag2 (Project): 1.5 hours at Alpha's 12.5 gives 18.75, and 2
            // hours at Omega's 30 gives 60.
            Assert.Equal(new[] { 1.5, 18.75 }, new[] { Convert.ToDouble(r1["numHours"]), Convert.ToDouble(r1["curCost"]) });
            Assert.Equal(new[] { 2.0, 60.0 }, new[] { Convert.ToDouble(r2["numHours"]), Convert.ToDouble(r2["curCost"]) });
            // intMeta1ID holds the Client tag and intMeta2ID the Project tag.
            Assert.Equal(new[] { TagId(0, "Acme"), TagId(1, "Alpha"), TagId(0, "Beta"), TagId(1, "Omega") },
                new[] { r1["intMeta1ID"], r1["intMeta2ID"], r2["intMeta1ID"], r2["intMeta2ID"] }.Select(Convert.ToInt64));
            Assert.Equal(objPerson.ID, Convert.ToInt64(r1["intPersonID"]));
            Assert.Equal("Design", r1["strSubject"]);
            Assert.Equal(new DateTime(2026, 3, 2, 9, 0, 0), Convert.ToDateTime(r1["dtmDate"]));
            DataTable objExp = TCStatic.objDataLayer.GetDataTable("select * from tblExpenses");
            // Only the first appointment carried expenses, so exactly one expense row exists,
            // linked to its report; ExpenseValue2 lands in ExpLabel2.
            Assert.Single(objExp.Rows);
            Assert.Equal(objFirst.ID, Convert.ToInt64(objExp.Rows[0]["intReportID"]));
            Assert.Equal("Taxi", objExp.Rows[0]["ExpLabel2"]);
        }

        [Fact]
        public void CostFollowsTheCostCarrier()
        {
            cPerson objPerson = StoreWithPerson();
            var objSettings = TCStatic.objGlobalSettings;
            // The personal rate of 40 is used only in the Person case whose admin flag is 0.
            TCStatic.objPersonalSettings.PersonalRate = "40";
            var lstCosts = new List<string>();
            foreach (var (enCarrier, intAdmin) in new[] { (TCStatic.enCostCarrier.Tag2, 0), (TCStatic.enCostCarrier.Tag1, 0),
                (TCStatic.enCostCarrier.Person, 1), (TCStatic.enCostCarrier.Person, 0), (TCStatic.enCostCarrier.NoChoice, 0) })
            {
                objSettings.CostCarrier = enCarrier;
                // The admin flag decides, for the Person carrier, whether the person's rate or the
                // personal rate applies.
                objSettings.objOtherSettings.SetValue("AdminSpecifiedPersonalRate", intAdmin);
                var objApp = App("x", new DateTime(2026, 3, 2, 9, 0, 0), "1.333", "Acme", "Alpha");
                TCStatic.objDataLayer.ReportAppointment(ref objApp, objPerson);
                // Formatting with "0.####" drops trailing zeros, so a zero cost prints as "0".
                lstCosts.Add(decimal.Parse(objApp.Cost).ToString("0.####"));
            }
            // Tag2 rounds 12.5 x 1.333; Person takes the person's rate or the personal one
            Assert.Equal(new[] { "16.66", "13.33", "66.65", "53.32", "0" }, lstCosts);
        }

        [Fact]
        public void PlanningIsReplacedPerPerson()
        {
            cPerson objPerson = StoreWithPerson();
            var objApp = App("Plan", new DateTime(2026, 4, 1, 8, 0, 0), "3", "Beta", "Alpha");
            // One planning row is written for the single appointment.
            TCStatic.objDataLayer.PlanningAppointment(ref objApp, objPerson);
            Assert.Equal(1, Count("tblPlanning"));
            // Saving the list replaces that person's planning rows, so "Plan" disappears and only
            // P1 and P2 remain.
            TCReportingStatic.SavePlanningToDB(new List<cTCAppointment> { App("P1", new DateTime(2026, 4, 2, 8, 0, 0), "2", "Acme", "Omega"),
                App("P2", new DateTime(2026, 4, 3, 8, 0, 0), "4", "Beta", "Alpha") }, objPerson);
            DataTable objRows = TCStatic.objDataLayer.GetDataTable("select * from tblPlanning order by dtmDate");
            Assert.Equal(2, objRows.Rows.Count);
            Assert.Equal(new[] { 2.0, 4.0 }, objRows.Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["numHours"])));
            Assert.Equal(TagId(1, "Omega"), Convert.ToInt64(objRows.Rows[0]["intMeta2ID"]));
            // P1 costs 2 hours at Omega's 30 under the Tag2 carrier, which gives 60.
            Assert.Equal(60.0, Convert.ToDouble(objRows.Rows[0]["curCost"]));
        }

        [Fact]
        public void RemovedTagsAreMovedOrDeletedWithTheirReports()
        {
            cPerson objPerson = StoreWithPerson();
            foreach (var objApp in new[] { App("a", DateTime.Today, "1", "Acme", "Alpha"), App("b", DateTime.Today, "1", "Beta", "Alpha") })
            {
                // A foreach iteration variable cannot be passed by ref in C#, so the appointment
                // is copied to a local first.
                var objRef = objApp;
                TCStatic.objDataLayer.ReportAppointment(ref objRef, objPerson);
            }
            long lngAcme = TagId(0, "Acme"), lngBeta = TagId(0, "Beta");
            // The list number here is one-based (1 is Client), while TagId's index is zero-based.
            Assert.True(TCStatic.objDataLayer.MoveTag(lngAcme, lngBeta, 1));
            Assert.True(TCStatic.objDataLayer.DeleteTagfromTagTable(lngAcme, 1));
            // Both reports now point to Beta: the report that was on Acme was moved before Acme
            // was deleted.
            Assert.Equal(new[] { lngBeta, lngBeta }, TCStatic.objDataLayer.GetDataTable("select intMeta1ID from tblReports").Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])));
            Assert.Equal(new[] { "Beta" }, TCStatic.objDataLayer.GetDataTable("select strName from tblMeta1").Rows.Cast<DataRow>().Select(r => (string)r[0]));
            // Both reports carry Alpha in list 2, so deleting Alpha's reports leaves none.
            Assert.True(TCStatic.objDataLayer.DeleteTagfromReportTable(TagId(1, "Alpha"), 2));
            Assert.False(TCStatic.objDataLayer.CheckAPPExist());
        }
    }
}
