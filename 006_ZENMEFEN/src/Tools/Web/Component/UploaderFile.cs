/*
 * Wraps a browser file input as an ASP.NET server control: it reads the posted file from the
 * request, checks its extension against a comma-separated filter, and saves it under a generated
 * name in a server directory. Settings are kept in ViewState so they survive postbacks. OnInit
 * registers the control for postback data, so LoadPostData runs on each postback, and a true
 * result leads the page to call RaisePostDataChangedEvent, which raises FileSelected. Saving
 * happens only when a caller invokes UploadSelectedFile, which records NewFileName and then raises
 * FileSaved.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.UI;
using ZENMEFEN.Tools.Web.Base;

namespace ZENMEFEN.Tools.Web.Component
{
    public class UploaderFile : VisibleControl, IPostBackDataHandler
    {
        /// <summary>
        /// Identity keys for the control's Events list, one per event, so each event's handlers are
        /// stored and found separately.
        /// </summary>
        private static readonly Object EventFileSaved = new Object();
        private static readonly Object EventFileSelected = new Object();
        public HtmlInputFile FileControl;

        public UploaderFile()
        {
            // Constructor defaults; attributes declared on the page are applied after construction
            // and replace them.
            BorderWidth = new Unit("3px");
            BorderStyle = BorderStyle.Double;
            Width = new Unit("224px");
            Height = new Unit("24px");
        }

        [Description("CSS Class name applied to file select control.")]
        [Category("تنظیمات")]
        public string CssClassFileSelect
        {
            get
            {
                object str = ViewState["CssClassFileSelect"];
                return str != null ? (string)str : "";
            }
            set { ViewState["CssClassFileSelect"] = value; }
        }

        /// <summary>
        /// Matches the ID given to the child input in CreateChildControls.
        /// </summary>
        private string FileContainerClientID
        {
            get { return ClientID + "_File"; }
        }

        [Description("ْلیست فایلهای مجاز جهت ارسال از طرف کاربر را تعیین می نماید")]
        public string FileFilter
        {
            get
            {
                object str = ViewState["FileFilter"];
                return str != null ? (string)str : "PDF,TXT";
            }
            // Upper-casing on assignment lets IsValidFile compare directly with the upper-cased
            // extension; assigning null throws NullReferenceException from ToUpper.
            set { ViewState["FileFilter"] = value.ToUpper(); }
        }

        [Description("جهت نگهداری نام فایل قبل از ارسال به کلاینت جهت بررسی تغییر آن")]
        public string LastFileName
        {
            get
            {
                var value = ViewState["LastFileName"];
                return value != null ? value.ToString() : "";
            }
            set { ViewState["LastFileName"] = value; }
        }

        [
            Description("نام فایل تولید شده بعد از عملیات ثبت فایل بر روی سرور می باشد"),
            Browsable(false)
        ]
        public string NewFileName
        {
            get
            {
                var value = ViewState["NewFileName"];
                return value != null ? value.ToString() : "";
            }
            set { ViewState["NewFileName"] = value; }
        }

        [Description("مسیر فیزیکی بر روی سرور جهت ذخیره فایل می باشد")]
        public string PhysicalSavePathOnServer
        {
            get
            {
                var path = ViewState["PhysicalSavePathOnServer"];
                // When unset, this is "C:" plus the platform directory separator.
                return path != null ? (string)path : ("C:" + Path.DirectorySeparatorChar);
            }
            set
            {
                // A relative path is resolved against the process's current directory;
                // Directory.Exists is the only check made before the full path is stored.
                string path = Path.GetFullPath(value);
                if (!Directory.Exists(path))
                    throw new Exception("Path not exist OR Directory Have not Write Permition");

                ViewState["PhysicalSavePathOnServer"] = path;
            }
        }

        [Browsable(false)]
        public HttpPostedFile PostedFile
        {
            // The browser posts the file under the input's name, its UniqueID (inside a naming container
            // that is not the ClientID).
            get
            {
                // FileControl is assigned in CreateChildControls, so it must exist before its
                // UniqueID is read here.
                EnsureChildControls();
                return Context.Request.Files[FileControl.UniqueID];
            }
        }

        [Description("به نام فایل تولید شده توسط کنترل اضافه می گردد")]
        public string PrefixFilename
        {
            get
            {
                var value = ViewState["PrefixFilename"];
                return value != null ? value.ToString() : "";
            }
            set { ViewState["PrefixFilename"] = value; }
        }

        [Description("Fires when Uploaded file saved on server successfuly.")]
        public event FileSavedEventHandler FileSaved
        {
            add { Events.AddHandler(EventFileSaved, value); }
            remove { Events.RemoveHandler(EventFileSaved, value); }
        }

        [Description("Fires when user select a file in client.")]
        public event FileSelectedEventHandler FileSelected
        {
            add { Events.AddHandler(EventFileSelected, value); }
            remove { Events.RemoveHandler(EventFileSelected, value); }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            HtmlInputFile c = new HtmlInputFile();
            c.Style.Add("width", "100%");
            c.Style.Add("Height", "100%");
            // The child ID is built from this control's ClientID with "_File" appended.
            c.ID = ClientID + "_File";
            c.Attributes.Add("runat", "server");
            if (CssClassFileSelect.Trim() != "")
                c.Attributes.Add("class", CssClassFileSelect);
            // A disabled input is not submitted by the browser, so a disabled control receives no
            // file.
            c.Disabled = !Enabled;
            FileControl = c;


            Controls.Add(c);
        }


        protected virtual string GenerateUniqueFileName()
        {
            // Date parts are not zero-padded, so hour 9 appears as "9". The GUID in "N" format, 32
            // hex digits without hyphens, is what keeps two names from the same second apart.
            return DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + "-" + DateTime.Now.Hour + "-" +
                   DateTime.Now.Minute + "-" + DateTime.Now.Second + "-" + Guid.NewGuid().ToString("N");
        }

        protected virtual string GetNewFileName()
        {
            // The extension includes its dot and is upper-cased, so "report.pdf" contributes
            // ".PDF".
            return GenerateUniqueFileName() + SelectedFileExtension();
        }

        public virtual bool IsSelectedFile()
        {
            // A file input posted with nothing chosen counts as no selection because its length is
            // zero.
            return PostedFile != null && PostedFile.ContentLength > 0;
        }

        public virtual bool IsValidFile()
        {
            if (!IsSelectedFile())
                return false;

            // With FileFilter "PDF, TXT", the items are "PDF" and " TXT", and each is trimmed
            // before comparison. A file "a.pdf" gives ".PDF", then "PDF", which matches the first
            // item. A file with no extension gives "", which matches only an empty item, such as
            // the one produced by a trailing comma.
            string[] allowedValues = FileFilter.Split(",".ToCharArray());
            int alwdItemsLen = allowedValues.Length;
            string strSelectedFileExtension = SelectedFileExtension().ToUpper().Trim().Replace(".", "");
            if (alwdItemsLen > 0)
            {
                for (int i = 0; i < alwdItemsLen; i++)
                {
                    if (allowedValues[i].Trim() == strSelectedFileExtension)
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // The result depends only on the request's files, so every postback that carries a
            // non-empty file counts as a change.
            return PostedFile != null && PostedFile.ContentLength > 0;
        }

        protected virtual void OnFileSaved()
        {
            var fileSaved = (FileSavedEventHandler)Events[EventFileSaved];
            if (fileSaved != null)
                fileSaved(this, NewFileName);
        }

        protected virtual void OnFileSelected(EventArgs e)
        {
            var fileSelected = (FileSelectedEventHandler)Events[EventFileSelected];
            if (fileSelected != null)
                fileSelected(this, e);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Registration makes the page call LoadPostData even when no form field is posted
            // under this control's UniqueID.
            if (Page != null)
                Page.RegisterRequiresPostBack(this);
        }

        public void RaisePostDataChangedEvent()
        {
            // The page calls this after LoadPostData has returned true.
            OnFileSelected(EventArgs.Empty);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Guarantees the child input exists before the base class renders the children.
            EnsureChildControls();

            base.Render(writer);
        }

        public virtual string SelectedFileExtension()
        {
            return IsSelectedFile() ? Path.GetExtension(PostedFile.FileName).ToUpper() : "";
        }

        public virtual string SelectedFileName()
        {
            return IsSelectedFile() ? Path.GetFileName(PostedFile.FileName) : "";
        }

        public virtual string UploadSelectedFile()
        {
            // The name is prefix, then date stamp and GUID, then extension. With prefix "doc_" it
            // becomes "doc_" + stamp + "-" + GUID + ".PDF". No IsValidFile check is made here. An
            // empty string is returned when no file was posted.
            string fileName = PrefixFilename.Trim() + GetNewFileName();
            return UploadSelectedFile(fileName) ? fileName : "";
        }

        public virtual bool UploadSelectedFile(string DestinationFileName)
        {
            string path = PhysicalSavePathOnServer;
            DestinationFileName = path + Path.DirectorySeparatorChar + DestinationFileName;

            bool result = false;
            var file = PostedFile;
            if (file != null && file.ContentLength != 0)
            {
                // Clearing the name first means a SaveAs that throws leaves NewFileName empty and
                // raises no FileSaved event.
                NewFileName = "";
                file.SaveAs(DestinationFileName);
                result = true;
                NewFileName = Path.GetFileName(DestinationFileName);
                OnFileSaved();
            }

            return result;
        }
    }
}
