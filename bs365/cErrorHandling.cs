// bs365 error handling: writes the error with its place to TC.log in the TC app folder; shows it when asked.
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace bs365
{
    public class cErrorHandling
    {
        /// <summary>
        /// Serializes appends from several threads to the single log file.
        /// </summary>
        private static readonly object objLock = new object();

        public cErrorHandling(StackTrace objTrace, Exception objException, bool blnShowMessage = false, string strExtraInfo = "")
        {
            try
            {
                string strPlace = "";
                // Callers pass new StackTrace(1, true), which skips their own frame, so the logged
                // place is the method that called them.
                StackFrame objFrame = objTrace == null ? null : objTrace.GetFrame(0);
                if (objFrame != null && objFrame.GetMethod() != null)
                    strPlace = objFrame.GetMethod().DeclaringType + "." + objFrame.GetMethod().Name;
                WriteLog("ERROR " + strPlace + ": " + (objException == null ? "" : objException.ToString())
                    + (string.IsNullOrEmpty(strExtraInfo) ? "" : Environment.NewLine + strExtraInfo));
                if (blnShowMessage && objException != null)
                    MessageBox.Show(objException.Message, cCommonFunctions.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
            }
        }

        public static void WriteLog(string strText)
        {
            try
            {
                lock (objLock)
                {
                    // Each line starts with the local time and ApplicationName. A failed write is
                    // silently dropped.
                    File.AppendAllText(Path.Combine(cCommonFunctions.getAppFolderPath("TC"), "TC.log"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + cCommonFunctions.ApplicationName + "] " + strText + Environment.NewLine);
                }
            }
            catch
            {
            }
        }
    }
}
