namespace Sitemaster.Models
{
    /// <summary>
    /// Base of the request bodies sent to the web API.
    /// </summary>
    public class BaseRequest
    {
    }
}
