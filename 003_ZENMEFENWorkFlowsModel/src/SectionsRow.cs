/*
 * Plain settable properties with no logic. SecNo, NewSec, Father, TmFather, EmpManager and SEmpNo
 * are doubles. SfDate and StDate are kept as text, while ModiDate is a DateTime. Duty, Leave and
 * LeaveOut are whole numbers.
 */
using System;

namespace ZENMEFEN.WorkFlows.Model
{
    /// <summary>
    /// One row of SECTIONS with its manager, substitute and daily limits.
    /// </summary>
    public class SectionsRow
    {
        public string Title { get; set; }
        public double SecNo { get; set; }
        public string LocalTel { get; set; }
        public double NewSec { get; set; }
        public bool Selected { get; set; }
        public DateTime ModiDate { get; set; }
        public double Father { get; set; }
        public double TmFather { get; set; }
        public double EmpManager { get; set; }
        public double SEmpNo { get; set; }
        public string SfDate { get; set; }
        public string StDate { get; set; }
        public int Duty { get; set; }
        public int Leave { get; set; }
        public int LeaveOut { get; set; }
    }
}
