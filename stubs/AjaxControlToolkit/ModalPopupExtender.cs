// AjaxControlToolkit replacement: ModalPopupExtender shows/hides its popup panel (server Show/Hide, client clicks).
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Shows the control named by PopupControlID as a modal box over a backdrop. Show()/Hide() decide on the
    /// server for the response at hand; a click on TargetControlID shows it in the browser, CancelControlID hides it.
    /// </summary>
    [NonVisualControl]
    public class ModalPopupExtender : Control
    {
        public string TargetControlID
        {
            get { return (string)ViewState["TargetControlID"] ?? ""; }
            set { ViewState["TargetControlID"] = value; }
        }

        public string PopupControlID
        {
            get { return (string)ViewState["PopupControlID"] ?? ""; }
            set { ViewState["PopupControlID"] = value; }
        }

        public string CancelControlID
        {
            get { return (string)ViewState["CancelControlID"] ?? ""; }
            set { ViewState["CancelControlID"] = value; }
        }

        public string BackgroundCssClass
        {
            get { return (string)ViewState["BackgroundCssClass"] ?? ""; }
            set { ViewState["BackgroundCssClass"] = value; }
        }

        /// <summary>Whether the popup is shown in this response: only when Show() was the last call of this request.</summary>
        public bool IsShown { get; private set; }

        public void Show()
        {
            IsShown = true;
        }

        public void Hide()
        {
            IsShown = false;
        }

        private Control Find(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            for (Control c = NamingContainer ?? Page; c != null; c = c.NamingContainer)
            {
                Control found = c.FindControl(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        private string BackgroundId
        {
            get { return ClientID + "_backgroundElement"; }
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            Control popup = Find(PopupControlID);
            if (popup == null)
                return;
            CssStyleCollection style = popup is WebControl ? ((WebControl)popup).Style
                : popup is HtmlControl ? ((HtmlControl)popup).Style : null;
            if (style == null)
                return;
            style["display"] = IsShown ? "block" : "none";
            style["position"] = "fixed";
            style["z-index"] = "10001";
            style["left"] = "50%";
            style["top"] = "50%";
            style["transform"] = "translate(-50%,-50%)";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            Control popup = Find(PopupControlID);
            if (popup == null)
                return;
            writer.AddAttribute(HtmlTextWriterAttribute.Id, BackgroundId);
            if (BackgroundCssClass.Length > 0)
                writer.AddAttribute(HtmlTextWriterAttribute.Class, BackgroundCssClass);
            writer.AddStyleAttribute("position", "fixed");
            writer.AddStyleAttribute("left", "0");
            writer.AddStyleAttribute("top", "0");
            writer.AddStyleAttribute("width", "100%");
            writer.AddStyleAttribute("height", "100%");
            writer.AddStyleAttribute("z-index", "10000");
            writer.AddStyleAttribute("display", IsShown ? "block" : "none");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderEndTag();

            string show = "document.getElementById('" + popup.ClientID + "').style.display='block';document.getElementById('" + BackgroundId + "').style.display='block';return false;";
            string hide = "document.getElementById('" + popup.ClientID + "').style.display='none';document.getElementById('" + BackgroundId + "').style.display='none';return false;";
            writer.Write("<script type=\"text/javascript\">(function(){");
            WriteClick(writer, Find(TargetControlID), show);
            WriteClick(writer, Find(CancelControlID), hide);
            writer.Write("})();</script>");
        }

        private static void WriteClick(HtmlTextWriter writer, Control control, string body)
        {
            if (control == null)
                return;
            writer.Write("var e=document.getElementById('" + control.ClientID + "');if(e){e.onclick=function(){" + body + "};}");
        }
    }
}
