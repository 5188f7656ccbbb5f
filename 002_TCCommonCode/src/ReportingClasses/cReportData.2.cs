/*
 * Gives cReportData a public, settable list of cTCAppointment entries.
 */
using System.Collections.Generic;

namespace TCCommonCode.ReportingClasses
{
    public partial class cReportData
    {
        public List<cTCAppointment> lstAppointments { get; set; }
    }
}
