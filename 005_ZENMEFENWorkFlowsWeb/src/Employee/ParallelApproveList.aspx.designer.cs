namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public partial class ParallelApproveList
    {
        protected ZENMEFEN.WorkFlows.Web.Employee.UC.ParallelApproveList ParallelApproveList1;
    }
}
