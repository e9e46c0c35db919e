/*
 * File-upload control that shows a preview image above the file input, laid out in a two-row HTML
 * table. CreateChildControls lets UploaderFile build its children and takes the first child as the
 * HtmlInputFile. It then adds a table whose top cell holds the image and whose bottom cell holds
 * the moved input. Client script on onchange climbs from the input to the table and sets the image
 * source to the chosen path, or back to DefaultPicture when cleared. Picture size, CSS class and
 * default picture live in ViewState and are also pushed onto the image.
 */
using System;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace ZENMEFEN.Tools.Web.Component
{
    public class UploaderPicture : UploaderFile
    {
        public UploaderPicture()
        {
            Width = new Unit("40px");
            Cursor = "Hand";
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // This must run after base.CreateChildControls, which builds the control read at index
            // 0.
            FileControl = (HtmlInputFile)Controls[0];

            HtmlTable t = new HtmlTable { Width = "100%", Height = "100%" };
            Controls.Add(t);
            HtmlTableRow rImage = new HtmlTableRow();
            HtmlTableRow rText = new HtmlTableRow();
            t.Rows.Add(rImage);
            t.Rows.Add(rText);

            HtmlTableCell cImage = new HtmlTableCell();
            HtmlTableCell cUploader = new HtmlTableCell();
            rImage.Cells.Add(cImage);
            rText.Cells.Add(cUploader);

            cImage.Align = "center";
            cImage.Controls.Add(MakeImageControl());

            // Adding the input to the cell moves it out of this control's own Controls collection.
            cUploader.Controls.Add(FileControl);
            cUploader.Height = "24px";

            // Stored as an attribute so the onchange script can read this.DefaultPicture when the
            // selection is cleared.
            FileControl.Attributes.Add("DefaultPicture", DefaultPicture);
            // Four parentElement hops climb from input to td, tr, tbody and table. Four
            // children[0] steps then descend to tbody, the first tr, its td and the img. The
            // layout built above must keep this shape.
            FileControl.Attributes.Add("onchange", "this.parentElement.parentElement.parentElement.parentElement.children[0].children[0].children[0].children[0].src=this.value ;if((this.value==null)||(this.value=='')) " +
                                                                            "this.parentElement.parentElement.parentElement.parentElement.children[0].children[0].children[0].children[0].src=this.DefaultPicture;");
        }

        protected virtual Control MakeImageControl()
        {
            Image imageControl = new Image();
            try
            {
                // Gives the image the fixed id ClientID + "_Image". Any exception in these setup
                // steps is swallowed, and the image is returned only partly configured.
                imageControl.ID = ImageContainerClientID;

                if (CssClassImage.Trim() != "")
                    imageControl.Attributes.Add("class", CssClassImage);

                imageControl.Height = PictureHeight;
                imageControl.Width = PictureWidth;
                imageControl.ImageUrl = DefaultPicture;
            }
            catch
            { }
            return imageControl;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Makes sure the table and image exist before rendering, even if nothing has built
            // them yet.
            EnsureChildControls();

            base.Render(writer);
        }

        [Description("CSS Class name applied to Image control.")]
        [Category("تنظیمات")]
        public string CssClassImage
        {
            get
            {
                object str = ViewState["CssClassImage"];
                return str != null ? (string)str : "";
            }
            set { ViewState["CssClassImage"] = value; }
        }

        [
        Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor)),
        Bindable(true),
        Description("انتخاب تصویر پیش فرض"),
        DefaultValue(""),
        Category("تنظیمات"),
        ]
        public string DefaultPicture
        {
            get
            {
                object str = ViewState["DefaultPicture"];
                return str != null ? (string)str : "";
            }
            set
            {
                ViewState["DefaultPicture"] = value;
                // Going through ImageControl calls EnsureChildControls, so setting this builds the
                // child controls at once.
                ImageControl.ImageUrl = value;
            }
        }

        private string ImageContainerClientID
        {
            get { return ClientID + "_Image"; }
        }

        protected Image ImageControl
        {
            get
            {
                EnsureChildControls();

                // Walks table, first row, first cell, image by position. It relies on the table
                // being this control's first child.
                return (Image)Controls[0].Controls[0].Controls[0].Controls[0];
            }
        }

        public Unit PictureHeight
        {
            get
            {
                var height = ViewState["PictureHeight"];
                // Unset reads as 100px; PictureWidth below uses the same default.
                return height != null ? (Unit)height : Unit.Parse("100px");
            }
            set
            {
                ViewState["PictureHeight"] = value;
                ImageControl.Height = value;
            }
        }

        public Unit PictureWidth
        {
            get
            {
                var width = ViewState["PictureWidth"];
                return width != null ? (Unit)width : Unit.Parse("100px");
            }
            set
            {
                ViewState["PictureWidth"] = value;
                ImageControl.Width = value;
            }
        }
    }
}
