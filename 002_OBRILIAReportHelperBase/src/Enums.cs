using System;

namespace OBRILIA.ReportHelper.Base
{
    /// <summary>
    /// نوع مرتب سازی(همگروه)
    /// </summary>
    [Flags]
    public enum GroupByEnum
    {
        /// <summary>
        /// هیچ گروهی
        /// </summary>
        None,

        /// <summary>
        /// کارمند
        /// </summary>
        Employee = 1,

        /// <summary>
        /// زمان
        /// </summary>
        Time = 2,

        /// <summary>
        /// ترم
        /// </summary>
        Term = 3,

        /// <summary>
        /// وعده
        /// </summary>
        Meal = 4,

        /// <summary>
        /// تاریخ
        /// </summary>
        Date = 5,

        /// <summary>
        /// تاریخ و ترم شمسی
        /// </summary>
        PersianDateAndTerm = 6,

    }

    /// <summary>
    /// نوع مرتب سازی
    /// </summary>
    public enum OrderByEnum
    {
        /// <summary>
        /// هیچ نوعی
        /// </summary>
        None,

        /// <summary>
        /// شماره سکشن
        /// </summary>
        SecNo = 1,

        /// <summary>
        /// تاریخ
        /// </summary>
        Date = 4,

        /// <summary>
        /// نام و فامیلی
        /// </summary>
        NameFamily = 8,

        /// <summary>
        /// نام خانوادگی
        /// </summary>
        FamilyName = 16,
        
        /// <summary>
        /// کد ملی
        /// </summary>
        NationalId = 32,
        
        /// <summary>
        /// شماره پرسنلی
        /// </summary>
        EmpNo = 64

    }

    /// <summary>
    /// تیپ چارت
    /// </summary>
    public enum ChartTypeEnum
    {
        /// <summary>
        /// ماه در ایکس
        /// </summary>
        MonthInX,
        /// <summary>
        /// سال در ایکس
        /// </summary>
        YearInX,
        /// <summary>
        /// کارکرد در ایکس برحسب ماه
        /// </summary>
        KarkardInXByMonth,
        /// <summary>
        /// کارکرد در ایکس برحسب سال
        /// </summary>
        KarkardInXByYear
    }

    /// <summary>
    /// ویژگی های اصلی یک فیلد که کاربر می خواهد در گزارش ارائه گردد
    /// </summary>
    public enum EmployeeFieldEnum : short
    {
        /// <summary>
        /// ردیف
        /// </summary>
        Line = 1,

        /// <summary>
        /// شماره پرسنلی
        /// </summary>
        Emp_No = 2,

        /// <summary>
        /// شماره پرسنلی
        /// </summary>
        Pers_No = 3,

        /// <summary>
        /// نام خانوادگی
        /// </summary>
        FamilyName = 4,

        /// <summary>
        /// کد ملی
        /// </summary>
        NationalId = 5,

        /// <summary>
        /// تاریخ تولد
        /// </summary>
        BirthDate = 6,

        /// <summary>
        /// شماره موبایل
        /// </summary>
        MobileNumber = 7,

        /// <summary>
        /// شماره تلفن
        /// </summary>
        Tel = 8,

        /// <summary>
        /// ساعت قرارداد
        /// </summary>
        SabetEz = 9,

        /// <summary>
        /// تاریخ استخدام
        /// </summary>
        PersianEmpDate = 10,

        /// <summary>
        /// جنسیت
        /// </summary>
        GenderTitle = 11,

        /// <summary>
        /// عنوان سکشن
        /// </summary>
        SectionTitle = 12,

        /// <summary>
        /// عنوان نوع همکاری
        /// </summary>
        EmpTypeTitle = 13,

        /// <summary>
        /// عنوان گرید
        /// </summary>
        GradeTitle = 14,

        /// <summary>
        /// عنوان گروه
        /// </summary>
        GroupTitle = 15,

        /// <summary>
        /// عنوان سمت
        /// </summary>
        PositionTitle = 16,

        /// <summary>
        /// تاریخ خاتمه همکاری
        /// </summary>
        PersianEndDate = 17,

        /// <summary>
        /// عنوان شیفت رمضان
        /// </summary>
        IsCutTitle = 18,

        /// <summary>
        /// گروه خاص 1
        /// </summary>
        SpecialGroup1 = 19,

        /// <summary>
        /// گروه خاص 2
        /// </summary>
        SpecialGroup2 = 20,

        /// <summary>
        /// گروه خاص 3
        /// </summary>
        SpecialGroup3 = 21,

        /// <summary>
        /// گروه خاص 4
        /// </summary>
        SpecialGroup4 = 22,

        /// <summary>
        /// گروه خاص 5
        /// </summary>
        SpecialGroup5 = 23

    }
    
    /// <summary>
    /// ویژگی های خاص کارکنان
    /// </summary>
    public enum EmployeeSpecialPropertyEnum
    {
        /// <summary>
        /// خانمها
        /// </summary>
        Woman=1,

        /// <summary>
        /// آقایان
        /// </summary>
        Man,

        /// <summary>
        /// فعال
        /// </summary>
        Active,

        /// <summary>
        /// غیر فعال
        /// </summary>
        NotActive,

        /// <summary>
        /// جانباز
        /// </summary>
        Janbaz,

        /// <summary>
        /// گروه
        /// </summary>
        Group,

        /// <summary>
        /// تقویم خاص
        /// </summary>
        SpecialCalender,

        /// <summary>
        /// دارای کارکرد مازاد بهره وری
        /// </summary>
        Productivity,

        /// <summary>
        ///  مستلزم ایجاد وقت اضافه ای عادی می باشد
        /// </summary>
        NeedNormalOverTime,

        /// <summary>
        /// مستلزم ایجاد وقت اضافه ای استثنایی می باشند
        /// </summary>
        NeedHolidayOverTime,

        ///<summary>
        /// دارای وقت اضافه ای پرداختی ثابت می باشد
        /// </summary>
        HaveStaticOverTime,

        /// <summary>
        /// دارای تشخیص مجموع کارکرد ماهیانه می باشد
        /// </summary>
        HaveFullTimeKarkerd,

        /// <summary>
        /// دارای نوبتکاری ثابت شبانه تمام وقت می باشد
        /// </summary>
        HaveStaticNobatkari,

        /// <summary>
        /// دارای محاسبه کسر جبرانی بالا می باشد
        /// </summary>
        JobranKasr,

        ///<summary>
        /// تشخیص تعجیل و تاخیر
        /// </summary>
        HaveHurryOrDelayTime,

        /// <summary>
        /// مستلزم محاسبه کسر کار می باشد
        /// </summary>
        FloatingTime,

        /// <summary>
        /// کارمند به صورت دستی کارکرد ایجاد می گردد
        /// </summary>
        Manualkarkerd,

        /// <summary>
        /// دارای تشخیص مجموع کارکرد ماهیانه می باشد
        /// </summary>
        HaveNotFullTimeKarkerd
    }
}
