// Stand-in for Mono.Android's Java.Lang.Runnable: a Runnable that runs a .NET delegate.
namespace Java.Lang
{
    public sealed class Runnable : Object, IRunnable
    {
        readonly System.Action action;

        public Runnable(System.Action handler)
        {
            action = handler;
        }

        public void Run()
        {
            action?.Invoke();
        }
    }
}
