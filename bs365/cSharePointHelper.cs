// bs365 SharePoint helpers: sign-in, lists, items and CAML queries over a ClientContext, and the list change reader.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Security;
using Microsoft.SharePoint.Client;

namespace bs365
{
    /// <summary>
    /// Every method runs against the one ClientContext passed in, so credentials set by ConnectToSP
    /// apply to all later calls. Each method queues loads and then calls ExecuteQuery, so each call
    /// is at least one server round trip. When LogAndCheck returns false, a method returns false,
    /// null, 0 or an empty result without contacting the server. Errors go to cErrorHandling and
    /// produce the same kind of result.
    /// </summary>
    public class cSharePointHelper
    {
        private readonly ClientContext objContext;
        /// <summary>
        /// Cache behind CurrentSPUser. ConnectToSP sets it back to null so the user is read again
        /// under the new credentials.
        /// </summary>
        private User objCurrentUser;

        public cSharePointHelper(ClientContext context)
        {
            objContext = context;
        }

        /// <summary>The signed-in user (loaded on first use).</summary>
        public User CurrentSPUser
        {
            get
            {
                // The user is loaded once per instance, and later reads make no server call. The
                // property has no catch, so a failing ExecuteQuery throws to the caller; inside
                // ConnectToSP that exception is caught there.
                if (objCurrentUser == null)
                {
                    User objUser = objContext.Web.CurrentUser;
                    objContext.Load(objUser);
                    objContext.ExecuteQuery();
                    objCurrentUser = objUser;
                }
                return objCurrentUser;
            }
        }

        /// <summary>Signs in (online credentials for an online authentication or a mail address without domain, else network credentials) and reads the web.</summary>
        public bool ConnectToSP(string strUrl, string strUserName, string strPassword, string strDomain, string strAuthentication)
        {
            if (!cCommonFunctions.LogAndCheck("ConnectToSP", "bs365.cSharePointHelper", strUrl, strUserName))
                return false;
            try
            {
                // A null authentication counts as empty text. Lowercasing lets values such as
                // "Online" or "SharePoint Online" match.
                string strAuth = (strAuthentication ?? "").ToLowerInvariant();
                // Online credentials are used when the authentication text contains "online" or
                // "365", or when there is no domain and the user name contains '@'. For example,
                // an '@' name with authentication "Windows" and an empty domain gets online
                // credentials; the same name with a domain gets network credentials.
                if (!string.IsNullOrEmpty(strUserName) && (strAuth.Contains("online") || strAuth.Contains("365") || (string.IsNullOrEmpty(strDomain) && strUserName.Contains("@"))))
                {
                    // SharePointOnlineCredentials takes the password as a SecureString, so it is
                    // copied in character by character. A null password gives an empty
                    // SecureString.
                    SecureString objPassword = new SecureString();
                    foreach (char c in strPassword ?? "")
                        objPassword.AppendChar(c);
                    objContext.Credentials = new SharePointOnlineCredentials(strUserName, objPassword);
                }
                else if (!string.IsNullOrEmpty(strUserName))
                {
                    objContext.Credentials = new NetworkCredential(strUserName, strPassword, strDomain);
                }
                else
                {
                    // With no user name, the context signs in with the current Windows credentials
                    // of the process.
                    objContext.Credentials = CredentialCache.DefaultNetworkCredentials;
                }
                // Without this reset, the CurrentSPUser read below would return the user of an
                // earlier connection instead of checking the new sign-in.
                objCurrentUser = null;
                objContext.Load(objContext.Web);
                // Loading the web forces a round trip, so a refused sign-in throws here and the
                // method returns false.
                objContext.ExecuteQuery();
                // This is a second round trip, which loads the user through the property.
                return CurrentSPUser != null;
            }
            catch (Exception ex)
            {
                cErrorHandling objEH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return false;
        }

        /// <summary>The site's language (LCID).</summary>
        public int GetSharePointLanguage()
        {
            if (!cCommonFunctions.LogAndCheck("GetSharePointLanguage", "bs365.cSharePointHelper"))
                return 0;
            try
            {
                // The web is reloaded on every call to read its current Language.
                objContext.Load(objContext.Web);
                objContext.ExecuteQuery();
                // Web.Language is unsigned and is cast to int. The 0 returned on failure means
                // "the user's language" to clsMultiLang.subReadPhrases.
                return (int)objContext.Web.Language;
            }
            catch (Exception ex)
            {
                cErrorHandling objEH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return 0;
        }

        /// <summary>"DOMAIN\user" and "user@domain" give "user".</summary>
        public string RemoveDomainfromUserName(string strUserName)
        {
            if (string.IsNullOrEmpty(strUserName))
                return "";
            string strName = strUserName.Substring(strUserName.LastIndexOfAny(new[] { '\\', '|' }) + 1);
            int intAt = strName.IndexOf('@');
            // The check is intAt > 0 rather than >= 0, so a name that starts with '@' is returned
            // unchanged.
            return intAt > 0 ? strName.Substring(0, intAt) : strName;
        }

        /// <summary>The list with this title, loaded, or null when the site has none.</summary>
        public List GetList(string strListName)
        {
            if (!cCommonFunctions.LogAndCheck("GetList", "bs365.cSharePointHelper", strListName))
                return null;
            try
            {
                // GetByTitle does not contact the server. A missing title only fails at
                // ExecuteQuery, where it is caught and null is returned.
                List objList = objContext.Web.Lists.GetByTitle(strListName);
                objContext.Load(objList);
                objContext.ExecuteQuery();
                return objList;
            }
            catch (Exception ex)
            {
                cErrorHandling objEH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return null;
        }

        /// <summary>Field titles of the list mapped to their internal names.</summary>
        public Dictionary<string, string> GetInternalname(string strListName)
        {
            // The dictionary is created before the check, so callers always get a dictionary,
            // which is empty on refusal or error.
            Dictionary<string, string> dicNames = new Dictionary<string, string>();
            if (!cCommonFunctions.LogAndCheck("GetInternalname", "bs365.cSharePointHelper", strListName))
                return dicNames;
            try
            {
                FieldCollection colFields = objContext.Web.Lists.GetByTitle(strListName).Fields;
                objContext.Load(colFields);
                objContext.ExecuteQuery();
                foreach (Field objField in colFields)
                    dicNames[objField.Title] = objField.InternalName;
            }
            catch (Exception ex)
            {
                cErrorHandling objEH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return dicNames;
        }

        public ListItemCollection GetListItems(string strListName, string strQuery)
        {
            if (!cCommonFunctions.LogAndCheck("GetListItems", "bs365.cSharePointHelper", strListName))
                return null;
            // The list reference is not loaded here. A missing list only fails when the query runs
            // in the three-argument overload, which then returns null.
            return GetListItems(objContext.Web.Lists.GetByTitle(strListName), strQuery);
        }

        public ListItemCollection GetListItems(List objList, string strQuery)
        {
            // Null view fields means no ViewFields element is added to the query.
            return GetListItems(objList, strQuery, null);
        }

        /// <summary>Runs the CAML query (a View, a Query, or a bare Where; empty for all items) with the given view fields.</summary>
        public ListItemCollection GetListItems(List objList, string strQuery, List<string> lstViewFields)
        {
            if (!cCommonFunctions.LogAndCheck("GetListItems", "bs365.cSharePointHelper"))
                return null;
            try
            {
                // The wrapper depends on the leading tag after trimming. For example,
                // "<Where>…</Where>" becomes "<View><Query><Where>…</Where></Query></View>", a
                // "<Query>" text only gets a View around it, a full View is used as it is, and
                // empty text uses the all-items query.
                string strView = string.IsNullOrEmpty(strQuery) ? CamlQuery.CreateAllItemsQuery().ViewXml
                    : strQuery.TrimStart().StartsWith("<View") ? strQuery
                    : strQuery.TrimStart().StartsWith("<Query") ? "<View>" + strQuery + "</View>"
                    : "<View><Query>" + strQuery + "</Query></View>";
                if (lstViewFields != null && lstViewFields.Count > 0)
                {
                    string strFields = "<ViewFields>" + string.Concat(lstViewFields.Select(f => "<FieldRef Name='" + f + "' />")) + "</ViewFields>";
                    // The ViewFields element goes just before the last "</View>". A View with no
                    // closing tag makes LastIndexOf return -1 and Substring throw, which is caught
                    // and gives null.
                    strView = strView.Substring(0, strView.LastIndexOf("</View>")) + strFields + "</View>";
                }
                ListItemCollection colItems = objList.GetItems(new CamlQuery { ViewXml = strView });
                objContext.Load(colItems);
                objContext.ExecuteQuery();
                return colItems;
            }
            catch (Exception ex)
            {
                cErrorHandling objEH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return null;
        }

        public ListItem GetItemById(List objList, int intID)
        {
            // With this overload, a failed lookup is always reported.
            return GetItemById(objList, intID, false);
        }

        /// <summary>The loaded item, or null when it does not exist (logged unless blnNoLog).</summary>
        public ListItem GetItemById(List objList, int intID, bool blnNoLog)
        {
            if (!cCommonFunctions.LogAndCheck("GetItemById", "bs365.cSharePointHelper", intID.ToString()))
                return null;
            try
            {
                ListItem objItem = objList.GetItemById(intID);
                objContext.Load(objItem);
                objContext.ExecuteQuery();
                return objItem;
            }
            catch (Exception ex)
            {
                // blnNoLog lets a caller check for an item that may not exist without an error
                // report. The result is null either way.
                if (!blnNoLog)
                {
                    cErrorHandling objEH = new cErrorHandling(new StackTrace(1, true), ex, false);
                }
            }
            return null;
        }

        /// <summary>Writes the value into the item with this title, adding the item when there is none.</summary>
        public bool SaveitembyTitle(string strListName, string strTitle, string strFieldName, object objValue)
        {
            if (!cCommonFunctions.LogAndCheck("SaveitembyTitle", "bs365.cSharePointHelper", strListName, strTitle))
                return false;
            try
            {
                List objList = objContext.Web.Lists.GetByTitle(strListName);
                // The title is XML-escaped so that '<', '&' or quotes in it keep the CAML valid.
                // RowLimit 1 means that when several items share the title, only the first one
                // found is updated.
                ListItemCollection colItems = GetListItems(objList, "<View><Query><Where><Eq><FieldRef Name='Title' /><Value Type='Text'>" + System.Security.SecurityElement.Escape(strTitle) + "</Value></Eq></Where></Query><RowLimit>1</RowLimit></View>");
                // A null result from a failed query counts as "no item", so a new item is added.
                ListItem objItem = colItems != null && colItems.Count > 0 ? colItems[0] : objList.AddItem(new ListItemCreationInformation());
                objItem["Title"] = strTitle;
                // This runs after Title is set, so when strFieldName is "Title", objValue replaces
                // the title.
                objItem[strFieldName] = objValue;
                objItem.Update();
                // A single round trip saves both values, whether the item is new or existing.
                objContext.ExecuteQuery();
                return true;
            }
            catch (Exception ex)
            {
                cErrorHandling objEH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return false;
        }

        public bool DeleteSPItem(string strListName, int intID)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteSPItem", "bs365.cSharePointHelper", strListName, intID.ToString()))
                return false;
            try
            {
                // The whole chain is only queued. A missing list or item throws at ExecuteQuery,
                // which is caught and gives false.
                objContext.Web.Lists.GetByTitle(strListName).GetItemById(intID).DeleteObject();
                objContext.ExecuteQuery();
                return true;
            }
            catch (Exception ex)
            {
                cErrorHandling objEH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return false;
        }
    }

    /// <summary>
    /// One entry of the dictionary from GetChangedItemDic: the item ID and the net change kept for
    /// it.
    /// </summary>
    public class cSharePointChangeItem
    {
        public enum SharePointAction
        {
            ActionAdd,
            ActionUpdate,
            ActionDeleteObject
        }

        public SharePointAction ActionType { get; set; }
        public int ItemID { get; set; }
    }

    /// <summary>
    /// Holds no state. It works on the context and list the caller passes in.
    /// </summary>
    public class cSyncSP
    {
        /// <summary>
        /// Item changes of the list after the start token (all when empty), the last per item, keyed by item ID.
        /// newToken is the list's current token; when the token can't be read (e.g. the list was made anew) it is the start token.
        /// </summary>
        public Dictionary<int, cSharePointChangeItem> GetChangedItemDic(ClientContext context, List objList, string strStartToken, out string strNewToken)
        {
            // The output is set first, so an early return or an error gives back the caller's own
            // token, and the next call reads the same range again.
            strNewToken = strStartToken;
            Dictionary<int, cSharePointChangeItem> dicItems = new Dictionary<int, cSharePointChangeItem>();
            if (!cCommonFunctions.LogAndCheck("GetChangedItemDic", "bs365.cSyncSP", strStartToken))
                return dicItems;
            try
            {
                // The two false arguments start with every flag off. The next line turns on only
                // item adds, updates and deletes.
                ChangeQuery objQuery = new ChangeQuery(false, false);
                objQuery.Item = objQuery.Add = objQuery.Update = objQuery.DeleteObject = true;
                // With an empty token, no start is set and the query is not limited to changes
                // after any token.
                if (!string.IsNullOrEmpty(strStartToken))
                    objQuery.ChangeTokenStart = new ChangeToken { StringValue = strStartToken };
                ChangeCollection colChanges = objList.GetChanges(objQuery);
                // The list is loaded in the same batch as the changes, so its CurrentChangeToken
                // can be read after the loop.
                context.Load(objList);
                context.Load(colChanges);
                context.ExecuteQuery();
                foreach (Change objChange in colChanges)
                {
                    // Changes that are not item changes are skipped.
                    ChangeItem objItem = objChange as ChangeItem;
                    if (objItem == null)
                        continue;
                    cSharePointChangeItem objOld;
                    // DeleteObject maps to delete and Add maps to add. Every other change type
                    // counts as an update.
                    cSharePointChangeItem.SharePointAction enAction = objItem.ChangeType == ChangeType.DeleteObject ? cSharePointChangeItem.SharePointAction.ActionDeleteObject
                        : objItem.ChangeType == ChangeType.Add ? cSharePointChangeItem.SharePointAction.ActionAdd : cSharePointChangeItem.SharePointAction.ActionUpdate;
                    // An item added and then changed since the token is still an addition.
                    if (enAction == cSharePointChangeItem.SharePointAction.ActionUpdate && dicItems.TryGetValue(objItem.ItemId, out objOld) && objOld.ActionType == cSharePointChangeItem.SharePointAction.ActionAdd)
                        continue;
                    // A later change replaces an earlier one for the same item. For example, Add
                    // then Update then Update keeps ActionAdd, while Add then DeleteObject ends as
                    // ActionDeleteObject.
                    dicItems[objItem.ItemId] = new cSharePointChangeItem { ActionType = enAction, ItemID = objItem.ItemId };
                }
                // This line is only reached when the query succeeded, so the new token always
                // belongs to the dictionary that is returned.
                strNewToken = objList.CurrentChangeToken.StringValue;
            }
            catch (Exception ex)
            {
                cErrorHandling objEH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return dicItems;
        }
    }
}
