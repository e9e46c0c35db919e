/*
 * Handles image attachments for a request. Each upload is saved into a temporary folder as
 * "{UniqId}@{name}", and a thumbnail is made beside it. The list box shows those temporary
 * thumbnails together with thumbnails already filed under "{RequestID}@" in the main folder. Once
 * the request has an id, MoveTo moves the temporary files into the main folder under that id;
 * DeleteAfterCancel removes them instead. SetVisible rebuilds the list from disk and shows or
 * hides rows by PageMode, and PreRender displays the selected thumbnail as a link to the full
 * image.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ZENMEFEN.Tools;
using System.Collections.Generic;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Web;
namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class imageUploadControl : BaseUC
    {
        private string _uploadFolder = "Attachment/Attachment_Temp";
        private string _mainUploadFolder = "Attachment";
        private int _height = 100;
        private int _width = 100;
        /// <summary>
        /// The value is created lazily and kept in the session under "UniqId". Every instance of
        /// this control in the same session therefore shares the same temporary file prefix until
        /// the session value changes.
        /// </summary>
        public string UniqId
        {
            get
            {
                if (Session["UniqId"] != null && Session["UniqId"].ToString() != "")
                    return Session["UniqId"].ToString();
                UniqId = UtilitiesTools.MakeUniqName();
                return UniqId;
            }
            set { Session["UniqId"] = value; }
        }
        public string ImageUploadFolder
        {
            get { return _uploadFolder; }
            set { _uploadFolder = value; }
        }

        public string MainUploadFolder
        {
            get { return _mainUploadFolder; }
            set { _mainUploadFolder = value; }
        }
        /// <summary>
        /// Height and Width are the display size of the preview in pixels. The thumbnail file
        /// itself is always generated at 100 by 100.
        /// </summary>
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {



        }

        /// <summary>
        /// When the list is not empty, selectIndex must be a valid index. The upload and warning
        /// rows show only in CanNew or CanEdit mode; in any other mode the warning shows only while
        /// there is a preview. The upload button posts back to the current absolute URL, query
        /// string included.
        /// </summary>
        public void SetVisible(int selectIndex)
        {
            Filllb_Attachments();
            if (AttList.Items.Count > 0)
            {
                AttList.SelectedIndex = selectIndex;
                trShowPreview.Visible = true;
            }
            else
            {
                trShowPreview.Visible = false;
            }
           
            trWarning.Visible = false;
            trUpload.Visible = false;
            if (PageMode == PageModeEnum.CanNew || PageMode == PageModeEnum.CanEdit)
            {
                trUpload.Visible = true;
                trWarning.Visible = true;
            }
            else if (trShowPreview.Visible)
                trWarning.Visible = true;

            btnUpload.PostBackUrl = Request.Url.AbsoluteUri;
        }

        /// <summary>
        /// Lists only thumbnails, meaning names containing "thu." in any case. Files already filed
        /// for RequestID come first, then the temporary ones. The temporary folder is created first
        /// if it does not exist.
        /// </summary>
        private void Filllb_Attachments()
        {

            AttList.Items.Clear();
            ListItem item;
            string[] substrings = new string[0];
            if (!Directory.Exists(Server.MapPath("~/" + ImageUploadFolder)))
                Directory.CreateDirectory(Server.MapPath("~/" + ImageUploadFolder));
            var allFiles = Directory.GetFiles(Server.MapPath("~/" + ImageUploadFolder)).Where(c => c.ToLower().Contains("thu.") && c.Contains(UniqId + "@"));
            IList<string> allThimbnailFiles = allFiles as IList<string> ?? allFiles.ToList();
            foreach (string file in allThimbnailFiles.Where(c => Directory.GetCreationTime(c) < (DateTime.Now.AddHours(-24))))
            {
                if (!file.Contains(UniqId + "@"))
                {
                    File.Delete(file);
                    if (File.Exists(file.Replace("_Thu.", ".")))
                        File.Delete(file.Replace("_Thu.", "."));
                    allThimbnailFiles.ToList().Remove(file);
                }
            }
            if (RequestID > 0)
            {
                var allSavedFiles = Directory.GetFiles(Server.MapPath("~/" + MainUploadFolder)).Where(c => c.ToLower().Contains("thu.") && Path.GetFileName(c).StartsWith(RequestID.ToString() + "@", StringComparison.Ordinal));
                foreach (string file in allSavedFiles)
                {
                    var tstr = Path.GetFileName(file);
                    if (tstr != null)
                        substrings = tstr.Split('@');
                    item = new ListItem(substrings[1], string.Format("{0}/{1}", MainUploadFolder, Path.GetFileName(file)));
                    AttList.Items.Add(item);
                }
            }
            foreach (string file in allThimbnailFiles)
            {
                var tStr = Path.GetFileName(file);
                if (tStr != null)
                    substrings = tStr.Split('@');
                item = new ListItem(substrings[1], string.Format("{0}/{1}", ImageUploadFolder, Path.GetFileName(file)));
                AttList.Items.Add(item);
            }
        }

        /// <summary>
        /// The preview shows only if the selected file still exists on disk. Its link swaps "_Thu."
        /// for "." so that it points at the full-size image.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            var currentItem = AttList.SelectedItem;
            if (currentItem == null) return;
            if (File.Exists(Server.MapPath("~/" + currentItem.Value)))
            {
                lblImageName.Text = currentItem.Text;
                imgUploaded.Visible = true;
                imgUploaded.ImageUrl = "~/" + currentItem.Value;
                imgUploaded.NavigateUrl = imgUploaded.ImageUrl.Replace("_Thu.", ".");
                imgUploaded.Height = Unit.Pixel(Height);
                imgUploaded.Width = Unit.Pixel(Width);
            }
            else
                lblImageName.Text = "فایل مورد نظر وجود ندارد";
        }

        /// <summary>
        /// Only whitelisted extensions are saved. A file with the same generated name is deleted
        /// first, together with its thumbnail, so re-uploading replaces it. The list is then
        /// rebuilt from disk and the last item is selected.
        /// </summary>
        protected void btnUpload_Click(object sender, EventArgs e)
        {
            bool fileExtend = false;
            string fileNameWithoutPath = "";
            string fileName;
            string serverUploadFolder = Server.MapPath("~/" + ImageUploadFolder);
            if (EditAttachment.HasFile)
            {
                var f = EditAttachment.FileName;
                fileNameWithoutPath = Path.GetFileName(f);
                string fileExtension = Path.GetExtension(f);
                fileExtend = isFileAllowed(fileExtension);
            }
            if (fileExtend)
            {
                fileName = GetUniqueUploadFileName(serverUploadFolder, fileNameWithoutPath);
                try
                {
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                        if (File.Exists(Graphic.GetThumbnailFilePath(fileName)))
                            File.Delete(Graphic.GetThumbnailFilePath(fileName));
                    }
                    EditAttachment.SaveAs(fileName);
                    Graphic.MakeThumbnailFromPicture(fileName, 100, 100);
                    ListItem item = new ListItem(fileNameWithoutPath, string.Format("{0}/{1}@{2}", ImageUploadFolder, UniqId, fileNameWithoutPath));
                    AttList.Items.Add(item);
                    lblMessage.Text = "در سرور ذخیره شد";
                    SetVisible(AttList.Items.Count - 1);
                }
                catch (Exception ex)
                {
                    lblMessage.Text = ex.Message;
                }
            }
            else
                lblMessage.Text = "فایل انتخابی غیر مجاز می باشد";
        }

        private bool isFileAllowed(string fileExtension)
        {
            const string strFileTypes = @".jpg,.gif,.png,.jpeg,.bmp";
            bool fileAllow = false;
            string[] arrFileTypes = strFileTypes.Split(',');
            foreach (string fileType in arrFileTypes)
            {
                // The extension is lowercased before the comparison, so ".JPG" passes, while a
                // file without an extension never matches.
                if (fileType == fileExtension.ToLower())
                {
                    fileAllow = true;
                    break;
                }
            }
            return fileAllow;
        }

        private string GetUniqueUploadFileName(string uploadPath, string fileName)
        {
            // Spaces become underscores, so "my photo.jpg" is saved as
            // "{folder}/{UniqId}@my_photo.jpg".
            return (uploadPath + "/" + UniqId + "@") + fileName.Replace(" ", "_");
        }

        /// <summary>
        /// Moves every temporary file that carries the session prefix, originals and thumbnails
        /// alike. Each one is renamed to "{reqId}@{name}" in the main folder, where
        /// Filllb_Attachments finds it once RequestID equals reqId. The method returns true
        /// whenever no exception is thrown.
        /// </summary>
        public bool MoveTo(int reqId)
        {
            var allSavedFiles = Directory.GetFiles(Server.MapPath("~/" + ImageUploadFolder)).Where(c => c.Contains(UniqId + "@"));
            string path = Server.MapPath("~/" + MainUploadFolder);
            foreach (string file in allSavedFiles)
            {
                string fname = Path.GetFileName(file);
                if (fname != null)
                {
                    var dest = System.IO.Path.Combine(path, fname.Replace(UniqId + "@", reqId.ToString() + "@"));
                    System.IO.File.Move(file, dest);
                }
            }
            return true;
        }

        /// <summary>
        /// Removes every temporary file with the session prefix, originals and thumbnails alike;
        /// the main folder is not touched.
        /// </summary>
        public bool DeleteAfterCancel()
        {
            var allSavedFiles = Directory.GetFiles(Server.MapPath("~/" + ImageUploadFolder)).Where(c => c.Contains(UniqId + "@"));
            foreach (string file in allSavedFiles)
            {
                System.IO.File.Delete(file);
            }
            return true;
        }
    }
}
