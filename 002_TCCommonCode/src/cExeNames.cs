/*
 * Collects the display names of the suite's programs as string constants. Const values are copied
 * into the code that reads them at compile time, so changing one means rebuilding those callers.
 */
using System;


namespace TCCommonCode
{
    public sealed class cExeNames
    {
        public const string TCPersonalSettings = "TimeCard Personal Settings";
        public const string TCClientTools = "TimeCard Client Tools";
        public const string TCInstaller = "TimeCard Installer";
        public const string TCGlobalSettings = "TimeCard Global Settings";
        public const string TCSingelUser = "TimeCard Single Settings";
        public const string TCReporting = "TimeCard Reporting";
        public const string TCExcelReport = "TimeCard Excel Report";
        public const string TCExampleData = "TimeCard Example Data";
        public const string TCSPSynch = "TimeCard SharePoint Synch";

    }    
}
