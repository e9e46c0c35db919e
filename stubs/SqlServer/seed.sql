-- SQL Server stand-in (TDS endpoint over PostgreSQL): seed data of the host attendance database.
-- Workflow logins: user name = employee number, password = the same number, stored as UtilitiesTools.EncryptPassword(pass, user, 12)
-- gives under Mono (e.g. 1004/1004 -> 'LMMI'). Host user admin, password 123456 (stored 'ZYX_^]'); workflow user hr (USERS_NAME 'WF',
-- employee 1001), password 4321 (stored '>98;').
-- Days are OLE-Automation day numbers (46025 = 2026-01-03). The dated rows lie around the day the database is
-- created: #t holds that day as T (its day number), Y (its Shamsi year) and D (its date); seed-wf.sql reads it too.
CREATE TABLE #t (T INT NOT NULL, Y INT NOT NULL, D DATETIME NOT NULL)
GO
INSERT INTO #t (T, Y, D)
SELECT CAST(FLOOR(CAST(GETDATE() AS FLOAT)) AS INT) + 2, CAST(SUBSTRING(dbo.ShamsyDate(GETDATE()), 1, 4) AS INT), CAST(FLOOR(CAST(GETDATE() AS FLOAT)) AS DATETIME)
GO

-- Shamsi calendar of the years Y - 1 .. Y + 1, Fridays (OADate % 7 = 6) are holidays
CREATE TABLE #d (d INT NOT NULL)
GO
INSERT INTO #d (d) VALUES (0), (1), (2), (3), (4), (5), (6), (7), (8), (9)
GO
INSERT INTO CALENDAR (DATE_, YEAR_, MONTH_, DAY_, IS_HOLIDAY)
SELECT c.DATE_, CAST(SUBSTRING(c.S, 1, 4) AS INT), CAST(SUBSTRING(c.S, 6, 2) AS INT), CAST(SUBSTRING(c.S, 9, 2) AS INT),
       CASE WHEN c.DATE_ % 7 = 6 THEN 1 ELSE 0 END
  FROM (SELECT t.T - 750 + n.n AS DATE_, dbo.ShamsyDate(DATEADD(day, t.T - 750 + n.n, '1899-12-30')) AS S, t.Y
          FROM #t t
         CROSS JOIN (SELECT a.d * 1000 + b.d * 100 + c.d * 10 + e.d AS n FROM #d a CROSS JOIN #d b CROSS JOIN #d c CROSS JOIN #d e) n
         WHERE n.n <= 1500) c
 WHERE CAST(SUBSTRING(c.S, 1, 4) AS INT) BETWEEN c.Y - 1 AND c.Y + 1
GO
DROP TABLE #d
GO

INSERT INTO SHIFTS (SHIFT_NO, TITLE, START_TIME, End_time, END5_TIME, RAMEZAN_S, RAMEZAN_T, RAMEZAN_E5, SHIF_TIME, KASR_GH, IS_HOLIDAY)
VALUES (1, N'روزکار', 730, 1530, 1330, 800, 600, 1200, 800, 0, 0)
INSERT INTO SHIFTS (SHIFT_NO, TITLE, START_TIME, End_time, END5_TIME, RAMEZAN_S, RAMEZAN_T, RAMEZAN_E5, SHIF_TIME, KASR_GH, IS_HOLIDAY)
VALUES (2, N'صبح', 700, 1500, 1300, 730, 600, 1130, 800, 0, 0)
INSERT INTO SHIFTS (SHIFT_NO, TITLE, START_TIME, End_time, END5_TIME, RAMEZAN_S, RAMEZAN_T, RAMEZAN_E5, SHIF_TIME, KASR_GH, IS_HOLIDAY)
VALUES (50, N'استراحت', 0, 0, 0, 0, 0, 0, 0, 0, 1)
GO

-- group 1: Saturday..Thursday shift 1, Friday rest (rotation starts on Saturday 2026-01-03 = 46025)
-- group 2: shift 2 one day, rest the next
INSERT INTO GROUPS (GRP_NO, TITLE, Mor_Kasr, KASR_ESTH, CALEN_T, ROT_START, ROT_LEN) VALUES (1, N'اداری', 1, 720, 1, 46025, 7)
INSERT INTO GROUPS (GRP_NO, TITLE, Mor_Kasr, KASR_ESTH, CALEN_T, ROT_START, ROT_LEN) VALUES (2, N'نوبت کاری', 3, 800, 2, 46025, 2)
GO
INSERT INTO GRP_SHIFTS (GRP_NO, DAY_NO, SHIFT_NO) VALUES (1, 0, 1), (1, 1, 1), (1, 2, 1), (1, 3, 1), (1, 4, 1), (1, 5, 1), (1, 6, 50)
INSERT INTO GRP_SHIFTS (GRP_NO, DAY_NO, SHIFT_NO) VALUES (2, 0, 2), (2, 1, 50)
GO

INSERT INTO SECTIONS (SEC_NO, TITLE, LOCAL_TEL, NEW_SEC, SELECTED, MODI_DATE, TFather, TMFather, EmpManager, SEmp_No, S_FDate, S_TDate, Duty, Leave, LeaveOut, WF_LimitOverTime)
VALUES (1, N'مدیریت', N'100', 1, 0, '2026-01-01', 0, 0, 1001, 0, '', '', NULL, NULL, NULL, 0)
INSERT INTO SECTIONS (SEC_NO, TITLE, LOCAL_TEL, NEW_SEC, SELECTED, MODI_DATE, TFather, TMFather, EmpManager, SEmp_No, S_FDate, S_TDate, Duty, Leave, LeaveOut, WF_LimitOverTime)
VALUES (2, N'اداری', N'200', 2, 0, '2026-01-01', 1, 1, 1002, 0, '', '', NULL, NULL, NULL, 40)
INSERT INTO SECTIONS (SEC_NO, TITLE, LOCAL_TEL, NEW_SEC, SELECTED, MODI_DATE, TFather, TMFather, EmpManager, SEmp_No, S_FDate, S_TDate, Duty, Leave, LeaveOut, WF_LimitOverTime)
VALUES (3, N'فنی', N'300', 3, 0, '2026-01-01', 1, 1, 1003, 0, '', '', NULL, NULL, NULL, 60)
INSERT INTO SECTIONS (SEC_NO, TITLE, LOCAL_TEL, NEW_SEC, SELECTED, MODI_DATE, TFather, TMFather, EmpManager, SEmp_No, S_FDate, S_TDate, Duty, Leave, LeaveOut, WF_LimitOverTime)
VALUES (4, N'تعمیرات', N'310', 4, 0, '2026-01-01', 3, 3, 1007, 0, '', '', NULL, NULL, NULL, 20)
GO

INSERT INTO EMPLOYEE (EMP_NO, PERS_NO, NAME, FAMILY, SEC_NO, SEX, NationalID, GRP_NO, IS_UNIQ, Mor_Kasr, KASR_ESTH, Esteh_Save_Main, ESTEH_SAVE, IS_KARMAND, SYS_ACTIVE, IsCut, START_DATE, END_DATE, WFUserName, WFUserPass, IsWarden, IsPrintViewer, EmpMngr, WardenDayCount, WardenJustInShift, WardenIsShowRequest, WardenIsShowReview)
VALUES (1001, 501, N'احمد', N'رضایی', 1, 1, '0010000011', 1, 0, 1, 720, 0, 0, 0, 1, 0, '2020-01-01', '2030-12-31', '1001', '1001', 0, 1, NULL, NULL, NULL, NULL, NULL)
INSERT INTO EMPLOYEE (EMP_NO, PERS_NO, NAME, FAMILY, SEC_NO, SEX, NationalID, GRP_NO, IS_UNIQ, Mor_Kasr, KASR_ESTH, Esteh_Save_Main, ESTEH_SAVE, IS_KARMAND, SYS_ACTIVE, IsCut, START_DATE, END_DATE, WFUserName, WFUserPass, IsWarden, IsPrintViewer, EmpMngr, WardenDayCount, WardenJustInShift, WardenIsShowRequest, WardenIsShowReview)
VALUES (1002, 502, N'مریم', N'کریمی', 2, 0, '0010000022', 1, 0, 1, 720, 0, 0, 0, 1, 0, '2020-01-01', '2030-12-31', '1002', '2331', 0, 0, NULL, NULL, NULL, NULL, NULL)
INSERT INTO EMPLOYEE (EMP_NO, PERS_NO, NAME, FAMILY, SEC_NO, SEX, NationalID, GRP_NO, IS_UNIQ, Mor_Kasr, KASR_ESTH, Esteh_Save_Main, ESTEH_SAVE, IS_KARMAND, SYS_ACTIVE, IsCut, START_DATE, END_DATE, WFUserName, WFUserPass, IsWarden, IsPrintViewer, EmpMngr, WardenDayCount, WardenJustInShift, WardenIsShowRequest, WardenIsShowReview)
VALUES (1003, 503, N'حسین', N'محمدی', 3, 1, '0010000033', 1, 0, 1, 720, 0, 0, 0, 1, 0, '2020-01-01', '2030-12-31', '1003', '3221', 0, 0, NULL, NULL, NULL, NULL, NULL)
INSERT INTO EMPLOYEE (EMP_NO, PERS_NO, NAME, FAMILY, SEC_NO, SEX, NationalID, GRP_NO, IS_UNIQ, Mor_Kasr, KASR_ESTH, Esteh_Save_Main, ESTEH_SAVE, IS_KARMAND, SYS_ACTIVE, IsCut, START_DATE, END_DATE, WFUserName, WFUserPass, IsWarden, IsPrintViewer, EmpMngr, WardenDayCount, WardenJustInShift, WardenIsShowRequest, WardenIsShowReview)
VALUES (1004, 504, N'علی', N'احمدی', 2, 1, '0010000044', 1, 0, 1, 720, 0, 5, 0, 1, 0, '2021-01-01', '2030-12-31', '1004', 'LMMI', 0, 0, 1002, NULL, NULL, NULL, NULL)
INSERT INTO EMPLOYEE (EMP_NO, PERS_NO, NAME, FAMILY, SEC_NO, SEX, NationalID, GRP_NO, IS_UNIQ, Mor_Kasr, KASR_ESTH, Esteh_Save_Main, ESTEH_SAVE, IS_KARMAND, SYS_ACTIVE, IsCut, START_DATE, END_DATE, WFUserName, WFUserPass, IsWarden, IsPrintViewer, EmpMngr, WardenDayCount, WardenJustInShift, WardenIsShowRequest, WardenIsShowReview)
VALUES (1005, 505, N'زهرا', N'حسینی', 2, 0, '0010000055', 1, 0, 1, 720, 0, 0, 0, 1, 0, '2021-01-01', '2030-12-31', '1005', 'MLLI', 0, 0, NULL, NULL, NULL, NULL, NULL)
INSERT INTO EMPLOYEE (EMP_NO, PERS_NO, NAME, FAMILY, SEC_NO, SEX, NationalID, GRP_NO, IS_UNIQ, Mor_Kasr, KASR_ESTH, Esteh_Save_Main, ESTEH_SAVE, IS_KARMAND, SYS_ACTIVE, IsCut, START_DATE, END_DATE, WFUserName, WFUserPass, IsWarden, IsPrintViewer, EmpMngr, WardenDayCount, WardenJustInShift, WardenIsShowRequest, WardenIsShowReview)
VALUES (1006, 506, N'رضا', N'نوری', 3, 1, '0010000066', 1, 0, 1, 720, 0, 0, 0, 1, 0, '2021-01-01', '2030-12-31', '1006', 'NOOI', 0, 0, NULL, NULL, NULL, NULL, NULL)
INSERT INTO EMPLOYEE (EMP_NO, PERS_NO, NAME, FAMILY, SEC_NO, SEX, NationalID, GRP_NO, IS_UNIQ, Mor_Kasr, KASR_ESTH, Esteh_Save_Main, ESTEH_SAVE, IS_KARMAND, SYS_ACTIVE, IsCut, START_DATE, END_DATE, WFUserName, WFUserPass, IsWarden, IsPrintViewer, EmpMngr, WardenDayCount, WardenJustInShift, WardenIsShowRequest, WardenIsShowReview)
VALUES (1007, 507, N'سارا', N'جعفری', 4, 0, '0010000077', 2, 0, 3, 800, 0, 0, 0, 1, 0, '2021-01-01', '2030-12-31', '1007', 'ONNI', 0, 0, NULL, NULL, NULL, NULL, NULL)
INSERT INTO EMPLOYEE (EMP_NO, PERS_NO, NAME, FAMILY, SEC_NO, SEX, NationalID, GRP_NO, IS_UNIQ, Mor_Kasr, KASR_ESTH, Esteh_Save_Main, ESTEH_SAVE, IS_KARMAND, SYS_ACTIVE, IsCut, START_DATE, END_DATE, WFUserName, WFUserPass, IsWarden, IsPrintViewer, EmpMngr, WardenDayCount, WardenJustInShift, WardenIsShowRequest, WardenIsShowReview)
VALUES (1008, 508, N'مهدی', N'صادقی', 4, 1, '0010000088', 2, 0, 3, 800, 0, 0, 0, 1, 0, '2022-01-01', '2030-12-31', '1008', 'HIIA', 0, 0, NULL, NULL, NULL, NULL, NULL)
INSERT INTO EMPLOYEE (EMP_NO, PERS_NO, NAME, FAMILY, SEC_NO, SEX, NationalID, GRP_NO, IS_UNIQ, Mor_Kasr, KASR_ESTH, Esteh_Save_Main, ESTEH_SAVE, IS_KARMAND, SYS_ACTIVE, IsCut, START_DATE, END_DATE, WFUserName, WFUserPass, IsWarden, IsPrintViewer, EmpMngr, WardenDayCount, WardenJustInShift, WardenIsShowRequest, WardenIsShowReview)
VALUES (1009, 509, N'نرگس', N'موسوی', 3, 0, '0010000099', 1, 0, 1, 720, 0, 0, 2, 1, 0, '2022-01-01', '2030-12-31', '1009', 'IHHA', 1, 0, NULL, 30, 0, 1, 1)
INSERT INTO EMPLOYEE (EMP_NO, PERS_NO, NAME, FAMILY, SEC_NO, SEX, NationalID, GRP_NO, IS_UNIQ, Mor_Kasr, KASR_ESTH, Esteh_Save_Main, ESTEH_SAVE, IS_KARMAND, SYS_ACTIVE, IsCut, START_DATE, END_DATE, WFUserName, WFUserPass, IsWarden, IsPrintViewer, EmpMngr, WardenDayCount, WardenJustInShift, WardenIsShowRequest, WardenIsShowReview)
VALUES (1010, 510, N'کامران', N'طاهری', 2, 1, '0010000100', 1, 0, 1, 720, 0, 0, 0, 0, 1, '2019-01-01', '2025-01-01', '1010', '1010', 0, 0, NULL, NULL, NULL, NULL, NULL)
GO

-- employee 1008 moved to group 1 from T - 7 on
INSERT INTO Emp_Grps (EMP_NO, DATE_, GRP_NO, PREV_GRP) SELECT 1008, t.T - 7, 1, 2 FROM #t t
GO

INSERT INTO CARDS (CARD_NO, TITLE, CARD_TYPE, IS_DAY, REP_ACTIVE, SYS_ACTIVE, SELECTED, ROUNDED, IsAmalkard, LimitValue) VALUES (0, N'عادی', 0, 0, 1, 1, 0, 0, 0, NULL)
INSERT INTO CARDS (CARD_NO, TITLE, CARD_TYPE, IS_DAY, REP_ACTIVE, SYS_ACTIVE, SELECTED, ROUNDED, IsAmalkard, LimitValue) VALUES (5, N'اضافه کار', 1, 0, 1, 1, 0, 0, 1, 24)
INSERT INTO CARDS (CARD_NO, TITLE, CARD_TYPE, IS_DAY, REP_ACTIVE, SYS_ACTIVE, SELECTED, ROUNDED, IsAmalkard, LimitValue) VALUES (17, N'مرخصی ساعتی', 5, 0, 1, 1, 0, 0, 0, 400)
INSERT INTO CARDS (CARD_NO, TITLE, CARD_TYPE, IS_DAY, REP_ACTIVE, SYS_ACTIVE, SELECTED, ROUNDED, IsAmalkard, LimitValue) VALUES (21, N'ماموریت ساعتی', 3, 0, 1, 1, 0, 0, 1, 8)
INSERT INTO CARDS (CARD_NO, TITLE, CARD_TYPE, IS_DAY, REP_ACTIVE, SYS_ACTIVE, SELECTED, ROUNDED, IsAmalkard, LimitValue) VALUES (22, N'ماموریت بدون بازگشت', 4, 0, 1, 1, 0, 0, 1, 8)
INSERT INTO CARDS (CARD_NO, TITLE, CARD_TYPE, IS_DAY, REP_ACTIVE, SYS_ACTIVE, SELECTED, ROUNDED, IsAmalkard, LimitValue) VALUES (30, N'ورود و خروج', 2, 0, 1, 1, 0, 0, 1, NULL)
-- daily leave: up to 10 days an employee files in a Shamsi month (LimitValue)
INSERT INTO CARDS (CARD_NO, TITLE, CARD_TYPE, IS_DAY, REP_ACTIVE, SYS_ACTIVE, SELECTED, ROUNDED, IsAmalkard, LimitValue) VALUES (57, N'مرخصی روزانه', 5, 1, 1, 1, 0, 0, 0, 10)
INSERT INTO CARDS (CARD_NO, TITLE, CARD_TYPE, IS_DAY, REP_ACTIVE, SYS_ACTIVE, SELECTED, ROUNDED, IsAmalkard, LimitValue) VALUES (61, N'ماموریت روزانه', 3, 1, 1, 1, 0, 0, 1, 30)
INSERT INTO CARDS (CARD_NO, TITLE, CARD_TYPE, IS_DAY, REP_ACTIVE, SYS_ACTIVE, SELECTED, ROUNDED, IsAmalkard, LimitValue) VALUES (100, N'فراموشی تردد', 11, 0, 1, 1, 0, 0, 1, NULL)
INSERT INTO CARDS (CARD_NO, TITLE, CARD_TYPE, IS_DAY, REP_ACTIVE, SYS_ACTIVE, SELECTED, ROUNDED, IsAmalkard, LimitValue) VALUES (101, N'اصلاح تردد', 11, 0, 1, 1, 0, 0, 1, NULL)
INSERT INTO CARDS (CARD_NO, TITLE, CARD_TYPE, IS_DAY, REP_ACTIVE, SYS_ACTIVE, SELECTED, ROUNDED, IsAmalkard, LimitValue) VALUES (102, N'جابجایی شیفت', 11, 1, 1, 1, 0, 0, 1, NULL)
INSERT INTO CARDS (CARD_NO, TITLE, CARD_TYPE, IS_DAY, REP_ACTIVE, SYS_ACTIVE, SELECTED, ROUNDED, IsAmalkard, LimitValue) VALUES (103, N'مجوز اضافه کار', 11, 0, 1, 1, 0, 0, 1, NULL)
INSERT INTO CARDS (CARD_NO, TITLE, CARD_TYPE, IS_DAY, REP_ACTIVE, SYS_ACTIVE, SELECTED, ROUNDED, IsAmalkard, LimitValue) VALUES (104, N'افزایش و کسر مرخصی', 11, 0, 1, 1, 0, 0, 0, NULL)
GO

-- punches of the days T - 62 .. T + 7 (the whole last Shamsi month among them) on the working days of each employee's
-- rotation: in at 07:2x, out at 15:3x (status 0 = normal)
INSERT INTO DataFile (EMP_NO, DATE_, TIME_, STATUS, Modify, ClockNo)
SELECT e.EMP_NO, c.DATE_, 720 + (CAST(c.DATE_ AS INT) + CAST(e.EMP_NO AS INT)) % 10, 0, 0, 1
  FROM CALENDAR c CROSS JOIN EMPLOYEE e CROSS JOIN #t t
 WHERE c.DATE_ BETWEEN t.T - 62 AND t.T + 7 AND c.IS_HOLIDAY = 0 AND e.IsCut = 0
   AND (e.GRP_NO = 1 OR CAST(c.DATE_ - 46025 AS INT) % 2 = 0)
GO
INSERT INTO DataFile (EMP_NO, DATE_, TIME_, STATUS, Modify, ClockNo)
SELECT e.EMP_NO, c.DATE_, 1530 + (CAST(c.DATE_ AS INT) + CAST(e.EMP_NO AS INT)) % 7, 0, 0, 1
  FROM CALENDAR c CROSS JOIN EMPLOYEE e CROSS JOIN #t t
 WHERE c.DATE_ BETWEEN t.T - 62 AND t.T + 7 AND c.IS_HOLIDAY = 0 AND e.IsCut = 0
   AND (e.GRP_NO = 1 OR CAST(c.DATE_ - 46025 AS INT) % 2 = 0)
GO
-- an hourly mission of 1005 on T - 13: out 10:00, back 12:00
INSERT INTO DataFile (EMP_NO, DATE_, TIME_, STATUS, Modify, ClockNo) SELECT 1005, t.T - 13, 1000, 21, 0, 1 FROM #t t
INSERT INTO DataFile (EMP_NO, DATE_, TIME_, STATUS, Modify, ClockNo) SELECT 1005, t.T - 13, 1200, 21, 0, 1 FROM #t t
GO

-- leave records of 1004: two days of daily leave T - 12 .. T - 11 and 1:30 hourly leave on T - 18
INSERT INTO MOR_MAM (EMP_NO, SAVED, REQUESTED, S_NO, TYP, BABAT, PRINTED, P6, P7, P8, MODI_TIME, T_EMP_NO, INC_TYP, MODI_DATE, S_DATE, E_DATE, ISU_DATE)
SELECT 1004, NULL, 2, NULL, 57, N'مرخصی استحقاقی', 0, 'admin', NULL, NULL, '0930', NULL, 1, t.T - 15, t.T - 12, t.T - 11, t.T - 15 FROM #t t
INSERT INTO MOR_MAM (EMP_NO, SAVED, REQUESTED, S_NO, TYP, BABAT, PRINTED, P6, P7, P8, MODI_TIME, T_EMP_NO, INC_TYP, MODI_DATE, S_DATE, E_DATE, ISU_DATE)
SELECT 1004, NULL, 130, NULL, 57, N'مرخصی ساعتی', 0, 'admin', NULL, NULL, '1400', NULL, 2, t.T - 18, t.T - 18, t.T - 18, t.T - 18 FROM #t t
-- leave records of manager 1003: one day on T - 20 and 0:45 on T - 19
INSERT INTO MOR_MAM (EMP_NO, SAVED, REQUESTED, S_NO, TYP, BABAT, PRINTED, P6, P7, P8, MODI_TIME, T_EMP_NO, INC_TYP, MODI_DATE, S_DATE, E_DATE, ISU_DATE)
SELECT 1003, NULL, 1, NULL, 57, N'مرخصی استحقاقی', 0, 'admin', NULL, NULL, '0800', NULL, 1, t.T - 21, t.T - 20, t.T - 20, t.T - 21 FROM #t t
INSERT INTO MOR_MAM (EMP_NO, SAVED, REQUESTED, S_NO, TYP, BABAT, PRINTED, P6, P7, P8, MODI_TIME, T_EMP_NO, INC_TYP, MODI_DATE, S_DATE, E_DATE, ISU_DATE)
SELECT 1003, NULL, 45, NULL, 57, N'مرخصی ساعتی', 0, 'admin', NULL, NULL, '0800', NULL, 2, t.T - 19, t.T - 19, t.T - 19, t.T - 19 FROM #t t
GO

INSERT INTO OVERS (EMP_NO, DATE_, TIME_, ISSU_DATE, USERS_ID) SELECT 1006, t.T - 10, 200, t.T - 11, 'admin' FROM #t t
GO

INSERT INTO Users (USERS_ID, USERS_PASSWORD, USERS_NAME, USERS_EmpNo, S_DATE, USERS_DEACTIV_DATE) VALUES ('admin', 'ZYX_^]', N'مدیر سیستم', NULL, '2020-01-01', '2030-12-31')
INSERT INTO Users (USERS_ID, USERS_PASSWORD, USERS_NAME, USERS_EmpNo, S_DATE, USERS_DEACTIV_DATE) VALUES ('hr', '>98;', 'WF', 1001, '2020-01-01', '2030-12-31')
GO

-- CodePlace matches no product serial: the licence check of the site stays in force.
-- MM_DATE is T - 22; the Ramadan window T + 56 .. T + 85 lies after the days the tests use.
INSERT INTO PARMFILE (ID, CodePlace, CNO_EQ_PNO, MM_DATE, IS_MOR_DAY, NEGA_MOR, MOR_DEBT, S_RAMEZAN, E_RAMEZAN, KASR_ESTH, DIF_KASR_ESTH, MY_ESTE, EMP_ESTE, START_DAY, DAY_ARCHIVE, DAY_ARCHIVE_KIND,
    WF_Domain, WF_DomainFieldEmpNo, WF_DomainFieldAdmin, WF_WatchLimitMonth, WF_Tolerance, WF_RequestMandeControl, WF_IsAttachment, WF_ParallelApprove, WF_LimitMonthShowDaily,
    WF_IsChangeUserName, WF_DifrenceRequest, WF_RegisterTolerance, WF_ShowRemainKardex, WF_MaxNegativeDuration)
SELECT 1, 1, 0, t.T - 22, 0, 3, 2, t.T + 56, t.T + 85, 720, 0, 26, 26, 1, 30, 0,
    '', '', '', 3, 15, 0, 1, 0, 3,
    1, 0, 30, 1, 0 FROM #t t
GO
