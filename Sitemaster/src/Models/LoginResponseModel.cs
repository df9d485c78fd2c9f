
/*
 * Login reply on top of BaseResponse; success stays false unless something sets it.
 */
namespace Sitemaster.Models
{
    public class LoginResponseModel : BaseResponse
    {
        public bool success { get; set; } = false;
        public string message { get; set; }
        public string token { get; set; }
    }
}
