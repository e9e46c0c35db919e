using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Web;
namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class ReadSignature : System.Web.UI.Page
    {
        protected override void OnError(EventArgs e)
        {
            // The exception is stored in Session for Err.aspx to read after the redirect.
            Session["LastException"] = Server.GetLastError();
            Response.Redirect("~/Err.aspx");
            base.OnError(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Nothing is written when EmpNo is missing or the session is inactive.
            if (Request.QueryString["EmpNo"] != null)
            {
                MainCls mc = new MainCls();
                if (mc.IsSessionActive)
                {
                    // A non-numeric EmpNo throws here and is handled by OnError.
                    double empNo = Convert.ToDouble(Request.QueryString["EmpNo"]);
                    Response.Buffer = true;
                    Response.Charset = "";
                    Response.Cache.SetCacheability(HttpCacheability.NoCache);
                    Response.ContentType = "image/jpeg";
                    // The download name is the bare employee number, without an extension.
                    Response.AddHeader("content-disposition", "attachment;filename=" + empNo.ToString());
                    System.Data.DataRow drEmployee = WorkFlowsDatabase.Instance.Employee.GetDataByEmpNo(empNo);
                    byte[] signatureBytes = drEmployee["SignatureImg"] is DBNull ? null : (byte[])drEmployee["SignatureImg"];
                    // An employee without a signature gets an empty image body.
                    if (signatureBytes != null)
                    {
                        Response.BinaryWrite(signatureBytes);
                    }
                    Response.Flush();
                    // Ending the response keeps the page markup out of the image bytes.
                    Response.End();
                }
            }
        }
    }
}
