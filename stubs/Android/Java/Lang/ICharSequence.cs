// Stand-in for java.lang.CharSequence as Mono.Android binds it.
using System.Collections.Generic;

namespace Java.Lang
{
    public interface ICharSequence : IEnumerable<char>, System.IDisposable
    {
        string ToString();
    }
}
