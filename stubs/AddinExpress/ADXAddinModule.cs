// Stand-in for Add-in Express, the host framework of Office add-ins (assembly AddinExpress.MSO.2005): the add-in module, its host events and the small types the add-in names. No rendering; a host (Outlook or a stand-in host) calls ConnectToHost and BeginShutdown.
using System;
using System.ComponentModel;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXRibbonBeforeLoad_EventHandler(object sender, ADXRibbonBeforeLoadEventArgs e);

    public enum ADXOfficeHostApp { ohaOutlook = 4 }

    public class ADXRibbonBeforeLoadEventArgs : EventArgs
    {
        public ADXRibbons Ribbons;
        public ADXRibbonBeforeLoadEventArgs(ADXRibbons ribbons) { Ribbons = ribbons; }
    }

    public class ADXCancelEventArgs : EventArgs
    {
        public bool Cancel;
    }

    public class ADXAddinModule : Component
    {
        public static ADXAddinModule CurrentInstance { get; private set; }

        public object HostApplication { get; private set; }
        public string AddinName { get; set; }
        public bool RegisterForAllUsers { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }

        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXRibbonBeforeLoad_EventHandler OnRibbonBeforeLoad;

        public ADXAddinModule()
        {
            CurrentInstance = this;
        }

        public virtual IContainer GetContainer()
        {
            return null;
        }

        /// <summary>What the host does when it loads the add-in: hands over its application, loads the ribbons, reports startup.</summary>
        public void ConnectToHost(object hostApplication)
        {
            HostApplication = hostApplication;
            if (GetContainer() != null)
            {
                foreach (IComponent objComponent in GetContainer().Components)
                {
                    if (objComponent is ADXOutlookAppEvents) ((ADXOutlookAppEvents)objComponent).ConnectTo(hostApplication);
                }
            }
            OnRibbonBeforeLoad?.Invoke(this, new ADXRibbonBeforeLoadEventArgs(ADXRibbons.msrOutlookExplorer));
            OnRibbonBeforeLoad?.Invoke(this, new ADXRibbonBeforeLoadEventArgs(ADXRibbons.msrOutlookMailRead));
            AddinStartupComplete?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>What the host does when it closes.</summary>
        public void BeginShutdown()
        {
            AddinBeginShutdown?.Invoke(this, EventArgs.Empty);
            UninstallControls();
        }

        public virtual void UninstallControls()
        {
        }

        // COM registration belongs to Office hosts on Windows; the stand-in host creates the module directly.
        public static void ADXRegister(Type t)
        {
        }

        public static void ADXUnregister(Type t)
        {
        }
    }
}

namespace AddinExpress.OL
{
    // The add-in imports this namespace (Outlook forms live here) but uses none of its types.
    internal static class ADXOlNamespace
    {
    }
}
