// Stand-in for android.content.ContextWrapper.
namespace Android.Content
{
    public class ContextWrapper : Context
    {
        /// <summary>
        /// Takes no base context here, unlike Android.
        /// </summary>
        public ContextWrapper()
        {
        }

        protected ContextWrapper(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
