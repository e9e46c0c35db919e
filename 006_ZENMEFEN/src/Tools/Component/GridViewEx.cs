using System.Data;
using System.Web.UI.WebControls;

namespace ZENMEFEN.Tools.Component
{
    /// <summary>
    /// GridView that asks its page for the data (DataSourceRequested) whenever it binds, and keeps a row filter
    /// and the column sort across postbacks.
    /// </summary>
    public class GridViewEx : GridView
    {
        /// <summary>
        /// Raised by BindDataSource; the handler hands back the table to show.
        /// </summary>
        public event DataSourceRequestedEventHandler DataSourceRequested;

        /// <summary>
        /// DataView row filter applied to the table the handler returns (read after the handler has run).
        /// </summary>
        public string FilterExpression
        {
            get { return ViewState["FilterExpression"] as string ?? string.Empty; }
            set { ViewState["FilterExpression"] = value; }
        }

        /// <summary>
        /// Column the user last sorted by; empty when not sorted.
        /// </summary>
        public string CurrentSortExpression
        {
            get { return ViewState["CurrentSortExpression"] as string ?? string.Empty; }
            set { ViewState["CurrentSortExpression"] = value; }
        }

        public SortDirection CurrentSortDirection
        {
            get { return (SortDirection?)ViewState["CurrentSortDirection"] ?? SortDirection.Ascending; }
            set { ViewState["CurrentSortDirection"] = value; }
        }

        /// <summary>
        /// Gets the table from DataSourceRequested, filters and sorts it, and binds it.
        /// </summary>
        public void BindDataSource()
        {
            DataTable dataSource = null;
            if (DataSourceRequested != null)
                DataSourceRequested(out dataSource);
            if (dataSource != null)
            {
                DataView view = new DataView(dataSource);
                view.RowFilter = FilterExpression;
                if (!string.IsNullOrEmpty(CurrentSortExpression))
                    view.Sort = CurrentSortExpression + (CurrentSortDirection == SortDirection.Ascending ? " ASC" : " DESC");
                DataSource = view;
            }
            else
            {
                DataSource = null;
            }
            DataBind();
        }

        /// <summary>
        /// A click on a column header sorts by it; a second click on the same column turns the direction.
        /// </summary>
        protected override void OnSorting(GridViewSortEventArgs e)
        {
            if (CurrentSortExpression == e.SortExpression)
                CurrentSortDirection = CurrentSortDirection == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
            else
            {
                CurrentSortExpression = e.SortExpression;
                CurrentSortDirection = SortDirection.Ascending;
            }
            BindDataSource();
        }

        protected override void OnPageIndexChanging(GridViewPageEventArgs e)
        {
            PageIndex = e.NewPageIndex;
            BindDataSource();
        }
    }
}
