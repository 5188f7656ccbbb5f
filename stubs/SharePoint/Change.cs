// Stand-in for the SharePoint client object model (Microsoft.SharePoint.Client): change tokens and the change log
// of a list. A token is "1;3;<list id>;<ticks>;<change number>"; GetChanges returns the changes after it.
using System;
using System.Linq;

namespace Microsoft.SharePoint.Client
{
    public enum ChangeType
    {
        Add = 1,
        Update = 2,
        DeleteObject = 3
    }

    public class ChangeToken
    {
        public string StringValue { get; set; }
    }

    public class ChangeQuery
    {
        public ChangeQuery(bool allChangeObjectTypes, bool allChangeTypes)
        {
            // All four flags take the AND of both arguments, unlike SharePoint, where the first
            // sets the object-type flags and the second the change-type flags.
            Item = Add = Update = DeleteObject = allChangeObjectTypes && allChangeTypes;
        }

        public bool Item { get; set; }
        public bool Add { get; set; }
        public bool Update { get; set; }
        public bool DeleteObject { get; set; }
        public ChangeToken ChangeTokenStart { get; set; }
    }

    public class Change : ClientObject
    {
        internal Change(ClientRuntimeContext context) : base(context)
        {
        }

        public ChangeType ChangeType { get; internal set; }
        public ChangeToken ChangeToken { get; internal set; }
    }

    public class ChangeItem : Change
    {
        internal ChangeItem(ClientRuntimeContext context) : base(context)
        {
        }

        public int ItemId { get; internal set; }
    }

    public class ChangeCollection : ClientObjectCollection<Change>
    {
        private readonly List objList;
        private readonly ChangeQuery objQuery;

        internal ChangeCollection(List list, ChangeQuery query) : base(list.Context)
        {
            objList = list;
            objQuery = query;
        }

        private static int TokenNumber(ChangeToken objToken, ListData objData, int intDefault)
        {
            if (objToken == null || string.IsNullOrEmpty(objToken.StringValue))
                return intDefault;
            string[] arrParts = objToken.StringValue.Split(';');
            if (arrParts.Length != 5 || !string.Equals(arrParts[2], objData.Id, StringComparison.OrdinalIgnoreCase))
                throw new ServerException("The change token refers to a different object than the one the changes are requested for.");
            return int.Parse(arrParts[4]);
        }

        internal override void Fill(SiteSession objSession)
        {
            ListData objData = objSession.GetList(objList.strTitle);
            int intFrom = TokenNumber(objQuery.ChangeTokenStart, objData, 0);
            lstItems = objData.Changes
                .Where(c => c.No > intFrom && objQuery.Item
                            && ((c.Type == (int)ChangeType.Add && objQuery.Add) || (c.Type == (int)ChangeType.Update && objQuery.Update) || (c.Type == (int)ChangeType.DeleteObject && objQuery.DeleteObject)))
                .Select(c => (Change)new ChangeItem(objContext) { ItemId = c.ItemId, ChangeType = (ChangeType)c.Type, ChangeToken = new ChangeToken { StringValue = objData.TokenFor(c.No) } })
                .ToList();
            base.Fill(objSession);
        }
    }
}
