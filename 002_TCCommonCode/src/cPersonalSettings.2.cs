/*
 * Gives cPersonalSettings a public objRegStatus field of type cCommonFunctions.RegStatus.
 */
using bs365;

namespace TCCommonCode
{
    public partial class cPersonalSettings
    {
        public cCommonFunctions.RegStatus objRegStatus;
    }
}
