/*
 * Links card numbers to employee numbers in the WF_EmpCard table. It also lists employees from the
 * WF_GetEmployee_VI view according to whether they are linked to a given card. Every statement is
 * text SQL with the card and employee numbers written in as literals.
 */
using System.Data;
using System.Data.SqlClient;
using ZENMEFEN.WorkFlows.Model;
namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class WfEmpCard : BaseDAL
    {
        public WfEmpCard(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        public DataTable GetFreeEmployee(int cardNo)
        {
            // Returns the view's employees that have a WF_EmpCard row for this card.
            return ExecuteDataTable(CommandType.Text, "SELECT * FROM WF_GetEmployee_VI wgev WHERE wgev.EMP_NO IN (SELECT era.Emp_NO FROM WF_EmpCard era WHERE era.Card_NO=" + cardNo.ToString() + ")");
        }
        public DataTable GetUnFreeEmployee(int cardNo)
        {
            // Returns the complement: the view's employees with no WF_EmpCard row for this card.
            return ExecuteDataTable(CommandType.Text, "SELECT * FROM WF_GetEmployee_VI wgev WHERE wgev.EMP_NO NOT IN (SELECT era.Emp_NO FROM WF_EmpCard era WHERE era.Card_NO=" + cardNo.ToString() + ")");
        }

        public int Insert(int cardNo, double empNo)
        {
            return ExecuteNonQuery(CommandType.Text, "DELETE FROM WF_EmpCard WHERE Card_NO=" + cardNo.ToString() + " AND Emp_NO=" + empNo.ToString());
        }
        public int Delete(int cardNo, double empNo)
        {
            return ExecuteNonQuery(CommandType.Text, "INSERT INTO WF_EmpCard(Card_NO,Emp_NO)VALUES(" + cardNo.ToString() + "," + empNo.ToString() + ")");
        }
        public int InsertAll(int cardNo)
        {
            return ExecuteNonQuery(CommandType.Text, "DELETE FROM WF_EmpCard WHERE Card_NO=" + cardNo.ToString());
        }
        public int DeleteAll(int cardNo)
        {
            string sql = "INSERT INTO WF_EmpCard(Card_NO,Emp_NO) \n" +
"(SELECT " + cardNo.ToString() + ",wgev.EMP_NO   FROM WF_GetEmployee_VI wgev WHERE wgev.EMP_NO NOT IN  \n" +
"(SELECT era.Emp_NO FROM WF_EmpCard era WHERE era.Card_NO=" + cardNo.ToString() + "))";
            return ExecuteNonQuery(CommandType.Text, sql);
        }

    }
}
