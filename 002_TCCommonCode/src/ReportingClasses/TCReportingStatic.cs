/*
 * Gathers Outlook calendar appointments for a date range, filters them by their category markings
 * and the personal filter settings, and hands them on as JSON for reporting or planning.
 * GetReportAppointmentsJson drives GetAppointments, which calls LoadAppointments (itself calling
 * CheckandGetTCAppointment and CheckInclude for each item) and then folds the list into week rows,
 * one per marking. The static fields are shared state. Each load rebuilds objAllWeek and
 * objWeekRows, and SaveGridChanges reads and extends them. ReportAppointments reads the
 * descriptions that ProcessReportApps fills in. ReportAppointments and the planning methods push
 * rows to TCStatic.objDataLayer, and the date helpers compute the default reporting week. Most
 * methods first log and check through cCommonFunctions.LogAndCheck and pass exceptions to
 * cErrorHandling, returning null, false, empty text or a default instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using bs365;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Diagnostics;
using Redemption;
using TCCommonCode;
using System.Web.Script.Serialization;
using System.IO;

namespace TCCommonCode.ReportingClasses
{
    /// <summary>
    /// Holds the reporting state in static fields, so every caller in the process sees the same
    /// loaded week and descriptions.
    /// </summary>
    public class TCReportingStatic
    {
        #region Variables

        /// <summary>
        /// Whole-week view across every loaded appointment, whatever its marking. LoadAppointments
        /// replaces it on each load, ConvertAppListtoWeekDictionary marks busy hours in it, and
        /// SaveGridChanges looks for free hours in it so new grid appointments land in gaps.
        /// </summary>
        public static cWeek objAllWeek;
        /// <summary>
        /// Grid rows keyed by the marking categories text, one cWeek per complete marking.
        /// GetAppointments replaces the dictionary on each load, leaving null if the conversion
        /// failed. SaveGridChanges adds rows for categories not yet present and does nothing while
        /// this is null.
        /// </summary>
        public static Dictionary<string, cWeek> objWeekRows;

        /// <summary>
        /// User name that ReportAppointments passes to GetPersonObjectByUsername. It only takes
        /// effect when the REPORTINGONBEHALF setting is nonzero, this value is not null or empty,
        /// and the connection is not SharePoint.
        /// </summary>
        public static string ReportonBehalfUser;
        
        /// <summary>
        /// Bare file names with no folder part. No method in this class opens them, and
        /// WriteCallback expects a full path from its caller.
        /// </summary>
        public const string TCClientCallBackFile = "TCClientCallBackFile.txt";
        public const string TCClientCallBackFileExcelReport = "TCClientCallBackFileExcelReport.txt";
        public const string TCReportingCallBackFile = "TCReportingCallBackFile.txt";
        public const string ReportingDataFile = "ReportingDataFile.txt";
        public const string ReportingPersonFile = "ReportingPersonFile.txt";
        public const string PlanningDataFile = "PlanningDataFile.txt";
        public const string ReportingDataFileByAddin = "ReportingDataFileByAddin.txt";

        /// <summary>
        /// Map from Outlook EntryID to the appointment's notes text. ProcessReportApps fills in the
        /// values for keys already present. ReportAppointments copies the matching text into each
        /// reported row's Body and uses an empty body when the map is null or lacks the key.
        /// </summary>
        public static Dictionary<string, string> objAppDescriptions;

        #endregion

        #region Enums

        /// <summary>
        /// Selects which appointments CheckandGetTCAppointment keeps, by the state of their
        /// category markings. The value is also stored in cReportData.FilterOption, so it travels
        /// in the JSON as its number.
        /// </summary>
        public enum AppointmentTagFilter
        {
            Complete = 0,
            Partially = 1,
            CompleteandPartially = 2,
            Empty = 3,
            All = 4,
        }

        #endregion

        #region Reporting

        /// <summary>
        /// get the JSON for appointments to report or planning
        /// </summary>
        /// <param name="DontAllowBlankAllTags"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="AppoinbtmentsFilter"></param>
        /// <returns></returns>
        public static string GetReportAppointmentsJson(bool DontAllowBlankAllTags, DateTime StartDate, DateTime EndDate, AppointmentTagFilter AppoinbtmentsFilter)
        {
            // GetAppointments yields null on failure, and the JSON then carries a null appointment
            // list. As a side effect it rebuilds objAllWeek and objWeekRows. The grid flag read
            // here from the personal settings is written back by GetReportingObjectfromJson when
            // JSON comes back in.
            List<cTCAppointment> lstApps = GetAppointments(DontAllowBlankAllTags, StartDate, EndDate, TCStatic.objPersonalSettings.StartGrid, AppoinbtmentsFilter);          
            
            cReportData objData = new cReportData();
            objData.StartDate = StartDate;
            objData.EndDate = EndDate;
            objData.FilterOption = AppoinbtmentsFilter;
            objData.lstAppointments = lstApps;
            objData.IsGridView = TCStatic.objPersonalSettings.StartGrid;

            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            // The serializer's default length limit is far below int.MaxValue; raising it keeps a
            // long appointment list from failing with an exception.
            jsonSerializer.MaxJsonLength = int.MaxValue;
            string jsonResult = jsonSerializer.Serialize(objData);
            // JavaScriptSerializer writes dates as "\/Date(n)\/". This doubles each backslash that
            // stands before a slash, so a date appears as "\\/Date(n)\\/" in the text.
            // GetReportingObjectfromJson undoes exactly this replacement before deserializing, so
            // the two replacements must change together.
            jsonResult = jsonResult.Replace("\\/", "\\\\/");
            return jsonResult;
        }
       
        /// <summary>
        /// get a collection of tcappointments from outlook
        /// </summary>
        /// <param name="DontAllowBlankAllTags"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="blnGrid"></param>
        /// <param name="AppoinbtmentsFilter"></param>
        /// <returns></returns>
        private static List<cTCAppointment> GetAppointments(bool DontAllowBlankAllTags, DateTime StartDate, DateTime EndDate, bool blnGrid, AppointmentTagFilter AppoinbtmentsFilter)
        {
            // When LogAndCheck refuses, null is returned without touching objWeekRows, so the grid
            // rows from the previous load stay in place.
            if (!cCommonFunctions.LogAndCheck("GetAppointments", "TCReportingLoader.TCReportingStatic", "", "")) return null;
            try
            {
                List<cTCAppointment> lstReturn = LoadAppointments(DontAllowBlankAllTags, StartDate, EndDate, blnGrid, AppoinbtmentsFilter);
                if (lstReturn != null)
                {
                    // Sort uses cTCAppointment's own comparison. The IDs given in LoadAppointments
                    // follow collection order, not this sorted order.
                    lstReturn.Sort();
                }
                // This runs even when LoadAppointments returned null; the conversion then fails
                // inside its own try and objWeekRows becomes null. It relies on objAllWeek, which
                // LoadAppointments set just before.
                objWeekRows = ConvertAppListtoWeekDictionary(lstReturn, StartDate);
                return lstReturn;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// get a collection of tcappointments from outlook
        /// </summary>
        /// <param name="DontAllowBlankAllTags"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="blnGrid"></param>
        /// <param name="AppoinbtmentsFilter"></param>
        /// <returns></returns>
        private static List<cTCAppointment> LoadAppointments(bool DontAllowBlankAllTags, DateTime StartDate, DateTime EndDate, bool blnGrid, AppointmentTagFilter AppoinbtmentsFilter)
        {
            if (!cCommonFunctions.LogAndCheck("LoadAppointments", "TCReportingLoader.TCReportingStatic", "", "")) return null;
            try
            {
                // EntryIDs of recurring series already expanded. Find with IncludeRecurrences
                // returns one hit per occurrence, and occurrences carry the series' EntryID, so
                // this stops a series from being expanded again at each later hit.
                Dictionary<string, string> lstAppEntryIDProcessed = new Dictionary<string, string>();
                // Fresh all-week view for this load, started at StartDate.
                // ConvertAppListtoWeekDictionary marks busy hours into it afterwards.
                objAllWeek = new cWeek(StartDate);
                List<cTCAppointment> lstReturn = new List<cTCAppointment>();
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                cMarking objTempMarking = new cMarking();
                Outlook.Items outlookItems = null;
                Outlook._AppointmentItem outlookCurrItem;
                int intCount = 0;
                DateTime dtMeetingTime, dtEnd, dtstart;
                string strFilter;
                Outlook.RecurrencePattern oufPattern = null;
                outlookItems = TCStatic.oufRootFolder.Items;
                
                // Both bounds are cut to midnight so the window covers whole days. Example:
                // StartDate Monday 10:30 and EndDate Sunday 23:59 give a filter on Start from
                // Monday 00:00 up to, but not including, the following Monday 00:00.
                dtEnd = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 0, 0, 0);
                dtstart = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, 0, 0, 0);
                // The bounds are written with the current culture's short date and time patterns.
                strFilter = "[Start] >='" + dtstart.ToShortDateString() + " " + dtstart.ToShortTimeString() + "' and [Start] < '" + dtEnd.AddDays(1).ToShortDateString() + " " + dtEnd.AddDays(1).ToShortTimeString() + "'";
                ((Outlook._Items)outlookItems).Sort("[Start]");
                // Outlook expands recurring occurrences in Find results only when the collection
                // was sorted by Start before IncludeRecurrences is set, which is why the Sort call
                // comes first.
                outlookItems.IncludeRecurrences = true;
                Outlook._AppointmentItem outlookOccurItem;
                DateTime dtNonrecurTime;
                Stopwatch stpFind = new Stopwatch();
                Stopwatch stpFindNext = new Stopwatch();
                if (outlookItems != null)
                {
                    stpFindNext.Start();
                    // Find returns the first match and FindNext the following ones in Start order.
                    // The loop ends when FindNext gives null or the row cap below is hit.
                    outlookCurrItem = outlookItems.Find(strFilter);
                    int i = 0;
                    while (outlookCurrItem!=null)
                    {
                        i++;
                        cTCAppointment objApp = null;
                        dtNonrecurTime = outlookCurrItem.Start;
                        dtNonrecurTime = Convert.ToDateTime(dtNonrecurTime.ToString("yyyy-MM-dd"));
                        // A single appointment is checked and added directly. The recurring branch
                        // expands the whole series within the window the first time any occurrence
                        // of it is found.
                        if (outlookCurrItem.IsRecurring == false)//NON-REC
                        {
                            if (outlookCurrItem != null)
                            {
                                objApp = CheckandGetTCAppointment(outlookCurrItem, DontAllowBlankAllTags, AppoinbtmentsFilter);
                                if (objApp != null)
                                {
                                    intCount++;
                                    // Both branches give the same result: each added row's ID is
                                    // its 1-based position in lstReturn at the time it was added,
                                    // so the third row added gets 3. This overwrites any ID set on
                                    // the row before.
                                    if (lstReturn.Count == 0)
                                    {
                                        objApp.ID = 1;
                                    }
                                    else
                                    {
                                        objApp.ID = lstReturn.Count + 1;
                                    }

                                    lstReturn.Add(objApp);
                                }
                                // Each item returned by Find is released at once, so COM
                                // references do not pile up while the loop walks the range;
                                // setting the variable to null marks it as already released.
                                if (System.Runtime.InteropServices.Marshal.IsComObject(outlookCurrItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookCurrItem);
                                outlookCurrItem = null;
                            }
                        }
                        else
                        {
                            // With FilterRecurring set, series are skipped entirely here;
                            // CheckInclude would reject them in any case.
                            if (TCStatic.objPersonalSettings.FilterRecurring == false)
                            {
                                if (outlookCurrItem != null)
                                {
                                    if (!(lstAppEntryIDProcessed.ContainsKey(outlookCurrItem.EntryID)))
                                    {
                                        // Moved or edited occurrences are taken first from the
                                        // pattern's Exceptions list. The day-by-day probe below
                                        // keeps only plain occurrences, so each exception is
                                        // counted once.
                                        oufPattern = outlookCurrItem.GetRecurrencePattern();
                                        DateTime dtTemp;
                                        DateTime dtMeetingTimeofDay = oufPattern.StartTime;
                                        int recExcept = 0;
                                        // Deleted exceptions are skipped, and reading
                                        // AppointmentItem may throw, which is treated as no item.
                                        // Only exceptions whose start date lies between the
                                        // window's first and last day, both inclusive and compared
                                        // by date, are checked and added.
                                        foreach (Outlook.Exception ex in oufPattern.Exceptions)
                                        {
                                            if (ex.Deleted == false)
                                            {
                                                outlookOccurItem = null;
                                                try
                                                {
                                                    outlookOccurItem = ex.AppointmentItem;
                                                }
                                                catch (Exception)
                                                {
                                                    outlookOccurItem = null;
                                                }
                                                if (outlookOccurItem != null)
                                                {
                                                    if (outlookOccurItem.Start.Date >= dtstart.Date && outlookOccurItem.Start.Date <= dtEnd.Date)
                                                    {
                                                        objApp = CheckandGetTCAppointment(outlookOccurItem, DontAllowBlankAllTags, AppoinbtmentsFilter);
                                                        if (objApp != null)
                                                        {
                                                            recExcept++;
                                                            intCount++;
                                                            if (lstReturn.Count == 0)
                                                            {
                                                                objApp.ID = 1;
                                                            }
                                                            else
                                                            {
                                                                objApp.ID = lstReturn.Count + 1;
                                                            }

                                                            lstReturn.Add(objApp);
                                                        }
                                                    }
                                                    if (System.Runtime.InteropServices.Marshal.IsComObject(outlookOccurItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookOccurItem);
                                                }
                                            }
                                            if (System.Runtime.InteropServices.Marshal.IsComObject(ex)) System.Runtime.InteropServices.Marshal.ReleaseComObject(ex);
                                        }

                                        // The first probe is on the window's first day. Each pass
                                        // asks the pattern for an occurrence on one calendar day
                                        // at the series' StartTime, and GetOccurrence throws when
                                        // that day has none, which the empty catch turns into a
                                        // skipped day. The loop bound compares dtTemp, which
                                        // carries PatternStartDate's time of day, with midnight of
                                        // EndDate.
                                        dtMeetingTime = new DateTime(dtstart.Year, dtstart.Month, dtstart.Day, oufPattern.PatternStartDate.Hour, oufPattern.PatternStartDate.Minute, oufPattern.PatternStartDate.Second);
                                        dtTemp = dtMeetingTime;
                                        while (dtTemp <= dtEnd)
                                        {
                                            objApp = null;
                                            outlookOccurItem = null;
                                            try
                                            {
                                                outlookOccurItem = oufPattern.GetOccurrence(new DateTime(dtTemp.Year, dtTemp.Month, dtTemp.Day, dtMeetingTimeofDay.Hour, dtMeetingTimeofDay.Minute, dtMeetingTimeofDay.Second));
                                            }
                                            catch
                                            {
                                            }
                                            if (outlookOccurItem != null)
                                            {
                                                // Items whose RecurrenceState is an exception are
                                                // left out here, since exceptions within the window
                                                // were taken from the Exceptions list above.
                                                if (outlookOccurItem.RecurrenceState == Outlook.OlRecurrenceState.olApptOccurrence)
                                                {
                                                    if (outlookOccurItem.Start >= dtstart)
                                                    {
                                                        objApp = CheckandGetTCAppointment(outlookOccurItem, DontAllowBlankAllTags, AppoinbtmentsFilter);
                                                        if (objApp != null)
                                                        {
                                                            intCount++;
                                                            if (lstReturn.Count == 0)
                                                            {
                                                                objApp.ID = 1;
                                                            }
                                                            else
                                                            {
                                                                objApp.ID = lstReturn.Count + 1;
                                                            }

                                                            lstReturn.Add(objApp);
                                                        }
                                                    }
                                                }
                                                if (System.Runtime.InteropServices.Marshal.IsComObject(outlookOccurItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookOccurItem);
                                                outlookOccurItem = null;
                                            }

                                            dtTemp = dtTemp.AddDays(1);
                                        }

                                        // Recording the series as done makes every later Find hit
                                        // for it fall through to the release below. The
                                        // ContainsKey check above keeps Add from ever seeing a
                                        // duplicate key.
                                        lstAppEntryIDProcessed.Add(outlookCurrItem.EntryID, outlookCurrItem.EntryID);
                                        if (System.Runtime.InteropServices.Marshal.IsComObject(oufPattern)) System.Runtime.InteropServices.Marshal.ReleaseComObject(oufPattern);
                                        oufPattern = null;
                                        if (System.Runtime.InteropServices.Marshal.IsComObject(outlookCurrItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookCurrItem);
                                        outlookCurrItem = null;
                                    }
                                }
                            }
                            // A later occurrence of a series already expanded, or any series
                            // while recurring items are filtered, is released here.
                            if (outlookCurrItem != null && System.Runtime.InteropServices.Marshal.IsComObject(outlookCurrItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookCurrItem);
                        }
                        // The cap is checked once per Find hit, after a whole series may have
                        // added many rows, so the list can hold more than 500 rows when the loop
                        // stops. The language text has "99" replaced with 500 and "<BR>" with line
                        // breaks. The rows gathered so far are still returned.
                        if (intCount > 500)
                        {
                            cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGERRTOMANYROWS.Replace("99", "500").Replace("<BR>", Environment.NewLine), MessageBoxButtons.OK);
                            break;
                        }
                        outlookCurrItem = outlookItems.FindNext();
                    }
                    stpFindNext.Stop();
                }

                // outlookItems came from the root folder's Items property and is released only
                // after iteration is done.
                if (outlookItems != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(outlookItems)) System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookItems);
                    outlookItems = null;
                }
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                // An empty list means the range held no matching appointments; null means a
                // failure or a refused LogAndCheck.
                return lstReturn;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// check if a outlook entry id + start date is valid
        /// </summary>
        /// <param name="ouiCurrItem"></param>
        /// <param name="blnDontAllowBlankAllMetaFields"></param>
        /// <returns></returns>
        private static cTCAppointment CheckandGetTCAppointment(Outlook._AppointmentItem ouiCurrItem, bool blnDontAllowBlankAllMetaFields, AppointmentTagFilter AppFilter)
        {
            if (!cCommonFunctions.LogAndCheck("CheckandGetTCAppointment", "TCReportingLoader.TCReportingStatic", "", "")) return null; 
            try
            {
                cMarking objMeta;
                string strCategories;
                cTCAppointment objApp = null;
                // The Categories text is parsed into a cMarking, and every filter below tests that
                // marking, so an item's tag state comes only from its Outlook categories.
                strCategories = ouiCurrItem.Categories;
                objMeta = new cMarking();
                objMeta.BillingToMarkings(strCategories);

                // Items rejected by the personal filters give null whatever the tag filter is.
                if (CheckInclude(ouiCurrItem))
                {
                    // Complete, Partially and Empty each keep items whose marking is in that
                    // state, and CompleteandPartially keeps either of the first two. All keeps
                    // everything unless blank markings are disallowed, in which case empty
                    // markings are dropped. Any other value leaves objApp null.
                    switch (AppFilter)
                    {
                        case AppointmentTagFilter.Complete:
                            if (objMeta.IsComplete())
                            {
                                objApp = new cTCAppointment();
                                objApp.ReadfromOutlook(ouiCurrItem, objMeta);
                            }
                            break;
                        case AppointmentTagFilter.Partially:
                            if (objMeta.IsPartiallyFilled())
                            {
                                objApp = new cTCAppointment();
                                objApp.ReadfromOutlook(ouiCurrItem, objMeta);
                            }
                            break;
                        case AppointmentTagFilter.CompleteandPartially:
                            if (objMeta.IsComplete() || objMeta.IsPartiallyFilled())
                            {
                                objApp = new cTCAppointment();
                                objApp.ReadfromOutlook(ouiCurrItem, objMeta);
                            }
                            break;
                        case AppointmentTagFilter.Empty:
                            if (objMeta.IsEmpty())
                            {
                                objApp = new cTCAppointment();
                                objApp.ReadfromOutlook(ouiCurrItem, objMeta);
                            }                            
                            break;
                        case AppointmentTagFilter.All:
                            if (blnDontAllowBlankAllMetaFields)
                            {
                                if (!objMeta.IsEmpty())
                                {
                                    objApp = new cTCAppointment();
                                    objApp.ReadfromOutlook(ouiCurrItem, objMeta);
                                }
                            }
                            else
                            {
                                objApp = new cTCAppointment();
                                objApp.ReadfromOutlook(ouiCurrItem, objMeta);
                            }
                            break;
                        default:
                            break;
                    }
                    // For SharePoint connections a row whose ID is still 0 after ReadfromOutlook
                    // is dropped, so only items that yield an ID reach the list.
                    if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                    {
                        if (objApp != null)
                        {
                            if (objApp.ID == 0)
                            {
                                objApp = null;
                            }
                        }
                    } 
                }
                return objApp;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// checks if a outlook item appointment is in include list of objectsettings
        /// </summary>
        /// <param name="ouiCurrItem"></param>
        /// <returns></returns>
        private static bool CheckInclude(Outlook._AppointmentItem ouiCurrItem)
        {
            // A refused check returns false, so every caller treats the item as excluded.
            if (!cCommonFunctions.LogAndCheck("CheckInclude", "TCReportingLoader.TCReportingStatic", "", "")) return false; 
            try
            {
                bool blnInclude = true;
                // Each later filter runs only while the item is still included; the checks are
                // independent, so their order does not change the result.
                if (TCStatic.objPersonalSettings.FilterEvents)
                {
                    // A duration of 24 * 60 = 1440 minutes counts as a whole-day event even when
                    // the AllDayEvent flag is off.
                    if (ouiCurrItem.Duration == 24 * 60 || ouiCurrItem.AllDayEvent)
                    {
                        blnInclude = false;
                    }
                }
                if (blnInclude)
                {
                    if (TCStatic.objPersonalSettings.FilterPrivate)
                    {
                        // Outlook's normal sensitivity is 0, so with FilterPrivate on, personal,
                        // private and confidential items are all dropped.
                        if (Convert.ToInt32(ouiCurrItem.Sensitivity) != 0)
                        {
                            blnInclude = false;
                        }
                    }
                }
                if (blnInclude)
                {
                    if (TCStatic.objPersonalSettings.FilterRecurring)
                    {
                        if (ouiCurrItem.IsRecurring == true)
                        {
                            blnInclude = false;
                        }
                    }
                }
                return blnInclude;
            }
            catch (Exception ex)
            {
                // An error also yields false, so the item is left out rather than included.
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }
        
        /// <summary>
        /// report the selected appointments
        /// </summary>
        /// <param name="AppointmentstoReport"></param>
        /// <param name="ReportingForm"></param>
        public static void ReportAppointments(ref List<cTCAppointment> AppointmentstoReport, Form ReportingForm)
        {
            // Declared outside the try so the finally block can hide the loader if reporting fails
            // part way.
            cAddLoader objLoader = null;
            // Holds the subject of the row being processed, so the error handler can name the row
            // that failed.
            string strSubject = "";
            if (!cCommonFunctions.LogAndCheck("ReportAppointments", "TCReportingLoader.TCReportingStatic", "", "")) return; 
            try
            {                
                cOutlookCode objOLCode = new cOutlookCode();
                bool blnReportingonBehalf = false;
                bool blnShowMessage = false;
                // Any nonzero REPORTINGONBEHALF value turns on reporting on behalf. It changes the
                // confirmation text and the person lookup.
                if ((int)TCStatic.objGlobalSettings.objOtherSettings.GetValue("REPORTINGONBEHALF", TCStatic.PropertyDataType.dtInteger) == 0)
                {
                    blnReportingonBehalf = false;
                }
                else
                {
                    blnReportingonBehalf = true;
                }

                // blnShowMessage is set by any nonzero AllowAllEmptyFields value. It governs the
                // filling of default tags and whether rows with an empty marking are skipped, as
                // traced below.
                if ((int)TCStatic.objGlobalSettings.objOtherSettings.GetValue("AllowAllEmptyFields", TCStatic.PropertyDataType.dtInteger) == 0)
                {
                    blnShowMessage = false;
                }
                else
                {
                    blnShowMessage = true;
                }

                if (AppointmentstoReport != null)
                {                    
                    #region For Reporting on Behalf Messages
                    string strReportingOnBhalf = "";
                    // With an empty list the extra line stays blank, but the confirmation question
                    // is still asked.
                    if (AppointmentstoReport.Count > 0)
                    {
                        if (!blnReportingonBehalf)
                        {
                            strReportingOnBhalf = TCStatic.objLang.LNGUNINSTALLDESC2;
                        }
                        else
                        {
                            strReportingOnBhalf = TCStatic.objLang.LNGONBEHALFCONFIRMATION.Replace("[OWNERNAME]", objOLCode.GetCalendarOrganizerName());
                        }
                    }
                    #endregion

                    // Nothing is reported unless the user answers Yes.
                    if (cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGTCREPORTSURE1 + Environment.NewLine + strReportingOnBhalf, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        objLoader = new cAddLoader(ReportingForm);
                        objLoader.ShowLoader(TCStatic.objLang.LNGREPORTINGINPROGRESS, "TimeCard Reporting");

                        // The person is looked up once for the whole batch. If it is null, every
                        // row gets a failure text in Posted and is left unreported.
                        cPerson objPerson = GetPersonObjectByUsername(blnReportingonBehalf, ReportonBehalfUser);
                        for (int i = 0; i <= AppointmentstoReport.Count - 1; i++)
                        {
                            cTCAppointment objTCApp = AppointmentstoReport[i];
                            strSubject = objTCApp.Subject;

                            if (objPerson == null)
                            {
                                objTCApp.Posted = "Failed add person!";
                                continue;
                            }

                            #region Check Marking Not Filled

                            // The row's tags are joined with the local list separator and parsed
                            // back into a marking, the same way the Outlook-side marking is built
                            // below, so the two can be compared. Example: tags "A", "B", "C" with
                            // separator ";" give "A;B;C".
                            cMarking objCurrentMarking = new cMarking();
                            if (objTCApp.Tags != null)
                            {
                                string strHave = "";

                                foreach (string strTag in objTCApp.Tags)
                                {
                                    if (string.IsNullOrEmpty(strHave))
                                    {
                                        strHave = strTag;
                                    }
                                    else
                                    {
                                        strHave = strHave + cCommonFunctions.GetLocalListSaprator() + strTag;
                                    }

                                }
                                objCurrentMarking.BillingToMarkings(strHave);
                            }

                            bool blnDolook = false;
                            //for spts
                            if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                            {
                                // On SharePoint a row showing LNGOK is restamped with today's
                                // short date, so the test below no longer matches it and it is not
                                // reported again.
                                if (objTCApp.Posted == TCStatic.objLang.LNGOK)
                                {
                                    objTCApp.Posted = DateTime.Now.ToShortDateString();
                                }
                            }

                            // Only rows whose Posted text holds LNGNOTPOSTED (or the missing-value text) are reported.
                            if (objTCApp.Posted.Contains(TCStatic.objLang.LNGNOTPOSTED) || objTCApp.Posted == TCStatic.objLang.LNGMISSINGVALUE)
                            {
                                // Each of the first three tags follows the same rule. If it is
                                // empty and blnShowMessage is on, a nonempty DefaultVaueMeta1..3
                                // value fills both the row and the marking. An empty tag with the
                                // setting off marks the row for a closer look. An empty tag with
                                // the setting on but no default leaves blnDolook as it was.
                                if (objTCApp.Tags.Length > 0)
                                {
                                    if (string.IsNullOrEmpty(objTCApp.Tags[0]) && blnShowMessage)
                                    {
                                        string strDef = TCStatic.objGlobalSettings.objOtherSettings.GetValue("DefaultVaueMeta1", TCStatic.PropertyDataType.dtString);
                                        if (!string.IsNullOrEmpty(strDef))
                                        {
                                            objTCApp.Tags[0] = strDef;
                                            // colMarkings is indexed directly, so the marking must
                                            // hold at least as many entries as the position being
                                            // filled.
                                            objCurrentMarking.colMarkings[0] = strDef;

                                            blnDolook = true;
                                        }
                                    }
                                    else if (string.IsNullOrEmpty(objTCApp.Tags[0]))
                                    {
                                        blnDolook = true;
                                    }
                                }

                                if (objTCApp.Tags.Length > 1)
                                {
                                    if (string.IsNullOrEmpty(objTCApp.Tags[1]) && blnShowMessage)
                                    {
                                        string strDef = TCStatic.objGlobalSettings.objOtherSettings.GetValue("DefaultVaueMeta2", TCStatic.PropertyDataType.dtString);
                                        if (!string.IsNullOrEmpty(strDef))
                                        {
                                            objTCApp.Tags[1] = strDef;
                                            objCurrentMarking.colMarkings[1] = strDef;

                                            blnDolook = true;
                                        }
                                    }
                                    else if (string.IsNullOrEmpty(objTCApp.Tags[1]))
                                    {
                                        blnDolook = true;
                                    }
                                }

                                if (objTCApp.Tags.Length > 2)
                                {
                                    if (string.IsNullOrEmpty(objTCApp.Tags[2]) && blnShowMessage)
                                    {
                                        string strDef = TCStatic.objGlobalSettings.objOtherSettings.GetValue("DefaultVaueMeta3", TCStatic.PropertyDataType.dtString);
                                        if (!string.IsNullOrEmpty(strDef))
                                        {
                                            objTCApp.Tags[2] = strDef;
                                            objCurrentMarking.colMarkings[2] = strDef;

                                            blnDolook = true;
                                        }
                                    }
                                    else if (string.IsNullOrEmpty(objTCApp.Tags[2]))
                                    {
                                        blnDolook = true;
                                    }
                                }


                                // The item is fetched again by EntryID, so the comparison and save
                                // below use Outlook's current state, not the values captured when
                                // the list was built.
                                Outlook._AppointmentItem outItem = ((Outlook._AppointmentItem)(((Outlook._NameSpace)cCommonFunctions.OutlookApp.Session).GetItemFromID(objTCApp.EntryID)));
                                string strBodyToins = "";
                                // The description map is optional; without it, or without a
                                // matching key, the Body sent is empty.
                                if (objAppDescriptions != null)
                                {
                                    if (objAppDescriptions.Count > 0)
                                    {
                                        if (objAppDescriptions.ContainsKey(objTCApp.EntryID))
                                        {
                                            strBodyToins = objAppDescriptions[objTCApp.EntryID];
                                        }
                                    }
                                }

                                bool blnDontReportThis = false;


                                //check if tags has change
                                cTCAppointment objOLApp = new cTCAppointment();
                                // objOLApp is Outlook's current view of this row. It is used only
                                // to compare markings and duration and, on SharePoint, to supply
                                // the ID.
                                objOLApp.ReadfromOutlook(outItem, false);

                                //update OL markings
                                if (objOLApp.ID > 0)
                                {
                                    if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                                    {
                                        objTCApp.ID = objOLApp.ID;
                                    }                                    
                                }

                                cMarking objOLMarkings = new cMarking();
                                if (objOLApp.Tags != null)
                                {
                                    string strOLHave = "";

                                    foreach (string strTag in objOLApp.Tags)
                                    {
                                        if (string.IsNullOrEmpty(strOLHave))
                                        {
                                            strOLHave = strTag;
                                        }
                                        else
                                        {
                                            strOLHave = strOLHave + cCommonFunctions.GetLocalListSaprator() + strTag;
                                        }

                                    }
                                    objOLMarkings.BillingToMarkings(strOLHave);
                                }
                                             


                                if (blnDolook == false)
                                {
                                    // The markings are compared through their MarkingCategories
                                    // text and the durations through getDecimalDuration. A
                                    // difference in either, or an empty tag found above, means the
                                    // row's state is pushed to Outlook before reporting. Example:
                                    // a row edited from 1.5 to 2 hours differs in duration and is
                                    // written back.
                                    if (objOLMarkings.MarkingCategories() != objCurrentMarking.MarkingCategories() || objOLApp.getDecimalDuration() != objTCApp.getDecimalDuration())
                                    {
                                        blnDolook = true;
                                    }
                                }

                                if (blnDolook)
                                {
                                    // With blnShowMessage off, a row whose marking is still empty
                                    // at this point is skipped. Otherwise a non-SharePoint row is
                                    // saved into the Outlook item, while a SharePoint row only has
                                    // its Categories text updated.
                                    if (!blnShowMessage && objCurrentMarking.IsEmpty())
                                    {
                                        blnDontReportThis = true;
                                    }
                                    else
                                    {
                                        if (TCStatic.objTCConInfo.ConnectionType != cConnectionInfo.DBConnectionType.SharePoint)
                                        {
                                            //not saving fields to outlook for spts
                                            objTCApp.SavetoOutlook(outItem, true, objCurrentMarking,false);
                                        }
                                        else
                                        {
                                            objTCApp.Categories = objCurrentMarking.MarkingCategories();
                                        }
                                    }
                                }

                                #region Check and Getting Ocurrence
                                if (outItem.IsRecurring == true)
                                {
                                    // A recurring master is replaced by the occurrence being
                                    // reported, so the posted stamp and the SharePoint id are read
                                    // from and written to that occurrence. This can yield null,
                                    // and then the row is not reported. The master is closed and
                                    // released once replaced.
                                    Outlook._AppointmentItem outMaster = outItem;
                                    outItem = ChecknGetReportingOcurance(outItem, objTCApp);
                                    if (outMaster != outItem)
                                    {
                                        outMaster.Close(Outlook.OlInspectorClose.olDiscard);
                                        if (System.Runtime.InteropServices.Marshal.IsComObject(outMaster)) System.Runtime.InteropServices.Marshal.ReleaseComObject(outMaster);
                                    }
                                }
                                #endregion
                                if (TCStatic.objTCConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                                {
                                    // On SharePoint the ID is read from the TCSPID user property
                                    // of the item now in hand, which is the occurrence for a
                                    // recurring row, with 0 passed as the fallback.
                                    objTCApp.ID = Convert.ToInt64(objOLCode.getOutlookItemUserPropety(outItem, TCStatic.TCSPID, 0, Outlook.OlUserPropertyType.olInteger));
                                } 

                                if (!blnDontReportThis)
                                {
                                    if (outItem != null)
                                    {
                                        objTCApp.Body = strBodyToins;
                                        // ReportAppointment takes the row by reference, and the
                                        // branches below act on the Posted value it leaves.
                                        TCStatic.objDataLayer.ReportAppointment(ref objTCApp, objPerson);
                                        if (TCStatic.objTCConInfo.ConnectionType != cConnectionInfo.DBConnectionType.SharePoint)
                                        {
                                            //not for sharepoint
                                            if (objTCApp.Posted == TCStatic.objLang.LNGOK)
                                            {
                                                // On success outside SharePoint, the posting time is
                                                // written into the item's BillingInformation and
                                                // saved, so the Outlook item keeps a record of when
                                                // it was reported.
                                                outItem.BillingInformation = DateTime.Now.ToString();
                                                outItem.Save();
                                            }
                                        }
                                        else
                                        {
                                            // On SharePoint a row still showing LNGNOTPOSTED
                                            // becomes LNGOK, and one showing LNGOK gets the
                                            // current time, so Posted changes in both cases.
                                            if (objTCApp.Posted == TCStatic.objLang.LNGNOTPOSTED)
                                            {
                                                objTCApp.Posted = TCStatic.objLang.LNGOK;
                                            }
                                            else if (objTCApp.Posted == TCStatic.objLang.LNGOK)
                                            {
                                                objTCApp.Posted = DateTime.Now.ToString();
                                            }
                                        }
                                    }

                                    // Writes the updated row back into the caller's list; rows
                                    // skipped above keep their earlier state.
                                    AppointmentstoReport[i] = objTCApp;
                                }
                                if (outItem != null)
                                {
                                    // The item is discarded, because any wanted changes were saved
                                    // above. It is then released and a collection is forced, so no
                                    // item from one row is still held when the next is opened.
                                    outItem.Close(Outlook.OlInspectorClose.olDiscard);

                                    if (System.Runtime.InteropServices.Marshal.IsComObject(outItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(outItem);
                                    outItem = null;
                                    GC.Collect();
                                }
                            }

                            #endregion
                        }

                        // The loader is hidden before the closing question. On this path the
                        // finally block then finds it null.
                        if (objLoader != null)
                        {
                            objLoader.HideLoader();
                            objLoader = null;
                        }


                        if (TCStatic.objTCConInfo.ConnectionType != cConnectionInfo.DBConnectionType.SharePoint)
                        {
                            // Answering No ends the whole process through ApplicationEnd.
                            // SharePoint connections skip the question and return to the caller.
                            if (cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGREPORTINGDONE + Environment.NewLine + TCStatic.objLang.LNGANOTHERWEEK, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                            {
                                TCReportingStatic.ApplicationEnd();
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure stops the remaining rows, and rows already handled keep their new
                // Posted values.
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false,strSubject);
            }
            finally
            {
                if (objLoader != null)
                {
                    objLoader.HideLoader();
                    objLoader = null;
                }
            }
            
        }

        /// <summary>
        /// get person object with or without reporting on behalf
        /// </summary>
        /// <param name="ReportonBehalf"></param>
        /// <param name="ReportonBehalfUser"></param>
        /// <returns></returns>
        public static cPerson GetPersonObjectByUsername(bool ReportonBehalf, string ReportonBehalfUser)
        {
            // Stays null when the lookup throws, and ReportAppointments then marks every row as
            // failed.
            cPerson objPerson = null;
            try
            {
                string strUsername = "";
                // Outside SharePoint, the on-behalf user is used only when the flag is set and a
                // name is given; otherwise cCommonFunctions.CurrentUser is used. SharePoint
                // ignores both arguments and asks the data layer for the current user name.
                if (TCStatic.objTCConInfo.ConnectionType != cConnectionInfo.DBConnectionType.SharePoint)
                {
                    if (ReportonBehalf && !string.IsNullOrEmpty(ReportonBehalfUser))
                    {
                        strUsername = ReportonBehalfUser;
                    }
                    else
                    {
                        strUsername = cCommonFunctions.CurrentUser;
                    }
                }
                else
                {
                    strUsername = TCStatic.objDataLayer.GetSPCurrentUserName(false);
                }

                objPerson = TCStatic.objGlobalSettings.Reporters.GetPersonObject(strUsername);
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return objPerson;
        }

        /// <summary>
        /// get and update descriptions for appoinmtnets
        /// </summary>
        public static void ProcessReportApps()
        {
            try
            {
                // The map is walked by index, because its values are replaced during the walk,
                // which a foreach over the dictionary would reject. A null map throws, and the
                // catch logs it.
                for (int i = 0; i < objAppDescriptions.Count; i++)
                {

                    string iKey = objAppDescriptions.ElementAt(i).Key;
                    Outlook._AppointmentItem outApp = ((Outlook._AppointmentItem)(((Outlook._NameSpace)cCommonFunctions.OutlookApp.Session).GetItemFromID(objAppDescriptions.ElementAt(i).Key)));
                    if (outApp != null)
                    {
                        cRedemption objRed = new cRedemption();
                        // Notes are read through the Redemption wrapper. An entry whose item comes
                        // back null keeps its old text, while an exception stops the walk for all
                        // remaining keys.
                        string strbody = objRed.GetAppointmentnotes(outApp);
                        objAppDescriptions[iKey] = strbody;

                        if (System.Runtime.InteropServices.Marshal.IsComObject(outApp)) System.Runtime.InteropServices.Marshal.ReleaseComObject(outApp);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false, "");
            }
        }
        #endregion

        #region Planning

        /// <summary>
        /// get the json for planning
        /// </summary>
        /// <returns></returns>
        public static string ReportPlanningAppointments(cPerson objPerson)
        {
            if (!cCommonFunctions.LogAndCheck("ReportPlanningAppointments", "TCReportingLoader.TCReportingStatic", "", "")) return "";
            try
            {
                // GetDataPlanning returns null on failure. ReportPlanning then fails inside its
                // own try, or returns early when the person is null, and the JSON becomes the text
                // null.
                List<cTCAppointment> objPlanningApps = GetDataPlanning();

                ReportPlanning(ref objPlanningApps, objPerson);

                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                jsonSerializer.MaxJsonLength = int.MaxValue;
                // Unlike GetReportAppointmentsJson, the date escapes are left as the serializer
                // writes them.
                string jsonResult = jsonSerializer.Serialize(objPlanningApps);
                
                return jsonResult;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }


        /// <summary>
        /// get all appointments for the next year
        /// </summary>
        /// <returns></returns>
        private static List<cTCAppointment> GetDataPlanning()
        {
            int intCount = 0;
            if (!cCommonFunctions.LogAndCheck("GetDataPlanning", "TCReportingLoader.TCReportingStatic", "", "")) return null; 
            try
            {
                cRedemption objRed = new cRedemption();
                List<cTCAppointment> objData = new List<cTCAppointment>();
                // dtEnd is the window's lower bound, today at midnight, and dtStart is its upper
                // bound, one year from today plus one second. Example: on day D the window runs
                // from D 00:00 to the same day next year at 00:00:01.
                DateTime dtStart = DateTime.Today.AddYears(1).AddSeconds(1);
                DateTime dtEnd = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                DateTime dtActStart;
                string strFilter;
                // Candidate items come from the Redemption wrapper for the root folder. Each is
                // then reopened through Outlook by EntryID, and its start is checked against the
                // window again below.
                RDOItems allItems = objRed.GetActivityinTimeRange(TCStatic.oufRootFolder.EntryID, TCStatic.oufRootFolder.StoreID, dtEnd, dtStart);
                strFilter = "[Start] >='" + dtEnd.ToShortDateString() + " " + dtEnd.ToShortTimeString() + "' and [Start] <= '" + dtStart.AddDays(1).ToShortDateString() + " " + dtStart.AddDays(1).ToShortTimeString() + "'";
                foreach (dynamic item in allItems)
                {
                    dynamic outlookItem = cCommonFunctions.OutlookApp.Session.GetItemFromID(item.EntryID);
                    intCount++;
                    if (outlookItem != null)
                    {
                        dtActStart = item.Start;

                        // A meeting request found in the range is swapped for its calendar
                        // appointment, and passing false does not add it to the calendar.
                        if (outlookItem.MessageClass == "IPM.Schedule.Meeting.Request")
                        {
                            outlookItem = outlookItem.GetAssociatedAppointment(false);

                        }

                        if (dtActStart >= dtEnd && dtActStart <= dtStart)
                        {
                            if (CheckInclude(outlookItem))
                            {
                                cTCAppointment objApp = new cTCAppointment();
                                objApp.ReadfromOutlook(outlookItem, false);
                                // Start comes from the Redemption item, because the item reopened
                                // by EntryID can be a series master whose own Start differs from
                                // this occurrence.
                                objApp.Start = item.Start;
                                objData.Add(objApp);
                            }
                        }
                        // Both the Outlook item and the Redemption item are released on every
                        // pass, with forced collections, so COM references do not build up across
                        // a year of items.
                        outlookItem.Close(Outlook.OlInspectorClose.olDiscard);
                        if (System.Runtime.InteropServices.Marshal.IsComObject(outlookItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookItem);
                        outlookItem = null;
                        GC.Collect();
                        if (System.Runtime.InteropServices.Marshal.IsComObject(item)) System.Runtime.InteropServices.Marshal.ReleaseComObject(item);
                        GC.Collect();
                    }
                }
                if (allItems != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(allItems)) System.Runtime.InteropServices.Marshal.ReleaseComObject(allItems);
                }
                GC.Collect();
                return objData;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// Reporting the Planning
        /// </summary>
        /// <param name="PlanningAppointments"></param>
        private static void ReportPlanning(ref List<cTCAppointment> PlanningAppointments, cPerson objPerson)
        {
            if (!cCommonFunctions.LogAndCheck("ReportPlanning", "TCReportingLoader.TCReportingStatic", "", "")) return;
            try
            {
                // With no person nothing is changed, and the rows go out without notes.
                if (objPerson == null)
                {
                    return;
                }
                else
                {
                    cRedemption objRed = new cRedemption();
                    for (int i = 0; i <= PlanningAppointments.Count - 1; i++)
                    {
                        cTCAppointment objTCApp = PlanningAppointments[i];

                        #region Check Marking Filled
                        cMarking objCurrentMarking = new cMarking();
                        if (objTCApp.Tags != null)
                        {
                            string strHave = "";

                            foreach (string strTag in objTCApp.Tags)
                            {
                                if (string.IsNullOrEmpty(strHave))
                                {
                                    strHave = strTag;
                                }
                                else
                                {
                                    strHave = strHave + cCommonFunctions.GetLocalListSaprator() + strTag;
                                }

                            }
                            objCurrentMarking.BillingToMarkings(strHave);
                        }
                        // Only rows whose marking is complete get their notes loaded into Body;
                        // the rest are returned unchanged.
                        if (objCurrentMarking.IsComplete())
                        {
                            Outlook._AppointmentItem outItem = ((Outlook._AppointmentItem)(((Outlook._NameSpace)cCommonFunctions.OutlookApp.Session).GetItemFromID(objTCApp.EntryID)));
                            if (outItem != null)
                            {
                                objTCApp.Body = objRed.GetAppointmentnotes(outItem);                                
                                if (System.Runtime.InteropServices.Marshal.IsComObject(outItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(outItem);                                
                                outItem = null;
                                GC.Collect();
                            }                            
                        }
                        #endregion
                    }

                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
            }

        }

        /// <summary>
        /// Saving Planning to DB
        /// </summary>
        /// <param name="lstApps"></param>
        public static void SavePlanningToDB(List<cTCAppointment> lstApps, cPerson objPerson)
        {
            //delete the planning
            TCStatic.objDataLayer.excuteSQLCommands("delete from tblPlanning where intPersonID = " + objPerson.ID);

            //inserting data
            for (int i = 0; i < lstApps.Count; i++)
            {
                // The delete above removes every stored planning row of this person, so the list
                // passed in replaces the saved planning as a whole, and an empty list leaves the
                // person with none. There is no try/catch here, so a null person or a data layer
                // failure reaches the caller, possibly after the delete has already run.
                cTCAppointment objTCApp = lstApps[i];
                TCStatic.objDataLayer.PlanningAppointment(ref objTCApp, objPerson);
            }
        }
        #endregion

        #region Converting OL to grid

        /// <summary>
        /// convert applist to appropriate week data for grid
        /// </summary>
        /// <param name="lstApps"></param>
        /// <param name="StartDate"></param>
        /// <returns></returns>
        public static Dictionary<string, cWeek> ConvertAppListtoWeekDictionary(List<cTCAppointment> lstApps, DateTime StartDate)
        {
            if (!cCommonFunctions.LogAndCheck("ConvertAppListtoWeekDictionary", "TCReportingLoader.TCReportingStatic", "", "")) return null; 
            try
            {
                // Rows are keyed by MarkingCategories text, and only complete markings get a row,
                // while every appointment, complete or not, marks its hours in objAllWeek.
                Dictionary<string, cWeek> dicWeeks = new Dictionary<string, cWeek>();              

                foreach (cTCAppointment item in lstApps)
                {
                    DateTime dtLocal = item.Start;

                    int intHour = dtLocal.Hour;  
                    // getDecimalDuration gives hours as a decimal, and SetBusy gets that value
                    // rounded after adding 0.5. Example: 1.5 h gives 2.0, so two hours from
                    // intHour are marked; 0.25 h gives 0.75, so one hour is marked.
                    decimal total = item.getDecimalDuration();

                    string strWeek = item.WeekdayName;
                    string strCategory = item.Categories;
                    cWeek objWeek;
                    cDay objDay;
                    cMarking objCatMark = new cMarking();
                    objCatMark.BillingToMarkings(item.Categories);
                    strCategory = objCatMark.MarkingCategories();

                    if (objCatMark.IsComplete())
                    {
                        if (!dicWeeks.ContainsKey(strCategory))
                        {
                            objWeek = new cWeek(StartDate);
                            // Row numbers start at 2 and grow by one with each new marking, so the
                            // third distinct marking gets 4.
                            objWeek.RowNumber = dicWeeks.Count + 2;
                            objWeek.Marking = objCatMark;
                            dicWeeks.Add(strCategory, objWeek);
                        }
                        else
                        {
                            objWeek = dicWeeks[strCategory];
                        }

                        // DicDays is keyed by the appointment's WeekdayName. A missing name
                        // throws, and the catch then returns null for the whole dictionary.
                        objDay = objWeek.DicDays[strWeek];
                        objDay.Hours.SetBusy(intHour, Convert.ToInt32(total + Convert.ToDecimal(0.5)));
                        // OutlookTotal keeps the exact decimal hours, unlike the rounded slot
                        // count given to SetBusy.
                        objDay.OutlookTotal = (objDay.OutlookTotal + total);
                    }

                    // objAllWeek must exist before this is called; LoadAppointments creates it on
                    // each load.
                    objDay = objAllWeek.DicDays[strWeek];
                    objDay.Hours.SetBusy(intHour, Convert.ToInt32(total + Convert.ToDecimal(0.5)));              

                }

                return dicWeeks;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// save the changes made in grid
        /// </summary>
        /// <param name="gridApps"></param>
        /// <param name="StartDate"></param>
        public static void SaveGridChanges(List<cTCAppointment> gridApps, DateTime StartDate)
        {
            if (!cCommonFunctions.LogAndCheck("SaveGridChanges", "TCReportingLoader.TCReportingStatic", "", "")) return;
            try
            {
                cDay objDiDay;
                Outlook._AppointmentItem outItem = null;
                cOutlookCode objOLCode = new cOutlookCode();
                decimal decDuration;
                int intCount = 0;
                // Needs objWeekRows and objAllWeek from a previous load; with no rows loaded,
                // nothing is created.
                if (objWeekRows != null)
                {              
                    cWeek objCurrWeek;
                    foreach (cTCAppointment app in gridApps)
                    {
                        // Only grid rows with a positive duration produce a new appointment, and
                        // their row is looked up by the raw Categories text.
                        if (app.getDecimalDuration() > 0)
                        {
                            if (objWeekRows.ContainsKey(app.Categories))
                            {
                                objCurrWeek = objWeekRows[app.Categories];
                            }
                            else
                            {
                                // A marking not yet in the grid gets its own row, added to
                                // objWeekRows so later entries in this same call reuse it.
                                objCurrWeek = new cWeek(StartDate);
                                objCurrWeek.Marking.BillingToMarkings(app.Categories);
                                objWeekRows.Add(app.Categories, objCurrWeek);
                            }

                            if (objCurrWeek.DicDays.ContainsKey(app.WeekdayName))
                            {
                                // Free hours are taken from objAllWeek, which holds every loaded
                                // appointment, so a new item goes where nothing else is booked
                                // that day. SetBusy below reserves those hours, so the next new
                                // item on the same day is placed elsewhere.
                                objDiDay = objAllWeek.DicDays[app.WeekdayName];
                                decDuration = app.getDecimalDuration();

                                try
                                {
                                    // A failed Add leaves outItem null, and the row is skipped
                                    // without a message.
                                    outItem = ((Outlook.Items)TCStatic.oufRootFolder.Items).Add(Outlook.OlItemType.olAppointmentItem) as Outlook._AppointmentItem;
                                }
                                catch
                                {                                    
                                }
                                if (outItem != null)
                                {
                                    int intHour = objDiDay.Hours.FindFreeSlot(decDuration);

                                    // The new item starts on the row's date at the free hour, on
                                    // the full hour. Example: a 1.5 h entry with hour 9 free
                                    // starts at 09:00, lasts 90 minutes and reserves two hour
                                    // slots.
                                    outItem.Start = new DateTime(app.Start.Year, app.Start.Month, app.Start.Day, intHour, 0, 0);
                                    objDiDay.Hours.SetBusy(intHour, Convert.ToInt32(decDuration + Convert.ToDecimal(0.5)));
                                    outItem.Categories = app.Categories;
                                    outItem.Duration = Convert.ToInt32(decDuration * 60);
                                    // The subject is the first marking value of the row's week.
                                    outItem.Subject = objCurrWeek.Marking.colMarkings[0];
                                    outItem.ReminderSet = false;

                                    // On SharePoint the new item is first read into the row with
                                    // ID 0 and sent to AddEditSPApps. The ID returned for it is
                                    // kept on the row and stored in the item's TCSPID user
                                    // property before the item is closed with save.
                                    if (TCStatic.objPersonalSettings.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                                    {
                                        List<cTCAppointment> appsFromGrid = new List<cTCAppointment>();
                                        app.ReadfromOutlook(outItem, true);
                                        app.ID = 0;
                                        appsFromGrid.Add(app);
                                        appsFromGrid = TCStatic.objDataLayer.AddEditSPApps(appsFromGrid, false);
                                        app.ID = appsFromGrid[0].ID;
                                        objOLCode.setOutlookItemUserPrperty(outItem, TCStatic.TCSPID, appsFromGrid[0].ID, Outlook.OlUserPropertyType.olInteger);
                                    }

                                    outItem.Close(Outlook.OlInspectorClose.olSave);

                                    if (System.Runtime.InteropServices.Marshal.IsComObject(outItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(outItem);                                    
                                    outItem = null;
                                    GC.Collect();
                                    intCount++;
                                }
                            }
                        }
                    }
                }

                // The count covers only items actually created and saved.
                if (intCount > 0)
                {
                    cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGAPPSCREATED + " " + intCount, MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }


        /// <summary>
        /// The only instance method here, so callers need a TCReportingStatic object to use it. It
        /// creates Outlook items only for rows with no EntryID, at their exact start time, with
        /// categories and subject taken from their tags; rows already in Outlook are left alone.
        /// </summary>
        public  void SaveAppointmentstoOL(List<cTCAppointment> gridApps)
        {
            if (!cCommonFunctions.LogAndCheck("SaveAppointmentstoOL", "TCReportingLoader.TCReportingStatic", "", "")) return;
            try
            {
                Outlook._AppointmentItem outItem = null;
                int intCount = 0;
                if (gridApps != null)
                {
                    foreach (cTCAppointment app in gridApps)
                    {
                        if (string.IsNullOrEmpty(app.EntryID))
                        {
                            cMarking objMarking = new cMarking();
                            if (app.Tags != null)
                            {
                                string strHave = "";

                                foreach (string strTag in app.Tags)
                                {
                                    if (string.IsNullOrEmpty(strHave))
                                    {
                                        strHave = strTag;
                                    }
                                    else
                                    {
                                        strHave = strHave + cCommonFunctions.GetLocalListSaprator() + strTag;
                                    }

                                }
                                objMarking.BillingToMarkings(strHave);
                            }

                            try
                            {
                                outItem = ((Outlook.Items)TCStatic.oufRootFolder.Items).Add(Outlook.OlItemType.olAppointmentItem) as Outlook._AppointmentItem;
                            }
                            catch
                            {
                            }
                            if (outItem != null)
                            {
                                outItem.Start = app.Start;
                                outItem.Categories = objMarking.MarkingCategories();
                                outItem.Duration = Convert.ToInt32(app.getDecimalDuration() * 60);
                                outItem.Subject = objMarking.colMarkings[0];
                                outItem.ReminderSet = false;
                                outItem.Close(Outlook.OlInspectorClose.olSave);

                                if (System.Runtime.InteropServices.Marshal.IsComObject(outItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(outItem);
                                outItem = null;
                                GC.Collect();
                                intCount++;
                            }
                        }
                    }
                }
                if (intCount > 0)
                {
                    cCommonFunctions.ShowMessageBox(TCStatic.objLang.LNGAPPSCREATED + " " + intCount, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #endregion

        #region Json and Request handlers

        /// <summary>
        /// get the reporting object from json
        /// </summary>
        /// <param name="Json"></param>
        /// <returns></returns>
        public static cReportData GetReportingObjectfromJson(string Json)
        {
            // An empty cReportData is returned for empty input, a refused check, or a failed
            // deserialization. A failure after deserialization returns the partly converted
            // object.
            cReportData objReturn = new cReportData();
            if (!cCommonFunctions.LogAndCheck("GetReportingObjectfromJson", "TCReportingLoader.TCReportingStatic", "", "")) return objReturn; 
            try
            {
                if (!string.IsNullOrEmpty(Json))
                {
                    JavaScriptSerializer objSe = new JavaScriptSerializer();
                    objSe.MaxJsonLength = int.MaxValue;
                    // Reverses the backslash doubling done by GetReportAppointmentsJson, so the
                    // date values are read as dates again.
                    Json = Json.Replace("\\\\/", "\\/");
                    objReturn = objSe.Deserialize<cReportData>(Json);
                    // The view flag in the incoming data overwrites the personal setting, which in
                    // turn decides the default range in GetReportingEndDate and
                    // GetReportingStartDate.
                    TCStatic.objPersonalSettings.StartGrid = objReturn.IsGridView;

                    //change to local time
                    objReturn.StartDate = objReturn.StartDate.ToLocalTime();
                    // JavaScriptSerializer returns dates as UTC, so these dates, and each row's
                    // Start and EndDate below, are turned to local time before they meet Outlook
                    // times.
                    objReturn.EndDate = objReturn.EndDate.ToLocalTime();

                    foreach (cTCAppointment item in objReturn.lstAppointments)
                    {
                        string strSap = cCommonFunctions.GetLocalListSaprator();
                        // Categories is rebuilt from the tags with the local list separator; rows
                        // with no tags keep the Categories they arrived with. A null Tags throws,
                        // and the rows converted so far are returned.
                        if (item.Tags.Length > 0)
                        {
                            item.Categories = String.Join(strSap, item.Tags);
                        }

                        //change to local time
                        item.Start = item.Start.ToLocalTime();
                        item.EndDate = item.EndDate.ToLocalTime();
                    }
                }
                return objReturn;

            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
                return objReturn;
            }

        }
        

        /// <summary>
        /// get the reporting end date for the week
        /// </summary>
        /// <param name="OutlookIntDay"></param>
        /// <returns></returns>
        public static DateTime GetReportingEndDate(int OutlookIntDay)
        {
            DateTime dtEndReending = DateTime.Now;
            if (!cCommonFunctions.LogAndCheck("GetReportingEndDate", "TCReportingLoader.TCReportingStatic", "", "")) return dtEndReending; 
            try
            {
                // The list view ends today at 23:59; the grid view ends on the day before the
                // configured week start.
                if (TCStatic.objPersonalSettings.StartGrid == false)
                {
                    dtEndReending = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 0);                            
                }
                else
                {
                    return ManupulateEndDateWithOLSettings(OutlookIntDay);
                }
                return dtEndReending;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
                return dtEndReending;
            }
        }

        private static DateTime ManupulateEndDateWithOLSettings(int OutlookCode)
        {
            DateTime dtNowdate, dtFirstDateofWeek, dtStartWeekdate, dtStartDate;
            try
            {
                dtNowdate = DateTime.Now;
                // DayOfWeek counts Sunday as 0, so this gives Monday of the current week at the
                // current time, or the next day when today is Sunday. OutlookCode then moves
                // forward from that Monday, with 1 keeping Monday and 2 giving Tuesday.
                dtFirstDateofWeek = dtNowdate.AddDays(1 - Convert.ToInt32(DateTime.Now.DayOfWeek));
                dtStartWeekdate = dtFirstDateofWeek.AddDays(OutlookCode - 1);

                // A week start later than now moves back a week, and the end is the day before it
                // at 23:59. Example: on Wednesday with code 2, Tuesday is not later, so the end is
                // Monday 23:59. On Monday morning with code 3, Wednesday is later, so the end is
                // last Tuesday 23:59.
                if (dtStartWeekdate > DateTime.Now)
                {
                    dtStartWeekdate = dtStartWeekdate.AddDays(-7);
                }

                dtStartDate = dtStartWeekdate.AddDays(-1);
                return new DateTime(dtStartDate.Year, dtStartDate.Month, dtStartDate.Day, 23, 59, 0);
            }
            catch
            {
                dtNowdate = DateTime.Now;
                // On error the fallback is this week's Sunday at 23:59, or the Sunday a week ahead
                // when today is Sunday.
                DateTime dtTEmp = dtNowdate.AddDays(7 - Convert.ToInt32(DateTime.Now.DayOfWeek));
                return new DateTime(dtTEmp.Year, dtTEmp.Month, dtTEmp.Day, 23, 59, 0);
            }
        }

        /// <summary>
        /// get the reporting start date for the week
        /// </summary>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public static DateTime GetReportingStartDate(DateTime EndDate)
        {
            DateTime dtReturn = DateTime.Now;
            if (!cCommonFunctions.LogAndCheck("GetReportingStartDate", "TCReportingLoader.TCReportingStatic", "", "")) return dtReturn; 
            try
            {
                // The list view goes back seven days and the grid view six, both cut to midnight.
                // Example: an end of Sunday 23:59 gives Monday 00:00 in the grid view, seven whole
                // days, and the previous Sunday 00:00 in the list view.
                if (TCStatic.objPersonalSettings.StartGrid == false)
                {
                    dtReturn = EndDate.AddDays(-7);                               
                }
                else
                {
                    dtReturn = EndDate.AddDays(-6);                              
                }
                dtReturn = new DateTime(dtReturn.Year, dtReturn.Month, dtReturn.Day, 0, 0, 0);
                return dtReturn;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
                return dtReturn;
            }
        }

        /// <summary>
        /// application end
        /// </summary>
        public static void ApplicationEnd()
        {
            try
            {
                // Releases the shared root folder and saves personal settings before
                // Environment.Exit(0) ends the process. If saving throws, the error is logged and
                // the process keeps running.
                if (TCStatic.oufRootFolder != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(TCStatic.oufRootFolder)) System.Runtime.InteropServices.Marshal.ReleaseComObject(TCStatic.oufRootFolder);
                    TCStatic.oufRootFolder = null;
                }

                TCStatic.objPersonalSettings.SaveSettings();
                System.Environment.Exit(0);
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        /// <summary>
        /// write call back file
        /// </summary>
        /// <param name="strText"></param>
        public static void WriteCallback(string FilePath, string strText)
        {
            // Any existing file is removed first, so the result holds only strText.
            // File.CreateText writes UTF-8, and no errors are caught here.
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }

            using (StreamWriter sw = File.CreateText(FilePath))
            {
                sw.Write(strText);
                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// check and get reporting appotnment in case of occurence
        /// </summary>
        /// <param name="ouiCurrItem"></param>
        /// <param name="objtoReportApp"></param>
        /// <returns></returns>
        public static Outlook._AppointmentItem ChecknGetReportingOcurance(Outlook._AppointmentItem ouiCurrItem, cTCAppointment objtoReportApp)
        {
            Outlook._AppointmentItem objReturn = null;
            // A refused check returns null, which ReportAppointments treats as nothing to report
            // for that row.
            if (!cCommonFunctions.LogAndCheck("GetreportingOcurance", "TCReportingLoader.TCReportingStatic", "", "")) return objReturn; 
            try
            {
                // Only a recurring item for a row recorded as an occurrence or an exception needs
                // resolving; in any other case the item itself is returned.
                if (ouiCurrItem.IsRecurring == true && (objtoReportApp.RecurranceState == Outlook.OlRecurrenceState.olApptOccurrence || objtoReportApp.RecurranceState == Outlook.OlRecurrenceState.olApptException))
                {
                    DateTime dtActDate = objtoReportApp.Start;
                    // The lookup time combines the row's date with the series item's time of day.
                    // Example: a row on Thursday and a series at 09:30 give Thursday 09:30.
                    DateTime dtFind = new DateTime(dtActDate.Year, dtActDate.Month, dtActDate.Day, ouiCurrItem.Start.Hour, ouiCurrItem.Start.Minute, ouiCurrItem.Start.Second);
                    try
                    {
                        // A failed lookup leaves null, so the row is not reported.
                        objReturn = objtoReportApp.GetOccurance(ouiCurrItem, dtFind, false, true);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    objReturn = ouiCurrItem;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandler = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return objReturn;
        }
        #endregion
    }
}
