using System;
using System.ComponentModel;

namespace ZENMEFEN.Tools.Web
{
    /// <summary>
    /// فهرست نام های CursorEnum را برای خاصیت رشته ای Cursor پیشنهاد می دهد؛ مقدار دیگر هم پذیرفته می شود
    /// </summary>
    public class CursorEnumConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Enum.GetNames(typeof(CursorEnum)));
        }
    }
}
