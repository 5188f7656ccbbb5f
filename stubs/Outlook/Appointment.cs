// Stand-in for Microsoft Outlook's interop library (Microsoft.Office.Interop.Outlook): an appointment of the calendar (single, series master,
// occurrence or changed occurrence), its user properties, recipients, recurrence pattern and exceptions, and the meeting request that Send raises.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public class OutlookAppointment : AppointmentItem
    {
        internal StoredItem d;
        internal OutlookAppointment objMaster;
        internal DateTime dtOriginal;
        bool blnException;

        internal OutlookAppointment(StoredItem item) { d = item; }

        public event ItemEvents_10_WriteEventHandler Write;
        public event ItemEvents_10_OpenEventHandler Open;
        public event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
        ItemEvents_10_CloseEventHandler evClose;
        ItemEvents_10_SendEventHandler evSend;
        event ItemEvents_10_CloseEventHandler ItemEvents_10_Event.Close { add { evClose += value; } remove { evClose -= value; } }
        event ItemEvents_10_SendEventHandler ItemEvents_10_Event.Send { add { evSend += value; } remove { evSend -= value; } }

        void Changed(string strName) { if (PropertyChange != null) PropertyChange(strName); }

        public _Application Application { get { return Microsoft.Office.Interop.Outlook.Application.Current; } }
        public string EntryID { get { return objMaster != null ? objMaster.EntryID : d.EntryID; } }
        public string MessageClass { get { return d.MessageClass; } }
        public string Subject { get { return d.Subject; } set { d.Subject = value; Changed("Subject"); } }
        public string Body { get { return d.Body ?? ""; } set { d.Body = value; Changed("Body"); } }
        public string Location { get { return d.Location; } set { d.Location = value; Changed("Location"); } }
        public DateTime Start { get { return d.Start; } set { TimeSpan ts = d.End - d.Start; d.Start = value; d.End = value + ts; Changed("Start"); } }
        public DateTime End { get { return d.End; } set { d.End = value; Changed("End"); } }
        public int Duration { get { return (int)(d.End - d.Start).TotalMinutes; } set { d.End = d.Start.AddMinutes(value); Changed("Duration"); } }

        public bool AllDayEvent
        {
            get { return d.AllDayEvent; }
            set
            {
                d.AllDayEvent = value;
                if (value) { int intDays = Math.Max(1, (int)Math.Ceiling((d.End - d.Start.Date).TotalDays)); d.Start = d.Start.Date; d.End = d.Start.AddDays(intDays); }
                Changed("AllDayEvent");
            }
        }

        public string Categories { get { return d.Categories; } set { d.Categories = value; Changed("Categories"); } }
        public string BillingInformation { get { return d.BillingInformation; } set { d.BillingInformation = value; Changed("BillingInformation"); } }
        public OlSensitivity Sensitivity { get { return (OlSensitivity)d.Sensitivity; } set { d.Sensitivity = (int)value; Changed("Sensitivity"); } }
        public OlBusyStatus BusyStatus { get { return (OlBusyStatus)d.BusyStatus; } set { d.BusyStatus = (int)value; Changed("BusyStatus"); } }
        /// <summary>
        /// Outlook raises PropertyChange when a built-in property such as MeetingStatus or
        /// ReminderSet is changed. This setter and the ReminderSet setter below raise no
        /// PropertyChange.
        /// </summary>
        public OlMeetingStatus MeetingStatus { get { return (OlMeetingStatus)d.MeetingStatus; } set { d.MeetingStatus = (int)value; } }
        public bool ReminderSet { get { return d.ReminderSet; } set { d.ReminderSet = value; } }
        public string Organizer { get { return d.Organizer; } }
        public DateTime CreationTime { get { return d.CreationTime; } }
        public DateTime LastModificationTime { get { return d.LastModificationTime; } }
        public bool IsRecurring { get { return objMaster != null || d.Recurrence != null; } }

        public OlRecurrenceState RecurrenceState
        {
            get
            {
                if (objMaster != null) return blnException ? OlRecurrenceState.olApptException : OlRecurrenceState.olApptOccurrence;
                return d.Recurrence != null ? OlRecurrenceState.olApptMaster : OlRecurrenceState.olApptNotRecurring;
            }
        }

        public object Parent { get { return objMaster != null ? (object)objMaster : CalendarFolder.Instance; } }
        public Recipients Recipients { get { return new RecipientList(d.Recipients); } }
        public UserProperties UserProperties { get { return new UserPropertyList(d.UserProperties); } }
        public object GetInspector { get { return new OutlookInspector(Microsoft.Office.Interop.Outlook.Application.Current, this); } }

        public RecurrencePattern GetRecurrencePattern()
        {
            if (objMaster != null) return objMaster.GetRecurrencePattern();
            if (d.Recurrence == null)
                d.Recurrence = new StoredRecurrence { RecurrenceType = (int)OlRecurrenceType.olRecursWeekly, Interval = 1, DayOfWeekMask = 1 << (int)d.Start.DayOfWeek, PatternStartDate = d.Start.Date, PatternEndDate = DateTime.MaxValue.Date, NoEndDate = true };
            return new OutlookPattern(this);
        }

        public void ClearRecurrencePattern() { if (objMaster == null) d.Recurrence = null; }

        public void Save()
        {
            bool blnCancel = false;
            if (Write != null) Write(ref blnCancel);
            if (blnCancel) return;
            d.LastModificationTime = DateTime.Now;
            if (objMaster != null)
            {
                // An occurrence saved becomes a changed occurrence of its series.
                StoredRecurrence r = objMaster.d.Recurrence;
                r.Exceptions.RemoveAll(x => x.OriginalDate == dtOriginal);
                StoredItem objCopy = d.Clone();
                objCopy.Recurrence = null;
                r.Exceptions.Add(new StoredException { OriginalDate = dtOriginal, Item = objCopy });
                blnException = true;
                objMaster.SaveStored();
                CalendarFolder.Instance.RaiseChange(objMaster);
                return;
            }
            bool blnNew = string.IsNullOrEmpty(d.EntryID) || CalendarStore.Find(d.EntryID) == null;
            if (string.IsNullOrEmpty(d.EntryID))
            {
                d.EntryID = Guid.NewGuid().ToString("N").ToUpper();
                d.CreationTime = d.LastModificationTime;
            }
            if (string.IsNullOrEmpty(d.Organizer) && Microsoft.Office.Interop.Outlook.Application.Current != null) d.Organizer = Microsoft.Office.Interop.Outlook.Application.Current.UserName;
            SaveStored();
            if (blnNew) CalendarFolder.Instance.RaiseAdd(this); else CalendarFolder.Instance.RaiseChange(this);
        }

        internal void SaveStored() { CalendarStore.Put(d); }

        public void Delete()
        {
            if (CalendarFolder.Instance.RaiseBeforeDelete(this)) return;
            if (objMaster != null)
            {
                StoredRecurrence r = objMaster.d.Recurrence;
                r.Exceptions.RemoveAll(x => x.OriginalDate == dtOriginal);
                r.Exceptions.Add(new StoredException { OriginalDate = dtOriginal, Deleted = true });
                objMaster.SaveStored();
                CalendarFolder.Instance.RaiseChange(objMaster);
                return;
            }
            if (!string.IsNullOrEmpty(d.EntryID)) CalendarStore.Remove(d.EntryID);
            CalendarFolder.Instance.RaiseRemove();
        }

        /// <summary>
        /// Modal is ignored, so the inspector is never modal. In Outlook, true shows the item
        /// modally.
        /// </summary>
        public void Display(object Modal = null)
        {
            bool blnCancel = false;
            if (Open != null) Open(ref blnCancel);
            if (!blnCancel) Microsoft.Office.Interop.Outlook.Application.Current.OpenInspector(this);
        }

        // A meeting request goes out for the attendees; the appointment is saved as a meeting.
        public void Send()
        {
            bool blnCancel = false;
            if (evSend != null) evSend(ref blnCancel);
            if (blnCancel) return;
            d.MeetingStatus = (int)OlMeetingStatus.olMeeting;
            if (Microsoft.Office.Interop.Outlook.Application.Current.RaiseItemSend(new OutlookMeeting(this))) return;
            Save();
        }

        public void Close(OlInspectorClose SaveMode)
        {
            bool blnCancel = false;
            if (evClose != null) evClose(ref blnCancel);
            if (blnCancel) return;
            // Only olSave saves. olPromptForSave neither asks the user nor saves here, while
            // Outlook prompts whether to save changes.
            if (SaveMode == OlInspectorClose.olSave) Save();
            Application objApp = Microsoft.Office.Interop.Outlook.Application.Current;
            if (objApp != null && objApp.objInspector != null && objApp.objInspector.CurrentItem == this) objApp.objInspector = null;
        }

        // The occurrences of this series that start up to dtUntil (changed ones as exceptions, deleted ones left out).
        internal List<OutlookAppointment> Occurrences(DateTime dtUntil)
        {
            List<OutlookAppointment> lst = new List<OutlookAppointment>();
            StoredRecurrence r = d.Recurrence;
            TimeSpan tsDuration = d.End - d.Start;
            foreach (DateTime dtStart in OutlookPattern.Dates(r, d.Start, dtUntil))
            {
                StoredException objEx = r.Exceptions.FirstOrDefault(x => x.OriginalDate.Date == dtStart.Date);
                if (objEx != null && objEx.Deleted) continue;
                lst.Add(Occurrence(dtStart, tsDuration, objEx));
            }
            return lst;
        }

        internal OutlookAppointment Occurrence(DateTime dtStart, TimeSpan tsDuration, StoredException objEx)
        {
            StoredItem objData;
            if (objEx != null) objData = objEx.Item.Clone();
            else
            {
                objData = d.Clone();
                objData.Recurrence = null;
                objData.Start = dtStart;
                objData.End = dtStart + tsDuration;
            }
            return new OutlookAppointment(objData) { objMaster = this, dtOriginal = objEx != null ? objEx.OriginalDate : dtStart, blnException = objEx != null };
        }
    }

    public class OutlookPattern : RecurrencePattern
    {
        readonly OutlookAppointment objApp;
        internal OutlookPattern(OutlookAppointment app) { objApp = app; }
        StoredRecurrence r { get { return objApp.d.Recurrence; } }

        public OlRecurrenceType RecurrenceType { get { return (OlRecurrenceType)r.RecurrenceType; } set { r.RecurrenceType = (int)value; } }
        public int Interval { get { return r.Interval; } set { r.Interval = value; } }
        public OlDaysOfWeek DayOfWeekMask { get { return (OlDaysOfWeek)r.DayOfWeekMask; } set { r.DayOfWeekMask = (int)value; } }
        public int DayOfMonth { get { return r.DayOfMonth; } set { r.DayOfMonth = value; } }
        public int MonthOfYear { get { return r.MonthOfYear; } set { r.MonthOfYear = value; } }
        public int Instance { get { return r.Instance; } set { r.Instance = value; } }
        public DateTime PatternStartDate { get { return r.PatternStartDate.Date + objApp.d.Start.TimeOfDay; } set { r.PatternStartDate = value.Date; objApp.d.Start = value.Date + objApp.d.Start.TimeOfDay; objApp.d.End = objApp.d.Start.AddMinutes(objApp.Duration); } }
        /// <summary>
        /// Outlook recomputes Occurrences from a new end date. This stub leaves the stored count as
        /// it was.
        /// </summary>
        public DateTime PatternEndDate { get { return r.PatternEndDate.Date; } set { r.PatternEndDate = value.Date; r.NoEndDate = false; } }
        public bool NoEndDate { get { return r.NoEndDate; } set { r.NoEndDate = value; } }
        /// <summary>
        /// Outlook recomputes PatternEndDate from a new count. This stub leaves the stored end date
        /// as it was, and Dates stops only by counting.
        /// </summary>
        public int Occurrences { get { return r.Occurrences; } set { r.Occurrences = value; r.NoEndDate = false; } }
        public DateTime StartTime { get { return objApp.d.Start; } set { int intMin = objApp.Duration; objApp.d.Start = objApp.d.Start.Date + value.TimeOfDay; objApp.d.End = objApp.d.Start.AddMinutes(intMin); } }
        public DateTime EndTime { get { return objApp.d.End; } set { objApp.d.End = objApp.d.Start.Date + value.TimeOfDay; if (objApp.d.End < objApp.d.Start) objApp.d.End = objApp.d.End.AddDays(1); } }
        public int Duration { get { return objApp.Duration; } set { objApp.Duration = value; } }
        public Exceptions Exceptions { get { return new ExceptionList(objApp); } }

        public AppointmentItem GetOccurrence(DateTime StartDate)
        {
            foreach (DateTime dt in Dates(r, objApp.d.Start, StartDate))
            {
                if (dt.Date != StartDate.Date) continue;
                StoredException objEx = r.Exceptions.FirstOrDefault(x => x.OriginalDate.Date == dt.Date);
                if (objEx != null && objEx.Deleted) break;
                if (objEx == null && dt != StartDate) break;
                return objApp.Occurrence(dt, objApp.d.End - objApp.d.Start, objEx);
            }
            throw new System.Exception("Cannot find this appointment in the series.");
        }

        // The start times the pattern gives, from its start date to its end (no end: five years on), up to dtUntil.
        internal static IEnumerable<DateTime> Dates(StoredRecurrence r, DateTime dtMasterStart, DateTime dtUntil)
        {
            DateTime dtFirst = r.PatternStartDate.Date;
            // A pattern limited by a count is also cut off five years after its start date, so a
            // long count can give fewer dates than asked. Outlook puts no such limit on either
            // kind of pattern.
            DateTime dtLast = r.NoEndDate || r.Occurrences > 0 ? dtFirst.AddYears(5) : r.PatternEndDate.Date;
            if (dtUntil.Date < dtLast) dtLast = dtUntil.Date;
            int intInterval = Math.Max(1, r.Interval), intCount = 0;
            DateTime dtWeek0 = dtFirst.AddDays(-(int)dtFirst.DayOfWeek);
            for (DateTime dt = dtFirst; dt <= dtLast; dt = dt.AddDays(1))
            {
                int intMonths = (dt.Year - dtFirst.Year) * 12 + dt.Month - dtFirst.Month;
                bool blnDay = (r.DayOfWeekMask & (1 << (int)dt.DayOfWeek)) != 0;
                bool blnNth = blnDay && (r.Instance == 5 ? dt.AddDays(7).Month != dt.Month : (dt.Day - 1) / 7 + 1 == r.Instance);
                bool blnHit;
                switch ((OlRecurrenceType)r.RecurrenceType)
                {
                    case OlRecurrenceType.olRecursDaily: blnHit = (dt - dtFirst).Days % intInterval == 0; break;
                    case OlRecurrenceType.olRecursWeekly: blnHit = blnDay && ((dt - dtWeek0).Days / 7) % intInterval == 0; break;
                    case OlRecurrenceType.olRecursMonthly: blnHit = dt.Day == (r.DayOfMonth > 0 ? r.DayOfMonth : dtFirst.Day) && intMonths % intInterval == 0; break;
                    case OlRecurrenceType.olRecursMonthNth: blnHit = blnNth && intMonths % intInterval == 0; break;
                    case OlRecurrenceType.olRecursYearly: blnHit = dt.Month == (r.MonthOfYear > 0 ? r.MonthOfYear : dtFirst.Month) && dt.Day == (r.DayOfMonth > 0 ? r.DayOfMonth : dtFirst.Day); break;
                    default: blnHit = blnNth && dt.Month == (r.MonthOfYear > 0 ? r.MonthOfYear : dtFirst.Month); break;
                }
                if (!blnHit) continue;
                yield return dt + dtMasterStart.TimeOfDay;
                if (r.Occurrences > 0 && !r.NoEndDate && ++intCount >= r.Occurrences) yield break;
            }
        }
    }

    public class ExceptionList : Exceptions
    {
        readonly OutlookAppointment objApp;
        internal ExceptionList(OutlookAppointment app) { objApp = app; }
        List<StoredException> lst { get { return objApp.d.Recurrence.Exceptions; } }
        public int Count { get { return lst.Count; } }
        public Exception this[object Index] { get { return new OutlookException(objApp, lst[Convert.ToInt32(Index) - 1]); } }
        public IEnumerator GetEnumerator() { foreach (StoredException objEx in lst.ToArray()) yield return new OutlookException(objApp, objEx); }
    }

    public class OutlookException : Exception
    {
        readonly OutlookAppointment objApp;
        readonly StoredException d;
        internal OutlookException(OutlookAppointment app, StoredException ex) { objApp = app; d = ex; }
        public bool Deleted { get { return d.Deleted; } }
        public DateTime OriginalDate { get { return d.OriginalDate; } }

        public AppointmentItem AppointmentItem
        {
            get
            {
                if (d.Deleted) throw new System.Exception("The occurrence has been deleted.");
                return objApp.Occurrence(d.OriginalDate, TimeSpan.Zero, d);
            }
        }
    }

    public class UserPropertyList : UserProperties
    {
        readonly List<StoredProperty> lst;
        internal UserPropertyList(List<StoredProperty> items) { lst = items; }
        public int Count { get { return lst.Count; } }
        public UserProperty this[object Index] { get { return Index is string ? Find((string)Index) : new OutlookUserProperty(lst, lst[Convert.ToInt32(Index) - 1]); } }

        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            UserProperty objOld = Find(Name);
            if (objOld != null) return objOld;
            StoredProperty p = new StoredProperty { Name = Name, Type = (int)Type };
            lst.Add(p);
            return new OutlookUserProperty(lst, p);
        }

        public UserProperty Find(string Name, object Custom = null)
        {
            StoredProperty p = lst.FirstOrDefault(x => string.Equals(x.Name, Name, StringComparison.OrdinalIgnoreCase));
            return p == null ? null : new OutlookUserProperty(lst, p);
        }

        public void Remove(int Index) { lst.RemoveAt(Index - 1); }
        public IEnumerator GetEnumerator() { foreach (StoredProperty p in lst.ToArray()) yield return new OutlookUserProperty(lst, p); }
    }

    public class OutlookUserProperty : UserProperty
    {
        readonly List<StoredProperty> lst;
        readonly StoredProperty d;
        internal OutlookUserProperty(List<StoredProperty> owner, StoredProperty p) { lst = owner; d = p; }
        public string Name { get { return d.Name; } }
        public OlUserPropertyType Type { get { return (OlUserPropertyType)d.Type; } }

        // The value is kept in the property's own type, as Outlook converts it.
        public object Value
        {
            get
            {
                switch (Type)
                {
                    case OlUserPropertyType.olText: return d.Value == null ? "" : Convert.ToString(d.Value);
                    case OlUserPropertyType.olInteger: return d.Value == null ? 0 : Convert.ToInt32(d.Value);
                    case OlUserPropertyType.olNumber: case OlUserPropertyType.olCurrency: case OlUserPropertyType.olPercent: return d.Value == null ? 0.0 : Convert.ToDouble(d.Value);
                    case OlUserPropertyType.olYesNo: return d.Value != null && Convert.ToBoolean(d.Value);
                    case OlUserPropertyType.olDateTime: return d.Value == null ? new DateTime(4501, 1, 1) : Convert.ToDateTime(d.Value).ToLocalTime();
                    default: return d.Value;
                }
            }
            set
            {
                switch (Type)
                {
                    case OlUserPropertyType.olText: d.Value = Convert.ToString(value); break;
                    case OlUserPropertyType.olInteger: d.Value = Convert.ToInt32(value); break;
                    case OlUserPropertyType.olNumber: case OlUserPropertyType.olCurrency: case OlUserPropertyType.olPercent: d.Value = Convert.ToDouble(value); break;
                    case OlUserPropertyType.olYesNo: d.Value = Convert.ToBoolean(value); break;
                    case OlUserPropertyType.olDateTime: d.Value = DateTime.SpecifyKind(Convert.ToDateTime(value), DateTimeKind.Local); break;
                    default: d.Value = value; break;
                }
            }
        }

        public void Delete() { lst.Remove(d); }
    }

    public class OutlookMeeting : MeetingItem
    {
        readonly OutlookAppointment objApp;
        internal OutlookMeeting(OutlookAppointment app) { objApp = app; }
        public string Subject { get { return objApp.Subject; } set { objApp.Subject = value; } }
        public string Body { get { return objApp.Body; } set { objApp.Body = value; } }
        public string EntryID { get { return objApp.EntryID; } }
        public string MessageClass { get { return "IPM.Schedule.Meeting.Request"; } }
        public Recipients Recipients { get { return objApp.Recipients; } }
        /// <summary>
        /// AddToCalendar is ignored, and the appointment that raised the request is returned
        /// itself. In Outlook, true adds the meeting to the default calendar folder.
        /// </summary>
        public AppointmentItem GetAssociatedAppointment(bool AddToCalendar) { return objApp; }
        /// <summary>
        /// None of these five events is ever raised by this stub. Outlook raises them on a meeting
        /// item when it is saved, opened, closed, sent or changed.
        /// </summary>
        public event ItemEvents_10_WriteEventHandler Write;
        public event ItemEvents_10_OpenEventHandler Open;
        public event ItemEvents_10_CloseEventHandler Close;
        public event ItemEvents_10_SendEventHandler Send;
        public event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
    }
}
