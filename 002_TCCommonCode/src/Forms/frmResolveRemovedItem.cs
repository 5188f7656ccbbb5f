/*
 * Shows a dialog that asks whether to remove a value or move it to another tag picked from a
 * dropdown. The constructor stores the value and the tag list. The Load handler sets the
 * translated captions, fills the dropdown and shows the value. OK or Cancel then records the
 * choice in the public returnoption field before closing, and the public cmbMoveChoice holds the
 * chosen target. Every method first calls LogAndCheck and returns early if it fails, and any
 * exception is passed to cErrorHandling rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using bs365;
using System.Diagnostics;


namespace TCCommonCode.Forms {
    public partial class frmResolveRemovedItem : System.Windows.Forms.Form {
        /// <summary>
        /// Stays at the enum default of zero, which is no named member, until OK or Cancel runs.
        /// </summary>
        public frmResolveRemovedItem.enConflictChoice returnoption;
        private string _ValueToResolve;
        private List<cTag> _lstTag;

         /// <summary>
         /// If LogAndCheck fails, InitializeComponent is skipped, so no controls or event handlers
         /// exist and both fields stay null.
         /// </summary>
         public frmResolveRemovedItem(string ValueToResolve, List<cTag> lstTag) {
            if (!cCommonFunctions.LogAndCheck(
                currentfunction: "frmResolveRemovedItem",
                currentclass: "TCCommonCode.frmResolveRemovedItem"
             )) return;

             try {
              InitializeComponent();
             _ValueToResolve = ValueToResolve;
              _lstTag = lstTag;

             } catch (Exception ex) {
              cErrorHandling oErr = new cErrorHandling(new StackTrace(1, true), ex, false);
             }
            }

        private void frmResolveRemovedItem_Load(object sender, EventArgs e) {
            if (!cCommonFunctions.LogAndCheck(
               currentfunction: "frmResolveRemovedItem_Load",
               currentclass: "TCCommonCode.frmResolveRemovedItem"
            )) return;
            try {
                TCStatic.objLang.objMultiLang.SetFormCaptions(this);
                // Runs after SetFormCaptions so the placeholder in the translated caption is
                // replaced.
                Text = Text.Replace("[PRODUCT]", "TimeCard");
                FillDropDown();
                lblValueToBeResolved.Text = _ValueToResolve;
           } catch (Exception ex) {
               cErrorHandling oErr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

         private void btnCancel_Click(object sender, EventArgs e) {
            if (!cCommonFunctions.LogAndCheck(
                currentfunction: "btnCancel_Click",
                currentclass: "TCCommonCode.frmResolveRemovedItem"
             )) return;
             try {
                // Escape also ends up here, because the form's CancelButton is btnCancel.
                returnoption = enConflictChoice.TCCancel;
                this.Close();

             } catch (Exception ex) {
                cErrorHandling oErr = new cErrorHandling(new StackTrace(1, true), ex, false);
             }
        }


         private void FillDropDown() {
            if (!cCommonFunctions.LogAndCheck(
                currentfunction: "FillDropDown",
                currentclass: "TCCommonCode.frmResolveRemovedItem"
             )) return;
             try {

                cmbMoveChoice.Items.Clear();
                 // Names are added in list order, so dropdown index i matches _lstTag[i]. A null
                 // list throws into the catch below.
                 foreach(var item in _lstTag) {
                    cmbMoveChoice.Items.Add(item.Name);
                }

                 // An empty list leaves nothing selected.
                 if (_lstTag.Count > 0) {
                    cmbMoveChoice.SelectedIndex = 0;
                }
             } catch (Exception ex) {
                cErrorHandling oErr = new cErrorHandling(new StackTrace(1, true), ex, false);
             }
             
        }

         private void btnOK_Click(object sender, EventArgs e) {
            if (!cCommonFunctions.LogAndCheck(
                currentfunction: "btnOK_Click",
                currentclass: "TCCommonCode.frmResolveRemovedItem"
             )) return;
             try {
                // Anything other than Remove counts as Move, even when the dropdown is empty.
                if (optRemoveReports.Checked) {  // remove
                    returnoption = enConflictChoice.TCRemove;

                 } else { // move selected
                     returnoption = enConflictChoice.TCMove;
                }
             } catch (Exception ex) {
                cErrorHandling oErr = new cErrorHandling(new StackTrace(1, true), ex, false);
             }
             // Sits outside the try, so the dialog closes even if recording the choice failed.
             Close();

        }

    }
}
