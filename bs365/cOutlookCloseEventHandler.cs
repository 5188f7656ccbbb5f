// bs365: ends the program when the Outlook it works with quits.
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace bs365
{
    /// <summary>
    /// Ends the whole process when Outlook raises Quit, if ExitOnOutlookClose is set.
    /// </summary>
    public class cOutlookCloseEventHandler
    {
        /// <summary>
        /// Holds the most recently created handler, so ConnectPending can hook it up once
        /// cCommonFunctions.OutlookApp becomes available.
        /// </summary>
        static cOutlookCloseEventHandler objPending;
        bool blnConnected;

        public bool ExitOnOutlookClose { get; set; }

        public cOutlookCloseEventHandler()
        {
            objPending = this;
            Connect();
        }

        internal static void ConnectPending()
        {
            if (objPending != null) objPending.Connect();
        }

        void Connect()
        {
            Outlook.ApplicationEvents_11_Event objEvents = cCommonFunctions.OutlookApp as Outlook.ApplicationEvents_11_Event;
            // Does nothing until Outlook is available. The flag keeps a second call from
            // subscribing twice.
            if (objEvents == null || blnConnected) return;
            objEvents.Quit += OutlookQuit;
            blnConnected = true;
        }

        void OutlookQuit()
        {
            if (ExitOnOutlookClose) Environment.Exit(0);
        }
    }
}
