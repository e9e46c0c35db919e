/*
 * Collects SQL Server connection details, prefilled from MainClass values set on an earlier visit,
 * and stores them back there once Next passes validation.
 */
using System;
using ZENMEFEN.WebSetup.Tools;

namespace ZENMEFEN.WebSetup.UC
{
    public partial class UCConnString : UCBase
    {
        public UCConnString()
        {
            InitializeComponent();
            // Empty MainClass values keep the designer defaults instead of blanking the boxes.
            if (!string.IsNullOrEmpty(MainClass.IPAdd)) txtServer.Text = MainClass.IPAdd;
            if (!string.IsNullOrEmpty(MainClass.DataBaseName)) txtDataBase.Text = MainClass.DataBaseName;
            if (!string.IsNullOrEmpty(MainClass.SqlUser)) txtUser.Text = MainClass.SqlUser;
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            // Only server and database are required; an empty user or password is stored as given.
            if (string.IsNullOrEmpty(txtServer.Text) || string.IsNullOrEmpty(txtDataBase.Text))
            {
                lblError.Text = "نام سرور و بانك اطلاعاتي را وارد نماييد";
                return;
            }
            MainClass.IPAdd = txtServer.Text;
            MainClass.DataBaseName = txtDataBase.Text;
            MainClass.SqlUser = txtUser.Text;
            MainClass.SqlPass = txtPass.Text;
            MainClass.ISRunSql = chbRunSql.Checked;
            OnMoveLevel(true);
        }
    }
}
