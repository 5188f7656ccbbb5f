using System;
using System.Windows.Forms;
using bs365;


namespace TCCommonCode.Forms {
    public partial class frmResolveRemovedItem : System.Windows.Forms.Form {
        public enum enConflictChoice {
            TCRemove = 1,
            TCMove = 2,
            TCCancel = 3,
        }
        private System.ComponentModel.IContainer components = null;

        #region "Globals"
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region "Windows Designer generated Code"
        private void InitializeComponent() {
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            lblConflict = new System.Windows.Forms.Label();
            optRemoveReports = new System.Windows.Forms.RadioButton();
            optMoveReportsTo = new System.Windows.Forms.RadioButton();
            cmbMoveChoice = new System.Windows.Forms.ComboBox();
            lblValueToBeResolved = new System.Windows.Forms.Label();
            SuspendLayout();
            //
            //btnOK
            //
            btnOK.Location = new System.Drawing.Point(220, 207);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(94, 23);
            btnOK.TabIndex = 0;
            btnOK.Text = "LNGOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(btnOK_Click);
            //
            //btnCancel
            //
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(320, 207);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(94, 23);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "LNGCANCEL";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            //
            //lblConflict
            //
            lblConflict.Location = new System.Drawing.Point(12, 9);
            lblConflict.Name = "lblConflict";
            lblConflict.Size = new System.Drawing.Size(402, 43);
            lblConflict.TabIndex = 2;
            lblConflict.Text = "LNGCONFLICTVALUE";
            //
            //optRemoveReports
            //
            optRemoveReports.AutoSize = true;
            optRemoveReports.Location = new System.Drawing.Point(12, 94);
            optRemoveReports.Name = "optRemoveReports";
            optRemoveReports.Size = new System.Drawing.Size(145, 17);
            optRemoveReports.TabIndex = 4;
            optRemoveReports.Text = "LNGREMOVEREPORTS";
            optRemoveReports.UseVisualStyleBackColor = true;
            //
            //optMoveReportsTo
            //
            optMoveReportsTo.AutoSize = true;
            optMoveReportsTo.Checked = true;
            optMoveReportsTo.Location = new System.Drawing.Point(12, 136);
            optMoveReportsTo.Name = "optMoveReportsTo";
            optMoveReportsTo.Size = new System.Drawing.Size(138, 17);
            optMoveReportsTo.TabIndex = 5;
            optMoveReportsTo.TabStop = true;
            optMoveReportsTo.Text = "LNGADDTOANOTHER";
            optMoveReportsTo.UseVisualStyleBackColor = true;
            //
            //cmbMoveChoice
            //
            cmbMoveChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbMoveChoice.FormattingEnabled = true;
            cmbMoveChoice.Location = new System.Drawing.Point(12, 159);
            cmbMoveChoice.Name = "cmbMoveChoice";
            cmbMoveChoice.Size = new System.Drawing.Size(402, 21);
            cmbMoveChoice.TabIndex = 6;
            //
            //lblValueToBeResolved
            //
            lblValueToBeResolved.AutoSize = true;
            lblValueToBeResolved.Location = new System.Drawing.Point(12, 63);
            lblValueToBeResolved.Name = "lblValueToBeResolved";
            lblValueToBeResolved.Size = new System.Drawing.Size(35, 13);
            lblValueToBeResolved.TabIndex = 7;
            lblValueToBeResolved.Text = "label1";
            //
            //frmResolveRemovedItem
            //
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(426, 237);
            ControlBox = false;
            Controls.Add(lblValueToBeResolved);
            Controls.Add(cmbMoveChoice);
            Controls.Add(optMoveReportsTo);
            Controls.Add(optRemoveReports);
            Controls.Add(lblConflict);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Name = "frmResolveRemovedItem";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "LNGRESOLVETAG";
            this.Load += new System.EventHandler(frmResolveRemovedItem_Load);
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion

        #region "Controls"
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblConflict;
        private System.Windows.Forms.RadioButton optRemoveReports;
        private System.Windows.Forms.RadioButton optMoveReportsTo;
        public System.Windows.Forms.ComboBox cmbMoveChoice;
        private System.Windows.Forms.Label lblValueToBeResolved;
        #endregion
    }
}
