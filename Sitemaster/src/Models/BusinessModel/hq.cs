namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// A request body of three values, such as a project, a language and its phases.
    /// </summary>
    public class hq<T1, T2, T3>
    {
        public hq(T1 item1, T2 item2, T3 item3)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
        }

        public T1 Item1 { get; set; }

        public T2 Item2 { get; set; }

        public T3 Item3 { get; set; }
    }
}
