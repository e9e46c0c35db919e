/*
 * Reads and writes the [Action] table with inline SQL text and maps card readings to ActionEnum
 * values. The enum's numeric value doubles as the ActionId, so loading an action means converting
 * the enum and querying by that number. The permission flag IsPermission, the RequestValidDays and
 * LimitCount limits, and the PrintAccess and NeedDesc flags are read back into ActionRow objects
 * and written back by Update. The card mapping touches no database state and depends only on the
 * card type, the card number and the day or night flag.
 */
using System.Data.SqlClient;
using System.Collections.Generic;
using ZENMEFEN.WorkFlows.Model;
using System;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class Action:BaseDAL
    {
        public Action(WorkFlowsDatabase owner)
            : base(owner)
        { }

        public System.Data.DataTable GetAction()
        {
            string mySql = "SELECT * FROM [Action] a WHERE IsShow=1";
            return this.ExecuteDataTable(System.Data.CommandType.Text, mySql);
        }
        public System.Data.DataTable GetActiveAction()
        {
            // Narrower than GetAction: a row must be shown and also have IsPermission set to 1.
            string mySql = "SELECT * FROM [Action] a WHERE a.IsPermission=1 and IsShow=1";
            return this.ExecuteDataTable(System.Data.CommandType.Text, mySql);
        }
        public ActionRow Get(ActionEnum actionStatus)
        {
            // The enum converts to its underlying integer, which is used directly as the ActionId,
            // e.g. an enum member with value 3 queries ActionId=3.
            int myActionId = Convert.ToInt32(actionStatus);
            string mySql = "SELECT TOP 1 a.* FROM [Action] a WHERE a.ActionId=" + myActionId.ToString();

            // TOP 1 limits the result to at most one row, which is then wrapped in an ActionRow.
            return new ActionRow(this.ExecuteDataRow(System.Data.CommandType.Text, mySql));
        }
        public bool Update(ActionRow actionRow)
        {
            // Convert.ToByte on a bool writes true as 1 and false as 0; the trailing space after
            // NeedDesc keeps it from running into WHERE.
            string mySql = "UPDATE [Action] SET " +
                string.Format("IsPermission = {0},",Convert.ToByte( actionRow.IsPermission)) +
                 string.Format("RequestValidDays = {0},", actionRow.RequestValidDays) +
                  string.Format("LimitCount={0},", actionRow.LimitCount) +
                   string.Format("PrintAccess={0} ,", Convert.ToByte(actionRow.PrintAccess)) +
                   string.Format("NeedDesc={0} ", Convert.ToByte(actionRow.NeedDesc)) +
                string.Format("WHERE ActionId={0}",actionRow.ActionId);
            // Any affected count of zero or more yields true, so an ActionId that matches no row
            // still reports success.
            return this.ExecuteNonQuery(System.Data.CommandType.Text, mySql) >= 0;
        }
       /// <summary>
        ///根据员工号获取有效的权限类型(有效的areatype列表)
       /// </summary>
       /// <param name="empNo"></param>
       /// <returns></returns>
        public List<ActionRow> GetValid(double empNo)
        {
            // Because a.IsPermission=1 sits in WHERE, employee actions with no matching Action row
            // drop out just as with an inner join.
            string sqlQuery = "SELECT a.*  FROM EmpRequestActions AS era \n" +
            "LEFT OUTER JOIN [Action] AS a ON a.ActionId = era.ActionId \n" +
            string.Format("WHERE era.EmpNo={0} AND a.IsPermission=1 ",empNo);
                        // Returned empty rather than null when the employee has no permitted
                        // actions.
                        List<ActionRow> list = new List<ActionRow>();
            // The using block disposes the reader once all rows are copied into ActionRow objects.
            using (SqlDataReader reader = ExecuteReader(System.Data.CommandType.Text, sqlQuery))
            {
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        var item = new ActionRow(reader);
                        list.Add(item);
                    }
                }
            }
            return list;
        }
       /// <summary>
        ///  IC卡获取动作ID 类型转换
       /// </summary>
       /// <param name="cardNo"></param>
       /// <param name="cardType"></param>
       /// <param name="isDay"></param>
       /// <returns></returns>
        public ActionEnum GetActionIdByCard(Int16 cardNo,Int16 cardType,bool isDay)
        {
            // The card type value is cast straight to CardTypeEnum, and any value with no named
            // member falls to the default branch.
            CardTypeEnum xy =(CardTypeEnum)cardType;
            switch (xy)
            {
                case CardTypeEnum.CardNumupTaskEnum:
                    // Numbered-task cards map by time of day: at night to upNumTaskCheckIn, by day
                    // to cardUpNumTask.
                    if (!isDay)
                    {
                        return ActionEnum.upNumTaskCheckIn;
                    }
                    else
                    {
                        return ActionEnum.cardUpNumTask;
                    }
                case CardTypeEnum.CardNoCheckingInEnum:  
                    if (isDay)
                    {
                        // By day only the cardTask and cardNoCheckingInCarNumber card numbers give
                        // noCheckingInCarNumber; every other number gives noCheckingIn.
                        if (cardNo == (Int16)WFCardNoEnum.cardTask || cardNo == (Int16)WFCardNoEnum.cardNoCheckingInCarNumber)
                        {
                            return ActionEnum.noCheckingInCarNumber;
                        }
                        else
                        {
                            return ActionEnum.noCheckingIn;
                        }
                    }
                    else
                    {
                        return ActionEnum.nightCheckOut;
                    }
                case CardTypeEnum.CardPrintingEnum:
                  return ActionEnum.cardPriting;
                default: 
                   // Other card types are decided by the card number alone, ignoring isDay; e.g. a
                   // cardCheckIn number gives checkin whether it is day or night.
                   switch ((WFCardNoEnum)cardNo)//默认
                   {
                       case WFCardNoEnum.PatrolMan:
                           return ActionEnum.Taskcheckin;
                       case WFCardNoEnum.cardTask:
                           return ActionEnum.ForgetCheckOut;
                       case WFCardNoEnum.Watchman:
                           return ActionEnum.watchmanCheckin;
                       case WFCardNoEnum.cardCheckIn:
                           return ActionEnum.checkin;
                       case WFCardNoEnum.cardCheckOut:
                           return ActionEnum.checkout;
                       case WFCardNoEnum.cardNoCheckingInCarNumber:
                           return ActionEnum.newCarNumber;
                       // Card numbers not named above map to nightCheckOut, the same result the
                       // no-check-in card type gives at night.
                       default:
                           return ActionEnum.nightCheckOut;
                   }
            }
        }
    }
}
