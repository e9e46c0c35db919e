/*
 * Abstract base for div-based web controls that keeps Alpha, Cursor, Direction, HorizontalAlign
 * and Selectable in ViewState. At render time it turns them into HTML attributes and inline
 * styles. AddAttributesToRender writes these first and then calls the base, so the standard
 * WebControl attributes follow. Cursor is free text. When it matches a CursorEnum name it is
 * rewritten as a hyphenated CSS keyword; otherwise it is written as given.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace ZENMEFEN.Tools.Web.Base
{
    public abstract class VisibleControl : WebObject
    {
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Full opacity writes no filter. Alpha 40, for example, writes opacity=40.
            if (Alpha != 100)
                writer.AddStyleAttribute("filter",
                    "progid:DXImageTransform.Microsoft.Alpha(opacity=" + Alpha + ");");

            // Inherited writes no dir attribute, leaving the direction to the page.
            if ((Direction == ControlDirectionEnum.RightToLeft) || (Direction == ControlDirectionEnum.LeftToRight))
            {
                writer.AddAttribute("dir", Direction == ControlDirectionEnum.LeftToRight ? "ltr" : "rtl");
            }

            // Always written, so the default renders as align="NotSet".
            writer.AddAttribute("align", Enum.Format(typeof(HorizontalAlign), HorizontalAlign, "G"));

            // This goes into the control's own Attributes collection, not the writer;
            // base.AddAttributesToRender then writes it out.
            if (!Selectable)
                Attributes.Add("UNSELECTABLE", "ON");
            if (Cursor.Trim() != "")
                writer.AddStyleAttribute("CURSOR", "'" + GetCursorStyle() + "'");
            base.AddAttributesToRender(writer);
        }

        // in the following method I replace _ chars with -(desh) chars because of defect in enum behaviure in my component
        private string GetCursorStyle()
        {
            string result = Cursor;
            CursorEnum? c = null;
            try
            {
                // Parsing ignores case. An unknown name throws, the exception is swallowed, and c
                // stays null, so the raw Cursor text is used. For example, "ColResize" becomes
                // "colresize" and then "col-resize", while "Hand" becomes "hand".
                c = (CursorEnum)Enum.Parse(typeof(CursorEnum), result, true);
            }
            catch
            {

            }

            if (c != null)
            {
                result = ((CursorEnum)c).ToString().ToLower().Replace("n_resize", "N-resize").Replace(
                    "ne_resize", "NE-resize").Replace("nw_resize", "NW-resize").Replace(
                    "w_resize", "W-resize").Replace("e_resize", "E-resize").Replace(
                    "sw_resize", "SW-resize").Replace("se_resize", "SE-resize").Replace(
                    "s_resize", "S-resize").Replace("allscroll", "all-scroll").Replace(
                    "colresize", "col-resize").Replace("nodrop", "no-drop").Replace(
                    "notallowed", "not-allowed").Replace("rowresize", "row-resize").Replace(
                    "verticaltext", "vertical-text");
            }
            return result;
        }

        /// <summary>
        /// Unset reads as 100. The setter throws for values above 100; a byte can never be
        /// negative.
        /// </summary>
        [DefaultValue(100), Description("مقداری بین 1 تا 100 جهت تعیین میزان شفافیت کنترل")]
        public byte Alpha
        {
            get
            {
                object alpha = ViewState["Alpha"];
                return alpha != null ? Convert.ToByte(alpha) : (byte)100;
            }
            set
            {
                if (value > 100 || value < 0)
                    throw new Exception("valid Alpha Value Should Be Between 0 To 100");

                ViewState["Alpha"] = value;
            }
        }

        /// <summary>
        /// Any string is accepted. Unset reads as "Default".
        /// </summary>
        [DefaultValue("Default"), Description("تعیین می نماید که در هنگام قرار گرفتن اشاره گر ماوس اشاره گر آن به چه شکلی باشد")]
        [TypeConverter(typeof(CursorEnumConverter))]
        public string Cursor
        {
            get
            {
                object str = ViewState["Cursor"];
                return str != null ? str.ToString() : "Default";
            }
            set { ViewState["Cursor"] = value; }
        }

        [DefaultValue(ControlDirectionEnum.Inherited), Description("نوع تراز کنترل را مشخص می نماید")]
        public virtual ControlDirectionEnum Direction
        {
            get
            {
                object dir = ViewState["Direction"];
                // Unset reads as Inherited.
                return dir != null ? (ControlDirectionEnum)dir : ControlDirectionEnum.Inherited;
            }
            set { ViewState["Direction"] = value; }
        }

        [DefaultValue(HorizontalAlign.NotSet)]
        public HorizontalAlign HorizontalAlign
        {
            get
            {
                object ht = ViewState["HorizontalAlign"];
                return ht != null ? (HorizontalAlign)ht : HorizontalAlign.NotSet;
            }
            set { ViewState["HorizontalAlign"] = value; }
        }

        [DefaultValue(true), Description("تعیین می نماید که کنترل سمت کلاینت با اشاره گر ماوس قابل انتخاب هست یا نه")]
        public virtual bool Selectable
        {
            get
            {
                object sel = ViewState["Selectable"];
                // Unset reads as true.
                return sel != null ? Convert.ToBoolean(sel) : true;
            }
            set { ViewState["Selectable"] = value; }
        }
    }
}
