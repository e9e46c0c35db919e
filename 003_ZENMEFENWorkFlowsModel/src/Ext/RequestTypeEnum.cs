namespace ZENMEFEN.WorkFlows.Model.Ext
{
    /// <summary>
    /// Cards (Requests.Type) of the punch-family requests under the names the request forms use; the archive and the
    /// warden page open a punch-type correction as card 5 of the in/out operation, and its approval sets the punch to it.
    /// </summary>
    public enum RequestTypeEnum : short
    {
        InOutTypeCorrectionRequest = 5
    }
}
