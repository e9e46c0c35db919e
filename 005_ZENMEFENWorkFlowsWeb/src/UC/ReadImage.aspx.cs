/*
 * Serves an employee's photo as an image download for the EmpNo query-string value, only while the
 * session is active, and writes nothing otherwise. The current user's own photo comes from
 * UserData when it is cached there. Any other number, or a missing cached photo, is read from the
 * employee table, and a default picture file is sent when that row has no image. Errors are stored
 * in the session and the browser is sent to the error page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.Web;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class ReadImage : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected override void OnError(EventArgs e)
        {
            Session["LastException"] = Context.Server.GetLastError();
            Response.Redirect("~/Err.aspx");

            base.OnError(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["EmpNo"] != null)
            {
                MainCls mc = new MainCls();
                if (mc.IsSessionActive)
                {
                    // A non-numeric value makes this conversion throw, which goes through OnError
                    // to the error page.
                    double empNo = Convert.ToDouble(Request.QueryString["EmpNo"]);

                    Response.Buffer = true;
                    Response.Charset = "";
                    Response.Cache.SetCacheability(HttpCacheability.NoCache);
                    Response.ContentType = "image/jpeg";
                    Response.AddHeader("content-disposition",
                     "attachment;filename=" + empNo.ToString());
                    if (empNo != mc.UserData.EmpNo || mc.UserData.EmpImg == null)
                    {
                        System.Data.DataRow row = WorkFlowsDatabase.Instance.Employee.GetDataByEmpNo(empNo);
                        byte[] img = row["Img"] is DBNull ? null : (byte[])row["Img"];

                        if (img != null)
                            Response.BinaryWrite(img);
                        else
                        {
                            System.Drawing.Image defaultImg = System.Drawing.Image.FromFile(Server.MapPath(ResolveUrl("~/Style/img/person-256.png")));
                            var converter = new System.Drawing.ImageConverter();
                            Response.BinaryWrite((byte[])converter.ConvertTo(defaultImg, typeof(byte[])));
                        }
                    }
                    else
                        Response.BinaryWrite(mc.UserData.EmpImg);

                    Response.Flush();
                    // Ending the response stops the page from rendering its own markup after the
                    // image bytes.
                    Response.End();
                }
            }
        }
    }
}
