// bs365: the Outlook part of cCommonFunctions: the Outlook application in use, its version, and the security manager switch.
using System;
using System.Diagnostics;
using AddinExpress.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace bs365
{
    public static partial class cCommonFunctions
    {
        private static Outlook._Application objOutlookApp;
        /// <summary>The Outlook application in use; connects to Outlook when first asked for.</summary>
        public static Outlook._Application OutlookApp { get { return objOutlookApp ?? (objOutlookApp = new Outlook.Application()); } set { objOutlookApp = value; } }
        public static OutlookVersion ObjOutlookVersion = OutlookVersion.Unknown;

        /// <summary>
        /// Connects to Outlook (the one on this machine). Without it the message is shown and the program ends.
        /// </summary>
        public static void GetOutlook(string strMessageNoOutlook, string strMessageShutdown)
        {
            if (!LogAndCheck("GetOutlook", "bs365.cCommonFunctions")) return;
            try
            {
                if (objOutlookApp == null)
                {
                    OutlookApp = new Outlook.Application();
                }
                new cOutlookCode().SetOutlookVersion();
                cOutlookCloseEventHandler.ConnectPending();
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
                ShowMessageBox(strMessageNoOutlook + Environment.NewLine + strMessageShutdown, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Outlook runs in this process, so its bitness is the process's.
        /// </summary>
        public static bool Is64BitOutlookInstalled()
        {
            return Environment.Is64BitProcess;
        }

        public static void InitializeSecurityManager(ref SecurityManager objSecurityManager)
        {
            if (!LogAndCheck("InitializeSecurityManager", "bs365.cCommonFunctions")) return;
            try
            {
                objSecurityManager = new SecurityManager();
                objSecurityManager.ConnectTo(OutlookApp);
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        public static void ReleaseSecurityObject(ref SecurityManager objSecurityManager)
        {
            if (!LogAndCheck("ReleaseSecurityObject", "bs365.cCommonFunctions")) return;
            try
            {
                if (objSecurityManager != null)
                {
                    objSecurityManager.DisableOOMWarnings = false;
                    objSecurityManager.Disconnect(OutlookApp);
                    objSecurityManager = null;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
