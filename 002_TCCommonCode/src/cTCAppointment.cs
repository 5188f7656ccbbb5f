/*
 * Converts between an Outlook appointment item and this time-tracking record, in both directions.
 * ReadfromOutlook turns the item's categories into Tags through a cMarking, its minutes into a
 * Duration string of hours, and BillingInformation into Posted. It also reads expenses and the ID
 * user property, and links exception occurrences to their series. SavetoOutlook turns Tags back
 * into a marking and writes subject, body, times, categories, ID, posted date and expenses onto
 * the item. Most methods return early when LogAndCheck fails and pass exceptions to cErrorHandling
 * instead of throwing, so a failed step leaves the record or item partly updated.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using System.Diagnostics;
using bs365;
using System.Windows.Forms;
using Exception = System.Exception;

namespace TCCommonCode
{
    public partial class cTCAppointment : cKAppointment, IComparable

    {
        public cTCAppointment()
        {
            _UserName = "";
            _objMarking = null;
            Duration = "0";

            // Tags gets one slot per tag collection in the personal settings, and ReadfromOutlook
            // fills it by position. This relies on a marking never holding more entries than there
            // are collections.
            Tags = new string[TCStatic.objPersonalSettings.TagCollections.Count];
        }

        /// <summary>
        /// Lets a caller pass an already built marking. It is stored before the override runs, so
        /// the override does not rebuild the marking from the item's Categories.
        /// </summary>
        public void ReadfromOutlook(_AppointmentItem objAppItem, cMarking objMarking)
        {

            if (!cCommonFunctions.LogAndCheck("ReadfromOutlook", "TCCommonCode.cTCAppointment"))
                return;

            try
            {
                _objMarking = objMarking;
                ReadfromOutlook(objAppItem, false);
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        public override void ReadfromOutlook(_AppointmentItem objAppItem, bool ReadBody)
        {
            if (!cCommonFunctions.LogAndCheck("ReadfromOutlook", "TCCommonCode.cTCAppointment"))
                return;
            try
            {
                base.ReadfromOutlook(objAppItem, ReadBody);

                // The marking is built from Categories only when none is set. _objMarking is never
                // cleared on this instance, so a second read on the same object reuses the first
                // marking.
                if (_objMarking == null)
                {
                    _objMarking = new cMarking();
                    _objMarking.BillingToMarkings(objAppItem.Categories);
                }

                // Markings are copied into Tags by position, and null or empty entries become "".
                int i = 0;
                foreach (string mark in _objMarking.colMarkings)
                {
                    if (!string.IsNullOrEmpty(mark))
                    {
                        Tags[i] = mark;
                    }
                    else
                    {
                        Tags[i] = "";
                    }
                    i++;
                }

                // Outlook gives Duration in minutes, and CalcDuration turns it into hours. For
                // example, 90 minutes with no conversion settings becomes "1.5".
                Duration = CalcDuration(objAppItem.Duration).ToString();

                // An empty BillingInformation shows the language's "not posted" text. Text that
                // parses as a date is shown as a short date in the current culture, and any other
                // text is kept unchanged.
                string pos = objAppItem.BillingInformation;
                if (string.IsNullOrEmpty(pos))
                {
                    pos = TCStatic.objLang.LNGNOTPOSTED;
                }
                else
                {
                    try
                    {
                        DateTime posDate;

                        if (DateTime.TryParse(pos, out posDate))
                        {
                            pos = posDate.ToShortDateString();
                        }
                    }
                    catch
                    { }
                }

                Posted = pos;

                // Expenses are read only when the setting is on. Otherwise objExpenses keeps
                // whatever value it had.
                if (TCStatic.objPersonalSettings.ExpenseEnable)
                {
                    cExpensesValues objEV = new cExpensesValues();
                    objEV.ReadExpensesValues(objAppItem);
                    objExpenses = objEV;
                }

                cOutlookCode objCode;

                objCode = new cOutlookCode();

                // The ID is kept as an integer user property named by TCStatic.TCSPID, and it
                // reads as 0 when the property is absent.
                ID = objCode.getOutlookItemUserPropety(objAppItem, TCStatic.TCSPID, 0, OlUserPropertyType.olInteger);

                if (IsRecurring)
                {
                    RecUID = objCode.getOutlookItemUserPropety(objAppItem, "TCRecUID", "", OlUserPropertyType.olText);
                }


                // For a changed occurrence, RecUID is taken from the Parent when the Parent is an
                // appointment. When the occurrence carries the same ID as its series, ID is reset
                // to 0 and the series ID moves to RecMasterSeriesItemID, so the occurrence is not
                // held under the series' ID.
                if (objAppItem.IsRecurring)
                {
                    if (objAppItem.RecurrenceState == OlRecurrenceState.olApptException)
                    {
                        if (objAppItem.Parent is _AppointmentItem)
                        {
                            long SPIDRec = objCode.getOutlookItemUserPropety(objAppItem.Parent, TCStatic.TCSPID, 0, OlUserPropertyType.olInteger);
                            RecUID = objCode.getOutlookItemUserPropety(objAppItem.Parent, "TCRecUID", "", OlUserPropertyType.olText);

                            if (SPIDRec == ID)
                            {
                                ID = 0;
                                RecMasterSeriesItemID = SPIDRec;
                            }
                        }
                    }
                }

                // This runs last because it reads Start, which must already have been set by the
                // base read.
                SetWeekDay();
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Rebuilds a marking from Tags and hands it to the main save. When the call comes from
        /// example data, SaveBody is false and the item's Body is left untouched.
        /// </summary>
        public void SavetoOutlook(_AppointmentItem objAppItem, bool SaveItem, bool CalledFromExampleData = false)
        {

            if (!cCommonFunctions.LogAndCheck("SavetoOutlook", "TCCommonCode.cTCAppointment"))
                return;
            try
            {
                cMarking objMarking = new cMarking();

                if (Tags != null)
                {
                    string strMarkings = "";
                    // Tags are joined with the local list separator, which is the form
                    // BillingToMarkings splits on. It skips empty entries and places each tag by
                    // name in the first list holding it after the previous tag's list, so the
                    // positions come from the tag lists rather than from the separators.
                    foreach (string tag in Tags)
                    {
                        if (string.IsNullOrEmpty(strMarkings))
                        {
                            strMarkings = tag;
                        }
                        else
                        {
                            strMarkings = strMarkings + cCommonFunctions.GetLocalListSaprator() + tag;
                        }
                    }

                    // When Tags is null, an empty marking is passed on, and its categories are
                    // what get written.
                    objMarking.BillingToMarkings(strMarkings);
                }


                // SaveObj is passed as the SaveBody parameter of the overload, not as a save flag.
                bool SaveObj = !CalledFromExampleData;
                SavetoOutlook(objAppItem, SaveItem, objMarking, SaveObj);
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Writes the record onto the item, calling Save only when SaveItem is true. Otherwise the
        /// caller must save the item itself.
        /// </summary>
        public void SavetoOutlook(_AppointmentItem objAppItem, bool SaveItem, cMarking objMarking,  bool SaveBody = true)
        {
            if (!cCommonFunctions.LogAndCheck("SavetoOutlook", "TCCommonCode.cTCAppointment"))
                return;
            try
            {
                cOutlookCode objCode = new cOutlookCode();


                // An item that is recurring in Outlook but not in the record loses its recurrence
                // pattern before anything else is written.
                if (objAppItem != null && objAppItem.IsRecurring && !IsRecurring)
                {
                    objAppItem.ClearRecurrencePattern();
                }

                if (objAppItem != null)
                {
                    if (objAppItem.RecurrenceState == OlRecurrenceState.olApptOccurrence || objAppItem.RecurrenceState == OlRecurrenceState.olApptException)
                    {
                        // An occurrence whose Outlook start lies 24 hours or more after the
                        // record's Start is left completely unwritten. For example, item start day
                        // 3 09:00 and record start day 1 09:00 give 48 hours, so the method
                        // returns. A record later than the item gives a negative value, and the
                        // write continues.
                        if ((objAppItem.Start - Start).TotalHours >= 24)
                        {
                            return;
                        }
                    }

                    objAppItem.Subject = Subject;

                    if (SaveBody)
                    {
                        cHTMLProcessor objPWN = new cHTMLProcessor();
                        // The record body is HTML, and the Outlook body gets a plain-text
                        // conversion of it.
                        objAppItem.Body = objPWN.HTMLtoTextUsingDoc(Body);
                        }

                    // For a recurring record on the series master, only categories and TCRecUID
                    // are written here. Start and End are not touched in this branch.
                    if (IsRecurring && objAppItem.RecurrenceState == OlRecurrenceState.olApptMaster)
                    {
                        objAppItem.Categories = objMarking.MarkingCategories();

                        objCode.setOutlookItemUserPrperty(objAppItem, "TCRecUID", RecUID, OlUserPropertyType.olText);
                    }
                    else
                    {
                        // Start and End are changed only when they differ. A failure setting End
                        // is swallowed so the remaining fields still get written. All-day events
                        // have only Start set.
                        if (AllDayEvent == false)
                        {
                            if (objAppItem.Start != Start)
                            {
                                objAppItem.Start = Start;
                            }

                            try
                            {
                                if (objAppItem.End != EndDate)
                                {
                                    objAppItem.End = EndDate;
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        else
                        {
                            if (objAppItem.Start != Start)
                            {
                                objAppItem.Start = Start;
                            }
                        }
                    }

                    // A failed AllDayEvent change is swallowed, and the item keeps its previous
                    // flag.
                    if (objAppItem.AllDayEvent != AllDayEvent)
                    {
                        try
                        {
                            objAppItem.AllDayEvent = AllDayEvent;
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    // For a non-recurring record, Start and End are written again after
                    // AllDayEvent has been set, so the item finishes with the record's times.
                    // Categories are written here too.
                    if (IsRecurring == false)
                    {
                        objAppItem.Start = Start;

                        if (AllDayEvent == false)
                        {
                            objAppItem.End = EndDate;
                        }

                        objAppItem.Categories = objMarking.MarkingCategories();
                    }

                    // The ID property is written only for a positive ID that differs from the
                    // stored one, so an unchanged ID does not alter the item.
                    if (ID > 0)
                    {
                        long SPID = objCode.getOutlookItemUserPropety(objAppItem, TCStatic.TCSPID, 0, OlUserPropertyType.olInteger);
                        if (SPID != ID)
                        {
                            objCode.setOutlookItemUserPrperty(objAppItem, TCStatic.TCSPID, ID, OlUserPropertyType.olInteger);
                        }
                    }

                    // Posted stays unwritten when it is empty or holds the "not posted" text.
                    if (!string.IsNullOrEmpty(Posted) && Posted != TCStatic.objLang.LNGNOTPOSTED)
                    {
                        // A posted date already on the item is never overwritten. Posted is
                        // written only into an empty BillingInformation, and the "not posted"
                        // text that ReadfromOutlook gives for an empty one is not written.
                        if (string.IsNullOrEmpty(objAppItem.BillingInformation))
                        {
                            objAppItem.BillingInformation = Posted;
                        }
                    }

                    if (objExpenses != null)
                    {
                        // The expense values are copied into a fresh cExpensesValues, which writes
                        // them onto the item.
                        cExpensesValues objEV = new cExpensesValues();
                        objEV.ExpenseValue1 = objExpenses.ExpenseValue1;
                        objEV.ExpenseValue2 = objExpenses.ExpenseValue2;
                        objEV.ExpenseValue3 = objExpenses.ExpenseValue3;
                        objEV.ExpenseValue4 = objExpenses.ExpenseValue4;
                        objEV.ExpenseValue5 = objExpenses.ExpenseValue5;
                        objEV.SetExpensesValue(objAppItem);
                    }

                    if (SaveItem)
                    {
                        objAppItem.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Writes the ID property and saves at once, but only when ID is positive and differs from
        /// the stored value. Unlike the other methods it has no LogAndCheck and no try block, so
        /// exceptions reach the caller.
        /// </summary>
        public void UpdateSPID(_AppointmentItem objAppItem)
        {
            if (ID > 0)
            {
                cOutlookCode objCode = new cOutlookCode();

                long SPID = objCode.getOutlookItemUserPropety(objAppItem, TCStatic.TCSPID, 0, OlUserPropertyType.olInteger);
                if (SPID != ID)
                {
                    objCode.setOutlookItemUserPrperty(objAppItem, TCStatic.TCSPID, ID, OlUserPropertyType.olInteger);
                    objAppItem.Save();
                }
            }
        }

        /// <summary>
        /// Turns minutes into hours. With Convert24 on, exactly 1440 minutes becomes the configured
        /// hours for a full day, and longer spans go to WholeDays. With RemoveLunch on, the lunch
        /// hours are subtracted once when the result is over 7 hours and the span is not over a
        /// day. For example, 480 minutes gives 8, minus the lunch hours. Spans over 1440 are
        /// skipped here because WholeDays already subtracts lunch for each day. Without Convert24,
        /// a span over 1440 can still have lunch subtracted once if it does not exceed a day.
        /// </summary>
        public decimal CalcDuration(long lngDuration)
        {
            if (!cCommonFunctions.LogAndCheck("CalcDuration", "TCCommonCode.cTCAppointment")) return 0;
            try
            {
                decimal decDuration;

                decDuration = 0;

                decDuration = Convert.ToDecimal(lngDuration) / 60;

                if (TCStatic.objPersonalSettings.Convert24)
                {
                    if (lngDuration == 1440)
                    {
                        decDuration = TCStatic.objPersonalSettings.decConvert24Hours();
                    }
                    else if (lngDuration > 1440)
                    {
                        decDuration = WholeDays(lngDuration);
                    }
                }


                if (TCStatic.objPersonalSettings.RemoveLunch)
                {
                    if (decDuration > 7)
                    {
                        if (lngDuration > 1440)
                        {
                        }
                        else
                        {
                            decDuration -= Convert.ToDecimal(TCStatic.objPersonalSettings.decRemoveLunchHours());
                        }
                    }
                }

                return decDuration;
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
                return 0;
            }
        }

        private decimal WholeDays(long lngDuration)
        {
            if (!cCommonFunctions.LogAndCheck("WholeDays", "TCCommonCode.cTCAppointment")) return 0;
            try
            {
                // Integer division gives the number of whole days. For example, 3000 minutes gives
                // 2 days (2880) and a remainder of 120.
                long duration = Math.Abs(lngDuration / 1440);

                decimal decTemp;

                if ((duration * 1440) == lngDuration)
                {
                    // A span of exact days becomes the days times the configured full-day hours.
                    // With 2 days and an 8-hour setting, this gives 16.
                    decTemp = duration * TCStatic.objPersonalSettings.decConvert24Hours();
                }
                else
                {
                    // The leftover minutes are added as real hours on top of the converted days.
                    // In the 3000-minute example, the 120 leftover minutes add 2 hours.
                    decimal decWD = (lngDuration - (duration * 1440));
                    if (decWD > 0)
                    {
                        decWD = decWD / 60;
                    }

                    decTemp = duration * TCStatic.objPersonalSettings.decConvert24Hours() + decWD;
                }

                if (TCStatic.objPersonalSettings.RemoveLunch)
                {
                    // Lunch is subtracted once per whole day, but not for the leftover part.
                    decTemp -= duration * Convert.ToDecimal(TCStatic.objPersonalSettings.decRemoveLunchHours());
                }

                return decTemp;
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
                return 0;
            }
        }

        void SetWeekDay()
        {
            if (!cCommonFunctions.LogAndCheck("SetWeekDay", "TCCommonCode.cTCAppointment"))
                return;
            try
            {
                // Stores the weekday as its number in text, from "0" for Sunday to "6" for
                // Saturday.
                WeekdayName = Convert.ToInt32(Start.DayOfWeek).ToString();
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        public int CompareTo(Object obj)
        {
            // Sorts appointments by Start. The argument must be a cTCAppointment, or the cast
            // throws.
            return Start.CompareTo(((cTCAppointment)obj).Start);
        }


        public void SetRecurringinOL(_AppointmentItem ouApp)
        {
            if (!cCommonFunctions.LogAndCheck("SetRecurringinOL", "TCCommonCode.cTCAppointment"))
                return;
            try
            {
                // Duration holds the hours computed by CalcDuration as text (e.g. "1.5"); the
                // series is given its length in whole minutes.
                base.SetRecurringinOL(ouApp, Convert.ToInt32(getDecimalDuration() * 60), AllDayEvent);
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        public string UserName
        {
            // A plain wrapper over _UserName, which the constructor sets to "".
            get { return _UserName; }
            set { _UserName = value; }
        }

        /// <summary>
        /// The cost is normalised on every read. A blank value becomes "0". A value that does not
        /// parse under the current culture (thousands separators are not taken) gets its decimal
        /// separator swapped and is rounded to 2 places. For example, "12,5" under a "." format
        /// becomes "12.5".
        /// </summary>
        public string Cost
        {
            get
            {
                try
                {
                    // The getter writes the normalised value back into _Cost, so the stored text
                    // changes on every read.
                    if (string.IsNullOrEmpty(_Cost))
                    {
                        _Cost = "0";
                    }

                    decimal decCost;
                    decCost = 0;
                    if (decimal.TryParse(_Cost, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out decCost))
                    {
                        // A value that parses is rewritten in the current culture's format. For
                        // example, "5.50" under a "." culture becomes "5.50", keeping its digits.
                        _Cost = decCost.ToString();
                    }
                    else
                    {
                        // Only one separator is swapped, and only when it is the opposite of the
                        // culture's decimal separator.
                        if (_Cost.Contains(",") && cCommonFunctions.GetDecimalFormat() == ".")
                        {
                            _Cost = _Cost.Replace(",", ".");
                        }
                        else if ((_Cost.Contains(".") && cCommonFunctions.GetDecimalFormat() == ","))
                        {
                            _Cost = _Cost.Replace(".", ",");
                        }
                        // The swapped text is parsed in the current culture. If it still fails,
                        // the exception is logged and the partly changed _Cost is returned.
                        _Cost = Math.Round(decimal.Parse(_Cost), 2).ToString();
                    }
                }
                catch (Exception ex)
                {
                    cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false, "_Cost = " + _Cost);
                }

                return _Cost;
            }
            set { _Cost = value; }
        }

        /// <summary>
        /// Reads the normalised Cost and parses it in the current culture, rounding to 2 places.
        /// When parsing fails, the error is logged and 0 is returned.
        /// </summary>
        public decimal getDecimalCost()
        {
            decimal decCost;
            decCost = 0;
            if (!cCommonFunctions.LogAndCheck("getDecimalCost", "cKAppointment")) return decCost;
            try
            {
                // Cost never returns empty text here, because the getter replaces blank with "0".
                // Parsing therefore decides the result.
                if (string.IsNullOrEmpty(Cost))
                {
                    decCost = 0;
                }
                else
                {
                    decCost = Math.Round(decimal.Parse(Cost), 2);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEx = new cErrorHandling(new StackTrace(1, true), ex, false);
            }

            return Math.Round(decCost, 2);
        }
    }
}
