/*
 * Plain data holder of nine settable string properties: a contact title, then title and value
 * pairs for role, name, telephone and email, with no logic.
 */
using AndroidX.RecyclerView.Widget;

namespace Sitemaster.Droid.DroidModels
{
    public class CDIContactsModel
    {
        public string ContactTitle { get; set; }
        public string Personsroletitle { get; set; }
        public string Personsrole { get; set; }
        public string TitleName { get; set; }
        public string Name { get; set; }
        public string TitleTelephone { get; set; }
        public string Telephonenumber { get; set; }
        public string TitleEmail { get; set; }
        public string Email { get; set; }
    }
}
