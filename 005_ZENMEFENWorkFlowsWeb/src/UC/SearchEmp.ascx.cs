/*
 * Lets the user search employees by number, name and family, shows the results in a paged grid,
 * and passes the grid's row selection to the host as SelectedIndexChanged.
 * GrdEmployee_DataSourceRequested turns the three text boxes into a SQL filter and can limit it to
 * employees who manage a section. It then fetches one page and sets the pager's page count.
 * Searching, paging and the host's BindDataSource all rebind the grid the same way.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using System.Data;

namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class SearchEmp : System.Web.UI.UserControl
    {
        protected TextBox EditEmpNo;
        protected TextBox EditEmpName;
        protected TextBox EditEmpFamily;
        protected ImageButton BtnSearchEmp;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdEmployee;
        protected Pager custPager;

        public bool IsShowManager
        {
            // The flag is kept as text in the search button's CommandArgument so it survives
            // postbacks; an empty argument reads as false.
            get { return !string.IsNullOrEmpty(BtnSearchEmp.CommandArgument) && Convert.ToBoolean(BtnSearchEmp.CommandArgument); }
            set { BtnSearchEmp.CommandArgument = value.ToString(); }
        }

        public event EventHandler SelectedIndexChanged;


        protected void Page_Load(object sender, EventArgs e)
        {
            // The first bind is skipped once a host has set IsShowManager, so the host must call
            // BindDataSource itself.
            if (!IsPostBack && string.IsNullOrEmpty(BtnSearchEmp.CommandArgument))
            {
                GrdEmployee.BindDataSource();
            }

            // Event handlers are not kept between requests, so the pager handler is attached on
            // every load.
            custPager.PageChanged += custPager_PageChanged;
        }

        public void BindDataSource()
        {
            GrdEmployee.BindDataSource();
        }

        protected void custPager_PageChanged(object sender, CustomPageChangeArgs e)
        {
            GrdEmployee.PageSize = e.CurrentPageSize;
            GrdEmployee.PageIndex = e.CurrentPageNumber;
            GrdEmployee.BindDataSource();
        }

        protected void GrdEmployee_DataSourceRequested(out DataTable dataSource)
        {
            int rowCount = 0;
            string orderBy = "";

            string filter = SearchSqlValue();

            if (IsShowManager)
            {
                // The manager condition is put in front of the search text and joined with AND
                // only when search text exists.
                if (string.IsNullOrEmpty(filter))
                    filter = " WF_GetEmployee_VI.EMP_NO IN (SELECT s.EmpManager FROM SECTIONS s ) " + filter;
                else
                    filter = " WF_GetEmployee_VI.EMP_NO IN (SELECT s.EmpManager FROM SECTIONS s ) AND " + filter;
            }

            if (!string.IsNullOrEmpty(this.GrdEmployee.CurrentSortExpression))
                orderBy = this.GrdEmployee.CurrentSortExpression + (this.GrdEmployee.CurrentSortDirection == System.Web.UI.WebControls.SortDirection.Ascending ? " ASC" : " DESC");

            dataSource = WorkFlowsDatabase.Instance.Requests.GetPagingData("WF_GetEmployee_VI", "WF_GetEmployee_VI.EMP_NO",
               orderBy, GrdEmployee.PageIndex, GrdEmployee.PageSize, "*",
               filter, ref rowCount);
            GrdEmployee.FilterExpression = "";
            // Ceiling of rowCount / PageSize: 45 rows at 20 per page gives 2 + 1 = 3 pages, while
            // 40 rows gives exactly 2.
            custPager.TotalPages = rowCount % GrdEmployee.PageSize == 0 ? rowCount / GrdEmployee.PageSize : (rowCount / GrdEmployee.PageSize + 1);
        }

        private string SearchSqlValue()
        {
            // Each filled box adds a LIKE condition on any substring, so employee number 12 also
            // matches 112 and 1203; conditions join with AND in the order name, number, family.
            string result = string.IsNullOrEmpty(EditEmpName.Text) ? "" : "WF_GetEmployee_VI.Name LIKE N'%" + EscapeSqlLiteral(EditEmpName.Text) + "%'";
            result += string.IsNullOrEmpty(EditEmpNo.Text) ? "" : (string.IsNullOrEmpty(result) ? "" : " AND ") + " WF_GetEmployee_VI.Emp_No like N'%" + EscapeSqlLiteral(EditEmpNo.Text) + "%'";
            result += string.IsNullOrEmpty(EditEmpFamily.Text) ? "" : (string.IsNullOrEmpty(result) ? "" : " AND ") + " WF_GetEmployee_VI.FAMILY LIKE N'%" + EscapeSqlLiteral(EditEmpFamily.Text) + "%'";
            return result;
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles single quotes so a value stays inside its N'...' literal, so ab'c becomes
            // ab''c.
            return value.Replace("'", "''");
        }

        protected void BtnSearchEmp_Click(object sender, ImageClickEventArgs e)
        {
            GrdEmployee.BindDataSource();
        }

        protected void GrdEmployee_SelectedIndexChanged(object sender, EventArgs e)
        {
            On_SelectedIndexChanged(sender, e);
        }

        public void On_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedIndexChanged(sender, e);
        }
    }
}
