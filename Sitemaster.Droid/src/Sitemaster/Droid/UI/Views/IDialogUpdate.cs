/*
 * Callback reporting a button click, identified by an integer type.
 */
namespace Sitemaster.Droid.UI.Views
{
    public interface IDialogUpdate
    {
        void OnButtonClicked(int type);
    }
}
