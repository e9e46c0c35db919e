/*
 * Fills the page header with a welcome line, the current date and the logout, change-password and
 * substitute buttons, but only while the session is active. The buttons redirect to their pages,
 * and logout clears and abandons the session first.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class TopLogo : System.Web.UI.UserControl
    {
        protected Label lblUserInfo;
        protected Label lblDateTime;
        protected LinkButton BtnSubStitute;
        protected LinkButton BtnChangePass;
        protected LinkButton btnExit;

        protected void Page_Load(object sender, EventArgs e)
        {
            MainCls mc = new MainCls();
            if (mc.IsSessionActive)
            {
                // Admins are greeted by name only; everyone else by employee number, then name.
                lblUserInfo.Text = (mc.IsAdmin ? mc.UserData.FullName : mc.UserData.EmpNo.ToString() + " " + mc.UserData.FullName) + "   خوش آمديد.";
                lblDateTime.Text = ShDate.CurrentCompleteDateName();
                lblDateTime.Attributes["dir"] = "ltr";
                // Logout and change password show only when a full name is present, and admins
                // never see change password; the substitute button is for managers only.
                btnExit.Visible = mc.UserData.FullName != "";
                BtnChangePass.Visible = btnExit.Visible;
                if (mc.IsAdmin)
                    BtnChangePass.Visible = false;
                if (mc.UserData.IsManager)
                    BtnSubStitute.Visible = true;
                else
                    BtnSubStitute.Visible = false;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
        }

        protected void btnExit_Click(object sender, EventArgs e)
        {
            // Clear drops the stored values at once, and Abandon ends the session once this
            // request finishes.
            Session.Clear();
            Session.Abandon();
            Response.Redirect("~/Login.aspx");
        }
        protected void BtnChangePass_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/ChangeLogin.aspx");
        }
        protected void BtnSubStitute_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Substitute.aspx");
        }
    }
}
