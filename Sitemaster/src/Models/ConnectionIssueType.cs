namespace Sitemaster.Models
{
    /// <summary>
    /// What went wrong with the network during an API call; decides whether a retry waits and
    /// which error the call ends with.
    /// </summary>
    public enum ConnectionIssueType
    {
        NoIssue,
        ConnectionLost,
        NetworkIssue
    }
}
