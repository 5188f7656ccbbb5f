/*
 * Subscribes to item-added and item-changed events on one calendar folder's Items collection.
 * StartMonitoring detaches any earlier collection first, and StopMonitoring detaches and drops it,
 * doing nothing when nothing is watched.
 */
using Microsoft.Office.Interop.Outlook;

namespace TCClientTool
{
    /// <summary>
    /// Starting and stopping the watch on one calendar folder's items.
    /// </summary>
    partial class cMonitorCalendar
    {
        public void StartMonitoring(MAPIFolder objFolder)
        {
            StopMonitoring();
            ouiItems = objFolder.Items;
            ouiItems.ItemAdd += ouiItems_ItemAdd;
            ouiItems.ItemChange += ouiItems_ItemChange;
        }

        public void StopMonitoring()
        {
            if (ouiItems == null) return;
            ouiItems.ItemAdd -= ouiItems_ItemAdd;
            ouiItems.ItemChange -= ouiItems_ItemChange;
            ouiItems = null;
        }
    }
}
