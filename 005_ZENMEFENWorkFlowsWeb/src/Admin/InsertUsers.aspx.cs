using System;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class InsertUsers : AdminBasePage
    {
        #region Event Method
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            
        } 
        #endregion
    }
}
