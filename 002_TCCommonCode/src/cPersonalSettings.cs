/*
 * Holds a user's personal options, reads them from registry values, and writes them as JSON to a
 * settings file and, for SharePoint connections, also to the data layer. LoadSettingsfromRegistry
 * resolves the database connection into the shared TCStatic.objTCConInfo, points objConInfo at
 * that same object, and fills the remaining fields, using PopulateTagList to build the tag
 * collections. SaveSettings serialises the whole object through GetJsonSettings, so every public
 * field and property becomes part of the stored file. The rate and hours values are kept as
 * strings normalised on each read, and the dec... methods parse them into decimals.
 */
using System;
using bs365;
using System.Collections.Generic;
using System.IO;
using TCCommonCode.DBCode;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;


namespace TCCommonCode
{
    public partial class cPersonalSettings
    {
        /// <summary>
        /// Set from cCommonFunctions.CurrentUser when the object is built and again before each
        /// serialization.
        /// </summary>
        private string CurrentUser;
        public bool FilterPrivate;
        public bool FilterRecurring;
        public bool FilterEvents;
        public bool Convert24;
        public bool RemoveLunch;
        public bool CreateLocalCube;
        public bool StartGrid;
        public bool WriteSubject;
        public bool HideStats;
        public bool TCFieldsMandatory;
        public bool EnableEmalDomainSet;
        public bool HideReport;
        public bool AddMetaInAPPBody;
        public bool IncludeBodyEE;
        /// <summary>
        /// Starts one year before construction time.
        /// </summary>
        public System.DateTime DateLastReport;
        public int PaneWidth;
        public int PaneHeight;
        public int PaneDockPos;
        public int ExcelReportTag;
        /// <summary>
        /// Order matters: cMarking gives each collection a slot at the same position, and
        /// PopulateTagList rebuilds the list in the order of the text it reads.
        /// </summary>
        public List<cTagList> TagCollections;
        private string _PersonalRate;
        /// <summary>
        /// Each read passes the stored text through cCommonFunctions.GetSafeDouble and keeps the
        /// string form of the result as the new stored text; if that throws, the raw text is logged
        /// and returned. RemoveLunchHours and Convert24Hours work the same way.
        /// </summary>
        public string PersonalRate
        {
            get
            {
                try
                {
                    _PersonalRate = cCommonFunctions.GetSafeDouble(_PersonalRate).ToString();
                }
                catch (Exception ex)
                {
                    cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false, "_PersonalRate = " + _PersonalRate);
                }

                return _PersonalRate;

            }
            set => _PersonalRate = value;
        }


        private string _RemoveLunchHours;
        public string RemoveLunchHours
        {
            get
            {
                try
                {
                    _RemoveLunchHours = cCommonFunctions.GetSafeDouble(_RemoveLunchHours).ToString();
                }
                catch (Exception ex)
                {
                    cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false, "_RemoveLunchHours = " + _RemoveLunchHours);
                }

                return _RemoveLunchHours;

            }
            set => _RemoveLunchHours = value;
        }
        /// <summary>
        /// After LoadSettingsfromRegistry this is the same object as TCStatic.objTCConInfo, so a
        /// change made through either one is seen by both; for SharePoint connections SaveSettings
        /// encrypts its DBPassword.
        /// </summary>
        public cConnectionInfo objConInfo { get; set; }

        public string strListGUID;

        private string _Convert24Hours;
        public string Convert24Hours
        {
            get
            {
                try
                {
                    _Convert24Hours = bs365.cCommonFunctions.GetSafeDouble(_Convert24Hours).ToString();
                }
                catch (Exception ex)
                {
                    cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false, "_Convert24Hours = " + _Convert24Hours);
                }

                return _Convert24Hours;

            }
            set => _Convert24Hours = value;
        }
        public cEmailsMapListPersonal EmailsList;
        public bool ExpenseEnable;
        public string ExpenseLabel1;
        public string ExpenseLabel2;
        public string ExpenseLabel3;
        public string ExpenseLabel4;
        public string ExpenseLabel5;
        public int MarkNewAppDefTag;
        public int EnableDefaultValue;
        public string DefaultValueTag1;
        public string DefaultValueTag2;
        public string DefaultValueTag3;
        public TCStatic.enLanguageOption LanguageOption;
        public string LanguageInUse;
        public bool ResizeDropDowns;
        public string AllowedDomains;
        /// <summary>
        /// Sets the defaults used when nothing is loaded: 8 hours for Convert24Hours, 1 lunch hour,
        /// a rate of 0, all three filters on, and expense labels from the current language texts,
        /// so TCStatic.objLang must be set before construction.
        /// </summary>
        public cPersonalSettings()
        {

            LanguageOption = TCStatic.enLanguageOption.SystemLevel;
            objRegStatus = default(cCommonFunctions.RegStatus);
            CurrentUser = cCommonFunctions.CurrentUser;
            TagCollections = new List<cTagList>();
            EmailsList = new cEmailsMapListPersonal();
            DateLastReport = System.DateTime.Now.AddYears(-1);
            FilterEvents = true;
            FilterPrivate = true;
            FilterRecurring = true;
            Convert24 = false;
            _Convert24Hours = "8";
            RemoveLunch = false;
            _RemoveLunchHours = "1";
            _PersonalRate = "0";
            PaneWidth = 185;
            PaneHeight = 600;
            PaneDockPos = 2;
            CreateLocalCube = false;
            WriteSubject = false;
            IncludeBodyEE = false;
            ExcelReportTag = 1;
            LanguageOption = TCStatic.enLanguageOption.SystemLevel;
            ResizeDropDowns = false;
            TCFieldsMandatory = false;
            ExpenseEnable = false;
            ExpenseLabel1 = TCStatic.objLang.LNGMILE;
            ExpenseLabel2 = TCStatic.objLang.LNGMILECOST;
            ExpenseLabel3 = TCStatic.objLang.LNGPERDIEM;
            ExpenseLabel4 = TCStatic.objLang.LNGOTHER;
            ExpenseLabel5 = TCStatic.objLang.LNGDESCRIPTION;
            AddMetaInAPPBody = false;
        }

        /// <summary>
        /// Returns the JSON form of this object, or an empty string if LogAndCheck refuses or
        /// serialization fails.
        /// </summary>
        public string GetJsonSettings()
        {
            string MethodName = "GetJsonSettings";

            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cPersonalSettings", "", "")) { return ""; }

            try
            {

                CurrentUser = cCommonFunctions.CurrentUser;
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                // Lifts JavaScriptSerializer's default length limit so a large settings object
                // does not throw during serialization.
                serializer.MaxJsonLength = int.MaxValue;
                string strFilename = serializer.Serialize(this);

                // Each \/ the serializer writes, as in its \/Date(...)\/ values for DateTime
                // fields such as DateLastReport, becomes \\/ in the returned text.
                strFilename = strFilename.Replace("\\/", "\\\\/");



                return strFilename;

            }

            catch (System.Exception ex)
            {

                cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return "";
            }


        }

        /// <summary>
        /// Writes the JSON to the personal settings path as UTF-16 with a byte-order mark. It then
        /// overwrites TCClientCallBack.txt in the application folder with an empty file. When the
        /// shared connection is SharePoint, it also passes the same JSON to the data layer. An
        /// exception is logged, and the steps after it are skipped.
        /// </summary>
        public void SaveSettings()
        {
            string MethodName = "SaveSettings";
            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cPersonalSettings", "", "")) { return; }
            try
            {

                cCryptographer objCryptographer = new cCryptographer();
                string strSettingsPath = TCStatic.GetPersonalSettingsPath();
                if (objConInfo is not null)
                {
                    if (objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                    {

                        // The password is encrypted only for the time of serialization and
                        // decrypted again below before the file is written, so the in-memory
                        // object keeps the plain value even when writing fails.
                        objConInfo.DBPassword = objCryptographer.Encrypt(objConInfo.DBPassword);

                    }
                }

                string strJson = GetJsonSettings();

                if (objConInfo is not null)
                {
                    if (objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                    {

                        objConInfo.DBPassword = objCryptographer.Decrypt(objConInfo.DBPassword);

                    }
                }
                System.IO.File.WriteAllText(strSettingsPath, strJson, System.Text.Encoding.Unicode);

                var strCallBakPath = System.IO.Path.Combine(TCStatic.GetTCAPPFolderPath(), "TCClientCallBack.txt");
                System.IO.File.WriteAllText(strCallBakPath, "");
                // This tests the shared TCStatic.objTCConInfo, not objConInfo; the two are the
                // same object after LoadSettingsfromRegistry, and a null shared connection makes
                // this line throw into the catch after both files are written.
                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    TCStatic.objDataLayer.SaveSPPersonalSettings(strJson);
                }



            }
            catch (System.Exception ex)
            {

                cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

        }


        /// <summary>
        /// Returns false at once when ReportChoice is missing, and true when every registry value
        /// has converted. The connection settings go into the shared TCStatic.objTCConInfo, which
        /// is created here if it is null.
        /// </summary>
        public bool LoadSettingsfromRegistry()
        {

            string MethodName = "LoadSettingsfromRegistry";

            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cPersonalSettings", "", "")) { return false; }

            try
            {
                string strMetaToRead;
                string strChoice;
                string strValue;
                string strFilterEvents;
                cValidationClient objValClient = new cValidationClient();
                strChoice = TCStatic.ReadRegistry("ReportChoice", "NULL");
                strValue = TCStatic.ReadRegistry("ReportValue", "NULL");
                // "NULL" is the default passed to ReadRegistry and stands for a missing value.
                if (strChoice != "NULL")
                {
                    if (TCStatic.objTCConInfo is null) { TCStatic.objTCConInfo = new cConnectionInfo(); }
                    TCStatic.objTCConInfo.ConnectionType = TCStatic.Convertv4TCConnectionConst(System.Convert.ToInt32(strChoice));
                }
                else
                    return false;

                if (strValue != "NULL")
                {

                    // For Access, ReportValue is a folder. If that folder holds
                    // TimeCardConnection.txt, the connection becomes SQL Server with that file's
                    // text as the connection string; otherwise it points to TimeCard3.mdb in the
                    // folder. For any other type, ReportValue is used as the connection path
                    // directly.
                    if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MsAccess97)
                    {
                        if (System.IO.File.Exists(System.IO.Path.Combine(strValue, "TimeCardConnection.txt")))
                        {
                            TCStatic.objTCConInfo.ConnectionType = cConnectionInfo.DBConnectionType.SQLServer;
                            TCStatic.objTCConInfo.StrConnectionDBPath = System.IO.File.ReadAllText(System.IO.Path.Combine(strValue, "TimeCardConnection.txt"));
                        }
                        else
                        {
                            TCStatic.objTCConInfo.ConnectionType = cConnectionInfo.DBConnectionType.MsAccess97;
                            TCStatic.objTCConInfo.StrConnectionDBPath = cCommonFunctions.GetAccessConnectionString(System.IO.Path.Combine(strValue, "TimeCard3.mdb"));

                        }


                    }
                    else
                    {
                        TCStatic.objTCConInfo.StrConnectionDBPath = strValue;

                    }

                }
                this.objConInfo = TCStatic.objTCConInfo;
                this.PersonalRate = TCStatic.ReadRegistry("PersonalRate", 0);
                strFilterEvents = TCStatic.ReadRegistry("FilterEvents", "True");
                this.FilterEvents = System.Convert.ToBoolean(TCStatic.ReadRegistry("FilterEvents", true));
                this.FilterPrivate = System.Convert.ToBoolean(TCStatic.ReadRegistry("FilterPrivate", true));
                this.FilterRecurring = System.Convert.ToBoolean(TCStatic.ReadRegistry("FilterRecurring", true));
                strMetaToRead = TCStatic.ReadRegistry("MetadataList", "");
                if (!string.IsNullOrEmpty(strMetaToRead))
                {
                    PopulateTagList(strMetaToRead);
                }
                else

                    TagCollections = new List<cTagList>();

                this.Convert24 = Convert.ToBoolean(TCStatic.ReadRegistry("Convert24", true));

                // A non-numeric Convert24Hours value leaves the current text, "8" from the
                // constructor, in place.
                if (objValClient.IsNumeric(TCStatic.ReadRegistry("Convert24Hours", 8)))
                {
                    this.Convert24Hours = Convert.ToString(TCStatic.ReadRegistry("Convert24Hours", "8"));
                }
                this.RemoveLunch = Convert.ToBoolean(TCStatic.ReadRegistry("RemoveLunch", true));
                this.RemoveLunchHours = Convert.ToString(TCStatic.ReadRegistry("RemoveLunchHours", "1"));
                this.CreateLocalCube = Convert.ToBoolean(TCStatic.ReadRegistry("CreateLocalCube", true));
                this.StartGrid = Convert.ToBoolean(TCStatic.ReadRegistry("StartGrid", false));
                this.WriteSubject = Convert.ToBoolean(TCStatic.ReadRegistry("WriteSubject", true));
                this.LanguageOption = (TCStatic.enLanguageOption)System.Convert.ToInt32(TCStatic.ReadRegistry("LanguageOption", 0));
                this.LanguageInUse = TCStatic.ReadRegistry("LanguageInUse", "");
                this.ResizeDropDowns = Convert.ToBoolean(TCStatic.ReadRegistry("ResizeDropDowns", false));
                this.HideStats = Convert.ToBoolean(TCStatic.ReadRegistry("hideStats", false));
                this.TCFieldsMandatory = Convert.ToBoolean(TCStatic.ReadRegistry("TCFieldsMandatory", false));
                // These two values are stored as integers, so any non-zero number means true.
                this.HideReport = Convert.ToBoolean(System.Convert.ToInt32(TCStatic.ReadRegistry("HideReports", 0)));
                this.ExcelReportTag = Convert.ToInt32(TCStatic.ReadRegistry("ExcelReportMetaData", 1));
                this.ExpenseEnable = Convert.ToBoolean(System.Convert.ToInt32(TCStatic.ReadRegistry("ExpenseEnable", 0)));
                this.ExpenseLabel1 = TCStatic.ReadRegistry("ExpenseLabel1", TCStatic.objLang.LNGMILE);
                this.ExpenseLabel2 = TCStatic.ReadRegistry("ExpenseLabel2", TCStatic.objLang.LNGMILECOST);
                this.ExpenseLabel3 = TCStatic.ReadRegistry("ExpenseLabel3", TCStatic.objLang.LNGPERDIEM);
                this.ExpenseLabel4 = TCStatic.ReadRegistry("ExpenseLabel4", TCStatic.objLang.LNGOTHER);
                this.ExpenseLabel5 = TCStatic.ReadRegistry("ExpenseLabel5", TCStatic.objLang.LNGDESCRIPTION);

                // AddMetaInAPPBody is forced off whenever TCStatic.IsTCSUInstalled reports true.
                if (!TCStatic.IsTCSUInstalled())
                {
                    this.AddMetaInAPPBody = System.Convert.ToBoolean(System.Convert.ToInt32(TCStatic.ReadRegistry("ADDMETAINAPPBODY", 0)));
                }
                else
                {
                    this.AddMetaInAPPBody = false;
                }
                this.IncludeBodyEE = Convert.ToBoolean(TCStatic.ReadRegistry("InCludeBody", false));
                this.MarkNewAppDefTag = System.Convert.ToInt32(TCStatic.ReadRegistry("MarkApptDefMeta", 0));
                this.EnableDefaultValue = System.Convert.ToInt32(TCStatic.ReadRegistry("EnableDefaultValue", 0));
                this.DefaultValueTag1 = TCStatic.ReadRegistry("DefaultValueMeta1", "");
                this.DefaultValueTag2 = TCStatic.ReadRegistry("DefaultValueMeta2", "");
                this.DefaultValueTag3 = TCStatic.ReadRegistry("DefaultValueMeta3", "");
                this.EmailsList.FromString(TCStatic.ReadRegistry("EMAILSDOMINLIST", ""));
                this.EnableEmalDomainSet = Convert.ToBoolean(TCStatic.ReadRegistry("ENABLEEMAILDOMAIN", false));

                return true;
            }
            catch
            {

                // Any failed read or conversion ends the load with false and is not logged; fields
                // assigned before the failure keep their new values.
                return false;

            }

        }


        /// <summary>
        /// Rebuilds TagCollections from lines of the form Name: tag1;tag2, giving one collection
        /// per non-empty line and one tag per non-empty item. An exception is dropped silently,
        /// which leaves the collections read up to that point.
        /// </summary>
        public void PopulateTagList(string strToRead)
        {

            const string MethodName = "PopulateTagList";

            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cPersonalSettings", "", "")) { return; }

            try
            {

                // Splitting on each character of Environment.NewLine turns a CR LF pair into an
                // extra empty entry, which the empty check below skips.
                string[] lines = strToRead.Split(Environment.NewLine.ToCharArray());
                if (lines.Length > 0)
                {

                    // The list is replaced before any line is read, so text made only of blank
                    // lines leaves no collections.
                    TagCollections = new List<cTagList>();
                    foreach (string line in lines)
                    {
                        if (!string.IsNullOrEmpty(line))
                        {
                            var strCats = line.Split(":".ToCharArray());
                            if (strCats.Length > 0)
                            {
                                var Cat = new cTagList();
                                TagCollections.Add(Cat);
                                Cat.Name = strCats[0];
                                string strTags;

                                // Tags start two characters after the name, skipping the colon and
                                // one following character: for "Client: A;B" the name is "Client"
                                // and the tag text is line.Substring(8), which is "A;B".
                                if (line.Length >= (strCats[0].Length + 2))
                                {

                                    strTags = line.Substring(strCats[0].Length + 2);

                                }
                                else if (line.Length >= strCats[0].Length)
                                {
                                    strTags = line.Substring(strCats[0].Length);

                                }

                                else
                                {
                                    strTags = line;
                                }
                                strCats = strTags.Split(";".ToCharArray());
                                foreach (var Tag in strCats)
                                {

                                    if (!string.IsNullOrEmpty(Tag))
                                    {
                                        Cat.AddTag(Tag, "", 0, 0, "", true);

                                    }

                                }
                            }

                        }
                    }

                }
            }
            catch
            {
            }

        }


        /// <summary>
        /// Parses RemoveLunchHours without rounding; an empty value gives 0, and a parse failure is
        /// logged and also gives 0. decConvert24Hours below works the same way for Convert24Hours.
        /// </summary>
        public decimal decRemoveLunchHours()
        {

            decimal decResult = default;
            string MethodName = "decRemoveLunchHours";

            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommoncode.cPersonalSettings", "", "")) { return decResult; }

            try
            {

                if (string.IsNullOrEmpty(this.RemoveLunchHours))
                {
                    decResult = default;
                }
                else
                {
                    decResult = decimal.Parse(RemoveLunchHours);
                }


            }

            catch (Exception ex)
            {

                cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);

            }



            return decResult;
        }
        public decimal decConvert24Hours()
        {

            decimal decResult = default;
            string MethodName = "decConvert24Hours";

            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommoncode.cPersonalSettings", "", "")) { return decResult; }

            try
            {

                if (string.IsNullOrEmpty(this.Convert24Hours))
                {
                   decResult = default;
                }
                else
                {
                    decResult = decimal.Parse(Convert24Hours);
                }


            }

            catch (Exception ex)
            {

                cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);

            }



            return decResult;
        }
        /// <summary>
        /// Works like decRemoveLunchHours but rounds to two places with Math.Round's default
        /// banker's rounding, so a parsed rate of 7.456 gives 7.46.
        /// </summary>
        public decimal decPersonalRate()
        {

            decimal decResult = default;
            string MethodName = "decstrPersonalRate";

            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommoncode.cPersonalSettings", "", "")) { return decResult; }

            try
            {

                if (string.IsNullOrEmpty(this.PersonalRate))
                {
                   decResult = default;
                }
                else
                {
                    decResult = decimal.Parse(PersonalRate);
                }


            }

            catch (Exception ex)
            {

                cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);

            }



            return System.Math.Round(decResult, 2);
        }



    }



}
