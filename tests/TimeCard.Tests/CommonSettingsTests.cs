/*
 * Drives TCCommonSettings.exe's Form1, loaded from the build output, through the methods its page
 * calls, using dynamic calls and reflection. Each test first saves a known store with Store, so
 * the form starts from a database and settings file with one tag list and one allowed domain.
 * Actions that end the program (saving, cancelling, the sharing options, the licence) run in a
 * child process through TestHost.RunChild, which names a static child method here. Each child
 * writes "still running" after its action, so the parent can tell the process ended before
 * reaching that line; the parent also reads the "message: " lines in the child's output. Dialogs
 * are answered through TestHost.AnswerDialogs with a default button and, where the program shows
 * its own form, a handler that fills that form in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using bs365;
using TCCommonCode;
using Xunit;

namespace TimeCard.Tests
{
    // TCCommonSettings.exe: the global settings form, driven through the public methods its page calls.
    public class CommonSettingsTests
    {
        // Starts Form1 as Main does and runs the message loop until the startup tick has navigated the page.
        static Form StartForm(string strEmail)
        {
            // The form type is found by its full name in the executable and constructed with the
            // administrator's e-mail, as Main does.
            var objType = Assembly.LoadFrom(TestHost.BinPath("TCCommonSettings.exe")).GetType("TCCommonSettings.Form1");
            var frm = (Form)Activator.CreateInstance(objType, strEmail);
            frm.Show();
            var objWeb = frm.Controls.OfType<WebBrowser>().Single();
            var objWatch = Stopwatch.StartNew();
            // The page is ready once the form has set itself as the browser's ObjectForScripting;
            // messages are pumped every 20 ms, and after 20 seconds the loop gives up without
            // failing, so the caller's own assertions are the ones that fail.
            while (objWeb.ObjectForScripting != frm && objWatch.ElapsedMilliseconds < 20000) { Application.DoEvents(); Thread.Sleep(20); }
            return frm;
        }

        /// <summary>
        /// Reads AllowedDomains from the other settings of the current global settings as a string.
        /// </summary>
        static string Domains() => TCStatic.objGlobalSettings.objOtherSettings.GetValue("AllowedDomains", TCStatic.PropertyDataType.dtString);

        // A store made by the product's code, with allowed domain acme.com, saved to the database and TCGlobalSettings.txt.
        static string Store()
        {
            // Builds the store with one Client list holding one tag and keeps its database path
            // for the tests that compare connection strings.
            string strPath = AccessStoreTests.CreateAccessStore(CommonCodeTests.TagList("Client", "Acme"));
            TCStatic.objGlobalSettings.objOtherSettings.SetValue("AllowedDomains", "acme.com");
            // A known idcd value is stored so that the save test can check it outlasts a different
            // value sent by the page.
            TCStatic.objGlobalSettings.objOtherSettings.SetValue("idcd", "2026-01-05 10:00:00");
            // SaveSettings gives an empty string on success, so any returned text fails the setup
            // here.
            Assert.Equal("", TCStatic.objGlobalSettings.SaveSettings());
            return strPath;
        }

        [Fact]
        public void StartLoadsSettingsAndAddsTheMailDomain()
        {
            Store();
            // The global settings are cleared so that the assertions below read what the form
            // loaded at start, not the object Store left behind.
            TCStatic.objGlobalSettings = null;
            var frm = StartForm("admin@example.com");
            Assert.Equal("Client", TCStatic.objGlobalSettings.TagCollections.Single().Caption);
            // The domain of the start e-mail is appended to the stored one, joined with ";".
            Assert.Equal("acme.com;example.com", Domains());
            Assert.Contains("\"Acme\"", (string)((dynamic)frm).LoadCommenSettingJson());
            frm.Dispose();

            // first start on this PC: no settings file, so the administrator chooses a folder and a new database is made
            File.Delete(TCStatic.GetGlobalSettingsPath());
            string strFolder = Path.Combine(Path.GetTempPath(), "tcfirst" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strFolder);
            // Every message is answered OK, and the sharing options form is handled by
            // ChooseAccess, which creates a new database in the fresh folder; the returned list
            // holds the texts of the messages seen.
            var lstSeen = TestHost.AnswerDialogs("OK", () => frm = StartForm("admin@example.com"), f => ChooseAccess(f, strFolder, true));
            // The product placeholder in the language text is replaced before comparing, as the
            // shown message carries the product name.
            Assert.Contains(TCStatic.objLang.LNGDATABASECREATED.Replace("[PRODUCT]", "TimeCard"), lstSeen);
            Assert.Equal(cCommonFunctions.GetAccessConnectionString(Path.Combine(strFolder, "TimeCard3.mdb")), TCStatic.objGlobalSettings.objConInfo.StrConnectionDBPath);
            Assert.True(TCStatic.objDataLayer.VerifyDataBase());
            // The settings file was deleted, so the new settings hold only the start e-mail's
            // domain.
            Assert.Equal("example.com", Domains());
            frm.Dispose();
        }

        // Child: starts the program, edits the page's JSON as the page does and saves it.
        static void SaveChild(string[] args)
        {
            dynamic frm = StartForm("admin@example.com");
            var objJson = new JavaScriptSerializer();
            // The page's settings JSON is read into plain dictionaries and arrays, the same shape
            // the page edits.
            var objSettings = (Dictionary<string, object>)objJson.DeserializeObject(frm.LoadCommenSettingJson());
            var objLists = (object[])objSettings["TagCollections"];
            // The first list is copied through a serialize and deserialize round trip, so renaming
            // the copy leaves the original list unchanged.
            var objNew = (Dictionary<string, object>)objJson.DeserializeObject(objJson.Serialize(objLists[0]));
            objNew["Caption"] = objNew["Name"] = "Project";
            ((Dictionary<string, object>)((object[])objNew["Tags"])[0])["Name"] = "Alpha";
            objSettings["TagCollections"] = objLists.Concat(new[] { objNew }).ToArray();
            ((Dictionary<string, object>)((Dictionary<string, object>)objSettings["Reporters"])["DicList"])["Ann"] =
                new Dictionary<string, object> { { "Name", "Ann" }, { "Category", "Dev" }, { "HourlyRate", "50" } };
            var objOther = (Dictionary<string, object>)((Dictionary<string, object>)objSettings["objOtherSettings"])["DicList"];
            ((Dictionary<string, object>)objOther["idcd"])["PropValue"] = "made up";
            frm.SaveSettings(objJson.Serialize(objSettings));
            Console.WriteLine("still running");
        }

        [Fact]
        public void SaveSettingsStoresTagsAndPersonsKeepsLicenceAndEnds()
        {
            string strPath = Store();
            // RunChild gives the child's exit code and its output.
            var (intExit, strOut) = TestHost.RunChild("CommonSettingsTests.SaveChild");
            Assert.Equal(0, intExit);
            // A missing "still running" shows that saving ended the program with exit code 0.
            Assert.DoesNotContain("still running", strOut);

            // The settings are loaded again from the store the child wrote to, not from what this
            // process still holds.
            TCStatic.LoadGlobalSettings("", false);
            var objSettings = TCStatic.objGlobalSettings;
            Assert.Equal(cCommonFunctions.GetAccessConnectionString(strPath), objSettings.objConInfo.StrConnectionDBPath);
            Assert.Equal(new[] { "Client:Acme", "Project:Alpha" }, objSettings.TagCollections.Select(l => l.Caption + ":" + string.Join(",", l.Tags.Select(t => t.Name))));
            Assert.Equal("Dev", objSettings.Reporters.DicList["Ann"].Category);
            // The domain added when the child started is saved together with the stored one.
            Assert.Equal("acme.com;example.com", Domains());
            // The idcd value changed by the page is not stored; the value written by Store is read
            // back.
            Assert.Equal("2026-01-05 10:00:00", objSettings.objOtherSettings.GetValue("idcd", TCStatic.PropertyDataType.dtString));
        }

        // Answers the dialogs while a job runs, the top one each time: objAnswer fills in and closes the job's own
        // dialog (returning true); any other is a message, noted with its text and answered OK.
        [Fact]
        public void SaveErrorIsShownAndTheWindowStays()
        {
            Store();
            dynamic frm = StartForm("admin@example.com");
            var objJson = new JavaScriptSerializer();
            var objSettings = (Dictionary<string, object>)objJson.DeserializeObject(frm.LoadCommenSettingJson());
            // Sending no tag lists at all makes the save fail, so the form must show the
            // not-filled-out message and stay open.
            objSettings["TagCollections"] = new object[0];
            var lstSeen = TestHost.AnswerDialogs("OK", () => frm.SaveSettings(objJson.Serialize(objSettings)));
            Assert.Contains(TCStatic.objLang.LNGALLVALUESNOTFILLEDOUT, string.Join(" ", lstSeen));
            Assert.False(frm.IsDisposed);
            frm.Dispose();
        }

        /// <summary>
        /// Starts false: the first ChooseAccess call in a process presses OK with the folder empty
        /// and sets it, and every later call fills in the folder.
        /// </summary>
        static bool blnFolderLeftEmpty;

        // In the sharing options, chooses an Access database in the folder (a new one, or the one there),
        // after a first OK with the folder left empty.
        static bool ChooseAccess(Form objForm, string strFolder, bool blnNew)
        {
            // Any form other than the sharing options gives false, so AnswerDialogs treats it as a
            // message and answers it with OK.
            var objSharing = objForm as frmSharingOption;
            if (objSharing == null) return false;
            objSharing.rdoAccess.Checked = true;
            objSharing.txtAccessFolder.Text = blnFolderLeftEmpty ? strFolder : "";
            blnFolderLeftEmpty = true;
            objSharing.chkNewDB.Checked = blnNew;
            objSharing.btnOK.PerformClick();
            return true;
        }

        // Child: starts the program and chooses a database in the sharing options, answering every message with OK.
        static void SharingChild(string[] args)
        {
            dynamic frm = StartForm("admin@example.com");
            // args[0] is the folder, and args[1] chooses between a new database ("new") and the
            // one already in the folder; HtmlReporting opens the sharing options.
            TestHost.AnswerDialogs("OK", () => frm.HtmlReporting(), f => ChooseAccess(f, args[0], args[1] == "new"));
            Console.WriteLine("still running");
        }

        [Fact]
        public void HtmlReportingCreatesOrLoadsTheChosenAccessDatabase()
        {
            string strOld = Store();
            string strFolder = Path.Combine(Path.GetTempPath(), "tcnew" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strFolder);
            var (intExit, strOut) = TestHost.RunChild("CommonSettingsTests.SharingChild", strFolder, "new");
            Assert.True(intExit == 0, strOut);
            // The first OK with an empty folder must produce the prompt for the folder before the
            // database is created.
            Assert.Contains("message: Please enter the folder for the Access database.", strOut);
            Assert.Contains(TCStatic.objLang.LNGDATABASECREATED.Replace("[PRODUCT]", "TimeCard"), strOut);
            Assert.DoesNotContain("still running", strOut);
            TCStatic.LoadGlobalSettings("", false);
            // After the child ends, the reloaded connection points at TimeCard3.mdb in the new
            // folder, and that database passes verification.
            Assert.Equal(cCommonFunctions.GetAccessConnectionString(Path.Combine(strFolder, "TimeCard3.mdb")), TCStatic.objTCConInfo.StrConnectionDBPath);
            Assert.True(TCStatic.objDataLayer.VerifyDataBase());
            // The tag list saved in the old store is carried into the new database.
            Assert.Equal("Client:Acme", string.Join("|", TCStatic.objGlobalSettings.TagCollections.Select(l => l.Caption + ":" + string.Join(",", l.Tags.Select(t => t.Name)))));

            (intExit, strOut) = TestHost.RunChild("CommonSettingsTests.SharingChild", Path.GetDirectoryName(strOld), "existing");
            Assert.Contains(TCStatic.objLang.LNGDATABASELOADED.Replace("[PRODUCT]", "TimeCard"), strOut);
            TCStatic.LoadGlobalSettings("", false);
            Assert.Equal(cCommonFunctions.GetAccessConnectionString(strOld), TCStatic.objTCConInfo.StrConnectionDBPath);
        }

        // Child: starts the program, presses the licence button and enters a made-up key, then cancels.
        static void LicenceChild(string[] args)
        {
            dynamic frm = StartForm("admin@example.com");
            bool blnFull = true;
            // The first time the licence form is on top, its key box is empty, so a key is entered
            // and Register is pressed; the next time the handler finds a key already there, it
            // presses Cancel, so registration is tried once.
            TestHost.AnswerDialogs("OK", () => blnFull = frm.btnLicenseclick(), f =>
            {
                var objLicense = f as frmLicense;
                if (objLicense == null) return false;
                if (objLicense.txtKey.Text != "") objLicense.btnCancel.PerformClick();
                else
                {
                    objLicense.txtEmail.Text = "admin@example.com";
                    objLicense.txtKey.Text = "ABCD-EFGH-IJKL-MNOP-QRST-UVWX";
                    objLicense.btnRegister.PerformClick();
                }
                return true;
            });
            // Prints the button's result, the registration status and the stored idrs value on one
            // line for the parent to match.
            Console.WriteLine("full=" + blnFull + " status=" + TCStatic.objGlobalSettings.objRegStatus
                + " idrs=" + TCStatic.objGlobalSettings.objOtherSettings.GetValue("idrs", TCStatic.PropertyDataType.dtString));
        }

        [Fact]
        public void LicenceButtonRefusesAMadeUpKey()
        {
            Store();
            var (intExit, strOut) = TestHost.RunChild("CommonSettingsTests.LicenceChild");
            Assert.Contains("message: " + TCStatic.objLang.LNGINVALIDKEY, strOut);
            // Carriage returns are removed so the expected line, which ends in an empty idrs,
            // matches whatever line ending the child wrote.
            Assert.Contains("full=False status=UnRegistered idrs=\n", strOut.Replace("\r", ""));
        }

        // Child: starts the program and ends it through the page's Cancel or the Escape key.
        static void CancelChild(string[] args)
        {
            dynamic frm = StartForm("admin@example.com");
            // Escape is sent through Form.ProcessDialogKey, a protected method, by reflection; the
            // page path calls the page's own cancel method.
            if (args[0] == "page") frm.HTMLCancel();
            else typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { Keys.Escape });
            Console.WriteLine("still running");
        }

        [Fact]
        public void CancelAndEscapeEndTheProgram()
        {
            Store();
            // Each way of closing runs in a separate child, because each one ends its process.
            foreach (string strHow in new[] { "page", "escape" })
            {
                var (intExit, strOut) = TestHost.RunChild("CommonSettingsTests.CancelChild", strHow);
                Assert.Equal(0, intExit);
                Assert.DoesNotContain("still running", strOut);
            }
        }
    }
}
