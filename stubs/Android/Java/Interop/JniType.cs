// Stand-in for Java.Interop.JniType: a loaded Java class. Loading one needs a Java VM, which is absent here.
namespace Java.Interop
{
    public class JniType
    {
        public JniType(string classname)
        {
            throw NoJvm.Error("the Java class '" + classname + "'");
        }

        public JniObjectReference PeerReference { get; private set; }
    }
}
