// Stand-in for java.lang.IndexOutOfBoundsException.
namespace Java.Lang
{
    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException(string message) : base(message)
        {
        }
    }
}
