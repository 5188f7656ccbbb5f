// Stand-in for Add-in Express Outlook event components (AddinExpress.MSO.2005): ADXOutlookAppEvents passes on the application's events (ItemSend, NewInspector and the explorer's SelectionChange from the Outlook stand-in; the rest a host raises through the Raise methods); ADXOutlookItemEvents listens to one item's own events (Write, Close, PropertyChange).
using System;
using System.ComponentModel;
using System.Reflection;

namespace AddinExpress.MSO
{
    public delegate void ADXOlItemSend_EventHandler(object sender, ADXOlItemSendEventArgs e);
    public delegate void ADXOlInspector_EventHandler(object sender, object inspector, string folderName);
    public delegate void ADXOlExplorer_EventHandler(object sender, object explorer);
    public delegate void ADXHostAction_EventHandler(object sender, ADXHostActionEventArgs e);
    public delegate void ADXOlExplorerBeforeItemPaste_EventHandler(object sender, ADXOlExplorerBeforeItemPasteEventArgs e);
    public delegate void ADXOlExplorerInlineResponse_EventHandler(object sender, object itemObject);

    public class ADXOlItemSendEventArgs : ADXCancelEventArgs
    {
        public ADXOlItemSendEventArgs(object item) { Item = item; }
        public object Item { get; private set; }
    }

    public class ADXHostActionEventArgs : ADXCancelEventArgs
    {
    }

    public class ADXOlExplorerBeforeItemPasteEventArgs : ADXCancelEventArgs
    {
        public ADXOlExplorerBeforeItemPasteEventArgs(object clipboardContent, object folder)
        {
            ClipboardContent = clipboardContent;
            Folder = folder;
        }
        public object ClipboardContent { get; private set; }
        public object Folder { get; private set; }
    }

    public class ADXOutlookAppEvents : Component
    {
        public ADXOutlookAppEvents(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        public event ADXOlItemSend_EventHandler ItemSend;
        public event ADXOlInspector_EventHandler NewInspector;
        public event ADXOlInspector_EventHandler InspectorActivate;
        public event ADXOlInspector_EventHandler InspectorClose;
        public event ADXOlExplorer_EventHandler ExplorerActivate;
        public event ADXOlExplorer_EventHandler ExplorerFolderSwitch;
        public event ADXOlExplorer_EventHandler ExplorerSelectionChange;
        public event ADXHostAction_EventHandler ExplorerBeforeItemCopy;
        public event ADXHostAction_EventHandler ExplorerBeforeItemCut;
        public event ADXOlExplorerBeforeItemPaste_EventHandler ExplorerBeforeItemPaste;
        public event ADXOlExplorerInlineResponse_EventHandler ExplorerInlineResponse;

        private Microsoft.Office.Interop.Outlook.Application objApp;

        /// <summary>Listens to the host application's own events.</summary>
        public void ConnectTo(object hostApplication)
        {
            objApp = hostApplication as Microsoft.Office.Interop.Outlook.Application;
            if (objApp == null) return;
            objApp.ItemSend += OnItemSend;
            objApp.NewInspector += OnNewInspector;
            object objExplorer = objApp.ActiveExplorer();
            EventInfo ei = objExplorer.GetType().GetEvent("SelectionChange");
            if (ei != null) ei.AddEventHandler(objExplorer, Delegate.CreateDelegate(ei.EventHandlerType, this, "OnSelectionChange"));
        }

        private void OnItemSend(object Item, ref bool Cancel)
        {
            Cancel = RaiseItemSend(Item) || Cancel;
        }

        // A new inspector is shown at once, so it is also the active one.
        private void OnNewInspector(Microsoft.Office.Interop.Outlook.Inspector Inspector)
        {
            RaiseNewInspector(Inspector, "");
            RaiseInspectorActivate(Inspector, "");
        }

        private void OnSelectionChange()
        {
            RaiseExplorerSelectionChange(objApp.ActiveExplorer());
        }

        /// <summary>Returns true when a handler cancels the send.</summary>
        public bool RaiseItemSend(object item)
        {
            ADXOlItemSendEventArgs e = new ADXOlItemSendEventArgs(item);
            ItemSend?.Invoke(this, e);
            return e.Cancel;
        }

        public void RaiseNewInspector(object inspector, string folderName) { NewInspector?.Invoke(this, inspector, folderName); }
        public void RaiseInspectorActivate(object inspector, string folderName) { InspectorActivate?.Invoke(this, inspector, folderName); }
        public void RaiseInspectorClose(object inspector, string folderName) { InspectorClose?.Invoke(this, inspector, folderName); }
        public void RaiseExplorerActivate(object explorer) { ExplorerActivate?.Invoke(this, explorer); }
        public void RaiseExplorerFolderSwitch(object explorer) { ExplorerFolderSwitch?.Invoke(this, explorer); }
        public void RaiseExplorerSelectionChange(object explorer) { ExplorerSelectionChange?.Invoke(this, explorer); }
        public void RaiseExplorerInlineResponse(object item) { ExplorerInlineResponse?.Invoke(this, item); }

        /// <summary>Returns true when a handler cancels the copy.</summary>
        public bool RaiseExplorerBeforeItemCopy()
        {
            ADXHostActionEventArgs e = new ADXHostActionEventArgs();
            ExplorerBeforeItemCopy?.Invoke(this, e);
            return e.Cancel;
        }

        /// <summary>Returns true when a handler cancels the cut.</summary>
        public bool RaiseExplorerBeforeItemCut()
        {
            ADXHostActionEventArgs e = new ADXHostActionEventArgs();
            ExplorerBeforeItemCut?.Invoke(this, e);
            return e.Cancel;
        }

        /// <summary>Returns true when a handler cancels the paste.</summary>
        public bool RaiseExplorerBeforeItemPaste(object clipboardContent, object folder)
        {
            ADXOlExplorerBeforeItemPasteEventArgs e = new ADXOlExplorerBeforeItemPasteEventArgs(clipboardContent, folder);
            ExplorerBeforeItemPaste?.Invoke(this, e);
            return e.Cancel;
        }
    }

    /// <summary>Listens to the events of one Outlook item; a subclass overrides the Process methods.</summary>
    public class ADXOutlookItemEvents
    {
        private static readonly string[] EventNames = { "Write", "Close", "PropertyChange" };
        private Delegate[] handlers = new Delegate[EventNames.Length];

        public ADXOutlookItemEvents(ADXAddinModule module)
        {
            Module = module;
        }

        public ADXAddinModule Module { get; private set; }
        public object ItemObj { get; private set; }
        public bool IsConnected { get { return ItemObj != null; } }

        public void ConnectTo(object item, bool eventClassReleasesComObject)
        {
            RemoveConnection();
            ItemObj = item;
            string[] methods = { "OnWrite", "OnClose", "OnPropertyChange" };
            for (int i = 0; i < EventNames.Length; i++)
            {
                EventInfo ei = FindEvent(item.GetType(), EventNames[i]);
                if (ei == null) continue;
                handlers[i] = Delegate.CreateDelegate(ei.EventHandlerType, this, typeof(ADXOutlookItemEvents).GetMethod(methods[i], BindingFlags.NonPublic | BindingFlags.Instance));
                ei.AddEventHandler(item, handlers[i]);
            }
        }

        public void RemoveConnection()
        {
            if (ItemObj == null) return;
            for (int i = 0; i < EventNames.Length; i++)
            {
                if (handlers[i] == null) continue;
                FindEvent(ItemObj.GetType(), EventNames[i]).RemoveEventHandler(ItemObj, handlers[i]);
                handlers[i] = null;
            }
            ItemObj = null;
        }

        // The item's events may be declared on the class or only on an event interface it implements.
        private static EventInfo FindEvent(Type t, string name)
        {
            EventInfo ei = t.GetEvent(name);
            if (ei != null) return ei;
            foreach (Type iface in t.GetInterfaces())
            {
                ei = iface.GetEvent(name);
                if (ei != null) return ei;
            }
            return null;
        }

        private void OnWrite(ref bool Cancel)
        {
            ADXCancelEventArgs e = new ADXCancelEventArgs();
            ProcessWrite(e);
            Cancel = e.Cancel;
        }

        private void OnClose(ref bool Cancel)
        {
            ADXCancelEventArgs e = new ADXCancelEventArgs();
            ProcessClose(e);
            Cancel = e.Cancel;
        }

        private void OnPropertyChange(string Name)
        {
            ProcessPropertyChange(Name);
        }

        public virtual void ProcessWrite(ADXCancelEventArgs e) { }
        public virtual void ProcessClose(ADXCancelEventArgs e) { }
        public virtual void ProcessPropertyChange(string name) { }
    }
}
