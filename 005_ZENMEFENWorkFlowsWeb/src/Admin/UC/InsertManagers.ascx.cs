/*
 * Assigns a manager to each section and moves that section's pending work to a successor.
 * GrdManager lists sections from Sections.GetData, optionally narrowed by a filter string built in
 * BtnSearchManager_Click. Picking a row copies its data keys into the editor controls through
 * FillEditor, while DataBound does the same from cell text after each bind. Edit_EmpManager holds
 * a paged list of candidate managers whose window lives in ViewState, and a popup SearchEmp
 * control can push a pick into Edit_EmpManager or Edit_OtherManager. BtnOk_Click validates,
 * reroutes requests, optionally revokes delegations and substitutes, updates the section and
 * records the replacement.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.Tools.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.Web.UC;
using ZENMEFEN.WorkFlows.SqlDal;
using AjaxControlToolkit;


namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    public partial class InsertManagers : BaseUC
    {
        #region Page Event
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Skip and Take must be set before ReloadEdit_EmpManager runs, because its paging
                // reads them from ViewState. The first page shows ten entries.
                Skip = 0;
                Take = 10;
                UC_SearchEmp1.IsShowManager = false;
                ReloadEdit_EmpManager();
                GrdManager.BindDataSource();
                GrdManager.SelectedIndex = 0;
                PnlprogrammaticPopup.Attributes["style"] = "display:none";

            }
            // This runs on every request, not only the first. Event handlers are not kept across
            // postbacks, so without this line the popup's selection would never reach
            // UC_SearchEmp1_SelectedIndexChanged.
            UC_SearchEmp1.SelectedIndexChanged += UC_SearchEmp1_SelectedIndexChanged;
        }
        protected void GrdManager_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.Sections.GetData();
        }
        protected void BtnSearchManager_Click(object sender, ImageClickEventArgs e)
        {
            var filter = string.IsNullOrEmpty(EditSectionName.Text) ? "" : "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditSectionName.Text, "like", "TITLE", typeof(string)) + " )";
            // Each clause is wrapped in parentheses and joined with AND only when an earlier
            // clause exists. EmpManager is converted to a string so the number can be matched with
            // like, and single quotes are doubled for the filter syntax. For example, manager
            // number 12 alone gives "(Convert(EmpManager,'System.String') like '%12%' )".
            filter += string.IsNullOrEmpty(EditManagerNo.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(Convert(EmpManager,'System.String') like '%" + EditManagerNo.Text.Replace("'", "''") + "%'" : " and (Convert(EmpManager,'System.String') like '%" + EditManagerNo.Text.Replace("'", "''") + "%'") + " )";
            filter += string.IsNullOrEmpty(EditManagerFamily.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditManagerFamily.Text, "like", "ManagerName", typeof(string)) + "" : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditManagerFamily.Text, "like", "ManagerName", typeof(string))) + " )";

            GrdManager.FilterExpression = filter;
            GrdManager.Attributes["FilterExpression"] = filter;
            GrdManager.BindDataSource();
        }
        protected void GrdManager_DataBound(object sender, EventArgs e)
        {
            if (GrdManager.Rows.Count < 1) return;
            // Any index below 1, including -1 for no selection, or past the last row is forced to
            // row 0. The cell reads below therefore always hit an existing row once the row-count
            // check has passed.
            if (GrdManager.SelectedIndex < 1 || GrdManager.SelectedIndex >= GrdManager.Rows.Count) GrdManager.SelectedIndex = 0;
            // Cell positions follow the grid's columns: 1 section number, 2 title, 3 manager
            // number, 4 manager name, 5 and 6 checkboxes. Cell 3 may already read "---" from
            // GrdManager_RowDataBound, and Edit_EmpManagerSetItem then inserts that text as a list
            // item.
            var empNo = GrdManager.Rows[GrdManager.SelectedIndex].Cells[3].Text;


            var chbConferment = GrdManager.Rows[GrdManager.SelectedIndex].Cells[5].Controls[0] as CheckBox;
            if (chbConferment != null) chbSetConferment.Checked = chbConferment.Checked;

            var chbManager = GrdManager.Rows[GrdManager.SelectedIndex].Cells[6].Controls[0] as CheckBox;
            if (chbManager != null) chbSetManager.Checked = chbManager.Checked;


            Edit_EmpManagerSetItem(empNo, GrdManager.Rows[GrdManager.SelectedIndex].Cells[4].Text);

            lblSec.Text = GrdManager.Rows[GrdManager.SelectedIndex].Cells[2].Text;
            lblSec.ToolTip = @"کد " + GrdManager.Rows[GrdManager.SelectedIndex].Cells[1].Text;
            BtnOk.CommandArgument = GrdManager.Rows[GrdManager.SelectedIndex].Cells[1].Text;
        }
        protected void GrdManager_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow && e.Row.DataItem != null)
            {
                if (e.Row.Cells.Count > 4)
                {
                    // A manager number of -1 marks a section with no manager. Both the number cell
                    // and the name cell are replaced for display, and GrdManager_DataBound later
                    // reads these display texts.
                    if (e.Row.Cells[3].Text == "-1")
                    {
                        e.Row.Cells[3].Text = "---";
                        e.Row.Cells[4].Text = "تعریف نشده";
                    }
                    var d = e.Row.DataItem as DataRowView;
                    if (d != null)
                    {
                        // Cell 7 is reformatted only when the overtime limit is not DBNull. It
                        // goes through the same two UtilitiesTools calls that FillEditor uses for
                        // Edit_LimitOvertime.
                        if (!(d["WF_LimitOverTime"] is DBNull))
                            e.Row.Cells[7].Text = UtilitiesTools.ConvertToTimeFormat(UtilitiesTools.ConvertToFiveDigitNumber(e.Row.Cells[7].Text));
                    }
                }
            }
        }
        protected void GrdManager_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (GrdManager.SelectedDataKey != null && GrdManager.SelectedDataKey.Values != null)
            {
                // BtnOk_Click reads SEC_NO again from the data key. CommandArgument is kept in
                // step here and in GrdManager_DataBound.
                BtnOk.CommandArgument = GrdManager.SelectedDataKey.Values["SEC_NO"].ToString();
            }
            FillEditor();
        }
        protected void BtnOk_Click(object sender, EventArgs e)
        {
            if (Validated())
            {
                try
                {
                    double newManager;
                    // Validated rejects only an empty value, so the paging entries "Prev" and
                    // "Next" can reach this point. They fail to parse as a number and stop the
                    // update with the choose-manager message.
                    if (!double.TryParse(Edit_EmpManager.SelectedValue, out newManager))
                    {
                        lblConfirm.Text = @"لطفا مدیر را انتخاب نمایید";
                        TBL_MSG.Visible = true;
                        return;
                    }
                    if (GrdManager.SelectedDataKey != null && GrdManager.SelectedDataKey.Values != null)
                    {
                        int secNo = Convert.ToInt32(GrdManager.SelectedDataKey.Values["SEC_NO"]);
                        var curManager = Convert.ToDouble(GrdManager.SelectedDataKey.Values["EmpManager"]);
                        // ChangeCurEmp_NO receives the section, the target and the old manager
                        // taken from the EmpManager data key. The target is newManager, or the
                        // Edit_OtherManager pick when the other radio button is chosen, and the
                        // same choice is repeated in the delegation block below.
                        WorkFlowsDatabase.Instance.Requests.ChangeCurEmp_NO(secNo, rbtnTransferNewManager.Checked ? newManager : OtherManager, curManager);

                        #region حذف تفویض امضا
                        if (chbRevokeConferment.Checked)
                        {
                            // Each delegation held under the old manager is deleted; Delete toggles
                            // the flag, so those already revoked are left as they are. Requests
                            // currently sitting with the delegate are then moved to the same
                            // target, using the grid's section number rather than the
                            // delegation's.
                            DataTable ConfermentData = WorkFlowsDatabase.Instance.Conferment.GetConferment(curManager);
                            foreach (DataRow r in ConfermentData.Rows)
                            {
                                var confermentEmpNo = Convert.ToDouble(r["EMP_NO"]);
                                var _secNo = Convert.ToInt32(r["SEC_NO"]);
                                if (!Convert.ToBoolean(r["IsDelete"]))
                                    WorkFlowsDatabase.Instance.Conferment.Delete(Convert.ToDouble(r["EmpManager"]), confermentEmpNo, _secNo, Convert.ToInt32(r["ActionID"]));
                                //عوض کردن مجوز های ارجاعات
                                WorkFlowsDatabase.Instance.Requests.ChangeCurEmp_NO(secNo, rbtnTransferNewManager.Checked ? newManager : OtherManager, confermentEmpNo);
                            }
                        }
                        #endregion

                        #region عوض کردن بخشهای فیلد افرادی که داخل گردش کار به عنوان جانشین بقیه تعریف شده اند
                        // Deactivates the old manager's substitutions, then calls SetSEmp on that
                        // manager with -1 and two empty strings.
                        if (chbRevokeSubstitute.Checked)
                        {
                            //علاوه بر عوض کردن بخشی در قسمت فیلد جانشین می بایست جانشینی هایی که عوض کرده اند نیز حذف شوند
                            WorkFlowsDatabase.Instance.Substitute.UpdateIsActive(curManager, false);
                            WorkFlowsDatabase.Instance.Employee.SetSEmp(curManager, -1, string.Empty, string.Empty);
                        }
                        #endregion


                        var limitOvertime = 0;
                        // Strips the mask's colon and underscores, so "12:30" becomes 1230 and
                        // "1_:05" becomes 105. Anything that still fails to parse leaves the value
                        // at 0.
                        try { limitOvertime = Convert.ToInt32(Edit_LimitOvertime.Text.Replace(@":", "").Replace("_", "")); }
                        catch { }

                        // The section row gets the new manager, both checkbox flags and the parsed
                        // overtime limit. newManager is used here even when requests went to
                        // OtherManager.
                        WorkFlowsDatabase.Instance.Sections.Update(secNo, newManager, chbSetManager.Checked, chbSetConferment.Checked, limitOvertime);

                        // Records the change together with the acting user code and every option
                        // chosen on the form.
                        WorkFlowsDatabase.Instance.ManagerReplace.Insert(curManager, newManager, secNo, Mc.UserCode, rbtnTransferNewManager.Checked, OtherManager, chbRevokeConferment.Checked, chbRevokeSubstitute.Checked);

                    }
                    lblConfirm.Text = @"با موفقیت انجام شد";
                    TBL_MSG.Visible = true;
                    GrdManager.BindDataSource();

                }
                catch
                {
                    // Any exception from the steps above lands here with one generic message.
                    // Calls that finished before the throw are not reversed by this method.
                    lblConfirm.Text = @"ثبت نشد!";
                    TBL_MSG.Visible = true;
                }
            }
            else
            {
                TBL_MSG.Visible = true;
            }

        }
        protected void btn_okMSG_Click(object sender, EventArgs e)
        {
            TBL_MSG.Visible = false;

        }
        protected void Btn_SetManagerKartabl_Click(object sender, EventArgs e)
        {
            // Calls SetManagerKartabl with no argument and sets no message.
            WorkFlowsDatabase.Instance.Requests.SetManagerKartabl();
        }
        #endregion

        #region User defined Method
        protected void showModalPopupServerOperatorButton_Click(object sender, EventArgs e)
        {
            UC_SearchEmp1.IsShowManager = false;
            // Switches the popup to staff mode. The ToolTip text set here is what
            // UC_SearchEmp1_SelectedIndexChanged compares against.
            panSearchEmployee.ToolTip = @"نمایش پرسنل";
            UC_SearchEmp1.BindDataSource();
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
        }
        void UC_SearchEmp1_SelectedIndexChanged(object sender, EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            // panSearchEmployee.ToolTip doubles as the popup's mode: btnShowManager_Click sets the
            // manager text, and this comparison must match it exactly. In manager mode, cell 1 of
            // the picked row selects Edit_OtherManager, and a value not in that list gives index
            // -1.
            if (panSearchEmployee.ToolTip == @"نمایش مدیران")
            {
                var sec = sender as GridViewEx;
                if (sec != null)
                    Edit_OtherManager.SelectedIndex = Edit_OtherManager.Items.IndexOf(Edit_OtherManager.Items.FindByValue(sec.SelectedRow.Cells[1].Text));
            }
            else
            {
                var sec = sender as GridViewEx;

                if (sec != null)
                {
                    var sr = sec.SelectedRow;
                    // In the other mode, cells 1 to 3 give the number, name and family. The pick
                    // goes into Edit_EmpManager even when it lies outside the current page.
                    Edit_EmpManagerSetItem(sr.Cells[1].Text, sr.Cells[2].Text + @" " + sr.Cells[3].Text);
                }
            }
        }
        private void Edit_EmpManagerSetItem(string value, string text)
        {
            Edit_EmpManager.SelectedIndex = Edit_EmpManager.Items.IndexOf(Edit_EmpManager.Items.FindByValue(value));
            // IndexOf yields -1 when the value is absent and 0 for the first item. In either case,
            // unless the value is "0", the item is inserted at position 1 and selected, so a
            // manager outside the current page can still be shown. Inserting at 1 keeps the Prev
            // entry or the EmpNo 0 row first.
            if (Edit_EmpManager.SelectedIndex <= 0 && value != @"0")
            {
                Edit_EmpManager.Items.Insert(1, new ListItem(text, value));
                Edit_EmpManager.SelectedIndex = 1;
            }
        }
        protected void BtnExit_Click(object sender, ImageClickEventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";

        }
        protected void btnShowManager_Click(object sender, EventArgs e)
        {
            UC_SearchEmp1.IsShowManager = true;
            panSearchEmployee.ToolTip = @"نمایش مدیران";
            UC_SearchEmp1.BindDataSource();
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
        }
        #endregion

        #region Other Manager
        /// <summary>
        /// Both radio handlers drive the same switch: the other-manager controls are enabled only
        /// while the other option is chosen.
        /// </summary>
        protected void rbtnTransferNewManager_CheckedChanged(object sender, EventArgs e)
        {
            SetEnableOutherManager(!rbtnTransferNewManager.Checked);
        }
        protected void rbtnTransferOtherManager_CheckedChanged(object sender, EventArgs e)
        {
            SetEnableOutherManager(rbtnTransferOtherManager.Checked);
        }
        private void SetEnableOutherManager(bool isEnable)
        {
            btnShowManager.Enabled = isEnable;
            Edit_OtherManager.Enabled = isEnable;
            // DataSource is not kept in ViewState, so it is null on each postback. The list is
            // therefore rebound, resetting the pick to the first manager, every time the
            // other-manager option is switched on.
            if (isEnable && Edit_OtherManager.DataSource == null)
            {
                Edit_OtherManager.DataSource = WorkFlowsDatabase.Instance.Employee.GetManagersData();
                Edit_OtherManager.DataValueField = @"EMP_NO";
                Edit_OtherManager.DataTextField = @"FullName";
                Edit_OtherManager.DataBind();
                Edit_OtherManager.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// An empty selection maps to 0, and BtnOk_Click passes that as the target when the other
        /// option is chosen without a loaded list.
        /// </summary>
        private double OtherManager => string.IsNullOrEmpty(Edit_OtherManager.SelectedValue) ? 0 : Convert.ToDouble(Edit_OtherManager.SelectedValue);
        #endregion
        #region Reload Edit_EmpManager
        /// <summary>
        /// صفحه بندی بر روی کمبو باکس متدیران
        /// </summary>
        private int Take
        {
            // The value is unboxed straight from ViewState, so reading it before Page_Load's
            // first-request assignment throws.
            get { return (int)ViewState["Take"]; }
            set { ViewState["Take"] = value; }
        }
        private int Skip
        {
            get { return (int)ViewState["Skip"]; }
            set { ViewState["Skip"] = value; }
        }
        private void ReloadEdit_EmpManager()
        {
            var emps = WorkFlowsDatabase.Instance.EmployeeManagers.GetEmployee();
            // A row with EmpNo 0 is added to the list. Edit_EmpManagerSetItem never inserts value
            // "0", so this row is the only entry with that value.
            emps.Insert(0, new EmployeeRow { EmpName = "نامشخص", EmpNo = 0, SecNo = 0 });
            Edit_EmpManager.Items.Clear();
            // Past the first page, a Prev entry goes first, and AppendDataBoundItems keeps it when
            // DataBind adds the data items after it. Items.Clear above removes it again on the
            // next reload.
            if (Skip > 0)
            {
                Edit_EmpManager.Items.Add(new ListItem(@"<< 10 رکورد قبلی ...", @"Prev"));
                Edit_EmpManager.AppendDataBoundItems = true;
            }
            // Take grows together with Skip, so Take(Take).Skip(Skip) yields a ten-item window. On
            // first load, Take=10 and Skip=0 give items 0-9; after one Next, Take=20 and Skip=10
            // give items 10-19.
            var d = emps.OrderBy(o => o.EmpNo).Take(Take).Skip(Skip);
            Edit_EmpManager.DataValueField = "EmpNo";
            Edit_EmpManager.DataTextField = "EmpName";
            Edit_EmpManager.DataSource = d.ToList();
            Edit_EmpManager.DataBind();
            // The count includes the Prev entry when it is present, so Next is offered once the
            // list holds ten entries in total.
            if (Edit_EmpManager.Items.Count >= 10)
                Edit_EmpManager.Items.Add(new ListItem(@"10 رکورد بعدی >>", @"Next"));
            // Selects the first data item, stepping past Prev when it is shown.
            Edit_EmpManager.SelectedIndex = Skip > 0 ? 1 : 0;

        }
        #endregion
        protected void Edit_EmpManager_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Edit_EmpManager.SelectedValue == "Next")
            {
                // Take and Skip move together to keep the window at ten items. Prev appears only
                // when Skip is above zero, so this handler never drives Skip below zero.
                Take += 10;
                Skip += 10;
                ReloadEdit_EmpManager();
            }
            else if (Edit_EmpManager.SelectedValue == "Prev")
            {
                Take -= 10;
                Skip -= 10;
                ReloadEdit_EmpManager();
            }
        }

        private bool Validated()
        {
            bool isValid = true;
            // For a DropDownList, Text returns the selected value, so both branches test the same
            // thing. The time check runs afterwards, and its message replaces the manager message
            // when both fail.
            if (Edit_EmpManager.Text == "")
            {
                lblConfirm.Text = @"لطفا مدیر را انتخاب نمایید";
                isValid = false;
            }
            else
                if (Edit_EmpManager.SelectedValue == "")
            {
                lblConfirm.Text = @"لطفا مدیر را انتخاب نمایید";
                isValid = false;
            }
            if (TimeNotValid(Edit_LimitOvertime.Text, false))
            {
                isValid = false;
                lblConfirm.Text = @"مقدار اضافه کار را صحیح وارد نمایید";
                Edit_LimitOvertime.Focus();
            }
            return isValid;
        }


        /// <summary>
        /// Returns true only for a negative digit string, minutes above 59, or hours above 23 when
        /// is24 is set. Validated passes false, so "30:00" is accepted and "01:75" is rejected. Any
        /// exception, such as from an empty string or a missing colon, returns false, so that input
        /// is not flagged.
        /// </summary>
        private static bool TimeNotValid(string time, bool is24 = true)
        {
            try
            {
                time = time.Replace(@"_", "");
                var str = time.Split(':');
                time = time.Replace(@":", "");
                if (Convert.ToInt32(time) < 0)
                    return true;
                if (Convert.ToInt32(str[1]) > 59)
                    return true;
                var hour = Convert.ToInt32(str[0]);
                if (is24 && hour > 23)
                    return true;
                return false;
            }
            catch
            {
                return false;
            }
        }


        #region FillEditor & SecDataClear
        private void FillEditor()
        {
            // Nothing is changed when no row is selected.
            if (GrdManager.SelectedDataKey == null) return;
            if (GrdManager.SelectedDataKey.Values == null) return;
            var EmpNo = GrdManager.SelectedDataKey.Values["EmpManager"].ToString();
            // A failed conversion, such as a DBNull flag, leaves the checkbox as it was.
            try { chbSetConferment.Checked = Convert.ToBoolean(GrdManager.SelectedDataKey.Values["SetConferment"]); }
            catch { }
            try { chbSetManager.Checked = Convert.ToBoolean(GrdManager.SelectedDataKey.Values["SetManager"]); }
            catch { }
            Edit_EmpManagerSetItem(EmpNo, GrdManager.SelectedDataKey.Values["ManagerName"].ToString());
            lblSec.Text = GrdManager.SelectedDataKey.Values["TITLE"].ToString();
            lblSec.ToolTip = "کد " + GrdManager.SelectedDataKey.Values["SEC_NO"];
            Edit_LimitOvertime.Text = UtilitiesTools.ConvertToTimeFormat(UtilitiesTools.ConvertToFiveDigitNumber(GrdManager.SelectedDataKey.Values["WF_LimitOverTime"].ToString()));
        }
        #endregion
    }
}
