/*
 * Runs frmMain as the main window, passing the first command-line argument, or an empty string
 * when there is none.
 */
using System;
using System.Windows.Forms;

namespace TCReportingLoader.Forms
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new frmMain(args.Length > 0 ? args[0] : ""));
        }
    }
}
