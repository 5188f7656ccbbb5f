/*
 * Reacts to calendar items that are added or changed. Each handler first checks the LogAndCheck
 * gate. It then turns a meeting item into its associated appointment. The change handler looks for
 * a recurrence exception modified at the same moment as the series. It skips an item whose
 * BillingInformation holds a timestamp under a minute old, and passes the rest to AddEditAddtoSP.
 * The add handler clears BillingInformation and tags non-meeting appointments. When mandatory tags
 * are missing it either discards the item or rebuilds it as a new item for the user to edit.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using bs365;

namespace TCClientTool
{
    /// <summary>
    /// Monitoring Appointmnet items for 365 assistant.
    /// </summary>
    partial class cMonitorCalendar
    {
        #region global & Const Variable

        /// <summary>
        /// This is the Items collection in which the add handler creates a replacement appointment.
        /// </summary>
        Microsoft.Office.Interop.Outlook.Items ouiItems;

 
        #endregion

        

        /// <summary>
        /// Destructor, remove events if left
        /// </summary>
        ~cMonitorCalendar()
        {
            // StopMonitoring runs at finalization time, which the garbage collector chooses.
            StopMonitoring();
        }
        
        /// <summary>
        /// Event for Item Change in calendar
        /// </summary>
        /// <param name="Item"></param>
        private void ouiItems_ItemChange(object Item)
        {
            // When LogAndCheck returns false, the handler exits before it touches the item.
            if (!cCommonFunctions.LogAndCheck("ouiItems_ItemChange", "TCClientTool.cMonitorCalendar", "", "")) return;

            cOutlookCode code = new cOutlookCode();
            Microsoft.Office.Interop.Outlook._AppointmentItem objApp = null;
            try
            {

                if (Item != null)
                {
                    // Any other item type is ignored.
                    if (Item is Microsoft.Office.Interop.Outlook._AppointmentItem || Item is Microsoft.Office.Interop.Outlook._MeetingItem)
                    {
                        if (Item is Microsoft.Office.Interop.Outlook._MeetingItem)
                        {
                            Microsoft.Office.Interop.Outlook._MeetingItem objAppAL = Item as Microsoft.Office.Interop.Outlook._MeetingItem;
                            // The false argument keeps the appointment from being added to the
                            // default calendar if it is not already there.
                            objApp = objAppAL.GetAssociatedAppointment(false);
                        }
                        else
                        {
                            objApp = Item as Microsoft.Office.Interop.Outlook._AppointmentItem;
                        }

                        // For a recurring item, the handler looks for a live exception whose
                        // LastModificationTime matches the master's. Convert.ToInt64 rounds the
                        // difference in seconds: a difference of 0.4 s rounds to 0 and matches,
                        // while 0.6 s rounds to 1 and does not.
                        if (objApp.IsRecurring)
                        {
                            Microsoft.Office.Interop.Outlook.RecurrencePattern objReccPattern = objApp.GetRecurrencePattern();
                            if (objReccPattern != null)
                            {
                                foreach (Microsoft.Office.Interop.Outlook.Exception ex in objReccPattern.Exceptions)
                                {
                                    // Deleted occurrences are skipped before their AppointmentItem
                                    // is read.
                                    if (ex.Deleted == false)
                                    {
                                        if (Convert.ToInt64((objApp.LastModificationTime - ((Microsoft.Office.Interop.Outlook._AppointmentItem)ex.AppointmentItem).LastModificationTime).TotalSeconds) == 0)
                                        {
                                            objApp = ex.AppointmentItem;
                                            // The first matching occurrence wins and replaces the
                                            // master for the rest of the handler.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Just recently save, don't save again...
                        if (!string.IsNullOrEmpty(objApp.BillingInformation))
                        {
                            try
                            {
                                // BillingInformation is treated as a save timestamp. A value that
                                // does not parse lands in the empty catch, and processing
                                // continues.
                                DateTime dtLastSaved = Convert.ToDateTime(objApp.BillingInformation);
                                // For example, a timestamp saved 45 s ago ends the handler, while
                                // one saved 90 s ago lets it go on.
                                if ((DateTime.Now - dtLastSaved).TotalSeconds < 60)
                                {
                                    return;
                                }
                            }
                            catch (System.Exception ex1) { }
                        }
                            // The item submitted here is either the master or the matched
                            // occurrence.
                            TCClientToolStatic.AddEditAddtoSP(objApp, false, false);
                        GC.Collect();
                    }
                }
            }
            catch (System.Exception Ex)
            {
                // The error goes to cErrorHandling with a stack trace that skips one frame and
                // includes file info. Nothing is rethrown into the event source.
                cErrorHandling ceh = new cErrorHandling(new StackTrace(1, true), Ex, false);
            }

        }

        /// <summary>
        /// Event for Item add in calendar
        /// </summary>
        /// <param name="Item"></param>
        private void ouiItems_ItemAdd(object Item)
        {
            // The same gate as in the change handler applies.
            if (!cCommonFunctions.LogAndCheck("ouiItems_ItemAdd", "TCClientTool.cMonitorCalendar", "", "")) return;

            cOutlookCode code = new cOutlookCode();
            Microsoft.Office.Interop.Outlook._AppointmentItem objApp = null;
            try
            {

                if (Item != null)
                {
                    if (Item is Microsoft.Office.Interop.Outlook._AppointmentItem || Item is Microsoft.Office.Interop.Outlook._MeetingItem)
                    {
                        if (Item is Microsoft.Office.Interop.Outlook._MeetingItem)
                        {
                            Microsoft.Office.Interop.Outlook._MeetingItem objAppAL = Item as Microsoft.Office.Interop.Outlook._MeetingItem;
                            objApp = objAppAL.GetAssociatedAppointment(false);
                        }
                        else
                        {
                            objApp = Item as Microsoft.Office.Interop.Outlook._AppointmentItem;
                        }

                        // Clearing a timestamp here keeps the change handler's 60-second check
                        // from skipping this item because of an old value.
                        if (!string.IsNullOrEmpty(objApp.BillingInformation))
                        {
                            objApp.BillingInformation = "";
                            objApp.Save();                            
                        }

                        // The flag is reset for each added item and set to true only on the retry
                        // path.
                        TCClientToolStatic.blnDeleteAppatCancel = false;

                        // Meeting appointments skip all tag handling and are just released below.
                        if (objApp.MeetingStatus == OlMeetingStatus.olNonMeeting)
                        {
                            // The item is saved only when AddDefaultTags reports true.
                            if (TCClientToolStatic.AddDefaultTags(objApp))
                            {
                                objApp.Save();
                            }

                            string strTAg = objApp.Categories;
                            // If Categories is empty, the tags are read from the appointment body
                            // instead.
                            if (string.IsNullOrEmpty(strTAg))
                            {
                                strTAg = TCClientToolStatic.GetTagsFromApptBody(objApp);
                            }

                            // A non-empty result, checked against the item's sensitivity, leads to
                            // the prompt. An empty result submits the item.
                            if (!string.IsNullOrEmpty(TCClientToolStatic.CheckTagMandetoryFilled(strTAg, objApp.Sensitivity)))
                            {
                                cCommonFunctions.ShowMessageBox(TCCommonCode.TCStatic.objLang.LNGMETAEMPTYMESS, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                // On Cancel, the open editor is closed with changes discarded, the
                                // item is deleted, and the inspector's COM reference is released.
                                if (cCommonFunctions.ShowMessageBox(TCCommonCode.TCStatic.objLang.LNGTRYAGAIN, MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                                {
                                    _Inspector objInspector;
                                    objInspector = objApp.GetInspector;
                                    objInspector.Close(OlInspectorClose.olDiscard);
                                    objApp.Delete();
                                    if (Marshal.IsComObject(objInspector)) Marshal.ReleaseComObject(objInspector);
                                    objInspector = null;
                                }
                                else
                                {
                                    TCClientToolStatic.blnDeleteAppatCancel = true;

                                    // On Retry, the item's data is copied into a cTCAppointment
                                    // before the delete. Without that copy, the original's content
                                    // would be lost.
                                    TCCommonCode.cTCAppointment ctAppLocal = new TCCommonCode.cTCAppointment();
                                    // Save the meeting here
                                    ctAppLocal.ReadfromOutlook(objApp, true);

                                    objApp.Delete();
                                    // The replacement is created in the same Items collection and
                                    // filled from the copy. Its inspector is then activated so the
                                    // user can complete the tags.
                                    Microsoft.Office.Interop.Outlook._AppointmentItem objAppL = ouiItems.Add(OlItemType.olAppointmentItem) as Microsoft.Office.Interop.Outlook._AppointmentItem;
                                    ctAppLocal.SavetoOutlook(objAppL,false,false);
                                    
                                    ((_Inspector)objAppL.GetInspector).Activate();
                                }


                            }
                            else
                            {
                                TCClientToolStatic.AddEditAddtoSP(objApp, false, false);
                            }
                        }

                        // The COM reference is released and collected right away, not left to the
                        // finalizer.
                        if (Marshal.IsComObject(objApp)) Marshal.ReleaseComObject(objApp);
                        objApp = null;
                        GC.Collect();
                    }
                }
            }
            catch (System.Exception Ex)
            {
                cErrorHandling ceh = new cErrorHandling(new StackTrace(1, true), Ex, false);
            }
        }

    }
}
