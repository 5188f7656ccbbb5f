/*
 * Keeps the default Outlook calendar in step with appointment lists delivered by sync callbacks,
 * and handles several Outlook events for the add-in. ReadAddinCallBack reads one callback object
 * and hands its appointments to MergeApps. MergeApps finds each Outlook item by EntryID or by the
 * TCSPID user property and routes it to AddSPAppinOL, EditSPAppinOL or DeleteSPAppinOL, and the
 * first two write fields through UpdateOLApp. SPSynchDequeueCall then dequeues the head of the
 * shared SyncCallQueue and starts the call now at the front. Other handlers strip tags from
 * outgoing meeting bodies, reset the server ID on Ctrl-pasted appointments, and exchange reporting
 * data through JSON text files in the app folder.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using AddinExpress.MSO;
using AddinExpress.Outlook;
using System.Runtime.InteropServices;
using TCCommonCode;
using TCCommonCode.ReportingClasses;
using System.Diagnostics;
using System.IO;
using bs365;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Web.Script.Serialization;
using Exception = System.Exception;
namespace TCClientTool
{
    /// <summary>
    ///   Add-in Express MS Outlook Add-in
    /// </summary>
    public partial class AddinModule :
      ADXAddinModule
    {
        /// <summary>
        /// Once Outlook finishes loading the add-in, stores the executing assembly's version and
        /// fixed product names in cCommonFunctions' shared fields for other code that reads them.
        /// </summary>
        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            cCommonFunctions.ApplicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            cCommonFunctions.ApplicationName = "TimeCard Client Tool";
            cCommonFunctions.ProductName ="TimeCard";

        }

        private void AddinModule_OnRibbonBeforeLoad(object sender, ADXRibbonBeforeLoadEventArgs e)
        {
            try
            {
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Runs on every inspector close. It detaches the shared itemEvents handler if it is still
        /// connected and then forces a garbage collection. The collection runs whenever itemEvents
        /// exists, even if it was already disconnected, so released COM wrappers get finalized.
        /// </summary>
        void OlEvents_InspectorClose(object sender, object inspector, string folderName)
        {
            if (itemEvents != null)
            {
                if (itemEvents.IsConnected)
                {
                    itemEvents.RemoveConnection();
                }
                GC.Collect();
            }
        }

        

       

        /// <summary>
        /// For an outgoing meeting item whose body carries tags, checks each recipient's SMTP
        /// address with TCStatic.IsEmailExist and, at the first one that fails, writes the body
        /// back without its tags before it is sent. Other item types, and meetings sent while
        /// AddMetaInAPPBody is off, pass through unchanged. A security manager is set up first to
        /// disable object-model warnings, and it is released in the finally block on every path
        /// past the initial check.
        /// </summary>
        void OlEvents_ItemSend(object sender, ADXOlItemSendEventArgs e)
        {
            SecurityManager objSecurityManager = null;
            // When LogAndCheck returns false, the handler leaves at once and the item is sent as
            // it is.
            if (!cCommonFunctions.LogAndCheck("OlEvents_InspectorActivate", "TCAddinModule.AddinModule", "", ""))
                return;
            try
            {
                // If creating or configuring the security manager fails, the error is swallowed so
                // the body check still runs without it.
                try
                {
                    cCommonFunctions.InitializeSecurityManager(ref objSecurityManager);
                    objSecurityManager.DisableOOMWarnings = true;
                }
                catch
                {

                }
                if (e.Item is Microsoft.Office.Interop.Outlook._MeetingItem)
                {
                    // With this setting off, the tags stay in the body whoever the recipients are.
                    if (TCStatic.objPersonalSettings.AddMetaInAPPBody == false)
                        return;

                    bool ProcessBodyChange = false;
                    try
                    {
                        Microsoft.Office.Interop.Outlook._MeetingItem theitem = e.Item as Microsoft.Office.Interop.Outlook._MeetingItem;
                       
                        string sBody = theitem.Body;
                        string AllowedDomain = TCStatic.objPersonalSettings.AllowedDomains;
                        // A non-empty result from GetTagsFromBody is the test for tags. A body
                        // without tags needs no recipient scan and is never rewritten.
                        if (!string.IsNullOrEmpty(sBody) && !string.IsNullOrEmpty(TCStatic.GetTagsFromBody(sBody)))
                        {
                            foreach (Microsoft.Office.Interop.Outlook.Recipient attendee in theitem.Recipients)
                            {
                                string rEmail;
                                Microsoft.Office.Interop.Outlook.PropertyAccessor prop = attendee.PropertyAccessor;
                                // Reads the recipient's SMTP address through the MAPI property
                                // accessor, so the domain check gets an email address even when
                                // the recipient's Address holds an Exchange-style entry. A
                                // recipient without one (a contact group, an unresolved name)
                                // keeps an empty address, which no allowed domain matches.
                                string as1 = "";
                                try
                                {
                                    as1 = prop.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x39FE001E").ToString();
                                }
                                catch (Exception ex)
                                {
                                    cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);
                                }
                                rEmail = as1;

                                // One failing recipient is enough. The loop breaks there, so that
                                // recipient's COM wrapper is released on this branch, because the
                                // release at the end of the loop body is skipped.
                                if (!TCStatic.IsEmailExist(rEmail,false))
                                {
                                    ProcessBodyChange = true;
                                    if (Marshal.IsComObject(attendee)) Marshal.ReleaseComObject(attendee);
                                    break;
                                }
                                if (Marshal.IsComObject(attendee)) Marshal.ReleaseComObject(attendee);
                            }                            
                        }


                        // Example: with three attendees where the second fails IsEmailExist, the
                        // flag is set at the second, the third is never read, and the body becomes
                        // the original text minus its tags. Errors here are swallowed, and
                        // e.Cancel is never set, so the send goes ahead either way.
                        if (ProcessBodyChange)
                            theitem.Body = TCClientToolStatic.RemoveTagFromBody(sBody);
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);

            }
            finally
            {
                try
                {
                    cCommonFunctions.ReleaseSecurityObject(ref objSecurityManager);
                }
                catch { }
            }
        }

        /// <summary>
        /// Acts as a one-shot timer: it disables itself before the work, so ExplorerSelectionChange
        /// runs once each time the timer is enabled.
        /// </summary>
        void timExplorerSelection_Tick(object sender, EventArgs e)
        {
            timExplorerSelection.Enabled = false;
            ExplorerSelectionChange();
            
        }

        /// <summary>
        /// Applies a list of server appointments to the default calendar. Each item is converted to
        /// local time, then skipped, deleted, or looked up and either added or edited. objMonitor's
        /// StopMonitoring and StartMonitoring bracket the whole loop. A null or empty list returns
        /// before the calendar folder is fetched.
        /// </summary>
        void MergeApps(List<cTCAppointment> Apps, bool BackUpdateinOL)
        {
            if (!cCommonFunctions.LogAndCheck("MergeApps", "TCAddinModule.AddinModule", "", ""))
                return;
            try
            {
                if (Apps != null && Apps.Count > 0)
                {
                    cRedemption Redemption = new cRedemption();
                    MAPIFolder oufMyCalendar = OutlookApp.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                    if (oufMyCalendar != null)
                    {
                        objMonitor.StopMonitoring();
                        foreach (cTCAppointment app in Apps)
                        {
                            // Converts the appointment's times in place before any lookup or
                            // write, so every later step sees local times. BackUpdateinOL is
                            // passed on to the conversion.
                            TCStatic.ConvertDateTimetoLocal(app, BackUpdateinOL);
                            // Only an item with this exact subject that is also dated in year 2100
                            // is skipped. Either condition alone still goes through the merge.
                            if (app.Subject == "TCSPPersonalSettings" && app.Start.Year == 2100)
                            {
                                continue;
                            }
                            if (app.IsDeleted == false)
                            {

                                Microsoft.Office.Interop.Outlook._AppointmentItem OUApp = null;
                                try
                                {
                                    // A stored EntryID is resolved directly in the calendar's
                                    // store. Without one, the calendar is searched for an item
                                    // whose TCSPID user property equals the server ID; for ID 42
                                    // the filter reads "[<TCSPID name>] = 42".
                                    if (!string.IsNullOrEmpty(app.EntryID))
                                    {
                                      OUApp = OutlookApp.Session.GetItemFromID(app.EntryID, oufMyCalendar.StoreID) as Microsoft.Office.Interop.Outlook._AppointmentItem;
                                    }
                                    else
                                    {
                                        string sFilter = "[" + TCStatic.TCSPID + "] = " + app.ID;
                                        OUApp = (Microsoft.Office.Interop.Outlook._AppointmentItem)oufMyCalendar.Items.Find(sFilter);
                                    }
                                }
                                catch { }
                                // A lookup failure, such as a stale EntryID or a failed Find, is
                                // swallowed and leaves OUApp null, so the item takes the add path.
                                if (OUApp == null)
                                {
                                    AddSPAppinOL(app, oufMyCalendar, BackUpdateinOL);
                                }
                                else
                                {
                                    EditSPAppinOL(app, oufMyCalendar, BackUpdateinOL, OUApp);
                                    // The item found above is released here, where it was
                                    // obtained. Any occurrence that EditSPAppinOL swaps in is
                                    // released inside that method.
                                    if (Marshal.IsComObject(OUApp)) Marshal.ReleaseComObject(OUApp);
                                    OUApp = null;
                                }

                            }
                            else
                            {
                                DeleteSPAppinOL(app, oufMyCalendar);
                            }
                        }
                        objMonitor.StartMonitoring(oufMyCalendar);
                        // The folder is released only after monitoring restarts on it.
                        Marshal.ReleaseComObject(oufMyCalendar);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);

            }
           

        }

        

        /// <summary>
        /// Creates the Outlook side of a server appointment that MergeApps could not find. A single
        /// item or a series master gets a new calendar item. A recurring exception instead resolves
        /// to an occurrence of its master, which is found by the master's server ID.
        /// OutlookItemUpdate chooses between writing and saving all fields and only stamping the
        /// server ID.
        /// </summary>
        void AddSPAppinOL(cTCAppointment app, MAPIFolder oufMyCalendar,  bool OutlookItemUpdate)
        {
            if (!cCommonFunctions.LogAndCheck("AddNewSPAppinOL", "TCAddinModule.AddinModule", "", ""))
                return;
            try
            {
                Microsoft.Office.Interop.Outlook._AppointmentItem NewApp = null;
                if (app != null)
                {
                    // Recurring items in any state other than master or exception leave NewApp
                    // null, and nothing is written.
                    if (app.IsRecurring)
                    {
                        if (app.RecurranceState == Microsoft.Office.Interop.Outlook.OlRecurrenceState.olApptMaster)
                        {
                            NewApp = oufMyCalendar.Items.Add(Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem) as Microsoft.Office.Interop.Outlook._AppointmentItem;
                            // The recurrence pattern is set on the new item before UpdateOLApp
                            // copies and saves the other fields.
                            if (OutlookItemUpdate)
                            {
                                app.SetRecurringinOL(NewApp);
                            }
                        }
                        else if (app.RecurranceState == Microsoft.Office.Interop.Outlook.OlRecurrenceState.olApptException)
                        {
                            // The master is found by its own server ID; master 17 gives the filter
                            // "[<TCSPID name>] = 17". A failing Find is swallowed and treated as
                            // no master.
                            long SPSeriesMasterID = app.RecMasterSeriesItemID;
                            string sFilter = "[" + TCStatic.TCSPID + "] = " + SPSeriesMasterID;
                            Microsoft.Office.Interop.Outlook._AppointmentItem oufSPRecurring = null;
                            try
                            {
                                oufSPRecurring = (Microsoft.Office.Interop.Outlook._AppointmentItem)oufMyCalendar.Items.Find(sFilter);
                            }
                            catch (Exception )
                            {
                            }
                            if (oufSPRecurring != null)
                            {
                                DateTime recID = app.SPRecurrenceID;
                                // Year 1 is the year of DateTime.MinValue. An unset SPRecurrenceID
                                // therefore takes the reporting path below instead of a lookup by
                                // date.
                                if (recID.Year > 1)
                                {
                                    NewApp = app.GetOccurance(oufSPRecurring, recID, false, true);
                                }
                                else
                                {
                                    // Its a get occurance for reporting default normaol
                                    NewApp = TCReportingStatic.ChecknGetReportingOcurance(oufSPRecurring,app as cTCAppointment);
                                }

                            }
                            else
                            {

                            }
                            if (oufSPRecurring != null)
                            {
                                // The master is released once the occurrence has been taken from
                                // it. The occurrence stays in NewApp for the write below.
                                if (Marshal.IsComObject(oufSPRecurring)) Marshal.ReleaseComObject(oufSPRecurring);
                            }
                        }
                    }
                    else
                    {
                        NewApp = oufMyCalendar.Items.Add(Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem) as Microsoft.Office.Interop.Outlook._AppointmentItem;
                    }
                    // With OutlookItemUpdate false, only the server ID is stamped on the item and
                    // its fields are left as they are. If no series master was found for an
                    // exception, NewApp stays null here and nothing is written.
                    if (NewApp == null)
                    {
                        return;
                    }
                    if (OutlookItemUpdate)
                    {
                        UpdateOLApp(app, NewApp,true);
                    }
                    else
                    {
                        app.UpdateSPID(NewApp);
                    }
                    // The created item or occurrence belongs to this method and is released once
                    // it has been written.
                    Marshal.ReleaseComObject(NewApp);
                    NewApp = null;
                    
                }
            }
            catch (Exception ex)
            {
                cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);

            }

        }

        /// <summary>
        /// Updates an Outlook item that MergeApps already found. When the server record has an
        /// EntryID and BackOLUPdate is false, only the server ID is written back. Otherwise all
        /// fields are written and saved, with the recurrence pattern reapplied first for a master.
        /// For an exception matched to its master, the occurrence is swapped in before the write.
        /// </summary>
        void EditSPAppinOL(cTCAppointment app, MAPIFolder oufMyCalendar, bool BackOLUPdate, Microsoft.Office.Interop.Outlook._AppointmentItem ouApp)
        {
            if (!cCommonFunctions.LogAndCheck("EditSPAppinOL", "TCAddinModule.AddinModule", "", ""))
                return;
            try
            {
                bool taketheItem = true;
                Microsoft.Office.Interop.Outlook._AppointmentItem olAppNew = null;
                if (ouApp != null)
                {
                    // Only null counts as missing here. An empty EntryID string still turns full
                    // updates off, even though MergeApps treats it as absent when looking the item
                    // up.
                    if (app.EntryID != null && !BackOLUPdate)
                    {
                        taketheItem = false;
                    }
                    if (app.IsRecurring)
                    {
                        if (app.RecurranceState == Microsoft.Office.Interop.Outlook.OlRecurrenceState.olApptMaster)
                        {
                            if (taketheItem)
                            {
                                app.SetRecurringinOL(ouApp);
                            }
                        }
                        else if (app.RecurranceState == Microsoft.Office.Interop.Outlook.OlRecurrenceState.olApptException)
                        {
                            // An exception can be matched to its series master by server ID. In
                            // that case the specific occurrence is fetched and swapped in. The
                            // master stays the caller's to release, and the occurrence is
                            // released here once it is written.
                            if(ouApp.RecurrenceState == Microsoft.Office.Interop.Outlook.OlRecurrenceState.olApptMaster )
                            {
                                DateTime recID = app.SPRecurrenceID;
                                
                                
                                // Same test as in AddSPAppinOL: year 1 means no recurrence date
                                // was set, so the reporting lookup is used.
                                if (recID.Year > 1)
                                {
                                    olAppNew = app.GetOccurance(ouApp, recID, false, true);
                                    ouApp = olAppNew;
                                }
                                else
                                {

                                    // Its a get occurance for reporting default normaol
                                    ouApp = olAppNew = TCReportingStatic.ChecknGetReportingOcurance(ouApp, app as cTCAppointment);
                                }
                            }
                        }
                    }
                    if (taketheItem)
                    {
                        UpdateOLApp(app, ouApp,true);
                    }
                    else
                    {
                        app.UpdateSPID(ouApp);
                    }
                    // Only the substituted occurrence is released here. The item passed in stays
                    // the caller's to release.
                    if (olAppNew != null && Marshal.IsComObject(olAppNew)) Marshal.ReleaseComObject(olAppNew);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);

            }
        }

        /// <summary>
        /// Copies the server appointment's fields onto the Outlook item through SavetoOutlook,
        /// reconciles categories, and saves when SaveinOL is true. Categories are compared with
        /// spaces removed, and null and empty both count as "". Single occurrences and exceptions
        /// skip the category step.
        /// </summary>
        private void UpdateOLApp(cTCAppointment objApp, Microsoft.Office.Interop.Outlook._AppointmentItem ouApp, bool SaveinOL)
        {
            if (!cCommonFunctions.LogAndCheck("UpdateOLApp", "TCAddinModule.AddinModule", "", ""))
                return;
            try
            {
                objApp.SavetoOutlook(ouApp, false,false);
                // Categories are left alone on an occurrence or exception. Only single items and
                // series masters reach the comparison.
                if (ouApp.IsRecurring && (ouApp.RecurrenceState == Microsoft.Office.Interop.Outlook.OlRecurrenceState.olApptException ||
                                        ouApp.RecurrenceState == Microsoft.Office.Interop.Outlook.OlRecurrenceState.olApptOccurrence))
                { 
                }
                else
                {
                    string OutlookStoredCat = ouApp.Categories;
                    string SPStoredCat = objApp.Categories;

                    if (string.IsNullOrEmpty(OutlookStoredCat))
                    {
                        OutlookStoredCat = "";
                    }
                    if (string.IsNullOrEmpty(SPStoredCat))
                    {
                        SPStoredCat = "";
                    }
                    // Example: "Work, Travel" and "Work,Travel" both become "Work,Travel", so
                    // nothing is written. "Work" against "Home" writes the server value unchanged,
                    // spaces included.
                    if (OutlookStoredCat.Replace(" ","") != SPStoredCat.Replace(" ",""))
                    {
                        ouApp.Categories = objApp.Categories;
                    }
                }
                if (SaveinOL)
                {
                    // Save errors on recurring items are swallowed here. A failed save on a single
                    // item goes to the outer catch and is logged.
                    if (ouApp.IsRecurring)
                    {
                        try
                        {
                            ouApp.Save();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        ouApp.Save();
                    }
                }
                
                
            }
            catch (Exception ex)
            {
                cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);

            }
        }

        /// <summary>
        /// Removes the Outlook side of a server appointment marked deleted. The lookup by EntryID
        /// or TCSPID matches the one in MergeApps, but has no local catch, so a lookup failure ends
        /// the method through the logged exception. A non-master recurring item that cannot be
        /// found directly is resolved through its series master and the occurrence at
        /// SPRecurrenceID.
        /// </summary>
        void DeleteSPAppinOL(cTCAppointment app, MAPIFolder oufMyCalendar)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteSPAppinOL", "TCAddinModule.AddinModule", "", ""))
                return;
            try
            {
                Microsoft.Office.Interop.Outlook._AppointmentItem match = null;

                if (!string.IsNullOrEmpty(app.EntryID))
                {
                    match = OutlookApp.Session.GetItemFromID(app.EntryID, oufMyCalendar.StoreID) as Microsoft.Office.Interop.Outlook._AppointmentItem;
                }
                else
                {
                    string sFilter = "[" + TCStatic.TCSPID + "] = " + app.ID;
                    match = (Microsoft.Office.Interop.Outlook._AppointmentItem)oufMyCalendar.Items.Find(sFilter);
                }   
                  
                
                // Recurring masters and single items are deleted only when found directly. A
                // master that is missing is not searched for any further.
                if (app.IsRecurring)
                {
                    if (app.RecurranceState == Microsoft.Office.Interop.Outlook.OlRecurrenceState.olApptMaster)
                    {
                        if (match != null)
                        {
                            match.Delete();
                        }
                    }
                    else
                    {
                        if (match == null)
                        {
                            // This fallback applies only to non-master recurring items. The master
                            // is found by RecMasterSeriesItemID and the occurrence is chosen by
                            // its recurrence date.
                            string sFilter = "[" + TCStatic.TCSPID + "] = " + app.RecMasterSeriesItemID;

                            Microsoft.Office.Interop.Outlook._AppointmentItem oufSPRecurring = (Microsoft.Office.Interop.Outlook._AppointmentItem)oufMyCalendar.Items.Find(sFilter);
                            if (oufSPRecurring != null)
                            {
                                DateTime recID = app.SPRecurrenceID;
                                match = app.GetOccurance(oufSPRecurring, recID,true,true);
                                if (Marshal.IsComObject(oufSPRecurring)) Marshal.ReleaseComObject(oufSPRecurring);
                            }
                        }
                        if (match != null)
                        {
                            match.Delete();
                        }
                    }

                }
                else
                {
                    if (match != null)
                    {
                        match.Delete();
                    }
                }
                // A single release covers both the directly found item and the occurrence from the
                // fallback.
                if (match != null)
                {
                    Marshal.ReleaseComObject(match);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

       
        /// <summary>
        /// Handles one sync callback. It reads the callback object through
        /// SynchStatic.ReadSPAddinCallBack and merges its appointments for Backup, Settings and
        /// Full syncs, while SynchTime merges nothing. Any non-null callback, whatever its type,
        /// then advances the queue through SPSynchDequeueCall. A null callback leaves the queue
        /// untouched.
        /// </summary>
        void ReadAddinCallBack()
        {
            
            if (!cCommonFunctions.LogAndCheck("StartSPSynchExe", "TCAddinModule.AddinModule", "", ""))
                return;
            try
            {
                cSPSynchPro SPCallObject = SynchStatic.ReadSPAddinCallBack();
                if (SPCallObject != null )
                {
                    
                        switch (SPCallObject.synchType)
                        {
                            case cSPSynchPro.SynchType.Backup :
                                MergeApps(SPCallObject.Apps, SPCallObject.RequireOLUpdate);
                                break;
                            case cSPSynchPro.SynchType.Settings:
                                MergeApps(SPCallObject.Apps, SPCallObject.RequireOLUpdate);
                                break;
                            case cSPSynchPro.SynchType.Full:
                                MergeApps(SPCallObject.Apps, SPCallObject.RequireOLUpdate);
                                break;
                            case cSPSynchPro.SynchType.SynchTime:
                                break;
                        }
                        SPSynchDequeueCall(SPCallObject);
                   
                }

                
            }
            catch (Exception ex)
            {
                cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Advances TCClientToolStatic.SyncCallQueue. The head entry is dequeued without checking
        /// that it is SPObject. If entries remain, the new head is only peeked and passed to
        /// CreateSPSynchCallBack, so it stays queued until the next call of this method dequeues
        /// it. An empty queue does nothing.
        /// </summary>
        private void SPSynchDequeueCall(cSPSynchPro SPObject)
        {
            if (!cCommonFunctions.LogAndCheck("SPSynchDequeueCall", "TCAddinModule.AddinModule", "", ""))
                return;
            try
            {
                cSPSynchPro objSPSynchPro = null;
                if (TCClientToolStatic.SyncCallQueue.Count > 0)
                {

                    objSPSynchPro = TCClientToolStatic.SyncCallQueue.Dequeue();


                }
                if (TCClientToolStatic.SyncCallQueue.Count > 0)
                {
                    // After a full sync, the server ID just assigned is passed on to queued calls
                    // for the same EntryID that still carry ID 0, so they update the item instead
                    // of creating a duplicate. A call without appointments passes nothing on.
                    if (SPObject.synchType == cSPSynchPro.SynchType.Full && SPObject.Apps != null && SPObject.Apps.Count > 0)
                    {

                        foreach (cSPSynchPro NextObject in TCClientToolStatic.SyncCallQueue)
                        {
                            if (NextObject.Apps != null && NextObject.Apps.Count > 0)
                            {
                                // Example: a full sync for EntryID X came back with server ID 42.
                                // A queued call whose first appointment has EntryID X and ID 0
                                // receives 42, while one already holding an ID keeps it. Only the
                                // first appointment of each call is compared.
                                if (SPObject.Apps[0].EntryID == NextObject.Apps[0].EntryID)
                                {
                                    if (NextObject.Apps[0].ID == 0)
                                    {
                                        NextObject.Apps[0].ID = SPObject.Apps[0].ID;
                                    }
                                }
                            }
                        }
                    }
                    // Peek, not Dequeue: the call started here stays at the head of the queue.
                    cSPSynchPro objSPSynch = TCClientToolStatic.SyncCallQueue.Peek();
                    SynchStatic.CreateSPSynchCallBack(objSPSynch);
                }

            }
            catch (Exception ex)
            {
                cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Starts a backup sync on each tick and then sets the interval to one minute. Whatever
        /// first interval the timer had applies only to the first tick.
        /// </summary>
        private void timSPSynch_Tick(object sender, EventArgs e)
        {
            SynchApps();
            timSPSynch.Interval = 60000;
        }

        /// <summary>
        /// Passes a new request of type Backup, with no other fields set, to
        /// TCClientToolStatic.SPSynchCommand. Failures are only logged.
        /// </summary>
        private void SynchApps()
        {
            if (!cCommonFunctions.LogAndCheck("SPSynchDequeueCall", "TCAddinModule.AddinModule", "", ""))
                return;
            try
            {
                cSPSynchPro objSPSynch = new cSPSynchPro();
                objSPSynch.synchType = cSPSynchPro.SynchType.Backup;
                TCClientToolStatic.SPSynchCommand(objSPSynch, true);
                

            }
            catch (Exception ex)
            {
                cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);

            }

        }
 


        /// <summary>
        /// When appointments are pasted into the default calendar while exactly Ctrl is held and
        /// the connection type is SharePoint, resets a positive TCSPID user property to 0 on each
        /// appointment in the clipboard selection. Non-appointment items in the selection are
        /// skipped. Nothing happens while the personal settings are null.
        /// </summary>
        void OlEvents_ExplorerBeforeItemPaste(object sender, ADXOlExplorerBeforeItemPasteEventArgs e)
        {
            if (TCStatic.objPersonalSettings != null)
            {
               
                // The test is for Ctrl alone. Ctrl+Shift produces a different ModifierKeys value
                // and returns here, as does a paste with no modifier.
                if (Control.ModifierKeys != Keys.Control)
                {
                    return;
                }

                if (TCStatic.objPersonalSettings.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    MAPIFolder oufMyCalendar = OutlookApp.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                    MAPIFolder olFolder = e.Folder as MAPIFolder;
                    // Folders are compared by EntryID, so a paste into any other folder, including
                    // a second calendar, changes nothing.
                    if (olFolder.EntryID == oufMyCalendar.EntryID)
                    {
                        if (e.ClipboardContent is Microsoft.Office.Interop.Outlook.Selection)
                        {
                            Microsoft.Office.Interop.Outlook.Selection olItems = e.ClipboardContent as Microsoft.Office.Interop.Outlook.Selection;
                            foreach (object olItem in olItems)
                            {
                                if (olItem is Microsoft.Office.Interop.Outlook._AppointmentItem)
                                {
                                    Microsoft.Office.Interop.Outlook._AppointmentItem app = olItem as Microsoft.Office.Interop.Outlook._AppointmentItem;
                                    cOutlookCode com = new cOutlookCode();
                                    long TCSPID = com.getOutlookItemUserPropety(app, TCStatic.TCSPID, 0, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olInteger);
                                    // A value of 0 or below is left as it is, so only items that
                                    // carry a server ID get written.
                                    if (TCSPID > 0)
                                    {

                                        com.setOutlookItemUserPrperty(app, TCStatic.TCSPID, 0, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olInteger);
                                    }


                                    Marshal.ReleaseComObject(app);
                                }
                            }
                            Marshal.ReleaseComObject(olItems);
                        }

                    }
                    Marshal.ReleaseComObject(oufMyCalendar);
                    Marshal.ReleaseComObject(olFolder);
                }
            }
            
        }

        

        void OlEvents_ExplorerBeforeItemCut(object sender, ADXHostActionEventArgs e)
        {
            string s = "Cut";
        }

        void OlEvents_ExplorerBeforeItemCopy(object sender, ADXHostActionEventArgs e)
        {
            string s = "Copy";
        }

        void OlEvents_ExplorerInlineResponse(object sender, object itemObject)
        {
            if (itemObject is Microsoft.Office.Interop.Outlook._AppointmentItem || itemObject is Microsoft.Office.Interop.Outlook._MeetingItem )
            {
            }
        }

        void timCallBack_Tick(object sender, EventArgs e)
        {
           
        }
        /// <summary>
        /// Exchanges reporting data through text files in the folder from
        /// TCStatic.GetTCAPPFolderPath. It reads and then deletes the person file and the
        /// report-data file, loads the report dictionary into TCReportingStatic and processes it,
        /// and writes planning output when asked to. It then writes the current dictionary back out
        /// and finally writes a "Start Process" marker to the callback file chosen by
        /// strProcessType.
        /// </summary>
        private void ProcessReportingCallback( string strProcessType)
        {
            try
            {
                cPerson cp = null;
                JavaScriptSerializer objSerializer = new JavaScriptSerializer();
                // JavaScriptSerializer rejects JSON longer than MaxJsonLength, which defaults to
                // 2,097,152 characters. Raising it to int.MaxValue lets large report files
                // deserialize.
                objSerializer.MaxJsonLength = int.MaxValue;
                string struserInfo;
                string fileContents = "";

                string callReqFile = Path.Combine(TCStatic.GetTCAPPFolderPath(), "ReportingDataFile.txt");
                string callPersonReqFile = Path.Combine(TCStatic.GetTCAPPFolderPath(), "ReportingPersonFile.txt");
                // Each input file is deleted right after it is read, so its contents are used
                // once. An empty file is still deleted and leaves cp null.
                if (File.Exists(callPersonReqFile))
                {
                    fileContents = File.ReadAllText(callPersonReqFile);
                    File.Delete(callPersonReqFile);
                    if (!string.IsNullOrEmpty(fileContents))
                    {
                        cp = objSerializer.Deserialize<cPerson>(fileContents);
                    }
                }
                // With no data file present, objAppDescriptions keeps whatever it held before, and
                // that is what WriteCallbackForReporting writes out below.
                if (File.Exists(callReqFile))
                {
                    struserInfo = File.ReadAllText(callReqFile);
                    File.Delete(callReqFile);
                    if (!string.IsNullOrEmpty(struserInfo))
                    {
                        TCReportingStatic.objAppDescriptions = objSerializer.Deserialize<Dictionary<string, string>>(struserInfo);
                        TCReportingStatic.ProcessReportApps();
                       
                    }
                }
                // Planning output needs both the exact type "Process Reports With Planning" and a
                // person file read during this call. An empty planning result writes no planning
                // file.
                if (cp != null && strProcessType == "Process Reports With Planning" )
                {
                    string st = TCReportingStatic.ReportPlanningAppointments(cp);
                    if (!string.IsNullOrEmpty(st))
                    {
                        string callplanning1File = Path.Combine(TCStatic.GetTCAPPFolderPath(), "PlanningDataFile.txt");
                        TCReportingStatic.WriteCallback(callplanning1File, st);
                    }

                }
                // The dictionary file is written before the marker below, so it already exists by
                // the time the marker file is written.
                WriteCallbackForReporting();

                string callBackFile = Path.Combine(TCStatic.GetTCAPPFolderPath(), "TCClientCallBackFile.txt");
                // Only "Export Excel" picks the Excel callback file. Every other type, including
                // the planning one, writes to the default callback file.
                if (strProcessType == "Export Excel")
                {
                    callBackFile = Path.Combine(TCStatic.GetTCAPPFolderPath(), "TCClientCallBackFileExcelReport.txt");
                }
                TCReportingStatic.WriteCallback(callBackFile, "Start Process");


            }
            catch (Exception ex)
            {
                cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Serializes TCReportingStatic.objAppDescriptions to JSON and writes it to
        /// ReportingDataFileByAddin.txt. A null dictionary is written as "null". Any failure is
        /// swallowed, so ProcessReportingCallback still goes on to write its marker.
        /// </summary>
        private void WriteCallbackForReporting()
        {
            try
            {
                JavaScriptSerializer objSerializer = new JavaScriptSerializer();
                objSerializer.MaxJsonLength = int.MaxValue;
                string strSave = objSerializer.Serialize(TCReportingStatic.objAppDescriptions);
                string filePath = Path.Combine(TCStatic.GetTCAPPFolderPath(), "ReportingDataFileByAddin.txt");
                TCReportingStatic.WriteCallback(filePath, strSave);
            }
            catch
            {
            }
        }
    }
}
