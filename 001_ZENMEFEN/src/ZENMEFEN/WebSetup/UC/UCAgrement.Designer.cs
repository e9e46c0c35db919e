namespace ZENMEFEN.WebSetup.UC
{
    partial class UCAgrement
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
            this.txtAgrement = new System.Windows.Forms.TextBox();
            this.chbAccept = new System.Windows.Forms.CheckBox();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Text = "قرارداد استفاده از برنامه";
            // 
            // lblTitleHeader
            // 
            this.lblTitleHeader.Text = "لطفا متن قرارداد را بخوانيد";
            // 
            // BtnNext
            // 
            this.BtnNext.Click += new System.EventHandler(this.BtnNext_Click);
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.LightGray;
            this.pnlBody.Controls.Add(this.txtAgrement);
            this.pnlBody.Controls.Add(this.chbAccept);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(470, 251);
            // 
            // txtAgrement
            // 
            this.txtAgrement.Location = new System.Drawing.Point(20, 15);
            this.txtAgrement.Name = "txtAgrement";
            this.txtAgrement.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtAgrement.Size = new System.Drawing.Size(430, 170);
            this.txtAgrement.Multiline = true;
            this.txtAgrement.ReadOnly = true;
            this.txtAgrement.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtAgrement.Text = "استفاده از اين برنامه تنها براي دارنده مجوز آن و مطابق قرارداد مجاز است.";
            // 
            // chbAccept
            // 
            this.chbAccept.Location = new System.Drawing.Point(250, 200);
            this.chbAccept.Name = "chbAccept";
            this.chbAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbAccept.Size = new System.Drawing.Size(200, 17);
            this.chbAccept.Text = "شرايط قرارداد را مي پذيرم";
            this.chbAccept.CheckedChanged += new System.EventHandler(this.chbAccept_CheckedChanged);
            // 
            // UCAgrement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBody);
            this.Name = "UCAgrement";
            this.Controls.SetChildIndex(this.pnlBody, 0);
            this.pnlBody.ResumeLayout(false);
            this.pnlBody.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlBody;
        private System.Windows.Forms.TextBox txtAgrement;
        private System.Windows.Forms.CheckBox chbAccept;
    }
}
