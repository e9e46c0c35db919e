/*
 * Lists employees that match four text filters and resets their passwords, either one at a time or
 * in bulk. GrdEmployee asks for its rows through GrdEmployee_DataSourceRequested, which reads the
 * filter properties, so any rebind after editing the boxes applies the new filters. A row button's
 * ToolTip carries the employee fields that BtnOk_Click unpacks into the ChangePass1 control. The
 * bulk buttons run the same query again and call UpdateUserData for each row, optionally only for
 * rows with no workflow user name.
 */
using System;
using System.Data;
using ZENMEFEN.Tools.Tools;
using ZENMEFEN.WorkFlows.SqlDal;


namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    public partial class ChangeEmployeesPassword : BaseUC
    {
        #region properties
        public long? EmpNoFilter
        {
            get { return EditEmpNo.Text.CastLongNullable(); }
        }
        public string NameFilter
        {
            get { return EditEmpName.Text; }
        }
        public string FamilyFilter
        {
            get { return EditEmpFamily.Text; }
        }
        public string SectionTitleFilter
        {
            get { return EditSection.Text; }
        }
        #endregion

        #region Page Event
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                GrdEmployee.BindDataSource();
                Div_ChangePass.Visible = false;
                // The personnel-number reset button is shown only when Mc.Parmfile.CnoEqPno is
                // false.
                btnSetPasswordByPersNo.Visible = !Mc.Parmfile.CnoEqPno;
            }
        }
        protected void ChangePass1_CancelUserControl(object sender, EventArgs e)
        {
            Div_ChangePass.Visible = false;
        }
        protected void GrdEmployee_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.Employee.GetPersonelData(EmpNoFilter, NameFilter, FamilyFilter, SectionTitleFilter);
        }
        #endregion

        #region Action
        protected void BtnOk_Click(object sender, EventArgs e)
        {
            var btnOk = sender as System.Web.UI.WebControls.Button;
            if (btnOk != null)
            {
                // The ToolTip holds '*'-separated label:value pairs with newlines removed. Slot 0
                // is the employee number, 1 the user code, and 2 and 3 the name parts. For
                // "a:12*b:345*c:N*d:F" this sets EmpNo "12", UserCode "345" and UserName "N F".
                // Only the text between the first and second colon of each pair is kept.
                string[] empInfo = btnOk.ToolTip.Replace("\n", "").Split('*');
                Div_ChangePass.Visible = true;
                ChangePass1.EmpNo = (empInfo[0].Split(':')[1]);
                ChangePass1.UserName = empInfo[2].Split(':')[1] + " " + empInfo[3].Split(':')[1];
                ChangePass1.UserCode = empInfo[1].Split(':')[1];

            }
        }
        protected void btnSetPassword_Click(object sender, EventArgs e)
        {
            DataTable emps = WorkFlowsDatabase.Instance.Employee.GetPersonelData(EmpNoFilter, NameFilter, FamilyFilter, SectionTitleFilter);

            // The rows come from a fresh query with the current filter boxes, not from the grid,
            // so the loop covers whatever the filters match at click time.
            foreach (DataRow empDataRow in emps.Rows)
            {
                if (chbSetOnlyNull.Checked)
                {
                    // With chbSetOnlyNull checked, a row is reset only when WFUserName is DBNull,
                    // null or empty.
                    if (empDataRow["WFUserName"] is DBNull || empDataRow["WFUserName"] == null || string.IsNullOrEmpty(empDataRow["WFUserName"].ToString()))
                    {
                        // Unboxing to double needs the Emp_no column to hold doubles; any other
                        // column type throws InvalidCastException.
                        WorkFlowsDatabase.Instance.Employee.UpdateUserData((double)empDataRow["Emp_no"]);//resetpassword
                    }
                }
                else
                {
                    WorkFlowsDatabase.Instance.Employee.UpdateUserData((double)empDataRow["Emp_no"]);//resetpassword
                }
            }
            lblMsg.Text = "با موفقیت تغیر رمز ها انجام شد";
            lblMsg.Visible = true;
            GrdEmployee.BindDataSource();
        }
        protected void BtnSearchEmp_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            GrdEmployee.BindDataSource();
        }
        protected void btnSetPasswordByPersNo_Click(object sender, EventArgs e)
        {
            DataTable emps = WorkFlowsDatabase.Instance.Employee.GetPersonelData(EmpNoFilter, NameFilter, FamilyFilter, SectionTitleFilter);

            foreach (DataRow empDataRow in emps.Rows)
            {
                if (chbSetOnlyNull.Checked)
                {
                    if (empDataRow["WFUserName"] is DBNull || empDataRow["WFUserName"] == null || string.IsNullOrEmpty(empDataRow["WFUserName"].ToString()))
                    {
                        // This is the same loop as btnSetPassword_Click, but it also passes
                        // PERS_NO, which must likewise be a double column.
                        WorkFlowsDatabase.Instance.Employee.UpdateUserData((double)empDataRow["Emp_no"], (double)empDataRow["PERS_NO"]);//resetpassword
                    }
                }
                else
                {
                    WorkFlowsDatabase.Instance.Employee.UpdateUserData((double)empDataRow["Emp_no"], (double)empDataRow["PERS_NO"]);//resetpassword
                }
            }
            lblMsg.Text = "با موفقیت تغیر رمز ها انجام شد";
            lblMsg.Visible = true;
            GrdEmployee.BindDataSource();
        }
        protected void btnRemoveAllUsername_Click(object sender, EventArgs e)
        {
            lblMsg.Visible = true;
            // A positive count from RemoveUsernameAndPassword picks the success text. The grid is
            // not rebound here.
            lblMsg.Text = WorkFlowsDatabase.Instance.Employee.RemoveUsernameAndPassword() > 0 ? @"با موفقیت تمام نام کابری ها و رمز ها حذف شد" : @"در حال حاضر شما قادر به حذف اطلاعات کاربری نمی باشید";
        }
        #endregion
    }
}
