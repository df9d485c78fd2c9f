using Sitemaster.Interfaces;

namespace Sitemaster.Tests.CoreJobs
{
    /// <summary>
    /// The screen a controller reports to; keeps what it was given.
    /// </summary>
    public class RecordingScreen : IUpdateScreen
    {
        public List<object> Shown { get; } = new List<object>();

        public void ShowDialog(object obj) => Shown.Add(obj);

        public void ShowError(object obj) => Shown.Add(obj);

        public void ShowSuccess(object obj) => Shown.Add(obj);

        public void PopulateData(object obj) => Shown.Add(obj);

        public void NavigateToScreen()
        {
        }
    }
}
