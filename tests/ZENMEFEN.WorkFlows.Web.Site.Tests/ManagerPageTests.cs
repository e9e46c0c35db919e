/*
 * Checks the manager-side pages against the database. Most requests are inserted directly through
 * the WorkFlowsDatabase.Instance DAL, then pages are driven through SiteClient as 1002, 1001, 1007
 * or 1009. Results are read back through the DAL or SiteDb. The constructor points the DAL
 * singleton at the fixture's database and installs an HttpContext with an empty in-process session
 * for the DAL's session reads. Open clicks a request's row in the inbox, Decide clicks a decision
 * button and confirms it, and Confirm reads the decision view's message label.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using Xunit;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Site.Tests
{
    /// <summary>
    /// The manager's pages: 1002 (section 2: 1004, 1005; section 1 of 1001 above) decides requests in his inbox
    /// (RequestsList + ShowRequestForDecision), appoints a substitute and delegates an action; the expert 1001
    /// approves in parallel; the warden 1009 lists requests; Print.aspx shows an approved one.
    /// </summary>
    [Collection("site")]
    public class ManagerPageTests
    {
        /// <summary>
        /// Name prefix of the inbox user control. Each request's decision control sits under it as
        /// ucShowRequestForDecision plus the id.
        /// </summary>
        private const string Inbox = "ctl00$ContentPlaceHolder1$RequestsList1$";
        private readonly SiteFixture _site;

        public ManagerPageTests(SiteFixture site)
        {
            _site = site;
            // The singleton's connection string is reset on every test construction. The port
            // comes from ZENMEFEN_TDSPORT or defaults to 1433, and pooling is off.
            WorkFlowsDatabase.Instance.ConnectionString = "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("ZENMEFEN_TDSPORT") ?? "1433")
                + ";Initial Catalog=" + site.DatabaseName + ";User ID=sa;Password=sa;Pooling=false";
            // the DAL reads Condition.ExperesionSection from the session: an empty one for the calls made here
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            // The session container has an empty item collection, a 20-minute timeout, cookie
            // mode, in-process mode and is not read-only. It is attached to HttpContext.Current.
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("m4", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        }

        [Fact]
        public void ManagerSeesAPendingRequestInHisInbox()
        {
            // The request is inserted through the DAL, so the page only has to list it.
            int id = FileHourlyLeave(1005, 31, "m4 inbox");

            // Same inbox listing with RS=0 that Open uses.
            var c = new SiteClient(_site.BaseUrl, "1002").Get("Employee/RequestsList.aspx?RS=0");

            // Each inbox row's view button is titled with its request id, so this checks the row
            // is there.
            Assert.Contains("title=\"مشاهده درخواست: " + id + "\"", c.Html);
            Assert.Contains("m4 inbox", c.Html);
        }

        [Fact]
        public void ExpertApprovesThenManagerAcceptsAndTheLeaveIsRecorded()
        {
            // the seed delegates section 2's daily leave to 1007: lifted while filing, so the request reaches 1002
            WorkFlowsDatabase.Instance.Conferment.Delete(1002, 1007, 2, 1);
            int id;
            try
            {
                int sec = 0;
                double cur = 0;
                // Card 57 with duration "2" covering today+33 to today+34. The same two days are
                // checked on the recorded leave below.
                id = WorkFlowsDatabase.Instance.Requests.Insert(ref sec, ref cur, 1005, 57, ActionEnum.DailyLeave, DateTime.Today.AddDays(33), 1005, 5,
                    "2", DateTime.Today.AddDays(34), "m4 accept");
            }
            finally
            {
                WorkFlowsDatabase.Instance.Conferment.Delete(1002, 1007, 2, 1);
            }
            // row is the ctl index of the grid row whose review button is titled with the id. It
            // is empty if the request is not listed.
            var expert = new SiteClient(_site.BaseUrl, "1001").Get("Employee/ParallelApproveList.aspx");
            string row = Regex.Match(expert.Html, "GrdList\\$(ctl\\d+)\\$BtnOk\"[^>]*title=\"بررسی " + id + "\"").Groups[1].Value;
            // The row's checkbox is ticked and the group-accept image button clicked in one post,
            // so the approval goes through the group path.
            expert.PostBack(null, ImageClick("ctl00$ContentPlaceHolder1$ParallelApproveList1$BtnAcceptGrp",
                "ctl00$ContentPlaceHolder1$ParallelApproveList1$GrdList$" + row + "$chbSelect", "on"));
            // A parallel approval record for this id and 1001 shows the expert's approval is
            // stored before the manager decides.
            Assert.NotNull(WorkFlowsDatabase.Instance.RequestParallelApproval.Get(id, 1001));

            var c = Decide(id, "BtnAccept");

            Assert.Equal("درخواست مرخصی روزانه با موفقیت تایید شد.", Confirm(c, id).Trim());
            // IsFinalApproved is compared with true because it can also be false after a rejection
            // or null while undecided, as later tests check.
            Assert.Equal(true, WorkFlowsDatabase.Instance.Requests.GetDataById(id).IsFinalApproved);
            // The leave records of 1005 are read for the same two days as OLE automation dates,
            // the same form S_DATE and E_DATE are compared in.
            DataTable leave = WorkFlowsDatabase.Instance.MorMam.MamGetDataByEmpNo(DateTime.Today.AddDays(33).ToOADate(), DateTime.Today.AddDays(34).ToOADate(), 1005);
            // BABAT holds the description. Single fails if the accept wrote no leave row or more
            // than one.
            DataRow recorded = leave.Rows.Cast<DataRow>().Single(r => r["BABAT"].ToString() == "m4 accept");
            // the expert approved without settling a range: the leave keeps the requested days
            Assert.Equal(DateTime.Today.AddDays(33).ToOADate(), Convert.ToDouble(recorded["S_DATE"]));
            Assert.Equal(DateTime.Today.AddDays(34).ToOADate(), Convert.ToDouble(recorded["E_DATE"]));
        }

        [Fact]
        public void DelegateDecidesADelegatedLeaveWithinHisPermit()
        {
            int sec = 0;
            double cur = 0;
            // the seed delegates section 2's daily leave to manager 1007 with a permit of 3 days
            int over = WorkFlowsDatabase.Instance.Requests.Insert(ref sec, ref cur, 1005, 57, ActionEnum.DailyLeave, DateTime.Today.AddDays(44), 1005, 5,
                "4", DateTime.Today.AddDays(47), "m26 over permit");
            // Duration "4" (today+44 to +47) is over the 3-day permit and "1" is within it. Both
            // route to 1007 through the delegation, checked here for the within one.
            int within = WorkFlowsDatabase.Instance.Requests.Insert(ref sec, ref cur, 1005, 57, ActionEnum.DailyLeave, DateTime.Today.AddDays(49), 1005, 5,
                "1", DateTime.Today.AddDays(49), "m26 within permit");
            Assert.Equal(1007.0, WorkFlowsDatabase.Instance.Requests.GetDataById(within).CurEmpNo);

            // card 57 still waits for the expert 1001 of section 2 after the manager's approval
            Assert.StartsWith("درخواست مرخصی روزانه با موفقیت تایید شد.", Confirm(Decide(within, "BtnAccept", "1007"), within));
            // Over the permit, the delegate gets a refusal text, and the request stays undecided
            // (null below).
            Assert.Contains("شما مجاز به تایید", Confirm(Decide(over, "BtnAccept", "1007"), over));

            Assert.Equal(true, WorkFlowsDatabase.Instance.Requests.GetDataById(within).IsFinalApproved);
            // ApprovalByManagerEmp_No records the delegate who accepted, not the section manager.
            Assert.Equal("1007", SiteDb.Scalar(_site, "SELECT ApprovalByManagerEmp_No FROM Requests WHERE RequestsId = @p0", within).ToString());
            Assert.Null(WorkFlowsDatabase.Instance.Requests.GetDataById(over).IsFinalApproved);
        }

        [Fact]
        public void ManagerRejectsARequest()
        {
            int id = FileHourlyLeave(1005, 35, "m4 reject");

            // Decide confirms the reject. Its final label is the generic success text, and
            // IsFinalApproved becomes false.
            var c = Decide(id, "BtnReject");

            Assert.Equal("با موفقیت انجام شد", Confirm(c, id));
            Assert.Equal(false, WorkFlowsDatabase.Instance.Requests.GetDataById(id).IsFinalApproved);
        }

        [Fact]
        public void ExpertRejectsFromTheOpenedRequestAndFindsItUnderRejected()
        {
            int sec = 0;
            double cur = 0;
            int id;
            // lifted while filing, as above, so the request reaches 1002 and the expert's list
            WorkFlowsDatabase.Instance.Conferment.Delete(1002, 1007, 2, 1);
            try
            {
                // Card 57 again, today+41 to +42, so that the request needs the expert's parallel
                // review.
                id = WorkFlowsDatabase.Instance.Requests.Insert(ref sec, ref cur, 1005, 57, ActionEnum.DailyLeave, DateTime.Today.AddDays(41), 1005, 5,
                    "2", DateTime.Today.AddDays(42), "m16 parallel reject");
            }
            finally
            {
                WorkFlowsDatabase.Instance.Conferment.Delete(1002, 1007, 2, 1);
            }
            const string list = "ctl00$ContentPlaceHolder1$ParallelApproveList1$";
            var expert = new SiteClient(_site.BaseUrl, "1001").Get("Employee/ParallelApproveList.aspx");
            // Finds the row index of the request in the expert's list by its review button title.
            string row = Regex.Match(expert.Html, "GrdList\\$(ctl\\d+)\\$BtnOk\"[^>]*title=\"بررسی " + id + "\"").Groups[1].Value;
            // the list finds the clicked button by the event target, as the browser's partial postback names it
            expert.PostBack(null, AdminPageTests.Event(list + "GrdList$" + row + "$BtnOk", ""));
            // The opened decision control sits under a uc plus number prefix. That prefix is read
            // from the BtnReject name so the number doesn't have to be known.
            string uc = Regex.Match(expert.Html, "name=\"(" + Regex.Escape(list) + "uc\\d+\\$)BtnReject\"").Groups[1].Value;
            // Reject shows a confirmation, and btn_okMSG answers it. Both are sent as event
            // targets of partial postbacks.
            expert.PostBack(null, AdminPageTests.Event(uc + "BtnReject", ""));
            expert.PostBack(null, AdminPageTests.Event(uc + "btn_okMSG", ""));

            // Fresh clients reload the list with RSP=2 and without it. The request must appear
            // only under RSP=2.
            Assert.Contains("title=\"بررسی " + id + "\"", new SiteClient(_site.BaseUrl, "1001").Get("Employee/ParallelApproveList.aspx?RSP=2").Html);
            Assert.DoesNotContain("title=\"بررسی " + id + "\"", new SiteClient(_site.BaseUrl, "1001").Get("Employee/ParallelApproveList.aspx").Html);
        }

        [Fact]
        public void ManagerApprovesAPunchTypeCorrectionAndThePunchTakesItsCard()
        {
            // A day with punches for 1005. The latest TIME_ on it is the punch to correct.
            DateTime day = SiteDb.LastPunchDay(_site, 1005);
            int punch = Convert.ToInt32(SiteDb.Scalar(_site, "SELECT MAX(TIME_) FROM DataFile WHERE EMP_NO = 1005 AND DATE_ = @p0", day.ToOADate()));
            int sec = 0;
            double cur = 0;
            // Card 5 on that day, with the punch time passed as both of the last two arguments.
            int id = WorkFlowsDatabase.Instance.Requests.Insert(ref sec, ref cur, 1005, 5, ActionEnum.InOutTypeCorrectionRequest, day, 1005, 2,
                "0", null, "m16 type correction", punch, punch);

            // The integer time is formatted with "00:00", so 930 becomes 09:30. It must be the
            // value of the EditOldTime field of this request's decision control.
            Assert.Matches("<input[^>]*value=\"" + punch.ToString("00:00") + "\"[^>]*name=\"[^\"]*InOutTypeCorrectionRequest" + id + "\\$EditOldTime\"", Open(id).Html);
            // a type correction needs the manager's punch-correction limit (action 4), which the seed leaves unset
            SiteDb.Execute(_site, "INSERT INTO LimitedManager (Manager_EmpNO, Sec_No, ActionID, LimitDuration, LimitDurationPerMonth) VALUES (1002, 2, 4, 1, 1)");
            try
            {
                Decide(id, "BtnAccept");
            }
            finally
            {
                // Removes the limit row added for the accept, even if the decision threw.
                SiteDb.Execute(_site, "DELETE FROM LimitedManager WHERE Manager_EmpNO = 1002 AND ActionID = 4");
            }

            Assert.Equal(true, WorkFlowsDatabase.Instance.Requests.GetDataById(id).IsFinalApproved);
            // STATUS 5 on that punch shows the punch now carries the request's card number.
            Assert.Equal("5", Convert.ToString(SiteDb.Scalar(_site, "SELECT STATUS FROM DataFile WHERE EMP_NO = 1005 AND DATE_ = @p0 AND TIME_ = @p1", day.ToOADate(), punch)));
        }

        [Fact]
        public void ManagerMovesARequestUpTo1001()
        {
            int id = FileHourlyLeave(1005, 36, "m4 move up");

            var c = Decide(id, "BtnMoveUp");

            Assert.Equal("با موفقیت انجام شد", Confirm(c, id));
            // Moving up hands the request to 1001. It must then appear in 1001's own inbox.
            Assert.Equal(1001.0, WorkFlowsDatabase.Instance.Requests.GetDataById(id).CurEmpNo);
            Assert.Contains("title=\"مشاهده درخواست: " + id + "\"", new SiteClient(_site.BaseUrl, "1001").Get("Employee/RequestsList.aspx?RS=0").Html);
        }

        [Fact]
        public void ManagerRecordsHisReviewOfARequest()
        {
            int id = FileHourlyLeave(1005, 37, "m4 review");
            var c = Open(id);
            // Decision controls are named per request id, so the review fields are built from the
            // same prefix that Decide uses.
            string uc = Inbox + "ucShowRequestForDecision" + id + "$";
            c.PostBack(null, ImageClick(uc + "BtnReview"));

            // The review is saved with its text and the RbAccept option, which is checked below as
            // ReviewStatus "1".
            c.PostBack(uc + "btnSaveReview", new Dictionary<string, string> { { uc + "EditDesc", "m4 opinion" }, { uc + "Opinion", "RbAccept" } });

            Assert.Equal("با موفقیت انجام شد", Confirm(c, id));
            // Single requires exactly one manager review for the request.
            DataRow review = WorkFlowsDatabase.Instance.Reviews.GetManagerReviewsByRequestId(id, false).Rows.Cast<DataRow>().Single();
            Assert.Equal("1002", review["ReviewedByEmployeeID"].ToString());
            Assert.Equal("m4 opinion", review["Description"].ToString());
            Assert.Equal("1", review["ReviewStatus"].ToString());
        }

        [Fact]
        public void ManagerAppointsASubstitute()
        {
            const string uc = "ctl00$ContentPlaceHolder1$UC_Substitute1$";
            var c = new SiteClient(_site.BaseUrl, "1002").Get("Employee/Substitute.aspx");
            try
            {
                // Substitute 1005 is active from today until today+7, with the dates in Shamsi
                // form.
                c.PostBack(uc + "BtnOk", new Dictionary<string, string>
                {
                    { uc + "Edit_SEmp_No", "1005" }, { uc + "chbAvtive", "on" },
                    { uc + "Edit_S_FDate$AnotherDate2", Tools.ShDate.CurrentDateStr() }, { uc + "Edit_S_TDate$AnotherDate2", Tools.ShDate.DateToStr(DateTime.Today.AddDays(7)) }
                });

                Assert.Equal("با موفقیت ثبت شد", c.TextOf("ctl00_ContentPlaceHolder1_UC_Substitute1_lblConfirm"));
                // The section managed by 1002 now names 1005 as its substitute in SEmp_No.
                Assert.Equal("1005", WorkFlowsDatabase.Instance.Sections.GetSectionByManager(1002).Rows[0]["SEmp_No"].ToString());
            }
            finally
            {
                // Deactivates the substitute and clears SEmp, so later tests run without a
                // substitute for 1002.
                WorkFlowsDatabase.Instance.Substitute.UpdateIsActive(1002.0, false);
                WorkFlowsDatabase.Instance.Employee.SetSEmp(1002, 0, "", "");
            }
        }

        [Fact]
        public void ManagerDelegatesHourlyLeaveOfHisSection()
        {
            const string p = "ctl00$ContentPlaceHolder1$";
            var c = new SiteClient(_site.BaseUrl, "1002").Get("Employee/Conferment.aspx");
            // BtnAddRequest opens the form. Action 3 is then chosen by its own autopostback before
            // the form is sent.
            c.PostBack(p + "BtnAddRequest");
            c.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", p + "EditActions" }, { p + "EditActions", "3" } });
            try
            {
                c.PostBack(p + "BtnOk", new Dictionary<string, string>
                {
                    { p + "Edit_Emp_No", "1007" }, { p + "Edit_PermitValue", "01:00" },
                    { p + "Edit_FDate$AnotherDate2", Tools.ShDate.CurrentDateStr() }, { p + "Edit_TDate$AnotherDate2", Tools.ShDate.DateToStr(DateTime.Today.AddDays(7)) }
                });

                // An empty lblErr means the delegation was not refused.
                Assert.Equal("", c.TextOf("ctl00_ContentPlaceHolder1_lblErr"));
                DataRow row = WorkFlowsDatabase.Instance.Conferment.GetExist(1002, 3, 2);
                Assert.Equal("1007", row["EMP_NO"].ToString());
                // The permit "01:00" is stored as 100, the hours and minutes without the colon.
                // The same hhmm form appears in the request durations.
                Assert.Equal("100", row["PermitValue"].ToString());
            }
            finally
            {
                // Deletes the delegation by manager, delegate, section and action.
                WorkFlowsDatabase.Instance.Conferment.Delete(1002, 1007, 2, 3);
            }
        }

        [Fact]
        public void ARevokedDelegationIsRestoredByItsButtonNotAddedAgain()
        {
            const string p = "ctl00$ContentPlaceHolder1$";
            // An action-3 delegation to 1003 for the same week is already stored with IsDelete set
            // to 1.
            SiteDb.Execute(_site, "INSERT INTO Conferment (EmpManager, EMP_NO, SEC_NO, ActionID, PermitValue, StartDate, EndDate, IsDelete) "
                + "VALUES (1002, 1003, 2, 3, 100, @p0, @p1, 1)", DateTime.Today, DateTime.Today.AddDays(7));
            try
            {
                var c = new SiteClient(_site.BaseUrl, "1002").Get("Employee/Conferment.aspx");
                c.PostBack(p + "BtnAddRequest");
                c.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", p + "EditActions" }, { p + "EditActions", "3" } });
                c.PostBack(p + "BtnOk", new Dictionary<string, string>
                {
                    { p + "Edit_Emp_No", "1003" }, { p + "Edit_PermitValue", "01:00" },
                    { p + "Edit_FDate$AnotherDate2", Tools.ShDate.CurrentDateStr() }, { p + "Edit_TDate$AnotherDate2", Tools.ShDate.DateToStr(DateTime.Today.AddDays(7)) }
                });
                // Adding it again is refused with the page's save-failure text, and no second row
                // is written.
                Assert.Equal("عملیات انجام نشد.مشکل در ثبت اطلاعات", c.TextOf("ctl00_ContentPlaceHolder1_lblErr"));

                // Clicks the first BtnIsDelete with that button text after the 1003 cell.
                // Singleline lets .*? cross line breaks between the cell and the button.
                c.PostBack(Regex.Match(c.Html, "<td>1003</td>.*?name=\"([^\"]*BtnIsDelete)\" value=\"فعال شود\"", RegexOptions.Singleline).Groups[1].Value);
                Assert.Equal("1003", WorkFlowsDatabase.Instance.Conferment.GetExist(1002, 3, 2)["EMP_NO"].ToString());
                // A count of 1 proves the restore reused the revoked row.
                Assert.Equal(1, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM Conferment WHERE EmpManager = 1002 AND EMP_NO = 1003")));
            }
            finally
            {
                SiteDb.Execute(_site, "DELETE FROM Conferment WHERE EmpManager = 1002 AND EMP_NO = 1003");
            }
        }

        [Fact]
        public void DelegationRefusalsKeepTheirMessage()
        {
            const string p = "ctl00$ContentPlaceHolder1$";
            var c = new SiteClient(_site.BaseUrl, "1002").Get("Employee/Conferment.aspx");
            c.PostBack(p + "BtnAddRequest");
            var fields = new Dictionary<string, string>
            {
                { p + "Edit_Emp_No", "1007" }, { p + "Edit_PermitValue", "" },
                { p + "Edit_FDate$AnotherDate2", Tools.ShDate.CurrentDateStr() }, { p + "Edit_TDate$AnotherDate2", Tools.ShDate.DateToStr(DateTime.Today.AddDays(7)) }
            };

            // the seed delegates section 2's daily leave (action 1) to 1007 already
            c.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", p + "EditActions" }, { p + "EditActions", "1" } });
            // Action 1 with permit "001". The refusal must end by naming 1007, who already holds
            // the delegation.
            fields[p + "Edit_PermitValue"] = "001";
            c.PostBack(p + "BtnOk", fields);
            Assert.EndsWith("قبلا به شماره پرسنلی 1007 تفویض شده است", c.TextOf("ctl00_ContentPlaceHolder1_lblErr"));

            c.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", p + "EditActions" }, { p + "EditActions", "3" } });
            // For action 3, an empty permit is refused with the value-required text. GetExist
            // returning null shows nothing was stored.
            fields[p + "Edit_PermitValue"] = "";
            c.PostBack(p + "BtnOk", fields);
            Assert.Equal("مقدار را مشخص کنید", c.TextOf("ctl00_ContentPlaceHolder1_lblErr"));
            Assert.Null(WorkFlowsDatabase.Instance.Conferment.GetExist(1002, 3, 2));
        }

        [Fact]
        public void WardenListsTodaysRequestsOfHisSections()
        {
            // Zero days ahead files today's request for 1004, which the warden's default list must
            // show.
            int id = FileHourlyLeave(1004, 0, "m4 warden");

            var c = new SiteClient(_site.BaseUrl, "1009").Get("Employee/WardenControl.aspx");

            Assert.Contains("title=\"انتخاب درخواست " + id + "\"", c.Html);

            // a card picked under another operation no longer filters once the operation changes
            PickCardThenOperation(c, "ctl00$ContentPlaceHolder1$UC_Control1$");
            // The same request still lists after a card was picked under mission and the operation
            // then changed to leave.
            Assert.Contains("title=\"انتخاب درخواست " + id + "\"", c.Html);
        }

        [Fact]
        public void WardenWithNoFilterLeftSeesTheRecentRequestsOfHisSections()
        {
            const string uc = "ctl00$ContentPlaceHolder1$UC_Control1$";
            var c = new SiteClient(_site.BaseUrl, "1009").Get("Employee/WardenControl.aspx");

            // dates older than his WardenDayCount (30) add no condition: only his sections, cards and window apply
            var search = ImageClick(uc + "BtnSearch", uc + "EditFromDate$AnotherDate2", "1404/01/01");
            // Both posted dates are older than his window, so they add no date condition, and
            // seeded request 5 still lists.
            search.Add(uc + "EditToDate$AnotherDate2", "1404/01/02");
            c.PostBack(null, search);

            Assert.Contains("title=\"انتخاب درخواست 5\"", c.Html);
        }

        [Fact]
        public void ManagerOfALeafSectionSeesTheDayPunchesOfHisStaff()
        {
            var c = new SiteClient(_site.BaseUrl, "1002").Get("Employee/ShowDateFilePerEmp.aspx");
            // The posted day is the last day with punches for 1004.
            c.PostBack("ctl00$ContentPlaceHolder1$BtnShow", new Dictionary<string, string>
            {
                { "ctl00$ContentPlaceHolder1$Edit_Date$AnotherDate2", Tools.ShDate.DateToStr(SiteDb.LastPunchDay(_site, 1004)) }
            });

            Assert.EndsWith("/Employee/ShowDateFilePerEmp.aspx", c.Url.AbsolutePath);
            // Each staff row appears as an employee number cell followed by a fixed-width name
            // cell.
            Assert.Contains(">1004</td><td style=\"width:150px;\">علی احمدی</td>", c.Html);
            Assert.Contains(">1005</td><td style=\"width:150px;\">زهرا حسینی</td>", c.Html);
        }

        [Fact]
        public void DifferenceReportShowsTheApprovedAndTheRequestedDuration()
        {
            int id = FileHourlyLeave(1005, 38, "m4 difference");
            // two hours asked for, one approved
            SiteDb.Execute(_site, "UPDATE Requests SET IsFinalApproved = 1, ApprovalByManagerEmp_No = 1002, Duration = '200', Requested_Time = '100' WHERE RequestsID = @p0", id);

            var c = new SiteClient(_site.BaseUrl, "1002").Get("Employee/DifrenceRequest.aspx");

            Assert.EndsWith("/Employee/DifrenceRequest.aspx", c.Url.AbsolutePath);
            // Whitespace is stripped before matching, so the description loses its space.
            // Requested_Time 100 shows as 01:00, before Duration 200 as 02:00.
            Assert.Matches("<td>" + id + "</td>.*?<td>01:00</td><td>02:00</td><td>m4difference</td>", Regex.Replace(c.Html, "\\s+", ""));

            // a search between two days keeps the requests that start between them
            var search = ImageClick("ctl00$ContentPlaceHolder1$BtnSearchEmp", "ctl00$ContentPlaceHolder1$EditFromDate$AnotherDate2", Tools.ShDate.DateToStr(DateTime.Today.AddDays(37)));
            // The range today+37 to today+38 contains the request's start at today+38.
            search.Add("ctl00$ContentPlaceHolder1$EditToDate$AnotherDate2", Tools.ShDate.DateToStr(DateTime.Today.AddDays(38)));
            c.PostBack(null, search);
            Assert.Contains("<td>" + id + "</td>", c.Html);
        }

        [Fact]
        public void PrintViewerListsTheApprovedRequestsOfHisEmployeesOnly()
        {
            // the seed assigns 1004 to print viewer 1001 (Admin/EmployeePrintViewer.aspx)
            var c = new SiteClient(_site.BaseUrl, "1001").Get("Employee/PrintViewer.aspx");

            Assert.EndsWith("/Employee/PrintViewer.aspx", c.Url.AbsolutePath);
            // Trailing quotes stop RID=1 from also matching RID=10 and up. The seeded request 1 is
            // listed and request 2 is not.
            Assert.Contains("Print.aspx?RID=1\"", c.Html);
            Assert.DoesNotContain("Print.aspx?RID=2\"", c.Html);

            PickCardThenOperation(c, "ctl00$ContentPlaceHolder1$");
            // Request 1 still lists after a card was picked under another operation and the
            // operation then changed.
            Assert.Contains("Print.aspx?RID=1\"", c.Html);
        }

        /// <summary>Picks mission (operation 3) and its hourly card 21, then leave (operation 5).</summary>
        private static void PickCardThenOperation(SiteClient c, string p)
        {
            // Each change is its own autopostback. Card 21 is picked while operation 3 is
            // selected, then the operation switches to 5.
            c.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", p + "EditOperation" }, { p + "EditOperation", "3" } });
            c.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", p + "EditCardNo" }, { p + "EditCardNo", "21" } });
            c.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", p + "EditOperation" }, { p + "EditOperation", "5" } });
        }

        [Fact]
        public void PrintShowsAnApprovedDailyLeave()
        {
            // Seeded request 1, viewed by 1002.
            var c = new SiteClient(_site.BaseUrl, "1002").Get("Print.aspx?RID=1");

            Assert.Equal("علی احمدی", c.TextOf("lblDailyFullName"));
            Assert.Equal("مرخصی استحقاقی", c.TextOf("lblDailyDescription"));
            Assert.Equal("تاييد", c.TextOf("lblDailyApprovalTitle"));
            Assert.Equal("ندارد", c.TextOf("lblDailyAttachment"));
            // DivPrintTime must be missing from the page, so TextOf yields null.
            Assert.Null(c.TextOf("DivPrintTime"));
            // The signature image is fetched on the same client, which is logged in as 1002.
            Assert.StartsWith("image/jpeg", c.Get("UC/ReadSignature.aspx?EmpNo=1004").ContentType);

            // a colleague opens neither the request nor the signature
            var other = new SiteClient(_site.BaseUrl, "1005").Get("Print.aspx?RID=1");
            Assert.EndsWith("/NotAccess.aspx", other.Url.AbsolutePath);
            // The signature of 1004 is refused to 1005 by the same NotAccess redirect as the
            // print.
            Assert.EndsWith("/NotAccess.aspx", other.Get("UC/ReadSignature.aspx?EmpNo=1004").Url.AbsolutePath);
        }

        private int FileHourlyLeave(double empNo, int daysAhead, string description)
        {
            int sec = 0;
            double cur = 0;
            // Card 17 hourly leave on a single day, with duration "100" and 900 and 1000 as the
            // last two arguments: one hour in hhmm form.
            int id = WorkFlowsDatabase.Instance.Requests.Insert(ref sec, ref cur, empNo, 17, ActionEnum.TimeLeave, DateTime.Today.AddDays(daysAhead), empNo, 5,
                "100", DateTime.Today.AddDays(daysAhead), description, 900, 1000);
            // A non-positive result is reported with its value in the failure message.
            Assert.True(id > 0, "Requests.Insert: " + id);
            return id;
        }

        /// <summary>The inbox with the request's decision view open.</summary>
        private SiteClient Open(int id, string user = "1002")
        {
            var c = new SiteClient(_site.BaseUrl, user).Get("Employee/RequestsList.aspx?RS=0");
            // row is empty when the request is not in that user's inbox. The next assert stops
            // before posting a malformed name.
            string row = Regex.Match(c.Html, "GrdList\\$(ctl\\d+)\\$BtnOk\"[^>]*title=\"مشاهده درخواست: " + id + "\"").Groups[1].Value;
            Assert.NotEqual("", row);
            // The view button is an image button, so the click posts name.x and name.y.
            return c.PostBack(null, ImageClick(Inbox + "GrdList$" + row + "$BtnOk"));
        }

        /// <summary>Clicks a decision button of the request and confirms it.</summary>
        private SiteClient Decide(int id, string button, string user = "1002")
        {
            string uc = Inbox + "ucShowRequestForDecision" + id + "$";
            var c = Open(id, user);
            // The first click only asks for confirmation, and the label must hold the question.
            // btn_okMSG carries the decision out, and callers read its outcome with Confirm.
            c.PostBack(null, ImageClick(uc + button));
            Assert.Contains("آیا ادامه میدهید؟", Confirm(c, id));
            return c.PostBack(uc + "btn_okMSG");
        }

        private static string Confirm(SiteClient c, int id)
        {
            // The label id uses underscores, the client-id form of the nested control names.
            return c.TextOf("ctl00_ContentPlaceHolder1_RequestsList1_ucShowRequestForDecision" + id + "_lblConfirm");
        }

        /// <summary>An image button posts its click point as name.x / name.y.</summary>
        private static Dictionary<string, string> ImageClick(string name, string field = null, string value = null)
        {
            // An optional extra field goes into the same post, for example a checkbox or a date
            // sent with the click.
            var fields = new Dictionary<string, string> { { name + ".x", "1" }, { name + ".y", "1" } };
            if (field != null)
                fields.Add(field, value);
            return fields;
        }
    }
}
