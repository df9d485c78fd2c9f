/*
 * One parameterless callback, SetProductData, for implementers to provide.
 */
namespace Sitemaster.Droid.UI.Row
{
    public interface IDCProduct
    {
        void SetProductData();
    }
}
