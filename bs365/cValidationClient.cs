// bs365 input validation.
using System.Globalization;

namespace bs365
{
    public class cValidationClient
    {
        /// <summary>True when the value reads as a number in the current or the invariant culture.</summary>
        public bool IsNumeric(object objValue)
        {
            if (objValue == null) return false;
            if (objValue is sbyte || objValue is byte || objValue is short || objValue is ushort || objValue is int || objValue is uint
                || objValue is long || objValue is ulong || objValue is float || objValue is double || objValue is decimal) return true;
            string strValue = objValue.ToString().Trim();
            double dblValue;
            return double.TryParse(strValue, NumberStyles.Any, CultureInfo.CurrentCulture, out dblValue)
                || double.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out dblValue);
        }
    }
}
