// Stand-in for java.lang.Runnable as Mono.Android binds it.
namespace Java.Lang
{
    public interface IRunnable : System.IDisposable
    {
        void Run();
    }
}
