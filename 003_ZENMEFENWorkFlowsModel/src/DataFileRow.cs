/*
 * Holds one dated record for an employee with twelve string fields, Df1 to Df12, each paired by
 * number with a Modify flag. The constructor copies all twenty-six arguments straight into the
 * properties without checks. ShamsiDate formats MiladyDate through ShDate.DateToStr each time it
 * is read.
 */
using System;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.Model
{
    public class DataFileRow : BaseRow
    {
        public DataFileRow()
        {
        }

        /// <summary>
        /// Arguments are positional: the nth df goes to Dfn and the nth modify to Modifyn. Two
        /// swapped arguments of the same type still compile and silently land in the wrong field.
        /// </summary>
        public DataFileRow(double empNo,
                            DateTime miladyDate,
                            string df1,
                            string df2,
                            string df3,
                            string df4,
                            string df5,
                            string df6,
                            string df7,
                            string df8,
                            string df9,
                            string df10,
                            string df11,
                            string df12,
                            bool modify1,
                            bool modify2,
                            bool modify3,
                            bool modify4,
                            bool modify5,
                            bool modify6,
                            bool modify7,
                            bool modify8,
                            bool modify9,
                            bool modify10,
                            bool modify11,
                            bool modify12
            )
        {
            EmpNo = empNo;
            MiladyDate = miladyDate;
            Df1 = df1;
            Df2 = df2;
            Df3 = df3;
            Df4 = df4;
            Df5 = df5;
            Df6 = df6;
            Df7 = df7;
            Df8 = df8;
            Df9 = df9;
            Df10 = df10;
            Df11 = df11;
            Df12 = df12;
            Modify1 = modify1;
            Modify2 = modify2;
            Modify3 = modify3;
            Modify4 = modify4;
            Modify5 = modify5;
            Modify6 = modify6;
            Modify7 = modify7;
            Modify8 = modify8;
            Modify9 = modify9;
            Modify10 = modify10;
            Modify11 = modify11;
            Modify12 = modify12;

        }

        /// <summary>
        /// The parameterless constructor leaves this at DateTime.MinValue, and ShamsiDate still
        /// formats that value.
        /// </summary>
        public DateTime MiladyDate { set; get; }
        
        /// <summary>
        /// Computed on every read and never stored, so it always follows the current MiladyDate; it
        /// has no setter of its own.
        /// </summary>
        public string ShamsiDate { get { return ShDate.DateToStr(MiladyDate); } }
        public double EmpNo { set; get; }

        /// <summary>
        /// Df1 through Df12 stay null when the parameterless constructor is used.
        /// </summary>
        public string Df1 { set; get; }
        public string Df2 { set; get; }
        public string Df3 { set; get; }
        public string Df4 { set; get; }
        public string Df5 { set; get; }
        public string Df6 { set; get; }
        public string Df7 { set; get; }
        public string Df8 { set; get; }
        public string Df9 { set; get; }
        public string Df10 { set; get; }
        public string Df11 { set; get; }
        public string Df12 { set; get; }
        /// <summary>
        /// Modify1 through Modify12 default to false. Each matches the Df property with the same
        /// number only by name, since no code here links the two.
        /// </summary>
        public bool Modify1 { set; get; }
        public bool Modify2 { set; get; }
        public bool Modify3 { set; get; }
        public bool Modify4 { set; get; }
        public bool Modify5 { set; get; }
        public bool Modify6 { set; get; }
        public bool Modify7 { set; get; }
        public bool Modify8 { set; get; }
        public bool Modify9 { set; get; }
        public bool Modify10 { set; get; }
        public bool Modify11 { set; get; }
        public bool Modify12 { set; get; }
    }
}
