// bs365: helpers over the Outlook object model: version, user properties of items, the item the user works on, week start, calendar owner.
using System;
using System.Diagnostics;
using System.Globalization;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

namespace bs365
{
    public class cOutlookCode
    {
        public void SetOutlookVersion()
        {
            if (!cCommonFunctions.LogAndCheck("SetOutlookVersion", "bs365.cOutlookCode")) return;
            try
            {
                int intMajor = Convert.ToInt32(cCommonFunctions.OutlookApp.Version.Split('.')[0]);
                switch (intMajor)
                {
                    case 11: cCommonFunctions.ObjOutlookVersion = cCommonFunctions.OutlookVersion.Outlook2003; break;
                    case 12: cCommonFunctions.ObjOutlookVersion = cCommonFunctions.OutlookVersion.Outlook2007; break;
                    case 14: cCommonFunctions.ObjOutlookVersion = cCommonFunctions.OutlookVersion.Outlook2010; break;
                    case 15: cCommonFunctions.ObjOutlookVersion = cCommonFunctions.OutlookVersion.Outlook2013; break;
                    default: cCommonFunctions.ObjOutlookVersion = intMajor > 15 ? cCommonFunctions.OutlookVersion.Outlook2016 : cCommonFunctions.OutlookVersion.Unknown; break;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// The item's user property converted to the type of the default; the default when the item has no such property.
        /// </summary>
        public T getOutlookItemUserPropety<T>(object objItem, string strName, T DefaultValue, OlUserPropertyType PropType)
        {
            if (!cCommonFunctions.LogAndCheck("getOutlookItemUserPropety", "bs365.cOutlookCode")) return DefaultValue;
            try
            {
                UserProperties objProps = ((dynamic)objItem).UserProperties;
                UserProperty objProp = objProps.Find(strName);
                if (objProp == null || objProp.Value == null || Convert.IsDBNull(objProp.Value)) return DefaultValue;
                return (T)Convert.ChangeType(objProp.Value, typeof(T), CultureInfo.CurrentCulture);
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
                return DefaultValue;
            }
        }

        /// <summary>
        /// Sets (adding when missing) the item's user property; the caller saves the item.
        /// </summary>
        public void setOutlookItemUserPrperty(object objItem, string strName, object objValue, OlUserPropertyType PropType)
        {
            if (!cCommonFunctions.LogAndCheck("setOutlookItemUserPrperty", "bs365.cOutlookCode")) return;
            try
            {
                UserProperties objProps = ((dynamic)objItem).UserProperties;
                UserProperty objProp = objProps.Find(strName);
                if (objProp == null)
                    objProp = objProps.Add(strName, PropType, false, Type.Missing);
                objProp.Value = objValue;
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// The item of the open inspector, else the first selected item of the explorer, else null.
        /// </summary>
        public object GetCurrentItem()
        {
            if (!cCommonFunctions.LogAndCheck("GetCurrentItem", "bs365.cOutlookCode")) return null;
            try
            {
                _Inspector objInspector = cCommonFunctions.OutlookApp.ActiveInspector();
                if (objInspector != null && objInspector.CurrentItem != null)
                    return objInspector.CurrentItem;
                _Explorer objExplorer = cCommonFunctions.OutlookApp.ActiveExplorer();
                if (objExplorer != null && objExplorer.Selection != null && objExplorer.Selection.Count > 0)
                    return objExplorer.Selection[1];
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return null;
        }

        /// <summary>
        /// First day of the calendar week: 0 Sunday .. 6 Saturday.
        /// </summary>
        public int FirstDayOfWeek()
        {
            if (!cCommonFunctions.LogAndCheck("FirstDayOfWeek", "bs365.cOutlookCode")) return 1;
            return (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        }

        /// <summary>
        /// The owner of the calendar being reported on: the Outlook profile's user.
        /// </summary>
        public string GetCalendarOrganizerName()
        {
            if (!cCommonFunctions.LogAndCheck("GetCalendarOrganizerName", "bs365.cOutlookCode")) return "";
            try
            {
                return cCommonFunctions.OutlookApp.Session.CurrentUser.Name;
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }
    }
}
