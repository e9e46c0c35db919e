/*
 * Page tests of the site shell that drive a running site through SiteClient as a user signed in by
 * the test cookie, then check the served HTML for menu links, labels and texts. All tests share
 * one SiteFixture through the "site" collection, so they run against one site and one scratch
 * database. Tests that touch data point WorkFlowsDatabase at that database with UseSiteDatabase.
 * They either restore the rows they add in a finally block or read the result back afterwards.
 * Postbacks reuse the page the same client fetched just before, so each test calls Get first and
 * PostBack after it.
 */
using System.Collections.Generic;
using Xunit;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Site.Tests
{
    /// <summary>The master page, its menu, the home page, NotAccess and ChangeLogin.</summary>
    [Collection("site")]
    public class ShellPageTests
    {
        /// <summary>
        /// Shared fixture that supplies the site's base address and the scratch database name.
        /// </summary>
        private readonly SiteFixture _site;

        public ShellPageTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void EmployeeSeesHisMenuTheQuotationAndOnlyOpenNews()
        {
            // Points the shared data layer at the scratch database before inserting rows, so the
            // grants land where the site reads them.
            UseSiteDatabase();
            // Grants employee 1004 request actions 1 and 3. The menu assertions below are taken
            // with these rows present.
            WorkFlowsDatabase.Instance.EmpRequestActions.Insert(1, 1004);
            WorkFlowsDatabase.Instance.EmpRequestActions.Insert(3, 1004);
            SiteClient client;
            // The rows are deleted in finally, so a failed request leaves no grants that would
            // change the menus other tests see in the same database.
            try
            {
                client = new SiteClient(_site.BaseUrl, "1004").Get("Default.aspx");
            }
            finally
            {
                WorkFlowsDatabase.Instance.EmpRequestActions.Delete(1, 1004);
                WorkFlowsDatabase.Instance.EmpRequestActions.Delete(3, 1004);
            }

            Assert.EndsWith("/Default.aspx", client.Url.AbsolutePath);
            Assert.Contains("1004", client.TextOf("ctl00_lblUserInfo"));
            Assert.Contains("Employee/RequestsArchive.aspx", client.Html);
            Assert.Contains("Employee/DailyRequest.aspx", client.Html);
            Assert.Contains("Employee/TimeLeave.aspx", client.Html);
            Assert.DoesNotContain("Employee/DailyDuty.aspx", client.Html);
            Assert.DoesNotContain("Employee/ShowDateFile.aspx", client.Html);
            Assert.DoesNotContain("Admin/SetPermission.aspx", client.Html);
            Assert.DoesNotContain("Employee/RequestsList.aspx", client.Html);
            // Of the three news texts checked here, only the first may appear on the page.
            Assert.Contains("ساعت کاری زمستان", client.Html);
            Assert.DoesNotContain("خبر غیرفعال", client.Html);
            Assert.DoesNotContain("تعطیلی نوروز", client.Html);
            string quotation = client.TextOf("ctl00_ContentPlaceHolder1_divQuotation");
            // Two seeded quotations are possible, so either is accepted. The actual text is passed
            // as the failure message.
            Assert.True(quotation == "دانا توانا بود.   فردوسی" || quotation == "کار نیکو کردن از پر کردن است.   سعدی", quotation);
        }

        [Fact]
        public void AdminSeesTheAdminPanesAndNoRequestForms()
        {
            // The cookie value "admin" makes the test module load the Admin user and set IsAdmin.
            var client = new SiteClient(_site.BaseUrl, "admin").Get("Default.aspx");

            Assert.EndsWith("/Default.aspx", client.Url.AbsolutePath);
            Assert.Contains("مدیر سیستم - ", client.TextOf("ctl00_lblUserInfo"));
            Assert.Contains("Admin/SetPermission.aspx", client.Html);
            Assert.Contains("Admin/InsertUsers.aspx", client.Html);
            Assert.Contains("WFReports/RPTLog.aspx", client.Html);
            Assert.Contains("Employee/WardenControl.aspx", client.Html);
            Assert.DoesNotContain("Employee/DailyRequest.aspx", client.Html);
            Assert.DoesNotContain("Employee/RequestsArchive.aspx", client.Html);
            // Null means no element with that id is on the page, because TextOf returns null when
            // it finds none.
            Assert.Null(client.TextOf("ctl00_BtnChangePass"));
        }

        [Fact]
        public void ManagerSeesHisInboxCounts()
        {
            var client = new SiteClient(_site.BaseUrl, "1002").Get("Default.aspx");

            Assert.StartsWith("مدیر - ", client.TextOf("ctl00_lblUserInfo"));
            // The unreviewed link must show a count in parentheses of any number of digits, so the
            // check does not depend on how many requests the seed gives 1002.
            Assert.Matches("id=\"[^\"]*_Menu_RequestsList\" href=\"Employee/RequestsList.aspx\\?RS=0\"> بررسی نشده \\( \\d+ \\)<", client.Html);
            Assert.NotNull(client.TextOf("ctl00_LinkButton1"));
            Assert.NotNull(client.TextOf("ctl00_BtnConferment"));
        }

        [Fact]
        public void EmployeeChangesHisOwnPassword()
        {
            var client = new SiteClient(_site.BaseUrl, "1005").Get("Employee/ChangeLogin.aspx");
            Assert.Equal("1005", client.TextOf("ctl00_ContentPlaceHolder1_ChangePass1_lblEmpNo"));
            Assert.Contains("value=\"1005\" name=\"ctl00$ContentPlaceHolder1$ChangePass1$RTxt_UserName\" disabled=\"disabled\"", client.Html);

            // With buttonName null, the click is named only through __EVENTTARGET. Both password
            // fields get the same value.
            client.PostBack(null, new Dictionary<string, string>
            {
                { "__EVENTTARGET", "ctl00$ContentPlaceHolder1$ChangePass1$Btn_Login" },
                { "ctl00$ContentPlaceHolder1$ChangePass1$RTxt_Pass", "pw-1005" },
                { "ctl00$ContentPlaceHolder1$ChangePass1$RTxt_Pass0", "pw-1005" }
            });

            Assert.EndsWith("/Default.aspx", client.Url.AbsolutePath);
            // Checks the stored login directly. The new password must find the employee, and the
            // employee number used as a password must no longer work.
            UseSiteDatabase();
            Assert.Equal(1005, WorkFlowsDatabase.Instance.Employee.GetByIdAndPassword("1005", "pw-1005").EmpNo);
            Assert.Null(WorkFlowsDatabase.Instance.Employee.GetByIdAndPassword("1005", "1005"));
        }

        [Fact]
        public void ChangeLoginRefusesDifferentPasswords()
        {
            var client = new SiteClient(_site.BaseUrl, "1004").Get("Employee/ChangeLogin.aspx");

            client.PostBack(null, new Dictionary<string, string>
            {
                { "__EVENTTARGET", "ctl00$ContentPlaceHolder1$ChangePass1$Btn_Login" },
                { "ctl00$ContentPlaceHolder1$ChangePass1$RTxt_Pass", "a" },
                { "ctl00$ContentPlaceHolder1$ChangePass1$RTxt_Pass0", "b" }
            });

            // With mismatched passwords the page stays on ChangeLogin and sets the error label
            // instead of redirecting.
            Assert.EndsWith("/Employee/ChangeLogin.aspx", client.Url.AbsolutePath);
            Assert.Equal("رمز عبور با تکرار رمز عبور برابر نیست!", client.TextOf("ctl00_ContentPlaceHolder1_ChangePass1_lblErr"));
        }

        [Fact]
        public void NotAccessShowsItsMessageEncoded()
        {
            var client = new SiteClient(_site.BaseUrl, "1004").Get("NotAccess.aspx");
            Assert.Equal("شما به این صفحه دسترسی ندارید", client.TextOf("ctl00_ContentPlaceHolder1_lblMSG"));

            // The message arrives escaped in the query string. The page must HTML-encode it, so
            // "<" and "&" come back as entities rather than markup.
            client.Get("NotAccess.aspx?MSG=" + System.Uri.EscapeDataString("a < b & c"));
            Assert.Contains(">a &lt; b &amp; c<", client.Html);
        }

        [Fact]
        public void ReadImageSendsThePlaceholderForAnEmployeeWithoutPhotoAndNothingWithoutSession()
        {
            // The session of 1004 asks for the image of employee 1005.
            var client = new SiteClient(_site.BaseUrl, "1004").Get("UC/ReadImage.aspx?EmpNo=1005");

            Assert.Equal("image/jpeg", client.ContentType);
            // Only the first four bytes of the body are compared with a fixed header.
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, new[] { client.Body[0], client.Body[1], client.Body[2], client.Body[3] });

            // A client without the test cookie has no user in its session, and the page then
            // answers with HTML instead of an image.
            client = new SiteClient(_site.BaseUrl).Get("UC/ReadImage.aspx?EmpNo=1005");
            Assert.StartsWith("text/html", client.ContentType);
        }

        [Fact]
        public void ExitSignsOutAndThePagesSendBackToLogin()
        {
            var client = new SiteClient(_site.BaseUrl, "1004").Get("Default.aspx");

            // Posts the exit button of the master page. The redirect after sign-out lands on
            // Login.aspx.
            client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", "ctl00$btnExit" } });
            Assert.EndsWith("/Login.aspx", client.Url.AbsolutePath);

            // The cookie must be dropped, or the test module would sign the user in again on the
            // next request and Default.aspx would be served.
            client.ForgetTestUser();
            client.Get("Default.aspx");
            Assert.EndsWith("/Login.aspx", client.Url.AbsolutePath);
            // The login redirect names the requested page in the PG query value.
            Assert.Equal("?PG=/Default.aspx", client.Url.Query);
        }

        /// <summary>
        /// Sets the process-wide WorkFlowsDatabase connection string to the scratch database on the
        /// local server. The port is ZENMEFEN_TDSPORT, or 1433 when that is unset. The setting
        /// stays in place for later tests in this process.
        /// </summary>
        private void UseSiteDatabase()
        {
            WorkFlowsDatabase.Instance.ConnectionString = "Data Source=127.0.0.1," + (System.Environment.GetEnvironmentVariable("ZENMEFEN_TDSPORT") ?? "1433")
                + ";Initial Catalog=" + _site.DatabaseName + ";User ID=sa;Password=sa;Pooling=false";
        }
    }
}
