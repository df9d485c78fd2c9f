// Stand-in for Mono.Android's Java.Lang.Throwable: a Java exception seen from .NET.
namespace Java.Lang
{
    public class Throwable : System.Exception
    {
    }
}
