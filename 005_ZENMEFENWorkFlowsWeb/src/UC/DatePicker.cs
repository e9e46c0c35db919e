/*
 * Declares DatePickerEventHandler, a delegate for events that pass a sender and
 * DatePickerEventArgs.
 */
namespace ZENMEFEN.WorkFlows.Web.UC
{
    #region Using Directives
    using System.Web.UI;
    using System.Web.UI.WebControls;

    #endregion

    #region Event Argument Classes

    public delegate void DatePickerEventHandler(object sender, DatePickerEventArgs e);
    #endregion
}
