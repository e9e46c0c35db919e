/*
 * Declares a page-change event payload holding the current page number, total pages and page size,
 * a matching delegate type, and a print helper. The helper renders one control inside a new page
 * and form, replaces the current response with that HTML followed by a window.print call, and then
 * ends the response.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;

public class CustomPageChangeArgs : EventArgs
{
    #region PrivateFields

    private int _currentPageNumber;
    private int _totalPages;
    private int _currentPageSize;

    #endregion

    #region PublicFields

    public int CurrentPageNumber
    {
        set
        {
            _currentPageNumber = value;
        }
        get
        {
            return _currentPageNumber;
        }
    }

    public int TotalPages
    {
        set
        {
            _totalPages = value;
        }
        get
        {
            return _totalPages;
        }
    }

    public int CurrentPageSize
    {
        set
        {
            _currentPageSize = value;
        }
        get
        {
            return _currentPageSize;
        }
    }
    #endregion
}
public class CustomDelegateClass
{
    public delegate void PageChangedEventHandler(object sender, CustomPageChangeArgs e);
   
    public static void PrintWebControl(System.Web.UI.Control ctrl)
    {
        PrintWebControl(ctrl, string.Empty);
    }

    public static void PrintWebControl(System.Web.UI.Control ctrl, string Script)
    {
        StringWriter stringWrite = new StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
        // WebControl instances are stretched to full width for the printout; other controls keep
        // their own sizing.
        if (ctrl is System.Web.UI.WebControls.WebControl)
        {
            System.Web.UI.WebControls.Unit w = new System.Web.UI.WebControls.Unit(100, System.Web.UI.WebControls.UnitType.Percentage); ((System.Web.UI.WebControls.WebControl)ctrl).Width = w;
        }
        System.Web.UI.Page pg = new System.Web.UI.Page();
        pg.EnableEventValidation = false;
        if (Script != string.Empty)
        {
            pg.ClientScript.RegisterStartupScript(pg.GetType(), "PrintJavaScript", Script);
        }
        // Many server controls must sit inside a server form to render, so the control goes into a
        // new HtmlForm on the throwaway page; adding it also removes it from its current parent.
        System.Web.UI.HtmlControls.HtmlForm frm = new System.Web.UI.HtmlControls.HtmlForm();
        pg.Controls.Add(frm);
        frm.Attributes.Add("runat", "server");
        frm.Controls.Add(ctrl);
        pg.DesignerInitialize();
        pg.RenderControl(htmlWrite);
        string strHTML = stringWrite.ToString();
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.Write(strHTML);

        HttpContext.Current.Response.Write("<script>window.print();</script>");
        // Ending the response stops the rest of the page lifecycle, so nothing from the original
        // page follows the printout.
        HttpContext.Current.Response.End();
    }
}
