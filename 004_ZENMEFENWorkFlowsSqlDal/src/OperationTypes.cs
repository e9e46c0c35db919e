/*
 * Loads operation types from a stored procedure into a DataTable and adds a FullNAME column that
 * joins each ID and name, and inserts new types through another procedure.
 */
using System.Data;
using ZENMEFEN.WorkFlows.Model;
using System.Data.SqlClient;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// نام عملیات درخواست
    /// </summary>
    public class OperationTypes : BaseDAL
    {
        #region Ctor
        public OperationTypes(WorkFlowsDatabase owner)
            : base(owner)
        { }
        #endregion

        #region Methods

        /// <summary>
        /// دریافت اطلاعات
        /// </summary>
        /// <returns></returns>
        public DataTable OperationTypesGetData()
        {
            DataTable dt = new DataTable();
            #region Init Columns
            dt.Columns.Add("OperationsID", typeof(int));
            dt.Columns.Add("NAME", typeof(string));
            dt.Columns.Add("FullNAME", typeof(string));

            #endregion

            using (SqlDataReader dr = ExecuteReader("WF_OperationTypesGetData"))
            {
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        DataRow drNew = dt.NewRow();
                        drNew["OperationsID"] = dr["OperationsID"];
                        drNew["NAME"] = dr["NAME"];
                        // FullNAME joins the ID and name with an underscore, so ID 5 with name "A"
                        // gives "5_A"; a DBNull value becomes empty text.
                        drNew["FullNAME"] = dr["OperationsID"]?.ToString() + "_" + dr["NAME"]?.ToString();
                        dt.Rows.Add(drNew);
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// ایجاد اطلاعات
        /// </summary>
        /// <param name="operationsId"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public int OperationTypesInsert(int operationsId, string name)
        {
            // Passes through the integer returned by ExecuteNonQuery.
            return ExecuteNonQuery("WF_OperationTypesInsert", operationsId, name);
        }

        #endregion
    }
}
