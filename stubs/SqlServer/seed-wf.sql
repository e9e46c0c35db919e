-- SQL Server stand-in (TDS endpoint over PostgreSQL): seed rows of the workflow tables (run after the workflow script).
-- Sections: 1 (manager 1001) <- 2 (1002), 3 (1003) <- 4 (1007). Supervisor 1009 (IS_KARMAND 2, also warden).

-- requests around the day the database is created (#t of seed.sql: D is that day; times are minutes into a day)
INSERT INTO Requests (EMP_NO, SubmittedDate, [Type], StartDate, EndDate, StartHour, EndHour, Duration, SubmittedByEmployeeID, IsFinalApproved, ApprovalByManagerEmp_No, ApprovalDate, OperationsID, Description, CurEmp_NO, CurSection, AcceptCode)
SELECT 1004, DATEADD(minute, 570, t.D - 15), 57, t.D - 12, t.D - 11, NULL, NULL, '2', 1004, 1, 1002, DATEADD(minute, 600, t.D - 14), 5, N'مرخصی استحقاقی', 1002, 2, 0 FROM #t t
INSERT INTO Requests (EMP_NO, SubmittedDate, [Type], StartDate, EndDate, StartHour, EndHour, Duration, SubmittedByEmployeeID, IsFinalApproved, ApprovalByManagerEmp_No, ApprovalDate, OperationsID, Description, CurEmp_NO, CurSection, AcceptCode)
SELECT 1005, DATEADD(minute, 490, t.D - 14), 21, t.D - 13, t.D - 13, 1000, 1200, '200', 1005, 1, 1002, DATEADD(minute, 780, t.D - 13), 3, N'ماموریت بانک', 1002, 2, 0 FROM #t t
INSERT INTO Requests (EMP_NO, SubmittedDate, [Type], StartDate, EndDate, StartHour, EndHour, Duration, SubmittedByEmployeeID, IsFinalApproved, ApprovalByManagerEmp_No, ApprovalDate, OperationsID, Description, CurEmp_NO, CurSection, AcceptCode)
SELECT 1004, DATEADD(minute, 660, t.D - 19), 17, t.D - 18, t.D - 18, 1400, 1530, '130', 1004, 1, 1002, DATEADD(minute, 720, t.D - 18), 5, N'مرخصی ساعتی', 1002, 2, 0 FROM #t t
INSERT INTO Requests (EMP_NO, SubmittedDate, [Type], StartDate, EndDate, StartHour, EndHour, Duration, SubmittedByEmployeeID, IsFinalApproved, ApprovalByManagerEmp_No, ApprovalDate, OperationsID, Description, CurEmp_NO, CurSection, AcceptCode)
SELECT 1005, DATEADD(minute, 540, t.D - 4), 57, t.D + 6, t.D + 7, NULL, NULL, '2', 1005, NULL, NULL, NULL, 5, N'سفر', 1002, 2, NULL FROM #t t
INSERT INTO Requests (EMP_NO, SubmittedDate, [Type], StartDate, EndDate, StartHour, EndHour, Duration, SubmittedByEmployeeID, IsFinalApproved, ApprovalByManagerEmp_No, ApprovalDate, OperationsID, Description, CurEmp_NO, CurSection, AcceptCode)
SELECT 1006, DATEADD(minute, 960, t.D - 6), 100, t.D - 6, t.D - 6, 1530, NULL, NULL, 1006, 0, 1003, DATEADD(minute, 480, t.D - 5), 2, N'فراموشی خروج', 1003, 3, 9 FROM #t t
INSERT INTO Requests (EMP_NO, SubmittedDate, [Type], StartDate, EndDate, StartHour, EndHour, Duration, SubmittedByEmployeeID, IsFinalApproved, ApprovalByManagerEmp_No, ApprovalDate, OperationsID, Description, CurEmp_NO, CurSection, AcceptCode)
SELECT 1008, DATEADD(minute, 600, t.D - 2), 61, t.D + 1, t.D + 1, NULL, NULL, '1', 1008, NULL, NULL, NULL, 3, N'ماموریت کارخانه', 1003, 3, NULL FROM #t t
GO

INSERT INTO Reviews (RequestID, ReviewedByEmployeeID, Description, ReviewStatus, ReviewDate, Is_ShowPersonal)
SELECT 4, 1001, N'نظر مدیر ارشد خواسته شد', 4, DATEADD(minute, 540, t.D - 3), 1 FROM #t t
GO

-- supervisor 1009 (relation 6) over 1004 and 1005
INSERT INTO EmployeeManagers (ManagerEmpNo, OperationsID, EMP_NO) VALUES (1009, 6, 1004)
INSERT INTO EmployeeManagers (ManagerEmpNo, OperationsID, EMP_NO) VALUES (1009, 6, 1005)
-- print viewer 1001 prints the requests of 1004
INSERT INTO EmployeeManagers (ManagerEmpNo, OperationsID, EMP_NO) VALUES (1001, 7, 1004)
GO

-- manager 1002 delegates daily leave (action 1) of section 2 to manager 1007, in force around today
INSERT INTO Conferment (EmpManager, EMP_NO, SEC_NO, ActionID, PermitValue, StartDate, EndDate, IsDelete)
VALUES (1002, 1007, 2, 1, 3, DATEADD(day, -10, CAST(FLOOR(CAST(GETDATE() AS FLOAT)) AS DATETIME)), DATEADD(day, 20, CAST(FLOOR(CAST(GETDATE() AS FLOAT)) AS DATETIME)), 0)
GO

-- 1006 stands in for manager 1003 around today; an old substitute of 1002 is over
INSERT INTO Substitute (ManagerEmpNo, SubstituteEmpNo, StartDate, EndDate, IsActive, IsAdmin)
VALUES (1003, 1006, DATEADD(day, -3, CAST(FLOOR(CAST(GETDATE() AS FLOAT)) AS DATETIME)), DATEADD(day, 7, CAST(FLOOR(CAST(GETDATE() AS FLOAT)) AS DATETIME)), 1, 0)
INSERT INTO Substitute (ManagerEmpNo, SubstituteEmpNo, StartDate, EndDate, IsActive, IsAdmin)
VALUES (1002, 1004, '2026-06-01', '2026-06-10', 0, 0)
GO

INSERT INTO LimitedManager (Manager_EmpNO, Sec_No, ActionID, LimitDuration, LimitDurationPerMonth) VALUES (1002, 2, 1, 5, 10)
INSERT INTO LimitedManager (Manager_EmpNO, Sec_No, ActionID, LimitDuration, LimitDurationPerMonth) VALUES (1002, 2, 3, 300, 1200)
GO

-- access times: 1 free, 2 office hours 07:00-16:00, 3 hourly table (Saturday..Wednesday 08-16)
INSERT INTO WFAccessTimeGroup (GroupName, GroupStatus, IncTolerance, DecTolerance) VALUES (N'آزاد', 0, 0, 0)
INSERT INTO WFAccessTimeGroup (GroupName, GroupStatus, IncTolerance, DecTolerance) VALUES (N'ساعات اداری', 3, 1600, 700)
INSERT INTO WFAccessTimeGroup (GroupName, GroupStatus, IncTolerance, DecTolerance) VALUES (N'جدول ساعتی', 2, 0, 0)
GO
INSERT INTO WFUserAccessTime (AccessTimeGroupID, DayNo, H8, H9, H10, H11, H12, H13, H14, H15, H16)
SELECT 3, d.DayNo, 1, 1, 1, 1, 1, 1, 1, 1, 1
  FROM (SELECT 1 AS DayNo UNION ALL SELECT 2 UNION ALL SELECT 3 UNION ALL SELECT 4 UNION ALL SELECT 5) d
INSERT INTO WFUserAccessTime (AccessTimeGroupID, DayNo) VALUES (3, 6)
INSERT INTO WFUserAccessTime (AccessTimeGroupID, DayNo) VALUES (3, 7)
GO
UPDATE EMPLOYEE SET AccessTimeGroupID = 2 WHERE EMP_NO = 1006
UPDATE EMPLOYEE SET AccessTimeGroupID = 3 WHERE EMP_NO = 1008
GO

-- warden 1009 watches sections 2 and 3, daily leave, hourly leave and forgotten punches
INSERT INTO WardenSection (WardenEmp_NO, SecNo) VALUES (1009, 2)
INSERT INTO WardenSection (WardenEmp_NO, SecNo) VALUES (1009, 3)
INSERT INTO WardenCards (WardenEmp_NO, CardNo) VALUES (1009, 57)
INSERT INTO WardenCards (WardenEmp_NO, CardNo) VALUES (1009, 17)
INSERT INTO WardenCards (WardenEmp_NO, CardNo) VALUES (1009, 100)
GO

INSERT INTO WF_EmpCard (Card_NO, Emp_NO) VALUES (103, 1006)
INSERT INTO EmpRequestActions (ActionId, EmpNo) VALUES (5, 1006)
INSERT INTO EmpRequestActions (ActionId, EmpNo) VALUES (5, 1008)
INSERT INTO ActionSection (SecNo, ActionNo, Duration) VALUES (2, 1, 5)
INSERT INTO WFParallelApprove (CardNo, SecNo, EmpNo, LimitDuration, DateModified) VALUES (57, 2, 1001, 1, '2026-11-01')
GO

INSERT INTO News (Lead, News, StartDate, EndDate, IsActive)
VALUES (N'ساعت کاری زمستان', N'از اول دی ساعت کاری ۷:۳۰ تا ۱۵:۳۰ است.', DATEADD(day, -5, CAST(FLOOR(CAST(GETDATE() AS FLOAT)) AS DATETIME)), DATEADD(day, 10, CAST(FLOOR(CAST(GETDATE() AS FLOAT)) AS DATETIME)), 1)
INSERT INTO News (Lead, News, StartDate, EndDate, IsActive)
VALUES (N'تعطیلی نوروز', N'برنامه تعطیلات نوروز اعلام شد.', '2026-03-01', '2026-03-30', 1)
INSERT INTO News (Lead, News, StartDate, EndDate, IsActive)
VALUES (N'پیش نویس', N'خبر غیرفعال', DATEADD(day, -5, CAST(FLOOR(CAST(GETDATE() AS FLOAT)) AS DATETIME)), DATEADD(day, 10, CAST(FLOOR(CAST(GETDATE() AS FLOAT)) AS DATETIME)), 0)
GO

INSERT INTO Quotation (QuotationBody, Author) VALUES (N'دانا توانا بود.', N'فردوسی')
INSERT INTO Quotation (QuotationBody, Author) VALUES (N'کار نیکو کردن از پر کردن است.', N'سعدی')
GO

INSERT INTO WFPrintSetting (ActionId, HeaderName, Context) VALUES (1, N'برگ مرخصی', N'بدینوسیله با مرخصی موافقت می شود.')
GO

INSERT INTO WFBase (BaseCode, BaseValue, BaseGroup) VALUES (1, N'خودروی شخصی', 'DIO')
INSERT INTO WFBase (BaseCode, BaseValue, BaseGroup) VALUES (2, N'سرویس اداره', 'DIO')
GO

INSERT INTO WF_Help (PageName, HelpPageName) VALUES (N'Default.aspx', N'Help/Default.htm')
GO

INSERT INTO WF_Log (LogMsg, CurrentPage, EMP_NO, FullName, LogDate) SELECT N'ثبت کاربر جدید', N'/Admin/InsertRoles.aspx', 1001, N'احمد رضایی', DATEADD(minute, 555, t.D - 13) FROM #t t
INSERT INTO WF_Log (LogMsg, CurrentPage, EMP_NO, FullName, LogDate) SELECT N'ویرایش کاربر', N'/Admin/InsertRoles.aspx', 1001, N'احمد رضایی', DATEADD(minute, 700, t.D - 9) FROM #t t
INSERT INTO WF_Log (LogMsg, CurrentPage, EMP_NO, FullName, LogDate) SELECT N'ورود', N'/Login.aspx', 1004, N'علی احمدی', DATEADD(minute, 480, t.D - 34) FROM #t t
GO

INSERT INTO MoveUp (RequestID, FromMgrNo, ToMgrNo, CardNo, FromSecNo, ToSecNo, MoveDate) SELECT 6, 1007, 1003, 61, 4, 3, DATEADD(minute, 540, t.D - 1) FROM #t t
GO
UPDATE Requests SET MoveUpCnt = 1 WHERE RequestsID = 6
GO
