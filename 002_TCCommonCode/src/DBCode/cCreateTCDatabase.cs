/*
 * Builds the TimeCard database schemas in three ways: an Access file with linked tables, a
 * separate Access file holding one flattened report table, or an SQL Server database created from
 * an embedded script. CreateAccessDatabase creates one cCreateAccessDataBase builder and the file,
 * then passes the builder to each private table method in a fixed order before destroying it. The
 * builder is the shared state here. CreateColumn and CreatePrimaryAutoIncrementKey take no table
 * name, so each call acts on the table most recently passed to CreateTable. Column captions come
 * from TCStatic.objLang, so labels follow the active language while column names stay fixed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using bs365;
using System.Diagnostics;
using System.Windows.Forms;


namespace TCCommonCode.DBCode
{
    /// <summary>
    /// Holds no fields; every method works only through the builder or data layer it creates or is
    /// given.
    /// </summary>
    public class cCreateTCDatabase
    {
        /// <summary>
        /// Returns false when LogAndCheck refuses the call or when an exception reaches the catch
        /// below; otherwise it returns true once every table step has run.
        /// </summary>
        public bool CreateAccessDatabase(string DatabasePath)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("CreateAccessDatabase", MethodInfo.GetCurrentMethod().ReflectedType.FullName)) return false;
            try
            {
                // The builder and file must exist first, because every later step adds to the
                // database set up by this call.
                cCreateAccessDataBase objCreateDb = new cCreateAccessDataBase();
                objCreateDb.CreateAccessDataBase(DatabasePath);
                // Order matters here: tblReports gets foreign keys to tblMeta1..3 and tblPersons,
                // so CreateTagTables and CreatetblPersons must run before CreatetblReports.
                CreateTagTables(objCreateDb);
                CreatetblPersons(objCreateDb);
                // CreatetblReports and CreatetblPlanning catch their own exceptions and may return
                // early on LogAndCheck. A failure in either of them therefore does not make this
                // method return false; only exceptions from the other steps reach the catch below.
                CreatetblReports(objCreateDb);
                CreatetblSettings(objCreateDb);
                CreatetblOtherSettings(objCreateDb);
                CreatetblMetaLists(objCreateDb);
                CreatetblExpenses(objCreateDb);
                CreatetblEmails(objCreateDb);
                CreatetblPlanning(objCreateDb);
                objCreateDb.DestroyDBObject();
                // Dropping the reference and forcing a collection lets the runtime reclaim the
                // builder right away rather than at some later collection.
                objCreateDb = null;
                GC.Collect();
                return true;
            }
            catch (Exception err)
            {
                // StackTrace(1, true) skips the current frame and requests file and line data, so
                // the captured trace starts at the caller.
                cErrorHandling Errors = new cErrorHandling(new StackTrace(1, true), err, false);
                return false;
            }
        }

        /// <summary>
        /// Builds the main report table, with one row per entry holding hours, subject, dates, cost
        /// and a person key. For i = 2 the loop creates column intMeta2ID and key ForMeta2Reports,
        /// which links tblReports.intMeta2ID to tblMeta2.intMeta2ID. If LogAndCheck refuses, the
        /// method returns silently, and any exception is handed to cErrorHandling and swallowed.
        /// </summary>
        private void CreatetblReports(cCreateAccessDataBase objCreateDb)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("CreatetblReports", MethodInfo.GetCurrentMethod().ReflectedType.FullName)) return;
            try
            {
                objCreateDb.CreateTable("tblReports");
                objCreateDb.CreatePrimaryAutoIncrementKey("intReportID", TCStatic.objLang.LNGREPORT + " ID", "intReportID");
                objCreateDb.CreateColumn("numHours", TCStatic.objLang.LNGHOURS, cCommonFunctions.MSAccessDatabaseType.dbSingle, 0, true);
                objCreateDb.CreateColumn("strSubject", TCStatic.objLang.LNGSUBJECT, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                objCreateDb.CreateColumn("strMonthName", TCStatic.objLang.LNGMONTH, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                objCreateDb.CreateColumn("strWeekdayName", TCStatic.objLang.LNGDAY, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                objCreateDb.CreateColumn("dtmDate", TCStatic.objLang.LNGDATE, cCommonFunctions.MSAccessDatabaseType.dbDate, 0, true);
                objCreateDb.CreateColumn("curCost", TCStatic.objLang.LNGRATE, cCommonFunctions.MSAccessDatabaseType.dbCurrency, 0, true);
                objCreateDb.CreateColumn("dteReported", TCStatic.objLang.LNGREPORTDATE, cCommonFunctions.MSAccessDatabaseType.dbDate, 0, true);
                objCreateDb.CreateColumn("intPersonID", TCStatic.objLang.LNGNAME + " ID", cCommonFunctions.MSAccessDatabaseType.dbLong, 0, true);
                for (int i = 1; i <= 3; i++)
                {
                    objCreateDb.CreateColumn("intMeta" + i + "ID", "Meta " + i + " ID", cCommonFunctions.MSAccessDatabaseType.dbLong, 0, true);
                    objCreateDb.CreateForeignKey("ForMeta" + i + "Reports", "tblReports", "tblMeta" + i, "intMeta" + i + "ID", "intMeta" + i + "ID");
                }
               
                objCreateDb.CreateForeignKey("PersonReports", "tblReports", "tblPersons", "intPersonID", "intPersonID");
                objCreateDb.CreateColumn("strBody", "Body", cCommonFunctions.MSAccessDatabaseType.dbMemo, 0, true);
                objCreateDb.CreateColumn("strLocation", "Location", cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                
            }
            catch (Exception err)
            {
                cErrorHandling Errors = new cErrorHandling(new StackTrace(1, true), err, false);
            }
        }

        /// <summary>
        /// Builds a separate Access file with a single flattened tblReports for the SP variant.
        /// Person and meta values are stored as text instead of IDs, and no lookup tables or
        /// foreign keys are created. Nothing happens when a file already exists at DatabasePath, so
        /// an existing file is never rebuilt or altered.
        /// </summary>
        public void CreateSPtblReports(string DatabasePath)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("CreatetblReports", MethodInfo.GetCurrentMethod().ReflectedType.FullName)) return;
            try
            {
                if (!File.Exists(DatabasePath))
                {
                    cCreateAccessDataBase objCreateDb = new cCreateAccessDataBase();
                    objCreateDb.CreateAccessDataBase(DatabasePath);

                    objCreateDb.CreateTable("tblReports");
                    objCreateDb.CreatePrimaryAutoIncrementKey("intReportID", TCStatic.objLang.LNGREPORT + " ID", "intReportID");
                    objCreateDb.CreateColumn("numHours", TCStatic.objLang.LNGHOURS, cCommonFunctions.MSAccessDatabaseType.dbSingle, 0, true);
                    objCreateDb.CreateColumn("strSubject", TCStatic.objLang.LNGSUBJECT, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                    objCreateDb.CreateColumn("strMonthName", TCStatic.objLang.LNGMONTH, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                    objCreateDb.CreateColumn("strWeekdayName", TCStatic.objLang.LNGDAY, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                    objCreateDb.CreateColumn("dtmDate", TCStatic.objLang.LNGDATE, cCommonFunctions.MSAccessDatabaseType.dbDate, 0, true);
                    objCreateDb.CreateColumn("curCost", TCStatic.objLang.LNGRATE, cCommonFunctions.MSAccessDatabaseType.dbCurrency, 0, true);
                    objCreateDb.CreateColumn("dteReported", TCStatic.objLang.LNGREPORTDATE, cCommonFunctions.MSAccessDatabaseType.dbDate, 0, true);
                    // Unlike the linked schema, this table keeps the person as a text name, even
                    // though its caption still ends in ID.
                    objCreateDb.CreateColumn("strPersonName", TCStatic.objLang.LNGNAME + " ID", cCommonFunctions.MSAccessDatabaseType.dbText, 0, true);
                    
                    // For i = 1 this loop adds intMeta1strName, intMeta1strCategory and
                    // intMeta1strSuperCategory, which copy the three text fields of a tblMeta row
                    // into the report row itself.
                    for (int i = 1; i <= 3; i++)
                    {
                        objCreateDb.CreateColumn("intMeta" + i + "strName", "Meta " + i+" strName", cCommonFunctions.MSAccessDatabaseType.dbText, 0, true);
                        objCreateDb.CreateColumn("intMeta" + i + "strCategory", "Meta " + i + " strCategory", cCommonFunctions.MSAccessDatabaseType.dbText, 0, true);
                        objCreateDb.CreateColumn("intMeta" + i + "strSuperCategory", "Meta " + i + " strSuperCategory", cCommonFunctions.MSAccessDatabaseType.dbText, 0, true);
                    }

                    objCreateDb.CreateColumn("strBody", "Body", cCommonFunctions.MSAccessDatabaseType.dbMemo, 0, true);
                    objCreateDb.CreateColumn("strLocation", "Location", cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                    // TCSPID and the five ExpLabel columns have no counterpart in the linked
                    // tblReports; in the linked schema the ExpLabel columns are in tblExpenses
                    // instead.
                    objCreateDb.CreateColumn("TCSPID", "TCSPID", cCommonFunctions.MSAccessDatabaseType.dbLong, 0, true);
                    for (int i = 1; i <= 5; i++)
                    {
                        objCreateDb.CreateColumn("ExpLabel" + i, "ExpLabel" + i, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                    }
                    objCreateDb.DestroyDBObject();
                }
            }
            catch (Exception err)
            {
                cErrorHandling Errors = new cErrorHandling(new StackTrace(1, true), err, false);
            }
        }
        

        /// <summary>
        /// Creates tblMeta1, tblMeta2 and tblMeta3 with identical layouts; only the table and key
        /// names change with i. Each key column name, such as intMeta3ID, is the same name
        /// tblReports uses for its foreign keys, so the two naming patterns must stay in step. This
        /// method has no try block, so an exception here propagates to CreateAccessDatabase and
        /// makes it return false.
        /// </summary>
        private void CreateTagTables(cCreateAccessDataBase objCreateDb)
        {
            for (int i = 1; i <= 3; i++)
            {
                objCreateDb.CreateTable("tblMeta" + i);
                objCreateDb.CreatePrimaryAutoIncrementKey("intMeta" + i + "ID", "Meta " + i + " ID", "intMeta" + i + "ID");
                objCreateDb.CreateColumn("strName", TCStatic.objLang.LNGNAME, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                objCreateDb.CreateColumn("strCategory", TCStatic.objLang.LNGCATEGORY, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                objCreateDb.CreateColumn("strSuperCategory", TCStatic.objLang.LNGSUPERCATEGORY, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                objCreateDb.CreateColumn("curRate", TCStatic.objLang.LNGRATE, cCommonFunctions.MSAccessDatabaseType.dbCurrency, 0, true);
                objCreateDb.CreateColumn("blnEnabled", TCStatic.objLang.LNGENABLED, cCommonFunctions.MSAccessDatabaseType.dbBoolean, 0, false);
            }
        }

        

        /// <summary>
        /// Person lookup table whose intPersonID key is the target of the PersonReports foreign
        /// key. It has no try block, so an exception propagates to CreateAccessDatabase.
        /// </summary>
        private void CreatetblPersons(cCreateAccessDataBase objCreateDb)
        {
            objCreateDb.CreateTable("tblPersons");
            objCreateDb.CreatePrimaryAutoIncrementKey("intPersonID", TCStatic.objLang.LNGNAME + " ID", "intPersonID");
            objCreateDb.CreateColumn("strPersonName", TCStatic.objLang.LNGNAME, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
            objCreateDb.CreateColumn("curRate", TCStatic.objLang.LNGRATE, cCommonFunctions.MSAccessDatabaseType.dbCurrency, 0, true);
            objCreateDb.CreateColumn("strPersonCategory", TCStatic.objLang.LNGCATEGORY, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);        
        
        
        }

        /// <summary>
        /// Creates tblSettings, which holds a cost carrier and a report-to pair stored as an
        /// integer plus a text value.
        /// </summary>
        private void CreatetblSettings(cCreateAccessDataBase objCreateDb)
        {
            objCreateDb.CreateTable("tblSettings");
            objCreateDb.CreatePrimaryAutoIncrementKey("intSettingsID", "Settings ID", "intSettingsID");
            objCreateDb.CreateColumn("intCostCarrier", TCStatic.objLang.LNGCOSTCARRIER, cCommonFunctions.MSAccessDatabaseType.dbInteger, 0, true);
            objCreateDb.CreateColumn("intReportTo", TCStatic.objLang.LNGREPORT, cCommonFunctions.MSAccessDatabaseType.dbInteger, 0, true);
            objCreateDb.CreateColumn("strReportToValue", "Value", cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);



             
        }

        /// <summary>
        /// Stores free-form name/value pairs. The value column is a memo rather than 255-character
        /// text so that long values fit.
        /// </summary>
        private void CreatetblOtherSettings(cCreateAccessDataBase objCreateDb)
        {
            objCreateDb.CreateTable("tblOtherSettings");
            objCreateDb.CreatePrimaryAutoIncrementKey("intSettingID", TCStatic.objLang.LNGSETTINGS + " ID", "intSettingID");
            objCreateDb.CreateColumn("strPropName", TCStatic.objLang.LNGNAME, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
            objCreateDb.CreateColumn("strPropValue", "Value", cCommonFunctions.MSAccessDatabaseType.dbMemo, 0, true);
        }

        /// <summary>
        /// Holds one row of captions per meta list: a caption, a category caption and a
        /// super-category caption, plus an enabled flag.
        /// </summary>
        private void CreatetblMetaLists(cCreateAccessDataBase objCreateDb)
        {
            objCreateDb.CreateTable("tblMetaLists");
            objCreateDb.CreatePrimaryAutoIncrementKey("intMetaListID", "Meta List ID", "intMetaListID");
            objCreateDb.CreateColumn("strMetaListCaption", "Meta List Caption", cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
            objCreateDb.CreateColumn("strMetaListCategoryCaption", "Meta List Category Caption", cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
            objCreateDb.CreateColumn("strMetaListSuperCategoryCaption", "Meta List SuperCategory Caption", cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
            objCreateDb.CreateColumn("blnEnabled", TCStatic.objLang.LNGENABLED, cCommonFunctions.MSAccessDatabaseType.dbBoolean, 0, false);
            
        }

        /// <summary>
        /// Links an expense to a report only through the intReportID long column. No foreign key is
        /// declared, so the database does not check that the report exists. Five 255-character text
        /// columns, ExpLabel1 to ExpLabel5, follow it.
        /// </summary>
        private void CreatetblExpenses(cCreateAccessDataBase objCreateDb)
        {
            objCreateDb.CreateTable("tblExpenses");
            objCreateDb.CreatePrimaryAutoIncrementKey("intExpenseID", "Expense ID", "intExpenseID");
            objCreateDb.CreateColumn("intReportID", "Report ID", cCommonFunctions.MSAccessDatabaseType.dbLong, 0, true);
            for (int i = 1; i <= 5; i++)
            {
                objCreateDb.CreateColumn("ExpLabel" + i, "Expense Label" + i, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
            }
           
        }

        /// <summary>
        /// intMeta1 to intMeta3 are plain long columns with no foreign keys, so the database does
        /// not enforce any match with meta table IDs.
        /// </summary>
        private void CreatetblEmails(cCreateAccessDataBase objCreateDb)
        {
            objCreateDb.CreateTable("tblEmails");
            objCreateDb.CreatePrimaryAutoIncrementKey("intEmailID", "Email ID", "intEmailID");
            objCreateDb.CreateColumn("strEmail", "Email", cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
            objCreateDb.CreateColumn("intMeta1","MetaData 1", cCommonFunctions.MSAccessDatabaseType.dbLong,0,true);
            objCreateDb.CreateColumn("intMeta2", "MetaData 2", cCommonFunctions.MSAccessDatabaseType.dbLong, 0, true);
            objCreateDb.CreateColumn("intMeta3", "MetaData 3", cCommonFunctions.MSAccessDatabaseType.dbLong, 0, true);

            

        }

        /// <summary>
        /// Has the same columns as tblReports, including a primary key also named intReportID, but
        /// none of its foreign keys. Planning rows are therefore not checked against tblPersons or
        /// the tblMeta tables. Errors are swallowed, as in CreatetblReports.
        /// </summary>
        private void CreatetblPlanning(cCreateAccessDataBase objCreateDb)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("CreatetblPlanning", MethodInfo.GetCurrentMethod().ReflectedType.FullName)) return;
            try
            {
                objCreateDb.CreateTable("tblPlanning");
                objCreateDb.CreatePrimaryAutoIncrementKey("intReportID", TCStatic.objLang.LNGREPORT + " ID", "intReportID");
                objCreateDb.CreateColumn("numHours", TCStatic.objLang.LNGHOURS, cCommonFunctions.MSAccessDatabaseType.dbSingle, 0, true);
                objCreateDb.CreateColumn("strSubject", TCStatic.objLang.LNGSUBJECT, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                objCreateDb.CreateColumn("strMonthName", TCStatic.objLang.LNGMONTH, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                objCreateDb.CreateColumn("strWeekdayName", TCStatic.objLang.LNGDAY, cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                objCreateDb.CreateColumn("dtmDate", TCStatic.objLang.LNGDATE, cCommonFunctions.MSAccessDatabaseType.dbDate, 0, true);
                objCreateDb.CreateColumn("curCost", TCStatic.objLang.LNGRATE, cCommonFunctions.MSAccessDatabaseType.dbCurrency, 0, true);
                objCreateDb.CreateColumn("dteReported", TCStatic.objLang.LNGREPORTDATE, cCommonFunctions.MSAccessDatabaseType.dbDate, 0, true);
                objCreateDb.CreateColumn("intPersonID", TCStatic.objLang.LNGNAME + " ID", cCommonFunctions.MSAccessDatabaseType.dbLong, 0, true);
                for (int i = 1; i <= 3; i++)
                {
                    objCreateDb.CreateColumn("intMeta" + i + "ID", "Meta " + i + " ID", cCommonFunctions.MSAccessDatabaseType.dbLong, 0, true);

                }
                objCreateDb.CreateColumn("strBody", "Body", cCommonFunctions.MSAccessDatabaseType.dbMemo, 0, true);
                objCreateDb.CreateColumn("strLocation", "Location", cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);

            }
            catch (Exception err)
            {
                cErrorHandling Errors = new cErrorHandling(new StackTrace(1, true), err, false);
            }
        }

        

        /// <summary>
        /// Creates the SQL Server database by running the embedded CreateDBTC script through
        /// objDataLayer. It returns true only when the script is non-empty and excuteSQLCommands
        /// reports success; rejected names, an empty script and exceptions all give false.
        /// </summary>
        public  bool CreateSQLDatabase(string strDatabaseName, cDataLayer objDataLayer)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("CreateSQLDatabase", "FHDCommonCodes.cCreateFHDDatabase")) return false;
            string strSQLQuery = "";
            string strSQLQueryFormat = "";
            string[] strSQLCommand;
            bool blnCreateHR = false;

            // Names containing a single quote, double quote, square bracket or semicolon are
            // refused before any SQL is built, because the name is pasted into the script text as
            // is. A null name passes this check.
            if (strDatabaseName != null && strDatabaseName.IndexOfAny(new char[] { '\'', '"', '[', ']', ';' }) >= 0)
            {
                return false;
            }

            try
            {


                strSQLQuery = Properties.Resources.CreateDBTC.ToString();

                if (!string.IsNullOrEmpty(strSQLQuery))
                {
                    // Every occurrence of the TCConst.SQLDBNAME placeholder is replaced with the
                    // caller's name; for the name Payroll, each TimeCardSQL in the script text
                    // becomes Payroll.
                    strSQLQueryFormat = strSQLQuery.Replace(TCConst.SQLDBNAME, strDatabaseName);
                    // The script is split into batches at each GO. The regex is case-sensitive and
                    // matches GO anywhere in the text, so the script must contain that string only
                    // as a batch separator. For example, "A GO B" yields the commands "A " and "
                    // B".
                    strSQLCommand = System.Text.RegularExpressions.Regex.Split(strSQLQueryFormat, "GO");

                    if (objDataLayer.excuteSQLCommands(strSQLCommand))
                    {
                        blnCreateHR = true;
                    }
                    else
                    {
                        blnCreateHR = false;
                    }
                }
                else
                {
                    blnCreateHR = false;
                }
            }
            catch (Exception err)
            {
                cErrorHandling Errors = new cErrorHandling(new StackTrace(1, true), err, false);
                return false;
            }
            return blnCreateHR;
        }

        /// <summary>
        /// Creates nothing itself; the result is whatever VerifyDataBase returns for the given data
        /// layer.
        /// </summary>
        public bool CreateSPDatabase(cDataLayer objDataLayer)
        {
            return objDataLayer.VerifyDataBase();
        }
    }
}
