namespace ZENMEFEN.WebSetup.UC
{
    partial class UCChoosOldApp
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.pnlBody = new System.Windows.Forms.Panel();
            this.rdbUpdate = new System.Windows.Forms.RadioButton();
            this.cbOldApps = new System.Windows.Forms.ComboBox();
            this.rdbNew = new System.Windows.Forms.RadioButton();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Text = "برنامه قبلا نصب شده است";
            // 
            // lblTitleHeader
            // 
            this.lblTitleHeader.Text = "برنامه اي را كه بايد به روز رسانی شود انتخاب كنيد";
            // 
            // BtnNext
            // 
            this.BtnNext.Click += new System.EventHandler(this.BtnNext_Click);
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.LightGray;
            this.pnlBody.Controls.Add(this.rdbUpdate);
            this.pnlBody.Controls.Add(this.cbOldApps);
            this.pnlBody.Controls.Add(this.rdbNew);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(470, 251);
            // 
            // rdbUpdate
            // 
            this.rdbUpdate.Location = new System.Drawing.Point(250, 30);
            this.rdbUpdate.Name = "rdbUpdate";
            this.rdbUpdate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rdbUpdate.Size = new System.Drawing.Size(200, 17);
            this.rdbUpdate.Text = "به روز رسانی برنامه انتخاب شده";
            this.rdbUpdate.Checked = true;
            // 
            // cbOldApps
            // 
            this.cbOldApps.Location = new System.Drawing.Point(40, 60);
            this.cbOldApps.Name = "cbOldApps";
            this.cbOldApps.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbOldApps.Size = new System.Drawing.Size(380, 21);
            this.cbOldApps.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // rdbNew
            // 
            this.rdbNew.Location = new System.Drawing.Point(250, 110);
            this.rdbNew.Name = "rdbNew";
            this.rdbNew.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rdbNew.Size = new System.Drawing.Size(200, 17);
            this.rdbNew.Text = "نصب جديد برنامه";
            // 
            // UCChoosOldApp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBody);
            this.Name = "UCChoosOldApp";
            this.Controls.SetChildIndex(this.pnlBody, 0);
            this.pnlBody.ResumeLayout(false);
            this.pnlBody.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlBody;
        private System.Windows.Forms.RadioButton rdbUpdate;
        private System.Windows.Forms.ComboBox cbOldApps;
        private System.Windows.Forms.RadioButton rdbNew;
    }
}
