using bs365;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.SharePoint.Client;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web.Script.Serialization;
using TCCommonCode.Properties;
using TCCommonCode.ReportingClasses;
using OlRecurrenceState = Microsoft.Office.Interop.Outlook.OlRecurrenceState;

namespace TCCommonCode.DBCode
{

    public partial class cTCSharePoint
    {
        #region "Variables"

        cSharePointHelper objSPHelper;
        ClientContext context;
        private cLangConstants SPLang;
        private cConnectionInfo _ConInfo = null;
        #endregion

        #region "Constants"

        private const string TCSPFeatureID = "4bf15a08-01e2-463a-9ccd-72736dcdfc5a";
       
        #endregion

        #region "Connect"

        /// <summary>
        /// if no connection info supplied then take it from the static connection info
        /// </summary>
        public cTCSharePoint()
        {
            if (TCStatic.objTCConInfo != null)
            {
                _ConInfo = TCStatic.objTCConInfo;
            }
            Intialize();
        }

        public cTCSharePoint(cConnectionInfo objConInfo)
        {
            _ConInfo = objConInfo;
            Intialize();
        }

        private void  Intialize()
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return;
            }

            try
            {
                if (_ConInfo != null && _ConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    // A SharePoint client context is only created for SharePoint connections. For
                    // other connection types, context and helper stay null.
                    context = new ClientContext(_ConInfo.StrConnectionDBPath);
                    objSPHelper = new cSharePointHelper(context);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// connect to specified sharepoint table,also create if doesnt exist, if cannot connect that returns false.
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            bool success = false;
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return false;
            }

            try
            {
                int SecondsWait = 0;
                while (success == false)
                {
                    //Number of time to retly coennction
                    if (SecondsWait <= 2)
                    {
                        // At most three attempts, with SecondsWait counting 0, 1 and 2, and no
                        // pause between them. After the third failure, success stays false.
                        success = objSPHelper.ConnectToSP(_ConInfo.StrConnectionDBPath, _ConInfo.DBUserName, _ConInfo.DBPassword, _ConInfo.SPDomain, _ConInfo.SPAuthentication);
                        SecondsWait = SecondsWait + 1;
                    }
                    else
                    {
                        success = false;
                        break;
                    }
                }
                
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);

            }
            if (success)
            {
                //get the SP language constants if database connection is succeded.
                SPLang = new cLangConstants(Properties.Resources.TC.ToString(), this.objSPHelper.GetSharePointLanguage());
            }
            else
            {
                //else pass the default language code.
                SPLang = new cLangConstants(Properties.Resources.TC.ToString(), 0);
            }
            return success;

        }
        #endregion

        #region "List Functions"

        /// <summary>
        /// it will check that the given site is temcard site or not based on feature id and sharepoint lists exisitnce also.
        /// </summary>
        /// <returns></returns>
        public bool ValidateTCSite()
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return false;
            }

            try
            {
                bool TCFeatureExist = false;
                FeatureCollection collFeatures = context.Web.Features;
                context.Load(collFeatures);
                context.ExecuteQuery();

                foreach (Feature oFeature in context.Web.Features)
                {
                    // The feature ID is compared as lowercase text in the standard GUID format,
                    // the same form as TCSPFeatureID.
                    if (oFeature.DefinitionId.ToString() == TCSPFeatureID)
                    {
                        TCFeatureExist = true;
                        break;
                    }
                } //end of for loop.
                if (!TCFeatureExist)
                {
                    return false;
                }

                List objsplist = objSPHelper.GetList("TimeCard Settings");
                if (objsplist == null)
                {
                    return false;
                }

                List objsplist1 = objSPHelper.GetList("TimeCard Reports");
                if (objsplist1 == null)
                {
                    return false;
                }
                List objsplist2 = objSPHelper.GetList("TimeCard Users");
                if (objsplist2 == null)
                {
                    return false;
                }
                // A users list with no items does not count as a valid site.
                if (objsplist2.ItemCount == 0)
                {
                    return false;
                }



                List objsplist3 = objSPHelper.GetList(TCSPConst.TCUserCalendar(objSPHelper));
                if (objsplist3 == null)
                {
                    return false;
                }

                //Save List GUID to Static Variable to access accross all forms.
                TCStatic.strListGUID = objsplist3.Id.ToString();
                // At this point TCFeatureExist is true, so a valid site returns true.
                return TCFeatureExist;
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;

            }
        }

        /// <summary>
        /// Assign the list internal names to the corresponding variables.
        /// </summary>
        public void GetListsInternalName()
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return;
            }

            try
            {
                //Get the columns common to global settings.
                TCStatic.objGlobalSettings.dicIntNameSettings = objSPHelper.GetInternalname("TimeCard Settings");
                //Get the Reports Internal Column Names.
                TCStatic.objGlobalSettings.dicIntNameReports = objSPHelper.GetInternalname("TimeCard Reports");
                //Get Users Internal Column Names.
                TCStatic.objGlobalSettings.dicIntNameUsers = objSPHelper.GetInternalname("TimeCard Users");
                //Get User Calendar Internal column Names.
                TCStatic.objGlobalSettings.dicIntNameUserCalendar = objSPHelper.GetInternalname(TCSPConst.TCUserCalendar(objSPHelper));
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);

            }
        }

        #endregion

        #region "Globle Settings"

        public void SaveGlobalSettings()
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return;
            }

            try
            {
                cSPGlobalSettings objGlobalsett = new cSPGlobalSettings();
                objGlobalsett.TagCollections = TCStatic.objGlobalSettings.TagCollections;
                objGlobalsett.CostCarrier = TCStatic.objGlobalSettings.CostCarrier;
                objGlobalsett.objOtherSettings = TCStatic.objGlobalSettings.objOtherSettings;
                JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                // Large tag collections would exceed the serializer's default length limit.
                jSerializer.MaxJsonLength = int.MaxValue;
                string strSerialize = jSerializer.Serialize(objGlobalsett);
                // Settings are stored as one JSON item titled "Global Settings" in the value
                // column for the site's language.
                objSPHelper.SaveitembyTitle("TimeCard Settings", "Global Settings", cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameSettings, SPLang.LNGVALUE), strSerialize);
                //after the save the global settings 
                //start-
                SaveReporters();
                //end-
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        public void ReadGlobalSettings()
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return;
            }

            try
            {
                Dictionary<string, string> dicKeyvalue = new Dictionary<string, string>();
                ListItemCollection listItems = objSPHelper.GetListItems("TimeCard Settings", "");
                foreach (ListItem item in listItems)
                {
                    if (TCStatic.objGlobalSettings.dicIntNameSettings.ContainsKey(SPLang.LNGVALUE))
                    {
                        // Items are keyed by Title. If the language's value column is unknown,
                        // nothing is read and current settings stay as they are.
                        dicKeyvalue[item["Title"].ToString()] = item[TCStatic.objGlobalSettings.dicIntNameSettings[SPLang.LNGVALUE]].ToString();
                    }
                }
                if (dicKeyvalue.ContainsKey("Global Settings"))
                {
                    string strJson = dicKeyvalue["Global Settings"];
                    if (!string.IsNullOrEmpty(strJson))
                    {
                        JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                        jSerializer.MaxJsonLength = int.MaxValue;
                        cSPGlobalSettings objGlobalsett = jSerializer.Deserialize<cSPGlobalSettings>(strJson);
                        TCStatic.objGlobalSettings.TagCollections = objGlobalsett.TagCollections;
                        TCStatic.objGlobalSettings.CostCarrier = objGlobalsett.CostCarrier;
                        TCStatic.objGlobalSettings.objOtherSettings = objGlobalsett.objOtherSettings;

                        //read the IDC code
                        string IDCCode = TCStatic.objGlobalSettings.objOtherSettings.GetValue("idcd", TCStatic.PropertyDataType.dtString);
                    }
                }
                // Reporters are then refreshed incrementally, using the stored change token when
                // there is one.
                LoadReportes(false);
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        #endregion

        #region "Reporter"

        /// <summary>
        /// Load the reportes, if there is change token or force it to load all 
        /// </summary>
        /// <param name="IsFirstTimeSync"></param>
        private void LoadReportes(bool IsFirstTimeSync)
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return;
            }

            try
            {
                //get the list of Reporters
                string ReporterListName = "TimeCard Users";
                List SPReporterList = objSPHelper.GetList(ReporterListName);

                // The non-short-circuit | gives the same result as || here. A missing token or a
                // first sync reloads everything.
                if (string.IsNullOrEmpty(TCStatic.objGlobalSettings.TCSPReportersToken) | IsFirstTimeSync == true)
                {
                    //load all the Teampaner Repoeters from the sharepoint table to local repository
                    TCStatic.objGlobalSettings.Reporters = LoadAllReporters();

                    // get the token.
                    string token = "";
                    // The change list is discarded, and only the current token is kept for the
                    // next incremental load.
                    GetChangedItems(SPReporterList, "", out token);
                    TCStatic.objGlobalSettings.TCSPReportersToken = token;

                }
                else
                {

                    //get the changes from the sharepoint list. 
                    //if there are any changes save the tommen to the global token.
                    Dictionary<int, cSharePointChangeItem> dicChanges = GetChangedItems(SPReporterList, TCStatic.objGlobalSettings.TCSPReportersToken, out TCStatic.objGlobalSettings.TCSPReportersToken);
                    foreach (KeyValuePair<int, cSharePointChangeItem> changeditem in dicChanges)
                    {
                        cPerson objItem = new cPerson();
                        //if deleted, we have i tem ID, remove from collection
                        if (changeditem.Value.ActionType == cSharePointChangeItem.SharePointAction.ActionDeleteObject)
                        {
                            // Reporters are keyed by name, so a deletion is mapped from item ID to
                            // name first. Unknown IDs are ignored.
                            string objectName = TCStatic.objGlobalSettings.Reporters.GetPersonName(changeditem.Value.ItemID);
                            if (!string.IsNullOrEmpty(objectName))
                            {
                                TCStatic.objGlobalSettings.Reporters.DicList.Remove(objectName);
                            }
                            continue;
                        }
                        //retrieve the changed item.
                        ListItem objItem1 = objSPHelper.GetItemById(SPReporterList, changeditem.Value.ItemID);
                        objItem = GetReporterSPPro(objItem1);
                        // An added or updated reporter replaces any entry with the same name.
                        TCStatic.objGlobalSettings.Reporters.DicList[objItem.Name] = objItem;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Get the changed items for the given list it process all 
        /// Record Action Types
        ///     Add
        ///     Delete
        ///Field Action
        ///     Add
        ///     Update
        ///     Delete
        /// </summary>
        /// <param name="TClist"></param>
        /// <param name="startToken"></param>
        /// <param name="TokenName"></param>
        /// <returns></returns>
        private Dictionary<int, cSharePointChangeItem> GetChangedItems(List TClist, string startToken, out string TokenName)
        {
            TokenName = "";
            Dictionary<int, cSharePointChangeItem> dicItems = new Dictionary<int, cSharePointChangeItem>();
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return null;
            }

            try
            {
                string strToken = "";

                cSyncSP objSPSync = new cSyncSP();
                dicItems = objSPSync.GetChangedItemDic(context, TClist, startToken, out strToken);
                if (dicItems == null)
                {
                    dicItems = new Dictionary<int, cSharePointChangeItem>();
                }
                // When the returned token equals the start token, the change set is emptied rather
                // than applied.
                if (startToken == strToken) // This happens when there is any overhaul of the relevant list (Specific Time Card List) that leads to change of GUID
                {
                    dicItems.Clear(); // Items are loaded fresh afterwards
                }
                TokenName = strToken;
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

            return dicItems;
        }

        /// <summary>
        /// Plain load all the reporters from the team sapnner list
        /// </summary>
        /// <returns></returns>
        private cPersonList LoadAllReporters()
        {
            //clear the collection as the function can be called to reload all.
            cPersonList Reptlist = new cPersonList();
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return Reptlist;
            }

            try
            {
                ListItemCollection objitems = objSPHelper.GetListItems("TimeCard Users", "");

                //load all the Teampaner Repoeters from the sharepoint table to local repository
                foreach (ListItem item in objitems)
                {
                    cPerson objReporter = GetReporterSPPro(item);
                    // Among duplicate names, the first list item wins.
                    if (!Reptlist.DicList.ContainsKey(objReporter.Name))
                    {
                        Reptlist.DicList.Add(objReporter.Name, objReporter);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return Reptlist;
        }

        private void SaveReporters()
        {
            if (!cCommonFunctions.LogAndCheck("AddEditReporter", this.GetType().ToString(), "", ""))
            {
                return;
            }

            try
            {
                cGlobalSettings OldGlobalSettings = new cGlobalSettings();
                //Read the existing global settings
                string GlobalSettingsFileLocation = TCStatic.GetGlobalSettingsPath();
                JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                jSerializer.MaxJsonLength = int.MaxValue;
                OldGlobalSettings = new cGlobalSettings();
                if (System.IO.File.Exists(GlobalSettingsFileLocation))
                {
                    string GlobalSettingsJson = System.IO.File.ReadAllText(GlobalSettingsFileLocation, Encoding.Unicode);
                    //this time if the value contains multiple have of each and another replace will fail, hece it make's \/ - > /
                    GlobalSettingsJson = GlobalSettingsJson.Replace("\\\\/", "\\/");

                    OldGlobalSettings = jSerializer.Deserialize<cGlobalSettings>(GlobalSettingsJson);
                }
                //loop through all the reporters and check the values updated.
                for (int j = 0; j <= TCStatic.objGlobalSettings.Reporters.DicList.Count - 1; j++)
                {
                    cPerson item = TCStatic.objGlobalSettings.Reporters.DicList.Values.ElementAt(j);
                    //if reporter exists
                    if (OldGlobalSettings.Reporters.DicList.ContainsKey(item.Name))
                    {
                        //if the serilized value of the new & old value  not match call the save function.
                        cPerson objExsPerson = OldGlobalSettings.Reporters.DicList[item.Name];
                        string strObjExsPerson = jSerializer.Serialize(objExsPerson);
                        string strObjPerson = jSerializer.Serialize(item);
                        if (strObjExsPerson != strObjPerson)
                        {
                            AddEditReporter(item);
                        }
                    }
                    else
                    {
                        //if not exists call the save function.
                        AddEditReporter(item);
                    }
                    TCStatic.objGlobalSettings.Reporters.DicList[item.Name] = item;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return;
        }

        /// <summary>
        /// Saves the local reporter settings to the SharePoint users list. 
        /// </summary>
        /// <returns></returns>
        public bool AddEditReporter(cPerson objPerson)
        {
            bool AddEditReporter = false;
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return AddEditReporter;
            }

            try
            {
                List objsplist = objSPHelper.GetList("TimeCard Users");

                ListItem objSPRep = null;
                //when add new, the reporter ID will be zero.
                if (objPerson.ID == 0)
                {
                    ListItemCreationInformation itemCreateInfo = new ListItemCreationInformation();
                    objSPRep = objsplist.AddItem(itemCreateInfo);
                }
                else
                {
                    //in update situation, retrieve the already expexting item in list and prepare to replace
                    try
                    {
                        // ExecuteQuery throws when the ID no longer exists. The item is then left
                        // null and nothing is saved.
                        objSPRep = objsplist.GetItemById(Convert.ToInt32(objPerson.ID));
                        context.ExecuteQuery();
                    }
                    catch
                    {
                        objSPRep = null;
                    }
                }

                if (objSPRep != null)
                {
                    //define the way to replace column values for each prpperity
                    SetReporterSPPro(objSPRep, objPerson);
                    objSPRep.Update();
                    //REMENBER: Before send the batch to sharepoint list item, the ID will be zero, after the update, sharepoint will assign the id to list item
                    //it assumes that, only one ream person insert to sharepoint per user calcel. the ADD new usecase.
                    context.ExecuteQuery();
                    if (objPerson.ID == 0)
                    {
                        // The ID is readable only after ExecuteQuery. It is copied back so the
                        // next save updates the item instead of adding another.
                        objPerson.ID = objSPRep.Id;
                    }
                    TCStatic.objGlobalSettings.Reporters.DicList[objPerson.Name] = objPerson;
                    AddEditReporter = true;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return AddEditReporter;
        }

        /// <summary>
        /// set the cPerson values to the Sharepoint reporter item
        /// </summary>
        /// <param name="item"></param>
        /// <param name="objPerson"></param>
        private void SetReporterSPPro(ListItem item, cPerson objPerson)
        {
            if (!cCommonFunctions.LogAndCheck("GetReporterSPPro", "TCCommonCode.DBCode.LoadAllReporters", "", ""))
            {
                return;
            }

            try
            {
                item["Title"] = objPerson.Name;
                item[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameUsers, SPLang.LNGDEPARTMENT)] = objPerson.Category;
                // The rate is stored as a number with its decimals.
                item[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameUsers, SPLang.LNGRATE)] = Convert.ToDouble((objPerson.decHourlyRate()));

            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
        #endregion

        #region "Appointment"

        /// <summary>
        /// It get the information from sharepoint and initializes the appointments.
        /// </summary>
        public Dictionary<long, cTCAppointment> LoadSPAppointments(string LastToken, bool IsFirstTimeSync, out string NewToken)
        {
            Dictionary<long, cTCAppointment> dicApps = new Dictionary<long, cTCAppointment>();
            NewToken = "";
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return null;
            }

            try
            {
                string ListName = TCSPConst.TCUserCalendar(objSPHelper);
                List TCList = objSPHelper.GetList(ListName);


                if (string.IsNullOrEmpty(LastToken) | IsFirstTimeSync == true)
                {
                    //load all the TimeCard appointments from the sharepoint table to local repository
                    dicApps = LoadAllSPAppointments();
                    // get the token.
                    GetChangedItems(TCList, "", out NewToken);
                }
                else
                {
                    Dictionary<int, cSharePointChangeItem> dicChanges = GetChangedItems(TCList, LastToken, out NewToken);
                    foreach (KeyValuePair<int, cSharePointChangeItem> changeditem in dicChanges)
                    {
                        cTCAppointment objItem = new cTCAppointment();
                        //if deleted, we have i tem ID, remove from collection
                        if (changeditem.Value.ActionType == cSharePointChangeItem.SharePointAction.ActionDeleteObject)
                        {
                            objItem.ID = changeditem.Value.ItemID;
                            // Deleted items only carry their ID. The IsDeleted flag tells the
                            // caller to remove them.
                            objItem.IsDeleted = true; // It will be removed from Plannerctrl apps
                        }
                        else
                        {
                            //retrieve the changed item.
                            ListItem objItem1 = objSPHelper.GetItemById(TCList, changeditem.Value.ItemID, true);

                            if (objItem1 != null)
                            {
                                objItem = GetAppSPPro(objItem1);
                            }
                            else
                            {
                                objItem = null;
                            }
                        }
                        //if the appoiintment is null(due to any parse error or etc) we dont have to add that to collection.
                        if (objItem != null)
                        {
                            // Keyed by item ID, so a later change to the same item replaces the
                            // earlier one.
                            dicApps[objItem.ID] = objItem;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return dicApps;
        }

        /// <summary>
        /// it gets all the appointments from the sharepoint timecard user calendar list.
        /// </summary>
        /// <returns></returns>
        private Dictionary<long, cTCAppointment> LoadAllSPAppointments()
        {
            Dictionary<long, cTCAppointment> dicApps = new Dictionary<long, cTCAppointment>();
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return dicApps;
            }

            try
            {
                ListItemCollection objitems = objSPHelper.GetListItems(TCSPConst.TCUserCalendar(objSPHelper), "");

                //load all the appointments from the sharepoint table to local repository
                foreach (ListItem item in objitems)
                {
                    cTCAppointment objRep = GetAppSPPro(item);
                    dicApps[objRep.ID] = objRep;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return dicApps;
        }

        /// <summary>
        /// Parse sharepoint appointmetal from sharepoint object
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private cTCAppointment GetAppSPPro(ListItem item)
        {
            cTCAppointment objAppointment = new cTCAppointment();
            if (!cCommonFunctions.LogAndCheck("GetAppSPPro", "TCCommonCode.DBCode.LoadAllReporters", "", ""))
            {
                return objAppointment;
            }

            try
            {
                // The SharePoint item ID becomes the appointment key used by the callers'
                // dictionaries.
                objAppointment.ID = Convert.ToInt32(item["ID"]);
                if (item["Title"] != null)
                {
                    objAppointment.Subject = item["Title"].ToString();
                }
                if (item["Location"] != null)
                {
                    objAppointment.Location = item["Location"].ToString();
                }
                objAppointment.AllDayEvent = Convert.ToBoolean(item["fAllDayEvent"]);
                if (item["Description"] != null)
                {
                    objAppointment.Body = item["Description"].ToString();
                }
                //the free busy column is yes/no , by default if require field called without setting value  it will be sent as "1"
                if ((item["FreeBusy"] != null) && (Convert.ToInt32(Convert.ToBoolean(item["FreeBusy"].ToString().ToLower())) == 1))
                {
                    objAppointment.BusyStatus = true;
                }
                else
                {
                    objAppointment.BusyStatus = false;
                }
                objAppointment.Start = Convert.ToDateTime(item["EventDate"]);
                DateTime EndDate = Convert.ToDateTime(item["EndDate"]);
                //REMIND: Note: We cannot compare Start and Enddates as they are bafflingly returning UTC datetimes despite datatype being "Date"           
                objAppointment.EndDate = EndDate;
                // The Duration column holds seconds, and dividing by 60 gives whole minutes.
                int duration = Convert.ToInt32(item["Duration"]) / 60;
                if (objAppointment.AllDayEvent)
                {
                    // An all-day event ends at 23:59 on its last day, so each day counts 1439
                    // minutes. 86340 s is 1439 min, which gives 1 day and 1440 minutes. 172740 s
                    // is 2879 min, which gives 2 days and 2880 minutes.
                    int Days = Math.Abs(duration / 1439);
                    duration = Days * 1440;
                }
                objAppointment.Duration = Convert.ToInt32(duration).ToString();

                objAppointment.IsRecurring = Convert.ToBoolean(item["fRecurrence"]);
                //get the expenses object
                cExpensesValues objExpense = new cExpensesValues();
                string strExpcolumName = cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameUserCalendar, SPLang.LNGEXPENSE);
                string strExpenseValues = "";
                if (item[strExpcolumName] != null)
                {
                    strExpenseValues = item[strExpcolumName].ToString();
                }
                objExpense.FromString(strExpenseValues);
                objAppointment.objExpenses = objExpense;


                objAppointment.Categories = "";
                //convert the tags into the metainformation.as we are using tag picker, the columnValue will be serilized json object,
                //vanila value of tag userpicker control is "XXXXXX;XXXXXXXX;XXXXXXXXXXXXXXXXXX;XXXXXX"
                if (item[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameUserCalendar, SPLang.LNGTAGS)] != null)
                {
                    //read the value and assign it to categroies for later processing.
                    string TagInformation = item[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameUserCalendar, SPLang.LNGTAGS)].ToString();
                    objAppointment.Categories = TagInformation;

                    //load the Billing information based on 
                    cMarking objMarkings = new cMarking();
                    objMarkings.BillingToMarkings(TagInformation);
                    int i = 0;
                    // Tags are filled by position, so tag slot i stays aligned with tag collection
                    // i. Empty markings become empty strings.
                    foreach (string strMarking in objMarkings.colMarkings)
                    {
                        if (!string.IsNullOrEmpty(strMarking))
                        {
                            objAppointment.Tags[i] = strMarking;
                        }
                        else
                        {
                            objAppointment.Tags[i] = "";
                        }
                        i++;
                    }
                }

                //published & unplublished.
                if (item[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameUserCalendar, SPLang.LNGPOSTED)] != null)
                {
                    string PublishedString = item[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameUserCalendar, SPLang.LNGPOSTED)].ToString();
                    if (!string.IsNullOrEmpty(PublishedString))
                    {
                        objAppointment.Posted = PublishedString;
                    }
                }
                //Recurring items should be parsed after the main activity pane column localisation parsing.
                //as the translation will fail if the column values are blank.
                if (objAppointment.IsRecurring == true)
                {
                    // EventType 1 is a series master, 4 is a changed occurrence, and 3 is a
                    // deleted occurrence. Any other value leaves RecurranceState as it was.
                    long EventType = Convert.ToInt32(item["EventType"]);
                    if (EventType == 1)
                    {
                        objAppointment.RecurranceState = OlRecurrenceState.olApptMaster;
                    }
                    else if (EventType == 4)
                    {
                        objAppointment.RecurranceState = OlRecurrenceState.olApptException;
                    }
                    else if (EventType == 3)
                    {
                        //if bit set note that will delete
                        objAppointment.IsDeleted = true;
                    }
                    if (item["MasterSeriesItemID"] != null)
                    {
                        objAppointment.RecMasterSeriesItemID = Convert.ToInt32(item["MasterSeriesItemID"]);
                    }
                    if (item["RecurrenceID"] != null)
                    {
                        objAppointment.SPRecurrenceID = Convert.ToDateTime(item["RecurrenceID"]);
                    }
                    if (item["UID"] != null)
                    {
                        objAppointment.RecUID = item["UID"].ToString();
                    }
                    // Only the master carries RecurrenceData. Exceptions get their occurrence from
                    // RecurrenceID.
                    if (EventType == 1)
                    {
                        string strRecData = item["RecurrenceData"].ToString();
                        objAppointment.SetRecurrancefromSPData(strRecData, EndDate);

                    }
                    if (item["XMLTZone"] != null)
                    {
                        objAppointment.RecXMLTZone = item["XMLTZone"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return objAppointment;
        }

        /// <summary>
        /// Set the appointment values to Sharepoint object
        /// </summary>
        /// <param name="item"></param>
        /// <param name="objAPP"></param>
        /// <returns></returns>
        private ListItem SetAppSPPro(ListItem item, cTCAppointment objAPP, bool IsNewItem)
        {
            if (!cCommonFunctions.LogAndCheck("SetAppSPPro", "TCCommonCode.DBCode.LoadAllReporters", "", ""))
            {
                return item;
            }

            try
            {
                // The localized "not posted" text is stored as blank, and blank Posted values are
                // not written at all.
                if (objAPP.Posted == SPLang.LNGNOTPOSTED)
                {
                    objAPP.Posted = "";
                }
                //Following can be set straightforwardly.
                item["Title"] = objAPP.Subject;
                item["Location"] = objAPP.Location;
                item["fAllDayEvent"] = objAPP.AllDayEvent;
                item["Description"] = objAPP.Body;
                item["FreeBusy"] = objAPP.BusyStatus;
                item["fRecurrence"] = objAPP.IsRecurring;

                //Enddate for Allday events is set to 23:59 (same day) - therefore need to add 1 day, otherwise calendar shows
                //day a day earliar than actual
                if (objAPP.AllDayEvent)
                {
                    // All-day end and recurrence ID are moved forward one day only while the
                    // column values are written. The matching step below moves them back so the
                    // caller's object keeps its own dates.
                    objAPP.EndDate = objAPP.EndDate.AddDays(1);
                    if (objAPP.IsRecurring)
                    {
                        objAPP.SPRecurrenceID = objAPP.SPRecurrenceID.AddDays(1);
                    }
                }

                if (objAPP.objExpenses != null)
                {
                    item[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameUserCalendar, SPLang.LNGEXPENSE)] = objAPP.objExpenses.ToString();
                }
                //8 Valid item in json array convert to , seprated value and pass to sharepoint to process as a multipple dropdown, else pass it blank
                //value pass ass blank also validated based on length.
                if (objAPP.Tags.Length > 0)
                {
                    //for path the blank values
                    string strtagvalue = string.Join(",", objAPP.Tags);
                    // A joined value of a single comma means two empty tags, and it is not
                    // written.
                    if (strtagvalue != ",")
                    {
                        item[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameUserCalendar, SPLang.LNGTAGS)] = strtagvalue;
                    }
                }
                if (!string.IsNullOrEmpty(objAPP.Posted))
                {
                    item[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameUserCalendar, SPLang.LNGPOSTED)] = objAPP.Posted;
                }
                if (objAPP.IsRecurring == false)
                {
                    // Non-recurring items get EventType 0 and an empty UID, so they cannot be
                    // taken for part of a series.
                    item["UID"] = "";
                    item["EventType"] = 0;
                    DateTime dteActStart = objAPP.Start;
                    item["EventDate"] = dteActStart;
                    item["EndDate"] = objAPP.EndDate;
                }
                else
                {

                    // Deleted occurrences of a series get none of their date or type columns set
                    // here.
                    if (objAPP.IsDeleted != true) //for delete exceptopn we set the values later in the function.
                    {
                        DateTime dtActStart = objAPP.Start;
                        item["EventDate"] = dtActStart;

                        if (objAPP.RecurranceState == OlRecurrenceState.olApptMaster)
                        {
                            item["EventType"] = 1;
                            //the uid will be GUID generated when the new record added to the Outlook grid, not for the exceptions
                            if (IsNewItem)
                            {
                                // Only a new master gets a fresh UID. An existing master keeps its
                                // stored UID unless reading it fails or finds none.
                                item["UID"] = Guid.NewGuid();
                            }
                            else
                            {
                                //rem: the following code is to over come the issue with the UID is not updated in the Appointment Object.It causes the UID to come up as NULL
                                //Currently the work around is to assign new uid all the time till the appointment object got UID along with the Recurring Data.
                                try
                                {
                                    if (item["UID"] == null)
                                    {
                                        item["UID"] = Guid.NewGuid();
                                    }
                                }
                                catch (Exception)
                                {
                                    if (string.IsNullOrEmpty(objAPP.RecUID))
                                    {
                                        item["UID"] = Guid.NewGuid();
                                    }
                                }
                            }
                            //EndDate
                            // in order to save the recurring events the date parts of StartDate & EndDate
                            // should be different and the Date part of EndDate should corrspond to the last repeat period of the recurring series
                            DateTime dtPTemp = objAPP.PatternEndDate;
                            DateTime dtETemp = objAPP.EndDate;
                            // Keeps the date of the pattern's last occurrence but takes the time
                            // of day from EndDate. For example, a pattern ending on day D with
                            // EndDate at 10:30 gives D 10:30, which is then written in UTC.
                            dtPTemp = new DateTime(dtPTemp.Year, dtPTemp.Month, dtPTemp.Day, dtETemp.Hour, dtETemp.Minute, dtETemp.Second);
                            item["EndDate"] = dtPTemp.ToUniversalTime();

                            //Update XMLTimeZone and RecData only for caese of master recurring event.
                            string strSPXMLTimeZone = SynchStatic.GetSPXMLTimeZone();
                            item["XMLTZone"] = strSPXMLTimeZone;
                            string srecdata = objAPP.GetSPRecurranceData();
                            item["RecurrenceData"] = srecdata;

                        }
                        else if (objAPP.RecurranceState == OlRecurrenceState.olApptException)
                        {
                            // A new exception needs its master's ID. Without one, null is returned
                            // and no columns for the series are written.
                            item["EventType"] = 4;
                            if (IsNewItem)
                            {
                                if (objAPP.RecMasterSeriesItemID == 0)
                                {
                                    // The all-day shift is undone here too, as at the end.
                                    if (objAPP.AllDayEvent)
                                    {
                                        objAPP.EndDate = objAPP.EndDate.AddDays(-1);
                                        objAPP.SPRecurrenceID = objAPP.SPRecurrenceID.AddDays(-1);
                                    }
                                    return null;
                                }
                                if (!string.IsNullOrEmpty(objAPP.RecUID))
                                {
                                    item["UID"] = objAPP.RecUID;
                                }
                                item["MasterSeriesItemID"] = objAPP.RecMasterSeriesItemID;
                                item["XMLTZone"] = SynchStatic.GetSPXMLTimeZone();
                                item["RecurrenceID"] = objAPP.SPRecurrenceID;
                                //Unless set to blank Exceptions will start to appear independent event due to recdata there for master events.
                                item["RecurrenceData"] = "";
                            }


                            // Here we set End Date as it is
                            DateTime dtETemp = objAPP.EndDate;
                            item["EndDate"] = dtETemp;
                        }
                    }
                }
                if (objAPP.AllDayEvent)
                {
                    // Undoes the one-day shift applied before the columns were written.
                    objAPP.EndDate = objAPP.EndDate.AddDays(-1);
                    if (objAPP.IsRecurring)
                    {
                        objAPP.SPRecurrenceID = objAPP.SPRecurrenceID.AddDays(-1);
                    }
                }


            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return item;
        }

        /// <summary>
        /// Converts the start-Time and End-Time from UTC to local timezone
        /// REMIND: Note: We cannot compare Start and Enddates as they are bafflingly returning UTC datetimes despite datatype being "Date"           
        /// </summary>
        /// <param name="objAPP"></param>
        private void ConvertDatetoLocalFormat(cTCAppointment objAPP)
        {
            if (!cCommonFunctions.LogAndCheck("ConvertDatetoLocalFormat", "TCCommonCode.DBCode.LoadAllReporters", "", ""))
            {
                return;
            }

            try
            {
                if (!objAPP.AllDayEvent)
                {
                    objAPP.Start = objAPP.Start.ToLocalTime();
                    objAPP.EndDate = objAPP.EndDate.ToLocalTime();
                }
                else
                {
                    //Issue: The Duration of the appointment is 23 hour 55 mins Since the Date and time are not in UTC format (ToLocalTime Converts them into local
                    //time) to resolve that the time is set to 23:59 
                    objAPP.Start = objAPP.Start.ToLocalTime();
                    // All-day ends are pinned to 23:59:00 on the end date instead of being
                    // converted, matching the 1439-minute day used when reading.
                    objAPP.EndDate = new DateTime(objAPP.EndDate.Year, objAPP.EndDate.Month, objAPP.EndDate.Day, 23, 59, 00);
                }
                objAPP.PatternStartDate = objAPP.PatternStartDate.ToLocalTime();
                objAPP.PatternEndDate = objAPP.PatternEndDate.ToLocalTime();
                objAPP.RecurrenceEndTime = objAPP.RecurrenceEndTime.ToLocalTime();
                objAPP.RecurrenceStartTime = objAPP.RecurrenceStartTime.ToLocalTime();
                objAPP.SPRecurrenceID = objAPP.SPRecurrenceID.ToLocalTime();
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// pass the collection of appts an get the SPlistID, this is general method and will bublle up to the Collection. 
        /// </summary>
        /// <param name="Appointments"></param>
        /// <param name="TCList"></param>
        /// <param name="formateDates"></param>
        private void FormatApps(List<cTCAppointment> Appointments, List TCList, bool formateDates)
        {
            if (!cCommonFunctions.LogAndCheck("RecurringDeleteExpPro", "TCCommonCode.DBCode.LoadAllReporters", "", ""))
            {
                return;
            }

            try
            {
                foreach (cTCAppointment AppItem in Appointments)
                {
                    //convert the datetimer to local format.
                    if (formateDates)
                    {
                        ConvertDatetoLocalFormat(AppItem);
                    }

                    if (AppItem.IsRecurring)
                    {
                        //when outlook sent the recur occurance as attachemnt the CRU will update the DB without UID, 
                        //so here in formate we update the UID from the master Event id
                        if (string.IsNullOrEmpty(AppItem.RecUID))
                        {
                            long MasterItemID = 0;
                            //usecase if the appointment is master 
                            if (AppItem.RecurranceState == OlRecurrenceState.olApptMaster && AppItem.ID > 0)
                            {
                                MasterItemID = AppItem.ID;
                            }
                            else if (AppItem.ID == 0 && AppItem.RecMasterSeriesItemID > 0)
                            {
                                //if exception added 
                                MasterItemID = AppItem.RecMasterSeriesItemID;
                            }
                            if (MasterItemID > 0)
                            {
                                ListItem objMasterListItem = objSPHelper.GetItemById(TCList, Convert.ToInt32(MasterItemID));
                                if (objMasterListItem != null)
                                {
                                    if (objMasterListItem["UID"] != null)
                                    {
                                        AppItem.RecUID = objMasterListItem["UID"].ToString();
                                    }
                                    else
                                    {
                                        // If the master item has no UID, a new GUID is used so the
                                        // series still gets one.
                                        AppItem.RecUID = Guid.NewGuid().ToString();
                                    }
                                }
                            }
                        }

                        if (AppItem.ID > 0 && AppItem.RecurranceState == OlRecurrenceState.olApptMaster && AppItem.DeleteExeptions.Count > 0)
                        {
                            //if we are in master record and it has deletexeption associated, then we ned to acsertain the delete exception already stored
                            //in the sharepoint,taht could happen , when update on multiple client and lag of synchrone,if the client send the master entry
                            //multiple times we will endup in deletein exception too.
                            string strQuery = "<View><Query><Where><Eq><FieldRef Name='MasterSeriesItemID' /><Value Type='Number'>" + AppItem.ID + "</Value></Eq></Where></Query></View>";
                            List<string> vfields = new List<string>();
                            vfields.Add("ID");
                            vfields.Add("EventDate");
                            vfields.Add("EventType");
                            IEnumerable<ListItem> lstMasterSeriesItem = objSPHelper.GetListItems(TCList, strQuery, vfields);
                            foreach (ListItem arItem in lstMasterSeriesItem)
                            {
                                foreach (cRecurringDeleteException deleteException in AppItem.DeleteExeptions)
                                {
                                    // Both sides are compared by calendar day in local time, so an
                                    // occurrence matches whatever its stored time of day.
                                    DateTime spdate = Convert.ToDateTime(arItem["EventDate"]);
                                    spdate = spdate.ToLocalTime();
                                    DateTime date1 = spdate.Date;
                                    spdate = deleteException.ActualOccuranceDate;
                                    spdate = spdate.ToLocalTime();
                                    if (date1 == spdate.Date)
                                    {
                                        // EventType 3 is a stored deleted occurrence. Flagging it
                                        // stops RecurringDeleteExpPro from creating the same
                                        // deletion again.
                                        if (Convert.ToInt32(arItem["EventType"]) == 3)
                                        {
                                            deleteException.IsExistsinSP = true;
                                            break;
                                        }
                                        else if (Convert.ToInt32(arItem["EventType"]) == 4)
                                        {
                                            //this will update the record instead of inserting the same .
                                            deleteException.ExceptionID = Convert.ToInt64(arItem["ID"]);
                                        }

                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Creates new Exist entry in the sharepoint when we delete the recurring entry on the master
        /// </summary>
        /// <param name="objAPP"></param>
        /// <param name="list"></param>
        private void RecurringDeleteExpPro(cTCAppointment objAPP, List list)
        {
            if (!cCommonFunctions.LogAndCheck("RecurringDeleteExpPro", "TCCommonCode.DBCode.LoadAllReporters", "", ""))
            {
                return;
            }

            try
            {
                ListItem objSPitem = null;
                if (objAPP.IsRecurring && objAPP.RecurranceState == OlRecurrenceState.olApptMaster)
                {
                    foreach (cRecurringDeleteException deleteException in objAPP.DeleteExeptions)
                    {
                        //as we already updated the master sharepoint entry with the latest recdata  and uid when we get the updated, but its masked on the first request from 
                        //the outlook so in that case we should skip the previously said updation,otherwise we endup in multiple delete exceptions.
                        //the condtion will be met once the exceptions object updated with NotExistsinSP with correct data.
                        if (!deleteException.IsExistsinSP)
                        {
                            bool IsNewException = false;
                            if (deleteException.ExceptionID == 0)
                            {
                                ListItemCreationInformation itemCreateInfo = new ListItemCreationInformation();
                                objSPitem = list.AddItem(itemCreateInfo);
                                IsNewException = true;
                            }
                            else
                            {
                                objSPitem = list.GetItemById(Convert.ToInt32(deleteException.ExceptionID));
                                //no need to refill the columns.
                                IsNewException = false;
                            }
                            // Type 3 marks the occurrence as deleted. A reused exception only gets
                            // its type changed, because its other columns are already filled.
                            objSPitem["EventType"] = 3;
                            if (IsNewException)
                            {
                                objSPitem["Title"] = objAPP.Subject;
                                objSPitem["Location"] = objAPP.Location;
                                objSPitem["fAllDayEvent"] = objAPP.AllDayEvent;
                                objSPitem["Description"] = objAPP.Body;
                                objSPitem["FreeBusy"] = objAPP.BusyStatus;
                                objSPitem["fRecurrence"] = objAPP.IsRecurring;

                                objSPitem["RecurrenceData"] = "";
                                objSPitem["XMLTZone"] = SynchStatic.GetSPXMLTimeZone();
                                // RecurrenceID ties the deletion to the one occurrence it removes,
                                // and the UID and MasterSeriesItemID tie it to the series.
                                objSPitem["RecurrenceID"] = deleteException.ActualOccuranceDate;
                                objSPitem["EventDate"] = deleteException.ActualOccuranceDate;
                                objSPitem["UID"] = objAPP.RecUID;
                                objSPitem["MasterSeriesItemID"] = objAPP.ID;
                            }
                            // Only queued here. It is sent by the ExecuteQuery in AddEditApps.
                            objSPitem.Update();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// the recurrace logic is quiet deferent in SP, as so we ocomplete the new record entry in the grid view
        /// for recurring events the we split into series of recdata and exceptions(createed with recurnacyid data mapped to exceptiondata)
        /// </summary>
        /// <param name="Appointments"></param>
        /// <returns></returns>
        public List<cTCAppointment> AddEditApps(List<cTCAppointment> Appointments, bool FormateDates)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditSPApps", "TCCommonCode.DBCode.cTCSharePoint", "", ""))
            {
                return Appointments;
            }

            try
            {
                bool IsNewItem = false;
                ListItem[] SPItems = new ListItem[Appointments.Count];
                List TCList = objSPHelper.GetList(TCSPConst.TCUserCalendar(objSPHelper));
                ListItem objSPitem = null;

                int Counter = 0;
                //validate and build the recurrance based on the recurrance list and main list.
                FormatApps(Appointments, TCList, FormateDates);
                //save the record based on the requirement.
                foreach (cTCAppointment objAPP in Appointments)
                {
                    // Dates are converted after FormatApps has already matched delete exceptions
                    // against local dates.
                    if (FormateDates)
                    {
                        TCStatic.ConvetAllDates(objAPP);
                    }
                    //ID=0: New entry, return ID with updated value
                    if (objAPP.ID == 0)
                    {
                        ListItemCreationInformation itemCreateInfo = new ListItemCreationInformation();
                        objSPitem = TCList.AddItem(itemCreateInfo);
                        IsNewItem = true;
                    }
                    else
                    {
                        IsNewItem = false;
                        //in update situation, retrieve the already expexting item in list and prepare to replace
                        try
                        {
                            objSPitem = TCList.GetItemById(Convert.ToInt32(objAPP.ID));
                            context.ExecuteQuery();
                        }
                        catch
                        {
                            objSPitem = null;
                        }
                    }

                    if (objSPitem != null)
                    {
                        objSPitem = SetAppSPPro(objSPitem, objAPP, IsNewItem);
                    }
                    // SetAppSPPro gives null for a new exception without its series' item ID; that
                    // one is not saved, and keeps ID 0, while the rest of the batch is.
                    if (objSPitem != null)
                    {
                        objSPitem.Update();
                        SPItems[Counter] = objSPitem;
                        // Loading each queued item makes its Id and RecurrenceID readable after
                        // the batch query.
                        context.Load(SPItems[Counter]);
                        RecurringDeleteExpPro(objAPP, TCList);
                    }
                    Counter = Counter + 1;
                }
                //execute batch update and get respong back, so can update the return values of each collection
                context.ExecuteQuery();

                //update the current collection with returned ID value, flush back to main collection
                Counter = 0;
                foreach (cTCAppointment objAPP in Appointments)
                {
                    //set the returned id to the appoinmetn.
                    if (objAPP.ID == 0 && SPItems[Counter] != null)
                    {
                        // New appointments take the ID SharePoint assigned during the batch.
                        objAPP.ID = SPItems[Counter].Id;
                    }
                    if (objAPP.IsRecurring)
                    {
                        try
                        {
                            if (objAPP.IsRecurring == true)
                            {
                                if (SPItems[Counter]["RecurrenceID"] != null)
                                {
                                    objAPP.SPRecurrenceID = Convert.ToDateTime(SPItems[Counter]["RecurrenceID"]);
                                    // Year 1 is DateTime.MinValue, meaning no recurrence ID came
                                    // back. Only real values get the all-day one-day correction
                                    // that mirrors the shift made on write.
                                    if (objAPP.SPRecurrenceID.Year > 1) //"Fudge" for all day events
                                    {
                                        if (objAPP.AllDayEvent)
                                        {
                                            objAPP.SPRecurrenceID = objAPP.SPRecurrenceID.AddDays(-1);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                    Counter = Counter + 1;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return Appointments;
        }

        /// <summary>
        /// Deletes the Sharepoint sppointment wiht the given sharepoint Item ID
        /// </summary>
        /// <param name="AppointmentSPId"></param>
        /// <returns></returns>
        public bool DeleteApp(long AppointmentSPId)
        {
            bool deleteSPApp = false;
            if (!cCommonFunctions.LogAndCheck("AddEditSPApps", "TCCommonCode.DBCode.LoadAllReporters", "", ""))
            {
                return deleteSPApp;
            }

            try
            {
                // The item is removed from the user calendar list by its SharePoint ID.
                deleteSPApp = objSPHelper.DeleteSPItem(TCSPConst.TCUserCalendar(objSPHelper), Convert.ToInt32(AppointmentSPId));
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return deleteSPApp;
        }

        /// <summary>
        /// Save the Reporting Settings to the Reports list in Sharepoint
        /// </summary>
        /// <param name="ReportingJSON"></param>
        /// <returns></returns>
        public bool AddAppsReports(string ReportingJSON)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditSPApps", "TCCommonCode.DBCode.LoadAllReporters", "", ""))
            {
                return false;
            }

            try
            {
                List objsplist = objSPHelper.GetList("TimeCard Reports");
                ListItem objSPRep = null;
                ListItemCreationInformation itemCreateInfo = new ListItemCreationInformation();
                objSPRep = objsplist.AddItem(itemCreateInfo);

                objSPRep["Title"] = "Report Settings";
                // The current user is stored both as the reporting user and as the user reporting
                // on their behalf.
                objSPRep[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameReports, SPLang.LNGUSER)] = context.Web.CurrentUser;
                objSPRep[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameReports, SPLang.LNGVALUE)] = ReportingJSON;
                objSPRep[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameReports, SPLang.LNGREOPRTBEHALF)] = context.Web.CurrentUser;
                objSPRep.Update();
                context.ExecuteQuery();
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }
            return true;
        }

        public bool IsNumericExp(int ExpenseCounter, string AccConnectionString)
        {
            bool isNumeric = false;
            if (!cCommonFunctions.LogAndCheck("IsNumericExp", "TCCommonCode.DBCode.LoadAllReporters", "", ""))
            {
                return false;
            }

            try
            {
                // open Access file
                OleDbConnection DBConnection;
                DBConnection = new OleDbConnection(AccConnectionString);
                // create object for sharepoint helper.
                ListItemCollection listItems = objSPHelper.GetListItems("TimeCard Reports", "");
                cValidationClient validator = new cValidationClient();
                // open Access connection to get all reports for  a particular user
                DBConnection.Open();
                // create the Sql query
                string sqlcommand;
                // The query returns one row per distinct true/false result over all rows of
                // tblReports. A blank or null label counts as 0, so it is numeric. With
                // ExpenseCounter 2, labels "5", "" and null all give true, which is one row.
                // Adding "abc" gives a second row, false.
                sqlcommand = sqlcommand = "select distinct (iif( isnumeric(iif(ExpLabel" + ExpenseCounter + "='' or Isnull(ExpLabel" + ExpenseCounter + "),0,ExpLabel" + ExpenseCounter + ")),true,false)) from tblReports";
                OleDbDataAdapter DBCommod = new OleDbDataAdapter(sqlcommand, DBConnection);
                DataTable DTTableRow = new DataTable();
                try
                {
                    // A failed fill, for example a missing ExpLabel column, leaves the table
                    // empty, and the method then returns false.
                    DBCommod.Fill(DTTableRow);
                }
                catch { }

                if (DTTableRow != null )
                {
                    // Only a single distinct row means every report agrees. A mixed column (two
                    // rows) or an empty table leaves isNumeric false.
                    if (DTTableRow.Rows.Count == 1)
                    {
                        isNumeric = Convert.ToBoolean(DTTableRow.Rows[0][0]);
                    }
                }

                if (DBConnection.State == ConnectionState.Open)
                {
                    DBConnection.Close();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return isNumeric;
        }


        /// <summary>
        /// Get all the Reports from the Sharepoint list and save as records in the Access reporting database
        /// </summary>
        /// <param name="AccConnectionString"></param>
        public void GetAppsReports(string AccConnectionString)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditSPApps", "TCCommonCode.DBCode.cTCSharePoint", "", ""))
            {
                return;
            }

            // Declared outside the try so that the catch can close it too.
            OleDbConnection DBConnection = null;
            try
            {
                // open Access file
                DBConnection = new OleDbConnection(AccConnectionString);
                // create object for sharepoint helper.
                string strquery = "";
                if (!TCStatic.IsTCWGAdminInstallation())
                {
                    // Users without an admin installation only copy reports they authored
                    // themselves. An admin installation reads every report.
                    strquery = "<View><Query><Where><Eq><FieldRef Name = 'Author'/><Value Type = 'Integer'><UserID /></Value></Eq></Where></Query></View>";
                }
                ListItemCollection listItems = objSPHelper.GetListItems("TimeCard Reports", strquery);
                cValidationClient validator = new cValidationClient();
                // open Access connection to get all reports for  a particular user
                DBConnection.Open();
                string strExecute = "";
                int CountUniqueOccId = 0;
                foreach (ListItem item in listItems)
                {
                    bool IsRegion = false; JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                    cReportData objReport = new cReportData();
                    string strJson = item[cCommonFunctions.SPGetInternalName(TCStatic.objGlobalSettings.dicIntNameReports, SPLang.LNGVALUE)].ToString();
                    jSerializer.MaxJsonLength = int.MaxValue;
                    // Text in the "/Date(" form comes from JavaScriptSerializer, which writes UTC.
                    // Such reports have Start and ReportedDate converted to local time below.
                    if (strJson.Contains("/Date("))
                    {
                        IsRegion = true;
                    }
                    strJson = strJson.Replace("\\\\/", "\\/");
                    dynamic jsonObj = jSerializer.Deserialize<Object>(strJson);

                    DateTime dtLatestReportedDate;
                    //Load the first temcards reported for the given user selected in the time selection.
                    foreach (var Appointment in jsonObj["lstAppointments"])
                    {
                        if (validator.IsNumeric(Appointment["ID"]) == false)
                        {
                            CountUniqueOccId++;
                            Appointment["ID"] = CountUniqueOccId;
                        }
                        else
                        {
                            if (Convert.ToInt32(Appointment["ID"]) == 0)
                            {
                                CountUniqueOccId++;
                                Appointment["ID"] = CountUniqueOccId;
                            }
                        }
                    }

                    //because of client code dependices for all the client object to parse to xml,
                    //some indite values getting quoted ex:-->  "UniqueOccurenceID":-2147483647, is getting quoted ex --> "UniqueOccurenceID":"-2147483647"
                    strJson = jSerializer.Serialize(jsonObj);
                    strJson = strJson.Replace("\\\\/", "\\/");
                    // Impossible day and month parts are rewritten so the typed parse succeeds.
                    // For example, "-2-30" becomes "-2-28", and month "-0-" becomes "-1-".
                    strJson = strJson.Replace("-11-31", "-11-30");//check and update the end date like feb-30
                    strJson = strJson.Replace("-2-30", "-2-28");//check and update the end date like feb-30
                    strJson = strJson.Replace("-2-31", "-2-28");//check and update the end date like feb-30
                    strJson = strJson.Replace("-0-", "-1-");
                    objReport = jSerializer.Deserialize<cReportData>(strJson);
                    // The report's CurrentDate is the reported date unless an appointment carries
                    // its own.
                    dtLatestReportedDate = objReport.CurrentDate;

                    foreach (cTCAppointment objAPP in objReport.lstAppointments)
                    {
                             //Reporting Period requires 2 dates:
                        //Start: 2010/12/31
                        //End: 2009/12/31
                        //Asummed that the DB string is 2010-09-30
                        //Now the date time object should be 20120-09-30(yyyy-mm-dd)
                        if (IsRegion)
                        {
                            objAPP.Start = objAPP.Start.ToLocalTime();
                            objAPP.ReportedDate = objAPP.ReportedDate.ToLocalTime();
                        }

                        //Sanity checks for Null Subject field
                        if (string.IsNullOrEmpty(objAPP.Subject))
                            objAPP.Subject = "";
                        if (string.IsNullOrEmpty(objAPP.UserName))
                            objAPP.UserName = "";
                        if (string.IsNullOrEmpty(objAPP.Body))
                            objAPP.Body = "";
                        if (string.IsNullOrEmpty(objAPP.Location))
                            objAPP.Location = "";

                        // Years 1, 4500 and 4501 mean no real reported date. The last valid date,
                        // or the report's CurrentDate, is kept instead.
                        if (objAPP.ReportedDate.Year != 4501 && objAPP.ReportedDate.Year != 4500 && objAPP.ReportedDate.Year != 1)
                        {
                            dtLatestReportedDate = objAPP.ReportedDate;
                        }
                        // A row with the same TCSPID and reported date means the entry was copied
                        // earlier, so running this again does not insert it twice.
                        OleDbDataAdapter DBCommod = new OleDbDataAdapter("select * from tblReports where TCSPID=" + objAPP.ID + " and dteReported=" + cCommonFunctions.GetAccessDateFormat(dtLatestReportedDate) + "", DBConnection);
                        DataTable DTTableRow = new DataTable();
                        try
                        {
                            DBCommod.Fill(DTTableRow);
                        }
                        catch { }
                        if (DTTableRow != null && DTTableRow.Rows.Count > 0)
                        {
                            //do nothing
                        }
                        else
                        {

                            // Query if Expenses are enabled
                            //Insert Data in accesss
                            // date conversion to an acceptable access date format.
                            string InsertFields = "TCSPID,numHours,strSubject,strMonthName,strWeekdayName,dtmDate,curCost,dteReported," +
                                                   "strPersonName,strBody,strLocation";
                            // The five ExpLabel columns are inserted only when ENABLEEXPENSES is
                            // 1. Their five values, or five blanks, are then added in the same
                            // order.
                            int enableexpenses = TCStatic.objGlobalSettings.objOtherSettings.GetValue("ENABLEEXPENSES", TCStatic.PropertyDataType.dtInteger);
                            if (enableexpenses == 1)
                            {
                                for (int i = 1; i <= 5; i++)
                                {
                                    InsertFields = InsertFields + ",ExpLabel" + i;
                                }
                            }
                            // Eleven placeholders, one for each of the eleven fixed fields listed
                            // above.
                            string InsertValues = "?,?,?,?,?,?,?,?,?,?,?";
                            List<object> InsertParameters = new List<object>();
                            InsertParameters.Add(objAPP.ID.ToString());
                            InsertParameters.Add(objAPP.Duration ?? "");
                            InsertParameters.Add(objAPP.Subject);
                            // Month and weekday names follow the current culture of the machine
                            // that runs the copy.
                            InsertParameters.Add(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(objAPP.Start.Month));
                            InsertParameters.Add(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DayNames[Convert.ToInt32(objAPP.Start.DayOfWeek)]);
                            InsertParameters.Add(objAPP.Start.ToString());
                            InsertParameters.Add(Convert.ToString(objAPP.getDecimalCost()));
                            InsertParameters.Add(dtLatestReportedDate.ToString());
                            InsertParameters.Add(objAPP.UserName);
                            InsertParameters.Add(objAPP.Body);
                            InsertParameters.Add(objAPP.Location);
                            if (enableexpenses == 1)
                            {
                                if (objAPP.objExpenses != null)
                                {
                                    InsertValues = InsertValues + ",?";
                                    InsertParameters.Add(objAPP.objExpenses.ExpenseValue1);
                                    InsertValues = InsertValues + ",?";
                                    InsertParameters.Add(objAPP.objExpenses.ExpenseValue2);
                                    InsertValues = InsertValues + ",?";
                                    InsertParameters.Add(objAPP.objExpenses.ExpenseValue3);
                                    InsertValues = InsertValues + ",?";
                                    InsertParameters.Add(objAPP.objExpenses.ExpenseValue4);
                                    InsertValues = InsertValues + ",?";
                                    InsertParameters.Add(objAPP.objExpenses.ExpenseValue5);
                                }
                                else
                                {
                                    InsertValues = InsertValues + ",?";
                                    InsertParameters.Add("");
                                    InsertValues = InsertValues + ",?";
                                    InsertParameters.Add("");
                                    InsertValues = InsertValues + ",?";
                                    InsertParameters.Add("");
                                    InsertValues = InsertValues + ",?";
                                    InsertParameters.Add("");
                                    InsertValues = InsertValues + ",?";
                                    InsertParameters.Add("");
                                }
                            }

                            int i1 = 0;

                            foreach (string Tag in objAPP.Tags)
                            {
                                if (!string.IsNullOrEmpty(Tag))
                                {
                                    // Tag position i maps to TagCollections[i] and to columns
                                    // intMeta(i+1). The first tag fills intMeta1strName,
                                    // intMeta1strCategory and intMeta1strSuperCategory. Tags with
                                    // no matching collection or name add no columns.
                                    if (i1 < TCStatic.objGlobalSettings.TagCollections.Count)
                                    {
                                        cTagList marking = TCStatic.objGlobalSettings.TagCollections[i1];
                                        if (marking != null)
                                        {
                                            cTag objMarking = marking.GetTagbyName(Tag);
                                            if (objMarking != null)
                                            {
                                                InsertFields = InsertFields + ",intMeta" + (i1 + 1) + "strName";
                                                InsertFields = InsertFields + ",intMeta" + (i1 + 1) + "strCategory";
                                                InsertFields = InsertFields + ",intMeta" + (i1 + 1) + "strSuperCategory";
                                                InsertValues = InsertValues + ",?";
                                                InsertParameters.Add(objMarking.Name);
                                                InsertValues = InsertValues + ",?";
                                                InsertParameters.Add(objMarking.TagType);
                                                InsertValues = InsertValues + ",?";
                                                InsertParameters.Add(objMarking.TagCategory);
                                            }
                                        }
                                    }
                                }
                                i1++;
                            }

                            strExecute = "insert into tblReports(" + InsertFields + ")" +
                                          "values(" + InsertValues + ")";
                            OleDbCommand DBCommod1 = new OleDbCommand(@strExecute);
                            DBCommod1.Connection = DBConnection;
                            foreach (object InsertParameter in InsertParameters)
                            {
                                // OLE DB parameters are matched by position, not by name. The
                                // order of InsertParameters must follow InsertFields exactly.
                                DBCommod1.Parameters.AddWithValue("?", InsertParameter);
                            }
                            DBCommod1.ExecuteNonQuery();
                        }

                    }


                }
                if (DBConnection.State == ConnectionState.Open)
                {
                    DBConnection.Close();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                if (DBConnection != null) DBConnection.Close();
            }
        }

        #endregion

        #region "Other Functions"
        /// <summary>
        /// Checks wheather the given list exists in the sharespoint site
        /// </summary>
        /// <param name="SPlistname"></param>
        /// <returns></returns>
        public bool CheckListItemExists(string SPlistname)
        {
            if (!cCommonFunctions.LogAndCheck("GetListItems", "TCCommonCode.DBCode.cTCSharePoint", "", ""))
            {
                return false;
            }

            try
            {
                List objsplist = objSPHelper.GetList(SPlistname);
                //to ensure that the same teampanner list exists in  the user site
                if (objsplist != null)
                {
                    //to ensure it has the records
                    if (objsplist.ItemCount > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return false;
        }

        private ListItem getPersonalSettingsApp(out string ListGUID)
        {
            ListItem Launch = null;
            ListGUID = "";
            if (!cCommonFunctions.LogAndCheck("ReadPersonalSettings", "TCCommonCode.DBCode.cTCSharePoint", "", ""))
            {
                return Launch;
            }

            try
            {
                JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                jSerializer.MaxJsonLength = int.MaxValue;

                // Personal settings are kept as one calendar item titled TCSPPersonalSettings,
                // with the JSON in Description. The first match is used.
                string Query = "<View><Query><Where><Eq><FieldRef Name='Title' /><Value Type='Text'>TCSPPersonalSettings</Value></Eq></Where></Query></View>";
                string ListName = TCSPConst.TCUserCalendar(objSPHelper);
                List TCList = objSPHelper.GetList(ListName);
                ListItemCollection objItems = objSPHelper.GetListItems(TCList, Query);
                ListGUID = TCList.Id.ToString();
                foreach (ListItem item in objItems)
                {
                    Launch = item;
                    break;
                }

                //If no item found then dummy entry need to be created
                if (Launch == null)
                {
                    ListItemCreationInformation itemCreateInfo = new ListItemCreationInformation();
                    Launch = TCList.AddItem(itemCreateInfo);
                    Launch["Title"] = "TCSPPersonalSettings";
                    //Fix for  some some default blank values, since it is directly call get list items instead of GetTCList
                    Launch["EventDate"] = new DateTime(2100, 2, 01, 8, 00, 0);
                    Launch["EndDate"] = new DateTime(2100, 2, 01, 8, 30, 0);
                    Launch.Update();
                    context.ExecuteQuery();
                    int PersonalSettingsID = Launch.Id;
                    Launch = null;
                    TCList.RefreshLoad(); // often fail when add ms.
                    // The new item is fetched again by ID so its fields are loaded before the
                    // caller reads or writes Description.
                    Launch = TCList.GetItemById(PersonalSettingsID);
                    context.Load(Launch);
                    context.ExecuteQuery();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return Launch;
        }

        /// <summary>
        /// Save Reports Preview Appointment settings to optimize query internal default TC settings have individual settigns window, as yet
        /// users could potentially update the tagnames from the sharepoint list without TCPro Menu.
        /// </summary>
        /// <param name="PersonalSettingsJson"></param>
        public void SavePersonalSettings(string PersonalSettingsJson)
        {
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return;
            }

            try
            {
                string listguid = "";
                ListItem objPersonalItem = getPersonalSettingsApp(out listguid);
                objPersonalItem["Description"] = PersonalSettingsJson;
                objPersonalItem.Update();
                context.ExecuteQuery();
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        public cPersonalSettings ReadPersonalSettings()
        {
            cPersonalSettings PersonalSettings = new cPersonalSettings();
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return PersonalSettings;
            }

            try
            {
                string settingsSTR = "";
                string ListGUID = "";
                ListItem objPersonalItem = getPersonalSettingsApp(out ListGUID);
                if (objPersonalItem["Description"] != null)
                {
                    settingsSTR = objPersonalItem["Description"].ToString();
                }

                JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                jSerializer.MaxJsonLength = int.MaxValue;

                if (!string.IsNullOrEmpty(settingsSTR))
                {
                    //the json value might get encoded like " = &#34;
                    cXMLHelper xh = new cXMLHelper();
                    cHTMLProcessor processor = new cHTMLProcessor();
                    // Stored JSON may come back XML- or HTML-encoded (for example &#34; for a
                    // quote), so it is decoded before parsing.
                    settingsSTR = processor.HTMLtoTextUsingDoc(xh.XMLDecode(settingsSTR));

                    //this time if the value contains multiple have of each and another replace will fail, hece it make's \/ - > /
                    settingsSTR = settingsSTR.Replace("\\\\/", "\\/");
                    PersonalSettings = jSerializer.Deserialize<cPersonalSettings>(settingsSTR);
                    if (TCStatic.IsTCSUInstalled())
                    {
                        // When IsTCSUInstalled is true, AddMetaInAPPBody is forced off whatever
                        // was saved.
                        PersonalSettings.AddMetaInAPPBody = false;
                    }
                }
                if (PersonalSettings != null)
                {
                    // The calendar list GUID is attached so callers know which list holds the
                    // settings.
                    PersonalSettings.strListGUID = ListGUID;
                }
                return PersonalSettings;
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return PersonalSettings;
            }
        }

        /// <summary>
        /// Retrieves the current user logged in SP
        /// </summary>
        /// <returns></returns>
        public string GetCurrentUserName(bool RemoveDomainName)
        {
            string strCuruser = "";
            if (!cCommonFunctions.LogAndCheck(MethodInfo.GetCurrentMethod().Name, this.GetType().ToString(), "", ""))
            {
                return strCuruser;
            }

            try
            {
                strCuruser = ((User)objSPHelper.CurrentSPUser).Title;
                if (RemoveDomainName)
                {
                    // Optionally strips the domain part from the SharePoint user title.
                    strCuruser = objSPHelper.RemoveDomainfromUserName(strCuruser);
                }
                return strCuruser;
            }
            catch (Exception ex)
            {
                cErrorHandling objHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return strCuruser;
            }
        }
        #endregion
    }
}
