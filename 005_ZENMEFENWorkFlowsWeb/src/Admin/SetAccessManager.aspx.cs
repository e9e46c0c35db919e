/*
 * Builds an organisation chart as a tree: a fixed root node valued "Admin" with sections nested
 * under it by their TMFather parent number. While the tree is filled recursively, the title and
 * number of each visited section are copied into a DataTable that feeds the section grid.
 * Selecting a tree node selects the first grid row whose label contains that node's section title.
 * The private fields below are working state for one request and are shared by the recursion.
 */
namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public class SetAccessManager : AdminBasePage
    {
        /// <summary>
        /// The parent key used by the current recursion step; "0" is the key for children of the
        /// root.
        /// </summary>
        string _tmFather = "0";
        /// <summary>
        /// _sec holds every section row loaded for the chart; _dt is the flat list shown in the
        /// grid and is rebuilt on each FetchData.
        /// </summary>
        System.Data.DataTable _sec, _dt;
        System.Web.UI.WebControls.TreeNode _tnp;
        System.Data.DataRow _dr;

        protected System.Web.UI.WebControls.Panel PanMain;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdSection;
        protected System.Web.UI.WebControls.TreeView TRVOrgChart;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                this.FetchData();
            }
        }

        private void FetchData()
        {
            System.Web.UI.WebControls.TreeNode tn;
            // add root
            this.TRVOrgChart.Nodes.Clear();
            // The root's value "Admin" is turned into parent key 0 in TrvOrgChartFill.
            tn = new System.Web.UI.WebControls.TreeNode("مدیر عامل", "Admin");
            this.TRVOrgChart.Nodes.Add(tn);


            // fill section datatable
            this._dt = new System.Data.DataTable();
            this._dt.Columns.Add("TITLE", typeof(string));
            this._dt.Columns.Add("SEC_NO", typeof(int));
            // Sections have to be loaded before the tree is filled, because the recursion queries
            // _sec.
            this.FillSections();
            this.TrvOrgChartFill(this.TRVOrgChart.Nodes[0]);
            this.TRVOrgChart.Nodes[0].ExpandAll();
            // The grid is bound last, after the recursion has filled _dt depth-first in tree
            // order.
            this.GrdSection.BindDataSource();
        }

        private void FillSections()
        {
            this._sec = ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Sections.GetDataForOrgChart();
        }

        private void TrvOrgChartFill(System.Web.UI.WebControls.TreeNode tn)
        {
            this._tmFather = ((tn.Value.Equals("Admin")) ? "0" : tn.Value);
            // The filter "TMFather=" plus the node's key finds only direct children; for example,
            // the root gives TMFather=0, and a node valued 12 gives TMFather=12.
            System.Data.DataRow[] Rows = this._sec.Select("TMFather=" + this._tmFather);
            foreach (System.Data.DataRow dr in Rows)
            {
                this._tnp = new System.Web.UI.WebControls.TreeNode(dr["FullName"].ToString(), dr["SEC_NO"].ToString());
                tn.ChildNodes.Add(this._tnp);
                this._tnp.ToolTip = "بخش : " + dr["TITLE"]?.ToString();
                // populate datatable
                this._dr = this._dt.NewRow();
                this._dr["TITLE"] = dr["TITLE"].ToString();
                this._dr["SEC_NO"] = dr["SEC_NO"].ToString();
                this._dt.Rows.Add(this._dr);

                // Recursing right after each child is added makes _dt list a section directly
                // before its subsections.
                this.TrvOrgChartFill(this._tnp);
            }
        }

        /// <summary>
        /// Grd Section
        /// </summary>
        protected void GrdSection_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            // Hands the grid the table that FetchData filled earlier in the same request.
            dataSource = this._dt;
        }

        protected void TRVOrgChart_SelectedNodeChanged(object sender, System.EventArgs e)
        {
            foreach (System.Web.UI.WebControls.GridViewRow GVR in this.GrdSection.Rows)
            {
                if (GVR.Cells[1].Controls[1] is System.Web.UI.WebControls.Label)
                {
                    System.Web.UI.WebControls.Label text = GVR.Cells[1].Controls[1] as System.Web.UI.WebControls.Label;
                    if (text != null)
                    {
                        // The node tooltip, with its prefix removed, is the section title. The
                        // first row whose label contains that title becomes selected, so a title
                        // that is part of a longer title can match the earlier row.
                        if (text.Text != "" && text.Text.Contains(this.TRVOrgChart.SelectedNode.ToolTip.Replace("بخش : ", "").Trim()))
                        {
                            this.GrdSection.SelectedIndex = GVR.RowIndex;
                            break;
                        }
                    }
                }
            }
        }

        protected void GrdSection_RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
        }

        protected void GrdSection_RowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
        }

        protected void GrdSection_RowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            // Leaves edit mode and rebuilds the tree, the table and the grid from the database.
            this.GrdSection.EditIndex = -1;
            this.FetchData();
        }
    }
}
