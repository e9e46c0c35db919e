/*
 * User control for changing a login's user code and password. The first load fills the employee
 * number, name and current user code from Mc. The save button validates the form, calls
 * ChangeLogin and logs the change. It then returns to Default.aspx for the signed-in user's own
 * record, or reports "OK" through On_CancelUserControl.
 */
using System;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class ChangePass : BaseUC
    {
        public string EmpNo
        {
            get { return lblEmpNo.Text; }
            set { lblEmpNo.Text = value; }
        }

        public string UserName
        {
            get { return lblUserName.Text; }
            set { lblUserName.Text = value; }
        }

        public string UserCode
        {
            get
            {
                return RTxt_UserName.Text;
            }
            // The setter also stores the code in BtnCancel.CommandArgument, which keeps the code
            // as loaded so ValidParam can tell whether it was edited.
            set
            {
                BtnCancel.CommandArgument = value;
                RTxt_UserName.Text = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The user-code box is locked for non-admins when WfIsChangeUserName is set;
                // admins can always edit it.
                if (!Mc.IsAdmin && Mc.Parmfile.WfIsChangeUserName)
                {
                    RTxt_UserName.Enabled = false;
                }else
                {
                    RTxt_UserName.Enabled = true;
                }
                EmpNo = Mc.UserData.EmpNo.ToString();
                UserName = Mc.UserData.FullName;
                UserCode = Mc.UserCode.Trim();
                
            }
        }

        protected void Btn_Login_Click(object sender, EventArgs e)
        {
            double empNo;
            // EmpNo comes from a label; text that is not a number stops here with an error
            // message.
            if (!Double.TryParse(EmpNo, out empNo))
            {
                lblErr.Text = "اطلاعات دارای خطا می باشد";
                return;
            }
            // ChangeLogin runs only after ValidParam passes, because && short-circuits.
            if (ValidParam(empNo) && WorkFlowsDatabase.Instance.Employee.ChangeLogin(empNo, UserCode.Trim(), RTxt_Pass.Text))
            {
                WorkFlowsDatabase.Instance.Log.Insert("تغییر رمز کاربر", Page.Request.Url.LocalPath, empNo, lblUserName.Text + ";ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
                // Comparing with the signed-in employee decides whether to go home or hand control
                // back to the host page.
                if (Mc.UserData.EmpNo.ToString() == EmpNo)
                {
                    Response.Redirect("~/Default.aspx");
                }
                else
                    // ReSharper disable once AssignNullToNotNullAttribute
                    On_CancelUserControl("OK", e);
            }
        }

        // ReSharper disable once UnusedParameter.Local
        private bool ValidParam(double currentEmpNo)
        {
            // Checks run in order and only the first failing one sets lblErr: empty code, empty
            // password, password mismatch, then code uniqueness. The result is true when lblErr
            // stays empty.
            lblErr.Text = "";
            if (RTxt_UserName.Text == "")
            {
                lblErr.Text = "کد کاربری را وارد نمایید";
            }
            else
                if (RTxt_Pass.Text == "")
                {
                    lblErr.Text = "رمز عبور را وارد نمایید";
                }
                else
                    if (RTxt_Pass.Text != RTxt_Pass0.Text)
                    {
                        lblErr.Text = "رمز عبور با تکرار رمز عبور برابر نیست!";
                    }
                    else
                        if (BtnCancel.CommandArgument.Trim().ToLower() != RTxt_UserName.Text.Trim().ToLower())
                        {
                            // The uniqueness lookup runs only when the code differs from the
                            // loaded one, ignoring case and surrounding spaces; a loaded "abc" and
                            // a typed " ABC " skip it.
                            if (!WorkFlowsDatabase.Instance.Employee.CheckValidUserCode(RTxt_UserName.Text,currentEmpNo))
                            {
                                lblErr.Text = "کد کاربری انتخابی قبلا رزرو شده است!";
                            }
                        }
            return lblErr.Text == "";
        }

        protected void BtnCancel_Click(object sender, EventArgs e)
        {
            // Cancel splits the same way as save: the user's own record goes back to Default.aspx,
            // otherwise "Cancel" is passed to On_CancelUserControl.
            if (Mc.UserData.EmpNo.ToString() == EmpNo)
            {
                Response.Redirect("~/Default.aspx");
            }
            else
                On_CancelUserControl("Cancel", e);
        }
    }
}
