/*
 * Lets a user create, edit, view or delete an overtime request for one employee, and lets a
 * manager or supervisor file the same request for a group of employees picked in a modal popup. On
 * the first load, SettingPage sets the control states from PageMode, fills the editors from
 * CurrentRequest through ControlBinde, and shows request statistics through SetCountInfo. The grid
 * of device punches is rebound whenever either date or the chosen employee changes. BtnOk_Click
 * checks the dates and the HH:mm duration, then inserts, updates or hands off to SaveGroup, and
 * raises On_CancelUserControl with a tag of OK, Cancel or Delete. The group selection passes
 * between the popup handlers, BtnOk_Click and btnCancel_Click through Mc.SelectEmp.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using System.Globalization;
using System.Web.UI.WebControls.Expressions;
using System.Drawing;
using AjaxControlToolkit;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    /// <summary>
    /// محاسبه و ثبت اضافه کاری
    /// </summary>
    public class OvertimeRequest : BaseUC
    {
        /// <summary>
        /// Set to 1 each time CurrentEmpNo is read, and passed as the group number to the
        /// punch-data query in GetDataFile.
        /// </summary>
        private short _currentGrpNo;
        /// <summary>
        /// Holds ticked copies of the employees chosen in the group popup. It is a field of the
        /// control instance, which ASP.NET creates anew for each request, so it starts null on
        /// every postback; the selection is published through Mc.SelectEmp, which BtnOk_Click and
        /// the popup handlers read.
        /// </summary>
        private ListItemCollection _licEmp;
        protected HtmlTable TBL_MSG;
        protected System.Web.UI.WebControls.Image Image1;
        protected Label lblConfirm;
        protected Button btn_okMSG;
        protected Label lblParallelApprove;
        protected HtmlTableCell tdDataFile;
        protected GridViewEx GrdShowDataFile;
        protected Label lbl_SubmittedDate;
        protected ZENMEFEN.WorkFlows.Web.UC.DatePicker EditStartDate;
        protected ZENMEFEN.WorkFlows.Web.UC.DatePicker EditEndDate;
        protected TextBox EditOverTime;
        protected MaskedEditExtender EditOverTime_MaskedEditExtender;
        protected MaskedEditValidator MaskedEditValidator5;
        protected TextBox EditDescription;
        protected Label lblEmpNo;
        protected DropDownList EditEmpNo;
        protected LinkButton showModalPopup;
        protected Button hiddenTargetControlForModalPopup;
        protected ModalPopupExtender programmaticModalPopup;
        protected Panel programmaticPopup;
        protected Panel programmaticPopupDragHandle;
        protected LinkButton btnCheckAll;
        protected LinkButton btnRevers;
        protected Panel Container;
        protected CheckBoxList EditGroupEmpNo;
        protected LinkButton BtnGroupOk;
        protected LinkButton BtnGroupCancel;
        protected Button BtnDelete;
        protected Button BtnOk;
        protected Button BtnCancel;
        protected Label lblErr;
        protected Label lblShiftInfo;
        protected Label lblCountInfo;
        protected Label lblCountMonthInfo;
        protected Label lblSumMonthInfo;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only on the first GET is the request cleared, the page mode applied and the punch
            // grid bound; postbacks keep whatever the controls already hold.
            if (!IsPostBack)
            {
                // Cleared before SettingPage runs, because ControlBinde reads CurrentRequest to
                // decide whether to fill the editors.
                CurrentRequest = null;
                SettingPage(PageMode);
                GrdShowDataFile.BindDataSource();
            }

            // Event subscriptions made in code are not kept between requests, so both date pickers
            // are rewired on every load, postbacks included; each date change rebinds the punch
            // grid.
            EditStartDate.DateChanging += EditStartDate_DateChanging;
            EditEndDate.DateChanging += EditEndDate_DateChanging;
        }

        #region Event

        /// <summary>
        /// Gives the employee that the request, statistics and punch grid refer to: the dropdown's
        /// selected EMP_NO, or the signed-in user's own number when nothing usable is selected.
        /// Reading it also resets _currentGrpNo to 1.
        /// </summary>
        private double CurrentEmpNo
        {
            get
            {
                _currentGrpNo = 1;
                if (EditEmpNo.SelectedIndex >= 0 && EditEmpNo.SelectedValue != "")
                    return Convert.ToDouble(EditEmpNo.SelectedValue);
                return Mc.UserData.EmpNo;
            }
        }

        private void LoadEditEmpNo()
        {
            // Lists the people that GetPerson returns for the signed-in user, then preselects the
            // user's own entry when the user number is positive.
            EditEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditEmpNo.DataValueField = @"EMP_NO";
            EditEmpNo.DataTextField = "FullName";
            EditEmpNo.DataBind();
            if (Mc.UserData.EmpNo > 0)
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(
                    EditEmpNo.Items.FindByValue(Mc.UserData.EmpNo.ToString(CultureInfo.CurrentCulture)));

        }

        /// <summary>
        /// اتصال کنترلها به مدل داده ای
        /// </summary>
        private void ControlBinde()
        {
            // Only an existing request is copied into the editors; for a new one, the defaults set
            // by ResetEditors and SettingPage stay.
            if (CurrentRequest != null)
            {
                EditStartDate.DateSelect = ShDate.DateToStr(CurrentRequest.StartDate);
                // EndDate is nullable, so the end picker keeps its current value when the stored
                // request has none.
                if (CurrentRequest.EndDate != null)
                    EditEndDate.DateSelect = ShDate.DateToStr(CurrentRequest.EndDate.Value);
                // The duration is shown through MakeTimeFormat in the same text box that
                // BtnOk_Click later parses as HH:mm.
                EditOverTime.Text = UtilitiesTools.MakeTimeFormat(CurrentRequest.Duration);

                // The request's employee may not be among the items in the dropdown (for instance,
                // the list was never bound for a non-manager), so an item is added for it before
                // selecting, which keeps the stored employee selectable.
                if (EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString(CultureInfo.CurrentCulture)) == null)
                {
                    var li = new ListItem(CurrentRequest.FullName, CurrentRequest.EmpNo.ToString(CultureInfo.CurrentCulture));
                    EditEmpNo.Items.Add(li);
                }

                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(
                    EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString(CultureInfo.CurrentCulture)));

                // SubmittedDate is shown as the converted date string plus a 24-hour time; for
                // example, a submission at 14:05 ends in " 14:05".
                lbl_SubmittedDate.Text = ShDate.DateToStr(Convert.ToDateTime(CurrentRequest.SubmittedDate)) + " " +
                                         Convert.ToDateTime(CurrentRequest.SubmittedDate).ToString("HH:mm");

                EditDescription.Text = CurrentRequest.Description;


                string test = string.Empty;
                lblParallelApprove.Visible = false;
                // GetTooltip returns the number of parallel approvals for this request id and
                // type, and fills test with their text by ref; the label is shown only when there
                // is more than one.
                int parallelApproveCount = WorkFlowsDatabase.Instance.ParallelApprove.GetTooltip(CurrentRequest.RequestsId, (int)CurrentRequest.Type, ref test);
                if (parallelApproveCount > 1)
                {
                    lblParallelApprove.Visible = true;
                    lblParallelApprove.ToolTip = test;
                    lblParallelApprove.Text = test.Replace("\n","<br />");
                    // The height grows 15 pixels per approval, matching the <br /> breaks put into
                    // the text above; for example, 3 approvals give a 45-pixel label.
                    lblParallelApprove.Height = new Unit(parallelApproveCount * 15);
                }
            }

            switch (PageMode)
            {
                case PageModeEnum.Add:
                    EditDescription.Enabled = true;
                    // The submission label shows the current date and time because nothing has
                    // been stored yet.
                    lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                    // A new request after a read-only view gets its editors and buttons back.
                    EditStartDate.Enabled = true;
                    EditOverTime.Enabled = true;
                    EditEndDate.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    EditEmpNo.Enabled = true;
                    break;
                case PageModeEnum.Edit:
                    showModalPopup.Visible = false;
                    EditStartDate.Enabled = true;
                    EditOverTime.Enabled = true;
                    EditEndDate.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    BtnDelete.Visible = true;
                    EditEmpNo.Enabled = true;
                    EditDescription.Enabled = true;
                    break;
                // Delete and View share the fully locked state: every editor is disabled and all
                // three buttons are hidden.
                case PageModeEnum.Delete:
                case PageModeEnum.View:
                    EditDescription.Enabled = false;
                    showModalPopup.Visible = false;
                    EditStartDate.Enabled = false;
                    EditOverTime.Enabled = false;
                    EditEndDate.Enabled = false;
                    BtnCancel.Visible = false;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    break;
                // Same as the locked state, except that Cancel stays visible so the form can still
                // be left through btnCancel_Click.
                case PageModeEnum.ReadOnly:
                    showModalPopup.Visible = false;
                    EditStartDate.Enabled = false;
                    EditOverTime.Enabled = false;
                    EditEndDate.Enabled = false;
                    BtnCancel.Visible = true;

                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    EditDescription.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// فراخوانی بخش آمار تعداد درخواستها
        /// </summary>
        private void SetCountInfo()
        {
            string title, title2;
            string tooltip, tooltip2;
            // GetCount fills two titles and two tooltips for the employee, using the period start
            // day from the parameter file and the same type code 103 used when inserting; the
            // first pair goes to the count label and the second to the month label.
            WorkFlowsDatabase.Instance.Cards.GetCount(103, CurrentEmpNo,
            (int)Mc.Parmfile.StartDay, out title, out title2, out tooltip, out tooltip2);
            lblCountInfo.Text = title;
            lblCountInfo.ToolTip = tooltip;
            lblCountMonthInfo.Text = title2;
            lblCountMonthInfo.ToolTip = tooltip2;

            //نمایش جمع تایید دوره

            List<DateTime> period = ShDate.GetCurrentStartAndEndPeriod((int)Mc.Parmfile.StartDay);
            // period[0] and period[1] bound the current period. Only the first value of the
            // returned list is shown, converted to time format.
            List<int> overtimeAndMaxok = WorkFlowsDatabase.Instance.Requests.GetSummaryOverTime(CurrentEmpNo, period[0], period[1]);
            lblSumMonthInfo.Text = "جمع تایید دوره جاری :" + UtilitiesTools.ConvertToTimeFormat(overtimeAndMaxok[0].ToString());
            lblSumMonthInfo.ToolTip = "از تاریخ " + ShDate.DateToStr(period[0]) + " تا تاریخ " + ShDate.DateToStr(period[1]);

            //نمایش شیفت جاری برای پرسنل جاری
            TimeSpan[] startTimeAndEndTime = WorkFlowsDatabase.Instance.Users.GetStartTimeAndEndTimeByEmp(CurrentEmpNo);
            // A null result means no shift was found. Otherwise the first five characters of each
            // TimeSpan string give hh:mm; for example, 07:30:00 becomes 07:30.
            if (startTimeAndEndTime == null)
                lblShiftInfo.Text = "شیفت نامعلوم";
            else
                lblShiftInfo.Text = "شیفت از " + startTimeAndEndTime[0].ToString().Substring(0, 5) + " تا " + startTimeAndEndTime[1].ToString().Substring(0, 5);
        }

        /// <summary>
        /// تاییدیه صحت اطلاعات ورودی یک درخواست جدید
        /// </summary>
        /// <returns></returns>
        private bool ValidParam()
        {
            bool isvalid = true;
            // The checks run in a fixed order and only the first failing date check writes lblErr:
            // start date empty, start date not 10 characters or invalid, then the same two checks
            // for the end date.
            if (EditStartDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ شروع را وارد نمایید.";
                isvalid = false;
            }
            else if (EditStartDate.DateSelect.Length != 10 || (!ShDate.IsDateValid(EditStartDate.DateSelect)))
            {
                lblErr.Text = "تاریخ شروع را درست وارد نمایید.";
                isvalid = false;
            }
            else if (EditEndDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ پایان را وارد نمایید.";
                isvalid = false;
            }
            else if (EditEndDate.DateSelect.Length != 10 || (!ShDate.IsDateValid(EditEndDate.DateSelect)))
            {
                lblErr.Text = "تاریخ پایان را درست وارد نمایید.";
                isvalid = false;
            }
            else
            {
                // Reached only when both dates pass. A negative DifDays(end, start) is treated as
                // the end preceding the start and returns at once, skipping the description check.
                double difDay = ShDate.DifDays(EditEndDate.Date, EditStartDate.Date);
                if (difDay < 0)
                {
                    lblErr.Text = "مقدار تاریخ شروع و پایان را صحیح وارد نمایید";
                    return false;
                }
                // A description is required only when GetNeedDesc reports that OverTime requests
                // need one.
                if (string.IsNullOrEmpty(EditDescription.Text) && Mc.GetNeedDesc(ActionEnum.OverTime))
                {
                    lblErr.Text = "توضیحات درخواست را وارد نمایید";
                    isvalid = false;
                }
            }
            return isvalid;
        }

        /// <summary>
        /// Shows the message panel with the given text; btn_okMSG_Click hides it again.
        /// </summary>
        private void ShowMessage(string str)
        {
            lblConfirm.Text = str;
            TBL_MSG.Visible = true;
        }

        /// <summary>
        /// Used for new requests: the duration becomes 00:00 and both dates become today, with any
        /// earlier error cleared. A 00:00 duration fails the range check in BtnOk_Click until the
        /// user enters one.
        /// </summary>
        private void ResetEditors()
        {
            EditOverTime.Text = @"00:00";
            EditEndDate.DateSelect = ShDate.CurrentDateStr();
            EditStartDate.DateSelect = ShDate.CurrentDateStr();
            lblErr.Text = "";

        }

        /// <summary>
        /// متد فراخوانی تنظیمات صفحه و فعال و غیرفعال شدن کنترلها قبل از بارگذاری صفحه
        /// </summary>
        /// <param name="pgM">نوع حالت مودال</param>
        public void SettingPage(PageModeEnum pgM)
        {
            // Branches on the PageMode property. Add hides Delete and resets the editors; every
            // other mode shows Delete here, though ControlBinde hides it again for View, Delete
            // and ReadOnly.
            if (PageMode == PageModeEnum.Add)
            {
                BtnDelete.Visible = false;
                ResetEditors();
            }
            else
            {
                BtnDelete.Visible = true;
            }
            // Only managers and supervisors see the employee dropdown and the group popup link.
            // LoadEditEmpNo fills the dropdown before ControlBinde selects the request's employee
            // in it.
            if (Mc.UserData.IsManager || Mc.UserData.IsSupervisor)
            {
                lblEmpNo.Visible = true;
                EditEmpNo.Visible = true;
                LoadEditEmpNo();
                showModalPopup.Visible = true;
            }
            else
            {
                lblEmpNo.Visible = false;
                EditEmpNo.Visible = false;
                showModalPopup.Visible = false;
            }

            ControlBinde();
            // With no request loaded, the submitted label and both dates show today. SetCountInfo
            // runs last, so it reads the employee that ControlBinde selected.
            if (CurrentRequest == null)
            {
                lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                EditStartDate.DateSelect = ShDate.CurrentDateStr();
                EditEndDate.DateSelect = ShDate.CurrentDateStr();
            }
            SetCountInfo();
        }

        #endregion

        #region مسئول نمایش داده های ورودی دستگاه

        /// <summary>
        /// استخراج داده های ورودی دستگاه
        /// </summary>
        /// <param name="maxCol">ستون های خروجی</param>
        /// <returns></returns>
        private DataTable GetDataFile(out int maxCol)
        {
            // Both dates go to the query as OLE Automation numbers. CurrentEmpNo is evaluated
            // first in the argument list, so _currentGrpNo is already 1 when it is read. maxCol
            // returns the number of punch columns the data needs.
            return WorkFlowsDatabase.Instance.DataFile.GetDataByEmpNo(CurrentEmpNo, EditStartDate.Date.ToOADate(), _currentGrpNo, EditEndDate.Date.ToOADate(), out maxCol);
        }

        /// <summary>
        /// تولید ستون های گرید برحسب استخراج داده های لازم
        /// </summary>
        /// <param name="maxCol">حداکثر تعداد تردد امروز در داده های ورودی دستگاه</param>
        private void GenerateCol(int maxCol)
        {
            // The column layout is date, DF1 to DFn, then status, so n punches need n + 2 columns;
            // for example, maxCol 4 means 6 columns. The grid is rebuilt only when that count
            // changes.
            if (GrdShowDataFile.Columns.Count != (maxCol + 2))
            {
                GrdShowDataFile.Columns.Clear();
                BoundField bd = new BoundField { DataField = "ShamsiDate", HeaderText = @"تاریخ" };
                bd.ItemStyle.Width = 80;
                GrdShowDataFile.Columns.Add(bd);
                for (int i = 1; i <= maxCol; i++)
                {
                    bd = new BoundField { DataField = "DF" + i, HeaderText = i.ToString(CultureInfo.InvariantCulture) };
                    bd.ItemStyle.Width = 40;
                    GrdShowDataFile.Columns.Add(bd);
                }
                bd = new BoundField { DataField = "DayStatus", HeaderText = "- -" };
                bd.ItemStyle.Width = 150;
                GrdShowDataFile.Columns.Add(bd);
            }
        }
        #endregion

        #region Event

        /// <summary>
        /// منابعی رفرش درگرید برای نمایش اطلاعات ورودی
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditEndDate_DateChanging(object sender, EventArgs e)
        {
            // Both date pickers rebind the grid so that the punch rows follow the new range.
            GrdShowDataFile.BindDataSource();
        }

        /// <summary>
        /// منابعی رفرش درگرید برای نمایش اطلاعات ورودی
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditStartDate_DateChanging(object sender, EventArgs e)
        {
            GrdShowDataFile.BindDataSource();
        }

        /// <summary>
        /// دکمه خروج اضطراری و لغو ثبت درخواست
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            // Clears the group selection in both holders, then drops the references and the popup
            // link's count tooltip, so the next request starts with no employees selected.
            if (Mc.SelectEmp != null)
                Mc.SelectEmp.Clear();
            if (_licEmp != null)
                _licEmp.Clear();
            _licEmp = null;
            Mc.SelectEmp = null;
            showModalPopup.ToolTip = "";

            On_CancelUserControl("Cancel", e);
        }


        /// <summary>
        /// ذخیره درخواست جدید با رکوردست های قبلی
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtnOk_Click(object sender, EventArgs e)
        {
            // When a manager has picked employees in the group popup for a new request, the save
            // goes to every selected employee and the single-employee path below is skipped.
            if (PageMode == PageModeEnum.Add && Mc.SelectEmp != null && Mc.SelectEmp.Count > 0)
            {
                SaveGroup();
                return;
            }
            if (ValidParam())
            {
                int result = 0;
                // The HH:mm text is read as a number once its colon is removed; for example, 02:30
                // becomes 230. The range check allows 1 to 2399, which rejects 00:00 and 24:00,
                // and ValidateTime then checks the text itself.
                var str_overtime = Convert.ToInt32(EditOverTime.Text.Replace(":", ""));
                if (str_overtime < 1 || str_overtime >= 2400)
                {
                    lblErr.Text = "مدت درخواست را وارد نمایید.";
                    return;
                }
                if (!UtilitiesTools.ValidateTime(EditOverTime.Text))
                {
                    lblErr.Text = "مدت درخواست را وارد نمایید.";
                    return;
                }
                if (PageMode == PageModeEnum.Add)
                {
                    // The colon-less number, not a count of minutes, is sent as a string, so 02:30
                    // goes as "230". The requester recorded is the signed-in user, while the
                    // employee is CurrentEmpNo.
                    result = Mc.RequestInsert(CurrentEmpNo, 103, ActionEnum.OverTime,
                        EditStartDate.Date, Mc.UserData.EmpNo, (int)CardReportType.Normal,
                    str_overtime.ToString(), EditEndDate.Date, EditDescription.Text);
                }
                else if (PageMode == PageModeEnum.Edit)
                {
                    // Edit rewrites the stored request by RequestID, passing DateTime.Now together
                    // with the edited fields.
                    result = WorkFlowsDatabase.Instance.Requests.Update(RequestID, CurrentEmpNo, DateTime.Now,
                        103, EditStartDate.Date, EditEndDate.Date,
                        null, null, str_overtime.ToString(), Mc.UserData.EmpNo, (int)CardReportType.Normal,
                        EditDescription.Text, ActionEnum.OverTime, false);
                }

                // Results -1 to -5 show a message and return without raising anything. Any other
                // value, including the 0 left when PageMode is neither Add nor Edit, raises
                // On_CancelUserControl with OK.
                switch (result)
                {
                    case -1:
                        ShowMessage("اطلاعات ثبت نشد");
                        return;
                    case -2:
                        ShowMessage("اطلاعات ثبت نشد\n مدیری برای شما وجود ندارد");
                        return;
                    case -3:
                        // The day count is today minus the start date in whole days; for example,
                        // a start date 12 days back shows 12.
                        ShowMessage("درخواستهای " + (DateTime.Now - EditStartDate.Date).Days + " روز قبل را نمی توانید ثبت کنید\nبا مدیر سیستم صحبت کنید");
                        return;
                    case -4:
                        ShowMessage("مدت مجوز درخواستی مجاز نمی باشد");
                        return;
                    case -5:
                        ShowMessage("تعداد درخواستهای شما از سقف مجاز بیشتر می باشد.");
                        return;
                }
                On_CancelUserControl("OK", null);
            }
        }


        #endregion

        #region GroupEmpNo

        /// <summary>
        /// Ticks every employee in the popup list. Show is called again so that the popup is open
        /// after this postback.
        /// </summary>
        protected void btnCheckAll_Click(object sender, EventArgs e)
        {
            foreach (ListItem li in EditGroupEmpNo.Items)
            {
                li.Selected = true;
            }
            programmaticModalPopup.Show();
        }

        /// <summary>
        /// Inverts each tick; for example, 2 of 5 ticked becomes the other 3.
        /// </summary>
        protected void btnRevers_Click(object sender, EventArgs e)
        {
            foreach (ListItem li in EditGroupEmpNo.Items)
            {
                li.Selected = !li.Selected;
            }
            programmaticModalPopup.Show();
        }

        /// <summary>
        /// The grid and the statistics both read CurrentEmpNo, so both are refreshed for the newly
        /// picked employee.
        /// </summary>
        protected void EditEmpNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdShowDataFile.BindDataSource();
            SetCountInfo();
        }

        #endregion

        #region عملیات گرید جدول ورودی مربوطه
        /// <summary>
        /// Supplies the grid's data. When maxCol is 0, it hides the grid together with its table
        /// cell; otherwise it shows them and builds columns to fit.
        /// </summary>
        protected void GrdShowDataFile_DataSourceRequested(out DataTable dataSource)
        {
            int maxCol;
            dataSource = GetDataFile(out maxCol);
            if (maxCol == 0)
            {
                GrdShowDataFile.Visible = false;
                tdDataFile.Visible = false;
                return;
            }
            tdDataFile.Visible = true;
            GrdShowDataFile.Visible = true;
            GenerateCol(maxCol);
        }

        protected void GrdShowDataFile_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (e.Row.DataItem != null && e.Row.Cells.Count > 0)
                {
                    // The row's values are read from the grid's DataSource as a DataView, indexed
                    // by the row index; without a DataView no colouring is done.
                    DataView dv = GrdShowDataFile.DataSource as DataView;
                    if (dv != null)
                    {
                        DataRowView data = dv[e.Row.RowIndex];

                        #region تغییر رنگ لیست برحسب تعطیل بودن یا نبودن روز

                        // An empty DayType leaves the row as it is. Otherwise the whole row is
                        // tinted for the literal 50 and for two DayTypeEnum values.
                        if (!string.IsNullOrEmpty(data["DayType"].ToString()))
                        {

                            switch (Convert.ToInt32(data["DayType"]))
                            {
                                case 50: e.Row.BackColor = Color.Pink;
                                    e.Row.Cells[0].ToolTip = "تعطیل ";
                                    break; //تعطیل

                                case (int)DayTypeEnum.REST_SHIF:
                                    e.Row.BackColor = Color.LemonChiffon;
                                    e.Row.Cells[0].ToolTip = "تعطیل شیفت ";
                                    break;//معاله تعطیلی در شیفت

                                case (int)DayTypeEnum.STR_REST:
                                    e.Row.BackColor = Color.FromArgb(255, 193, 255);
                                    e.Row.Cells[0].ToolTip = "تعطیل خاص ";
                                    break;
                            }
                        }

                        #endregion

                        #region تغییر رنگ لیست بانمایش نوع کارت روزانه

                        // When DayStatus has text, only the date cell is tinted by CARD_TYPE and
                        // gets the status text as its tooltip; any other card type leaves the cell
                        // unchanged.
                        if (!string.IsNullOrEmpty(data["DayStatus"].ToString()))
                        {
                            switch (Convert.ToInt32(data["CARD_TYPE"]))
                            {
                                case (int)CardReportType.Normal:
                                    e.Row.Cells[0].BackColor = Color.Pink;
                                    e.Row.Cells[0].ToolTip = data["DayStatus"].ToString();
                                    break;

                                case (int)CardReportType.Absence:
                                    e.Row.Cells[0].BackColor = Color.LemonChiffon;
                                    e.Row.Cells[0].ToolTip = data["DayStatus"].ToString();
                                    break;

                                case (int)CardReportType.Holiday:
                                    e.Row.Cells[0].BackColor = Color.FromArgb(174, 215, 255);
                                    e.Row.Cells[0].ToolTip = data["DayStatus"].ToString();
                                    break;

                                case (int)CardReportType.Unconfirmed:
                                    e.Row.Cells[0].BackColor = Color.Red;
                                    e.Row.Cells[0].ToolTip = data["DayStatus"].ToString();
                                    break;

                            }
                        }
                        #endregion

                        #region تغییر رنگ لیست ورودی برحسب نوع کارت ورورد و خروج در هر ردیف
                        // Punch slots 1 to 12 are each styled from their CARD_TYPE and CardTitle
                        // columns. Empty slots are skipped, and Try_Card uses continue to move
                        // straight to the next slot.
                        for (int i = 1; i < 13; i++)
                        {
                            if (data["CARD_TYPE" + i].ToString() != "")
                            {
                                switch (Convert.ToInt32(data["CARD_TYPE" + i]))
                                {
                                    case CommonStatus.Try_Card:
                                        continue;
                                    case (int)CardReportType.Normal:
                                        e.Row.Cells[i + 1].ForeColor = Color.FromArgb(210, 35, 202);
                                        e.Row.Cells[i + 1].ToolTip = data["CardTitle" + i].ToString();
                                        break;
                                    case (int)CardReportType.Absence:
                                        e.Row.Cells[i + 1].ForeColor = Color.FromArgb(86, 252, 90);
                                        e.Row.Cells[i + 1].ToolTip = data["CardTitle" + i].ToString();

                                        break;
                                    case (int)CardReportType.Holiday:
                                        e.Row.Cells[i + 1].ForeColor = Color.FromArgb(8, 6, 191);
                                        e.Row.Cells[i + 1].ToolTip = data["CardTitle" + i].ToString();
                                        // Holiday and Unconfirmed punches also get a one-letter
                                        // suffix on the cell text in addition to the colour.
                                        e.Row.Cells[i + 1].Text += "م";
                                        break;
                                    case (int)CardReportType.Unconfirmed:
                                        e.Row.Cells[i + 1].ForeColor = Color.FromArgb(227, 131, 31);
                                        e.Row.Cells[i + 1].ToolTip = data["CardTitle" + i].ToString();
                                        e.Row.Cells[i + 1].Text += "خ";
                                        //تغییر رنگ خاص برای موارد تعریف شده
                                        string[] cardInfo = data["CardTitle" + i].ToString().Split('_');
                                        int cardId;
                                        if (cardInfo.Length > 0 && (int.TryParse(cardInfo[0], out cardId)))
                                        {
                                            if (cardId == (int)ActionEnum.DutyOutside)
                                                //ماموریت روزانه
                                                e.Row.Cells[i + 1].ForeColor = Color.FromArgb(202, 18, 20);
                                            else if (cardId == (int)ActionEnum.CoordinateCorrection)
                                            {
                                                //تغییر مختصات
                                                e.Row.Cells[i + 1].ForeColor = Color.FromArgb(116, 17, 204);
                                            }
                                        }
                                        break;
                                    case (int)CardReportType.Entry:
                                        // Entry punches are marked only when their title differs
                                        // from the fixed string compared here.
                                        if (!data["CardTitle" + i].ToString().Equals("عادی"))
                                        {
                                            e.Row.Cells[i + 1].ForeColor = Color.Magenta;
                                            e.Row.Cells[i + 1].ToolTip = data["CardTitle" + i].ToString();
                                            e.Row.Cells[i + 1].Text += "ف";
                                        }
                                        break;

                                }
                            }
                        }
                        #endregion
                    }
                }
            }
        }
        #endregion

        #region عملیات حذف یک مورد

        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            // The request is deleted before the log entry records the request id, page path,
            // acting user, client address and host name; Delete is raised afterwards.
            WorkFlowsDatabase.Instance.Requests.Delete(RequestID);
            WorkFlowsDatabase.Instance.Log.Insert("حذف درخواست", Page.Request.Url.LocalPath, Mc.UserData.EmpNo, "WF_RequestsDelete : " + RequestID + ";ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
            On_CancelUserControl("Delete", e);
        }

        #endregion

        /// <summary>
        /// نمایش پیام برای توجه کاربر
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_okMSG_Click(object sender, EventArgs e)
        {

            // Only hides the message panel; the mode and the editors stay as they are.
            TBL_MSG.Visible = false;
        }
        #region Modal Popup

        protected void showModalPopupServerOperatorButton_Click(object sender, EventArgs e)
        {
            // The list is rebound from GetPerson each time the popup opens, so earlier ticks are
            // reapplied from the Selected items held in Mc.SelectEmp.
            LoadEditGroupEmpNo();
            if (Mc.SelectEmp != null)
            {
                foreach (ListItem li in Mc.SelectEmp)
                {
                    if (li.Selected) //بایستی تیک رکوردهای قبلی زده شود
                        EditGroupEmpNo.Items.FindByValue(li.Value).Selected = true;
                }
            }
            programmaticModalPopup.Show();
        }

        protected void hideModalPopupViaServer_Click(object sender, EventArgs e)
        {
            // Serves both popup buttons. The popup is hidden and Mc.SelectEmp cleared first, so
            // Cancel discards any earlier group selection, and only OK, matched by the sender's
            // ID, builds a new one.
            programmaticModalPopup.Hide();
            if (Mc.SelectEmp != null)
                Mc.SelectEmp.Clear();
            var controll = sender as LinkButton;
            if (controll != null && controll.ID.Equals(BtnGroupOk.ID))
            {
                if (_licEmp == null)
                    _licEmp = new ListItemCollection();
                _licEmp.Clear();
                foreach (ListItem li in EditGroupEmpNo.Items)
                {
                    if (li.Selected)
                    {
                        // Ticked copies of the selected items are stored and the popup list is
                        // unticked; its next opening ticks them again.
                        _licEmp.Add(new ListItem(li.Text, li.Value) { Selected = true });
                        li.Selected = false;
                    }
                }
                // BtnOk_Click checks Mc.SelectEmp to choose group saving; the link's tooltip shows
                // how many employees were picked.
                Mc.SelectEmp = _licEmp;
                showModalPopup.ToolTip = "تعداد پرسنل انتخاب شده : " + _licEmp.Count;

            }
        }


        private void LoadEditGroupEmpNo()
        {
            // Filled from the same GetPerson call as the single-employee dropdown, so the popup
            // offers the same people.
            EditGroupEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditGroupEmpNo.DataValueField = @"EMP_NO";
            EditGroupEmpNo.DataTextField = "FullName";
            EditGroupEmpNo.DataBind();
        }

        private void SaveGroup()
        {
            // Applies the same date and duration checks as BtnOk_Click before any insert.
            if (ValidParam())
            {
                var str_overtime = Convert.ToInt32(EditOverTime.Text.Replace(":", ""));
                if (str_overtime < 1 || str_overtime >= 2400)
                {
                    lblErr.Text = "مدت درخواست را وارد نمایید.";
                    return;
                }
                if (!UtilitiesTools.ValidateTime(EditOverTime.Text))
                {
                    lblErr.Text = "مدت درخواست را وارد نمایید.";
                    return;
                }
                if (Convert.ToInt32(str_overtime) > 0)
                {
                    int result;
                    int failed = 0, success = 0;
                    if (PageMode == PageModeEnum.Add)
                    {
                        // Each selected employee gets its own insert with the same dates, duration
                        // and description. A positive result counts as a success and anything else
                        // as a failure, and a failure does not stop the loop.
                        foreach (ListItem li in Mc.SelectEmp)
                        {
                            var emp = Convert.ToDouble(li.Value);
                            result = Mc.RequestInsert(emp, 103, ActionEnum.OverTime,
                        EditStartDate.Date, Mc.UserData.EmpNo, (int)CardReportType.Normal,
                    str_overtime.ToString(), EditEndDate.Date, EditDescription.Text);
                            if (result > 0)
                                success++;
                            else
                                failed++;

                        }
                    }
                    // Shows each count only when it is non-zero; for example, 2 saved and 1 failed
                    // shows both lines. Unlike the single-employee path, no OK tag is raised here,
                    // so the message is shown with the form still in place.
                    ShowMessage((success > 0 ? success + " درخواست با موفقیت ثبت شد<br />" : "") + (failed > 0 ? failed + " درخواست ناموفق ثبت شد." : ""));
                }
                else
                {
                    lblErr.Text = "مدت درخواست را وارد نمایید.";
                }
            }
        }

        #endregion
    }
}
