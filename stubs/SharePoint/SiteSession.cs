// Stand-in for the SharePoint server side of the client object model (Microsoft.SharePoint.Client): the site store.
// A site is its folder under the root folder (it exists when the folder exists); web.json holds its language,
// features and users, and each list is <title>.json with its fields, items, next ID and change log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace Microsoft.SharePoint.Client
{
    internal sealed class UserData
    {
        public int Id;
        public string LoginName;
        public string Title;
    }

    internal sealed class WebData
    {
        public int Language = 1033;
        public List<string> Features = new List<string>();
        public List<UserData> Users = new List<UserData>();
    }

    internal sealed class FieldData
    {
        public string InternalName;
        public string Title;
    }

    internal sealed class ChangeData
    {
        public int No;
        public int ItemId;
        public int Type;
    }

    internal sealed class ListData
    {
        public string Id;
        public string Title;
        public int NextId = 1;
        public int ChangeNo;
        public List<FieldData> Fields = new List<FieldData>();
        public List<Dictionary<string, object>> Items = new List<Dictionary<string, object>>();
        public List<ChangeData> Changes = new List<ChangeData>();

        internal string TokenFor(int intNo)
        {
            return "1;3;" + Id + ";" + DateTime.UtcNow.Ticks + ";" + intNo;
        }

        internal void LogChange(int intItemId, ChangeType enType)
        {
            ChangeNo++;
            Changes.Add(new ChangeData { No = ChangeNo, ItemId = intItemId, Type = (int)enType });
        }

        internal Dictionary<string, object> FindItem(int intId)
        {
            return Items.FirstOrDefault(i => Convert.ToInt32(i["ID"]) == intId);
        }
    }

    internal sealed class SiteSession : IDisposable
    {
        private readonly ClientRuntimeContext objContext;
        private readonly string strFolder;
        private WebData objWeb;
        private readonly Dictionary<string, ListData> dicLists = new Dictionary<string, ListData>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> dicRead = new Dictionary<string, string>();
        private readonly JavaScriptSerializer objSer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };

        internal SiteSession(ClientRuntimeContext context)
        {
            objContext = context;
            strFolder = SiteFolder(context.Url);
            if (!Directory.Exists(strFolder))
                throw new WebException("The remote server returned an error: (404) Not Found.");
        }

        // Root folder setting: TC_SHAREPOINT_ROOT, else LocalApplicationData/SharePointSites; then host and path.
        internal static string SiteFolder(string strUrl)
        {
            string strRoot = Environment.GetEnvironmentVariable("TC_SHAREPOINT_ROOT");
            if (string.IsNullOrEmpty(strRoot))
                strRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SharePointSites");
            Uri objUri = new Uri(strUrl);
            string strPath = Path.Combine(strRoot, objUri.Host);
            foreach (string strPart in objUri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                strPath = Path.Combine(strPath, Uri.UnescapeDataString(strPart));
            return strPath;
        }

        internal ClientRuntimeContext Context
        {
            get { return objContext; }
        }

        internal WebData Web
        {
            get
            {
                if (objWeb == null)
                {
                    string strFile = Path.Combine(strFolder, "web.json");
                    objWeb = File.Exists(strFile) ? objSer.Deserialize<WebData>(Read(strFile)) : new WebData();
                }
                return objWeb;
            }
        }

        // The signed-in user, added to the site's users on first sign-in.
        internal UserData CurrentUser
        {
            get
            {
                string strLogin = objContext.GetLoginName();
                UserData objUser = Web.Users.FirstOrDefault(u => string.Equals(u.LoginName, strLogin, StringComparison.OrdinalIgnoreCase));
                if (objUser == null)
                {
                    objUser = new UserData { Id = Web.Users.Count == 0 ? 1 : Web.Users.Max(u => u.Id) + 1, LoginName = strLogin, Title = strLogin };
                    Web.Users.Add(objUser);
                }
                return objUser;
            }
        }

        private string ListFile(string strTitle)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                strTitle = strTitle.Replace(c, '_');
            return Path.Combine(strFolder, strTitle + ".json");
        }

        internal ListData FindList(string strTitle)
        {
            ListData objList;
            if (!dicLists.TryGetValue(strTitle, out objList))
            {
                string strFile = ListFile(strTitle);
                if (!File.Exists(strFile))
                    return null;
                objList = objSer.Deserialize<ListData>(Read(strFile));
                foreach (Dictionary<string, object> dicItem in objList.Items)
                    foreach (string strKey in dicItem.Keys.ToList())
                    {
                        Dictionary<string, object> dicValue = dicItem[strKey] as Dictionary<string, object>;
                        if (dicValue != null && dicValue.ContainsKey("LookupId"))
                            dicItem[strKey] = objSer.ConvertToType<FieldUserValue>(dicValue);
                    }
                dicLists[strTitle] = objList;
            }
            return objList;
        }

        internal ListData GetList(string strTitle)
        {
            ListData objList = FindList(strTitle);
            if (objList == null)
                throw new ServerException("List '" + strTitle + "' does not exist at site with URL '" + objContext.Url + "'.");
            return objList;
        }

        internal ListData AddList(ListCreationInformation objInfo)
        {
            if (FindList(objInfo.Title) != null)
                throw new ServerException("A list, survey, discussion board, or document library with the specified title already exists in this Web site.");
            ListData objList = new ListData { Id = Guid.NewGuid().ToString(), Title = objInfo.Title };
            // A new list gets only these six base fields, plus the calendar ones for Events; a
            // list made by SharePoint also has others, such as Attachments and ContentType.
            foreach (string strField in new[] { "ID", "Title", "Created", "Modified", "Author", "Editor" })
                objList.Fields.Add(new FieldData { InternalName = strField, Title = strField });
            if (objInfo.TemplateType == (int)ListTemplateType.Events)
                foreach (string strField in new[] { "Location", "EventDate", "EndDate", "Description", "fAllDayEvent", "fRecurrence", "EventType", "UID", "RecurrenceID", "RecurrenceData", "XMLTZone", "MasterSeriesItemID", "Duration", "FreeBusy" })
                    objList.Fields.Add(new FieldData { InternalName = strField, Title = strField });
            dicLists[objList.Title] = objList;
            return objList;
        }

        private string Read(string strFile)
        {
            string strText = File.ReadAllText(strFile, Encoding.UTF8);
            dicRead[strFile] = strText;
            return strText;
        }

        private void Write(string strFile, object objData)
        {
            string strText = objSer.Serialize(objData), strOld;
            if (!dicRead.TryGetValue(strFile, out strOld) || strOld != strText)
                File.WriteAllText(strFile, strText, Encoding.UTF8);
        }

        // Writes the web and the lists that this session changed (as the server commits each request).
        internal void Save()
        {
            if (objWeb != null)
                Write(Path.Combine(strFolder, "web.json"), objWeb);
            foreach (ListData objList in dicLists.Values)
                Write(ListFile(objList.Title), objList);
        }

        public void Dispose()
        {
        }
    }
}
