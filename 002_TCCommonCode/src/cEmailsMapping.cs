/*
 * Holds one e-mail address with three tag names and its numeric database ID. FromDataRow fills it
 * from a row with the columns intEmailID, strEmail, meta1, meta2 and meta3, turning DBNull text
 * columns into empty strings.
 */
using System;
using System.Data;
using bs365;

namespace TCCommonCode
{
   public  class cEmailsMapping
    {
        private Int64 _ID ;
        public Int64 ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        public string Email { get; set; }
        public string Tag1 { get; set; }
        public string Tag2 { get; set; }
        public string Tag3 { get; set; }
        /// <summary>
        /// Text form of the same intEmailID value that sets ID; FromDataRow fills both from the
        /// row.
        /// </summary>
        public string strID { get; set; }   // internal use only

        public void FromDataRow(DataRow objDataRow)
        {
            if (!cCommonFunctions.LogAndCheck("FromDataRow", "TCCommonCode.cEmailsMapping", ""))
                return;

            try
            {
                // The ID goes through ToString and Convert.ToInt64, so a DBNull ID becomes "" and
                // throws FormatException. The catch below then leaves every property as it was. A
                // missing column throws the same way, keeping only the properties assigned before
                // it.
                _ID = Convert.ToInt64(objDataRow["intEmailID"].ToString());
                strID = objDataRow["intEmailID"].ToString();

                if (!(objDataRow["strEmail"] == System.DBNull.Value))
                    Email = objDataRow["strEmail"].ToString();
                else
                    Email = "";
              

                if (!(objDataRow["meta1"] == System.DBNull.Value))
                    Tag1 = objDataRow["meta1"].ToString();
                else
                    Tag1 = "";

                if (!(objDataRow["meta2"] == System.DBNull.Value))
                    Tag2 = objDataRow["meta2"].ToString();
                else
                    Tag2 = "";

                if (!(objDataRow["meta3"] == System.DBNull.Value))
                    Tag3 = objDataRow["meta3"].ToString();
                else
                    Tag3 = "";
            }
            catch (Exception ex)
            {
                cErrorHandling objEHGeneric = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return;
        }
    }
}
