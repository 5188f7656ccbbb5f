// bs365 splash window: product name and a message while the program connects.
using System.Drawing;
using System.Windows.Forms;

namespace bs365
{
    public class frmCommonSplash : Form
    {
        public Label lblProduct;
        public Label lblMessage;

        public frmCommonSplash(string strProduct, string strMessage)
        {
            Text = strProduct;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            // Without a control box the user cannot close the window, so the caller has to close
            // it.
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(420, 140);
            lblProduct = new Label { Text = strProduct, Dock = DockStyle.Top, Height = 36, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold) };
            lblMessage = new Label { Text = strMessage, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            // Controls added later dock first, so the product label, added last, takes the top
            // strip and the message fills the rest.
            Controls.Add(lblMessage);
            Controls.Add(lblProduct);
        }
    }
}
