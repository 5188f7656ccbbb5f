/*
 * Keeps a set of cPerson records keyed by name and moves it between tab-separated text, the
 * tblPersons table and in-memory lookups. FromString and FromDatabase fill DicList. ToDatabase
 * syncs DicList back to the table by loading a fresh copy of the stored rows and comparing against
 * it. The Get methods read DicList, and GetPersonObject also creates or completes a person and
 * saves it through TCStatic.objDataLayer as a side effect. Every public method first passes the
 * LogAndCheck gate and reports exceptions through cErrorHandling instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using bs365;
using System.Data;

namespace TCCommonCode
{
    public class cPersonList
    {
        /// <summary>
        /// Keyed by person Name, so each name appears once; both loaders keep the first row for a
        /// name and ignore later ones.
        /// </summary>
        public Dictionary<string, cPerson> DicList { get; set; }

        public cPersonList()
        {
            DicList = new Dictionary<string, cPerson>();

        }
        #region Destructor
        /// <summary>
        /// Empties and drops the dictionary when the object is finalized.
        /// </summary>
        ~cPersonList()
        {
            if (DicList != null)
            {
                DicList.Clear();
                DicList = null;
            }
        }

        #endregion
        /// <summary>
        /// Adds to the existing DicList rather than replacing it, unlike FromDatabase; for example
        /// the row "Ann\tSales\t45" becomes Name "Ann", Category "Sales", HourlyRate "45".
        /// </summary>
        public void FromString(String StringToParse)
        {
            if (!cCommonFunctions.LogAndCheck("FromString", "TCCommonCode.cPersonList", "", "")) return;
            try
            {
                // Rows are separated by CRLF line breaks, or by LF alone.
                string[] Rows = StringToParse.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                string[] Fields;

                foreach (string tempRow in Rows)
                {
                    // A row with fewer than three fields, such as a trailing empty line, throws
                    // IndexOutOfRangeException; the catch then ends the whole parse, so later rows
                    // are skipped while earlier ones stay added.
                    Fields = tempRow.Split("\t".ToCharArray());
                    cPerson tempExportMapExport = new cPerson();
                    tempExportMapExport.Name = Fields[0];
                    tempExportMapExport.Category = Fields[1];
                    tempExportMapExport.HourlyRate = Fields[2];
                    // A repeated name keeps the first row; unlike FromDatabase, an empty name is
                    // not filtered and can become a key.
                    if (!DicList.ContainsKey(tempExportMapExport.Name))
                    {
                        DicList.Add(tempExportMapExport.Name, tempExportMapExport);
                    }
                    
                }
            }
            catch (Exception ex) { cErrorHandling error = new cErrorHandling(new StackTrace(1, true), ex); }

        }

        /// <summary>
        /// Returns false when the rows could not be read.
        /// </summary>
        public bool FromDatabase()
        {
            if (!cCommonFunctions.LogAndCheck("FromDatabase", "TCCommonCode.cPersonList", "", "")) return false;
            try
            {
                  // Reads every column of tblPersons, and each cPerson maps its own fields from
                  // the row.
                  DataTable dtbl=  TCStatic.objDataLayer.GetDataTable("Select * from tblPersons");
                  // DicList is replaced before the null check, so a failed query leaves the list
                  // empty rather than unchanged.
                  DicList = new Dictionary<string, cPerson>();
                    if (dtbl != null)
                    {
                        foreach (DataRow dr in dtbl.Rows)
                        {
                            cPerson tempPerson = new cPerson();
                            tempPerson.FromDataRow(dr);
                            // Rows with an empty name are skipped, and a repeated name keeps the
                            // first row.
                            if (!string.IsNullOrEmpty(tempPerson.Name))
                            {
                                if (!DicList.ContainsKey(tempPerson.Name))
                                {
                                    DicList.Add(tempPerson.Name, tempPerson);
                                }
                            }
                        }
                    }
                    // True even when the table has no rows; false only when the data layer
                    // returned null or an exception was caught.
                    return dtbl != null;
            }
            catch (Exception ex) { cErrorHandling error = new cErrorHandling(new StackTrace(1, true), ex); }
            return false;
        }

        public void ToDatabase()
        {
            // Holds the rows currently stored, so DicList is the wanted state and this list the
            // present one.
            cPersonList objOldPersonList = new cPersonList();
            cPerson objNewPerson = null;
            cPerson objOldPerson = null;
            if (!cCommonFunctions.LogAndCheck("ToDatabase", "TCCommonCode.cPersonList", "", "")) return;
            try
            {
                System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                js.MaxJsonLength = Int32.MaxValue;
                // Without the stored rows every person would look new and be inserted again.
                if (!objOldPersonList.FromDatabase()) return;
                // Check for new persons
                if (DicList != null)
                {
                    // An indexed loop with ElementAt is used instead of foreach because entries
                    // are reassigned inside the loop, which would make a foreach enumerator throw.
                    for (int i = 0; i <= DicList.Count - 1; i++)
                    {
                        string tempPersonName = DicList.ElementAt(i).Key;
                        if (!string.IsNullOrEmpty(tempPersonName))
                        {
                            // Despite its name, objOldPerson holds the in-memory record from
                            // DicList here.
                            objOldPerson = DicList.ElementAt(i).Value;
                            if (objOldPersonList.DicList.ContainsKey(tempPersonName))
                            {
                                if (TCStatic.objDataLayer != null)
                                {
                                    // Change detection compares the JSON of both whole objects, so
                                    // a difference in any serialized property, ID included, causes
                                    // a save, and identical JSON skips the write.
                                    string tempOld = js.Serialize(objOldPersonList.DicList[tempPersonName]);
                                    string tempNew = js.Serialize(objOldPerson);
                                    if (tempNew != tempOld)
                                    {
                                        // AddEditPerson takes the record by ref, and the resulting
                                        // instance is stored back so DicList holds what the data
                                        // layer produced.
                                        TCStatic.objDataLayer.AddEditPerson(ref objOldPerson);
                                        DicList[tempPersonName] = objOldPerson;

                                    }

                                }
                            }
                            else
                            {
                                // For a name absent from the table, ID is forced to 0 before
                                // saving, so no ID carried in from elsewhere is sent.
                                objOldPerson.ID = 0;
                                if (TCStatic.objDataLayer != null)
                                {
                                    TCStatic.objDataLayer.AddEditPerson(ref objOldPerson);
                                    DicList[objOldPerson.Name] = objOldPerson;
                                }


                            }
                        }
                    }
                    // The second pass deletes, by stored ID, every table row whose name no longer
                    // appears in DicList; for example, table {Ann, Bob} with DicList {Ann} deletes
                    // Bob.
                    foreach (string PersonName in objOldPersonList.DicList.Keys)
                    {
                        objNewPerson = objOldPersonList.DicList[PersonName];
                        if (!DicList.ContainsKey(objNewPerson.Name))
                        {
                            if (TCStatic.objDataLayer != null)
                            {
                                TCStatic.objDataLayer.DeletePerson(objNewPerson.ID);
                            }

                        }
                    }


                }
            }
            catch (Exception ex) { cErrorHandling error = new cErrorHandling(new StackTrace(1, true), ex); }

        }

        /// <summary>
        /// Returns 0 for an unknown name, a failed gate or an exception, so 0 does not distinguish
        /// a missing person from a zero rate.
        /// </summary>
        public decimal GetPersonRate(string PersonName)
        {
            if (!cCommonFunctions.LogAndCheck("GetPersonRate", "TCCommonCode.cPersonList", "", "")) return 0;
            try
            {
                if (DicList.ContainsKey(PersonName))
                {
                    cPerson tempPerson = DicList[PersonName];
                    return tempPerson.decHourlyRate();

                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex) { cErrorHandling error = new cErrorHandling(new StackTrace(1, true), ex); return 0; }
        }

        public long GetPersonId(string PersonName)
        {
            if (!cCommonFunctions.LogAndCheck("GetPersonId", "TCCommonCode.cPersonList","","")) return 0;
            try
            {
                // Goes through GetPersonObject, so an unknown name is created and saved and its
                // new ID returned; only an empty name or a failure gives 0.
                cPerson tempPerson = GetPersonObject(PersonName);
                if (tempPerson != null)
                {
                    return tempPerson.ID;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex) { cErrorHandling error = new cErrorHandling(new StackTrace(1, true), ex); return 0; }
        }

        /// <summary>
        /// Scans every person and returns the first matching name, or "" when no ID matches.
        /// </summary>
        public string GetPersonName(int ID)
        {
            string PersonName = "";
            if (!cCommonFunctions.LogAndCheck("GetPersonId", "TCCommonCode.cPersonList","","")) return PersonName="";
            try
            {
                foreach (cPerson tempPerson in DicList.Values)
                {
                    if (tempPerson.ID == ID)
                    {
                        PersonName = tempPerson.Name;
                        break;
                    }
                }

            }
            catch (Exception ex) { cErrorHandling error = new cErrorHandling(new StackTrace(1, true), ex); }
            return PersonName;
        }

        /// <summary>
        /// A lookup that also completes and persists records. An empty name returns null, a known
        /// name may get its Category filled and be saved, and an unknown name is created, saved and
        /// added.
        /// </summary>
        public cPerson GetPersonObject(string PersonName)
        {
            if (!cCommonFunctions.LogAndCheck("GetPersonObject", "TCCommonCode.cPersonList","","")) return null;
            try
            {
                if (string.IsNullOrEmpty(PersonName))
                {
                    return null;
                }
                else
                {

                    cPerson tempPerson = new cPerson();
                    if (DicList.ContainsKey(PersonName))
                    {
                        tempPerson = DicList[PersonName];
                        // Check that user department is filled in
                        if (TCStatic.objGlobalSettings.objOtherSettings.GetValue("ADDepartment", TCStatic.PropertyDataType.dtInteger) == 1)
                        {
                            if (tempPerson.Category != null)
                            {
                                // The trimmed Category is written onto the cached object even when
                                // no save follows.
                                tempPerson.Category = tempPerson.Category.Trim();
                            }
                            if (string.IsNullOrEmpty(tempPerson.Category))
                            {
                                tempPerson.Category = GetUserDepartment(PersonName);
                                TCStatic.objDataLayer.AddEditPerson(ref tempPerson);
                                DicList[PersonName] = tempPerson;
                            }


                        }
                        else
                        {

                            // Without the department requirement, only a person whose ID is 0 is
                            // saved, with its Category cleared.
                            if (tempPerson.ID == 0)
                            {
                                tempPerson.Category = "";
                                TCStatic.objDataLayer.AddEditPerson(ref tempPerson);
                                DicList[PersonName] = tempPerson;

                            }


                        }

                    }
                    else
                    {

                        tempPerson = new cPerson();
                        tempPerson.Name = PersonName;
                        if (TCStatic.objGlobalSettings.objOtherSettings.GetValue("ADDepartment", TCStatic.PropertyDataType.dtInteger) == 1)
                        {
                            tempPerson.Category = GetUserDepartment(PersonName);
                        }
                        else
                        {

                            tempPerson.Category = "";

                        }
                        // The new person is saved before being cached, so the dictionary holds the
                        // instance returned through the ref argument.
                        TCStatic.objDataLayer.AddEditPerson(ref tempPerson);
                        DicList.Add(tempPerson.Name, tempPerson);
                    }
                    return tempPerson;

                }



            }
            catch (Exception ex) { cErrorHandling error = new cErrorHandling(new StackTrace(1, true), ex); return null; }
        }
        /// <summary>
        /// Prompts with a modal input box until a non-blank answer is given; InputBox returns an
        /// empty string on Cancel, so cancelling just shows the prompt again.
        /// </summary>
        private string GetUserDepartment(string PersonName)
        {
            if (!cCommonFunctions.LogAndCheck("GetUserDepartment", "TCCommonCode.cPersonList","","")) return "";
            try
            {
                
                string tempDepartment = "";
                while (string.IsNullOrEmpty(tempDepartment))
                {

                    tempDepartment = Microsoft.VisualBasic.Interaction.InputBox(TCStatic.objLang.LNGWHICHDEPARTMENT, "TimeCard");

                    // The trimmed value is what the loop tests, so an answer made only of spaces
                    // also repeats the prompt.
                    tempDepartment = tempDepartment.Trim();
                }
                return tempDepartment;
            }
            catch (Exception ex) { cErrorHandling error = new cErrorHandling(new StackTrace(1, true), ex); return ""; }
        }
    }
}
