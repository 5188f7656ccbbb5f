// bs365: a deleted occurrence of a recurring series, as kept with the series for the SharePoint list.
using System;

namespace bs365
{
    public class cRecurringDeleteException
    {
        public DateTime ActualOccuranceDate { get; set; }
        public bool IsExistsinSP { get; set; }
        public long ExceptionID { get; set; }
    }
}
