/*
 * Code-behind for an admin page that assigns employees to an access time group. A dropdown of
 * groups supplies the current group id, and two grids show employees outside and inside that
 * group. Each grid asks for its rows through its DataSourceRequested handler, which reads
 * AccessTimeGroupId, so the dropdown must be bound before any grid is bound. Add, remove and bulk
 * buttons write group ids through the employee data layer, then rebind both grids. Search buttons
 * build a filter expression for one grid, and SetGrpInfo fills the group description labels from
 * the selected item's value.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class UsersAccessTimeGroup : AdminBasePage
    {
        #region Methodes
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding runs on the first request only, so postbacks keep the grids' selections
            // until a handler rebinds them.
            if (IsPostBack)
                return;

            // Loads the dropdown first because both grids' data requests read the selected group.
            LoadEditAccessTimeGroup();

            GrdFreeEmployees.BindDataSource();
            GrdUnFreeEmployees.BindDataSource();
        }

        private void LoadEditAccessTimeGroup()
        {
            EditAccessTimeGroup.DataSource = WorkFlowsDatabase.Instance.AccessTimeGroup.Select();
            EditAccessTimeGroup.DataValueField = "GrpInfo";
            EditAccessTimeGroup.DataTextField = "GroupName";
            EditAccessTimeGroup.DataBind();
            // With no groups in the list the labels stay empty, and AccessTimeGroupId returns -1
            // to the grids.
            if (EditAccessTimeGroup.Items.Count > 0)
            {
                SetGrpInfo(EditAccessTimeGroup.Items[0].Value);
            }
        }

        private int AccessTimeGroupId
        {
            get
            {
                // Returns -1 when nothing is selected or the value is empty.
                if (EditAccessTimeGroup.SelectedIndex == -1 || EditAccessTimeGroup.SelectedValue == "")
                    return -1;

                // The value is a '#'-separated record whose first field is the id, e.g.
                // "7#Night#1#30#15" gives 7; a non-numeric first field makes Convert.ToInt32
                // throw.
                return Convert.ToInt32(EditAccessTimeGroup.SelectedValue.Split('#')[0]);
            }
        }

        /// <summary>
        /// Same query as the other grid, but the second argument is true here and false there.
        /// </summary>
        protected void GrdFreeEmployees_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.Employee.SelectByAccessTimeGroupId(AccessTimeGroupId, true);
        }

        protected void GrdUnFreeEmployees_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.Employee.SelectByAccessTimeGroupId(AccessTimeGroupId, false);
        }
        #endregion Methodes

        #region Events
        protected void btnAdd_Click(object sender, ImageClickEventArgs e)
        {
            bool hasSelected = false;
            foreach (GridViewRow row in GrdFreeEmployees.Rows)
            {
                // Expects the row's checkbox at Controls[1] of the first cell; the cast throws if
                // another control sits there.
                if (((CheckBox)row.Cells[0].Controls[1]).Checked)
                {
                    // The second cell's text is the employee number, parsed as a double; each
                    // checked row makes its own update call.
                    WorkFlowsDatabase.Instance.Employee.Update_AccessTimeGroupID(AccessTimeGroupId, Convert.ToDouble(row.Cells[1].Text));
                    hasSelected = true;
                }
            }

            // Rebinds only when at least one row changed, so an empty selection leaves both grids
            // as they were.
            if (hasSelected)
            {
                GrdFreeEmployees.BindDataSource();
                GrdUnFreeEmployees.BindDataSource();
            }
        }

        protected void btnDel_Click(object sender, ImageClickEventArgs e)
        {
            bool hasSelected = false;
            foreach (GridViewRow row in GrdUnFreeEmployees.Rows)
            {
                if (((CheckBox)row.Cells[0].Controls[1]).Checked)
                {
                    // Passing null as the group id detaches the employee from any group.
                    WorkFlowsDatabase.Instance.Employee.Update_AccessTimeGroupID(null, Convert.ToDouble(row.Cells[1].Text));
                    hasSelected = true;
                }
            }

            if (hasSelected)
            {
                GrdFreeEmployees.BindDataSource();
                GrdUnFreeEmployees.BindDataSource();
            }
        }       

        protected void BtnSearchEmp_Click(object sender, ImageClickEventArgs e)
        {
            // Doubles single quotes so the number stays inside the quoted like literal built
            // below.
            var empNo = EditEmNo.Text.Replace("'", "''");
            var filter = string.IsNullOrEmpty(EditEmName.Text) ? "" : "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmName.Text, "like", "Name", typeof(string)) + " )";
            // Each clause opens a parenthesis and appends " )" to close it. If only the number is
            // given, "12" yields "( Convert(Emp_No,'System.String') like '%12%' )". After an
            // earlier clause the text is joined with " and (".
            filter = filter + (string.IsNullOrEmpty(EditEmNo.Text) ? "" : (string.IsNullOrEmpty(filter) ? "( Convert(Emp_No,'System.String') like '%" + empNo + "%'" : " and (Convert(Emp_No,'System.String') like '%" + empNo + "%'") + " )");
            filter = filter + (string.IsNullOrEmpty(EditEmFamily.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(string)) : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(string))) + " )");
            filter = filter + (string.IsNullOrEmpty(EditSection.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditSection.Text, "like", "TITLE", typeof(string)) : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditSection.Text, "like", "TITLE", typeof(string))) + " )");
            // The filter is stored both as the grid property and as an attribute, then the grid is
            // rebound so it takes effect.
            GrdFreeEmployees.FilterExpression = filter;
            GrdFreeEmployees.Attributes["FilterExpression"] = filter;
            GrdFreeEmployees.BindDataSource();
        }

        /// <summary>
        /// Mirrors BtnSearchEmp, but reads the 0-suffixed boxes and filters the grid of employees
        /// already in the group.
        /// </summary>
        protected void BtnSearchEmp0_Click(object sender, ImageClickEventArgs e)
        {
            var empNo = EditEmNo0.Text.Replace("'", "''");
            var filter = string.IsNullOrEmpty(EditEmName0.Text) ? "" : "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmName0.Text, "like", "Name", typeof(string)) + " )";
            filter = filter + (string.IsNullOrEmpty(EditEmNo0.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(Convert(Emp_No,'System.String') like '%" + empNo + "%'" : " and (Convert(Emp_No,'System.String') like '%" + empNo + "%'") + " )");
            filter = filter + (string.IsNullOrEmpty(EditEmFamily0.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily0.Text, "like", "FAMILY", typeof(string)) : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily0.Text, "like", "FAMILY", typeof(string))) + " )");
            filter = filter + (string.IsNullOrEmpty(EditSection0.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditSection0.Text, "like", "TITLE", typeof(string)) : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditSection0.Text, "like", "TITLE", typeof(string))) + " )");
            GrdUnFreeEmployees.FilterExpression = filter;
            GrdUnFreeEmployees.Attributes["FilterExpression"] = filter;
            GrdUnFreeEmployees.BindDataSource();
        }

        protected void BtnDelAll_Click(object sender, ImageClickEventArgs e)
        {
            // Calls the one-argument overload with null and no employee number, then rebinds both
            // grids.
            WorkFlowsDatabase.Instance.Employee.Update_AccessTimeGroupID(null);
            GrdFreeEmployees.BindDataSource();
            GrdUnFreeEmployees.BindDataSource();
        }

        protected void btnAddAll_Click(object sender, ImageClickEventArgs e)
        {
            // Calls the same one-argument overload with the selected group id, which may be -1 if
            // nothing is selected.
            WorkFlowsDatabase.Instance.Employee.Update_AccessTimeGroupID(AccessTimeGroupId);
            GrdFreeEmployees.BindDataSource();
            GrdUnFreeEmployees.BindDataSource();
        }

        protected void EditAccessTimeGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The grids are rebound before the labels are updated. The rebinding reads the new
            // selection through AccessTimeGroupId.
            GrdFreeEmployees.BindDataSource();
            GrdUnFreeEmployees.BindDataSource();
            if (EditAccessTimeGroup.SelectedIndex >= 0 && EditAccessTimeGroup.SelectedValue != "")
            {
                SetGrpInfo(EditAccessTimeGroup.SelectedValue);
            }
        }
        private void SetGrpInfo(string grpValue)
        {
            // Field 1 is used in the caption and field 2 as the status code. Fields 3 and 4 are
            // read only for statuses 1 and 3, so a shorter value throws there.
            var split = grpValue.Split('#');
            var grpStatus = Convert.ToInt32(split[2]);
            LblGroupStatus.Text = "نوع بازه : ";
            GrdUnFreeEmployees.Caption = "پرسنل زیر مجموعه " + split[1];
            // Any status outside 0–3 leaves only the prefix in the status label and keeps the
            // previous tolerance label text.
            switch (grpStatus)
            {
                case 0:
                    LblGroupStatus.Text += "بدون محدوديت زماني ";
                    LblDecTolerance.Text = "";
                    LblIncTolerance.Text = "";
                    break;
                case 1:
                    LblGroupStatus.Text += "در محدوده شيفت";
                    // Both statuses 1 and 3 show field 4 on the first label and field 3 on the
                    // second, each formatted by ConvertToTimeFormat.
                    LblDecTolerance.Text = "مدت مجاز قبل از شیفت :" + UtilitiesTools.ConvertToTimeFormat(split[4]);
                    LblIncTolerance.Text = "مدت مجاز بعد از شیفت :" + UtilitiesTools.ConvertToTimeFormat(split[3]);
                    break;
                case 2:
                    LblGroupStatus.Text += "بر اساس بازه زماني";
                    LblDecTolerance.Text = "";
                    LblIncTolerance.Text = "";
                    break;
                case 3:
                    LblGroupStatus.Text += "بازه ثابت (همه روزه)";
                    LblDecTolerance.Text = "زمان شروع :" + UtilitiesTools.ConvertToTimeFormat(split[4]);
                    LblIncTolerance.Text = "زمان پایان :" + UtilitiesTools.ConvertToTimeFormat(split[3]);
                    break;
            }
        }
        #endregion Events
    }
}
