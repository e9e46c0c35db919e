/*
 * Reads and writes an employee's clock records through stored procedures and one built SQL query,
 * and reshapes the results into wide tables with one numbered column group per record.
 * FindNearDataFile finds the record nearest a time window, and the UpdateTimeStatus overloads use
 * it to choose which record's status to change. Every successful update, insert or delete then
 * calls Employee.UpdateKVCurrentMonth for that employee and date, with the same date given as both
 * bounds. Insert and UpdateByModify treat a duplicate-key SQL error as success. The two GetDataBy…
 * grid methods build one row per day or per employee, and size the columns from a MaxCol value the
 * query returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Globalization;
using ZENMEFEN.Tools;
namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class DataFile : BaseDAL
    {
        public DataFile(WorkFlowsDatabase owner) : base(owner) { }

        public DataTable GetData()
        {
            return ExecuteDataTable("WF_DataFileGetData");
        }

        public DataTable GetDataByDateAndAroundTime(double empno, double date, short startTime, short endTime)
        {
            return ExecuteDataTable("WF_DataFileGetDataByDateAndAroundTime", empno, date, startTime, endTime);
        }

        /// <summary>
        /// Takes the window as given when endTime is after startTime, and otherwise rebuilds
        /// endTime from startTime plus the duration. An end past 2400 has the rest searched on the
        /// next day, e.g. endTime 2530 with no match becomes a search of date + 1 from 1 to 130.
        /// </summary>
        public DataRow FindNearDataFile(double empNo, double date, int startTime, int endTime, bool isFirstTime = false,string duration ="0")
        {
            int duration_ = 0;
            // Underscores are stripped before parsing. A duration that still fails to parse leaves
            // duration_ at 0.
            int.TryParse(duration.Replace("_", ""), out duration_);
            endTime = endTime > startTime ? endTime : (short)ShDate.TimePlus(startTime, duration_);
            DataRow dr = ExecuteDataRow("WF_FindNearDataFile", empNo, date, startTime, endTime);

            if (dr == null && endTime > 2400)
            {
                dr = ExecuteDataRow("WF_FindNearDataFile", empNo, date + 1, 1, endTime - 2400);
            }
            return dr;
        }

        public DataTable GetDataByDateAndTime(double empNo, double date, short time)
        {
            return ExecuteDataTable("WF_DataFileGetDataByDateAndTime", empNo, date, time);
        }

        public DataTable GetDataByEmpNo(double empNo, double date)
        {
            return ExecuteDataTable("WF_DataFileGetDataByEmpNO", empNo, date);
        }

        /// <summary>
        /// Success means at least one row was affected. Only then is the employee's current-month
        /// data refreshed for that single date.
        /// </summary>
        private bool Update(double date_, object time_, double empNo, short type_)
        {
            if (ExecuteNonQuery("WF_DataFileUpdate", date_, time_, empNo, type_, true) > 0)
            {
                WorkFlowsDatabase.Instance.Employee.UpdateKVCurrentMonth(empNo, date_, date_);
                return true;
            }
            return false;
        }

        /// <summary>
        /// When no nearby record is found, type is set to -1 so the caller can tell this case apart
        /// from a failed update.
        /// </summary>
        public bool UpdateTimeStatus(double startDate, short startHour, short endTime, double empNo, ref short type, out DataRow drTaradod, string duration, bool isFirstTime = false)
        {
            drTaradod = FindNearDataFile(empNo, startDate, startHour, endTime, isFirstTime,duration);
            if (drTaradod == null)
            {
                type = -1;
                return false;
            }
            return Update(startDate, drTaradod["Time_"], empNo, type);
        }

        /// <summary>
        /// A nearby record whose Status is already "0" counts as success without a database write;
        /// any other record has its status reset to 0.
        /// </summary>
        public bool UpdateTimeStatus(double startDate, short startHour, short endTime, double empNo, string duration, bool isFirstTime = false)
        {
            DataRow drTaradod = FindNearDataFile(empNo, startDate, startHour, endTime, isFirstTime,duration);
            if (drTaradod == null)
                return false;
            if (drTaradod["Status"].ToString() == "0")
                return true;
            return Update(startDate, drTaradod["Time_"], empNo, 0);
        }

        public bool UpdateTimeStatus(double startDate, short time, double empNo, short type)
        {
            return Update(startDate, time, empNo, type);
        }

        /// <summary>
        /// Returns true when a row changed or when SQL Server reports a duplicate key, and false
        /// for any other failure.
        /// </summary>
        public bool UpdateByModify(double date, short oldTime, short newTime, double empNo, short status, bool modify)
        {
            try
            {
                if (ExecuteNonQuery("WF_DataFileUpdateByModify", date, oldTime, newTime, empNo, status, modify) > 0)
                {
                    WorkFlowsDatabase.Instance.Employee.UpdateKVCurrentMonth(empNo, date, date);
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                // Walks the InnerException chain down to the first SqlException. Errors 2601 and
                // 2627 are SQL Server's unique-index and unique-constraint violations, so an
                // existing record counts as done.
                while (e != null && !(e is SqlException))
                {
                    e = e.InnerException;
                }
                if (e != null)
                {
                    if ((e as SqlException).Number == 2601 || (e as SqlException).Number == 2627)
                        return true;
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Unlike Update and Delete, any non-negative result, including 0 rows, counts as success
        /// here.
        /// </summary>
        public bool Insert(short status, double date, short time, double empNo, bool modify, short clockNo)
        {
            try
            {
                string nTime = UtilitiesTools.ConvertToFourDigitNumber(time.ToString());
                // A minute part of "60" is rolled into the next hour, e.g. "0960" gives hour 9 + 1
                // = 10, and "10" + "00" gives 1000.
                if (nTime.Substring(2, 2) == "60")
                {
                    var hour = Convert.ToInt32(nTime.Substring(0, 2)) + 1;
                    time = Convert.ToInt16(hour.ToString() + "00");
                }
                if (ExecuteNonQuery("WF_DataFileInsert", status, date, time, empNo, modify, clockNo) > -1)
                {
                    WorkFlowsDatabase.Instance.Employee.UpdateKVCurrentMonth(empNo, date, date);
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                while (e != null && !(e is SqlException))
                {
                    e = e.InnerException;
                }
                if (e != null)
                {
                    if ((e as SqlException).Number == 2601 || (e as SqlException).Number == 2627)
                        return true;
                    return false;
                }
                return false;
            }
        }

        public bool Delete(double date, short time, double empNo)
        {
            if (ExecuteNonQuery("WF_DataFileDelete", date, time, empNo) > 0)
            {
                WorkFlowsDatabase.Instance.Employee.UpdateKVCurrentMonth(empNo, date, date);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The stored procedure returns three tables: table 0 holds the records, table 1 holds date
        /// ranges with a title and card type, and table 2 holds MaxCol. Each record uses a
        /// CARD_TYPEn/DFn/CardTitlen group, and at least 12 groups are always created.
        /// </summary>
        public DataTable GetDataByEmpNo(double empNo, double fromDate, short grpNo, double toDate, out int maxCol)
        {
            DataSet ds = ExecuteDataset("WF_ShowDataFile", fromDate, toDate, empNo);
            maxCol = Convert.ToInt32(ds.Tables[2].Rows[0]["MaxCol"]);
            if (maxCol < 12)
                maxCol = 12;

            DataTable dataFile = new DataTable("TblDataFile");
            dataFile.Columns.Add("Emp_NO", System.Type.GetType("System.Double"));
            dataFile.Columns.Add("DayName", System.Type.GetType("System.String"));
            dataFile.Columns.Add("ShamsiDate", System.Type.GetType("System.String"));
            dataFile.Columns.Add("ShamsiDayNo", System.Type.GetType("System.String"));
            dataFile.Columns.Add("DayStatus", System.Type.GetType("System.String"));
            dataFile.Columns.Add("CARD_TYPE", System.Type.GetType("System.Int32"));
            for (int i = 1; i <= maxCol; i++)
            {
                dataFile.Columns.Add("CARD_TYPE" + i.ToString(), System.Type.GetType("System.Int32"));
                dataFile.Columns.Add("DF" + i.ToString(), System.Type.GetType("System.String"));
                dataFile.Columns.Add("CardTitle" + i.ToString(), System.Type.GetType("System.String"));
            }
            dataFile.Columns.Add("DayType", System.Type.GetType("System.Int32"));

            if (maxCol <= 0) return dataFile;
            int grps = 0;
            // Dates are OLE Automation day numbers, so adding 1 moves to the next calendar day,
            // with both fromDate and toDate included.
            for (double date = fromDate; date <= toDate; date += 1)
            {
                DataRow dfRow = dataFile.NewRow();
                dfRow["Emp_NO"] = empNo;

                string shDate = ShDate.DateToStr(DateTime.FromOADate(date), true);
                dfRow["ShamsiDate"] = shDate;
                dfRow["ShamsiDayNo"] = shDate.Remove(0, 2);

                // grps is declared outside the loop and passed by ref, so DayType shows whatever
                // value the call leaves in it for this date.
                WorkFlowsDatabase.Instance.Cards.FindGrpsByEmpAndDate(empNo, DateTime.FromOADate(date), grpNo, ref grps);
                dfRow["DayType"] = grps;

                dfRow["DayName"] = ShDate.DayName(ShDate.DayOfWeek(DateTime.FromOADate(date)));
                try
                {
                    // When the range table has rows but none covers this date, DayStatus and
                    // CARD_TYPE stay DBNull. They are set to "" and -1 only when the table is
                    // empty or the lookup throws.
                    if (ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                    {
                        DataRow[] dr = ds.Tables[1].Select("S_DATE <= " + date + " AND E_DATE >= " + date);
                        if (dr.Length != 0)
                        {
                            dfRow["DayStatus"] = dr[0]["TITLE"];
                            dfRow["CARD_TYPE"] = dr[0]["CARD_TYPE"];
                        }
                    }
                    else
                    {
                        dfRow["DayStatus"] = "";
                        dfRow["CARD_TYPE"] = -1;
                    }
                }
                catch
                {
                    dfRow["DayStatus"] = "";
                    dfRow["CARD_TYPE"] = -1;
                }

                int j = 0;
                DataRow[] rows = ds.Tables[0].Select("DATE_=" + date);
                foreach (DataRow dr in rows)
                {
                    j++;
                    // Records beyond maxCol for a day are dropped rather than added as new
                    // columns.
                    if (j > maxCol) break;
                    dfRow["CARD_TYPE" + j.ToString()] = dr["CARD_TYPE"];
                    dfRow["DF" + j.ToString()] = UtilitiesTools.MakeTimeFormat(dr["TIME_"].ToString());
                    dfRow["CardTitle" + j.ToString()] = dr["TITLE"];
                }
                dataFile.Rows.Add(dfRow);
            }
            return dataFile;
        }

        /// <summary>
        /// Builds one row per employee for a single date, with DFn/DFTitlen/DFStatusn/CardTypen
        /// groups filled in TIME_ order. maxCol is the largest record count any matching employee
        /// has on that date.
        /// </summary>
        public DataTable GetDataByDate(double date, string empNo, string secNo, out int maxCol)
        {
            maxCol = 0;
            // If secNo is empty, the filter becomes DATE_ and (EMP_NO match). Otherwise, rows from
            // the listed sections or from the one employee are kept.
            string sql = @"SELECT DISTINCT
            df.[STATUS],
            df.DATE_,
            df.TIME_,
            df.EMP_NO,
           c.TITLE,
           e.[NAME],
           e.FAMILY,
           c.CARD_TYPE FROM DataFile df  
JOIN CARDS c ON df.[STATUS]=c.CARD_NO 
JOIN EMPLOYEE e ON df.EMP_NO=e.EMP_NO 
WHERE " + string.Format(@"          df.DATE_={0} 
", date) + @"          " + (!string.IsNullOrEmpty(secNo) ? "AND (e.SEC_NO IN(" + ToSqlList(secNo) + ")" : "AND (1=0") +
                @" 
          OR e.EMP_NO=" + ToSqlValue(empNo) +
                @") 
 ORDER BY df.EMP_NO,df.TIME_     
SELECT
           MAX(df.cnt) MaxCol FROM  
       (   SELECT COUNT(1) cnt
           FROM DataFile df  
          JOIN EMPLOYEE e ON df.EMP_NO=e.EMP_NO 
" + string.Format(@"          WHERE df.DATE_={0} 
", date) + @"              " + (!string.IsNullOrEmpty(secNo) ? "AND ( e.SEC_NO IN(" + ToSqlList(secNo) + ")" : "AND (1=0") +
                @" 
              OR e.EMP_NO=" + ToSqlValue(empNo) +
                       @") 
          GROUP BY df.EMP_NO
      )df ";
            DataSet ds = ExecuteDataset(CommandType.Text, sql);
            // MaxCol is NULL when no record matches. The result is then an empty table with no
            // columns, and maxCol stays 0.
            if (ds.Tables[1].Rows[0]["MaxCol"] is DBNull || ds.Tables[1].Rows[0]["MaxCol"] == null)
                return new DataTable();
            maxCol = Convert.ToInt32(ds.Tables[1].Rows[0]["MaxCol"]);
            DataTable dt = new DataTable();
            dt.Columns.Add("EmpNo", typeof(double));
            dt.Columns.Add("EmployeeName", typeof(string));
            for (int i = 1; i <= maxCol; i++)
            {
                dt.Columns.Add("DF" + i.ToString(), typeof(string)).Caption = i.ToString();
                dt.Columns.Add("DFTitle" + i.ToString(), typeof(string));
                dt.Columns.Add("DFStatus" + i.ToString(), typeof(short));
                dt.Columns.Add("CardType" + i.ToString(), typeof(short));
            }
            // Passing true gives the distinct employees, since the first result set has one row
            // per record.
            DataTable emps = ds.Tables[0].DefaultView.ToTable(true, new string[] { "EMP_NO", "NAME", "FAMILY" });
            foreach (DataRow emp in emps.Rows)
            {
                int i = 1;
                DataRow newRow = dt.NewRow();
                newRow["EmpNo"] = emp["EMP_NO"];
                newRow["EmployeeName"] = string.Format("{0} {1}", emp["NAME"].ToString().Trim(), emp["FAMILY"].ToString().Trim());
                // The rows come back in TIME_ order because of the query's ORDER BY, so column
                // group 1 holds the employee's earliest record.
                DataRow[] drc = ds.Tables[0].Select("EMP_NO=" + emp["EMP_NO"]);
                foreach (DataRow dfRow in drc)
                {
                    newRow[("DF" + i.ToString())] = UtilitiesTools.MakeTimeFormat(dfRow["TIME_"].ToString());
                    newRow["DFTitle" + i.ToString()] = dfRow["TITLE"].ToString();
                    newRow["DFStatus" + i.ToString()] = dfRow["STATUS"];
                    newRow["CardType" + i.ToString()] = dfRow["CARD_TYPE"];
                    i++;
                }
                dt.Rows.Add(newRow);
            }
            return dt;
        }

        /// <summary>
        /// Turns one value into a SQL literal. Null or empty becomes NULL, and then EMP_NO=NULL
        /// matches nothing. Surrounding spaces and quotes are trimmed, so " '12' " becomes 12. A
        /// value that is not a number is quoted with inner quotes doubled, so a'b becomes 'a''b'.
        /// </summary>
        private static string ToSqlValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "NULL";
            string trimmed = value.Trim().Trim('\'');
            double number;
            if (double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString(CultureInfo.InvariantCulture);
            return "'" + trimmed.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Splits on commas and converts each part separately, so "3, 5" becomes 3,5 for the IN
        /// list.
        /// </summary>
        private static string ToSqlList(string values)
        {
            string[] parts = values.Split(',');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = ToSqlValue(parts[i]);
            return string.Join(",", parts);
        }

        /// <summary>
        /// Passes the employee and date range straight to the stored procedure and returns every
        /// result set it produces.
        /// </summary>
        public DataSet DataFileManage(double empNo, double sdate, double edate)
        {
            return ExecuteDataset("WF_DataFileManage", empNo, sdate, edate);
        }
    }
}
