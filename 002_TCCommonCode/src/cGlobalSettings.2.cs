/*
 * Gives cGlobalSettings a public objRegStatus field of type cCommonFunctions.RegStatus.
 */
using bs365;

namespace TCCommonCode
{
    public partial class cGlobalSettings
    {
        public cCommonFunctions.RegStatus objRegStatus;
    }
}
