/*
 * Shared constants for the TimeCard program: file and executable names, a registry path,
 * SharePoint list titles and UI text. TCExeName picks the reporting executable by process bitness,
 * and TCSPConst fills a private template with the current user to form a calendar name through a
 * cSharePointHelper. Every other member is a compile-time constant.
 */
using System;
using System.Diagnostics;
using bs365;

namespace TCCommonCode
{
    /// <summary>
    /// These values are const, so C# copies them into every assembly that reads them; changing one
    /// means rebuilding those callers, not only this library.
    /// </summary>
    public sealed class TCConst
    {
        public const string ProductName = "TimeCard";
        public const bool IsPrimiumMember = false;
        public const string MyTimeCards = "My TimeCards";
        public const string DBName = "TimeCard3.mdb";
        public const string SQLScript = "CreateDBTC.sql";
        public const string ConnectionTxt = "TimeCardConnection.txt";
        /// <summary>
        /// CreateSQLDatabase replaces this placeholder text in the CreateDBTC script with the real
        /// database name, so the script and this value must match.
        /// </summary>
        public const string SQLDBNAME = "TimeCardSQL";
        public const string TCPersonalSettings = "TCPersonalSettings.txt";
        public const string TCGlobalSettings = "TCGlobalSettings.txt";
        public const string TCAppFolder = "TC";
        /// <summary>
        /// Registry subkey path; the doubled backslashes are C# escapes for single separators.
        /// </summary>
        public const string TCRegistryPath = "Software\\valvino.com\\TimeCard\\Settings";
        /// <summary>
        /// The ForPersonal labels address a single user joining an existing database, while the
        /// plain versions address the administrator or first user who sets it up.
        /// </summary>
        public const string SharingFromLable1Para1ForPersonal = "With TimeCard you can report time from the Outlook calendar to a central database. In this dialog you should specify what database site to report to.";
        public const string SharingFromLable2Para1ForPersonal = "Please select the database the TimeCard administrator has created for reporting and sharing. Select either an Access database or an SQL Server database and enter your login details if necessary.";
        public const string SharingFromLable1Para1 = "With TimeCard users can report time from the Outlook calendar to a central database. In this dialog the administrator/first user should define what database to report to. The same database will also be used for the shared settings.";
        public const string SharingFromLable2Para1 = "Please select how you wish to share your data. TimeCard supports all versions of Access and SQL Server. For SQL you need to have your own SQL Server, in-house or hosted. If you select the Access database, TimeCard can create the database for you.";
        public const string SharingOptionsAccessTextPara1 = "The data will be stored in an Access database in a shared network folder. You may either use an existing Access database or let TimeCard create a new one. In both cases the administrator/first user must give the path to the network folder. When subsequent TimeCard users connect to the same network folder, TimeCard will load the settings from the database file.";
        public const string SharingOptionsSQLTextPara1 = "The data will be stored in an SQL Server database. The administrator/first user may either configure an existing SQL Server database or use the .sql file provided with TimeCard. The application creates the database tables on the SQL server, and the settings are also saved to the local PCs.  When subsequent TimeCard users connect to the same SQL Server database, TimeCard will load the settings and save the data to the local PCs.";
        public const string CommandAutoUpdate = "AUTOUPDATE";
        public const string TCExcelReport = "TimeCardReport.xlsx";
        public const string CheckSUKey = "TCSU";
        public const string CheckWGKey = "TCWG";
        public const string TCClientCallBack = "TCClientCallBack.txt";
        public const string StartSynchCallback = "StartSynchCallback.txt";
        public const string SETTINGSAPPSUBJECT = "TimeCard Personal Settings";
        public const string TCExampleAppBody = "Lorem ipsum dolor sit amet, consectetuer adipiscing elit. Maecenas porttitor congue massa. Fusce posuere, magna sed pulvinar ultricies, purus lectus malesuada libero, sit amet commodo magna eros quis urna. Nunc viverra imperdiet enim. Fusce est. Vivamus a tellus.Pellentesque habitant morbi tristique senectus et netus et malesuada fames ac turpis egestas. Proin pharetra nonummy pede. Mauris et orci. Aenean nec lorem. In porttitor. Donec laoreet nonummy augue.Suspendisse dui purus, scelerisque at, vulputate vitae, pretium mattis, nunc. Mauris eget neque at sem venenatis eleifend. Ut nonummy.";
        public const string RegDBConnectionKey = "DBConnections";
        public const string ReportingCallback = "ReportingCallback.txt";
    }

    public sealed class TCExeName
    {
        public const string TCSUSettings = "TCSingleSettings.exe";
        public const string TCAddinDLL = "TCClientTool.dll";
        public const string TCCommonCodeDLL = "TCCommonCode.dll";
        public const string TCCommonSettings = "TCCommonSettings.exe";
        public const string TCPersonalSettings = "TCPersonalSettings.exe";
        public const string TCStatistics = "TCStatistics.exe";
        public const string TCExmapleData = "TCExampleData.exe";
        public const string TCUpgrade = "TCUpgrade.exe";
        public const string TCSPSynch = "TCSPSynch.exe";

        /// <summary>
        /// Computed on each read rather than declared const, because it depends on
        /// bs365.cCommonFunctions.Is64Bit: false gives TCReporting.exe and true gives
        /// TCReporting64.exe.
        /// </summary>
        public static string TCReporting
        {
            get
            {
                if (!bs365.cCommonFunctions.Is64Bit)
                {
                    return "TCReporting.exe";
                }
                else
                {
                    return "TCReporting64.exe";
                }
            }
        }
    }

    public sealed class TCSPConst
    {
        public const string TCRecUID = "TCRecUID";
        public const string TCSettings = "TimeCard Settings";
        public const string TCReports = "TimeCard Reports";
        public const string TCUsers = "TimeCard Users";
        /// <summary>
        /// Private template; callers only see it after TCUserCalendar has filled it in.
        /// </summary>
        private const string TCPersonalCal = "TimeCard_[USERTITLE]";
        public const string TitleGlobalSettings = "Global Settings";

        /// <summary>
        /// Builds the per-user calendar title by taking the current SharePoint user's title,
        /// passing it through RemoveDomainfromUserName and putting the result in place of
        /// [USERTITLE]. If that helper returns UserA, the title is TimeCard_UserA. Any exception is
        /// handed to cErrorHandling and an empty string is returned, so callers must test for
        /// empty.
        /// </summary>
        public static string TCUserCalendar(cSharePointHelper objSPHelper)
        {
            string strCalendarName = "";
            try
            {
                string strUserTitle = objSPHelper.RemoveDomainfromUserName(objSPHelper.CurrentSPUser.Title);
                strCalendarName = TCPersonalCal.Replace("[USERTITLE]", strUserTitle);
            }
            catch (Exception err)
            {
                cErrorHandling Errors = new cErrorHandling(new StackTrace(1, true), err, false);
            }
            return strCalendarName;
        }
    }

    public sealed class TCUserProperties
    {
    }
}
