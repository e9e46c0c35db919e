/*
 * Assigns employees to a manager, together with three whole-number values named Leave, LeaveOut
 * and Duty. The selectable-employees grid is paged by custPager, and each page is fetched from the
 * database through GetPagingData. The fetch is filtered either by the grid's FilterExpression or
 * by conditions that SearchEmpInfo builds from the search boxes and the section and
 * current-manager drop-downs. Save and delete buttons act on checked rows or on everything, then
 * refill the current-manager list and rebind the grid. A search control inside a popup panel,
 * shown and hidden through its style attribute, can choose the manager in EditManagers.
 */
namespace ZENMEFEN.WorkFlows.Web.Admin
{
    #region Using Directives

    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using ZENMEFEN.Tools.Component;
    using ZENMEFEN.WorkFlows.SqlDal;
    using ZENMEFEN.WorkFlows.Web.UC;

    #endregion

    public class SetEmpEmgr : AdminBasePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl PnlprogrammaticPopup;
        protected System.Web.UI.WebControls.ImageButton BtnExit;
        protected ZENMEFEN.WorkFlows.Web.UC.SearchEmp UC_SearchEmp1;
        protected System.Web.UI.WebControls.DropDownList EditManagers;
        protected System.Web.UI.WebControls.Button showModalPopup;
        protected System.Web.UI.WebControls.TextBox Edit_Leave;
        protected AjaxControlToolkit.MaskedEditExtender Edit_Leave_MaskedEditExtender;
        protected System.Web.UI.WebControls.TextBox Edit_Duty;
        protected AjaxControlToolkit.MaskedEditExtender Edit_Duty_MaskedEditExtender;
        protected System.Web.UI.WebControls.TextBox Edit_LeaveOut;
        protected AjaxControlToolkit.MaskedEditExtender Edit_LeaveOut_MaskedEditExtender;
        protected System.Web.UI.WebControls.DropDownList EditEmpEmgr;
        protected System.Web.UI.WebControls.ImageButton BtnSearchEmp;
        protected System.Web.UI.WebControls.DropDownList EditSection;
        protected System.Web.UI.WebControls.TextBox EditEmNo;
        protected System.Web.UI.WebControls.TextBox EditEmFamily;
        protected System.Web.UI.WebControls.TextBox EditEmName;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdSeletableEmployees;
        protected ZENMEFEN.WorkFlows.Web.UC.Pager custPager;
        protected System.Web.UI.WebControls.ImageButton BtnSave;
        protected System.Web.UI.WebControls.ImageButton BtnSaveAll;
        protected System.Web.UI.WebControls.ImageButton BtnDelete;
        protected System.Web.UI.WebControls.ImageButton BtnDeleteAll;

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The manager list is bound before the grid so that ManagerNo has a value for
                // later saves.
                this.LoadEditManagers();
                this.GrdSeletableEmployees.BindDataSource();
                this.FillEditEmpEmgr();
                this.FillEditSection();
                // The popup starts hidden; showModalPopupServerOperatorButton_Click shows it,
                // while BtnExit_Click and a selection in the search control hide it.
                this.PnlprogrammaticPopup.Attributes["style"] = "display:none";
            }
            // Both handlers are attached on every request, postbacks included, because event
            // subscriptions made in code do not persist between requests.
            this.UC_SearchEmp1.SelectedIndexChanged += this.UC_SearchEmp1_SelectedIndexChanged;
            this.custPager.PageChanged += new CustomDelegateClass.PageChangedEventHandler(this.custPager_PageChanged);
        }

        #endregion

        #region Methods

        private void FillEditSection()
        {
            // A leading entry valued 0 is inserted at index 0 ahead of the sections; SearchEmpInfo
            // treats 0 as no section filter.
            DataTable tb = WorkFlowsDatabase.Instance.Sections.GetSectionByWarden(0);
            DataRow Empty = tb.NewRow();
            Empty["SEC_NO"] = 0;
            Empty["TITLE"] = "نمایش همه";
            tb.Rows.InsertAt(Empty, 0);
            this.EditSection.DataSource = tb;
            this.EditSection.DataTextField = "TITLE";
            this.EditSection.DataValueField = "SEC_NO";
            this.EditSection.DataBind();
        }

        private void FillEditEmpEmgr()
        {
            // Value is EMP_NO and text is FullName; SearchEmpInfo treats an empty or 0 value as no
            // filter, and any other value as a match on EmpMngr.
            this.EditEmpEmgr.DataSource = WorkFlowsDatabase.Instance.Employee.GetEmpMngr();
            this.EditEmpEmgr.DataValueField = "EMP_NO";
            this.EditEmpEmgr.DataTextField = "FullName";
            this.EditEmpEmgr.DataBind();
        }

        /// <summary>
        /// Raised when the search control's grid selection changes: it hides the popup and selects
        /// the matching manager.
        /// </summary>
        private void UC_SearchEmp1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.PnlprogrammaticPopup.Attributes["style"] = "display:none";

            // get instance of the raising control
            GridViewEx ddl = sender as GridViewEx;
            if (ddl is GridViewEx)
            {
                // The selected row's second cell is looked up as an EditManagers value; if no item
                // matches, FindByValue returns null, IndexOf gives -1, and the selection is
                // cleared.
                EditManagers.SelectedIndex = EditManagers.Items.IndexOf(EditManagers.Items.FindByValue(ddl.SelectedRow.Cells[1].Text));
            }
        }

        private void LoadEditManagers()
        {
            EditManagers.DataSource = WorkFlowsDatabase.Instance.Employee.GetData();
            EditManagers.DataValueField = "EMP_NO";
            EditManagers.DataTextField = "EmpName";
            EditManagers.DataBind();
        }

        /// <summary>
        /// The selected manager number as a double, or -1.0 when nothing is selected or the value
        /// is empty.
        /// </summary>
        private double ManagerNo
        {
            get
            {
                if ((this.EditManagers.SelectedIndex >= 0) && this.EditManagers.SelectedValue != "")
                {
                    return System.Convert.ToDouble(this.EditManagers.SelectedValue);
                }
                else
                {
                    return -1.0;
                }
            }
        }

        /// <summary>
        /// Follows the same rule as ManagerNo, but reads the current-manager filter list.
        /// </summary>
        private double EmpMngr
        {
            get
            {
                if ((this.EditEmpEmgr.SelectedIndex >= 0) && this.EditEmpEmgr.SelectedValue != "")
                {
                    return System.Convert.ToDouble(this.EditEmpEmgr.SelectedValue);
                }
                else
                {
                    return -1.0;
                }
            }
        }

        #endregion

        protected void EditManagers_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.GrdSeletableEmployees.BindDataSource();
        }

        protected void BtnSearchEmp_Click(object sender, ImageClickEventArgs e)
        {
            this.GrdSeletableEmployees.BindDataSource();
        }

        protected void GrdSeletableEmployees_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            int NumberofRecords = 0;
            // By default rows are ordered by EmpMngr descending; a grid sort replaces this with
            // the sort column plus ASC or DESC.
            string sort = "EmpMngr DESC";

            // A non-empty FilterExpression on the grid takes priority over the search inputs, and
            // it lasts for a single fetch because it is cleared right after the query.
            string filter = string.IsNullOrEmpty(this.GrdSeletableEmployees.FilterExpression) ? this.SearchEmpInfo() : this.GrdSeletableEmployees.FilterExpression;
            if (!String.IsNullOrEmpty(this.GrdSeletableEmployees.CurrentSortExpression))
            {
                sort = this.GrdSeletableEmployees.CurrentSortExpression + ((this.GrdSeletableEmployees.CurrentSortDirection == SortDirection.Ascending) ? " ASC" : " DESC");
            }
            // Only one page is requested, using the view name, key column, sort, page index, page
            // size, all columns and the filter; the total matching count comes back through
            // NumberofRecords.
            dataSource = WorkFlowsDatabase.Instance.Employee.GetPagingData("WF_GetEmployee_VI", "WF_GetEmployee_VI.EMP_NO", sort, this.GrdSeletableEmployees.PageIndex, this.GrdSeletableEmployees.PageSize, "*", filter, ref NumberofRecords);
            this.GrdSeletableEmployees.FilterExpression = "";
            // Total pages is a ceiling division: 45 records at page size 20 give 2 + 1 = 3 pages,
            // while 40 records give exactly 2.
            custPager.TotalPages = (NumberofRecords % this.GrdSeletableEmployees.PageSize == 0) ? NumberofRecords / this.GrdSeletableEmployees.PageSize : (NumberofRecords / this.GrdSeletableEmployees.PageSize) + 1;
        }

        protected void custPager_PageChanged(object sender, CustomPageChangeArgs e)
        {
            // Size and page number are both set before BindDataSource, so the fetch that follows
            // requests that page.
            this.GrdSeletableEmployees.PageSize = e.CurrentPageSize;
            this.GrdSeletableEmployees.PageIndex = e.CurrentPageNumber;
            this.GrdSeletableEmployees.BindDataSource();
        }

        /// <summary>
        /// Joins one condition per filled input with AND, doubling single quotes first. For
        /// example, employee number 12 and section 5 give " Emp_No like '%12%' AND  SEC_NO ='5'". A
        /// drop-down value of 0 or empty adds nothing, and when every input is empty the result is
        /// "".
        /// </summary>
        private string SearchEmpInfo()
        {
            String cond = "";

            cond += String.IsNullOrEmpty(this.EditEmName.Text) ? "" : ("Name LIKE '%" + this.EditEmName.Text.Replace("'", "''") + "%'");
            cond += String.IsNullOrEmpty(this.EditEmNo.Text) ? "" : ((String.IsNullOrEmpty(cond) ? "" : " AND ") + " Emp_No like '%" + this.EditEmNo.Text.Replace("'", "''") + "%'");
            cond += String.IsNullOrEmpty(this.EditEmFamily.Text) ? "" : ((String.IsNullOrEmpty(cond) ? "" : " AND ") + " FAMILY LIKE '%" + this.EditEmFamily.Text.Replace("'", "''") + "%'");
            cond += ((String.IsNullOrEmpty(this.EditSection.SelectedValue)) || ("0" == this.EditSection.SelectedValue)) ? "" : ((String.IsNullOrEmpty(cond) ? "" : " AND ") + " SEC_NO ='" + this.EditSection.SelectedValue.Replace("'", "''") + "'");
            cond += ((String.IsNullOrEmpty(this.EditEmpEmgr.SelectedValue)) || ("0" == this.EditEmpEmgr.SelectedValue)) ? "" : ((String.IsNullOrEmpty(cond) ? "" : " AND ") + " EmpMngr ='" + this.EditEmpEmgr.SelectedValue.Replace("'", "''") + "'");
            return cond;
        }

        protected void BtnSave_Click(object sender, ImageClickEventArgs e)
        {
            bool isUpdate = false;
            double EMP_NO = 0;
            // An empty box counts as 0; text that is not a number makes Convert.ToInt32 throw
            // before any row is saved.
            int Duty = (String.IsNullOrEmpty(this.Edit_Duty.Text)) ? 0 : System.Convert.ToInt32(this.Edit_Duty.Text);
            int Leave = (String.IsNullOrEmpty(this.Edit_Leave.Text)) ? 0 : System.Convert.ToInt32(this.Edit_Leave.Text);
            int LeaveOut = (String.IsNullOrEmpty(this.Edit_LeaveOut.Text)) ? 0 : System.Convert.ToInt32(this.Edit_LeaveOut.Text);

            // Every checked row is given the manager selected in EditManagers, with the same
            // Leave, LeaveOut and Duty values.
            foreach (GridViewRow GVR in this.GrdSeletableEmployees.Rows)
            {
                if (((CheckBox)(GVR.Cells[0].Controls[1])).Checked)
                {
                    // The employee number is read from the Label in the second cell.
                    Label text = GVR.Cells[1].Controls[1] as Label;
                    if (text is Label)
                    {
                        EMP_NO = System.Convert.ToDouble(text.Text);
                    }
                    WorkFlowsDatabase.Instance.Employee.UpdateEmpMngr(this.ManagerNo, EMP_NO, Leave, LeaveOut, Duty);
                    isUpdate = true;
                }
            }

            // The current-manager list and the grid are reloaded only when at least one row was
            // updated.
            if (isUpdate)
            {
                this.FillEditEmpEmgr();
                this.GrdSeletableEmployees.BindDataSource();
            }
        }

        protected void BtnSaveAll_Click(object sender, ImageClickEventArgs e)
        {
            int Duty = (String.IsNullOrEmpty(this.Edit_Duty.Text)) ? 0 : System.Convert.ToInt32(this.Edit_Duty.Text);
            int Leave = (String.IsNullOrEmpty(this.Edit_Leave.Text)) ? 0 : System.Convert.ToInt32(this.Edit_Leave.Text);
            int LeaveOut = (String.IsNullOrEmpty(this.Edit_LeaveOut.Text)) ? 0 : System.Convert.ToInt32(this.Edit_LeaveOut.Text);

            // This call passes false as the flag, while BtnDeleteAll_Click passes true; which
            // employees are changed is decided inside UpdateAllEmpMngr, not by the grid rows.
            WorkFlowsDatabase.Instance.Employee.UpdateAllEmpMngr(this.ManagerNo, false, Leave, LeaveOut, Duty);
            this.FillEditEmpEmgr();
            this.GrdSeletableEmployees.BindDataSource();
        }

        protected void BtnDelete_Click(object sender, ImageClickEventArgs e)
        {
            bool isUpdate = false;
            foreach (GridViewRow GVR in this.GrdSeletableEmployees.Rows)
            {
                if (((CheckBox)(GVR.Cells[0].Controls[1])).Checked)
                {
                    Label text = GVR.Cells[1].Controls[1] as Label;
                    if (text is Label)
                    {
                        double EMP_NO = System.Convert.ToDouble(text.Text);
                        // Unlike a save, this passes null as the manager and 0 for all three
                        // values.
                        WorkFlowsDatabase.Instance.Employee.UpdateEmpMngr(null, EMP_NO, 0, 0, 0);
                    }
                    isUpdate = true;
                }
            }

            if (isUpdate)
            {
                this.FillEditEmpEmgr();
                this.GrdSeletableEmployees.BindDataSource();
            }
        }

        protected void BtnDeleteAll_Click(object sender, ImageClickEventArgs e)
        {
            // Uses the manager chosen in the current-manager filter (EmpMngr), not EditManagers,
            // with the flag set to true and all values 0.
            WorkFlowsDatabase.Instance.Employee.UpdateAllEmpMngr(this.EmpMngr, true, 0, 0, 0);
            this.FillEditEmpEmgr();
            this.GrdSeletableEmployees.BindDataSource();
        }

        protected void GrdSeletableEmployees_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Data rows whose seventh cell (index 6) has text get their checkbox ticked on every
            // bind.
            if ((e.Row.RowType == DataControlRowType.DataRow) && (e.Row.Cells[6].Text != ""))
            {
                CheckBox checkbox = (e.Row.Cells[0].Controls[1]) as CheckBox;
                if (checkbox != null)
                {
                    checkbox.Checked = true;
                }
            }
        }

        protected void GrdSeletableEmployees_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GrdSeletableEmployees.EditIndex = e.NewEditIndex;
            this.GrdSeletableEmployees.BindDataSource();
        }

        protected void GrdSeletableEmployees_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GrdSeletableEmployees.EditIndex = -1;
            this.GrdSeletableEmployees.BindDataSource();
        }

        /// <summary>
        /// Reads the edited row's txtLeaveOut, txtLEAVE and txtDUTY boxes and its lblEmpMngr and
        /// LblEmpNo labels. If any of these controls is missing, nothing is saved. Edit mode is
        /// cleared first. Any exception, for example from text that is not a number, is caught and
        /// ignored; the rebind is then skipped.
        /// </summary>
        protected void GrdSeletableEmployees_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            try
            {
                GrdSeletableEmployees.EditIndex = -1;
                TextBox text = GrdSeletableEmployees.Rows[e.RowIndex].FindControl("txtLeaveOut") as TextBox;
                if (text is TextBox)
                {
                    int LeaveOut = System.Convert.ToInt32(text.Text);
                    TextBox text2 = GrdSeletableEmployees.Rows[e.RowIndex].FindControl("txtLEAVE") as TextBox;
                    if (text2 is TextBox)
                    {
                        int Leave = System.Convert.ToInt32(text2.Text);
                        TextBox text3 = GrdSeletableEmployees.Rows[e.RowIndex].FindControl("txtDUTY") as TextBox;
                        if (text3 is TextBox)
                        {
                            int Duty = System.Convert.ToInt32(text3.Text);
                            Label label = GrdSeletableEmployees.Rows[e.RowIndex].FindControl("lblEmpMngr") as Label;
                            if (label is Label)
                            {
                                string EmpMngr = label.Text;
                                // An employee with no manager yet gets the one selected in
                                // EditManagers; otherwise the row keeps its shown manager.
                                double EmpMngrtmp = String.IsNullOrEmpty(EmpMngr) ? this.ManagerNo : System.Convert.ToDouble(EmpMngr);
                                Label label2 = GrdSeletableEmployees.Rows[e.RowIndex].FindControl("LblEmpNo") as Label;
                                if (label2 is Label)
                                {
                                    double EMP_NO = System.Convert.ToDouble(label2.Text);
                                    WorkFlowsDatabase.Instance.Employee.UpdateEmpMngr(EmpMngrtmp, EMP_NO, Leave, LeaveOut, Duty);
                                }
                            }
                        }
                    }
                }
                this.GrdSeletableEmployees.BindDataSource();
            }
            catch
            {
            }
        }

        protected void showModalPopupServerOperatorButton_Click(object sender, EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
        }

        protected void BtnExit_Click(object sender, ImageClickEventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
        }

        protected void EditEmpEmgr_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.GrdSeletableEmployees.BindDataSource();
        }

        protected void EditOperation_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.GrdSeletableEmployees.BindDataSource();
            // After the rebind, every row now in the grid is ticked.
            foreach (GridViewRow GVR in GrdSeletableEmployees.Rows)
            {
                ((CheckBox)(GVR.Cells[0].Controls[1])).Checked = true;
            }
        }
    }
}
