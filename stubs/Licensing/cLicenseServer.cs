// Stand-in for the product's licence server: it accepts no key, so every check is refused and the product stays the free version.
using System;

namespace Licensing
{
    public enum LicenseAnswer
    {
        Refused
    }

    public static class cLicenseServer
    {
        /// <summary>Checks an e-mail address and key for a product. Always refused.</summary>
        public static LicenseAnswer CheckKey(string strEmail, string strKey, string strProduct, out string strServerDateTime)
        {
            strServerDateTime = DateTime.Now.ToString("o");
            return LicenseAnswer.Refused;
        }
    }
}
