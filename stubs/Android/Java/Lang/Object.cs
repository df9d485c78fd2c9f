// Stand-in for Mono.Android's Java.Lang.Object: the base of every Android peer type.
namespace Java.Lang
{
    public partial class Object : System.IDisposable
    {
        public virtual void Dispose()
        {
        }
    }
}
