namespace ZENMEFEN.WebSetup.UC
{
    partial class UCComplete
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
            this.lblComplete = new System.Windows.Forms.Label();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Text = "پايان";
            // 
            // lblTitleHeader
            // 
            this.lblTitleHeader.Text = "";
            // 
            // BtnPrev
            // 
            this.BtnPrev.Visible = false;
            // 
            // BtnCancel
            // 
            this.BtnCancel.Visible = false;
            // 
            // BtnNext
            // 
            this.BtnNext.Click += new System.EventHandler(this.BtnNext_Click);
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.LightGray;
            this.pnlBody.Controls.Add(this.lblComplete);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(470, 251);
            // 
            // lblComplete
            // 
            this.lblComplete.Location = new System.Drawing.Point(20, 40);
            this.lblComplete.Name = "lblComplete";
            this.lblComplete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblComplete.Size = new System.Drawing.Size(430, 120);
            // 
            // UCComplete
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBody);
            this.Name = "UCComplete";
            this.Controls.SetChildIndex(this.pnlBody, 0);
            this.pnlBody.ResumeLayout(false);
            this.pnlBody.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlBody;
        private System.Windows.Forms.Label lblComplete;
    }
}
