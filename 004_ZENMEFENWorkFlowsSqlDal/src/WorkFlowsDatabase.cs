/*
 * Acts as one entry point to the data access classes and to a transaction they can share. Each
 * property creates its data access object on first read, passing this instance as owner, and
 * returns that same object from then on. BeginTransaction opens a connection and keeps its
 * transaction in a field, which IsInTransaction reports on until CommitTransaction or
 * RollBackTransaction closes the connection and clears the field. The connection string lives in
 * the static SqlHelper.ConStr, so every instance shares it. A static Instance serves code that has
 * no owner at hand.
 */
using System;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
namespace ZENMEFEN.WorkFlows.SqlDal
{
/// <summary>
/// Makes the debugger step over this class's members instead of into them.
/// </summary>
[System.Diagnostics.DebuggerStepThrough()]
public class WorkFlowsDatabase: IDisposable
{
    /// <summary>
    /// Creates nothing up front; each data access object waits for its property's first read.
    /// </summary>
    public WorkFlowsDatabase()
	{
    }
    #region Properties
    #region General Parametrs (BaseDAL , Employee , Users and .... ) 

    /// <summary>
    /// On first read, creates the object with this instance as owner and caches it in _baseDAL;
    /// later reads return the cached object. Every property below follows this pattern with its own
    /// field.
    /// </summary>
    public BaseDAL BaseDAL
    {
        get 
        {
            if (_baseDAL == null)
                _baseDAL = new BaseDAL(this);
            return _baseDAL; 
        }
    }


    public ZENMEFEN.WorkFlows.SqlDal.Condition Condition
    {
        get
        {
            if( _condition == null )
                _condition = new Condition( this );
            return _condition;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.WFUserSections WFUserSections
    {
        get
        {
            if (_wfUserSections == null)
                _wfUserSections = new WFUserSections(this);
            return _wfUserSections;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.DatabaseInfo DatabaseInfo
    {
        get
        {
            if (_DatabaseInfo == null)
                _DatabaseInfo = new DatabaseInfo(this);
            return _DatabaseInfo;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.WFPrintSeting PrintSeting
    {
        get
        {
            if (_wfPrintSeting == null)
                _wfPrintSeting = new WFPrintSeting(this);
            return _wfPrintSeting;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.News News
    {
        get
        {
            if (_news == null)
                _news = new ZENMEFEN.WorkFlows.SqlDal.News(this);
            return _news;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.BaseInfo BaseInfo
    {
        get
        {
            if (_baseInfo == null)
                _baseInfo = new ZENMEFEN.WorkFlows.SqlDal.BaseInfo(this);
            return _baseInfo;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.Quotation Quotation
    {
        get
        {
            if (_quotation == null)
                _quotation = new ZENMEFEN.WorkFlows.SqlDal.Quotation(this);
            return _quotation;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.RequestParallelApproval RequestParallelApproval
    {
        get
        {
            if (_requestParallelApproval == null)
                _requestParallelApproval = new RequestParallelApproval(this);
            return _requestParallelApproval;
        }
    }

    public ZENMEFEN.WorkFlows.SqlDal.ParallelApprove ParallelApprove
    {
        get
        {
            if (_parallelApprove == null)
                _parallelApprove = new ZENMEFEN.WorkFlows.SqlDal.ParallelApprove(this);
            return _parallelApprove;
        }
    }

    public ZENMEFEN.WorkFlows.SqlDal.Kardex Kardex
    {
        get
        {
            if (_kardex == null)
                _kardex = new ZENMEFEN.WorkFlows.SqlDal.Kardex(this);
            return _kardex;
        }
    }
	
    public ZENMEFEN.WorkFlows.SqlDal.ManagerReplace ManagerReplace
    {
        get
        {
            if (_managerReplace == null)
                _managerReplace = new ManagerReplace(this);
            return _managerReplace;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.LogMorMam LogMorMam
    {
        get
        {
            if (_logMorMam == null)
                _logMorMam = new LogMorMam(this);
            return _logMorMam;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.Log Log
    {
        get
        {
            if (_log == null)
                _log = new Log(this);
            return _log;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.Attachment Attachment
    {
        get
        {
            if (_attachment == null)
                _attachment = new Attachment(this);
            return _attachment;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.Help Help
    {
        get
        {
            if (_help == null)
                _help = new Help(this);
            return _help;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.WfEmpCard WfEmpCard
    {
        get
        {
            if (_wfEmpCard == null)
                _wfEmpCard = new ZENMEFEN.WorkFlows.SqlDal.WfEmpCard(this);
            return _wfEmpCard;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.UserAccessTime UserAccessTime
    {
        get
        {
            if (_userAccessTime == null)
                _userAccessTime = new UserAccessTime(this);
            return _userAccessTime;
        }
    }

    public ZENMEFEN.WorkFlows.SqlDal.AccessTimeGroup AccessTimeGroup
    {
        get
        {
            if (_accessTimeGroup == null)
                _accessTimeGroup = new AccessTimeGroup(this);
            return _accessTimeGroup;
        }
    }

    public ZENMEFEN.WorkFlows.SqlDal.LimitedManager LimitedManager
    {
        get
        {
            if (_limitedManager == null)
                _limitedManager = new ZENMEFEN.WorkFlows.SqlDal.LimitedManager(this);
            return _limitedManager;
        }
    }

    public ZENMEFEN.WorkFlows.SqlDal.Conferment Conferment
    {
        get
        {
            if (_conferment == null)
                _conferment = new Conferment(this);
            return _conferment;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.ActionSection ActionSection
    {
        get
        {
            if (_actionSection == null)
                _actionSection = new ActionSection(this);
            return _actionSection;
        }
    }

    public ZENMEFEN.WorkFlows.SqlDal.Reports Report
    {
        get
        {
            if (_report == null)
                _report = new Reports(this);
            return _report;
        }
    }


    public ZENMEFEN.WorkFlows.SqlDal.EmpRequestActions EmpRequestActions
    {
        get
        {
            if (_empRequestActions == null)
                _empRequestActions = new EmpRequestActions(this);
            return _empRequestActions;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.Action Action
    {
        get
        {
            if (_action == null)
                _action = new Action(this);
            return _action;
        }
    }
    public Cards Cards
    {
        get
        {
            if (_cards == null)
                _cards = new Cards(this);
            return _cards;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.DataFile DataFile
    {
        get 
        {
            if (_dataFile == null)
                _dataFile = new DataFile(this);
            return _dataFile; 
        }
    }
    public EmpGrps EmpGrps
    {
        get
        {
            if (_empGrps == null)
                _empGrps = new EmpGrps(this);
            return _empGrps; 
        }
    }
    public Employee Employee
    {
        get
        {
            if (_employee == null)
                _employee = new Employee(this);
            return _employee;
        }
    }

    public EmployeeManagers EmployeeManagers
    {
        get
        {
            if (_employeeManagers == null)
                _employeeManagers = new EmployeeManagers(this);
            return _employeeManagers;
        }
    }

    public EmpTypes EmpTypes
    {
        get
        {
            if (_empTypes == null)
                _empTypes = new EmpTypes(this);
            return _empTypes;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.Groups Groups
    {
        get
        {
            if (_groups == null)
                _groups = new Groups(this);
            return _groups;
        }
    }
    public MorMam MorMam
    {
        get
        {
            if (_morMam == null)
                _morMam = new MorMam(this);
            return _morMam;
        }
    }
    public OperationTypes OperationTypes
    {
        get
        {
            if (_operationTypes == null)
                _operationTypes = new OperationTypes(this);
            return _operationTypes;
        }
    }

    public Overs Overs
    {
        get
        {
            if (_overs == null)
                _overs = new Overs(this);
            return _overs;
        }
    }
    /// <summary>
    /// Users reads the Ramadan date range through Instance.Parmfile, so it gets the static
    /// instance's object rather than this one's.
    /// </summary>
    public ZENMEFEN.WorkFlows.SqlDal.Parmfile Parmfile
    {
        get
        {
            if (_parmfile == null)
                _parmfile = new Parmfile(this);
            return _parmfile;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.Requests Requests
    {
        get
        {
            if (_requests == null)
                _requests = new Requests(this);
            return _requests;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.Reviews Reviews
    {
        get
        {
            if (_reviews == null)
                _reviews = new Reviews(this);
            return _reviews;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.Sections Sections
    {
        get
        {
            if (_sections == null)
                _sections = new Sections(this);
            return _sections;
        }
    }
    /// <summary>
    /// Users looks up shift rows through Instance.Shifts, which again is the static instance's
    /// object.
    /// </summary>
    public Shifts Shifts
    {
        get
        {
            if (_shifts == null)
                _shifts = new Shifts(this);
            return _shifts;
        }
    }



    public Substitute Substitute
    {
        get
        {
            if (_substitute == null)
                _substitute = new Substitute(this);
            return _substitute;
        }
    }
    /// <summary>
    /// Created with this instance as owner, while its shift and parameter lookups go through the
    /// static Instance.
    /// </summary>
    public Users Users
    {
        get
        {
            if (_users == null)
                _users = new Users(this);
            return _users;
        }
    }
    public MorTime MorTime
    {
        get
        {
            if (_morTime == null)
                _morTime = new MorTime(this);
            return _morTime;
        }
    }
    public WardenSection WardenSection
    {
        get
        {
            if (_wardenSection == null)
                _wardenSection = new WardenSection(this);
            return _wardenSection;
        }
    }
    public WardenCards WardenCards
    {
        get
        {
            if (_wardenCards == null)
                _wardenCards = new WardenCards(this);
            return _wardenCards;
        }
    }
    public ZENMEFEN.WorkFlows.SqlDal.MoveUp MoveUp
    {
        get
        {
            if (_moveUp == null)
                _moveUp = new MoveUp(this);
            return _moveUp;
        }
    }

    #endregion

    #region ThrowException , Transaction
    private bool _throwException;
    public bool ThrowException
    {
        get
        {
            return _throwException;
        }

        set
        {
            _throwException = value;
        }
    }

    private SqlTransaction _transaction;

    /// <summary>
    /// Setting it directly adopts an existing transaction. IsInTransaction and Dispose look only at
    /// this field.
    /// </summary>
    public SqlTransaction Transaction

    {
        get
        {
            return _transaction;
        }

        set
        {
            _transaction = value;
        }
    }
	
    /// <summary>
    /// Opens a new connection with the given string, not ConnectionString, and starts a transaction
    /// on it. The connection is not kept anywhere else and is reached later only through
    /// Transaction.Connection, so CommitTransaction or RollBackTransaction must run to close it.
    /// </summary>
    public void BeginTransaction(string connectionString)
    {
        SqlConnection cn = new SqlConnection(connectionString);
        cn.Open();
        this._transaction = cn.BeginTransaction();
    }

    public void BeginTransaction()
    {
        // Same as the other overload, but uses the shared SqlHelper.ConStr connection string.
        SqlConnection cn = new SqlConnection(SqlHelper.ConStr.ConnectionString);
        cn.Open();
        this._transaction = cn.BeginTransaction();
    }
	
    public void CommitTransaction()
    {
        // Needs an open transaction, because with none _transaction is null and this line throws.
        // The connection is captured before Commit because once the transaction completes its
        // Connection property returns null.
        SqlConnection cn = this._transaction.Connection;
        this._transaction.Commit();
        this._transaction.Dispose();
        cn.Close();
        // Clearing the field makes IsInTransaction false and lets Dispose finish without throwing.
        this._transaction = null;
    }

    public void RollBackTransaction()
    {
        // Mirrors CommitTransaction, with Rollback instead of Commit, and has the same need for an
        // open transaction.
        SqlConnection cn = this._transaction.Connection;
        this._transaction.Rollback();
        this._transaction.Dispose();
        cn.Close();
        this._transaction = null;
    }
	
    /// <summary>
    /// Setting it on any instance changes the string for all of them, because the value is stored
    /// in the static SqlHelper.ConStr.
    /// </summary>
    public string ConnectionString
    {
        get {return SqlHelper.ConStr.ConnectionString;}
        set { SqlHelper.ConStr.ConnectionString= value; }
    }

    /// <summary>
    /// True from BeginTransaction until Commit or RollBack, or whenever Transaction has been set to
    /// a non-null value.
    /// </summary>
    public bool IsInTransaction
    {
        get
        {
            return this.Transaction != null;
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// A shared default instance, created with the class; Users reads Shifts and Parmfile through
    /// it.
    /// </summary>
    public static WorkFlowsDatabase Instance = new WorkFlowsDatabase();

    #region Variables
    /// <summary>
    /// Backing fields for the lazy properties; each stays null until its property is first read.
    /// </summary>
    private BaseDAL _baseDAL;
    private Cards _cards;
    private DataFile _dataFile;
    private EmpGrps _empGrps;
    private Employee _employee;
    private EmployeeManagers _employeeManagers;
    private EmpTypes _empTypes;
    private Groups _groups;
    private MorMam _morMam;
    private MorTime _morTime;
    private OperationTypes _operationTypes;
    private Overs _overs;
    private Parmfile _parmfile;
    private Requests _requests;
    private Reviews _reviews;
    private Sections _sections;
    private Shifts _shifts;
    private Substitute _substitute;
    private Users _users;
    private ZENMEFEN.WorkFlows.SqlDal.Action _action;
    private EmpRequestActions _empRequestActions;
    private WardenSection _wardenSection;
    private WardenCards _wardenCards;
    private MoveUp _moveUp;
    private Reports _report;
    private ActionSection _actionSection;
    private Conferment _conferment;
    private LimitedManager _limitedManager;

    private AccessTimeGroup _accessTimeGroup;
    private UserAccessTime _userAccessTime;
    private WfEmpCard _wfEmpCard;
    private Attachment _attachment;
    private Help _help;
    private Log _log;
    private LogMorMam _logMorMam;
    private ManagerReplace _managerReplace;
    private Kardex _kardex;
    private ParallelApprove _parallelApprove;
    private RequestParallelApproval _requestParallelApproval;
    private Quotation _quotation;
    private News _news;
    private BaseInfo _baseInfo;
    private DatabaseInfo _DatabaseInfo;
    private WFPrintSeting _wfPrintSeting;
    private WFUserSections _wfUserSections;
    private Condition _condition;
    #endregion Variables

    /// <summary>
    /// Does nothing when no transaction is open. When one is still open it disposes it, which rolls
    /// back uncommitted SqlTransaction work, clears the field and then throws. So a using block
    /// around this object ends in an exception if a transaction was left pending.
    /// </summary>
    public void Dispose()
    {
        if (this._transaction != null)
        {
            this._transaction.Dispose();
            this._transaction = null;
            // The message asks the caller to settle the open transaction, by committing or rolling
            // it back, before disposing.
            throw new Exception("یک ترنزکشن باز میباشد ، لطفا وضعیت آن را مشخص نمایید");
        }
    }
}
}
