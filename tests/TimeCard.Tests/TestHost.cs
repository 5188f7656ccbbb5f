using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TimeCard.Tests
{
    // Shared by the tests: runs a job in a child process (for paths that end the process),
    // and answers modal dialogs as a user would.
    public static class TestHost
    {
        // Child process entry: TimeCard.Tests.exe <Type.Method> [args]; the static method gets the args.
        public static int Main(string[] args)
        {
            int intDot = args[0].LastIndexOf('.');
            var objMethod = typeof(TestHost).Assembly.GetType("TimeCard.Tests." + args[0].Substring(0, intDot))
                .GetMethod(args[0].Substring(intDot + 1), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            objMethod.Invoke(null, new object[] { args.Skip(1).ToArray() });
            return 0;
        }

        // Runs the named static method of this assembly in a new mono process; returns exit code and output.
        public static (int ExitCode, string Output) RunChild(string strMethod, params string[] args)
        {
            return Run(Assembly.GetExecutingAssembly().Location, new[] { strMethod }.Concat(args).ToArray());
        }

        // Runs an exe from bin/ under mono with the given arguments.
        public static (int ExitCode, string Output) Run(string strExe, params string[] args)
        {
            var objInfo = new ProcessStartInfo("mono", "\"" + strExe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            };
            using (var objProcess = Process.Start(objInfo))
            {
                string strErr = objProcess.StandardError.ReadToEndAsync().Result;
                string strOut = objProcess.StandardOutput.ReadToEnd();
                if (!objProcess.WaitForExit(120000)) { objProcess.Kill(); throw new TimeoutException(strExe); }
                return (objProcess.ExitCode, strOut + strErr);
            }
        }

        public static string BinPath(string strFile) => System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strFile);

        // Answers modal dialogs as a user would, while objJob runs (without a job: from now on). Each open modal
        // form is first offered to objCustom; if that doesn't answer it, its button with strButton's text is clicked.
        // Returns the texts of the dialogs answered (a message box's text, else the form's title), also written to
        // the output as "message: <text>" (for a child process), for the test to check.
        public static System.Collections.Generic.List<string> AnswerDialogs(string strButton, Action objJob = null, Func<Form, bool> objCustom = null)
        {
            var lstSeen = new System.Collections.Generic.List<string>();
            var objTimer = new Timer { Interval = 200 };
            objTimer.Tick += (s, e) =>
            {
                Form objForm = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                // posted: Mono's timer does not tick again until Tick returns
                if (objForm != null) objForm.BeginInvoke((Action)(() =>
                {
                    if (objForm.IsDisposed || (objCustom != null && objCustom(objForm))) return;
                    var objButton = AllControls(objForm).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == strButton);
                    if (objButton == null) return;
                    string strText = OutlookHost.cOutlookHost.MessageText(objForm);
                    lstSeen.Add(strText ?? objForm.Text);
                    Console.WriteLine("message: " + lstSeen[lstSeen.Count - 1]);
                    // Mono never disposes its message box: left owned, its finalizer at exit lays out the owner, disposed by then
                    if (strText != null) objForm.Owner = null;
                    objButton.PerformClick();
                }));
            };
            objTimer.Start();
            if (objJob != null)
                try { objJob(); } finally { objTimer.Stop(); }
            else lstAnswering.Add(objTimer);
            return lstSeen;
        }

        static readonly System.Collections.Generic.List<Timer> lstAnswering = new System.Collections.Generic.List<Timer>();

        // Stops the answering started without a job.
        public static void StopAnswering()
        {
            lstAnswering.ForEach(t => t.Stop());
            lstAnswering.Clear();
        }

        static System.Collections.Generic.IEnumerable<Control> AllControls(Control objParent) =>
            objParent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));
    }
}
