/*
 * Represents a person loaded from a data row, with an hourly rate kept as text and normalised
 * whenever it is read. FromDataRow fills the fields from named columns. The HourlyRate getter
 * rewrites its stored text into a parsed decimal form, and decHourlyRate parses that text into a
 * decimal rounded to two places.
 */
using bs365;
using System.Data;


namespace TCCommonCode
{
    public class cPerson
    {
        public long ID { get; set; }
        public string Name { get; set; }
        public int UserType { get; set; }
        public string Category { get; set; }
        private string _HourlyRate;
        /// <summary>
        /// Each read rewrites the backing field: empty text becomes "0", text that parses as a
        /// decimal in the current culture is replaced by that decimal's string form, and other text
        /// has its comma or point swapped to the separator reported by GetDecimalFormat before it
        /// is parsed and rounded to two places.
        /// </summary>
        public string HourlyRate
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(_HourlyRate)) { _HourlyRate = "0"; }

                   decimal dclResult;
                   if (decimal.TryParse(_HourlyRate, out dclResult))
                    {
                        _HourlyRate = dclResult.ToString();
                    }
                    else
                    {

                        if (_HourlyRate.Contains(",") && cCommonFunctions.GetDecimalFormat() == ".")
                        {
                            _HourlyRate = _HourlyRate.Replace(",", ".");
                        }
                        else if (_HourlyRate.Contains(".") && cCommonFunctions.GetDecimalFormat() == ",")
                        {
                            _HourlyRate = _HourlyRate.Replace(".", ",");
                        }
                         _HourlyRate = System.Math.Round(decimal.Parse(_HourlyRate), 2).ToString();
                    }
                }
                catch (System.Exception ex)
                {
                    // If the text still cannot be parsed, the error is logged together with the
                    // text, and the text is returned unchanged.
                    cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false, "_HourlyRate = " + _HourlyRate);
                }

                return _HourlyRate;

            }
            set => _HourlyRate = value;
        }
        // Load up the person contact hourly rate.
        public void FromDataRow(System.Data.DataRow objDataRow)
        {
            // These reads run before LogAndCheck and outside the try block, so a missing column or
            // a non-numeric ID throws to the caller; a database NULL rate is stored as "0".
            ID = System.Convert.ToInt64(objDataRow["intPersonID"].ToString());
            Name = objDataRow["strPersonName"].ToString();
            if (objDataRow["curRate"] != System.DBNull.Value)
            {
                HourlyRate = objDataRow["curRate"].ToString();
            }
            else
            {
                HourlyRate = "0";
            }
            const string MethodName = "FromDataRow";
            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommonCode.cPerson", "", "")) { return; }
            try
            {

                // A database NULL category becomes an empty string; errors here are logged and not
                // rethrown.
                if (objDataRow["strPersonCategory"] != System.DBNull.Value)
                {
                    Category = objDataRow["strPersonCategory"].ToString();
                }
                else
                {
                    Category = "";
                }

            }

            catch (System.Exception ex)
            {

                cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);

            }
        }


        /// <summary>
        /// Parses the normalised HourlyRate and rounds to two places with Math.Round's default
        /// banker's rounding, so 7.456 gives 7.46 and 2.345 gives 2.34; an empty rate or a parse
        /// failure gives 0, and the failure is logged.
        /// </summary>
        public decimal decHourlyRate()
        {

            decimal decResult = default;
            string MethodName = "decDuration";

            if (!cCommonFunctions.LogAndCheck(MethodName, "TCCommoncode.cTCAppointment", "", "")) { return decResult; }

            try
            {

                if (string.IsNullOrEmpty(HourlyRate))
                {
                    decResult = default;
                }
                else
                {
                    decResult = decimal.Parse(HourlyRate);
                }


            }

            catch (System.Exception ex)
            {

                cErrorHandling ErrHand = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);

            }



            return System.Math.Round(decResult, 2);

        }


    }
}
