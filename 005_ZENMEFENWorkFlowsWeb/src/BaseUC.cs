/*
 * Shares request state among user controls through session: the current request row, its ID and a
 * page mode live under the "CurrentRequest", "RequestID" and "PageMode" keys. Controls raise
 * ShowRequest or CancelUserControl through the On_ methods, handing an ActionEventArgs with a
 * request row, its ID and a mode to their subscribers. GetActionRequest turns a request row into a
 * numeric code, and Mc gives lazy access to a MainCls helper.
 */
global using ActionEventArgs = ZENMEFEN.WorkFlows.Web.Employee.ActionEventArgs;
using System;

public class BaseUC : System.Web.UI.UserControl
{

    public System.Globalization.CultureInfo CEN = new System.Globalization.CultureInfo("en-US");
    MainCls _mc;

    public event ActionEventHandler ShowRequest;
    public event System.EventHandler CancelUserControl;
    public void On_CancelUserControl(object sender, EventArgs e)
    {
        // The event is invoked directly, so a CancelUserControl handler must be attached first;
        // invoking an event with no handlers throws NullReferenceException. On_ShowRequest has the
        // same requirement for ShowRequest.
        CancelUserControl(sender, e);
    }
    public void On_ShowRequest(object sender, ActionEventArgs e)
    {
        ShowRequest(sender, e);
    }

    public ZENMEFEN.WorkFlows.Model.RequestRow CurrentRequest
    {
        get
        {
            // Null and a value whose ToString is empty both count as absent; a stored object of
            // another type also comes back null through the as cast.
            if (Session["CurrentRequest"] != null && Session["CurrentRequest"].ToString() != "")
            {
                return Session["CurrentRequest"] as ZENMEFEN.WorkFlows.Model.RequestRow;
            }
            else
            {
                return null;
            }
        }
        set
        {
            Session["CurrentRequest"] = value;
        }
    }

    public MainCls Mc
    {
        get
        {
            // Created on first read and reused for this control's lifetime; the setter lets a page
            // supply its own instance.
            return _mc ?? (_mc = new MainCls());
        }
        set
        {
            _mc = value;
        }
    }

    /// <summary>
    /// کلید اصلی جدول درخواست های کارمندان
    /// </summary>
    public int RequestID
    {
        // A missing or empty key reads as -1; a stored value Convert.ToInt32 cannot handle, such
        // as the string "abc", throws.
        get
        {
            if (Session["RequestID"] != null && Session["RequestID"].ToString() != "")
            {
                return Convert.ToInt32(Session["RequestID"]);
            }
            else
            {
                return -1;
            }
        }
        set
        {
            Session["RequestID"] = value;
        }

    }
    public ZENMEFEN.WorkFlows.Model.PageModeEnum PageMode
    {

        get
        {
            if (Session["PageMode"] != null && Session["PageMode"].ToString() != "")
            {
                // Stored as the enum name by the setter; several names share one value, so the
                // name is parsed back to its value.
                var pm = Session["PageMode"].ToString();
                ZENMEFEN.WorkFlows.Model.PageModeEnum mode;
                // TryParse accepts a member name such as "Edit" and also a numeric string; if it
                // fails the switch is tried, and any other text, for example "Foo", reads as View.
                if (Enum.TryParse(pm, out mode))
                    return mode;
                switch (pm)
                {
                    case "View":
                        return ZENMEFEN.WorkFlows.Model.PageModeEnum.View;
                    case "Insert":
                        return ZENMEFEN.WorkFlows.Model.PageModeEnum.Insert;
                    case "Edit":
                        return ZENMEFEN.WorkFlows.Model.PageModeEnum.Edit;
                    case "Delete":
                        return ZENMEFEN.WorkFlows.Model.PageModeEnum.Delete;
                    case "ReadOnly":
                        return ZENMEFEN.WorkFlows.Model.PageModeEnum.ReadOnly;
                    case "NoDelete":
                        return ZENMEFEN.WorkFlows.Model.PageModeEnum.NoDelete;
                }

                return ZENMEFEN.WorkFlows.Model.PageModeEnum.View;

            }
            else
            {
                return ZENMEFEN.WorkFlows.Model.PageModeEnum.View;
            }
        }
        set
        {
            Session["PageMode"] = value.ToString();
        }
    }

    public void ShowAlert(string Msg)
    {
        // Escaping keeps quotes in Msg from breaking out of the single-quoted jAlert argument.
        // With the fixed type and key "Key", ScriptManager ignores a second ShowAlert in the same
        // request, so only the first message shows.
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Key", "jAlert('" + System.Web.HttpUtility.JavaScriptStringEncode(Msg) + "');", true);
    }
    public int GetActionRequest(ZENMEFEN.WorkFlows.Model.RequestRow ReqInc, bool IS_DAY)
    {
        // Types below 100 go by OperationsId and IS_DAY: Type 10 with OperationsId 3 gives 2 when
        // IS_DAY is true and 9 when false. Any other OperationsId falls through to 0.
        if (ReqInc.Type < 100)
        {
            switch (ReqInc.OperationsId)
            {
                case 5:
                    return IS_DAY ? 1 : 3; // مرخصی روزانه : مرخصی ساعتی
                case 3:
                    return IS_DAY ? 2 : 9; // ماموریت روزانه :  ماموریت ساعتی
                case 4:
                    return 12; // بدون مراجعت
            }
        }
        else
        {
            // From 100 up the type is cast to WFCardNoEnum; a value matching none of the listed
            // cards returns 0.
            switch ((ZENMEFEN.WorkFlows.Model.WFCardNoEnum)ReqInc.Type)
            {
                case ZENMEFEN.WorkFlows.Model.WFCardNoEnum.ThreePartsRequest://تردد به دون درخواست
                    return 8;
                case ZENMEFEN.WorkFlows.Model.WFCardNoEnum.ChangeShift://تعویض شیفت 
                    return 4;
                case ZENMEFEN.WorkFlows.Model.WFCardNoEnum.LeaveLetter:
                    return 6;
                case ZENMEFEN.WorkFlows.Model.WFCardNoEnum.Overtime:
                    return 5;
                case ZENMEFEN.WorkFlows.Model.WFCardNoEnum.AdditionalLeaveLetter://اصلاح مرخصی
                    return 7;

            }
        }
        return 0;
    }
}

namespace ZENMEFEN.WorkFlows.Web.Employee {
/// <summary>
/// Event data for ShowRequest; the constructor alone sets its three readonly fields.
/// </summary>
public class ActionEventArgs : EventArgs
{
    public readonly ZENMEFEN.WorkFlows.Model.RequestRow RequestInfo;
    public readonly int IdRequest;
    public readonly ZENMEFEN.WorkFlows.Model.PageModeEnum PgMode;

    public ActionEventArgs(ZENMEFEN.WorkFlows.Model.RequestRow RequestInfo, int IdRequest, ZENMEFEN.WorkFlows.Model.PageModeEnum PgMode)
    {
        this.RequestInfo = RequestInfo;
        this.IdRequest = IdRequest;
        this.PgMode = PgMode;
    }
}
}
