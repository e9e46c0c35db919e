namespace IISManager
{
    /// <summary>
    /// State of a web site as the tool reports it
    /// </summary>
    public enum ServerState
    {
        Starting = 1,
        Started = 2,
        Stopping = 3,
        Stopped = 4,
        Pausing = 5,
        Paused = 6,
        Continuing = 7
    }
}
