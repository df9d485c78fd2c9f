// Stand-in for androidx.activity.ComponentActivity: the activity results API (RegisterForActivityResult).
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;

namespace AndroidX.Activity
{
    public class ComponentActivity : Android.App.Activity, AndroidX.Lifecycle.ILifecycleOwner
    {
        AndroidX.Lifecycle.Lifecycle lifecycle;

        public AndroidX.Lifecycle.Lifecycle Lifecycle
        {
            get
            {
                return lifecycle ?? (lifecycle = new AndroidX.Lifecycle.OwnerLifecycle(() =>
                    State == "resumed" ? AndroidX.Lifecycle.Lifecycle.State.Resumed
                    : State == "started" || State == "paused" ? AndroidX.Lifecycle.Lifecycle.State.Started
                    : State == "destroyed" ? AndroidX.Lifecycle.Lifecycle.State.Destroyed
                    : State == "new" ? AndroidX.Lifecycle.Lifecycle.State.Initialized
                    : AndroidX.Lifecycle.Lifecycle.State.Created));
            }
        }

        /// <summary>
        /// Registering after the activity has started is allowed here, unlike AndroidX, which
        /// throws IllegalStateException.
        /// </summary>
        public ActivityResultLauncher RegisterForActivityResult(ActivityResultContract contract, IActivityResultCallback callback)
        {
            return new ActivityResultLauncher(this, contract, callback);
        }
    }
}
