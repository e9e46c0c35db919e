-- SQL Server stand-in (TDS endpoint over PostgreSQL): the host attendance database the workflow sits on (tables, functions, procedures).
-- Dates of punches, leave records and overtime are OLE-Automation day numbers (float) as the host stores them;
-- dates of employees, sections and users are datetime.

CREATE TABLE SECTIONS (
    SEC_NO FLOAT NOT NULL PRIMARY KEY,
    TITLE NVARCHAR(100) NULL,
    LOCAL_TEL NVARCHAR(20) NULL,
    NEW_SEC FLOAT NULL,
    SELECTED BIT NOT NULL DEFAULT 0,
    MODI_DATE DATETIME NULL,
    TFather FLOAT NULL,
    TMFather FLOAT NULL,
    EmpManager FLOAT NULL,
    SEmp_No FLOAT NULL,
    S_FDate VARCHAR(10) NULL,
    S_TDate VARCHAR(10) NULL,
    Duty INT NULL,
    Leave INT NULL,
    LeaveOut INT NULL,
    WF_LimitOverTime INT NULL,
    WF_ParallelApproveEmp_No FLOAT NULL,
    WF_ParallelApproveStartDate DATETIME NULL,
    SetManager BIT NOT NULL DEFAULT 1,
    SetConferment BIT NOT NULL DEFAULT 1
)
GO

CREATE TABLE GROUPS (
    GRP_NO SMALLINT NOT NULL PRIMARY KEY,
    TITLE NVARCHAR(100) NULL,
    Mor_Kasr INT NULL,
    KASR_ESTH INT NULL,
    CALEN_T INT NULL,
    ROT_START FLOAT NULL,
    ROT_LEN INT NULL
)
GO

-- shift of each day of a group's rotation (DAY_NO 0 .. ROT_LEN-1, counted from GROUPS.ROT_START)
CREATE TABLE GRP_SHIFTS (
    GRP_NO SMALLINT NOT NULL,
    DAY_NO INT NOT NULL,
    SHIFT_NO SMALLINT NOT NULL,
    PRIMARY KEY (GRP_NO, DAY_NO)
)
GO

CREATE TABLE SHIFTS (
    SHIFT_NO SMALLINT NOT NULL PRIMARY KEY,
    TITLE NVARCHAR(100) NULL,
    START_TIME INT NULL,
    End_time INT NULL,
    END5_TIME INT NULL,
    RAMEZAN_S INT NULL,
    RAMEZAN_T INT NULL,
    RAMEZAN_E5 INT NULL,
    SHIF_TIME INT NULL,
    KASR_GH INT NULL,
    IS_HOLIDAY BIT NOT NULL DEFAULT 0
)
GO

-- Shamsi calendar of the host: one row per day, official holidays flagged
CREATE TABLE CALENDAR (
    DATE_ FLOAT NOT NULL PRIMARY KEY,
    YEAR_ INT NOT NULL,
    MONTH_ INT NOT NULL,
    DAY_ INT NOT NULL,
    IS_HOLIDAY BIT NOT NULL DEFAULT 0
)
GO

CREATE TABLE EMPLOYEE (
    EMP_NO FLOAT NOT NULL PRIMARY KEY,
    PERS_NO FLOAT NULL,
    NAME NVARCHAR(50) NULL,
    FAMILY NVARCHAR(50) NULL,
    SEC_NO FLOAT NULL,
    SEX BIT NULL,
    NationalID NVARCHAR(10) NULL,
    GRP_NO SMALLINT NULL,
    IS_UNIQ BIT NOT NULL DEFAULT 0,
    Mor_Kasr INT NULL,
    KASR_ESTH INT NULL,
    Esteh_Save_Main INT NULL,
    ESTEH_SAVE INT NULL,
    IS_KARMAND SMALLINT NULL,
    SYS_ACTIVE BIT NOT NULL DEFAULT 1,
    IsCut BIT NOT NULL DEFAULT 0,
    START_DATE DATETIME NULL,
    END_DATE DATETIME NULL,
    Img IMAGE NULL,
    WFUserName NVARCHAR(50) NULL,
    WFUserPass NVARCHAR(100) NULL,
    SignatureImg IMAGE NULL,
    IsWarden BIT NULL,
    IsPrintViewer BIT NULL,
    EmpMngr FLOAT NULL,
    LEAVE INT NULL,
    LeaveOut INT NULL,
    DUTY INT NULL,
    AccessTimeGroupID INT NULL,
    KVCurrentMonth INT NULL,
    WardenDayCount INT NULL,
    WardenJustInShift BIT NULL,
    WardenIsShowRequest BIT NULL,
    WardenIsShowReview BIT NULL,
    SEmp_No FLOAT NULL,
    S_FDate VARCHAR(10) NULL,
    S_TDate VARCHAR(10) NULL
)
GO

-- group changes of an employee (the group in force from DATE_ on)
CREATE TABLE Emp_Grps (
    EMP_NO FLOAT NOT NULL,
    DATE_ FLOAT NOT NULL,
    GRP_NO SMALLINT NOT NULL,
    PREV_GRP SMALLINT NULL,
    PRIMARY KEY (EMP_NO, DATE_)
)
GO

CREATE TABLE CARDS (
    ID INT IDENTITY(1,1) NOT NULL,
    CARD_NO INT NOT NULL PRIMARY KEY,
    TITLE NVARCHAR(100) NULL,
    CARD_TYPE INT NOT NULL DEFAULT 0,
    IS_DAY BIT NOT NULL DEFAULT 0,
    REP_ACTIVE BIT NOT NULL DEFAULT 1,
    SYS_ACTIVE BIT NOT NULL DEFAULT 1,
    SELECTED BIT NOT NULL DEFAULT 0,
    ROUNDED BIT NOT NULL DEFAULT 0,
    IsAmalkard BIT NOT NULL DEFAULT 0,
    LimitValue INT NULL
)
GO

-- punches: DATE_ OLE-Automation day, TIME_ HHMM, STATUS the card number
CREATE TABLE DataFile (
    EMP_NO FLOAT NOT NULL,
    DATE_ FLOAT NOT NULL,
    TIME_ INT NOT NULL,
    STATUS INT NOT NULL DEFAULT 0,
    Modify BIT NOT NULL DEFAULT 0,
    ClockNo INT NULL,
    PRIMARY KEY (EMP_NO, DATE_, TIME_)
)
GO

-- leave and mission records
CREATE TABLE MOR_MAM (
    RefNumber BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    EMP_NO FLOAT NOT NULL,
    SAVED FLOAT NULL,
    REQUESTED FLOAT NULL,
    S_NO NVARCHAR(20) NULL,
    TYP SMALLINT NULL,
    BABAT NVARCHAR(200) NULL,
    PRINTED BIT NULL,
    P6 NVARCHAR(50) NULL,
    P7 NVARCHAR(50) NULL,
    P8 NVARCHAR(50) NULL,
    MODI_TIME NVARCHAR(10) NULL,
    T_EMP_NO FLOAT NULL,
    INC_TYP SMALLINT NULL,
    MODI_DATE FLOAT NULL,
    S_DATE FLOAT NOT NULL,
    E_DATE FLOAT NOT NULL,
    ISU_DATE FLOAT NULL
)
GO

CREATE TABLE LogMor_Mam (
    ID BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    EMP_NO NVARCHAR(20) NULL,
    USERS_ID NVARCHAR(50) NULL,
    ISU_DATE FLOAT NULL,
    S_DATE FLOAT NULL,
    E_DATE FLOAT NULL,
    LOG_DATE FLOAT NULL,
    REQUESTED NVARCHAR(20) NULL,
    TYP NVARCHAR(10) NULL,
    INC_TYP NVARCHAR(10) NULL,
    BABAT NVARCHAR(200) NULL,
    RefNumber BIGINT NULL
)
GO

-- overtime permits
CREATE TABLE OVERS (
    EMP_NO FLOAT NOT NULL,
    DATE_ FLOAT NOT NULL,
    TIME_ SMALLINT NOT NULL,
    ISSU_DATE FLOAT NULL,
    USERS_ID NVARCHAR(50) NULL,
    PRIMARY KEY (EMP_NO, DATE_)
)
GO

CREATE TABLE Users (
    USERS_ID NVARCHAR(50) NOT NULL PRIMARY KEY,
    USERS_PASSWORD NVARCHAR(100) NULL,
    USERS_NAME NVARCHAR(50) NULL,
    USERS_EmpNo FLOAT NULL,
    S_DATE DATETIME NULL,
    E_DATE DATETIME NULL
)
GO

-- the host's parameters: one row
CREATE TABLE PARMFILE (
    ID INT NOT NULL PRIMARY KEY,
    CodePlace BIGINT NULL,
    CNO_EQ_PNO BIT NOT NULL DEFAULT 0,
    MM_DATE FLOAT NULL,
    IS_MOR_DAY BIT NOT NULL DEFAULT 0,
    NEGA_MOR INT NOT NULL DEFAULT 0,
    MOR_DEBT INT NULL,
    S_RAMEZAN FLOAT NULL,
    E_RAMEZAN FLOAT NULL,
    KASR_ESTH INT NULL,
    DIF_KASR_ESTH BIT NOT NULL DEFAULT 0,
    MY_ESTE INT NULL,
    EMP_ESTE INT NULL,
    START_DAY INT NOT NULL DEFAULT 1,
    DAY_ARCHIVE INT NULL,
    DAY_ARCHIVE_KIND BIT NOT NULL DEFAULT 0,
    WF_Domain NVARCHAR(100) NULL,
    WF_DomainFieldEmpNo NVARCHAR(100) NULL,
    WF_DomainFieldAdmin NVARCHAR(100) NULL,
    WF_WatchLimitMonth INT NULL,
    WF_Tolerance INT NULL,
    WF_RequestMandeControl BIT NOT NULL DEFAULT 0,
    WF_IsAttachment BIT NOT NULL DEFAULT 0,
    WF_ParallelApprove BIT NOT NULL DEFAULT 0,
    WF_LimitMonthShowDaily SMALLINT NULL,
    WF_IsChangeUserName BIT NOT NULL DEFAULT 0,
    WF_DifrenceRequest BIT NOT NULL DEFAULT 0,
    WF_RegisterTolerance SMALLINT NULL,
    WF_ShowRemainKardex BIT NOT NULL DEFAULT 0,
    WF_MaxNegativeDuration INT NULL
)
GO

-- datetime -> Shamsi 'yyyy/mm/dd'
CREATE FUNCTION dbo.ShamsyDate (@Date DATETIME)
RETURNS VARCHAR(10)
AS
BEGIN
    DECLARE @gy INT, @gm INT, @gd INT, @gy2 INT, @days INT, @jy INT, @jm INT, @jd INT
    IF @Date IS NULL
        RETURN NULL
    SET @gy = DATEPART(year, @Date)
    SET @gm = DATEPART(month, @Date)
    SET @gd = DATEPART(day, @Date)
    SET @gy2 = CASE WHEN @gm > 2 THEN @gy + 1 ELSE @gy END
    SET @days = 355666 + 365 * @gy + (@gy2 + 3) / 4 - (@gy2 + 99) / 100 + (@gy2 + 399) / 400 + @gd
        + CASE @gm WHEN 1 THEN 0 WHEN 2 THEN 31 WHEN 3 THEN 59 WHEN 4 THEN 90 WHEN 5 THEN 120 WHEN 6 THEN 151
                   WHEN 7 THEN 181 WHEN 8 THEN 212 WHEN 9 THEN 243 WHEN 10 THEN 273 WHEN 11 THEN 304 ELSE 334 END
    SET @jy = -1595 + 33 * (@days / 12053)
    SET @days = @days % 12053
    SET @jy = @jy + 4 * (@days / 1461)
    SET @days = @days % 1461
    IF @days > 365
    BEGIN
        SET @jy = @jy + (@days - 1) / 365
        SET @days = (@days - 1) % 365
    END
    IF @days < 186
    BEGIN
        SET @jm = 1 + @days / 31
        SET @jd = 1 + @days % 31
    END
    ELSE
    BEGIN
        SET @jm = 7 + (@days - 186) / 30
        SET @jd = 1 + (@days - 186) % 30
    END
    RETURN CAST(@jy AS VARCHAR(4)) + '/' + RIGHT('0' + CAST(@jm AS VARCHAR(2)), 2) + '/' + RIGHT('0' + CAST(@jd AS VARCHAR(2)), 2)
END
GO

-- HHMM -> minutes
CREATE FUNCTION dbo.Time2Min (@Time INT)
RETURNS INT
AS
BEGIN
    RETURN (@Time / 100) * 60 + @Time % 100
END
GO

-- minutes -> HHMM
CREATE FUNCTION dbo.Min2Time (@Min INT)
RETURNS INT
AS
BEGIN
    RETURN (@Min / 60) * 100 + @Min % 60
END
GO

-- group in force for an employee on a day, the shift of that day in the group's rotation and the group's calendar type
CREATE PROCEDURE dbo.Sp_MixFindShift
    @GroupFirst INT OUTPUT,
    @Emp_No FLOAT,
    @DateStart FLOAT,
    @Year_ INT,
    @Month_ INT,
    @Day_ INT,
    @ShiftNew INT OUTPUT,
    @Calen_T INT OUTPUT
AS
BEGIN
    DECLARE @day FLOAT, @grp INT, @start FLOAT, @len INT, @dayNo INT
    SET @day = FLOOR(@DateStart)
    SET @grp = NULL
    SELECT TOP 1 @grp = eg.GRP_NO FROM Emp_Grps eg WHERE eg.EMP_NO = @Emp_No AND eg.DATE_ <= @day ORDER BY eg.DATE_ DESC
    IF @grp IS NULL AND ISNULL(@GroupFirst, 0) > 0
        SET @grp = @GroupFirst
    IF @grp IS NULL
        SELECT @grp = e.GRP_NO FROM EMPLOYEE e WHERE e.EMP_NO = @Emp_No
    IF @grp IS NULL
    BEGIN
        SET @GroupFirst = NULL
        SET @ShiftNew = NULL
        SET @Calen_T = NULL
        RETURN 1
    END
    SET @GroupFirst = @grp
    SELECT @start = g.ROT_START, @len = g.ROT_LEN, @Calen_T = g.CALEN_T FROM GROUPS g WHERE g.GRP_NO = @grp
    IF ISNULL(@len, 0) < 1
        SET @len = 1
    SET @dayNo = CAST(@day - ISNULL(@start, 0) AS INT) % @len
    IF @dayNo < 0
        SET @dayNo = @dayNo + @len
    SET @ShiftNew = 0
    SELECT @ShiftNew = gs.SHIFT_NO FROM GRP_SHIFTS gs WHERE gs.GRP_NO = @grp AND gs.DAY_NO = @dayNo
    RETURN 0
END
GO

-- working time (HHMM) of an employee between two days, from the shifts of the days that are no holiday
CREATE PROCEDURE MorTime
    @Emp_No FLOAT,
    @DateS FLOAT,
    @DateE FLOAT,
    @ShamsiDate VARCHAR(10),
    @IsKabise BIT
AS
BEGIN
    DECLARE @day FLOAT, @grp INT, @shift INT, @calen INT, @sum INT, @grpNo INT, @y INT, @m INT, @d INT
    SET @day = FLOOR(@DateS)
    SET @sum = 0
    SET @grpNo = NULL
    WHILE @day <= FLOOR(@DateE)
    BEGIN
        SET @grp = 0
        SET @shift = 0
        SET @calen = 0
        SET @y = NULL
        SELECT @y = c.YEAR_, @m = c.MONTH_, @d = c.DAY_ FROM CALENDAR c WHERE c.DATE_ = @day
        EXEC dbo.Sp_MixFindShift @grp OUTPUT, @Emp_No, @day, @y, @m, @d, @shift OUTPUT, @calen OUTPUT
        IF @grpNo IS NULL
            SET @grpNo = @grp
        IF NOT EXISTS (SELECT 1 FROM CALENDAR c WHERE c.DATE_ = @day AND c.IS_HOLIDAY = 1)
            SELECT @sum = @sum + dbo.Time2Min(ISNULL(s.SHIF_TIME, 0)) FROM SHIFTS s WHERE s.SHIFT_NO = @shift AND s.IS_HOLIDAY = 0
        SET @day = @day + 1
    END
    SELECT dbo.Min2Time(@sum) AS SumMorTime, @grpNo AS Grp_No
END
GO

-- leave of one type used by an employee between two days (sum of REQUESTED)
CREATE PROCEDURE UsedMorMam
    @Emp_No FLOAT,
    @Typ INT,
    @SDate FLOAT,
    @EDate FLOAT
AS
BEGIN
    SELECT SUM(mm.REQUESTED) AS Used
      FROM MOR_MAM mm
     WHERE mm.EMP_NO = @Emp_No AND mm.TYP = @Typ
       AND mm.S_DATE >= FLOOR(@SDate) AND mm.S_DATE <= FLOOR(@EDate)
END
GO

-- remaining leave of an employee: days when the host counts leave in days, else HHMM
-- (yearly right EMP_ESTE days + saved ESTEH_SAVE, less the leave (TYP 57) of the current year: INC_TYP 2 hourly HHMM, else days)
CREATE PROCEDURE GetRemainKardex
    @Emp_No FLOAT
AS
BEGIN
    DECLARE @isDay BIT, @right INT, @dayMin INT, @saved INT, @usedDays FLOAT, @usedMin INT, @yearStart FLOAT, @y INT
    SELECT TOP 1 @isDay = p.IS_MOR_DAY, @right = ISNULL(p.EMP_ESTE, 0), @dayMin = ISNULL(p.KASR_ESTH, 0) FROM PARMFILE p
    SELECT @saved = ISNULL(e.ESTEH_SAVE, 0),
           @dayMin = CASE WHEN e.IS_UNIQ = 1 AND ISNULL(e.KASR_ESTH, 0) > 0 THEN e.KASR_ESTH ELSE @dayMin END
      FROM EMPLOYEE e WHERE e.EMP_NO = @Emp_No
    IF ISNULL(@dayMin, 0) = 0
        SET @dayMin = 720
    SET @dayMin = dbo.Time2Min(@dayMin)
    SELECT @y = c.YEAR_ FROM CALENDAR c WHERE c.DATE_ = FLOOR(CAST(GETDATE() AS FLOAT)) + 2
    SELECT @yearStart = MIN(c.DATE_) FROM CALENDAR c WHERE c.YEAR_ = @y
    SET @yearStart = ISNULL(@yearStart, 0)
    SELECT @usedDays = ISNULL(SUM(mm.REQUESTED), 0) FROM MOR_MAM mm
     WHERE mm.EMP_NO = @Emp_No AND mm.TYP = 57 AND ISNULL(mm.INC_TYP, 0) <> 2 AND mm.S_DATE >= @yearStart
    SELECT @usedMin = ISNULL(SUM(dbo.Time2Min(CAST(mm.REQUESTED AS INT))), 0) FROM MOR_MAM mm
     WHERE mm.EMP_NO = @Emp_No AND mm.TYP = 57 AND mm.INC_TYP = 2 AND mm.S_DATE >= @yearStart
    IF @isDay = 1
        SELECT CAST(@right + @saved - @usedDays - @usedMin / @dayMin AS INT) AS RemainKardex, 1 AS IS_MOR_DAY
    ELSE
        SELECT dbo.Min2Time(CAST((@right + @saved - @usedDays) * @dayMin AS INT) - @usedMin) AS RemainKardex, 0 AS IS_MOR_DAY
END
GO
