/*
 * Represents a tag with a trimmed name, a type, a category, an enabled flag and an hourly rate
 * held as text. Equality and ordering both go by Name, and decHourlyRate turns the text rate into
 * a decimal.
 */
using System;
using System.Diagnostics;
using System.Data.Common;
using bs365;

namespace TCCommonCode
{
    public class cTag : IComparable, IEquatable<cTag>
    {
        private string _Name;
        private string _HourlyRate;

        public long ID { get; set; }
        /// <summary>
        /// The getter replaces null with "" and stores the trimmed value, so callers never see
        /// leading or trailing spaces.
        /// </summary>
        public string Name 
        { get 
            {
                if (_Name == null)
                {
                    _Name = "";
                }
                _Name = _Name.Trim();
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        public string TagType { get; set; }
        public string TagCategory { get; set; }
        /// <summary>
        /// Each read normalizes the stored text through GetSafeDouble and writes it back; if that
        /// throws, the error is reported and the raw text is returned.
        /// </summary>
        public string HourlyRate
        {
            get
            {
                try
                {
                    _HourlyRate = cCommonFunctions.GetSafeDouble(_HourlyRate).ToString();
                }
                catch (Exception ex) { cErrorHandling error = new cErrorHandling(new StackTrace(1, true), ex, false, "_HourlyRate = " + _HourlyRate); }
                return _HourlyRate;
            }
            set
            {
                _HourlyRate = value;
            }
        }
        public bool Enabled { get; set; }
        #region object Functions

        /// <summary>
        /// Rounds to two places with Math.Round's default to-even rule, so "12.345" gives 12.34; an
        /// unparsable rate is caught and yields 0.
        /// </summary>
        public decimal decHourlyRate()
        {
            decimal tempResult = 0;
            if (!cCommonFunctions.LogAndCheck("decHourlyRate", "TCCommoncode.cTag","","")) return tempResult;
            try
            {
                if (string.IsNullOrEmpty(HourlyRate))
                {
                    tempResult = 0;
                }
                else
                {
                    tempResult = decimal.Parse(HourlyRate);
                }
            }
            catch (Exception ex) { cErrorHandling error = new cErrorHandling(new StackTrace(1, true), ex); }
            return Math.Round(tempResult,2);
        }
        #endregion
        #region Constructors
        public cTag()
        {
            // Starts at "0" so an unset rate reads as zero.
            _HourlyRate = "0";
            
        }
        /// <summary>
        /// Orders by trimmed Name; an argument that is not a cTag throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.Name.CompareTo(((cTag)obj).Name);
        }

        /// <summary>
        /// Compares trimmed names with case-sensitive ordinal equality, so "Ann " equals "Ann" but
        /// not "ann".
        /// </summary>
        public bool Equals(cTag other)
        {
            if (other == null) return false;
            return (this.Name.Equals(other.Name));
        }

        #endregion
    }
}
