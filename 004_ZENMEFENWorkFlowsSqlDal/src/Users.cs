/*
 * Handles WF user accounts and decides whether an employee may act at the current time. The login
 * lookups build a UserActiveRow from the first matching row with fixed defaults.
 * GetByIdAndPassword also accepts only the "admin" id or accounts whose USERS_NAME is "WF".
 * GetUserAccessTimeGroup reads the employee's access time group and, by its GroupStatus, allows
 * all times, a shift window, an hour flag from WFUserAccessTime or a fixed daily window. The shift
 * times come from a chain, ByEmp to ByDate to ByShiftNo, that picks the Ramadan, Thursday or
 * ordinary columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;



namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class Users : BaseDAL
    {
        public Users(WorkFlowsDatabase owner)
            : base(owner)
        {
        }
        /// <summary>
        /// بانک اطلاعاتی WF دیتای کلیه کاربران
        /// </summary>
        /// <returns>UserId,UserPass,SDate,EDate</returns>
        public DataTable UsersGetData()
        {
            // Passes null as the parameter values, so no arguments are supplied to the procedure
            // from here.
            return ExecuteDataTable("WF_UsersGetData", null);
        }
        /// <summary>
        /// دریافت دیتارو برای کاربر که در بانک اطلاعاتی وجود داره
        /// </summary>
        /// <param name="userId">شماره مشخصی کاربر</param>
        /// <param name="password">رمزکاربر</param>
        public UserActiveRow GetByIdAndPassword(string userId, string password)
        {
            string dbName = "";
            UserActiveRow userInfo = null;
            // The password is encrypted with the user id and 12 before the lookup, so the
            // procedure compares the encrypted form, not the plain text.
            using (SqlDataReader rdr = ExecuteReader("WF_UsersGetDataByIdAndPassword", userId,
                UtilitiesTools.EncryptPassword(password,userId,12)))
            {
                // Reads only the first row and ignores any further matches.
                if (rdr.Read())
                {
                    // Kept so the check below can decide whether the account may log in.
                    dbName = rdr["USERS_NAME"].ToString();
                    // EmpNo falls back to 0 when the column is DBNull. Every other field gets a
                    // fixed default, with IsWarden on and WardenDayCount 9999.
                    userInfo = new UserActiveRow(){ 
                        EmpNo = Convert.ToDouble(!(rdr["USERS_EmpNo"] is DBNull) && rdr["USERS_EmpNo"] != null ? rdr["USERS_EmpNo"] : 0),
                        Section="",
                        IsSupervisor=false,
                        IsManager=false,
                        IsSubstitute=false,
                        IsEmpMngr=false,
                        Name="",
                        Family="",
                        GrpNo=0,
                        EndDate=DateTime.Now,
                        IsUniq=false,
                        IsWarden=true,
                        WardenDayCount=9999,
                        WardenJustInShift=false,
                        WardenIsShowRequest=true,
                        WardenIsShowReview=true,
                        IsParallelApprove=false


                    };
                }
            }
            // Returns the row only for the id "admin" (any case, surrounding spaces ignored) or
            // for an account whose USERS_NAME is "WF". For example, id "u100" with USERS_NAME "HR"
            // gets null even though a row matched, and "Admin" with no matching row also gets null
            // because userInfo stays null. A WF account gets its id copied into Family. userId
            // must not be null.
            if (!userId.ToLower().Trim().Equals("admin") && !dbName.ToUpper().Trim().Equals("WF"))
                return null;
            else
                if( dbName.ToUpper().Trim().Equals( "WF" ) )
                    userInfo.Family = userId;
            return userInfo;
        }
        /// <summary>
        /// دریافت دیتارو برای کاربر که در بانک اطلاعاتی وجود داره
        /// </summary>
        /// <param name="userId">شماره مشخصی کاربر</param>
        public UserActiveRow GetById(string userId)
        {
            // Unlike GetByIdAndPassword, this checks neither the password nor USERS_NAME: any
            // matching row is returned, and null when none matches.
            UserActiveRow userInfo = null;
            using (SqlDataReader rdr = ExecuteReader("WF_UsersGetById", userId))
            {

                if (rdr.Read())
                {
                    // Uses the same fixed defaults as the login lookup, with Family left empty.
                    userInfo = new UserActiveRow()
                    {
                        EmpNo = Convert.ToDouble(!(rdr["USERS_EmpNo"] is DBNull) && rdr["USERS_EmpNo"] != null ? rdr["USERS_EmpNo"] : 0),
                        Section = "",
                        IsSupervisor = false,
                        IsManager = false,
                        IsSubstitute = false,
                        IsEmpMngr = false,
                        Name = "",
                        Family = "",
                        GrpNo = 0,
                        EndDate = DateTime.Now,
                        IsUniq = false,
                        IsWarden = true,
                        WardenDayCount = 9999,
                        WardenJustInShift = false,
                        WardenIsShowRequest = true,
                        WardenIsShowReview = true,
                        IsParallelApprove = false
                    };
                }
            }
            return userInfo;

        }

        /// <summary>
        /// Returns true when the employee may act now. With no access time group row the answer is
        /// true; a GroupStatus other than 0 to 3 leaves the result false.
        /// </summary>
        public bool GetUserAccessTimeGroup(double empNo)
        {
            string sql="";
            bool result = false;
            sql = @"SELECT e.EMP_NO,wtg.*  FROM EMPLOYEE e 
JOIN WFAccessTimeGroup wtg ON  e.AccessTimeGroupID = wtg.AccessTimeGroupID 
WHERE  e.AccessTimeGroupID IS NOT NULL AND e.EMP_NO=" + empNo.ToString() ;

            // Because of the join and the IS NOT NULL filter, an employee without a group, or
            // whose group id has no WFAccessTimeGroup row, gets null here.
            DataRow getDataUserAccess = ExecuteDataRow(CommandType.Text, sql);
            if (getDataUserAccess == null)
            {
                return true;                
            }

            string groupStatus = getDataUserAccess["GroupStatus"].ToString();
            switch (groupStatus)
            {
                // Status 0 allows every time.
                case "0":
                    result = true;
                    
                    break;
                // Status 1 checks the employee's current shift, widened by the group's tolerances.
                // When there are no shift times (no shift row, or shift numbers 50 to 52), the
                // result stays false.
                case "1":
                    TimeSpan[] startTimeAndEndTimeShiftStarttime = GetStartTimeAndEndTimeByEmp(empNo);
                    if (startTimeAndEndTimeShiftStarttime == null)
                    {
                        break;
                    }

                    TimeSpan startTimeShift = (TimeSpan)startTimeAndEndTimeShiftStarttime.GetValue(0);
                    TimeSpan endTimeShift = (TimeSpan)startTimeAndEndTimeShiftStarttime.GetValue(1);
 
                    string row;
                    // The tolerances are read as HHmm after ConvertToFourDigitNumber: "0030" gives
                    // 0 hours and 30 minutes.
                    row = getDataUserAccess["IncTolerance"].ToString();
                    row = UtilitiesTools.ConvertToFourDigitNumber(row);
                    TimeSpan incTolerance = new TimeSpan(Convert.ToInt32(row.Substring(0, 2)), Convert.ToInt32(row.Substring(2, 2)), 0);
                    row = getDataUserAccess["DecTolerance"].ToString();
                    row = UtilitiesTools.ConvertToFourDigitNumber(row);
                    TimeSpan decTolerance = new TimeSpan(Convert.ToInt32(row.Substring(0, 2)), Convert.ToInt32(row.Substring(2, 2)), 0);

                    // DecTolerance widens the window before the shift starts and IncTolerance
                    // widens it after the shift ends. For example, a 07:00 to 15:00 shift with
                    // 00:30 on both sides allows access from 06:30 to 15:30. A night shift that
                    // ends before it starts (22:00 to 06:00) runs past midnight, so either side
                    // of midnight is inside it.
                    if (endTimeShift < startTimeShift
                        ? DateTime.Now.TimeOfDay >= startTimeShift.Subtract(decTolerance) || DateTime.Now.TimeOfDay <= endTimeShift.Add(incTolerance)
                        : DateTime.Now.TimeOfDay >= startTimeShift.Subtract(decTolerance) && (DateTime.Now.TimeOfDay <= endTimeShift.Add(incTolerance))) 
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                    break;
                // Status 2 reads today's flag for the current hour from WFUserAccessTime, with the
                // day number taken from ShDate.CurrentDayOfWeek.
                case "2":
                    // This reads the column for the current hour: DateTime.Now.Hour runs from 0 to
                    // 23 and the columns are H1 to H24, so hour 0 reads H1. The row is returned
                    // only when that flag is 1, so when no row comes back the result stays false.
                    object value = ExecuteScalar(CommandType.Text, "SELECT H" + (DateTime.Now.Hour + 1).ToString() + " FROM WFUserAccessTime wat WHERE  wat.AccessTimeGroupID = " + getDataUserAccess["AccessTimeGroupID"] + " AND wat.H" + (DateTime.Now.Hour + 1).ToString() + " = 1 AND wat.DayNo=" + ShDate.CurrentDayOfWeek().ToString());
                    if (value == null) break;
                    // When a row comes back, its flag is converted to bool.
                    result = Convert.ToBoolean(value);
                    break;
                // Status 3 ignores shifts: DecTolerance is the start of the window and
                // IncTolerance its end, both as times of day. DecTolerance "0700" with
                // IncTolerance "1600" allows 07:00 through 16:00, and a start later than the end
                // allows nothing.
                case "3":
                    row = getDataUserAccess["IncTolerance"].ToString();
                    row = UtilitiesTools.ConvertToFourDigitNumber(row);
                    TimeSpan incTol = new TimeSpan(Convert.ToInt32(row.Substring(0, 2)), Convert.ToInt32(row.Substring(2, 2)), 0);
                    row = getDataUserAccess["DecTolerance"].ToString();
                    row = UtilitiesTools.ConvertToFourDigitNumber(row);
                    TimeSpan decTol = new TimeSpan(Convert.ToInt32(row.Substring(0, 2)), Convert.ToInt32(row.Substring(2, 2)), 0);


                    result = (DateTime.Now.TimeOfDay >= decTol && (DateTime.Now.TimeOfDay <= incTol));
                    break;
            }
            return result;
        }

        /// <summary>
        /// Uses the current date and time. The time part also reaches the Ramadan range check, as
        /// the fraction of the OLE Automation date.
        /// </summary>
        public TimeSpan[] GetStartTimeAndEndTimeByEmp(double empNo) {
            return GetStartTimeAndEndTimeByDate(empNo,DateTime.Now ); 
        }

        public TimeSpan[] GetStartTimeAndEndTimeByDate(double empNo,DateTime shiftDate)
        {

            // Goes through the shared static Instance, not this object's owner. The date is passed
            // both as an OLE Automation number and as ShDate year, month and day.
            DataRow drShift = WorkFlowsDatabase.Instance.Shifts.GetSHiftData(empNo, shiftDate.ToOADate(), ShDate.YearOf(shiftDate),
                ShDate.MonthOf(shiftDate), ShDate.DayOf(shiftDate));
         
            if (drShift == null)
                return null;

            short ShiftNo;
            // A SHIFT_NO that does not parse as short after trimming yields null, as does a
            // missing shift row.
            if (short.TryParse(drShift["SHIFT_NO"].ToString().Trim(), out ShiftNo))
            {
                // The fetched row is passed on, so the next step does not read it again.
                return GetStartTimeAndEndTimeByShiftNo(ShiftNo, drShift, shiftDate.ToOADate());
            }
            return null;
        }
        /// <summary>
        /// Returns {start, end} for a shift, or null for shift numbers 50, 51 and 52. When drShift
        /// is null the row is fetched by shift number. CurrDate is an OLE Automation date.
        /// </summary>
        public TimeSpan[] GetStartTimeAndEndTimeByShiftNo(short shiftNo, DataRow drShift,double CurrDate)
        {
            if (shiftNo == 50 || shiftNo == 51 || shiftNo == 52)
                return null;

            if (drShift == null)
            {
                drShift = WorkFlowsDatabase.Instance.Shifts.GetDataByShiftNo(shiftNo);
            }

            // The Ramadan date range comes from the parameter file row, also through the shared
            // Instance.
            ZENMEFEN.WorkFlows.Model.ParmfileRow drParm = WorkFlowsDatabase.Instance.Parmfile.GetDataRow();
            
            TimeSpan endShiftTime ,startShiftTime;

            string row;
            // Both bounds are inclusive and are compared with CurrDate including its time
            // fraction.
            Double EndDate =  drParm.EndDateRamedan;
            Double StartDate =  drParm.StartDateRamedan;

            // A date inside the parameter file's Ramadan range uses the RAMEZAN_* columns. A
            // Thursday CurrDate takes the Thursday end.
            if (CurrDate >= StartDate && CurrDate <= EndDate)
            {
                // Inside the Ramadan range the start always comes from RAMEZAN_S, on Thursday or
                // any other day.
                row = UtilitiesTools.ConvertToFourDigitNumber(drShift["RAMEZAN_S"].ToString());
                startShiftTime = new TimeSpan(Convert.ToInt32(row.Substring(0, 2)), Convert.ToInt32(row.Substring(2, 2)), 0);
                if (DateTime.FromOADate(CurrDate).DayOfWeek == DayOfWeek.Thursday)
                {
                    row = UtilitiesTools.ConvertToFourDigitNumber(drShift["RAMEZAN_E5"].ToString());
                    endShiftTime = new TimeSpan(Convert.ToInt32(row.Substring(0, 2)), Convert.ToInt32(row.Substring(2, 2)), 0);
                }
                else
                {
                    // On days other than Thursday, the Ramadan end is the start plus the RAMEZAN_T
                    // length. RAMEZAN_S "0800" with RAMEZAN_T "0600" gives 08:00 to 14:00.
                    row = UtilitiesTools.ConvertToFourDigitNumber(drShift["RAMEZAN_T"].ToString());
                    TimeSpan sHiftTime = new TimeSpan(Convert.ToInt32(row.Substring(0, 2)), Convert.ToInt32(row.Substring(2, 2)), 0);
                    endShiftTime = startShiftTime.Add(sHiftTime);
                }
            }
            else 
            {
                // Outside Ramadan both times are fixed columns: the start is START_TIME, and the
                // end is END5_TIME on Thursday and End_time on any other day.
                if (DateTime.FromOADate(CurrDate).DayOfWeek == DayOfWeek.Thursday)
                {
                    row = UtilitiesTools.ConvertToFourDigitNumber(drShift["END5_TIME"].ToString());
                    endShiftTime = new TimeSpan(Convert.ToInt32(row.Substring(0, 2)), Convert.ToInt32(row.Substring(2, 2)), 0);
                    row = UtilitiesTools.ConvertToFourDigitNumber(drShift["START_TIME"].ToString());
                    startShiftTime = new TimeSpan(Convert.ToInt32(row.Substring(0, 2)), Convert.ToInt32(row.Substring(2, 2)), 0);
                }
                else
                {
                    row = UtilitiesTools.ConvertToFourDigitNumber(drShift["End_time"].ToString());
                    endShiftTime = new TimeSpan(Convert.ToInt32(row.Substring(0, 2)), Convert.ToInt32(row.Substring(2, 2)), 0);
                    row = UtilitiesTools.ConvertToFourDigitNumber(drShift["START_TIME"].ToString());
                    startShiftTime = new TimeSpan(Convert.ToInt32(row.Substring(0, 2)), Convert.ToInt32(row.Substring(2, 2)), 0);
                }
            }
            // Index 0 holds the start and index 1 the end, the order GetUserAccessTimeGroup reads
            // them in.
            return new TimeSpan[]{startShiftTime,endShiftTime};
        }





        /// <summary>
        /// ثبت یک کاربر جدید به بانک اطلاعاتی WF
        /// </summary>
        public int Insert(string userId, string userPass, DateTime sDate, DateTime edate)
        {
            // A return of 0 means either that no row changed or that the call threw, since every
            // exception is caught here.
            try
            {
                return ExecuteNonQuery("WF_InsertUsers", userId, userPass, sDate, edate);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// ویرایش رمزروی سرکاربر
        /// </summary>
        public int Update(string userId, string userPass, DateTime sDate, DateTime edate)
        {
            // Same catch-all as Insert: 0 covers both no change and any exception.
            try
            {
                return ExecuteNonQuery("WF_UpdateUsers", userId, userPass, sDate, edate);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// حذف رکورد جاری یک کاربر
        /// </summary>
        public int Delete(string userId)
        {
            // Same catch-all: 0 covers both no deleted row and any exception.
            try
            {
                return ExecuteNonQuery("WF_DeleteUsers", userId);
            }
            catch
            {
                return 0;
            }
        }


        public DataTable GetUsers(string usersName)
        {
            // Single quotes are doubled because the name sits inside a quoted SQL literal, so
            // O'Neil becomes O''Neil.
            string safeName = usersName == null ? null : usersName.Replace("'", "''");
            return ExecuteDataTable(CommandType.Text, "SELECT * FROM Users u WHERE u.USERS_NAME='"+safeName+"'" );
        }
        public DataTable GetUsers()
        {
            // Uses the same "WF" account name that GetByIdAndPassword accepts.
            return GetUsers("WF");
        }
    }

}
