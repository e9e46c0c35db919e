/*
 * Holds one attachment of a request. It is built either with its bytes and thumbnail bytes, or
 * with its bytes and a file path. It works out the thumbnail's path from that file path, and it
 * inherits IsDell and shallow cloning from BaseRow.
 */
namespace ZENMEFEN.WorkFlows.Model
{
    public class AttachmentRow : BaseRow
    {
        public AttachmentRow()
        {
        }

        public AttachmentRow(int attachmentId,
                             int requestId,
                             string name,
                             byte[] attachment,
                             byte[] attachmentThu,
                             string attachmentType)
        {
            AttachmentId = attachmentId;
            RequestId = requestId;
            Name = name;
            Attachment = attachment;
            AttachmentThu = attachmentThu;
            AttachmentType = attachmentType;
        }

        /// <summary>
        /// Sets AttachmentId to 0 and leaves AttachmentThu null. It is the only constructor that
        /// fills EmpNo and AttachmentPath, which AttachmentThuPath depends on.
        /// </summary>
        public AttachmentRow(int requestId,
                             string name,
                             byte[] attachment,
                             string attachmentType,
                             double empNo,
                             string attachmentPath)
        {
            AttachmentId = 0;
            RequestId = requestId;
            Name = name;
            Attachment = attachment;
            AttachmentType = attachmentType;
            EmpNo = empNo;
            AttachmentPath = attachmentPath;
        }

        public string AttachmentPath { set; get; }

        /// <summary>
        /// Inserts "_Thu" before the extension, so "docs/a.jpg" gives "docs/a_Thu.jpg". A path with
        /// no extension, or a null path, yields an empty string rather than a path.
        /// </summary>
        public string AttachmentThuPath
        {
            get
            {
                string strExt = System.IO.Path.GetExtension(AttachmentPath);
                if (!string.IsNullOrEmpty(strExt))
                {
                    string strExTrim = strExt.Trim();
                    return AttachmentPath.Replace(strExTrim, "_Thu" + strExTrim);
                }

                return string.Empty;

            }

        }
        public double EmpNo { set; get; }
        public int AttachmentId { set; get; }
        public int RequestId { set; get; }
        public string Name { set; get; }
        public byte[] Attachment { set; get; }
        public byte[] AttachmentThu { set; get; }
        public string AttachmentType { set; get; }

    }
}
