using System.Data;


namespace ZENMEFEN.Tools.Component
{
    /// <summary>
    /// Event After Request Data
    /// </summary>
    /// <param name="dataSource">Data Source</param>
    public delegate void DataSourceRequestedEventHandler(out DataTable dataSource);
}
