namespace Sitemaster.Models
{
    /// <summary>
    /// Activity type codes of an inspection record raised on request, compared with
    /// IRActivityTypeCodeId and ChildActivityTypeCodeId.
    /// </summary>
    public enum ActionOnRequestEnum
    {
        ApplicationCheck = 1,
        AskForPermission = 2
    }
}
