using System;

namespace ZENMEFEN.WorkFlows.Model
{
    /// <summary>
    /// Property-only attribute with three flags. BaseRow.IsDell is marked DataTableConversion true
    /// and AllowDbNull false.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConversionAttribute : Attribute
    {
        public bool DataTableConversion { set; get; }
        public bool AllowDbNull { set; get; }
        public bool KeyField { set; get; }
    }
}
