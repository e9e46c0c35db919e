namespace ZENMEFEN.WebSetup.Tools
{
    /// <summary>
    /// The program flavour the package installs
    /// </summary>
    public enum ProgramsEnum
    {
        WorkFlow,
        Pwkara
    }
}
