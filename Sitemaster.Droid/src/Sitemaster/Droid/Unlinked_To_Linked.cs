/*
 * One parameterless callback, UpdateLinkedFragment, for implementers to provide.
 */
namespace Sitemaster.Droid
{
    public interface Unlinked_To_Linked
    {
        void UpdateLinkedFragment();
    }
}
