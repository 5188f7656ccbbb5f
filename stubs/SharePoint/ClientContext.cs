// Stand-in for the SharePoint client object model (Microsoft.SharePoint.Client): the client context, the
// client object base classes, credentials, queries and exceptions. A SharePoint server can't be had: a site
// URL maps to a folder under the root folder setting (environment variable TC_SHAREPOINT_ROOT, default
// LocalApplicationData/SharePointSites), its lists and items are JSON files, and ExecuteQuery runs the
// queued loads, writes and queries against them in order. Sign-in is a plain stand-in: the user name given
// in the credentials is the current user (no password check).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net;
using System.Security;

namespace Microsoft.SharePoint.Client
{
    public class ClientRuntimeContext
    {
        private List<Action<SiteSession>> lstQueue = new List<Action<SiteSession>>();

        public ClientRuntimeContext(string webFullUrl)
        {
            Uri objUri;
            if (webFullUrl == null)
                throw new ArgumentNullException("webFullUrl");
            if (!Uri.TryCreate(webFullUrl, UriKind.Absolute, out objUri) || (objUri.Scheme != Uri.UriSchemeHttp && objUri.Scheme != Uri.UriSchemeHttps))
                throw new ArgumentException("Invalid URL: " + webFullUrl + ".", "webFullUrl");
            Url = webFullUrl;
        }

        public string Url { get; private set; }
        public ICredentials Credentials { get; set; }

        public void Load<T>(T clientObject, params Expression<Func<T, object>>[] retrievals) where T : ClientObject
        {
            // Retrievals name properties to fetch; the stand-in always fetches the whole object.
            if (clientObject == null)
                throw new ArgumentNullException("clientObject");
            T objTarget = clientObject;
            AddQuery(s => objTarget.Fill(s));
        }

        public virtual void ExecuteQuery()
        {
            List<Action<SiteSession>> lstRun = lstQueue;
            lstQueue = new List<Action<SiteSession>>();
            if (lstRun.Count == 0)
                return;
            using (SiteSession objSession = new SiteSession(this))
            {
                try
                {
                    foreach (Action<SiteSession> objAction in lstRun)
                        objAction(objSession);
                }
                finally
                {
                    // As on a server, the steps before a failing one stay done.
                    objSession.Save();
                }
            }
        }

        internal void AddQuery(Action<SiteSession> objAction)
        {
            lstQueue.Add(objAction);
        }

        // Login name of the signed-in user: the credentials' user name (domain\user where a domain is given),
        // else the Windows user.
        internal string GetLoginName()
        {
            SharePointOnlineCredentials objOnline = Credentials as SharePointOnlineCredentials;
            if (objOnline != null)
                return objOnline.UserName;
            NetworkCredential objNet = Credentials == null ? null : Credentials.GetCredential(new Uri(Url), "NTLM");
            if (objNet != null && !string.IsNullOrEmpty(objNet.UserName))
                return string.IsNullOrEmpty(objNet.Domain) ? objNet.UserName : objNet.Domain + "\\" + objNet.UserName;
            return Environment.UserDomainName + "\\" + Environment.UserName;
        }
    }

    public class ClientContext : ClientRuntimeContext
    {
        private Web objWeb;

        public ClientContext(string webFullUrl) : base(webFullUrl)
        {
        }

        public Web Web
        {
            get
            {
                if (objWeb == null)
                    objWeb = new Web(this);
                return objWeb;
            }
        }
    }

    public class ClientObject
    {
        internal readonly ClientRuntimeContext objContext;
        internal bool blnLoaded;

        internal ClientObject(ClientRuntimeContext context)
        {
            objContext = context;
        }

        public ClientRuntimeContext Context
        {
            get { return objContext; }
        }

        public void RefreshLoad()
        {
            if (blnLoaded)
                objContext.AddQuery(s => Fill(s));
        }

        internal virtual void Fill(SiteSession objSession)
        {
            blnLoaded = true;
        }

        internal void CheckLoaded()
        {
            if (!blnLoaded)
                throw new PropertyOrFieldNotInitializedException();
        }
    }

    public class ClientObjectCollection<T> : ClientObject, IEnumerable<T>
    {
        internal List<T> lstItems = new List<T>();

        internal ClientObjectCollection(ClientRuntimeContext context) : base(context)
        {
        }

        public int Count
        {
            get
            {
                CheckCollection();
                return lstItems.Count;
            }
        }

        public T this[int index]
        {
            get
            {
                CheckCollection();
                return lstItems[index];
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            CheckCollection();
            return lstItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void CheckCollection()
        {
            if (!blnLoaded)
                throw new CollectionNotInitializedException();
        }
    }

    public sealed class SharePointOnlineCredentials : ICredentials
    {
        private readonly SecureString objPassword;

        public SharePointOnlineCredentials(string username, SecureString password)
        {
            if (string.IsNullOrEmpty(username))
                throw new ArgumentNullException("username");
            if (password == null)
                throw new ArgumentNullException("password");
            UserName = username;
            objPassword = password;
        }

        public string UserName { get; private set; }

        public NetworkCredential GetCredential(Uri uri, string authType)
        {
            return new NetworkCredential(UserName, objPassword);
        }
    }

    public class CamlQuery
    {
        public string ViewXml { get; set; }

        public static CamlQuery CreateAllItemsQuery()
        {
            return new CamlQuery { ViewXml = "<View Scope=\"RecursiveAll\">\r\n    <Query>\r\n    </Query>\r\n</View>" };
        }
    }

    /// <summary>
    /// Has no members here; the library's ListItemCreationInformation has properties such as
    /// FolderUrl, LeafName and UnderlyingObjectType.
    /// </summary>
    public sealed class ListItemCreationInformation
    {
    }

    /// <summary>
    /// Only Title and TemplateType are kept; the library's ListCreationInformation also has Url,
    /// Description, QuickLaunchOption and more.
    /// </summary>
    public sealed class ListCreationInformation
    {
        public string Title { get; set; }
        public int TemplateType { get; set; }
    }

    /// <summary>
    /// Only two list templates are defined in this stub; the library's ListTemplateType has many
    /// more, such as DocumentLibrary (101).
    /// </summary>
    public enum ListTemplateType
    {
        GenericList = 100,
        Events = 106
    }

    [Flags]
    public enum AddFieldOptions
    {
        DefaultValue = 0,
        AddToDefaultContentType = 1,
        AddToNoContentType = 2,
        AddToAllContentTypes = 4,
        AddFieldInternalNameHint = 8,
        AddFieldToDefaultView = 16,
        AddFieldCheckDisplayName = 32
    }

    public enum FeatureDefinitionScope
    {
        None = 0,
        Farm = 1,
        Site = 2,
        Web = 3
    }

    /// <summary>
    /// Carries only a message in this stub; the library's ServerException also exposes server
    /// details such as ServerErrorCode and ServerErrorTypeName.
    /// </summary>
    public class ServerException : Exception
    {
        public ServerException(string message) : base(message)
        {
        }
    }

    public sealed class PropertyOrFieldNotInitializedException : InvalidOperationException
    {
        public PropertyOrFieldNotInitializedException()
            : base("The property or field has not been initialized. It has not been requested or the request has not been executed. It may need to be explicitly requested.")
        {
        }
    }

    public sealed class CollectionNotInitializedException : InvalidOperationException
    {
        public CollectionNotInitializedException()
            : base("The collection has not been initialized. It has not been requested or the request has not been executed. It may need to be explicitly requested.")
        {
        }
    }
}
