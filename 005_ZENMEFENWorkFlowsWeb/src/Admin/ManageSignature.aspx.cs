/*
 * Shows employees in a DataList 24 per page, keeping the page index in ViewState so paging buttons
 * work across postbacks. Each button changes CurrentPage and calls BindDataList, which uses
 * PagedDataSource to pick the page and enable Prev or Next. The last-page button stores -2, which
 * BindDataList turns into the real last index once it knows the row count. A separate button reads
 * every file in the ~/Signature folder, shrinks it to a 100x100 thumbnail and saves its bytes as
 * the signature of the employee whose number is the file name.
 */
using System;
using System.Data;
using System.IO;
using System.Web.UI.WebControls;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class ManageSignature : AdminBasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Page 0 is seeded on first load so CurrentPage has a value before the first bind.
                ViewState.Add("CurrentPage", 0);
                BindDataList();
            }
        }
        
        public int CurrentPage
        {
            get
            {
                return Convert.ToInt32(ViewState["CurrentPage"]);
            }
            set
            {
                ViewState["CurrentPage"] = value;
            }
        }

        protected void BindDataList()
        {
            DataTable dtData = SqlDal.WorkFlowsDatabase.Instance.Employee.GetData();

            // With no rows, nothing is rebound, so the list, label and buttons keep their earlier
            // state.
            if (dtData != null && dtData.Rows != null && dtData.Rows.Count > 0)
            {
                // -2 marks "last page": with 50 rows, (50 - 1) / 24 = 2, the third page.
                if (CurrentPage == -2)
                {
                    CurrentPage = (dtData.Rows.Count - 1) / 24;
                }
                var pds = new PagedDataSource();
                var dv = dtData.DefaultView;

                pds.DataSource = dv;
                pds.AllowPaging = true;
                pds.PageSize = 24;
                pds.CurrentPageIndex = CurrentPage;
                // The label shows a 1-based page number, e.g. index 2 of 3 pages reads as page 3
                // of 3.
                lblCurrentPage.Text = "صفحه :" + (CurrentPage + 1) + " از " + pds.PageCount;

                // Disabling Prev on the first page and Next on the last keeps the index inside the
                // range PagedDataSource accepts.
                cmdPrev.Enabled = !pds.IsFirstPage;
                cmdNext.Enabled = !pds.IsLastPage;

                dtlist.DataSource = pds;
                dtlist.DataBind();
            }
        }

        protected void cmdNext_Click(object sender, EventArgs e)
        {
            CurrentPage += 1;
            BindDataList();
        }

        protected void cmdPrev_Click(object sender, EventArgs e)
        {
            CurrentPage -= 1;
            BindDataList();
        }

        protected void cmdFirst_Click(object sender, EventArgs e)
        {
            CurrentPage = 0;
            BindDataList();
        }

        protected void cmdLast_Click(object sender, EventArgs e)
        {
            CurrentPage = -2;
            BindDataList();
        }

        protected void btnSaveFromFolder_Click(object sender, EventArgs e)
        {
            var fol = new DirectoryInfo(MapPath("~/Signature"));
            var files = fol.GetFiles();
            var imc = new System.Drawing.ImageConverter();
            foreach (var fi in files)
            {
                double idd;
                // A file name that is not a number parses to 0 and is skipped by the check below;
                // 1234.png maps to employee 1234.
                double.TryParse(Path.GetFileNameWithoutExtension(fi.Name), out idd);
                if (idd >= 1)
                {
                    System.Drawing.Image img = Tools.Graphic.CreateThumbnail(100, 100, fi.FullName);
                    // ImageConverter turns the thumbnail into a byte array, which is stored
                    // against the employee number taken from the file name.
                    SqlDal.WorkFlowsDatabase.Instance.Employee.UpdateSignatureImg(idd, (byte[])imc.ConvertTo(img, typeof(byte[])));
                }
            }
        }
    }
}
