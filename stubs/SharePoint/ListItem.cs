// Stand-in for the SharePoint client object model (Microsoft.SharePoint.Client): list items, item queries and
// the CAML they carry (Where with Eq/Neq/Gt/Geq/Lt/Leq/IsNull/And/Or, OrderBy, RowLimit, ViewFields),
// evaluated over the list's JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Client
{
    public class ListItem : ClientObject
    {
        private readonly List objList;
        private Dictionary<string, object> dicValues = new Dictionary<string, object>();
        private Dictionary<string, object> dicPending = new Dictionary<string, object>();

        internal ListItem(List list, int id) : base(list.Context)
        {
            objList = list;
            Id = id;
        }

        public int Id { get; private set; }

        /// <summary>
        /// A field that was not loaded, or is not in the item, gives null in this stub; the library
        /// throws instead.
        /// </summary>
        public object this[string fieldName]
        {
            get
            {
                object objValue;
                return dicValues.TryGetValue(fieldName, out objValue) ? objValue : null;
            }
            set
            {
                dicValues[fieldName] = value;
                dicPending[fieldName] = value;
            }
        }

        internal void SetValues(Dictionary<string, object> dicStored, ICollection<string> colFields)
        {
            dicValues = dicStored.Where(kv => colFields == null || colFields.Contains(kv.Key) || kv.Key == "ID").ToDictionary(kv => kv.Key, kv => kv.Value);
            Id = Convert.ToInt32(dicStored["ID"]);
            blnLoaded = true;
        }

        internal override void Fill(SiteSession objSession)
        {
            Dictionary<string, object> dicStored = objSession.GetList(objList.strTitle).FindItem(Id);
            if (dicStored == null)
                throw new ServerException("Item does not exist. It may have been deleted by another user.");
            SetValues(dicStored, null);
        }

        // Queues the write of the values set since the last Update; a new item gets its ID when it runs.
        public void Update()
        {
            Dictionary<string, object> dicChanges = dicPending;
            dicPending = new Dictionary<string, object>();
            objContext.AddQuery(s =>
            {
                ListData objData = s.GetList(objList.strTitle);
                FieldUserValue objUser = s.Context is ClientContext ? ((ClientContext)s.Context).Web.CurrentUser.ToValue(s) : null;
                Dictionary<string, object> dicStored;
                if (Id == 0)
                {
                    Id = objData.NextId++;
                    dicStored = new Dictionary<string, object> { { "ID", Id }, { "Created", DateTime.UtcNow }, { "Author", objUser } };
                    objData.Items.Add(dicStored);
                    objData.LogChange(Id, ChangeType.Add);
                }
                else
                {
                    dicStored = objData.FindItem(Id);
                    if (dicStored == null)
                        throw new ServerException("Item does not exist. It may have been deleted by another user.");
                    objData.LogChange(Id, ChangeType.Update);
                }
                foreach (KeyValuePair<string, object> kv in dicChanges)
                {
                    object objValue = kv.Value;
                    if (objValue is User)
                        objValue = ((User)objValue).ToValue(s);
                    else if (objValue is Guid)
                        objValue = objValue.ToString();
                    else if (objValue is DateTime)
                        objValue = ((DateTime)objValue).ToUniversalTime();
                    dicStored[kv.Key] = objValue;
                }
                dicStored["Modified"] = DateTime.UtcNow;
                dicStored["Editor"] = objUser;
                // Calendar items carry their length in seconds, as the server works it out.
                if (dicStored.ContainsKey("EventDate") && dicStored.ContainsKey("EndDate"))
                    dicStored["Duration"] = (int)(Convert.ToDateTime(dicStored["EndDate"]).ToUniversalTime() - Convert.ToDateTime(dicStored["EventDate"]).ToUniversalTime()).TotalSeconds;
                SetValues(dicStored, null);
            });
        }

        public void DeleteObject()
        {
            objContext.AddQuery(s =>
            {
                ListData objData = s.GetList(objList.strTitle);
                Dictionary<string, object> dicStored = objData.FindItem(Id);
                if (dicStored == null)
                    throw new ServerException("Item does not exist. It may have been deleted by another user.");
                objData.Items.Remove(dicStored);
                objData.LogChange(Id, ChangeType.DeleteObject);
            });
        }
    }

    public class ListItemCollection : ClientObjectCollection<ListItem>
    {
        private readonly List objList;
        private readonly CamlQuery objQuery;

        internal ListItemCollection(List list, CamlQuery query) : base(list.Context)
        {
            objList = list;
            objQuery = query;
        }

        /// <summary>
        /// The query's Scope attribute is ignored, since the store has no folders, and RowLimit
        /// only cuts the result; unlike the library, no ListItemCollectionPosition is given for
        /// reading further pages.
        /// </summary>
        internal override void Fill(SiteSession objSession)
        {
            ListData objData = objSession.GetList(objList.strTitle);
            int intUser = objSession.CurrentUser.Id;
            XElement objView = XElement.Parse(string.IsNullOrEmpty(objQuery.ViewXml) ? "<View/>" : objQuery.ViewXml);
            XElement objQueryXml = objView.Element("Query");
            XElement objWhere = objQueryXml == null ? null : objQueryXml.Element("Where");
            IEnumerable<Dictionary<string, object>> colItems = objData.Items.Where(i => objWhere == null || !objWhere.Elements().Any() || Caml.Test(objWhere.Elements().First(), i, intUser));
            XElement objOrder = objQueryXml == null ? null : objQueryXml.Element("OrderBy");
            if (objOrder != null)
            {
                IOrderedEnumerable<Dictionary<string, object>> colSorted = null;
                foreach (XElement objRef in objOrder.Elements("FieldRef"))
                {
                    string strName = (string)objRef.Attribute("Name");
                    bool blnDesc = string.Equals((string)objRef.Attribute("Ascending"), "FALSE", StringComparison.OrdinalIgnoreCase);
                    Func<Dictionary<string, object>, object> fnKey = i => Caml.Sortable(Caml.Get(i, strName));
                    colSorted = colSorted == null ? (blnDesc ? colItems.OrderByDescending(fnKey, Caml.Comparer) : colItems.OrderBy(fnKey, Caml.Comparer))
                                                  : (blnDesc ? colSorted.ThenByDescending(fnKey, Caml.Comparer) : colSorted.ThenBy(fnKey, Caml.Comparer));
                }
                if (colSorted != null)
                    colItems = colSorted;
            }
            XElement objLimit = objView.Element("RowLimit");
            if (objLimit != null)
                colItems = colItems.Take(int.Parse(objLimit.Value.Trim()));
            XElement objFields = objView.Element("ViewFields");
            List<string> lstFields = objFields == null ? null : objFields.Elements("FieldRef").Select(f => (string)f.Attribute("Name")).ToList();
            lstItems = colItems.Select(i =>
            {
                ListItem objItem = new ListItem(objList, 0);
                objItem.SetValues(i, lstFields);
                return objItem;
            }).ToList();
            base.Fill(objSession);
        }
    }

    internal static class Caml
    {
        internal static readonly IComparer<object> Comparer = Comparer<object>.Create(Compare);

        internal static object Get(Dictionary<string, object> dicItem, string strName)
        {
            object objValue;
            return dicItem.TryGetValue(strName, out objValue) ? objValue : null;
        }

        /// <summary>
        /// Only And, Or, IsNull and the six comparisons are evaluated; other CAML operators a
        /// SharePoint server accepts, such as Contains, BeginsWith, IsNotNull or In, end in the
        /// ServerException at the end of this method.
        /// </summary>
        internal static bool Test(XElement objNode, Dictionary<string, object> dicItem, int intUser)
        {
            string strOp = objNode.Name.LocalName;
            if (strOp == "And")
                return objNode.Elements().All(e => Test(e, dicItem, intUser));
            if (strOp == "Or")
                return objNode.Elements().Any(e => Test(e, dicItem, intUser));
            object objValue = Get(dicItem, (string)objNode.Element("FieldRef").Attribute("Name"));
            if (objValue is string && (string)objValue == "")
                objValue = null;
            if (strOp == "IsNull")
                return objValue == null;
            XElement objValueXml = objNode.Element("Value");
            string strType = (string)objValueXml.Attribute("Type") ?? "Text";
            object objWanted;
            if (objValueXml.Element("UserID") != null)
                objWanted = (double)intUser;
            else if (objValueXml.Element("Today") != null)
                objWanted = DateTime.Today.ToUniversalTime();
            else
                objWanted = Parse(objValueXml.Value, strType);
            if (objValue is FieldLookupValue)
                objValue = objWanted is double ? (object)((FieldLookupValue)objValue).LookupId : ((FieldLookupValue)objValue).LookupValue;
            if (objValue == null)
                return strOp == "Neq";
            int intCmp = Compare(Sortable(Convert(objValue, objWanted)), Sortable(objWanted));
            switch (strOp)
            {
                case "Eq": return intCmp == 0;
                case "Neq": return intCmp != 0;
                case "Gt": return intCmp > 0;
                case "Geq": return intCmp >= 0;
                case "Lt": return intCmp < 0;
                case "Leq": return intCmp <= 0;
            }
            throw new ServerException("Cannot complete this action. Unsupported CAML element " + strOp + ".");
        }

        private static object Parse(string strValue, string strType)
        {
            switch (strType)
            {
                case "Number":
                case "Integer":
                case "Counter":
                case "Currency":
                case "Lookup":
                case "User":
                    return double.Parse(strValue, CultureInfo.InvariantCulture);
                case "Boolean":
                    return strValue == "1" || string.Equals(strValue, "true", StringComparison.OrdinalIgnoreCase);
                case "DateTime":
                    return DateTime.Parse(strValue, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeLocal);
                default:
                    return strValue;
            }
        }

        private static object Convert(object objValue, object objLike)
        {
            if (objLike is double)
                return System.Convert.ToDouble(objValue, CultureInfo.InvariantCulture);
            if (objLike is bool)
                return objValue is bool ? objValue : System.Convert.ToString(objValue, CultureInfo.InvariantCulture) == "1";
            if (objLike is DateTime)
                return System.Convert.ToDateTime(objValue, CultureInfo.InvariantCulture).ToUniversalTime();
            return System.Convert.ToString(objValue, CultureInfo.InvariantCulture);
        }

        internal static object Sortable(object objValue)
        {
            if (objValue is FieldLookupValue)
                return ((FieldLookupValue)objValue).LookupValue;
            if (objValue is DateTime)
                return ((DateTime)objValue).ToUniversalTime();
            if (objValue is int || objValue is long || objValue is decimal || objValue is float)
                return System.Convert.ToDouble(objValue);
            return objValue;
        }

        private static int Compare(object objA, object objB)
        {
            if (objA == null || objB == null)
                return objA == null ? (objB == null ? 0 : -1) : 1;
            if (objA.GetType() != objB.GetType())
                return string.CompareOrdinal(objA.ToString(), objB.ToString());
            if (objA is string)
                return string.Compare((string)objA, (string)objB, StringComparison.OrdinalIgnoreCase);
            return ((IComparable)objA).CompareTo(objB);
        }
    }
}
