using System;
using System.Diagnostics;
using System.Windows.Forms;
using bs365;
namespace TCCommonCode
{
	/// <summary>
	/// Holds the interface texts for one language. The constructor fills every LNG field from the
	/// language resource straight away, so an instance is ready to read as soon as it is built.
	/// </summary>
	public class cLangConstants
	{
        /// <summary>
        /// Public, so other code can read phrases directly that have no named field here. After a
        /// failure before the lookups start, this stays null.
        /// </summary>
        public clsMultiLang objMultiLang;

		// Following variables contain translated phrases from language ini file, they are loaded with the LoadLanguages procedure.
		// Keep these variables in alphabetical order.
		private string strResource = null;
		/// <summary>
		/// Zero is the default passed on to subReadPhrases when the caller gives no LCID.
		/// </summary>
		private int _LCID = 0;

		/// <summary>
		/// _strTemp is the language resource handed to clsMultiLang, and LCID chooses the language.
		/// Both are stored before LoadLanguages runs because that method reads them from the
		/// fields.
		/// </summary>
		public cLangConstants(string _strTemp, int LCID = 0) 
		{
			strResource = _strTemp;
            _LCID = LCID;
			LoadLanguages();
		}
		/// <summary>
		/// Fills every translated field from the resource. It is private and only called from the
		/// constructor, so the texts are loaded once per instance and a change of language needs a
		/// new instance.
		/// </summary>
		private void LoadLanguages()
		{
			// When the log check fails, this returns before anything is read, so every LNG field
			// stays null and only the fixed English texts at the end of the class hold values.
			// Callers that show these fields must be ready for null.
			if (!(cCommonFunctions.LogAndCheck("LoadLanguages", "TCCommonCode.cLangConstants.", "", ""))) // Make sure everything is OK to execute this
                return; // No logging, no GO !
			// All lookups share one try block and run top to bottom. If any lookup or read throws,
			// every assignment after it is skipped, and those fields keep whatever they held
			// before, which is null on first construction. Earlier assignments keep their values,
			// so a failure can leave a mix of translated and null fields.
			try
			{
                // A new phrase reader is built from the stored resource on every call, so the
                // phrases always come from the resource given to this constructor, not from an
                // earlier instance.
                objMultiLang = new clsMultiLang(strResource);
                // The phrases must be read for the chosen LCID before any lookup below. Each
                // lookup indexes the Phrases collection read here.
                objMultiLang.subReadPhrases(_LCID);
                // This key is written with a leading space, unlike every other key in the list.
                // Lookups use the exact text of the key, so changing this spelling, or the
                // spelling in the language resource, changes which entry is read.
                LNGNODBCONFIGURE = objMultiLang.Phrases[" LNGNODBCONFIGURE"].LangPhrase;
                // Each key below is the same text as the field it fills, with one exception
                // (LNGNODBCONFIGURE above). To add a phrase, add a public field, an entry in the
                // language resource, and an assignment here, keeping the alphabetical order the
                // header asks for.
                LNG255CHARS = objMultiLang.Phrases["LNG255CHARS"].LangPhrase;
                LNGABOUT = objMultiLang.Phrases["LNGABOUT"].LangPhrase;
                LNGADD = objMultiLang.Phrases["LNGADD"].LangPhrase;
                LNGADDEPARTMENT = objMultiLang.Phrases["LNGADDEPARTMENT"].LangPhrase;
                LNGADDINDISABLED1 = objMultiLang.Phrases["LNGADDINDISABLED1"].LangPhrase;
                LNGADDINDISABLED2 = objMultiLang.Phrases["LNGADDINDISABLED2"].LangPhrase;
                LNGADDING2050 = objMultiLang.Phrases["LNGADDING2050"].LangPhrase;
                LNGADDITIONALLICENSE = objMultiLang.Phrases["LNGADDITIONALLICENSE"].LangPhrase;
                LNGADDMETAINAPPBODY = objMultiLang.Phrases["LNGADDMETAINAPPBODY"].LangPhrase;
                LNGADDTOANOTHER = objMultiLang.Phrases["LNGADDTOANOTHER"].LangPhrase;
                LNGADDUSER = objMultiLang.Phrases["LNGADDUSER"].LangPhrase;
                LNGADDUSERS = objMultiLang.Phrases["LNGADDUSERS"].LangPhrase;
                LNGADMIMISTRATORPRIVILEGES = objMultiLang.Phrases["LNGADMIMISTRATORPRIVILEGES"].LangPhrase;
                LNGADMINISTRATOR = objMultiLang.Phrases["LNGADMINISTRATOR"].LangPhrase;
                LNGADMINSPECIFIEDPERSONSRATE = objMultiLang.Phrases["LNGADMINSPECIFIEDPERSONSRATE"].LangPhrase;
                LNGADVANCED = objMultiLang.Phrases["LNGADVANCED"].LangPhrase;
                LNGALL = objMultiLang.Phrases["LNGALL"].LangPhrase;
                LNGALLOWREPORTINGOFALLEMPTYFIELDS = objMultiLang.Phrases["LNGALLOWREPORTINGOFALLEMPTYFIELDS"].LangPhrase;
                LNGALLVALUESNOTFILLEDOUT = objMultiLang.Phrases["LNGALLVALUESNOTFILLEDOUT"].LangPhrase;
                LNGANALYZE = objMultiLang.Phrases["LNGANALYZE"].LangPhrase;
                LNGANOTHERWEEK = objMultiLang.Phrases["LNGANOTHERWEEK"].LangPhrase;
                LNGAPPOINTMENTS = objMultiLang.Phrases["LNGAPPOINTMENTS"].LangPhrase;
                LNGAPPOINTNOTE = objMultiLang.Phrases["LNGAPPOINTNOTE"].LangPhrase;
                LNGAPPSCREATED = objMultiLang.Phrases["LNGAPPSCREATED"].LangPhrase;
                LNGAPRIL = objMultiLang.Phrases["LNGAPRIL"].LangPhrase;
                LNGATLEASTONETAG = objMultiLang.Phrases["LNGATLEASTONETAG"].LangPhrase;
                LNGATLEASTONETAGVALUE = objMultiLang.Phrases["LNGATLEASTONETAGVALUE"].LangPhrase;
                LNGAUGUST = objMultiLang.Phrases["LNGAUGUST"].LangPhrase;
                LNGAUTOADDPROPERTIES = objMultiLang.Phrases["LNGAUTOADDPROPERTIES"].LangPhrase;
                LNGBACK = objMultiLang.Phrases["LNGBACK"].LangPhrase;
                LNGBUY = objMultiLang.Phrases["LNGBUY"].LangPhrase;
                LNGBY = objMultiLang.Phrases["LNGBY"].LangPhrase;
                LNGCACHECLEARED = objMultiLang.Phrases["LNGCACHECLEARED"].LangPhrase;
                LNGCALENDAR = objMultiLang.Phrases["LNGCALENDAR"].LangPhrase;
                LNGCANCEL = objMultiLang.Phrases["LNGCANCEL"].LangPhrase;
                LNGCANNOTBLANK = objMultiLang.Phrases["LNGCANNOTBLANK"].LangPhrase;
                LNGCANNOTOPENOLDVERSION = objMultiLang.Phrases["LNGCANNOTOPENOLDVERSION"].LangPhrase;
                LNGCATEGORY = objMultiLang.Phrases["LNGCATEGORY"].LangPhrase;
                LNGCBREPORTS = objMultiLang.Phrases["LNGCBREPORTS"].LangPhrase;
                LNGCHANGESQLAZUREUSER = objMultiLang.Phrases["LNGCHANGESQLAZUREUSER"].LangPhrase;
                LNGCHECKPERM = objMultiLang.Phrases["LNGCHECKPERM"].LangPhrase;
                LNGCHOOSECONNECTION = objMultiLang.Phrases["LNGCHOOSECONNECTION"].LangPhrase;
                LNGCLEARCACHE = objMultiLang.Phrases["LNGCLEARCACHE"].LangPhrase;
                LNGCONFLICTEXTRAVALUE = objMultiLang.Phrases["LNGCONFLICTEXTRAVALUE"].LangPhrase;
                LNGCONFLICTVALUE = objMultiLang.Phrases["LNGCONFLICTVALUE"].LangPhrase;
                LNGCONNECTINGTODATABASE = objMultiLang.Phrases["LNGCONNECTINGTODATABASE"].LangPhrase;
                LNGCONNECTINGTODATABASEORSPSITE = objMultiLang.Phrases["LNGCONNECTINGTODATABASEORSPSITE"].LangPhrase;
                LNGCONNECTIONFAILED = objMultiLang.Phrases["LNGCONNECTIONFAILED"].LangPhrase;
                LNGCONNECTIONSUCCEEDED = objMultiLang.Phrases["LNGCONNECTIONSUCCEEDED"].LangPhrase;
                LNGCONNETCIONPROBLEM = objMultiLang.Phrases["LNGCONNETCIONPROBLEM"].LangPhrase;
                LNGCONVERTFULLDAYSTOHOURS = objMultiLang.Phrases["LNGCONVERTFULLDAYSTOHOURS"].LangPhrase;
                LNGCOPY = objMultiLang.Phrases["LNGCOPY"].LangPhrase;
                LNGCOPYEMAILMSG = objMultiLang.Phrases["LNGCOPYEMAILMSG"].LangPhrase;
                LNGCOST = objMultiLang.Phrases["LNGCOST"].LangPhrase;
                LNGCOSTCARRIER = objMultiLang.Phrases["LNGCOSTCARRIER"].LangPhrase;
                LNGCOSTOFITEMSPERPERCALENDARAPPOINTMENT = objMultiLang.Phrases["LNGCOSTOFITEMSPERPERCALENDARAPPOINTMENT"].LangPhrase;
                LNGCOSTSANDRATES = objMultiLang.Phrases["LNGCOSTSANDRATES"].LangPhrase;
                LNGCREATELOCALCUBE = objMultiLang.Phrases["LNGCREATELOCALCUBE"].LangPhrase;
                LNGCREATENEWACCESSDATABASE = objMultiLang.Phrases["LNGCREATENEWACCESSDATABASE"].LangPhrase;
                LNGCREATESQLAZUREDATABASE = objMultiLang.Phrases["LNGCREATESQLAZUREDATABASE"].LangPhrase;
                LNGCREATINGDATABASE = objMultiLang.Phrases["LNGCREATINGDATABASE"].LangPhrase;
                LNGCREATINGEXCELREPORT = objMultiLang.Phrases["LNGCREATINGEXCELREPORT"].LangPhrase;
                LNGCREATINGPFHDEXCELREPORT = objMultiLang.Phrases["LNGCREATINGPFHDEXCELREPORT"].LangPhrase;
                LNGCUSTOMER = objMultiLang.Phrases["LNGCUSTOMER"].LangPhrase;
                LNGDATABASE = objMultiLang.Phrases["LNGDATABASE"].LangPhrase;
                LNGDATABASECREATED = objMultiLang.Phrases["LNGDATABASECREATED"].LangPhrase;
                LNGDATABASELOADED = objMultiLang.Phrases["LNGDATABASELOADED"].LangPhrase;
                LNGDATABASENAMECONTAINILLEGALCHARACTERS = objMultiLang.Phrases["LNGDATABASENAMECONTAINILLEGALCHARACTERS"].LangPhrase;
                LNGDATABSEEXISTS = objMultiLang.Phrases["LNGDATABSEEXISTS"].LangPhrase;
                LNGDATE = objMultiLang.Phrases["LNGDATE"].LangPhrase;
                LNGDATERANGE = objMultiLang.Phrases["LNGDATERANGE"].LangPhrase;
                LNGDAY = objMultiLang.Phrases["LNGDAY"].LangPhrase;
                LNGDAYSBEFORE = objMultiLang.Phrases["LNGDAYSBEFORE"].LangPhrase;
                LNGDECEMBER = objMultiLang.Phrases["LNGDECEMBER"].LangPhrase;
                LNGDEFINERATEBY = objMultiLang.Phrases["LNGDEFINERATEBY"].LangPhrase;
                LNGDELATEACCESSDB = objMultiLang.Phrases["LNGDELATEACCESSDB"].LangPhrase;
                LNGDELETE = objMultiLang.Phrases["LNGDELETE"].LangPhrase;
                LNGDELETEBELOWROWFIRST = objMultiLang.Phrases["LNGDELETEBELOWROWFIRST"].LangPhrase;
                LNGDELETEITEMSUBJECT = objMultiLang.Phrases["LNGDELETEITEMSUBJECT"].LangPhrase;
                LNGDELETETAGCATEGORYFIRST = objMultiLang.Phrases["LNGDELETETAGCATEGORYFIRST"].LangPhrase;
                LNGDELETEUSERCALENDAR = objMultiLang.Phrases["LNGDELETEUSERCALENDAR"].LangPhrase;
                LNGDEPARTMENT = objMultiLang.Phrases["LNGDEPARTMENT"].LangPhrase;
                LNGDESCRIPTION = objMultiLang.Phrases["LNGDESCRIPTION"].LangPhrase;
                LNGDIAFNOSTICS = objMultiLang.Phrases["LNGDIAFNOSTICS"].LangPhrase;
                LNGDIGITS = objMultiLang.Phrases["LNGDIGITS"].LangPhrase;
                LNGDLL = objMultiLang.Phrases["LNGDLL"].LangPhrase;
                LNGDOWNLOADREPORT = objMultiLang.Phrases["LNGDOWNLOADREPORT"].LangPhrase;
                LNGEDIT = objMultiLang.Phrases["LNGEDIT"].LangPhrase;
                LNGEDITEXPLABEL = objMultiLang.Phrases["LNGEDITEXPLABEL"].LangPhrase;
                LNGEMAIL = objMultiLang.Phrases["LNGEMAIL"].LangPhrase;
                LNGEMAILORDOMAIN = objMultiLang.Phrases["LNGEMAILORDOMAIN"].LangPhrase;
                LNGENABLED = objMultiLang.Phrases["LNGENABLED"].LangPhrase;
                LNGENABLEDEFAULTVALUEFOREMPTYFIELD = objMultiLang.Phrases["LNGENABLEDEFAULTVALUEFOREMPTYFIELD"].LangPhrase;
                LNGENABLEEMAILDOMAIN = objMultiLang.Phrases["LNGENABLEEMAILDOMAIN"].LangPhrase;
                LNGENABLEITEMS = objMultiLang.Phrases["LNGENABLEITEMS"].LangPhrase;
                LNGENABLEMETAMANDATORY = objMultiLang.Phrases["LNGENABLEMETAMANDATORY"].LangPhrase;
                LNGENABLEPLANNINGINFORMATION = objMultiLang.Phrases["LNGENABLEPLANNINGINFORMATION"].LangPhrase;
                LNGENDAPP = objMultiLang.Phrases["LNGENDAPP"].LangPhrase;
                LNGENDDATE = objMultiLang.Phrases["LNGENDDATE"].LangPhrase;
                LNGENDTIME = objMultiLang.Phrases["LNGENDTIME"].LangPhrase;
                LNGENTERBOTHFIELDS = objMultiLang.Phrases["LNGENTERBOTHFIELDS"].LangPhrase;
                LNGENTERCALLER = objMultiLang.Phrases["LNGENTERCALLER"].LangPhrase;
                LNGENTERCALLERCATEGORY = objMultiLang.Phrases["LNGENTERCALLERCATEGORY"].LangPhrase;
                LNGENTERDATABASENAME = objMultiLang.Phrases["LNGENTERDATABASENAME"].LangPhrase;
                LNGENTEREMAILIDOFORGANIZATION = objMultiLang.Phrases["LNGENTEREMAILIDOFORGANIZATION"].LangPhrase;
                LNGENTERKEYDESCRIPTION = objMultiLang.Phrases["LNGENTERKEYDESCRIPTION"].LangPhrase;
                LNGENTERPASSWORD = objMultiLang.Phrases["LNGENTERPASSWORD"].LangPhrase;
                LNGENTERRETYPEPASSWORD = objMultiLang.Phrases["LNGENTERRETYPEPASSWORD"].LangPhrase;
                LNGENTERSERVERNAME = objMultiLang.Phrases["LNGENTERSERVERNAME"].LangPhrase;
                LNGENTERSTATUS = objMultiLang.Phrases["LNGENTERSTATUS"].LangPhrase;
                LNGENTERUSERNAME = objMultiLang.Phrases["LNGENTERUSERNAME"].LangPhrase;
                LNGERRCHART = objMultiLang.Phrases["LNGERRCHART"].LangPhrase;
                LNGERRCONNECTIONFAILED = objMultiLang.Phrases["LNGERRCONNECTIONFAILED"].LangPhrase;
                LNGERREDITFAILS = objMultiLang.Phrases["LNGERREDITFAILS"].LangPhrase;
                LNGERRINAPP = objMultiLang.Phrases["LNGERRINAPP"].LangPhrase;
                LNGERRLINE = objMultiLang.Phrases["LNGERRLINE"].LangPhrase;
                LNGERRMISSINGSTATS = objMultiLang.Phrases["LNGERRMISSINGSTATS"].LangPhrase;
                LNGERROREXECUTE = objMultiLang.Phrases["LNGERROREXECUTE"].LangPhrase;
                LNGERRROWFUNC = objMultiLang.Phrases["LNGERRROWFUNC"].LangPhrase;
                LNGERRROWHOURS = objMultiLang.Phrases["LNGERRROWHOURS"].LangPhrase;
                LNGERRROWREAD = objMultiLang.Phrases["LNGERRROWREAD"].LangPhrase;
                LNGERRSENDREPORT = objMultiLang.Phrases["LNGERRSENDREPORT"].LangPhrase;
                LNGERRSYSTEMERROR = objMultiLang.Phrases["LNGERRSYSTEMERROR"].LangPhrase;
                LNGERRTHISERROR = objMultiLang.Phrases["LNGERRTHISERROR"].LangPhrase;
                LNGERRTOMANYROWS = objMultiLang.Phrases["LNGERRTOMANYROWS"].LangPhrase;
                LNGEVENTS = objMultiLang.Phrases["LNGEVENTS"].LangPhrase;
                LNGEXCEEDSHRSHOURS = objMultiLang.Phrases["LNGEXCEEDSHRSHOURS"].LangPhrase;
                LNGEXCEEDSHRSLUNCH = objMultiLang.Phrases["LNGEXCEEDSHRSLUNCH"].LangPhrase;
                LNGEXCELALREADYOPENMSG = objMultiLang.Phrases["LNGEXCELALREADYOPENMSG"].LangPhrase;
                LNGEXCELNOTFOUND = objMultiLang.Phrases["LNGEXCELNOTFOUND"].LangPhrase;
                LNGEXCELOBJECTERROR = objMultiLang.Phrases["LNGEXCELOBJECTERROR"].LangPhrase;
                LNGEXCELPATH = objMultiLang.Phrases["LNGEXCELPATH"].LangPhrase;
                LNGEXIT = objMultiLang.Phrases["LNGEXIT"].LangPhrase;
                LNGEXPENSE = objMultiLang.Phrases["LNGEXPENSE"].LangPhrase;
                LNGEXPENSECHECKBOX = objMultiLang.Phrases["LNGEXPENSECHECKBOX"].LangPhrase;
                LNGEXPENSELABEL = objMultiLang.Phrases["LNGEXPENSELABEL"].LangPhrase;
                LNGEXPENSETT = objMultiLang.Phrases["LNGEXPENSETT"].LangPhrase;
                LNGEXPMSGBLANK = objMultiLang.Phrases["LNGEXPMSGBLANK"].LangPhrase;
                LNGEXPMSGCURRSIGN = objMultiLang.Phrases["LNGEXPMSGCURRSIGN"].LangPhrase;
                LNGEXPMSGSAMEVALUE = objMultiLang.Phrases["LNGEXPMSGSAMEVALUE"].LangPhrase;
                LNGEXPORTTOEXCEL = objMultiLang.Phrases["LNGEXPORTTOEXCEL"].LangPhrase;
                LNGEXTRAFIELD = objMultiLang.Phrases["LNGEXTRAFIELD"].LangPhrase;
                LNGEXTRAFIELDDESC = objMultiLang.Phrases["LNGEXTRAFIELDDESC"].LangPhrase;
                LNGFAILEDSAVESETTINGS = objMultiLang.Phrases["LNGFAILEDSAVESETTINGS"].LangPhrase;
                LNGFAILEDSAVEVALUE = objMultiLang.Phrases["LNGFAILEDSAVEVALUE"].LangPhrase;
                LNGFEBRUARY = objMultiLang.Phrases["LNGFEBRUARY"].LangPhrase;
                LNGFETCHINGAPPS = objMultiLang.Phrases["LNGFETCHINGAPPS"].LangPhrase;
                LNGFHDPROPERTIES = objMultiLang.Phrases["LNGFHDPROPERTIES"].LangPhrase;
                LNGFILTEROPTIONS = objMultiLang.Phrases["LNGFILTEROPTIONS"].LangPhrase;
                LNGFILTERS = objMultiLang.Phrases["LNGFILTERS"].LangPhrase;
                LNGFIRSTROWCANNOTBEDELETE = objMultiLang.Phrases["LNGFIRSTROWCANNOTBEDELETE"].LangPhrase;
                LNGFOLDERHOMEPAGE = objMultiLang.Phrases["LNGFOLDERHOMEPAGE"].LangPhrase;
                LNGFORMAT = objMultiLang.Phrases["LNGFORMAT"].LangPhrase;
                LNGFRIDAY = objMultiLang.Phrases["LNGFRIDAY"].LangPhrase;
                LNGFROM = objMultiLang.Phrases["LNGFROM"].LangPhrase;
                LNGFUNCTIONMOREDAYS = objMultiLang.Phrases["LNGFUNCTIONMOREDAYS"].LangPhrase;
                LNGGENERALSETTINGS = objMultiLang.Phrases["LNGGENERALSETTINGS"].LangPhrase;
                LNGGENERATEEXCELREPORTS = objMultiLang.Phrases["LNGGENERATEEXCELREPORTS"].LangPhrase;
                LNGGETORDERNUMBER = objMultiLang.Phrases["LNGGETORDERNUMBER"].LangPhrase;
                LNGGETVALUES = objMultiLang.Phrases["LNGGETVALUES"].LangPhrase;
                LNGGLOBALSETTINGS = objMultiLang.Phrases["LNGGLOBALSETTINGS"].LangPhrase;
                LNGGRID = objMultiLang.Phrases["LNGGRID"].LangPhrase;
                LNGHDCLIENTTOOLS = objMultiLang.Phrases["LNGHDCLIENTTOOLS"].LangPhrase;
                LNGHIDEPERSONALMORE = objMultiLang.Phrases["LNGHIDEPERSONALMORE"].LangPhrase;
                LNGHIDESTATISTICS = objMultiLang.Phrases["LNGHIDESTATISTICS"].LangPhrase;
                LNGHOME = objMultiLang.Phrases["LNGHOME"].LangPhrase;
                LNGHOURLYRATE = objMultiLang.Phrases["LNGHOURLYRATE"].LangPhrase;
                LNGHOURS = objMultiLang.Phrases["LNGHOURS"].LangPhrase;
                LNGINCLUDEBODY = objMultiLang.Phrases["LNGINCLUDEBODY"].LangPhrase;
                LNGINSTALLAPPAGAIN = objMultiLang.Phrases["LNGINSTALLAPPAGAIN"].LangPhrase;
                LNGINSTALLATIONTYPE = objMultiLang.Phrases["LNGINSTALLATIONTYPE"].LangPhrase;
                LNGINSTALLCOMPLETE = objMultiLang.Phrases["LNGINSTALLCOMPLETE"].LangPhrase;
                LNGINSTALLLOCALFILES = objMultiLang.Phrases["LNGINSTALLLOCALFILES"].LangPhrase;
                LNGINSTALLNOW = objMultiLang.Phrases["LNGINSTALLNOW"].LangPhrase;
                LNGINTEGRATEDSECURITY = objMultiLang.Phrases["LNGINTEGRATEDSECURITY"].LangPhrase;
                LNGINTERGRATEDBUY = objMultiLang.Phrases["LNGINTERGRATEDBUY"].LangPhrase;
                LNGINVALIDCHARACTER = objMultiLang.Phrases["LNGINVALIDCHARACTER"].LangPhrase;
                LNGINVALIDKEY = objMultiLang.Phrases["LNGINVALIDKEY"].LangPhrase;
                LNGJANUARY = objMultiLang.Phrases["LNGJANUARY"].LangPhrase;
                LNGJULY = objMultiLang.Phrases["LNGJULY"].LangPhrase;
                LNGJUNE = objMultiLang.Phrases["LNGJUNE"].LangPhrase;
                // This entry sits between LNGJUNE and LNGKEYWORDERROR, so it breaks the
                // alphabetical order kept elsewhere. Its field declaration is in the same place.
                LNGTALTADEXSERVERCONNECT = objMultiLang.Phrases["LNGTALTADEXSERVERCONNECT"].LangPhrase;
                LNGKEYWORDERROR = objMultiLang.Phrases["LNGKEYWORDERROR"].LangPhrase;
                LNGLABEL = objMultiLang.Phrases["LNGLABEL"].LangPhrase;
                LNGLANGUAGEOPTION = objMultiLang.Phrases["LNGLANGUAGEOPTION"].LangPhrase;
                LNGLESS = objMultiLang.Phrases["LNGLESS"].LangPhrase;
                // The lower-case "l" in this key and in its field name is part of the exact text
                // that is looked up, so both must keep the same casing.
                LNGlICENSE = objMultiLang.Phrases["LNGlICENSE"].LangPhrase;
                LNGLISTVALIDATING = objMultiLang.Phrases["LNGLISTVALIDATING"].LangPhrase;
                LNGLOADEXAMPLEDATA = objMultiLang.Phrases["LNGLOADEXAMPLEDATA"].LangPhrase;
                LNGLOADINGPRODUCTSETTINGSPLEASEWAIT = objMultiLang.Phrases["LNGLOADINGPRODUCTSETTINGSPLEASEWAIT"].LangPhrase;
                LNGLOADINGSET = objMultiLang.Phrases["LNGLOADINGSET"].LangPhrase;
                LNGLOADLICENSE = objMultiLang.Phrases["LNGLOADLICENSE"].LangPhrase;
                LNGLOCATION = objMultiLang.Phrases["LNGLOCATION"].LangPhrase;
                LNGLOGFILESFOUND = objMultiLang.Phrases["LNGLOGFILESFOUND"].LangPhrase;
                LNGLOGFILESPATH = objMultiLang.Phrases["LNGLOGFILESPATH"].LangPhrase;
                LNGMAILBOXNAMEISSUE = objMultiLang.Phrases["LNGMAILBOXNAMEISSUE"].LangPhrase;
                LNGMANAGEUSERS = objMultiLang.Phrases["LNGMANAGEUSERS"].LangPhrase;
                LNGMAPEMAIL = objMultiLang.Phrases["LNGMAPEMAIL"].LangPhrase;
                LNGMARCH = objMultiLang.Phrases["LNGMARCH"].LangPhrase;
                LNGMARKNEWAPPWITHDEFAULT = objMultiLang.Phrases["LNGMARKNEWAPPWITHDEFAULT"].LangPhrase;
                LNGMAY = objMultiLang.Phrases["LNGMAY"].LangPhrase;
                LNGMEETINGTAGSDOMAINS = objMultiLang.Phrases["LNGMEETINGTAGSDOMAINS"].LangPhrase;
                LNGMETA = objMultiLang.Phrases["LNGMETA"].LangPhrase;
                LNGMETAEMPTYMESS = objMultiLang.Phrases["LNGMETAEMPTYMESS"].LangPhrase;
                LNGMETASUPERCATEGORY = objMultiLang.Phrases["LNGMETASUPERCATEGORY"].LangPhrase;
                LNGMILE = objMultiLang.Phrases["LNGMILE"].LangPhrase;
                LNGMILECOST = objMultiLang.Phrases["LNGMILECOST"].LangPhrase;
                LNGMISSINGVALUE = objMultiLang.Phrases["LNGMISSINGVALUE"].LangPhrase;
                LNGMONDAY = objMultiLang.Phrases["LNGMONDAY"].LangPhrase;
                LNGMONTH = objMultiLang.Phrases["LNGMONTH"].LangPhrase;
                LNGMORE = objMultiLang.Phrases["LNGMORE"].LangPhrase;
                LNGMOREDAYS = objMultiLang.Phrases["LNGMOREDAYS"].LangPhrase;
                LNGMSGDELETE = objMultiLang.Phrases["LNGMSGDELETE"].LangPhrase;
                LNGMSGDUPLICATE = objMultiLang.Phrases["LNGMSGDUPLICATE"].LangPhrase;
                LNGMSGOLRESTART = objMultiLang.Phrases["LNGMSGOLRESTART"].LangPhrase;
                LNGMSGWORDLIMIT = objMultiLang.Phrases["LNGMSGWORDLIMIT"].LangPhrase;
                LNGNAME = objMultiLang.Phrases["LNGNAME"].LangPhrase;
                LNGNAMEFORREPORT = objMultiLang.Phrases["LNGNAMEFORREPORT"].LangPhrase;
                LNGNEWSPEVENT = objMultiLang.Phrases["LNGNEWSPEVENT"].LangPhrase;
                LNGNEWVERSION = objMultiLang.Phrases["LNGNEWVERSION"].LangPhrase;
                LNGNINVALIDLITERALS = objMultiLang.Phrases["LNGNINVALIDLITERALS"].LangPhrase;
                LNGNO = objMultiLang.Phrases["LNGNO"].LangPhrase;
                LNGNOAPPSFOUND = objMultiLang.Phrases["LNGNOAPPSFOUND"].LangPhrase;
                LNGNOASPSITE = objMultiLang.Phrases["LNGNOASPSITE"].LangPhrase;
                LNGNOCONNECTION = objMultiLang.Phrases["LNGNOCONNECTION"].LangPhrase;
                LNGNOCONNECTIONREVIEWCREDENTIALS = objMultiLang.Phrases["LNGNOCONNECTIONREVIEWCREDENTIALS"].LangPhrase;
                LNGNOCONNECTIONSQLAZURE = objMultiLang.Phrases["LNGNOCONNECTIONSQLAZURE"].LangPhrase;
                LNGNOCONNECTIONSQLAZURETRYAGAIN = objMultiLang.Phrases["LNGNOCONNECTIONSQLAZURETRYAGAIN"].LangPhrase;
                LNGNODATA = objMultiLang.Phrases["LNGNODATA"].LangPhrase;
                LNGNODATABASESETTING = objMultiLang.Phrases["LNGNODATABASESETTING"].LangPhrase;
                LNGNODATAREPORTEDYET = objMultiLang.Phrases["LNGNODATAREPORTEDYET"].LangPhrase;
                LNGNODOUBLES = objMultiLang.Phrases["LNGNODOUBLES"].LangPhrase;
                LNGNOINTERNETCONNECTION = objMultiLang.Phrases["LNGNOINTERNETCONNECTION"].LangPhrase;
                LNGNONE = objMultiLang.Phrases["LNGNONE"].LangPhrase;
                LNGNOPERSONALSETTING = objMultiLang.Phrases["LNGNOPERSONALSETTING"].LangPhrase;
                LNGNOSERVERCONNECTION = objMultiLang.Phrases["LNGNOSERVERCONNECTION"].LangPhrase;
                LNGNOTABLETOCREATEFOLDER = objMultiLang.Phrases["LNGNOTABLETOCREATEFOLDER"].LangPhrase;
                LNGNOTPOSTED = objMultiLang.Phrases["LNGNOTPOSTED"].LangPhrase;
                LNGNOTVALIDDBKANBAN = objMultiLang.Phrases["LNGNOTVALIDDBKANBAN"].LangPhrase;
                LNGNOWEBCOMPONENTS = objMultiLang.Phrases["LNGNOWEBCOMPONENTS"].LangPhrase;
                LNGNOVEMBER = objMultiLang.Phrases["LNGNOVEMBER"].LangPhrase;
                LNGNUMBERCHARACTERSORLESS = objMultiLang.Phrases["LNGNUMBERCHARACTERSORLESS"].LangPhrase;
                LNGNWUNREACHABLE = objMultiLang.Phrases["LNGNWUNREACHABLE"].LangPhrase;
                LNGO2KNEEDED = objMultiLang.Phrases["LNGO2KNEEDED"].LangPhrase;
                LNGOCTOBER = objMultiLang.Phrases["LNGOCTOBER"].LangPhrase;
                LNGOFFLINE = objMultiLang.Phrases["LNGOFFLINE"].LangPhrase;
                LNGOK = objMultiLang.Phrases["LNGOK"].LangPhrase;
                LNGONBEHALFCONFIRMATION = objMultiLang.Phrases["LNGONBEHALFCONFIRMATION"].LangPhrase;
                LNGONEYEAROLD = objMultiLang.Phrases["LNGONEYEAROLD"].LangPhrase;
                LNGONLINESTORE = objMultiLang.Phrases["LNGONLINESTORE"].LangPhrase;
                LNGONLYNUMERIC = objMultiLang.Phrases["LNGONLYNUMERIC"].LangPhrase;
                LNGOPENINGEXISTINGREPORT = objMultiLang.Phrases["LNGOPENINGEXISTINGREPORT"].LangPhrase;
                LNGOTHER = objMultiLang.Phrases["LNGOTHER"].LangPhrase;
                LNGOTHERSETTINGS = objMultiLang.Phrases["LNGOTHERSETTINGS"].LangPhrase;
                LNGPASSWORD = objMultiLang.Phrases["LNGPASSWORD"].LangPhrase;
                LNGPASSWORDCHARACTERLENGTH = objMultiLang.Phrases["LNGPASSWORDCHARACTERLENGTH"].LangPhrase;
                LNGPASSWORDCOMBINES = objMultiLang.Phrases["LNGPASSWORDCOMBINES"].LangPhrase;
                LNGPASSWORDCONTAININTEGER = objMultiLang.Phrases["LNGPASSWORDCONTAININTEGER"].LangPhrase;
                LNGPASSWORDCONTAINSPECIALSYMBOLS = objMultiLang.Phrases["LNGPASSWORDCONTAINSPECIALSYMBOLS"].LangPhrase;
                LNGPASSWORDCONTAINUPPERCASE = objMultiLang.Phrases["LNGPASSWORDCONTAINUPPERCASE"].LangPhrase;
                LNGPASSWORDLENGTH = objMultiLang.Phrases["LNGPASSWORDLENGTH"].LangPhrase;
                LNGPASTE = objMultiLang.Phrases["LNGPASTE"].LangPhrase;
                LNGPATH = objMultiLang.Phrases["LNGPATH"].LangPhrase;
                LNGPERDIEM = objMultiLang.Phrases["LNGPERDIEM"].LangPhrase;
                LNGPERMISSIONMAILBOXCALENDAR = objMultiLang.Phrases["LNGPERMISSIONMAILBOXCALENDAR"].LangPhrase;
                LNGPERMISSIONPUBLICFOLDER = objMultiLang.Phrases["LNGPERMISSIONPUBLICFOLDER"].LangPhrase;
                LNGPERMISSIONTOUSEPRODUCT = objMultiLang.Phrases["LNGPERMISSIONTOUSEPRODUCT"].LangPhrase;
                LNGPERSON = objMultiLang.Phrases["LNGPERSON"].LangPhrase;
                LNGPERSONALSETTINGS = objMultiLang.Phrases["LNGPERSONALSETTINGS"].LangPhrase;
                LNGPICKFOLDER = objMultiLang.Phrases["LNGPICKFOLDER"].LangPhrase;
                LNGPLEASEENTERONLYNUMERICVALUE = objMultiLang.Phrases["LNGPLEASEENTERONLYNUMERICVALUE"].LangPhrase;
                LNGPLEASETRYAGAIN = objMultiLang.Phrases["LNGPLEASETRYAGAIN"].LangPhrase;
                LNGPLEASEWAIT = objMultiLang.Phrases["LNGPLEASEWAIT"].LangPhrase;
                LNGPLEASEWAITEXMDATALOADING = objMultiLang.Phrases["LNGPLEASEWAITEXMDATALOADING"].LangPhrase;
                LNGPOSTED = objMultiLang.Phrases["LNGPOSTED"].LangPhrase;
                LNGPRINT = objMultiLang.Phrases["LNGPRINT"].LangPhrase;
                LNGPRIVATE = objMultiLang.Phrases["LNGPRIVATE"].LangPhrase;
                LNGPRODUCTUSERS = objMultiLang.Phrases["LNGPRODUCTUSERS"].LangPhrase;
                LNGPROVIDEVALIDEMAILADDRESS = objMultiLang.Phrases["LNGPROVIDEVALIDEMAILADDRESS"].LangPhrase;
                LNGQUARTER = objMultiLang.Phrases["LNGQUARTER"].LangPhrase;
                LNGRATE = objMultiLang.Phrases["LNGRATE"].LangPhrase;
                LNGRATESAREDEFINEDBY = objMultiLang.Phrases["LNGRATESAREDEFINEDBY"].LangPhrase;
                LNGREADINGAPP = objMultiLang.Phrases["LNGREADINGAPP"].LangPhrase;
                LNGREADINGDATA = objMultiLang.Phrases["LNGREADINGDATA"].LangPhrase;
                LNGREADONLYPROBLEM = objMultiLang.Phrases["LNGREADONLYPROBLEM"].LangPhrase;
                LNGRECURRING = objMultiLang.Phrases["LNGRECURRING"].LangPhrase;
                LNGREFRESHING = objMultiLang.Phrases["LNGREFRESHING"].LangPhrase;
                LNGREG1 = objMultiLang.Phrases["LNGREG1"].LangPhrase;
                LNGREG2 = objMultiLang.Phrases["LNGREG2"].LangPhrase;
                LNGREGCODE = objMultiLang.Phrases["LNGREGCODE"].LangPhrase;
                LNGREGISTRATION = objMultiLang.Phrases["LNGREGISTRATION"].LangPhrase;
                LNGREGISTRATIONFAILED = objMultiLang.Phrases["LNGREGISTRATIONFAILED"].LangPhrase;
                LNGREGISTRATIONPLEASEWAIT = objMultiLang.Phrases["LNGREGISTRATIONPLEASEWAIT"].LangPhrase;
                LNGREGISTRATIONSUCCEEDED = objMultiLang.Phrases["LNGREGISTRATIONSUCCEEDED"].LangPhrase;
                LNGREGNOW = objMultiLang.Phrases["LNGREGNOW"].LangPhrase;
                LNGREMOVELUNCH = objMultiLang.Phrases["LNGREMOVELUNCH"].LangPhrase;
                LNGREMOVEREPORTS = objMultiLang.Phrases["LNGREMOVEREPORTS"].LangPhrase;
                LNGREOPRTBEHALF = objMultiLang.Phrases["LNGREOPRTBEHALF"].LangPhrase;
                LNGREPASSWORD = objMultiLang.Phrases["LNGREPASSWORD"].LangPhrase;
                LNGREPORT = objMultiLang.Phrases["LNGREPORT"].LangPhrase;
                LNGREPORTCOSTPERTAG = objMultiLang.Phrases["LNGREPORTCOSTPERTAG"].LangPhrase;
                LNGREPORTCOUNTPERTAG = objMultiLang.Phrases["LNGREPORTCOUNTPERTAG"].LangPhrase;
                LNGREPORTDATE = objMultiLang.Phrases["LNGREPORTDATE"].LangPhrase;
                LNGREPORTEXPENSESPERTAG = objMultiLang.Phrases["LNGREPORTEXPENSESPERTAG"].LangPhrase;
                LNGREPORTHOURSPERTAG = objMultiLang.Phrases["LNGREPORTHOURSPERTAG"].LangPhrase;
                LNGREPORTINGDONE = objMultiLang.Phrases["LNGREPORTINGDONE"].LangPhrase;
                LNGREPORTINGINPROGRESS = objMultiLang.Phrases["LNGREPORTINGINPROGRESS"].LangPhrase;
                LNGREPORTMETA = objMultiLang.Phrases["LNGREPORTMETA"].LangPhrase;
                LNGREPORTS = objMultiLang.Phrases["LNGREPORTS"].LangPhrase;
                LNGREPORTTO = objMultiLang.Phrases["LNGREPORTTO"].LangPhrase;
                LNGREPORTTOACCESS = objMultiLang.Phrases["LNGREPORTTOACCESS"].LangPhrase;
                LNGREPORTTOASP = objMultiLang.Phrases["LNGREPORTTOASP"].LangPhrase;
                LNGREPORTTOEMAIL = objMultiLang.Phrases["LNGREPORTTOEMAIL"].LangPhrase;
                LNGREPORTTOSQL = objMultiLang.Phrases["LNGREPORTTOSQL"].LangPhrase;
                LNGREPORTTT = objMultiLang.Phrases["LNGREPORTTT"].LangPhrase;
                LNGRESIZEDROPDOWNFIELDS = objMultiLang.Phrases["LNGRESIZEDROPDOWNFIELDS"].LangPhrase;
                LNGRESOLVETAG = objMultiLang.Phrases["LNGRESOLVETAG"].LangPhrase;
                LNGRESTARTOUTLOOK = objMultiLang.Phrases["LNGRESTARTOUTLOOK"].LangPhrase;
                LNGRETYPEPASSWORDANDPASSWORDNOTMATCH = objMultiLang.Phrases["LNGRETYPEPASSWORDANDPASSWORDNOTMATCH"].LangPhrase;
                LNGRUNFROMFILESERVER = objMultiLang.Phrases["LNGRUNFROMFILESERVER"].LangPhrase;
                LNGSATURDAY = objMultiLang.Phrases["LNGSATURDAY"].LangPhrase;
                LNGSAVE = objMultiLang.Phrases["LNGSAVE"].LangPhrase;
                LNGSAVINGSETTINGSPLEASEWAIT = objMultiLang.Phrases["LNGSAVINGSETTINGSPLEASEWAIT"].LangPhrase;
                LNGSELECT = objMultiLang.Phrases["LNGSELECT"].LangPhrase;
                LNGSELECTDATABASECONNECTION = objMultiLang.Phrases["LNGSELECTDATABASECONNECTION"].LangPhrase;
                LNGSELECTEXISTINGSQLAZURADB = objMultiLang.Phrases["LNGSELECTEXISTINGSQLAZURADB"].LangPhrase;
                LNGSELECTEXISTINGSQLDB = objMultiLang.Phrases["LNGSELECTEXISTINGSQLDB"].LangPhrase;
                LNGSELECTLANGUAGE = objMultiLang.Phrases["LNGSELECTLANGUAGE"].LangPhrase;
                LNGSELECTMETA = objMultiLang.Phrases["LNGSELECTMETA"].LangPhrase;
                LNGSENDMEEMAIL = objMultiLang.Phrases["LNGSENDMEEMAIL"].LangPhrase;
                LNGSEPTEMBER = objMultiLang.Phrases["LNGSEPTEMBER"].LangPhrase;
                LNGSERIALKEY = objMultiLang.Phrases["LNGSERIALKEY"].LangPhrase;
                LNGSERVER = objMultiLang.Phrases["LNGSERVER"].LangPhrase;
                LNGSETTING = objMultiLang.Phrases["LNGSETTING"].LangPhrase;
                LNGSETTINGS = objMultiLang.Phrases["LNGSETTINGS"].LangPhrase;
                LNGSETTINGSTT = objMultiLang.Phrases["LNGSETTINGSTT"].LangPhrase;
                LNGSHOW = objMultiLang.Phrases["LNGSHOW"].LangPhrase;
                LNGSHOWSTATISTICS = objMultiLang.Phrases["LNGSHOWSTATISTICS"].LangPhrase;
                LNGSHUTDOWN = objMultiLang.Phrases["LNGSHUTDOWN"].LangPhrase;
                LNGSPECIALCHAR = objMultiLang.Phrases["LNGSPECIALCHAR"].LangPhrase;
                LNGSPMEMBERCHECK = objMultiLang.Phrases["LNGSPMEMBERCHECK"].LangPhrase;
                LNGSQLCREATEDBPERMISSION = objMultiLang.Phrases["LNGSQLCREATEDBPERMISSION"].LangPhrase;
                LNGSQLUPGRADEDBPERMISSION = objMultiLang.Phrases["LNGSQLUPGRADEDBPERMISSION"].LangPhrase;
                LNGSTARTDATE = objMultiLang.Phrases["LNGSTARTDATE"].LangPhrase;
                LNGSTARTTIME = objMultiLang.Phrases["LNGSTARTTIME"].LangPhrase;
                LNGSTATISTICS = objMultiLang.Phrases["LNGSTATISTICS"].LangPhrase;
                LNGSTRONGPASSWORDSPECI = objMultiLang.Phrases["LNGSTRONGPASSWORDSPECI"].LangPhrase;
                LNGSUBFOLDERISSUE = objMultiLang.Phrases["LNGSUBFOLDERISSUE"].LangPhrase;
                LNGSUBJECT = objMultiLang.Phrases["LNGSUBJECT"].LangPhrase;
                LNGSUBMIT = objMultiLang.Phrases["LNGSUBMIT"].LangPhrase;
                LNGSUBROUTINE = objMultiLang.Phrases["LNGSUBROUTINE"].LangPhrase;
                LNGSUM = objMultiLang.Phrases["LNGSUM"].LangPhrase;
                LNGSUNDAY = objMultiLang.Phrases["LNGSUNDAY"].LangPhrase;
                LNGSUPERCATEGORY = objMultiLang.Phrases["LNGSUPERCATEGORY"].LangPhrase;
                LNGTAGCATEGORY = objMultiLang.Phrases["LNGTAGCATEGORY"].LangPhrase;
                LNGTAGCOMBINATION = objMultiLang.Phrases["LNGTAGCOMBINATION"].LangPhrase;
                LNGTAGFIRST = objMultiLang.Phrases["LNGTAGFIRST"].LangPhrase;
                LNGTAGS = objMultiLang.Phrases["LNGTAGS"].LangPhrase;
                LNGTAGTYPE = objMultiLang.Phrases["LNGTAGTYPE"].LangPhrase;
                LNGTAGTYPEFIRST = objMultiLang.Phrases["LNGTAGTYPEFIRST"].LangPhrase;
                LNGTAGVALUE = objMultiLang.Phrases["LNGTAGVALUE"].LangPhrase;
                LNGTASK = objMultiLang.Phrases["LNGTASK"].LangPhrase;
                LNGTCREPORTSURE1 = objMultiLang.Phrases["LNGTCREPORTSURE1"].LangPhrase;
                LNGTCUSER = objMultiLang.Phrases["LNGTCUSER"].LangPhrase;
                LNGTEST = objMultiLang.Phrases["LNGTEST"].LangPhrase;
                LNGTHURSDAY = objMultiLang.Phrases["LNGTHURSDAY"].LangPhrase;
                LNGTICKETSTATUS = objMultiLang.Phrases["LNGTICKETSTATUS"].LangPhrase;
                LNGTIMEMANIPULATION = objMultiLang.Phrases["LNGTIMEMANIPULATION"].LangPhrase;
                LNGTIMEREPORTED = objMultiLang.Phrases["LNGTIMEREPORTED"].LangPhrase;
                LNGTITLE = objMultiLang.Phrases["LNGTITLE"].LangPhrase;
                LNGTO = objMultiLang.Phrases["LNGTO"].LangPhrase;
                LNGTOTALCOST = objMultiLang.Phrases["LNGTOTALCOST"].LangPhrase;
                LNGTRIALENDED = objMultiLang.Phrases["LNGTRIALENDED"].LangPhrase;
                LNGTRYAGAIN = objMultiLang.Phrases["LNGTRYAGAIN"].LangPhrase;
                LNGTUESDAY = objMultiLang.Phrases["LNGTUESDAY"].LangPhrase;
                LNGUNINSTALLDESC2 = objMultiLang.Phrases["LNGUNINSTALLDESC2"].LangPhrase;
                LNGUNREG = objMultiLang.Phrases["LNGUNREG"].LangPhrase;
                LNGUNSUBSCRIBED = objMultiLang.Phrases["LNGUNSUBSCRIBED"].LangPhrase;
                LNGUPGRADEMESSAGE = objMultiLang.Phrases["LNGUPGRADEMESSAGE"].LangPhrase;
                LNGUSEDEFAULTCALENDAR = objMultiLang.Phrases["LNGUSEDEFAULTCALENDAR"].LangPhrase;
                LNGUSER = objMultiLang.Phrases["LNGUSER"].LangPhrase;
                LNGUSERCATEGORY = objMultiLang.Phrases["LNGUSERCATEGORY"].LangPhrase;
                LNGUSERNAME = objMultiLang.Phrases["LNGUSERNAME"].LangPhrase;
                LNGUSERNAMECONTAINILLEGALCHARACTERS = objMultiLang.Phrases["LNGUSERNAMECONTAINILLEGALCHARACTERS"].LangPhrase;
                LNGUSESYSTEMLANGUAGE = objMultiLang.Phrases["LNGUSESYSTEMLANGUAGE"].LangPhrase;
                LNGWAITFORMAIL = objMultiLang.Phrases["LNGWAITFORMAIL"].LangPhrase;
                // LNGWAITFORMAIL comes before LNGVALIDCURRENCY here and in the field list, so the
                // alphabetical order does not hold at this point.
                LNGVALIDCURRENCY = objMultiLang.Phrases["LNGVALIDCURRENCY"].LangPhrase;
                LNGVALUE = objMultiLang.Phrases["LNGVALUE"].LangPhrase;
                LNGVALUETHATEXCEEDSWHOLEDAY = objMultiLang.Phrases["LNGVALUETHATEXCEEDSWHOLEDAY"].LangPhrase;
                LNGWEBSTOREBUY = objMultiLang.Phrases["LNGWEBSTOREBUY"].LangPhrase;
                LNGWEDNESDAY = objMultiLang.Phrases["LNGWEDNESDAY"].LangPhrase;
                LNGWEEK = objMultiLang.Phrases["LNGWEEK"].LangPhrase;
                LNGWEEKDAY = objMultiLang.Phrases["LNGWEEKDAY"].LangPhrase;
                LNGWEEKDEF = objMultiLang.Phrases["LNGWEEKDEF"].LangPhrase;
                LNGWHICHDEPARTMENT = objMultiLang.Phrases["LNGWHICHDEPARTMENT"].LangPhrase;
                LNGWILLFUNCTION = objMultiLang.Phrases["LNGWILLFUNCTION"].LangPhrase;
                LNGWORKING1 = objMultiLang.Phrases["LNGWORKING1"].LangPhrase;
                LNGWORKINGONIT = objMultiLang.Phrases["LNGWORKINGONIT"].LangPhrase;
                LNGWRITESUBJECT = objMultiLang.Phrases["LNGWRITESUBJECT"].LangPhrase;
                LNGYEAR = objMultiLang.Phrases["LNGYEAR"].LangPhrase;
                LNGYEARDEF = objMultiLang.Phrases["LNGYEARDEF"].LangPhrase;
                LNGYEARS = objMultiLang.Phrases["LNGYEARS"].LangPhrase;
                LNGYOUDONOTHAVEPERMISSIONTOCREATELIST = objMultiLang.Phrases["LNGYOUDONOTHAVEPERMISSIONTOCREATELIST"].LangPhrase;
                // This is the only looked-up key without the LNG prefix.
                THANKYOUFORBUYING = objMultiLang.Phrases["THANKYOUFORBUYING"].LangPhrase;
            }
			catch (Exception _error )
			{
                // The error handler gets the exception and a stack trace that skips the current
                // frame (skip count 1, with file and line data). The exception is not rethrown, so
                // the constructor still returns a usable object even though some fields may be
                // null.
                cErrorHandling clsErr = new cErrorHandling(new StackTrace(1, true), _error);
			}
		}

		/// <summary>
		/// These fields have no initializer. Each one is null until LoadLanguages assigns it.
		/// </summary>
		public string LNGNODBCONFIGURE;
		public string LNG255CHARS;
		public string LNGABOUT;
		public string LNGADD;
		public string LNGADDEPARTMENT;
		public string LNGADDINDISABLED1;
		public string LNGADDINDISABLED2;
		public string LNGADDING2050;
		public string LNGADDITIONALLICENSE;
		public string LNGADDMETAINAPPBODY;
		public string LNGADDTOANOTHER;
		public string LNGADDUSER;
		public string LNGADDUSERS;
		public string LNGADMIMISTRATORPRIVILEGES;
		public string LNGADMINISTRATOR;
		public string LNGADMINSPECIFIEDPERSONSRATE;
		public string LNGADVANCED;
		public string LNGALL;
		public string LNGALLOWREPORTINGOFALLEMPTYFIELDS;
		public string LNGALLVALUESNOTFILLEDOUT;
		public string LNGANALYZE;
		public string LNGANOTHERWEEK;
		public string LNGAPPOINTMENTS;
		public string LNGAPPOINTNOTE;
		public string LNGAPPSCREATED;
		public string LNGAPRIL;
		public string LNGATLEASTONETAG;
		public string LNGATLEASTONETAGVALUE;
		public string LNGAUGUST;
		public string LNGAUTOADDPROPERTIES;
		public string LNGBACK;
		public string LNGBUY;
		public string LNGBY;
		public string LNGCACHECLEARED;
		public string LNGCALENDAR;
		public string LNGCANCEL;
		public string LNGCANNOTBLANK;
		public string LNGCANNOTOPENOLDVERSION;
		public string LNGCATEGORY;
		public string LNGCBREPORTS;
		public string LNGCHANGESQLAZUREUSER;
		public string LNGCHECKPERM;
		public string LNGCHOOSECONNECTION;
		public string LNGCLEARCACHE;
		public string LNGCONFLICTEXTRAVALUE;
		public string LNGCONFLICTVALUE;
		public string LNGCONNECTINGTODATABASE;
		public string LNGCONNECTINGTODATABASEORSPSITE;
		public string LNGCONNECTIONFAILED;
		public string LNGCONNECTIONSUCCEEDED;
		public string LNGCONNETCIONPROBLEM;
		public string LNGCONVERTFULLDAYSTOHOURS;
		public string LNGCOPY;
		public string LNGCOPYEMAILMSG;
		public string LNGCOST;
		public string LNGCOSTCARRIER;
		public string LNGCOSTOFITEMSPERPERCALENDARAPPOINTMENT;
		public string LNGCOSTSANDRATES;
		public string LNGCREATELOCALCUBE;
		public string LNGCREATENEWACCESSDATABASE;
		public string LNGCREATESQLAZUREDATABASE;
		public string LNGCREATINGDATABASE;
		public string LNGCREATINGEXCELREPORT;
		public string LNGCREATINGPFHDEXCELREPORT;
		public string LNGCUSTOMER;
		public string LNGDATABASE;
		public string LNGDATABASECREATED;
		public string LNGDATABASELOADED;
		public string LNGDATABASENAMECONTAINILLEGALCHARACTERS;
		public string LNGDATABSEEXISTS;
		public string LNGDATE;
		public string LNGDATERANGE;
		public string LNGDAY;
		public string LNGDAYSBEFORE;
		public string LNGDECEMBER;
		public string LNGDEFINERATEBY;
		public string LNGDELATEACCESSDB;
		public string LNGDELETE;
		public string LNGDELETEBELOWROWFIRST;
		public string LNGDELETEITEMSUBJECT;
		public string LNGDELETETAGCATEGORYFIRST;
		public string LNGDELETEUSERCALENDAR;
		public string LNGDEPARTMENT;
		public string LNGDESCRIPTION;
		public string LNGDIAFNOSTICS;
		public string LNGDIGITS;
		public string LNGDLL;
		public string LNGDOWNLOADREPORT;
		public string LNGEDIT;
		public string LNGEDITEXPLABEL;
		public string LNGEMAIL;
		public string LNGEMAILORDOMAIN;
		public string LNGENABLED;
		public string LNGENABLEDEFAULTVALUEFOREMPTYFIELD;
		public string LNGENABLEEMAILDOMAIN;
		public string LNGENABLEITEMS;
		public string LNGENABLEMETAMANDATORY;
		public string LNGENABLEPLANNINGINFORMATION;
		public string LNGENDAPP;
		public string LNGENDDATE;
		public string LNGENDTIME;
		public string LNGENTERBOTHFIELDS;
		public string LNGENTERCALLER;
		public string LNGENTERCALLERCATEGORY;
		public string LNGENTERDATABASENAME;
		public string LNGENTEREMAILIDOFORGANIZATION;
		public string LNGENTERKEYDESCRIPTION;
		public string LNGENTERPASSWORD;
		public string LNGENTERRETYPEPASSWORD;
		public string LNGENTERSERVERNAME;
		public string LNGENTERSTATUS;
		public string LNGENTERUSERNAME;
		public string LNGERRCHART;
		public string LNGERRCONNECTIONFAILED;
		public string LNGERREDITFAILS;
		public string LNGERRINAPP;
		public string LNGERRLINE;
		public string LNGERRMISSINGSTATS;
		public string LNGERROREXECUTE;
		public string LNGERRROWFUNC;
		public string LNGERRROWHOURS;
		public string LNGERRROWREAD;
		public string LNGERRSENDREPORT;
		public string LNGERRSYSTEMERROR;
		public string LNGERRTHISERROR;
		public string LNGERRTOMANYROWS;
		public string LNGEVENTS;
		public string LNGEXCEEDSHRSHOURS;
		public string LNGEXCEEDSHRSLUNCH;
		public string LNGEXCELALREADYOPENMSG;
		public string LNGEXCELNOTFOUND;
		public string LNGEXCELOBJECTERROR;
		public string LNGEXCELPATH;
		public string LNGEXIT;
		public string LNGEXPENSE;
		public string LNGEXPENSECHECKBOX;
		public string LNGEXPENSELABEL;
		public string LNGEXPENSETT;
		public string LNGEXPMSGBLANK;
		public string LNGEXPMSGCURRSIGN;
		public string LNGEXPMSGSAMEVALUE;
		public string LNGEXPORTTOEXCEL;
		public string LNGEXTRAFIELD;
		public string LNGEXTRAFIELDDESC;
		public string LNGFAILEDSAVESETTINGS;
		public string LNGFAILEDSAVEVALUE;
		public string LNGFEBRUARY;
		public string LNGFETCHINGAPPS;
		public string LNGFHDPROPERTIES;
		public string LNGFILTEROPTIONS;
		public string LNGFILTERS;
		public string LNGFIRSTROWCANNOTBEDELETE;
		public string LNGFOLDERHOMEPAGE;
		public string LNGFORMAT;
		public string LNGFRIDAY;
		public string LNGFROM;
		public string LNGFUNCTIONMOREDAYS;
		public string LNGGENERALSETTINGS;
		public string LNGGENERATEEXCELREPORTS;
		public string LNGGETORDERNUMBER;
		public string LNGGETVALUES;
		public string LNGGLOBALSETTINGS;
		public string LNGGRID;
		public string LNGHDCLIENTTOOLS;
		public string LNGHIDEPERSONALMORE;
		public string LNGHIDESTATISTICS;
		public string LNGHOME;
		public string LNGHOURLYRATE;
		public string LNGHOURS;
		public string LNGINCLUDEBODY;
		public string LNGINSTALLAPPAGAIN;
		public string LNGINSTALLATIONTYPE;
		public string LNGINSTALLCOMPLETE;
		public string LNGINSTALLLOCALFILES;
		public string LNGINSTALLNOW;
		public string LNGINTEGRATEDSECURITY;
		public string LNGINTERGRATEDBUY;
		public string LNGINVALIDCHARACTER;
		public string LNGINVALIDKEY;
		public string LNGJANUARY;
		public string LNGJULY;
		public string LNGJUNE;
		public string LNGTALTADEXSERVERCONNECT;
		public string LNGKEYWORDERROR;
		public string LNGLABEL;
		public string LNGLANGUAGEOPTION;
		public string LNGLESS;
		public string LNGlICENSE;
		public string LNGLISTVALIDATING;
		public string LNGLOADEXAMPLEDATA;
		public string LNGLOADINGPRODUCTSETTINGSPLEASEWAIT;
		public string LNGLOADINGSET;
		public string LNGLOADLICENSE;
		public string LNGLOCATION;
		public string LNGLOGFILESFOUND;
		public string LNGLOGFILESPATH;
		public string LNGMAILBOXNAMEISSUE;
		public string LNGMANAGEUSERS;
		public string LNGMAPEMAIL;
		public string LNGMARCH;
		public string LNGMARKNEWAPPWITHDEFAULT;
		public string LNGMAY;
		public string LNGMEETINGTAGSDOMAINS;
		public string LNGMETA;
		public string LNGMETAEMPTYMESS;
		public string LNGMETASUPERCATEGORY;
		public string LNGMILE;
		public string LNGMILECOST;
		public string LNGMISSINGVALUE;
		public string LNGMONDAY;
		public string LNGMONTH;
		public string LNGMORE;
		public string LNGMOREDAYS;
		public string LNGMSGDELETE;
		public string LNGMSGDUPLICATE;
		public string LNGMSGOLRESTART;
		public string LNGMSGWORDLIMIT;
		public string LNGNAME;
		public string LNGNAMEFORREPORT;
		public string LNGNEWSPEVENT;
		public string LNGNEWVERSION;
		public string LNGNINVALIDLITERALS;
		public string LNGNO;
		public string LNGNOAPPSFOUND;
		public string LNGNOASPSITE;
		public string LNGNOCONNECTION;
		public string LNGNOCONNECTIONREVIEWCREDENTIALS;
		public string LNGNOCONNECTIONSQLAZURE;
		public string LNGNOCONNECTIONSQLAZURETRYAGAIN;
		public string LNGNODATA;
		public string LNGNODATABASESETTING;
		public string LNGNODATAREPORTEDYET;
		public string LNGNODOUBLES;
		public string LNGNOINTERNETCONNECTION;
		public string LNGNONE;
		public string LNGNOPERSONALSETTING;
		public string LNGNOSERVERCONNECTION;
		public string LNGNOTABLETOCREATEFOLDER;
		public string LNGNOTPOSTED;
		public string LNGNOTVALIDDBKANBAN;
		public string LNGNOWEBCOMPONENTS;
		public string LNGNOVEMBER;
		public string LNGNUMBERCHARACTERSORLESS;
		public string LNGNWUNREACHABLE;
		public string LNGO2KNEEDED;
		public string LNGOCTOBER;
		public string LNGOFFLINE;
		public string LNGOK;
		public string LNGONBEHALFCONFIRMATION;
		public string LNGONEYEAROLD;
		public string LNGONLINESTORE;
		public string LNGONLYNUMERIC;
		public string LNGOPENINGEXISTINGREPORT;
		public string LNGOTHER;
		public string LNGOTHERSETTINGS;
		public string LNGPASSWORD;
		public string LNGPASSWORDCHARACTERLENGTH;
		public string LNGPASSWORDCOMBINES;
		public string LNGPASSWORDCONTAININTEGER;
		public string LNGPASSWORDCONTAINSPECIALSYMBOLS;
		public string LNGPASSWORDCONTAINUPPERCASE;
		public string LNGPASSWORDLENGTH;
		public string LNGPASTE;
		public string LNGPATH;
		public string LNGPERDIEM;
		public string LNGPERMISSIONMAILBOXCALENDAR;
		public string LNGPERMISSIONPUBLICFOLDER;
		public string LNGPERMISSIONTOUSEPRODUCT;
		public string LNGPERSON;
		public string LNGPERSONALSETTINGS;
		public string LNGPICKFOLDER;
		public string LNGPLEASEENTERONLYNUMERICVALUE;
		public string LNGPLEASETRYAGAIN;
		public string LNGPLEASEWAIT;
		public string LNGPLEASEWAITEXMDATALOADING;
		public string LNGPOSTED;
		public string LNGPRINT;
		public string LNGPRIVATE;
		public string LNGPRODUCTUSERS;
		public string LNGPROVIDEVALIDEMAILADDRESS;
		public string LNGQUARTER;
		public string LNGRATE;
		public string LNGRATESAREDEFINEDBY;
		public string LNGREADINGAPP;
		public string LNGREADINGDATA;
		public string LNGREADONLYPROBLEM;
		public string LNGRECURRING;
		public string LNGREFRESHING;
		public string LNGREG1;
		public string LNGREG2;
		public string LNGREGCODE;
		public string LNGREGISTRATION;
		public string LNGREGISTRATIONFAILED;
		public string LNGREGISTRATIONPLEASEWAIT;
		public string LNGREGISTRATIONSUCCEEDED;
		public string LNGREGNOW;
		public string LNGREMOVELUNCH;
		public string LNGREMOVEREPORTS;
		public string LNGREOPRTBEHALF;
		public string LNGREPASSWORD;
		public string LNGREPORT;
		public string LNGREPORTCOSTPERTAG;
		public string LNGREPORTCOUNTPERTAG;
		public string LNGREPORTDATE;
		public string LNGREPORTEXPENSESPERTAG;
		public string LNGREPORTHOURSPERTAG;
		public string LNGREPORTINGDONE;
		public string LNGREPORTINGINPROGRESS;
		public string LNGREPORTMETA;
		public string LNGREPORTS;
		public string LNGREPORTTO;
		public string LNGREPORTTOACCESS;
		public string LNGREPORTTOASP;
		public string LNGREPORTTOEMAIL;
		public string LNGREPORTTOSQL;
		public string LNGREPORTTT;
		public string LNGRESIZEDROPDOWNFIELDS;
		public string LNGRESOLVETAG;
		public string LNGRESTARTOUTLOOK;
		public string LNGRETYPEPASSWORDANDPASSWORDNOTMATCH;
		public string LNGRUNFROMFILESERVER;
		public string LNGSATURDAY;
		public string LNGSAVE;
		public string LNGSAVINGSETTINGSPLEASEWAIT;
		public string LNGSELECT;
		public string LNGSELECTDATABASECONNECTION;
		public string LNGSELECTEXISTINGSQLAZURADB;
		public string LNGSELECTEXISTINGSQLDB;
		public string LNGSELECTLANGUAGE;
		public string LNGSELECTMETA;
		public string LNGSENDMEEMAIL;
		public string LNGSEPTEMBER;
		public string LNGSERIALKEY;
		public string LNGSERVER;
		public string LNGSETTING;
		public string LNGSETTINGS;
		public string LNGSETTINGSTT;
		public string LNGSHOW;
		public string LNGSHOWSTATISTICS;
		public string LNGSHUTDOWN;
		public string LNGSPECIALCHAR;
		public string LNGSPMEMBERCHECK;
		public string LNGSQLCREATEDBPERMISSION;
		public string LNGSQLUPGRADEDBPERMISSION;
		public string LNGSTARTDATE;
		public string LNGSTARTTIME;
		public string LNGSTATISTICS;
		public string LNGSTRONGPASSWORDSPECI;
		public string LNGSUBFOLDERISSUE;
		public string LNGSUBJECT;
		public string LNGSUBMIT;
		public string LNGSUBROUTINE;
		public string LNGSUM;
		public string LNGSUNDAY;
		public string LNGSUPERCATEGORY;
		public string LNGTAGCATEGORY;
		public string LNGTAGCOMBINATION;
		public string LNGTAGFIRST;
		public string LNGTAGS;
		public string LNGTAGTYPE;
		public string LNGTAGTYPEFIRST;
		public string LNGTAGVALUE;
		public string LNGTASK;
		public string LNGTCREPORTSURE1;
		public string LNGTCUSER;
		public string LNGTEST;
		public string LNGTHURSDAY;
		public string LNGTICKETSTATUS;
		public string LNGTIMEMANIPULATION;
		public string LNGTIMEREPORTED;
		public string LNGTITLE;
		public string LNGTO;
		public string LNGTOTALCOST;
		public string LNGTRIALENDED;
		public string LNGTRYAGAIN;
		public string LNGTUESDAY;
		public string LNGUNINSTALLDESC2;
		public string LNGUNREG;
		public string LNGUNSUBSCRIBED;
		public string LNGUPGRADEMESSAGE;
		public string LNGUSEDEFAULTCALENDAR;
		public string LNGUSER;
		public string LNGUSERCATEGORY;
		public string LNGUSERNAME;
		public string LNGUSERNAMECONTAINILLEGALCHARACTERS;
		public string LNGUSESYSTEMLANGUAGE;
		public string LNGWAITFORMAIL;
		public string LNGVALIDCURRENCY;
		public string LNGVALUE;
		public string LNGVALUETHATEXCEEDSWHOLEDAY;
		public string LNGWEBSTOREBUY;
		public string LNGWEDNESDAY;
		public string LNGWEEK;
		public string LNGWEEKDAY;
		public string LNGWEEKDEF;
		public string LNGWHICHDEPARTMENT;
		public string LNGWILLFUNCTION;
		public string LNGWORKING1;
		public string LNGWORKINGONIT;
		public string LNGWRITESUBJECT;
		public string LNGYEAR;
		public string LNGYEARDEF;
		public string LNGYEARS;
		public string LNGYOUDONOTHAVEPERMISSIONTOCREATELIST;

		public string THANKYOUFORBUYING;
        /// <summary>
        /// The last fields are fixed English texts that are never looked up. They keep these values
        /// whatever language or resource is chosen, and they are set even when loading fails.
        /// </summary>
        public string TCSPNOTPRESENT = "TimeCard for SharePoint feature is not activated on SharePoint site.";
        /// <summary>
        /// This text ends with "contact " and a trailing space, so callers are expected to append
        /// the contact to it.
        /// </summary>
        public string TCSPCALENDARNOTPRESENT = "Your calendar is not created on SharePoint site. Please contact ";
	    public string NOTAGGINGINRECURRINGEXP = "You can only tag appointment by opening the series";

        /// <summary>
        /// Also fixed English and outside the language resource, like the texts above.
        /// </summary>
        public string LNGTCSYNCHFIRSTTIME = "Please wait, TimeCard synchronizing appointments first time.";
	}

}
