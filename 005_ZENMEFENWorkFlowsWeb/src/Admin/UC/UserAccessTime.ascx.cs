/*
 * Editor for an access-time grid of seven day rows by 24 hour checkboxes (chk1 to chk24) for the
 * group in AccessTimeGroupId. FillgridViewTimes loads the rows from UserAccessTime.Select, which
 * also reports through an out flag whether rows already exist. That flag is kept in ViewState as
 * IsEdit and decides whether SaveData inserts or updates. Day and hour link buttons and the all
 * button change whole rows, columns or the entire grid on the server, and two bool arrays in
 * ViewState record the last state each day row and hour column was set to.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.SqlDal;
using System.Data;

namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    public partial class UserAccessTime : System.Web.UI.UserControl
    {
        #region Method

        /// <summary>
        /// Maps a day number from 1 to 7 to its display name. Any other integer gives an empty
        /// string, and non-numeric text makes int.Parse throw. LBtnDayNo_Click maps the same seven
        /// names back to row indexes 0 to 6, so row index equals day number minus one.
        /// </summary>
        protected string GetPersianWeekDate(string day)
        {
            int nameOfWeek = int.Parse(day);

            string Weeks;
            switch (nameOfWeek)
            {
                case 1:
                    Weeks = "شنبه";
                    break;
                case 2:
                    Weeks = "یکشنبه";
                    break;
                case 3:
                    Weeks = "دوشنبه";
                    break;
                case 4:
                    Weeks = "سه شنبه";
                    break;
                case 5:
                    Weeks = "چهارشنبه";
                    break;
                case 6:
                    Weeks = "پنجشنبه";
                    break;
                case 7:
                    Weeks = "جمعه";
                    break;
                default:
                    Weeks = "";
                    break;

            }

            return Weeks;
        }


        #endregion

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // IsEdit starts false and is replaced by the flag from Select inside
                // FillgridViewTimes below.
                ViewState.Add("IsEdit", false);

                // One entry per day row, indexed 0 to 6 in grid row order. Every entry starts true
                // whatever the loaded checkboxes hold, so the first click on any day unchecks that
                // whole row.
                bool[] dayRowState = {true, true,true,true,true,true,true };
                ViewState.Add("DayState", dayRowState);

                // One entry per hour column: index 0 is chk1 and index 23 is chk24. As with days,
                // the first click on an hour unchecks that column in every row.
                bool[] hourColState = { true, true, true, true, true, true, true ,true,true,true,true,true, 
                                        true, true, true, true, true, true, true,true,true,true,true,true};
                ViewState.Add("HourState", hourColState);

                // Binding happens only on the first request; on postback the checkboxes keep their
                // posted values, which SaveData and the toggle handlers read.
                this.FillgridViewTimes();
            }

        }

        private bool IsEdit
        {
            // Convert.ToBoolean turns a missing ViewState entry (null) into false, so before
            // Page_Load seeds it this reads as not-yet-saved.
            get { return Convert.ToBoolean(ViewState["IsEdit"]); }
            set { ViewState["IsEdit"] = value; }
        }

        private bool[] DayRowState
        {
            // Returns the array stored in ViewState, so SetValue on the result changes that same
            // array without calling the setter.
            get { return ViewState["DayState"] as bool[]; }
            set { ViewState["DayState"] = value; }
        }

        private bool[] HourColState
        {
            get { return ViewState["HourState"] as bool[]; }
            set { ViewState["HourState"] = value; }
        }

        /// <summary>
        /// AccessTimeGroupId is a plain property and is not kept across requests, so the hosting
        /// page must set it on each request before calling this or SaveData.
        /// </summary>
        public void FillgridViewTimes()
        {
            bool isEdit;


            gridViewTimes.DataSource = WorkFlowsDatabase.Instance.UserAccessTime.Select(this.AccessTimeGroupId, out isEdit);
            gridViewTimes.DataBind();

            // The out flag from Select becomes the insert-or-update switch used by SaveData.
            this.IsEdit = isEdit;
        }


        /// <summary>
        /// Inverts each of the 24 checkboxes in every row instead of setting them all to one value:
        /// a grid with some boxes ticked ends up with the opposite pattern. DayRowState and
        /// HourColState are left untouched.
        /// </summary>
        protected void btnGridAll_Click(object sender, EventArgs e)
        {
            foreach (GridViewRow item in gridViewTimes.Rows)
            {
                CheckBox chk1 = (CheckBox)item.FindControl("chk1");
                chk1.Checked = (!chk1.Checked);

                CheckBox chk2 = (CheckBox)item.FindControl("chk2");
                chk2.Checked = (!chk2.Checked);

                CheckBox chk3 = (CheckBox)item.FindControl("chk3");
                chk3.Checked = (!chk3.Checked);

                CheckBox chk4 = (CheckBox)item.FindControl("chk4");
                chk4.Checked = (!chk4.Checked);

                CheckBox chk5 = (CheckBox)item.FindControl("chk5");
                chk5.Checked = (!chk5.Checked);

                CheckBox chk6 = (CheckBox)item.FindControl("chk6");
                chk6.Checked = (!chk6.Checked);

                CheckBox chk7 = (CheckBox)item.FindControl("chk7");
                chk7.Checked = (!chk7.Checked);

                CheckBox chk8 = (CheckBox)item.FindControl("chk8");
                chk8.Checked = (!chk8.Checked);

                CheckBox chk9 = (CheckBox)item.FindControl("chk9");
                chk9.Checked = (!chk9.Checked);

                CheckBox chk10 = (CheckBox)item.FindControl("chk10");
                chk10.Checked = (!chk10.Checked);

                CheckBox chk11 = (CheckBox)item.FindControl("chk11");
                chk11.Checked = (!chk11.Checked);

                CheckBox chk12 = (CheckBox)item.FindControl("chk12");
                chk12.Checked = (!chk12.Checked);

                CheckBox chk13 = (CheckBox)item.FindControl("chk13");
                chk13.Checked = (!chk13.Checked);

                CheckBox chk14 = (CheckBox)item.FindControl("chk14");
                chk14.Checked = (!chk14.Checked);

                CheckBox chk15 = (CheckBox)item.FindControl("chk15");
                chk15.Checked = (!chk15.Checked);

                CheckBox chk16 = (CheckBox)item.FindControl("chk16");
                chk16.Checked = (!chk16.Checked);

                CheckBox chk17 = (CheckBox)item.FindControl("chk17");
                chk17.Checked = (!chk17.Checked);

                CheckBox chk18 = (CheckBox)item.FindControl("chk18");
                chk18.Checked = (!chk18.Checked);

                CheckBox chk19 = (CheckBox)item.FindControl("chk19");
                chk19.Checked = (!chk19.Checked);

                CheckBox chk20 = (CheckBox)item.FindControl("chk20");
                chk20.Checked = (!chk20.Checked);

                CheckBox chk21 = (CheckBox)item.FindControl("chk21");
                chk21.Checked = (!chk21.Checked);

                CheckBox chk22 = (CheckBox)item.FindControl("chk22");
                chk22.Checked = (!chk22.Checked);

                CheckBox chk23 = (CheckBox)item.FindControl("chk23");
                chk23.Checked = (!chk23.Checked);

                CheckBox chk24 = (CheckBox)item.FindControl("chk24");
                chk24.Checked = (!chk24.Checked);
            }

        }

        public int AccessTimeGroupId { get; set; }

        /// <summary>
        /// Reloads the grid for whatever AccessTimeGroupId holds at this point, which also resets
        /// IsEdit from the new result.
        /// </summary>
        protected void EditAccessTimeGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillgridViewTimes();
        }

        /// <summary>
        /// Writes one record per grid row, keyed by group and a day number of RowIndex + 1 (row 0
        /// is day 1, matching GetPersianWeekDate). Each record carries the 24 hour flags in chk1 to
        /// chk24 order. It returns true whenever the loop finishes; a failing Insert or Update
        /// throws to the caller.
        /// </summary>
        public bool SaveData()
        {
            foreach (GridViewRow item in gridViewTimes.Rows)
            {
                // IsEdit is checked per row, but it only changes after the loop, so all seven rows
                // go through the same branch.
                if (!IsEdit)
                {
                    WorkFlowsDatabase.Instance.UserAccessTime.Insert(this.AccessTimeGroupId,
                                                                     Convert.ToByte(item.RowIndex + 1),
                                                                     ((CheckBox)item.FindControl("chk1")).Checked,
                                                                     ((CheckBox)item.FindControl("chk2")).Checked,
                                                                     ((CheckBox)item.FindControl("chk3")).Checked,
                                                                     ((CheckBox)item.FindControl("chk4")).Checked,
                                                                     ((CheckBox)item.FindControl("chk5")).Checked,
                                                                     ((CheckBox)item.FindControl("chk6")).Checked,
                                                                     ((CheckBox)item.FindControl("chk7")).Checked,
                                                                     ((CheckBox)item.FindControl("chk8")).Checked,
                                                                     ((CheckBox)item.FindControl("chk9")).Checked,
                                                                     ((CheckBox)item.FindControl("chk10")).Checked,
                                                                     ((CheckBox)item.FindControl("chk11")).Checked,
                                                                     ((CheckBox)item.FindControl("chk12")).Checked,
                                                                     ((CheckBox)item.FindControl("chk13")).Checked,
                                                                     ((CheckBox)item.FindControl("chk14")).Checked,
                                                                     ((CheckBox)item.FindControl("chk15")).Checked,
                                                                     ((CheckBox)item.FindControl("chk16")).Checked,
                                                                     ((CheckBox)item.FindControl("chk17")).Checked,
                                                                     ((CheckBox)item.FindControl("chk18")).Checked,
                                                                     ((CheckBox)item.FindControl("chk19")).Checked,
                                                                     ((CheckBox)item.FindControl("chk20")).Checked,
                                                                     ((CheckBox)item.FindControl("chk21")).Checked,
                                                                     ((CheckBox)item.FindControl("chk22")).Checked,
                                                                     ((CheckBox)item.FindControl("chk23")).Checked,
                                                                     ((CheckBox)item.FindControl("chk24")).Checked);
                }
                else
                {
                    WorkFlowsDatabase.Instance.UserAccessTime.Update(this.AccessTimeGroupId,
                                                                     Convert.ToByte(item.RowIndex + 1),
                                                                     ((CheckBox)item.FindControl("chk1")).Checked,
                                                                     ((CheckBox)item.FindControl("chk2")).Checked,
                                                                     ((CheckBox)item.FindControl("chk3")).Checked,
                                                                     ((CheckBox)item.FindControl("chk4")).Checked,
                                                                     ((CheckBox)item.FindControl("chk5")).Checked,
                                                                     ((CheckBox)item.FindControl("chk6")).Checked,
                                                                     ((CheckBox)item.FindControl("chk7")).Checked,
                                                                     ((CheckBox)item.FindControl("chk8")).Checked,
                                                                     ((CheckBox)item.FindControl("chk9")).Checked,
                                                                     ((CheckBox)item.FindControl("chk10")).Checked,
                                                                     ((CheckBox)item.FindControl("chk11")).Checked,
                                                                     ((CheckBox)item.FindControl("chk12")).Checked,
                                                                     ((CheckBox)item.FindControl("chk13")).Checked,
                                                                     ((CheckBox)item.FindControl("chk14")).Checked,
                                                                     ((CheckBox)item.FindControl("chk15")).Checked,
                                                                     ((CheckBox)item.FindControl("chk16")).Checked,
                                                                     ((CheckBox)item.FindControl("chk17")).Checked,
                                                                     ((CheckBox)item.FindControl("chk18")).Checked,
                                                                     ((CheckBox)item.FindControl("chk19")).Checked,
                                                                     ((CheckBox)item.FindControl("chk20")).Checked,
                                                                     ((CheckBox)item.FindControl("chk21")).Checked,
                                                                     ((CheckBox)item.FindControl("chk22")).Checked,
                                                                     ((CheckBox)item.FindControl("chk23")).Checked,
                                                                     ((CheckBox)item.FindControl("chk24")).Checked);
                }
            }

            // After the first insert, the rows exist, so later saves in the same view go through
            // Update.
            this.IsEdit = true;

            return true;
        }

        protected void LBtnDayNo_Click(object sender, EventArgs e)
        {
            // Stays -1 if the sender is not a LinkButton or its text matches none of the seven
            // names.
            int dayIndex = -1;

            LinkButton lbtn = sender as LinkButton;
            if (lbtn != null)
            {
                // Relies on the link text being exactly the name GetPersianWeekDate produced; for
                // example "دوشنبه" selects row index 2.
                switch (lbtn.Text)
                {
                    case "شنبه":
                        dayIndex = 0;break;
                    case "یکشنبه":
                       dayIndex = 1; break;
                    case "دوشنبه":
                        dayIndex = 2; break;
                    case "سه شنبه":
                        dayIndex = 3; break;
                    case "چهارشنبه":
                        dayIndex = 4; break;
                    case "پنجشنبه":
                        dayIndex = 5; break;
                    case "جمعه":
                        dayIndex = 6; break;
                }

            }

            // The recorded state is written inverted to all 24 boxes of that row. For example, a
            // stored true clears the row and stores false, and the next click ticks every box and
            // stores true.
            bool state = Convert.ToBoolean(DayRowState.GetValue(dayIndex));
            // j runs 1 to 24 to build the control ids chk1 through chk24.
            for (int j = 1; j < 25; j++)
            {
                ((CheckBox)gridViewTimes.Rows[dayIndex].FindControl("chk" + j.ToString())).Checked = (!state);
            }

            DayRowState.SetValue(!state, dayIndex);
        }

        protected void LBtnHour_Click(object sender, EventArgs e)
        {
            LinkButton lbtn = sender as LinkButton;
            if (lbtn != null)
            {
                // The link text is the hour number 1 to 24. For example "5" reads HourColState[4]
                // and sets chk5 in each row.
                int hourIndex = Convert.ToInt32(lbtn.Text);
                bool state = Convert.ToBoolean(HourColState.GetValue(hourIndex - 1));

                // Assumes the grid has exactly seven rows, one per day, as bound by
                // FillgridViewTimes.
                for (int i = 0; i < 7; i++)
                {
                    ((CheckBox)gridViewTimes.Rows[i].FindControl("chk" + hourIndex.ToString())).Checked = (!state);
                }

                // Stores the new column state so the next click on the same hour does the
                // opposite.
                HourColState.SetValue(!state, hourIndex - 1);
            }
        }

        #endregion
    }
}
