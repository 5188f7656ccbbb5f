// bs365 browser emulation: the per-program registry value that makes the WebBrowser control render as the current Internet Explorer (11) does.
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace bs365
{
    public class cIEEmulation
    {
        private const string strEmulationKey = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
        // IE11 edge mode, whatever the page's DOCTYPE says.
        private const int intIE11Edge = 11001;

        /// <summary>Writes the emulation value for each program name in a comma-separated list (e.g. "Outlook.exe,TCReporting.exe").</summary>
        public void SetApplicationinIE(string strApplications)
        {
            if (!cCommonFunctions.LogAndCheck("SetApplicationinIE", "bs365.cIEEmulation", strApplications)) return;
            try
            {
                using (RegistryKey objKey = Registry.CurrentUser.CreateSubKey(strEmulationKey))
                {
                    foreach (string strApp in strApplications.Split(','))
                    {
                        if (strApp.Trim().Length > 0)
                            objKey.SetValue(strApp.Trim(), intIE11Edge, RegistryValueKind.DWord);
                    }
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
