using System;
using System.Diagnostics;
using AddinExpress.MSO;
using bs365;
using TCCommonCode;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace TCClientTool
{
    /// <summary>
    /// Events of the appointment open in the active inspector: on save the tags are written into the
    /// body (when the settings ask for it); on close the connection is dropped.
    /// </summary>
    public class cInspectorEvents : ADXOutlookItemEvents
    {
        public cInspectorEvents(AddinModule module) : base(module)
        {
        }

        public override void ProcessWrite(ADXCancelEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("ProcessWrite", "TCClientTool.cInspectorEvents", "", "")) return;
            try
            {
                Outlook._AppointmentItem objAppItem = ItemObj as Outlook._AppointmentItem;
                if (objAppItem != null && TCStatic.objPersonalSettings != null && TCStatic.objPersonalSettings.AddMetaInAPPBody && !string.IsNullOrEmpty(objAppItem.Categories))
                {
                    TCClientToolStatic.AddTagsinAPPBody(objAppItem, objAppItem.Categories, false);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        public override void ProcessClose(ADXCancelEventArgs e)
        {
            RemoveConnection();
        }
    }
}
