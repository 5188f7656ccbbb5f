// Stand-in for Microsoft Outlook's interop library (Microsoft.Office.Interop.Outlook): the calendar's item collection with Restrict/Find filters
// ("[Start] >= '...' AND [Prop] = value", dates in the local format), Sort and IncludeRecurrences, and its ItemAdd/ItemChange/ItemRemove events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    public class ItemList : Items
    {
        readonly List<string> lstFilters = new List<string>();
        string strSort;
        bool blnSortDesc;
        List<OutlookAppointment> lstFound;
        int intFound;

        public bool IncludeRecurrences { get; set; }

        public event ItemsEvents_ItemAddEventHandler ItemAdd { add { CalendarFolder.Instance.ItemAdd += value; } remove { CalendarFolder.Instance.ItemAdd -= value; } }
        public event ItemsEvents_ItemChangeEventHandler ItemChange { add { CalendarFolder.Instance.ItemChange += value; } remove { CalendarFolder.Instance.ItemChange -= value; } }
        public event ItemsEvents_ItemRemoveEventHandler ItemRemove { add { CalendarFolder.Instance.ItemRemove += value; } remove { CalendarFolder.Instance.ItemRemove -= value; } }

        List<OutlookAppointment> Materialize(string strExtra)
        {
            List<OutlookAppointment> lst = new List<OutlookAppointment>();
            foreach (StoredItem objItem in CalendarStore.Data.Items)
            {
                OutlookAppointment objApp = new OutlookAppointment(objItem.Clone());
                // Occurrences are expanded whatever the sort order, unlike Outlook, where
                // IncludeRecurrences takes effect only when the collection is sorted by Start.
                if (IncludeRecurrences && objApp.IsRecurring)
                    lst.AddRange(objApp.Occurrences(DateTime.MaxValue));
                else
                    lst.Add(objApp);
            }
            IEnumerable<string> filters = strExtra == null ? lstFilters : lstFilters.Concat(new[] { strExtra });
            foreach (string f in filters) lst = lst.Where(x => Matches(x, f)).ToList();
            if (strSort != null)
            {
                lst = lst.OrderBy(x => Value(x, strSort) as IComparable ?? "").ToList();
                if (blnSortDesc) lst.Reverse();
            }
            return lst;
        }

        public int Count { get { return Materialize(null).Count; } }

        public object this[object Index]
        {
            get
            {
                List<OutlookAppointment> lst = Materialize(null);
                if (Index is string) return lst.FirstOrDefault(x => x.Subject == (string)Index);
                return lst[Convert.ToInt32(Index) - 1];
            }
        }

        public IEnumerator GetEnumerator() { return Materialize(null).GetEnumerator(); }

        /// <summary>
        /// Type is ignored and an appointment item always comes back, unlike Outlook, where
        /// Items.Add creates an item of the given type or message class.
        /// </summary>
        public object Add(object Type = null)
        {
            return Application.Current.CreateItem(OlItemType.olAppointmentItem);
        }

        public object Find(string Filter)
        {
            lstFound = Materialize(Filter);
            intFound = 0;
            return FindNext();
        }

        public object FindNext()
        {
            if (lstFound == null || intFound >= lstFound.Count) return null;
            return lstFound[intFound++];
        }

        public object GetFirst()
        {
            lstFound = Materialize(null);
            intFound = 0;
            return FindNext();
        }

        public object GetNext() { return FindNext(); }

        public Items Restrict(string Filter)
        {
            ItemList objNew = new ItemList { IncludeRecurrences = IncludeRecurrences, strSort = strSort, blnSortDesc = blnSortDesc };
            objNew.lstFilters.AddRange(lstFilters);
            objNew.lstFilters.Add(Filter);
            return objNew;
        }

        public void Sort(string Property, object Descending = null)
        {
            strSort = Property.Trim().Trim('[', ']');
            blnSortDesc = Descending is bool && (bool)Descending;
        }

        // A built-in property by name, else the user property of that name (null when missing).
        internal static object Value(OutlookAppointment objApp, string strName)
        {
            System.Reflection.PropertyInfo p = typeof(OutlookAppointment).GetProperty(strName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
            if (p != null && p.GetIndexParameters().Length == 0)
            {
                object v = p.GetValue(objApp, null);
                return v is Enum ? Convert.ToInt32(v) : v;
            }
            UserProperty objProp = objApp.UserProperties.Find(strName);
            return objProp == null ? null : objProp.Value;
        }

        static readonly Regex rxCondition = new Regex(@"\[([^\]]+)\]\s*(>=|<=|<>|=|>|<)\s*(?:'([^']*)'|""([^""]*)""|([^\s'""]+))", RegexOptions.Compiled);

        // Conditions joined by AND / OR, taken from left to right.
        internal static bool Matches(OutlookAppointment objApp, string strFilter)
        {
            bool? blnResult = null;
            int intPos = 0;
            foreach (Match m in rxCondition.Matches(strFilter))
            {
                string strJoin = strFilter.Substring(intPos, m.Index - intPos).Trim().ToLower();
                intPos = m.Index + m.Length;
                string strValue = m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Success ? m.Groups[4].Value : m.Groups[5].Value;
                bool blnThis = Compare(Value(objApp, m.Groups[1].Value.Trim()), m.Groups[2].Value, strValue);
                if (blnResult == null) blnResult = blnThis;
                else if (strJoin.EndsWith("or")) blnResult = blnResult.Value || blnThis;
                else blnResult = blnResult.Value && blnThis;
            }
            return blnResult ?? true;
        }

        static bool Compare(object objLeft, string strOp, string strValue)
        {
            if (objLeft == null) return strOp == "<>";
            int c;
            if (objLeft is DateTime)
            {
                DateTime dt;
                if (!DateTime.TryParse(strValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt) && !DateTime.TryParse(strValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) return false;
                c = ((DateTime)objLeft).CompareTo(dt);
            }
            else if (objLeft is bool)
            {
                bool b = strValue.Equals("true", StringComparison.OrdinalIgnoreCase) || strValue == "1" || strValue == "-1";
                c = ((bool)objLeft).CompareTo(b);
            }
            else if (objLeft is int || objLeft is long || objLeft is double || objLeft is decimal)
            {
                double d;
                if (!double.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out d)) return false;
                c = Convert.ToDouble(objLeft).CompareTo(d);
            }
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
}
