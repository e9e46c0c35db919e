/*
 * Holds no queries of its own; the constructor only passes owner to BaseDAL.
 */
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class EmpTypes : BaseDAL
    {
        public EmpTypes(WorkFlowsDatabase owner)
            : base(owner)
        {
        }
    }
}
