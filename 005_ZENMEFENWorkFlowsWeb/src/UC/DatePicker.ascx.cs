/*
 * A date entry user control that holds its value as text in the AnotherDate2 text box and turns
 * its own postbacks into a DateChanging event. On first load it puts today's date string in the
 * box unless the box already holds a valid non-empty date. On postback it checks that the event
 * target belongs to this control and passes the postback argument to RaiseCallbackEvent, which
 * records the old text, writes the argument into the box and raises the event.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ZENMEFEN.Tools;
namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class DatePicker : System.Web.UI.UserControl 
    {
        public string Caption
        {
            get { return lblCaption.Text; }
            set { lblCaption.Text = value; }
        }
        public event DatePickerEventHandler DateChanging;
        /// <summary>
        /// The delegate is invoked with no null check, so a handler must be attached before this is
        /// called; RaiseCallbackEvent checks that first.
        /// </summary>
        public void On_DateChanging(object sender, DatePickerEventArgs e)
        {
            DateChanging.Invoke(sender, e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Empty or invalid text is replaced by the current date string, and a valid
                // existing value is kept.
                DateSelect = IsValid && DateSelect != "" ? DateSelect : ShDate.CurrentDateStr();
            }
            else 
            {
                // this picker or a control inside it, not another picker whose ID starts the same
                if (Request["__EVENTTARGET"] != null && (Request["__EVENTTARGET"] + "$").StartsWith(this.UniqueID + "$", StringComparison.OrdinalIgnoreCase))
                {
                    RaiseCallbackEvent(Request["__EVENTARGUMENT"],Request["__EVENTTARGET"]);
                }
            }
        }
        public bool IsValid
        {
            get
            {
                // Empty text counts as valid, so a blank picker does not fail validation.
                if (DateSelect != "")
                {
                    return ShDate.IsDateValid(DateSelect);
                }
                else 
                {
                    return true;
                }
            }
        }
        public string DateSelect
        {
            get { return AnotherDate2.Text; }
            set { AnotherDate2.Text = value; }
        }
        public DateTime Date
        {
            get
            {
                if (IsValid)
                {
                    return ShDate.StrToDate(DateSelect);
                }
                else 
                {
                    return DateTime.Now;
                }
            }
        }

        public TextBox Edit
        {
            get { return AnotherDate2; }
        }
        public bool Enabled
        {
            set
            {
                // Disabling also hides img1, but the getter reads only the text box.
                this.img1.Visible = value;
                this.AnotherDate2.Enabled = value;
            }
            get { return this.AnotherDate2.Enabled; }
        }
        public bool IsAutoPostBack
        {
            get { return AnotherDate2.AutoPostBack; }
            set { AnotherDate2.AutoPostBack = value; }
        }
        public void RaiseCallbackEvent(string eventArgument, string eventTarget)
        {
            if (IsValid && DateChanging != null)
            {
                // The args are built before the text is overwritten, so Oldvalue holds the
                // previous text. Validity is checked on that old text, not on eventArgument.
                DatePickerEventArgs arg = new DatePickerEventArgs(AnotherDate2.Text, eventArgument, eventTarget);
                AnotherDate2.Text = eventArgument;
                On_DateChanging(this, arg);
            }
        }
    }
    public class DatePickerEventArgs : EventArgs
    {
        public readonly string Oldvalue;
        public readonly string NewValue;
        public readonly string SenderId;
        public DatePickerEventArgs(string oldvalue, string newValue, string senderId)
        {
            Oldvalue = oldvalue;
            NewValue = newValue;
            SenderId = senderId;
        }
    }
}
