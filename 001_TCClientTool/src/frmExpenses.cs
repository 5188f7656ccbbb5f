/*
 * Builds a fixed dialog in code with five caption and text-box rows for an appointment's expense
 * values. The constructor loads the current values from the item into a cExpensesValues object and
 * takes the captions from the personal settings. OK copies the five texts back into that same
 * object, has it write them to the item, and closes with DialogResult.OK. Cancel just closes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using bs365;
using TCCommonCode;
using Microsoft.Office.Interop.Outlook;

namespace TCClientTool
{
    /// <summary>
    /// Edits the five expense values of an appointment (labels from the personal settings). OK writes
    /// them to the item's user properties; the caller saves the item.
    /// </summary>
    public class frmExpenses : Form
    {
        private _AppointmentItem objAppItem;
        private cExpensesValues objExpenses = new cExpensesValues();
        /// <summary>
        /// Index i holds the box for expense i+1, and btnOK_Click reads the boxes back in that
        /// order.
        /// </summary>
        private TextBox[] txtValues = new TextBox[5];

        public frmExpenses(_AppointmentItem objItem)
        {
            objAppItem = objItem;
            objExpenses.ReadExpensesValues(objAppItem);

            // When no personal settings are loaded, these blanks keep all five rows on the form,
            // just without captions.
            string[] strLabels = { "", "", "", "", "" };
            if (TCStatic.objPersonalSettings != null)
            {
                strLabels = new string[] { TCStatic.objPersonalSettings.ExpenseLabel1, TCStatic.objPersonalSettings.ExpenseLabel2,
                    TCStatic.objPersonalSettings.ExpenseLabel3, TCStatic.objPersonalSettings.ExpenseLabel4, TCStatic.objPersonalSettings.ExpenseLabel5 };
            }
            string[] strValues = { objExpenses.ExpenseValue1, objExpenses.ExpenseValue2, objExpenses.ExpenseValue3, objExpenses.ExpenseValue4, objExpenses.ExpenseValue5 };

            Text = TCStatic.objLang.LNGEXPENSE;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(340, 200);
            for (int i = 0; i < 5; i++)
            {
                // Rows are 30 pixels apart: the box of row 0 sits at y=10 and the box of row 4 at
                // y=130, ending at 152. That leaves the buttons at y=165 to 190 inside the
                // 200-pixel client height.
                Controls.Add(new Label { Text = strLabels[i], Bounds = new Rectangle(10, 12 + i * 30, 140, 22) });
                txtValues[i] = new TextBox { Name = "txtExpense" + (i + 1), Text = strValues[i], Bounds = new Rectangle(155, 10 + i * 30, 175, 22) };
                Controls.Add(txtValues[i]);
            }
            Button btnOK = new Button { Name = "btnOK", Text = TCStatic.objLang.LNGOK, Bounds = new Rectangle(175, 165, 75, 25) };
            Button btnCancel = new Button { Name = "btnCancel", Text = TCStatic.objLang.LNGCANCEL, Bounds = new Rectangle(255, 165, 75, 25) };
            btnOK.Click += btnOK_Click;
            // Cancel closes without touching the item, so a modal caller gets a result other than
            // OK.
            btnCancel.Click += (s, e) => Close();
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            // Enter triggers OK and Esc triggers Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // When LogAndCheck returns false the click does nothing and the dialog stays open.
            if (!cCommonFunctions.LogAndCheck("btnOK_Click", "TCClientTool.frmExpenses", "", "")) return;
            try
            {
                objExpenses.ExpenseValue1 = txtValues[0].Text;
                objExpenses.ExpenseValue2 = txtValues[1].Text;
                objExpenses.ExpenseValue3 = txtValues[2].Text;
                objExpenses.ExpenseValue4 = txtValues[3].Text;
                objExpenses.ExpenseValue5 = txtValues[4].Text;
                // Nothing reaches the item before this call, so all five values are written
                // together.
                objExpenses.SetExpensesValue(objAppItem);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (System.Exception ex)
            {
                // After a failure the dialog stays open, because DialogResult and Close are
                // skipped.
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
