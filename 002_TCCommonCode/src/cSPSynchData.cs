using System;
using System.Text;

namespace TCCommonCode
{
    /// <summary>
    /// Holds the last synchronisation token and time.  Uses SPSynchSettings.txt
    /// </summary>
    public class cSPSynchData
    {
        public string LastSynchToken;
        public DateTime LastSynchTime;


        /// <summary>
        /// Stamps the current time and writes the settings to SPSynchSettings.txt
        /// </summary>
        public void SaveToken()
        {            

            // The time is stamped just before serialising, so the written time is the save time.
            LastSynchTime = DateTime.Now;

            System.Web.Script.Serialization.JavaScriptSerializer ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            ser.MaxJsonLength = int.MaxValue;

            string synchdata = ser.Serialize(this);

            // Written as UTF-16 because LoadSynchSettings reads it back with Encoding.Unicode.
            System.IO.File.WriteAllText(SynchStatic.GetSynchSettingsPath(), synchdata, System.Text.Encoding.Unicode);
        }

    }    

}
