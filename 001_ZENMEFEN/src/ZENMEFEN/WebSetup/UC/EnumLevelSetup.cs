namespace ZENMEFEN.WebSetup.UC
{
    /// <summary>
    /// The wizard's steps
    /// </summary>
    public enum EnumLevelSetup
    {
        Welcome,
        ChoosPath,
        Update,
        Agrement,
        UnInstall,
        ConnString,
        Address,
        VirtualDirectory,
        Shortcut,
        CompanyName,
        PrepareInstall,
        Setup,
        Complete,
        Exit,
        /// <summary>The update page's "delete" choice: the uninstall step.</summary>
        Delete = UnInstall,
        /// <summary>The update page's "update" choice: the step after it on the update path.</summary>
        Running = Address
    }
}
