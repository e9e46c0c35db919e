/*
 * Lets an administrator edit the global workflow settings, upload a company logo, edit per-card
 * request limits in two grids, and re-run processing of pending requests from a chosen date. On
 * the first request, Page_Load fills the editors from the settings record held by MainCls and
 * binds both grids. Later postbacks rely on view state. BtnSave_Click validates the editors in a
 * fixed order and writes them back in a single Parmfile.Update call, then reloads Mc.Parmfile.
 * btnSaveRequest_Click reads Mc.Parmfile.RegisterTolerance, so after a successful save it uses the
 * newly stored value.
 */
using System;
using System.Linq;
using System.Web;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Tools;
using ZENMEFEN.WorkFlows.Model.Enum;
using ZENMEFEN.WorkFlows.Web.UC;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class Settings : AdminBasePage
    {
        #region Fields
        /// <summary>
        /// Backing field for Mc; stays null until Mc is first read during the request.
        /// </summary>
        private MainCls _mc;
        #endregion

        #region Properties

        private MainCls Mc
        {
            // Created lazily on first access and reused for the rest of this page instance, so all
            // handlers in one request share the same settings object.
            get { return _mc ?? (_mc = new MainCls()); }
        }
        #endregion

        #region Event Method
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Editors and grids are filled only on the first GET; on a postback, reloading here
            // would overwrite what the user typed before the click handlers read it.
            if (!IsPostBack)
            {
                LoadEditor();
                GrdDailyRequest.BindDataSource();
                GrdTimeRequest.BindDataSource();
                lblErr.Visible = false;
                lblErrLogo.Visible = false;
                // Shows the month start day from the settings record next to the start-date
                // picker.
                lblStartDay.Text = "(روز شروع ماه " + Mc.Parmfile.StartDay + ")";
                // StartDate is nullable; when it has no value, the picker keeps its default date.
                if (Mc.StartDate != null)
                {
                    EditFromDate.DateSelect = ShDate.DateToStr(Mc.StartDate.Value);
                }
                // Both result lists are cleared so that output from an earlier request-processing
                // run does not show.
                BulletedList1.Items.Clear();
                BulletedList2.Items.Clear();
            }
        }
        /// <summary>
        /// Handles the Click event of the BtnSave control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void BtnSave_Click(object sender, EventArgs e)
        {

            // The label is shown before validation so that any early return below leaves its
            // message visible.
            lblErr.Visible = true;
            int watchLimitMonth;
            // Stays false for the expiry-day mode; the month-day branch sets it true. LoadEditor
            // reads the stored flag the same way through DayArchiveKind.
            bool isDayArchive = false;

            if (rbExpireDay.Checked)
            {
                // Mask characters ':', '-' and '_' are removed before conversion, so a masked
                // entry such as "05_" becomes "05", which parses to 5.
                watchLimitMonth = Convert.ToInt32(EditExpireDay.Text.Replace(":", "").Replace("-", "").Replace("_", ""));
                // The expiry-day mode only checks the lower bound; any value of 1 or more is
                // accepted.
                if (watchLimitMonth < 1)
                {
                    lblErr.Text = "مقدار آرشیو نمی تواند " + watchLimitMonth + " باشد";
                    return;
                }
            }
            else
            {
                isDayArchive = true;
                watchLimitMonth = Convert.ToInt32(EditMonthDay.Text.Replace(":", "").Replace("-", "").Replace("_", ""));
                // In month-day mode the value must be between 1 and 30 inclusive; for example, 31
                // is rejected here and 0 by the next check.
                if (watchLimitMonth > 30)
                {
                    lblErr.Text = "مقدار آرشیو نباید بیشتر از 30 باشد";
                    return;
                }
                if (watchLimitMonth < 1)
                {
                    lblErr.Text = "مقدار آرشیو نمی تواند صفر باشد";
                    return;
                }

            }

            // validation "محدودیت تردد ماهانه برای نمایش در کارتابل"
            short limitMonthShowDaily;
            // TryParse into a short keeps non-numeric or oversized text from throwing; it falls
            // through to the error branch instead.
            if (short.TryParse(EditLimitMonthShowDaily.Text.Replace(":", "").Replace("-", "").Replace("_", ""), out limitMonthShowDaily))
            {
                // The accepted range is 1 to 255. For example, 300 parses as a short but fails the
                // upper check below.
                if (limitMonthShowDaily <= 0)
                {
                    lblErr.Text = "محدودیت ماه برای نمایش تردد نادرست می باشد";
                    return;
                }
                if (limitMonthShowDaily > 255)
                {
                    lblErr.Text = "سقف محدودیت ماه برای نمایش تردد " + 255 + "  می باشد";
                    return;
                }
            }
            else
            {
                lblErr.Text = "محدودیت ماه برای نمایش تردد نادرست می باشد";
                return;
            }

            // validation "سقف مرخصی استحقاقی منفی بعد از درخواست ها"
            if (LimitManager.TimeNotValid(Edit_MaxNegativeDuration.Text, false))
            {
                lblErr.Text = "سقف مرخصی استحقاقی منفی بعد از درخواست را صحیح وارد نمایید";
                return;
            }

            //validation RegisterTolerance
            TimeSpan registerToleranceTime;
            // Parsed as a TimeSpan so it can be stored as whole minutes; for example, "00:45"
            // becomes 45 minutes.
            if (!TimeSpan.TryParse(EditRegisterTolerance.Text, out registerToleranceTime))
            {
                lblErr.Text = "مقدار مدت انتظار تایید را صحیح وارد نمایید";
                return;
            }

            // The general tolerance is validated last; if it fails, nothing is written to the
            // database.
            TimeSpan toleranceTime;

            if (TimeSpan.TryParse(EditTolerance.Text, out toleranceTime))
            {

                // Both tolerances are stored as minutes. For example, "01:30" parses to 1h30m,
                // whose TotalMinutes is 90. The negative-leave cap has its ':' and '_' removed
                // before conversion, so "12:00" is sent as 1200.
                if (WorkFlowsDatabase.Instance.Parmfile.Update(EditDomain.Text, EditDomainFieldEmpNO.Text, EditDomainFieldAdmin.Text, watchLimitMonth, Convert.ToInt32(toleranceTime.TotalMinutes), Chb_WFRequestMandeControl.Checked, Chb_WFIsAttachment.Checked, isDayArchive, chbParallelApprove.Checked, limitMonthShowDaily, Chb_WFIsChangeUserName.Checked, Chb_WFDifrenceRequest.Checked, Convert.ToInt16(registerToleranceTime.TotalMinutes), Chb_ShowRemainKardex.Checked,Edit_MaxNegativeDuration.Text.Replace(":", "").Replace("_", "").ToInt()) > 0)
                {
                    lblErr.Text = string.Empty;
                    lblErr.Text = "با موفقیت ثبت شد";
                    // The cached settings are reloaded from the database so that later reads in
                    // this request use the saved values.
                    Mc.Parmfile = WorkFlowsDatabase.Instance.Parmfile.GetDataRow();
                }
            }
            else
            {
                lblErr.Text = "مقدار تلرانس را صحیح وارد نمایید";
            }
        }

        /// <summary>
        /// Saves the uploaded file under one fixed name in ~/images, so each successful upload
        /// replaces the previous logo. The logo image points at that same path.
        /// </summary>
        private void SaveImageLogo()
        {
            // When no file was posted, nothing happens and the logo label keeps its current state.
            if (FileUploadControl.HasFile)
            {
                lblErrLogo.Visible = true;
                try
                {
                    // The check uses the client-reported MIME type; only these four JPEG and PNG
                    // variants pass.
                    string[] allowedMimeTypes = { "image/jpeg", "image/pjpeg", "image/png", "image/x-png" };

                    if (allowedMimeTypes.Contains(FileUploadControl.PostedFile.ContentType))
                    {
                        // 102400 bytes equals 100 KB; a file of exactly that size is rejected.
                        if (FileUploadControl.PostedFile.ContentLength < 102400)
                        {
                            FileUploadControl.SaveAs(Server.MapPath("~/images/") + "CompanyLogo.jpeg");
                            imgLogo.ImageUrl = "~/images/CompanyLogo.jpeg";
                            lblErrLogo.Text = "ارسال فایل انجام شد";
                        }
                        else
                        {
                            lblErrLogo.Text = "حداکثر حجم فایل kb 100 باشد";
                        }
                    }
                    else
                    {
                        lblErrLogo.Text = "عکس jpeg مورد قبول می باشد";
                    }

                }
                catch (Exception ex)
                {
                    // Any exception from saving is caught and its message is appended to the logo
                    // label, so the page still renders.
                    lblErrLogo.Text = "ارسال فایل ناموفق انجام شد : " + ex.Message;
                }
            }
        }
        /// <summary>
        /// Handles the DataSourceRequested event of the GrdDailyRequest control.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        protected void GrdDailyRequest_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            // The true argument selects the card set for the daily-request grid;
            // GrdTimeRequest_DataSourceRequested passes false for the other set.
            dataSource = WorkFlowsDatabase.Instance.Cards.GetCardLimitetd(true);
        }
        /// <summary>
        /// Handles the RowCancelingEdit event of the GrdDailyRequest control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewCancelEditEventArgs"/> instance containing the event data.</param>
        protected void GrdDailyRequest_RowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            // Setting EditIndex to -1 takes the grid out of edit mode, and the rebind redraws it
            // in read-only form.
            GrdDailyRequest.EditIndex = -1;
            GrdDailyRequest.BindDataSource();
        }
        /// <summary>
        /// Handles the RowEditing event of the GrdDailyRequest control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewEditEventArgs"/> instance containing the event data.</param>
        protected void GrdDailyRequest_RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            // The grid only switches to edit mode after a rebind with the new EditIndex.
            GrdDailyRequest.EditIndex = e.NewEditIndex;
            GrdDailyRequest.BindDataSource();
        }
        /// <summary>
        /// Handles the RowUpdating event of the GrdDailyRequest control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewUpdateEventArgs"/> instance containing the event data.</param>
        protected void GrdDailyRequest_RowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            // Edit mode is cleared before the values are read, so the grid returns to read-only
            // even when the controls below are not found.
            GrdDailyRequest.EditIndex = -1;
            // The editor and label are found by their IDs inside the edited row, which can only be
            // done while that row is still bound in edit mode.
            var editLimitDay = GrdDailyRequest.Rows[e.RowIndex].FindControl("EditLimitDay") as System.Web.UI.WebControls.TextBox;
            if (editLimitDay != null)
            {
                // Only '_' mask characters are removed; for example, "12_" becomes "12", which is
                // stored as 12.
                var limitValue = Convert.ToInt32(editLimitDay.Text.Replace("_", ""));
                var editCardNo = GrdDailyRequest.Rows[e.RowIndex].FindControl("lblCARD_NO") as System.Web.UI.WebControls.Label;
                if (editCardNo != null)
                {
                    var cardId = Convert.ToInt32(editCardNo.Text);
                    // Writes the limit for the card number shown in the row's label, then the grid
                    // is rebound from the database.
                    WorkFlowsDatabase.Instance.Cards.UpdateLimitValue(limitValue, cardId);
                }
            }
            GrdDailyRequest.BindDataSource();
        }
        /// <summary>
        /// Handles the DataSourceRequested event of the GrdTimeRequest control.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        protected void GrdTimeRequest_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            // Supplies the time-request grid with the card set that GetCardLimitetd returns for
            // false.
            dataSource = WorkFlowsDatabase.Instance.Cards.GetCardLimitetd(false);

        }
        /// <summary>
        /// Handles the RowCancelingEdit event of the GrdTimeRequest control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewCancelEditEventArgs"/> instance containing the event data.</param>
        protected void GrdTimeRequest_RowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            GrdTimeRequest.EditIndex = -1;
            GrdTimeRequest.BindDataSource();
        }
        /// <summary>
        /// Handles the RowEditing event of the GrdTimeRequest control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewEditEventArgs"/> instance containing the event data.</param>
        protected void GrdTimeRequest_RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            GrdTimeRequest.EditIndex = e.NewEditIndex;
            GrdTimeRequest.BindDataSource();
        }
        /// <summary>
        /// Handles the RowUpdating event of the GrdTimeRequest control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewUpdateEventArgs"/> instance containing the event data.</param>
        protected void GrdTimeRequest_RowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            // Follows the same steps as GrdDailyRequest_RowUpdating, but uses this grid's control
            // IDs, EditLimitTime and lblCARD_NO1.
            GrdTimeRequest.EditIndex = -1;
            var editLimitDay = GrdTimeRequest.Rows[e.RowIndex].FindControl("EditLimitTime") as System.Web.UI.WebControls.TextBox;
            if (editLimitDay != null)
            {
                var limitValue = Convert.ToInt32(editLimitDay.Text.Replace("_", ""));
                var editCardNo1 = GrdTimeRequest.Rows[e.RowIndex].FindControl("lblCARD_NO1") as System.Web.UI.WebControls.Label;
                if (editCardNo1 != null)
                {
                    var cardId = Convert.ToInt32(editCardNo1.Text);
                    WorkFlowsDatabase.Instance.Cards.UpdateLimitValue(limitValue, cardId);
                }
            }
            // Rebinding from the database shows the stored value, not the text the user typed.
            GrdTimeRequest.BindDataSource();


        }
        /// <summary>
        /// Handles the RowDataBound event of the GrdTimeRequest control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewRowEventArgs"/> instance containing the event data.</param>
        protected void GrdTimeRequest_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
        }

        /// <summary>
        /// Both radio buttons route to SetEnableArchive, so the two archive editors stay in step
        /// with whichever option is selected.
        /// </summary>
        protected void rbExpireDay_CheckedChanged(object sender, EventArgs e)
        {
            SetEnableArchive();
        }

        protected void rbMonthDay_CheckedChanged(object sender, EventArgs e)
        {
            SetEnableArchive();
        }

        /// <summary>
        /// Sets the enable archive.
        /// </summary>
        private void SetEnableArchive()
        {
            // Only the editor that matches the selected archive mode is enabled; BtnSave_Click
            // reads from the same one.
            if (rbExpireDay.Checked)
            {
                EditMonthDay.Enabled = false;
                EditExpireDay.Enabled = true;
            }
            else
            {
                EditMonthDay.Enabled = true;
                EditExpireDay.Enabled = false;
            }
        }

        /// <summary>
        /// Upload runs only on this button, separately from BtnSave_Click, so saving settings never
        /// touches the logo.
        /// </summary>
        protected void btnUploadLogo_Click(object sender, EventArgs e)
        {
            SaveImageLogo();
        }

        protected void btnSaveRequest_Click(object sender, EventArgs e)
        {
            try
            {
                BulletedList1.Items.Clear();
                BulletedList2.Items.Clear();
                // Uses the date picker's value and the register tolerance from the cached settings
                // record; an empty or null result means success.
                string res = WorkFlowsDatabase.Instance.Requests.ManageAllNotExecuteRequest(EditFromDate.Date, Mc.Parmfile.RegisterTolerance);
                if (string.IsNullOrEmpty(res))
                {
                    BulletedList1.Items.Add("عملیات بررسی مجدد و ثبت درخواست های بلاتکلیف با موفقیت انجام شد");
                }
                else
                {

                    // Splits the result on both Windows and Unix line endings, so either form
                    // yields one entry per line.
                    string[] res2 = res.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

                    // The first half of the lines, rounded down, goes to the first list. With 5
                    // lines, indices 0 and 1 go there.
                    for (int i = 0; i < Convert.ToInt32(res2.Length / 2); i++)
                    {
                        BulletedList1.Items.Add(res2[i]);
                    }
                    // Starts at the first list's count, which equals the number of lines just
                    // added because the list was cleared above. With 5 lines, indices 2 to 4 go to
                    // the second list.
                    for (int i = BulletedList1.Items.Count; i < res2.Length; i++)
                    {
                        BulletedList2.Items.Add(res2[i]);
                    }

                }

            }
            catch
            {

                // Every exception, of any type, ends here and shows this one fixed message.
                lblSaveRequest.Text = "تاریخ شروع دوره نامشخص می باشد";
            }
        }

        protected void Chb_WFRequestMandeControl_OnCheckedChanged(object sender, EventArgs e)
        {
            // Shows the negative-leave cap editor only while this option is checked.
            divMaxNegativeDuration.Visible = Chb_WFRequestMandeControl.Checked;
        }

        #endregion

        #region Private Method
        /// <summary>
        /// Loads the editor.
        /// </summary>
        private void LoadEditor()
        {
            // Fills every editor from the cached settings record; this runs only on the first
            // request, from Page_Load.
            EditCompany.Text = Mc.Company;
            // The company info box gets fixed text rather than a value from the settings record.
            EditCompnayInfo.Text = "شرکت نمونه";

            EditDomain.Text = Mc.Parmfile.Domain;
            EditDomainFieldAdmin.Text = Mc.Parmfile.DomainFieldAdmin;
            EditDomainFieldEmpNO.Text = Mc.Parmfile.DomainFieldEmpNo;

            // Tolerances are stored in minutes and shown as TimeSpan text; for example, 90 becomes
            // "01:30:00", which BtnSave_Click parses back to 90.
            EditTolerance.Text = TimeSpan.FromMinutes(Mc.Parmfile.Tolerance).ToString();

            Chb_WFRequestMandeControl.Checked = Mc.Parmfile.WfRequestMandeControl;
            Chb_WFIsAttachment.Checked = Mc.Parmfile.WfIsAttachment;
            chbParallelApprove.Checked = Mc.Parmfile.WfParallelApprove;
            Chb_WFIsChangeUserName.Checked = Mc.Parmfile.WfIsChangeUserName;
            EditLimitMonthShowDaily.Text = Mc.Parmfile.WfLimitMonthShowDaily.ToString();
            Chb_WFDifrenceRequest.Checked = Mc.Parmfile.WfDifrenceRequest;
            EditRegisterTolerance.Text = TimeSpan.FromMinutes(Mc.Parmfile.RegisterTolerance).ToString();
            Chb_ShowRemainKardex.Checked = Mc.Parmfile.ShowRemainKardex;

            // The label text depends on the debt mode: the limited mode shows MorDebt days, and
            // every other mode shows the unlimited text.
            if (Mc.Parmfile.NegaMor == NegaMorEnum.LimitMorDebt)
            {
                lblNegaMor.Text = string.Format("با توجه به تنظیمات سیستم حضور و غیاب سقف بدهکاری مجاز مرخصی، {0} روز می باشد ", Mc.Parmfile.MorDebt);
            }
            else
            {
                lblNegaMor.Text = "با توجه به تنظیمات سیستم حضور و غیاب سقف بدهکاری مجاز مرخصی، نامحدود می باشد ";
            }

            // The cap editor starts hidden whatever the checkbox state is;
            // Chb_WFRequestMandeControl_OnCheckedChanged shows it when the box is checked.
            divMaxNegativeDuration.Visible = false;

            imgLogo.ImageUrl = "~/images/CompanyLogo.jpeg";

            // True selects month-day mode, matching isDayArchive = true in BtnSave_Click.
            // DayArchive fills only the editor for the active mode.
            if (Mc.Parmfile.DayArchiveKind)
            {
                //دوره ماه
                rbExpireDay.Checked = false;
                rbMonthDay.Checked = true;
                EditMonthDay.Text = Mc.Parmfile.DayArchive.ToString();
            }
            else
            {
                //روز از تاریخ پایان
                rbExpireDay.Checked = true;
                rbMonthDay.Checked = false;
                EditExpireDay.Text = Mc.Parmfile.DayArchive.ToString();
            }
            // Called last so that the enabled state of the two archive editors matches the radio
            // button selected above.
            SetEnableArchive();
        } 
        #endregion
    }
}
