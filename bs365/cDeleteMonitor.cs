// bs365: watches a folder for items being deleted and lets the handler cancel the deletion.
using System;
using System.Diagnostics;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

namespace bs365
{
    public class cDeleteMonitor
    {
        /// <summary>
        /// A handler sets Cancel to true to stop the deletion.
        /// </summary>
        public delegate void ItemDeleteCallBack(object Item, ref bool Cancel);
        public event ItemDeleteCallBack ItemDeleted;

        /// <summary>
        /// The field keeps the event interface referenced, so the subscription lasts as long as
        /// this object.
        /// </summary>
        MAPIFolderEvents_12_Event objFolderEvents;

        public cDeleteMonitor(MAPIFolder objFolder)
        {
            if (!cCommonFunctions.LogAndCheck("cDeleteMonitor", "bs365.cDeleteMonitor")) return;
            try
            {
                // A folder that does not offer this event interface is left unmonitored, without
                // an error.
                objFolderEvents = objFolder as MAPIFolderEvents_12_Event;
                if (objFolderEvents != null)
                    objFolderEvents.BeforeItemMove += objFolder_BeforeItemMove;
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        // A move with no destination, or into the deleted items folder, is a deletion.
        void objFolder_BeforeItemMove(object Item, MAPIFolder MoveTo, ref bool Cancel)
        {
            try
            {
                // Outlook passes a null MoveTo for a permanent deletion.
                if (MoveTo == null || IsDeletedItemsFolder(MoveTo))
                {
                    if (ItemDeleted != null) ItemDeleted(Item, ref Cancel);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        bool IsDeletedItemsFolder(MAPIFolder objFolder)
        {
            try
            {
                // Compares EntryIDs with the session's default Deleted Items folder. Any COM error
                // counts as not a deletion.
                return objFolder.EntryID == objFolder.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems).EntryID;
            }
            catch
            {
                return false;
            }
        }

        public void DetechDeleteItemEvent()
        {
            if (objFolderEvents != null)
            {
                // Unsubscribes and clears the field, so a second call does nothing.
                objFolderEvents.BeforeItemMove -= objFolder_BeforeItemMove;
                objFolderEvents = null;
            }
        }
    }
}
