using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZENMEFEN.Tools.Web
{
    /// <summary>
    /// نوع تراز برای نمایش کنترل
    /// </summary>
    public enum ControlDirectionEnum
    {
        /// <summary>
        /// تراز به صورت پیش فرض
        /// </summary>
        Inherited,
        /// <summary>
        /// تراز به صورت راست به چپ
        /// </summary>
        RightToLeft,
        /// <summary>
        /// تراز به صورت چپ به راست
        /// </summary>
        LeftToRight
    }
}
