/*
 * Runs frmExcelReport as the main window, passing the first argument, or an empty string when
 * there is none.
 */
using System;
using System.Windows.Forms;

namespace TCStatistics
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new frmExcelReport(args.Length > 0 ? args[0] : ""));
        }
    }
}
