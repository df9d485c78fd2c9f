namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// A request body of two values, such as a project and the time it was last synced.
    /// </summary>
    public class SyncRequestModel<T1, T2>
    {
        public SyncRequestModel(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public T1 Item1 { get; set; }

        public T2 Item2 { get; set; }
    }
}
