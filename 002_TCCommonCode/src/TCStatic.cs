/*
 * Holds the program's shared state in static fields (language strings, data layer, connection
 * info, and personal and global settings) together with the routines that fill them. LoadSettings
 * runs the start-up sequence: it sets the language, loads the personal JSON file, and loads global
 * settings from a JSON file or from a registry connection. It then overlays personal values read
 * from a SharePoint database and can attach to Outlook. CopyGlobalSettingstoPersonalSettings
 * pushes global values into the personal object, either rebuilding the tag lists or merging them
 * by position. Most methods call LogAndCheck first and report exceptions to the shared error
 * handler instead of throwing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;

namespace TCCommonCode
{
	public static class TCStatic
	{
		/// <summary>
		/// When true, LoadSettings passes the personal documents folder to LoadGlobalSettings as
		/// the database path, and GetTCWGLogo always returns the default logo.
		/// </summary>
		public static bool IsSingleUser = false;
		/// <summary>
		/// Set only by LoadSettings when LoadRootCalendar is requested. It holds either the folder
		/// open in the active explorer or the default calendar.
		/// </summary>
		public static Microsoft.Office.Interop.Outlook.MAPIFolder oufRootFolder;
		public const string ProductName = "TimeCard";
		public const string TCClientTool = "TimeCard Client Tool";
		/// <summary>
		/// A cOutlookCloseEventHandler object
		/// </summary>
		public static bs365.cOutlookCloseEventHandler objOlEvent;
		/// <summary>
		/// If this bit is True, we force Shared settings prompt for TClient Tool
		/// </summary>
		public const bool ISWorkGroupClientTool = false;
		public const bool ISWorkGroupTesting = false;
		public const bool TCSPSynchTesting = false;
		public const bool IsPremium = false;
		public const bool IsDebug = false;
		/// <summary>
		/// A cLangConstants object
		/// </summary>
		public static cLangConstants objLang;
		/// <summary>
		/// A cDataLayer object
		/// </summary>
		public static TCCommonCode.DBCode.cDataLayer objDataLayer;
		/// <summary>
		/// A cConnectionInfo object (To keep TC's Conection info)
		/// </summary>
		public static bs365.cConnectionInfo objTCConInfo;
		/// <summary>
		/// A cPersonalSettings object
		/// </summary>
		public static cPersonalSettings objPersonalSettings;
		/// <summary>
		/// A cGlobalSettings object
		/// </summary>
		public static cGlobalSettings objGlobalSettings;
		/// <summary>
		/// Copied into objPersonalSettings.strListGUID by CallSharingOptions after a new database
		/// connection has been saved.
		/// </summary>
		public static string strListGUID = "";
		public static bool blnShutdownSynch = false;
		#region TC SharePoint ID Code
		/// <summary>
		/// Builds the key "TCSPID", or "TCSPID@KS@" followed by the personal list GUID once that
		/// GUID is set. The GUID is passed through LimitCharactersToString with a limit of 40 and
		/// then has its braces removed. With no personal settings, or an empty GUID, the result is
		/// just "TCSPID".
		/// </summary>
		public static string TCSPID {
			get {
				string strTCSPID = "TCSPID";
				if (objPersonalSettings != null && !string.IsNullOrEmpty(objPersonalSettings.strListGUID)) {
					strTCSPID = strTCSPID + "@KS@" + bs365.cCommonFunctions.LimitCharactersToString(objPersonalSettings.strListGUID, 40).Replace("{", "").Replace("}", "");
				}
				return strTCSPID;
			}
		}
		#endregion
		#region TC Language Routines
		/// <summary>
		/// Setup Default Language
		/// </summary>
		public static void SetupLanguage()
		{
			// When LogAndCheck returns false the method does nothing, so objLang keeps its
			// previous value, which may be null.
			if (!bs365.cCommonFunctions.LogAndCheck("SetupLanguage", "TCCommonCode.TCStatic", "", ""))
				return;
			try {
				// The language text comes from the embedded TC resource, and language index 0 is
				// passed as the default.
				string strtcText = TCCommonCode.Properties.Resources.TC.ToString();
				objLang = new cLangConstants(strtcText, 0);
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
			}
		}

		/// <summary>
		/// Same as the parameterless overload, except that LangID is first mapped through
		/// GetlocalLanguagefromReturnValue. LoadSettings calls it after reading the language stored
		/// in the personal settings.
		/// </summary>
		public static void SetupLanguage(int LangID)
		{
			if (!bs365.cCommonFunctions.LogAndCheck("SetupLanguage_LangID " + bs365.cCommonFunctions.ApplicationName, "TCCommonCode.TCStatic", "", ""))
				return;
			try {
				string strtcText = TCCommonCode.Properties.Resources.TC.ToString();
				int intlng = bs365.cCommonFunctions.GetlocalLanguagefromReturnValue(LangID);
				objLang = new cLangConstants(strtcText, intlng);
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
			}
		}
		#endregion
		#region TC Path routines
		/// <summary>
		/// Get (or create) TC's User Documents Folder
		/// </summary>
		public static string GetTCMyDocumentsFolder()
		{
			// Returns an empty string, not a path, when LogAndCheck fails or the folder cannot be
			// created.
			if (!bs365.cCommonFunctions.LogAndCheck("GetTCMyDocumentsFolder", "TCCommonCode.TCStatic", "", ""))
				return "";
			try {
				// Resolves to the "My TimeCards" subfolder of the user's Personal special folder,
				// and creates it on first use.
				string foldername = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My TimeCards");
				if (!System.IO.Directory.Exists(foldername)) {
					System.IO.Directory.CreateDirectory(foldername);
				}
				return foldername;
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
				return "";
			}
		}

		/// <summary>
		/// Returns the contents of ReportPath.txt in the documents folder with every newline
		/// removed, so a file ending in a line break still yields a usable path. Without that file
		/// it returns the application base directory, and on any error an empty string.
		/// </summary>
		public static string ReadReportPath()
		{
			if (!bs365.cCommonFunctions.LogAndCheck("ReadReportPath", "TCCommonCode.TCStatic", "", ""))
				return "";
			try {
				string strdesktopfolder = GetTCMyDocumentsFolder();
				string repfilepath = System.IO.Path.Combine(strdesktopfolder, "ReportPath.txt");
				string strretval;
				if (System.IO.File.Exists(repfilepath)) {
					strretval = System.IO.File.ReadAllText(repfilepath);
					strretval = strretval.Replace(Environment.NewLine, "");
				} else {
					strretval = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
				}
				return strretval;
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
				return "";
			}
		}

		/// <summary>
		/// Personal or Global TC's data will save in following folder
		/// </summary>
		public static string GetTCAPPFolderPath()
		{
			// GetPersonalSettingsPath and GetGlobalSettingsPath both build on this folder. If it
			// comes back empty, Path.Combine leaves them with a bare file name relative to the
			// working directory.
			if (!bs365.cCommonFunctions.LogAndCheck("GetTCAPPFolderPath", "TCCommonCode.TCStatic", "", ""))
				return "";
			try {
				string strPath = bs365.cCommonFunctions.getAppFolderPath("TC");
				return strPath;
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
				return "";
			}
		}

		public static string GetPersonalSettingsPath()
		{
			if (!bs365.cCommonFunctions.LogAndCheck("GetPersonalSettingsPath", "TCCommonCode.TCStatic", "", ""))
				return "";
			try {
				string strFileTempName = GetTCAPPFolderPath();
				strFileTempName = System.IO.Path.Combine(strFileTempName, "TCPersonalSettings.txt");
				return strFileTempName;
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
				return "";
			}
		}


		public static string GetGlobalSettingsPath()
		{
			if (!bs365.cCommonFunctions.LogAndCheck("GetGlobalSettingsPath", "TCCommonCode.TCStatic", "", ""))
				return "";
			try {
				string strFileTempName = GetTCAPPFolderPath();
				strFileTempName = System.IO.Path.Combine(strFileTempName, "TCGlobalSettings.txt");
				return strFileTempName;
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
				return "";
			}
		}
		#endregion
		#region TC Registry Routines
		/// <summary>
		/// Reads a value under the TimeCard Settings registry key. A failed registry read is
		/// swallowed and treated the same as an empty value.
		/// </summary>
		public static string ReadRegistry(string RegistryKey, object DefaultValue)
		{
			if (!bs365.cCommonFunctions.LogAndCheck("ReadRegistry", "CBCommonCodes.cCommonVariables", "", ""))
				return "";
			try {
				string strTemp = "";
				try {
					strTemp = bs365.cCommonFunctions.GetValuesFromReg(RegistryKey, @"Software\valvino.com\TimeCard\Settings");
				} catch {
				}
				if (strTemp == null || string.IsNullOrEmpty(strTemp)) {
					// The default goes through a dynamic conversion to string. A non-string
					// default fails that conversion and ends in the outer catch, which yields an
					// empty string.
					return (dynamic)DefaultValue;
				}
				return strTemp;
			} catch {
				return "";
			}
		}

		/// <summary>
		/// Errors from the registry write are reported to the error handler, and the caller is not
		/// told about them.
		/// </summary>
		public static void WriteRegistry(string RegistryKey, string Value)
		{
			if (!bs365.cCommonFunctions.LogAndCheck("WriteRegistry", "CBCommonCodes.cCommonVariables", "", ""))
				return;
			try {
				bs365.cCommonFunctions.SetValuesToReg(RegistryKey, Value, @"Software\valvino.com\TimeCard\Settings");
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
			}
		}
		#endregion
		/// <summary>
		/// Convert TC v4 connection info
		/// </summary>
		public static bs365.cConnectionInfo.DBConnectionType Convertv4TCConnectionConst(int TCv4DBConst)
		{
			// Maps the numeric connection codes: 0 gives DBConTypeNotDecided, 1 MsAccess2007, 2
			// MsAccess97 and 3 SQLServer. Any other number falls through with the initial
			// MsAccess97.
			if (!bs365.cCommonFunctions.LogAndCheck("Convertv4TCConnectionConst", "TCCommonCode.TCStatic", "", ""))
				return bs365.cConnectionInfo.DBConnectionType.DBConTypeNotDecided;
			try {
				bs365.cConnectionInfo.DBConnectionType retval = bs365.cConnectionInfo.DBConnectionType.MsAccess97;

				switch (TCv4DBConst) {
					case 0:
						retval = bs365.cConnectionInfo.DBConnectionType.DBConTypeNotDecided;
						break;
					case 1:
						retval = bs365.cConnectionInfo.DBConnectionType.MsAccess2007;
						break;
					case 2:
						retval = bs365.cConnectionInfo.DBConnectionType.MsAccess97;
						break;
					case 3:
						retval = bs365.cConnectionInfo.DBConnectionType.SQLServer;
						break;
				}
				return retval;
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
				return bs365.cConnectionInfo.DBConnectionType.DBConTypeNotDecided;
			}
		}

		/// <summary>
		/// Sets the connection info from the report path folder
		/// </summary>
		public static void SetConnectionObjectFromReporttoFile()
		{
			// Always replaces objTCConInfo with a new object. If ReadReportPath fails it returns
			// an empty string, the directory test is then false, and the type stays
			// DBConTypeNotDecided.
			if (!bs365.cCommonFunctions.LogAndCheck("SetConnectionObjectFromReporttoFile", "TCCommonCode.TCStatic", "", ""))
				return;
			try {
				string repdefpath = ReadReportPath();
				objTCConInfo = new bs365.cConnectionInfo();
				if (System.IO.Directory.Exists(repdefpath)) {
					// When TimeCardConnection.txt is present, its whole text is used as a SQL
					// Server connection string. Otherwise an Access connection string is built for
					// TimeCard3.mdb in the same folder.
					if (System.IO.File.Exists(System.IO.Path.Combine(repdefpath, "TimeCardConnection.txt"))) {
						objTCConInfo.ConnectionType = bs365.cConnectionInfo.DBConnectionType.SQLServer;
						objTCConInfo.StrConnectionDBPath = System.IO.File.ReadAllText(System.IO.Path.Combine(repdefpath, "TimeCardConnection.txt"));
					} else {
						objTCConInfo.ConnectionType = bs365.cConnectionInfo.DBConnectionType.MsAccess97;
						objTCConInfo.StrConnectionDBPath = bs365.cCommonFunctions.GetAccessConnectionString(System.IO.Path.Combine(repdefpath, "TimeCard3.mdb"));
					}
				} else {
					objTCConInfo.ConnectionType = bs365.cConnectionInfo.DBConnectionType.DBConTypeNotDecided;
				}
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
			}
		}
		/// <summary>
		/// Get Tag ID from Tag List
		/// </summary>
		public static long GetTagIDbyName(string strTag, cTagList objTagList)
		{
			// Returns the ID of the first tag whose Name equals strTag exactly, with case
			// significant, or 0 when none matches. A null list throws inside the try and also
			// yields 0.
			if (!bs365.cCommonFunctions.LogAndCheck("GetTagIDbyName", "TCCommonCode.TCStatic", "", ""))
				return 0L;
			try {
				long intTag = 0L;
				foreach (cTag itemdef in objTagList.Tags) {
					if (itemdef.Name == strTag) {
						intTag = itemdef.ID;
						break;
					}
				}
				return intTag;
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
				return 0L;
			}
		}

		/// <summary>
		/// Load TC's Personal Settings File
		/// </summary>
		public static void LoadPersonalSettings()
		{
			if (!bs365.cCommonFunctions.LogAndCheck("LoadPersonalSettings", "TCCommonCode.TCStatic", "", ""))
				return;
			try {
				// The personal settings object is recreated before the file check, so a missing
				// file leaves fresh defaults rather than the previous values.
				objPersonalSettings = new cPersonalSettings();
				string Source = "";
				string strFileName = GetPersonalSettingsPath();
				if (System.IO.File.Exists(strFileName)) {
					var objSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
					objSerializer.MaxJsonLength = int.MaxValue;
					// The settings file is read as UTF-16 (Encoding.Unicode), so it must be
					// written in the same encoding to load.
					Source = System.IO.File.ReadAllText(strFileName, System.Text.Encoding.Unicode);
					LoadSettingsfromJson(Source, "");
				}
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
			}
		}

		/// <summary>
		/// Either argument may be empty, and an empty argument is skipped. When both are given,
		/// objTCConInfo ends up holding the global connection, because that assignment runs last.
		/// </summary>
		public static void LoadSettingsfromJson(string strJsonPersonalSettings, string strJsonGlobalSettings)
		{
			if (!bs365.cCommonFunctions.LogAndCheck("LoadSettingsfromJson", "TCCommonCode.TCStatic", "", ""))
				return;
			try {
				var objSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
				objSerializer.MaxJsonLength = int.MaxValue;
				if (!string.IsNullOrEmpty(strJsonPersonalSettings)) {
					// In C# source the pattern is a doubled backslash followed by a slash, and the
					// replacement is a single backslash followed by a slash. Over-escaped slashes
					// are collapsed back to standard JSON escaping before deserialising.
					strJsonPersonalSettings = strJsonPersonalSettings.Replace("\\\\/", "\\/");
					objPersonalSettings = objSerializer.Deserialize<cPersonalSettings>(strJsonPersonalSettings);
					// When TCSingleSettings.exe sits next to the program, metadata is never
					// written into the appointment body, whatever the file says.
					if (IsTCSUInstalled()) {
						objPersonalSettings.AddMetaInAPPBody = false;
					}
					objTCConInfo = objPersonalSettings.objConInfo;
				}

				if (!string.IsNullOrEmpty(strJsonGlobalSettings)) {
					strJsonGlobalSettings = strJsonGlobalSettings.Replace("\\\\/", "\\/");
					objGlobalSettings = objSerializer.Deserialize<cGlobalSettings>(strJsonGlobalSettings);
					// The stored Access connection string is passed through
					// convertAccessConnectionbyBitness before it is used as the active connection.
					objGlobalSettings.objConInfo.StrConnectionDBPath = bs365.cCommonFunctions.convertAccessConnectionbyBitness(objGlobalSettings.objConInfo.StrConnectionDBPath);
					objTCConInfo = objGlobalSettings.objConInfo;
				}
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false, "");
			}
		}

		/// <summary>
		/// function to Load SharePointDBInfoSettings
		/// </summary>
		public static void LoadSPPersonalSettings()
		{
			if (!bs365.cCommonFunctions.LogAndCheck("LoadSPPersonalSettings", "TCCommonCode.TCStatic", "", ""))
				return;
			try {
				// Compares the lower-cased product name of the running process, so a host whose
				// product name contains "outlook" skips the SharePoint read.
				string strTCSetting = System.Windows.Forms.Application.ProductName.ToLower();
				bool isOutlook = false;
				if (strTCSetting.Contains("outlook")) {
					isOutlook = true;
				}
				// This needs objDataLayer and objPersonalSettings to be set already. In
				// LoadSettings it runs after the personal and global loads for that reason.
				if (objTCConInfo != null && objTCConInfo.ConnectionType == bs365.cConnectionInfo.DBConnectionType.SharePoint && isOutlook == false) {
					//Connect with Sharepoint database and read setings from there
					cPersonalSettings objSPsettings = objDataLayer.ReadSPPersonalSettings();
					// Only the listed fields are overwritten from SharePoint. Fields that are not
					// listed, such as the connection info and the language, keep their local
					// values.
					objPersonalSettings.AddMetaInAPPBody = objSPsettings.AddMetaInAPPBody;
					objPersonalSettings.Convert24 = objSPsettings.Convert24;
					objPersonalSettings.Convert24Hours = objSPsettings.Convert24Hours;
					objPersonalSettings.DefaultValueTag1 = objSPsettings.DefaultValueTag1;
					objPersonalSettings.DefaultValueTag2 = objSPsettings.DefaultValueTag2;
					objPersonalSettings.DefaultValueTag3 = objSPsettings.DefaultValueTag3;
					objPersonalSettings.EnableDefaultValue = objSPsettings.EnableDefaultValue;
					objPersonalSettings.ExcelReportTag = objSPsettings.ExcelReportTag;
					objPersonalSettings.ExpenseEnable = objSPsettings.ExpenseEnable;
					objPersonalSettings.ExpenseLabel1 = objSPsettings.ExpenseLabel1;
					objPersonalSettings.ExpenseLabel2 = objSPsettings.ExpenseLabel2;
					objPersonalSettings.ExpenseLabel3 = objSPsettings.ExpenseLabel3;
					objPersonalSettings.ExpenseLabel4 = objSPsettings.ExpenseLabel4;
					objPersonalSettings.ExpenseLabel5 = objSPsettings.ExpenseLabel5;
					objPersonalSettings.FilterEvents = objSPsettings.FilterEvents;
					objPersonalSettings.FilterPrivate = objSPsettings.FilterPrivate;
					objPersonalSettings.FilterRecurring = objSPsettings.FilterRecurring;
					objPersonalSettings.HideReport = objSPsettings.HideReport;
					objPersonalSettings.HideStats = objSPsettings.HideStats;
					objPersonalSettings.MarkNewAppDefTag = objSPsettings.MarkNewAppDefTag;
					objPersonalSettings.PersonalRate = objSPsettings.PersonalRate;
					objPersonalSettings.RemoveLunch = objSPsettings.RemoveLunch;
					objPersonalSettings.RemoveLunchHours = objSPsettings.RemoveLunchHours;
					objPersonalSettings.TagCollections = objSPsettings.TagCollections;
					objPersonalSettings.TCFieldsMandatory = objSPsettings.TCFieldsMandatory;
					objPersonalSettings.WriteSubject = objSPsettings.WriteSubject;

					objPersonalSettings.strListGUID = objSPsettings.strListGUID;

					objPersonalSettings.IncludeBodyEE = objSPsettings.IncludeBodyEE;
				}

			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
			}

		}

		/// <summary>
		/// Not read or written anywhere in this class.
		/// </summary>
		public static bool IgnoreDBCreation = false;
        public static bool LogReccurringData = false;
		/// <summary>
		/// Loading Global Settings
		/// </summary>
		/// <param name="DBPath"></param>
		/// <param name="CreateDbifmissing"></param>
		public static bool LoadGlobalSettings(string DBPath, bool CreateDbifmissing)
		{
			// Always starts from a new cGlobalSettings and clears LoadedConnectionFromReg, so the
			// result reflects only the current sources.
			if (!bs365.cCommonFunctions.LogAndCheck("LoadGlobalSettings", "TCCommonCode.TCStatic", "", ""))
				return false;
			try {
				objGlobalSettings = new cGlobalSettings();
				string Source = "";
				LoadedConnectionFromReg = false;
				string strFileName = GetGlobalSettingsPath();
				// The sources are tried in order: the JSON file first, then the registry
				// connection. If neither supplies a connection, objTCConInfo is set to null and
				// database creation is forced on.
				if (System.IO.File.Exists(strFileName)) {
					var objSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
					objSerializer.MaxJsonLength = int.MaxValue;
					Source = System.IO.File.ReadAllText(strFileName, System.Text.Encoding.Unicode);
					LoadSettingsfromJson("", Source);
					objTCConInfo = objGlobalSettings.objConInfo;
				} else {
					if (LoadConnectionInfoFromRegistry()) {
						LoadedConnectionFromReg = true;
					} else {
						objTCConInfo = null;
						CreateDbifmissing = true;
					}
				}
				if (objTCConInfo != null) {
					if (objTCConInfo.ConnectionType == bs365.cConnectionInfo.DBConnectionType.SharePoint) {
						bs365.cCryptographer objCrypto = new bs365.cCryptographer();
						// A SharePoint password is stored encrypted and is decrypted in place
						// here. Calling this again on the same object would decrypt an already
						// plain value.
						objTCConInfo.DBPassword = objCrypto.Decrypt(objTCConInfo.DBPassword);
					}
					// For SQL Server the stored connection string replaces DBPath and creation is
					// turned off, whatever the caller asked. For example, LoadSettings may pass an
					// empty path with creation on, and GetSettings still receives the SQL
					// connection string with creation off.
					if (objTCConInfo.ConnectionType == bs365.cConnectionInfo.DBConnectionType.SQLServer) {
						CreateDbifmissing = false;
						DBPath = objTCConInfo.StrConnectionDBPath;
					}
				}
				return objGlobalSettings.GetSettings(DBPath, CreateDbifmissing);
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
				return false;
			}
		}

		/// <summary>
		/// CopyAllTags, or a non-zero AllowAutoAddProperties in the global settings, rebuilds the
		/// personal tag lists from scratch. Otherwise the existing personal lists are merged with
		/// the global ones.
		/// </summary>
		public static void CopyGlobalSettingstoPersonalSettings(bool CopyAllTags)
		{
			if (!bs365.cCommonFunctions.LogAndCheck("CopyGlobalSettingstoPersonalSettings", "TCCommonCode.TCStatic", "", ""))
				return;
			try {
				if (objPersonalSettings == null) {
					objPersonalSettings = new cPersonalSettings();
				}

				int AllowAutoAddProperties = objGlobalSettings.objOtherSettings.GetValue("AllowAutoAddProperties", PropertyDataType.dtInteger);
				if (objGlobalSettings != null && objPersonalSettings != null) {
					objPersonalSettings.objConInfo = objGlobalSettings.objConInfo;
					if (CopyAllTags || AllowAutoAddProperties != 0) {
						objPersonalSettings.TagCollections = new List<cTagList>();
						// Global lists with an empty caption are left out. Only enabled tags are
						// copied, after the global list has been sorted in place, so the global
						// object is changed too.
						foreach (cTagList itemdef in objGlobalSettings.TagCollections) {

							if (!string.IsNullOrEmpty(itemdef.Caption)) {
								//Sorting the default list of tags
								itemdef.Tags.Sort();
								cTagList objTL = new cTagList();
								foreach (var tagitem in itemdef.Tags) {
									if (tagitem.Enabled) {
										objTL.Tags.Add(tagitem);
									}
								}
								objTL.Caption = itemdef.Caption;
								objTL.ID = itemdef.ID;
								objTL.InUse = itemdef.InUse;
								objTL.Name = itemdef.Name;
								objTL.TagCategoryCaption = itemdef.TagCategoryCaption;
								objPersonalSettings.TagCollections.Add(objTL);
							}
						}
					} else {
						// Merge path: personal lists are matched to global lists by position, not
						// by ID, so both collections must keep the same order. A personal list
						// removed below shifts the later ones down by one, which intRemoved counts.
						int intRemoved = 0;
						for (int i = 0; i <= objGlobalSettings.TagCollections.Count - 1; i++) {
							cTagList itemdef = objGlobalSettings.TagCollections[i];
							if (!string.IsNullOrEmpty(itemdef.Caption)) {
								// Example with global lists [A, "", C] and personal lists [A1, B1,
								// C1]. At i=0, A updates A1. At i=1 the empty caption removes B1
								// and intRemoved becomes 1. At i=2, index 2-1=1 now points at C1,
								// which C updates. When the index equals the count, a new empty
								// personal list is appended.
								if (i - intRemoved <= objPersonalSettings.TagCollections.Count) {
									//create temporaty object to hole personal tag 
									cTagList objPersonalTaglist;
									if (i - intRemoved < objPersonalSettings.TagCollections.Count) {
										objPersonalTaglist = objPersonalSettings.TagCollections[i - intRemoved];
									} else {
										objPersonalTaglist = new cTagList();
										objPersonalSettings.TagCollections.Add(objPersonalTaglist);
									}
									objPersonalTaglist.Caption = itemdef.Caption;
									objPersonalTaglist.ID = itemdef.ID;
									objPersonalTaglist.InUse = itemdef.InUse;
									objPersonalTaglist.Name = itemdef.Name;
									objPersonalTaglist.TagCategoryCaption = itemdef.TagCategoryCaption;
									// The metadata of the personal list is overwritten from the
									// global list at the same index, while its own tag entries are
									// kept and only filtered below.
									objPersonalTaglist.TagTypeCaption = itemdef.TagTypeCaption;

									if (!string.IsNullOrEmpty(objPersonalTaglist.Caption)) {
										//This is to handle the deleted tags
										List<cTag> TagstoRemove = new List<cTag>();
										foreach (cTag objPersonalTag in objPersonalTaglist.Tags) {
											// A personal tag is dropped when the global list does
											// not contain it under cTag's equality, or when the
											// global tag with the same Name is disabled. Global
											// tags that the personal list lacks are not added in
											// this merge.
											if (objGlobalSettings.TagCollections[i].Tags.Contains(objPersonalTag) == false || objGlobalSettings.TagCollections[i].Tags.Find((cTag P) => P.Name == objPersonalTag.Name).Enabled == false) {
												TagstoRemove.Add(objPersonalTag);
											}
										}
										// Removals are collected first and applied afterwards,
										// because removing from a List while a foreach enumerates
										// it throws.
										foreach (cTag itemToRemove in TagstoRemove) {
											objPersonalTaglist.Tags.Remove(itemToRemove);
										}
									}
									//This is to sort the personal tag
									objPersonalTaglist.Tags.Sort();
								}
							} else {
								//This is to delete tag list 
								if (i - intRemoved < objPersonalSettings.TagCollections.Count) {
									objPersonalSettings.TagCollections.RemoveAt(i - intRemoved);
									intRemoved++;
								}
							}
						}
					}

					//"Converting List to Dictionary for ServerEmailDomain"
					objPersonalSettings.EmailsList.DicList = new Dictionary<string, cEmailsMapping>();
					// Rebuilds the email mapping keyed by lower-cased address. Two global entries
					// that differ only in case collapse into one, and the later one wins.
					foreach (cEmailsMapping itemdef_ in objGlobalSettings.EmailsList.DicList.Values) {
						objPersonalSettings.EmailsList.DicList[itemdef_.Email.ToLower()] = itemdef_;
					}

					objPersonalSettings.EnableEmalDomainSet = objGlobalSettings.objOtherSettings.GetValue("ENABLEEMAILDOMAIN", PropertyDataType.dtBoolean);
					objPersonalSettings.AddMetaInAPPBody = objGlobalSettings.objOtherSettings.GetValue("ADDMETAINAPPBODY", PropertyDataType.dtBoolean);
					objPersonalSettings.TCFieldsMandatory = objGlobalSettings.objOtherSettings.GetValue("ENABLEMETAMANDATORY", PropertyDataType.dtBoolean);

					objPersonalSettings.EnableDefaultValue = objGlobalSettings.objOtherSettings.GetValue("EnableDefaultValue", PropertyDataType.dtInteger);
					objPersonalSettings.DefaultValueTag1 = objGlobalSettings.objOtherSettings.GetValue("DefaultVaueMeta1", PropertyDataType.dtString);
					objPersonalSettings.DefaultValueTag2 = objGlobalSettings.objOtherSettings.GetValue("DefaultVaueMeta2", PropertyDataType.dtString);
					objPersonalSettings.DefaultValueTag3 = objGlobalSettings.objOtherSettings.GetValue("DefaultVaueMeta3", PropertyDataType.dtString);

					objPersonalSettings.ExpenseEnable = objGlobalSettings.objOtherSettings.GetValue("ENABLEEXPENSES", PropertyDataType.dtBoolean);
					objPersonalSettings.ExpenseLabel1 = objGlobalSettings.objOtherSettings.GetValue("EXPENSELABEL1", PropertyDataType.dtString);
					objPersonalSettings.ExpenseLabel2 = objGlobalSettings.objOtherSettings.GetValue("EXPENSELABEL2", PropertyDataType.dtString);
					objPersonalSettings.ExpenseLabel3 = objGlobalSettings.objOtherSettings.GetValue("EXPENSELABEL3", PropertyDataType.dtString);
					objPersonalSettings.ExpenseLabel4 = objGlobalSettings.objOtherSettings.GetValue("EXPENSELABEL4", PropertyDataType.dtString);
					objPersonalSettings.ExpenseLabel5 = objGlobalSettings.objOtherSettings.GetValue("EXPENSELABEL5", PropertyDataType.dtString);
					objPersonalSettings.MarkNewAppDefTag = objGlobalSettings.objOtherSettings.GetValue("Marknewappointentwithdefaultmetadata", PropertyDataType.dtInteger);
					objPersonalSettings.AllowedDomains = objGlobalSettings.objOtherSettings.GetValue("AllowedDomains", PropertyDataType.dtString);

					// HideStats ends up true only when the cost carrier is Person,
					// AdminSpecifiedPersonalRate is non-zero and HideStatistics is non-zero. In
					// every other case it is false.
					objPersonalSettings.HideStats = false;
					if (objGlobalSettings.CostCarrier == enCostCarrier.Person) {
						if (objGlobalSettings.objOtherSettings.GetValue("AdminSpecifiedPersonalRate", PropertyDataType.dtInteger) != 0) {
							int i = objGlobalSettings.objOtherSettings.GetValue("HideStatistics", PropertyDataType.dtInteger);
							if (i == 0) {
								objPersonalSettings.HideStats = false;
							} else {
								objPersonalSettings.HideStats = true;
							}
						}
					}
					objPersonalSettings.objRegStatus = objGlobalSettings.objRegStatus;
				}
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
			}
		}

		/// <summary>
		/// Turns recurring-data logging on when the TCREC registry value equals "LOG". It never
		/// sets the flag back to false.
		/// </summary>
		public static void SetRecurringLog()
		{
			string strRegFullPath = bs365.cCommonFunctions.GetRegistryPath();
			string strToken = bs365.cCommonFunctions.GetValuesFromReg("TCREC",strRegFullPath);
			if (strToken == "LOG")
			{
				LogReccurringData = true;
			}
		}


		/// <summary>
		/// Loading TC's Global and Personal Settings
		/// </summary>
		public static void LoadSettings(bool LoadPersonal, bool LoadGlobal, bool ExitOnOutlookClose, bool LoadOutlook, bool LoadRootCalendar, bool SkipSetupLanguage, bool CreateDBIfMissing = true)
		{
			// The product name is assigned before LogAndCheck runs, so shared helpers see it from
			// this point on.
			bs365.cCommonFunctions.ProductName = ProductName;
			if (!bs365.cCommonFunctions.LogAndCheck("LoadSettings", "TCCommonCode.TCStatic", "", ""))
				return;
			try {
				SetRecurringLog();
				if (!SkipSetupLanguage) {
					SetupLanguage();
				}
				string repdefpath = "";
				if (ExitOnOutlookClose) {
					objOlEvent = new bs365.cOutlookCloseEventHandler();
					objOlEvent.ExitOnOutlookClose = true;
				}
				if (IsSingleUser)
					repdefpath = GetTCMyDocumentsFolder();
				// Personal settings load first. A language chosen at common-setting level can then
				// replace the default language before any message text is used.
				if (LoadPersonal)
				{
					LoadPersonalSettings();
					if (objPersonalSettings != null)
					{
						if (objPersonalSettings.LanguageOption == enLanguageOption.CommonSettingLevel)
						{
							if (!string.IsNullOrEmpty(objPersonalSettings.LanguageInUse))
							{
								int intLang = objLang.objMultiLang.GetLanguageFromString(objPersonalSettings.LanguageInUse);
								SetupLanguage(intLang);
							}
						}
					}
				}
				// repdefpath is empty unless IsSingleUser, so in other cases GetSettings gets an
				// empty path unless the connection is SQL Server.
				if (LoadGlobal)
					LoadGlobalSettings(repdefpath, CreateDBIfMissing);
				// The SharePoint overlay has to run after LoadGlobalSettings, because it tests the
				// connection type that the global load sets.
				if (LoadPersonal)
				{
					LoadSPPersonalSettings();
				}
				if (LoadOutlook) {
					string MessagetoexitNoOutlook = objLang.LNGO2KNEEDED;
					string MessageToExitTCShutdown = "TimeCard  " + objLang.LNGSHUTDOWN.Replace("<APP>", ProductName);
					bs365.cCommonFunctions.GetOutlook(MessagetoexitNoOutlook, MessageToExitTCShutdown);
					// The process exits with code 0 when Outlook has no active explorer window,
					// after showing the shutdown message.
					if (bs365.cCommonFunctions.OutlookApp.ActiveExplorer() == null)
					{
						bs365.cCommonFunctions.ShowMessageBox(MessageToExitTCShutdown, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						Environment.Exit(0);
					}
					if (LoadRootCalendar)
					{
						// If the current folder does not hold appointments, the default calendar
						// is used. Otherwise the folder already open is taken as the root.
						if (bs365.cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder.DefaultItemType != Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem)
						{
							oufRootFolder = bs365.cCommonFunctions.OutlookApp.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderCalendar);
						}
						else
						{
							oufRootFolder = bs365.cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder;
						}
					}
				}
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
			}
		}

		#region TC Helper Routings
		/// <summary>
		/// Resolves an executable name against the application base directory, for example
		/// "TCSingleSettings.exe" becomes that file next to the running program.
		/// </summary>
		public static string getTCExecutePath(string ExeName)
		{
			string strPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
			string strPath2 = "";
			strPath2 = System.IO.Path.Combine(strPath, ExeName);
			return strPath2;
		}
		/// <summary>
		/// The presence of TCSingleSettings.exe marks a single-user install, and it also turns off
		/// AddMetaInAPPBody in LoadSettingsfromJson.
		/// </summary>
		public static bool IsTCSUInstalled()
		{
			return System.IO.File.Exists(getTCExecutePath("TCSingleSettings.exe"));
		}
		public static bool IsTCWGAdminInstallation()
		{
			return System.IO.File.Exists(getTCExecutePath("TCCommonSettings.exe"));
		}

		public static void RunTCExes(string ExeName, string Param, bool waittofinish)
		{
			string strPath = getTCExecutePath(ExeName);
			bs365.cCommonFunctions.ExecuteApplication(strPath, Param, waittofinish);
		}


		public enum enTCPageType
		{
			Shared,
			SingleUser,
			WorkGroup
		}
		/// <summary>
		/// Builds &lt;base&gt;\TCPages\Views\&lt;sub&gt;\&lt;page&gt;, where sub is Shared, TCSU or
		/// TCWG. For example, "Report.html" with SingleUser becomes
		/// &lt;base&gt;\TCPages\Views\TCSU\Report.html.
		/// </summary>
		public static string getTCWebPagesPath(string HtmlPageName, enTCPageType TCPageType)
		{
			string strPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
			strPath = System.IO.Path.Combine(strPath, "TCPages\\Views");
			string strPath2 = "";

			switch (TCPageType)
			{
				case enTCPageType.Shared:
					strPath = System.IO.Path.Combine(strPath, "Shared");
					break;
				case enTCPageType.SingleUser:
					strPath = System.IO.Path.Combine(strPath, "TCSU");
					break;
				case enTCPageType.WorkGroup:
					strPath = System.IO.Path.Combine(strPath, "TCWG");
					break;
			}
			strPath2 = System.IO.Path.Combine(strPath, HtmlPageName);

			return strPath2;
		}
		#endregion

		#region TC Token Routines
		public enum Tokennames
		{
			SettingToken,
			CalendarToken,
			ReportToken
		}
		/// <summary>
		/// Rewmove the Registry Settingsso that we will reload the settings frm the database and thenr write back to registry
		/// </summary>
		public static void RemoveUpdateTime()
		{
			if (!bs365.cCommonFunctions.LogAndCheck("RemoveUpdatTime", "KBaseCommonCodes.cCommonVariables", "", ""))
				return;
			try {
				WriteRegistry(Tokennames.SettingToken.ToString(), "");
				WriteRegistry(Tokennames.ReportToken.ToString(), "");
				WriteRegistry(Tokennames.CalendarToken.ToString(), "");
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
			}
		}
		#endregion

		public static bool LoadedConnectionFromReg = false;
		public static enTCSetupType SetupType = enTCSetupType.General;
		/// <summary>
		/// Outside single-user mode the image depends on SetupType. Any failure falls back to the
		/// TC_200x50 resource.
		/// </summary>
		public static System.Drawing.Image GetTCWGLogo()
		{
			try {
				if (!IsSingleUser) {
					System.Drawing.Image StcLogoimage = null;
					if (SetupType == enTCSetupType.QUABETRO) {
						StcLogoimage = TCCommonCode.Properties.Resources.QUABETRO;
					} else if (SetupType == enTCSetupType.BrasaTro) {
						StcLogoimage = TCCommonCode.Properties.Resources.BrasaTro;
					} else {
						StcLogoimage = TCCommonCode.Properties.Resources.TC_200x50;
					}
					return StcLogoimage;
				}
				return TCCommonCode.Properties.Resources.TC_200x50;
			} catch {
				return TCCommonCode.Properties.Resources.TC_200x50;
			}
		}

		/// <summary>
		/// Shows the sharing dialog with the current connection object. Nothing more happens unless
		/// the dialog returns a different connection object; changing the same object in place does
		/// not count.
		/// </summary>
		public static void CallSharingOptions(bool CalledFromPersonalSettings)
		{
			try {
				bs365.frmSharingOption frm = new bs365.frmSharingOption(GetTCWGLogo(), TCCommonCode.Properties.Resources.TC_icon);
				frm.blnSPDatabase = false;
				frm.SQLDBName = "TimeCardSQL";
				frm.strAccessName = "TimeCard3.mdb";
				frm.MessagetoEnterSQLServerName = objLang.LNGENTERSERVERNAME;
				frm.MessagetoEnterDatabaseName = objLang.LNGENTERDATABASENAME;
				frm.MessageToEnterUserName = objLang.LNGENTERUSERNAME;
				frm.MessageTOEnteryPassword = objLang.LNGENTERPASSWORD;

				frm.objCInfo = objTCConInfo;
				frm.blnExempleData = false;

				if (CalledFromPersonalSettings) {
					frm.strLable1 = "With TimeCard you can report time from the Outlook calendar to a central database. In this dialog you should specify what database site to report to.";
					frm.strLable2 = "Please select the database the TimeCard administrator has created for reporting and sharing. Select either an Access database or an SQL Server database and enter your login details if necessary.";

					frm.AccessTextPara1 = "";
					frm.SQLTextPara1 = "";
					frm.SQLCommonText = "";
					frm.strAccessCommonText = "";
					frm.DisableNewDB = true;
				} else {
					frm.strLable1 = "With TimeCard users can report time from the Outlook calendar to a central database. In this dialog the administrator/first user should define what database to report to. The same database will also be used for the shared settings.";
					frm.strLable2 = "Please select how you wish to share your data. TimeCard supports all versions of Access and SQL Server. For SQL you need to have your own SQL Server, in-house or hosted. If you select the Access database, TimeCard can create the database for you.";
					frm.AccessTextPara1 = "The data will be stored in an Access database in a shared network folder. You may either use an existing Access database or let TimeCard create a new one. In both cases the administrator/first user must give the path to the network folder. When subsequent TimeCard users connect to the same network folder, TimeCard will load the settings from the database file.";
					frm.SQLTextPara1 = "The data will be stored in an SQL Server database. The administrator/first user may either configure an existing SQL Server database or use the .sql file provided with TimeCard. The application creates the database tables on the SQL server, and the settings are also saved to the local PCs.  When subsequent TimeCard users connect to the same SQL Server database, TimeCard will load the settings and save the data to the local PCs.";
				}


				frm.ShowDialog();

				if (frm.objCInfo != null && !object.ReferenceEquals(frm.objCInfo, objTCConInfo)) {
					// The sync processes are stopped and their settings and callback files removed
					// before switching databases, so they do not keep working against the old
					// connection.
					bs365.cCommonFunctions.KillProcess(new string[] {
						"TCSPSynch",
						"TimeCardSharePointSynch"
					});
					try {
						System.IO.File.Delete(SynchStatic.GetSynchSettingsPath());
						System.IO.File.Delete(SynchStatic.GetSPSynchCallBackPath());
					} catch {

					}

					string SyncPath = SynchStatic.GetSynchSettingsPath();
					if (System.IO.File.Exists(SyncPath))
					{
						System.IO.File.Delete(SyncPath);
					}

					objTCConInfo = frm.objCInfo;

					// Settings are saved and copied to the personal settings only when
					// CreateDatabase returns true. The process exits either way once a new
					// connection has been chosen.
					bool isPerformanceImproved = objGlobalSettings.CreateDatabase();
					if (isPerformanceImproved) {
						objGlobalSettings.objConInfo = objTCConInfo;
						//Need to Remove Sync Details
						objGlobalSettings.TCSPReportersToken = "";
						objGlobalSettings.SaveJsonSettings();
						objGlobalSettings.SaveSettings();
						//First Load and sort settings
						CopyGlobalSettingstoPersonalSettings(true);
						objPersonalSettings.strListGUID = strListGUID;
						objPersonalSettings.objConInfo = objTCConInfo;
						objPersonalSettings.SaveSettings();
						bs365.cCommonFunctions.ShowMessageBox(objLang.LNGRESTARTOUTLOOK, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
					}
					Environment.Exit(0);
				}
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
			}
		}



		/// <summary>
		/// An empty domain list allows every address, and any exception also returns true.
		/// </summary>
		public static bool IsEmailExist(string CurrentEmail, bool callFromGlobalSettings)
		{
			try {
				string domainlist = "";
				if (callFromGlobalSettings) {
					domainlist = objGlobalSettings.objOtherSettings.GetValue("AllowedDomains", PropertyDataType.dtString);
				} else {
					domainlist = objPersonalSettings.AllowedDomains;
				}
				if (string.IsNullOrEmpty(domainlist)) {
					return true;
				}
				string strSplitter = ";";
				// Entries separated by semicolons are matched case-insensitively as substrings of
				// the address. Without a semicolon, the whole list is matched as one substring and
				// case is kept.
				if (domainlist.Contains(strSplitter)) {
					string[] strlist = domainlist.Split(strSplitter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					foreach (string strEmail in strlist) {
						if (CurrentEmail.ToLower().Contains(strEmail.ToLower())) {
							return true;
						}
					}
				} else {
					if (CurrentEmail.Contains(domainlist)) {
						return true;
					}
				}

				return false;
			} catch {
				return true;
			}

		}



		/// <summary>
		/// The start tag is five characters long, which is what the +5 offsets in GetTagsFromBody
		/// skip.
		/// </summary>
		const string SmartStartTag = "[TC1:";
		const string SmartEndTag = "||TC1]";
		/// <summary>
		/// GetTagsFromBody
		/// </summary>
		public static string GetTagsFromBody(string strBody)
		{
			try {
				int intStartPos = 0;
				int intEndPos = 0;
				string strRetval = "";
				string strTagCat = "";
				// '[TC1:Sequence=Single||Counter=All||result=Partial||Action=Meeting||Action=Training||Employee=D||PM=15195||TC1]
				intStartPos = strBody.IndexOf(SmartStartTag);
				if (intStartPos >= 0) {
					intEndPos = strBody.IndexOf(SmartEndTag, intStartPos + 5);
					// If no end tag follows the start tag, the result is an empty string.
					if (intEndPos > 0) {
						strTagCat = strBody.Substring(intStartPos + 5, intEndPos - intStartPos - 5);

						// The split is on each '|' character, so every "||" produces an empty
						// entry, which is skipped.
						string[] strtags = strTagCat.Split("||".ToCharArray());
						foreach (string strtag in strtags) {
							if (!string.IsNullOrEmpty(strtag)) {
								// Reusing strtags does not change the loop, because foreach keeps
								// the array it started with. A piece that has no '=' or more than
								// one '=' does not give exactly two parts and is ignored.
								strtags = System.Text.RegularExpressions.Regex.Split(strtag, "=");
								if (strtags.Length == 2) {
									if (!string.IsNullOrEmpty(strRetval)) {
										strRetval = strRetval + "," + strtags[1].Trim();
									} else {
										strRetval = strtags[1].Trim();
									}
								}
							}
						}
					}
				}
				return strRetval;
			} catch {
				return "";
			}

		}

		/// <summary>
		/// Reads the appointment notes through cRedemption, treats null as an empty body, and
		/// parses them with GetTagsFromBody.
		/// </summary>
		public static string GetTagsFromApptBody(Microsoft.Office.Interop.Outlook._AppointmentItem ObjAppt)
		{
			if (!bs365.cCommonFunctions.LogAndCheck("GetTagsFromApptBody", "TCClintTool.TCClintToolStatic", "", ""))
				return "";
			try {
				string val = "";
				string strrettags;
				bs365.cRedemption clsrd = new bs365.cRedemption();
				strrettags = clsrd.GetAppointmentnotes(ObjAppt);
				if (strrettags == null) {
					strrettags = "";
				}
				val = GetTagsFromBody(strrettags);
				if (!string.IsNullOrEmpty(val)) {
					if (string.IsNullOrEmpty(ObjAppt.Categories)) {
					}
				}
				return val;
			} catch {
				return "";
			}


		}

		/// <summary>
		/// function to get Connection  path and connection type from Registry
		/// </summary>
		public static bool LoadConnectionInfoFromRegistry()
		{
			if (!bs365.cCommonFunctions.LogAndCheck("LoadConnectionInfoFromRegistry", "TCCommonCode.TCStatic", "", ""))
				return false;
			try {
				string DBPath = "";
				try {
					DBPath = bs365.cCommonFunctions.GetValuesFromReg("DBConnections", @"Software\valvino.com\TimeCard\Settings");
					// Double quotes are stripped, because the stored value may be a quoted path.
					DBPath = DBPath.Replace("\"", "");
				} catch {

				}
				if (string.IsNullOrEmpty(DBPath)) {
					return false;
				}


				objTCConInfo = new bs365.cConnectionInfo();
				objTCConInfo.ConnectionType = bs365.cConnectionInfo.DBConnectionType.DBConTypeNotDecided;
				// An existing folder is taken as an Access location. Any other value is treated as
				// a SQL Server connection string.
				if (System.IO.Directory.Exists(DBPath.Trim()))
				{
					string strDBPath = System.IO.Path.Combine(DBPath.Trim(), "TimeCard3.mdb");
					if (System.IO.File.Exists(strDBPath))
					{
						objTCConInfo.ConnectionType = bs365.cConnectionInfo.DBConnectionType.MsAccess97;
						objTCConInfo.StrConnectionDBPath = bs365.cCommonFunctions.GetAccessConnectionString(strDBPath);
					}
				}
				else
				{
					objTCConInfo.ConnectionType = bs365.cConnectionInfo.DBConnectionType.SQLServer;
					objTCConInfo.StrConnectionDBPath = DBPath.Trim();
				}

				if (!string.IsNullOrEmpty(objTCConInfo.StrConnectionDBPath))
				{
					if (objDataLayer == null)
					{
						objDataLayer = new TCCommonCode.DBCode.cDataLayer();
					}
					if (objDataLayer.Connect())
					{
						// Needs objGlobalSettings to exist already. LoadGlobalSettings creates it
						// before calling this method.
						objGlobalSettings.objConInfo = objTCConInfo;
						//Connected successfully with shared database
					}
					else
					{
						return false;
					}

				}
				return true;
			} catch (Exception) {
				// On an exception, both connection references are cleared.
				objTCConInfo = null;
				objGlobalSettings.objConInfo = null;
				return false;
			}
		}
		/// <summary>
		/// convert the all datetime to local 
		/// </summary>
		/// <param name="app"></param>
		public static void ConvertDateTimetoLocal(cTCAppointment app, bool BackUpdateinOL)
		{
			if (!bs365.cCommonFunctions.LogAndCheck("ConvertDateTimetoLocal", "TCCommonCode.TCStatic", "", ""))
				return;
			try {
				if (app.AllDayEvent == false) {
					app.Start = app.Start.ToLocalTime();
					app.EndDate = app.EndDate.ToLocalTime();
					app.PatternStartDate = app.PatternStartDate.ToLocalTime();
					app.PatternEndDate = app.PatternEndDate.ToLocalTime();
					app.RecurrenceEndTime = app.RecurrenceEndTime.ToLocalTime();
					app.RecurrenceStartTime = app.RecurrenceStartTime.ToLocalTime();
					app.SPRecurrenceID = app.SPRecurrenceID.ToLocalTime();
				} else {
					// A recurrence ID at midnight is left as it is, and only one with a time of
					// day is converted.
					if (app.SPRecurrenceID.TimeOfDay.TotalMinutes != 0)
						app.SPRecurrenceID = app.SPRecurrenceID.ToLocalTime();

					// When the result is written back to Outlook, the all-day start is not
					// converted.
					if (!BackUpdateinOL)
					{
						app.Start = app.Start.ToLocalTime();
					}
					if (!app.IsRecurring)
					{
						app.EndDate = app.Start;
					}
					else
					{
						// For a recurring all-day item the end fields keep their own date and take
						// the time of day from the matching start field. For example, an end date
						// that carries 01:00 while the start is at 00:00 becomes that same date at
						// 00:00.
						app.EndDate = new System.DateTime(app.EndDate.Year, app.EndDate.Month, app.EndDate.Day, app.Start.Hour, app.Start.Minute, app.Start.Second);
						app.PatternEndDate = new System.DateTime(app.PatternEndDate.Year, app.PatternEndDate.Month, app.PatternEndDate.Day, app.PatternStartDate.Hour, app.PatternStartDate.Minute, app.PatternStartDate.Second);
						app.RecurrenceEndTime = new System.DateTime(app.RecurrenceEndTime.Year, app.RecurrenceEndTime.Month, app.RecurrenceEndTime.Day, app.RecurrenceStartTime.Hour, app.RecurrenceStartTime.Minute, app.RecurrenceStartTime.Second);
					}

				}

				if (app.AllDayEvent) {
					if (app.IsRecurring) {
						// Year greater than 1 excludes an unset DateTime. A recurrence ID exactly
						// one day after the start, such as the next midnight, is moved back to the
						// start day.
						if (app.SPRecurrenceID.Year > 1) {
							if ((app.SPRecurrenceID - app.Start).TotalDays == 1)
							{
								app.SPRecurrenceID = app.SPRecurrenceID.AddDays(-1);
							}
						}
					}
				}
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
			}
		}

		/// <summary>
		/// Unlike ConvertDateTimetoLocal, this converts every date field without regard to the
		/// all-day flag, including each delete exception's occurrence date.
		/// </summary>
		public static void ConvetAllDates(cTCAppointment objAPP)
		{
			if (!bs365.cCommonFunctions.LogAndCheck("ConvertDateTimetoLocal", "TCCommonCode.TCStatic", "", ""))
				return;
			try {
				objAPP.Start = objAPP.Start.ToLocalTime();
				objAPP.EndDate = objAPP.EndDate.ToLocalTime();
				objAPP.PatternStartDate = objAPP.PatternStartDate.ToLocalTime();
				objAPP.PatternEndDate = objAPP.PatternEndDate.ToLocalTime();
				objAPP.RecurrenceEndTime = objAPP.RecurrenceEndTime.ToLocalTime();
				objAPP.RecurrenceStartTime = objAPP.RecurrenceStartTime.ToLocalTime();
				foreach (bs365.cRecurringDeleteException itemdef in objAPP.DeleteExeptions) {
					itemdef.ActualOccuranceDate = itemdef.ActualOccuranceDate.ToLocalTime();
				}
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
			}
		}
		/// <summary>
		/// The returned name depends only on whether the single-user settings executable is
		/// present. An empty string is returned on error.
		/// </summary>
		public static string SetProductNameForRegistration()
		{
			try {
				if (IsTCSUInstalled()) {
					return "TimeCard Single";
				}
				return "TimeCard Workgroup";
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
				return "";
			}
		}

		/// <summary>
		/// Only acts when the Outlook item's Parent is an appointment, meaning an occurrence of a
		/// recurring series.
		/// </summary>
		public static void SetSPRecurrancID(Microsoft.Office.Interop.Outlook._AppointmentItem ouaApp, ref cTCAppointment objAPP)
		{
			System.DateTime ouaStart = ouaApp.Start;
			if (!bs365.cCommonFunctions.LogAndCheck("SetSPRecurrancID", "TCCommonCode.TCStatic", "", ""))
				return;
			try {
				if (ouaApp.Parent is Microsoft.Office.Interop.Outlook._AppointmentItem) {
					Microsoft.Office.Interop.Outlook._AppointmentItem objMasterAptm = (Microsoft.Office.Interop.Outlook._AppointmentItem)ouaApp.Parent;
					if (objMasterAptm != null) {
						//It was used to check the master appointment with the recurring one to know the comparison
						//The comparison is just if "object appointment is the master one" and "the master time<>the exeption time"

						if (objAPP.Start.TimeOfDay != objMasterAptm.Start.TimeOfDay) {
							objAPP.ChangeinExeptionTime = true;
							objAPP.SPRecurrenceID = new System.DateTime(objAPP.Start.Year, objAPP.Start.Month, objAPP.Start.Day, objMasterAptm.Start.Hour, objMasterAptm.Start.Minute, objMasterAptm.Start.Second);

							//Fix for all day event
							if (objMasterAptm.AllDayEvent & !objAPP.AllDayEvent) {
								// When the master is all-day and the occurrence is not, the ID
								// becomes midnight of the start date plus the local UTC offset.
								// For example, an offset of +60 minutes gives 01:00 on that date.
								objAPP.SPRecurrenceID = objAPP.Start.Date.AddMinutes(TimeZone.CurrentTimeZone.GetUtcOffset(objAPP.SPRecurrenceID).TotalMinutes);
							}

						} else {
							objAPP.SPRecurrenceID = objAPP.Start;
						}
						// The master item obtained through Parent is released here, so no COM
						// reference to it is held after the method returns.
						System.Runtime.InteropServices.Marshal.ReleaseComObject(objMasterAptm);
					}
				}
			} catch (Exception ex) {
				new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
			}


		}
		#region "TC Enums Routines"

		/// <summary>
		/// Read by GetTCWGLogo to choose which logo resource to return.
		/// </summary>
		public enum enTCSetupType
		{
			General,
			BrasaTro,
			QUABETRO
		}

		/// <summary>
		/// Passed to objOtherSettings.GetValue to pick how a stored setting is typed.
		/// </summary>
		public enum PropertyDataType
		{
			dtString = 0,
			dtInteger = 1,
			dtBoolean = 2,
			dtDate = 3
		}
		/// <summary>
		/// Report Writing Row Results
		/// </summary>
		public enum enReportRowResults
		{
			RowOK = 1,
			RowWriteError = 4,
			RowPersonMissing = 5,
			RowValueMissing = 6
		}
		/// <summary>
		/// NoChoice is listed last but has value 0, so it is the default of an unset field. Only
		/// Person is tested in this class, by the HideStats logic.
		/// </summary>
		public enum enCostCarrier
		{
			Person = 1,
			Tag1 = 2,
			Tag2 = 3,
			Tag3 = 4,
			NoChoice = 0
		}
		public enum enLanguageOption
		{
			/// <summary>
			/// CommonSettingLevel makes LoadSettings switch to the language stored in the personal
			/// settings.
			/// </summary>
			SystemLevel = 0,
			CommonSettingLevel = 1
		}
		public enum AppointmentTagFilter
		{
			Complete,
			Partially,
			CompleteandPartially,
			Empty,
			All
		}
		#endregion
	}
}
