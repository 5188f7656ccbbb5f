// Stand-in for the SharePoint client object model (Microsoft.SharePoint.Client): the web, its users, features,
// lists and fields, kept in the site folder (see SiteSession.cs).
using System;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Client
{
    public class Web : ClientObject
    {
        private User objCurrentUser;
        private FeatureCollection objFeatures;
        private ListCollection objLists;

        internal Web(ClientRuntimeContext context) : base(context)
        {
        }

        public uint Language { get; private set; }

        public User CurrentUser
        {
            get { return objCurrentUser ?? (objCurrentUser = new User(objContext)); }
        }

        public FeatureCollection Features
        {
            get { return objFeatures ?? (objFeatures = new FeatureCollection(objContext)); }
        }

        public ListCollection Lists
        {
            get { return objLists ?? (objLists = new ListCollection(objContext)); }
        }

        internal override void Fill(SiteSession objSession)
        {
            Language = (uint)objSession.Web.Language;
            base.Fill(objSession);
        }
    }

    public class User : ClientObject
    {
        internal User(ClientRuntimeContext context) : base(context)
        {
        }

        public int Id { get; private set; }
        public string Title { get; private set; }

        internal override void Fill(SiteSession objSession)
        {
            UserData objUser = objSession.CurrentUser;
            Id = objUser.Id;
            Title = objUser.Title;
            base.Fill(objSession);
        }

        internal FieldUserValue ToValue(SiteSession objSession)
        {
            UserData objUser = objSession.CurrentUser;
            return new FieldUserValue { LookupId = objUser.Id, LookupValue = objUser.Title };
        }
    }

    public class FieldLookupValue
    {
        public int LookupId { get; set; }
        public string LookupValue { get; set; }
    }

    public class FieldUserValue : FieldLookupValue
    {
    }

    public class Feature : ClientObject
    {
        internal Feature(ClientRuntimeContext context, Guid id) : base(context)
        {
            DefinitionId = id;
        }

        public Guid DefinitionId { get; private set; }
    }

    public class FeatureCollection : ClientObjectCollection<Feature>
    {
        internal FeatureCollection(ClientRuntimeContext context) : base(context)
        {
        }

        // Activates a feature on the site (a site's setup does this).
        public Feature Add(Guid featureId, bool force, FeatureDefinitionScope featdefScope)
        {
            Feature objFeature = new Feature(objContext, featureId);
            objContext.AddQuery(s =>
            {
                if (!s.Web.Features.Contains(featureId.ToString()))
                    s.Web.Features.Add(featureId.ToString());
            });
            return objFeature;
        }

        internal override void Fill(SiteSession objSession)
        {
            lstItems = objSession.Web.Features.Select(f => new Feature(objContext, new Guid(f))).ToList();
            base.Fill(objSession);
        }
    }

    public class ListCollection : ClientObjectCollection<List>
    {
        internal ListCollection(ClientRuntimeContext context) : base(context)
        {
        }

        public List GetByTitle(string title)
        {
            return new List(objContext, title);
        }

        public List Add(ListCreationInformation parameters)
        {
            objContext.AddQuery(s => s.AddList(parameters));
            return new List(objContext, parameters.Title);
        }
    }

    public class List : ClientObject
    {
        internal readonly string strTitle;
        private FieldCollection objFields;

        internal List(ClientRuntimeContext context, string title) : base(context)
        {
            strTitle = title;
        }

        public Guid Id { get; private set; }
        public int ItemCount { get; private set; }
        public ChangeToken CurrentChangeToken { get; private set; }

        public FieldCollection Fields
        {
            get { return objFields ?? (objFields = new FieldCollection(this)); }
        }

        internal override void Fill(SiteSession objSession)
        {
            ListData objData = objSession.GetList(strTitle);
            Id = new Guid(objData.Id);
            ItemCount = objData.Items.Count;
            CurrentChangeToken = new ChangeToken { StringValue = objData.TokenFor(objData.ChangeNo) };
            base.Fill(objSession);
        }

        public ListItem AddItem(ListItemCreationInformation parameters)
        {
            // The creation information is ignored and the new item always gets id 0 in this stub,
            // unlike the client object model, where ListItemCreationInformation can place the new
            // item in a folder or give it a leaf name.
            return new ListItem(this, 0);
        }

        // Queues a load of the item: ExecuteQuery fails when the item does not exist.
        public ListItem GetItemById(int id)
        {
            ListItem objItem = new ListItem(this, id);
            objContext.AddQuery(s => objItem.Fill(s));
            return objItem;
        }

        public ListItemCollection GetItems(CamlQuery query)
        {
            return new ListItemCollection(this, query);
        }

        public ChangeCollection GetChanges(ChangeQuery query)
        {
            return new ChangeCollection(this, query);
        }
    }

    public class Field : ClientObject
    {
        internal Field(ClientRuntimeContext context, FieldData objData) : base(context)
        {
            InternalName = objData.InternalName;
            Title = objData.Title;
        }

        public string InternalName { get; private set; }
        public string Title { get; private set; }
    }

    public class FieldCollection : ClientObjectCollection<Field>
    {
        private readonly List objList;

        internal FieldCollection(List list) : base(list.Context)
        {
            objList = list;
        }

        // Adds a field from its schema XML: Name (internal name) and DisplayName (title).
        public Field AddFieldAsXml(string schemaXml, bool addToDefaultView, AddFieldOptions options)
        {
            XElement objXml = XElement.Parse(schemaXml);
            string strDisplay = (string)objXml.Attribute("DisplayName");
            string strName = (string)objXml.Attribute("Name") ?? (string)objXml.Attribute("StaticName") ?? strDisplay.Replace(" ", "_x0020_");
            FieldData objData = new FieldData { InternalName = strName, Title = strDisplay ?? strName };
            // addToDefaultView and options are ignored in this stub, unlike the client object
            // model, where addToDefaultView set to true also adds the new field to the list's
            // default view.
            objContext.AddQuery(s =>
            {
                ListData objListData = s.GetList(objList.strTitle);
                objListData.Fields.RemoveAll(f => f.InternalName == objData.InternalName);
                objListData.Fields.Add(objData);
            });
            return new Field(objContext, objData);
        }

        internal override void Fill(SiteSession objSession)
        {
            lstItems = objSession.GetList(objList.strTitle).Fields.Select(f => new Field(objContext, f)).ToList();
            base.Fill(objSession);
        }
    }
}
