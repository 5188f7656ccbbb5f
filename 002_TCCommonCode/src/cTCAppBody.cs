/*
 * Carries a body string together with an integer entry ID; both are set through public properties
 * after construction.
 */
using System.Web.Script.Serialization;
using bs365;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;

namespace TCCommonCode
{
    public class cTCAppBody
    {
        public int EntryID { get; set; }
        public string strBody {get;set;}

        public cTCAppBody()
        {

        }
    }
}
