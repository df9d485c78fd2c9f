// Stand-in for android.os.StrictMode: policies are accepted and not enforced.
namespace Android.OS
{
    public sealed class StrictMode : Java.Lang.Object
    {
        /// <summary>
        /// The policy is ignored here, while Android enforces it.
        /// </summary>
        public static void SetVmPolicy(VmPolicy policy)
        {
        }

        public sealed class VmPolicy : Java.Lang.Object
        {
            public sealed class Builder : Java.Lang.Object
            {
                public VmPolicy Build()
                {
                    return new VmPolicy();
                }
            }
        }
    }
}
