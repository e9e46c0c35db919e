/*
 * Manages request attachments: most members pass their arguments straight to stored procedures and
 * return the affected-row count or a DataTable. The public Insert first moves an uploaded file out
 * of an Attachment_Temp subfolder into the attachment folder, then records the row. Every path it
 * builds goes through CombineInFolder. SelectByRequestId reads rows through a data reader and maps
 * each one into an AttachmentRow list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;
using ZENMEFEN.WorkFlows.Model;
using System.IO;


namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// کلاس پیوست‌ها 
    /// </summary>
    public class Attachment : BaseDAL
    {
        #region Constructor

        public Attachment(WorkFlowsDatabase owner) : base(owner) { }

        #endregion

        /// <summary>
        /// حذف اطلاعات پیوست
        /// </summary>
        /// <param name="attachmentId">شماره پیوست</param>
        public int Delete(int attachmentId)
        {
            return ExecuteNonQuery("WF_Attachment_Delete", attachmentId);
        }

        /// <summary>
        /// حذف اطلاعات پیوست 
        /// </summary>
        /// <param name="requestId">شماره درخواست</param>
        public int DeleteByRequestId(int requestId)
        {
            return ExecuteNonQuery("WF_Attachment_DeleteByRequestID", requestId);
        }

        /// <summary>
        /// افزودن اطلاعات پیوست
        /// </summary>
        /// <returns>نتیجه افزودن</returns>
        private int Insert(int requestId, string name, byte[] attachment, byte[] attachmentThu, string attachmentType)
        {
            return ExecuteNonQuery("WF_Attachment_Insert", requestId, name, attachment, attachmentThu, attachmentType);
        }

        /// <summary>
        /// The move comes before the database insert, so a failed move leaves no row behind. The
        /// stored file is renamed to "&lt;RequestId&gt;_&lt;Name&gt;", e.g. request 42 and "a.pdf"
        /// become "42_a.pdf". The content and thumbnail arguments are passed as null, so only the
        /// name and type identify the file. If the insert fails after the move, the file stays in
        /// its new place.
        /// </summary>
        public int Insert(AttachmentRow attRow , string attachmentPath)
        {
            File.Move(CombineInFolder(Path.Combine(attachmentPath, "Attachment_Temp"), attRow.Name), CombineInFolder(attachmentPath, attRow.RequestId.ToString() + "_" + attRow.Name));

            return ExecuteNonQuery("WF_Attachment_Insert", attRow.RequestId, attRow.Name, null , null, attRow.AttachmentType);
        }

        /// <summary>
        /// Builds an absolute path and requires it to lie under the folder. A null or empty folder
        /// means the current directory. For folder "C:\att", the name "a.pdf" gives "C:\att\a.pdf"
        /// and passes the check. The name "..\x.pdf" resolves to "C:\x.pdf", which fails the prefix
        /// test and throws ArgumentException. The comparison ignores case.
        /// </summary>
        private static string CombineInFolder(string folder, string fileName)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            // A separator is appended to the prefix so that a sibling folder such as "C:\attic"
            // does not match "C:\att".
            string prefix = basePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The attachment file name must refer to a file inside the attachment folder.", "fileName");
            }
            return fullPath;
        }
          /// <summary>
        /// دریافت لیست پیوست‌ها
        /// </summary>
        /// <returns>لیست پیوست‌ها</returns>
        public DataTable Select()
        {
            return ExecuteDataTable("WF_Attachment_Select");
        }

        /// <summary>
        /// دریافت اطلاعات پیوست
        /// </summary>
        /// <param name="attachmentId">شماره پیوست</param>
        /// <returns>لیست پیوست‌ها</returns>
        public DataTable SelectById(int attachmentId)
        {
            return ExecuteDataTable("WF_Attachment_SelectByID", attachmentId);
        }

        /// <summary>
        /// دریافت اطلاعات پیوست درخواست
        /// </summary>
        /// <param name="requestId">شماره درخواست</param>
        /// <returns>لیست پیوست‌ها</returns>
        public  List<AttachmentRow> SelectByRequestId(int requestId)
        {
            List<AttachmentRow> ret = new List<AttachmentRow>();
            // The reader is disposed when the using block ends. A request with no attachments
            // returns an empty list, never null.
            using (SqlDataReader drdr = ExecuteReader("WF_Attachment_SelectByRequestID", requestId))
            {
                if (drdr.HasRows)
                {
                    while (drdr.Read())
                    {
                        // A DBNull ID becomes 0. DBNull blob columns become null through the
                        // as-cast, and Convert.ToString turns DBNull text into an empty string.
                        AttachmentRow row = new AttachmentRow()
                        {
                            AttachmentId = Convert.ToInt32(drdr["AttachmentID"] is DBNull || drdr["AttachmentID"] == null ? 0 : drdr["AttachmentID"]),
                            RequestId = Convert.ToInt32(drdr["RequestID"] is DBNull || drdr["RequestID"] == null ? 0 : drdr["RequestID"]),
                            Name = Convert.ToString(drdr["Name"]),
                            Attachment = drdr["Attachment"] as byte[],
                            AttachmentThu = drdr["Attachment_thu"] as byte[],
                            AttachmentType = Convert.ToString(drdr["Attachment_Type"])
                        };
                        ret.Add(row);
                    }
                }
                return ret;
            }

        }

        #region In Service
        #endregion
    }
}
