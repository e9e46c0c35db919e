using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZENMEFEN.WorkFlows.Web.UC
{
    /// <summary>
    /// صفحه بندی: first/previous/next/last buttons and "page of pages" for a grid whose rows the host page fetches
    /// one page at a time. Pages are numbered from 1; PageChanged tells the host the new page and page size.
    /// </summary>
    public partial class Pager : System.Web.UI.UserControl
    {
        public event CustomDelegateClass.PageChangedEventHandler PageChanged;

        private LinkButton _first;
        private LinkButton _previous;
        private LinkButton _next;
        private LinkButton _last;
        private Label _status;

        /// <summary>
        /// Number of pages; the host sets it after each fetch.
        /// </summary>
        public int TotalPages
        {
            get { return ViewState["TotalPages"] == null ? 0 : (int)ViewState["TotalPages"]; }
            set
            {
                ViewState["TotalPages"] = value;
                if (CurrentPage > Math.Max(value, 1))
                    CurrentPage = Math.Max(value, 1);
            }
        }

        public int CurrentPage
        {
            get { return ViewState["CurrentPage"] == null ? 1 : (int)ViewState["CurrentPage"]; }
            set { ViewState["CurrentPage"] = value; }
        }

        public int PageSize
        {
            get { return ViewState["PageSize"] == null ? 10 : (int)ViewState["PageSize"]; }
            set { ViewState["PageSize"] = value; }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            _first = AddButton("first", "«", 0);
            _previous = AddButton("previous", "‹", -1);
            _status = new Label { ID = "status" };
            Controls.Add(_status);
            _next = AddButton("next", "›", 1);
            _last = AddButton("last", "»", int.MaxValue);
        }

        private LinkButton AddButton(string id, string text, int step)
        {
            var button = new LinkButton { ID = id, Text = text, CausesValidation = false, CommandArgument = step.ToString() };
            button.Style["margin"] = "0 4px";
            button.Click += Button_Click;
            Controls.Add(button);
            return button;
        }

        private void Button_Click(object sender, EventArgs e)
        {
            int step = Convert.ToInt32(((LinkButton)sender).CommandArgument);
            int page = step == 0 ? 1 : step == int.MaxValue ? TotalPages : CurrentPage + step;
            GoToPage(page);
        }

        /// <summary>
        /// Moves to the page (kept within 1..TotalPages) and raises PageChanged when it differs from the current one.
        /// </summary>
        public void GoToPage(int page)
        {
            page = Math.Max(1, Math.Min(page, Math.Max(TotalPages, 1)));
            if (page == CurrentPage)
                return;
            CurrentPage = page;
            if (PageChanged != null)
                PageChanged(this, new CustomPageChangeArgs { CurrentPageNumber = page, TotalPages = TotalPages, CurrentPageSize = PageSize });
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            EnsureChildControls();
            _status.Text = string.Format("صفحه {0} از {1}", TotalPages == 0 ? 0 : CurrentPage, TotalPages);
            _first.Enabled = _previous.Enabled = CurrentPage > 1;
            _next.Enabled = _last.Enabled = CurrentPage < TotalPages;
        }
    }
}
