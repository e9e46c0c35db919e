/*
 * Grants and revokes per-card access for employees. EditActions chooses the current card, read
 * through CardNo, and the two grids list the employees that WfEmpCard returns as free and as not
 * free for that card. CHBLActions lets one add or remove apply to several cards at once and is
 * pre-checked with the current card. Each grid has its own search box set that builds a row
 * filter, and the add-all and delete-all buttons act on the current card alone.
 */
using System;
using ZENMEFEN.Tools;
using System.Data;
using ZENMEFEN.Tools.Component;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class SetAccessEmpPerCards : AdminBasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                LoadEditActions();
                GrdFreeEmployees.BindDataSource();
                GrdUnFreeEmployees.BindDataSource();
            }
        }
        /// <summary>
        /// Binds the card drop-down and the checkbox list from the same data, selects the second
        /// card by default, then checks only that card in CHBLActions.
        /// </summary>
        private void LoadEditActions()
        {
            EditActions.DataSource = WorkFlowsDatabase.Instance.Cards.GetCardLimitetd();
            EditActions.DataValueField = "CARD_NO";
            EditActions.DataTextField = "TITLE";
            EditActions.DataBind();
            EditActions.SelectedIndex = 1;
            CHBLActions.DataSource = EditActions.DataSource;
            CHBLActions.DataValueField = "CARD_NO";
            CHBLActions.DataTextField = "TITLE";
            CHBLActions.DataBind();
            CHBLActions.ClearSelection();
            // If the card is not found, IndexOf gives -1 and no box stays checked.
            CHBLActions.SelectedIndex = CHBLActions.Items.IndexOf(CHBLActions.Items.FindByValue(CardNo.ToString()));
        }
        /// <summary>
        /// Returns -1 when no card is selected or its value is empty; the grids are then loaded for
        /// card -1.
        /// </summary>
        private int CardNo
        {
            get
            {
                if (EditActions.SelectedIndex >= 0 && EditActions.SelectedValue != "")
                {
                    return Convert.ToInt32(EditActions.SelectedValue);
                }
                return -1;
            }
        }
        /// <summary>
        /// Reloads both grids for the new card and moves the single check in CHBLActions to it, so
        /// earlier multi-card choices are dropped.
        /// </summary>
        protected void EditActions_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            GrdFreeEmployees.BindDataSource();
            GrdUnFreeEmployees.BindDataSource();
            CHBLActions.ClearSelection();
            CHBLActions.SelectedIndex = CHBLActions.Items.IndexOf(CHBLActions.Items.FindByValue(CardNo.ToString()));
        }
        protected void GrdFreeEmployees_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.WfEmpCard.GetFreeEmployee(CardNo);
        }
        protected void GrdUnFreeEmployees_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.WfEmpCard.GetUnFreeEmployee(CardNo);
        }
        /// <summary>
        /// Inserts one access row for every pair of checked employee row and checked card. Example:
        /// 3 employees and 2 cards give 6 inserts. The employee number comes from cell 1, and the
        /// grids are rebound only when at least one insert ran.
        /// </summary>
        protected void btnAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            bool haschange = false;
            foreach (GridViewRow row in GrdFreeEmployees.Rows)
            {
                if (((CheckBox)row.Cells[0].Controls[1]).Checked)
                {
                    foreach (ListItem item in CHBLActions.Items)
                    {
                        if (item.Selected)
                        {
                            WorkFlowsDatabase.Instance.WfEmpCard.Insert(Convert.ToInt32(item.Value), Convert.ToDouble(row.Cells[1].Text));
                            haschange = true;
                        }
                    }
                }
            }
            if (haschange)
            {
                GrdFreeEmployees.BindDataSource();
                GrdUnFreeEmployees.BindDataSource();
            }
        }
        /// <summary>
        /// Reverse of btnAdd_Click on the not-free grid: one delete per checked employee and
        /// checked card, then a rebind if anything ran.
        /// </summary>
        protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            bool haschange = false;
            foreach (GridViewRow row in GrdUnFreeEmployees.Rows)
            {
                if (((CheckBox)row.Cells[0].Controls[1]).Checked)
                {
                    foreach (ListItem item in CHBLActions.Items)
                    {
                        if (item.Selected)
                        {
                            WorkFlowsDatabase.Instance.WfEmpCard.Delete(Convert.ToInt32(item.Value), Convert.ToInt32(row.Cells[1].Text));
                            haschange = true;
                        }
                    }
                }
            }
            if (haschange)
            {
                GrdFreeEmployees.BindDataSource();
                GrdUnFreeEmployees.BindDataSource();
            }
        }
        /// <summary>
        /// Builds a filter for GrdFreeEmployees from the non-empty search boxes, each in
        /// parentheses and joined with AND. Name, family and section use the clause from
        /// GetFarsiAlternatesFiletr. The employee number is matched as text with like '%…%', with
        /// quotes doubled first. Example: only number 12 gives "( Convert(Emp_No,'System.String')
        /// like '%12%' )".
        /// </summary>
        protected void BtnSearchEmp_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string empNoText = EditEmNo.Text.Replace("'", "''");
            string FilterString = (string.IsNullOrEmpty(EditEmName.Text) ? "" : "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmName.Text, "like", "Name", typeof(string)) + " )");
            FilterString = FilterString + (string.IsNullOrEmpty(EditEmNo.Text) ? "" : (string.IsNullOrEmpty(FilterString) ? "( Convert(Emp_No,'System.String') like '%" + empNoText + "%'" : " and (Convert(Emp_No,'System.String') like '%" + empNoText + "%'") + " )");
            FilterString = FilterString + (string.IsNullOrEmpty(EditEmFamily.Text) ? "" : (string.IsNullOrEmpty(FilterString) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(string)) : (" AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(string)))) + " )");
            FilterString = FilterString + (string.IsNullOrEmpty(EditSection.Text) ? "" : (string.IsNullOrEmpty(FilterString) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditSection.Text, "like", "TITLE", typeof(string)) : (" AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditSection.Text, "like", "TITLE", typeof(string)))) + " )");
            GrdFreeEmployees.FilterExpression = FilterString;
            GrdFreeEmployees.Attributes["FilterExpression"] = FilterString;
            GrdFreeEmployees.BindDataSource();
        }
        /// <summary>
        /// Same filter construction for GrdUnFreeEmployees, using the second set of search boxes.
        /// </summary>
        protected void BtnSearchEmp0_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string empNoText = EditEmNo0.Text.Replace("'", "''");
            string FilterString1 = (string.IsNullOrEmpty(EditEmName0.Text) ? "" : "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmName0.Text, "like", "Name", typeof(string)) + " )");
            FilterString1 = FilterString1 + (string.IsNullOrEmpty(EditEmNo0.Text) ? "" : (string.IsNullOrEmpty(FilterString1) ? "(Convert(Emp_No,'System.String') like '%" + empNoText + "%'" : " and (Convert(Emp_No,'System.String') like '%" + empNoText + "%'") + " )");
            FilterString1 = FilterString1 + (string.IsNullOrEmpty(EditEmFamily0.Text) ? "" : (string.IsNullOrEmpty(FilterString1) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily0.Text, "like", "FAMILY", typeof(string)) : (" AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily0.Text, "like", "FAMILY", typeof(string)))) + " )");
            FilterString1 = FilterString1 + (string.IsNullOrEmpty(EditSection0.Text) ? "" : (string.IsNullOrEmpty(FilterString1) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditSection0.Text, "like", "TITLE", typeof(string)) : (" AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditSection0.Text, "like", "TITLE", typeof(string)))) + " )");
            GrdUnFreeEmployees.FilterExpression = FilterString1;
            GrdUnFreeEmployees.Attributes["FilterExpression"] = FilterString1;
            GrdUnFreeEmployees.BindDataSource();
        }
        /// <summary>
        /// Removes access to the current card from all employees, without looking at CHBLActions.
        /// </summary>
        protected void BtnDelAll_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            WorkFlowsDatabase.Instance.WfEmpCard.DeleteAll(CardNo);
            GrdFreeEmployees.BindDataSource();
            GrdUnFreeEmployees.BindDataSource();
        }
        /// <summary>
        /// Grants the current card to all employees, without looking at CHBLActions.
        /// </summary>
        protected void btnAddAll_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            WorkFlowsDatabase.Instance.WfEmpCard.InsertAll(CardNo);
            GrdFreeEmployees.BindDataSource();
            GrdUnFreeEmployees.BindDataSource();
        }
    }
}
