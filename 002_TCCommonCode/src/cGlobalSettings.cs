/*
 * Holds the shared settings of the application: tag lists, reporters, email mappings, key/value
 * other settings and the cost carrier. It also finds, creates or loads the database that stores
 * them. GetSettings is the entry point. When no connection is held, or in single-user mode, it
 * calls SetupConnection, which looks for an Access file or a SQL connection text file, then the
 * report path, then shows a setup dialog and hands off to the Create* methods. Connection state is
 * shared through TCStatic.objTCConInfo and TCStatic.objDataLayer. After connecting, SetupDBObjects
 * loads the settings, then the upgrade check, SaveSettings and SetupRegistration follow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.IO;
using bs365;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using TCCommonCode.DBCode;
using System.Web.Script.Serialization;

namespace TCCommonCode
{
    public partial class cGlobalSettings
    {
        #region "Private Propertries"

        //Update Setting when ADD A NEW SETTING - CLASS
        //Outlook Field Mapping => KnownTags

        public TCStatic.enCostCarrier CostCarrier;
        /// <summary>
        /// Position in this list decides the table and key each tag list uses: the list at 1-based
        /// position i reads tblMeta{i} and keeps its default value under "DefaultVaueMeta{i}".
        /// CheckFilledOut needs at least one list.
        /// </summary>
        public List<cTagList> TagCollections;
        /// <summary>
        /// Key/value store read with GetValue and written with SetValue; besides default tag values
        /// it holds the registration keys "idcd" and "idrs" and the "HidePersonalMore" flag.
        /// </summary>
        public cOtherSettings objOtherSettings;
        public cPersonList Reporters;
        public cEmailsMappingList EmailsList;
        /// <summary>
        /// Each key maps to itself, both lowercased; filled once by AddKeyWords from the
        /// constructor.
        /// </summary>
        public Dictionary<string, string> objdicKeyWords;
        /// <summary>
        /// Set to the same object as TCStatic.objTCConInfo once GetSettings has a connection; while
        /// null, GetSettings goes through SetupConnection instead of reconnecting.
        /// </summary>
        public cConnectionInfo objConInfo;
        /// <summary>
        /// Decides whether GetSettings saves the settings and copies them to the personal settings
        /// after loading.
        /// </summary>
        public bool IsDatabaseCreated;
        
        /// <summary>
        /// These four dictionaries matter only for SharePoint: when dicIntNameReports is null or
        /// empty, SetupDBObjects passes this object to UpdateSPInternameDics and then writes the
        /// JSON file.
        /// </summary>
        public Dictionary<string, string> dicIntNameSettings;
        public Dictionary<string, string> dicIntNameReports;
        public Dictionary<string, string> dicIntNameUsers;
        public Dictionary<string, string> dicIntNameUserCalendar;
        public string TCSPReportersToken;
        #endregion

        /// <summary>
        /// Starts unregistered, with no database created, empty collections and cost carrier Tag1.
        /// objdicKeyWords must be created before AddKeyWords runs, because that method adds to it
        /// directly.
        /// </summary>
        public cGlobalSettings()
        {
            IsDatabaseCreated = false;
            objRegStatus = cCommonFunctions.RegStatus.UnRegistered;
            TagCollections = new List<cTagList>();
            Reporters = new cPersonList();
            EmailsList = new cEmailsMappingList();
            objOtherSettings = new cOtherSettings();
            objdicKeyWords = new Dictionary<string, string>();
            AddKeyWords();
            CostCarrier = TCStatic.enCostCarrier.Tag1; //default is always TAG1
            TCSPReportersToken = "";
        }
        ~cGlobalSettings()
        {
            TagCollections = null;
            Reporters = null;
            EmailsList = null;
            objOtherSettings = null;
            objdicKeyWords = null;
        }

        /// <summary>
        /// CheckTCUpgrade compares this with the running version; null counts as needing the
        /// upgrade step. As a public property it is also written into the JSON settings.
        /// </summary>
        public string LastUpdatedVersion { get; set; }
    

      
        #region "Setup related methods" //Splash --> CommonCodeDBSetup --> pending Registration
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so if two language strings lowercase to the
        /// same text, the exception goes to the catch and every keyword after that one is left out.
        /// </summary>
        private void AddKeyWords()
        {
            if (!cCommonFunctions.LogAndCheck("AddKeyWords", "TCCommonCode.cGlobalSettings", "", "")) return;
            try
            {
                objdicKeyWords.Add(TCStatic.objLang.LNGDEPARTMENT.ToLower(), TCStatic.objLang.LNGDEPARTMENT.ToLower());
                objdicKeyWords.Add(TCStatic.objLang.LNGPERSON.ToLower(), TCStatic.objLang.LNGPERSON.ToLower());
                objdicKeyWords.Add(TCStatic.objLang.LNGSUBJECT.ToLower(), TCStatic.objLang.LNGSUBJECT.ToLower());
                objdicKeyWords.Add(TCStatic.objLang.LNGMONTH.ToLower(), TCStatic.objLang.LNGMONTH.ToLower());
                objdicKeyWords.Add(TCStatic.objLang.LNGWEEKDAY.ToLower(), TCStatic.objLang.LNGWEEKDAY.ToLower());
                objdicKeyWords.Add(TCStatic.objLang.LNGDATE.ToLower(), TCStatic.objLang.LNGDATE.ToLower());
                // This entry is a fixed English text and does not change with the language object.
                objdicKeyWords.Add("Date - week".ToLower(), "Date - week".ToLower());
                objdicKeyWords.Add(TCStatic.objLang.LNGAPPOINTMENTS.ToLower(), TCStatic.objLang.LNGAPPOINTMENTS.ToLower());
                objdicKeyWords.Add(TCStatic.objLang.LNGHOURS.ToLower(), TCStatic.objLang.LNGHOURS.ToLower());
                objdicKeyWords.Add(TCStatic.objLang.LNGRATE.ToLower(), TCStatic.objLang.LNGRATE.ToLower());
                objdicKeyWords.Add(TCStatic.objLang.LNGCATEGORY.ToLower(), TCStatic.objLang.LNGCATEGORY.ToLower());
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        //Checks the DB setting in Registry and loads it 
        //or 
        //provides a form reading the DB Settings from Txt(file in same location of exe) and loads it
        private void SetupConnection(string strFilePath, bool blnCreateDBIfMissing,bool IgnoreReporttoPath)
        {
            // Tries in order: TimeCard3.mdb in the folder, TimeCardConnection.txt in the folder,
            // the folder returned by ReadReportPath, and, when blnCreateDBIfMissing is set,
            // creating or choosing a database interactively. Several branches end the process with
            // Environment.Exit.
            if (!cCommonFunctions.LogAndCheck("SetupConnection", "TCCommonCode.cGlobalSettings", "", "")) return;
            try
            {
                string strDBFilePath, strSQLFilePath;

                bool blnDBFileExists = false, blnSQLPathExists = false;
                // Any earlier connection info is replaced, so a call that finds nothing leaves a
                // fresh object with an undecided type rather than null.
                TCStatic.objTCConInfo = new cConnectionInfo();
                TCStatic.objTCConInfo.ConnectionType = cConnectionInfo.DBConnectionType.DBConTypeNotDecided;
                frmSharingOption objfrmPath = null;
                // An empty or null path falls back to the folder the application runs from.
                if (string.IsNullOrEmpty(strFilePath))
                {
                    strFilePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                }
                // The Access file wins; the SQL text file is only looked at when TimeCard3.mdb is
                // not there.
                strDBFilePath = Path.Combine(strFilePath.Trim(), "TimeCard3.mdb");
                
                if (File.Exists(strDBFilePath))
                {
                    blnDBFileExists = true;
                    TCStatic.objTCConInfo.ConnectionType = cConnectionInfo.DBConnectionType.MsAccess97;
                    TCStatic.objTCConInfo.StrConnectionDBPath = cCommonFunctions.GetAccessConnectionString( strDBFilePath );
                }
                else
                {
                    strSQLFilePath = System.IO.Path.Combine(strFilePath, "TimeCardConnection.txt");
                    if (File.Exists(strSQLFilePath))
                    {
                        blnSQLPathExists = true;
                        TCStatic.objTCConInfo.ConnectionType = cConnectionInfo.DBConnectionType.SQLServer;
                        // The whole text of the file becomes the connection string, with no
                        // trimming.
                        TCStatic.objTCConInfo.StrConnectionDBPath = File.ReadAllText(strSQLFilePath);
                    }
                }
                // Only the first, outer call looks at the report path; the inner call has
                // IgnoreReporttoPath set. If that folder does not exist, control falls through to
                // the creation step.
                if (!blnDBFileExists && !blnSQLPathExists && !IgnoreReporttoPath)
                {
                    string objpath = TCStatic.ReadReportPath();
                    if (Directory.Exists(objpath))
                    {
                        // Retries once from the folder returned by ReadReportPath, with
                        // IgnoreReporttoPath set to true so the recursion cannot repeat. The inner
                        // call finds the database there, or runs the creation block below itself,
                        // so this call has nothing left to do.
                        SetupConnection(objpath, blnCreateDBIfMissing, true);
                        return;
                    }
                }
                // Without blnCreateDBIfMissing, a missing database leaves TCStatic.objTCConInfo
                // with an undecided type and the method returns quietly.
                if (!blnDBFileExists && !blnSQLPathExists && blnCreateDBIfMissing)//for access neww file,sql, SP 
                {
                    //Show the setup or software wont start
                    if (cCommonFunctions.ApplicationName == "TimeCard Reporting" || cCommonFunctions.ApplicationName == "TimeCard Excel Report") 
                    {
                        cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGNODBCONFIGURE.Replace("[PRODUCT]", "TimeCard Reporting"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Environment.Exit(0);
                    }
                    #region"No DB File Exists in Expected Path"
                    // Multi-user mode asks the user to pick or create a shared Access or SQL
                    // database; single-user mode creates an Access file in the documents folder
                    // without asking.
                    if (!TCStatic.IsSingleUser)
                    {
                        // When database creation is switched off, the process ends instead of
                        // showing the dialog.
                        if (TCStatic.IgnoreDBCreation)
                        {
                            Environment.Exit(0);
                        }
                        //Configuration MODE
                        objfrmPath = new frmSharingOption(TCStatic.GetTCWGLogo(), Properties.Resources.TC_icon);
                        objfrmPath.blnSPDatabase = false;
                        objfrmPath.SQLDBName = "TimeCardSQL";
                        objfrmPath.strAccessName = "TimeCard3.mdb";
                        objfrmPath.MessagetoEnterSQLServerName = TCStatic.objLang.LNGENTERSERVERNAME;
                        objfrmPath.MessagetoEnterDatabaseName = TCStatic.objLang.LNGENTERDATABASENAME;
                        objfrmPath.MessageToEnterUserName = TCStatic.objLang.LNGENTERUSERNAME;
                        objfrmPath.MessageTOEnteryPassword = TCStatic.objLang.LNGENTERPASSWORD;
                        objfrmPath.blnHideExampleForSP = true;
                        // The personal settings application gets shorter texts, and at the
                        // DisableNewDB step below it may only connect to an existing database, not
                        // create one.
                        if (cCommonFunctions.ApplicationName == "TimeCard Personal Settings")
                        {
                            objfrmPath.strLable1 = "With TimeCard you can report time from the Outlook calendar to a central database. In this dialog you should specify what database site to report to.";
                            objfrmPath.strLable2 = "Please select the database the TimeCard administrator has created for reporting and sharing. Select either an Access database or an SQL Server database and enter your login details if necessary."; 
                            objfrmPath.AccessTextPara1 = "";
                            objfrmPath.SQLTextPara1 = "";
                            objfrmPath.SQLCommonText = ""; 
                            objfrmPath.strAccessCommonText = "";
                        }
                        else
                        {
                            objfrmPath.strLable1 = "With TimeCard users can report time from the Outlook calendar to a central database. In this dialog the administrator/first user should define what database to report to. The same database will also be used for the shared settings.";
                            objfrmPath.strLable2 = "Please select how you wish to share your data. TimeCard supports all versions of Access and SQL Server. For SQL you need to have your own SQL Server, in-house or hosted. If you select the Access database, TimeCard can create the database for you.";
                            objfrmPath.AccessTextPara1 = "The data will be stored in an Access database in a shared network folder. You may either use an existing Access database or let TimeCard create a new one. In both cases the administrator/first user must give the path to the network folder. When subsequent TimeCard users connect to the same network folder, TimeCard will load the settings from the database file.";
                            objfrmPath.SQLTextPara1 = "The data will be stored in an SQL Server database. The administrator/first user may either configure an existing SQL Server database or use the .sql file provided with TimeCard. The application creates the database tables on the SQL server, and the settings are also saved to the local PCs.  When subsequent TimeCard users connect to the same SQL Server database, TimeCard will load the settings and save the data to the local PCs.";
                        }
                        if (cCommonFunctions.ApplicationName == "TimeCard Personal Settings")
                        {
                            objfrmPath.DisableNewDB = true;
                        }
                        // Blocks until the user closes the dialog; the choice comes back in
                        // objCInfo.
                        objfrmPath.ShowDialog();

                        // A cancelled dialog, or one that leaves the type undecided, ends the
                        // process.
                        if (objfrmPath.objCInfo == null || objfrmPath.objCInfo.ConnectionType == cConnectionInfo.DBConnectionType.DBConTypeNotDecided)
                        {
                            Environment.Exit(0);
                        }
                        else
                        {
                            TCStatic.objTCConInfo = objfrmPath.objCInfo;
                            // The return value is not used here; a failed create or connect shows
                            // up as TCStatic.objTCConInfo set to null, which the check below
                            // reads.
                            CreateDatabase();
                        }
                    }
                    else
                    {
                        CreateSingleUserDatabase();
                    }
                    #endregion
                    // Non-null means a database was created or verified and connected.
                    if (TCStatic.objTCConInfo != null)
                    {
                        IsDatabaseCreated = true;
                        // SharePoint connections never offer example data.
                        if (TCStatic.objTCConInfo.ConnectionType != cConnectionInfo.DBConnectionType.SharePoint)
                        {
                            if (TCStatic.IsSingleUser)
                            {
                                // On Yes, the settings are loaded and saved to the new database,
                                // TCExampleData.exe is started, and this process ends; on No,
                                // startup continues.
                                if (cCommonFunctions.ShowMessageBox("Do you want to create example data?", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                {
                                    objConInfo = TCStatic.objTCConInfo;
                                    SetupDBObjects(strFilePath);
                                    SaveSettings();
                                    TCStatic.RunTCExes("TCExampleData.exe", "", false);
                                    Environment.Exit(0);
                                }
                            }
                            else
                            {
                                // objfrmPath is set here, because this branch only runs in
                                // multi-user mode, where the dialog was created and shown.
                                if( objfrmPath.LoadExampleData)
                                {
                                    objConInfo = TCStatic.objTCConInfo;
                                    SetupDBObjects(strFilePath);
                                    SaveSettings();
                                    TCStatic.RunTCExes("TCExampleData.exe", "", false);
                                    Environment.Exit(0);
                                }
                            }
                        }

                    }
                    else
                    {
                        IsDatabaseCreated = false;
                    }
                }
                
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        private void CreateSingleUserDatabase()
        {
            // StrConnectionDBPath holds a plain file path at this point; CreateAccessDatabase
            // turns it into a connection string. Passing true suppresses the "database created"
            // message.
            if (!cCommonFunctions.LogAndCheck("CreateSingleUserDatabase", "TCCommonCode.cGlobalSettings", "", "")) return;
            try
            {
                TCStatic.objTCConInfo = new cConnectionInfo();
                TCStatic.objTCConInfo.ConnectionType = cConnectionInfo.DBConnectionType.MsAccess97;
                TCStatic.objTCConInfo.IsNewDataBase = true;
                TCStatic.objTCConInfo.StrConnectionDBPath = Path.Combine(TCStatic.GetTCMyDocumentsFolder(), "TimeCard3.mdb");
                CreateAccessDatabase(true);
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        public bool CreateDatabase()
        {
            // Picks the create/verify routine by connection type; any other type leaves Status
            // false. Success also needs Connect to work on the data layer built here, so a true
            // result means a live connection.
            if (!cCommonFunctions.LogAndCheck("CreateDatabase", "TCCommonCode.cGlobalSettings", "", "")) return false;
            try
            {
                bool Status = false;
                TCStatic.objDataLayer = new cDataLayer();
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    Status = CreateSPDatabase();
                }
                else if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97)
                {
                    Status = CreateAccessDatabase(false);
                }
                else if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer)
                {
                    Status = CreateSQLDatabase();
                }
                if (!Status)
                {
                    // Clearing the shared info is how callers such as SetupConnection learn of the
                    // failure.
                    TCStatic.objTCConInfo = null;
                }
                else
                {
                    // A connection that fails clears the connection info and gives false too.
                    if (!TCStatic.objDataLayer.Connect())
                    {
                        TCStatic.objTCConInfo = null; Status = false;
                    }
                }
                return Status;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex);
                return false;
            }
        }

        private bool CreateSPDatabase()
        {
            // Runs before LogAndCheck, so it happens even when that check stops the method.
            TCStatic.RemoveUpdateTime();
            bool blnStatus = false;
            if (!cCommonFunctions.LogAndCheck("CreateSPDatabase", "TCCommonCode.cGlobalSettings", "", "")) return false;
            frmCommonSplash objSplash = new frmCommonSplash(cCommonFunctions.ProductName, TCStatic.objLang.LNGCONNECTINGTODATABASEORSPSITE.Replace("[PRODUCT]", cCommonFunctions.ApplicationName));
            objSplash.TopMost = true;
            objSplash.Show();
            try
            {
                cCreateTCDatabase objCreateTC = new cCreateTCDatabase();
                bool blnTC2SPReady = false;
                if (!TCStatic.objDataLayer.Connect())
                {
                    return false;
                }

                // SharePoint has no create step here: the site must already hold the expected
                // structure, and VerifyDataBase decides the result.
                blnTC2SPReady = TCStatic.objDataLayer.VerifyDataBase();
                objSplash.Close();
                if (!blnTC2SPReady)
                {
                    // The message text uses "<BR>" markers, which are turned into line breaks
                    // before it is shown.
                    cCommonFunctions.ShowMessageBox(TCStatic.objLang.TCSPNOTPRESENT.Replace("<BR>", Environment.NewLine), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    blnStatus = false;
                }
                else
                {
                    blnStatus = true;
                }
            }
            catch
            {
                if (objSplash != null)
                {
                    objSplash.Close();
                }
                blnStatus = false;
            }
            return blnStatus;
        }

        private bool CreateAccessDatabase(bool IsSingleUser)
        {
            bool blnStatus = false;
            // Handles both a new and an existing Access file, chosen by IsNewDataBase.
            if (!cCommonFunctions.LogAndCheck("CreateAccessDatabase", "TCCommonCode.cGlobalSettings", "","")) return false;
            frmCommonSplash objSplash = new frmCommonSplash(cCommonFunctions.ProductName, TCStatic.objLang.LNGCONNECTINGTODATABASEORSPSITE.Replace("[PRODUCT]", cCommonFunctions.ProductName));
            objSplash.TopMost = true;
            objSplash.Show();
            try
            {
                // On entry StrConnectionDBPath is a file path. It is replaced by a connection
                // string before the data layer is built, while the file path is kept for creating
                // the file.
                string strFilePath = TCStatic.objTCConInfo.StrConnectionDBPath;
                TCStatic.objTCConInfo.StrConnectionDBPath = cCommonFunctions.GetAccessConnectionString(strFilePath);
                TCStatic.objDataLayer = new cDataLayer();
                // A new database is created from the file path; an existing one must pass
                // VerifyDataBase.
                if (TCStatic.objTCConInfo.IsNewDataBase)
                {
                    cCreateTCDatabase objCreateTC = new cCreateTCDatabase();
                    if (objCreateTC.CreateAccessDatabase(strFilePath))
                    {
                        objSplash.Close();                       
                        blnStatus = true;
                        // Single-user setup creates its file without this confirmation.
                        if (!IsSingleUser)
                        {
                            cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGDATABASECREATED.Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                    }
                    else
                    {
                        objSplash.Close();
                    }
                    objCreateTC = null;
                    GC.Collect();
                }
                else
                {
                    if (TCStatic.objDataLayer.VerifyDataBase())
                    {
                        objSplash.Close();
                        cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGDATABASELOADED.Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        blnStatus = true;
                    }
                    else
                    {
                        objSplash.Close();
                        cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGNOTVALIDDBKANBAN.Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        blnStatus = false;
                    }
                }
                // A failure clears the shared connection info here. An exception skips this step
                // and only returns false; CreateDatabase then clears it on that false result.
                if (!blnStatus)
                {
                    TCStatic.objTCConInfo = null;
                }
            }
            catch
            {
                if (objSplash != null)
                {
                    objSplash.Close();
                }
                blnStatus = false;
            }
            return blnStatus;
        }

        private bool CreateSQLDatabase()
        {
            bool blnStatus = false;
            // Handles a new SQL database (created through the data layer CreateDatabase made) or
            // an existing one checked by VerifyDataBase.
            if (!cCommonFunctions.LogAndCheck("CreateSQLDatabase", "TCCommonCode.cGlobalSettings", "", "")) return false;
            frmCommonSplash objSplash = new frmCommonSplash(cCommonFunctions.ProductName, TCStatic.objLang.LNGCONNECTINGTODATABASEORSPSITE.Replace("[PRODUCT]", cCommonFunctions.ProductName));
            objSplash.TopMost = true;
            objSplash.Show();
            try
            {
                if (TCStatic.objTCConInfo.IsNewDataBase)
                {
                    cCreateTCDatabase objCreateTC = new cCreateTCDatabase();
                    blnStatus = objCreateTC.CreateSQLDatabase(TCStatic.objTCConInfo.DatabaseName, TCStatic.objDataLayer);
                    objSplash.Close();
                    if (blnStatus)
                    {
                        // Creation runs against a server-level connection. After success, the
                        // stored connection string is rewritten to point at the new database, so
                        // later connects go there.
                        TCStatic.objTCConInfo.StrConnectionDBPath = cCommonFunctions.ConvertMasterConnectionToDatabaseConnection(TCStatic.objTCConInfo.StrConnectionDBPath, TCStatic.objTCConInfo.DatabaseName);
                        blnStatus = true;
                        cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGDATABASECREATED.Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Failure shows the permission message and clears the shared connection
                        // info, so CreateDatabase returns false.
                        cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGSQLCREATEDBPERMISSION.Replace("<BR>", Environment.NewLine), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        TCStatic.objTCConInfo = null;
                        blnStatus = false;
                    }
                }
                else
                {
                    objSplash.Close();
                    if (TCStatic.objDataLayer.VerifyDataBase())
                    {
                        blnStatus = true;
                        cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGDATABASELOADED.Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        objSplash.Close();
                        cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGNOTVALIDDBKANBAN.Replace("[PRODUCT]", cCommonFunctions.ProductName), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        TCStatic.objTCConInfo = null;
                        blnStatus = false;
                    }
                }
            }
            catch
            {
                if (objSplash != null)
                {
                    objSplash.Close();
                }
                blnStatus = false;
            }
            return blnStatus;
        }

        public bool GetSettings(string FolderPath, bool CreateDBIfMissing)
        {
            // Returns true only when the settings objects loaded and at least one tag list exists.
            // It also saves settings and runs the registration check along the way.
            if (!cCommonFunctions.LogAndCheck("GetSettings", "TCCommonCode.cGlobalSettings","","")) return false;
            try
            {
                // Single-user mode always goes through SetupConnection. Otherwise a held
                // connection is reused and setup runs only if connecting fails, with an empty
                // path, so the application folder is searched.
                if (objConInfo == null || TCStatic.IsSingleUser)
                {
                    IsDatabaseCreated = true;
                    SetupConnection(FolderPath, CreateDBIfMissing,false );
                }
                else
                {
                    // On the reconnect path, whether settings get saved below depends on whether
                    // the connection came from the registry.
                    IsDatabaseCreated = TCStatic.LoadedConnectionFromReg;
                    TCStatic.objDataLayer = new cDataLayer();
                    if (!TCStatic.objDataLayer.Connect())
                    {
                        SetupConnection("", CreateDBIfMissing, false);
                    }
                }
                if (TCStatic.objTCConInfo == null)
                {
                    // Calls itself until a connection exists, and gives the result of the call that
                    // loaded the settings. Nothing ends this recursion if setup keeps failing
                    // without exiting the process.
                    return GetSettings(FolderPath, CreateDBIfMissing);
                }
                // objConInfo and TCStatic.objTCConInfo refer to the same object from here on.
                objConInfo = TCStatic.objTCConInfo;
                bool blnStatus = false;
                blnStatus = SetupDBObjects(FolderPath);
                #region "May Need DB Upgrade"
                // Its result is not used; it only decides whether the data layer's IsPrimaryKey
                // step runs.
                CheckTCUpgrade();
                #endregion
                if (IsDatabaseCreated)
                {
                    // Writes the settings to the database and the JSON file, then copies them into
                    // the personal settings and saves those with the current list GUID.
                    SaveSettings();
                    TCStatic.CopyGlobalSettingstoPersonalSettings(true);
                    TCStatic.objPersonalSettings.strListGUID = TCStatic.strListGUID;
                    TCStatic.objPersonalSettings.SaveSettings();
                    if (TCStatic.objGlobalSettings.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                    {
                        // For SharePoint, an empty StartSynchCallback.txt is written in the
                        // application folder.
                        string CallbackPath = Path.Combine(TCStatic.GetTCAPPFolderPath(), "StartSynchCallback.txt");
                        File.WriteAllText(CallbackPath, "");
                    }
                }
                if (blnStatus)
                {
                    // Loading can succeed with no tag lists; that still counts as a failure.
                    if (TagCollections.Count < 1)
                    {
                        blnStatus = false;
                    }
                }
                if (blnStatus)
                {
                    // The registration check only runs after a successful load, without forcing
                    // the license form.
                    SetupRegistration(false);
                }
                // Set after all saves in this method, so this call itself does not write the value
                // to the database.
                objOtherSettings.SetValue("HidePersonalMore", 0);
                return blnStatus;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex);
                return false;
            }
        }
        
        private bool IsOldVersionRegistered()
        {
            bool bOldVersionRegistered = false;
            // Any non-empty "sn" value in the registry counts as an old registration.
            if (!String.IsNullOrEmpty(TCStatic.ReadRegistry("sn", "")))
            {
                //we´ve got an oldversion registred
                bOldVersionRegistered = true;
            }
            return bOldVersionRegistered;
        }

        public void SetupRegistration(bool ShowForm)
        {
            // Rebuilds the registration status from the stored "idrs" value, the client date in
            // "idcd" and a fresh GetRegStatus call. It shows the license form when the status is
            // expired or ShowForm is true, and saves settings when the client date or the status
            // changed.
            cRedemption objRedemption = new cRedemption();
            string strClientDateTime = "";
            bool blnSave = false;
            if (!cCommonFunctions.LogAndCheck("SetupRegistration", "TCCommonCode.cGlobalSettings", "", "")) return;
            try
            {
                // this forces a check for valid registration
                //strClientDateTime="" => not available
                //IDRS contain the Expirydate 
                bool blnReCheck = false;
                String IDRS = "";
                bool bIsOldVersionRegistered = false;
                bIsOldVersionRegistered = IsOldVersionRegistered();
                strClientDateTime = objOtherSettings.GetValue("idcd", TCStatic.PropertyDataType.dtString);
                IDRS= objOtherSettings.GetValue("idrs", TCStatic.PropertyDataType.dtString);
                // The stored status only counts for the old-version test below; the else branch
                // replaces it with the result of GetRegStatus.
                objRegStatus = cCommonFunctions.RegStatusStringtoObject(IDRS);
                // An old registration without a current Registered status is treated as expired,
                // which forces the license form.
                if (bIsOldVersionRegistered && (objRegStatus != cCommonFunctions.RegStatus.Registered))
                {
                    objRegStatus = cCommonFunctions.RegStatus.Reg_DateExpired;
                    blnReCheck = true;
                }
                else
                {
                    //this forces a check for valid registration
                    cRegistration objRegistration = new cRegistration(TCStatic.objLang.LNGONEYEAROLD);
                    objRegistration.strProductForRegistration = TCStatic.SetProductNameForRegistration();
                    string Status="";
                    Status = objRegistration.GetRegStatus("", "", strClientDateTime, false);
                    objRegStatus = cCommonFunctions.RegStatusStringtoObject(Status);

                    // On the first run the client date from the registration check is stored;
                    // later it is stored again only when it differs from what was saved.
                    if (String.IsNullOrEmpty(strClientDateTime))
                    {
                        //first time
                        strClientDateTime = objRegistration.Clientdatetime;
                        if (String.IsNullOrEmpty(strClientDateTime))
                        {
                            // no date time from the client machine
                            strClientDateTime = "";
                        }
                        else
                        {
                            objOtherSettings.SetValue("idcd", strClientDateTime);
                            blnSave = true;
                        }
                    }
                    else if (strClientDateTime != objRegistration.Clientdatetime)
                    {
                        strClientDateTime = objRegistration.Clientdatetime;
                        objOtherSettings.SetValue("idcd", strClientDateTime);
                        blnSave = true;
                    }
                    if (objRegStatus == cCommonFunctions.RegStatus.Reg_DateExpired || objRegStatus == cCommonFunctions.RegStatus.Reg_EmailExpired)
                    {
                        blnReCheck = true;
                    }
                }
                // The SharePoint synch application cannot show the form, so an expired status ends
                // it here.
                if (objRegStatus == cCommonFunctions.RegStatus.Reg_DateExpired || objRegStatus == cCommonFunctions.RegStatus.Reg_EmailExpired)
                {
                    if (cCommonFunctions.ApplicationName == "TimeCard SharePoint Synch")
                    {
                        System.Environment.Exit(0);
                    }

                }
                if (blnReCheck | ShowForm)
                {
                    string strLicense;
                    // The license type passed to the form depends on whether the full version is
                    // installed.
                    if (TCStatic.IsTCSUInstalled())
                    {
                        //Full Version
                        strLicense = "TCSU";
                    }
                    else
                    {
                        //Free Version
                        strLicense = "TCWG";
                    }

                    string strMoreInfo = "(" + TCStatic.objLang.LNGFORMAT + ": XXXX-XXXX-XXXX-XXXX-XXXX-XXXX)";
                    frmLicense objfrm = new frmLicense(Properties.Resources.LisenceIcon, Properties.Resources._1024X768, Properties.Resources.LICENCELOGO, Properties.Resources.TC_200x50, TCStatic.objLang.LNGENTERBOTHFIELDS, TCStatic.objLang.LNGPROVIDEVALIDEMAILADDRESS, strLicense, TCStatic.objLang.LNGINVALIDKEY, strClientDateTime, cCommonFunctions.RegStatus.UnRegistered, TCStatic.objLang.LNGNOINTERNETCONNECTION, TCStatic.objLang.LNGONEYEAROLD, strMoreInfo, TCStatic.objLang.THANKYOUFORBUYING,false);
                    if (bIsOldVersionRegistered)
                    {
                        objfrm.objRegStatus = cCommonFunctions.RegStatus.Reg_DateExpired;
                    }
                    TCStatic.objLang.objMultiLang.SetFormCaptions(objfrm);
                    objfrm.lblDescription.Text = TCStatic.objLang.LNGENTEREMAILIDOFORGANIZATION.Replace("<BR>", Environment.NewLine).Replace("[PRODUCT]", "TimeCard");
                    objfrm.strProductForRegistration = TCStatic.SetProductNameForRegistration();
                    objfrm.ShowDialog();
                    // Only a change to Registered is taken from the form and stored with its
                    // client date; any other status the form ends with is ignored.
                    if (objRegStatus != objfrm.objRegStatus)
                    {
                        if (objfrm.objRegStatus == cCommonFunctions.RegStatus.Registered)
                        {
                            strClientDateTime = objfrm.strClientDateTime;
                            objRegStatus = objfrm.objRegStatus;
                            objOtherSettings.SetValue("idcd", strClientDateTime);
                            objOtherSettings.SetValue("idrs", objRegStatus.ToString());
                            blnSave = true;
                        }
                    }

                    // Still expired after the form ends the process. Otherwise an old
                    // registration's "sn" value is cleared, so the old-version path is not taken
                    // again.
                    if (objRegStatus == cCommonFunctions.RegStatus.Reg_DateExpired || objRegStatus == cCommonFunctions.RegStatus.Reg_EmailExpired)
                    {
                        Environment.Exit(0);
                    }
                    else
                    {
                        if (bIsOldVersionRegistered)
                        {
                            TCStatic.WriteRegistry("sn", "");
                        }
                    }
                }
                if (objRegStatus == cCommonFunctions.RegStatus.Reg_DateExpired || objRegStatus == cCommonFunctions.RegStatus.Reg_EmailExpired)
                {
                    return;
                }

                if (blnSave)
                {
                    //Connect may be required to
                    if (TCStatic.objGlobalSettings.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                    {
                        TCStatic.objDataLayer.Connect();
                    }
                    SaveSettings();
                }

            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex);
            }            
        }

        public bool SetupDBObjects(string strPath)
        {
            // Returns false only when there is no connection info, when LogAndCheck stops it, or
            // on an exception. A connection type other than SQL, Access or SharePoint returns true
            // with nothing loaded.
            if (!cCommonFunctions.LogAndCheck("SetupDBObjects", "TCCommonCode.cGlobalSettings", "", "")) return false;
            try
            {
                bool blnStatus = true;
                if (TCStatic.objTCConInfo == null)
                {
                    return false;
                }
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLServer | TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97)
                {
                    // For SQL and Access the other settings, cost carrier and tag lists come from
                    // the data layer, and each list's tags come from its own table.
                    objOtherSettings.FromDatabase();
                    CostCarrier = TCStatic.objDataLayer.GetCostCarrier();
                    TagCollections = TCStatic.objDataLayer.GetTagList();
                    Int32 i = 1;
                    foreach (cTagList objTag in TagCollections)
                    {
                        // The counter follows list position, so the third list reads "select *
                        // from tblMeta3 order by strName". A null table leaves that list as
                        // GetTagList returned it.
                        DataTable objdtTagList = TCStatic.objDataLayer.GetDataTable("select * from tblMeta"+ i+ " order by strName");
                        if (objdtTagList != null)
                        {
                            objTag.FromDataTable(objdtTagList);
                        }
                        i += 1;
                    }
                        
                    Reporters.FromDatabase();
                    EmailsList.FromDatabase();
                }
                else if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    #region"Work with SP"
                    // The internal-name dictionaries are filled once and kept in the JSON file.
                    // Later calls skip this while dicIntNameReports has entries.
                    if ( dicIntNameReports==null || dicIntNameReports.Count == 0)
                    {
                        TCStatic.objDataLayer.UpdateSPInternameDics(this);
                        SaveJsonSettings();
                    }
                    TCStatic.objDataLayer.ReadSPGlobalSettings(this);
                  
                    #endregion
                }
                return blnStatus;

            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex);
                return false;
            }          
        }

        public string GetJSonSettings()
        {
            // Serializes every public field and property of this object. The length limit is
            // raised to Int32.MaxValue so large tag lists do not go over the serializer's default
            // limit and throw.
            if (!cCommonFunctions.LogAndCheck("GetJSonSettings", "TCCommonCode.cGlobalSettings", "", "")) return "";
            try
            {
                JavaScriptSerializer JSR = new JavaScriptSerializer();
                JSR.MaxJsonLength = Int32.MaxValue;
                string strData = JSR.Serialize(this);
                // Every "\/" in the output becomes "\\/"; for example a\/b is written as a\\/b.
                strData = strData.Replace(@"\/", @"\\/");
                return strData;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex);
                return "";
            }
        }
        public void SaveJsonSettings()
        {
            // For SharePoint, the password is encrypted in place before serializing, so the file
            // holds the encrypted form, and it is decrypted again after the write. An exception
            // between the two steps goes to the catch, which does not run the decrypt.
            if (!cCommonFunctions.LogAndCheck("SaveJsonSettings", "TCCommonCode.cGlobalSettings", "", "")) return;
            try
            {
                cCryptographer objCrypt = new cCryptographer();

                if (objConInfo != null)
                {
                    if (objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                    {
                        objConInfo.DBPassword = objCrypt.Encrypt(objConInfo.DBPassword);
                    }
                }
                string strFileName = TCStatic.GetGlobalSettingsPath();
                string strData = GetJSonSettings();
                // The file is written as UTF-16 (Encoding.Unicode) and replaced completely each
                // time.
                System.IO.File.WriteAllText(strFileName, strData, Encoding.Unicode);
                if (objConInfo != null)
                {
                    if (objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                    {
                        objConInfo.DBPassword = objCrypt.Decrypt(objConInfo.DBPassword);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }
        public string SaveSettings()
        {
            // Returns an empty string on success and a localized message when required values are
            // missing. LogAndCheck stopping the method, or an exception, also returns an empty
            // string.
            if (!cCommonFunctions.LogAndCheck("SaveSettings", "TCCommonCode.cGlobalSettings","","")) return "";
            try
            {
                string strRetVal = "";
                if (!CheckFilledOut())
                {
                    return TCStatic.objLang.LNGFAILEDSAVESETTINGS + Environment.NewLine + TCStatic.objLang.LNGALLVALUESNOTFILLEDOUT;
                }
                // Defaults are fixed before the database save, so the saved settings always name
                // an existing tag where a list has tags.
                CalculateDefaultTags();
                TCStatic.objDataLayer.SaveGlobalSettings(this);
                SaveJsonSettings();
                return strRetVal;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex);
                return "";
            }
        }

        private void CalculateDefaultTags()
        {
            if (!cCommonFunctions.LogAndCheck("CalculateDefaultTags", "TCCommonCode.cGlobalSettings", "", "")) return;
            try
            {
                Int32 i = 1;
                foreach (cTagList colTag in TagCollections)
                {
                    if (!String.IsNullOrEmpty(colTag.Caption))
                    {
                        bool blnExists = false;
                        string strDefaultValue = objOtherSettings.GetValue("DefaultVaueMeta" + i, TCStatic.PropertyDataType.dtString);
                        if (String.IsNullOrEmpty(strDefaultValue))
                        {
                            if (colTag.Tags.Count > 0)
                            {
                                strDefaultValue = colTag.Tags[0].Name;
                            }
                        }
                        if (colTag.Tags.Count > 0)
                        {
                            foreach (cTag objTag in colTag.Tags)
                            {
                                if (objTag.Name.ToLower() == strDefaultValue.ToLower())
                                {
                                    blnExists = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            strDefaultValue = "";
                        }
                        if (!blnExists)
                        {
                            if (colTag.Tags.Count > 0)
                            {
                                strDefaultValue = colTag.Tags[0].Name;
                            }
                        }
                        // The stored value is read again, so a matching, non-empty default is
                        // never rewritten.
                        if (blnExists == false || String.IsNullOrEmpty(objOtherSettings.GetValue("DefaultVaueMeta" + i, TCStatic.PropertyDataType.dtString)))
                        {
                            objOtherSettings.SetValue("DefaultVaueMeta" + i, strDefaultValue);
                        }
                    }
                    // The counter goes up for lists without a caption too, so the number always
                    // matches list position.
                    i += 1;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        public bool CheckFilledOut()
        {
            // Requires at least one tag list with a non-null first entry, connection info with a
            // decided type, a cost carrier other than NoChoice, and a non-empty connection string.
            if (!cCommonFunctions.LogAndCheck("CheckFilledOut", "TCCommonCode.cGlobalSettings", "", "")) return false;
            try
            {
                if (TagCollections.Count == 0) return false;
                cTagList colTag = TagCollections[0];
                if (colTag == null) return false;
                if (TCStatic.objTCConInfo == null) return false;
                if (!(TCStatic.objTCConInfo.ConnectionType != cConnectionInfo.DBConnectionType.DBConTypeNotDecided && CostCarrier != TCStatic.enCostCarrier.NoChoice) || String.IsNullOrEmpty(TCStatic.objTCConInfo.StrConnectionDBPath))
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex);
                return false;
            }
        }

        private bool CheckTCUpgrade()
        {
            // Compares the running version, split on dots, with LastUpdatedVersion of
            // TCStatic.objGlobalSettings, not of this instance. It returns true whether or not the
            // upgrade step ran; LastUpdatedVersion is not changed here.
            if (!cCommonFunctions.LogAndCheck("CheckFilledOut", "TCCommonCode.cGlobalSettings", "", "")) return false;
            try
            {
                string strVersion = cCommonFunctions.GetCurrentVersion();
                string[] objCurrVersion = strVersion.Split(new char[] { '.' });
                bool blnUpdate = false;
                if (TCStatic.objGlobalSettings.LastUpdatedVersion == null)
                {
                    blnUpdate = true;
                }
                else
                {
                    string[] strLastUpdatedVersion = TCStatic.objGlobalSettings.LastUpdatedVersion.Split(new char[] { '.' });
                    blnUpdate = cCommonFunctions.CheckVersionUpgrade(objCurrVersion, strLastUpdatedVersion);
                }
                if (blnUpdate)
                {
                    // The upgrade step is the data layer's IsPrimaryKey call; its result is not
                    // used.
                    TCStatic.objDataLayer.IsPrimaryKey();
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex);
                return false;
            }
        }
        #endregion
    }
}
