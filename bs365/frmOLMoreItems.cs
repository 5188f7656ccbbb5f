// bs365 dialog for picking one entry of a long list (the "more" button of a tag slot): a filter box, the list, OK and Cancel.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace bs365
{
    public class frmOLMoreItems : Form
    {
        public bool IsOkClicked = false;
        public string strDefaultValue = "";
        public int iDefaultId = 0;

        private List<KeyValuePair<string, string>> lstItems;
        private TextBox txtFilter = new TextBox();
        private ListBox lstBox = new ListBox();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();

        public frmOLMoreItems(string strItemsJson, cFieldNameProperties objField, string strDefault, string strTitle, string strCancel, string strOK, Icon objIcon, Image imgLogo)
            : this(strItemsJson, objField, strDefault, strTitle, strCancel, strOK, objIcon, imgLogo, "")
        {
        }

        public frmOLMoreItems(string strItemsJson, cFieldNameProperties objField, string strDefault, string strTitle, string strCancel, string strOK, Icon objIcon, Image imgLogo, string strLabel)
        {
            lstItems = cAddinCommonCode.ReadItems(strItemsJson, objField);
            strDefaultValue = strDefault ?? "";
            Text = strTitle;
            Icon = objIcon;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(320, 400);

            PictureBox picLogo = new PictureBox { Image = imgLogo, Bounds = new Rectangle(10, 10, 150, 50), SizeMode = PictureBoxSizeMode.Zoom };
            Label lblText = new Label { Text = strLabel, Bounds = new Rectangle(10, 65, 300, 20) };
            txtFilter.Bounds = new Rectangle(10, 88, 300, 22);
            lstBox.Bounds = new Rectangle(10, 115, 300, 240);
            btnOK.Text = strOK;
            btnOK.Bounds = new Rectangle(150, 365, 75, 25);
            btnCancel.Text = strCancel;
            btnCancel.Bounds = new Rectangle(235, 365, 75, 25);
            Controls.AddRange(new Control[] { picLogo, lblText, txtFilter, lstBox, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            txtFilter.TextChanged += (s, e) => FillList();
            lstBox.DoubleClick += (s, e) => btnOK.PerformClick();
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => Close();
            FillList();
        }

        /// <summary>Shows the entries whose name contains the filter text; the current value stays selected.</summary>
        private void FillList()
        {
            lstBox.BeginUpdate();
            lstBox.Items.Clear();
            foreach (KeyValuePair<string, string> objItem in lstItems)
            {
                if (objItem.Value.IndexOf(txtFilter.Text, StringComparison.CurrentCultureIgnoreCase) < 0) continue;
                int intIndex = lstBox.Items.Add(objItem.Value);
                if (objItem.Value == strDefaultValue) lstBox.SelectedIndex = intIndex;
            }
            lstBox.EndUpdate();
        }

        /// <summary>Picks the selected entry. Names are unique within a list, so the name finds its id.</summary>
        public void SelectItem(string strName)
        {
            foreach (KeyValuePair<string, string> objItem in lstItems)
            {
                if (objItem.Value != strName) continue;
                strDefaultValue = objItem.Value;
                int.TryParse(objItem.Key, out iDefaultId);
                IsOkClicked = true;
                return;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (lstBox.SelectedItem == null) return;
            SelectItem(lstBox.SelectedItem.ToString());
            Close();
        }
    }
}
