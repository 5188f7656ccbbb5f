// bs365: reads of Outlook data that go through the Redemption library (user details, safe items, notes, activities in a time range).
using System;
using System.Diagnostics;
using Redemption;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace bs365
{
    /// <summary>
    /// Holds a display name and an email address.
    /// </summary>
    public class cUser
    {
        public string Name { get; set; }
        public string Email { get; set; }
    }

    public class cRedemption
    {
        /// <summary>
        /// Each call creates a new RDOSession and attaches it to Outlook's current MAPI session, so
        /// it works on the already open profile.
        /// </summary>
        RDOSession GetSession()
        {
            RDOSession objSession = RedemptionLoader.new_RDOSession();
            objSession.MAPIOBJECT = cCommonFunctions.OutlookApp.Session;
            return objSession;
        }

        public void getCurrentUserDetaiils(ref string strName, ref string strEmail)
        {
            if (!cCommonFunctions.LogAndCheck("getCurrentUserDetaiils", "bs365.cRedemption")) return;
            try
            {
                RDOAddressEntry objUser = GetSession().CurrentUser;
                strName = objUser.Name;
                strEmail = objUser.SMTPAddress;
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Wraps an appointment in a safe appointment item and any other item in a safe mail item.
        /// Returns null when wrapping fails.
        /// </summary>
        public dynamic GetSafeItem(object objItem)
        {
            if (!cCommonFunctions.LogAndCheck("GetSafeItem", "bs365.cRedemption")) return null;
            try
            {
                SafeItem objSafe;
                if (objItem is Outlook._AppointmentItem)
                    objSafe = RedemptionLoader.new_SafeAppointmentItem();
                else
                    objSafe = RedemptionLoader.new_SafeMailItem();
                objSafe.Item = objItem;
                return objSafe;
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        public cUser GetOutlookUserDetails(Outlook.AddressEntry objEntry)
        {
            if (!cCommonFunctions.LogAndCheck("GetOutlookUserDetails", "bs365.cRedemption")) return null;
            try
            {
                if (objEntry == null) return null;
                cUser objUser = new cUser();
                objUser.Name = objEntry.Name;
                // For Exchange ("EX") entries, the address is the Exchange user's primary SMTP
                // address. For any other type it is the entry's own address.
                if (objEntry.Type == "EX")
                    objUser.Email = objEntry.GetExchangeUser().PrimarySmtpAddress;
                else
                    objUser.Email = objEntry.Address;
                return objUser;
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        public string GetAppointmentnotes(object objItem)
        {
            if (!cCommonFunctions.LogAndCheck("GetAppointmentnotes", "bs365.cRedemption")) return "";
            try
            {
                SafeItem objSafe = GetSafeItem(objItem);
                // A null body becomes an empty string. A failure, such as a null from GetSafeItem,
                // also returns an empty string.
                return objSafe.Body ?? "";
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// The appointments and occurrences of the folder that start between dtFrom and dtTo, by start.
        /// </summary>
        public RDOItems GetActivityinTimeRange(string strEntryID, string strStoreID, DateTime dtFrom, DateTime dtTo)
        {
            if (!cCommonFunctions.LogAndCheck("GetActivityinTimeRange", "bs365.cRedemption")) return null;
            try
            {
                // The folder is found by its entry ID together with its store ID. Both must belong
                // to the current Outlook session.
                RDOFolder objFolder = GetSession().GetFolderFromID(strEntryID, strStoreID);
                return objFolder.GetActivitiesForTimeRange(dtFrom, dtTo, true);
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }
    }
}
