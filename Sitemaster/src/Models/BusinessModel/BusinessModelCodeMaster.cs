namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// A request body of one code, such as a project id.
    /// </summary>
    public class BusinessModelCodeMaster<T>
    {
        public BusinessModelCodeMaster(T code)
        {
            Code = code;
        }

        public T Code { get; set; }
    }
}
