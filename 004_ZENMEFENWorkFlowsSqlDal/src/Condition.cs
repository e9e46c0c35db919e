/*
 * Keeps a condition expression string in the current web session under the key ExperesionSection,
 * so it persists across requests of one user session.
 */
using System.Data.SqlClient;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class Condition : BaseDAL
    {
        public Condition(WorkFlowsDatabase owner)
            : base(owner)
        { }
       /// <summary>
       /// 条件表达式
       /// </summary>
        public static string  ExperesionSection
        {
          
            get {
                // A missing or empty session value reads as string.Empty; HttpContext.Current must
                // be non-null or the access throws.
                if (System.Web.HttpContext.Current.Session["ExperesionSection"] != null && System.Web.HttpContext.Current.Session["ExperesionSection"].ToString() != "")
                {
                    return System.Web.HttpContext.Current.Session["ExperesionSection"].ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            // Stores the value as given, null included.
            set { System.Web.HttpContext.Current.Session["ExperesionSection"] = value; }
        }
    }
}
