/*
 * Base for these web controls; makes WebControl render a div, not span.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZENMEFEN.Tools.Web.Base
{
    public abstract class WebObject : WebControl
    {
        public WebObject()
            : base(HtmlTextWriterTag.Div)
        {
        }
    }
}
