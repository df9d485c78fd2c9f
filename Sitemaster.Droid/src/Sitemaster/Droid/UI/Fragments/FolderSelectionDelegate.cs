/*
 * Callback notified with the FolderRowView that was selected.
 */
namespace Sitemaster.Droid.UI.Fragments
{
    public interface FolderSelectionDelegate
    {
        void FolderSelected(FolderRowView view);
    }
}
