/*
 * Models a reporting calendar grid: a week holds seven days, and each day holds twenty-four hourly
 * flags where true means busy. FindFreeSlot reads those flags to choose a starting hour for a run
 * of the given length, and SetBusy writes them, so marking the returned run busy makes later
 * searches treat it as taken. Both methods return early when LogAndCheck fails and pass any
 * exception to cErrorHandling.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TCCommonCode.ReportingClasses
{
    public class cDay
    {
        public cHours Hours { get; set; }
        public decimal TotalHours { get; set; }
        public decimal OutlookTotal { get; set; }

        public string WeekDayName { get; set; }
        public string ColumnName { get; set; }

        public DateTime DayDate { get; set; }

        /// <summary>
        /// Each day gets its own cHours, so marking an hour busy on one day leaves the other days
        /// free.
        /// </summary>
        public cDay()
        {
            this.Hours = new cHours();
        }

        ~cDay()
        {
            this.Hours = null;
        }


    }
    public class cHours
    {
        public Dictionary<string, bool> DicHours;

        public cHours()
        {
            this.DicHours = new Dictionary<string, bool>();

            // Keys run from h0 to h23, all false meaning free; both search and marking build keys
            // the same way, as "h" plus the hour number.
            for (int intHourNum = 0; intHourNum <= 23; intHourNum++)
            {
                this.DicHours.Add("h" + intHourNum, false);
            }

        }

        ~cHours()
        {
            this.DicHours.Clear();
            this.DicHours = null;
        }


        #region Functions
        /// <summary>
        /// Returns the first hour of a free run of HoursDuration hours, searching 8-23 first and then
        /// 7 down to 1, falling back to 8; returns 0 when LogAndCheck fails or on error.
        /// </summary>
        public int FindFreeSlot(decimal HoursDuration)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("FindFreeSlot", "TCReportingLoader.cHours", "", "")) return 0;
            try
            {



                int x;
                int SlotCounter = 0;
                int FinalSlot = 0;


                // Start Looking between 8 and 23
                for (x = 8; x <= 23; x++)
                {
                    // A busy hour ends the current run, so both the count and the run start
                    // restart at the next free hour; e.g. with duration 2, h8 busy and h9 and h10
                    // free, the result is 9.
                    if (DicHours["h" + x])
                    {
                        // We found busy
                        SlotCounter = 0;
                        FinalSlot = 0;
                    }
                    else
                    {
                        // Current Slot is free
                        if (FinalSlot == 0)
                        {
                            FinalSlot = x;
                        }

                        // The count is in whole hours compared against a decimal, so a duration of
                        // 1.5 needs two free hours before the loop stops.
                        SlotCounter = SlotCounter + 1;
                        if (SlotCounter >= HoursDuration)
                        {
                            break;
                        }

                    }

                }
                // A free run at the end of the day that is too short is no slot
                if (SlotCounter < HoursDuration) FinalSlot = 0;

                // Reset so that a short free run left at the end of the day is not counted into
                // the backward search.
                SlotCounter = 0;
                // We haven't found room looking again backwards

                if (FinalSlot == 0)
                {
                    // Start Looking from 7 back to 1
                    for (x = 7; x > 0; x -= 1)
                    {
                        if (DicHours["h" + x])
                        {
                            // We found busy
                            SlotCounter = 0;
                            FinalSlot = 0;
                        }
                        else
                        {
                            // Current Slot is free
                            if (FinalSlot == 0)
                            {
                                FinalSlot = x;
                            }

                            SlotCounter = SlotCounter + 1;
                            if (SlotCounter >= HoursDuration)
                            {
                                // Moving the start to the lowest hour reached makes the result the
                                // first hour of the run; e.g. with duration 2 and h7 and h6 free,
                                // the result is 6, covering h6 and h7.
                                FinalSlot = x;
                                break;
                            }

                        }

                    }
                    // Nor is a free run too short at hour 1
                    if (SlotCounter < HoursDuration) FinalSlot = 0;
                }

                // if we didnt find any free slot just use hour 08
                if (FinalSlot == 0)
                {
                    // The fallback does not look at h8, so it can be returned while marked busy.
                    FinalSlot = 8;
                }


                return FinalSlot;
            }
            catch (Exception ex)
            {
                // The result is 0 here, the same value as a LogAndCheck refusal.
                bs365.cErrorHandling eh = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return 0;
            }

        }

        /// <summary>
        /// Marks Duration hours from StartHour on, e.g. start 8 and duration 2 mark h8 and h9.
        /// </summary>
        public void SetBusy(int StartHour, int Duration)
        {
            if (!bs365.cCommonFunctions.LogAndCheck("SetBusy", "TCReportingLoader.cHours", "", "")) return;
            try
            {
                // Covers StartHour through StartHour plus Duration minus one, and a Duration of
                // zero or less marks nothing; indexer assignment adds absent keys, so hours past
                // 23 create new entries instead of failing.
                for (int i = StartHour; i < StartHour + Duration; i++)
                {
                    this.DicHours["h" + i] = true;
                }
            }
            catch (Exception ex)
            {
                bs365.cErrorHandling eh = new bs365.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

        }
        #endregion

    }
    public partial class cReportData
    {
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public TCReportingStatic.AppointmentTagFilter  FilterOption { get; set; }

        public DateTime CurrentDate { get; set; }

        public bool IsGridView { get; set; }
    }

    public class cWeek
    {

        public Dictionary<string, cDay> DicDays { get; set; }

        public int RowNumber { get; set; }
        public cMarking Marking { get; set; }

        /// <summary>
        /// Column 1 gets key "0", column name "C1" and the grid start date, and column 7 gets key
        /// "6", "C7" and the start date plus six days, so days are looked up by their zero-based
        /// offset.
        /// </summary>
        public cWeek(DateTime dteGridStartDate)
        {
            this.DicDays = new Dictionary<string, cDay> { };

            for (int intColNum = 1; intColNum < 8; intColNum++)
            {
                cDay Day = new cDay();

                Day.WeekDayName = (intColNum - 1).ToString();
                Day.ColumnName = 'C'.ToString() + intColNum;
                Day.DayDate = dteGridStartDate.AddDays(intColNum - 1);

                this.DicDays.Add(Day.WeekDayName, Day);
            }

            this.Marking = new cMarking();
        }

        ~cWeek()
        {
            this.DicDays.Clear();
            this.DicDays = null;
            this.Marking = null;
            
        }

    }
}
