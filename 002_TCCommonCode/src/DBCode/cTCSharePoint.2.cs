/*
 * Maps one item of the SharePoint users list to a cPerson. The department and rate columns are
 * found by internal names, looked up in the global settings' dictionary for the users list.
 */
using bs365;
using Microsoft.SharePoint.Client;
using System;

namespace TCCommonCode.DBCode
{
    public partial class cTCSharePoint
    {
        /// <summary>
        /// Reads a reporter from the SharePoint users item: ID, name (Title), department and rate.
        /// </summary>
        private cPerson GetReporterSPPro(ListItem item)
        {
            cPerson objPerson = new cPerson();
            // When LogAndCheck declines, an empty cPerson is returned rather than null.
            if (!cCommonFunctions.LogAndCheck("GetReporterSPPro", "TCCommonCode.DBCode.LoadAllReporters", "", ""))
            {
                return objPerson;
            }

            try
            {
                objPerson.ID = item.Id;
                objPerson.Name = Convert.ToString(item["Title"]);
                // The item indexer takes a field's internal name, so SPGetInternalName resolves it
                // from the language key first.
                objPerson.Category = Convert.ToString(item[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameUsers, SPLang.LNGDEPARTMENT)]);
                objPerson.HourlyRate = Convert.ToString(item[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameUsers, SPLang.LNGRATE)]);
            }
            catch (Exception ex)
            {
                // A failure part way through keeps the fields already set, so a partly filled
                // person is returned.
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return objPerson;
        }
    }
}
