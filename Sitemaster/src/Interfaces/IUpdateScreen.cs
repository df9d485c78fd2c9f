namespace Sitemaster.Interfaces
{
    /// <summary>
    /// Callbacks from the controllers to the screen that owns them. ShowDialog gets a SyncPopupBO
    /// (sync progress and results) or a message; the screen shows it on its own thread.
    /// </summary>
    public interface IUpdateScreen
    {
        void ShowDialog(object obj);

        void ShowError(object obj);

        void ShowSuccess(object obj);

        void PopulateData(object obj);

        void NavigateToScreen();
    }
}
