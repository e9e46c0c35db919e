/*
 * Shows the current employee's print-viewer rows in a filtered grid, with dropdowns for operation
 * type, section and card type, two date pickers and an employee search box. On first load it fills
 * the operation list, presets the date range and applies the dropdown filter.
 * GrdList_DataSourceRequested supplies the rows for Mc.UserData.EmpNo and rebuilds the section
 * list from them. Dropdown changes go through SearchWithOperationStatus, which filters by
 * operation, section and card type. The search button goes through FillData, which filters by
 * operation, dates and employee text. Both set a row-filter string on the grid and rebind it.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    /// <summary>
    ///    مشاهده جدول حضور و غیاب
    /// </summary>
    /// <remarks>
    ///    شناسه المان: Code_1_Fx_06<br />
    /// </remarks>
    public partial class PrintViewer : EmployeeBasePage
    {
        /// <summary>
        /// Backing field for Mc; it stays null until Mc is first read.
        /// </summary>
        MainCls _mc;
        /// <summary>
        /// دسترسی به کلاسهای فایل کانفیگ
        /// </summary>
        public MainCls Mc
        {
            get
            {
                // Created on first read and then reused for the rest of this page instance; the
                // setter can replace it.
                if (_mc == null) _mc = new MainCls();
                return _mc;
            }
            set { _mc = value; }
        }
        #region Event
        protected void Page_Load(object sender, EventArgs e)
        {
            // Defaults are set only on the first request, so on postback the dropdowns and dates
            // keep their posted state.
            if (!IsPostBack)
            {
                FillEditOperation();
                // StartDate is optional; without it the from-date picker keeps its own default,
                // while the to-date is always set to today.
                if (Mc.StartDate.HasValue)
                {
                    EditFromDate.DateSelect = Tools.ShDate.DateToStr(Mc.StartDate.Value);
                }
                EditToDate.DateSelect = Tools.ShDate.CurrentDateStr();
                SearchWithOperationStatus();
            }
        }
        #endregion
        #region Function

        private void FillEditOperation()
        {
            // The operation list gets a leading row with OperationsID 0, and both filter builders
            // read that value as no operation filter.
            DataTable dt = SqlDal.WorkFlowsDatabase.Instance.OperationTypes.OperationTypesGetData();

            DataRow dtr = dt.NewRow();
            dtr["OperationsID"] = 0;
            dtr["NAME"] = "نمایش همه";
            dt.Rows.InsertAt(dtr, 0);
            // Rows with OperationsID 6 are hidden from the list, while the inserted 0 row still
            // passes. The view is bound rather than the table so that this filter takes effect.
            dt.DefaultView.RowFilter = "OperationsID<>6";
            EditOperation.DataSource = dt.DefaultView;
            EditOperation.DataTextField = "NAME";
            EditOperation.DataValueField = "OperationsID";
            EditOperation.DataBind();
        }
        #endregion

        /// <summary>
        /// جستجو بر اساس وضعیت عملیات
        /// </summary>
        private void SearchWithOperationStatus()
        {

            // A clause gets a leading ' and ' only once the string is non-empty. Choosing
            // operation 3 and section 12 gives 'OperationsID=3 and EmpSecNo=12', and choosing
            // nothing gives an empty filter.
            string cmdStr = "";
            if (EditOperation.SelectedItem != null)
            {
                if ((EditOperation.SelectedValue != "0"))
                {
                    if (cmdStr != "") cmdStr = cmdStr + " and ";
                    cmdStr = cmdStr + "OperationsID=" + EditOperation.SelectedValue;
                }
            }
            if (EditSections.SelectedItem != null)
            {
                // 'All' is the item inserted by GrdList_DataSourceRequested; it and '0' both skip
                // the section clause.
                if (!EditSections.SelectedValue.Equals("All") && EditSections.SelectedValue != "0")
                {
                    if (cmdStr != "") cmdStr = cmdStr + " and ";
                    cmdStr = cmdStr + "EmpSecNo=" + EditSections.SelectedValue;
                }
            }
            // The card clause is added only while the card list is visible. FillEditCardNo hides
            // the list when the chosen operation has no card data, so its stale items are then
            // ignored.
            if (EditCardNo.SelectedItem != null && EditCardNo.Visible)
            {
                if ((EditCardNo.SelectedValue != "0"))
                {
                    if (cmdStr != "") cmdStr = cmdStr + " and ";
                    cmdStr = cmdStr + "Type=" + EditCardNo.SelectedValue;
                }
            }
            // The same expression is stored both in the grid's attributes and in its
            // FilterExpression before rebinding.
            GrdList.Attributes["FilterExpression"] = cmdStr;
            GrdList.FilterExpression = cmdStr;
            GrdList.BindDataSource();
        }

        #region Event

        protected void GrdList_DataSourceRequested(out DataTable dataSource)
        {
            // The section list is rebuilt from each fresh data set, so it offers only sections
            // present in the current employee's rows.
            dataSource = SqlDal.WorkFlowsDatabase.Instance.Requests.GetPrintViewer(Mc.UserData.EmpNo);
            // The selected item is captured before rebinding because DataBind replaces the items;
            // IndexOf then finds the matching item in the new list to restore the choice.
            ListItem li = EditSections.SelectedItem;
            // ToTable with distinct set keeps one row per EmpSecNo/EmpSecTitle pair.
            EditSections.DataSource = dataSource.DefaultView.ToTable(true, new string[] { "EmpSecNo", "EmpSecTitle" });
            EditSections.DataTextField = "EmpSecTitle";
            EditSections.DataValueField = "EmpSecNo";
            EditSections.DataBind();
            // Inserted after DataBind so that the 'All' entry sits first and is not wiped out by
            // the rebind.
            EditSections.Items.Insert(0, new ListItem("همه", "All"));
            if (li != null)
                EditSections.SelectedIndex = EditSections.Items.IndexOf(li);
            else
                EditSections.SelectedIndex = 0;

        }


        protected void GrdList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows backed by a DataRowView are rewritten. Cells 4 and 7 show StartHour
            // and Duration through ConvertToTimeFormat, and cell 5 shows StartDate formatted by
            // ShDate.DateToStr.
            if (e.Row.RowType == DataControlRowType.DataRow && e.Row.DataItem != null && e.Row.Cells.Count > 6)
            {
                DataRowView dataRowView;
                dataRowView = e.Row.DataItem as DataRowView;
                if (dataRowView != null)
                {
                    e.Row.Cells[4].Text = UtilitiesTools.ConvertToTimeFormat(dataRowView["StartHour"].ToString());
                    e.Row.Cells[5].Text = ShDate.DateToStr(Convert.ToDateTime(dataRowView["StartDate"]), true);
                    e.Row.Cells[7].Text = UtilitiesTools.ConvertToTimeFormat(dataRowView["Duration"].ToString());
                }
            }
        }
        /// <summary>
        /// نمایش اطلاعات بر اساس انتخابها در پائل جستجو
        /// </summary>
        private void FillData()
        {
            // Unlike SearchWithOperationStatus, this builder combines the operation, the date
            // range and the employee text, and adds no section or card clause.
            string cmdStr = "";
            if (EditOperation.SelectedItem != null)
            {
                if ((EditOperation.SelectedValue != "0"))
                {
                    if (cmdStr != "") cmdStr = cmdStr + " and ";
                    cmdStr = cmdStr + "OperationsID=" + EditOperation.SelectedValue;
                }
            }
          
            if (EditFromDate.IsValid && !string.IsNullOrEmpty(EditFromDate.DateSelect))
            {
                if (cmdStr != "") cmdStr = cmdStr + " and ";
                // Dates are written as yyyy-MM-dd string literals, so StartDate is compared
                // against a date-only bound; an invalid or empty picker adds no clause.
                cmdStr = cmdStr + "StartDate >='" + EditFromDate.Date.ToString("yyyy-MM-dd") + "'";

            }
            if (EditToDate.IsValid && !string.IsNullOrEmpty(EditToDate.DateSelect))
            {
                if (cmdStr != "") cmdStr = cmdStr + " and ";
                //اضافه شدن دوازده ساعت به آخرین تاریخ تا مقایسه بر اساس تاریخ بدون در نظر گرفتن ساعت انجام گردد
                cmdStr = cmdStr + "StartDate <='" + EditToDate.Date.AddHours(12).ToString("yyyy-MM-dd") + "'";
            }
            if (!string.IsNullOrEmpty(EditEmpInfo.Text))
            {
                if (cmdStr != "") cmdStr = cmdStr + " and ";
                cmdStr = cmdStr + GetSearchEmployeStr();
            }
            GrdList.FilterExpression = cmdStr;
            GrdList.BindDataSource();
        }


        private string GetSearchEmployeStr()
        {
            // Matches either the name, through the alternate-spelling filter from
            // GetFarsiAlternatesFiletr, or any Emp_No whose text contains the input. Single quotes
            // are doubled so the input stays inside the literal; typing 12 gives
            // Convert(Emp_No,'System.String') like '%12%'.
            return "((" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(this.EditEmpInfo.Text, "like", "EmployeeName", typeof(string)) + " ) OR (Convert(Emp_No,'System.String') like '%" + EditEmpInfo.Text.Replace("'", "''") + "%'))";
        }
        protected void BtnSearchEmp_Click(object sender, ImageClickEventArgs e)
        {
            FillData();
        }

        protected void EditOperation_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The card list is rebuilt for the new operation before searching. After DataBind, the
            // first item (value 0) becomes the selection, so the search adds no card clause.
            FillEditCardNo(Convert.ToInt16(EditOperation.SelectedValue));

            SearchWithOperationStatus();
        }

        protected void EditSections_SelectedIndexChanged(object sender, EventArgs e)
        {
            SearchWithOperationStatus();
        }

        protected void GrdList_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        private void FillEditCardNo(short operationId)
        {
            DataTable dt = SqlDal.WorkFlowsDatabase.Instance.Cards.GetAccessData(operationId);
            // A null or empty result hides the card list and leaves its old items in place, and
            // SearchWithOperationStatus skips a hidden list.
            if (dt == null || dt.Rows.Count < 1)
            {
                EditCardNo.Visible = false;
                return;
            }
            // A leading CARD_NO 0 row acts as the show-all choice, which the card clause skips.
            DataRow dtr = dt.NewRow();
            dtr["CARD_NO"] = 0;
            dtr["TITLE"] = "نمایش همه";
            dt.Rows.InsertAt(dtr, 0);
            EditCardNo.Visible = true;
            EditCardNo.DataSource = dt;
            EditCardNo.DataTextField = "TITLE";
            EditCardNo.DataValueField = "CARD_NO";
            EditCardNo.DataBind();
        }

        protected void EditCardNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            SearchWithOperationStatus();
        }

        #endregion
    }
}
