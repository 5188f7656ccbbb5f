// TimeCard: the fields of cTCAppointment that its first part uses (markings, expenses, user name, cost).
namespace TCCommonCode
{
    public partial class cTCAppointment
    {
        private string _UserName;
        private string _Cost;
        private cMarking _objMarking;
        public cExpensesValues objExpenses;
    }
}
