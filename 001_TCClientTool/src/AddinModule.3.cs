/*
 * Lets the user set up to three tags on an Outlook appointment from ribbon comboboxes, ribbon and
 * command bar buttons that open a picker dialog, and a command bar combobox, and prepares tagging
 * when an appointment window opens or is activated. Each handler finds the target appointment from
 * the ribbon context, the inspector's current item, or the first item selected in the explorer. It
 * then goes through TagDDChanged, which merges the chosen value into the item's existing markings
 * and writes the Categories back, with the subject and body also written when settings ask for it.
 * The picker handlers serialize the slot's tag collection to JSON for the dialog first. The
 * inspector events fill the dropdowns and connect the shared itemEvents object to the current
 * appointment, and SPRibbonValidate limits SharePoint users to the default calendar.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using System.Security.Cryptography;
using AddinExpress.MSO;
using System.Diagnostics;
using TCCommonCode;
using Microsoft.Win32;
using TCClientTool.Properties;

namespace TCClientTool
{
    #region AddinModule class
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        #region cmbboxTag_OnChange

        /// <summary>
        /// Ribbon combobox handler. On Outlook 2007 the item comes from the active inspector.
        /// Otherwise it comes from the ribbon context, which is either the appointment itself, an
        /// inspector, or anything else, in which case the explorer selection is used. Saving is
        /// requested only for the context-item and explorer cases; an item open in an inspector is
        /// left unsaved.
        /// </summary>
        private void cmbboxTag_OnChange(object sender, AddinExpress.MSO.IRibbonControl Control, string text)
        {
            // When LogAndCheck returns false the handler does nothing at all.
            if (!bs365.cCommonFunctions.LogAndCheck("cmbboxTag_OnChange", "TCAddinModule.AddinModule", "", ""))
            { return; }

            try
            {
                bool blnSave = false;
                Outlook._AppointmentItem objAppItem = null;
                Outlook._Inspector objInspector = null;
                // Any failure while finding the item is swallowed and leaves objAppItem null, so
                // the check below ends the handler without tagging.
                try
                {
                    if (bs365.cCommonFunctions.ObjOutlookVersion == bs365.cCommonFunctions.OutlookVersion.Outlook2007)
                    {
                        object objItem = ((Outlook._Inspector)(OutlookApp.ActiveInspector())).CurrentItem;

                        if (objItem != null)
                        {
                            if (objItem is Outlook._AppointmentItem)
                            {
                                objAppItem = (objItem as Outlook._AppointmentItem);
                            }
                        }
                    }
                    else
                    {
                        if (Control.Context is Outlook._AppointmentItem)
                        {
                            objAppItem = Control.Context as Outlook._AppointmentItem;
                            blnSave = true;
                        }
                        else if (Control.Context is Outlook._Inspector)
                        {
                            objInspector = ((Outlook._Inspector)Control.Context);

                            if (objInspector.CurrentItem is Outlook._AppointmentItem)
                            {
                                objAppItem = (objInspector.CurrentItem as Outlook._AppointmentItem);
                            }
                        }
                        else
                        {
                            if (((Outlook._Explorer)OutlookApp.ActiveExplorer()).Selection.Count > 0)
                            {
                                // Outlook collections are 1-based, so Selection[1] is the first
                                // selected item; the "as" cast gives null for a non-appointment
                                // such as a mail, which stops the handler below.
                                objAppItem = (((Outlook._Explorer)OutlookApp.ActiveExplorer()).Selection[1]) as Outlook._AppointmentItem;
                                blnSave = true;
                            }
                        }
                    }
                }
                catch
                {
                }

                if ((Control == null) || (objAppItem == null))
                {
                    return;
                }

                // Control.Id carries the slot marker ("Tag1", "Tag2" or "Tag3") that TagDDChanged
                // uses to pick which of the three markings to replace.
                TagDDChanged(text, objAppItem, Control.Id, blnSave);

                if (objAppItem != null)
                {
                    // Releases the wrapper held for the item; GC.Collect then lets the runtime
                    // finalize any other wrappers created during the lookup.
                    Marshal.ReleaseComObject(objAppItem);
                    objAppItem = null;
                }

                GC.Collect();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Central write path used by every handler in this file. It reads the item's current
        /// markings into three slots and overwrites the one slot named by ControlID, but only when
        /// text names a tag in that slot's collection. It then rebuilds Categories from the slots.
        /// Example: markings "A","B", ControlID containing "Tag3" and a known tag "C" give slots
        /// "A","B","C".
        /// </summary>
        private void TagDDChanged(string text, Outlook._AppointmentItem objAppItem, string ControlID, bool blnSave)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("TagDDChanged", "TCAddinModule.AddinModule", "", ""))
            { return; }

            try
            {
                // A changed occurrence of a series is not tagged. The user is told so, and the
                // dropdowns are filled again from the item so they do not keep the rejected
                // choice.
                if (objAppItem.IsRecurring && objAppItem.RecurrenceState == Outlook.OlRecurrenceState.olApptException)
                {
                    bs365.cCommonFunctions.ShowMessageBox(TCCommonCode.TCStatic.objLang.NOTAGGINGINRECURRINGEXP, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Fill_Set_Dropdowns(objAppItem);
                    return;
                }

                cMarking objMarkings = new cMarking();
                int iCounter;
                string strNewText = text;
                string[] strNewValues = new string[3] { "", "", "" };
                // Control text encodes double quotes as "[quot]"; they are turned back so the name
                // matches the tag collection.
                strNewText = strNewText.Replace("[quot]", "\"");

                objMarkings.BillingToMarkings(objAppItem.Categories);
                // Copies up to three existing markings into the slots; with only two markings,
                // slot 2 keeps "".
                for (iCounter = 0; iCounter <= 2; iCounter++)
                {
                    if (objMarkings.colMarkings.Count < iCounter + 1)
                    { }
                    else { strNewValues[iCounter] = objMarkings.colMarkings[iCounter]; }
                }
                objMarkings = null;


                // The slot is found by substring, tested in the order Tag1, Tag2, Tag3. If
                // GetTagbyName finds no tag of that name, the slot keeps its old value and the
                // categories are rewritten unchanged.
                if (ControlID.Contains("Tag1"))
                {
                    if (TCCommonCode.TCStatic.objPersonalSettings.TagCollections[0].GetTagbyName(strNewText) != null)
                    {
                        strNewValues[0] = strNewText;
                    }
                }
                else if (ControlID.Contains("Tag2"))
                {
                    if (TCCommonCode.TCStatic.objPersonalSettings.TagCollections[1].GetTagbyName(strNewText) != null)
                    {
                        strNewValues[1] = strNewText;
                    }
                }
                else if (ControlID.Contains("Tag3"))
                {
                    if (TCCommonCode.TCStatic.objPersonalSettings.TagCollections[2].GetTagbyName(strNewText) != null)
                    {
                        strNewValues[2] = strNewText;
                    }
                }

                // A fresh cMarking receives only the non-empty slots, so an empty slot stays as
                // the new object sets it up.
                objMarkings = new cMarking();
                for (iCounter = 0; iCounter <= 2; iCounter++)
                {
                    if (!(String.IsNullOrEmpty(strNewValues[iCounter])))
                    {
                        objMarkings.colMarkings[iCounter] = strNewValues[iCounter];
                    }
                }

                // For a recurring item whose Parent is an appointment, the series master, the tags
                // are written to that master instead of the single occurrence.
                if (objAppItem.IsRecurring)
                {   
                    if (objAppItem.Parent is Outlook._AppointmentItem)
                    {
                        objAppItem = objAppItem.Parent as Outlook._AppointmentItem;
                    }
                }

                // The subject and body steps below read objAppItem.Categories, so they see the
                // value just written here.
                objAppItem.Categories = objMarkings.MarkingCategories();

                if (TCCommonCode.TCStatic.objPersonalSettings.WriteSubject)
                {
                    TCClientToolStatic.WriteSubject(objAppItem, ref objMarkings);
                }

                if (TCCommonCode.TCStatic.objPersonalSettings.AddMetaInAPPBody)
                {
                    TCClientToolStatic.AddTagsinAPPBody(objAppItem, objAppItem.Categories, false);
                }

                // Items open in an inspector reach here with blnSave false and are left for the
                // user to save.
                if (blnSave)
                {
                    objAppItem.Save();
                }
            }
            catch (Exception ex)
            {
                // StackTrace(1, true) skips this frame, and the exception is passed to
                // cErrorHandling instead of reaching Outlook.
                bs365.cErrorHandling errorhandling = new bs365.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        #endregion

        #region cmdBarcmbTag_Change
        
        /// <summary>
        /// Command bar combobox handler. The item always comes from the first explorer selection
        /// and is always saved. The slot marker is read from the control's Tag instead of an Id.
        /// </summary>
        private void cmdBarcmbTag_Change(object sender)
        {
            bool blnSave = false;
            try
            {
                AddinExpress.MSO.ADXCommandBarComboBox ctrButton = sender as AddinExpress.MSO.ADXCommandBarComboBox;

                Outlook._AppointmentItem objAppItem = null;

                if (((Outlook._Explorer)OutlookApp.ActiveExplorer()).Selection.Count > 0)
                {
                    try
                    {
                        objAppItem = (((Outlook._Explorer)OutlookApp.ActiveExplorer()).Selection[1]) as Outlook._AppointmentItem;
                        blnSave = true;
                    }
                    catch
                    {
                    }
                }

                if (objAppItem != null)
                {
                    // Moves to the series parent before tagging, except for a changed occurrence,
                    // which TagDDChanged refuses to tag; it does the same parent step itself.
                    if (objAppItem.IsRecurring && objAppItem.RecurrenceState != Outlook.OlRecurrenceState.olApptException)
                    {
                        if (objAppItem.Parent is Outlook._AppointmentItem)
                        {
                            objAppItem = objAppItem.Parent as Outlook._AppointmentItem;
                        }
                    }

                    // The combobox Text is the chosen tag name and its Tag is the slot marker
                    // TagDDChanged matches on.
                    TagDDChanged(ctrButton.Text, objAppItem, ctrButton.Tag, blnSave);

                    Marshal.ReleaseComObject(objAppItem);
                    objAppItem = null;
                }

                GC.Collect();
            }
            catch (Exception ex)
            {
                bs365.cErrorHandling errorhandling = new bs365.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        #endregion

        #region Ribbon

        /// <summary>
        /// Ribbon picker for one tag slot. The slot index comes from the button Id, and a button
        /// that names no slot ends the method. The slot's tag list is shown in frmOLMoreItems, with
        /// the current caption as the preselected value. On OK the button remembers the choice and
        /// the item is tagged through TagDDChanged.
        /// </summary>
        private void TagRibbonMoreButtonClick(Outlook._AppointmentItem objAPP, AddinExpress.MSO.ADXRibbonButton CurrentButton, bool blnSave)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("TagMoreButtonClick", "TCClientTool.AddinModule", "", ""))
            { return; }

            try
            {
                int iTagIndex = 0;

                if (CurrentButton.Id.Contains("Tag1"))
                {
                    iTagIndex = 0;

                }
                else if (CurrentButton.Id.Contains("Tag2"))
                {
                    iTagIndex = 1;

                }
                else if (CurrentButton.Id.Contains("Tag3"))
                {
                    iTagIndex = 2;

                }
                else
                {
                    return;
                }

                // Tells the dialog which JSON properties of each serialized tag hold its id and
                // its display name.
                bs365.cFieldNameProperties fieldNames = new bs365.cFieldNameProperties();
                fieldNames.ID = "ID";
                fieldNames.Name = "Name";

                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                // Raises the serializer's length limit so a large tag list does not make Serialize
                // throw.
                serializer.MaxJsonLength = Int32.MaxValue;
                string json = serializer.Serialize(TCCommonCode.TCStatic.objPersonalSettings.TagCollections[iTagIndex].Tags);

                string strDefaultValue = "";
                if (!String.IsNullOrEmpty(CurrentButton.Caption))
                {
                    // The caption shows the current value followed by "..."; e.g. "Project X..."
                    // becomes the default "Project X".
                    strDefaultValue = CurrentButton.Caption.Replace("...", "").Trim();
                }

                // Single-user installs always show the TC logo; other installs pick the logo by
                // setup type and fall back to the TC logo.
                Image imgLogo;
                if (TCCommonCode.TCStatic.IsSingleUser)
                {
                    imgLogo = Resources.TC_150x50;
                }
                else
                {
                    if (TCCommonCode.TCStatic.SetupType == TCCommonCode.TCStatic.enTCSetupType.QUABETRO)
                    {
                        imgLogo = TCClientTool.Properties.Resources.QUABETRO;
                    }
                    else if (TCCommonCode.TCStatic.SetupType == TCCommonCode.TCStatic.enTCSetupType.BrasaTro)
                    {
                        imgLogo = TCClientTool.Properties.Resources.BrasaTro;
                    }
                    else
                    {
                        imgLogo = TCClientTool.Properties.Resources.TC_150x50;
                    }
                }

                bs365.frmOLMoreItems objML = new bs365.frmOLMoreItems(json, fieldNames, strDefaultValue, TCCommonCode.TCStatic.objPersonalSettings.TagCollections[iTagIndex].Caption,
                    TCCommonCode.TCStatic.objLang.LNGCANCEL, TCCommonCode.TCStatic.objLang.LNGOK,
                    TCClientTool.Properties.Resources.TC_icon, imgLogo, TCCommonCode.TCStatic.objPersonalSettings.TagCollections[iTagIndex].Caption);
                objML.ShowDialog();

                if (objML.IsOkClicked)
                {
                    strDefaultValue = objML.strDefaultValue;
                    ((AddinExpress.MSO.ADXRibbonCustomControl)CurrentButton).Tag = objML.iDefaultId;
                    // The trailing "..." added here is what the caption parsing above strips on
                    // the next click.
                    CurrentButton.Caption = objML.strDefaultValue + "...";

                    // An empty selection still updates the button, but the item is not tagged.
                    if (!String.IsNullOrEmpty(strDefaultValue))
                    {
                        TagDDChanged(strDefaultValue, objAPP, CurrentButton.Id, blnSave);
                    }
                }

            }
            catch (Exception ex)
            {
                bs365.cErrorHandling errorhandling = new bs365.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Ribbon button that opens the tag picker. It finds the item the same way as the ribbon
        /// combobox without the Outlook 2007 branch, and a recurring item is switched to its series
        /// master first. If no item is found, IsRecurring throws on null; the empty catch absorbs
        /// this and the null check below ends the handler.
        /// </summary>
        private void btnRibbInsTCTag_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            Outlook._AppointmentItem objAppItem = null;
            Outlook._Inspector objInspector = null;
            bool blnSave = false;

            AddinExpress.MSO.ADXRibbonButton CurrentButton = sender as AddinExpress.MSO.ADXRibbonButton;
            if (sender == null)
            {
                return;
            }

            try
            {
                if (control.Context is Outlook._AppointmentItem)
                {
                    objAppItem = control.Context as Outlook._AppointmentItem;
                    blnSave = true;
                }
                else if (control.Context is Outlook._Inspector)
                {
                    objInspector = ((Outlook._Inspector)control.Context);
                    if (objInspector.CurrentItem is Outlook._AppointmentItem)
                    {
                        objAppItem = objInspector.CurrentItem as Outlook._AppointmentItem;
                    }
                }
                else
                {
                    if (((Outlook._Explorer)OutlookApp.ActiveExplorer()).Selection.Count > 0)
                    {
                        objAppItem = (((Outlook._Explorer)OutlookApp.ActiveExplorer()).Selection[1]) as Outlook._AppointmentItem;
                        blnSave = true;
                    }
                }

                if (objAppItem.IsRecurring)
                {
                    if (objAppItem.Parent is Outlook._AppointmentItem)
                    {
                        objAppItem = objAppItem.Parent as Outlook._AppointmentItem;
                    }
                }
            }
            catch
            {
            }

            if (objAppItem == null)
            {
                return;
            }

            TagRibbonMoreButtonClick(objAppItem, CurrentButton, blnSave);

            // Both wrappers are released only when they are COM objects, then GC.Collect lets the
            // runtime finalize the rest.
            if (objInspector != null)
            {
                if (Marshal.IsComObject(objInspector)) Marshal.ReleaseComObject(objInspector);
                objInspector = null;
            }

            if (objAppItem != null)
            {
                if (Marshal.IsComObject(objAppItem)) Marshal.ReleaseComObject(objAppItem);
                objAppItem = null;
            }

            GC.Collect();
        }

        #endregion

        #region Commandbar
        
        /// <summary>
        /// Command bar button that opens the tag picker. The item is the first explorer selection,
        /// moved to its series master when recurring, and is always saved. Any error, including no
        /// appointment being selected, is dropped silently.
        /// </summary>
        private void cmdBarbtnTag_Click(object sender)
        {
            bool blnSave = false;

            try
            {
                AddinExpress.MSO.ADXCommandBarButton ctrButton = sender as AddinExpress.MSO.ADXCommandBarButton;

                Outlook._AppointmentItem objAppItem = null;
                if (((Outlook._Explorer)OutlookApp.ActiveExplorer()).Selection.Count > 0)
                {
                    objAppItem = (((Outlook._Explorer)OutlookApp.ActiveExplorer()).Selection[1]) as Outlook._AppointmentItem;
                    blnSave = true;
                }

                if (objAppItem.IsRecurring)
                {
                    if (objAppItem.Parent is Outlook._AppointmentItem)
                    {
                        objAppItem = objAppItem.Parent as Outlook._AppointmentItem;
                    }
                }

                TagCmdbarMoreButtonClick(objAppItem, ctrButton, blnSave);

                if (objAppItem != null)
                {
                    Marshal.ReleaseComObject(objAppItem);
                    objAppItem = null;
                }
                GC.Collect();

            }
            catch
            {

            }
        }

        /// <summary>
        /// Command bar version of the picker. The slot comes from the button's Tag, and the caption
        /// has the form "&lt;collection caption&gt;: &lt;value&gt;...". The dialog gets the TC icon
        /// and a 256x256 image rather than a setup-specific logo.
        /// </summary>
        private void TagCmdbarMoreButtonClick(Outlook._AppointmentItem objAPP, AddinExpress.MSO.ADXCommandBarButton CurrentButton, bool blnSave)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("TagCmdbarMoreButtonClick", "TCClientTool.AddinModule", "", ""))
            { return; }

            try
            {
                int iTagIndex = 0;

                if (CurrentButton.Tag.Contains("Tag1"))
                {
                    iTagIndex = 0;

                }
                else if (CurrentButton.Tag.Contains("Tag2"))
                {
                    iTagIndex = 1;

                }
                else if (CurrentButton.Tag.Contains("Tag3"))
                {
                    iTagIndex = 2;

                }
                else
                {
                    return;
                }

                bs365.cFieldNameProperties fieldNames = new bs365.cFieldNameProperties();
                fieldNames.ID = "ID";
                fieldNames.Name = "Name";

                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                serializer.MaxJsonLength = Int32.MaxValue;
                string json = serializer.Serialize(TCCommonCode.TCStatic.objPersonalSettings.TagCollections[iTagIndex].Tags);

                
                string strDefaultValue = "";
                if (!String.IsNullOrEmpty(CurrentButton.Caption))
                {
                    // Removes the collection prefix and the "..."; with collection caption
                    // "Project", "Project: Alpha..." becomes "Alpha".
                    strDefaultValue = CurrentButton.Caption.Replace(TCCommonCode.TCStatic.objPersonalSettings.TagCollections[iTagIndex].Caption + ": ", "").Replace("...", "").Trim();
                }

                bs365.frmOLMoreItems objML = new bs365.frmOLMoreItems(json, fieldNames, strDefaultValue, TCCommonCode.TCStatic.objPersonalSettings.TagCollections[iTagIndex].Caption,
                    TCCommonCode.TCStatic.objLang.LNGCANCEL, TCCommonCode.TCStatic.objLang.LNGOK,
                    TCClientTool.Properties.Resources.TC_icon, TCClientTool.Properties.Resources.TC256x256);
                objML.ShowDialog();

                if (objML.IsOkClicked)
                {
                    strDefaultValue = objML.strDefaultValue;
                    // The caption is rebuilt in the same form so the parsing above recovers the
                    // value on the next click.
                    CurrentButton.Caption = TCCommonCode.TCStatic.objPersonalSettings.TagCollections[iTagIndex].Caption + ": " + objML.strDefaultValue + "...";

                    if (!String.IsNullOrEmpty(strDefaultValue))
                    {
                        // The button Tag is passed as ControlID, so TagDDChanged finds the slot
                        // marker in it.
                        TagDDChanged(strDefaultValue, objAPP, CurrentButton.Tag, blnSave);
                    }
                }

            }
            catch (Exception ex)
            {
                bs365.cErrorHandling errorhandling = new bs365.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        #endregion

        #region applicationevent

        /// <summary>
        /// When an appointment window is activated for a user whose status lets work go on (Registered,
        /// or UnRegistered for the free version),
        /// the tag controls are filled and item events are hooked to that appointment.
        /// </summary>
        private void OlEvents_InspectorActivate(object sender, object inspector, string folderName)
        {
            // When LogAndCheck returns false the handler does nothing.
            if (!bs365.cCommonFunctions.LogAndCheck("OlEvents_InspectorActivate", "TCAddinModule.AddinModule", "", ""))
            { return; }

            try
            {
                // Only Registered or UnRegistered users get the dropdowns filled and item events
                // attached.
                if (TCCommonCode.TCStatic.objPersonalSettings.objRegStatus == bs365.cCommonFunctions.RegStatus.Registered ||
                    TCCommonCode.TCStatic.objPersonalSettings.objRegStatus == bs365.cCommonFunctions.RegStatus.UnRegistered)
                {
                    Outlook._Inspector objInspector = null;
                    try
                    {
                        objInspector = inspector as Outlook._Inspector;
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    // Appointments and meeting items both pass this test;
                    // GetAppointmentItemfromInspector resolves them to an appointment, and a null
                    // result means nothing is done.
                    if (objInspector.CurrentItem is Outlook._AppointmentItem || objInspector.CurrentItem is Outlook._MeetingItem)
                    {
                        Outlook._AppointmentItem objAppItem = null;
                        objAppItem = TCClientToolStatic.GetAppointmentItemfromInspector(objInspector) as Outlook._AppointmentItem;
                        if (objAppItem != null)
                        {
                            // On a SharePoint connection an item outside the default calendar is
                            // released and left without tag controls.
                            if (!(SPRibbonValidate(objAppItem)))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objAppItem);
                                return;
                            }

                            // Re-activating the window of the item already connected (compared by
                            // reference) changes nothing. A different item first drops the old
                            // connection, so itemEvents is only ever attached to one item.
                            if (itemEvents.IsConnected)
                            {
                                if (objAppItem == itemEvents.ItemObj)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objAppItem);
                                    return;
                                }
                                else
                                {
                                    itemEvents.RemoveConnection();
                                }
                            }
                            // The dropdowns are filled before events are connected, so they show
                            // the item's current tags.
                            Fill_Set_Dropdowns(objAppItem);
                            itemEvents.ConnectTo(objAppItem, false);

                            System.Runtime.InteropServices.Marshal.ReleaseComObject(objAppItem);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            GC.Collect();
        }

        /// <summary>
        /// New inspector handler. It always drops the current item event connection first, even for
        /// users who cannot tag. For an allowed user, an appointment gets default tags when it has
        /// none, and then the dropdowns are filled and events connected. A current item that does
        /// not cast to an appointment is skipped.
        /// </summary>
        private void OlEvents_NewInspector(object sender, object inspector, string folderName)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("OlEvents_InspectorActivate", "TCAddinModule.AddinModule", "", ""))
            { return; }

            try
            {
                try
                {
                    if (itemEvents != null)
                    {
                        if (itemEvents.IsConnected)
                        {
                            itemEvents.RemoveConnection();
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Settings may not be loaded yet; without them the handler stops after
                // disconnecting.
                if (TCCommonCode.TCStatic.objPersonalSettings == null)
                {
                    return;
                }

                if (TCCommonCode.TCStatic.objPersonalSettings.objRegStatus == bs365.cCommonFunctions.RegStatus.Registered ||
                    TCCommonCode.TCStatic.objPersonalSettings.objRegStatus == bs365.cCommonFunctions.RegStatus.UnRegistered)
                {
                    Outlook._Inspector objInspector = inspector as Outlook._Inspector;

                    if (objInspector.CurrentItem is Outlook._AppointmentItem || objInspector.CurrentItem is Outlook._MeetingItem)
                    {
                        Outlook._AppointmentItem objAppItem = objInspector.CurrentItem as Outlook._AppointmentItem;
                        if (objAppItem != null)
                        {
                            // Default tags are added only when Categories is empty, so existing
                            // categories are never replaced here.
                            if (string.IsNullOrEmpty(objAppItem.Categories))
                            {
                                TCClientToolStatic.AddDefaultTags(objAppItem);
                            }

                            Fill_Set_Dropdowns(objAppItem);
                            itemEvents.ConnectTo(objAppItem, false);
                            if (System.Runtime.InteropServices.Marshal.IsComObject(objAppItem)) System.Runtime.InteropServices.Marshal.ReleaseComObject(objAppItem);
                        }
                    }

                    GC.Collect();
                }
            }
            catch (Exception ex)
            {
                bs365.cErrorHandling errorhandling = new bs365.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        
        /// <summary>
        /// Returns whether tagging is allowed for the item. It is always allowed unless the
        /// connection type is SharePoint; then only items in the default calendar qualify, and the
        /// reporting visibility follows that result.
        /// </summary>
        private bool SPRibbonValidate(Outlook._AppointmentItem objAppItem)
        {
            // Starts as true, so a false LogAndCheck lets tagging go ahead.
            bool blnRetValue = true;
            if (!bs365.cCommonFunctions.LogAndCheck("SPRibbonValidate", "TCAddinModule.AddinModule", "", ""))
            { return blnRetValue; }

            try
            {
                // Missing settings or connection info block tagging.
                if (TCCommonCode.TCStatic.objPersonalSettings == null)
                {
                    return false;
                }
                if (TCCommonCode.TCStatic.objPersonalSettings.objConInfo == null)
                {
                    return false;
                }
                // With SharePoint the answer starts as false. An occurrence's Parent is its series
                // master, whose Parent is the folder; other items have the folder as Parent. Only
                // a folder whose EntryID equals the default calendar's allows tagging.
                if (TCCommonCode.TCStatic.objPersonalSettings.objConInfo.ConnectionType == bs365.cConnectionInfo.DBConnectionType.SharePoint)
                {
                    blnRetValue = false;

                    bool blnFolder = false;
                    dynamic objRecipient = null;
                    if (objAppItem.Parent is Outlook._AppointmentItem)
                    {
                        objRecipient = objAppItem.Parent;
                        objRecipient = objRecipient.Parent;
                    }
                    else
                    {
                        objRecipient = objAppItem.Parent;
                    }

                    if ((objRecipient != null) && ((objRecipient) is Microsoft.Office.Interop.Outlook.MAPIFolder))
                    {
                        Outlook.MAPIFolder mFolder = this.OutlookApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar);
                        if (objRecipient.EntryID == mFolder.EntryID)
                        {
                            blnFolder = true;
                            blnRetValue = true;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(mFolder);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objRecipient);
                    }

                    // Reporting controls are shown or hidden by whether the item is in the default
                    // calendar; for other connection types this call is not made.
                    SPReportingVisibility(blnFolder, true);
                }
            }
            
            catch (Exception ex)
            {
                // After an error the current blnRetValue is returned: true outside the SharePoint
                // branch, and false inside it unless the folder already matched.
                bs365.cErrorHandling errorhandling = new bs365.cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return blnRetValue;
        }
        #endregion
    }
    #endregion
}
