/*
 * Serializable holder for one kardex entry in which every property is nullable, so a missing value
 * stays null instead of becoming 0 or false. The only constructor takes twelve values. SecNo,
 * PersNo, Remtime2, Inc, Dec, FullName, RemTimestr, Family and Name start null and can be filled
 * only afterwards through their setters.
 */
using System;
namespace ZENMEFEN.WorkFlows.Model
{
    [Serializable]
    public class MyTempKardex
    {
        public long? Id { get; set; }
        public double? SecNo { get; set; }
        public double? EmpNo { get; set; }
        public double? PersNo { get; set; }
        public double? Saved { get; set; }
        public double? SDate { get; set; }
        public double? EDate { get; set; }
        public double? Duration { get; set; }
        public double? IsuDate { get; set; }
        public short? IncTyp { get; set; }
        public string Status { get; set; }
        public string Babat { get; set; }
        public bool? DelFlag { get; set; }
        public double? Remtime { get; set; }
        public double? Remtime2 { get; set; }
        public double? Inc { get; set; }
        public double? Dec { get; set; }
        public string FullName { get; set; }
        public string RemTimestr { get; set; }
        public string Family { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The parameter order differs from the property order, with remtime before iSuDate.
        /// Callers must follow this list, not the property layout, because swapping two double?
        /// values still compiles.
        /// </summary>
        public MyTempKardex(long? id
            , double? empNo
            , double? saved
            , double? sDate
            , double? eDate
            , double? duration
            , double? remtime
            , double? iSuDate
            , short? incTyp
            , string status
            , string babat
            , bool? delFlag
            )
        {
            this.Id = id;
            this.EmpNo = empNo;
            this.Saved = saved;
            this.SDate = sDate;
            this.EDate = eDate;
            this.Duration = duration;
            this.Remtime = remtime;
            this.IsuDate = iSuDate;
            this.IncTyp = incTyp;
            this.Status = status;
            this.Babat = babat;
            this.DelFlag = delFlag;
        }
    }
}
