namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class DailyDuty
    {
        protected global::System.Web.UI.HtmlControls.HtmlTable TBL_Show;
        protected global::System.Web.UI.WebControls.ImageButton BtnOkHours;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell TdHoliday;
        protected global::System.Web.UI.HtmlControls.HtmlTable TBL_MSG;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Label lblConfirm;
        protected global::System.Web.UI.WebControls.Button btn_okMSG;
        protected global::System.Web.UI.WebControls.Label lblParallelApprove;
        protected global::System.Web.UI.WebControls.DropDownList EditCards;
        protected global::System.Web.UI.WebControls.Label lbl_SubmittedDate;
        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditStartDate;
        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditEndDate;
        protected global::System.Web.UI.WebControls.TextBox EditDuration;
        protected global::System.Web.UI.WebControls.TextBox Edit_Source;
        protected global::System.Web.UI.WebControls.TextBox Edit_Distination;
        protected global::System.Web.UI.WebControls.DropDownList EditDeviceWent;
        protected global::System.Web.UI.WebControls.DropDownList EditDeviceBack;
        protected global::System.Web.UI.WebControls.RadioButton EditLocationCompany;
        protected global::System.Web.UI.WebControls.RadioButton EditLocationPersonal;
        protected global::System.Web.UI.WebControls.TextBox EditTransferCost;
        protected global::System.Web.UI.WebControls.CompareValidator cv;
        protected global::System.Web.UI.WebControls.TextBox Edit_Description;
        protected global::System.Web.UI.WebControls.Label lblEmpNo;
        protected global::System.Web.UI.WebControls.DropDownList EditEmpNo;
        protected global::System.Web.UI.WebControls.LinkButton showModalPopup;
        protected global::System.Web.UI.WebControls.Button hiddenTargetControlForModalPopup;
        protected global::AjaxControlToolkit.ModalPopupExtender programmaticModalPopup;
        protected global::System.Web.UI.WebControls.Panel programmaticPopup;
        protected global::System.Web.UI.WebControls.Panel programmaticPopupDragHandle;
        protected global::System.Web.UI.WebControls.LinkButton btnCheckAll;
        protected global::System.Web.UI.WebControls.LinkButton btnRevers;
        protected global::System.Web.UI.WebControls.Panel Container;
        protected global::System.Web.UI.WebControls.CheckBoxList EditGroupEmpNo;
        protected global::System.Web.UI.WebControls.LinkButton BtnGroupOk;
        protected global::System.Web.UI.WebControls.LinkButton BtnGroupCancel;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell divUpload;
        protected global::ZENMEFEN.WorkFlows.Web.UC.imageUploadControl imageUploadControl1;
        protected global::System.Web.UI.WebControls.Button BtnDelete;
        protected global::System.Web.UI.WebControls.Button BtnOk;
        protected global::System.Web.UI.WebControls.Button BtnCancel;
        protected global::System.Web.UI.WebControls.Label lblErr;
    }
}
