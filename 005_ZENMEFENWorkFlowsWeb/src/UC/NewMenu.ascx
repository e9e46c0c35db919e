<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="NewMenu.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.UC.NewMenu" %>
<a href="~/Default.aspx" runat="server">صفحه اصلی</a>
<ajaxToolkit:Accordion ID="MyAccordion" runat="server">
    <Panes>
        <ajaxToolkit:AccordionPane ID="MenuAdmin_System" runat="server">
            <Header>مدیریت سیستم</Header>
            <Content>
                <div><a id="Menu_SetPermission" runat="server" href="~/Admin/SetPermission.aspx">تعیین دسترسی ها</a></div>
                <div><a id="Menu_InsertUsers" runat="server" href="~/Admin/InsertUsers.aspx">کاربران سیستم</a></div>
                <div><a id="Menu_ChangeEmployeesPassword" runat="server" href="~/Admin/ChangeEmployeesPassword.aspx">تغییر رمز کارکنان</a></div>
                <div><a id="Menu_SetAccessEmp" runat="server" href="~/Admin/SetAccessEmp.aspx">دسترسی کارکنان</a></div>
                <div><a id="Menu_SetAccessEmpPerCards" runat="server" href="~/Admin/SetAccessEmpPerCards.aspx">دسترسی کارکنان به کارت ها</a></div>
                <div><a id="Menu_SetEmpEmgr" runat="server" href="~/Admin/SetEmpEmgr.aspx">کارتابل خاص</a></div>
                <div><a id="Menu_ApproveParallel" runat="server" href="~/Admin/ManageParallelApprove.aspx">تایید موازی</a></div>
                <div><a id="Menu_ManageSignature" runat="server" href="~/Admin/ManageSignature.aspx">امضا</a></div>
                <div><a id="Menu_BaseInfo" runat="server" href="~/Admin/BaseInfo.aspx">اطلاعات پایه</a></div>
                <div><a id="Menu_PrintSetting" runat="server" href="~/Admin/PrintSetting.aspx">تنظیمات چاپ</a></div>
                <div><a id="Menu_Settings" runat="server" href="~/Admin/Settings.aspx">تنظیمات</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="MenuAdmin_Manager" runat="server">
            <Header>مدیران</Header>
            <Content>
                <div><a id="Menu_InsertManagers" runat="server" href="~/Admin/InsertManagers.aspx">تعریف مدیران</a></div>
                <div><a id="Menu_LimitManager" runat="server" href="~/Admin/LimitManager.aspx">محدودیت مدیران</a></div>
                <div><a id="Menu_Substitute" runat="server" href="~/Employee/Substitute.aspx">جانشین</a></div>
                <div><a id="Menu_Conferment" runat="server" href="~/Employee/Conferment.aspx">تفویض اختیار</a></div>
                <div><a id="Menu_SetAccessManager" runat="server" href="~/Admin/SetAccessManager.aspx">دسترسی مدیران</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="MenuAdmin_Supervisor" runat="server">
            <Header>کارمندان دفتری</Header>
            <Content>
                <div><a id="Menu_InsertSupervisor" runat="server" href="~/Admin/InsertSupervisor.aspx">تعریف کارمند دفتری</a></div>
                <div><a id="Menu_EmployeeSupervisor" runat="server" href="~/Admin/EmployeeSupervisor.aspx">کارکنان کارمند دفتری</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="MenuAdmin_PrintViewer" runat="server">
            <Header>مشاهده کنندگان چاپ</Header>
            <Content>
                <div><a id="Menu_InsertPrintViewer" runat="server" href="~/Admin/InsertPrintViewer.aspx">تعریف مشاهده کننده چاپ</a></div>
                <div><a id="Menu_EmployeePrintViewer" runat="server" href="~/Admin/EmployeePrintViewer.aspx">کارکنان مشاهده کننده چاپ</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="MenuAdmin_Warden" runat="server">
            <Header>بازرسان</Header>
            <Content>
                <div><a id="Menu_InsertWarden" runat="server" href="~/Admin/InsertWarden.aspx">تعریف بازرس</a></div>
                <div><a id="Menu_SetAccessWarden" runat="server" href="~/Admin/SetAccessWarden.aspx">دسترسی بازرس</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="MenuAdmin_Report" runat="server">
            <Header>گزارشات</Header>
            <Content>
                <div><a id="Menu_RPTTurnoverManager" runat="server" href="~/WFReports/RPTTurnoverManager.aspx">گردش کار مدیران</a></div>
                <div><a id="Menu_RPTChartRequestForSections" runat="server" href="~/WFReports/RPTChartRequestForSections.aspx">نمودار درخواست های واحدها</a></div>
                <div><a id="Menu_RPTRequest" runat="server" href="~/WFReports/RPTRequest.aspx">گزارش درخواست ها</a></div>
                <div><a id="Menu_RPTRequestByEmp" runat="server" href="~/WFReports/RPTRequestByEmp.aspx">درخواست های کارکنان</a></div>
                <div><a id="Menu_RPTLog" runat="server" href="~/WFReports/RPTLog.aspx">گزارش ورود و فعالیت</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="MenuAdmin_Setting" runat="server">
            <Header>تنظیمات دسترسی</Header>
            <Content>
                <div><a id="Menu_AccessTimeGroup" runat="server" href="~/Admin/AccessTimeGroup.aspx">گروه های زمان دسترسی</a></div>
                <div><a id="Menu_UsersAccessTimeGroup" runat="server" href="~/Admin/UsersAccessTimeGroup.aspx">زمان دسترسی کارکنان</a></div>
                <div><a id="Menu_ManageNews" runat="server" href="~/Admin/ManageNews.aspx">اطلاعیه ها</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="MenuEmployee_MenuManger" runat="server">
            <Header>کارتابل</Header>
            <Content>
                <div><a id="Menu_RequestsList" runat="server" href="~/Employee/RequestsList.aspx?RS=0">بررسی نشده</a></div>
                <div><a id="Menu_RequestsApprove" runat="server" href="~/Employee/RequestsList.aspx?RS=1">تایید شده</a></div>
                <div><a id="Menu_RequestsReject" runat="server" href="~/Employee/RequestsList.aspx?RS=2">رد شده</a></div>
                <div><a id="Menu_RequestsExpire" runat="server" href="~/Employee/RequestsList.aspx?RS=3">تاریخ گذشته</a></div>
                <div><a id="Menu_RequestsMoveUp" runat="server" href="~/Employee/RequestsList.aspx?RS=4">ارجاع شده</a></div>
                <div><a id="Menu_RequestsCancel" runat="server" href="~/Employee/RequestsList.aspx?RS=5">درخواست های ابطال</a></div>
                <div><a id="Menu_RequestsComments" runat="server" href="~/Employee/RequestsList.aspx?RS=6">اظهار نظر شده</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="MenuEmployee_MenuParallel" runat="server">
            <Header>کارتابل موازی</Header>
            <Content>
                <div><a id="Menu_ParallelApproveList" runat="server" href="~/Employee/ParallelApproveList.aspx?RSP=0">بررسی نشده</a></div>
                <div><a id="Menu_ParallelApprove" runat="server" href="~/Employee/ParallelApproveList.aspx?RSP=1">تایید شده</a></div>
                <div><a id="Menu_ParallelReject" runat="server" href="~/Employee/ParallelApproveList.aspx?RSP=2">رد شده</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="MenuEmployee_MenuParallelSection" runat="server">
            <Header>کارتابل موازی واحد</Header>
            <Content>
                <div><a id="Menu_SectionParallelApproveList" runat="server" href="~/Employee/ParallelApproveList.aspx?RSP=0&amp;FS=1">بررسی نشده</a></div>
                <div><a id="Menu_SectionParallelApprove" runat="server" href="~/Employee/ParallelApproveList.aspx?RSP=1&amp;FS=1">تایید شده</a></div>
                <div><a id="Menu_SectionParallelReject" runat="server" href="~/Employee/ParallelApproveList.aspx?RSP=2&amp;FS=1">رد شده</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="MenuEmployee_ManageRequest" runat="server">
            <Header>مدیریت درخواست ها</Header>
            <Content>
                <div><a id="Menu_RequestsArchive" runat="server" href="~/Employee/RequestsArchive.aspx">بایگانی درخواست ها</a></div>
                <div><a id="Menu_WardenControl" runat="server" href="~/Employee/WardenControl.aspx">کنترل بازرس</a></div>
                <div><a id="Menu_DifrenceRequest" runat="server" href="~/Employee/DifrenceRequest.aspx">مغایرت درخواست ها</a></div>
                <div><a id="Menu_PrintViewer" runat="server" href="~/Employee/PrintViewer.aspx">چاپ درخواست ها</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="MenuEmployee_DailyRequest" runat="server">
            <Header>درخواست های روزانه</Header>
            <Content>
                <div><a id="Menu_DailyRequest" runat="server" href="~/Employee/DailyRequest.aspx">مرخصی روزانه</a></div>
                <div><a id="Menu_DailyDuty" runat="server" href="~/Employee/DailyDuty.aspx">ماموریت روزانه</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="MenuEmployee_TimeRequest" runat="server">
            <Header>درخواست های ساعتی</Header>
            <Content>
                <div><a id="Menu_TimeLeave" runat="server" href="~/Employee/TimeLeave.aspx">مرخصی ساعتی</a></div>
                <div><a id="Menu_TimeDuty" runat="server" href="~/Employee/TimeDuty.aspx">ماموریت ساعتی</a></div>
                <div><a id="Menu_TimeDutyNoReturn" runat="server" href="~/Employee/TimeDutyNoReturn.aspx">خروج بدون مراجعت</a></div>
                <div><a id="Menu_LeaveAdditionRequest" runat="server" href="~/Employee/LeaveAdditionRequest.aspx">افزایش و کاهش مرخصی</a></div>
                <div><a id="Menu_OvertimeRequest" runat="server" href="~/Employee/OvertimeRequest.aspx">اضافه کاری</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="MenuEmployee_OtherRequest" runat="server">
            <Header>سایر درخواست ها</Header>
            <Content>
                <div><a id="Menu_ShowDateFile" runat="server" href="~/Employee/ShowDateFile.aspx">کارکرد روزانه</a></div>
                <div><a id="Menu_ShiftReplaceRequest" runat="server" href="~/Employee/ShiftReplaceRequest.aspx">تعویض شیفت</a></div>
                <div><a id="Menu_ForgottenInOutRequest" runat="server" href="~/Employee/ForgottenInOutRequest.aspx">فراموشی ورود و خروج</a></div>
                <div><a id="Menu_InOutCorrectionRequest" runat="server" href="~/Employee/InOutCorrectionRequest.aspx">اصلاح ورود و خروج</a></div>
                <div><a id="Menu_InOutTypeCorrectionRequest" runat="server" href="~/Employee/InOutTypeCorrectionRequest.aspx">اصلاح نوع تردد</a></div>
                <div><a id="Menu_ShowDateFilePerEmp" runat="server" href="~/Employee/ShowDateFilePerEmp.aspx">کارکرد کارکنان</a></div>
            </Content>
        </ajaxToolkit:AccordionPane>
    </Panes>
</ajaxToolkit:Accordion>
