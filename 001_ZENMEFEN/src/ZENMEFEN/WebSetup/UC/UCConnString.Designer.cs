namespace ZENMEFEN.WebSetup.UC
{
    partial class UCConnString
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
            this.lblServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.lblDataBase = new System.Windows.Forms.Label();
            this.txtDataBase = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblPass = new System.Windows.Forms.Label();
            this.txtPass = new System.Windows.Forms.TextBox();
            this.chbRunSql = new System.Windows.Forms.CheckBox();
            this.lblError = new System.Windows.Forms.Label();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Text = "اتصال به بانك اطلاعاتي";
            // 
            // lblTitleHeader
            // 
            this.lblTitleHeader.Text = "مشخصات SQL Server را وارد كنيد";
            // 
            // BtnNext
            // 
            this.BtnNext.Click += new System.EventHandler(this.BtnNext_Click);
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.LightGray;
            this.pnlBody.Controls.Add(this.lblServer);
            this.pnlBody.Controls.Add(this.txtServer);
            this.pnlBody.Controls.Add(this.lblDataBase);
            this.pnlBody.Controls.Add(this.txtDataBase);
            this.pnlBody.Controls.Add(this.lblUser);
            this.pnlBody.Controls.Add(this.txtUser);
            this.pnlBody.Controls.Add(this.lblPass);
            this.pnlBody.Controls.Add(this.txtPass);
            this.pnlBody.Controls.Add(this.chbRunSql);
            this.pnlBody.Controls.Add(this.lblError);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(470, 251);
            // 
            // lblServer
            // 
            this.lblServer.Location = new System.Drawing.Point(330, 20);
            this.lblServer.Name = "lblServer";
            this.lblServer.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblServer.Size = new System.Drawing.Size(120, 17);
            this.lblServer.Text = "سرور :";
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(100, 20);
            this.txtServer.Name = "txtServer";
            this.txtServer.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtServer.Size = new System.Drawing.Size(220, 21);
            this.txtServer.Text = "127.0.0.1";
            // 
            // lblDataBase
            // 
            this.lblDataBase.Location = new System.Drawing.Point(330, 50);
            this.lblDataBase.Name = "lblDataBase";
            this.lblDataBase.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblDataBase.Size = new System.Drawing.Size(120, 17);
            this.lblDataBase.Text = "بانك اطلاعاتي :";
            // 
            // txtDataBase
            // 
            this.txtDataBase.Location = new System.Drawing.Point(100, 50);
            this.txtDataBase.Name = "txtDataBase";
            this.txtDataBase.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtDataBase.Size = new System.Drawing.Size(220, 21);
            this.txtDataBase.Text = "ZENMEFEN";
            // 
            // lblUser
            // 
            this.lblUser.Location = new System.Drawing.Point(330, 80);
            this.lblUser.Name = "lblUser";
            this.lblUser.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblUser.Size = new System.Drawing.Size(120, 17);
            this.lblUser.Text = "نام كاربر :";
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(100, 80);
            this.txtUser.Name = "txtUser";
            this.txtUser.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtUser.Size = new System.Drawing.Size(220, 21);
            this.txtUser.Text = "sa";
            // 
            // lblPass
            // 
            this.lblPass.Location = new System.Drawing.Point(330, 110);
            this.lblPass.Name = "lblPass";
            this.lblPass.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblPass.Size = new System.Drawing.Size(120, 17);
            this.lblPass.Text = "رمز عبور :";
            // 
            // txtPass
            // 
            this.txtPass.Location = new System.Drawing.Point(100, 110);
            this.txtPass.Name = "txtPass";
            this.txtPass.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtPass.Size = new System.Drawing.Size(220, 21);
            this.txtPass.UseSystemPasswordChar = true;
            // 
            // chbRunSql
            // 
            this.chbRunSql.Location = new System.Drawing.Point(200, 145);
            this.chbRunSql.Name = "chbRunSql";
            this.chbRunSql.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chbRunSql.Size = new System.Drawing.Size(250, 17);
            this.chbRunSql.Text = "بانك اطلاعاتي به روز رسانی شود";
            this.chbRunSql.Checked = true;
            // 
            // lblError
            // 
            this.lblError.Location = new System.Drawing.Point(20, 180);
            this.lblError.Name = "lblError";
            this.lblError.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblError.Size = new System.Drawing.Size(430, 40);
            this.lblError.ForeColor = System.Drawing.Color.Red;
            // 
            // UCConnString
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBody);
            this.Name = "UCConnString";
            this.Controls.SetChildIndex(this.pnlBody, 0);
            this.pnlBody.ResumeLayout(false);
            this.pnlBody.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlBody;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label lblDataBase;
        private System.Windows.Forms.TextBox txtDataBase;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Label lblPass;
        private System.Windows.Forms.TextBox txtPass;
        private System.Windows.Forms.CheckBox chbRunSql;
        private System.Windows.Forms.Label lblError;
    }
}
