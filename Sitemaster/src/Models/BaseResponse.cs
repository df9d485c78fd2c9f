namespace Sitemaster.Models
{
    /// <summary>
    /// Base of the response bodies read from the web API.
    /// </summary>
    public class BaseResponse
    {
    }
}
