/*
 * Builds a printable form for one workflow request named by the RID query string. Page_Load checks
 * the session and calls SetView, which checks access, loads the request and fills exactly one of
 * three layouts (daily, hourly, other). SetView also adds extra rows from the print settings of
 * the request's action and records which layout it used in view state. The print button rebuilds
 * the same view before handing the chosen container to CustomDelegateClass.PrintWebControl, so
 * SetView must always record a container name that btnPrint_Click can match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.Tools;
using System.IO;
using System.Data;
using System.Web.UI.HtmlControls;

namespace ZENMEFEN.WorkFlows.Web
{
    public partial class Print : Page
    {
        /// <summary>
        /// Key of the layout SetView chose; btnPrint_Click switches on it. The getter calls
        /// ToString on the view state entry, so reading it before SetView has assigned a value
        /// throws.
        /// </summary>
        public string PrintContanerName
        {
            get { return ViewState["printContanerName"].ToString(); }
            set
            {
                ViewState["printContanerName"] = value;
            }
        }

        /// <summary>
        /// Client id of the visible layout container, set alongside PrintContanerName in every
        /// branch of SetView.
        /// </summary>
        public string PrintContanerNameClient
        {
            get { return ViewState["printContanerNameClient"].ToString(); }
            set
            {
                ViewState["printContanerNameClient"] = value;
            }
        }

        /// <summary>
        /// Stores the last server error under the LastException session key, then sends the browser
        /// to Err.aspx.
        /// </summary>
        protected override void OnError(EventArgs e)
        {
            Session["LastException"] = Context.Server.GetLastError();
            Response.Redirect("~/Err.aspx");
            base.OnError(e);
        }

        private MainCls _mc;
        /// <summary>
        /// Created on first use and then reused for the rest of this page instance.
        /// </summary>
        private MainCls Mc
        {
            get { return _mc ?? (_mc = new MainCls()); }
        }

        /// <summary>
        /// A missing or empty RID gives 0. Text that is not a number makes Convert.ToInt32 throw,
        /// and the error goes through OnError.
        /// </summary>
        private int RequestId
        {
            get
            {
                return string.IsNullOrEmpty(Request.QueryString["RID"]) ? 0 : Convert.ToInt32(Request.QueryString["RID"]);
            }
        }
        /// <summary>
        /// Runs SetView only on the first request. On postbacks the print button rebuilds the view
        /// itself.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (Mc.IsSessionActive)
                {
                    SetView();
                }
                else
                {
                    // Without an active session nothing is loaded and the user is sent to the
                    // login page.
                    Response.Redirect("~/Login.aspx");
                }
            }
        }

        private void SetView()
        {
            // Only a request of the lists that link here: the user's own and his staff's
            // (Requests.ascx) or those of a print viewer (PrintViewer.aspx).
            string idFilter = "RequestsID=" + RequestId;
            // DataTable.Select with a filter such as "RequestsID=42" returns the matching rows.
            // Access is refused only when neither the supervisor list nor the print viewer list
            // contains the id. Response.Redirect ends the response, so nothing below runs for a
            // refused user.
            if (WorkFlowsDatabase.Instance.Requests.GetDataBySupervisor(Mc.UserData.EmpNo).Select(idFilter).Length == 0
                && WorkFlowsDatabase.Instance.Requests.GetPrintViewer(Mc.UserData.EmpNo).Select(idFilter).Length == 0)
            {
                Response.Redirect("~/NotAccess.aspx");
            }
            var u = WorkFlowsDatabase.Instance.Requests.GetDataById(RequestId);
            MainCls m = new MainCls();
            ParallelApproveRow parllelApproveRow = null;

            // The parallel approval row is fetched only when the request counts at least one, and
            // only the first match is used. When it stays null, every layout hides its parallel
            // approval block.
            if (u.CntParallelApprove > 0)
            {
                parllelApproveRow = WorkFlowsDatabase.Instance.ParallelApprove.GetDataByCardNo(RequestId, u.Type).FirstOrDefault();
            }
            // the signatures this print shows, which UC/ReadSignature.aspx then hands out
            Session["PrintSignatures"] = new List<double> { u.EmpNo, u.ApprovalByManagerEmpNo, parllelApproveRow == null ? 0 : parllelApproveRow.EmpNo };

            // All three layouts and the duty rows start hidden, so each branch below only has to
            // show its own layout.
            DivPrintDaily.Visible = false;
            DivPrintTime.Visible = false;
            DivPrintOther.Visible = false;
            
            SetDailyDutyTr(false);

            // The action id comes from the card type, operation and day flag. It selects the print
            // setting rows that CreateRowsBySetting appends to the visible layout.
            var actionEnum = WorkFlowsDatabase.Instance.Action.GetActionIdByCard(u.Type, (short)u.OperationsId, u.IsDay);

            DataTable printSettingTable = WorkFlowsDatabase.Instance.PrintSeting.GetByActioId((int)actionEnum);


            // Type decides the layout. Below 100 with IsDay set gives the daily form, below 100
            // without it the hourly form, and 100 or more the other form. For example, Type 5 with
            // IsDay false shows DivPrintTime.
            if (u.Type < 100) //درخواست های ساعتی و روزانه هستند
            {
                if (u.IsDay)
                {
                    // Only operation 3 shows the three duty rows and fills the route, transport
                    // and device labels. Other daily requests keep those rows hidden.
                    if (u.OperationsId == 3) //ماموریت خارج از اداره
                    {
                        SetDailyDutyTr(true);

                        lblSource.Text = u.Source;
                        lblDistination.Text = u.Distination;
                        lblLocationStatus.Text = u.LocationStatus ? "تامین شده" : "تامین نشده";
                        lblDeviceBack.Text = u.DeviceBackStr;
                        lblDeviceWent.Text = u.DeviceWentStr;
                        lblDailyFullNameTile.Text = "نام و نام خانوادگی مامور : ";
                        lblTransferCost.Text = u.TransferCost.ToString();
                    }

                    DivPrintDaily.Visible = true;
                    DivPrintTime.Visible = false;
                    DivPrintOther.Visible = false;

                    lblDailyTitle.Text = u.Title;
                    lblDailyCompnay.Text = m.Company;
                    lblDailyFullName.Text = u.FullName;
                    lblDailyEmpNo.Text = u.EmpNo.ToString();
                    lblDailyPosition.Text = u.Postion;
                    lblDailySection.Text = u.Section;
                    lblDailyDuration.Text = u.Duration + " روز";
                    lblDailyStartDate.Text = ShDate.DateToStr(u.StartDate);
                    lblDailyEndDate.Text = u.EndDate.HasValue ? ShDate.DateToStr(u.EndDate.Value) : "";
                    lblDailyAttachment.Text = IsHaveAttachment(u.RequestsId) ? "دارد" : "ندارد";
                    lblDailyCardTitle.Text = u.Title;
                    lblDailyDescription.Text = u.Description;

                    // Null IsFinalApproved gives the third wording. Otherwise true and false pick
                    // the first and second.
                    lblDailyApprovalTitle.Text = UtilitiesTools.SetFarsi(u.IsFinalApproved.HasValue ? (u.IsFinalApproved.Value ? "تاييد" : "رد") : "بی پاسخ");
                    lblDailyApprovalDate.Text = u.ApprovalDate.HasValue ? ShDate.DateToStr(u.ApprovalDate.Value) : "";
                    // The default manager name is ManagerName. It is replaced below by
                    // ApprovalManager once a manager has signed, that is when
                    // ApprovalByManagerEmpNo is above 0.
                    lblDailyManagerFullName.Text = UtilitiesTools.SetFarsi(u.ManagerName);

                    lblDailySubmitDate.Text = u.SubmittedDate.HasValue ? ShDate.DateToStr(u.SubmittedDate.Value) : "---";
                    // Signature images load from ReadSignature.aspx by employee number. That page
                    // serves the numbers stored in PrintSignatures above.
                    ImgDailyEmpSignature.ImageUrl = string.Format("UC/ReadSignature.aspx?EmpNo={0}", u.EmpNo);

                    if (parllelApproveRow != null)
                    {
                        divParalelDaily.Visible = true;
                        lblDailyParalelFullName.Text = parllelApproveRow.FullName;
                        // Without ChangeDate the date label is left untouched, so it keeps its
                        // markup default.
                        if (parllelApproveRow.ChangeDate.HasValue)
                        {
                            lblDailyParalelDate.Text = ShDate.DateToStr(parllelApproveRow.ChangeDate.Value);
                        }
                        lblDailyParalelIsApprove.Text = parllelApproveRow.IsApprove ? "تایید شده" : "رد شده";
                        lblDailyParalelSignature.ImageUrl = string.Format("UC/ReadSignature.aspx?EmpNo={0}", parllelApproveRow.EmpNo);
                    }
                    else
                    {
                        divParalelDaily.Visible = false;
                    }

                    if (u.ApprovalByManagerEmpNo > 0)
                    {
                        ImgDailyManagerSignature.ImageUrl = string.Format("UC/ReadSignature.aspx?EmpNo={0}", u.ApprovalByManagerEmpNo);
                        lblDailyManagerFullName.Text = UtilitiesTools.SetFarsi(u.ApprovalManager);
                    }

                    lblDailyRequestId.Text = RequestId.ToString();


                    // The name and client id must match the layout made visible in this branch,
                    // because btnPrint_Click prints the container picked by this name.
                    PrintContanerName = "tblprintDaily";
                    PrintContanerNameClient = DivPrintDaily.ClientID;
                    imgLogoDaily.ImageUrl = "~/images/CompanyLogo.jpeg";

                    // Setting rows are added after the labels are filled, so they follow the fixed
                    // content inside the daily container.
                    CreateRowsBySetting(printSettingTable, DivPrintDaily);
                }
                else
                {
                    DivPrintDaily.Visible = false;
                    DivPrintOther.Visible = false;
                    DivPrintTime.Visible = true;

                    lblTimeTitle.Text = UtilitiesTools.SetFarsi(u.Title);
                    // Operation 4 appends a suffix to the title the line above already set.
                    if (u.OperationsId == 4)
                    {
                        lblTimeTitle.Text += "(بدون بازگشت)";
                    }
                    lblTimeCompnay.Text = UtilitiesTools.SetFarsi(m.Company);
                    lblTimeSection.Text = UtilitiesTools.SetFarsi(u.Section);
                    lblTimeRequestId.Text = RequestId.ToString();
                    lblTimeStartDate.Text = ShDate.DateToStr(u.StartDate);
                    // Duration, StartHour and EndHour are all passed as strings to
                    // ConvertToTimeFormat. The day layout shows Duration as a count of days
                    // instead.
                    lblTimeDuration.Text = UtilitiesTools.ConvertToTimeFormat(u.Duration);
                    lblTimeStart.Text = UtilitiesTools.ConvertToTimeFormat(u.StartHour.ToString());
                    lblTimeEnd.Text = UtilitiesTools.ConvertToTimeFormat(u.EndHour.ToString());
                    lblTimeDescription.Text = UtilitiesTools.SetFarsi(u.Description);


                    lblTimeSubmitDate.Text = u.SubmittedDate.HasValue ? ShDate.DateToStr(u.SubmittedDate.Value) : "---";
                    lblTimeEmpFullName.Text = UtilitiesTools.SetFarsi(u.FullName);
                    imgTimeSignatureEmp.ImageUrl = string.Format("UC/ReadSignature.aspx?EmpNo={0}", u.EmpNo);

                    lblTimeApprovalTitle.Text = UtilitiesTools.SetFarsi(u.IsFinalApproved.HasValue ? (u.IsFinalApproved.Value ? "تاييد" : "رد") : "بی پاسخ");
                    lblTimeApprovalDate.Text = u.ApprovalDate.HasValue ?ShDate.DateToStr(u.ApprovalDate.Value):"";
                    lblTimeManagerFullName.Text = UtilitiesTools.SetFarsi(u.ManagerName);

                    if (u.ApprovalByManagerEmpNo > 0)
                    {
                        imgTimeSignatureManager.ImageUrl = string.Format("UC/ReadSignature.aspx?EmpNo={0}", u.ApprovalByManagerEmpNo);
                        lblTimeManagerFullName.Text = UtilitiesTools.SetFarsi(u.ApprovalManager);
                    }

                    imgLogoTime.ImageUrl = "~/images/CompanyLogo.jpeg";
                    PrintContanerName = "tblprintTime";
                    PrintContanerNameClient = DivPrintTime.ClientID;

                    if (parllelApproveRow != null)
                    {
                        divParalelTime.Visible = true;
                        lblTimeParalelFullName.Text = parllelApproveRow.FullName;
                        if (parllelApproveRow.ChangeDate.HasValue)
                        {
                            lblTimeParalelDate.Text = ShDate.DateToStr(parllelApproveRow.ChangeDate.Value);
                        }
                        lblTimeParalelIsApprove.Text = parllelApproveRow.IsApprove ? "تایید شده" : "رد شده";
                        lblTimeParalelSignature.ImageUrl = string.Format("UC/ReadSignature.aspx?EmpNo={0}", parllelApproveRow.EmpNo);
                    }
                    else
                    {
                        divParalelTime.Visible = false;
                    }

                    // Same step as in the daily branch, with the hourly container as the target.
                    CreateRowsBySetting(printSettingTable, DivPrintTime);

                }
            }
            else
            {
                DivPrintDaily.Visible = false;
                DivPrintTime.Visible = false;
                DivPrintOther.Visible = true;

                // This title is a fallback. The switch below overwrites it for the five card types
                // it knows; any other type keeps u.Title and leaves tdContend as it was.
                lblOtherTitle.Text = UtilitiesTools.SetFarsi(u.Title);

                lblOtherCompnay.Text = UtilitiesTools.SetFarsi(m.Company);
                lblOtherSection.Text = UtilitiesTools.SetFarsi(u.Section);
                lblOtherRequestId.Text = RequestId.ToString();
                lblOtherDescription.Text = UtilitiesTools.SetFarsi(u.Description);

                lblOtherSubmitDate.Text = u.SubmittedDate.HasValue ? ShDate.DateToStr(u.SubmittedDate.Value) : "---";
                lblOtherEmpFullName.Text = UtilitiesTools.SetFarsi(u.FullName);
                imgOtherSignatureEmp.ImageUrl = string.Format("UC/ReadSignature.aspx?EmpNo={0}", u.EmpNo);

                lblOtherApprovalTitle.Text = UtilitiesTools.SetFarsi(u.IsFinalApproved.HasValue ? (u.IsFinalApproved.Value ? "تاييد" : "رد") : "بی پاسخ");
                lblOtherApprovalDate.Text = u.ApprovalDate.HasValue ? ShDate.DateToStr(u.ApprovalDate.Value) : "";
                lblOtherManagerFullName.Text = UtilitiesTools.SetFarsi(u.ManagerName);

                if (u.ApprovalByManagerEmpNo > 0)
                {
                    imgOtherSignatureManager.ImageUrl = string.Format("UC/ReadSignature.aspx?EmpNo={0}", u.ApprovalByManagerEmpNo);
                    lblOtherManagerFullName.Text = UtilitiesTools.SetFarsi(u.ApprovalManager);
                }

                imgLogoOther.ImageUrl = "~/images/CompanyLogo.jpeg";

                PrintContanerName = "tblprintOther";
                PrintContanerNameClient = DivPrintOther.ClientID;

                // Each case fills tdContend with its own wording built from StartDate, and from
                // the hours, duration or EndDate where that card uses them. The dates sit in a
                // left-to-right span so they read correctly inside right-to-left text.
                switch ((WFCardNoEnum)u.Type)
                {
                    case WFCardNoEnum.InOutFamous:
                        lblOtherTitle.Text = "ورود و خروج فراموش شده";
                        tdContend.InnerHtml = string.Format("در تاریخ <span dir='ltr'><b>{0}</b></span> در ساعت <b>{1}</b>", ShDate.DateToStr(u.StartDate),UtilitiesTools.ConvertToTimeFormat(u.StartHour.ToString()));
                        break;
                    case WFCardNoEnum.InOutEdit:
                        lblOtherTitle.Text = "اصلاح ورود و خروج";
                        tdContend.InnerHtml = string.Format("در تاریخ <span dir='ltr'><b>{0}</b></span> ساعت قدیم : <b>{1}</b> ساعت جدید : <b>{2}</b>", 
                            ShDate.DateToStr(u.StartDate),UtilitiesTools.ConvertToTimeFormat(u.StartHour.ToString()),UtilitiesTools.ConvertToTimeFormat(u.EndHour.ToString()));
                        break;
                    case WFCardNoEnum.ShiftChange:
                        lblOtherTitle.Text = "جابجایی در شیفت";
                        // Duration is compared as a string. Exactly "0" selects the open-ended
                        // wording, and this break leaves the switch before the timed wording below
                        // is written.
                        if (u.Duration == "0")
                        {
                            tdContend.InnerHtml = string.Format("در تاریخ <span dir='ltr'><b>{0}</b></span> تا اطلاع ثانوی", ShDate.DateToStr(u.StartDate));
                            break;
                        }
                        tdContend.InnerHtml = string.Format("در تاریخ <span dir='ltr'><b>{0}</b></span> به مدت <b>{1}</b> ساعت ", ShDate.DateToStr(u.StartDate),UtilitiesTools.ConvertToTimeFormat(u.Duration));
                        break;
                    case WFCardNoEnum.Overtime:
                        lblOtherTitle.Text = "اضافه کاری";
                        // A missing EndDate prints as an empty string instead of throwing.
                        tdContend.InnerHtml = string.Format("از تاریخ <span dir='ltr'><b>{0}</b></span> تا تاریخ <b>{1}</b> بمدت <b>{2}</b> ساعت", ShDate.DateToStr(u.StartDate), u.EndDate.HasValue ? ShDate.DateToStr(u.EndDate.Value) : "",UtilitiesTools.ConvertToTimeFormat(u.Duration));
                        break;
                    case WFCardNoEnum.LeaveDecreaseOrLeaveIncrease:
                        lblOtherTitle.Text = "کاهش یا افزایش مرخصی";
                        // StartHour is converted to a boolean here and used as a flag. True
                        // selects the first wording, false the second.
                        tdContend.InnerHtml = string.Format("در تاریخ <span dir='ltr'><b>{0}</b></span> از <b>{1}</b> بمدت <b>{2}</b> ساعت", ShDate.DateToStr(u.StartDate)
                            , Convert.ToBoolean(u.StartHour) ? "کاهش مرخصی" : "افزایش مرخصی",UtilitiesTools.ConvertToTimeFormat(u.Duration));
                        break;
                }

                if (parllelApproveRow != null)
                {
                    divParalelOther.Visible = true;
                    lblOtherParalelFullName.Text = parllelApproveRow.FullName;
                    if (parllelApproveRow.ChangeDate.HasValue)
                    {
                        lblOtherParalelDate.Text = ShDate.DateToStr(parllelApproveRow.ChangeDate.Value);
                    }
                    lblOtherParalelIsApprove.Text = parllelApproveRow.IsApprove ? "تایید شده" : "رد شده";
                    lblOtherParalelSignature.ImageUrl = string.Format("UC/ReadSignature.aspx?EmpNo={0}", parllelApproveRow.EmpNo);
                }
                else
                {
                    divParalelOther.Visible = false;
                }
                CreateRowsBySetting(printSettingTable, DivPrintOther);
            }
        }

        /// <summary>
        /// Appends one bold block per print setting row to the given container, with HeaderName and
        /// Context separated by a line break. Rows keep the table's order. A null or empty table
        /// adds nothing.
        /// </summary>
        private void CreateRowsBySetting(DataTable dtPrintSetting, HtmlGenericControl tblprintDaily)
        {
            if (dtPrintSetting == null || dtPrintSetting.Rows.Count == 0)
                return;

            foreach (DataRow dr in dtPrintSetting.Rows)
            {
                // The parameterless HtmlGenericControl renders as a span. The two columns are
                // concatenated into InnerHtml as raw markup.
                var tr = new HtmlGenericControl
                {
                    InnerHtml = dr["HeaderName"] + "<br/>" + 
                    dr["Context"]
                };

                tr.Attributes.Add("style", "font-size: 15px; font-weight: bold; padding: 5px;");

                // Controls added at run time are not recreated on postback. This is why
                // btnPrint_Click calls SetView again before printing.
                tblprintDaily.Controls.Add(tr);
            }
        }
        /// <summary>
        /// Shows or hides all three duty rows together. SetView calls it with false first and with
        /// true only for daily operation 3.
        /// </summary>
        private void SetDailyDutyTr(bool isVisible)
        {
            trDailyDuty1.Visible = isVisible;
            trDailyDuty2.Visible = isVisible;
            trDailyDuty3.Visible = isVisible;
        }

        protected void btnPrint_Click(object sender, ImageClickEventArgs e)
        {
            // Rebuilds labels and setting rows for this postback, which also sets
            // PrintContanerName to the layout being shown.
            SetView();
            // A name that matches no case prints nothing.
            switch (PrintContanerName)
            {
                case "tblprintOther":
                    CustomDelegateClass.PrintWebControl(DivPrintOther);
                    break;
                case "pnlC":
                    CustomDelegateClass.PrintWebControl(form1.Controls[0]);
                    break;
                case "tblprintTime":
                    CustomDelegateClass.PrintWebControl(DivPrintTime);
                    break;
                case "tblprintDaily":
                    CustomDelegateClass.PrintWebControl(DivPrintDaily);
                    break;
            }
        }
        public bool IsHaveAttachment(int requestId)
        {
            IEnumerable<string> lstfile = Directory.GetFiles(Server.MapPath("~/Attachment")).Where(c => Path.GetFileName(c).StartsWith(requestId + "@", StringComparison.Ordinal));
            return lstfile.Any();
        }
    }
}
