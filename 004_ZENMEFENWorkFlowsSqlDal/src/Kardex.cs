/*
 * Computes an employee's running balance over MOR_MAM rows. KardexRemTime reads an opening balance
 * from the employee row, fetches rows through GetMorMamData, and walks them in order, adding the
 * requested amount for INC_TYP 6 or above and subtracting it otherwise, recording each step as a
 * MyTempKardex entry. ParmfileRow.IsMorDay picks one of two arithmetic modes: plain numbers, or
 * HHMM clock values handled by TimeSub, Mult_Time, DivTime and ShDate.TimePlus.
 * GetDayAndTimestring splits an HHMM balance into whole spans of the per-employee amount from
 * kasr_Esteh plus a leftover HHMM value, and DayTimeStr turns that pair into display text.
 * Employee, group and shift rows are read through WorkFlowsDatabase.Instance.
 */
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class Kardex : BaseDAL
    {
        public Kardex(WorkFlowsDatabase owner) : base(owner)
        {
        }

        /// <summary>
        /// Runs the WF_GetMorMamData stored procedure with empNo, date and state as its arguments,
        /// in that order; KardexRemTime passes fromDate as the date and 0 or 1 as the state.
        /// </summary>
        public DataTable GetMorMamData(double empNo, double date, int state)
        {

            return ExecuteDataTable("WF_GetMorMamData", empNo, date, state);
        }

        /// <summary>
        /// Splits a balance into timeDay and hur. When isMorDay is true, timeDay is the truncated
        /// value and hur stays 0. Otherwise time is read as HHMM: timeDay is the number of whole
        /// kasrEsteh spans it holds (DivTime), and hur is what remains after subtracting that many
        /// spans (Mult_Time then TimeSub). Example with kasrEsteh 800: time 2000 is 1200 minutes,
        /// 1200/480 gives timeDay 2, Mult_Time gives 1600, and hur is TimeSub(2000, 1600).
        /// </summary>
        public void GetDayAndTimestring(double empNo, double time, out int timeDay, bool isMorDay, out int hur)
        {
            timeDay = (int)time;
            hur = 0;
            // The span is looked up for the current date, whichever dates the balance came from,
            // and is fetched in both modes.
            var kasrEsteh = kasr_Esteh(empNo, DateTime.Now.Date);

            if (!isMorDay)
            {
                timeDay = DivTime((int)time, kasrEsteh);
                // Each branch passes the magnitudes of time and timeDay, so hur comes out unsigned
                // and the sign is carried by timeDay.
                if (timeDay < 0 & time < 0)
                    hur = TimeSub((int)time * (-1), Mult_Time(timeDay * (-1), kasrEsteh));

                else if (timeDay < 0)
                    hur = TimeSub((int)time, Mult_Time(timeDay * (-1), kasrEsteh));

                else if (time < 0)
                    hur = TimeSub((int)time * (-1), Mult_Time(timeDay, kasrEsteh));

                else
                    hur = TimeSub((int)time, Mult_Time(timeDay, kasrEsteh));
            }
            // With zero whole spans a negative balance has no other place for its sign, so hur is
            // negated; e.g. time -300 with kasrEsteh 800 gives timeDay 0, hur from TimeSub(300,
            // 0), then negated.
            if (timeDay == 0 && time < 0)
                hur *= -1;
        }

        /// <summary>
        /// Multiplies an HHMM time by n. time1 is converted to minutes, scaled, truncated to whole
        /// minutes, then rebuilt as HHMM digits and parsed back. Example: n 2 and time1 730 give
        /// 450 minutes, 900 after scaling, hour 15 minute 0, and text 1500. The result is negative
        /// if either input is negative, including when both are.
        /// </summary>
        public static int Mult_Time(double n, int time1)
        {
            //--------------ضرب ساعت در عدد--------------
            string hur;
            int Mult = 0;
            var isNeg = false;
            if (n < 0)
            {
                n *= -1;
                isNeg = true;
            }
            if (time1 < 0)
            {
                time1 *= (-1);
                isNeg = true;
            }
            int temp = (int)(((time1 / 100) * 60 + time1 % 100) * n);

            // min is always 0 to 59 here, so a single zero pad keeps the minute part two digits
            // wide.
            int hour = temp / 60;
            int min = temp - hour * 60;
            if (min < 10)
                hur = hour.ToString() + "0" + min.ToString();
            else
                hur = hour.ToString() + min.ToString();
            if (isNeg)
                Mult = int.Parse(hur) * -1;
            else
                Mult = int.Parse(hur);
            return Mult;
        }

        /// <summary>
        /// Both parts non-zero gives the formatted hours, the روز label, then the day count (format
        /// index 1 comes before 0); only days gives the count with the label; only hours gives the
        /// formatted hours; both zero keeps 00:00.
        /// </summary>
        public string DayTimeStr(int remainedDays, int remainedHours)
        {
            var DayAndTimestr = "00:00";
            if (remainedDays != 0 && remainedHours != 0)
                DayAndTimestr = string.Format("{1} روز {0}", remainedDays, remainedHours.ToString().MakeTimeFormat());
            else if (remainedDays != 0 && remainedHours == 0)
                DayAndTimestr = remainedDays.ToString() + " روز ";
            else if (remainedDays == 0 && remainedHours != 0)
                DayAndTimestr = remainedHours.ToString().MakeTimeFormat();
            return DayAndTimestr;
        }

        /// <summary>
        /// Subtracts HHMM time2 from HHMM time1 with a minute borrow. Example: 1015 minus 830: 15
        /// minutes is below 30, so minute becomes 45 and time2 is bumped to 930, leaving hours 10
        /// minus 9, so TimePlus receives 100 and 45.
        /// </summary>
        public static int TimeSub(int time1, int time2)
        {
            //--------------تفريق ساعت از ساعت--------------
            if (time1 < time2)
            {
                // When time1 is smaller, a zero time1 swaps the operands so the size of the gap is
                // returned; otherwise, unless time2 is zero, 2400 is added so the result wraps
                // past midnight, e.g. 200 minus 2300 becomes 2600 minus 2300, giving TimePlus(300,
                // 0).
                if (time1 == 0)
                {
                    int temtime = time1;
                    time1 = time2;
                    time2 = temtime;
                }
                else if (time2 != 0)
                    time1 = time1 + 2400;//پيش از آنکه زمان منفی شود یک روز به آن اضافه می شود
            }

            int minute1 = time1 % 100;
            int minute2 = time2 % 100;
            int minute;
            if (minute1 < minute2)
            {
                minute = minute1 + 60 - minute2;
                // The borrowed hour is taken by adding 100 to time2 rather than removing it from
                // time1.
                time2 = time2 + 100;
            }
            else
            {
                minute = minute1 - minute2;
            }
            int hour1 = time1 / 100;
            int hour2 = time2 / 100;
            // The hour difference is put back in HHMM scale (times 100) and the minutes are handed
            // to ShDate.TimePlus separately.
            return ShDate.TimePlus((hour1 - hour2) * 100, minute);
        }

        /// <summary>
        /// Reads type 57 MOR_MAM rows by plain SQL text. The argument named toDate fills the lower
        /// S_DATE bound and fromDate the upper one, so rows come back only when toDate &lt;= S_DATE
        /// &lt;= fromDate.
        /// </summary>
        public DataTable GetMorMamData(double empNo, double fromDate, double toDate)
        {
            var _sql = string.Format(@"SELECT * FROM MOR_MAM mm  
	WHERE  
			mm.EMP_NO={0} AND  
			mm.TYP=57 AND  
			mm.S_DATE >= {1} AND  
			mm.S_DATE <= {2}", empNo, toDate, fromDate);

            return ExecuteDataTable(CommandType.Text, _sql);
        }

        /// <summary>
        /// Returns the balance after walking the MOR_MAM rows, and outputs its days/hours split,
        /// the per-row ledger, and the totals added (Inc_) and subtracted (Dec_). Inc_ and Dec_ are
        /// reset on entry, so values passed in are discarded. Each ledger entry receives the
        /// balance before its row as the saved value and the balance after it as Remtime, and that
        /// after-balance feeds the next row. An unknown employee yields 0, zero days and hours, and
        /// a null ledger.
        /// </summary>
        public double KardexRemTime(double empNo, double fromDate, out int remainedDays, out int remainedHours,
            bool avalDoreFlg, bool repYearly, double toDate, bool isForceLeaveInNextYear, out List<MyTempKardex> outMyTempKardex, ref double Dec_, ref double Inc_, ParmfileRow p)
        {
            var remainedTime = 0.0; //مانده روز
            Dec_ = 0.0;
            Inc_ = 0.0;
            double oldRemainedTime;


            // The employee row comes from the shared WorkFlowsDatabase.Instance rather than from
            // this object's owner.
            var empRow = WorkFlowsDatabase.Instance.Employee.GetDataByEmpNo(empNo);
            if (empRow == null)
            {
                remainedDays = 0;
                remainedHours = 0;
                outMyTempKardex = null;
                return 0;
            }
            // Opening balance: Esteh_Save_Main when avalDoreFlg is set, ESTEH_SAVE otherwise; a
            // null or DBNull column counts as 0.
            var esteh_saveNRow = avalDoreFlg ? Convert.ToDouble(empRow["Esteh_Save_Main"] is DBNull || empRow["Esteh_Save_Main"] == null ? 0 : empRow["Esteh_Save_Main"]) : Convert.ToDouble(empRow["ESTEH_SAVE"] is DBNull || empRow["ESTEH_SAVE"] == null ? 0 : empRow["ESTEH_SAVE"]);
            DataTable mor_MamDt;
            // Row source: avalDoreFlg uses the stored procedure with state 0; a yearly report uses
            // the date-range query when toDate is at or after p.MmDate and the procedure with
            // state 1 otherwise; every other call uses state 1.
            if (avalDoreFlg)
            {
                //تاريخ شروع اعتبار
               mor_MamDt = GetMorMamData(empNo, fromDate, 0);
            }
            else if (repYearly)
            {
                mor_MamDt = toDate >= p.MmDate ? GetMorMamData(empNo, fromDate, toDate) : GetMorMamData(empNo, fromDate, 1); 
            }
            else
            {
                //تاريخ شروع اعتبار
                 mor_MamDt = GetMorMamData(empNo, fromDate, 1);
            }

            var myTempKardex = new List<MyTempKardex>();
            int i = 0;
            int dayCal;
            int hourCal;
            long refNumber;

            double requsted;
            double sDate;
            double eDate;
            double isuDate;
            Int16 incTyp;

            // In this mode balances are plain numbers combined with ordinary arithmetic.
            if (p.IsMorDay)
            {
                #region MorDay
                 if (mor_MamDt.Rows.Count > 0)
                    {
                        // The first row is seeded from the opening balance; each later row is
                        // seeded from the previous row's after-balance.
                        var row = mor_MamDt.Rows[0];
                        //مانده يا کسر کارکرد
                        GetDayAndTimestring(empNo, esteh_saveNRow, out dayCal, p.IsMorDay, out hourCal);

                        refNumber = Convert.ToInt64(row["RefNumber"]);
                        requsted = Convert.ToDouble(row["REQUESTED"]);
                        sDate = Convert.ToDouble(row["S_DATE"]);
                        eDate = Convert.ToDouble(row["E_DATE"]);
                        isuDate = Convert.ToDouble(row["ISU_DATE"]);
                        incTyp = Convert.ToInt16(row["INC_TYP"] is DBNull || row["INC_TYP"] == null ? 0 : row["INC_TYP"]);
                        myTempKardex.Add(new MyTempKardex(refNumber, empNo, //
                                    esteh_saveNRow,
                                                    sDate,
                                                    eDate,
                                                    requsted,
                                                    (double?)0,
                                                    isuDate,
                                                    incTyp,
                                                    incTyp == 0 ? "" : incTyp.ToString(),
                                                    row["BABAT"].ToString(),
                                                    false));
                        //محاسبه مانده
                        if (incTyp >= 6)
                        {
                            // INC_TYP 6 and above adds the requested amount to the balance and to
                            // Inc_; lower types subtract it and add it to Dec_.
                            myTempKardex[i].Remtime = requsted + esteh_saveNRow;
                            GetDayAndTimestring(empNo, (double)myTempKardex[i].Remtime, out dayCal, p.IsMorDay, out hourCal);
                            myTempKardex[i].RemTimestr = DayTimeStr(dayCal, hourCal);
                            Inc_ += requsted;
                        }
                        else
                        {
                            // In plain arithmetic all three cases equal balance minus requested;
                            // e.g. balance 5 and requested 8 fall to the last case, giving -(8 -
                            // 5) = -3, and balance -2 with requested 3 gives -(3 + 2) = -5.
                            if (esteh_saveNRow > requsted)
                                myTempKardex[i].Remtime = (esteh_saveNRow - requsted);
                            else if (esteh_saveNRow < 0)
                                myTempKardex[i].Remtime = (requsted + esteh_saveNRow * (-1)) * (-1);
                            else
                                myTempKardex[i].Remtime = (requsted - esteh_saveNRow) * (-1);
                            GetDayAndTimestring(empNo, (double)myTempKardex[i].Remtime, out dayCal, p.IsMorDay, out hourCal);
                            myTempKardex[i].RemTimestr = DayTimeStr(dayCal, hourCal);
                            Dec_ += requsted;
                        }
                        oldRemainedTime = (double)myTempKardex[i].Remtime;


                        //همينکار بقيه رکوردهاي جدولي const TableNames.Mor_Mam 
                        int i1 = 0;
                        // The remaining rows repeat the same step, with oldRemainedTime in place
                        // of the opening balance.
                        foreach (DataRow row1 in mor_MamDt.Rows)
                        {
                            // i1 skips the first row, which is already in the ledger; i is
                            // advanced before each Add so it always indexes the entry just
                            // appended.
                            i1++;
                            if (i1 == 1)
                                continue;
                            //بجاي خواندن اوليه ورودي روز جديد ، از مقدار قبلي استفاده مي شود
                            i++;
                            refNumber = Convert.ToInt64(row1["RefNumber"] is DBNull || row1["RefNumber"] == null ? 0 : row1["RefNumber"]);
                            requsted = Convert.ToDouble(row1["REQUESTED"] is DBNull || row1["REQUESTED"] == null ? 0 : row1["REQUESTED"]);
                            sDate = Convert.ToDouble(row1["S_DATE"] is DBNull || row1["S_DATE"] == null ? 0 : row1["S_DATE"]);
                            eDate = Convert.ToDouble(row1["E_DATE"] is DBNull || row1["E_DATE"] == null ? 0 : row1["E_DATE"]);
                            isuDate = Convert.ToDouble(row1["ISU_DATE"] is DBNull || row1["ISU_DATE"] == null ? 0 : row1["ISU_DATE"]);
                            incTyp = Convert.ToInt16(row1["INC_TYP"] is DBNull || row1["INC_TYP"] == null ? 0 : row1["INC_TYP"]);
                            GetDayAndTimestring(empNo, oldRemainedTime, out dayCal, p.IsMorDay, out hourCal);
                            myTempKardex.Add(new MyTempKardex(refNumber, //
                                                    empNo, //
                                                    oldRemainedTime,
                                                    sDate,
                                                    eDate,
                                                    requsted,
                                                    (double?)0,
                                                    isuDate,
                                                    incTyp,
                                                    incTyp == 0 ? "" : incTyp.ToString(),
                                                    row1["BABAT"].ToString(),
                                                    false));
                            //محاسبه مانده
                            if (incTyp >= 6)
                            {
                                myTempKardex[i].Remtime = requsted + oldRemainedTime;
                                GetDayAndTimestring(empNo, (double)myTempKardex[i].Remtime, out dayCal, p.IsMorDay, out hourCal);
                                myTempKardex[i].RemTimestr = DayTimeStr(dayCal, hourCal);
                                Inc_ += requsted;
                            }
                            else
                            {
                                if (oldRemainedTime > requsted)
                                    myTempKardex[i].Remtime = (oldRemainedTime - requsted);
                                else if (oldRemainedTime < 0)
                                    myTempKardex[i].Remtime = (requsted + oldRemainedTime * (-1)) * (-1);
                                else
                                    myTempKardex[i].Remtime = (requsted - oldRemainedTime) * (-1);
                                GetDayAndTimestring(empNo, (double)myTempKardex[i].Remtime, out dayCal, p.IsMorDay, out hourCal);
                                myTempKardex[i].RemTimestr = DayTimeStr(dayCal, hourCal);
                                Dec_ += requsted;
                            }
                            oldRemainedTime = (double)myTempKardex[i].Remtime;
                        }
                        // In this mode the result is the last row's after-balance with no date
                        // filtering; with no rows it is the opening balance.
                        remainedTime = oldRemainedTime;
                    } 
                    else
                        remainedTime = esteh_saveNRow;
                #endregion MorDay
            }
            else
            {
                #region !MorDay
                // In this mode balances are HHMM clock values, so sums go through ShDate.TimePlus
                // and differences through TimeSub, with signs handled outside those calls.
                i = 0;
                    if (mor_MamDt.Rows.Count > 0)
                    {
                        var row = mor_MamDt.Rows[0];

                        refNumber = Convert.ToInt64(row["RefNumber"]);
                        requsted = Convert.ToDouble(row["REQUESTED"]);
                        sDate = Convert.ToDouble(row["S_DATE"]);
                        eDate = Convert.ToDouble(row["E_DATE"]);
                        isuDate = Convert.ToDouble(row["ISU_DATE"]);
                        incTyp = Convert.ToInt16(row["INC_TYP"] is DBNull || row["INC_TYP"] == null ? 0 : row["INC_TYP"]);

                        // Here an INC_TYP of 0 is stored as the text 0 rather than as an empty
                        // string.
                        myTempKardex.Add(new MyTempKardex(refNumber, empNo,
                            esteh_saveNRow,
                            sDate,
                            eDate,
                            requsted,
                            (double?)0,
                            isuDate,
                            incTyp,
                            incTyp.ToString(),
                            row["BABAT"].ToString(),
                            false));

                        //محاسبه مانده

                        if (incTyp >= 6)
                        {
                            // Adding keeps HHMM form by going through TimePlus; the balance and
                            // request are truncated to int first.
                            myTempKardex[i].Remtime = ShDate.TimePlus((int)requsted, (int)esteh_saveNRow);
                            GetDayAndTimestring(empNo, (double)myTempKardex[i].Remtime, out dayCal, p.IsMorDay, out hourCal);
                            myTempKardex[i].RemTimestr = DayTimeStr(dayCal, hourCal);
                            // Inc_ and Dec_ become HHMM sums in this mode, each accumulated
                            // through TimePlus.
                            Inc_ = ShDate.TimePlus((int)Inc_, (int)requsted);
                        }
                        else
                        {
                            // The branches keep TimeSub's operands non-negative: a balance above
                            // the request is subtracted directly; a negative balance adds the
                            // request to its magnitude and negates; otherwise the request minus
                            // the balance is negated, so an equal balance and request give
                            // TimeSub(x, x) negated.
                            if (esteh_saveNRow > requsted)
                                myTempKardex[i].Remtime = TimeSub((int)esteh_saveNRow, (int)requsted);
                            else if (esteh_saveNRow < 0)
                                myTempKardex[i].Remtime = ShDate.TimePlus((int)requsted, (int)esteh_saveNRow * -1) * -1;
                            else
                                myTempKardex[i].Remtime = TimeSub((int)requsted, (int)esteh_saveNRow) * -1;
                            GetDayAndTimestring(empNo, (double)myTempKardex[i].Remtime, out dayCal, p.IsMorDay, out hourCal);
                            myTempKardex[i].RemTimestr = DayTimeStr(dayCal, hourCal);
                            Dec_ = ShDate.TimePlus((int)Dec_, (int)requsted);
                        }
                        oldRemainedTime = (double)myTempKardex[i].Remtime;

                        //همينکار بقيه رکوردهاي جدولي const TableNames.Mor_Mam 

                        int i1 = 0;
                        // Same per-row step as for the first row, chained through oldRemainedTime.
                        foreach (DataRow row1 in mor_MamDt.Rows)
                        {
                            i1++;
                            if (i1 == 1)
                                continue;

                            #region  RepeatedLogic

                            i++;
                            refNumber = Convert.ToInt64(row1["RefNumber"] is DBNull || row1["RefNumber"] == null ? 0 : row1["RefNumber"]);
                            requsted = Convert.ToDouble(row1["REQUESTED"] is DBNull || row1["REQUESTED"] == null ? 0 : row1["REQUESTED"]);
                            sDate = Convert.ToDouble(row1["S_DATE"] is DBNull || row1["S_DATE"] == null ? 0 : row1["S_DATE"]);
                            eDate = Convert.ToDouble(row1["E_DATE"] is DBNull || row1["E_DATE"] == null ? 0 : row1["E_DATE"]);
                            isuDate = Convert.ToDouble(row1["ISU_DATE"] is DBNull || row1["ISU_DATE"] == null ? 0 : row1["ISU_DATE"]);
                            incTyp = Convert.ToInt16(row1["INC_TYP"] is DBNull || row1["INC_TYP"] == null ? 0 : row1["INC_TYP"]);

                            //همينکه يک رکورد وجود دارد باز از رکورد قبلي استفاده مي شود
                            myTempKardex.Add(new MyTempKardex(refNumber, empNo,
                                  oldRemainedTime,
                                                sDate,
                                                eDate,
                                                requsted,
                                                (double?)0,
                                                isuDate,
                                                incTyp,
                                                incTyp.ToString(),
                                                row1["BABAT"].ToString(),
                                                false));

                            //محاسبه مانده
                            if (incTyp >= 6)
                            {
                                myTempKardex[i].Remtime = ShDate.TimePlus((int)requsted, (int)oldRemainedTime);
                                GetDayAndTimestring(empNo, (double)myTempKardex[i].Remtime, out dayCal, p.IsMorDay, out hourCal);
                                myTempKardex[i].RemTimestr = DayTimeStr(dayCal, hourCal);
                                Inc_ = ShDate.TimePlus((int)Inc_, (int)requsted);
                            }
                            else
                            {
                                if (oldRemainedTime > requsted)
                                    myTempKardex[i].Remtime = TimeSub((int)oldRemainedTime, (int)requsted);
                                else if (oldRemainedTime < 0)
                                    myTempKardex[i].Remtime = ShDate.TimePlus((int)requsted, (int)oldRemainedTime * -1) * -1;
                                else
                                    myTempKardex[i].Remtime = TimeSub((int)requsted, (int)oldRemainedTime) * -1;
                                GetDayAndTimestring(empNo, (double)myTempKardex[i].Remtime, out dayCal, p.IsMorDay, out hourCal);
                                myTempKardex[i].RemTimestr = DayTimeStr(dayCal, hourCal);
                                Dec_ = ShDate.TimePlus((int)Dec_, (int)requsted);
                            }

                            oldRemainedTime = (double)myTempKardex[i].Remtime;
                             #endregion RepeatedLogic

                        }
                    }

                // With no rows there is no ledger, so the opening balance is returned unchanged.
                if (mor_MamDt.Rows.Count <= 0)
                    remainedTime = esteh_saveNRow;
                else
                {

                    // Only entries whose S_DATE is on or before fromDate count toward the result;
                    // the returned ledger still holds every row.
                    var tempValues = myTempKardex
                        .Where(c => c.SDate <= fromDate) //حذف مرخصي هاي خارج از سال جاري
                        .ToList();

                    // If no ledger row has an SDate on or before fromDate, the opening balance is kept.
                    // isForceLeaveInNextYear picks the balance saved before the row instead of the
                    // balance after it.
                    remainedTime = tempValues.Count == 0
                        ? esteh_saveNRow
                        : isForceLeaveInNextYear
                        ? tempValues[0].Saved.Value
                        : tempValues[0].Remtime.Value;

                    // lastSDate is the first kept entry's S_DATE, so the second test in the loop
                    // condition holds on each pass and the loop visits every kept entry;
                    // remainedTime ends as the last kept entry's saved or after-balance.
                    double lastSDate = tempValues.Count == 0 ? 0 : tempValues[0].SDate.Value;
                    for (int index = 0; index < tempValues.Count && (tempValues[index].SDate == fromDate || tempValues[0].SDate == lastSDate); index++)
                    {
                        remainedTime = isForceLeaveInNextYear
                            ? tempValues[index].Saved.Value
                            : tempValues[index].Remtime.Value;
                    }
                }
                #endregion !MorDay

            }

            // The returned balance is split into days and hours in the same mode used for the
            // ledger.
            GetDayAndTimestring(empNo, remainedTime, out remainedDays, p.IsMorDay, out remainedHours);
            outMyTempKardex = myTempKardex;
            return remainedTime;
        }

        /// <summary>
        /// Returns the span GetDayAndTimestring divides balances by, for the employee on a date.
        /// When the employee row's IS_UNIQ is set, its own Mor_Kasr selects the source: 1 takes
        /// SHIF_TIME and 2 takes KASR_GH of the shift numbered by the group that
        /// FindGrpsByEmpAndDate writes back, and 3 takes the employee's KASR_ESTH. Otherwise the
        /// same choice is made from the group row whose number FindGrpsByEmpAndDate returns, with 3
        /// taking that row's KASR_ESTH.
        /// </summary>
        public int kasr_Esteh(double empNo, DateTime date)
        {

            var group = 0;
            int kasr = 0;

            var empRowJoinIsUniqe = WorkFlowsDatabase.Instance.Employee.GetDataByEmpNo(empNo);

            //اگر براي فرد ، گروه خاصي در نظر گرفته شده باشد
            if (Convert.ToBoolean(empRowJoinIsUniqe["IS_UNIQ"]))
            {
                switch (Convert.ToInt32(empRowJoinIsUniqe["Mor_Kasr"]))
                {
                    case 1:
                        WorkFlowsDatabase.Instance.Groups.FindGrpsByEmpAndDate(empNo, date, Convert.ToInt16(empRowJoinIsUniqe["GRP_NO"]), ref group);
                        

                        kasr = Convert.ToInt32(WorkFlowsDatabase.Instance.Shifts.GetDataByShiftNo(Convert.ToInt16(group))["SHIF_TIME"]);

                        break;
                    case 2:
                        WorkFlowsDatabase.Instance.Groups.FindGrpsByEmpAndDate(empNo, date, Convert.ToInt16(empRowJoinIsUniqe["GRP_NO"]), ref group);
                        kasr = Convert.ToInt32(WorkFlowsDatabase.Instance.Shifts.GetDataByShiftNo(Convert.ToInt16(group))["KASR_GH"]);

                        break;
                    case 3:
                        kasr = Convert.ToInt32(empRowJoinIsUniqe["KASR_ESTH"]);
                        break;
                }
            }

            else
            {
                //از گروه ثابت براي محاسبه مانده اعتبار استفاده می شود
               group = 0;
               // The return value selects the group row, while the ref output group selects the
               // shift read below.
               var grpNo = WorkFlowsDatabase.Instance.Groups.FindGrpsByEmpAndDate(empNo, date, Convert.ToInt16(empRowJoinIsUniqe["GRP_NO"]), ref group);
               var  row = WorkFlowsDatabase.Instance.Groups.GetDataByGrpNo(grpNo);


                switch (Convert.ToInt32(row["Mor_Kasr"]))
                {
                    case 1:
                        kasr = Convert.ToInt32(WorkFlowsDatabase.Instance.Shifts.GetDataByShiftNo(Convert.ToInt16(group))["SHIF_TIME"]);

                        break;
                    case 2:
                        kasr = Convert.ToInt32(WorkFlowsDatabase.Instance.Shifts.GetDataByShiftNo(Convert.ToInt16(group))["KASR_GH"]);

                        break;
                    case 3:
                        kasr = Convert.ToInt32(row["KASR_ESTH"]);
                        break;
                }
            }
            // Any other Mor_Kasr value, or a zero column, leaves kasr at 0, which falls back to
            // 720.
            if (kasr == 0)
                kasr = 720;

            return kasr;
        }

        /// <summary>
        /// Counts how many whole time2 spans fit in time1, with both HHMM values converted to
        /// minutes and divided with truncation toward zero. Example: 1500 and 730 are 900 and 450
        /// minutes, giving 2. A zero time1 returns 0, and a zero time2 with a non-zero time1
        /// returns -1.
        /// </summary>
        public static int DivTime(int time1, int time2)
        {
            if (time1 != 0 & time2 != 0)
            {
                int minute1 = time1 % 100;
                int hour1 = time1 / 100;
                int minute2 = time2 % 100;
                int hour2 = time2 / 100;
                int minute3 = (hour1 * 60) + minute1;
                int minute4 = (hour2 * 60) + minute2;
                return minute3 / minute4;
            }
            else if (time1 == 0)
                return 0;
            else
                return -1;
        }
    }
}
