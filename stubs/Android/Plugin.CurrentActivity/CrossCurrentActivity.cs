// Stand-in for the Plugin.CurrentActivity package (not served by any registry): the activity in front, from the
// device's activity stack.
using System;
using Android.App;
using Android.Content;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }

        Context AppContext { get; }

        void Init(Application application);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    public class CurrentActivityImplementation : ICurrentActivity
    {
        Application app;

        public Activity Activity
        {
            get { return StandIn.Device.Top; }
        }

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
