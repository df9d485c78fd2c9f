// Stand-in for java.lang.Throwable: in Mono.Android a .NET exception.
namespace Java.Lang
{
    public class Throwable : System.Exception
    {
        public Throwable(string message) : base(message)
        {
        }
    }
}
