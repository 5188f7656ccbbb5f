// Stand-in for Microsoft Outlook's interop library (Microsoft.Office.Interop.Outlook): the default calendar and the master category list, kept in one JSON file
// (folder from the TC_OUTLOOK_DIR environment variable, else LocalApplicationData/OutlookStandIn), so every program on this machine sees the same calendar.
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;

namespace Microsoft.Office.Interop.Outlook
{
    public class StoredProperty
    {
        public string Name { get; set; }
        public int Type { get; set; }
        public object Value { get; set; }
    }

    public class StoredRecipient
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public int Type { get; set; }
    }

    public class StoredException
    {
        public DateTime OriginalDate { get; set; }
        public bool Deleted { get; set; }
        public StoredItem Item { get; set; }
    }

    public class StoredRecurrence
    {
        public int RecurrenceType { get; set; }
        public int Interval { get; set; }
        public int DayOfWeekMask { get; set; }
        public int DayOfMonth { get; set; }
        public int MonthOfYear { get; set; }
        public int Instance { get; set; }
        public DateTime PatternStartDate { get; set; }
        public DateTime PatternEndDate { get; set; }
        public bool NoEndDate { get; set; }
        public int Occurrences { get; set; }
        public List<StoredException> Exceptions { get; set; } = new List<StoredException>();
    }

    public class StoredItem
    {
        public string EntryID { get; set; }
        public string MessageClass { get; set; } = "IPM.Appointment";
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Location { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool AllDayEvent { get; set; }
        public string Categories { get; set; }
        public string BillingInformation { get; set; }
        public int Sensitivity { get; set; }
        public int BusyStatus { get; set; } = 2;
        public int MeetingStatus { get; set; }
        public bool ReminderSet { get; set; }
        public string Organizer { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastModificationTime { get; set; }
        public List<StoredProperty> UserProperties { get; set; } = new List<StoredProperty>();
        public List<StoredRecipient> Recipients { get; set; } = new List<StoredRecipient>();
        public StoredRecurrence Recurrence { get; set; }

        public StoredItem Clone()
        {
            JavaScriptSerializer objSer = new JavaScriptSerializer();
            StoredItem objCopy = objSer.Deserialize<StoredItem>(objSer.Serialize(this));
            objCopy.ToLocal();
            return objCopy;
        }

        // The serializer writes dates as UTC and reads them back as UTC.
        internal void ToLocal()
        {
            Start = Start.ToLocalTime(); End = End.ToLocalTime();
            CreationTime = CreationTime.ToLocalTime(); LastModificationTime = LastModificationTime.ToLocalTime();
            if (Recurrence != null)
            {
                Recurrence.PatternStartDate = Recurrence.PatternStartDate.ToLocalTime();
                Recurrence.PatternEndDate = Recurrence.PatternEndDate.ToLocalTime();
                foreach (StoredException objEx in Recurrence.Exceptions)
                {
                    objEx.OriginalDate = objEx.OriginalDate.ToLocalTime();
                    if (objEx.Item != null) objEx.Item.ToLocal();
                }
            }
        }
    }

    public class StoredCategory
    {
        public string Name { get; set; }
        public string CategoryID { get; set; }
        public int Color { get; set; }
    }

    public class StoredCalendar
    {
        public List<StoredItem> Items { get; set; } = new List<StoredItem>();
        public List<StoredCategory> Categories { get; set; } = new List<StoredCategory>();
    }

    internal static class CalendarStore
    {
        static StoredCalendar objData;
        static DateTime dtLoaded = DateTime.MinValue;

        internal static string FilePath
        {
            get
            {
                string strDir = Environment.GetEnvironmentVariable("TC_OUTLOOK_DIR");
                if (string.IsNullOrEmpty(strDir))
                    strDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OutlookStandIn");
                return Path.Combine(strDir, "calendar.json");
            }
        }

        // Reads the file again whenever another program has written it since the last read.
        internal static StoredCalendar Data
        {
            get
            {
                string strPath = FilePath;
                DateTime dtFile = File.Exists(strPath) ? File.GetLastWriteTimeUtc(strPath) : DateTime.MinValue;
                if (objData == null || dtFile != dtLoaded)
                {
                    objData = new StoredCalendar();
                    if (File.Exists(strPath))
                    {
                        JavaScriptSerializer objSer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
                        objData = objSer.Deserialize<StoredCalendar>(File.ReadAllText(strPath)) ?? new StoredCalendar();
                        foreach (StoredItem objItem in objData.Items) objItem.ToLocal();
                    }
                    dtLoaded = dtFile;
                }
                return objData;
            }
        }

        internal static void Write()
        {
            string strPath = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(strPath));
            JavaScriptSerializer objSer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            File.WriteAllText(strPath, objSer.Serialize(Data));
            dtLoaded = File.GetLastWriteTimeUtc(strPath);
        }

        internal static StoredItem Find(string strEntryID)
        {
            foreach (StoredItem objItem in Data.Items)
                if (objItem.EntryID == strEntryID) return objItem;
            return null;
        }

        internal static void Put(StoredItem objItem)
        {
            List<StoredItem> lst = Data.Items;
            int i = lst.FindIndex(x => x.EntryID == objItem.EntryID);
            if (i >= 0) lst[i] = objItem.Clone(); else lst.Add(objItem.Clone());
            Write();
        }

        internal static void Remove(string strEntryID)
        {
            Data.Items.RemoveAll(x => x.EntryID == strEntryID);
            Write();
        }
    }
}
