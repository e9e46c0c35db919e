/*
 * Manages parallel-approval assignments in two modes switched by rblAccessDomain: per card (card,
 * employee, section, optional limit duration and start date) in GrdParallelApprove, and per
 * section (one employee per section) in grdSectionParallelApprove. Each mode has a form whose
 * employee drop-down pages through employees 50 at a time, with "Prev"/"Next" pseudo-items and an
 * offset kept in ViewState. Selecting a grid row copies its values into the form, stores the row's
 * old key in the save button's CommandArgument and sets the edit flag, so the next save updates
 * instead of inserting. Rebinding a grid through its DataSourceRequested handler clears that flag
 * and restores the button caption. One shared search popup, UC_SearchEmp1, fills whichever
 * employee list opened it.
 */
using System;
using System.Data;
using ZENMEFEN.Tools.Component;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.Tools;
using System.Globalization;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class ManageParallelApprove : AdminBasePage
    {
        /// <summary>
        /// Row offset of the cmbEmployee page, kept in ViewState across postbacks; the getter
        /// unboxes directly, so it must be written (Page_Load does so on first load) before any
        /// read.
        /// </summary>
        private int Skip
        {
            get => (int)ViewState["Skip"];
            set => ViewState["Skip"] = value;
        }
        /// <summary>
        /// True while the card form edits a selected GrdParallelApprove row; set by
        /// GrdParallelApprove_SelectedIndexChanged and reset by
        /// GrdParallelApprove_DataSourceRequested, and the unboxing getter needs one of these to
        /// have run first.
        /// </summary>
        private bool IsEdit
        {
            get => (bool)ViewState["IsEdit"];
            set => ViewState["IsEdit"] = value;
        }

        /// <summary>
        /// Row offset for ddlEmpNo, the section form's employee list; same paging rules as Skip.
        /// </summary>
        private int Skip2
        {
            get => (int)ViewState["Skip2"];
            set => ViewState["Skip2"] = value;
        }
        /// <summary>
        /// Edit flag of the section form, set and cleared like IsEdit but by the
        /// grdSectionParallelApprove handlers.
        /// </summary>
        private bool IsEdit2
        {
            get => (bool)ViewState["IsEdit2"];
            set => ViewState["IsEdit2"] = value;
        }
        /// <summary>
        /// Page size for both employee drop-downs and for the step taken by their Prev/Next items.
        /// </summary>
        const int Take = 50;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request; after that, list contents, offsets and edit
            // flags come back from ViewState.
            if (!IsPostBack)
            {
                UC_SearchEmp1.IsShowManager = false;
                Skip = 0;
                Skip2 = 0;
                FillcmbCards();
                FillcmbEmployee();
                FillcmbSection();

                FillddlEmpNo();
                FillddlSection();


                lblError.Text = string.Empty;

                SetVisibleIsDaily();
                // Starts in per-card mode, matching value 0 in SetAccessDomain.
                SetAccessDomain(0);
                GrdParallelApprove.BindDataSource();
                grdSectionParallelApprove.BindDataSource();
                // The search popup is shown and hidden by toggling its inline display style,
                // starting hidden.
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
            }
            // Subscribed on every request, postbacks included, because event handlers are not kept
            // between requests and the popup's selection arrives on a postback.
            UC_SearchEmp1.SelectedIndexChanged += UC_SearchEmp1_SelectedIndexChanged;
        }

        /// <summary>
        /// Puts the employee picked in the search popup into one of the two employee drop-downs and
        /// hides the popup. The panel tooltip, set by the button that opened the popup, picks the
        /// target: the value written by showModalPopupServerOperatorButton_Click means cmbEmployee,
        /// any other means ddlEmpNo.
        /// </summary>
        private void UC_SearchEmp1_SelectedIndexChanged(object sender, EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            if (panSearchEmployee.ToolTip == "نمایش کارشناسان")
            {
                if (sender is GridViewEx gridView)
                {
                    // Cells 1 to 3 of the popup grid's selected row give the employee number (used
                    // as the list value) and two text parts joined into the item label.
                    string value = gridView.SelectedRow.Cells[1].Text;
                    string text = gridView.SelectedRow.Cells[2].Text;
                    string text2 = gridView.SelectedRow.Cells[3].Text;
                    // FindByValue returns null when the employee is not on the loaded page, and
                    // IndexOf(null) gives -1; the employee is then inserted at the top so it can
                    // be selected. Example: employee 1234 from page 3 while page 1 is shown gets a
                    // new item at index 0.
                    int num = cmbEmployee.Items.IndexOf(cmbEmployee.Items.FindByValue(value));
                    if (num <= -1)
                    {
                        cmbEmployee.Items.Insert(0, new ListItem(value + " " + text + " " + text2, value));
                        num = 0;
                    }
                    cmbEmployee.SelectedIndex = num;
                }
            }
            else if (sender is GridViewEx gridView1)
            {
                GridViewRow selectedRow = gridView1.SelectedRow;
                string value = selectedRow.Cells[1].Text;
                string text = selectedRow.Cells[2].Text;
                string text2 =selectedRow.Cells[3].Text;
                int num = ddlEmpNo.Items.IndexOf(ddlEmpNo.Items.FindByValue(value));
                if (num <= -1)
                {
                    ddlEmpNo.Items.Insert(0, new ListItem(value + " " + text + " " + text2, value));
                    num = 0;
                }
                ddlEmpNo.SelectedIndex = num;
            }
        }
        /// <summary>
        /// Also returns the form to insert mode, so every rebind after a save or delete discards
        /// any pending edit.
        /// </summary>
        protected void GrdParallelApprove_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.Cards.GetApproval(false);
            IsEdit = false;
            btnSaveForCards.Text = "ثبت";
        }

        private void FillcmbSection()
        {
            cmbSection.DataSource = WorkFlowsDatabase.Instance.Sections.GetData();
            cmbSection.DataTextField = "TITLE";
            cmbSection.DataValueField = "SEC_NO";
            cmbSection.DataBind();
        }
        /// <summary>
        /// Reloads cmbEmployee with Take employees starting at Skip. When Skip &gt; 0 a "Prev" item
        /// goes first, and AppendDataBoundItems keeps it through DataBind, which would otherwise
        /// clear the list. Example: Skip = 50 and 50 rows returned gives Prev plus 50 items, and 51
        /// − 1 = 50 ≥ 50 adds "Next".
        /// </summary>
        private void FillcmbEmployee()
        {
            cmbEmployee.Items.Clear();
            if (Skip > 0)
            {

                cmbEmployee.Items.Add(new ListItem("<< " + Take.ToString() + " رکورد قبلی ...", "Prev"));
                cmbEmployee.AppendDataBoundItems = true;
            }

            cmbEmployee.DataValueField = "EmpNo";
            cmbEmployee.DataTextField = "EmpName";
            cmbEmployee.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetEmployee(Take, Skip);
            cmbEmployee.DataBind();
            // With a Prev item the count includes it, so it is left out before comparing with
            // Take.
            if (cmbEmployee.Items.Count - (Skip > 0 ? 1 : 0) >= Take)
            {

                cmbEmployee.Items.Add(new ListItem(Take.ToString() + " رکورد بعدی >>", "Next"));
            }

            // Selects the first real employee: index 1 when the Prev item sits at index 0,
            // otherwise index 0.
            cmbEmployee.SelectedIndex = Skip > 0 ? 1 : 0;
        }
        private void FillcmbCards()
        {
            cmbCards.DataSource = WorkFlowsDatabase.Instance.Cards.GetApproval(true);
            cmbCards.DataTextField = "TITLE";
            cmbCards.DataValueField = "CARD_NO";
            cmbCards.DataBind();
        }

        /// <summary>
        /// Validates in order card, employee, section, date and, only when shown, the limit
        /// duration, writing the first failure to lblError and stopping. A hidden limit field
        /// leaves limitDuration at 0. Then it inserts, or in edit mode updates the row whose old
        /// key is in the button's CommandArgument.
        /// </summary>
        protected void btnSaveForCards_Click(object sender, EventArgs e)
        {
            int limitDuration = 0;
            if (!int.TryParse(cmbCards.SelectedValue, out int CardNo))
            {
                lblError.Text = "یک مجوز را انتخاب نمایید";
                return;
            }
            // Employee numbers are parsed as double here and in the grid handlers, while the
            // section form parses them as int.
            if (!double.TryParse(cmbEmployee.SelectedValue, out double EmpNo))
            {
                lblError.Text = "یک نماینده را انتخاب نمایید";
                return;
            }
            if (!int.TryParse(cmbSection.SelectedValue, out int SecNo))
            {
                lblError.Text = "یک بخش را انتخاب نمایید";
                return;
            }
            if (!EditFromDate.IsValid)
            {
                lblError.Text = "تاریخ را صحیح انتخاب نمایید";
                return;
            }

            // Underscores are removed first because the masked edit fills empty positions with
            // them; for example "12_" becomes "12".
            if (EditLimitDuration.Visible && !int.TryParse(EditLimitDuration.Text.Replace("_", ""), out limitDuration))
            {
                lblError.Text = "سقف مدت را وارد نمایید";
                return;
            }
            try
            {
                // A positive return from Update or Insert counts as success and triggers a rebind,
                // which also leaves edit mode.
                if (IsEdit)
                {
                    if (string.IsNullOrEmpty(btnSaveForCards.CommandArgument))
                    {
                        // Edit mode with no stored key saves nothing and shows no message.
                        return;
                    }
                    // The key is "cardNo;empNo;secNo" as written by
                    // GrdParallelApprove_SelectedIndexChanged; Update gets both the old key and
                    // the new values, so a row can be moved to another card, employee or section.
                    var dataKey = btnSaveForCards.CommandArgument.Split(';');
                    int.TryParse(dataKey[0], out int carNo);
                    double.TryParse(dataKey[1], out double empNo);
                    int.TryParse(dataKey[2], out int secNo);

                    if (WorkFlowsDatabase.Instance.ParallelApprove.Update(carNo, empNo, secNo, CardNo, EmpNo, SecNo, limitDuration, EditFromDate.Date) > 0)
                    {
                        GrdParallelApprove.BindDataSource();
                        lblError.Text = "با موفقیت ثبت شد";
                    }
                    else
                    {
                        lblError.Text = "خطا در ثبت اطلاعات";

                    }


                }
                else
                {
                    if (WorkFlowsDatabase.Instance.ParallelApprove.Insert(CardNo, EmpNo, SecNo, limitDuration, EditFromDate.Date) > 0)
                    {
                        GrdParallelApprove.BindDataSource();
                        lblError.Text = "با موفقیت ثبت شد";
                    }
                    else
                    {
                        lblError.Text = "خطا در ثبت اطلاعات";

                    }
                }
            }
            catch
            {
                lblError.Text = "خطا در ثبت اطلاعات";
            }




        }

        /// <summary>
        /// Only the Prev/Next pseudo-items are acted on; they move the offset by one page and
        /// reload the list. Picking a real employee changes nothing here.
        /// </summary>
        protected void cmbEmployee_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbEmployee.SelectedValue == "Next")
            {

                Skip += Take;
                FillcmbEmployee();
            }
            else if (cmbEmployee.SelectedValue == "Prev")
            {

                Skip -= Take;
                FillcmbEmployee();
            }
        }

        protected void cmbCards_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetVisibleIsDaily();
        }

        /// <summary>
        /// Shows the limit-duration field and its label only for cards where IsDayByCardNo is true,
        /// and switches lblRequire's wording. With no card selected or a value below 1 it returns
        /// early, leaving the previous visibility.
        /// </summary>
        private void SetVisibleIsDaily()
        {
            if (!short.TryParse(cmbCards.SelectedValue, out short cardNo) || cardNo < 1)
            {
                return;
            }
            var isNeedToApproved = WorkFlowsDatabase.Instance.Cards.IsDayByCardNo(cardNo);
            lblUp.Visible = isNeedToApproved;
            lblRequire.Text = isNeedToApproved ? " روز نیاز به تایید " : " نیاز به تایید ";
            EditLimitDuration.Visible = isNeedToApproved;



        }

        /// <summary>
        /// Copies the selected row into the card form and switches it to edit mode. CommandArgument
        /// is cleared first so a row without data keys leaves no stale key behind.
        /// </summary>
        protected void GrdParallelApprove_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSaveForCards.CommandArgument = string.Empty;
            if (GrdParallelApprove.SelectedDataKey?.Values != null)
            {
                int.TryParse(GrdParallelApprove.SelectedDataKey.Values["CardNo"].ToString(), out int cardNo);
                int.TryParse(GrdParallelApprove.SelectedDataKey.Values["SecNo"].ToString(), out int secNo);
                double.TryParse(GrdParallelApprove.SelectedDataKey.Values["EmpNo"].ToString(), out double empNo);
                int.TryParse(GrdParallelApprove.SelectedDataKey.Values["LimitDuration"].ToString(), out int limitDuration);
                if (DateTime.TryParse(GrdParallelApprove.SelectedDataKey.Values["DateModified"].ToString(), out DateTime dateModified))
                {

                    EditFromDate.DateSelect = ShDate.DateToStr(dateModified);
                }
                cmbCards.SelectedValue = cardNo.ToString();

                // The row's employee may not be on the loaded page of cmbEmployee, so it is
                // inserted with its number and FullName before being selected. Invariant
                // formatting matches the values bound from the employee list.
                if (cmbEmployee.Items.FindByValue(empNo.ToString(CultureInfo.InvariantCulture)) == null)
                {
                    cmbEmployee.Items.Insert(0, new ListItem(empNo + " " + GrdParallelApprove.SelectedDataKey.Values["FullName"], empNo.ToString(CultureInfo.InvariantCulture)));
                    cmbEmployee.SelectedIndex = 0;
                }
                cmbEmployee.SelectedValue = empNo.ToString(CultureInfo.InvariantCulture);


                cmbSection.SelectedValue = secNo.ToString();
                EditLimitDuration.Text = limitDuration.ToString();
                btnSaveForCards.CommandArgument = cardNo + ";" + empNo + ";" + secNo;
                IsEdit = true;
                btnSaveForCards.Text = "ثبت تغییرات";
                // Called after cmbCards is set so the limit field's visibility follows the row's
                // card.
                SetVisibleIsDaily();
            }
        }

        /// <summary>
        /// Deletion is refused while GetDataByEmpNo reports a positive count for the row's
        /// employee; that count is shown in the message.
        /// </summary>
        protected void GrdParallelApprove_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            DataKey key = GrdParallelApprove.DataKeys[e.RowIndex];
            if (key?.Values != null)
            {
                double.TryParse(key.Values["EmpNo"].ToString(), out double empNo);
                int days = WorkFlowsDatabase.Instance.ParallelApprove.GetDataByEmpNo(empNo, true);
                if (days > 0)
                {
                    lblError.Text = $"کارشناس انتخابی ، {days} درخواست بی پاسخ دارد";
                    return;
                }
                int.TryParse(key.Values["CardNo"].ToString(), out int cardNo);
                int.TryParse(key.Values["SecNo"].ToString(), out int secNo);

                if (WorkFlowsDatabase.Instance.ParallelApprove.Delete(cardNo, empNo, secNo) > 0)
                {
                    GrdParallelApprove.BindDataSource();
                    lblError.Text = "با موفقیت حذف شد";
                }
                else
                {
                    lblError.Text = "خطا در حذف اطلاعات";
                }


            }
        }

        /// <summary>
        /// Like GrdParallelApprove_DataSourceRequested, each rebind of the section grid also resets
        /// the section form to insert mode.
        /// </summary>
        protected void grdSectionParallelApprove_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.Sections.GetParallelApprove();
            IsEdit2 = false;
            btnSaveSectionParallelApprove.Text = "ثبت";
        }

        private void FillddlSection()
        {
            ddlSection.DataSource = WorkFlowsDatabase.Instance.Sections.GetData();
            ddlSection.DataTextField = "sectionName";
            ddlSection.DataValueField = "SEC_NO";
            ddlSection.DataBind();
        }

        /// <summary>
        /// Same paging as FillcmbEmployee, but for ddlEmpNo with offset Skip2.
        /// </summary>
        private void FillddlEmpNo()
        {
            ddlEmpNo.Items.Clear();
            if (Skip2 > 0)
            {

                ddlEmpNo.Items.Add(new ListItem("<< " + Take.ToString() + " رکورد قبلی ...", "Prev"));
                ddlEmpNo.AppendDataBoundItems = true;
            }

            ddlEmpNo.DataValueField = "EmpNo";
            ddlEmpNo.DataTextField = "EmpName";
            ddlEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetEmployee(Take, Skip2);
            ddlEmpNo.DataBind();
            if (ddlEmpNo.Items.Count >= Take)
            {

                ddlEmpNo.Items.Add(new ListItem(Take.ToString() + " رکورد بعدی >>", "Next"));
            }

            ddlEmpNo.SelectedIndex = Skip2 > 0 ? 1 : 0;
        }

        /// <summary>
        /// Validates employee, section and date, reporting in lblError2. Both insert and edit go
        /// through UpdateParallelApprove, which assigns an employee and start date to a section.
        /// </summary>
        protected void btnSaveSectionParallelApprove_Click(object sender, EventArgs e)
        {
            if (!int.TryParse(ddlEmpNo.SelectedValue, out int empNo))
            {
                lblError2.Text = "یک کارشناس را انتخاب نمایید";
                return;
            }

            if (!int.TryParse(ddlSection.SelectedValue, out int SecNo))
            {
                lblError2.Text = "یک بخش را انتخاب نمایید";
                return;
            }

            if (!EditFromDateSection.IsValid)
            {
                lblError2.Text = "تاریخ را صحیح انتخاب نمایید";
                return;
            }

            try
            {
                if (IsEdit2)
                {
                    if (string.IsNullOrEmpty(btnSaveSectionParallelApprove.CommandArgument))
                    {
                        return;
                    }
                    // The stored key is "empNo;secNo" of the row chosen in
                    // grdSectionParallelApprove_SelectedIndexChanged.
                    var dataKey = btnSaveSectionParallelApprove.CommandArgument.Split(';');
                    int.TryParse(dataKey[0], out int empNoOld);
                    int.TryParse(dataKey[1], out int SecNoOld);

                    if (WorkFlowsDatabase.Instance.Sections.UpdateParallelApprove(empNo, SecNo, EditFromDateSection.Date) > 0)
                    {
                        // When the section changed, the old section's assignment is cleared with a
                        // null employee. Example: employee 100 on section 5 moved to section 7
                        // first sets section 7 to 100, then sets section 5 to null.
                        if (SecNoOld != SecNo)
                        {
                            WorkFlowsDatabase.Instance.Sections.UpdateParallelApprove(null, SecNoOld, DateTime.Now);
                        }
                        grdSectionParallelApprove.BindDataSource();
                        lblError2.Text = "با موفقیت ثبت شد";
                    }
                    else
                    {
                        lblError2.Text = "خطا در ثبت اطلاعات";

                    }


                }
                else
                {
                    if (WorkFlowsDatabase.Instance.Sections.UpdateParallelApprove(empNo, SecNo, EditFromDateSection.Date) > 0)
                    {
                        grdSectionParallelApprove.BindDataSource();
                        lblError2.Text = "با موفقیت ثبت شد";
                    }
                    else
                    {
                        lblError2.Text = "خطا در ثبت اطلاعات";

                    }
                }
            }
            catch
            {
                lblError2.Text = "خطا در ثبت اطلاعات";
            }
        }

        protected void ddlEmpNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlEmpNo.SelectedValue == "Next")
            {

                Skip2 += Take;
                FillddlEmpNo();
            }
            else if (ddlEmpNo.SelectedValue == "Prev")
            {

                Skip2 -= Take;
                FillddlEmpNo();
            }
        }

        /// <summary>
        /// Loads the chosen section row into the section form and enters edit mode; the employee is
        /// inserted into ddlEmpNo when it is not on the loaded page.
        /// </summary>
        protected void grdSectionParallelApprove_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSaveSectionParallelApprove.CommandArgument = string.Empty;
            if (grdSectionParallelApprove.SelectedDataKey?.Values != null)
            {
                int.TryParse(grdSectionParallelApprove.SelectedDataKey.Values["Sec_No"].ToString(), out int secNo);
                int.TryParse(grdSectionParallelApprove.SelectedDataKey.Values["WF_ParallelApproveEmp_No"].ToString(), out int empNo);

                if (DateTime.TryParse(grdSectionParallelApprove.SelectedDataKey.Values["WF_ParallelApproveStartDate"].ToString(), out DateTime dateModified))
                {

                    EditFromDateSection.DateSelect = ShDate.DateToStr(dateModified);
                }
                if (ddlEmpNo.Items.FindByValue(empNo.ToString()) == null)
                {
                    ddlEmpNo.Items.Insert(0, new ListItem(empNo + " " + grdSectionParallelApprove.SelectedDataKey.Values["FullName"], empNo.ToString()));
                    ddlEmpNo.SelectedIndex = 0;
                }
                ddlEmpNo.SelectedValue = empNo.ToString();


                ddlSection.SelectedValue = secNo.ToString();

                btnSaveSectionParallelApprove.CommandArgument = empNo + ";" + secNo;
                IsEdit2 = true;
                btnSaveSectionParallelApprove.Text = "ثبت تغییرات";

            }
        }

        /// <summary>
        /// The delete does not remove a row: it sets the section's employee to null, dated now,
        /// after the same pending-count check as the card grid.
        /// </summary>
        protected void grdSectionParallelApprove_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            DataKey key = grdSectionParallelApprove.DataKeys[e.RowIndex];
            if (key?.Values != null)
            {
                int.TryParse(key.Values["WF_ParallelApproveEmp_No"].ToString(), out int empNo);
                int days = WorkFlowsDatabase.Instance.ParallelApprove.GetDataByEmpNo(empNo, true);
                if (days > 0)
                {
                    lblError2.Text = $"کارشناس انتخابی ، {days} درخواست بی پاسخ دارد";
                    return;
                }
                int.TryParse(key.Values["Sec_No"].ToString(), out int secNo);

                if (WorkFlowsDatabase.Instance.Sections.UpdateParallelApprove(null, secNo, DateTime.Now) > 0)
                {
                    grdSectionParallelApprove.BindDataSource();
                    lblError2.Text = "با موفقیت حذف شد";
                }
                else
                {
                    lblError2.Text = "خطا در حذف اطلاعات";
                }


            }
        }

        /// <summary>
        /// Opens the search popup for the card form; the tooltip it sets tells
        /// UC_SearchEmp1_SelectedIndexChanged to fill cmbEmployee.
        /// </summary>
        protected void showModalPopupServerOperatorButton_Click(object sender, EventArgs e)
        {
            UC_SearchEmp1.IsShowManager = false;
            panSearchEmployee.ToolTip = "نمایش کارشناسان";
            UC_SearchEmp1.BindDataSource();
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
        }

        protected void BtnExit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
        }

        /// <summary>
        /// Opens the same popup for the section form; this different tooltip value sends the pick
        /// to ddlEmpNo.
        /// </summary>
        protected void btnSelectEmpForSection_Click(object sender, EventArgs e)
        {
            UC_SearchEmp1.IsShowManager = false;
            panSearchEmployee.ToolTip = "نمایش پرسنل";
            UC_SearchEmp1.BindDataSource();
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
        }

        protected void rblAccessDomain_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetAccessDomain(Convert.ToInt32(rblAccessDomain.SelectedValue));

        }
        /// <summary>
        /// 0 shows the per-card panel; any other value shows the per-section panel.
        /// </summary>
        private void SetAccessDomain(int accessDomain)
        {
            if (accessDomain == 0)
            {
                divParallelForSection.Visible = false;
                divParallelForCards.Visible = true;
            }
            else
            {
                divParallelForSection.Visible = true;
                divParallelForCards.Visible = false;
            }

        }
    }
}
