// bs365 registration: asks the licence server about an e-mail address and key; without an accepted key the status is UnRegistered (free version).
using System;
using System.Diagnostics;

namespace bs365
{
    public class cRegistration
    {
        private readonly string strOneYearOldMessage;
        public string strProductForRegistration = "";
        /// <summary>Date and time of the first check on this machine, kept by the caller.</summary>
        public string Clientdatetime = "";

        public cRegistration(string strOneYearOld)
        {
            strOneYearOldMessage = strOneYearOld;
        }

        /// <summary>Returns the RegStatus name for the key.</summary>
        public string GetRegStatus(string strEmail, string strKey, string strClientDateTime, bool blnShowMessages)
        {
            Clientdatetime = string.IsNullOrEmpty(strClientDateTime) ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : strClientDateTime;
            if (string.IsNullOrEmpty(strEmail) || string.IsNullOrEmpty(strKey))
                return cCommonFunctions.RegStatus.UnRegistered.ToString();
            try
            {
                string strServerDateTime;
                Licensing.LicenseAnswer objAnswer = Licensing.cLicenseServer.CheckKey(strEmail, strKey, strProductForRegistration, out strServerDateTime);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, blnShowMessages);
            }
            return cCommonFunctions.RegStatus.UnRegistered.ToString();
        }
    }
}
