/*
 * Tests the TCUpgrade program under its three commands. TCUpgrade turns a folder holding the
 * Access store and ReportPath.txt into new global and personal settings files. TCSU writes its
 * libraries beside itself and sets a browser emulation value, and TCWG finds old installs and
 * still ends. Steps that show message boxes or need their own registry run in child processes
 * through TestHost, with the static helpers here as their entry points. The registry facts point
 * MONO_REGISTRY_PATH at a new folder before starting children, which inherit it, and run the
 * program from a copy of bin without its libraries so the files it writes can be compared.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TCCommonCode;
using Xunit;

namespace TimeCard.Tests
{
    // TCUpgrade.exe: v4 settings to v5 (TCUpgrade), libraries and emulation values, old installs (TCSU, TCWG).
    public class UpgradeTests
    {
        /// <summary>
        /// Left out by BinCopyWithoutLibraries; the TCSU fact then compares each of these files the
        /// program writes, byte for byte.
        /// </summary>
        static readonly string[] Libraries = { "bs365.dll", "bs365.pdb", "TCCommonCode.dll", "TCCommonCode.pdb", "Microsoft.SharePoint.Client.dll", "System.Web.Extensions.dll" };

        // Child: runs frmMain with the argument as TCUpgrade.exe's Main does, answering each message box with OK.
        static void RunUpgradeForm(string[] args)
        {
            // Started before Application.Run with no job, so every message box the form shows is
            // clicked OK and its text printed for the parent.
            TestHost.AnswerDialogs("OK");
            var objType = Assembly.LoadFrom(TestHost.BinPath("TCUpgrade.exe")).GetType("TCUpgrade.frmMain");
            // args[0] is the command, such as TCUpgrade or TCWG, handed to frmMain's constructor.
            Application.Run((Form)Activator.CreateInstance(objType, args[0]));
        }

        // Child: loads the settings as TCCommonSettings.exe does at start and prints what it read.
        static void LoadAsCommonSettings(string[] args)
        {
            // Language setup comes first, then the exe flag and workgroup mode, then the load with
            // its flags as they stand.
            TCStatic.SetupLanguage();
            bs365.cCommonFunctions.IsExe = true;
            TCStatic.IsSingleUser = false;
            TCStatic.LoadSettings(true, true, true, false, false, false, true);
            // The parent checks these lines, for example "global Client: Acme,Beta".
            Console.WriteLine("db " + TCStatic.objTCConInfo.StrConnectionDBPath);
            foreach (var objList in TCStatic.objGlobalSettings.TagCollections)
                Console.WriteLine("global " + objList.Caption + ": " + string.Join(",", objList.Tags.Select(t => t.Name)));
            foreach (var objList in TCStatic.objPersonalSettings.TagCollections)
                Console.WriteLine("personal " + objList.Caption + ": " + string.Join(",", objList.Tags.Select(t => t.Name)));
        }

        // Child: writes an old install's entry under HKLM's Uninstall key (Mono's registry at MONO_REGISTRY_PATH).
        static void SeedUninstall(string[] args)
        {
            // CreateSubKey opens an existing key, so seeding the same id twice overwrites both
            // values.
            using (var objKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + args[0]))
            {
                objKey.SetValue("DisplayName", args[1]);
                objKey.SetValue("UninstallString", args[2]);
            }
        }

        // A copy of bin/ (the program writes its libraries beside itself) without those libraries.
        static string BinCopyWithoutLibraries()
        {
            // A new random folder on each call, so repeated runs don't collide; the caller deletes
            // it.
            string strCopy = Path.Combine(Path.GetTempPath(), "tcupgrade" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strCopy);
            // Only top-level files of bin are copied; subfolders are not.
            foreach (string strFile in Directory.GetFiles(TestHost.BinPath("")))
                if (!Libraries.Contains(Path.GetFileName(strFile)))
                    File.Copy(strFile, Path.Combine(strCopy, Path.GetFileName(strFile)));
            return strCopy;
        }

        static void UseFreshMachineRegistry()
        {
            // The empty folder gives child processes started after this an empty machine registry;
            // the variable stays set in this test process.
            string strRegistry = Path.Combine(Path.GetTempPath(), "tcreg" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strRegistry);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", strRegistry);
        }

        [Fact]
        public void TCUpgradeTurnsV4FolderIntoV5SettingsThatCommonSettingsReads()
        {
            string strMdb = AccessStoreTests.CreateAccessStore(CommonCodeTests.TagList("Client", "Acme", "Beta"), CommonCodeTests.TagList("Project", "Alpha"));
            // With both settings files gone and ReportPath.txt naming the store's folder, the run
            // must report old settings; afterwards ReportPath.txt is removed and both settings
            // files exist.
            File.Delete(TCStatic.GetGlobalSettingsPath());
            File.Delete(TCStatic.GetPersonalSettingsPath());
            string strReportPath = Path.Combine(TCStatic.GetTCMyDocumentsFolder(), "ReportPath.txt");
            File.WriteAllText(strReportPath, Path.GetDirectoryName(strMdb) + Environment.NewLine);

            var objRun = TestHost.RunChild("UpgradeTests.RunUpgradeForm", "TCUpgrade");
            Assert.Equal(0, objRun.ExitCode);
            Assert.Contains("older version of the workgroup settings", objRun.Output);
            Assert.Contains("Upgrade finished!", objRun.Output);
            Assert.False(File.Exists(strReportPath));
            Assert.True(File.Exists(TCStatic.GetGlobalSettingsPath()));
            Assert.True(File.Exists(TCStatic.GetPersonalSettingsPath()));

            // A second child reads the new files; a personal Client list equal to the global one
            // shows the tags reached the personal settings.
            var objRead = TestHost.RunChild("UpgradeTests.LoadAsCommonSettings");
            Assert.Contains(strMdb, objRead.Output);
            Assert.Contains("global Client: Acme,Beta", objRead.Output);
            Assert.Contains("global Project: Alpha", objRead.Output);
            Assert.Contains("personal Client: Acme,Beta", objRead.Output);
        }

        [Fact]
        public void TCSUWritesTheLibrariesItRunsWithAndSetsEmulation()
        {
            UseFreshMachineRegistry();
            // The seeded entry's uninstall command is /bin/false.
            TestHost.RunChild("UpgradeTests.SeedUninstall", "{TCSU4}", "TimeCard for Outlook - Single User", "/bin/false");
            string strCopy = BinCopyWithoutLibraries();

            // Run from the copy, so the libraries it writes beside itself land in strCopy, not in
            // bin.
            var objRun = TestHost.Run(Path.Combine(strCopy, "TCUpgrade.exe"), "TCSU");
            Assert.Equal(0, objRun.ExitCode);
            // System.Web.Extensions.dll is compared with the assembly this test loads for
            // JavaScriptSerializer, not with a file in bin.
            foreach (string strLib in Libraries)
                Assert.Equal(File.ReadAllBytes(strLib == "System.Web.Extensions.dll" ? typeof(System.Web.Script.Serialization.JavaScriptSerializer).Assembly.Location : TestHost.BinPath(strLib)),
                    File.ReadAllBytes(Path.Combine(strCopy, strLib)));
            // The value is read from the current user's hive, not the fresh machine registry, and
            // checked as the number it stands at.
            using (var objKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION"))
                Assert.Equal(11001, objKey.GetValue("TCReporting.exe"));
            Directory.Delete(strCopy, true);
        }

        // Workgroup: the old network and client installs are found under the Uninstall key and announced;
        // removing them needs WScript.Shell / WMI, which fail here, and the program still finishes and ends.
        [Fact]
        public void TCWGFindsOldInstallsInRegistryAndEndsWhenRemovalFails()
        {
            UseFreshMachineRegistry();
            TestHost.RunChild("UpgradeTests.SeedUninstall", "{TCWG4}", "TimeCard for Outlook - Workgroup", "/bin/false");
            TestHost.RunChild("UpgradeTests.SeedUninstall", "{TCCT4}", "timecard client tool", "/bin/false");
            string strCopy = BinCopyWithoutLibraries();

            // The test assembly runs from the copy, so TCUpgrade.exe loads from strCopy and its
            // message boxes are answered.
            var objRun = TestHost.Run(Path.Combine(strCopy, "TimeCard.Tests.exe"), "UpgradeTests.RunUpgradeForm", "TCWG");
            Assert.Equal(0, objRun.ExitCode);
            Assert.Contains("older version of the Workgroup network and client tool installation", objRun.Output);
            Assert.Contains("Upgrade finished!", objRun.Output);
            // The library still appears in the copy after the removals fail.
            Assert.True(File.Exists(Path.Combine(strCopy, "TCCommonCode.dll")));
            Directory.Delete(strCopy, true);
        }
    }
}
