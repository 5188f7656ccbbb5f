// bs365 Excel report helper: one date column of the statistics data sheet and its format.
namespace bs365
{
    public class cExcelDate
    {
        /// <summary>Column address, e.g. "E:E".</summary>
        public string ColumnRange { get; set; }
        /// <summary>True: date and time; false: the date alone.</summary>
        public bool FullDateFormat { get; set; }
    }
}
