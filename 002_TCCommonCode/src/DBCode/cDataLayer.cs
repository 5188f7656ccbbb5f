/*
 * Routes every data operation to one of two back ends according to
 * TCStatic.objTCConInfo.ConnectionType: the cDBOperations instance in objDatabase for MsAccess97
 * and MsAccess2007, and the cTCSharePoint instance in objTCSP for the SharePoint type. Each public
 * method first calls cCommonFunctions.LogAndCheck and, when it returns false, returns a default
 * value (false, null, an empty list, NoChoice or the caller's input). The work itself runs in a
 * try block whose catch passes the exception to cErrorHandling and returns the same kind of
 * default, so callers see failures only through return values. Many Access operations do nothing
 * or return false under other connection types, while the SP-prefixed methods call objTCSP without
 * checking the type. Appointment reporting and planning first derive a cost from the global cost
 * carrier setting and then store the entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

using System.Diagnostics;
using bs365;
namespace TCCommonCode.DBCode
{
    public class cDataLayer
    {
       
        /// <summary>
        /// Access back end. The constructor creates it, and Connect replaces it for the Access
        /// types. Only CheckAPPExist and IsPrimaryKey test it for null and reconnect; every other
        /// caller assumes it is already set.
        /// </summary>
        cDBOperations objDatabase;
          /// <summary>
          /// SharePoint back end. The SharePoint branches use it, and so does every SP-prefixed
          /// method, whatever the connection type.
          /// </summary>
          cTCSharePoint objTCSP;
        /// <summary>
        /// Builds both back ends up front so either path has an instance before Connect runs. If
        /// creating objDatabase throws, objTCSP is never attempted and both fields stay null.
        /// </summary>
        public cDataLayer()
        {
            try
            {
                objDatabase = new cDBOperations();
                objTCSP = new cTCSharePoint();   
                
            }
            catch (Exception exc)
            {
                // The cErrorHandling object is not kept. Constructing it with the exception and a
                // StackTrace that skips the current frame and captures file information is how
                // every catch in this class reports a failure.
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Returns the new back end's Connect result. Any connection type other than the Access or
        /// SharePoint values returns false.
        /// </summary>
        public bool  Connect()
        {
            // Same guard as every method below: when LogAndCheck returns false, the method exits
            // with its default value and touches neither back end.
            if (!cCommonFunctions.LogAndCheck("Connect", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return false;

            try
            {
                bool result = false ;
                // Both Access versions share cDBOperations. A fresh instance replaces the old one,
                // so anything held by the previous objDatabase is no longer referenced from here.
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    objDatabase = new cDBOperations();
                    result= objDatabase.Connect();
                }
                else if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {

                   // Only the back end for the current type is recreated; the other field keeps
                   // its earlier instance.
                   objTCSP = new cTCSharePoint();
                    result = objTCSP.Connect();
                }

                return result;
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);

                return false;
            }
        }
        /// <summary>
        /// Has no guard and no try block. An exception from the back end, or a null objDatabase,
        /// propagates to the caller. Note that this calls objDatabase even under the SharePoint
        /// type.
        /// </summary>
        public void CloseSqlConnection()
        {
            objDatabase.CloseSqlConnection();
        }
        /// <summary>
        /// The array overload runs only under MsAccess2007. MsAccess97 and SharePoint get false
        /// without any command being run, so false does not tell the caller which commands, if any,
        /// failed.
        /// </summary>
        public bool excuteSQLCommands(string[] SQLCommand)
        {
            if (!cCommonFunctions.LogAndCheck("excuteSQLCommands", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return false;
            try
            {

                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    return objDatabase.excuteSQLCommands(SQLCommand);

                }
                else
                    return false;
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return false;
            }
        }
        /// <summary>
        /// The single-command overload goes through ExecuteTCCommand and, unlike the array
        /// overload, accepts both Access versions.
        /// </summary>
        public bool excuteSQLCommands(string SQLCommand)
        {
            if (!cCommonFunctions.LogAndCheck("excuteSQLCommands", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return false;
            try
            {

                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    return objDatabase.ExecuteTCCommand(SQLCommand);

                }
                else
                    return false;
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return false;
            }
        }

        /// <summary>
        /// Fills the caller's cOtherSettings in place through GetOtherSettingsEntries. Under
        /// SharePoint nothing is read, so the object keeps whatever values it already had.
        /// </summary>
        public void GetOtherSettings(cOtherSettings objOtherSettings)
        {
            if (!cCommonFunctions.LogAndCheck("GetOtherSettings", "FHDCommonCodes.cDataLayer", "", ""))
                return;
            try
            {
                    if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                    {
                    objDatabase.GetOtherSettingsEntries(objOtherSettings);
                    }
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        

        /// <summary>
        /// The parameter is passed on by ref, so cDBOperations.AddEditOtherSetting may assign a
        /// different object to the caller's variable. Under SharePoint the call does nothing.
        /// </summary>
        public void AddEditOtherSetting(ref cOtherSetting objOtherSetting)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditOtherSetting", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return;
            try
            {
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    objDatabase.AddEditOtherSetting(ref objOtherSetting);

                }

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Access types are checked by cDBOperations.VerifyDataBase and SharePoint by
        /// ValidateTCSite. Any other type, a failed guard or an exception gives false.
        /// </summary>
        public bool VerifyDataBase()
        {
            if (!cCommonFunctions.LogAndCheck("VerifyDataBase", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return false;
            try
            {
                bool result = false;

                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                   result= objDatabase.VerifyDataBase();
                }
                else if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    result = objTCSP.ValidateTCSite();

                }
                else
                {
                    result = false;
                }

                return result;
            }

            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return false;
            }
        }

        /// <summary>
        /// Reads the stored carrier for Access types. Under SharePoint it returns Tag1 rather than
        /// NoChoice. NoChoice comes back only when the guard fails or an exception is caught.
        /// </summary>
        public TCStatic.enCostCarrier GetCostCarrier()
        {
            if (!cCommonFunctions.LogAndCheck("GetCostCarrier", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return TCStatic.enCostCarrier.NoChoice;

            try
            {
                TCStatic.enCostCarrier CostCarrier = TCStatic.enCostCarrier.Tag1;
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    CostCarrier = objDatabase.GetCostCarrier();
                }

                return CostCarrier;
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);

                return TCStatic.enCostCarrier.NoChoice;
            }
        }

        /// <summary>
        /// Writes the carrier for Access types and returns the back end's result. Under SharePoint
        /// nothing is stored and false is returned.
        /// </summary>
        public bool SetCostCarrier(TCStatic.enCostCarrier CostCarrier)
        {
            if (!cCommonFunctions.LogAndCheck("GetCostCarrier", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return false; 

            try
            {
                bool result = false;
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                   result= objDatabase.SetCostCarrier(CostCarrier);
                }

                return result;
           

            }

            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return false;
            }

        }

        /// <summary>
        /// Returns the Access back end's tag lists. When that call gives null or an empty list, two
        /// default lists are created and saved. Under SharePoint the result is an empty list.
        /// </summary>
        public List<cTagList> GetTagList()
        {
            // The list is created before the guard, so every exit, including the catch, returns a
            // list rather than null.
            List<cTagList> collTagList = new List<cTagList>();
            if (!cCommonFunctions.LogAndCheck("GetTagList", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return collTagList;
            try
            {
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    collTagList = objDatabase.GetTagList();

                    // Null and empty are treated alike: either way the stored data is replaced by
                    // the generated defaults.
                    if (collTagList == null || collTagList.Count == 0)
                    {
                        collTagList = new List<cTagList>();
                        // The counter runs from 1 to 2. The first list gets the LNGCUSTOMER
                        // caption and the second the LNGTASK caption from the current language
                        // object.
                        for (int i = 1; i <= 2; i++)
                        {
                            string sLabel = "";
                            switch (i)
                            {
                                case 1:
                                    sLabel = TCStatic.objLang.LNGCUSTOMER;
                                    break;
                                case 2:
                                    sLabel = TCStatic.objLang.LNGTASK;
                                    break;

                                case 3:
                                    sLabel = "";
                                    break;
                        
                            }
                            cTagList objTagList = new cTagList();
                            // The name comes from the counter: i = 1 gives "TCTags1" and i = 2
                            // gives "TCTags2".
                            objTagList.Name = "TCTags" + i;
                            objTagList.Caption = sLabel;
                            objTagList.TagTypeCaption = "";
                            objTagList.TagCategoryCaption = "";
                            // Each list is saved through AddEditTagList by ref before it is added.
                            // The collection therefore holds whatever reference the save leaves in
                            // objTagList. A failed save is logged inside AddEditTagList, and the
                            // list is still added.
                            AddEditTagList(ref  objTagList);





                            collTagList.Add(objTagList);

                        }

                    }

                }
                else
                {
                    return collTagList;

                }

                return collTagList;
            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return collTagList;
            }


        }



            /// <summary>
            /// Hands the whole collection to cDBOperations.SaveTagList for Access types. Under
            /// SharePoint nothing is saved and no error is reported.
            /// </summary>
            public void SaveTagList(List<cTagList> tagCollection )
        {
            if (!cCommonFunctions.LogAndCheck("SaveTagList", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return;
            try
            {
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
               
                    objDatabase.SaveTagList(tagCollection);

                }

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Passes the list by ref, so the back end may assign a different object to the caller's
        /// variable. The call does nothing under SharePoint.
        /// </summary>
        public void AddEditTagList(ref cTagList objTagList)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditTagList", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return;
            try
            {
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    objDatabase.AddEditTagList(ref objTagList);

                }

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// intTagCounter is passed unchanged to AddEditTagEntry together with the tag, which may be
        /// replaced through ref.
        /// </summary>
        public void AddEditTag(ref cTag objTag ,int intTagCounter)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditTag", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return;
            try
            {
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    objDatabase.AddEditTagEntry(ref objTag, intTagCounter);

                }

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }


        /// <summary>
        /// Returns the back end's result for Access types. False therefore means either that the
        /// delete did not succeed or that the connection is not Access.
        /// </summary>
        public bool DeleteTagfromReportTable(long Tagid, int intTagCounter)
        {

            if (!cCommonFunctions.LogAndCheck("DeleteTag", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return false;

            try
            {
                bool result = false;

                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    result = objDatabase.DeleteTagfromReport(Tagid, intTagCounter);
                }

                return result;
           

            }

            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return false;
            }
        }

        /// <summary>
        /// Calls cDBOperations.DeleteTagfromTagTable, a separate call from
        /// DeleteTagfromReportTable; this method does not call the other. It uses the same
        /// false-on-SharePoint rule.
        /// </summary>
        public bool DeleteTagfromTagTable(long Tagid, int intTagCounter)
        {

            if (!cCommonFunctions.LogAndCheck("DeleteTag", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return false;

            try
            {
                bool result = false;
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    result = objDatabase.DeleteTagfromTagTable(Tagid, intTagCounter);
                }
                
                

                return result;
          

            }

            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return false;
            }
        }

        /// <summary>
        /// Both ids and the counter go to cDBOperations.MoveTag unchanged. The result is false
        /// under SharePoint or on any failure.
        /// </summary>
        public bool MoveTag(long oldTagid, long newTagId, int intTagCounter)
        {

            if (!cCommonFunctions.LogAndCheck("MoveTag", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return false;

            try
            {
                bool result= false ;
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                  result=  objDatabase.MoveTag(oldTagid, newTagId, intTagCounter);
                }
                
               
                
                return result;
          

            }

            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return false;
            }
        }

        /// <summary>
        /// Has no connection-type check: the query always goes to objDatabase. The result is null
        /// when the guard fails or an exception is caught, so callers must handle null.
        /// SaveGlobalSettings reads the tblMeta tables through this method.
        /// </summary>
        public DataTable GetDataTable(string Query)
        {

            if (!cCommonFunctions.LogAndCheck("GetDataTable", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return null;
            try
            {

                return objDatabase.GetDataTable(Query);

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return null;
            }
        }


        /// <summary>
        /// Access types save through AddEditPersonEntry by ref. Every other type goes to
        /// objTCSP.AddEditReporter, where the person is passed by value, so a replacement object
        /// cannot reach the caller.
        /// </summary>
        public void AddEditPerson(ref cPerson objPerson)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditPerson", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return;
            try
            {
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    objDatabase.AddEditPersonEntry(ref objPerson);

                }
                else
                {
                    objTCSP.AddEditReporter(objPerson);

                }

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Only Access types can delete a person; SharePoint returns false.
        /// </summary>
        public bool DeletePerson(long PersonID)
        {
            if (!cCommonFunctions.LogAndCheck("DeletePerson", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return false;
            try
            {
                bool result = false;
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    result = objDatabase.DeletePersonEntry(PersonID);
                }

                return result;


            }

            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return false;
            }
        }

        /// <summary>
        /// The mapping is passed by ref to the Access back end; under SharePoint nothing is saved.
        /// </summary>
        public void AddEditEmailMapping(ref cEmailsMapping objEmailMapping)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditEmailMapping", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return;
            try
            {
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    objDatabase.AddEditEmailMapping(ref objEmailMapping);

                }

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Returns the back end's result under Access types and false otherwise.
        /// </summary>
        public bool DeleteEmailMapping(long EmailID)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteEmailMapping", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return false;

            try
            {
                bool result = false;
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    result = objDatabase.DeleteEmailMapping(EmailID);
                }

                return result;


            }

            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return false;
            }
        }

        public void ReportAppointment ()
        {
            if (!cCommonFunctions.LogAndCheck("ReportAppointment", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return;
            try
            {
                
            }
            catch
            {
             

            }


        }

        /// <summary>
        /// Works out the cost of a reported appointment and, for Access types, stores it with the
        /// person's id. A null person or an id of 0 sets Posted to "Failed add person!" and returns
        /// before anything is computed or stored.
        /// </summary>
        public void ReportAppointment(ref cTCAppointment objTCApp,cPerson objPerson)
        {
            if (!cCommonFunctions.LogAndCheck("ReportAppointment", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return;
            try
            {

                long lngPersonID = 0;
                if (objPerson == null)
                {
                    objTCApp.Posted = "Failed add person!";
                    return;
                    
                }

                lngPersonID = objPerson.ID;
                if (lngPersonID == 0)
                {
                    objTCApp.Posted = "Failed add person!";
                    return;
                }
                decimal decCost = default(decimal);
                // With the Person carrier, a nonzero AdminSpecifiedPersonalRate setting takes the
                // rate from the person, and zero takes it from the personal settings. The rate is
                // multiplied by the decimal duration, so a rate of 40 over 1.5 hours gives 60.
                if (TCStatic.objGlobalSettings.CostCarrier == TCStatic.enCostCarrier.Person)
                {
                    if (TCStatic.objGlobalSettings.objOtherSettings.GetValue("AdminSpecifiedPersonalRate", TCStatic.PropertyDataType.dtInteger) != 0)
                    {
                        
                        decCost = objPerson.decHourlyRate() * objTCApp.getDecimalDuration();
                    }
                    else
                    {
                        decCost = TCStatic.objPersonalSettings.decPersonalRate() * objTCApp.getDecimalDuration();
                    }

                
                
                   
                }
                else if (TCStatic.objGlobalSettings.CostCarrier != TCStatic.enCostCarrier.NoChoice)
                {
                    // The carrier's underlying integer minus 2 is the index into both
                    // TagCollections and the appointment's Tags. A carrier value of 3 uses index 1
                    // in both, so the value must be at least 2 for the index to be valid.
                    int indx = Convert.ToInt32(TCStatic.objGlobalSettings.CostCarrier);
                    indx -= 2;
                    cTagList objTagList = TCStatic.objGlobalSettings.TagCollections[indx];

                    if (objTagList != null)
                    {
                        // The tag is looked up by the name the appointment holds at the same
                        // index. When the list or the tag is not found, the cost stays zero and
                        // the entry is still stored.
                        cTag objTag = objTagList.GetTagbyName(objTCApp.Tags[indx]);
                        if (objTag != null)
                        {

                            // Math.Round to two places uses banker's rounding by default, so
                            // 12.345 becomes 12.34 and 12.355 becomes 12.36. The Person branch
                            // above is not rounded.
                            decCost = Math.Round(objTag.decHourlyRate() * objTCApp.getDecimalDuration(), 2) ;
                         
                        }

                    }
                }
                // Cost is set as a string before the connection type is checked, so it is filled
                // in under SharePoint too. The string follows the current culture's number format.
                objTCApp.Cost = decCost.ToString();
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    // The cost and person id are passed separately from the appointment, which
                    // goes by ref and may be replaced by AddReportingAPPEntry.
                    objDatabase.AddReportingAPPEntry(ref objTCApp, decCost, lngPersonID);
                }

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Uses the same person checks and cost rules as ReportAppointment, with three differences:
        /// the tag-based cost is not rounded, Cost on the appointment is not set, and the entry
        /// goes through AddEditPlanningAPPEntry.
        /// </summary>
        public void PlanningAppointment(ref cTCAppointment objTCApp, cPerson objPerson)
        {
            if (!cCommonFunctions.LogAndCheck("ReportAppointment", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return;
            try
            {

                long lngPersonID = 0;
                if (objPerson == null)
                {
                    objTCApp.Posted = "Failed add person!";
                    return;

                }

                lngPersonID = objPerson.ID;
                if (lngPersonID == 0)
                {
                    objTCApp.Posted = "Failed add person!";
                    return;
                }

                decimal decCost = default(decimal);
                if (TCStatic.objGlobalSettings.CostCarrier == TCStatic.enCostCarrier.Person)
                {
                    if (TCStatic.objGlobalSettings.objOtherSettings.GetValue("AdminSpecifiedPersonalRate", TCStatic.PropertyDataType.dtInteger) != 0)
                    {

                        decCost = objPerson.decHourlyRate() * objTCApp.getDecimalDuration();
                    }
                    else
                    {
                        decCost = TCStatic.objPersonalSettings.decPersonalRate() * objTCApp.getDecimalDuration();
                    }



                }
                else if (TCStatic.objGlobalSettings.CostCarrier != TCStatic.enCostCarrier.NoChoice)
                {
                    // Same index rule as in ReportAppointment: the carrier value minus 2 selects
                    // both the tag list and the appointment's tag name.
                    int indx = Convert.ToInt32(TCStatic.objGlobalSettings.CostCarrier);
                    indx -= 2;

                    cTagList objTagList = TCStatic.objGlobalSettings.TagCollections[indx];
                    if (objTagList != null)
                    {
                        cTag objTag = objTagList.GetTagbyName(objTCApp.Tags[indx]);
                        if (objTag != null)
                        {
                            decCost = objTag.decHourlyRate() * objTCApp.getDecimalDuration();
                        }

                    }
                }
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    objDatabase.AddEditPlanningAPPEntry(ref objTCApp, decCost, lngPersonID);
                }

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
            }
        }

        /// <summary>
        /// Under Access types this reconnects first when objDatabase is null. Every other type asks
        /// objTCSP whether the named list item exists.
        /// </summary>
        public bool CheckAPPExist()
        {
            if (!cCommonFunctions.LogAndCheck("CheckTicketExist", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return false;

            try
            {
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97 || TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    if (objDatabase == null)
                    {
                        // Connect builds a new cDBOperations for the Access types, so the call
                        // below has an instance unless Connect itself failed.
                        Connect();

                    }
                    return objDatabase.CheckAPPExist();

                }
                else
                {


                    return objTCSP.CheckListItemExists("TimeCard Reports");

                }
            }

            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return false;
            }

        }

       


        /// <summary>
        /// Runs only under MsAccess2007, reconnecting first if needed. Whatever HasPrimaryKey
        /// returns is not passed back, since this method returns nothing.
        /// </summary>
        public void IsPrimaryKey()
        {

            if (!cCommonFunctions.LogAndCheck("IsPrimaryKey", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return ;

            try
            {


                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess2007)
                {
                    if (objDatabase == null)
                      {
                        Connect();

                   }
                   objDatabase.HasPrimaryKey();
                }

             

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
           }

        }


        /// <summary>
        /// Calls GetListsInternalName on the SharePoint back end without checking the connection
        /// type. The settings argument is not passed on.
        /// </summary>
        public void UpdateSPInternameDics(cGlobalSettings objGlobalSettings)
        {
            if (!cCommonFunctions.LogAndCheck("UpdateSPInternameDics", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return;
            try
            {
                  objTCSP.GetListsInternalName();


            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                
            }
        }





        /// <summary>
        /// Calls ReadGlobalSettings on objTCSP whatever the connection type; the argument is not
        /// passed to it.
        /// </summary>
        public void ReadSPGlobalSettings(cGlobalSettings objGlobalSettings)
        {
            if (!cCommonFunctions.LogAndCheck("ReadSPGlobalSettings", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return;
            try
            {
              objTCSP.ReadGlobalSettings();



            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                
            }
        }


        /// <summary>
        /// Under SharePoint, one call to objTCSP.SaveGlobalSettings saves everything. Every other
        /// type writes the tag tables, then the cost carrier, tag lists, other settings, reporters
        /// and email list, in that order.
        /// </summary>
        public void SaveGlobalSettings(cGlobalSettings objGlobalSettings)
        {
            if (!cCommonFunctions.LogAndCheck("SaveGlobalSettings", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return;

            try
            {

                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {

                    objTCSP.SaveGlobalSettings();

                }
                else
                {

                    // meta advances in step with the foreach: the first tag list writes into
                    // tblMeta1 ordered by strName, the second into tblMeta2, and so on.
                    int meta = 1;
                    //Tags
                    foreach (cTagList objTagList in objGlobalSettings.TagCollections)
                    {
                        // The table is read through the shared TCStatic.objDataLayer instead of
                        // this instance. GetDataTable returns null on failure, and that null is
                        // handed to ToDatabase.
                        DataTable table = TCStatic.objDataLayer.GetDataTable("select * from tblMeta" + meta + " order by strName");
                        objTagList.ToDatabase(table, meta);

                        meta++;
                    }
                //Carrier cost
                SetCostCarrier(objGlobalSettings.CostCarrier);
                //Tags
                SaveTagList(objGlobalSettings.TagCollections);
                // All steps share one try block, so an exception in any step skips the steps after
                // it. It is logged, and the caller is not told.
                objGlobalSettings.objOtherSettings.ToDatabase();
                objGlobalSettings.Reporters.ToDatabase();
                objGlobalSettings.EmailsList.ToDatabase();

                }





            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                
            }
        }

        /// <summary>
        /// Fetches appointments from objTCSP using the caller's continuation token. NewToken is set
        /// to empty first so the out parameter has a value even when the guard fails. On failure an
        /// empty list is returned.
        /// </summary>
        public List<cTCAppointment> LoadTCSPAPPs(string LastToken, bool FirstTimeLoad, out string NewToken)
        {
            List<cTCAppointment> objCollcTCAppointments = new List<cTCAppointment>();
            NewToken = "";
            if (!cCommonFunctions.LogAndCheck("SaveGlobalSettings", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return objCollcTCAppointments;
         
            try
            {

                Dictionary<long, cTCAppointment> APPs = objTCSP.LoadSPAppointments(LastToken, FirstTimeLoad, out NewToken);
                // The dictionary's values are copied into a list. Dictionary enumeration order is
                // not defined by key, so callers should not rely on any ordering.
                objCollcTCAppointments = APPs.Values.ToList();

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);

            }

            return objCollcTCAppointments;

        }

        /// <summary>
        /// Returns the list objTCSP produces. When the guard fails or an exception is caught, the
        /// caller's own list comes back unchanged.
        /// </summary>
        public List<cTCAppointment> AddEditSPApps(List<cTCAppointment> Appointments, bool DatetoLocal)
        {

            if (!cCommonFunctions.LogAndCheck("AddEditSPApps", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return Appointments;


            try
            {

                Appointments = objTCSP.AddEditApps(Appointments, DatetoLocal);

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);



            }



            return Appointments;
        }

        /// <summary>
        /// Deletes through objTCSP whatever the connection type. Only a true result from the back
        /// end makes the method return true.
        /// </summary>
        public bool DeleteSPAppointment(long AppSPID)
        {
            bool result = false;
            if (!cCommonFunctions.LogAndCheck("DeleteSPAppointment", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return result;


            try
            {

                result = objTCSP.DeleteApp(AppSPID);

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);



            }

            return result;

        }

        /// <summary>
        /// The appointments string is passed to objTCSP.AddAppsReports unchanged. The method
        /// returns its result, or false on any failure.
        /// </summary>
        public bool AddAppsReports(string Appointments)
        {
            if (!cCommonFunctions.LogAndCheck("AddAppsReports", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return false;


            try
            {

                return objTCSP.AddAppsReports(Appointments);

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);

                return false; ;

            }


        }

        /// <summary>
        /// Passes the connection string to objTCSP.GetAppsReports. Nothing is returned, so failures
        /// show only through cErrorHandling.
        /// </summary>
        public void GetAppsReports(string AccConnectionString)
        {
            if (!cCommonFunctions.LogAndCheck("AddAppsReports", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return ;


            try
            {

            objTCSP.GetAppsReports(AccConnectionString);

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);

              

            }


        }

        /// <summary>
        /// Returns the back end's answer for the given expenses counter and connection string.
        /// False covers both a non-numeric answer and any failure.
        /// </summary>
        public bool IsSPExpensesNumeric(int ExpensesCounter, string AccConnectionString)
        {
            bool result = false;

            if (!cCommonFunctions.LogAndCheck("AddAppsReports", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return result;


            try
            {

                result = objTCSP.IsNumericExp(ExpensesCounter, AccConnectionString);

            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);

              

            }


            return result;

        }


        /// <summary>
        /// Hands the JSON text to objTCSP.SavePersonalSettings unchanged, whatever the connection
        /// type.
        /// </summary>
        public void SaveSPPersonalSettings(string PersonalSettingsJson)
        {
       

            if (!cCommonFunctions.LogAndCheck("SavePersonalSettings", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return ;
            try
            {

                objTCSP.SavePersonalSettings(PersonalSettingsJson);



            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);

            

            }





        }

        /// <summary>
        /// A fresh cPersonalSettings is built first so the guard and the catch return a default
        /// object. On success the result is whatever objTCSP.ReadPersonalSettings returns.
        /// </summary>
        public cPersonalSettings ReadSPPersonalSettings()
        {
            cPersonalSettings objPersonalSettings = new cPersonalSettings();
            if (!cCommonFunctions.LogAndCheck("ReadSPPersonalSettings", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return objPersonalSettings;

            try
            {


                objPersonalSettings = objTCSP.ReadPersonalSettings();
                return objPersonalSettings;


            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return objPersonalSettings;

            }





        }

        /// <summary>
        /// Returns the current user name from objTCSP, stripped of its domain when RemoveDomainName
        /// is true. An empty string comes back when the guard fails or an exception is caught.
        /// </summary>
        public string GetSPCurrentUserName(bool  RemoveDomainName)
        {

            string result = "";
            if (!cCommonFunctions.LogAndCheck("ReadSPPersonalSettings", "TCCommonCode.DBCode.cDataLayer", "", ""))
                return result;
            try
            {


                result = objTCSP.GetCurrentUserName(RemoveDomainName);
                return result;


            }
            catch (Exception exc)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), exc, false);
                return result;

            }





        }









    }
}
