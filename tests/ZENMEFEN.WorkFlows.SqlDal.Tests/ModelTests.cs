using System;
using System.Data;
using Xunit;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal.Tests
{
    public class ModelTests
    {
        [Fact]
        public void LimitedManagerRow_TakesEachActionsLimits()
        {
            var dt = new DataTable();
            dt.Columns.Add("ActionID", typeof(int));
            dt.Columns.Add("LimitDuration", typeof(string));
            dt.Columns.Add("LimitDurationPerMonth", typeof(int));
            dt.Rows.Add((int)ActionEnum.DailyLeave, "2", 10);
            dt.Rows.Add((int)ActionEnum.TimeLeave, "230", 2000);
            dt.Rows.Add((int)ActionEnum.ForgottenInOut, "1", 0);
            dt.Rows.Add((int)ActionEnum.DailyLeaveOut, DBNull.Value, 3);

            var row = new LimitedManagerRow(dt);

            Assert.Equal(2, row.LimitDailyLeave);
            Assert.Equal(10, row.LimitDailyLeavePerMonth);
            Assert.Equal(230, row.LimitTimeLeave);
            Assert.True(row.LimitForgottenInOut);
            Assert.False(row.LimitForgottenInOutPerMonth);
            Assert.Equal(0, row.LimitDailyLeaveOut);
            Assert.Equal(3, row.LimitDailyLeaveOutPerMonth);
            Assert.Equal(0, row.LimitOverTime);
            Assert.False(row.LimitInOutCorrection);
        }

        [Fact]
        public void RequestRow_ReadsTheColumnsTheQueryHas()
        {
            var dt = new DataTable();
            dt.Columns.Add("RequestsID", typeof(int));
            dt.Columns.Add("EMP_NO", typeof(double));
            dt.Columns.Add("Type", typeof(short));
            dt.Columns.Add("StartDate", typeof(DateTime));
            dt.Columns.Add("EndDate", typeof(DateTime));
            dt.Columns.Add("StartHour", typeof(int));
            dt.Columns.Add("IsFinalApproved", typeof(bool));
            dt.Columns.Add("Status", typeof(short));
            dt.Rows.Add(7, 1024.0, (short)104, new DateTime(2024, 3, 5), DBNull.Value, DBNull.Value, true, (short)1);

            var row = new RequestRow(dt.Rows[0]);

            Assert.Equal(7, row.RequestsId);
            Assert.Equal(1024.0, row.EmpNo);
            Assert.Equal((short)WFCardNoEnum.LeaveAdditionDeduction, row.Type);
            Assert.Equal(new DateTime(2024, 3, 5), row.StartDate);
            Assert.Null(row.EndDate);
            Assert.Equal(0, row.StartHour);
            Assert.True(row.IsFinalApproved);
            Assert.Equal(StatusEnum.End, row.Status);
            Assert.Null(row.Description);
        }
    }
}
