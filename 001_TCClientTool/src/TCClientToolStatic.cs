/*
 * Fills Outlook appointments with TC tags and hands them to a separate sync process.
 * AddDefaultTags first tries AddDefaultTagsUsingEmailDomain, which maps the sender or recipients
 * of a selected mail whose subject matches the appointment to tags. Failing that, it falls back to
 * the default tags in the personal settings. Either path writes the tags into Categories and can
 * then call WriteSubject and AddTagsinAPPBody, which embeds a "[TC1:...||TC1]" block in the body
 * that RemoveTagFromBody can strip again. AddEditAddtoSP turns an appointment into a
 * cTCAppointment and routes it through SPSynchCommand, which starts TCSPSynch.exe if needed and
 * queues the request in the shared SyncCallQueue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AddinExpress.Outlook;
using bs365;
using Microsoft.Office.Interop.Outlook;
using OutlookNS = Microsoft.Office.Interop.Outlook;
using System.Diagnostics;
using TCCommonCode;
using System.Windows.Forms;
using System.Collections; 

namespace TCClientTool
{
    /// <summary>
    /// Static helpers with no instance state; all shared data lives in the static fields below and
    /// in TCStatic.objPersonalSettings.
    /// </summary>
    internal class TCClientToolStatic
    {
        /// <summary>
        /// Opening delimiter of the tag block kept in an appointment body; it is five characters
        /// long, which is why body searches for the end tag start at index + 5.
        /// </summary>
        private const string SmartStartTag = "[TC1:";
        /// <summary>
        /// Closing delimiter of the body tag block, six characters long; a full block looks like
        /// "[TC1:Client=Acme||Task=Design||TC1]", with pairs separated by "||".
        /// </summary>
        private const string SmartEndTag = "||TC1]";
        public static bool blnDeleteAppatCancel = false;
        
        /// <summary>
        /// Holds pending sync requests in arrival order. It has no initializer, so it is null until
        /// other code assigns it, and SPSynchCommand will fail on Count before then.
        /// </summary>
        public static Queue<cSPSynchPro> SyncCallQueue;
        /// <summary>
        /// This function add default TC tags to appointment automatically
        /// </summary>
        /// <param name="objItem">Outlook Appointment object</param>
        /// <returns>True if tags are added</returns>
        public static bool AddDefaultTags(OutlookNS._AppointmentItem objItem)
        {
            // When the log-and-check gate refuses, nothing is tagged and false is returned.
            if (!cCommonFunctions.LogAndCheck("AddDefaultTags", "TCClintTool.TCClintToolStatic")) return false;
            try
            {
                cMarking objMarking;
                string Categories;
                bool AddMarkingDone = false;
                _AppointmentItem objthisAPP = null;
                // Domain-based tagging wins when it is enabled and succeeds. If it fails, the code
                // still falls through to the plain defaults below.
                if (TCStatic.objPersonalSettings.EnableEmalDomainSet)
                {
                    if (AddDefaultTagsUsingEmailDomain(objItem))
                    {
                        return true;
                    }
                }
                // Both settings must be non-zero for defaults to apply; either being 0 leaves the
                // appointment untouched and returns false.
                if ((!(TCStatic.objPersonalSettings.MarkNewAppDefTag == 0)) && (!(TCStatic.objPersonalSettings.EnableDefaultValue == 0)))
                {
                    objMarking = new cMarking();
                    // An item with this message class whose Parent is an appointment is tagged
                    // through that parent, so categories land on the parent appointment rather
                    // than on the item passed in.
                    if (objItem.MessageClass == "IPM.OLE.CLASS.{00061055-0000-0000-C000-000000000046}" &&
                        objItem.Parent is _AppointmentItem)
                    {
                        objthisAPP = objItem.Parent as _AppointmentItem;
                    }
                    else
                    {
                        objthisAPP = objItem;
                    }
                    Categories = objthisAPP.Categories;
                    // Defaults are applied only when the appointment has no categories yet, so
                    // existing tags are never overwritten.
                    if (string.IsNullOrEmpty(Categories))
                    {
                        if (!string.IsNullOrEmpty(TCStatic.objPersonalSettings.DefaultValueTag1))
                        {
                            // Each default is written only if a matching tag collection exists.
                            // For example, with two collections configured, DefaultValueTag3 is
                            // ignored even when it is set.
                            if (TCStatic.objPersonalSettings.TagCollections.Count > 0)
                                objMarking.colMarkings[0] = TCStatic.objPersonalSettings.DefaultValueTag1;
                        }
                        if (!string.IsNullOrEmpty(TCStatic.objPersonalSettings.DefaultValueTag2))
                        {
                            if (TCStatic.objPersonalSettings.TagCollections.Count > 1)
                                objMarking.colMarkings[1] = TCStatic.objPersonalSettings.DefaultValueTag2;
                        }
                        if (!string.IsNullOrEmpty(TCStatic.objPersonalSettings.DefaultValueTag3))
                        {
                            if (TCStatic.objPersonalSettings.TagCollections.Count > 2)
                                objMarking.colMarkings[2] = TCStatic.objPersonalSettings.DefaultValueTag3;
                        }
                        // MarkingCategories builds the category string from colMarkings. Slots
                        // left unset keep whatever cMarking initialised them to.
                        objthisAPP.Categories = objMarking.MarkingCategories();
                        if (TCStatic.objPersonalSettings.WriteSubject)
                        {
                            // WriteSubject reads the Categories just assigned, so it has to run
                            // after the line above.
                            WriteSubject(objthisAPP, ref objMarking);
                        }
                        if (TCStatic.objPersonalSettings.AddMetaInAPPBody)
                        {
                            // Passing false means the body is updated but the appointment is not
                            // saved here; the caller is responsible for saving.
                            AddTagsinAPPBody(objthisAPP, objthisAPP.Categories, false);
                        }
                        AddMarkingDone = true;
                    }
                }
                return AddMarkingDone;
            }
            catch (System.Exception objExp)
            {
                // Errors are handed to cErrorHandling and reported as false, so callers cannot
                // tell a failure apart from "nothing tagged".
                cErrorHandling objErrHandling = new cErrorHandling(new StackTrace(1, true), objExp, false);
                return false;
            }
        }

        /// <summary>
        /// This function add default TC tags to appointment automatically based in domain set list
        /// </summary>
        /// <param name="objItem">Outlook Appointment object</param>
        /// <returns>True if tags are added</returns>
        public static bool AddDefaultTagsUsingEmailDomain(OutlookNS._AppointmentItem objItem)
        {
            if (!cCommonFunctions.LogAndCheck("AddDefaultTagsUsingEmailDomain", "TCClintTool.TCClintToolStatic")) return false;
            try
            {
                bool blnTagAdded = false;
                dynamic objCurrItem = null;
                string Email = "";
                string strCategory;
                cMarking objMar;
                OutlookNS.MAPIFolder objCalFolder = null;
                OutlookNS.MAPIFolder objDestFolder = null;
                cRedemption objRedem;
                cUser objSenderUser;
                cEmailsMapping objEmailFound;
                string[] arremails;
                _AppointmentItem objthisAPP = null;
                // The same parent substitution as in AddDefaultTags, so the subject comparison and
                // the tagging both use the parent appointment.
                if (objItem.MessageClass == "IPM.OLE.CLASS.{00061055-0000-0000-C000-000000000046}" &&
                objItem.Parent is _AppointmentItem)
                {
                    objthisAPP = objItem.Parent as _AppointmentItem;
                }
                else
                {
                    objthisAPP = objItem;
                }
                string Subject = objthisAPP.Subject;
                if (Subject == null) Subject = "";
                // The subject is trimmed so it can be compared with a mail subject; a null subject
                // is treated as empty.
                Subject = Subject.Trim();
                strCategory = objthisAPP.Categories;
                objMar = new cMarking();
                // The default calendar folder is fetched only so that its EntryID can be compared
                // with the folder the source mail was found in.
                objCalFolder = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar) as OutlookNS.MAPIFolder;
                try
                {
                    // Selection is 1-based in Outlook. An empty selection or a missing explorer
                    // throws, and the empty catch leaves objCurrItem null.
                    objCurrItem = cCommonFunctions.OutlookApp.ActiveExplorer().Selection[1];
                }
                catch { }
                if (objCurrItem != null)
                {
                    objDestFolder = cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder;
                    // The active explorer's selection is kept only when it is a mail or post item.
                    // Anything else is released, and the search moves on to all explorers.
                    if (!(objCurrItem is OutlookNS._MailItem) && !(objCurrItem is OutlookNS._PostItem))
                    {
                        if (System.Runtime.InteropServices.Marshal.IsComObject(objCurrItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objCurrItem);
                        objCurrItem = null;
                    }
                }
                if (objCurrItem == null)
                {
                    // Walks every open explorer and takes the first whose first selected item is a
                    // mail or post with the same trimmed subject as the appointment. Each
                    // non-matching item is released as it is passed over.
                    foreach (_Explorer exp in cCommonFunctions.OutlookApp.Explorers)
                    {
                        if (exp.Selection.Count > 0)
                        {
                            objCurrItem = exp.Selection[1];
                            if (objCurrItem != null)
                            {
                                string MailSubject = objCurrItem.Subject;
                                if (MailSubject == null)
                                    MailSubject = "";
                                MailSubject = MailSubject.Trim();
                                
                                if ((objCurrItem is OutlookNS._MailItem || objCurrItem is OutlookNS._PostItem) && MailSubject == Subject)
                                {
                                    // Before the matching explorer's folder is taken, any folder
                                    // held from the active explorer is released, so only one
                                    // folder reference is kept.
                                    if (objDestFolder != null && System.Runtime.InteropServices.Marshal.IsComObject(objDestFolder)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objDestFolder);
                                    objDestFolder = exp.CurrentFolder;
                                    break;
                                }
                                else
                                {
                                    if (System.Runtime.InteropServices.Marshal.IsComObject(objCurrItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objCurrItem);
                                    objCurrItem = null;
                                }
                            }
                        }
                        // Each explorer from the enumeration is released whether it matched or
                        // not. The break above skips this release for the matching explorer.
                        if (System.Runtime.InteropServices.Marshal.IsComObject(exp)) System.Runtime.InteropServices.Marshal.ReleaseComObject(exp);
                    }
                }
                // No usable source mail was found. Both folder references are released and false
                // is returned, which lets AddDefaultTags fall back to the plain defaults.
                if (objCurrItem == null)
                {
                    if (objCalFolder != null && System.Runtime.InteropServices.Marshal.IsComObject(objCalFolder)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objCalFolder);
                    if (objDestFolder != null && System.Runtime.InteropServices.Marshal.IsComObject(objDestFolder)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objDestFolder);
                    return false;
                }
                objRedem = new cRedemption();
                // The Redemption safe item is used to read Recipients and Sender, and the code
                // below goes through it rather than through the Outlook item.
                dynamic objSafeItem = objRedem.GetSafeItem(objCurrItem);
                objSenderUser = null;
                // Equal EntryIDs mean the mail was found in the calendar folder. In that case
                // every recipient's address is collected; otherwise only the sender's address is
                // used.
                if (objDestFolder.EntryID == objCalFolder.EntryID)
                {
                    if (objSafeItem.Recipients != null)
                    {
                        foreach (Redemption.SafeRecipient objRecip1 in objSafeItem.Recipients)
                        {
                            if (objRecip1 != null)
                            {
                                objSenderUser = objRedem.GetOutlookUserDetails(objRecip1.AddressEntry);
                                if (objSenderUser != null)
                                {
                                    if (!string.IsNullOrEmpty(objSenderUser.Email))
                                    {
                                        if (!string.IsNullOrEmpty(Email))
                                        {
                                            Email = Email + ";" + objSenderUser.Email;
                                        }
                                        else
                                        {
                                            Email = objSenderUser.Email;
                                        }
                                    }
                                }
                                if (System.Runtime.InteropServices.Marshal.IsComObject(objRecip1)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objRecip1);
                            }
                        }
                    }
                }
                else
                {
                    if (objSafeItem.Sender != null)
                    {
                        objSenderUser = objRedem.GetOutlookUserDetails(objSafeItem.Sender);
                        if (objSenderUser != null)
                        {
                            Email = objSenderUser.Email;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(Email))
                {
                    string MailSubject = objCurrItem.Subject;
                    if (MailSubject == null)
                        MailSubject = "";
                    MailSubject = MailSubject.Trim();

                    // The subject match is checked again here because an item taken from the
                    // active explorer was never compared with the appointment subject.
                    if ((objCurrItem is OutlookNS._MailItem || objCurrItem is OutlookNS._PostItem) && MailSubject == Subject)
                    {
                        // Keys are looked up in lower case, so the settings list must hold
                        // lower-case addresses and domains for them to match.
                        Email = Email.ToLower();
                        if (!(Email.IndexOf(";") < 0))
                        {
                            arremails = Email.Split(";".ToCharArray());
                            Email = "";
                            foreach (string strEmail in arremails)
                            {
                                if (!string.IsNullOrEmpty(strEmail))
                                {
                                    if (!TCStatic.objPersonalSettings.EmailsList.DicList.ContainsKey(strEmail))
                                    {
                                        if (TCStatic.objPersonalSettings.EmailsList.DicList.ContainsKey(cCommonFunctions.getDomainfromEmail(strEmail)))
                                        {
                                            Email = cCommonFunctions.getDomainfromEmail(strEmail);
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        Email = strEmail;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A single address that is not a key is replaced by its domain, so a
                            // listing for "x.com" covers every sender at x.com.
                            if (!TCStatic.objPersonalSettings.EmailsList.DicList.ContainsKey(Email))
                            {
                                Email = cCommonFunctions.getDomainfromEmail(Email);
                            }
                        }
                        if (!TCStatic.objPersonalSettings.EmailsList.DicList.ContainsKey(Email))
                        {
                            // As a last try, single and double quotes are stripped before the
                            // final lookup.
                            Email = Email.Replace("'", "").Replace('"'.ToString(), "");
                        }
                        if (TCStatic.objPersonalSettings.EmailsList.DicList.ContainsKey(Email))
                        {
                            objEmailFound = TCStatic.objPersonalSettings.EmailsList.DicList[Email];
                            if (TCStatic.objPersonalSettings.TagCollections.Count > 0)
                            {
                                // The mapping's Tag1..Tag3 overwrite slots 0..2, limited to the
                                // tag collections that exist. Unlike AddDefaultTags, existing
                                // categories are replaced here.
                                objMar.colMarkings[0] = objEmailFound.Tag1;
                            }
                            if (TCStatic.objPersonalSettings.TagCollections.Count > 1)
                            {
                                objMar.colMarkings[1] = objEmailFound.Tag2;
                            }
                            if (TCStatic.objPersonalSettings.TagCollections.Count > 2)
                            {
                                objMar.colMarkings[2] = objEmailFound.Tag3;
                            }
                            // Subject and body are updated the same way as in AddDefaultTags,
                            // again without saving the appointment.
                            objthisAPP.Categories = objMar.MarkingCategories();
                            if (TCStatic.objPersonalSettings.WriteSubject)
                            {
                                WriteSubject(objthisAPP, ref objMar);
                            }
                            if (TCStatic.objPersonalSettings.AddMetaInAPPBody)
                            {
                                AddTagsinAPPBody(objthisAPP, objthisAPP.Categories, false);
                            }
                            blnTagAdded = true;
                        }
                    }
                }
                // Each reference taken in this method is released once at the end. This path is
                // skipped when an exception goes to the catch below.
                if (objCurrItem != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(objCurrItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objCurrItem);
                    objCurrItem = null;
                }
                if (objCalFolder != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(objCalFolder)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objCalFolder);
                    objCalFolder = null;
                }
                if (objSafeItem != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(objSafeItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objSafeItem);
                    objSafeItem = null;
                }
                if (objDestFolder != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(objDestFolder)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objDestFolder);
                    objDestFolder = null;
                }
                return blnTagAdded;
            }
            catch (System.Exception objExp)
            {
                cErrorHandling objErrHandling = new cErrorHandling(new StackTrace(1, true), objExp, false);
                return false;
            }
        }

        /// <summary>
        /// This function write tags in subject of appointment when marking is done first time
        /// </summary>
        /// <param name="ouiCurrItem">Outlook appointment Object</param>
        public static void WriteSubject(_AppointmentItem ouiCurrItem, ref cMarking objMarking)
        {
            // Rewrites the subject as "<categories>::<rest>". Categories must already be set on
            // the appointment, because they are read from it rather than from objMarking.
            if (!cCommonFunctions.LogAndCheck("WriteSubject", "TCClintTool.TCClintToolStatic")) return;
            try
            {
                if (ouiCurrItem == null)
                {
                    return;
                }

                // With an empty subject, the subject simply becomes the category string.
                if (string.IsNullOrEmpty(ouiCurrItem.Subject))
                {
                    ouiCurrItem.Subject = ouiCurrItem.Categories;
                }
                else
                {
                    // Regex.Split on "::" separates an earlier tag prefix from the text. For
                    // "ProjA,Design::Kickoff" this gives ["ProjA,Design", "Kickoff"].
                    string[] arrsubject = Regex.Split(ouiCurrItem.Subject, "::");
                    if (arrsubject.Length > 1)
                    {
                        // The prefix is replaced only when it parses as tag data. A subject such
                        // as "Note::Kickoff" whose first part is not tag data is left unchanged,
                        // and with three or more parts only the second part is kept.
                        if (IsTimeCardData(arrsubject[0]))
                        {
                            ouiCurrItem.Subject = ouiCurrItem.Categories + "::" + arrsubject[1];
                        }
                    }
                    else
                    {
                        // With no "::" present, a subject made up only of tag names is replaced by
                        // the categories. Any other subject is kept and gets the categories
                        // prefixed, so "Kickoff" becomes "ProjA,Design::Kickoff".
                        if (IsTimeCardData(ouiCurrItem.Subject))
                        {
                            ouiCurrItem.Subject = ouiCurrItem.Categories;
                        }
                        else
                        {
                            ouiCurrItem.Subject = ouiCurrItem.Categories + "::" + ouiCurrItem.Subject;
                        }
                    }
                }
            }
            catch (System.Exception objExp)
            {
                cErrorHandling objErrHandling = new cErrorHandling(new StackTrace(1, true), objExp, false);
            }
        }

        /// <summary>
        /// This function check Subject is TimeCard 2.0 Subject
        /// </summary>
        /// <param name="strRest">Subject need to be checked</param>
        /// <returns>True if subject is timecard</returns>
        private static bool IsTimeCardData(string strRest)
        {
            // Treats a string as tag data when it has at most three parts and any part names a
            // known tag.
            if (!cCommonFunctions.LogAndCheck("IsTimeCardData", "TCClintTool.TCClintToolStatic")) return false;
            try
            {
                bool IstimeCardData = false;
                string[] arrdata;
                int i;
                int lenghtcount = 1;

            	// The separator comes from the local list separator, and the split uses each of
            	// its characters. For ",", "ProjA, Design" splits into "ProjA" and " Design".
            	string locallistSep = cCommonFunctions.GetLocalListSaprator();
                if (strRest.IndexOf(locallistSep) < 0)
                {
                    arrdata = new string[1];
                    arrdata[0] = strRest;
                }
                else
                {
                    arrdata = strRest.Split(locallistSep.ToCharArray());    
                    lenghtcount = arrdata.Length;
                }

                // More than three parts can never be tag data, because at most three tag slots are
                // used elsewhere.
                if (lenghtcount > 3)
                {
                    IstimeCardData = false;
                }
                else
                {
                    for (i = 0; i <= (lenghtcount - 1); i++)
                    {
                        foreach (cTagList objTagList in TCStatic.objPersonalSettings.TagCollections)
                        {
                            if (i <= lenghtcount)
                            {
                                if (!string.IsNullOrEmpty(objTagList.Caption))
                                {
                                    foreach (cTag objTag in objTagList.Tags)
                                    {
                                        // Matching ignores case and surrounding spaces. A match
                                        // against any tag of any collection with a non-empty
                                        // caption returns true at once, whatever its position.
                                        if (arrdata[i].ToLower().Trim() == objTag.Name.ToLower().Trim())
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return IstimeCardData;
            }
            catch (System.Exception objExp)
            {
                cErrorHandling objErrHandling = new cErrorHandling(new StackTrace(1, true), objExp, false);
                return false;
            }
        }

        /// <summary>
        /// This function add Tags in appointment body if active tags are added 
        /// </summary>
        /// <param name="ObjAppt">Appointment Object</param>
        /// <param name="Categories">Tags need to be adde in body</param>
        /// <param name="SaveId">bool true if need to save appointment</param>
        public static void AddTagsinAPPBody(_AppointmentItem ObjAppt, string Categories, bool SaveId)
        {
            SecurityManager objSecurity = null;
            // Replaces an existing tag block in the body, or appends a new one after 21 line
            // breaks, and saves only when SaveId is true.
            if (!cCommonFunctions.LogAndCheck("GAddTagsinAPPBody", "TCClintTool.TCClintToolStatic")) return;
            try
            {
                try
                {
                    // Outlook object-model security warnings are turned off while Body is read and
                    // written. Failure to set this up is ignored, and the object is released in
                    // finally.
                    cCommonFunctions.InitializeSecurityManager(ref objSecurity);
                    objSecurity.DisableOOMWarnings = true;
                }
                catch
                {
                }
                int intindex, intindex2;
                string NameRest = "";
                string OrgBody;
                int i;
                bool FoundInAPPody = false;
                bool blnIsRich = false;
                blnIsRich = true;
                OrgBody = ObjAppt.Body;
                if (OrgBody == null) OrgBody = "";

                // Looks for an existing block. NameRest receives the text between the delimiters,
                // so a body containing "[TC1:A=1||TC1]" yields "A=1".
                intindex = OrgBody.IndexOf(SmartStartTag);
                if (!(intindex < 0))
                {
                    intindex2 = OrgBody.IndexOf(SmartEndTag, intindex + 5);
                    if (!(intindex2 < 0))
                    {
                        NameRest = OrgBody.Substring(intindex + SmartStartTag.Length, intindex2 - intindex - SmartStartTag.Length);
                        FoundInAPPody = true;
                    }
                }
                // Empty categories leave the body untouched, even when an old block exists. The
                // return still passes through finally.
                if (string.IsNullOrEmpty(Categories))
                {
                    return;
                }
                // Only a trailing comma is dropped, whatever the local separator is.
                if (Categories.Substring(Categories.Length - 1) == ",")
                {
                    Categories = Categories.Substring(0, Categories.Length - 1);
                }
                // The i-th non-empty category is paired with the caption of the i-th tag
                // collection. With separator "," and captions Client and Task, "Acme,Design"
                // becomes "[TC1:Client=Acme||Task=Design||TC1]".
                string[] arrcategory = Categories.Split(cCommonFunctions.GetLocalListSaprator().ToCharArray());
                Categories = "";
                i = 0;
                foreach (string strcategory in arrcategory)
                {
                    if (!string.IsNullOrEmpty(strcategory))
                    {
                        if (string.IsNullOrEmpty(Categories))
                        {
                            Categories = TCStatic.objPersonalSettings.TagCollections[i].Caption + "=" + strcategory;
                        }
                        else
                        {
                            Categories = Categories + "||" + TCStatic.objPersonalSettings.TagCollections[i].Caption + "=" + strcategory;
                        }
                        i = i + 1;
                    }
                }
                Categories = SmartStartTag + Categories + SmartEndTag;
                if (FoundInAPPody)
                {
                    // The old block is rebuilt from NameRest and replaced wherever that exact text
                    // appears in the body.
                    OrgBody = OrgBody.Replace(SmartStartTag + NameRest + SmartEndTag, Categories);
                }
                else
                {
                    // The loop runs 21 times (i from 0 to 20), pushing the new block well below
                    // the text a user normally sees.
                    for (i = 0; i <= 20; i++)
                    {
                        OrgBody += Environment.NewLine;
                    }
                    OrgBody += Categories;
                }
                if (blnIsRich)
                {
                    ObjAppt.Body = OrgBody;
                }
                else
                {
                    ObjAppt.Body = OrgBody;
                }
                if (SaveId)
                {
                    ObjAppt.Save();
                }
            }
            catch (System.Exception objExp)
            {
                cErrorHandling objErrHandling = new cErrorHandling(new StackTrace(1, true), objExp, false);
            }
            finally
            {
                try
                {
                    cCommonFunctions.ReleaseSecurityObject(ref objSecurity);
                }
                catch { }
            }
        }

        /// <summary>
        /// This function gets Tags from appointment body
        /// </summary>
        /// <param name="ObjAppt">Appointment Object</param>
        /// <returns>Tags found in body, or blank</returns>
        public static string GetTagsFromApptBody(_AppointmentItem ObjAppt)
        {
            // Returns the tag data parsed from the body by TCStatic.GetTagsFromBody, or "" on any
            // failure.
            SecurityManager objSecurity=null;
            if (!cCommonFunctions.LogAndCheck("GetTagsFromApptBody", "TCClintTool.TCClintToolStatic")) return "";
            try
            {
                try
                {
                    cCommonFunctions.InitializeSecurityManager(ref objSecurity);
                    // Warnings are disabled so that reading Body through the object model does not
                    // prompt the user; any setup error is ignored.
                    objSecurity.DisableOOMWarnings = true;
                }
                catch
                {
                }
                string finalstr = "";
                string OrgBody = ObjAppt.Body;
                if (OrgBody == null) OrgBody = "";
                finalstr = TCStatic.GetTagsFromBody(OrgBody);
                return finalstr;
            }
            catch
            {
                return "";
            }
            finally
            {
                try
                {
                    cCommonFunctions.ReleaseSecurityObject(ref objSecurity);
                }
                catch { }
            }
        }

        /// <summary>
        /// Check if Mandatory tags are not blank
        /// </summary>
        /// <param name="Category">Categories</param>
        /// <param name="Sensitivity">olSensitivty</param>
        /// <returns>Blank or error string</returns>
        public static string CheckTagMandetoryFilled(string Category, OutlookNS.OlSensitivity Sensitivity)
        {
            // Returns "" when the tags are acceptable and a fixed message when they are not.
            if (!cCommonFunctions.LogAndCheck("CheckTagMandetoryFilled", "TCClintTool.TCClintToolStatic")) return "";
            try
            {
                cMarking objMarking = new cMarking();
                string ReturnStr = "";
                // The category string is parsed into marking slots so that IsComplete can check
                // them.
                objMarking.BillingToMarkings(Category);
                // Only normal-sensitivity items are checked. Private, personal or confidential
                // appointments pass even with incomplete tags.
                if (TCStatic.objPersonalSettings.TCFieldsMandatory && (Sensitivity == OutlookNS.OlSensitivity.olNormal))
                {
                    if (!objMarking.IsComplete())
                    {
                        ReturnStr =
                            "Mandatory fields not filled!";
                    }
                }
                return ReturnStr;
            }
            catch (System.Exception objExp)
            {
                cErrorHandling objErrHandling = new cErrorHandling(new StackTrace(1, true), objExp, false);
                return "";
            }
        }

        /// <summary>
        /// Resolves the inspector's item to an appointment: a meeting request goes to its
        /// associated appointment without adding it to the calendar, and a recurring appointment
        /// whose Parent is an appointment goes to that parent. Any exception, including a current
        /// item that is neither kind (which makes crncAPP null), returns null.
        /// </summary>
        public static OutlookNS._AppointmentItem GetAppointmentItemfromInspector(OutlookNS._Inspector objIns)
        {
            if (!cCommonFunctions.LogAndCheck("GetAppointmentItemfromInspector", "TCClintTool.TCClintToolStatic")) return null;
            
            try
            {
                OutlookNS._AppointmentItem crncAPP = null;
                if (objIns.CurrentItem is OutlookNS._MeetingItem)
                {
                    crncAPP = (objIns.CurrentItem as OutlookNS._MeetingItem).GetAssociatedAppointment(false);
                }
                else
                {
                    crncAPP = objIns.CurrentItem as OutlookNS._AppointmentItem;
                }

                if (crncAPP.IsRecurring)
                {
                    if (crncAPP.Parent is _AppointmentItem)
                    {
                        crncAPP = crncAPP.Parent as _AppointmentItem;
                    }
                }
                return crncAPP;
            }
            catch
            {
                return null;
            }
        }
        
        /// <summary>
        /// This function removes TC tags from body
        /// </summary>
        /// <param name="strBody"></param>
        /// <returns></returns>
        public static string RemoveTagFromBody(string strBody)
        {
            try
            {
                int intindex, intindex2;
                string NameRest = "";
                // Removes the first tag block from a body. For example, "Hello\r\n[TC1:A=1||TC1]"
                // becomes "Hello".
                intindex = strBody.IndexOf(SmartStartTag);
                if (!(intindex < 0))
                {
                    // The search starts just past the five-character start tag, so the end tag
                    // found is one after this block's start.
                    intindex2 = strBody.IndexOf(SmartEndTag, intindex + 5);
                    if (intindex2 > 0)
                    {
                        // Adds the six characters of the end tag to the length, so the substring
                        // covers the whole block from "[" to "]".
                        NameRest = strBody.Substring(intindex, intindex2 - intindex + 6);
                        if (!string.IsNullOrEmpty(NameRest))
                        {
                            // Every occurrence of that exact block is removed and the result is
                            // trimmed, which also drops the blank lines added before the block.
                            strBody = strBody.Replace(NameRest, "");
                            strBody = strBody.Trim();
                        }
                    }
                }
                return strBody;
            }
            catch
            {
                // On an exception the input comes back unchanged; a null body has no string to
                // search and is returned as null.
                return strBody;
            }
        }

        #region Synchronisation

        /// <summary>
        /// This function checks and start Sync Exe
        /// </summary>
        /// <param name="DontStartIfNotRunning"></param>
        public static void ChecknStartSPSynchExe(bool DontStartIfNotRunning)
        {
            if (!cCommonFunctions.LogAndCheck("StartSPSynchExe", "TCClintTool.TCClintToolStatic")) return;
            try
            {
                // Launches the sync process only when it is not already running and the caller
                // allows a start. With DontStartIfNotRunning true, nothing is launched.
                if (!cCommonFunctions.IsProcessRunning("TCSPSynch.exe") && !DontStartIfNotRunning)
                {
                    cCommonFunctions.ExecuteApplication(TCStatic.getTCExecutePath("TCSPSynch.exe"), "", false);
                }
            }
            catch (System.Exception objExp)
            {
                cErrorHandling objErrHandling = new cErrorHandling(new StackTrace(1, true), objExp, false);
            }
        }
        /// <summary>
        /// THis fucntion calls SPSynch
        /// </summary>
        /// <param name="objSynchpro"></param>
        /// <param name="DontStartIfNotRunning"></param>
        public static void SPSynchCommand(cSPSynchPro objSynchpro, bool DontStartIfNotRunning)
        {
            if (!cCommonFunctions.LogAndCheck("SPSYnchCommand", "TCClintTool.TCClintToolStatic")) return;
            try
            {
                // Whether or not the process can be started, the request is still queued below.
                ChecknStartSPSynchExe(DontStartIfNotRunning);
 
                // A callback is created only for a request that arrives at an empty queue. Later
                // requests just wait in the queue, so only the first of a batch triggers a call.
                if (SyncCallQueue.Count == 0)
                    SynchStatic.CreateSPSynchCallBack(objSynchpro);
                // The request is enqueued after the callback is created, so it stays in the queue
                // even when it is the one being handled.
                SyncCallQueue.Enqueue(objSynchpro);
            }
            catch (System.Exception objExp)
            {
                cErrorHandling objErrHandling = new cErrorHandling(new StackTrace(1, true), objExp, false);
            }
        }

        /// <summary>
        /// This fuction sends appointment to the synch exe
        /// </summary>
        /// <param name="ouaApp"></param>
        /// <param name="SaveforNewAPP"></param>
        /// <param name="OLUpdateBack"></param>
        public static void AddEditAddtoSP(_AppointmentItem ouaApp, bool SaveforNewAPP, bool OLUpdateBack)
        {
            // Sends the appointment only when a SharePoint connection is configured; any other
            // connection type does nothing.
            if (!cCommonFunctions.LogAndCheck("SPSYnchCommand", "TCClintTool.TCClintToolStatic")) return;
            try
            {
                if (TCStatic.objPersonalSettings != null && TCStatic.objPersonalSettings.objConInfo != null)
                {

                    if (TCStatic.objPersonalSettings.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                    {
                        cTCAppointment objTCApp = new cTCAppointment();
                        if (SaveforNewAPP)
                        {
                            // A new appointment without an EntryID is only saved and not sent on
                            // this call.
                            if (string.IsNullOrEmpty(ouaApp.EntryID))
                            {
                                ouaApp.Save();
                                return;
                            }
 
                        }
                        objTCApp.ReadfromOutlook(ouaApp, true);
                        // An exception occurrence of a recurring series that has no ID yet is
                        // linked to its series before it is sent.
                        if (objTCApp.IsRecurring && objTCApp.ID == 0 && objTCApp.RecurranceState == OutlookNS.OlRecurrenceState.olApptException)
                        {
                            TCStatic.SetSPRecurrancID(ouaApp, ref objTCApp);
                        }
                        // Windows line breaks become "</br>" so that the body keeps its line
                        // structure as markup on the SharePoint side.
                        objTCApp.Body = objTCApp.Body.Replace("\r\n", "</br>");
                        cSPSynchPro objSynchpro = new cSPSynchPro();
                        // RequireOLUpdate tells the sync side whether results should be written
                        // back to Outlook.
                        objSynchpro.RequireOLUpdate = OLUpdateBack;
                        objSynchpro.synchType = cSPSynchPro.SynchType.CallSP;
                        objSynchpro.Apps = new List<cTCAppointment>();
                        objSynchpro.Apps.Add(objTCApp);
                        // Passing false lets SPSynchCommand start TCSPSynch.exe when it is not
                        // running.
                        SPSynchCommand(objSynchpro, false);
                    }
                }
            }
            catch (System.Exception objExp)
            {
                cErrorHandling objErrHandling = new cErrorHandling(new StackTrace(1, true), objExp, false);
            }
        }

        #endregion 
    }
}
