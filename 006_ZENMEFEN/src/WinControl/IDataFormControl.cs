using System;
using System.Windows.Forms;

namespace ZENMEFEN.WinControl
{
    /// <summary>
    /// بابت ایجاد سازگاری در کنترلهای برداشت اطلاعات در فرم های استاندارد حاضر
    /// </summary>
    public interface IDataFormControl
    {
        void ChangeEnable(bool ControlEnabled);
        void SetDataValue(object NewValue);
        /// <summary>
        /// Returns Object, so callers cast the result to the type the control holds.
        /// </summary>
        Object GetDataValue();
        void ResetValue();
    }
}
