/*
 * Request body for login: credentials, app version and language, OS, screen resolutions and a
 * grant type, on top of BaseRequest.
 */
namespace Sitemaster.Models
{
    public class LoginRequestModel : BaseRequest
    {
        public string username { get; set; }
        public string password { get; set; }
        public string app_version { get; set; }
        public string app_lang { get; set; }
        public string os { get; set; }
        public string resolutions { get; set; }
        public string grant_type { get; set; }
    }
}
