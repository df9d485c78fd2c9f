/*
 * Contract with one parameterless method, OpenAddphotoActivity, for implementers to supply.
 */
namespace Sitemaster.Droid
{
    public interface IAddPhoto
    {
        void OpenAddphotoActivity();
    }
}
