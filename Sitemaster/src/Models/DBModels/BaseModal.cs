/*
 * Carries error and error_description strings, using snake-case member names.
 */
namespace Sitemaster.Models.DBModels
{
    public class BaseModal
    {
        public string error { get; set; }
        public string error_description { get; set; }
    }
}
