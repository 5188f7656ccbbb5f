// bs365 helpers for Office add-ins: bitness of the host, and filling a tag slot's ribbon or command-bar controls from a JSON tag list (a drop-down for short lists, a "more" button for long ones).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Web.Script.Serialization;
using AddinExpress.MSO;

namespace bs365
{
    public class cAddinCommonCode
    {
        /// <summary>Lists this long or longer are picked through the "more" button and its dialog, not a drop-down.</summary>
        public const int MaxComboItems = 100;

        public bool Is64Bit(ADXAddinModule objModule)
        {
            // The add-in runs inside its host, so the host's bitness is the process's.
            return IntPtr.Size == 8;
        }

        public void SetMoreItemsInComboBox(int intItemCount, string strItemsJson, string strSelected, int intSelectedId, ref ADXRibbonButton btnMore, ref ADXRibbonComboBox cmbItems, cFieldNameProperties objField, ref ADXRibbonLabel lblCaption, bool blnClearItems)
        {
            if (!cCommonFunctions.LogAndCheck("SetMoreItemsInComboBox", "bs365.cAddinCommonCode")) return;
            try
            {
                if (strSelected == null) strSelected = "";
                bool blnCombo = intItemCount < MaxComboItems;
                cmbItems.Visible = blnCombo;
                btnMore.Visible = !blnCombo;
                lblCaption.Visible = !blnCombo;
                if (blnCombo)
                {
                    if (blnClearItems) cmbItems.Items.Clear();
                    if (cmbItems.Items.Count == 0)
                    {
                        foreach (KeyValuePair<string, string> objItem in ReadItems(strItemsJson, objField))
                            cmbItems.Items.Add(new ADXRibbonItem(objItem.Value.Replace("\"", "[quot]"), "item" + objItem.Key));
                    }
                    // The ribbon combo's text carries quotes as "[quot]"; the change handler turns them back.
                    cmbItems.Text = strSelected.Replace("\"", "[quot]");
                    cmbItems.Invalidate();
                }
                else
                {
                    // The caption "<tag>..." is read back by the button's click handler.
                    btnMore.Caption = strSelected + "...";
                    btnMore.Tag = intSelectedId;
                    btnMore.Invalidate();
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        public void SetMoreItemsInCommandbar(int intItemCount, string strItemsJson, string strSelected, string strEmptyText, ADXCommandBarButton btnMore, ADXCommandBarComboBox cmbItems, cFieldNameProperties objField, string strCaption, bool blnClearItems)
        {
            if (!cCommonFunctions.LogAndCheck("SetMoreItemsInCommandbar", "bs365.cAddinCommonCode")) return;
            try
            {
                if (string.IsNullOrEmpty(strSelected)) strSelected = strEmptyText;
                bool blnCombo = intItemCount < MaxComboItems;
                cmbItems.Visible = blnCombo;
                btnMore.Visible = !blnCombo;
                if (blnCombo)
                {
                    if (blnClearItems) cmbItems.Items.Clear();
                    if (cmbItems.Items.Count == 0)
                    {
                        foreach (KeyValuePair<string, string> objItem in ReadItems(strItemsJson, objField))
                            cmbItems.Items.Add(objItem.Value);
                    }
                    cmbItems.Text = strSelected;
                }
                else
                {
                    // The caption "<kind caption>: <tag>..." is read back by the button's click handler.
                    btnMore.Caption = strCaption + ": " + strSelected + "...";
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>Id and name of each entry of a JSON list of objects, by the given field names.</summary>
        internal static List<KeyValuePair<string, string>> ReadItems(string strItemsJson, cFieldNameProperties objField)
        {
            List<KeyValuePair<string, string>> lstItems = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(strItemsJson)) return lstItems;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            serializer.MaxJsonLength = Int32.MaxValue;
            foreach (Dictionary<string, object> objItem in serializer.Deserialize<List<Dictionary<string, object>>>(strItemsJson))
            {
                object objId, objName;
                objItem.TryGetValue(objField.ID, out objId);
                objItem.TryGetValue(objField.Name, out objName);
                lstItems.Add(new KeyValuePair<string, string>(Convert.ToString(objId), Convert.ToString(objName)));
            }
            return lstItems;
        }
    }
}
