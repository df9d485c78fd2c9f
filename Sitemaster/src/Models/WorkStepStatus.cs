namespace Sitemaster.Models
{
    /// <summary>
    /// Report status of a work step; a read-only step has been published and is no longer edited.
    /// </summary>
    public enum WorkStepStatus
    {
        Editable = 0,
        ReadOnly = 1
    }
}
