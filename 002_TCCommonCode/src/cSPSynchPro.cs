using bs365;

namespace TCCommonCode
{
    /// <summary>
    /// An instruction that gets passed through a callback file to tell the receiver which synchronisation to carry out.
    /// It uses SPSynchCallback.txt and SPAddinModuleCallback.txt
    /// </summary>
    public partial class cSPSynchPro
    {
        /// <summary>
        /// Serialised into the callback JSON, so renaming a member breaks files written by the
        /// other process.
        /// </summary>
        public enum SynchType
        {
            getLatest,
            AddEdit,
            Deletion,
            GetAllData, Backup, Settings, Full, SynchTime, CallSP
        }



        public SynchType synchType { get; set; }
        public bool RequireOLUpdate { get; set; } 

        public cSPSynchPro()
        {
            // Defaults to true, so an instruction asks for an Outlook update unless it is switched
            // off.
            RequireOLUpdate = true;
        }


    }
}
