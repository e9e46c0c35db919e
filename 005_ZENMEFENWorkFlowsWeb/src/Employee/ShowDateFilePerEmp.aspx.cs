/*
 * Shows a grid with one row per employee and one column per day for the chosen date, limited to
 * the sections the current user can see. On first load the date is set to today and the section
 * list is filled. Each data request calls GetDataFile, which turns the section choice into a comma
 * list and fetches the rows together with maxCol, the number of day columns. GenerateCol rebuilds
 * the EmpNo, EmployeeName and DF1..DFmaxCol columns when their count changes, and RowDataBound
 * colours day cells by CardType. The Excel button repeats the same fetch and sends the rows as an
 * HTML table download.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    /// <summary>
    ///    نمایش اطلاعات حضور و غیاب پرسنل
    /// </summary>
    /// <remarks>
    ///    شناسه المان: Code_1_Fx_02<br />
    /// </remarks>
    public partial class ShowDateFilePerEmp : EmployeeBasePage
    {
        /// <summary>
        /// Backing field for Mc, created on first read through the null-coalescing getter and then
        /// reused.
        /// </summary>
        MainCls _mc;


        /// <summary>
        /// دسترسی به کلاسهای فایل کانفیگ
        /// </summary>
        public MainCls Mc
        {
            get { return _mc ?? (_mc = new MainCls()); }
            set { _mc = value; }
        }

        #region Event

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Edit_Date.DateSelect = Tools.ShDate.CurrentDateStr();
                LoadEditSections();
                // The columns are cleared right after the first bind. On the next request the
                // count check in GenerateCol no longer matches maxCol + 2, which forces a rebuild.
                GrdShowDataFile.BindDataSource();
                GrdShowDataFile.Columns.Clear();
            }
        }


        /// <summary>
        /// بارگذاری بخشها
        /// </summary>
        private void LoadEditSections()
        {
            // The sections come from GetSubsetEmployee for the current employee. A SEC_NO 0 row is
            // put first as the all-sections choice, which GetDataFile expands to every listed
            // section.
            DataTable dt = WorkFlowsDatabase.Instance.Sections.GetSubsetEmployee(Mc.UserData.EmpNo);

            DataRow dtr = dt.NewRow();
            dtr["SEC_NO"] = 0;
            dtr["TITLE"] = "همه";
            dt.Rows.InsertAt(dtr, 0);
            // ToTable with distinct set drops repeated SEC_NO/TITLE pairs and keeps the inserted 0
            // row first.
            EditSections.DataSource = dt.DefaultView.ToTable(true, new string[] { "SEC_NO", "TITLE" });
            EditSections.DataValueField = "SEC_NO";
            EditSections.DataTextField = "TITLE";
            EditSections.DataBind();
        }

        protected void GrdShowDataFile_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow && e.Row.DataItem != null)
            {
                DataRowView dataRowView;

                dataRowView = e.Row.DataItem as DataRowView;
                if (dataRowView == null) return;
                // Day cells start at grid cell 2, after EmpNo and EmployeeName, so day i is
                // Cells[i + 1]. With 31 day columns Count is 33 and i runs 1 to 31.
                for (int i = 1; i <= e.Row.Cells.Count - 2; i++)
                {
                    // Days without a DFStatus value keep the default style. CardType values 1, 2,
                    // 3 and 5 each get their own background colour with DFTitle as the tooltip,
                    // and any other type is left unstyled.
                    if (string.IsNullOrEmpty(dataRowView["DFStatus" + i.ToString()].ToString())) continue;
                    switch (Convert.ToInt32(dataRowView["CardType" + i.ToString()]))
                    {
                        case 1:
                            e.Row.Cells[i + 1].BackColor = System.Drawing.Color.Pink;
                            e.Row.Cells[i + 1].ToolTip = dataRowView["DFTitle" + i.ToString()].ToString();
                            break;
                        case 2:
                            e.Row.Cells[i + 1].BackColor = System.Drawing.Color.LemonChiffon;
                            e.Row.Cells[i + 1].ToolTip = dataRowView["DFTitle" + i.ToString()].ToString();
                            break;
                        case 3:
                            e.Row.Cells[i + 1].BackColor = System.Drawing.Color.FromArgb(174, 215, 255);
                            e.Row.Cells[i + 1].ToolTip = dataRowView["DFTitle" + i.ToString()].ToString();
                            break;
                        case 5:
                            e.Row.Cells[i + 1].BackColor = System.Drawing.Color.Red;
                            e.Row.Cells[i + 1].ToolTip = dataRowView["DFTitle" + i.ToString()].ToString();
                            break;
                    }
                }
            }
        }

        protected void GrdShowDataFile_DataSourceRequested(out DataTable dataSource)
        {
            DataTable dt;
            int maxCol;
            // maxCol comes back from the query; when it is zero, no columns are generated and the
            // grid keeps its current ones.
            dt = GetDataFile(out maxCol);
            if (maxCol > 0) GenerateCol(maxCol);

            dataSource = dt;

        }

        /// <summary>
        /// ایجاد ستونهایی بر اساس بیشترین ستونها
        /// </summary>
        /// <param name="maxCol">بیشترین ستون</param>
        private void GenerateCol(int maxCol)
        {
            // Only the column count is compared, which avoids rebuilding on every request. With
            // maxCol 31 the grid needs 33 columns, so an existing 33-column grid is kept and a
            // 30-column grid is cleared and rebuilt.
            if (GrdShowDataFile.Columns.Count != maxCol + 2)
            {
                GrdShowDataFile.Columns.Clear();
                BoundField boundField = new BoundField { DataField = "EmpNo", HeaderText = "شماره پرسنلی" };
                boundField.ItemStyle.Width = new Unit("50");
                GrdShowDataFile.Columns.Add(boundField);
                boundField = new BoundField { DataField = "EmployeeName", HeaderText = "نام و نام خانوادگی" };
                boundField.ItemStyle.Width = new Unit("150");
                GrdShowDataFile.Columns.Add(boundField);
                for (int i = 1; i <= maxCol; i++)
                {
                    // Each day column binds DF1, DF2 and so on, and its header is the day number
                    // formatted with the invariant culture.
                    boundField = new BoundField { DataField = "DF" + i.ToString(), HeaderText = i.ToString(System.Globalization.CultureInfo.InvariantCulture) };
                    boundField.ItemStyle.Width = new Unit("40");
                    GrdShowDataFile.Columns.Add(boundField);
                }
            }
        }

        /// <summary>
        /// تولید گزارش در فرمت اکسل بر اساس اطلاعات جستجو شده
        /// </summary>
        /// <param name="table"></param>
        private void ExporttoExcel(DataTable table)
        {
            // The response is cleared and buffered so that only the generated table reaches the
            // client. It is sent as an attachment named Reports.xls with an Excel content type and
            // UTF-8 encoding.
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ClearContent();
            HttpContext.Current.Response.ClearHeaders();
            HttpContext.Current.Response.Buffer = true;
            HttpContext.Current.Response.ContentType = "application/ms-excel";
            HttpContext.Current.Response.Write("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">");
            HttpContext.Current.Response.AddHeader("Content-Disposition", "attachment;filename=Reports.xls");
            HttpContext.Current.Response.Charset = "utf-8";
            HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");
            //sets font
            HttpContext.Current.Response.Write("<font style='font-size:10.0pt; font-family:Calibri;'>");
            HttpContext.Current.Response.Write("<BR><BR><BR>");
            //sets the table border, cell spacing, border color, font of the text, background, font height
            HttpContext.Current.Response.Write("<Table border='1' bgColor='#ffffff' " +
                                               "borderColor='#000000' cellSpacing='0' cellPadding='0' " +
                                               "style='font-size:10.0pt; font-family:tahoma; " +
                                               "background:white;'> <TR>");
            //am getting my grid's column headers
            int columnscount = GrdShowDataFile.Columns.Count;

            // Header cells are taken from the grid's current columns, so GenerateCol has to run
            // for this data before export.
            for (int j = 0; j < columnscount; j++)
            {  //write in new column
                HttpContext.Current.Response.Write("<Td>");
                //Get column headers  and make it as bold in excel columns
                HttpContext.Current.Response.Write("<B>");
                HttpContext.Current.Response.Write(GrdShowDataFile.Columns[j].HeaderText);
                HttpContext.Current.Response.Write("</B>");
                HttpContext.Current.Response.Write("</Td>");
            }
            HttpContext.Current.Response.Write("</TR>");
            foreach (DataRow row in table.Rows)
            {
                //write in new row
                HttpContext.Current.Response.Write("<TR>");
                // Each grid column is cast to BoundField and its DataField is looked up in the
                // row, so every bound field must exist in the table; GenerateCol adds only
                // BoundFields.
                foreach (BoundField cl in GrdShowDataFile.Columns)
                {
                    HttpContext.Current.Response.Write("<Td>");
                    HttpContext.Current.Response.Write(row[cl.DataField].ToString());
                    HttpContext.Current.Response.Write("</Td>");
                }

                HttpContext.Current.Response.Write("</TR>");
            }
            HttpContext.Current.Response.Write("</Table>");
            HttpContext.Current.Response.Write("</font>");
            HttpContext.Current.Response.Flush();
            // Response.End stops the rest of the page lifecycle after the flush, so the page
            // markup is not appended to the download.
            HttpContext.Current.Response.End();
        }

        protected void btnExportToExcel_Click(object sender, EventArgs e)
        {
            DataTable dt;
            int maxCol;

            dt = GetDataFile(out maxCol);
            // A null or empty result exports nothing, and the page renders normally.
            if (dt != null && dt.Rows.Count > 0)
            {
                if (maxCol > 0) GenerateCol(maxCol);
                ExporttoExcel(dt);
            }
        }


        /// <summary>
        /// دریافت اطلاعات حضور و غیاب براساس تاریخ و بخشهای انتخابی
        /// </summary>
        /// <param name="maxCol">بیشترین ستونها</param>
        /// <returns></returns>
        private DataTable GetDataFile(out int maxCol)
        {
            bool isAdmin = false;
            string sectiones;
            // Value '0' sends every listed section and passes the user's EmpNo. An empty value
            // also sends every section but passes '-1'. Any other value sends that single section
            // with '-1'.
            if (!string.IsNullOrEmpty(EditSections.SelectedItem.Value))
            {
                if (EditSections.SelectedValue == "0")
                {
                    isAdmin = true;
                    sectiones = GetAllSections();
                }
                else
                {
                    sectiones = EditSections.SelectedItem.Value;
                }
            }
            else
            {
                sectiones = GetAllSections();
            }
            if (isAdmin)
            {
                // The date is passed as an OLE Automation number from ToOADate; midnight of a day
                // gives a whole number of days.
                return WorkFlowsDatabase.Instance.DataFile.GetDataByDate(Edit_Date.Date.ToOADate(), Mc.UserData.EmpNo.ToString(CEN), sectiones, out maxCol);
            }
            return WorkFlowsDatabase.Instance.DataFile.GetDataByDate(Edit_Date.Date.ToOADate(), "-1", sectiones, out maxCol);
        }



        /// <summary>
        /// دریافت تمام بخش ها
        /// </summary>
        /// <returns></returns>
        private string GetAllSections()
        {
            // Joins the Value of every item, the 0 placeholder included, so items 0, 4 and 7 give
            // '0,4,7'. The trailing comma is then removed, and an empty list yields '0'.
            string sectiones = string.Empty;
            foreach (ListItem item in EditSections.Items)
            {
                sectiones = sectiones + item.Value + ",";
            }
            if (string.IsNullOrEmpty(sectiones))
            {
                sectiones = "0";
            }
            else
            {
                sectiones = sectiones.Remove(sectiones.Length - 1);
            }
            return sectiones;
        }

        protected void BtnShow_Click(object sender, EventArgs e)
        {
            // Rebinding reruns the data request with the current date and section choice.
            GrdShowDataFile.BindDataSource();
        }



        #endregion
    }
}
