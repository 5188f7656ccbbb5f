/*
 * Finds three UTF-16 text files in the folder given by TCStatic.GetTCAPPFolderPath and moves JSON
 * through them. The settings file is read into a cSPSynchData. Each of the two callback files
 * carries one cSPSynchPro from a Create call to the matching Read call, and the Read call deletes
 * the file so each instruction is consumed once. Every method first asks
 * cCommonFunctions.LogAndCheck and returns null, "" or nothing when it refuses. Callback paths and
 * the time zone text are cached in static fields on first use, and exceptions are handed to
 * cErrorHandling instead of reaching the caller.
 */
using System;
using System.Text;
using System.IO;
using System.Web.Script.Serialization;
using bs365;

namespace TCCommonCode
{
    public static class SynchStatic
    {


        const string SPSynchSettings = "SPSynchSettings.txt";
        public const string SPSynchCallback = "SPSynchCallback.txt";
        public const string SPAddinModuleCallback = "SPAddinModuleCallback.txt";

        /// <summary>
        /// Cached result of GetSPXMLTimeZone. Empty means it has not been looked up yet or the
        /// lookup gave nothing; either way the next call looks it up again.
        /// </summary>
        private static string _SPXMLTimeZone = "";
        /// <summary>
        /// Cached callback path shared by ReadSPSynchCallBack and CreateSPSynchCallBack so both use
        /// the same file. It is filled on first use and resolved again later if the lookup returned
        /// "".
        /// </summary>
        private static string SPSynchFilePath = "";
        /// <summary>
        /// Plays the same role as SPSynchFilePath for the add-in callback file, so the two
        /// instruction channels use separate files.
        /// </summary>
        private static string SPAddinFilePath = "";


        /// <summary>
        /// Reads the synchronisation settings from SPSynchSettings.txt
        /// </summary>
        /// <returns></returns>
        public static cSPSynchData LoadSynchSettings()
        {
            // A refused gate returns null, the same result as a missing or empty file, so callers
            // cannot tell these cases apart.
            if (!cCommonFunctions.LogAndCheck("LoadSynchSettings", "TCSPSynch.SynchStatic", ""))
                return null;
            
            cSPSynchData synchData = null;

            try
            {
                string settingpath = GetSynchSettingsPath();

                // A missing file skips the block and reaches the final return null. So does an
                // empty path from a failed lookup, which File.Exists reports as absent.
                if (File.Exists( settingpath ))
                {
                    JavaScriptSerializer jser = new JavaScriptSerializer();
                    // The serializer's default length limit would make Deserialize throw on large
                    // settings text; int.MaxValue lifts it.
                    jser.MaxJsonLength = int.MaxValue;

                    // Read as UTF-16 to match cSPSynchData.SaveToken, which writes with
                    // Encoding.Unicode.
                    string synchBack = File.ReadAllText(settingpath, System.Text.Encoding.Unicode);
                    synchBack = synchBack.Trim();

                    // Whitespace-only content trims to "" and leaves synchData null. Malformed
                    // JSON throws instead and is logged in the catch.
                    if (!string.IsNullOrEmpty(synchBack) && synchBack != "")
                    {
                        synchData = jser.Deserialize<cSPSynchData>(synchBack);
                    }

                    return synchData;

                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return null;
        }

        /// <summary>
        /// Combines the application folder with the settings file name. cSPSynchData.SaveToken
        /// writes to this path and LoadSynchSettings reads it. Returns "" if the gate refuses or
        /// the combine throws, for example on a null folder path.
        /// </summary>
        public static string GetSynchSettingsPath()
        {
            if (!cCommonFunctions.LogAndCheck("GetSynchSettingsPath", "TCSPSynch.SynchStatic", ""))
                return "";

            try
            {
                string fpath = Path.Combine(TCStatic.GetTCAPPFolderPath(), SPSynchSettings);
                return fpath;
            }
            catch (Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return "";

        }


        /// <summary>
        /// Builds the path the same way for the SharePoint synch callback file. Nothing is cached
        /// here; the Read and Create methods keep the result in SPSynchFilePath.
        /// </summary>
        public static string GetSPSynchCallBackPath()
        {
            if (!cCommonFunctions.LogAndCheck("GetSPSynchCallBackPath", "TCSPSynch.SynchStatic", ""))
                return "";

            try
            {
                string fpath = Path.Combine(TCStatic.GetTCAPPFolderPath(), SPSynchCallback);
                return fpath;
            }
            catch (Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return "";

        }

        /// <summary>
        /// Builds the path the same way for the add-in callback file, which its callers cache in
        /// SPAddinFilePath.
        /// </summary>
        public static string GetSPAddinCallBackPath()
        {
            if (!cCommonFunctions.LogAndCheck("GetSPAddinCallBackPath", "TCSPSynch.SynchStatic", ""))
                return "";

            try
            {
                string fpath = Path.Combine(TCStatic.GetTCAPPFolderPath(), SPAddinModuleCallback);
                return fpath;
            }
            catch (Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return "";

        }



        /// <summary>
        /// Consumes one instruction: reads the JSON written by CreateSPSynchCallBack, deserializes
        /// it and deletes the file. A second call then returns null until a new file is written.
        /// </summary>
        public static cSPSynchPro ReadSPSynchCallBack()
        {

            if (!cCommonFunctions.LogAndCheck("ReadSPSynchCallBack", "TCSPSynch.SynchStatic", ""))
                return null;

            try
            {
                cSPSynchPro synchStrings = null;

                if (String.IsNullOrEmpty(SPSynchFilePath))
                {
                    SPSynchFilePath = GetSPSynchCallBackPath();
                }

                if (File.Exists(SPSynchFilePath))
                {
                    // just incase there is a time lag 
                    string synchBack = "";

                    try
                    {
                        synchBack = File.ReadAllText(SPSynchFilePath, System.Text.Encoding.Unicode);
                    }
                    catch
                    {
                        // If the first read throws, for example because the writer still has the
                        // file open, wait one second and try once more. A second failure goes to
                        // the outer catch, returns null and leaves the file in place.
                        System.Threading.Thread.Sleep(1000);
                        synchBack = File.ReadAllText(SPSynchFilePath, System.Text.Encoding.Unicode);
                    }

                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    ser.MaxJsonLength = int.MaxValue;
                    synchStrings = ser.Deserialize<cSPSynchPro>(synchBack);

                    // Deletion comes after deserializing, so text that fails to parse throws first
                    // and stays on disk to be read again on the next call.
                    File.Delete(SPSynchFilePath);                                    
                }

                return synchStrings;
            }
            catch (Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return null;
        }


        /// <summary>
        /// Writes one instruction as UTF-16 JSON for ReadSPSynchCallBack. WriteAllText replaces a
        /// file not yet read, so only the latest instruction survives. A null argument writes
        /// nothing and leaves any existing file alone.
        /// </summary>
        public static void CreateSPSynchCallBack(cSPSynchPro objSynchPros)
        {

            if (!cCommonFunctions.LogAndCheck("CreateSPSynchCallBack", "TCSPSynch.SynchStatic", ""))
                return;

            try
            {
                if (String.IsNullOrEmpty(SPSynchFilePath))
                {
                    SPSynchFilePath = GetSPSynchCallBackPath();                    
                } 

                if (objSynchPros != null)
                {
                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    ser.MaxJsonLength = int.MaxValue;

                    string SPSynchString = ser.Serialize(objSynchPros);
                    File.WriteAllText(SPSynchFilePath, SPSynchString, System.Text.Encoding.Unicode);
                }

            }
            catch (Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }



        /// <summary>
        /// Counterpart of ReadSPSynchCallBack for the add-in channel, with the same one-second
        /// retry and the same delete-after-read order.
        /// </summary>
        public static cSPSynchPro ReadSPAddinCallBack()
        {
            if (!cCommonFunctions.LogAndCheck("ReadSPAddinCallBack", "TCSPSynch.SynchStatic", ""))
                return null;

            try
            {
                cSPSynchPro synchStrings = null;

                if (String.IsNullOrEmpty(SPAddinFilePath))
                {
                    SPAddinFilePath = GetSPAddinCallBackPath();
                }

                if (File.Exists(SPAddinFilePath))
                {
                    string synchBack = "";

                    try
                    {
                        synchBack = File.ReadAllText(SPAddinFilePath, System.Text.Encoding.Unicode);
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(1000);
                        synchBack = File.ReadAllText(SPAddinFilePath, System.Text.Encoding.Unicode);
                    }

                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    ser.MaxJsonLength = int.MaxValue;
                    synchStrings = ser.Deserialize<cSPSynchPro>(synchBack);

                    File.Delete(SPAddinFilePath);

                }

                return synchStrings;
            }
            catch (Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return null;
        }


        /// <summary>
        /// Counterpart of CreateSPSynchCallBack for the add-in file; it also overwrites an unread
        /// instruction and ignores null.
        /// </summary>
        public static void CreateSPAddinCallBack(cSPSynchPro objSynchPros)
        {
            if (!cCommonFunctions.LogAndCheck("CreateSPAddinCallBack", "TCSPSynch.SynchStatic", ""))
                return;

            try
            {
                if (String.IsNullOrEmpty(SPAddinFilePath))
                {
                    SPAddinFilePath = GetSPAddinCallBackPath();
                }

                if (objSynchPros != null)
                {
                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    ser.MaxJsonLength = int.MaxValue;

                    string SPSynchString = ser.Serialize(objSynchPros);

                    File.WriteAllText(SPAddinFilePath, SPSynchString, System.Text.Encoding.Unicode);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }


        /// <summary>
        /// Maps the machine's standard time zone name through SPTimeZone.GetXMLTZone and keeps the
        /// result for the life of the process. A later change of system time zone is not seen once
        /// a non-empty value is cached.
        /// </summary>
        public static string GetSPXMLTimeZone()
        {
            // When the gate refuses, the cached value is returned, which may still be "".
            if (!cCommonFunctions.LogAndCheck("GetSPXMLTimeZone", "TCSPSynch.SynchStatic", ""))
                return _SPXMLTimeZone;

            try
            {
                if (string.IsNullOrEmpty(_SPXMLTimeZone))
                {
                    SPTimeZone objTimeZone = new SPTimeZone();
                    _SPXMLTimeZone = objTimeZone.GetXMLTZone(System.TimeZone.CurrentTimeZone.StandardName);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return _SPXMLTimeZone;
        }

    }
}
