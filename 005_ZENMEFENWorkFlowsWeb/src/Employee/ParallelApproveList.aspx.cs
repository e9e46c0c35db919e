using System;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    /// <summary>
    ///    لیست تاییدهای موازی
    /// </summary>
    /// <remarks>
    ///    شناسه المان: Code_1_It_13<br /> 
    /// </remarks>
    public partial class ParallelApproveList : EmployeeBasePage
    {
        /// <summary>
        /// All the content is in the ParallelApproveList1 user control; the page adds no logic of
        /// its own.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
