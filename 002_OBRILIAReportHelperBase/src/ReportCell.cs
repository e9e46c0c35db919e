using OBRILIA.ReportHelper.Base;
using System;
using System.Drawing;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Dictionary;

namespace OBRILIA.ReportHelper.Base
{
	/// <summary>
	/// کلاس هر ستون گزارش
	/// </summary>
	public class ReportCell
	{			
        /// <summary>
        /// بازه زمان حاضری را پوشش می دهد
        /// </summary>
        public bool IsTime;

        /// <summary>
        /// new
        /// </summary>
        public ReportCell()
		{
			// Cells dock to the right by default, so columns lay out right to left.
			DockStyle = StiDockStyle.Right;

			// Default cell height is 0.6 in the report's units.
			Height = .6;

            HorAlignment = StiTextHorAlignment.Center;
            VertAlignment = StiVertAlignment.Center;
            // Header and data text both default to "B Yekan" at 8 points, with the header in bold;
            // the font must be installed for it to render as set.
            FontHeader = new Font("B Yekan", 8.0f, FontStyle.Bold);

		    // Conditions are not applied unless this flag is set.
		    IsSetCondition = false;
		    Font = new Font("B Yekan", 8.0f);
            GroupSortDirection = StiGroupSortDirection.None;

		    // "PW_Data1" must exist in the loaded style file for the default data style to take
		    // effect.
		    DataStyle = "PW_Data1";

            GroupHorAlignment = StiTextHorAlignment.Center;
        }

        /// <summary>
        /// اندیس ستون
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// نام داتا بیس
        /// </summary>
        public string DataBoundName { get; set; }

        /// <summary>
        /// عرض
        /// </summary>
		public double Width { get; set; }

        /// <summary>
        /// ارتفاع
        /// </summary>
		public double Height { get; set; }

        /// <summary>
        /// والد
        /// </summary>
		public ReportCell Parent { get; set; }

        /// <summary>
        /// عملیات برای فوتر
        /// </summary>
        public string FooterAction { get; set; }
	    
        /// <summary>
        /// عملیات برای فوتر گروه
        /// </summary>
        public string GroupFooterAction { get; set; }

        /// <summary>
        /// نوع داک
        /// </summary>
        public StiDockStyle DockStyle { get; set; }
	    
        /// <summary>
        /// افست
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// مقدار پارامتر
        /// </summary>
		public string ParametrValue { get; set; }
		
        /// <summary>
        /// گروه بندی بر اساس کارمند
        /// </summary>
        public bool IsGroupByEntity { get; set; }

        /// <summary>
        /// گرپ بندی بر اساس نام داده
        /// </summary>
        public string GroupByDataBoundName { get; set; }
	    
        /// <summary>
        /// بعد از اطلاعات شخصی صفحه شکسته شود
        /// </summary>
        public bool PageBreakAfterPerInfo { get; set; }
	    
        /// <summary>
        /// در گزارش لحاظ نشود
        /// </summary>
        public bool NotShowInReport { get; set; }

        /// <summary>
        /// عنوان
        /// </summary>
        public string Title { get; set; }
        
        /// <summary>
        /// نام فانکشن برای استفاده در پایین گزارش برای محاسبه مجموع
        /// </summary>
        public string FunctionName { get; set; }
	    
        /// <summary>
        /// نمایش فوتر گروه
        /// </summary>
        public bool IsShowGroupFooter { get; set; }

        /// <summary>
        /// نام گروه
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// افقی چینش متن
        /// </summary>
        public StiTextHorAlignment HorAlignment { get; set; }

        /// <summary>
        /// عمودی چینش متن
        /// </summary>
        public StiVertAlignment VertAlignment { get; set; }
              
        /// <summary>
        /// عنوان گروه
        /// </summary>
        public String GroupTitle { get; set; }

        /// <summary>
        /// فونت هدر
        /// </summary>
        public Font FontHeader { get; set; }

        /// <summary>
        /// فونت
        /// </summary>
        public Font Font { get; set; }

        /// <summary>
        /// عنوان فوتر گروه
        /// </summary>
        public string GroupFooterSubTitle { get; set; }

        /// <summary>
        /// آیا شرط بندی باید تنظیم شود
        /// </summary>
        public bool IsSetCondition { get; set; }

        /// <summary>
        /// جهت مرتب سازی در گروه
        /// </summary>
        public StiGroupSortDirection GroupSortDirection { get; set; }
        
        /// <summary>
        /// شرط
        /// </summary>
        public StiConditionsCollection Conditions { get; set; }

        /// <summary>
        /// استایل ستون
        /// </summary>
        public string DataStyle { get; set; }

        /// <summary>
        /// محتوا با اندازه ستون عوض شود
        /// </summary>
        public bool ShrinkFontToFit { get; set; }

        /// <summary>
        /// افقی چینش متن
        /// </summary>
        public StiTextHorAlignment GroupHorAlignment { get; set; }
    }
}
