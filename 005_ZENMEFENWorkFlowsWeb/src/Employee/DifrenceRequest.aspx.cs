/*
 * Lists the current user's duration-difference rows in a filtered grid. The grid fetches its rows
 * through GrdList_DataSourceRequested, which also rebuilds the section dropdown from those rows.
 * Two methods build the grid's FilterExpression. SearchWithOperationStatus uses only the operation
 * and section dropdowns and runs on first load and when either dropdown changes. FillData uses the
 * operation, the date range and the employee text box and runs from the search button. Because
 * each method replaces the whole filter, the criteria of one are lost when the other runs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class DifrenceRequest : EmployeeBasePage
    {
        /// <summary>
        /// Backing field for Mc; the getter creates it lazily.
        /// </summary>
        private MainCls _mc;

        protected DropDownList EditOperation;
        protected TextBox EditEmpInfo;
        protected ImageButton BtnSearchEmp;
        protected DropDownList EditSections;
        protected ZENMEFEN.WorkFlows.Web.UC.DatePicker EditFromDate;
        protected ZENMEFEN.WorkFlows.Web.UC.DatePicker EditToDate;
        protected GridViewEx GrdList;

        public MainCls Mc
        {
            get { return _mc ?? (_mc = new MainCls()); }
            set { _mc = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // On the first request this fills the operation list, sets the from date from
            // Mc.StartDate when it has a value, sets the to date to today, and binds the grid
            // through the operation and section filter.
            if (!IsPostBack)
            {
                FillEditOperation();
                if (Mc.StartDate != null)
                {
                    EditFromDate.DateSelect = ShDate.DateToStr(Mc.StartDate.Value);
                }

                EditToDate.DateSelect = ShDate.CurrentDateStr();
                SearchWithOperationStatus();
            }
        }

        /// <summary>
        /// Loads the operation types and inserts a row with id 0 at the top as the show-all entry.
        /// A row filter hides OperationsID 6. The inserted row passes that filter because 0 differs
        /// from 6.
        /// </summary>
        private void FillEditOperation()
        {
            var dt = WorkFlowsDatabase.Instance.OperationTypes.OperationTypesGetData();
            DataRow ro = dt.NewRow();
            ro["OperationsID"] = 0;
            ro["NAME"] = "نمایش همه";
            dt.Rows.InsertAt(ro, 0);
            dt.DefaultView.RowFilter = "OperationsID<>6";
            EditOperation.DataSource = dt.DefaultView;
            EditOperation.DataTextField = "NAME";
            EditOperation.DataValueField = "OperationsID";
            EditOperation.DataBind();
        }

        /// <summary>
        /// Builds the filter from the two dropdowns and joins the parts with " and ". For example,
        /// operation 3 and section 12 give "OperationsID=3 and EmpSecNo=12", and if both dropdowns
        /// are left on their all entries the filter is empty.
        /// </summary>
        private void SearchWithOperationStatus()
        {
            string filter = "";

            if (EditOperation.SelectedItem != null && EditOperation.SelectedValue != "0")
            {
                if (filter != "")
                {
                    filter += " and ";
                }

                filter += "OperationsID=" + EditOperation.SelectedValue;
            }


            // The section value "All" comes from the entry inserted in
            // GrdList_DataSourceRequested, and "0" is also treated as no section filter.
            if (EditSections.SelectedItem != null && !EditSections.SelectedValue.Equals("All") && EditSections.SelectedValue != "0")
            {
                if (filter != "")
                {
                    filter += " and ";
                }

                filter += "EmpSecNo=" + EditSections.SelectedValue;
            }

            // Only this method also copies the filter into the grid's FilterExpression attribute;
            // FillData sets just the property.
            GrdList.Attributes["FilterExpression"] = filter;
            GrdList.FilterExpression = filter;
            GrdList.BindDataSource();
        }

        /// <summary>
        /// Rows are fetched for Mc.UserData.EmpNo. The section dropdown is then refilled from the
        /// distinct EmpSecNo and EmpSecTitle pairs in those rows, with an "All" entry at index 0.
        /// </summary>
        protected void GrdList_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.Requests.GetDifrenceDuration(Mc.UserData.EmpNo);

            // The selected item is saved before rebinding because DataBind replaces the list
            // items.
            ListItem itm = EditSections.SelectedItem;
            EditSections.DataSource = dataSource.DefaultView.ToTable(true, "EmpSecNo", "EmpSecTitle");
            EditSections.DataTextField = "EmpSecTitle";
            EditSections.DataValueField = "EmpSecNo";
            EditSections.DataBind();
            EditSections.Items.Insert(0, new ListItem("همه", "All"));
            // IndexOf finds the new item whose text and value match the saved one. If the section
            // is no longer in the data, it returns -1, and setting that index clears the
            // selection.
            if (itm != null)
            {
                EditSections.SelectedIndex = EditSections.Items.IndexOf(itm);
            }
            else
            {
                EditSections.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// For data rows, cells 4, 7 and 8 are rewritten as times from StartHour, Duration and
        /// PrimeryDuration, and cell 5 as date text from StartDate.
        /// </summary>
        protected void GrdList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow && e.Row.DataItem != null && e.Row.Cells.Count > 6)
            {
                DataRowView drv = e.Row.DataItem as DataRowView;
                if (drv != null)
                {
                    e.Row.Cells[4].Text = UtilitiesTools.ConvertToTimeFormat(drv["StartHour"].ToString());
                    e.Row.Cells[5].Text = ShDate.DateToStr(Convert.ToDateTime(drv["StartDate"]), true);

                    e.Row.Cells[7].Text = UtilitiesTools.ConvertToTimeFormat(drv["Duration"].ToString());
                    e.Row.Cells[8].Text = UtilitiesTools.ConvertToTimeFormat(drv["PrimeryDuration"].ToString());
                }
            }
        }

        protected void BtnSearchEmp_Click(object sender, ImageClickEventArgs e)
        {
            FillData();
        }

        /// <summary>
        /// Joins the operation, from-date, to-date and employee criteria with " and ". For example,
        /// operation 2 and employee text 12 give "OperationsID=2 and ((…) OR
        /// (Convert(Emp_No,'System.String') like '%12%'))". The section dropdown is not used here.
        /// </summary>
        private void FillData()
        {
            string sFilter = "";
            if (EditOperation.SelectedItem != null && EditOperation.SelectedValue != "0")
            {
                if (sFilter != "")
                {
                    sFilter += " and ";
                }

                sFilter += "OperationsID=" + EditOperation.SelectedValue;
            }

            if (EditFromDate.IsValid && !string.IsNullOrEmpty(EditFromDate.DateSelect))
            {
                if (sFilter != "")
                {
                    sFilter += " and ";
                }

                // The DateTime column is compared with yyyy-MM-dd text.
                sFilter += "StartDate >='" + EditFromDate.Date.ToString("yyyy-MM-dd") + "'";
            }

            if (EditToDate.IsValid && !string.IsNullOrEmpty(EditToDate.DateSelect))
            {
                if (sFilter != "")
                {
                    sFilter += " and ";
                }

                // The end date is moved 12 hours later and compared as yyyy-MM-dd text, as the start date is.
                sFilter += "StartDate <='" + EditToDate.Date.AddHours(12).ToString("yyyy-MM-dd") + "'";
            }

            if (!string.IsNullOrEmpty(EditEmpInfo.Text))
            {
                if (sFilter != "")
                {
                    sFilter += " and ";
                }

                sFilter += GetSearchEmployeStr();
            }

            GrdList.FilterExpression = sFilter;
            GrdList.BindDataSource();
        }

        /// <summary>
        /// Matches either the name expression from GetFarsiAlternatesFiletr or an employee number
        /// whose text contains the input. Single quotes are doubled so that an apostrophe in the
        /// input cannot end the literal in the filter expression.
        /// </summary>
        private string GetSearchEmployeStr()
        {
            return "((" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmpInfo.Text, "like", "EmployeeName", typeof(string)) + " ) OR (Convert(Emp_No,'System.String') like '%" + EditEmpInfo.Text.Replace("'", "''") + "%'))";
        }

        /// <summary>
        /// Changing the operation re-filters by operation and section only, which drops any date or
        /// employee criteria set by FillData.
        /// </summary>
        protected void EditOperation_SelectedIndexChanged(object sender, EventArgs e)
        {
            SearchWithOperationStatus();
        }

        protected void EditSections_SelectedIndexChanged(object sender, EventArgs e)
        {
            SearchWithOperationStatus();
        }
    }
}
