/*
 * Drives the admin setting pages of the running site as the "admin" user by posting hand-built
 * WebForms postbacks through SiteClient, then checks both the returned HTML and the database rows
 * through SiteDb. Each test opens its page with Admin, which also fails at once if the request
 * ended on another page. Regex helpers read the response HTML for the generated input names, grid
 * row indexes and field values that the next postback needs, so steps within a test must run in
 * order. Tests that change seeded rows put them back in finally blocks, because every test in the
 * "site" collection shares one fixture and its database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.Web.Site.Tests
{
    /// <summary>The system administrator's setting pages (Admin/*), each job as the admin does it in the browser.</summary>
    [Collection("site")]
    public class AdminPageTests
    {
        /// <summary>
        /// Prefix WebForms gives to the name of every control inside the master page's content
        /// placeholder. Form keys are P plus the control id, while TextOf takes the underscore form
        /// of the same path as an element id.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";
        /// <summary>
        /// Passed to SiteDb for every query; it also supplies the base URL and the database name
        /// used for the logo path.
        /// </summary>
        private readonly SiteFixture _site;

        public AdminPageTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void AdminSavesTheSystemSettings()
        {
            var client = Admin("Admin/Settings.aspx");
            // The seeded tolerance is shown as a time span. After the save the column holds
            // minutes, so 00:20:00 reads back as 20 in ParmfileValues.
            Assert.Equal("00:15:00", Value(client, P + "EditTolerance"));
            // The current domain is captured, with ISNULL turning a null into an empty string, so
            // that the finally block can write it back.
            string saved = Convert.ToString(SiteDb.Scalar(_site, "SELECT ISNULL(WF_Domain, '') FROM PARMFILE"));
            try
            {
                client.PostBack(P + "BtnSave", new Dictionary<string, string>
                {
                    { P + "EditTolerance", "00:20:00" },
                    { P + "EditLimitMonthShowDaily", "4" },
                    { P + "EditDomain", "corp.local" }
                });

                Assert.Equal("با موفقیت ثبت شد", client.TextOf("ctl00_ContentPlaceHolder1_lblErr"));
                // Tolerance, month limit and domain come back as one '|'-joined scalar, so a
                // single assertion covers all three saved fields.
                Assert.Equal("20|4|corp.local", Convert.ToString(SiteDb.Scalar(_site, ParmfileValues)));
            }
            finally
            {
                // Puts back 15 minutes, which matches the 00:15:00 read above, and a month limit
                // of 3 with the captured domain, whether or not the asserts passed.
                SiteDb.Execute(_site, "UPDATE PARMFILE SET WF_Tolerance = 15, WF_LimitMonthShowDaily = 3, WF_Domain = @p0", saved);
            }
        }

        /// <summary>
        /// Each case sets one field to a value the page must refuse and gives the exact message it
        /// must show. The domain is posted alongside the bad field in every case.
        /// </summary>
        [Theory]
        [InlineData("EditExpireDay", "0", "مقدار آرشیو نمی تواند 0 باشد")]
        [InlineData("EditLimitMonthShowDaily", "256", "سقف محدودیت ماه برای نمایش تردد 255  می باشد")]
        [InlineData("EditRegisterTolerance", "x", "مقدار مدت انتظار تایید را صحیح وارد نمایید")]
        [InlineData("EditTolerance", "x", "مقدار تلرانس را صحیح وارد نمایید")]
        public void SettingsRefuseAWrongValueAndSaveNothing(string field, string value, string message)
        {
            var client = Admin("Admin/Settings.aspx");
            // Snapshot of the three PARMFILE values before the post. If it is unchanged
            // afterwards, the refused save wrote nothing to those columns.
            string saved = Convert.ToString(SiteDb.Scalar(_site, ParmfileValues));

            client.PostBack(P + "BtnSave", new Dictionary<string, string> { { P + field, value }, { P + "EditDomain", "corp.local" } });

            Assert.Equal(message, client.TextOf("ctl00_ContentPlaceHolder1_lblErr"));
            Assert.Equal(saved, Convert.ToString(SiteDb.Scalar(_site, ParmfileValues)));
        }

        [Fact]
        public void AdminChangesTheFlagsOfAnAction()
        {
            var client = Admin("Admin/SetPermission.aspx");
            // Finds the data row whose cell reads 11 and turns it into the zero-based argument
            // GridView expects, so the test does not depend on row order.
            string row = GridRowIndex(client.Html, "GrdAction", ">11<");
            try
            {
                // The Edit postback puts the row into edit mode. Its response holds the edit
                // inputs whose generated names the Update postback reads from client.Html.
                client.PostBack(null, Event(P + "GrdAction", "Edit$" + row));
                // The Event fields are copied into a new dictionary before the edit inputs are
                // added. "on" is what a ticked check box posts, and the row stores it as
                // PrintAccess 1.
                client.PostBack(null, new Dictionary<string, string>(Event(P + "GrdAction", "Update$" + row))
                {
                    { InputName(client.Html, "EditLimitCount"), "7" },
                    { InputName(client.Html, "EditPrintAccess"), "on" }
                });

                Assert.Equal("7|1", Convert.ToString(SiteDb.Scalar(_site, "SELECT CAST(LimitCount AS VARCHAR(10)) + '|' + CAST(PrintAccess AS VARCHAR(1)) FROM [Action] WHERE ActionId = 11")));
            }
            finally
            {
                // Restores action 11's seeded limit and print flag even when an assertion above
                // failed.
                SiteDb.Execute(_site, "UPDATE [Action] SET LimitCount = 100, PrintAccess = 0 WHERE ActionId = 11");
            }
        }

        [Fact]
        public void AdminAddsAnAdminUser()
        {
            var client = Admin("Admin/InsertUsers.aspx");

            // The password and its repeat are posted equal, so the only thing this save depends on
            // is the new user id.
            client.PostBack(P + "InsertUsers1$BtnOk", new Dictionary<string, string>
            {
                { P + "InsertUsers1$Edit_USERS_ID", "m5admin" },
                { P + "InsertUsers1$Edit_USERS_PASSWORD", "s3cret" },
                { P + "InsertUsers1$Edit_USERS_PASSWORD0", "s3cret" }
            });

            Assert.Contains("m5admin", client.TextOf("ctl00_ContentPlaceHolder1_InsertUsers1_GrdUsers"));
            // The stored password must equal EncryptPassword applied to the plain text, the user
            // id and 12, so the page and this call must use the same arguments.
            Assert.Equal(UtilitiesTools.EncryptPassword("s3cret", "m5admin", 12), Convert.ToString(SiteDb.Scalar(_site, "SELECT USERS_PASSWORD FROM Users WHERE USERS_ID = 'm5admin'")));
        }

        [Fact]
        public void AnAdminUserNeedsAName()
        {
            var client = Admin("Admin/InsertUsers.aspx");

            client.PostBack(P + "InsertUsers1$BtnOk", new Dictionary<string, string> { { P + "InsertUsers1$Edit_USERS_PASSWORD", "s3cret" } });

            Assert.Equal("لطفا نام کاربری را وارد نمایید", client.TextOf("ctl00_ContentPlaceHolder1_InsertUsers1_lblConfirm"));
            // Users other than m5admin are counted, so the expected 2 holds whether or not
            // AdminAddsAnAdminUser has already run, because that test leaves its user in place.
            Assert.Equal("2", Convert.ToString(SiteDb.Scalar(_site, "SELECT CAST(COUNT(1) AS VARCHAR(5)) FROM Users WHERE USERS_ID <> 'm5admin'")));
        }

        [Fact]
        public void AdminSetsAnEmployeesPassword()
        {
            var client = Admin("Admin/ChangeEmployeesPassword.aspx");
            // Controls of the nested ChangePass1 user control sit two levels below the
            // placeholder, so their names carry both user-control ids.
            const string uc = P + "ChangeEmployeesPassword1$ChangePass1$";

            // Posts the BtnOk from the grid row that shows 1009 as the clicked button. lblEmpNo
            // then confirms that the change form opened for that employee.
            client.PostBack(InputName(client.Html, "BtnOk", ">1009<"));
            Assert.Equal("1009", client.TextOf("ctl00_ContentPlaceHolder1_ChangeEmployeesPassword1_ChangePass1_lblEmpNo"));
            // The save is raised through __EVENTTARGET, the way WebForms raises events from
            // controls that post by script, rather than as a clicked submit button.
            client.PostBack(null, new Dictionary<string, string>
            {
                { "__EVENTTARGET", uc + "Btn_Login" },
                { uc + "RTxt_Pass", "pw-1009" },
                { uc + "RTxt_Pass0", "pw-1009" }
            });

            // The employee's password is checked the same way as the admin user's password, with
            // the employee number passed as the id.
            Assert.Equal(UtilitiesTools.EncryptPassword("pw-1009", "1009", 12), Convert.ToString(SiteDb.Scalar(_site, "SELECT WFUserPass FROM EMPLOYEE WHERE EMP_NO = 1009")));
        }

        [Fact]
        public void AdminAllowsAndDeniesAnEmployeeAnAction()
        {
            var client = Admin("Admin/SetAccessEmp.aspx");

            // Ticks 1007 in the free-employees grid and clicks the btnAdd image button. This
            // inserts an EmpRequestActions row for action 1, and the response lists 1007 in the
            // other grid.
            client.PostBack(null, Image(P + "btnAdd", InputName(client.Html, "chbSelect", ">1007<", "GrdFreeEmployees")));
            Assert.Equal("1", Convert.ToString(SiteDb.Scalar(_site, "SELECT CAST(COUNT(1) AS VARCHAR(5)) FROM EmpRequestActions WHERE ActionId = 1 AND EmpNo = 1007")));
            Assert.NotNull(InputName(client.Html, "chbSelect", ">1007<", "GrdUnFreeEmployees"));

            // The box is looked up again in GrdUnFreeEmployees from the fresh response, because
            // the row has moved grids and its control name changed with it.
            client.PostBack(null, Image(P + "BtnDel", InputName(client.Html, "chbSelect", ">1007<", "GrdUnFreeEmployees")));
            Assert.Equal("0", Convert.ToString(SiteDb.Scalar(_site, "SELECT CAST(COUNT(1) AS VARCHAR(5)) FROM EmpRequestActions WHERE ActionId = 1 AND EmpNo = 1007")));
        }

        [Fact]
        public void AdminDeniesAndAllowsAnEmployeeALimitedCard()
        {
            var client = Admin("Admin/SetAccessEmpPerCards.aspx");
            // The page opens with card 21 selected, and the WF_EmpCard counts below depend on
            // that.
            Assert.Contains("selected=\"selected\" value=\"21\"", client.Html);

            // Here BtnDel creates a WF_EmpCard row and btnAdd removes it again, the opposite
            // direction from EmpRequestActions above.
            client.PostBack(null, Image(P + "BtnDel", InputName(client.Html, "chbSelect", ">1007<", "GrdUnFreeEmployees")));
            Assert.Equal("1", Convert.ToString(SiteDb.Scalar(_site, "SELECT CAST(COUNT(1) AS VARCHAR(5)) FROM WF_EmpCard WHERE Card_NO = 21 AND Emp_NO = 1007")));

            client.PostBack(null, Image(P + "btnAdd", InputName(client.Html, "chbSelect", ">1007<", "GrdFreeEmployees")));
            Assert.Equal("0", Convert.ToString(SiteDb.Scalar(_site, "SELECT CAST(COUNT(1) AS VARCHAR(5)) FROM WF_EmpCard WHERE Card_NO = 21 AND Emp_NO = 1007")));
        }

        [Fact]
        public void AdminSetsASpecialInboxManager()
        {
            var client = Admin("Admin/SetEmpEmgr.aspx");
            try
            {
                // Choosing manager 1007 in EditManagers posts back first, with its value merged
                // into the Event fields, so that the page is rebuilt for that manager before the
                // save.
                client.PostBack(null, new Dictionary<string, string>(Event(P + "EditManagers", "")) { { P + "EditManagers", "1007" } });
                // Image merges the ticked box of 1008 and Edit_Leave 3 into the fields dictionary
                // it is given, forming a single BtnSave click.
                client.PostBack(null, Image(P + "BtnSave", InputName(client.Html, "chbSelect", ">1008<", "GrdSeletableEmployees"),
                    new Dictionary<string, string> { { P + "Edit_Leave", "3" } }));

                Assert.Equal("1007|3", Convert.ToString(SiteDb.Scalar(_site, "SELECT CAST(EmpMngr AS VARCHAR(10)) + '|' + CAST(LEAVE AS VARCHAR(10)) FROM EMPLOYEE WHERE EMP_NO = 1008")));
                // The response must list the chosen manager by a label that ends in his number
                // 1007.
                Assert.Contains("جعفری - سارا - 1007", client.Html);
            }
            finally
            {
                // Clears 1008's manager and leave so that the seeded employee is unchanged for
                // other tests.
                SiteDb.Execute(_site, "UPDATE EMPLOYEE SET EmpMngr = NULL, LEAVE = NULL WHERE EMP_NO = 1008");
            }
        }

        [Fact]
        public void SpecialInboxPagesTheEmployeesAsItsPagerCounts()
        {
            // Twelve extra employees are added to section 2. With 10 rows per page, the expected
            // "1 of 3" status means the employees listed plus these twelve come to between 21 and
            // 30.
            for (int n = 2001; n <= 2012; n++)
                SiteDb.Execute(_site, "INSERT INTO EMPLOYEE (EMP_NO, NAME, FAMILY, SEC_NO) VALUES (@p0, N'آزمون', N'صفحه', 2)", n);
            try
            {
                var client = Admin("Admin/SetEmpEmgr.aspx");
                string[] first = GridEmployees(client);
                Assert.Equal(10, first.Length);
                Assert.Equal("صفحه 1 از 3", client.TextOf("ctl00_ContentPlaceHolder1_custPager_status"));

                // The pager's next link is raised as an event with an empty argument.
                client.PostBack(null, Event(P + "custPager$next", ""));

                Assert.Equal(10, GridEmployees(client).Length);
                // No number on page 2 repeats one from page 1, which shows the pager moved the
                // window rather than reloading the first page.
                Assert.Empty(GridEmployees(client).Intersect(first));
                Assert.Equal("صفحه 2 از 3", client.TextOf("ctl00_ContentPlaceHolder1_custPager_status"));
            }
            finally
            {
                // Removes exactly the range inserted above, even when an assertion failed.
                SiteDb.Execute(_site, "DELETE FROM EMPLOYEE WHERE EMP_NO BETWEEN 2001 AND 2012");
            }
        }

        private static string[] GridEmployees(SiteClient client)
        {
            // Captures the digits of every element whose attribute containing _LblEmpNo is the
            // last one before '>'. The numbers come back in page order and include duplicates.
            return Regex.Matches(client.Html, "_LblEmpNo[^\"]*\">(\\d+)<").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void AdminDefinesAParallelApprover()
        {
            var client = Admin("Admin/ManageParallelApprove.aspx");
            try
            {
                // Saves a card-level approver: card 17, employee 1003, section 3.
                client.PostBack(P + "btnSaveForCards", new Dictionary<string, string>
                {
                    { P + "cmbCards", "17" },
                    { P + "cmbEmployee", "1003" },
                    { P + "cmbSection", "3" }
                });

                Assert.Equal("با موفقیت ثبت شد", client.TextOf("ctl00_ContentPlaceHolder1_lblError"));
                Assert.Equal("1", Convert.ToString(SiteDb.Scalar(_site, "SELECT CAST(COUNT(1) AS VARCHAR(5)) FROM WFParallelApprove WHERE CardNo = 17 AND EmpNo = 1003 AND SecNo = 3")));

                // a chosen row comes back into the editor, its approver included, and saving it changes that row
                client.Get("Admin/ManageParallelApprove.aspx").PostBack(null, Event(P + "GrdParallelApprove", "Select$" + GridRowIndex(client.Html, "GrdParallelApprove", ">1003<")));
                // The pattern has no regex metacharacters, so Matches acts here as a plain
                // contains check on the selected approver option.
                Assert.Matches("<option selected=\"selected\" value=\"1003\">", client.Html);
                // Only the section is posted. The card and employee come from the selected row
                // loaded in the editor, and the query below finds the row by them.
                client.PostBack(P + "btnSaveForCards", new Dictionary<string, string> { { P + "cmbSection", "4" } });
                Assert.Equal("4", Convert.ToString(SiteDb.Scalar(_site, "SELECT CAST(SecNo AS VARCHAR(5)) FROM WFParallelApprove WHERE CardNo = 17 AND EmpNo = 1003")));

                // a section's expert moved to another section leaves the first one without him
                client.Get("Admin/ManageParallelApprove.aspx").PostBack(null, new Dictionary<string, string>(Event(P + "rblAccessDomain$1", "")) { { P + "rblAccessDomain", "1" } });
                // With section mode chosen on the radio list, expert 1003 is saved for section 4,
                // starting from ShDate's current date string.
                client.PostBack(P + "btnSaveSectionParallelApprove", new Dictionary<string, string>
                {
                    { P + "ddlEmpNo", "1003" }, { P + "ddlSection", "4" }, { P + "EditFromDateSection$AnotherDate2", ShDate.CurrentDateStr() }
                });
                // Selecting the saved section row loads it into the editor, so that the next save
                // changes that row instead of adding another.
                client.PostBack(null, Event(P + "grdSectionParallelApprove", "Select$" + GridRowIndex(client.Html, "grdSectionParallelApprove", ">1003<")));
                client.PostBack(P + "btnSaveSectionParallelApprove", new Dictionary<string, string> { { P + "ddlSection", "3" } });
                // After he is moved to section 3, the query on WF_ParallelApproveEmp_No = 1003
                // reads 3.
                Assert.Equal("3", Convert.ToString(SiteDb.Scalar(_site, "SELECT CAST(SEC_NO AS VARCHAR(5)) FROM SECTIONS WHERE WF_ParallelApproveEmp_No = 1003")));
            }
            finally
            {
                // Cleanup covers both tables the test wrote to: the card-level row and any section
                // that still names 1003.
                SiteDb.Execute(_site, "DELETE FROM WFParallelApprove WHERE CardNo = 17 AND EmpNo = 1003");
                SiteDb.Execute(_site, "UPDATE SECTIONS SET WF_ParallelApproveEmp_No = NULL WHERE WF_ParallelApproveEmp_No = 1003");
            }
        }

        [Fact]
        public void AdminAddsEditsAndDeletesABaseInfoValue()
        {
            var client = Admin("Admin/BaseInfo.aspx");

            // Adds code 7. The later steps edit and delete this same row, so the final delete is
            // also its cleanup.
            client.PostBack(P + "BtnSave", new Dictionary<string, string> { { P + "EditBaseValue", "دوچرخه" }, { P + "EditBaseCode", "7" } });
            Assert.Equal("دوچرخه", Convert.ToString(SiteDb.Scalar(_site, "SELECT BaseValue FROM WFBase WHERE BaseCode = 7")));

            client.PostBack(null, Event(P + "GrdBaseInfo", "Select$" + GridRowIndex(client.Html, "GrdBaseInfo", ">7<")));
            // Selecting the row loads its code into the editor, which the next save depends on.
            Assert.Equal("7", Value(client, P + "EditBaseCode"));
            // Only the value is posted. With code 7 still in the editor, the save updates row 7
            // instead of adding a new one.
            client.PostBack(P + "BtnSave", new Dictionary<string, string> { { P + "EditBaseValue", "موتور" } });
            Assert.Equal("موتور", Convert.ToString(SiteDb.Scalar(_site, "SELECT BaseValue FROM WFBase WHERE BaseCode = 7")));

            client.PostBack(null, Event(P + "GrdBaseInfo", "Select$" + GridRowIndex(client.Html, "GrdBaseInfo", ">7<")));
            // BtnDelete acts on the row selected just before it. A null scalar means no row with
            // code 7 is left.
            client.PostBack(P + "BtnDelete");
            Assert.Null(SiteDb.Scalar(_site, "SELECT BaseValue FROM WFBase WHERE BaseCode = 7"));
        }

        [Fact]
        public void ANewBaseInfoValueNeedsAFreeCode()
        {
            var client = Admin("Admin/BaseInfo.aspx");

            // Code 2 already exists in the seed, so the save must be refused and the seeded value
            // kept.
            client.PostBack(P + "BtnSave", new Dictionary<string, string> { { P + "EditBaseValue", "تاکسی" }, { P + "EditBaseCode", "2" } });

            Assert.Equal("کد وسیله تردد تکراری می باشد", client.TextOf("ctl00_ContentPlaceHolder1_lblErr"));
            Assert.Equal("سرویس اداره", Convert.ToString(SiteDb.Scalar(_site, "SELECT BaseValue FROM WFBase WHERE BaseCode = 2")));
        }

        [Fact]
        public void AdminSavesAPrintSetting()
        {
            var client = Admin("Admin/PrintSetting.aspx");
            try
            {
                client.PostBack(P + "btnSave", new Dictionary<string, string>
                {
                    { P + "EditActions", "2" },
                    { P + "EditHeaderName", "برگ ماموریت" },
                    { P + "EditContext", "سطر یک\nسطر دو" }
                });

                Assert.Equal("با موفقیت ثبت شد", client.TextOf("ctl00_ContentPlaceHolder1_lblError"));
                Assert.Equal("برگ ماموریت|سطر یک<br />سطر دو", Convert.ToString(SiteDb.Scalar(_site, "SELECT HeaderName + '|' + Context FROM WFPrintSetting WHERE ActionId = 2")));
            }
            finally
            {
                // Deletes the print setting for action 2 so that later runs start without one.
                SiteDb.Execute(_site, "DELETE FROM WFPrintSetting WHERE ActionId = 2");
            }
        }

        [Fact]
        public void AdminUploadsTheCompanyLogoAndThePrintShowsIt()
        {
            // Bytes posted as the upload. Only their exact sequence matters, because the served
            // file is compared to them byte for byte.
            byte[] logo = { 0xFF, 0xD8, 0xFF, 0xE0, 0x00, 0x10, 0x4A, 0x46, 0x49, 0x46, 0x00, 0xFF, 0xD9 };
            // Location where the upload is expected to land: the temp folder, then the fixture's
            // database name, then root/images. The finally deletes the file from there.
            string saved = System.IO.Path.Combine(System.IO.Path.GetTempPath(), _site.DatabaseName, "root", "images", "CompanyLogo.jpeg");
            try
            {
                var client = Admin("Admin/Settings.aspx");
                client.PostFile(P + "btnUploadLogo", P + "FileUploadControl", "logo.jpg", "image/jpeg", logo);

                Assert.Equal("ارسال فایل انجام شد", client.TextOf("ctl00_ContentPlaceHolder1_lblErrLogo"));
                // The file served back must equal the posted bytes exactly.
                Assert.Equal(logo, client.Get("images/CompanyLogo.jpeg").Body);
                // A print page fetched as user 1002 must reference the uploaded logo, which shows
                // the upload reaches pages outside the admin area.
                Assert.Matches("<img id=\"imgLogoDaily\" src=\"images/CompanyLogo.jpeg\"", new SiteClient(_site.BaseUrl, "1002").Get("Print.aspx?RID=1").Html);
            }
            finally
            {
                System.IO.File.Delete(saved);
            }
        }

        /// <summary>
        /// Reads the three settings as one "tolerance|limit|domain" string, for example
        /// "20|4|corp.local". ISNULL stops a null domain from making the whole concatenation null.
        /// </summary>
        private const string ParmfileValues = "SELECT CAST(WF_Tolerance AS VARCHAR(10)) + '|' + CAST(WF_LimitMonthShowDaily AS VARCHAR(10)) + '|' + ISNULL(WF_Domain, '') FROM PARMFILE";

        private SiteClient Admin(string page)
        {
            // Opens the page as the "admin" user. The path check makes any redirect to another
            // page fail here, instead of in a later step.
            var client = new SiteClient(_site.BaseUrl, "admin").Get(page);
            Assert.EndsWith("/" + page, client.Url.AbsolutePath);
            return client;
        }

        internal static Dictionary<string, string> Event(string target, string argument)
        {
            // Fields that WebForms' script postback sets: the control raising the event and its
            // argument, such as "Select$2" for a grid row or empty for a list change. Callers copy
            // the result before adding fields to it.
            return new Dictionary<string, string> { { "__EVENTTARGET", target }, { "__EVENTARGUMENT", argument } };
        }

        /// <summary>An image button's click (name.x/name.y) with a ticked row check box and other fields.</summary>
        private static Dictionary<string, string> Image(string button, string checkBox, Dictionary<string, string> fields = null)
        {
            // A given fields dictionary is changed in place and returned, not copied. The .x and
            // .y of 5 post a click inside the image. A null checkBox key makes the indexer throw.
            var all = fields ?? new Dictionary<string, string>();
            all[button + ".x"] = "5";
            all[button + ".y"] = "5";
            all[checkBox] = "on";
            return all;
        }

        /// <summary>Name of the input whose name ends in $<paramref name="id"/>, in the grid row holding <paramref name="rowText"/>.</summary>
        private static string InputName(string html, string id, string rowText = null, string grid = null)
        {
            // Each lazy match is one <tr>…</tr>. Only the first input in a row whose name ends in
            // $id is tested, and the grid filter checks that this input's own name contains
            // $grid$.
            foreach (Match row in Regex.Matches(html, "<tr\\b.*?</tr>", RegexOptions.Singleline))
            {
                Match input = Regex.Match(row.Value, "name=\"([^\"]*\\$" + id + ")\"");
                if (input.Success && (rowText == null || row.Value.Contains(rowText)) && (grid == null || input.Groups[1].Value.Contains("$" + grid + "$")))
                    return input.Groups[1].Value;
            }
            // Null when no row qualifies, which Image then rejects as a key.
            return null;
        }

        /// <summary>Index of the data row of the grid that holds <paramref name="rowText"/> (its Select$/Edit$ argument).</summary>
        private static string GridRowIndex(string html, string grid, string rowText)
        {
            // Finds the grid's table by an id ending in _grid, then its rows. Row 0 is the header,
            // so data row i gives argument i-1; for example, the second <tr> gives "0".
            Match table = Regex.Match(html, "<table[^>]*id=\"[^\"]*_" + grid + "\".*?</table>", RegexOptions.Singleline);
            MatchCollection rows = Regex.Matches(table.Value, "<tr\\b.*?</tr>", RegexOptions.Singleline);
            for (int i = 1; i < rows.Count; i++)
                if (rows[i].Value.Contains(rowText))
                    return (i - 1).ToString();
            // Also reached when the table is not found, because an empty match yields no rows.
            throw new InvalidOperationException(rowText + " not in " + grid);
        }

        private static string Value(SiteClient client, string name)
        {
            // Takes the input with exactly this name; Escape is needed because the name contains
            // '$'. The result is HTML-decoded, and it is null when the tag or its value attribute
            // is missing.
            Match tag = Regex.Match(client.Html, "<input[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>");
            Match m = Regex.Match(tag.Value, "value=\"([^\"]*)\"");
            return m.Success ? System.Web.HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }
    }
}
