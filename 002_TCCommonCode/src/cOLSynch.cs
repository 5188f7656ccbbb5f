/*
 * Collects the appointments in the default Outlook calendar that start on or after a given date
 * and returns them as a list of cTCAppointment objects. Non-recurring items come from a Redemption
 * MAPITable SQL query built by CreateSelectQuery, and ReadApp maps each row of the result.
 * Recurring series and their non-deleted exception occurrences come from a second pass over the
 * folder's Items, filtered with Restrict. COM objects from the loops, the table, the item
 * collection and the folder are released with Marshal.ReleaseComObject. On any error,
 * cErrorHandling gets the exception and the list collected so far is still returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Data;
using bs365;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace TCCommonCode
{
   public class cOLSynch
    {
       /// <summary>
       /// Builds the MAPITable query. The quoted named-property column, whose name includes
       /// TCStatic.TCSPID, is read back in ReadApp under the identical string, so both texts must
       /// change together.
       /// </summary>
       private string CreateSelectQuery(bool IsRecurring, DateTime StartDate)
        {
            string SQL = "select EntryID,Subject,Body,Location,BillingInformation,IsRecurring,Start,End,BusyStatus,AllDayEvent,CreationTime,Categories,Duration, "
           + "LastModificationTime,\"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/" + TCStatic.TCSPID + "/0x00000003\"";
            // Adds columns ExpenseLabel1 through ExpenseLabel5, the same five that ReadApp reads.
            for (int i = 1; i <= 5; i++)
            {
                SQL += ",ExpenseLabel" + i;
            }
            SQL += " from folder ";
            // The "s" format gives the sortable pattern yyyy-MM-ddTHH:mm:ss, with no time zone.
            SQL += "where Start >='" + StartDate.ToString("s") + "'";
            SQL += " order by Start";
            return SQL;
        }
        public List<cTCAppointment> ReadFutureApps(DateTime StartDate)
        {
            List<cTCAppointment> lstApp = new List<cTCAppointment>();
            // When LogAndCheck returns false, the caller gets an empty list.
            if (!cCommonFunctions.LogAndCheck("ReadFutureApps", "TCCommonCode.cOLSynch", "", "")) return lstApp;
            try
            {
                Redemption.MAPITable objTable = Redemption.RedemptionLoader.new_MAPITable();
                Outlook.MAPIFolder objCalFolder = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar);
                if (objCalFolder != null)
                {
                    objTable.Item = objCalFolder.Items;
                    // The recordset is late-bound, so each column is read as rsAPP("name").Value.
                    dynamic rsAPP = objTable.ExecSQL(CreateSelectQuery(false, StartDate));
                    if (rsAPP != null)
                    {
                        if (!rsAPP.EOF ) rsAPP.MoveFirst();
                        while (rsAPP.EOF == false)
                        {
                            // Recurring rows are skipped here because the second pass below reads
                            // them. This keeps a series from being added twice.
                            if (rsAPP("IsRecurring").Value == false)
                            {
                                // ReadApp returns null when mapping a row fails, and such rows are
                                // dropped.
                                cTCAppointment objApp = ReadApp(rsAPP);
                                if (objApp != null)
                                {
                                    lstApp.Add(objApp);
                                }
                            }
                            rsAPP.MoveNext();
                        }
                    }
                    Outlook.Items objApps = objCalFolder.Items;
                    objApps.Sort("[Start]");
                    // This filter uses the culture-dependent "g" format (short date plus short
                    // time), not the "s" format used in the SQL query.
                    string strFilter = "[Start] >= '" + StartDate.ToString("g") + "'";
                    // For Outlook 2007 the IsRecurring clause is not added. The Restrict then
                    // returns every item in range, and the IsRecurring check inside the loop does
                    // the filtering.
                    if (cCommonFunctions.ObjOutlookVersion != cCommonFunctions.OutlookVersion.Outlook2007)
                    {
                        strFilter += " And [IsRecurring] = 'TRUE'";
                    }
                    objApps = objApps.Restrict(strFilter);
                    int i = objApps.Count;
                    foreach (Outlook.AppointmentItem objApp in objApps)
                    {
                        if (objApp.IsRecurring)
                        {
                            cTCAppointment objRecApp = new cTCAppointment();
                            objRecApp.ReadfromOutlook(objApp, true);
                            lstApp.Add(objRecApp);
                            // A series' Exceptions holds its occurrences that were changed or
                            // deleted.
                            Outlook.Exceptions objExcp = objApp.GetRecurrencePattern().Exceptions;
                            if (objExcp != null)
                            {
                                if (objExcp.Count > 0)
                                {
                                    foreach (Outlook.Exception objEx in objExcp)
                                    {
                                        cTCAppointment objExApp = new cTCAppointment();
                                        // Deleted occurrences are not added, so IsDeleted below is
                                        // set from a value that is false on this path.
                                        if (!objEx.Deleted)
                                        {
                                            Outlook.AppointmentItem objExItem = objEx.AppointmentItem;
                                            // Changed occurrences before StartDate are left out,
                                            // even though their series is included.
                                            if (objExItem.Start >= StartDate)
                                            {
                                                objExApp.ReadfromOutlook(objExItem, true);
                                                objExApp.RecurranceState = objExItem.RecurrenceState;
                                                // Links the occurrence to its series through the
                                                // series' EntryID.
                                                objExApp.ParentEntryID = objApp.EntryID;
                                                objExApp.IsDeleted = objEx.Deleted;
                                                lstApp.Add(objExApp);
                                            }
                                            if (Marshal.IsComObject(objExItem)) Marshal.ReleaseComObject(objExItem);
                                        }
                                        if (Marshal.IsComObject(objEx)) Marshal.ReleaseComObject(objEx);
                                    }
                                }
                                if (Marshal.IsComObject(objExcp)) Marshal.ReleaseComObject(objExcp);
                            }
                        }
                        if (Marshal.IsComObject(objApp)) Marshal.ReleaseComObject(objApp);
                    }
                    if (Marshal.IsComObject(objTable)) Marshal.ReleaseComObject(objTable);
                    if (Marshal.IsComObject(objApps)) Marshal.ReleaseComObject(objApps);
                    if (Marshal.IsComObject(objCalFolder)) Marshal.ReleaseComObject(objCalFolder);
                }
            }
            catch (Exception e)
            {
                // Failures are passed to cErrorHandling. Items added before the failure stay in
                // the returned list.
                cErrorHandling cErHand = new cErrorHandling(new StackTrace(1, true), e, false);
               
            }
            return lstApp;
        }
        /// <summary>
        /// Maps the current recordset row to a cTCAppointment, or returns null if LogAndCheck fails
        /// or any step throws.
        /// </summary>
        private cTCAppointment ReadApp(dynamic rsAPP)
        {
            cTCAppointment objApp = null;
            if (!cCommonFunctions.LogAndCheck("ReadFutureApps", "TCCommonCode.cOLSynch", "", "")) return objApp;
            try
            {
                objApp = new cTCAppointment();
                objApp.AllDayEvent = rsAPP("AllDayEvent").Value;
                // Text columns can come back as DBNull and are checked first. The other columns
                // are assigned directly.
                if (!Convert.IsDBNull(rsAPP("Body").Value))
                {
                    objApp.Body = rsAPP("Body").Value;
                }
                // Must match the column text built in CreateSelectQuery, or the lookup fails.
                string StrEntryID = "\"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/" + TCStatic.TCSPID + "/0x00000003\"";
                if (!Convert.IsDBNull(rsAPP(StrEntryID).Value))
                {
                    objApp.ID = rsAPP(StrEntryID).Value;
                }
                 // Any nonzero BusyStatus becomes true. For example, 0 (free) gives false and 2
                 // (busy) gives true.
                 objApp.BusyStatus = rsAPP("BusyStatus").Value != 0;
                if (!Convert.IsDBNull(rsAPP("Categories").Value))
                {
                    objApp.Categories = rsAPP("Categories").Value;
                }
                objApp.CreatedDate = rsAPP("CreationTime").Value;
                objApp.Duration = Convert.ToString(rsAPP("Duration").Value);
                objApp.EndDate = rsAPP("End").Value;
                objApp.EntryID = rsAPP("EntryID").Value;
                objApp.IsDeleted = false;
                objApp.IsRecurring = rsAPP("IsRecurring").Value;
                if (!Convert.IsDBNull(rsAPP("Location").Value))
                {
                    objApp.Location = rsAPP("Location").Value;
                }
                objApp.ModifiedDate = rsAPP("LastModificationTime").Value;
                string strExpenses = "";
                // Joins the five labels with ';'. Labels 1 to 4 are each followed by ';', with
                // DBNull giving just ';', and label 5 is appended bare. For example, "A", null,
                // "B", null, "C" gives "A;;B;;C". The result always holds four separators.
                for (int i = 1; i <= 5; i++)
                {
                    if (i == 5)
                    {
                        if (!Convert.IsDBNull(rsAPP("ExpenseLabel" + i).Value))
                        {
                            strExpenses += Convert.ToString(rsAPP("ExpenseLabel" + i).Value);
                        }
                    }
                    else
                    {
                        if (!Convert.IsDBNull(rsAPP("ExpenseLabel" + i).Value))
                        {
                            strExpenses += Convert.ToString(rsAPP("ExpenseLabel" + i).Value) + ";";
                        }
                        else
                        {
                            strExpenses += ";";
                        }
                    }
                }
                cExpensesValues objExpValues = new cExpensesValues();
                if (!string.IsNullOrEmpty(strExpenses))
                {
                    objExpValues.FromString(strExpenses);
                }
                objApp.objExpenses = objExpValues;
                if (!Convert.IsDBNull(rsAPP("BillingInformation").Value))
                {
                    // The BillingInformation column is stored in Posted.
                    objApp.Posted = rsAPP("BillingInformation").Value;
                }
                objApp.Start = rsAPP("Start").Value;
                if (!Convert.IsDBNull(rsAPP("Subject").Value))
                {
                   objApp.Subject = rsAPP("Subject").Value;
                }
                cMarking objMarkings = new cMarking();
                // Markings are parsed from the Categories text.
                objMarkings.BillingToMarkings(objApp.Categories);
                int i1 = 0;
                // Copies markings into Tags by position, turning null or empty entries into "". If
                // there are more markings than Tags slots, the resulting exception makes ReadApp
                // return null.
                foreach (String strmarks in objMarkings.colMarkings)
                {
                    if (!string.IsNullOrEmpty(strmarks))
                    {
                        objApp.Tags[i1] = strmarks;
                    }
                    else
                    {
                        objApp.Tags[i1] = "";
                    }
                    i1 += 1;

                }
            }
            catch (Exception e1)
            {
                cErrorHandling cErHand = new cErrorHandling(new StackTrace(1, true), e1, false);
                // Returning null makes ReadFutureApps skip this row instead of adding a partly
                // filled appointment.
                objApp = null;
            }
            return objApp;
        }

    }
}
