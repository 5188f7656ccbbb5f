// Stand-in for Microsoft Outlook's interop library (Microsoft.Office.Interop.Outlook): the interfaces and event delegates the code casts to and wires.
using System;
using System.Collections;

namespace Microsoft.Office.Interop.Outlook
{
    public delegate void ItemsEvents_ItemAddEventHandler(object Item);
    public delegate void ItemsEvents_ItemChangeEventHandler(object Item);
    public delegate void ItemsEvents_ItemRemoveEventHandler();
    public delegate void MAPIFolderEvents_12_BeforeItemMoveEventHandler(object Item, MAPIFolder MoveTo, ref bool Cancel);
    public delegate void ItemEvents_10_WriteEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_OpenEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_CloseEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_SendEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_PropertyChangeEventHandler(string Name);
    public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);
    public delegate void ApplicationEvents_11_QuitEventHandler();

    public interface ItemsEvents_Event
    {
        event ItemsEvents_ItemAddEventHandler ItemAdd;
        event ItemsEvents_ItemChangeEventHandler ItemChange;
        event ItemsEvents_ItemRemoveEventHandler ItemRemove;
    }

    public interface MAPIFolderEvents_12_Event
    {
        event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;
    }

    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_WriteEventHandler Write;
        event ItemEvents_10_OpenEventHandler Open;
        event ItemEvents_10_CloseEventHandler Close;
        event ItemEvents_10_SendEventHandler Send;
        event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
    }

    public interface ApplicationEvents_11_Event
    {
        event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        event ApplicationEvents_11_QuitEventHandler Quit;
    }

    /// <summary>
    /// Only these members are declared. Outlook's _Application has many more, such as Inspectors,
    /// CreateObject and AdvancedSearch, and code using them does not build against this stub.
    /// </summary>
    public interface _Application
    {
        _NameSpace Session { get; }
        string Version { get; }
        _NameSpace GetNamespace(string Type);
        Explorer ActiveExplorer();
        Inspector ActiveInspector();
        _Explorers Explorers { get; }
        dynamic CreateItem(OlItemType ItemType);
        void Quit();
    }

    public interface _NameSpace
    {
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
        dynamic GetItemFromID(string EntryIDItem, object EntryIDStore = null);
        Recipient CurrentUser { get; }
        Categories Categories { get; }
        _Application Application { get; }
    }
    public interface NameSpace : _NameSpace { }

    public interface MAPIFolder
    {
        Items Items { get; }
        string EntryID { get; }
        string StoreID { get; }
        string Name { get; }
        OlItemType DefaultItemType { get; }
        _Application Application { get; }
    }
    public interface Folder : MAPIFolder, MAPIFolderEvents_12_Event { }

    /// <summary>
    /// Outlook's _Items also has Remove, SetColumns and ResetColumns, which are not declared here.
    /// </summary>
    public interface _Items : IEnumerable
    {
        int Count { get; }
        dynamic this[object Index] { get; }
        bool IncludeRecurrences { get; set; }
        dynamic Add(object Type = null);
        dynamic Find(string Filter);
        dynamic FindNext();
        dynamic GetFirst();
        dynamic GetNext();
        Items Restrict(string Filter);
        void Sort(string Property, object Descending = null);
    }
    public interface Items : _Items, ItemsEvents_Event { }

    public interface _AppointmentItem
    {
        _Application Application { get; }
        string EntryID { get; }
        string Subject { get; set; }
        string Body { get; set; }
        string Location { get; set; }
        DateTime Start { get; set; }
        DateTime End { get; set; }
        int Duration { get; set; }
        bool AllDayEvent { get; set; }
        string Categories { get; set; }
        string BillingInformation { get; set; }
        OlSensitivity Sensitivity { get; set; }
        OlBusyStatus BusyStatus { get; set; }
        OlMeetingStatus MeetingStatus { get; set; }
        bool ReminderSet { get; set; }
        string Organizer { get; }
        string MessageClass { get; }
        DateTime CreationTime { get; }
        DateTime LastModificationTime { get; }
        bool IsRecurring { get; }
        OlRecurrenceState RecurrenceState { get; }
        dynamic Parent { get; }
        Recipients Recipients { get; }
        UserProperties UserProperties { get; }
        dynamic GetInspector { get; }
        RecurrencePattern GetRecurrencePattern();
        void ClearRecurrencePattern();
        void Save();
        void Delete();
        void Display(object Modal = null);
        void Send();
        void Close(OlInspectorClose SaveMode);
    }
    public interface AppointmentItem : _AppointmentItem, ItemEvents_10_Event { }

    public interface _MeetingItem
    {
        string Subject { get; set; }
        string Body { get; set; }
        string EntryID { get; }
        string MessageClass { get; }
        Recipients Recipients { get; }
        AppointmentItem GetAssociatedAppointment(bool AddToCalendar);
    }
    public interface MeetingItem : _MeetingItem, ItemEvents_10_Event { }

    public interface _MailItem { string Subject { get; set; } string Body { get; set; } }
    public interface MailItem : _MailItem { }
    public interface _PostItem { string Subject { get; set; } string Body { get; set; } }
    public interface PostItem : _PostItem { }

    public interface _Explorer
    {
        Selection Selection { get; }
        MAPIFolder CurrentFolder { get; set; }
        void Activate();
    }
    public interface Explorer : _Explorer { }
    public interface _Explorers : IEnumerable { int Count { get; } }
    public interface Explorers : _Explorers { }

    public interface _Inspector
    {
        dynamic CurrentItem { get; }
        void Close(OlInspectorClose SaveMode);
        void Activate();
        void Display(object Modal = null);
    }
    /// <summary>
    /// This Inspector declares no events. Outlook's Inspector also raises events such as Close and
    /// Activate through InspectorEvents_10_Event.
    /// </summary>
    public interface Inspector : _Inspector { }

    public interface Selection : IEnumerable
    {
        int Count { get; }
        dynamic this[object Index] { get; }
    }

    public interface Recipients : IEnumerable
    {
        int Count { get; }
        Recipient this[object Index] { get; }
        Recipient Add(string Name);
        bool ResolveAll();
    }

    /// <summary>
    /// Outlook's Recipient also has members such as Delete, Sendable and MeetingResponseStatus,
    /// which are not declared here.
    /// </summary>
    public interface Recipient
    {
        string Name { get; }
        string Address { get; }
        int Type { get; set; }
        AddressEntry AddressEntry { get; }
        PropertyAccessor PropertyAccessor { get; }
        bool Resolve();
    }

    public interface AddressEntry
    {
        string Name { get; }
        string Address { get; }
        string Type { get; }
        ExchangeUser GetExchangeUser();
    }

    public interface ExchangeUser
    {
        string Name { get; }
        string PrimarySmtpAddress { get; }
    }

    public interface PropertyAccessor
    {
        object GetProperty(string SchemaName);
    }

    public interface UserProperties : IEnumerable
    {
        int Count { get; }
        UserProperty this[object Index] { get; }
        UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null);
        UserProperty Find(string Name, object Custom = null);
        void Remove(int Index);
    }

    public interface UserProperty
    {
        string Name { get; }
        OlUserPropertyType Type { get; }
        dynamic Value { get; set; }
        void Delete();
    }

    public interface RecurrencePattern
    {
        OlRecurrenceType RecurrenceType { get; set; }
        int Interval { get; set; }
        OlDaysOfWeek DayOfWeekMask { get; set; }
        int DayOfMonth { get; set; }
        int MonthOfYear { get; set; }
        int Instance { get; set; }
        DateTime PatternStartDate { get; set; }
        DateTime PatternEndDate { get; set; }
        bool NoEndDate { get; set; }
        int Occurrences { get; set; }
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
        int Duration { get; set; }
        Exceptions Exceptions { get; }
        AppointmentItem GetOccurrence(DateTime StartDate);
    }

    public interface Exceptions : IEnumerable
    {
        int Count { get; }
        Exception this[object Index] { get; }
    }

    public interface Exception
    {
        AppointmentItem AppointmentItem { get; }
        bool Deleted { get; }
        DateTime OriginalDate { get; }
    }

    public interface _Categories : IEnumerable
    {
        int Count { get; }
        Category this[object Index] { get; }
        Category Add(string Name, object Color = null, object ShortcutKey = null);
        void Remove(object Index);
    }
    public interface Categories : _Categories { }

    public interface _Category
    {
        string Name { get; set; }
        string CategoryID { get; }
        OlCategoryColor Color { get; set; }
    }
    public interface Category : _Category { }
}
