using Sitemaster.Interfaces;

namespace Sitemaster.Tests
{
    /// <summary>
    /// The screen a controller reports to; counts the times it was sent on to the next screen.
    /// </summary>
    public class RecordingScreen : IUpdateScreen
    {
        public int Navigated;

        public void ShowDialog(object obj)
        {
        }

        public void ShowError(object obj)
        {
        }

        public void ShowSuccess(object obj)
        {
            Interlocked.Increment(ref Navigated);
        }

        public void PopulateData(object obj)
        {
        }

        public void NavigateToScreen()
        {
            Interlocked.Increment(ref Navigated);
        }
    }
}
