/*
 * Sends one employee's stored signature image as a JPEG download, with the employee chosen by the
 * EmpNo query value. Page_Load does nothing when EmpNo is missing or the session is inactive.
 * Otherwise it serves the image only to an admin, to the user whose own number it is, or when the
 * number is in the PrintSignatures session list, and it redirects every other request. Errors are
 * saved in the session and sent to the error page by OnError.
 */
using System;
using System.Collections.Generic;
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
            // The exception is stored here so the error page can still read it after the redirect.
            Session["LastException"] = Server.GetLastError();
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
                    // A non-numeric EmpNo throws here, and OnError handles it.
                    double empNo = Convert.ToDouble(Request.QueryString["EmpNo"]);
                    // the user's own signature, any for an admin (Admin/ManageSignature.aspx), or one
                    // that the print the user last opened shows (Print.aspx)
                    var printed = Session["PrintSignatures"] as List<double>;
                    if (!mc.IsAdmin && empNo != mc.UserData.EmpNo && (printed == null || !printed.Contains(empNo)))
                    {
                        Response.Redirect("~/NotAccess.aspx");
                    }
                    Response.Buffer = true;
                    Response.Charset = "";
                    Response.Cache.SetCacheability(HttpCacheability.NoCache);
                    Response.ContentType = "image/jpeg";
                    Response.AddHeader("content-disposition", "attachment;filename=" + empNo.ToString());
                    System.Data.DataRow drEmployee = WorkFlowsDatabase.Instance.Employee.GetDataByEmpNo(empNo);
                    // When the column is DBNull, the response body is empty but the JPEG headers
                    // are still sent.
                    byte[] signatureBytes = drEmployee["SignatureImg"] is DBNull ? null : (byte[])drEmployee["SignatureImg"];
                    if (signatureBytes != null)
                    {
                        Response.BinaryWrite(signatureBytes);
                    }
                    Response.Flush();
                    Response.End();
                }
            }
        }
    }
}
