// Does Outlook's part for the TimeCard add-in: opens the Outlook stand-in, creates TCClientTool.AddinModule and starts it as Outlook does,
// runs the WinForms message loop and acts on commands typed on standard input as a user acts in Outlook (see README).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AddinExpress.MSO;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    public class cOutlookHost
    {
        public readonly Outlook.Application objApp = new Outlook.Application();
        public readonly TCClientTool.AddinModule objAddin;
        // Commands posted from another thread (or ahead of a modal dialog) run on the thread that made the host.
        public readonly Control objUI = new Control();

        public cOutlookHost()
        {
            IntPtr h = objUI.Handle;
            objAddin = new TCClientTool.AddinModule();
            objAddin.ConnectToHost(objApp);
            AppEvents().RaiseExplorerActivate(objApp.ActiveExplorer());
        }

        [STAThread]
        public static void Main()
        {
            cOutlookHost objHost = new cOutlookHost();
            // Commands are read once the add-in's startup timer (1 s after ExplorerActivate) has run.
            System.Windows.Forms.Timer objReady = new System.Windows.Forms.Timer { Interval = 1500 };
            objReady.Tick += (s, e) => { objReady.Stop(); new Thread(() => objHost.ReadCommands()) { IsBackground = true }.Start(); };
            objReady.Start();
            Application.Run();
        }

        void ReadCommands()
        {
            string strLine;
            while ((strLine = Console.ReadLine()) != null)
            {
                if (strLine.StartsWith("wait ")) { Thread.Sleep(int.Parse(strLine.Substring(5))); continue; }
                Post(strLine);
                if (strLine.Trim() == "quit") return;
            }
            Post("quit");
        }

        readonly Queue<string> qCommands = new Queue<string>();
        DateTime dtUntil = DateTime.MinValue;

        // Queues a command to run in order on the host's thread; one for a dialog waits (up to 10 s) until that dialog is open.
        public void Post(string strCommand)
        {
            lock (qCommands) qCommands.Enqueue(strCommand);
            objUI.BeginInvoke((Action)Next);
        }

        void Next()
        {
            string strCommand;
            lock (qCommands)
            {
                if (qCommands.Count == 0) return;
                strCommand = qCommands.Peek();
                string[] a = strCommand.Trim().Split(new[] { ' ' }, 3);
                bool blnWaits = a[0] == "dialog" ? Dialog() == null : (a[0] == "type" || a[0] == "pick" || a[0] == "press") && DialogControl(a.Length > 2 && a[0] == "press" ? a[1] + " " + a[2] : a[1]) == null;
                if (dtUntil == DateTime.MinValue) dtUntil = DateTime.Now.AddSeconds(10);
                if (blnWaits && DateTime.Now < dtUntil)
                {
                    // Looked at again a little later, so that the dialog's own loop gets to close it or open the next.
                    System.Windows.Forms.Timer objRetry = new System.Windows.Forms.Timer { Interval = 100 };
                    objRetry.Tick += (s, e) => { objRetry.Dispose(); Next(); };
                    objRetry.Start();
                    return;
                }
                qCommands.Dequeue();
                dtUntil = DateTime.MinValue;
                if (qCommands.Count > 0) objUI.BeginInvoke((Action)Next);
            }
            Console.Write(Run(strCommand));
        }

        // What Outlook does on closing: the add-in shuts down and is unloaded (its timers stop).
        public void Shutdown()
        {
            objAddin.BeginShutdown();
            objAddin.GetContainer().Dispose();
            objApp.Quit();
        }

        // Lets the add-in's timers run for a while on this thread (for callers without Application.Run).
        public static void Pump(int intMs)
        {
            DateTime dtEnd = DateTime.Now.AddMilliseconds(intMs);
            while (DateTime.Now < dtEnd) { Application.DoEvents(); Thread.Sleep(20); }
        }

        public ADXOutlookAppEvents AppEvents()
        {
            return objAddin.GetContainer().Components.OfType<ADXOutlookAppEvents>().First();
        }

        // The add-in's ribbon and command-bar buttons and combos, by field name.
        public Dictionary<string, Component> Controls()
        {
            Dictionary<string, Component> dic = new Dictionary<string, Component>();
            foreach (FieldInfo f in typeof(TCClientTool.AddinModule).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                if (f.FieldType == typeof(ADXRibbonButton) || f.FieldType == typeof(ADXRibbonComboBox) || f.FieldType == typeof(ADXCommandBarButton) || f.FieldType == typeof(ADXCommandBarComboBox))
                    dic[f.Name] = (Component)f.GetValue(objAddin);
            return dic;
        }

        public Outlook._AppointmentItem Find(string strSubject)
        {
            foreach (Outlook._AppointmentItem objItem in objApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar).Items)
                if ((objItem.Subject ?? "").IndexOf(strSubject, StringComparison.OrdinalIgnoreCase) >= 0) return objItem;
            throw new Exception("no appointment " + strSubject);
        }

        Form Dialog()
        {
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
        }

        // A message box's text: Mono's message box draws it itself and keeps it in a private field.
        public static string MessageText(Form objForm)
        {
            return objForm.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(objForm) as string;
        }

        // The controls a user can see and reach.
        static List<Control> AllControls(Control objParent)
        {
            return objParent.Controls.Cast<Control>().Where(c => c.Visible).SelectMany(c => new[] { c }.Concat(AllControls(c))).ToList();
        }

        Control DialogControl(string strWhich)
        {
            List<Control> lst = Dialog() == null ? new List<Control>() : AllControls(Dialog());
            int i;
            return int.TryParse(strWhich, out i) ? lst.ElementAtOrDefault(i) : lst.FirstOrDefault(c => c.Text.Replace("&", "") == strWhich);
        }

        // Ribbon callbacks get the window they act in: the explorer for the explorer's ribbon, else the open appointment window,
        // whose ribbon shows only the controls bound to the appointment ribbon.
        object Context(ADXRibbonCustomControl objControl)
        {
            if ((objControl.Ribbons & ADXRibbons.msrOutlookExplorer) != 0) return objApp.ActiveExplorer();
            if ((objControl.Ribbons & ADXRibbons.msrOutlookAppointment) == 0 || !(objApp.ActiveInspector()?.CurrentItem is Outlook._AppointmentItem))
                throw new Exception(objControl.Id + " is not on the open window's ribbon");
            return objApp.ActiveInspector();
        }

        public string Run(string strLine)
        {
            string[] a = strLine.Trim().Split(new[] { ' ' }, 3);
            string strArg = strLine.Trim().Length > a[0].Length ? strLine.Trim().Substring(a[0].Length + 1) : "";
            StringBuilder sb = new StringBuilder();
            Console.WriteLine("> " + strLine);
            try
            {
                switch (a[0])
                {
                    case "controls":
                        foreach (var c in Controls())
                        {
                            dynamic d = c.Value;
                            string strItems = c.Value is ADXRibbonComboBox ? " [" + string.Join("|", ((ADXRibbonComboBox)c.Value).Items.Select(x => x.Caption)) + "]"
                                : c.Value is ADXCommandBarComboBox ? " [" + string.Join("|", ((ADXCommandBarComboBox)c.Value).Items) + "]" : "";
                            sb.AppendLine(c.Key + " \"" + d.Caption + "\"" + (c.Value is ADXRibbonComboBox || c.Value is ADXCommandBarComboBox ? " text=\"" + d.Text + "\"" : "")
                                + (d.Visible ? "" : " hidden") + (d.Enabled ? "" : " disabled") + strItems);
                        }
                        break;
                    case "click":
                        Component objButton = Controls()[a[1]];
                        if (objButton is ADXRibbonButton) ((ADXRibbonButton)objButton).PerformClick(Context((ADXRibbonButton)objButton));
                        else ((ADXCommandBarButton)objButton).PerformClick();
                        break;
                    case "choose":
                        Component objCombo = Controls()[a[1]];
                        if (objCombo is ADXRibbonComboBox) ((ADXRibbonComboBox)objCombo).PerformChange(a[2], Context((ADXRibbonComboBox)objCombo));
                        else ((ADXCommandBarComboBox)objCombo).PerformChange(a[2]);
                        break;
                    case "add":
                        Outlook._AppointmentItem objNew = (Outlook._AppointmentItem)objApp.CreateItem(Outlook.OlItemType.olAppointmentItem);
                        objNew.Subject = strArg;
                        objNew.Start = DateTime.Today.AddHours(DateTime.Now.Hour + 1);
                        objNew.Duration = 60;
                        objNew.Display();
                        break;
                    case "open": Find(strArg).Display(); break;
                    case "save": ((Outlook._AppointmentItem)objApp.ActiveInspector().CurrentItem).Save(); break;
                    case "select": ((Outlook.OutlookExplorer)objApp.ActiveExplorer()).Select(Find(strArg)); break;
                    case "mail":
                        Outlook.InboxFolder objInbox = (Outlook.InboxFolder)objApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
                        ((Outlook.OutlookExplorer)objApp.ActiveExplorer()).Select(objInbox.Receive(strArg.Substring(0, strArg.LastIndexOf(' ')), strArg.Substring(strArg.LastIndexOf(' ') + 1)));
                        break;
                    case "delete": Find(strArg).Delete(); break;
                    case "send":
                        Outlook._AppointmentItem objMeeting = Find(a[1]);
                        foreach (string strTo in a[2].Split(',')) objMeeting.Recipients.Add(strTo.Trim());
                        objMeeting.Send();
                        break;
                    case "list":
                        foreach (Outlook._AppointmentItem objItem in objApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar).Items)
                            sb.AppendLine(objItem.Subject + " | categories=" + objItem.Categories + " | " + string.Join(" ", objItem.UserProperties.Cast<Outlook.UserProperty>().Select(p => p.Name + "=" + p.Value))
                                + " | body=" + (objItem.Body ?? "").Trim().Replace(Environment.NewLine, " "));
                        break;
                    case "dialog":
                        Form objForm = Dialog();
                        if (objForm == null) { sb.AppendLine("no dialog is open"); break; }
                        sb.AppendLine(objForm.Text + (MessageText(objForm) is string strText ? ": " + strText : ""));
                        List<Control> lst = AllControls(objForm);
                        for (int i = 0; i < lst.Count; i++)
                            sb.AppendLine("  " + i + " " + lst[i].GetType().Name + " \"" + lst[i].Text + "\"" + (lst[i] is ListBox ? " [" + string.Join("|", ((ListBox)lst[i]).Items.Cast<object>()) + "]" : ""));
                        break;
                    case "type": DialogControl(a[1]).Text = a.Length > 2 ? a[2] : ""; break;
                    case "pick":
                        Control objList = DialogControl(a[1]);
                        if (objList is ListBox) ((ListBox)objList).SelectedItem = a[2]; else ((ComboBox)objList).SelectedItem = a[2];
                        break;
                    case "press":
                        Control objPress = DialogControl(strArg);
                        // Mono never disposes its message box: left owned, its finalizer at exit lays out the owner, disposed by then
                        Form objOpen = Dialog();
                        if (MessageText(objOpen) != null) objOpen.Owner = null;
                        if (objPress is Button) ((Button)objPress).PerformClick();
                        else if (objPress is RadioButton) ((RadioButton)objPress).Checked = true;
                        else ((CheckBox)objPress).Checked = !((CheckBox)objPress).Checked;
                        break;
                    case "quit":
                        Shutdown();
                        Application.ExitThread();
                        break;
                    default:
                        sb.AppendLine("commands: controls, click <control>, choose <control> <entry>, add <subject>, open <subject>, save, select <subject>, mail <subject> <sender>,"
                            + " delete <subject>, send <subject> <address,...>, list, dialog, type <n> <text>, pick <n> <entry>, press <n|text>, wait <ms>, quit");
                        break;
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine("error: " + ex.Message);
            }
            return sb.ToString();
        }
    }
}
