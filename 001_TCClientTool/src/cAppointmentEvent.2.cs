/*
 * Hooks the Write event of a single Outlook appointment or meeting item to this object's handlers.
 * ConnectTo first unhooks whatever it hooked before, so repeated calls leave no stale
 * subscriptions, and RemoveConnection unhooks and clears both stored references.
 */
using Microsoft.Office.Interop.Outlook;

namespace TCClientTool
{
    /// <summary>
    /// Connecting to the Write event of one appointment or meeting item.
    /// </summary>
    public partial class cAppointmentEvent
    {
        public void ConnectTo(object objItem)
        {
            RemoveConnection();
            // Any other item type ends up with nothing hooked, because the earlier connection has
            // already been removed.
            if (objItem is AppointmentItem)
            {
                objApointmentEvent = (AppointmentItem)objItem;
                objApointmentEvent.Write += objApointmentEvent_Write;
            }
            else if (objItem is MeetingItem)
            {
                objMeetingEvent = (MeetingItem)objItem;
                objMeetingEvent.Write += objMeetingEvent_Write;
            }
        }

        public void RemoveConnection()
        {
            if (objApointmentEvent != null)
            {
                objApointmentEvent.Write -= objApointmentEvent_Write;
                objApointmentEvent = null;
            }
            if (objMeetingEvent != null)
            {
                objMeetingEvent.Write -= objMeetingEvent_Write;
                objMeetingEvent = null;
            }
        }
    }
}
