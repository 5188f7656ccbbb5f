/*
 * Reads and writes the program's OLE DB database for settings, the cost carrier, tag lists and
 * tags, persons, e-mail mappings, reported and planned appointments and their expenses. Every
 * database call goes through objDatabase, a cDataBaseCommands the constructor builds once from
 * TCStatic.objTCConInfo, so the connection info must be set before an instance is made. Most
 * public methods first call cCommonFunctions.LogAndCheck and return a fixed fallback when it gives
 * false; most also catch exceptions and report them by constructing a cErrorHandling. Writes
 * follow one pattern: load the matching rows into a DataTable through GetAddUpdateDataTable, edit
 * a row or add a new one, push it back with the adapter's Update, and for inserts read the new ID
 * on the same connection. Reads build SQL text, fetch a DataTable and copy columns by position
 * into objects, so each select's column order must match the indexes its reader uses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

using bs365;

namespace TCCommonCode.DBCode
{
    /// <summary>
    /// The only field is objDatabase; each write method creates its own OleDbConnection in a using
    /// block and disposes it before returning.
    /// </summary>
    public class cDBOperations
    {
        /// <summary>
        /// Stays null when the constructor finds no connection info or an undecided connection
        /// type; later calls then hit an exception that each method's own catch, or its caller, has
        /// to deal with.
        /// </summary>
        private cDataBaseCommands objDatabase=null;

        /// <summary>
        /// Builds objDatabase from the connection string in TCStatic.objTCConInfo only when that
        /// object exists and its ConnectionType is decided; otherwise the instance is created
        /// without a database and no error is raised.
        /// </summary>
        public cDBOperations()
        {
            try
            {
                if(TCStatic.objTCConInfo!=null&&TCStatic.objTCConInfo.ConnectionType!=cConnectionInfo.DBConnectionType.DBConTypeNotDecided)
                {
                    objDatabase = new cDataBaseCommands(TCStatic.objTCConInfo.StrConnectionDBPath);
                }
            }
            catch (Exception ex)
            {
                // A failure while creating cDataBaseCommands is reported but not rethrown, so the
                // instance still exists with objDatabase left null.
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Returns objDatabase.CheckConnection's result, or false when LogAndCheck refuses or the
        /// check fails.
        /// </summary>
        public bool Connect()
        {
            bool blnReturn = false;
            if (!cCommonFunctions.LogAndCheck("Connect", "TCCommonCode.DBCode.cDBOperations", "", "")) return false;
            try
            {
                // The inner catch turns any failure of the check, including a null objDatabase,
                // into false without reporting it.
                try
                {
                    blnReturn = objDatabase.CheckConnection();
                }
                catch
                {
                    blnReturn = false;
                }

            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                blnReturn = false;
            }
            return blnReturn;
        }

        /// <summary>
        /// Any exception from closing, including one from a null objDatabase, is swallowed, so
        /// callers get no sign that the close failed.
        /// </summary>
        public void CloseSqlConnection()
        {
            try
            {
                objDatabase.CloseSqlConnection();
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Hands the whole array of statements to objDatabase in one call and returns its result;
        /// any exception is reported and gives false.
        /// </summary>
        public bool excuteSQLCommands(string[] SQLCommand)
        {
            if (!cCommonFunctions.LogAndCheck("excuteSQLCommands", "TCCommonCode.DBCode.cDBOperations", "", "")) return false;
            try
            {
                return objDatabase.excuteSQLCommands(SQLCommand);
            }
            catch (Exception ex)
            {;
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                return false;
            }
        }

        /// <summary>
        /// Returns objDatabase.VerifyDataBase's verdict on the table names listed below. Only
        /// OleDbException is caught here, so other exceptions, such as one from a null objDatabase,
        /// reach the caller.
        /// </summary>
        public bool VerifyDataBase()
        {
            if (!cCommonFunctions.LogAndCheck("VerifyDataBase", "TCCommonCode.DBCode.cDBOperations", "", "")) return false;
            try
            {
                // Holds nine table names, from the three tblMeta tables to tblOtherSettings,
                // passed together in one call.
                List<string> PossibleTableColumns = new List<string>();

                PossibleTableColumns.Add("tblMeta1");
                PossibleTableColumns.Add("tblMeta2");
                PossibleTableColumns.Add("tblMeta3");
                PossibleTableColumns.Add("tblMetaLists");
                PossibleTableColumns.Add("tblPersons");
                PossibleTableColumns.Add("tblReports");
                PossibleTableColumns.Add("tblPlanning");
                PossibleTableColumns.Add("tblSettings");
                PossibleTableColumns.Add("tblOtherSettings");


                return objDatabase.VerifyDataBase(PossibleTableColumns);

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
                return false;
            }
        }

        /// <summary>
        /// Builds the page query for GetReportedAppointments. The selected column order is a
        /// contract: the reader takes intReportID at index 0, numHours at 1, strSubject at 2,
        /// dtmDate at 5, dteReported at 7, the three intMeta IDs at 9 to 11, strBody at 12 and
        /// strPersonName at 14.
        /// </summary>
        private string SelectReportedAppCommand(long ReportedID, int FractionValue)
        {
            if (!cCommonFunctions.LogAndCheck("SelectOtherSettingsCommand", "TCCommonCode.DBCode.cDBOperations", "", "")) return "";
            try
            {
                string strQuery = "";
                
                // FractionValue is the page size placed after TOP; 50 returns at most 50 rows and
                // 0 returns none.
                strQuery = "select  top " + FractionValue + "  intReportID,numHours,strSubject, strMonthName, strWeekdayName, dtmDate, curCost, dteReported,tblReports.intPersonID,intMeta1ID,intMeta2ID,intMeta3ID,strBody,strLocation,tblPersons.strPersonName ";
                // The comma join with this where clause keeps only reports whose intPersonID has a
                // matching tblPersons row.
                strQuery += "from tblReports,tblPersons where tblPersons.intPersonID=tblReports.intPersonID  ";
                // A positive ReportedID continues after rows already read: with ReportedID 120 and
                // FractionValue 50 the query returns the next 50 reports with IDs above 120. Zero
                // or a negative value starts at the lowest ID.
                if (ReportedID > 0)
                {
                    strQuery += "and intReportID > " + ReportedID;
                }
                // Ordering by intReportID makes the last row of a page carry its highest ID, which
                // the caller passes back as the next ReportedID.
                strQuery += " order by intReportID ";

                return strQuery;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                return "";
            }
        }
                
        /// <summary>
        /// Builds the tblOtherSettings select: with IsTopone true it asks for the single row with
        /// the highest intSettingID, otherwise for every row sorted by strPropName.
        /// </summary>
        private string SelectOtherSettingsCommand(bool IsTopone)
        {
            if (!cCommonFunctions.LogAndCheck("SelectOtherSettingsCommand", "TCCommonCode.DBCode.cDBOperations", "", "")) return "";
            try
            {
                string strQuery = "";
                strQuery = "select  ";
                if (IsTopone)
                {
                    strQuery += "top 1 ";
                }
                // SetDataRowtoOtherSettingsObject reads these three columns by position 0, 1 and
                // 2, so their order must not change.
                strQuery += "  intSettingID,strPropName,strPropValue ";
                strQuery += "from tblOtherSettings ";
                if (IsTopone)
                {
                    strQuery += " order by intSettingID desc";
                }
                else
                {
                    strQuery += " order by strPropName";
                }
                return strQuery;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                return "";
            }
        }

        /// <summary>
        /// Fills objOtherSettings.DicList from every tblOtherSettings row; entries already in the
        /// dictionary stay unless a row has the same key.
        /// </summary>
        public void GetOtherSettingsEntries(cOtherSettings objOtherSettings)
        {
            if (!cCommonFunctions.LogAndCheck("GetAllOtherSettingsEntries", "TCCommonCode.DBCode.cDBOperations", "", "")) return;
            try
            {
                string strQuery = "";
                // False selects all rows ordered by name rather than only the newest one.
                strQuery = SelectOtherSettingsCommand(false);

                DataTable objDt = objDatabase.GetDataTable(strQuery);

                if (objDt != null)
                {

                    if (objDt.Rows.Count > 0)
                    {
                        // Each row becomes a fresh cOtherSetting filled by
                        // SetDataRowtoOtherSettingsObject before it is stored.
                        for (int i = 0; i < objDt.Rows.Count; i++)
                        {
                            cOtherSetting objOtherSetting = new cOtherSetting();
                            SetDataRowtoOtherSettingsObject(objDt.Rows[i], objOtherSetting);
                            // The key is the untrimmed strPropName text, while the stored object's
                            // PropName is trimmed. Assigning through the indexer means a duplicate
                            // name replaces the earlier entry instead of throwing, so the row
                            // sorted last wins.
                            objOtherSettings.DicList[objDt.Rows[i][1].ToString()] = objOtherSetting;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Inserts or updates the tblOtherSettings row whose strPropName equals obj.PropName; when
        /// a row is inserted, obj.ID receives the new key through the ref parameter. Only
        /// OleDbException is caught.
        /// </summary>
        public void AddEditOtherSetting(ref cOtherSetting obj)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditOtherSetting", "TCCommonCode.DBCode.cDBOperations", "", "")) return;
            try
            {
                // The connection exists only for this call; the adapter, the Update and
                // GetNewAutoId all use it inside this using block.
                using (OleDbConnection connection = new OleDbConnection())
                {
                    connection.ConnectionString = TCStatic.objTCConInfo.StrConnectionDBPath;
                
                    OleDbDataAdapter dataAdapter = null;
                
                    string SelectCommand = "Select * from tblOtherSettings";

                    // For SQL Server the literal gets the N prefix so the name is compared as
                    // Unicode text; other connection types use a plain quoted literal. Either way
                    // the value passes through cCommonFunctions.GetSafeDBInsertCommand before it
                    // goes between the quotes.
                    if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                    {
                        SelectCommand += " where strPropName = N'" + cCommonFunctions.GetSafeDBInsertCommand(obj.PropName) + "'";               
                    }
                    else
                    {
                        SelectCommand += " where strPropName = '" + cCommonFunctions.GetSafeDBInsertCommand(obj.PropName) + "'";
                    }

                    // GetAddUpdateDataTable fills the table and assigns through the ref parameter
                    // the adapter whose Update call below writes the changes back.
                    DataTable objDt = objDatabase.GetAddUpdateDataTable(SelectCommand, ref dataAdapter, connection);
                   
                    DataRow dr;
                    bool blnAdd = false;
                    // No matching row means an insert: a detached row with the table's schema is
                    // created and added to the table only after its fields are set. Otherwise the
                    // first match is edited in place.
                    if (objDt.Rows.Count == 0)
                    {
                        blnAdd = true;
                        dr = objDt.NewRow();
                    }
                    else
                    {
                        dr = objDt.Rows[0];
                    }

                    // The name is written on updates too, where it already equals the matched
                    // value, so one code path serves both cases.
                    dr["strPropName"] = obj.PropName;
                    // An empty or null value is stored as a single space;
                    // SetDataRowtoOtherSettingsObject trims on reading, so it comes back as an
                    // empty string.
                    if (!string.IsNullOrEmpty(obj.PropValue))
                    {
                        dr["strPropValue"] = obj.PropValue;
                    }
                    else
                    {
                        dr["strPropValue"] = " ";
                    }
                

                    // Adding the row marks it Added, so Update issues an insert for it; an edited
                    // existing row is sent as an update.
                    if (blnAdd)
                    {
                        objDt.Rows.Add(dr);
                    }

                    dataAdapter.Update(objDt);

                    // The new key is read only for an insert, and only after Update, while still
                    // inside the using block that owns the connection.
                    if (blnAdd)
                    {
                        obj.ID = objDatabase.GetNewAutoId(connection);
                    }

                }

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
            }
        }

        /// <summary>
        /// Copies the three columns of a tblOtherSettings row, by position ID, name and value, into
        /// the given object. It trims the texts and turns DBNull into an empty string.
        /// </summary>
        private void SetDataRowtoOtherSettingsObject(DataRow objDataRow, cOtherSetting objOtherSettingPro)
        {
            if (!cCommonFunctions.LogAndCheck("SetDataRowtoOtherSettingsObject", "TCCommonCode.DBCode.cDBOperations", "", "")) return;
            try
            {
                // A null or non-numeric ID makes Convert.ToInt32 throw; the catch reports it, and
                // the object keeps its old values, with neither name nor value set.
                objOtherSettingPro.ID = Convert.ToInt32(objDataRow[0].ToString());

                if (objDataRow[1] != System.DBNull.Value)
                {
                    objOtherSettingPro.PropName = objDataRow[1].ToString().Trim();
                }
                else
                {
                    objOtherSettingPro.PropName = "";
                }
                if (objDataRow[2] != System.DBNull.Value)
                {
                    objOtherSettingPro.PropValue = objDataRow[2].ToString().Trim();
                }
                else
                {
                    objOtherSettingPro.PropValue = "";
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Returns the cost carrier stored in the first tblSettings row. An empty table gives Tag1,
        /// and a refused LogAndCheck or an OleDbException gives NoChoice.
        /// </summary>
        public TCStatic.enCostCarrier GetCostCarrier()
        {
            if (!cCommonFunctions.LogAndCheck("GetCostCarrier", "TCCommonCode.DBCode.cDBOperations", "", "")) return TCStatic.enCostCarrier.NoChoice;
            try
            {
                TCStatic.enCostCarrier enOut = TCStatic.enCostCarrier.Tag1;
                string strQuery = "";
                strQuery = "Select intCostCarrier from tblSettings";

                DataTable objDt = objDatabase.GetDataTable(strQuery);

                if (objDt != null)
                {
                    if (objDt.Rows.Count > 0)
                    {
                        // The stored integer is cast straight to the enum, so an integer with no
                        // named member still comes back as that raw value.
                        enOut = (TCStatic.enCostCarrier)Convert.ToInt32(objDt.Rows[0][0]);
                    }
                }
                return enOut;

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
                return TCStatic.enCostCarrier.NoChoice;
            }
        }

        /// <summary>
        /// Writes CostCarrier into tblSettings, treating the table as holding one settings row: the
        /// first row is updated, or one is added when the table is empty. Returns true once Update
        /// completes; an OleDbException gives false.
        /// </summary>
        public bool SetCostCarrier(TCStatic.enCostCarrier CostCarrier)
        {
            if (!cCommonFunctions.LogAndCheck("GetCostCarrier", "TCCommonCode.DBCode.cDBOperations", "", "")) return false;
            try
            {
                using (OleDbConnection connection = new OleDbConnection())
                {
                    connection.ConnectionString = TCStatic.objTCConInfo.StrConnectionDBPath;

                    OleDbDataAdapter dataAdapter = null;

                    string SelectCommand = "Select * from tblSettings";

                    DataTable objDt = objDatabase.GetAddUpdateDataTable(SelectCommand, ref dataAdapter, connection);

                    DataRow dr;
                    bool blnAdd = false;
                    if (objDt.Rows.Count == 0)
                    {
                        blnAdd = true;
                        dr = objDt.NewRow();
                    }
                    else
                    {
                        dr = objDt.Rows[0];
                    }

                    // The enum is stored as its integer value, the form GetCostCarrier casts back.
                    dr["intCostCarrier"] = Convert.ToInt32(CostCarrier);

                    if (blnAdd)
                    {
                        objDt.Rows.Add(dr);
                    }

                    dataAdapter.Update(objDt);
                    return true;
                }

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
                return false;
            }
        }

        /// <summary>
        /// Reads every tblMetaLists row into a cTagList, in whatever order the database returns
        /// them, since the query has no ORDER BY. A refused LogAndCheck or an OleDbException
        /// returns the list built so far, possibly empty, not null.
        /// </summary>
        public List<cTagList> GetTagList()
        {
            List<cTagList> objTagListCollection = new List<cTagList>();
            if (!cCommonFunctions.LogAndCheck("GetTagList", "TCCommonCode.DBCode.cDBOperations", "", "")) return objTagListCollection;
            try
            {
                string strQuery = "";
                strQuery = SelectQueryTagList(false);

                DataTable objDt = objDatabase.GetDataTable(strQuery);

                if (objDt != null)
                {

                    if (objDt.Rows.Count > 0)
                    {
                        for (int i = 0; i < objDt.Rows.Count; i++)
                        {
                            cTagList objTagList = new cTagList();
                            // Passing i+1 numbers the lists from 1, so the first row's list is
                            // named TCTags1 and the second TCTags2.
                            SetDataRowtoTagListObject(objDt.Rows[i], objTagList, i+1);
                            objTagListCollection.Add(objTagList);
                        }
                    }

                }
                return objTagListCollection;

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
                return objTagListCollection;
            }
        }

        /// <summary>
        /// Inserts or updates the tblMetaLists row whose strMetaListCaption equals obj.Caption; a
        /// new row's key is written back to obj.ID.
        /// </summary>
        public void AddEditTagList(ref cTagList obj)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditOtherSetting", "TCCommonCode.DBCode.cDBOperations", "", "")) return;
            try
            {
                using (OleDbConnection connection = new OleDbConnection())
                {
                    connection.ConnectionString = TCStatic.objTCConInfo.StrConnectionDBPath;

                    OleDbDataAdapter dataAdapter = null;

                    // The where keyword is already in place; the branch below appends only the
                    // caption comparison, with the N prefix for SQL Server.
                    string SelectCommand = "Select * from tblMetaLists where";

                    if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                    {
                        SelectCommand += " strMetaListCaption = N'" + cCommonFunctions.GetSafeDBInsertCommand(obj.Caption) + "'";
                    }
                    else
                    {
                        SelectCommand += " strMetaListCaption = '" + cCommonFunctions.GetSafeDBInsertCommand(obj.Caption) + "'";
                    }

                    DataTable objDt = objDatabase.GetAddUpdateDataTable(SelectCommand, ref dataAdapter, connection);

                    DataRow dr;
                    bool blnAdd = false;
                    if (objDt.Rows.Count == 0)
                    {
                        blnAdd = true;
                        dr = objDt.NewRow();
                    }
                    else
                    {
                        dr = objDt.Rows[0];
                    }

                    dr["strMetaListCaption"] = obj.Caption;
                    // Empty category and super-category captions are stored as a single space,
                    // which SetDataRowtoTagListObject trims back to an empty string.
                    if (!string.IsNullOrEmpty(obj.TagTypeCaption))
                    {
                        dr["strMetaListCategoryCaption"] = obj.TagTypeCaption;
                    }
                    else
                    {
                        dr["strMetaListCategoryCaption"] = " ";
                    }

                    if (!string.IsNullOrEmpty(obj.TagCategoryCaption))
                    {
                        dr["strMetaListSuperCategoryCaption"] = obj.TagCategoryCaption;
                    }
                    else
                    {
                        dr["strMetaListSuperCategoryCaption"] = " ";
                    }

                    if (blnAdd)
                    {
                        objDt.Rows.Add(dr);
                    }

                    dataAdapter.Update(objDt);

                    if (blnAdd)
                    {
                        obj.ID = objDatabase.GetNewAutoId(connection);
                    }

                }

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
            }
        }

        /// <summary>
        /// Writes the whole collection onto tblMetaLists by position: the nth list goes into the
        /// nth row of the table as loaded, surplus rows are blanked rather than deleted, and
        /// missing rows are appended. There is no LogAndCheck and no catch around loading or
        /// Update, so their exceptions reach the caller.
        /// </summary>
        public void SaveTagList(List<cTagList> TagCollection)
        {
            using (OleDbConnection connection = new OleDbConnection())
            {
                connection.ConnectionString = TCStatic.objTCConInfo.StrConnectionDBPath;
                OleDbDataAdapter dataAdapter = null;
                string SelectCommand = "Select * from tblMetaLists";
                // Without ORDER BY, row positions follow the database's return order, as with the
                // read query from SelectQueryTagList.
                DataTable objDt = objDatabase.GetAddUpdateDataTable(SelectCommand, ref dataAdapter, connection);
                int counter = 0;
                DataRow dr = null;
                bool blnAdd = false;

                // With 5 rows and 3 lists, rows 3 and 4 get empty captions and are saved at once,
                // before the loop below; the table's row count never shrinks here.
                if (objDt.Rows.Count > TagCollection.Count)
                {
                    for (int i = (TagCollection.Count); i < objDt.Rows.Count; i++)
                    {
                        dr = null;
                        // A failure setting one row's columns is ignored, so the remaining surplus
                        // rows are still cleared.
                        try
                        {
                            objDt.Rows[i]["strMetaListCaption"] = "";
                            objDt.Rows[i]["strMetaListCategoryCaption"] = "";
                            objDt.Rows[i]["strMetaListSuperCategoryCaption"] = "";
                        }
                        catch
                        {
                        }
                    }
                    dataAdapter.Update(objDt);
                }

                // With 2 rows and 3 lists, rows 0 and 1 are overwritten and a third row is
                // appended.
                foreach (cTagList obj in TagCollection)
                    {
                        dr = null;
                        // Rows[counter] throws when counter is past the end; the empty catch
                        // leaves dr null, which signals that a new row is needed.
                        try
                        {
                            dr = objDt.Rows[counter];
                        }
                        catch 
                        { }

                        if (dr == null)
                        {
                            dr = objDt.NewRow();
                            // blnAdd stays true for the rest of the loop; once one index is past
                            // the end, every later one is too, because an appended row raises
                            // Rows.Count by one just as counter rises by one.
                            blnAdd = true; 
                        }


                        // A list with an empty caption becomes blank columns in its existing row,
                        // or is skipped when it has no row, so an appended row always carries a
                        // caption.
                        if (!string.IsNullOrEmpty (obj.Caption))
                        {
                            dr["strMetaListCaption"] = obj.Caption;
                            dr["strMetaListCategoryCaption"] = obj.TagTypeCaption;
                            dr["strMetaListSuperCategoryCaption"] = obj.TagCategoryCaption;

                            if (blnAdd)
                            {
                                objDt.Rows.Add(dr);
                            }
                        }
                        else
                        {
                            try
                            {
                                objDt.Rows[counter]["strMetaListCaption"] = "";
                                objDt.Rows[counter]["strMetaListCategoryCaption"] = "";
                                objDt.Rows[counter]["strMetaListSuperCategoryCaption"] = "";
                            }
                            catch
                            {
                            }
                        }
                        counter++;
                    }
                    // One Update sends all edits and inserts made in the loop.
                    dataAdapter.Update(objDt);

            }

        }

        /// <summary>
        /// Deletes one tag from tblMeta{n}, where n is intTagCounter; for intTagCounter 2 and Tagid
        /// 7 the command is "delete from tblMeta2 where intMeta2ID = 7". Reports that use the tag
        /// are left as they are.
        /// </summary>
        public bool DeleteTagfromTagTable(long Tagid, int intTagCounter)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteTag", "TCCommonCode.DBCode.cDBOperations", "", "")) return false;
            try
            {

                bool blnRetVal = false;

                string strField = "intMeta" + intTagCounter + "ID";
                string strQuery = "delete from tblMeta" + intTagCounter + " where " + strField + " = " + Tagid;
                // The result is true only when ExecuteTCCommand gets 0 back from
                // objDatabase.ExecuteCommand.
                blnRetVal = ExecuteTCCommand(strQuery);

                return blnRetVal;

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
                return false;
            }
        }

        /// <summary>
        /// Deletes every tblReports row whose intMeta{n}ID column holds Tagid, so whole reports go,
        /// not just their tag reference; intTagCounter 3 and Tagid 12 remove each report with
        /// intMeta3ID = 12.
        /// </summary>
        public bool DeleteTagfromReport(long Tagid, int intTagCounter)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteTag", "TCCommonCode.DBCode.cDBOperations", "", "")) return false;
            try
            {

                bool blnRetVal = false;

                string strField = "intMeta" + intTagCounter + "ID";
                string strQuery = "delete from tblReports where " + strField + " = " + Tagid;
                blnRetVal = ExecuteTCCommand(strQuery);

                return blnRetVal;

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
                return false;
            }
        }


        /// <summary>
        /// Re-points reports from one tag to another in the same tag column; with intTagCounter 1,
        /// oldTagid 4 and NewTagId 9 the command is "Update tblReports set intMeta1ID = 9 where
        /// intMeta1ID = 4". The old tag's own row in tblMeta1 stays.
        /// </summary>
        public bool MoveTag(long oldTagid, long NewTagId, int intTagCounter)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteTag", "TCCommonCode.DBCode.cDBOperations", "", "")) return false;
            try
            {

                bool blnRetVal = false;

                string strField = "intMeta" + intTagCounter + "ID";
                string strQuery = "Update tblReports set " + strField + " = " + NewTagId + " where " + strField + " = " + oldTagid;
                blnRetVal = ExecuteTCCommand(strQuery);

                return blnRetVal;

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
                return false;
            }
        }

        /// <summary>
        /// Inserts or updates the tag named obj.Name in tblMeta{intTagCounter}, matching on
        /// strName; a new row's key is written back to obj.ID.
        /// </summary>
        public void AddEditTagEntry(ref cTag obj, int intTagCounter)
        {
            if (!cCommonFunctions.LogAndCheck ("AddEditOtherSetting", "TCCommonCode.DBCode.cDBOperations", "", "")) return;
            try
            {
                using (OleDbConnection connection = new OleDbConnection())
                {
                    connection.ConnectionString = TCStatic.objTCConInfo.StrConnectionDBPath;

                    OleDbDataAdapter dataAdapter = null;

                    string SelectCommand = "Select * from tblMeta" + intTagCounter;

                    if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                    {
                        SelectCommand += " where strName = N'" + cCommonFunctions.GetSafeDBInsertCommand(obj.Name) + "'";
                    }
                    else
                    {
                        SelectCommand += " where strName = '" + cCommonFunctions.GetSafeDBInsertCommand(obj.Name) + "'";
                    }

                    DataTable objDt = objDatabase.GetAddUpdateDataTable(SelectCommand, ref dataAdapter, connection);

                    DataRow dr;
                    bool blnAdd = false;
                    if (objDt.Rows.Count == 0)
                    {
                        blnAdd = true;
                        dr = objDt.NewRow();
                    }
                    else
                    {
                        dr = objDt.Rows[0];
                    }

                    // Name, type and category pass through TrimtoFirst255 before they are stored,
                    // and an empty type or category is stored as a single space.
                    dr["strName"] =cCommonFunctions.TrimtoFirst255(obj.Name);
                    if (!string.IsNullOrEmpty(obj.TagType))
                    {
                        dr["strCategory"] = cCommonFunctions.TrimtoFirst255(obj.TagType);
                    }
                    else
                    {
                        dr["strCategory"] = " ";
                    }

                    if (!string.IsNullOrEmpty(obj.TagCategory))
                    {
                        dr["strSuperCategory"] = cCommonFunctions.TrimtoFirst255(obj.TagCategory);
                    }
                    else
                    {
                        dr["strSuperCategory"] = " ";
                    }
                    // The rate is first assigned as a decimal; if the column rejects that, it is
                    // converted by GetCorrectDecimalValueForDB and assigned again. An exception
                    // from that second try is caught below only when it is an OleDbException.
                    try
                    {
                        dr["curRate"] = obj.decHourlyRate();
                    }
                    catch
                    {
                        dr["curRate"] = cCommonFunctions.GetCorrectDecimalValueForDB(obj.decHourlyRate());
                    }

                    // Enabled is written on every save, so an edit can switch an existing tag on
                    // or off.
                    dr["blnEnabled"] = obj.Enabled;
                    if (blnAdd)
                    {
                        objDt.Rows.Add(dr);
                    }

                    dataAdapter.Update(objDt);

                    if (blnAdd)
                    {
                        obj.ID = objDatabase.GetNewAutoId(connection);
                    }

                }

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
            }
        }

        /// <summary>
        /// Copies one tblMetaLists row into objTagList by position: ID, caption, type caption and
        /// super-category caption, each trimmed. The third argument is the one-based position used
        /// to build the list's Name.
        /// </summary>
        private void SetDataRowtoTagListObject(DataRow objDataRow, cTagList objTagList, int i)
        {
            if (!cCommonFunctions.LogAndCheck("SetDataRowtoTagListObject", "TCCommonCode.DBCode.cDBOperations", "", "")) return;
            try
            {
                objTagList.ID = Convert.ToInt32(objDataRow[0].ToString());

                // Only DBNull counts as missing: an empty caption, as SaveTagList writes for
                // blanked rows, still gets a Name and InUse set to true. A DBNull caption leaves
                // Name and InUse untouched.
                if (objDataRow[1] != System.DBNull.Value)
                {
                    objTagList.Name = "TCTags" + i;
                    objTagList.Caption = objDataRow[1].ToString().Trim();
                    objTagList.InUse = true;
                }
                else
                {
                    objTagList.Caption = "";
                }
                if (objDataRow[2] != System.DBNull.Value)
                {
                    objTagList.TagTypeCaption = objDataRow[2].ToString().Trim();
                }
                else
                {
                    objTagList.TagTypeCaption = "";
                }
                if (objDataRow[3] != System.DBNull.Value)
                {
                    objTagList.TagCategoryCaption = objDataRow[3].ToString().Trim();
                }
                else
                {
                    objTagList.TagCategoryCaption = "";
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Builds the tblMetaLists select, whose column order matches the positions
        /// SetDataRowtoTagListObject reads. IsTopone adds TOP 1, which without ORDER BY takes
        /// whichever row the database returns first.
        /// </summary>
        private string SelectQueryTagList(bool IsTopone)
        {
            if (!cCommonFunctions.LogAndCheck("SelectOtherSettingsCommand", "TCCommonCode.DBCode.cDBOperations", "", "")) return "";
            try
            {
                string strQuery = "";
                strQuery = "select  ";
                if (IsTopone)
                {
                    strQuery += "top 1 ";
                }
                strQuery += " intMetaListID,strMetaListCaption,strMetaListCategoryCaption,strMetaListSuperCategoryCaption";
                strQuery += " from tblMetaLists ";
                return strQuery;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                return "";
            }
        }

        /// <summary>
        /// Runs any query through objDatabase and returns its table; a refused LogAndCheck or an
        /// OleDbException gives null, so callers must check for null.
        /// </summary>
        public DataTable GetDataTable(string Query)
        {
            DataTable retVal = null;
            if (!cCommonFunctions.LogAndCheck("GetTagList", "TCCommonCode.DBCode.cDBOperations", "", "")) return retVal;
            try
            {
                retVal = objDatabase.GetDataTable(Query);
                return retVal;

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
                return retVal;
            }
        }

        /// <summary>
        /// Runs a statement through objDatabase.ExecuteCommand and maps its integer result to a
        /// bool: 0 gives true and any other number false. Every exception is reported and gives
        /// false.
        /// </summary>
        public bool ExecuteTCCommand(string strCommand){
        
            if (!cCommonFunctions.LogAndCheck("ExecuteTCCommand", "TCCommonCode.DBCode.cDBOperations", "", "")) return false;
            try {

                int returnVal = objDatabase.ExecuteCommand(strCommand);
                if (returnVal == 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex){
			    cErrorHandling objErrorHandling=new cErrorHandling(new System.Diagnostics.StackTrace(1,true),ex);
			    return false;
		    }
        }

        /// <summary>
        /// Inserts or updates a tblPersons row keyed by obj.ID; an ID with no row, such as 0 for a
        /// new person, inserts and writes the new key back to obj.ID.
        /// </summary>
        public void AddEditPersonEntry(ref cPerson obj)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditPersonEntries", "TCCommonCode.DBCode.cDBOperations", "", "")) return;
            try
            {
                using (OleDbConnection connection = new OleDbConnection())
                {
                    connection.ConnectionString = TCStatic.objTCConInfo.StrConnectionDBPath;

                    OleDbDataAdapter dataAdapter = null;

                    string strSelectCommand = "Select * from tblPersons where intPersonID = " + obj.ID;

                    DataTable objDt = objDatabase.GetAddUpdateDataTable(strSelectCommand, ref dataAdapter, connection);
                    DataRow dr;

                    bool blnAdd = false;

                    if (objDt.Rows.Count == 0)
                    {
                        blnAdd = true;
                        dr = objDt.NewRow();
                    }
                    else
                    {
                        dr = objDt.Rows[0];
                    }

                    // The name is stored as given; only the category passes through
                    // TrimtoFirst255, with a single space for an empty one.
                    dr["strPersonName"] = obj.Name;
                    // Same rate fallback as in AddEditTagEntry: a direct decimal first, then
                    // GetCorrectDecimalValueForDB if that assignment throws.
                    try
                    {
                        dr["curRate"] = obj.decHourlyRate();
                    }
                    catch
                    {
                        dr["curRate"] = cCommonFunctions.GetCorrectDecimalValueForDB(obj.decHourlyRate());
                    }
                    if (!string.IsNullOrEmpty(obj.Category))
                    {
                        dr["strPersonCategory"] = cCommonFunctions.TrimtoFirst255(obj.Category);
                    }
                    else
                    {
                        dr["strPersonCategory"] = " ";
                    }

                    if (blnAdd)
                    {
                        objDt.Rows.Add(dr);
                    }

                    dataAdapter.Update(objDt);

                    if (blnAdd)
                    {
                        obj.ID = objDatabase.GetNewAutoId(connection);
                    }

                }

            }
            catch (OleDbException dbex)
            {
                // OleDbExceptions with these two ErrorCode values are dropped without a report,
                // and every other OleDbException is reported. Either way the method returns
                // normally, and obj.ID is unchanged when the failure came before GetNewAutoId.
                if (dbex.ErrorCode != -2147217873 && dbex.ErrorCode != -2147467259)
                {
                    cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
                }
            }
        }
        /// <summary>
        /// Deletes the tblPersons row with this ID and returns ExecuteTCCommand's result; reports
        /// pointing at the person are not changed here.
        /// </summary>
        public bool DeletePersonEntry(long PersonID)
        {
            if (!cCommonFunctions.LogAndCheck("DeletePersonEntry", "TCCommonCode.DBCode.cDBOperations", "", "")) return false;
            try
            {

                bool blnRetVal = false;
               
                string strQuery = "delete from tblPersons where intPersonID = " + PersonID;
                blnRetVal = ExecuteTCCommand(strQuery);

                return blnRetVal;

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
                return false;
            }
        }

        /// <summary>
        /// Inserts or updates a tblEmails row keyed by obj.ID, storing the address and up to three
        /// tag IDs; a new row's key goes back to obj.ID.
        /// </summary>
        public
            void AddEditEmailMapping(ref cEmailsMapping obj)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditEmailMapping", "TCCommonCode.DBCode.cDBOperations", "", "")) return;
            try
            {
                using (OleDbConnection connection = new OleDbConnection())
                {
                    connection.ConnectionString = TCStatic.objTCConInfo.StrConnectionDBPath;

                    OleDbDataAdapter dataAdapter = null;

                    string strSelectCommand = "Select * from tblEmails where intEmailID = " + obj.ID;

                    DataTable objDt = objDatabase.GetAddUpdateDataTable(strSelectCommand, ref dataAdapter, connection);
                    DataRow dr;

                    bool blnAdd = false;

                    if (objDt.Rows.Count == 0)
                    {
                        blnAdd = true;
                        dr = objDt.NewRow();
                    }
                    else
                    {
                        dr = objDt.Rows[0];
                    }

                    dr["strEmail"] =cCommonFunctions.TrimtoFirst255( obj.Email);

                    // Each tag column is filled from the tag list at the same index: Tag1 from
                    // TagCollections[0], Tag2 from [1], Tag3 from [2]. A missing list or an empty
                    // tag name stores 0. The columns here are named intMeta1 to intMeta3, without
                    // the ID suffix used in tblReports.
                    if (TCStatic.objGlobalSettings.TagCollections.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(obj.Tag1))
                        {
                            dr["intMeta1"] = TCStatic.GetTagIDbyName(obj.Tag1, TCStatic.objGlobalSettings.TagCollections[0]);
                        }
                        else
                        {
                            dr["intMeta1"] = 0;
                        }
                    }
                    else
                    {
                        dr["intMeta1"] = 0;
                    }
                    if (TCStatic.objGlobalSettings.TagCollections.Count > 1)
                    {
                        if (!string.IsNullOrEmpty(obj.Tag2))
                        {
                            dr["intMeta2"] = TCStatic.GetTagIDbyName(obj.Tag2, TCStatic.objGlobalSettings.TagCollections[1]);
                        }
                        else
                        {
                            dr["intMeta2"] = 0;
                        }
                    }
                    else
                    {
                        dr["intMeta2"] = 0;
                    }
                    if (TCStatic.objGlobalSettings.TagCollections.Count > 2)
                    {
                        if (!string.IsNullOrEmpty(obj.Tag3))
                        {
                            dr["intMeta3"] = TCStatic.GetTagIDbyName(obj.Tag3, TCStatic.objGlobalSettings.TagCollections[2]);
                        }
                        else
                        {
                            dr["intMeta3"] = 0;
                        }
                    }
                    else
                    {
                        dr["intMeta3"] = 0;
                    }
                    if (blnAdd)
                    {
                        objDt.Rows.Add(dr);
                    }

                    dataAdapter.Update(objDt);

                    if (blnAdd)
                    {
                        obj.ID = objDatabase.GetNewAutoId(connection);
                    }
                }

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
            }
        }

        /// <summary>
        /// Deletes the tblEmails row with this ID and returns ExecuteTCCommand's result.
        /// </summary>
        public bool DeleteEmailMapping(long EmailID)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteEmailMapping", "TCCommonCode.DBCode.cDBOperations", "", "")) return false;
            try
            {

                bool blnRetVal = false;

                string strQuery = "delete from tblEmails where intEmailID = " + EmailID;
                blnRetVal = ExecuteTCCommand(strQuery);

                return blnRetVal;

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
                return false;
            }
        }

        /// <summary>
        /// Adds one reported appointment to tblReports with the given cost and person, then stores
        /// its expenses. Progress goes into obj.Posted: LNGMISSINGVALUE when a tag is missing,
        /// LNGOK after the report row is saved, and "Error!" with a message box on an
        /// OleDbException, including one raised by AddExpenses.
        /// </summary>
        public void AddReportingAPPEntry(ref cTCAppointment obj, decimal cost,long PersonID)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditReportingAPPEntry", "TCCommonCode.DBCode.cDBOperations", "", "")) return;
            try
            {
                using (OleDbConnection connection = new OleDbConnection())
                {
                    connection.ConnectionString = TCStatic.objTCConInfo.StrConnectionDBPath;

                    OleDbDataAdapter dataAdapter = null;

                    // Selecting intReportID 0 loads the table's columns, normally with no rows, so
                    // a new row is built; if a row with ID 0 exists, it is edited instead.
                    string strSelectCommand = "Select * from tblReports where intReportID = " + 0;

                    DataTable objDt = objDatabase.GetAddUpdateDataTable(strSelectCommand, ref dataAdapter, connection);
                    DataRow dr;

                    bool blnAdd = false;
                    if (objDt.Rows.Count == 0)
                    {
                        blnAdd = true;
                        dr = objDt.NewRow();
                    }
                    else
                    {
                        dr = objDt.Rows[0];
                    }

                    int counter = 0;
                    // Every entry of obj.Tags must be non-empty and have a non-null list at the
                    // same index in TagCollections; otherwise Posted becomes LNGMISSINGVALUE and
                    // the method returns before anything is written. A tag name its list does not
                    // know leaves that intMeta{n}ID column unassigned.
                    foreach (string Tag in obj.Tags)
                    {
                        if (!string.IsNullOrEmpty(Tag))
                        {
                            cTagList objTagList = TCStatic.objGlobalSettings.TagCollections[counter];

                            if (objTagList != null)
                            {
                                cTag objTag = objTagList.GetTagbyName(Tag);

                                if (objTag != null)
                                {
                                    // The column name comes from the position: the first tag goes
                                    // to intMeta1ID, the second to intMeta2ID, and so on.
                                    dr["intMeta" + (counter + 1) + "ID"] = objTag.ID;
                                }
                            }
                            else
                            {
                                obj.Posted = TCStatic.objLang.LNGMISSINGVALUE;
                                
                                return;
                            }
                        }
                        else
                        {
                            obj.Posted = TCStatic.objLang.LNGMISSINGVALUE;
                            return;
                        }

                        counter++;
                    }

                    // Cost uses the same fallback as the rate columns: direct assignment first,
                    // GetCorrectDecimalValueForDB if that throws.
                    try
                    {
                        dr["curCost"] = cost;
                    }
                    catch
                    {
                        dr["curCost"] = cCommonFunctions.GetCorrectDecimalValueForDB(cost);
                    }
                    

                    // numHours takes getDecimalDuration, the same decimal hours that
                    // GetReportedAppointments later multiplies by rates.
                    dr["numHours"] = obj.getDecimalDuration();

                    dr["dtmDate"] = obj.Start;
                    if (!string.IsNullOrEmpty(obj.Subject))
                    {
                        dr["strSubject"] = cCommonFunctions.TrimtoFirst255(obj.Subject);
                    }
                    else
                    {
                        dr["strSubject"] = "";
                    }
                    // Month and weekday names are stored as text in the current culture; DayNames
                    // is indexed by DayOfWeek, where Sunday is 0, so a Monday start stores the
                    // culture's name at index 1.
                    dr["strMonthName"] = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(obj.Start.Month);
                    dr["strWeekdayName"] = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DayNames[Convert.ToInt32(obj.Start.DayOfWeek)];
                    // An empty body is stored as a single space here, while an empty subject or
                    // location is stored as an empty string.
                    if (!string.IsNullOrEmpty(obj.Body))
                    {
                        dr["strBody"] = obj.Body;
                    }
                    else
                    {
                        dr["strBody"] = " ";
                    }
                    if (!string.IsNullOrEmpty(obj.Location))
                    {
                        dr["strLocation"] = cCommonFunctions.TrimtoFirst255(obj.Location);
                    }
                    else
                    {
                        dr["strLocation"] = "";
                    }

                    dr["intPersonID"] = PersonID;

                    // dteReported records when the row was written, not when the appointment
                    // starts.
                    dr["dteReported"] = DateTime.Now;

                    if (blnAdd)
                    {
                        objDt.Rows.Add(dr);
                    }

                    dataAdapter.Update(objDt);

                    // Posted becomes LNGOK once the report row is saved, before the new ID is read
                    // and expenses are added; an OleDbException in those later steps replaces it
                    // with "Error!".
                    obj.Posted = TCStatic.objLang.LNGOK;

                    if (blnAdd)
                    {
                        obj.ID = objDatabase.GetNewAutoId(connection);
                    }

                    // Runs after GetNewAutoId so that obj.ID holds the new report's key, which
                    // AddExpenses writes into tblExpenses.
                    AddExpenses(obj.ID, obj);

                }

            }
            catch (OleDbException dbex)
            {
                obj.Posted = "Error!";
                MessageBox.Show(dbex.Message);
            }
        }

        /// <summary>
        /// Adds one tblExpenses row holding five expense labels for the report in obj.ID, and does
        /// nothing when obj.objExpenses is null. It has no catch, so failures go to the caller.
        /// </summary>
        private void AddExpenses(long reportId, cTCAppointment obj)
        {
            if (obj.objExpenses == null) return;
            using (OleDbConnection connection = new OleDbConnection())
            {
                connection.ConnectionString = TCStatic.objTCConInfo.StrConnectionDBPath;

                OleDbDataAdapter dataAdapter = null;

                // As in AddReportingAPPEntry, selecting ID 0 loads the schema and normally no
                // rows, so a new row is built.
                string strSelectCommand = "Select * from tblExpenses where intExpenseID = " +0 ;

                DataTable objDt = objDatabase.GetAddUpdateDataTable(strSelectCommand, ref dataAdapter, connection);
                DataRow dr;

                bool blnAdd = false;
                if (objDt.Rows.Count == 0)
                {
                    blnAdd = true;
                    dr = objDt.NewRow();
                }
                else
                {
                    dr = objDt.Rows[0];
                }

                // The report link is read from obj.ID, which AddReportingAPPEntry sets to the
                // inserted report's key before calling here.
                dr["intReportID"] = obj.ID;

                // Each of the five values is cut by TrimtoFirst255, and an empty value is stored
                // as an empty string.
                if (!string.IsNullOrEmpty(obj.objExpenses.ExpenseValue1))
                {
                    dr["ExpLabel1"] = cCommonFunctions.TrimtoFirst255(obj.objExpenses.ExpenseValue1);
                }
                else
                {
                    dr["ExpLabel1"] = "";
                }
                if (!string.IsNullOrEmpty(obj.objExpenses.ExpenseValue2))
                {
                    dr["ExpLabel2"] = cCommonFunctions.TrimtoFirst255(obj.objExpenses.ExpenseValue2);
                }
                else
                {
                    dr["ExpLabel2"] = "";
                }
                if (!string.IsNullOrEmpty(obj.objExpenses.ExpenseValue3))
                {
                    dr["ExpLabel3"] = cCommonFunctions.TrimtoFirst255(obj.objExpenses.ExpenseValue3);
                }
                else
                {
                    dr["ExpLabel3"] = "";
                }
                if (!string.IsNullOrEmpty(obj.objExpenses.ExpenseValue4))
                {
                    dr["ExpLabel4"] = cCommonFunctions.TrimtoFirst255(obj.objExpenses.ExpenseValue4);
                }
                else
                {
                    dr["ExpLabel4"] = "";
                }
                if (!string.IsNullOrEmpty(obj.objExpenses.ExpenseValue5))
                {
                    dr["ExpLabel5"] = cCommonFunctions.TrimtoFirst255(obj.objExpenses.ExpenseValue5);
                }
                else
                {
                    dr["ExpLabel5"] = "";
                }

                if (blnAdd)
                {
                    objDt.Rows.Add(dr);
                }

                dataAdapter.Update(objDt);

            }

        }

        /// <summary>
        /// Adds a planned appointment to tblPlanning with the same tag checks and fields as
        /// AddReportingAPPEntry. A new row is always inserted, and no expenses are stored. On any
        /// exception obj.Posted becomes "Error!" without a report; on success Posted is left
        /// unchanged.
        /// </summary>
        public void AddEditPlanningAPPEntry(ref cTCAppointment obj, decimal cost,long PersonID)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditReportingAPPEntry", "TCCommonCode.DBCode.cDBOperations", "", "")) return;
            try
            {
                using (OleDbConnection connection = new OleDbConnection())
                {
                    connection.ConnectionString = TCStatic.objTCConInfo.StrConnectionDBPath;

                    OleDbDataAdapter dataAdapter = null;

                    string strSelectCommand = "Select * from tblPlanning where intReportID = " +0;

                    DataTable objDt = objDatabase.GetAddUpdateDataTable(strSelectCommand, ref dataAdapter, connection);
                    DataRow dr;

                    bool blnAdd = false;
                    // blnAdd is always true here, so the new row is always added and its key
                    // always read back into obj.ID.
                    blnAdd = true;
                    dr = objDt.NewRow();

                    int counter = 0;
                    foreach (string Tag in obj.Tags)
                    {
                        if (!string.IsNullOrEmpty(Tag))
                        {
                            cTagList objTagList = TCStatic.objGlobalSettings.TagCollections[counter];

                            if (objTagList != null)
                            {
                                cTag objTag = objTagList.GetTagbyName(Tag);

                                if (objTag != null)
                                {
                                    dr["intMeta" + (counter + 1) + "ID"] = objTag.ID;
                                }
                            }
                            else
                            {
                                obj.Posted = TCStatic.objLang.LNGMISSINGVALUE;
                                return;
                            }
                        }
                        else
                        {
                            obj.Posted = TCStatic.objLang.LNGMISSINGVALUE;
                            return;
                        }

                        counter++;
                    }

                    try
                    {
                        dr["curCost"] = cost;
                    }
                    catch
                    {
                        dr["curCost"] = cCommonFunctions.GetCorrectDecimalValueForDB(cost);
                    }
                    

                    dr["numHours"] = obj.getDecimalDuration();

                    dr["dtmDate"] = obj.Start;
                    if (!string.IsNullOrEmpty(obj.Subject))
                    {
                        dr["strSubject"] = cCommonFunctions.TrimtoFirst255(obj.Subject);
                    }
                    else
                    {
                        dr["strSubject"] = "";
                    }
                    dr["strMonthName"] = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(obj.Start.Month);
                    // Unlike tblReports, the weekday is stored as the DayOfWeek enum name, which
                    // does not depend on the culture, while the month name still does.
                    dr["strWeekdayName"] = obj.Start.DayOfWeek.ToString();
                    if (!string.IsNullOrEmpty(obj.Body))
                    {
                        dr["strBody"] = obj.Body;
                    }
                    else
                    {
                        // An empty body is stored as an empty string here, not as a single space.
                        dr["strBody"] = "";
                    }
                    if (!string.IsNullOrEmpty(obj.Location))
                    {
                        dr["strLocation"] = cCommonFunctions.TrimtoFirst255(obj.Location);
                    }
                    else
                    {
                        dr["strLocation"] = "";
                    }

                    dr["intPersonID"] = PersonID;

                    dr["dteReported"] = DateTime.Now;

                    if (blnAdd)
                    {
                        objDt.Rows.Add(dr);
                    }

                    dataAdapter.Update(objDt);

                    if (blnAdd)
                    {
                        obj.ID = objDatabase.GetNewAutoId(connection);
                    }

                }

            }
            catch
            {
                obj.Posted = "Error!";
            }
        }

        /// <summary>
        /// Returns true when tblReports has at least one row; an empty table, a null result, a
        /// refused LogAndCheck or an OleDbException give false.
        /// </summary>
        public bool CheckAPPExist()
        {
            if (!cCommonFunctions.LogAndCheck("CheckTikcetExist", "TCCommonCode.DBCode.cDBOperations", "", "")) return false;
            try
            {
                string strQuery = "Select top 1 * from tblReports";

                DataTable objDt = objDatabase.GetDataTable(strQuery);

                if (objDt != null)
                {
                    if (objDt.Rows.Count > 0)
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;

            }
            catch (OleDbException dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
                return false;
            }
        }


        /// <summary>
        /// Makes sure tblOtherSettings has a primary key: when HasPrimarykey reports none,
        /// AlterPrimaryKey is asked to make intSettingID the key. Exceptions are reported, not
        /// rethrown.
        /// </summary>
        public void HasPrimaryKey()
        {
            if (!cCommonFunctions.LogAndCheck("HasPrimaryKey", "TCCommonCode.DBCode.cDBOperations", "", "")) return;
            try
            {
                bool DoesTblOtherSettingsHasPrimaryKey = objDatabase.HasPrimarykey("tblOtherSettings");
                if (!DoesTblOtherSettingsHasPrimaryKey)
                {
                    // The message passed along is the language text with each <BR> turned into a
                    // line break and [APP] into the product name, so a text "A<BR>B" becomes A and
                    // B on two lines.
                    string exceptionMessage = TCStatic.objLang.LNGSQLUPGRADEDBPERMISSION.Replace("<BR>", Environment.NewLine).Replace("[APP]", cCommonFunctions.ProductName);
                    objDatabase.AlterPrimaryKey("tblOtherSettings", "intSettingID", exceptionMessage );
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Returns the number of tblReports rows from a COUNT query; a refused LogAndCheck, an
        /// empty result or any exception gives 0.
        /// </summary>
        public long GetReportedAppCount()
        {
            if (!cCommonFunctions.LogAndCheck("GetReportedAppCount", "TCCommonCode.DBCode.cDBOperations", "", "")) return 0;
            try
            {
                string strQuery = "Select count(intReportID) from tblReports";

                DataTable objDt = objDatabase.GetDataTable(strQuery);

                if (objDt != null)
                {
                    if (objDt.Rows.Count > 0)
                    {
                        return Convert.ToInt64( objDt.Rows[0].ItemArray[0]);

                    }

                }
                return 0;

            }
            catch (Exception  dbex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), dbex);
                return 0;
            }
        }

        /// <summary>
        /// Reads one page of reported appointments, at most FractionValue rows with intReportID
        /// above ReportID, and turns each into a cTCAppointment with tag names, a category string
        /// and a computed cost. lstID receives the last row's intReportID, the page's highest, to
        /// pass back as ReportID; when no row comes back it stays 0, which would start again from
        /// the first report. An empty page gives an empty list.
        /// </summary>
        public List<cTCAppointment> GetReportedAppointments(long ReportID,int FractionValue, out long lstID)
        {
            lstID = 0;
            if (!cCommonFunctions.LogAndCheck("GetReportedAppointments", "TCCommonCode.DBCode.cDBOperations", "", "")) return null;
            try
            {
                List<cTCAppointment> objTicketCollection = new List<cTCAppointment>();
                string strQuery = "";

                strQuery = SelectReportedAppCommand(ReportID, FractionValue);

                DataTable objDt = objDatabase.GetDataTable(strQuery);

                if (objDt != null)
                {

                    if (objDt.Rows.Count > 0)
                    {
                        for (int i = 0; i < objDt.Rows.Count; i++)
                        {
                            cTCAppointment objTicket = new cTCAppointment();
                            // Overwritten on every row, so after the loop it holds the ID of the
                            // last row read.
                            lstID = Convert.ToInt64(objDt.Rows[i].ItemArray[0]);
                            objTicket.Body = objDt.Rows[i].ItemArray[12].ToString();
                            // Duration receives the numHours value as text.
                            objTicket.Duration = objDt.Rows[i].ItemArray[1].ToString();
                            objTicket.Subject = objDt.Rows[i].ItemArray[12].ToString();
                            objTicket.Start = Convert.ToDateTime(objDt.Rows[i].ItemArray[5]);
                            // Subject ends up as strSubject from index 2, and Body holds strBody
                            // from index 12.
                            objTicket.Subject=objDt.Rows[i].ItemArray[2].ToString();
                            // A null or empty dteReported is replaced by the current time, so such
                            // rows show when they were read.
                            if(objDt.Rows[i].ItemArray[7]==System.DBNull.Value||string.IsNullOrEmpty(objDt.Rows[i].ItemArray[7].ToString()))
                            {
                                objTicket.ReportedDate = DateTime.Now;
                            }
                            else
                            {
                                objTicket.ReportedDate = Convert.ToDateTime(objDt.Rows[i].ItemArray[7].ToString());
                            }
                            // strPersonName from the joined tblPersons row becomes UserName.
                            string personName = objDt.Rows[i].ItemArray[14].ToString();
                            objTicket.UserName = personName;
                            // blnNonFirst records whether Categories already holds a name, so
                            // commas go only between names: tags in the first and third columns
                            // give "A,C".
                            bool blnNonFirst = false;
                            // Tags holds one slot per configured tag list, and a slot is filled
                            // only when its column has a value; an empty column leaves its slot
                            // empty, so each tag stays in the slot of its own list.
                            string[] Tags=new string [TCStatic.objGlobalSettings.TagCollections.Count];
                            // Index 9 is intMeta1ID, resolved against TagCollections[0]; the next
                            // two blocks do the same for index 10 with [1] and index 11 with [2].
                            // A filled column needs its list to exist: with fewer lists than
                            // filled columns, the indexing into TagCollections or Tags throws and
                            // the whole call returns null.
                            if (objDt.Rows[i].ItemArray[9] != System.DBNull.Value && !string.IsNullOrEmpty( objDt.Rows[i].ItemArray[9].ToString ()) )
                            {
                                 string tagName="";
                                // Each tag column's name is looked up in its own tag collection.
                                // An ID found in no tag there gives an empty name, which is still
                                // stored in Tags.
                                foreach (cTag objTag in TCStatic.objGlobalSettings.TagCollections[0].Tags)
                                {
                                    // Convert.ToInt32 runs for each tag compared, and the loop
                                    // stops at the first ID match.
                                    if (objTag.ID == Convert.ToInt32(objDt.Rows[i].ItemArray[9]))
                                    {
                                        tagName = objTag.Name;
                                        break;
                                    }
                                }
                                objTicket.Categories += tagName;
                                Tags[0] = tagName;
                                blnNonFirst = true;
                            }
                          
                            if (objDt.Rows[i].ItemArray[10] != System.DBNull.Value && !string.IsNullOrEmpty(objDt.Rows[i].ItemArray[10].ToString()))
                            {
                            
                                if (blnNonFirst)
                                {
                                    objTicket.Categories += ",";
                                }
                                else
                                {
                                    blnNonFirst = true;
                                }

                                string tagName = "";
                                foreach (cTag objTag in TCStatic.objGlobalSettings.TagCollections[1].Tags)
                                {
                                    if (objTag.ID == Convert.ToInt32(objDt.Rows[i].ItemArray[10]))
                                    {
                                        tagName = objTag.Name;
                                        break;
                                    }
                                }
                                Tags[1] = tagName;
                                objTicket.Categories += tagName;
                            }
                            if (objDt.Rows[i].ItemArray[11] != System.DBNull.Value && !string.IsNullOrEmpty(objDt.Rows[i].ItemArray[11].ToString()))
                            {
                                if (blnNonFirst)
                                {
                                    objTicket.Categories += ",";
                                }
                                string tagName = "";
                                foreach (cTag objTag in TCStatic.objGlobalSettings.TagCollections[2].Tags)
                                {
                                    if (objTag.ID == Convert.ToInt32(objDt.Rows[i].ItemArray[11]))
                                    {
                                        tagName = objTag.Name;
                                        break;
                                    }
                                }
                                Tags[2] =tagName;
                                objTicket.Categories += tagName;
                            }
                            objTicket.Tags = Tags;
                            // Cost starts at 0 and stays 0 when no branch below sets it, for
                            // example with CostCarrier NoChoice or a tag the cost-carrier list
                            // does not know.
                            decimal Cost=new decimal ();
                            cPerson objCurrentReporter;

                            // The person whose rate may apply is found by the name in the row;
                            // rows without a name fall back to cCommonFunctions.CurrentUser.
                            if (!string.IsNullOrEmpty(objDt.Rows[i].ItemArray[14].ToString()))
                            {
                                    objCurrentReporter = TCStatic.objGlobalSettings.Reporters.GetPersonObject(objDt.Rows[i].ItemArray[14].ToString ());
                            }
                            else
                            {
                                    objCurrentReporter = TCStatic.objGlobalSettings.Reporters.GetPersonObject(cCommonFunctions.CurrentUser);
                            }

                            // With a person cost carrier the hours are priced, unrounded, at the
                            // reporter's rate when the AdminSpecifiedPersonalRate setting is
                            // non-zero, otherwise at the local personal rate; a rate of 40 and a
                            // duration of 1.5 give 60.
                            if (TCStatic.objGlobalSettings.CostCarrier == TCStatic.enCostCarrier.Person)
                            {
                                if (TCStatic.objGlobalSettings.objOtherSettings.GetValue("AdminSpecifiedPersonalRate", TCStatic.PropertyDataType.dtInteger) != 0)
                                {
                                    Cost = objCurrentReporter.decHourlyRate()*objTicket.getDecimalDuration();
                                }
                                else
                                {
                                    Cost = TCStatic.objPersonalSettings.decPersonalRate()*objTicket.getDecimalDuration();
                                }

                            }
                            else if (TCStatic.objGlobalSettings.CostCarrier != TCStatic.enCostCarrier.NoChoice)
                            {
                                // The enum's integer value minus 2 is the index of the tag list
                                // that carries the rate, used both in TagCollections and in the
                                // ticket's Tags; a value of 2 gives index 0, the first list.
                                int CCint = Convert.ToInt32(TCStatic.objGlobalSettings.CostCarrier);
                                CCint -= 2;
                                cTagList objCCTagList = TCStatic.objGlobalSettings.TagCollections[CCint];
                                if (objCCTagList != null)
                                {
                                    cTag objCCTag = objCCTagList.GetTagbyName(objTicket.Tags[CCint]);
                                    if (objCCTag != null)
                                    {
                                        // The tag's rate times the hours is rounded to two
                                        // decimals; Math.Round on a decimal rounds a midpoint to
                                        // the even digit, so 10.555 becomes 10.56 and 10.545
                                        // becomes 10.54.
                                        Cost = Math.Round(objCCTag.decHourlyRate() * objTicket.getDecimalDuration(), 2);
                                    }
                                }
                            }
                            // Cost is stored as text formatted by the current culture.
                            objTicket.Cost = Cost.ToString();

                            objTicketCollection.Add(objTicket);
                        }
                    }
                }
                return objTicketCollection;

            }
            catch (Exception ex)
            {
                // Any failure, whether in the query or in a single row, drops the whole page and
                // returns null; lstID keeps the ID of the last row reached before the failure.
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                return null;
            }
        }
    }
}
