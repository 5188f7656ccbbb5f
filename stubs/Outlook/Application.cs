// Stand-in for Microsoft Outlook's interop library (Microsoft.Office.Interop.Outlook): the application, its session, explorer, inspector and categories,
// over the calendar kept by CalendarStore, and the inbox, where mails arrive in this session. No windows are shown: Display makes the item the active inspector's item.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);
    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();

    public class Application : _Application, ApplicationEvents_11_Event
    {
        internal static Application Current;
        readonly OutlookSession objSession;
        readonly OutlookExplorer objExplorer;
        internal OutlookInspector objInspector;

        public Application()
        {
            Current = this;
            objSession = new OutlookSession(this);
            objExplorer = new OutlookExplorer(this);
        }

        public event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        ApplicationEvents_11_QuitEventHandler evQuit;
        event ApplicationEvents_11_QuitEventHandler ApplicationEvents_11_Event.Quit { add { evQuit += value; } remove { evQuit -= value; } }
        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        public _NameSpace Session { get { return objSession; } }
        /// <summary>
        /// A fixed version string, where Outlook reports its installed version.
        /// </summary>
        public string Version { get { return "16.0.0.0"; } }
        public string UserName { get; set; } = Environment.UserName;
        public string UserAddress { get; set; } = Environment.UserName + "@" + Environment.MachineName.ToLower() + ".local";
        public _NameSpace GetNamespace(string Type) { return objSession; }
        public Explorer ActiveExplorer() { return objExplorer; }
        public Inspector ActiveInspector() { return objInspector; }
        public _Explorers Explorers { get { return new ExplorerList(objExplorer); } }

        public object CreateItem(OlItemType ItemType)
        {
            // The item type is ignored and an appointment is always returned, where Outlook
            // creates the requested type.
            return new OutlookAppointment(new StoredItem { Start = DateTime.Now, End = DateTime.Now.AddMinutes(30), Organizer = UserName });
        }

        public void Quit()
        {
            objInspector = null;
            if (evQuit != null) evQuit();
        }

        internal bool RaiseItemSend(object objItem)
        {
            bool blnCancel = false;
            if (ItemSend != null) ItemSend(objItem, ref blnCancel);
            return blnCancel;
        }

        internal void OpenInspector(object objItem)
        {
            objInspector = new OutlookInspector(this, objItem);
            if (NewInspector != null) NewInspector(objInspector);
        }
    }

    public class OutlookSession : NameSpace
    {
        readonly Application objApp;
        internal OutlookSession(Application app) { objApp = app; }

        public _Application Application { get { return objApp; } }
        /// <summary>
        /// Any folder other than the inbox gives the calendar, where Outlook returns the requested
        /// folder.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) { return FolderType == OlDefaultFolders.olFolderInbox ? (MAPIFolder)InboxFolder.Instance : CalendarFolder.Instance; }

        public object GetItemFromID(string EntryIDItem, object EntryIDStore = null)
        {
            StoredItem objItem = CalendarStore.Find(EntryIDItem);
            if (objItem == null) throw new System.Exception("The item could not be found: " + EntryIDItem);
            // An unknown ID throws a plain Exception here, where Outlook throws a COMException.
            return new OutlookAppointment(objItem.Clone());
        }

        public Recipient CurrentUser { get { return new OutlookRecipient(new StoredRecipient { Name = objApp.UserName, Address = objApp.UserAddress }); } }
        public Categories Categories { get { return new CategoryList(); } }
    }

    public class CalendarFolder : Folder
    {
        internal static readonly CalendarFolder Instance = new CalendarFolder();
        internal event ItemsEvents_ItemAddEventHandler ItemAdd;
        internal event ItemsEvents_ItemChangeEventHandler ItemChange;
        internal event ItemsEvents_ItemRemoveEventHandler ItemRemove;
        public event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;

        public Items Items { get { return new ItemList(); } }
        public string EntryID { get { return "CALENDAR"; } }
        public string StoreID { get { return "DEFAULTSTORE"; } }
        public string Name { get { return "Calendar"; } }
        public OlItemType DefaultItemType { get { return OlItemType.olAppointmentItem; } }
        public _Application Application { get { return Microsoft.Office.Interop.Outlook.Application.Current; } }

        internal void RaiseAdd(object objItem) { if (ItemAdd != null) ItemAdd(objItem); }
        internal void RaiseChange(object objItem) { if (ItemChange != null) ItemChange(objItem); }
        internal void RaiseRemove() { if (ItemRemove != null) ItemRemove(); }

        internal bool RaiseBeforeDelete(object objItem)
        {
            bool blnCancel = false;
            if (BeforeItemMove != null) BeforeItemMove(objItem, null, ref blnCancel);
            return blnCancel;
        }
    }

    // The inbox: a mail that arrives lives in this session only (not in the calendar file).
    public class InboxFolder : MAPIFolder
    {
        internal static readonly InboxFolder Instance = new InboxFolder();

        /// <summary>
        /// Reading the inbox's items throws, where Outlook returns them.
        /// </summary>
        public Items Items { get { throw new NotSupportedException("The inbox's items are not stood in."); } }
        public string EntryID { get { return "INBOX"; } }
        public string StoreID { get { return "DEFAULTSTORE"; } }
        public string Name { get { return "Inbox"; } }
        public OlItemType DefaultItemType { get { return OlItemType.olMailItem; } }
        public _Application Application { get { return Microsoft.Office.Interop.Outlook.Application.Current; } }

        // A mail from the given sender arrives, as the mail server delivers one.
        public MailItem Receive(string Subject, string SenderEmailAddress)
        {
            return new OutlookMail { Subject = Subject, Sender = new OutlookRecipient(new StoredRecipient { Name = SenderEmailAddress, Address = SenderEmailAddress }) };
        }
    }

    public class OutlookMail : MailItem
    {
        public string Subject { get; set; }
        public string Body { get; set; } = "";
        public AddressEntry Sender { get; set; }
    }

    public class OutlookExplorer : Explorer
    {
        readonly Application objApp;
        internal OutlookExplorer(Application app) { objApp = app; }
        internal readonly List<object> lstSelected = new List<object>();
        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;

        public Selection Selection { get { return new ObjectList(lstSelected); } }
        public MAPIFolder CurrentFolder { get; set; } = CalendarFolder.Instance;
        public void Activate() { }

        // Selects the given items, as a user does with the mouse, in the folder that holds them.
        public void Select(params object[] objItems)
        {
            CurrentFolder = objItems.Length > 0 && objItems[0] is _MailItem ? (MAPIFolder)InboxFolder.Instance : CalendarFolder.Instance;
            lstSelected.Clear();
            lstSelected.AddRange(objItems);
            if (SelectionChange != null) SelectionChange();
        }
    }

    public class ExplorerList : Explorers
    {
        readonly Explorer objExp;
        internal ExplorerList(Explorer exp) { objExp = exp; }
        /// <summary>
        /// Always one explorer, where Outlook counts the open explorer windows.
        /// </summary>
        public int Count { get { return 1; } }
        public IEnumerator GetEnumerator() { yield return objExp; }
    }

    public class OutlookInspector : Inspector
    {
        readonly Application objApp;
        internal OutlookInspector(Application app, object item) { objApp = app; CurrentItem = item; }
        public object CurrentItem { get; private set; }
        public void Activate() { }
        public void Display(object Modal = null) { }

        /// <summary>
        /// Only olSave saves, and only an appointment; olPromptForSave asks nothing and saves
        /// nothing, where Outlook asks the user.
        /// </summary>
        public void Close(OlInspectorClose SaveMode)
        {
            if (SaveMode == OlInspectorClose.olSave && CurrentItem is _AppointmentItem) ((_AppointmentItem)CurrentItem).Save();
            if (objApp.objInspector == this) objApp.objInspector = null;
        }
    }

    public class ObjectList : Selection
    {
        readonly List<object> lst;
        internal ObjectList(List<object> items) { lst = items; }
        public int Count { get { return lst.Count; } }
        public object this[object Index] { get { return lst[Convert.ToInt32(Index) - 1]; } }
        public IEnumerator GetEnumerator() { return lst.GetEnumerator(); }
    }

    public class CategoryList : Categories
    {
        List<StoredCategory> Stored { get { return CalendarStore.Data.Categories; } }
        public int Count { get { return Stored.Count; } }

        public Category this[object Index]
        {
            get
            {
                if (Index is string) return Stored.Exists(x => x.Name == (string)Index) ? new OutlookCategory(Stored.Find(x => x.Name == (string)Index)) : null;
                return new OutlookCategory(Stored[Convert.ToInt32(Index) - 1]);
            }
        }

        public Category Add(string Name, object Color = null, object ShortcutKey = null)
        {
            StoredCategory objCat = new StoredCategory { Name = Name, CategoryID = "{" + Guid.NewGuid().ToString().ToUpper() + "}", Color = Color is int ? (int)Color : -1 };
            Stored.Add(objCat);
            CalendarStore.Write();
            return new OutlookCategory(objCat);
        }

        public void Remove(object Index)
        {
            Category objCat = this[Index];
            if (objCat == null) return;
            Stored.RemoveAll(x => x.Name == objCat.Name);
            CalendarStore.Write();
        }

        public IEnumerator GetEnumerator()
        {
            foreach (StoredCategory objCat in Stored.ToArray()) yield return new OutlookCategory(objCat);
        }
    }

    public class OutlookCategory : Category
    {
        readonly StoredCategory d;
        internal OutlookCategory(StoredCategory cat) { d = cat; }
        public string Name { get { return d.Name; } set { d.Name = value; CalendarStore.Write(); } }
        public string CategoryID { get { return d.CategoryID; } }
        public OlCategoryColor Color { get { return (OlCategoryColor)d.Color; } set { d.Color = (int)value; CalendarStore.Write(); } }
    }

    public class OutlookRecipient : Recipient, AddressEntry, PropertyAccessor, ExchangeUser
    {
        internal readonly StoredRecipient d;
        internal OutlookRecipient(StoredRecipient r) { d = r; }
        public string Name { get { return d.Name; } }
        public string Address { get { return d.Address; } }
        public int Type { get { return d.Type; } set { d.Type = value; } }
        /// <summary>
        /// Always SMTP, where Outlook gives another type for other entries, such as EX for Exchange
        /// users.
        /// </summary>
        string AddressEntry.Type { get { return "SMTP"; } }
        public AddressEntry AddressEntry { get { return this; } }
        public PropertyAccessor PropertyAccessor { get { return this; } }
        public bool Resolve() { return !string.IsNullOrEmpty(d.Address); }
        public ExchangeUser GetExchangeUser() { return this; }
        public string PrimarySmtpAddress { get { return d.Address; } }

        // Only the SMTP address property (PR_SMTP_ADDRESS) is kept; a recipient with no SMTP address (a contact group's name) has none.
        public object GetProperty(string SchemaName)
        {
            // Any other property, or a recipient whose address has no @, throws a plain Exception,
            // where Outlook reads any MAPI property and throws a COMException.
            if ((SchemaName.EndsWith("0x39FE001E", StringComparison.OrdinalIgnoreCase) || SchemaName.EndsWith("0x39FE001F", StringComparison.OrdinalIgnoreCase)) && (d.Address ?? "").Contains("@")) return d.Address;
            throw new System.Exception("Property not found: " + SchemaName);
        }
    }

    public class RecipientList : Recipients
    {
        readonly List<StoredRecipient> lst;
        internal RecipientList(List<StoredRecipient> items) { lst = items; }
        public int Count { get { return lst.Count; } }
        public Recipient this[object Index] { get { return new OutlookRecipient(lst[Convert.ToInt32(Index) - 1]); } }

        // "Name <address>" or a plain address.
        public Recipient Add(string Name)
        {
            StoredRecipient r = new StoredRecipient { Name = Name, Address = Name, Type = 1 };
            int i = Name.IndexOf('<');
            if (i >= 0 && Name.EndsWith(">")) { r.Name = Name.Substring(0, i).Trim(); r.Address = Name.Substring(i + 1, Name.Length - i - 2); }
            lst.Add(r);
            return new OutlookRecipient(r);
        }

        /// <summary>
        /// Always true, where Outlook returns false when a recipient cannot be resolved.
        /// </summary>
        public bool ResolveAll() { return true; }
        public IEnumerator GetEnumerator() { foreach (StoredRecipient r in lst.ToArray()) yield return new OutlookRecipient(r); }
    }
}
