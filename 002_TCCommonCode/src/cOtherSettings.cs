/*
 * Holds named application settings as text in a dictionary and moves them to and from the database
 * through the shared TCStatic.objDataLayer. The constructor seeds each known name with a default
 * through SetValue. FromDatabase passes the object to the data layer's GetOtherSettings, and
 * ToDatabase sends each entry to AddEditOtherSetting and stores the returned object back. SetValue
 * turns any value into its stored text, and GetValue converts that text to a string, boolean,
 * integer or date, falling back to a fixed default when the name is missing or the text does not
 * convert.
 */
using System.Collections.Generic;
using System.Linq;
using TCCommonCode.DBCode;

namespace TCCommonCode
{
    /// <summary>
    /// One named setting whose value is always kept as text; an ID of 0 is what SetValue gives a
    /// name that was not yet in DicList.
    /// </summary>
    public class cOtherSetting
    {
        public int ID
        {
            get;
            set;
        }
        public string PropName
        {
            get;
            set;
        }
        public string PropValue
        {
            get;
            set;
        }
        public cOtherSetting()
        {
        }
    }

    public class cOtherSettings
    {
        /// <summary>
        /// Keyed by the trimmed setting name with the default string comparer, so keys are
        /// case-sensitive.
        /// </summary>
        public Dictionary<string, cOtherSetting> DicList
        {
            get;
            set;
        }

        /// <summary>
        /// Every default goes through SetValue, so each starts with ID 0 and text values such as
        /// "0" or "1"; the expense labels take the language texts of TCStatic.objLang, which must
        /// be set before this constructor runs.
        /// </summary>
        public cOtherSettings()
        {
            DicList = new Dictionary<string, cOtherSetting>();

            SetValue("ENABLEEMAILDOMAIN", 0);

            SetValue("EnableDefaultValue", 0);
            SetValue("DefaultVaueMeta1", "");
            SetValue("DefaultVaueMeta2", "");
            SetValue("DefaultVaueMeta3", "");
            SetValue("ENABLEEXPENSES", 0);
            SetValue("EXPENSELABEL1", TCStatic.objLang.LNGMILE);
            SetValue("EXPENSELABEL2", TCStatic.objLang.LNGMILECOST);
            SetValue("EXPENSELABEL3", TCStatic.objLang.LNGPERDIEM);
            SetValue("EXPENSELABEL4", TCStatic.objLang.LNGOTHER);
            SetValue("EXPENSELABEL5", TCStatic.objLang.LNGDESCRIPTION);
            SetValue("REPORTINGONBEHALF", 0);
            SetValue("AllowAllEmptyFields", 0);
            SetValue("EnablePlanningInformation", 0);
            SetValue("ENABLEMETAMANDATORY", 0);
            SetValue("ADDMETAINAPPBODY", 0);
            SetValue("AdminSpecifiedPersonalRate", 0);
            SetValue("ADDepartment", 0);
            SetValue("AllowAutoAddProperties", 1);
            SetValue("HidePersonalMore", 0);
            SetValue("EnableItems", 0);
            SetValue("HideStatistics", 0);
            SetValue("Marknewappointentwithdefaultmetadata", 0);
        }

        public void FromDatabase()
        {

            string MethodName = "FromDatabase";

            if (!bs365.cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cOtherSettings", "", "")) { return; }

            try
            {

                // Creates the shared data layer on first use; ToDatabase does not do this and
                // skips all writes when it is missing.
                if (TCStatic.objDataLayer == null) { TCStatic.objDataLayer = new TCCommonCode.DBCode.cDataLayer(); } 

                TCStatic.objDataLayer.GetOtherSettings(this);

            }

            catch (System.Exception ex)
            {

                bs365.cErrorHandling ErrHand = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);

            }

        }

        /// <summary>
        /// Sends each entry to AddEditOtherSetting by reference, so the data layer can hand back a
        /// changed object, and puts that object back in DicList. An exception stops the loop and
        /// goes to cErrorHandling, so entries after the failing one are not sent.
        /// </summary>
        public void ToDatabase()
        {

            cOtherSetting objSetting = null;
            string MethodName = "ToDatabase";

            if (!bs365.cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cOtherSettings", "", "")) { return; }

            try
            {

                if (DicList != null)
                {
                    for (int index = 0; index <= DicList.Count - 1; index++)
                    {
                        var strKey = DicList.ElementAt(index).Key;

                        objSetting = DicList[strKey];

                        // Entries that already have a database ID are written back under their own
                        // key; entries with ID 0 are stored under the PropName of the object the
                        // data layer returns.
                        if (objSetting.ID != 0)
                        {

                            if (TCStatic.objDataLayer != null)
                            {
                                TCStatic.objDataLayer.AddEditOtherSetting(ref objSetting);
                                DicList[strKey] = objSetting;
                            }

                        }
                        else
                        {
                            objSetting.ID = 0;
                            if (TCStatic.objDataLayer != null)
                            {
                                TCStatic.objDataLayer.AddEditOtherSetting(ref objSetting);
                                if (objSetting != null)
                                {
                                    DicList[objSetting.PropName] = objSetting;
                                }
                            }

                        }



                    }
                }

            }

            catch (System.Exception ex)
            {

                bs365.cErrorHandling ErrHand = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);

            }

        }

        /// <summary>
        /// Stores Value as text under the trimmed name, replacing any existing entry but carrying
        /// over its ID, so replacing a value does not reset the ID to 0.
        /// </summary>
        public void SetValue(string PropName, object Value)
        {

            string MethodName = "SetValue";

            if (!bs365.cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cOtherSettings", "", "")) { return; }

            try
            {
                cOtherSetting objSetting;

                try
                {
                    if (Value == null)
                    {
                        // A null value is stored as an empty string.
                        Value = "";
                    }
                }
                catch
                {
                }
                objSetting = new cOtherSetting();
                int intID = 0;
                // The name is used trimmed throughout, as DicList keys its entries.
                if (DicList.ContainsKey(PropName.Trim()))
                {

                    try
                    {
                        intID = System.Convert.ToInt32(DicList[PropName.Trim()].ID);
                    }
                    catch
                    {
                    }

                }
                objSetting.ID = intID;
                objSetting.PropName = PropName.Trim();
                // The texts "Checked" and "Unchecked" become "1" and "0", which GetValue with
                // dtBoolean reads as true and false; any other value is stored through ToString,
                // so SetValue("EnableItems", 1) stores "1".
                if (Value.ToString() == "Checked")
                {
                    objSetting.PropValue = "1";
                }
                else if (Value.ToString() == "Unchecked")
                {
                    objSetting.PropValue = "0";
                }

                else
                {
                    objSetting.PropValue = Value.ToString();
                }
                DicList[PropName.Trim()] = objSetting;

            }


            catch (System.Exception ex)
            {

                bs365.cErrorHandling ErrHand = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);

            }

        }

        /// <summary>
        /// Returns the stored text converted to the requested type inside a dynamic. A missing name
        /// gives "", false, 0 or the current date and time. A DataType the switch does not handle
        /// gives null, and so do a LogAndCheck refusal and an unexpected exception, so callers
        /// casting the result must allow for null.
        /// </summary>
        public dynamic GetValue(string PropName, TCStatic.PropertyDataType DataType = TCStatic.PropertyDataType.dtString)
        {
            string strValue;
            object objValue = null;
            string MethodName = "GetValue";

            if (!bs365.cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cOtherSettings", "", "")) { return null; }

            try
            {

                string StrValue = null;
                if (DicList.ContainsKey(PropName.Trim()))
                {
                    switch (DataType)
                    {
                        case TCStatic.PropertyDataType.dtString:
                        {
                            StrValue = DicList[PropName.Trim()].PropValue;
                            objValue = StrValue;
                            break;
                        }
                        case TCStatic.PropertyDataType.dtBoolean:
                        {
                            strValue = DicList[PropName.Trim()].PropValue;
                            // Only "1" and "Checked" count as true; any other text, such as "0" or
                            // "", is false.
                            if (strValue == "Checked" | strValue == "1")
                            {
                                objValue = true;
                            }
                            else
                            {
                                objValue = false;
                            }
                            break;
                        }
                        case TCStatic.PropertyDataType.dtInteger:
                        {
                            strValue = DicList[PropName.Trim()].PropValue;
                            try
                            {
                                // Text that does not convert to an Int32, including an empty
                                // string, yields 0.
                                objValue = System.Convert.ToInt32(strValue);
                            }
                            catch
                            {
                                objValue = 0;
                            }
                            break;
                        }
                        case TCStatic.PropertyDataType.dtDate:
                        {
                            strValue = DicList[PropName.Trim()].PropValue;
                            try
                            {
                                // Text that does not parse as a date makes the result the current
                                // date and time.
                                objValue = System.Convert.ToDateTime(strValue);
                            }
                            catch
                            {
                                int intSeconds = 0;
                                System.TimeSpan TS = new System.TimeSpan(intSeconds, 0, 0);
                                System.DateTime Date = System.DateTime.Now;
                                Date = Date.Date;
                                objValue = Date.Add(TS);
                                objValue = System.DateTime.Now;
                            }
                            break;
                        }

                    }

                }
                else
                {
                    switch (DataType)
                    {
                        case TCStatic.PropertyDataType.dtString:
                        {
                            objValue = "";
                            break;
                        }
                        case TCStatic.PropertyDataType.dtBoolean:
                        {
                            objValue = false;
                            break;
                        }
                        case TCStatic.PropertyDataType.dtInteger:
                        {
                            objValue = 0;
                            break;
                        }
                        case TCStatic.PropertyDataType.dtDate:
                        {
                            objValue = System.DateTime.Now;
                            break;
                        }
                    }
                }




                return objValue;

            }

            catch (System.Exception ex)
            {

                bs365.cErrorHandling ErrHand = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return null;

            }

        }

    }
}
