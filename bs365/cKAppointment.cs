// bs365: an appointment as TimeCard keeps it (base of TCCommonCode's cTCAppointment): read from and written to an Outlook item, with its
// recurrence pattern, and the pattern as SharePoint's RecurrenceData XML.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

namespace bs365
{
    /// <summary>
    /// Appointment data moved between three forms: ReadfromOutlook fills it from an Outlook item,
    /// SetRecurringinOL writes its pattern back to an item, and GetSPRecurranceData and
    /// SetRecurrancefromSPData turn the pattern into SharePoint RecurrenceData XML and back. Every
    /// public method first asks cCommonFunctions.LogAndCheck and returns its empty result (0, null
    /// or "") when that call returns false. Errors are caught and handed to cErrorHandling, so a
    /// failed call can leave the properties partly updated.
    /// </summary>
    public class cKAppointment
    {
        public long ID { get; set; }
        public string EntryID { get; set; }
        public string ParentEntryID { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Location { get; set; }
        public string Categories { get; set; }
        public string Posted { get; set; }
        public string Duration { get; set; }
        public string WeekdayName { get; set; }
        public string RecUID { get; set; }
        public string RecXMLTZone { get; set; }
        public string[] Tags { get; set; }
        public DateTime Start { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        public DateTime ReportedDate { get; set; }
        public DateTime SPRecurrenceID { get; set; }
        public bool AllDayEvent { get; set; }
        public bool BusyStatus { get; set; }
        public bool IsRecurring { get; set; }
        public bool IsDeleted { get; set; }
        public bool ChangeinExeptionTime { get; set; }
        public long RecMasterSeriesItemID { get; set; }
        /// <summary>
        /// Decides which branch of ReadfromOutlook runs: a series master fills the pattern fields,
        /// while an occurrence or a changed occurrence fills ParentEntryID and SPRecurrenceID.
        /// </summary>
        public OlRecurrenceState RecurranceState { get; set; }
        /// <summary>
        /// Starts as an empty list and is replaced with a new one on each ReadfromOutlook, so
        /// repeated reads never add up stale deleted dates.
        /// </summary>
        public List<cRecurringDeleteException> DeleteExeptions { get; set; } = new List<cRecurringDeleteException>();

        // The recurrence pattern of a series master.
        public OlRecurrenceType RecurrenceType { get; set; }
        /// <summary>
        /// Defaults to 1, and each writer below treats a value of 0 or less as 1, so an unset
        /// interval means "every day, week, month or year".
        /// </summary>
        public int Interval { get; set; } = 1;
        /// <summary>
        /// Holds one bit per weekday, with Sunday as bit 0 (1), Monday as bit 1 (2), up to Saturday
        /// as bit 6 (64), in the same order as strDays. A value of 0 means "the weekday of Start".
        /// For example, 62 = 2+4+8+16+32 stands for Monday to Friday.
        /// </summary>
        public int DayOfWeekMask { get; set; }
        public int DayOfMonth { get; set; }
        public int MonthOfYear { get; set; }
        public int Instance { get; set; }
        public int Occurrences { get; set; }
        /// <summary>
        /// Only used when Occurrences is 0. Both writers give Occurrences priority over an end
        /// date.
        /// </summary>
        public bool NoEndDate { get; set; }
        public DateTime PatternStartDate { get; set; }
        public DateTime PatternEndDate { get; set; }
        public DateTime RecurrenceStartTime { get; set; }
        public DateTime RecurrenceEndTime { get; set; }

        /// <summary>
        /// Copies the item's fields, then branches on its recurrence state. For a master it copies
        /// the pattern and collects the deleted occurrences. For an occurrence or exception it
        /// records the master's EntryID and the start that identifies the occurrence in its series.
        /// ReadBody lets callers skip the body.
        /// </summary>
        public virtual void ReadfromOutlook(_AppointmentItem objAppItem, bool ReadBody)
        {
            if (!cCommonFunctions.LogAndCheck("ReadfromOutlook", "bs365.cKAppointment")) return;
            try
            {
                EntryID = objAppItem.EntryID;
                Subject = objAppItem.Subject;
                if (ReadBody) Body = objAppItem.Body;
                Location = objAppItem.Location;
                Start = objAppItem.Start;
                EndDate = objAppItem.End;
                AllDayEvent = objAppItem.AllDayEvent;
                Categories = objAppItem.Categories;
                // Any status other than free (tentative, busy, out of office) counts as busy.
                BusyStatus = objAppItem.BusyStatus != OlBusyStatus.olFree;
                IsRecurring = objAppItem.IsRecurring;
                RecurranceState = objAppItem.RecurrenceState;
                CreatedDate = objAppItem.CreationTime;
                ModifiedDate = objAppItem.LastModificationTime;
                IsDeleted = false;
                DeleteExeptions = new List<cRecurringDeleteException>();

                // Only a series master carries the pattern. For single items the pattern fields
                // keep whatever values they had before.
                if (RecurranceState == OlRecurrenceState.olApptMaster)
                {
                    RecurrencePattern objPattern = objAppItem.GetRecurrencePattern();
                    RecurrenceType = objPattern.RecurrenceType;
                    Interval = objPattern.Interval;
                    DayOfWeekMask = (int)objPattern.DayOfWeekMask;
                    DayOfMonth = objPattern.DayOfMonth;
                    MonthOfYear = objPattern.MonthOfYear;
                    Instance = objPattern.Instance;
                    Occurrences = objPattern.Occurrences;
                    NoEndDate = objPattern.NoEndDate;
                    PatternStartDate = objPattern.PatternStartDate;
                    PatternEndDate = objPattern.PatternEndDate;
                    RecurrenceStartTime = objPattern.StartTime;
                    RecurrenceEndTime = objPattern.EndTime;
                    // Only deleted exceptions are kept, by their original date. Moved or edited
                    // occurrences are found through GetOccurance instead.
                    foreach (Microsoft.Office.Interop.Outlook.Exception objEx in objPattern.Exceptions)
                    {
                        if (objEx.Deleted)
                            DeleteExeptions.Add(new cRecurringDeleteException { ActualOccuranceDate = objEx.OriginalDate });
                    }
                }
                else if (RecurranceState == OlRecurrenceState.olApptOccurrence || RecurranceState == OlRecurrenceState.olApptException)
                {
                    // An unchanged occurrence is identified by its own start. An exception may
                    // have been moved, so the loop below replaces this with its original date.
                    SPRecurrenceID = objAppItem.Start;
                    // When the parent is not an appointment, ParentEntryID keeps its previous
                    // value and SPRecurrenceID stays the current start.
                    _AppointmentItem objMaster = objAppItem.Parent as _AppointmentItem;
                    if (objMaster != null)
                    {
                        ParentEntryID = objMaster.EntryID;
                        if (RecurranceState == OlRecurrenceState.olApptException)
                        {
                            // The occurrence's original start is the exception's original date.
                            foreach (Microsoft.Office.Interop.Outlook.Exception objEx in objMaster.GetRecurrencePattern().Exceptions)
                            {
                                // The exception is matched by both the current start and the
                                // subject. When none match, for example because two exceptions
                                // share the same start and subject, the first match wins or the
                                // current start stays.
                                if (!objEx.Deleted && objEx.AppointmentItem.Start == objAppItem.Start && objEx.AppointmentItem.Subject == objAppItem.Subject)
                                {
                                    SPRecurrenceID = objEx.OriginalDate;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Duration (hours, as text in either decimal separator) as a number.
        /// </summary>
        public decimal getDecimalDuration()
        {
            if (!cCommonFunctions.LogAndCheck("getDecimalDuration", "bs365.cKAppointment")) return 0;
            decimal decDuration;
            // An empty or null Duration gives 0, as does text that fails both parses below.
            if (string.IsNullOrEmpty(Duration)) return 0;
            // The current culture is tried first. Only when that fails are commas turned into
            // points and the text parsed with the invariant culture.
            if (decimal.TryParse(Duration, NumberStyles.Number, CultureInfo.CurrentCulture, out decDuration)) return decDuration;
            if (decimal.TryParse(Duration.Replace(",", "."), NumberStyles.Number, CultureInfo.InvariantCulture, out decDuration)) return decDuration;
            return 0;
        }

        /// <summary>
        /// Writes this entry's recurrence pattern into the Outlook item; intDuration is the occurrences' length in minutes.
        /// </summary>
        public void SetRecurringinOL(_AppointmentItem ouApp, int intDuration, bool blnAllDay)
        {
            if (!cCommonFunctions.LogAndCheck("SetRecurringinOL", "bs365.cKAppointment")) return;
            try
            {
                // Writes into the item's existing pattern object. The type is assigned first, and
                // the day, month and instance fields are then written against it.
                RecurrencePattern objPattern = ouApp.GetRecurrencePattern();
                objPattern.RecurrenceType = RecurrenceType;
                objPattern.Interval = Interval > 0 ? Interval : 1;
                // The weekday mask is only written for patterns that use weekdays, or when a mask
                // is held. With no mask, the bit of Start's weekday is used, because DayOfWeek
                // counts from Sunday = 0 just as the mask does. For example, a Start on a
                // Wednesday (3) gives 1 << 3 = 8.
                if (RecurrenceType == OlRecurrenceType.olRecursWeekly || RecurrenceType == OlRecurrenceType.olRecursMonthNth || RecurrenceType == OlRecurrenceType.olRecursYearNth || DayOfWeekMask != 0)
                    objPattern.DayOfWeekMask = (OlDaysOfWeek)(DayOfWeekMask != 0 ? DayOfWeekMask : 1 << (int)Start.DayOfWeek);
                objPattern.DayOfMonth = DayOfMonth;
                objPattern.MonthOfYear = MonthOfYear;
                objPattern.Instance = Instance;
                // A year of 1 marks a DateTime left at its default, so an unset pattern start or
                // start time falls back to Start.
                DateTime dtPatternStart = PatternStartDate.Year > 1 ? PatternStartDate : Start;
                objPattern.PatternStartDate = dtPatternStart;
                objPattern.StartTime = RecurrenceStartTime.Year > 1 ? RecurrenceStartTime : Start;
                // An all-day series lasts whole days of 1440 minutes, with at least one day. For
                // example, Start on a Monday at 00:00 and EndDate on the Wednesday at 00:00 gives
                // 2 days, so 2880 minutes. An EndDate on the same date still gives 1440. A timed
                // series takes intDuration only when it is positive; otherwise the item's own
                // duration stays.
                if (blnAllDay)
                    objPattern.Duration = 1440 * Math.Max(1, (int)Math.Ceiling((EndDate.Date - Start.Date).TotalDays));
                else if (intDuration > 0)
                    objPattern.Duration = intDuration;
                // The end is taken in this order: a count of occurrences, then no end (when
                // flagged, unset, or a year of 4500 or later), then the held end date. The same
                // order is used in GetSPRecurranceData.
                if (Occurrences > 0)
                    objPattern.Occurrences = Occurrences;
                else if (NoEndDate || PatternEndDate.Year <= 1 || PatternEndDate.Year >= 4500)
                    objPattern.NoEndDate = true;
                else
                    objPattern.PatternEndDate = PatternEndDate;
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// The occurrence (or changed occurrence) of the series ouApp that starts at dtOccurrence; with blnDateOnly any start on that day.
        /// </summary>
        public _AppointmentItem GetOccurance(_AppointmentItem ouApp, DateTime dtOccurrence, bool blnDateOnly = false, bool blnSearchExceptions = true)
        {
            // ouApp may be the master or any occurrence of the series. The lookup always goes
            // through the master's pattern.
            if (!cCommonFunctions.LogAndCheck("GetOccurance", "bs365.cKAppointment")) return null;
            try
            {
                _AppointmentItem objMaster = ouApp;
                // Occurrences and exceptions report the series master as their Parent, so the
                // pattern is read from there.
                if (ouApp.RecurrenceState == OlRecurrenceState.olApptOccurrence || ouApp.RecurrenceState == OlRecurrenceState.olApptException)
                    objMaster = ouApp.Parent as _AppointmentItem;
                RecurrencePattern objPattern = objMaster.GetRecurrencePattern();
                // With blnDateOnly, the time of dtOccurrence is replaced by the pattern's start
                // time. For example, a value at 14:37 on a day, with a pattern starting at 09:00,
                // looks up 09:00 on that day.
                DateTime dtFind = blnDateOnly ? dtOccurrence.Date + objPattern.StartTime.TimeOfDay : dtOccurrence;
                try
                {
                    // GetOccurrence throws when no occurrence starts at exactly dtFind. The empty
                    // catch turns that into a fall-through to the exception search below.
                    return objPattern.GetOccurrence(dtFind);
                }
                catch
                {
                }
                if (blnSearchExceptions)
                {
                    foreach (Microsoft.Office.Interop.Outlook.Exception objEx in objPattern.Exceptions)
                    {
                        if (objEx.Deleted) continue;
                        // A changed occurrence is matched by day only, either on its original date
                        // or on the day it was moved to, and the first such exception wins.
                        // Deleted ones are skipped because they have no item to return.
                        if (objEx.OriginalDate.Date == dtOccurrence.Date || objEx.AppointmentItem.Start.Date == dtOccurrence.Date)
                            return objEx.AppointmentItem;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return null;
        }

        /// <summary>
        /// Indexed by DayOfWeek (Sunday = 0) and by the mask bit number. This gives SharePoint's
        /// weekday attribute names.
        /// </summary>
        static readonly string[] strDays = { "su", "mo", "tu", "we", "th", "fr", "sa" };
        /// <summary>
        /// Index 0 is empty so that Outlook's Instance values 1 to 5 map directly to SharePoint's
        /// weekdayOfMonth words, with 5 meaning "last".
        /// </summary>
        static readonly string[] strInstances = { "", "first", "second", "third", "fourth", "last" };

        /// <summary>
        /// The pattern as SharePoint's RecurrenceData, e.g. &lt;recurrence&gt;&lt;rule&gt;&lt;firstDayOfWeek&gt;su&lt;/firstDayOfWeek&gt;&lt;repeat&gt;&lt;weekly mo="TRUE" weekFrequency="1" /&gt;&lt;/repeat&gt;&lt;repeatForever&gt;FALSE&lt;/repeatForever&gt;&lt;/rule&gt;&lt;/recurrence&gt;.
        /// </summary>
        public string GetSPRecurranceData()
        {
            // Builds recurrence, rule, firstDayOfWeek, repeat with one pattern element, and one
            // end element, returned as unindented XML. When an exception occurs it returns an
            // empty string.
            if (!cCommonFunctions.LogAndCheck("GetSPRecurranceData", "bs365.cKAppointment")) return "";
            try
            {
                int intInterval = Interval > 0 ? Interval : 1;
                XElement objRepeat = new XElement("repeat");
                XElement objRule;
                switch (RecurrenceType)
                {
                    case OlRecurrenceType.olRecursDaily:
                        // A daily pattern whose mask is exactly Monday to Friday (62) is written
                        // as SharePoint's "every weekday" form. Any other daily pattern is written
                        // as every N days.
                        objRule = DayOfWeekMask == 62 ? new XElement("daily", new XAttribute("weekday", "TRUE")) : new XElement("daily", new XAttribute("dayFrequency", intInterval));
                        break;
                    case OlRecurrenceType.olRecursWeekly:
                        objRule = new XElement("weekly", DayAttributes(), new XAttribute("weekFrequency", intInterval));
                        break;
                    case OlRecurrenceType.olRecursMonthly:
                        // Unset day or month values fall back to the day and month of Start.
                        objRule = new XElement("monthly", new XAttribute("monthFrequency", intInterval), new XAttribute("day", DayOfMonth > 0 ? DayOfMonth : Start.Day));
                        break;
                    case OlRecurrenceType.olRecursMonthNth:
                        // Instance is clamped to 1–5 before indexing, so 0 gives "first" and any
                        // value above 5 gives "last".
                        objRule = new XElement("monthlyByDay", DayAttributes(), new XAttribute("weekdayOfMonth", strInstances[Math.Max(1, Math.Min(5, Instance))]), new XAttribute("monthFrequency", intInterval));
                        break;
                    case OlRecurrenceType.olRecursYearly:
                        objRule = new XElement("yearly", new XAttribute("yearFrequency", intInterval), new XAttribute("month", MonthOfYear > 0 ? MonthOfYear : Start.Month), new XAttribute("day", DayOfMonth > 0 ? DayOfMonth : Start.Day));
                        break;
                    // Covers olRecursYearNth and any other type.
                    default:
                        objRule = new XElement("yearlyByDay", new XAttribute("yearFrequency", intInterval), DayAttributes(), new XAttribute("weekdayOfMonth", strInstances[Math.Max(1, Math.Min(5, Instance))]), new XAttribute("month", MonthOfYear > 0 ? MonthOfYear : Start.Month));
                        break;
                }
                objRepeat.Add(objRule);
                XElement objEnd;
                // The same end order as in SetRecurringinOL: occurrences, then no end, then a
                // window end.
                if (Occurrences > 0)
                    objEnd = new XElement("repeatInstances", Occurrences);
                else if (NoEndDate || PatternEndDate.Year <= 1 || PatternEndDate.Year >= 4500)
                    objEnd = new XElement("repeatForever", "FALSE");
                else
                    objEnd = new XElement("windowEnd", PatternEndDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"));
                // The first day of the week comes from the current culture, not from Outlook, and
                // uses the same Sunday-based index into strDays.
                XElement objXml = new XElement("recurrence", new XElement("rule", new XElement("firstDayOfWeek", strDays[(int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek]), objRepeat, objEnd));
                return objXml.ToString(SaveOptions.DisableFormatting);
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// Gives one day="TRUE" attribute per set mask bit, from su to sa. An empty mask falls back
        /// to Start's weekday, so a weekly pattern with no mask starting on a Tuesday yields only
        /// tu="TRUE".
        /// </summary>
        object[] DayAttributes()
        {
            int intMask = DayOfWeekMask != 0 ? DayOfWeekMask : 1 << (int)Start.DayOfWeek;
            List<object> lst = new List<object>();
            for (int i = 0; i < 7; i++)
                if ((intMask & (1 << i)) != 0) lst.Add(new XAttribute(strDays[i], "TRUE"));
            return lst.ToArray();
        }

        /// <summary>
        /// Takes the pattern from SharePoint's RecurrenceData; dtEndDate is the series' last end.
        /// </summary>
        public void SetRecurrancefromSPData(string strRecData, DateTime dtEndDate)
        {
            if (!cCommonFunctions.LogAndCheck("SetRecurrancefromSPData", "bs365.cKAppointment")) return;
            try
            {
                // Start must already be set, because the pattern start and start time are taken
                // from it. Text that is not XML, or that has no rule or repeat element, throws and
                // is logged. Fields assigned before the failure keep their new values.
                XElement objRule = XElement.Parse(strRecData).Element("rule");
                XElement objRepeat = objRule.Element("repeat").Elements().First();
                // A missing attribute reads as 0. A present but non-numeric value throws.
                Func<string, int> Attr = (strName) => objRepeat.Attribute(strName) == null ? 0 : Convert.ToInt32(objRepeat.Attribute(strName).Value);
                DayOfWeekMask = 0;
                for (int i = 0; i < 7; i++)
                    if (objRepeat.Attribute(strDays[i]) != null && objRepeat.Attribute(strDays[i]).Value.ToUpper() == "TRUE") DayOfWeekMask |= 1 << i;
                string strInstance = objRepeat.Attribute("weekdayOfMonth") == null ? "" : objRepeat.Attribute("weekdayOfMonth").Value;
                // An absent or unknown weekdayOfMonth gives IndexOf −1 or 0, which is stored as 0.
                Instance = Math.Max(0, Array.IndexOf(strInstances, strInstance));
                DayOfMonth = Attr("day");
                MonthOfYear = Attr("month");
                switch (objRepeat.Name.LocalName)
                {
                    case "daily":
                        RecurrenceType = OlRecurrenceType.olRecursDaily;
                        Interval = Attr("dayFrequency");
                        // The "every weekday" form is read back as a weekly pattern on Monday to
                        // Friday (62) every week. GetSPRecurranceData writes this same mask back
                        // as the daily weekday form.
                        if (objRepeat.Attribute("weekday") != null) { RecurrenceType = OlRecurrenceType.olRecursWeekly; DayOfWeekMask = 62; Interval = 1; }
                        break;
                    case "weekly": RecurrenceType = OlRecurrenceType.olRecursWeekly; Interval = Attr("weekFrequency"); break;
                    case "monthly": RecurrenceType = OlRecurrenceType.olRecursMonthly; Interval = Attr("monthFrequency"); break;
                    case "monthlyByDay": RecurrenceType = OlRecurrenceType.olRecursMonthNth; Interval = Attr("monthFrequency"); break;
                    case "yearly": RecurrenceType = OlRecurrenceType.olRecursYearly; Interval = Attr("yearFrequency"); break;
                    // Any element name not listed, including yearlyByDay, is read as a yearly
                    // pattern by weekday.
                    default: RecurrenceType = OlRecurrenceType.olRecursYearNth; Interval = Attr("yearFrequency"); break;
                }
                if (Interval <= 0) Interval = 1;
                Occurrences = 0;
                NoEndDate = false;
                // Occurrences and NoEndDate are cleared, and the end date defaults to dtEndDate,
                // so a rule with no end element ends at the series' last end.
                PatternStartDate = Start;
                PatternEndDate = dtEndDate;
                // Only the first end element found counts, in this order. A repeatForever element
                // sets NoEndDate whatever its text.
                if (objRule.Element("repeatInstances") != null)
                    Occurrences = Convert.ToInt32(objRule.Element("repeatInstances").Value);
                else if (objRule.Element("repeatForever") != null)
                    NoEndDate = true;
                else if (objRule.Element("windowEnd") != null)
                    PatternEndDate = DateTime.Parse(objRule.Element("windowEnd").Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                RecurrenceStartTime = Start;
                // The end time keeps dtEndDate's date and time to the second, but drops
                // milliseconds and any DateTimeKind, which becomes Unspecified.
                RecurrenceEndTime = new DateTime(dtEndDate.Year, dtEndDate.Month, dtEndDate.Day, dtEndDate.Hour, dtEndDate.Minute, dtEndDate.Second);
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
