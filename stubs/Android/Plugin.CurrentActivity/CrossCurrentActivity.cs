// Stand-in for the Plugin.CurrentActivity package (not served by any registry): Init keeps the application, and
// AppContext gives it back.
using System;
using Android.App;
using Android.Content;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        void Init(Application application);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    public class CurrentActivityImplementation : ICurrentActivity
    {
        Application app;

        public Context AppContext
        {
            get { return app ?? Application.Context; }
        }

        public void Init(Application application)
        {
            app = application ?? throw new ArgumentNullException(nameof(application));
        }
    }
}
