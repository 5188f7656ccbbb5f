// Stand-in for the Redemption library (Outlook's extended-MAPI wrapper): plain objects over the Outlook stand-in: safe items and their recipients,
// an RDO session whose folder gives the activities of a time range, and MAPITable.ExecSQL evaluating a "select columns from folder where ... order by ..."
// over the folder's items into a forward-only recordset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Redemption
{
    public static class RedemptionLoader
    {
        public static MAPITable new_MAPITable() { return new MAPITable(); }
        public static SafeAppointmentItem new_SafeAppointmentItem() { return new SafeAppointmentItem(); }
        public static SafeMailItem new_SafeMailItem() { return new SafeMailItem(); }
        public static RDOSession new_RDOSession() { return new RDOSession(); }
    }

    public class SafeRecipient
    {
        readonly Outlook.Recipient objRecip;
        internal SafeRecipient(Outlook.Recipient recip) { objRecip = recip; }
        public string Name { get { return objRecip.Name; } }
        public string Address { get { return objRecip.Address; } }
        public int Type { get { return objRecip.Type; } }
        public Outlook.AddressEntry AddressEntry { get { return objRecip.AddressEntry; } }
    }

    public class SafeRecipients : IEnumerable
    {
        readonly List<SafeRecipient> lst = new List<SafeRecipient>();
        internal SafeRecipients(IEnumerable recips) { if (recips != null) foreach (Outlook.Recipient r in recips) lst.Add(new SafeRecipient(r)); }
        public int Count { get { return lst.Count; } }
        public SafeRecipient Item(int Index) { return lst[Index - 1]; }
        public IEnumerator GetEnumerator() { return lst.GetEnumerator(); }
    }

    // The Outlook item is read through its public members (mail items of other programs included).
    public class SafeItem
    {
        public object Item { get; set; }
        public string Body { get { return Convert.ToString(((dynamic)Item).Body); } }

        public SafeRecipients Recipients
        {
            get
            {
                try { return new SafeRecipients((IEnumerable)((dynamic)Item).Recipients); }
                catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException) { return new SafeRecipients(null); }
            }
        }

        // For an appointment the sender is its organizer.
        public Outlook.AddressEntry Sender
        {
            get
            {
                try { return ((dynamic)Item).Sender; }
                catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException) { }
                Outlook._AppointmentItem objApp = Item as Outlook._AppointmentItem;
                if (objApp == null || objApp.Application == null) return null;
                Outlook.Recipient objMe = objApp.Application.Session.CurrentUser;
                if (string.IsNullOrEmpty(objApp.Organizer) || objApp.Organizer == objMe.Name) return objMe.AddressEntry;
                foreach (Outlook.Recipient r in objApp.Recipients)
                    if (r.Name == objApp.Organizer) return r.AddressEntry;
                return null;
            }
        }
    }

    public class SafeAppointmentItem : SafeItem { }
    public class SafeMailItem : SafeItem { }

    public class RDOAddressEntry
    {
        /// <summary>
        /// SMTPAddress simply copies Address here, unlike Redemption, which resolves the SMTP
        /// address also for Exchange entries whose Address is not one.
        /// </summary>
        internal RDOAddressEntry(Outlook.AddressEntry entry) { Name = entry.Name; Address = entry.Address; SMTPAddress = entry.Address; }
        public string Name { get; private set; }
        public string Address { get; private set; }
        public string SMTPAddress { get; private set; }
    }

    public class RDOSession
    {
        public object MAPIOBJECT { get; set; }
        Outlook._NameSpace Session { get { return MAPIOBJECT as Outlook._NameSpace; } }
        public RDOAddressEntry CurrentUser { get { return new RDOAddressEntry(Session.CurrentUser.AddressEntry); } }
        /// <summary>
        /// Does nothing in this stub, unlike Redemption, where Logoff ends the MAPI session.
        /// </summary>
        public void Logoff() { }

        public RDOFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null)
        {
            // Only the default calendar folder can be opened here and any other entry ID throws,
            // unlike Redemption, which opens any folder by its ID.
            Outlook.MAPIFolder objFolder = Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar);
            if (objFolder.EntryID != EntryIDFolder) throw new Exception("Folder not found: " + EntryIDFolder);
            return new RDOFolder(objFolder);
        }
    }

    public class RDOFolder
    {
        readonly Outlook.MAPIFolder objFolder;
        internal RDOFolder(Outlook.MAPIFolder folder) { objFolder = folder; }
        public string EntryID { get { return objFolder.EntryID; } }
        public string StoreID { get { return objFolder.StoreID; } }

        // Single appointments and the occurrences of series that start in the range.
        public RDOItems GetActivitiesForTimeRange(DateTime StartTime, DateTime EndTime, bool Sorted)
        {
            Outlook.Items objItems = objFolder.Items;
            objItems.IncludeRecurrences = true;
            if (Sorted) objItems.Sort("[Start]");
            objItems = objItems.Restrict("[Start] >= '" + StartTime.ToString(CultureInfo.CurrentCulture) + "' AND [Start] <= '" + EndTime.ToString(CultureInfo.CurrentCulture) + "'");
            return new RDOItems(objItems.Cast<object>().ToList());
        }
    }

    public class RDOItems : IEnumerable
    {
        readonly List<object> lst;
        internal RDOItems(List<object> items) { lst = items; }
        public int Count { get { return lst.Count; } }
        public object Item(int Index) { return lst[Index - 1]; }
        public IEnumerator GetEnumerator() { return lst.GetEnumerator(); }
    }

    public class MAPITable
    {
        public object Item { get; set; }

        static readonly Regex rxSelect = new Regex(@"^\s*select\s+(.*?)\s+from\s+folder\s*(?:where\s+(.*?))?\s*(?:order\s+by\s+(\S+)(\s+desc)?)?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex rxCondition = new Regex(@"(""[^""]+""|\w+)\s*(>=|<=|<>|=|>|<)\s*'([^']*)'", RegexOptions.IgnoreCase);
        static readonly Regex rxNamed = new Regex(@"^""http://schemas\.microsoft\.com/mapi/string/\{[^}]+\}/([^/]+)/0x[0-9A-Fa-f]+""$");

        public Recordset ExecSQL(string SQL)
        {
            Match m = rxSelect.Match(SQL);
            if (!m.Success) throw new ArgumentException("Unsupported SQL: " + SQL);
            List<string> lstColumns = SplitColumns(m.Groups[1].Value);
            List<object> lstItems = ((IEnumerable)Item).Cast<object>().ToList();
            if (m.Groups[2].Success && m.Groups[2].Value.Length > 0)
            {
                // Every condition is applied as AND and any OR is ignored, unlike Redemption's
                // ExecSQL, which honours OR.
                foreach (Match c in rxCondition.Matches(m.Groups[2].Value))
                {
                    string strCol = c.Groups[1].Value, strOp = c.Groups[2].Value, strVal = c.Groups[3].Value;
                    lstItems = lstItems.Where(x => Compare(Read(x, strCol), strOp, strVal)).ToList();
                }
            }
            if (m.Groups[3].Success && m.Groups[3].Value.Length > 0)
            {
                string strOrder = m.Groups[3].Value;
                lstItems = lstItems.OrderBy(x => Read(x, strOrder) as IComparable ?? "").ToList();
                if (m.Groups[4].Success && m.Groups[4].Value.Length > 0) lstItems.Reverse();
            }
            List<Dictionary<string, object>> lstRows = new List<Dictionary<string, object>>();
            foreach (object objItem in lstItems)
            {
                Dictionary<string, object> dicRow = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (string strCol in lstColumns) dicRow[strCol] = Read(objItem, strCol) ?? DBNull.Value;
                lstRows.Add(dicRow);
            }
            return new Recordset(lstRows);
        }

        static List<string> SplitColumns(string strList)
        {
            List<string> lst = new List<string>();
            bool blnQuoted = false;
            int intStart = 0;
            for (int i = 0; i <= strList.Length; i++)
            {
                if (i < strList.Length && strList[i] == '"') blnQuoted = !blnQuoted;
                if (i == strList.Length || (strList[i] == ',' && !blnQuoted))
                {
                    string strCol = strList.Substring(intStart, i - intStart).Trim();
                    if (strCol.Length > 0) lst.Add(strCol);
                    intStart = i + 1;
                }
            }
            return lst;
        }

        // A named property of the public-strings set is the item's user property of that name; other columns are the item's properties.
        static object Read(object objItem, string strColumn)
        {
            Match m = rxNamed.Match(strColumn);
            Outlook._AppointmentItem objApp = objItem as Outlook._AppointmentItem;
            string strName = m.Success ? m.Groups[1].Value : strColumn.Trim('"');
            System.Reflection.PropertyInfo p = m.Success ? null : objItem.GetType().GetProperty(strName);
            if (p != null)
            {
                object v = p.GetValue(objItem, null);
                return v is Enum ? (object)Convert.ToInt32(v) : v;
            }
            if (objApp == null) return null;
            Outlook.UserProperty objProp = objApp.UserProperties.Find(strName);
            return objProp == null ? null : objProp.Value;
        }

        static bool Compare(object objLeft, string strOp, string strValue)
        {
            if (objLeft == null) return false;
            int c;
            if (objLeft is DateTime)
                c = ((DateTime)objLeft).CompareTo(DateTime.Parse(strValue, CultureInfo.InvariantCulture));
            else if (objLeft is bool)
                c = ((bool)objLeft).CompareTo(strValue.Equals("true", StringComparison.OrdinalIgnoreCase) || strValue == "1");
            else if (objLeft is int || objLeft is double)
                c = Convert.ToDouble(objLeft).CompareTo(double.Parse(strValue, CultureInfo.InvariantCulture));
            else
                c = string.Compare(Convert.ToString(objLeft), strValue, StringComparison.OrdinalIgnoreCase);
            switch (strOp)
            {
                case "=": return c == 0;
                case "<>": return c != 0;
                case ">": return c > 0;
                case ">=": return c >= 0;
                case "<": return c < 0;
                default: return c <= 0;
            }
        }
    }

    public class Field
    {
        internal Field(string name, object value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    // Read as an ADO recordset: rs("Column").Value, EOF, MoveFirst, MoveNext.
    public class Recordset : DynamicObject
    {
        readonly List<Dictionary<string, object>> lstRows;
        int intRow;
        internal Recordset(List<Dictionary<string, object>> rows) { lstRows = rows; }

        public bool EOF { get { return intRow >= lstRows.Count; } }
        public bool BOF { get { return intRow < 0 || lstRows.Count == 0; } }
        public int RecordCount { get { return lstRows.Count; } }
        public void MoveFirst() { intRow = 0; }
        public void MoveNext() { intRow++; }
        public Field Fields(string Name) { return new Field(Name, lstRows[intRow][Name]); }

        public override bool TryInvoke(InvokeBinder binder, object[] args, out object result)
        {
            result = Fields(Convert.ToString(args[0]));
            return true;
        }
    }
}
