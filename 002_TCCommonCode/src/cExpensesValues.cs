/*
 * Holds five expense texts for an Outlook appointment and moves them between three places: the
 * item's user properties ExpenseLabel1 to ExpenseLabel5, a semicolon-separated string, and the
 * ExpenseValue properties. The property getters turn a null field into "", but SetExpensesValue
 * and ToString read the backing fields directly and so see the raw values. Each method first asks
 * cCommonFunctions.LogAndCheck and exits without changes when it refuses; exceptions go to
 * cErrorHandling.
 */
using System;
using bs365;
using Microsoft.Office.Interop.Outlook;

namespace TCCommonCode
{
   public class cExpensesValues
    {
        private string _ExpenseValue1;
        /// <summary>
        /// Only this getter trims, and only the copy it returns. A stored "  taxi " reads as "taxi"
        /// here but keeps its spaces in ToString and SetExpensesValue.
        /// </summary>
        public string ExpenseValue1
        {
            get
            {
                if (_ExpenseValue1 == null)
                {
                    _ExpenseValue1 = "";
                }

                return _ExpenseValue1.Trim();
            }
            set { _ExpenseValue1 = value; }
        }
        private string _ExpenseValue2;
        /// <summary>
        /// The getters for values 2 to 5 replace null with "" but do not trim.
        /// </summary>
        public string ExpenseValue2 { get { if (_ExpenseValue2 == null) { _ExpenseValue2 = ""; } return _ExpenseValue2; } set { _ExpenseValue2 = value; } }
        private string _ExpenseValue3;
        public string ExpenseValue3 { get { if (_ExpenseValue3 == null) { _ExpenseValue3 = ""; } return _ExpenseValue3; } set { _ExpenseValue3 = value; } }
        private string _ExpenseValue4;
        public string ExpenseValue4 { get { if (_ExpenseValue4 == null) { _ExpenseValue4 = ""; } return _ExpenseValue4; } set { _ExpenseValue4 = value; } }
        private string _ExpenseValue5;
        public string ExpenseValue5 { get { if (_ExpenseValue5 == null) { _ExpenseValue5 = ""; } return _ExpenseValue5; } set { _ExpenseValue5 = value; } }
     


        public void SetExpensesValue(_AppointmentItem ouiItem)
        {
            if (!cCommonFunctions.LogAndCheck("SetExpensesValue", "TCCommonCode.cExpenses", ""))
                return;

            try
            {
                cOutlookCode objOutlookCode = new cOutlookCode();

                // The raw fields are passed, so a value never set or read is sent as null rather
                // than the getters' "". Value 1 is sent untrimmed.
                objOutlookCode.setOutlookItemUserPrperty(ouiItem, "ExpenseLabel1", _ExpenseValue1, OlUserPropertyType.olText);
                objOutlookCode.setOutlookItemUserPrperty(ouiItem, "ExpenseLabel2", _ExpenseValue2, OlUserPropertyType.olText);
                objOutlookCode.setOutlookItemUserPrperty(ouiItem, "ExpenseLabel3", _ExpenseValue3, OlUserPropertyType.olText);
                objOutlookCode.setOutlookItemUserPrperty(ouiItem, "ExpenseLabel4", _ExpenseValue4, OlUserPropertyType.olText);
                objOutlookCode.setOutlookItemUserPrperty(ouiItem, "ExpenseLabel5", _ExpenseValue5, OlUserPropertyType.olText);                
                                
            }
            catch (System.Exception ex)
            {
                // Handle the error event.
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return;

        }


        public void ReadExpensesValues(_AppointmentItem ouiItem)        
        {
            if (!cCommonFunctions.LogAndCheck("ReadExpensesValues", "TCCommonCode.cExpenses", ""))
                return;

            try
            {
                cOutlookCode objOutlookCode = new cOutlookCode();

                // "" is the default passed for a missing property. If one call throws, the fields
                // read before it keep their new values and the later ones keep the old.
                _ExpenseValue1 = objOutlookCode.getOutlookItemUserPropety(ouiItem, "ExpenseLabel1", "", OlUserPropertyType.olText);
                _ExpenseValue2 = objOutlookCode.getOutlookItemUserPropety(ouiItem, "ExpenseLabel2", "", OlUserPropertyType.olText);
                _ExpenseValue3 = objOutlookCode.getOutlookItemUserPropety(ouiItem, "ExpenseLabel3", "", OlUserPropertyType.olText);
                _ExpenseValue4 = objOutlookCode.getOutlookItemUserPropety(ouiItem, "ExpenseLabel4", "", OlUserPropertyType.olText);
                _ExpenseValue5 = objOutlookCode.getOutlookItemUserPropety(ouiItem, "ExpenseLabel5", "", OlUserPropertyType.olText);
              
            }
            catch (System.Exception ex)
            {
                // Handle the error event.
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return;

        }


        public void FromString(string Expenses)
        {
            if (!cCommonFunctions.LogAndCheck("FromString", "TCCommonCode.cExpenses", ""))
                return;
             
            try
            {
                // null or "" leaves the current values unchanged instead of clearing them.
                if (string.IsNullOrEmpty(Expenses) )
                {
                    return;
                }
                                
                // Parts map to the five values in order, and extra parts are ignored. "a;b" sets
                // only values 1 and 2 and leaves 3 to 5 as they were. A value that itself contains
                // ';' shifts every later value.
                string[] parts = Expenses.Split(";".ToCharArray());

                for (int index = 0; index <= parts.Length - 1; index++)
                {
                    if (index == 0)
                    {
                        _ExpenseValue1 = parts[index];
                    }
                    else if (index == 1)
                    {
                        _ExpenseValue2 = parts[index];
                    }
                    else if (index == 2)
                    {
                        _ExpenseValue3 = parts[index];
                    }
                    else if (index == 3)
                    {
                        _ExpenseValue4 = parts[index];
                    }
                    else if (index == 4)
                    {
                        _ExpenseValue5 = parts[index];
                    }

                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }


        public override string ToString()
        {
            string toString = "";
            if (!cCommonFunctions.LogAndCheck("ToString", "TCCommonCode.cExpenses", ""))
                return toString;

            try
            {
                
                // Every value is followed by ';', so "a" to "e" give "a;b;c;d;e;" and all-null
                // fields give ";;;;;". FromString ignores the empty sixth part this trailing ';'
                // creates, so the string round-trips.
                toString = _ExpenseValue1 + ";" + _ExpenseValue2 + ";" + _ExpenseValue3 + ";" + _ExpenseValue4 + ";" + _ExpenseValue5 + ";";
                
            }
            catch (System.Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return toString;

        }
    }
}
