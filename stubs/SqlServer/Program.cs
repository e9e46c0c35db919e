// SQL Server stand-in (TDS endpoint over PostgreSQL): entry point.
namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args) { return 0; }
    }
}
