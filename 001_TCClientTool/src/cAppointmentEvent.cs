/*
 * Handles saves of an Outlook appointment or meeting item. Both write handlers take their Cancel
 * value from Common_Write, which shows a message and returns false, so the save is not cancelled.
 * The finalizer calls RemoveConnection.
 */
using System;
using System.Windows.Forms;


namespace TCClientTool
{
    /// <summary>
    /// Monitoring Appointmnet items for 365 assistant.
    /// </summary>
    public partial class cAppointmentEvent
    {
        #region global & Const Variable

        private Microsoft.Office.Interop.Outlook.AppointmentItem objApointmentEvent;
        private Microsoft.Office.Interop.Outlook.MeetingItem objMeetingEvent;

        #endregion


        /// <summary>
        /// Constructor
        /// </summary>
        public cAppointmentEvent()
        {
            

        }


        /// <summary>
        /// Destructor, remove events if left
        /// </summary>
        ~cAppointmentEvent()
        {
            // This runs on the finalizer thread when the garbage collector decides, not when the
            // owner stops using the object.
            RemoveConnection();
        }

        private void objMeetingEvent_Write(ref bool Cancel)
        {
            try
            {

                Cancel = Common_Write();
            }
            catch (Exception ex)
            {
                // If Common_Write throws, Cancel keeps its incoming value.
                MessageBox.Show("error =" + ex.Message);
            }
        }

        private void objApointmentEvent_Write(ref bool Cancel)
        {
            try
            {
                Cancel = Common_Write();
            }
            catch (Exception ex)
            {
                MessageBox.Show("error =" + ex.Message);
            }
        }
        private bool Common_Write()
        {
            try
            {
                MessageBox.Show("Saving app");
            }
            catch (Exception ex)
            {
                MessageBox.Show("error =" + ex.Message);
            }
            // Returning false leaves Cancel false in both handlers, so the write goes ahead.
            return false;
        }
    }
}
