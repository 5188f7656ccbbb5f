// Stand-in for a SharePoint administrator's site setup (not product code): makes a TimeCard site as an admin
// would, through the client calls: the site (its folder), the TimeCard feature, the lists "TimeCard Settings",
// "TimeCard Reports", "TimeCard Users" (one item per user) and one calendar "TimeCard_<user>" per user,
// with the columns the product reads (English titles, as the site's language 1033 names them).
using System;
using System.IO;

namespace Microsoft.SharePoint.Client
{
    public static class SiteSetup
    {
        public const string TimeCardFeatureId = "4bf15a08-01e2-463a-9ccd-72736dcdfc5a";

        // Sets up the site at strUrl for the given users (user names without domain); blnFeature false leaves the
        // feature off (a site that is not a TimeCard site). Returns the site's folder.
        public static string CreateTimeCardSite(string strUrl, bool blnFeature, params string[] arrUsers)
        {
            string strFolder = SiteSession.SiteFolder(strUrl);
            Directory.CreateDirectory(strFolder);
            ClientContext objContext = new ClientContext(strUrl);
            if (blnFeature)
                objContext.Web.Features.Add(new Guid(TimeCardFeatureId), true, FeatureDefinitionScope.Site);
            AddList(objContext, "TimeCard Settings", ListTemplateType.GenericList, "Value");
            AddList(objContext, "TimeCard Reports", ListTemplateType.GenericList, "User", "Value", "Report on behalf");
            List objUsers = AddList(objContext, "TimeCard Users", ListTemplateType.GenericList, "Department", "Rate");
            foreach (string strUser in arrUsers)
            {
                AddList(objContext, "TimeCard_" + strUser, ListTemplateType.Events, "Expenses", "Tags", "Posted");
                ListItem objItem = objUsers.AddItem(new ListItemCreationInformation());
                objItem["Title"] = strUser;
                objItem.Update();
            }
            objContext.ExecuteQuery();
            return strFolder;
        }

        private static List AddList(ClientContext objContext, string strTitle, ListTemplateType enType, params string[] arrFields)
        {
            List objList = objContext.Web.Lists.Add(new ListCreationInformation { Title = strTitle, TemplateType = (int)enType });
            foreach (string strField in arrFields)
                objList.Fields.AddFieldAsXml("<Field Type='Note' DisplayName='" + strField + "' Name='TC" + strField.Replace(" ", "") + "' />", true, AddFieldOptions.AddFieldInternalNameHint);
            return objList;
        }
    }
}
