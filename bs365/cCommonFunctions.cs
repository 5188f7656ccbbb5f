// bs365 common functions: application state, registry, paths, connection strings, text helpers, processes.
// The Outlook members of this class are in cCommonFunctions.Outlook.cs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace bs365
{
    public static partial class cCommonFunctions
    {
        /// <summary>Free workgroup version (no key), full version (key accepted), and the two expired states that stop work.</summary>
        public enum RegStatus
        {
            /// <summary>
            /// RegStatusStringtoObject returns UnRegistered for null, empty or unknown text, so it
            /// is also the fallback status.
            /// </summary>
            UnRegistered,
            Registered,
            Reg_DateExpired,
            Reg_EmailExpired
        }

        public enum MSAccessDatabaseType { dbBoolean, dbCurrency, dbDate, dbInteger, dbLong, dbMemo, dbSingle, dbText }

        /// <summary>
        /// ObjOutlookVersion starts as Unknown.
        /// </summary>
        public enum OutlookVersion { Unknown, Outlook2003, Outlook2007, Outlook2010, Outlook2013, Outlook2016 }

        public static string ApplicationMode = "";
        /// <summary>
        /// ApplicationName goes into every log line written by cErrorHandling.WriteLog, between the
        /// time stamp and the message.
        /// </summary>
        public static string ApplicationName = "TimeCard";
        public static string ApplicationVersion = "";
        /// <summary>
        /// ProductName is the caption of every message box from ShowMessageBox and from
        /// cErrorHandling.
        /// </summary>
        public static string ProductName = "TimeCard";
        /// <summary>
        /// Read once when the class is first used, so it keeps the account name of the process
        /// owner from that point on.
        /// </summary>
        public static string CurrentUser = Environment.UserName;
        public static string strCurrentUserEmail = "";
        public static string strLinkLogId = "";
        public static string strLinkLogUniqueId = "";
        /// <summary>
        /// Taken from the process at type initialization; convertAccessConnectionbyBitness reads it
        /// to decide whether to rewrite Jet connection strings.
        /// </summary>
        public static bool Is64Bit = Environment.Is64BitProcess;
        public static bool IsExe = false;
        /// <summary>Set to true to write every LogAndCheck call to the log file.</summary>
        public static bool blnTrace = false;

        /// <summary>
        /// Returns true in every case, so the "if (!LogAndCheck(...)) return;" guards in callers
        /// never stop them. Its only effect is a TRACE log line when blnTrace is set, with a and b
        /// appended after the class and method.
        /// </summary>
        public static bool LogAndCheck(string currentfunction, string currentclass, string a = "", string b = "")
        {
            if (blnTrace)
                cErrorHandling.WriteLog("TRACE " + currentclass + "." + currentfunction + " " + a + " " + b);
            return true;
        }

        public static DialogResult ShowMessageBox(string text, MessageBoxButtons buttons, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            // Every box carries ProductName as its caption, and the caller gets the button the
            // user pressed.
            return MessageBox.Show(text, ProductName, buttons, icon);
        }

        #region registry and paths
        public static string GetRegistryPath()
        {
            // A subkey path under HKEY_CURRENT_USER, because GetValuesFromReg and SetValuesToReg
            // open it from Registry.CurrentUser.
            return @"Software\valvino.com\TimeCard\Settings";
        }

        public static string GetValuesFromReg(string strKey, string strPath)
        {
            // Returns "" both when the key is missing and when the value is missing, so callers
            // cannot tell an absent setting from an empty one. Non-string values come back through
            // ToString.
            using (RegistryKey objKey = Registry.CurrentUser.OpenSubKey(strPath))
            {
                if (objKey == null) return "";
                object objValue = objKey.GetValue(strKey);
                return objValue == null ? "" : objValue.ToString();
            }
        }

        public static void SetValuesToReg(string strKey, string strValue, string strPath)
        {
            // CreateSubKey opens the key or creates it. The value is written as a string, and null
            // is stored as "".
            using (RegistryKey objKey = Registry.CurrentUser.CreateSubKey(strPath))
            {
                objKey.SetValue(strKey, strValue ?? "");
            }
        }

        public static string getAppFolderPath(string strName)
        {
            // The folder sits under the user's roaming application data folder and is created on
            // first use. cErrorHandling.WriteLog goes through here with "TC" on every log write.
            string strPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), strName);
            if (!Directory.Exists(strPath)) Directory.CreateDirectory(strPath);
            return strPath;
        }

        public static string GetCurrentVersion()
        {
            // A value already set in ApplicationVersion wins. Otherwise the version comes from the
            // entry assembly, or from this assembly when GetEntryAssembly is null, as it is when
            // unmanaged code started the process.
            if (!string.IsNullOrEmpty(ApplicationVersion)) return ApplicationVersion;
            System.Reflection.Assembly objAssembly = System.Reflection.Assembly.GetEntryAssembly() ?? typeof(cCommonFunctions).Assembly;
            return objAssembly.GetName().Version.ToString();
        }

        /// <summary>True when the current version is newer than the last updated one.</summary>
        public static bool CheckVersionUpgrade(string[] strCurrent, string[] strLast)
        {
            // Parts are compared as numbers from the left, and a missing or non-numeric part
            // counts as 0. For example, {"2","10"} against {"2","9"} returns true at the second
            // part, because 10 > 9. {"1","0"} against {"1"} is equal throughout and returns false.
            int intCount = Math.Max(strCurrent.Length, strLast.Length);
            for (int i = 0; i < intCount; i++)
            {
                int intCur = 0, intLast = 0;
                if (i < strCurrent.Length) int.TryParse(strCurrent[i], out intCur);
                if (i < strLast.Length) int.TryParse(strLast[i], out intLast);
                if (intCur != intLast) return intCur > intLast;
            }
            return false;
        }
        #endregion

        #region connections
        public static string GetAccessConnectionString(string strPath)
        {
            // The path is placed into Data Source as it is, without quotes.
            return "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + strPath + ";";
        }

        /// <summary>The Jet 4.0 provider exists only for 32 bit; a 64 bit process needs the ACE provider.</summary>
        public static string convertAccessConnectionbyBitness(string strConnection)
        {
            // Null or empty input comes back unchanged.
            if (string.IsNullOrEmpty(strConnection)) return strConnection;
            if (Is64Bit)
                return strConnection.Replace("Microsoft.Jet.OLEDB.4.0", "Microsoft.ACE.OLEDB.12.0");
            return strConnection;
        }

        public static string ConvertMasterConnectionToDatabaseConnection(string strConnection, string strDatabase)
        {
            // Matches the first "Initial Catalog" or "Database" key in any case, together with its
            // value up to the next ';'. Only that one match is replaced, the key keeps its
            // spelling, and spaces around '=' are dropped. For example, "Server=s;Database=master"
            // becomes "Server=s;Database=Sales".
            System.Text.RegularExpressions.Regex objCatalog = new System.Text.RegularExpressions.Regex(@"(?i)(Initial Catalog|Database)\s*=\s*[^;]*");
            if (objCatalog.IsMatch(strConnection))
                return objCatalog.Replace(strConnection, m => m.Groups[1].Value + "=" + strDatabase, 1);
            // With no catalog key, one is appended. For example, "Server=s;" becomes
            // "Server=s;Initial Catalog=Sales;".
            return strConnection.TrimEnd(';') + ";Initial Catalog=" + strDatabase + ";";
        }
        #endregion

        #region language and licence
        /// <summary>0 means the user's own language.</summary>
        public static int GetlocalLanguagefromReturnValue(int intLangID)
        {
            // 0 maps to the LCID of the current UI culture, for example 1033 under en-US. Any
            // other ID is passed through unchecked.
            if (intLangID == 0) return CultureInfo.CurrentUICulture.LCID;
            return intLangID;
        }

        public static RegStatus RegStatusStringtoObject(string strStatus)
        {
            RegStatus objStatus;
            // Enum.TryParse ignores case here and also accepts numbers, so " registered " parses,
            // while "7" parses to an undefined value that IsDefined rejects.
            if (!string.IsNullOrEmpty(strStatus) && Enum.TryParse(strStatus.Trim(), true, out objStatus) && Enum.IsDefined(typeof(RegStatus), objStatus))
                return objStatus;
            return RegStatus.UnRegistered;
        }
        #endregion

        #region text
        public static double GetSafeDouble(string strValue)
        {
            if (string.IsNullOrEmpty(strValue)) return 0;
            strValue = strValue.Trim();
            string strDecimal = GetDecimalFormat();
            // The separator the culture does not use is turned into the one it does, so "1.5" and
            // "1,5" both read as 1.5 under either culture. Text that still fails to parse gives 0,
            // as do null and empty input.
            strValue = strValue.Replace(strDecimal == "," ? "." : ",", strDecimal);
            double dblValue;
            if (double.TryParse(strValue, NumberStyles.Any, CultureInfo.CurrentCulture, out dblValue)) return dblValue;
            return 0;
        }

        public static string GetDecimalFormat()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }

        public static string GetCurrencyFormat()
        {
            return CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
        }

        public static string GetSystemShortDateFormat()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }

        public static string GetLocalListSaprator()
        {
            return CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        }

        public static string GetSafeDBInsertCommand(string strValue)
        {
            // Doubles each single quote for an SQL string literal, so it's becomes it''s. Null
            // gives "".
            if (strValue == null) return "";
            return strValue.Replace("'", "''");
        }

        public static string TrimtoFirst255(string strValue)
        {
            return LimitCharactersToString(strValue, 255);
        }

        public static string getDomainfromEmail(string strEmail)
        {
            if (string.IsNullOrEmpty(strEmail)) return "";
            int intAt = strEmail.LastIndexOf('@');
            return intAt < 0 ? strEmail : strEmail.Substring(intAt + 1);
        }

        public static string LimitCharactersToString(string strValue, int intLength)
        {
            if (strValue == null) return "";
            // Null gives "". A negative intLength makes Substring throw, so callers must pass 0 or
            // more.
            return strValue.Length > intLength ? strValue.Substring(0, intLength) : strValue;
        }

        public static string LimitCharactersToString(object objValue, int intLength)
        {
            // A null object is treated as a null string and gives "".
            return LimitCharactersToString(objValue == null ? null : objValue.ToString(), intLength);
        }

        public static double GetCorrectDecimalValueForDB(decimal decValue)
        {
            // Math.Round on a decimal rounds halves to even by default, so 1.23445 becomes 1.2344
            // before the conversion to double.
            return Convert.ToDouble(Math.Round(decValue, 4));
        }

        /// <summary>Jet date literal.</summary>
        public static string GetAccessDateFormat(DateTime dteValue)
        {
            // The invariant culture keeps '/' and ':' literal whatever the user's locale. '#' is
            // not a date format specifier, so it is copied as the Jet delimiter, and the month
            // comes before the day.
            return dteValue.ToString("#MM/dd/yyyy HH:mm:ss#", CultureInfo.InvariantCulture);
        }

        /// <summary>Internal SharePoint field name for a display name; the name itself when unknown.</summary>
        public static string SPGetInternalName(Dictionary<string, string> dicNames, string strName)
        {
            string strInternal;
            // A null dictionary, or a name not in it, returns the name unchanged, including null.
            if (dicNames != null && strName != null && dicNames.TryGetValue(strName, out strInternal)) return strInternal;
            return strName;
        }
        #endregion

        #region processes
        public static void ExecuteApplication(string strPath, string strArguments, bool blnWait)
        {
            try
            {
                // Without the shell, strPath must point to an executable, not a document. The
                // working directory is the executable's own folder.
                Process objProcess = Process.Start(new ProcessStartInfo(strPath, strArguments ?? "") { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(strPath) });
                // With blnWait the caller blocks until the started process exits. A start failure
                // is logged with the path and not rethrown.
                if (blnWait && objProcess != null) objProcess.WaitForExit();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false, strPath);
            }
        }

        private static string ProcessName(string strName)
        {
            // Drops the directory and a trailing ".exe" in any case, to match Process.ProcessName,
            // which has no extension. For example, "C:\x\App.EXE" gives "App".
            strName = Path.GetFileName(strName);
            return strName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? strName.Substring(0, strName.Length - 4) : strName;
        }

        private static bool IsProcessNamed(Process objProcess, string strName)
        {
            try
            {
                if (string.Equals(objProcess.ProcessName, strName, StringComparison.OrdinalIgnoreCase)) return true;
                // under Mono a managed program runs as "mono" with the exe on its command line
                string strCmdLine = "/proc/" + objProcess.Id + "/cmdline";
                // The /proc file exists only on Linux, so elsewhere the check falls through to
                // false.
                if (!File.Exists(strCmdLine)) return false;
                // The arguments in cmdline are NUL-separated, and each one is reduced by
                // ProcessName. For example, "mono /opt/app/Tool.exe" matches "Tool".
                foreach (string strArg in File.ReadAllText(strCmdLine).Split('\0'))
                {
                    if (strArg.Length > 0 && string.Equals(ProcessName(strArg), strName, StringComparison.OrdinalIgnoreCase)) return true;
                }
                return false;
            }
            catch
            {
                // A process that exited or cannot be read during the check counts as not matching.
                return false;
            }
        }

        private static List<Process> GetProcesses(string strName)
        {
            List<Process> lstResult = new List<Process>();
            strName = ProcessName(strName);
            foreach (Process objProcess in Process.GetProcesses())
            {
                // The current process is left out, so IsProcessRunning and KillProcess never find
                // or end the caller itself.
                if (objProcess.Id != Process.GetCurrentProcess().Id && IsProcessNamed(objProcess, strName)) lstResult.Add(objProcess);
            }
            return lstResult;
        }

        public static bool IsProcessRunning(string strName)
        {
            return GetProcesses(strName).Count > 0;
        }

        public static void KillProcess(string[] strNames)
        {
            foreach (string strName in strNames)
            {
                foreach (Process objProcess in GetProcesses(strName))
                {
                    // Each kill is tried on its own. A failure is logged with the name, and the
                    // loop goes on to the next process and name.
                    try { objProcess.Kill(); }
                    catch (Exception ex) { new cErrorHandling(new StackTrace(1, true), ex, false, strName); }
                }
            }
        }
        #endregion
    }
}
