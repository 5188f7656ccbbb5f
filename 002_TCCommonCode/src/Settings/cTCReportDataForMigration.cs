/*
 * Holds a report's start and end dates, current date, tag filter choice and grid-view flag as
 * plain settable properties.
 */
using System;

namespace TCCommonCode.Settings
{
    #region App Report
    public class cTCReportDataForMigration
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public TCStatic.AppointmentTagFilter FilterOption { get; set; }

        public DateTime CurrentDate { get; set; }

        public bool IsGridView { get; set; }

    }
    #endregion
}
