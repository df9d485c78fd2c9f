using Sitemaster.Models;

namespace Sitemaster.Utility
{
    /// <summary>
    /// Values the sync requests share: the login request of the signed-in user, when one was made.
    /// </summary>
    public class Masters
    {
        public static Masters Instance { get; } = new Masters();

        public LoginRequestModel LoginRequestModel { get; set; }
    }
}
