/*
 * Renders the details of an exception that another page stored in session. Page_Load keeps the
 * session value only when it is an Exception and calls the one-argument Show. That Show picks a
 * Persian explanation by exception type, and by error number for SqlException. It chains to the
 * two-argument Show, which picks the title, and then to SetException, which fills the labels. A
 * null exception still reaches SetException and gets placeholder text.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.Web
{
    public partial class Err : System.Web.UI.Page
    {
        private MainCls _mc;
        protected void Page_Load(object sender, EventArgs e)
        {

            // _mc is built on every load because SetException reads version data from it.
            _mc = new MainCls();
           
            if (!IsPostBack)
            {
                // A non-empty session value that is not an Exception becomes null through the 'as'
                // cast, and Show handles that like a missing exception.
                Exception exp = Session["LastException"] != null && Session["LastException"].ToString() != ""
                    ? Session["LastException"] as Exception
                    : null;
                Show(exp);
            }
        }
    
        void SetException(Exception value, string message)
        {
            // The version shown is appVersion when it is above 1; otherwise it is the file version
            // from GetFileVer(null).
            Lbl_SystemVersion.Text = _mc.appVersion>1? _mc.appVersion.ToString(System.Globalization.CultureInfo.InvariantCulture):_mc.GetFileVer(null).ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (value != null)
            {
                Lbl_ErrorViewer.Text = message;
                // The message and, below, the type name come from the inner exception when there
                // is one, else from the outer exception.
                Lbl_ErrorMessageEng.Text = value.InnerException==null?value.Message:value.InnerException.Message;
                // The stack trace prefers the outer exception, falls back to the inner one, then
                // to empty text.
                if (value.StackTrace != null)
                {
                    Txt_ErrorDetail.Text = value.StackTrace;
                }else
                    if (value.InnerException != null)
                    {
                        Txt_ErrorDetail.Text = value.InnerException.StackTrace;
                    }
                    else
                    {
                        Txt_ErrorDetail.Text = "";    
                    }
                    
                if (value.InnerException !=null )
                    Lbl_ErrorTypeName.Text = value.InnerException.GetType().Name;
                else  
                    Lbl_ErrorTypeName.Text = value.GetType().Name;
               
                Lbl_ErrorDate.Text = ShDate.CurrentDateStr();
                
                Lbl_ErrorTime.Text = DateTime.Now.ToString("t");
                
                // When the outer exception has no TargetSite, the inner exception's method name
                // and member type are shown; with no inner exception either, both labels show the
                // unknown text.
                if (value.TargetSite == null)
                {
                    if (value.InnerException != null)
                    {
                        Lbl_ErrorName.Text = value.InnerException.TargetSite.Name;
                        Lbl_ErrorType.Text = value.InnerException.TargetSite.MemberType.ToString();
                    }
                    else
                    {
                        Lbl_ErrorName.Text = @"نا شناخته";
                        Lbl_ErrorType.Text =  @"نا شناخته";
                    }
                }
                else
                {
                    Lbl_ErrorName.Text = value.TargetSite.Name;
                    Lbl_ErrorType.Text = value.TargetSite.MemberType.ToString();
                }
                
                if (value.Source != null)
                {
                    Lbl_ErrorSource.Text = value.Source;
                }else if (value.InnerException != null)
                {
                    Lbl_ErrorSource.Text = value.InnerException.Source;
                }
                else
                {
                    Lbl_ErrorSource.Text = @"نا شناخته";
                }
            }
            else
            {
                // For a null exception every field gets fixed placeholder text, so the page still
                // renders.
                Lbl_ErrorViewer.Text = "";
                Txt_ErrorDetail.Text = "";
                Lbl_ErrorDate.Text = "--/--/--";
                Lbl_ErrorTime.Text = "--:--";
                Lbl_ErrorName.Text = "نا شناخته";
                Lbl_ErrorType.Text = "نا شناخته";
                Lbl_ErrorSource.Text = "نا شناخته";
            }
        }
        
        public void Show(Exception e, string message, string title)
        {
            Lbl_Title.Text = title;
            SetException(e, message);
        }
        /// <summary>
        /// The title switches to the database-error heading only for SqlException; every other
        /// type, and null, gets the system-error heading.
        /// </summary>
        public void Show(Exception e, string message)
        {
            string title = "خطای سیستمی";
            if (e is SqlException)
            {
                title = "خطای بانک اطلاعاتی";
            }
            Show(e, message, title);
        }
        /// <summary>
        /// Checks run top to bottom and the first match wins. Example: a SqlException with Number
        /// 547 takes case 547 and calls Show(e, message). That call sets the database title and
        /// fills the page through SetException.
        /// </summary>
        public void Show(Exception e)
        {
            if (e is SqlException)
            {
                var sqlEx = (SqlException)e;
                // Only three SQL error numbers have their own message; any other number gets the
                // generic database message.
                switch (sqlEx.Number)
                {
                    case 544:
                        Show(sqlEx, "فیلد مورد نظر از نوع عددی افزایش اتوماتیک می باشد ، نمیتوان در آن مقداری درج کرد .");
                        break;
                    case 547:
                        Show(sqlEx, "رکورد مورد نظر در جداول ديگر استفاده شده و قابل حذف/اصلاح نميباشد .");
                        break;
                    case 2627:
                        Show(sqlEx, "رکورد وارد شده تکراري ميباشد .");
                        break;
                    default:
                        Show(e, "یک خطای ناشناخته از طرف بانک اطلاعاتی اتفاق افتاد ، لطفا به مدیر سیستم گزارش دهید .");
                        break;
                }
            }
            else if (e is System.Data.ConstraintException)
            {
                Show(e, "رکورد وارد شده تکراري ميباشد .");
            }
            else if (e is NullReferenceException)
            {
                Show(e, "متغیر مورد نظر خالی میباشد .");
            }
            else if (e is ArgumentOutOfRangeException)
            {
                Show(e, "مقدار تنظیم شده خارج از محدوده مجاز می باشد .");
            }
            else if (e is System.Data.DBConcurrencyException)
            {
                Show(e, "ردیف مورد نظر توسط کاربر دیگری تغییر یافته است .");
            }
            else if (e is InvalidCastException)
            {
                Show(e, "عملیات تبدیل غیر معتبر میباشد");
            }
            else if (e is HttpException && e.Message.Contains("Maximum request length exceeded"))
            {
                Show(e, "حجم فایل انتخابی زیاد می باشد");
            }
            else
            {
                // Also reached when e is null, because no 'is' test matches null.
                Show(e, "یک خطای ناشناخته از طرف سیستم اتفاق افتاد ، لطفا به مدیر سیستم گزارش دهید .");
            }
        }
    }
}
