// Stand-in for the Access database engine's built-in VBA functions that the product's SQL calls
// (IsNumeric, Now, Date), registered as SQLite functions.
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace Jet
{
    internal static class JetFunctions
    {
        private static bool blnRegistered;

        public static void Register()
        {
            if (blnRegistered) return;
            SqliteFunction.RegisterFunction(typeof(JetIsNumeric));
            SqliteFunction.RegisterFunction(typeof(JetNow));
            SqliteFunction.RegisterFunction(typeof(JetDate));
            blnRegistered = true;
        }
    }

    [SqliteFunction(Name = "ISNUMERIC", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class JetIsNumeric : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            object objValue = args[0];
            if (objValue == null || objValue is DBNull) return 0;
            // VBA's IsNumeric gives True, which Jet returns as -1, but this stub returns 1 for a
            // number.
            if (!(objValue is string)) return 1;
            double dblValue;
            return double.TryParse((string)objValue, NumberStyles.Any, CultureInfo.CurrentCulture, out dblValue) ? 1 : 0;
        }
    }

    [SqliteFunction(Name = "NOW", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class JetNow : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return DateTime.Now.ToString(JetSql.DateFormat, CultureInfo.InvariantCulture);
        }
    }

    [SqliteFunction(Name = "DATE", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class JetDate : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return DateTime.Today.ToString(JetSql.DateFormat, CultureInfo.InvariantCulture);
        }
    }
}
