/*
 * Keeps e-mail mappings keyed by their exact e-mail text and synchronises them with the database.
 * FromDatabase replaces the dictionary with rows from tblEmails joined to its three tag tables,
 * choosing the SQL by connection type. ToDatabase loads the stored rows into a second list and
 * compares them with this one. It inserts entries whose key is not stored, updates those whose
 * serialized form differs, and deletes stored rows whose e-mail no longer appears. Both methods go
 * through TCStatic.objDataLayer and hand exceptions to cErrorHandling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using bs365;
using System.Data;
using System.Web.Script.Serialization;

namespace TCCommonCode
{ 
    public class cEmailsMappingList
    {

        /// <summary>
        /// Keys are case-sensitive e-mail strings, unlike cEmailsMapListPersonal, which lower-cases
        /// them.
        /// </summary>
        public Dictionary<string, cEmailsMapping> DicList { get; set; }

        public cEmailsMappingList()
        {
            DicList = new Dictionary<string, cEmailsMapping>();
        }

        ~cEmailsMappingList()
        {
            if (DicList != null)
                DicList.Clear();
            DicList = null;
        }

        /// <summary>
        /// Replaces DicList with the rows from the database ordered by e-mail. The first row wins
        /// for duplicate e-mails. Returns false when the rows could not be read.
        /// </summary>
        public bool FromDatabase()
        {
            if (!cCommonFunctions.LogAndCheck("FromDatabase", "TCCommonCode.cEmailsMappingList", ""))
                return false;

            try
            {
                string strSQL;


                // Access SQL's IsNull takes one argument and returns a boolean, so IIf supplies ''
                // for a missing tag; the other branch uses the two-argument isnull form. Both give
                // '' when a LEFT JOIN finds no tag row.
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97)
                {
                    strSQL = "SELECT tblEmails.intEmailID, tblEmails.strEmail, IIf(isnull(tblMeta1.strName),'', tblMeta1.strName) AS meta1,"
                            + " iif(isnull(tblMeta2.strName),'',tblMeta2.strName) AS meta2,"
                            + " iif(isnull(tblMeta3.strName),'',tblMeta3.strName) AS meta3"
                            + " FROM ((tblEmails"
                            + " LEFT JOIN tblMeta1 ON tblEmails.intMeta1 = tblMeta1.intMeta1ID)"
                            + " LEFT JOIN tblMeta2 ON tblEmails.intMeta2 = tblMeta2.intMeta2ID)"
                            + " LEFT JOIN tblMeta3 ON tblEmails.intMeta3 = tblMeta3.intMeta3ID"
                            + " ORDER BY tblEmails.strEmail";
                }
                else
                {
                    strSQL = "SELECT tblEmails.intEmailID, tblEmails.strEmail, isnull(tblMeta1.strName, '') AS meta1,"
                            + " isnull(tblMeta2.strName,'') AS meta2,"
                            + " isnull(tblMeta3.strName,'') AS meta3"
                            + " FROM ((tblEmails"
                            + " LEFT JOIN tblMeta1 ON tblEmails.intMeta1 = tblMeta1.intMeta1ID)"
                            + " LEFT JOIN tblMeta2 ON tblEmails.intMeta2 = tblMeta2.intMeta2ID)"
                            + " LEFT JOIN tblMeta3 ON tblEmails.intMeta3 = tblMeta3.intMeta3ID"
                            + " ORDER BY tblEmails.strEmail";
                }

                DataTable objDataTable = TCStatic.objDataLayer.GetDataTable(strSQL);

                // The list is only replaced after the query returns. A failed query gives no table
                // and leaves the list empty.
                DicList = new Dictionary<string, cEmailsMapping>();
                if (objDataTable != null)
                {
                    foreach (DataRow objDataRow in objDataTable.Rows)
                    {

                        cEmailsMapping objEmailsMapping = new cEmailsMapping();
                        objEmailsMapping.FromDataRow(objDataRow);

                        // A row whose FromDataRow failed leaves Email null, and ContainsKey(null)
                        // throws. The catch then returns false with the dictionary only partly
                        // filled.
                        if (!DicList.ContainsKey(objEmailsMapping.Email))
                        {
                            DicList.Add(objEmailsMapping.Email, objEmailsMapping);
                        }
                    }
                }
                return objDataTable != null;
            }
            catch (Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return false;

        }


        public void ToDatabase()
        {
            // Created before the gate check; it holds the stored rows used as the baseline for
            // comparison.
            cEmailsMappingList ORGEmailsMappingList = new cEmailsMappingList();
            cEmailsMapping objEmailsMapping = null;
            cEmailsMapping objORGEmailsMapping = null;

            if (!cCommonFunctions.LogAndCheck("ToDatabase", "TCCommonCode.cEmailsMappingList", ""))
                return;

            try
            {
                // Used only to compare stored and in-memory entries by their JSON text.
                JavaScriptSerializer jsonDataDownload = new JavaScriptSerializer();
                jsonDataDownload.MaxJsonLength = Int32.MaxValue;

                // Without the stored rows every mapping would look new and be inserted again.
                if (!ORGEmailsMappingList.FromDatabase()) return;

                if (DicList != null)
                {
                    // ElementAt starts a fresh enumeration on each pass, so replacing values
                    // through the indexer inside the loop cannot break an enumerator the way it
                    // can in a foreach over DicList.
                    for (int index = 0; index <= DicList.Count - 1; index++)
                    {
                        string KeyID = DicList.ElementAt(index).Key;
                        objORGEmailsMapping = DicList[KeyID];

                        if (ORGEmailsMappingList.DicList.ContainsKey(KeyID))
                        {
                            if (TCStatic.objDataLayer != null)
                            {
                                // The JSON includes ID and strID as well as e-mail and tags. An
                                // entry whose ID differs from the stored one is therefore written
                                // even if its tags match.
                                string objOld = jsonDataDownload.Serialize(ORGEmailsMappingList.DicList[KeyID]);
                                string objNew = jsonDataDownload.Serialize(objORGEmailsMapping);

                                if (objNew != objOld)
                                {
                                    // The data layer takes the entry by ref and may hand back a
                                    // different object, which then replaces the one in the
                                    // dictionary.
                                    TCStatic.objDataLayer.AddEditEmailMapping(ref objORGEmailsMapping);
                                    DicList[KeyID] = objORGEmailsMapping;
                                }
                            }
                            
                        }
                        else
                        {
                            // Entries not found in the database are sent with ID 0, whatever ID
                            // they carried before.
                            objORGEmailsMapping.ID = 0;

                             if (TCStatic.objDataLayer != null)
                            {

                                TCStatic.objDataLayer.AddEditEmailMapping(ref objORGEmailsMapping); 
                                DicList[objORGEmailsMapping.Email] = objORGEmailsMapping;
                                
                            }
                        }
                    }

                    if (ORGEmailsMappingList != null)
                    {
                        // Deletion pass: any stored row whose e-mail is not a key in DicList is
                        // removed by ID. Keys are case-sensitive, so changing only the case of an
                        // e-mail inserts the new spelling in the loop above and deletes the old
                        // row here. An empty DicList deletes every stored mapping; a null one
                        // skips both passes.
                        foreach (string index in ORGEmailsMappingList.DicList.Keys)
                        {

                            objEmailsMapping = ORGEmailsMappingList.DicList[index];
                            if (!DicList.ContainsKey(objEmailsMapping.Email))
                            {
                                if (TCStatic.objDataLayer != null)
                                {
                                    TCStatic.objDataLayer.DeleteEmailMapping(objEmailsMapping.ID);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return;
        }



    }
}
