/*
 * Runs as a hidden setup helper chosen by a command string: TCSU removes an older single-user
 * install, TCWG looks for older workgroup network and client tool installs, and TCUpgrade looks
 * for older settings files. For TCSU and TCWG, the constructor first writes embedded library files
 * beside the executable. Form1_Load sets the flags the rest of the form shares, then either exits
 * or starts a one-shot timer. The timer handler uninstalls what was flagged, migrates settings and
 * exits the process. Products are found through the registry Uninstall key or WMI Win32_Product,
 * and removed by running their uninstall command through WScript.Shell, with a WMI Uninstall call
 * as fallback.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Management;
using Microsoft.Win32;
using TCCommonCode;
using bs365;

namespace TCUpgrade
{
    public partial class frmMain : Form
    {

        #region variables

        /// <summary>
        /// Command string passed to the constructor, trimmed; only "TCSU", "TCWG" and "TCUpgrade"
        /// lead to any work.
        /// </summary>
        string _Command;
        /// <summary>
        /// Set only for TCUpgrade: true when the global settings file is absent and ReportPath.txt
        /// exists in the TimeCard documents folder.
        /// </summary>
        bool Isv4SettingsPresent = false;
        bool Isv4ClienttoolInstalled = false;
        /// <summary>
        /// True for TCWG and TCUpgrade; only then can Load start the timer, so a TCSU run always
        /// ends inside Load.
        /// </summary>
        bool IsWorkGroupUpgrade = false;
        /// <summary>
        /// Set only for TCWG, from WMI first and then the registry; it makes the timer uninstall
        /// the product named in TCWorkGroupName.
        /// </summary>
        bool IsOldWorkGroupInstalled = false;
        /// <summary>
        /// Set by the settings migration's catch block; it keeps ReportPath.txt so the next run
        /// detects the old settings again.
        /// </summary>
        bool Isv4SettingsUpgradeFailed = false;
        /// <summary>
        /// Display name looked up in the registry and WMI; set only for TCSU and TCWG, so it is
        /// null under TCUpgrade, where no lookup uses it.
        /// </summary>
        string TCProductName;


        string TCWorkGroupName;


        #endregion

        /// <summary>
        /// Writes the startup files from the constructor, before Form1_Load runs; that method's
        /// code uses types from TCCommonCode, so the file is in place before that method first
        /// runs.
        /// </summary>
        public frmMain(string Command)
        {
            _Command = Command;
            InitializeComponent();
            if (!string.IsNullOrEmpty(_Command))
                _Command = _Command.Trim();
            if ((_Command == "TCSU" | _Command == "TCWG"))
                CreateStartupDlls(Application.StartupPath);
        }

        /// <summary>
        /// Decides what to do, and the process ends here for every path except a workgroup upgrade
        /// that found something. For TCSU, an installed product is uninstalled right away. For TCWG
        /// and TCUpgrade, the findings are shown in a message and the work is left to the timer.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e)
        {
            this.Hide();
            try
            {

                string strsIEAdd = "";

                this.TopMost = true;

                // Static values on the shared library are set before any other call into it in
                // this method.
                cCommonFunctions.IsExe = true;
                cCommonFunctions.ApplicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                cCommonFunctions.ProductName = "TimeCard";
                cCommonFunctions.ApplicationName = "TimeCard Workgroup Setup";

                if (!string.IsNullOrEmpty(_Command))
                {
                    _Command = _Command.Trim();
                }
                if (_Command == "TCSU")
                {
                    this.TCProductName = "TimeCard for Outlook - Single User";
                    strsIEAdd = "Outlook.exe,TCReporting.exe,TCReporting64.exe,TCSingleSettings.exe,TCExampleData.exe";
                }
                else if (_Command == "TCWG")
                {
                    this.TCProductName = "TimeCard Client Tool";
                    this.TCWorkGroupName = "TimeCard for Outlook - Workgroup";
                    IsWorkGroupUpgrade = true;
                    strsIEAdd = "Outlook.exe,TCReporting.exe,TCReporting64.exe,TCExampleData.exe,TCCommonSettings.exe,TCPersonalSettings.exe";
                }
                else if (_Command == "TCUpgrade")
                {
                    IsWorkGroupUpgrade = true;
                    string strGlobalPath = TCStatic.GetGlobalSettingsPath();

                    // The old settings count as present only when the new global settings file is
                    // missing; ReportPath.txt is then also required, because the migration reads
                    // its folder path from it.
                    Isv4SettingsPresent = !System.IO.File.Exists(strGlobalPath);
                    if (Isv4SettingsPresent)
                    {
                        string strReportFile = Path.Combine(TCStatic.GetTCMyDocumentsFolder(), "ReportPath.txt");
                        Isv4SettingsPresent = System.IO.File.Exists(strReportFile);
                    }
                }


                // Registers the listed executables through cIEEmulation; TCUpgrade leaves the list
                // empty and skips this.
                if (!string.IsNullOrEmpty(strsIEAdd))
                {
                    cIEEmulation IE = new cIEEmulation();

                    IE.SetApplicationinIE(strsIEAdd);
                }

                // Skipped for TCUpgrade, so both install flags stay false and only the settings
                // case can lead to an upgrade.
                bool IsProgrammInstalled = false;
                if (_Command != "TCUpgrade")
                {
                    //This is the case of singleuser upgrade 
                    //and workgroup client upgrade.
                    IsProgrammInstalled = IsOldClinetToolInstalled(TCProductName);
                    if (IsWorkGroupUpgrade)
                    {
                        // The network installation is checked through WMI first; the registry scan
                        // is a second chance when WMI finds nothing or fails.
                        IsOldWorkGroupInstalled = IsOldClinetToolInstalled(TCWorkGroupName);
                        if (!IsOldWorkGroupInstalled)
                        {
                            IsOldWorkGroupInstalled = GetInstalledAppsfromReg(TCWorkGroupName);
                        }
                    }

                    // For TCSU with a WMI match, the registry uninstall command is tried first and
                    // the WMI Uninstall method only if that fails. For a workgroup upgrade the
                    // else branch always runs, and its registry result replaces the WMI result.
                    if (IsProgrammInstalled && !IsWorkGroupUpgrade)
                    {
                        if (!UninstallUsingUninstallString(TCProductName))
                            UninstallProgramusingManagementobject(TCProductName);
                    }
                    else
                    {
                        IsProgrammInstalled = GetInstalledAppsfromReg(TCProductName);
                        // Only TCSU uninstalls here; for TCWG the flag is kept so the timer
                        // handler can remove the client tool after the user has seen the message.
                        if ((IsProgrammInstalled & (IsWorkGroupUpgrade == false)))
                            UninstallUsingUninstallString(TCProductName);

                    }
                }
                Isv4ClienttoolInstalled = IsProgrammInstalled;

                // Each nonempty combination of the three flags matches one branch below. For
                // example, TCWG with an old network install and client tool but no settings (TCWG
                // never sets the settings flag) gets the "network and client tool" message.
                if ((IsOldWorkGroupInstalled || Isv4ClienttoolInstalled || Isv4SettingsPresent) && IsWorkGroupUpgrade)
                {
                    string Message = "";
                    if (IsOldWorkGroupInstalled && Isv4ClienttoolInstalled && Isv4SettingsPresent)
                        Message = "TimeCard Workgroup has detected an older version of the Workgroup network installation, client tool installation and settings. They will be upgraded now.";
                    else if (Isv4ClienttoolInstalled && Isv4SettingsPresent)
                        Message = "TimeCard Workgroup has detected an older version of the Workgroup client tool installation and settings. They will be upgraded now.";
                    else if (IsOldWorkGroupInstalled && Isv4SettingsPresent)
                        Message = "TimeCard Workgroup has detected an older version of the Workgroup network installation and settings. They will be upgraded now.";
                    else if (IsOldWorkGroupInstalled && Isv4ClienttoolInstalled)
                        Message = "TimeCard Workgroup has detected an older version of the Workgroup network and client tool installation. They will be upgraded now.";
                    else if (Isv4ClienttoolInstalled)
                        Message = "TimeCard Workgroup has detected an older older version of the client tool installation. It will be upgraded now.";
                    else if (IsOldWorkGroupInstalled)
                        Message = "TimeCard Workgroup has detected an older version of the work group network installation. It will be upgraded now.";
                    else if (Isv4SettingsPresent)
                        Message = "TimeCard Workgroup has detected an older version of the workgroup settings. They will be upgraded now.";
                    if (!string.IsNullOrEmpty(Message))
                    {
                        MessageBox.Show(Message, "TimeCard Workgroup", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // A 5 ms one-shot timer lets Load return before the long uninstall work
                        // starts on the UI thread.
                        timWorkGroupUpgrade.Interval = 5;
                        timWorkGroupUpgrade.Enabled = true;

                    }
                    else
                    {
                        Environment.Exit(0);
                    }
                }
                else
                {
                    Environment.Exit(0);
                }
            }
            catch
            {
                // Any failure during detection ends the process with exit code 0, as when nothing
                // is found.
                Environment.Exit(0);
            }
            finally
            {
                this.TopMost = false;
            }


        }


        /// <summary>
        /// Wraps the WMI check so that any failure counts as not installed.
        /// </summary>
        private bool IsOldClinetToolInstalled(string OldClientToolProductName)
        {
            bool Isfound = false;
            try
            {
                Isfound = CheckIsProductInstalledUsingManagementObject(OldClientToolProductName);

            }
            catch
            {
            }

            return Isfound;
        }

        /// <summary>
        /// Scans the subkeys under HKLM Uninstall for a DisplayName equal to ProductName, ignoring
        /// case, and returns the first match's UninstallString. Subkeys without those values throw
        /// inside the inner try and are skipped. It returns an empty string when nothing matches or
        /// the key cannot be opened.
        /// </summary>
        public string FindUninstallString(string ProductName)
        {
            string UninstallCommand = "";
            try
            {

                string UninstallRoot = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

                using (RegistryKey UninstallNode = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(UninstallRoot))
                {

                    foreach (string subkey_name in UninstallNode.GetSubKeyNames())
                    {
                        using (RegistryKey subkey = UninstallNode.OpenSubKey(subkey_name))
                        {

                            try
                            {
                                if (subkey.GetValue("DisplayName").ToString().ToLower() == ProductName.ToLower())
                                {
                                    UninstallCommand = subkey.GetValue("UninstallString").ToString();
                                    break;
                                }

                            }
                            catch
                            {
                            }
                        }
                    }

                }
            }
            catch
            {
            }

            return UninstallCommand;

        }
        /// <summary>
        /// Runs the same HKLM Uninstall scan as FindUninstallString, but only reports whether a
        /// matching DisplayName exists.
        /// </summary>
        public bool GetInstalledAppsfromReg(string ProductName)
        {
            bool IsProgrammInstalled = false;
            try
            {

                string UninstallRoot = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

                using (RegistryKey UninstallNode = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(UninstallRoot))
                {

                    foreach (string subkey_name in UninstallNode.GetSubKeyNames())
                    {
                        using (RegistryKey subkey = UninstallNode.OpenSubKey(subkey_name))
                        {

                            try
                            {
                                if (subkey.GetValue("DisplayName").ToString().ToLower() == ProductName.ToLower())
                                {
                                    IsProgrammInstalled = true;
                                    break;
                                }

                            }
                            catch
                            {
                            }
                        }
                    }

                }
            }
            catch
            {
            }

            return IsProgrammInstalled;
        }
        /// <summary>
        /// Asks WMI Win32_Product for entries whose Name equals ProductName; any result means
        /// installed. A failed query returns false.
        /// </summary>
        public bool CheckIsProductInstalledUsingManagementObject(string ProductName)
        {
            bool IsInstalled = false;
            try
            {
                string query = "SELECT * FROM Win32_Product where Name = '" + EscapeWqlValue(ProductName) + "'";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                ManagementObjectCollection coll = searcher.Get();

                if (coll.Count != 0)
                    IsInstalled = true;
                searcher = null;
                coll = null;

            }
            catch
            {
                IsInstalled = false;
            }

            return IsInstalled;
        }
        /// <summary>
        /// Calls the WMI Uninstall method on the first result whose Name matches ProductName
        /// exactly, case included. True means the call returned without throwing, not that the
        /// product is gone.
        /// </summary>
        public bool UninstallProgramusingManagementobject(string ProductName)
        {
            bool IsUninstalled = false;
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(
    "SELECT * " +
      "FROM Win32_Product " +
      "WHERE Name = '" + EscapeWqlValue(ProductName) + "'");

                foreach (ManagementObject currentObj in searcher.Get())
                {
                    try
                    {
                        if ((currentObj["Name"].ToString() == ProductName))
                        {
                            object Status = currentObj.InvokeMethod("Uninstall", null);
                            IsUninstalled = true;
                            break;
                        }
                    }
                    catch
                    {
                    }
                }

            }
            catch
            {
                IsUninstalled = false;
            }

            return IsUninstalled;

        }

        /// <summary>
        /// Escapes a value for a single-quoted WQL string by doubling backslashes first and then
        /// prefixing apostrophes. For example, "Tom's\App" becomes "Tom\'s\\App"; null or empty
        /// gives "".
        /// </summary>
        private static string EscapeWqlValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "";
            // The backslash replacement must come first, or the backslashes added before
            // apostrophes would be doubled too.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Returns false without running anything when no uninstall command is registered or
        /// WScript.Shell cannot be created; callers then fall back to the WMI uninstall.
        /// </summary>
        public bool UninstallUsingUninstallString(string ProductName)
        {
            bool IsUninstalled = false;
            try
            {
                string Uninstallcommand = FindUninstallString(ProductName);
                if (string.IsNullOrEmpty(Uninstallcommand))
                    return IsUninstalled;

                object WshShell = null;
                //Uninstall the sub program.
                try
                {

                    Type WshShellType = Type.GetTypeFromProgID("WScript.Shell");
                    WshShell = Activator.CreateInstance(WshShellType);
                }
                catch (Exception ex)
                {
                    return IsUninstalled;
                }

                // The switches are appended to the registered command as they stand. A command "X"
                // runs as "X /uninst /s".
                Uninstallcommand = Uninstallcommand + " /uninst /s";
                // Late-bound WScript.Shell Run with window style 1 and waitOnReturn true, so this
                // call blocks until the uninstaller exits. That keeps the uninstalls in the timer
                // handler running one at a time.
                WshShell.GetType().InvokeMember(
                   "Run",
                     System.Reflection.BindingFlags.InvokeMethod, null,
                     WshShell, new object[] { Uninstallcommand, 1, true });


                Marshal.ReleaseComObject(WshShell);
                WshShell = null;
                IsUninstalled = true;
            }
            catch (Exception ex)
            {
                IsUninstalled = false;
            }


            return IsUninstalled;

        }

        #region Workgroup upgrade

        /// <summary>
        /// Disables the timer first so the work runs once. It removes the network installation,
        /// then the client tool, then migrates the settings, as flagged by Form1_Load. The finally
        /// block always reports completion and exits, even after an exception.
        /// </summary>
        private void timWorkGroupUpgrade_Tick(System.Object sender, System.EventArgs e)
        {
            cAddLoader objLoader = new cAddLoader(this, 12);
            timWorkGroupUpgrade.Enabled = false;
            try
            {
                if (IsOldWorkGroupInstalled)
                {
                    objLoader.ShowLoader("Uninstalling older TimeCard network installation, please wait.", "TimeCard Workgroup");
                    // Each removal tries the registered uninstall command first and the WMI
                    // Uninstall method only when that returns false.
                    if (!UninstallUsingUninstallString(TCWorkGroupName))
                    {
                        UninstallProgramusingManagementobject(TCWorkGroupName);
                    }
                    objLoader.HideLoader();

                }
                if (Isv4ClienttoolInstalled)
                {
                    objLoader.ShowLoader("Uninstalling older TimeCard client tool, please wait.", "TimeCard Workgroup");
                    if (!UninstallUsingUninstallString(TCProductName))
                    {
                        UninstallProgramusingManagementobject(TCProductName);
                    }
                    objLoader.HideLoader();
                }

                if (Isv4SettingsPresent)
                {
                    objLoader.ShowLoader("Upgrading older settings, please wait.", "TimeCard Workgroup");
                    Upgradev4SettingstoV5Settings();
                    objLoader.HideLoader();
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                objLoader = null;
                MessageBox.Show("Upgrade finished!", "TimeCard Workgroup", MessageBoxButtons.OK, MessageBoxIcon.Information);

                if (_Command == "TCUpgrade")
                {
                    // ReportPath.txt is what marks old settings as present, so deleting it stops
                    // the next TCUpgrade run from detecting them again. It is kept when the
                    // migration threw, so that the next run tries again.
                    string ReportPathFile = Path.Combine(TCStatic.GetTCMyDocumentsFolder(), "ReportPath.txt");
                    if (System.IO.File.Exists(ReportPathFile) && !Isv4SettingsUpgradeFailed)
                    {
                        try
                        {
                            System.IO.File.Delete(ReportPathFile);
                        }
                        catch
                        {
                        }
                    }
                }
                Environment.Exit(0);
            }
        }


        /// <summary>
        /// Reads the old data folder from ReportPath.txt and prefers TimeCard3.mdb (Access) over
        /// TimeCardConnection.txt (SQL Server connection text). If neither file is there, it does
        /// nothing and the marker file is still deleted afterwards.
        /// </summary>
        private void Upgradev4SettingstoV5Settings()
        {
            try
            {
                string MDBWorkGroupFilename = "TimeCard3.mdb";
                string strTextWorkGroupFilename = "TimeCardConnection.txt";
                bool IsMDBFilePresent = false;
                bool IsTextWorkGroupFilePresent = false;
                string ReportPathFile = Path.Combine(TCStatic.GetTCMyDocumentsFolder(), "ReportPath.txt");
                string ConnectionString = "";
                cConnectionInfo objConInfo;
                if (File.Exists(ReportPathFile))
                {
                    string strReportPath = (string)File.ReadAllText(ReportPathFile);
                    // Line breaks are removed and the text is trimmed, so a path saved with a
                    // trailing newline still combines cleanly with the file names.
                    strReportPath = strReportPath.Replace(Environment.NewLine, "").Trim();

                    objConInfo = new cConnectionInfo();

                    IsMDBFilePresent = File.Exists(Path.Combine(strReportPath, MDBWorkGroupFilename));
                    if (!IsMDBFilePresent)
                    {
                        IsTextWorkGroupFilePresent = File.Exists(Path.Combine(strReportPath, strTextWorkGroupFilename));
                    }
                    if (IsMDBFilePresent | IsTextWorkGroupFilePresent)
                    {
                        if (IsMDBFilePresent)
                        {
                            ConnectionString = cCommonFunctions.GetAccessConnectionString(Path.Combine(strReportPath, MDBWorkGroupFilename));
                            objConInfo.ConnectionType = cConnectionInfo.DBConnectionType.MsAccess97;
                            objConInfo.StrConnectionDBPath = ConnectionString;
                        }
                        else if (IsTextWorkGroupFilePresent)
                        {
                            try
                            {
                                // A read failure leaves the connection string empty. The type is
                                // still set to SQL Server, but StrConnectionDBPath is then left
                                // unset.
                                ConnectionString = File.ReadAllText(Path.Combine(strReportPath, strTextWorkGroupFilename));
                            }
                            catch
                            {
                            }
                            objConInfo.ConnectionType = cConnectionInfo.DBConnectionType.SQLServer;
                            if (!string.IsNullOrEmpty(ConnectionString))
                                objConInfo.StrConnectionDBPath = ConnectionString;
                        }
                        //Global Settings
                        TCStatic.objTCConInfo = objConInfo;
                        // The connection and both settings objects are put on TCStatic before the
                        // data layer is created; the data layer gets no connection of its own.
                        TCStatic.SetupLanguage();
                        TCStatic.objGlobalSettings = new cGlobalSettings();
                        TCStatic.objPersonalSettings = new cPersonalSettings();
                        TCStatic.objGlobalSettings.objConInfo = objConInfo;
                        TCStatic.objTCConInfo = objConInfo;

                        TCCommonCode.DBCode.cDataLayer objDataLayer = new TCCommonCode.DBCode.cDataLayer();
                        // When Connect returns false, nothing is saved and the failure flag stays
                        // false, so the marker file is deleted anyway.
                        if (objDataLayer.Connect())
                        {
                            TCStatic.objGlobalSettings.GetSettings("", false);
                            TCStatic.objGlobalSettings.SaveJsonSettings();
                            // The flag passed is true only when the personal settings have no tag
                            // collections yet.
                            if (TCStatic.objPersonalSettings.TagCollections.Count == 0)
                                TCStatic.CopyGlobalSettingstoPersonalSettings(true);
                            else
                                TCStatic.CopyGlobalSettingstoPersonalSettings(false);
                            TCStatic.objPersonalSettings.SaveSettings();
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // Marks the migration as failed so the timer handler keeps ReportPath.txt. The
                // stack trace skips one frame before it is passed to cErrorHandling with the
                // exception.
                Isv4SettingsUpgradeFailed = true;
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, true);
            }
        }

        #endregion

        #region Create dlls in the TimeCard folder

        /// <summary>
        /// Writes each embedded resource into the folder, overwriting what is there. The first
        /// exception stops the remaining writes without reporting.
        /// </summary>
        private void CreateStartupDlls(string strFolderPath)
        {
            try
            {
                byte[] objByteFile;
                string strFilePath = "";

                //Microsoft SharePoint Client
                //Microsoft.SharePoint.Client.dll
                //Microsoft.SharePoint.Client.Runtime.dll
                //System.Web.Extensions.dll

                objByteFile = TCUpgrade.Properties.Resources.bs365;
                strFilePath = Path.Combine(strFolderPath , "bs365.dll");
                WriteFile(objByteFile, strFilePath , true);

                objByteFile = TCUpgrade.Properties.Resources.bs3651;
                strFilePath = Path.Combine(strFolderPath , "bs365.pdb");
                WriteFile(objByteFile, strFilePath , true);

                objByteFile = TCUpgrade.Properties.Resources.TCCommonCode;
                strFilePath = Path.Combine(strFolderPath , "TCCommonCode.dll");
                WriteFile(objByteFile, strFilePath , true);
                objByteFile = TCUpgrade.Properties.Resources.TCCommonCode1;
                strFilePath = Path.Combine(strFolderPath , "TCCommonCode.pdb");
                WriteFile(objByteFile, strFilePath , true);
                WriteFile(objByteFile, strFilePath , true);

                // This and the next path are built by plain concatenation with a backslash; the
                // earlier ones use Path.Combine.
                strFilePath = strFolderPath + "\\Microsoft.SharePoint.Client.dll";
                objByteFile = TCUpgrade.Properties.Resources.Microsoft_SharePoint_Client;
                WriteFile(objByteFile, strFilePath , true);

                // No Microsoft.SharePoint.Client.Runtime.dll: the SharePoint stand-in is one assembly, Microsoft.SharePoint.Client.dll, written above.
                //objByteFile = TCUpgrade.Properties.Resources.Microsoft_SharePoint_Client_Runtime;
                //strFilePath = strFolderPath + "\\Microsoft.SharePoint.Client.Runtime.dll";
                //WriteFile(objByteFile, strFilePath , true);

                objByteFile = TCUpgrade.Properties.Resources.System_Web_Extensions;
                strFilePath = strFolderPath + "\\System.Web.Extensions.dll";
                WriteFile(objByteFile, strFilePath , true);




            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Deletes an existing file when Overwrite is true; FileMode.Create also truncates one that
        /// remains. Closing the BinaryWriter closes the FileStream too. Errors are ignored, so
        /// callers cannot tell whether the file was written.
        /// </summary>
        private void WriteFile(byte[] objFile, string fileNameWithFolderPath, bool Overwrite)
        {
            try
            {

                if (Overwrite)
                {
                    if (File.Exists(fileNameWithFolderPath))
                    {
                        File.Delete(fileNameWithFolderPath);
                    }
                }
                //Create the file
                FileStream objFileStream = new FileStream(fileNameWithFolderPath, FileMode.Create, FileAccess.ReadWrite);
                System.IO.BinaryWriter bnWriter = new System.IO.BinaryWriter(objFileStream);
                bnWriter.Write(objFile);
                bnWriter.Flush();
                bnWriter.Close();
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
    }
}
