// bs365 wait indicator: a small borderless window centred on its owner form while long work runs.
using System.Drawing;
using System.Windows.Forms;

namespace bs365
{
    /// <summary>
    /// Keeps at most one message window per instance. ShowLoader replaces any window already shown,
    /// and HideLoader closes and disposes it.
    /// </summary>
    public class cAddLoader
    {
        private readonly Form objOwner;
        private readonly float fltFontSize;
        private Form frmLoader;

        public cAddLoader(Form objOwnerForm, float fltSize = 10f)
        {
            objOwner = objOwnerForm;
            fltFontSize = fltSize;
        }

        public void ShowLoader(string strMessage, string strTitle)
        {
            // Closing the earlier window first keeps only one loader alive.
            HideLoader();
            frmLoader = new Form
            {
                Text = strTitle,
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ShowInTaskbar = false,
                ControlBox = false,
                StartPosition = FormStartPosition.CenterParent,
                Size = new Size(360, 110),
                TopMost = true
            };
            frmLoader.Controls.Add(new Label { Text = strMessage, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, fltFontSize) });
            if (objOwner != null && !objOwner.IsDisposed && objOwner.Visible)
            {
                frmLoader.StartPosition = FormStartPosition.Manual;
                // Example: an owner at (100,100) sized 800×600 places the 360×110 loader at
                // (320,345).
                frmLoader.Location = new Point(objOwner.Left + (objOwner.Width - frmLoader.Width) / 2, objOwner.Top + (objOwner.Height - frmLoader.Height) / 2);
                frmLoader.Show(objOwner);
            }
            else
            {
                // Without a visible owner the loader is centred on the screen instead.
                frmLoader.StartPosition = FormStartPosition.CenterScreen;
                frmLoader.Show();
            }
            frmLoader.Refresh();
            // Refresh and DoEvents paint the window now, so it appears even if the caller then
            // keeps the UI thread busy.
            Application.DoEvents();
        }

        public void HideLoader()
        {
            // Does nothing when no loader is shown.
            if (frmLoader != null)
            {
                frmLoader.Close();
                frmLoader.Dispose();
                frmLoader = null;
            }
        }
    }
}
