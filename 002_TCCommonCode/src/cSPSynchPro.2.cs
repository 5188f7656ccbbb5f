using System.Collections.Generic;

namespace TCCommonCode
{
    public partial class cSPSynchPro
    {
        // The appointments the instruction carries (sent to the sync process, merged back from its answer).
        public List<cTCAppointment> Apps { get; set; }
    }
}
